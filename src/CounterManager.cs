/*
 * Shows the saved finish and death counts at start; a missing key displays 0.
 */
using UnityEngine;
using TMPro;

public class CounterManager : MonoBehaviour
{
    public TextMeshProUGUI wins;
    public TextMeshProUGUI death;
    void Start()
    {
         wins.text = PlayerPrefs.GetInt("FinishCount").ToString();
         death.text = PlayerPrefs.GetInt("DeathCount").ToString();
    }
}
