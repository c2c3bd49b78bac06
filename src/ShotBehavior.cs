/*
 * Moves a tracer from where it spawns to a target point and shows its impact. SetTarget is the
 * entry point: it detaches and aims an optional particle system, then tweens the object to the
 * target at a fixed speed. It then either fades the trail and explodes at the target at once, or
 * explodes when the tween finishes. Explode spawns the impact prefab and pushes nearby
 * rigidbodies.
 */
using UnityEngine;
using PrimeTween;

// Performs visual effects for the shot, passing to it the missile fired
public class ShotBehavior : MonoBehaviour
{
    public Vector3 m_target;

    //effects
    public GameObject collisionExplosion;

    [SerializeField]
    private TrailRenderer trailRenderer; 
    public ParticleSystem additional_ps;
    
    /// <summary>
    /// Units per second; a target 160 units away is reached in 0.5 s.
    /// </summary>
    private const float SHOT_SPEED = 320;
    private Tween movementTween;

    public void SetTarget(Vector3 targetPos)
    {
        m_target = targetPos;

        if(additional_ps) {
            // Unparented so the particles keep playing after the tracer is destroyed; they are
            // removed after 4 s.
            additional_ps.transform.SetParent(null, true);
            var forward = targetPos - transform.position;
            additional_ps.transform.forward = forward;
            additional_ps.Play();
            forward.Normalize();
            Destroy(additional_ps.gameObject, 4);
        }

        // Stops any earlier movement so a second SetTarget does not run two tweens.
        movementTween.Stop();
        movementTween = Tween.PositionAtSpeed(transform, targetPos, SHOT_SPEED);
        // With shrink set, the trail width fades to 0 over 0.66 s before the object is destroyed,
        // and the impact spawns at once without destroying the object.
        if(shrink) {
            trailRenderer = GetComponentInChildren<TrailRenderer>(true);
            Tween.Custom(trailRenderer.widthMultiplier, 0, 0.66f, 
                (newVal) => {
                    if(trailRenderer)
                        trailRenderer.widthMultiplier = newVal;
                }).OnComplete(() => {
                    Destroy(gameObject, 0.1f);
                });
            Explode(targetPos, false);
        } else {
            movementTween.OnComplete(() => Explode(targetPos, true));
        }
    }

    public bool shouldExpl = true;
    public bool shrink;

    /// <summary>
    /// Shared by every instance; the overlap sees at most 64 colliders per explosion.
    /// </summary>
    private static Collider[] hit_colliders = new Collider[64];

    private void Explode(Vector3 explosion_point, bool destroy) 
    {
        if (collisionExplosion != null && shouldExpl) // just in case
        {
            var prefab = Instantiate(collisionExplosion, explosion_point, transform.rotation);
            // Gathers colliders within 20 units, then pushes each one that has a rigidbody with
            // force 300 and explosion radius 2.
            int size = Physics.OverlapSphereNonAlloc(explosion_point, 20, hit_colliders);

            for(int i = 0; i < size; i++) 
            {
                var rb = hit_colliders[i].GetComponent<Rigidbody>();
                if(rb) {
                    rb.AddExplosionForce(300, explosion_point, 2f);
                }
            }
            Destroy(prefab, 1);
        }
        if(destroy) {
            Destroy(gameObject, 0.2f);
            movementTween.Stop();
        }
    }
}
