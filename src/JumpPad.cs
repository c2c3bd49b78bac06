/*
 * Launches the player a moment after they touch the pad. The launch goes along the camera's
 * forward direction plus straight up, or along the pad's own up axis when fixedDirection is set.
 */
using System.Collections;
using UnityEngine;

public class JumpPad : MonoBehaviour
{
    public float bounce = 0;
    public AudioClip jump;

    private AudioSource audioSource;

    /// <summary>
    /// false - по направлению камеры и вверх, true - по направлению трамплина
    /// </summary>
    [SerializeField] bool fixedDirection = false;

    static PlayerMovement playerMovement;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Trigger jump player
    void OnTriggerEnter(Collider collision)
    {
        if (collision.GetComponent<Collider>().CompareTag("Player"))
        {
            // Stored in a static field, so the lookup runs once and every pad shares the result.
            if (!playerMovement)
            {
                playerMovement = FindObjectOfType<PlayerMovement>();
            }
            StartCoroutine(Disable(collision));
        }
    }

    IEnumerator Disable(Collider coll)
    {
        // A short delay before the push is applied.
        yield return new WaitForSeconds(0.05f);
        audioSource.PlayOneShot(jump, 0.5f);
        Rigidbody rb = coll.gameObject.GetComponent<Rigidbody>();

        GameObject cameraPL = GameObject.FindGameObjectWithTag("MainCamera");
        // Clears the incoming velocity so that each launch has the same strength however the
        // player arrived.
        rb.velocity = new Vector3(0, 0);
        coll.GetComponent<PlayerMovement>().coyote = true;

        if (!fixedDirection)
        {
            //Camera direction + upward push by Jump pad bounce.
            rb.AddForce(cameraPL.transform.forward * bounce / 3, ForceMode.Impulse);
            // With bounce 30 this gives a forward impulse of 10 and an upward impulse of 30.
            rb.AddForce(Vector3.up * bounce, ForceMode.Impulse);
        }
        else
        {
            rb.AddForce(transform.up * bounce, ForceMode.Impulse);
        }
    }
}
