/*
 * Runs a destructible enemy or prop: dispensers, turrets and timed bombs. Start sets up repeated
 * firing, the health boost, the player's heal on kill and the bomb arming timer. Update checks
 * each frame for death and swings the turret base. Health drops through hplose, which is called
 * from outside, or through trigger contact with enemies or barrels. On death the object can leave
 * a wrecked copy and an explosion, gives score and health for dispensers and turrets, and then
 * destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Destruction : MonoBehaviour
{
    [SerializeField] private GameObject destroyedVersion;
    [SerializeField] private GameObject m_ball; 
    [SerializeField] private GameObject m_spawnPoint;
    [SerializeField] private GameObject m_explosion;
    [SerializeField] private GameObject TurretBase; 
    [SerializeField] private GameObject[] m_spawnPoints;
    [SerializeField] private int hp;
    [SerializeField] private int damagexpl;
    [SerializeField] private int power;
    /// <summary>
    /// These flags pick which behaviours run and can be combined: dispancer and turret fire
    /// projectiles, bomb explodes on a timer, turretb fires from all spawn points, and d_version
    /// skips spawning the wreck.
    /// </summary>
    public bool dispancer, explosion, turret, d_version, bomb, turretb;
    [SerializeField] private float rad, shoot_rate;
    
    private Transform player;
    private bool canExplode;
    public float timerDelay;
    /// <summary>
    /// Scales the 50 health the player gets when a turret or dispenser dies.
    /// </summary>
    private float hpToPlayerMult = 1; 
    void Start()
    {
        if (dispancer || turret)
        {
            InvokeRepeating("LaunchProjectile", 0.5f, shoot_rate);
            if (NextRoom.lessTurr && Random.Range(0, 2) == 1)
            {
                Destroy(gameObject);
            }
        }

        if (turret)
        {
            player = GameObject.Find("Player").transform;
        }

        if (EnemyController.hpboostenemy)
        {
            // Integer division: an hp of 5 becomes 7.
            if (turret || dispancer) hp += hp / 2;
        }

        if (turret || dispancer)
        {
            // When both the more-HP and less-HP room modifiers are on, they cancel out and the
            // heal stays at 50. More-HP alone gives 100, and less-HP alone gives 25.
            if (NextRoom.moreEnemHP && NextRoom.lessEnemHP)
            {
                hpToPlayerMult = 1f;
            }
            else if (NextRoom.moreEnemHP)
            {
                hpToPlayerMult = 2f;
            }
            else if (NextRoom.lessEnemHP)
            {
                hpToPlayerMult = 0.5f;
            }
        }

        StartCoroutine(timerBomb());
    }

    IEnumerator timerBomb()
    {
        // A bomb can explode no sooner than 2 seconds plus timerDelay after spawning. Until then
        // only its health can kill it.
        yield return new WaitForSeconds(2 + timerDelay);
        canExplode = true;
    }

    void dieCheck()
    {
        // A bomb that is armed dies whatever its health is. Bomb deaths do not start slow motion.
        if (hp <= 0 || (canExplode && bomb))
        {
            if (!bomb)
            {
                SlowMo.SlowMotion = true;
            }
            if (!d_version && !turret)
            {
                Instantiate(destroyedVersion, transform.position, transform.rotation); 
            }
            else if (!d_version && turret)
            {
                // A turret's wreck spawns upright, ignoring the turret's current rotation.
                Instantiate(destroyedVersion, transform.position, Quaternion.identity);
            }
            if (explosion)
            {
                Instantiate(m_explosion, transform.position, transform.rotation);   
            }
            if(dispancer || turret)
            {
            Score.scoreValue += 1;
            PlayerHealth.Health += (int)(50 * (hpToPlayerMult));
            }
            Destroy(gameObject);
        }
    }
    
    void Update()
    {
        dieCheck();
        if (turret && !turretb)
        {
        // Looks at the player's position mirrored through the turret, so the base's forward axis
        // points straight away from the player. For example, with the turret at the origin and the
        // player at (3,0,4), it looks at (-3,0,-4).
        TurretBase.transform.LookAt(new Vector3(2*transform.position.x - player.position.x, 2*transform.position.y - player.position.y, 2*transform.position.z - player.position.z));
        }   
    }
    void OnTriggerEnter(Collider collision)
    {
        bool CollisionCheck = false;
        if (collision.GetComponent<Collider>().CompareTag("Enemy") || collision.transform.GetComponent<BarrelScript>() != null)
        {
            CollisionCheck = true;
        }
        // The non-short-circuit & still gives a plain AND here. Each trigger entry removes exactly
        // 1 hp.
        if ((bomb || NextRoom.friendlyFire) & CollisionCheck)
        {
            hp -= 1;
        }
    }

    public void hplose(int hplosing)
    {
        if (hp > 0)
        {
            SoundManager.PlaySound("Hit");
            hp -= hplosing;
        }
    }
    void LaunchProjectile()
    {
        if (dispancer)
        {      
         Instantiate(m_ball, m_spawnPoint.transform.position,  m_spawnPoint.transform.rotation);
        }  
        if (turret && hp > 0)
        {
            if (!turretb)
            {
                // The aim point is the player's position moved on each axis by up to radius, and
                // radius itself is random from 0 to 4. Shots therefore land anywhere from exactly
                // on the player to 4 units off on every axis.
                float radius = Random.Range(0f,4f);
                float x = Random.Range(-radius, radius);
                float y = Random.Range(-radius, radius);
                float z = Random.Range(-radius, radius);
                Vector3 position = new Vector3(player.position.x + x, player.position.y + y, player.position.z + z);
                GameObject projectile = Instantiate(m_ball, m_spawnPoint.transform.position,  m_spawnPoint.transform.rotation);
                projectile.GetComponent<EnemyProjectile>().setTarget(position);
                // Each projectile is removed after 4 seconds whether or not it hits anything.
                Destroy(projectile, 4);
            }
            else
            {
                // A turretb fires one projectile from every spawn point in the same volley. Each
                // one follows its spawn point's rotation instead of a target.
                for (int i = 0; i < m_spawnPoints.Length; i++)
                {
                    GameObject projectile = Instantiate(m_ball, m_spawnPoints[i].transform.position,  m_spawnPoints[i].transform.rotation);
                    projectile.GetComponent<EnemyProjectile>().setPoint();
                    Destroy(projectile, 4);
                }
            }
        }
    }
    
}
