/*
 * Finds the local Steam user in the leaderboard entries it is given and writes their placing into
 * the text.
 */
using static LeadMan;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;

public class displayPlayerPlace : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI display;
    public void getPlayerPlace(List<LeaderboardData> lDataset)
    {
        CSteamID myID = SteamUser.GetSteamID();
        foreach (LeaderboardData i in lDataset)
        {
            Debug.Log(i.rank);
            if (i.id == myID)
            {
                Debug.Log("PlayerPos");
                // Rank 1 gets a yellow message. For any other rank, such as 5, the text reads "4
                // PLAYERS ARE FASTER THAN YOU".
                if(i.rank == 1)
                {
                    display.text = "YOU ARE THE FASTEST";
                    display.color = Color.yellow;
                }
                else
                {
                    display.text = (i.rank - 1).ToString() + " PLAYERS\nARE FASTER THAN YOU";
                }
            }
        }
    }
}
