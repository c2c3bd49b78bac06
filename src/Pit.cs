/*
 * Hurts the player and enemies that enter its trigger. In a non-trap pit the player takes damage
 * at once and then once a second until they leave. A trap pit acts once per entry and can heal
 * instead of hurt. Enemies take 3 damage on entry, and with the trap-heal room modifier that has a
 * 1-in-3 chance of becoming a 3 heal.
 */
using System.Collections;
using UnityEngine;

public class Pit : MonoBehaviour
{
    [SerializeField] private int damage;
    private bool canTakeDamage;
    [SerializeField] private bool trap;
    [SerializeField] private bool noEnemyDamage;

    public void OnTriggerEnter(Collider collision)
    {
        takeDamage(collision);
    }

    private void takeDamage(Collider collision)
    {
        // Exiting clears the flag and stops the per-second damage loop.
        if (collision.tag == "Player")
        {
            canTakeDamage = true;
            StartCoroutine(TakeWorldDamage());
        }

        EnemyController enemyHp = collision.GetComponent<EnemyController>();
        // Passing -3 to TakeDamage heals the enemy. Random.Range(0, 3) == 2 happens one time in
        // three.
        int hpChange = 3;
        if (NextRoom.trapHeal && !noEnemyDamage && Random.Range(0, 3) == 2)
        {
            hpChange = -hpChange;
        }
        if (enemyHp != null && !NextRoom.noTrapDamageEn && !noEnemyDamage)
        {
            enemyHp.TakeDamage(hpChange, false);
        }
    }
    public void OnTriggerExit(Collider collision)
    {
        if (collision.tag == "Player")
        {
            canTakeDamage = false;
            StopAllCoroutines();
        }
    }

    public IEnumerator TakeWorldDamage()
    {
        // The else below pairs with the inner trapHeal check. A trap therefore heals or damages
        // exactly once, and only a non-trap pit runs the repeating loop.
        if(trap)
        if(PlayerHealth.trapHeal)
        {
            healPlayer(); 
        }
        else
        {
            damagePlayer();
        }
        else if(!trap)
        {
            Debug.Log("damaging1");
            while(canTakeDamage)
            {
                Debug.Log("damaging");
                damagePlayer();
                // The first hit lands at once on entry, and the next ones come every second.
                yield return new WaitForSeconds(1f);
            }
        }


    }

    private void damagePlayer()
    {
        DamageScreen.a = 0.8f;
        SoundManager.PlaySound("Damage");
        CameraShake.shouldShake = true;
        // While the shield is up, it takes a fixed 10 damage and the player's health is left
        // untouched.
        if (Shield.ShieldActive)
        {
            Shield.ShieldHP -= 10;
            return;
        }
        PlayerHealth.Health -= damage;
    }

    private void healPlayer()
    {
        SoundManager.PlaySound("skip");
        PlayerHealth.Health += damage;
    }
}
