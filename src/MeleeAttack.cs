/*
 * An enemy's melee trigger hits the player on contact and then ignores further contacts for 0.67 s
 * through the cooldown coroutine. HitPlayer applies the shared flash, sound, shake and speed
 * penalty, then sends the damage to the shield if one is active, or otherwise to health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeleeAttack : MonoBehaviour
{
    [SerializeField] private int damage;

    bool canAttack = true;
    private void OnTriggerEnter(Collider collision)
    {
        if(collision.tag == "Player" && canAttack == true)
        {
            HitPlayer(damage);
            canAttack = false;
            StartCoroutine("cooldown");
        }
    }

    // The hit on the player that enemy projectiles land too.
    public static void HitPlayer(int damage)
    {
        DamageScreen.a = 0.8f;
        SoundManager.PlaySound("Damage");
        CameraShake.shouldShake = true;
        PlayerMovement.speedMult -= 0.2f;
        if (Shield.ShieldActive)
        {
            // The shield loses a flat 10 whatever the damage value.
            Shield.ShieldHP -= 10;
        }
        else
        {
            // The enemy attack boost doubles health damage; for example, 5 becomes 10.
            if (EnemyController.attackboostenemy)
            {
                PlayerHealth.Health -= 2 * damage;
            }
            else
            {
                PlayerHealth.Health -= damage;
            }

        }
    }

    IEnumerator cooldown()
    {
        yield return new WaitForSeconds(0.67f);
        canAttack = true;
    }
}
