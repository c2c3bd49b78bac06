/*
 * Removes this object at start when the shared trap-deactivation flag is set or the active scene's
 * build index is 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TrapDeactivation : MonoBehaviour
{
    void Start()
    {
        int floor = SceneManager.GetActiveScene().buildIndex;
        if (NextRoom.TrapDeactivate == true || floor == 3)
        {
            Destroy(gameObject); 
        }
    }
}
