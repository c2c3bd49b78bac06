/*
 * Reads the kick key each frame and, once the cooldown has passed, starts a timed kick and moves
 * the cooldown stamp kickRate seconds ahead. The coroutine fires the animation trigger, then after
 * 0.1 s plays the sound, starts camera shake and enables the leg hitbox for 0.2 s before switching
 * both off.
 */
using System.Collections;
using UnityEngine;

public class Kick : MonoBehaviour
{
    public GameObject LegBox;
    Animator m_animator;
    private AudioSource m_kickSound;
    private Vector3 scaleChange;
    private float m_kickRateTimeStamp;
    public float kickRate;

    public static bool cankick;
    void Awake()
    {
        scaleChange = new Vector3(0, 5f, 0);
        LegBox.SetActive(false);
        m_animator = GetComponent<Animator>();
        m_kickSound = GetComponent<AudioSource>();
        cankick = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeybindManager.Instance.Keybinds["KICK"]) && Time.time > m_kickRateTimeStamp)
        {
            // cankick is false only on the frame a kick starts and is set back to true on every
            // other frame.
            cankick = false;
            StartCoroutine(Disable());
            m_kickRateTimeStamp = Time.time + kickRate;   
        }
        else cankick = true;
    }

    private IEnumerator Disable()
    {
        m_animator.SetTrigger("Kick");
        yield return new WaitForSeconds(0.1f);
        m_kickSound.Play();
        CameraShake.shouldShake = true;
        LegBox.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        CameraShake.shouldShake = false;
        LegBox.SetActive(false);
    }
}
