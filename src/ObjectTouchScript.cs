/*
 * Plays the object's audio clip once each time something tagged Player or Leg enters its trigger.
 * PlayOneShot lets several hits in a row overlap.
 */
using UnityEngine;

public class ObjectTouchScript : MonoBehaviour
{
    private AudioSource m_BarrelSound;
    void Start()
    {
        m_BarrelSound = GetComponent<AudioSource>();
    }
    void OnTriggerEnter(Collider player)
    {
        if (player.tag == "Player" || player.tag == "Leg")
        {
        m_BarrelSound.PlayOneShot(m_BarrelSound.clip);
        }
    }
}
