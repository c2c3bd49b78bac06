using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger zone that ticks once per second while the player is inside, or, when playerField is set,
/// while an enemy is inside.
/// </summary>
public class ForceField : MonoBehaviour
{
    public static bool FieldDebuff = false;
    public static bool FieldBuff = false;

    [SerializeField] private int damage = 0;

    [SerializeField] private int EnemyDamage = 0;

    private bool canTakeDamage = false;
    private Dictionary<Collider, Coroutine> enemyLoops = new Dictionary<Collider, Coroutine>();

    /// <summary>
    /// true if the field damages enemies instead of the player
    /// </summary>
    [SerializeField] private bool playerField = false;

    [SerializeField] private bool mineField = false;
    [SerializeField] private bool healField = false;

    void Start()
    {
        // Mine fields are always kept. Player-hitting fields need FieldDebuff and player-owned
        // fields need FieldBuff. The flags are read only in Start.
        if (!mineField)
        {
            if (!FieldDebuff && !playerField || (playerField && !FieldBuff))
            {
                gameObject.SetActive(false);
            }
        }
    }

    //здесь нанесение урона по игроку
    public void OnTriggerEnter(Collider collision)
    {
        // Each entry starts its own loop, which that collider's exit stops.
        if (!playerField && collision.GetComponent<Collider>().CompareTag("Player"))
        {
            canTakeDamage = true;
            StartCoroutine(TakeWorldDamage(10));
        }
        if (playerField && collision.GetComponent<Collider>().CompareTag("Enemy"))
        {
            enemyLoops[collision] = StartCoroutine(TakeWorldDamageEnem(collision.transform));
        }
    }

    public void OnTriggerExit(Collider collision)
    {
        if (!playerField && collision.GetComponent<Collider>().CompareTag("Player"))
        {
            canTakeDamage = false;
            StopAllCoroutines();
        }
        if (playerField && collision.GetComponent<Collider>().CompareTag("Enemy"))
        {
            StopCoroutine(enemyLoops[collision]);
        }
    }

    public IEnumerator TakeWorldDamageEnem(Transform enem)
    {
        // Each enemy's loop runs until that enemy's exit stops it or the enemy is gone.
        while (enem != null)
        {
            // Damage is skipped once the enemy is at 0 hp, but the loop keeps ticking until exit.
            if (enem.gameObject.GetComponent<EnemyController>().hp > 0)
            {
                enem.gameObject.GetComponent<EnemyController>().TakeDamage(EnemyDamage, false);
            }

            yield return new WaitForSeconds(1);
        }
    }

    public IEnumerator TakeWorldDamage(float damagePerSecond)
    {
        while (canTakeDamage)
        {
            if (!healField)
            {
                DamageScreen.a = 0.8f;
                SoundManager.PlaySound("Damage", 1f, true);
                CameraShake.shouldShake = true;
            }

            // The shield always loses a fixed 10 per tick, whatever damage is. Heal fields skip
            // the hit effects and the shield.
            if (Shield.ShieldActive && !healField)
            {
                Shield.ShieldHP -= 10;
            }
            else
            {
                // Attack boost doubles the tick, e.g. damage 5 removes 10 per second.
                if (EnemyController.attackboostenemy)
                {
                    PlayerHealth.Health -= 2 * damage;
                }
                else
                {
                    PlayerHealth.Health -= damage;
                }
            }

            yield return new WaitForSeconds(1);
        }
    }
}
