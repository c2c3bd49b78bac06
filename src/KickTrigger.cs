using PrimeTween;
using UnityEngine;

public class KickTrigger : MonoBehaviour
{
    [SerializeField]
    GameObject player;
    [SerializeField]
    private GameObject Leg;
    [SerializeField]
    private GameObject Chain;
    Rigidbody rb;
    [SerializeField]
    private ParticleSystem HitKick;
    bool onetime = false;
    public static bool legLong = false;

    public static bool reflectHeal = false;

    Vector3 scaleChange;
    [SerializeField] private int damage;
    private int damageDeal;
    int refDamage;
    [SerializeField]
    private bool LegCheck;
    [SerializeField]
    private bool EnemyChain;
    [SerializeField]
    private bool ChainPlayer;
    public static bool ChainSpinBuff = false; // We given to player a new perk, chain spin working to the left
    public static bool ChainSpinDebuff = false; // Rework our chain kicks to made enemy who use this chain rotate to the left
    public PlayerMovement playerMovement;
    void Start()
    {
        if (LegCheck)
        {
            rb = player.GetComponent<Rigidbody>();
            scaleChange = new Vector3(0, 0.2f, 0);
        }

        if (!LegCheck && !ChainSpinBuff && !EnemyChain && ChainPlayer) // If chain spin are not picked then disable the chain
        {
            Chain.SetActive(false);
        } else if (EnemyChain && !ChainSpinDebuff && !LegCheck) // If chain spin are not picked then disable the chain
        {
            
            Chain.SetActive(false);
        }
        
        damageDeal = damage;
        refDamage = damageDeal;
    }

    // Update is called once per frame
    void Update()
    {
        if(!EnemyChain) // Only for regualar kicks, its will slow down time
        {
            KickCheck();
        }
        if (PlayerHealth.Health < PlayerHealth.refHealth / 2)
        {

            if (RayGun.doubleDamageBuff)
            {
                damageDeal = refDamage * 2;
            }
            else
            {
                damageDeal = refDamage;
            }
        }
        else
        {
            damageDeal = refDamage;
        }
    }


    private void OnTriggerEnter(Collider collider)
    {
        
        if(!EnemyChain) // If we are use this script and are the player or not enemy chain
        {
            Destruction destro = collider.GetComponent<Destruction>(); // Check for objects who can be destructed
            if(destro != null)
            {
                SlowMo.SlowMotion = true; // Slow down the time
                
                destro.hplose(damageDeal*2); // Damage them by kick
                
                if(HitKick != null)
                {
                    HitKick.Play();
                }
            }
        }
        EnemyController enemy = collider.GetComponent<EnemyController>(); // If we hit enemy
        if(enemy!= null && EnemyChain && NextRoom.friendlyFire || enemy!=null && !EnemyChain) // If we are use this script and are the player or not enemy chain
        {           
            if(legLong && LegCheck)
            {
                Leg.transform.localScale += scaleChange;
            }
            if(LegCheck)
            {
                SlowMo.mult = 1.2f;
            }
            
            CameraShake.shouldShake = false;
            SoundManager.PlaySound("Punch", 1f);
            SlowMo.SlowMotion = true; // Slow down the time
            damage = damageDeal;
            if(RayGun.RandomDamage)
            {
                damage = Random.Range(1,5); // get random damage count
            }
            if(RayGun.damageBuff) // Buff who add extra damage for melee
            {
                damage += 1;
            }
            if(RayGun.critBuff||RayGun.critBuffSecond) // Buff who add extra damage for melee
            {
                int rnd = Random.Range(0,9);
                if(rnd<=2&&RayGun.critBuff||rnd<=4&&RayGun.critBuffSecond)
                {
                    damage*=5;
                    SoundManager.PlaySound("crit", 1f);
                }
            }
            if(NextRoom.meleeHeal&&Random.Range(0,4)==3) // Get a 25% chance to heal if this perk are picked
            {
                PlayerHealth.Health+=50;
            }
            if(enemy.hp <= damage)
            {
                if(LegCheck)
                {
                    playerMovement.CheckSpeedMult("LEG");
                }
                else
                {
                    playerMovement.CheckSpeedMult("PUNCH");
                }
            }
            
            enemy.TakeDamage(damage, false);
            if(HitKick!=null)
            {
                HitKick.Play();
            }
        }
        if(collider.GetComponent<Collider>().CompareTag("Bullet")) // We are touch any bullet with kick
        {
            SlowMo.SlowMotion = true; // Slow down the time
            if(reflectHeal && Random.Range(0,2)==1) // Check for 50% chance to return full HP after reflect bullet (Block purpose buff)
            {
                PlayerHealth.Health +=500;
            }
            if(HitKick!=null)
            {
                HitKick.Play();
            }
        }
    }

    void KickCheck()
    {
        Collider[] left = Physics.OverlapSphere(transform.position, 3); // Checks for enemy fly far

        foreach (Collider coll in left)
        {
            Rigidbody rb = coll.GetComponent<Rigidbody>();
            if (rb != null && rb!=this.rb && rb.tag!="Player") // Add force to each object, lol who lulz only into a box
            {
                rb.AddExplosionForce(250, transform.position, 5f);
            }
        }
    }
}
