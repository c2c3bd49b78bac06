/*
 * Switches between the leaderboard panels and the panel that holds them.
 */
using UnityEngine;

public class leaderboardManager : MonoBehaviour
{
    [SerializeField] GameObject[] boards;
    [SerializeField] GameObject holder;
    [SerializeField] bool inGame;

    public void ChooseTable(int i)
    {
        // In game the requested index is ignored: rush mode always opens board 1 and any other
        // mode opens board 0.
        if (inGame)
        {
            if (PlayerHealth.rushMode)
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
        }

        foreach (GameObject go in boards)
        {
            go.SetActive(false);
        }

        boards[i].SetActive(true);
        holder.SetActive(false);
    }

    public void Back()
    {
        foreach(GameObject go in boards)
        {
            go.SetActive(false);    
        }

        holder.SetActive(true);
    }
}
