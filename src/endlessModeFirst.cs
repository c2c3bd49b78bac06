/*
 * On start, shows the endless object when the active scene's build index is 2 and Timer.infRoom is
 * -1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class endlessModeFirst : MonoBehaviour
{
    [SerializeField] private GameObject endless;
   private void Start()
    {
        if(SceneManager.GetActiveScene().buildIndex == 2 && Timer.infRoom == -1)
        {
            endless.SetActive(true);
        }
    }
}
