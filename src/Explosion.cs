/*
 * Handles a one-off blast. Start adjusts the damage and radius from static buffs. On the first
 * Update, the overlap pass damages barrels, destructibles and the player, and marks the blast as
 * spent. Later Updates only keep pushing rigidbodies in range until DisableMe stops Update after
 * aftertime. The trigger sphere separately damages enemies that touch it and gives a speed bonus
 * for kills. The object destroys itself at five times aftertime.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    [SerializeField] private int damage;
    [SerializeField] private int playerDamage;
    [SerializeField] private float aftertime;
    [SerializeField] private float rad;
    [SerializeField] private float power;
    private bool oneTime;
    private bool cantExplode;
    [SerializeField] private bool ignorePlayer;
    [SerializeField] private SphereCollider sphere;
    public bool bomb;
    private bool oneShotSound;


    public static bool PlayerDamage;
    public static bool explosionDebuff;
    void Start()
    {

        // The damage buff applies only to bombs and adds one point; for example, 3 becomes 4.
        if (RayGun.damageBuff && bomb)
        {
            damage++;
        }

        // The debuff widens both the overlap radius used for pushes and damage and the trigger
        // sphere that reaches enemies.
        if (explosionDebuff)
        {
            rad = rad + 2;
            sphere.radius = sphere.radius + 1;
        }

    }


    void Update()
    {
        Explosion_start();
    }

    void OnTriggerEnter(Collider collision)
    {
        EnemyController enemyController = collision.GetComponent<EnemyController>();
        if (enemyController != null)
        {
            // The kill bonus needs the hit to finish an enemy that is still alive: hp 3 against
            // damage 5 qualifies, but hp 0 does not.
            if (enemyController.hp <= damage && enemyController.hp > 0)
            {
                PlayerMovement.speedAction.Insert(0, "GRENADE");
                SoundManager.PlaySound("mult");
                PlayerMovement.speedMult += 0.2f;
            }
            enemyController.TakeDamage(damage);
           
        }
    }

    private void Explosion_start()
    {
        Collider[] c = Physics.OverlapSphere(transform.position, rad);
        foreach(Collider h in c)
        {
            // cantExplode is only set after the loop, so every collider found on the first Update
            // is damaged and later frames skip this block.
            if (!cantExplode)
            {
                BarrelScript b = h.GetComponent<BarrelScript>();
                if (b != null)
                {
                    b.hplose(damage);
                }

                Destruction d = h.GetComponent<Destruction>();
                if (d != null)
                {
                    d.hplose(damage);
                }

                // The player is hit only when the static PlayerDamage, ignorePlayer and bomb are
                // all off. oneTime limits this to one hit even if several of the player's
                // colliders fall in the radius.
                if (h.GetComponent<Collider>().CompareTag("Player") && oneTime == false && PlayerDamage == false && ignorePlayer == false && bomb == false)
                {
                    DamageScreen.a = 0.8f;
                    if (!oneShotSound)
                    {
                      SoundManager.PlaySound("Damage");
                      oneShotSound = true;
                    }
                    PlayerMovement.speedMult -= 0.2f;
                    CameraShake.shouldShake = true;
                    if (Shield.ShieldActive)
                    {
                        Shield.ShieldHP -= 10;
                        oneTime = true;
                    }
                    else
                    {
                      PlayerHealth.Health -= playerDamage;
                      oneTime = true;
                    }
                }
            }

            // The force is outside the cantExplode check, so it is applied on every Update until
            // the component is disabled.
            Rigidbody r = h.GetComponent<Rigidbody>();
            if (r != null)
            {
                r.AddExplosionForce(power, transform.position, rad);
            }
        }

        // With aftertime 0.2, pushes continue for about 0.2 s and the object is removed at 1 s.
        cantExplode = true;
        Invoke("DisableMe", aftertime);
        Destroy(gameObject, aftertime * 5);
    }

    private void DisableMe()
    {
        this.enabled = false;
    }
}
