/*
 * Makes a safe room. While the player is inside, their health is infinite, the timer is stopped
 * and an optional room object is shown. On leaving, health is set back to its full reference value
 * and the room object is hidden. Outside the tutorial, leaving also restarts the timer and music,
 * and a stage-three room turns on the toxic cloud. In the scene at build index 2, the room's
 * renderer uses the endless material.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class invincibleroom : MonoBehaviour
{
    [SerializeField] private GameObject Room;
    [SerializeField] private Material endless; 
    [SerializeField] private bool Tutorial;
    [SerializeField] private bool StageThree;
    [SerializeField] private GameObject ToxicCloud; 
    void Start()
    {
        if (!Tutorial)
        {
            Renderer rend = GetComponent<Renderer>();
            if (SceneManager.GetActiveScene().buildIndex - 2 == 0)
            {
                rend.material = endless;
            }
        }
    }
    void OnTriggerEnter(Collider player)
    {
        if (player.tag == "Player")
        {
            PlayerHealth.infHp = true;
            Timer.timeractive = false;
            if (Room != null) Room.SetActive(true);
        }
    }

    void OnTriggerExit(Collider player)
    {
        if (player.tag == "Player")
        {
            if (!Tutorial)
            {
                Timer.timeractive = true;
                SoundtrackManager.PlayMusic();

            }
            PlayerHealth.infHp = false;
            PlayerHealth.Health = PlayerHealth.refHealth;
            if (Room != null) Room.SetActive(false);
            // ToxicCloud has to be assigned whenever StageThree is set.
            if (StageThree) ToxicCloud.SetActive(true); 
        }
    }
}
