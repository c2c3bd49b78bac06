/*
 * Drives a projectile that is launched with one-off forces at spawn and damages the player or
 * enemies when it touches them. A Porsh variant is not launched: it either removes itself on spawn
 * or switches on its animation and sound after a random delay. A mine variant anchors itself and
 * switches on its mine field on its first hit against something other than the player. Enemy
 * damage comes from damageDeal, which Start fills and Update can double for bombs, plus the RayGun
 * buffs rolled on each hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageBall : MonoBehaviour
{
    [SerializeField] private Rigidbody rb;
    [SerializeField] private float speed;
    [SerializeField] private float waitTime;
    [SerializeField] private int damage;
    [SerializeField] private int playerDamage;
    [SerializeField] private bool porsh;
    [SerializeField] private bool bomb;
    [SerializeField] private bool porshActive;
    [SerializeField] private bool mine;
    [SerializeField] private AudioSource m_soundeffect;
    [SerializeField] private Animator m_animator;
    [SerializeField] private GameObject mineField;
    private int damageDeal;
    private int refDamage;

    void Start()
    {
        if (!porsh)
        {
            if (!mine)
            {
                if(!bomb)
                {
                    // Only the plain ball gets the upward push and a random sideways push between
                    // -speed and +speed. A bomb gets just the forward push on the next line.
                    rb.AddForce(transform.up * speed);
                    rb.AddForce(transform.right * Random.Range(-speed, speed));     
                }
            rb.AddForce(transform.forward * speed);
            }
            else
            {
                // A mine is lobbed with a third of the upward force, so it drops to the ground
                // sooner than a plain ball.
                rb.AddForce(transform.up * speed/3);
                rb.AddForce(transform.right * Random.Range(-speed, speed));
                rb.AddForce(transform.forward * speed);
            }
            damageDeal = damage;
            refDamage = damageDeal;
        }
        else
        {
            // The int overload of Random.Range leaves out its upper bound, so this is 0 or 1. With
            // porshActive the roll is forced to 0, so the object always survives.
            int porshRan = Random.Range(0, 2);
            if(porshActive) porshRan = 0; 
            if (porshRan == 1)
            {
                Destroy(gameObject);
            }
            else
            StartCoroutine("ActivatePorsh");
        }
    }

    private IEnumerator ActivatePorsh()
    {
        // Random delay between 0 and waitTime seconds, so that several Porsh objects spawned
        // together do not all start at the same moment.
        yield return new WaitForSeconds(Random.Range(0, waitTime));
        m_animator.enabled = true;
        m_soundeffect.enabled = true; 
    }
    void Update()
    {
        if (bomb)
        {
            // For a bomb, damageDeal is twice the base value only while player health is below
            // half of refHealth and the double-damage buff is on. For example, with refHealth 100,
            // health 40 and refDamage 3, damageDeal is 6. Otherwise it goes back to refDamage.
            if (PlayerHealth.Health < PlayerHealth.refHealth/2 && RayGun.doubleDamageBuff) damageDeal = refDamage * 2;
            else damageDeal = refDamage; 
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if(mine && collision.transform.tag != "Player")
        {
            // Making the body kinematic stops it moving, and the mine field is switched on where
            // it lands. Touching the player does not anchor it.
            rb.isKinematic = true;
            mineField.SetActive(true);
        }
    }
    void OnTriggerEnter(Collider collision)
    {
        // Bombs do no contact damage in this method.
        if (!bomb)
        {
            if (collision.GetComponent<Collider>().CompareTag("Player"))
            {
                CameraShake.shouldShake = true;
                DamageScreen.a = 0.8f;
                SoundManager.PlaySound("Damage");
                PlayerHealth.Health -= playerDamage;
            }
            EnemyController enemyHp = collision.GetComponent<EnemyController>();
            if (enemyHp != null && porsh)
            {
                enemyHp.TakeDamage(damage, false); 
            }
            // A non-Porsh ball hurts enemies only when friendly fire is on. A Porsh object hits
            // with its base damage and gets no buffs.
            if (enemyHp != null && (NextRoom.friendlyFire && !porsh))
            {
                // The damage is rebuilt from damageDeal on each hit. RandomDamage replaces it with
                // a value from 0 to 4, damageBuff then adds 1, and a 1-in-10 crit multiplies the
                // total by 5. For example, a base of 2 with damageBuff and a crit gives (2+1)*5 =
                // 15.
                damage = damageDeal;
                if(RayGun.RandomDamage) damage = Random.Range(0, 5);
                if (RayGun.damageBuff) damage = damage + 1; 
                if(RayGun.critBuff)
                {
                    if (Random.Range(0, 10) == 9) damage = damage * 5;
                }
                enemyHp.TakeDamage(damage, false);
            }
        }
    }
}
