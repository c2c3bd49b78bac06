/*
 * Drives a door-like trap animation from player entry and exit, and plays a door sound on entry.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrapScript : MonoBehaviour
{
    public AudioClip door;

    private Animator m_animator;
    private AudioSource audioSource;
    private Collider m_Collider;

    void Start()
    {
        m_Collider = GetComponent<Collider>();
        audioSource = GetComponent<AudioSource>();
        m_animator = GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider player)
    {
        if (player.tag == "Player")
        {
            // Clears the opposite trigger first, so a leave that is still pending cannot fire
            // right after the enter and the animator follows only the latest event.
            m_animator.ResetTrigger("playerleave");
            m_animator.SetTrigger("playerenter");
            audioSource.PlayOneShot(door, 0.5f);
        }
    }

    private void OnTriggerExit(Collider player)
    {
        if (player.tag == "Player")
        {
            // Same reasoning as on entry: a pending enter is dropped before leave is set.
            m_animator.ResetTrigger("playerenter");
            m_animator.SetTrigger("playerleave");
        }
    }
}
