/*
 * A one-shot laser strike. For half a second it moves toward the player while a pointer spins and
 * grows. Then it hides the pointer, shows the beam and stops moving. After another 0.3 s it turns
 * on its damage collider, and one second later it destroys itself.
 */
using System.Collections;
using UnityEngine;

public class laserBeamAttack : MonoBehaviour
{
    bool stopFollow;

    public float speed = 1f;
    [SerializeField]

    float RotationSpeed;

    Transform player;

    [SerializeField]
    GameObject beam;

    [SerializeField]
    GameObject pointer;

    [SerializeField]
    Collider collideDetect;

    private float startTime;
    private float journeyLength;

    void Start()
    {
        transform.rotation = Quaternion.identity;
        // Looks up the object by the name "Player", not by tag.
        player = GameObject.Find("Player").transform;
        StartCoroutine(follow());
    }

    void FixedUpdate()
    {
        // Spins the pointer around this object's up axis at RotationSpeed degrees per second.
        pointer.transform.RotateAround(transform.position, transform.up, Time.deltaTime * RotationSpeed);
        //Distance covered calculation
        float distCovered = (Time.time - startTime) * speed;

        //Fraction of journey completed calculation
        float fractionOfJourney = distCovered / journeyLength;

        if (!stopFollow)
        {
            transform.position = Vector3.Lerp(transform.position, player.transform.position, fractionOfJourney);
            // Grows the pointer by 0.5 on each axis every fixed step while it is following.
            pointer.transform.localScale += new Vector3(0.5F, 0.5f, 0.5f);
        }
    }


    IEnumerator follow()
    {

        yield return new WaitForSeconds(0.5f);
        pointer.SetActive(false);
        beam.SetActive(true);
        // From here FixedUpdate stops moving the object, so the beam stays where it was.
        stopFollow = true;

        yield return new WaitForSeconds(0.3f);

        // The hit collider is enabled only after this 0.3 s delay.
        collideDetect.enabled = true;
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }


}
