/*
 * A destructible barrel with hit points. Other code lowers them through hplose, and once they
 * reach zero Update calls explode every frame. The guarded first pass of explode turns on slow
 * motion, pushes the rigidbody, spawns the explosion effect and schedules the broken replacement.
 * The barrel itself is destroyed after aftertime seconds.
 */
using UnityEngine;

public class BarrelScript : MonoBehaviour
{
    // basic objects info
    [SerializeField] private int barrelhp;
    private Rigidbody rb;

    public Vector3 m_target;

    [SerializeField] private float aftertime;

    // explosive effects
    [SerializeField] private float rad, power;
    [SerializeField] private GameObject collisionExplosion;
    [SerializeField] private GameObject explosionPoint;
    [SerializeField] private GameObject destroyedVersion;

    private AudioSource m_BarrelSound;

    /// <summary>
    /// Guards the one-time part of explode, which Update keeps calling for as long as hp stays at
    /// or below zero.
    /// </summary>
    private bool oneshot = true;

    void Start()
    { 
        rb = gameObject.GetComponent<Rigidbody>();
        m_BarrelSound = GetComponent<AudioSource>();

        // Random.Range with int bounds excludes the upper bound, so this is 0, 1 or 2, and the
        // barrel removes itself in one case out of three, or whenever NextRoom.NoBarrels is set.
        int barrelChance = Random.Range(0, 3);

        if (NextRoom.NoBarrels || barrelChance == 1)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider player)
    {
        if(player.tag == "Player" || player.tag == "Leg")
        {
            m_BarrelSound.Play();
        }
    }

    private void Update()
    {
        if(barrelhp <= 0)
        {
           
            explode();
        }
    }

    public void hplose(int hplosing)
    {
        // Example: hp 10, hplose(4) leaves 6 and plays the hit sound; hplose(6) leaves 0, plays
        // nothing, and the next Update starts the explosion.
        barrelhp -= hplosing;
        if(barrelhp > 0)
        {
            SoundManager.PlaySound("Hit");
        }
    }

    private void explode()
    {
        if (oneshot == true)
        {
            SlowMo.SlowMotion = true;

            oneshot = false;
          
            rb.AddExplosionForce(20, transform.position, 5);

            Instantiate(collisionExplosion, explosionPoint.transform.position, transform.rotation);

            Invoke("InstantiateDestroy", aftertime);
        }

        if (rb.isKinematic == true)
        {
            rb.isKinematic = false;
        }

        if (collisionExplosion != null)
        {
            Destroy(gameObject, aftertime);
            
        }
    }

    private void InstantiateDestroy()
    {
        Instantiate(destroyedVersion, explosionPoint.transform.position, transform.rotation);
    }

   

}
