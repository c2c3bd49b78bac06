/*
 * Opens and closes a doorway by comparing the room spawner's state with whether the player is
 * standing in the doorway. The trigger callbacks play the door animation and sound and set leave.
 * Doors runs every frame and, for doors that are not room doors and only outside rush mode,
 * switches the blocking collider, the closed mesh, the arrows and the door materials. doorColor
 * needs at least two entries: index 0 is used for closed or inactive and index 1 for open.
 */
using UnityEngine;

public class doorscript : MonoBehaviour
{
    public AudioClip door;
    [SerializeField] private GameObject closed;
    [SerializeField] private GameObject arrows;
    private Animator m_animator; 
    private AudioSource audioSource;
    private Collider m_Collider;
    private bool leave;
    [SerializeField] private Spawn spawn;
    [SerializeField] private bool roomDoor;
    [SerializeField] private Material[] doorColor;
    [SerializeField] private Renderer[] doors;

    void Start()
    {
        m_Collider = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
        m_animator = GetComponent<Animator>();
    }
    void Update()
    {
        Doors();
    }

    void OnTriggerEnter(Collider player)
    {
        if(player.tag == "Player")
        {
            // Clearing the opposite trigger keeps a leave that has not been used yet from
            // replaying after the enter animation.
            m_animator.ResetTrigger("playerLeave");
            m_animator.SetTrigger("playerEnter");
            audioSource.PlayOneShot(door, 0.5f);
            // While the player stands in the doorway, the door stays open even if the room wants
            // to close.
            leave = true;
            if (arrows != null) Destroy(arrows);
        }
    }

    void OnTriggerExit(Collider player)
    {
        if (player.tag == "Player")
        {
            m_animator.ResetTrigger("playerEnter");
            m_animator.SetTrigger("playerLeave");
            leave = false;
        }
    }

    private void Doors()
    {
        if(!roomDoor && !PlayerHealth.rushMode)
        {
            // The door closes only when all of these hold: the enemy count says the doors should
            // close, the player is not in the doorway, the player is inside this spawner's room,
            // and that room does not forbid closing.
            if (EnemiesCount.doorscl && !leave && spawn.playerIn && !spawn.cantClose)
        {

            m_Collider.enabled = false;
            closed.SetActive(true);
            if (arrows != null)
            {
                arrows.SetActive(false);
                foreach (var door in doors)
                {
                    door.material = doorColor[0];                   
                }
            }
        } 
        else
        {
            m_Collider.enabled = true;
            closed.SetActive(false);
            if (arrows != null && !leave) 
            {
                arrows.SetActive(true);
                foreach (var door in doors)
                {
                    door.material = doorColor[1];                   
                }
            }
        }

        // Checked after the open/close branch so that it overrides it: whenever the player is
        // outside this spawner's room, the arrows are hidden and the doors use the closed colour.
        if(!spawn.playerIn && arrows != null)
            {
                arrows.SetActive(false);
                foreach (var door in doors)
                {
                    door.material = doorColor[0];                   
                }
            }
        }
        
    }
}
