/*
 * Turns this object to face the player on the horizontal plane only, easing the rotation by
 * damping.
 */
using UnityEngine;

public class lookAtPlayer : MonoBehaviour
{
    private GameObject target;
    [SerializeField, Tooltip("Damping of rotation")] private float damping;

    void Start()
    {
        target = GameObject.FindWithTag("Player");
    }

    void Update()
    {
        LookAtPlayer();
    }

    private void LookAtPlayer()
    {
        Vector3 lookPos = target.transform.position - transform.position;
        // Removing the height difference keeps the rotation to a turn around the vertical axis.
        lookPos.y = 0;
        Quaternion rotation = Quaternion.LookRotation(lookPos);
        // Each frame it covers Time.deltaTime × damping of the remaining angle, so a larger
        // damping turns it faster.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
    }

}
