using UnityEngine;

// An enemy: heads for the player, takes damage (through its shield while the shield stands), and
// dies once: counted down, rewarded like a turret kill, with the death perks.
public class EnemyController : MonoBehaviour
{
    public float hp;
    [SerializeField] private float speed;
    [SerializeField] private GameObject explosion;
    [SerializeField] private GameObject healCloud;
    [SerializeField] private GameObject toxicCloud;

    public static bool hpboostenemy;
    public static bool attackboostenemy;
    public static bool explafterdeath;
    public static bool smallEnemies;
    public static bool ignorEnemyBuff;
    public static bool speedDownEnemy;
    public static bool speedBoostEnemy;
    public static bool healEnemy;
    public static bool toxicEnemy;

    private Transform player;
    private float baseSpeed;
    private bool dead;

    void Start()
    {
        GameObject target = GameObject.FindWithTag("Player");
        player = target.transform;

        if (hpboostenemy)
        {
            hp += hp / 2;
        }
        if (smallEnemies)
        {
            transform.localScale *= 0.75f;
        }
        if (speedDownEnemy)
        {
            speed *= 0.75f;
        }
        if (speedBoostEnemy)
        {
            speed *= 1.25f;
        }
        baseSpeed = speed;

        if (ignorEnemyBuff)
        {
            // Only solid colliders: ignoring the melee hitbox would also stop its trigger hits.
            foreach (Collider own in GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger)
                {
                    continue;
                }
                foreach (Collider body in target.GetComponentsInChildren<Collider>())
                {
                    Physics.IgnoreCollision(body, own);
                }
            }
        }
    }

    void Update()
    {
        if (!dead)
        {
            transform.position = Vector3.MoveTowards(transform.position, player.position, speed * Time.deltaTime);
        }
    }

    // Hits from RayGun with the slow-down or speed-up perk: half or one and a half of the start speed.
    public void slowDownEnemy()
    {
        speed = baseSpeed * 0.5f;
    }

    public void speedUpEnemy()
    {
        speed = baseSpeed * 1.5f;
    }

    // A negative damage (Pit's heal) raises hp, and never goes to the shield.
    public void TakeDamage(float damage, bool headshot = false)
    {
        if (dead)
        {
            return;
        }
        EnemShield shield = GetComponentInChildren<EnemShield>();
        if (shield != null && damage > 0)
        {
            shield.hplose(Mathf.CeilToInt(damage));
            return;
        }
        hp -= damage;
        if (hp <= 0)
        {
            Die();
        }
    }

    private void Die()
    {
        dead = true;
        EnemiesCount.encount -= 1;

        if (RayGun.killReloadBuff && Random.Range(0, 4) == 0)
        {
            RayGun.killReload = true;
        }

        // The same reward Destruction gives for a turret: 50 HP, 100 with more, 25 with less, 50
        // with both.
        float hpToPlayerMult = 1f;
        if (NextRoom.moreEnemHP && !NextRoom.lessEnemHP)
        {
            hpToPlayerMult = 2f;
        }
        else if (NextRoom.lessEnemHP && !NextRoom.moreEnemHP)
        {
            hpToPlayerMult = 0.5f;
        }
        Score.scoreValue += 1;
        PlayerHealth.Health += (int)(50 * hpToPlayerMult);

        if (explafterdeath)
        {
            Instantiate(explosion, transform.position, transform.rotation);
        }
        if (healEnemy && Random.Range(0, 3) == 0)
        {
            Instantiate(healCloud, transform.position, Quaternion.identity);
        }
        if (toxicEnemy && Random.Range(0, 3) == 0)
        {
            Instantiate(toxicCloud, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }
}
