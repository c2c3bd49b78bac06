/*
 * Drives a player gun each frame. Update refreshes magazine size and pellet count through
 * MagazineCheck, calls Shooting when firing is allowed, and then recomputes damage and timing from
 * static buff flags and speed multipliers. Shooting reads input, charges rail and longshot power,
 * counts shots against the magazine and picks one fire mode: auto bullet, grenades, a straight ray
 * or a bouncing ray. Ray hits run EnemyShot, which builds damageDeal from the buff flags. The
 * fields washot, prevShot, hitCount and bulletsShot carry state across the pellets of one tap and
 * between taps, and m_shootRateTimeStamp gates both the fire cooldown and the reload wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class RayGun : MonoBehaviour
{
    /// <summary>
    /// Pool of AUDIO_COUNT sources that GetAudioSource hands out in turn, so up to five shot sounds
    /// can play at once instead of each Play restarting one source.
    /// </summary>
    private AudioSource[] audios = new AudioSource[AUDIO_COUNT];
    [SerializeField]
    private float shootRate;
    [SerializeField]
    private float range = 200;
    [SerializeField]
    private float spread;
    [SerializeField]
    private float reloadTime;
    /// <summary>
    /// Time before which no tap fires and no pending reload runs; set to now + shootRate after a
    /// tap and to now + reloadTime when a reload waits.
    /// </summary>
    private float m_shootRateTimeStamp;

    //Rail Gun
    private float m_railGunPower;
    /// <summary>
    /// Longshot charge from 0 to 1, built while SHOOT is held; higher charge narrows spread, and it
    /// resets to 0 at the end of every tap.
    /// </summary>
    private float m_longshotGunPower;

    //Visuals
    [SerializeField]
    private GameObject m_shotMuzzle;
    [SerializeField]
    private GameObject m_shotPrefab;
    [SerializeField]
    private GameObject m_hitMuzzle;
    [SerializeField]
    private GameObject m_bomb;
    [SerializeField]
    private GameObject m_autoBullet;
    [SerializeField]
    private Vector3 prevpoint;
    
    //Effects
    AudioSource m_shootingSound;
    public LayerMask IgnoreMe;
    [SerializeField]
    private GameObject expl;

    //Shooting
    RaycastHit hit;
    Ray ray;
    /// <summary>
    /// Set when any pellet or bounce of the current tap hits an enemy or a dispenser or explosive
    /// Destruction; read and cleared when the tap ends.
    /// </summary>
    bool washot;
    bool needtoreload;

    //Bools
    //set up on unit prefab
    [SerializeField]
    private bool GrenadeGun;
    [SerializeField]
    private bool AutoBulletGun;
    [SerializeField]
    private bool railGun;
    [SerializeField]
    private bool longshotGun;

    //Buffs
    //right now work thanks to statics
    [SerializeField]
    private Transform[] GrenadePoints;
    /// <summary>
    /// True when the previous tap hit something; it lets hitBuff stack hitCount and stops
    /// MagazineCheck from resetting the shotgun pellet count.
    /// </summary>
    private bool prevShot;
    public static bool reflectBuff;
    public static bool pixelDeBuff;
    public static bool critBuff;
    public static bool hitBuff;
    public static bool critBuffSecond;
    public static bool RandomDamage;
    public static bool missDamage;
    public static bool healDebuff;
    public static bool SpreadDebuff;
    public static bool doubleDamageBuff;


    //Stats
    [SerializeField]
    private int magazine;
    [SerializeField]
    private int damage;
    [SerializeField]
    private int reflections;
    [SerializeField]
    private int bulletsPerTap;
    /// <summary>
    /// Taps fired from the current magazine, compared against magazine and cleared on reload.
    /// </summary>
    private int bulletShotCount;
    /// <summary>
    /// Pellets still to fire in the current tap, counted down by ShootRay or shootRayReflect.
    /// </summary>
    private int bulletsShot;
    private int critRoll;
    /// <summary>
    /// Bonus damage that grows by one per enemy hit while hitBuff holds and the previous tap hit;
    /// cleared by a missed tap or a reload.
    /// </summary>
    private int hitCount;
    /// <summary>
    /// Base values captured in Start, so buffs can be recomputed from them each frame without
    /// compounding.
    /// </summary>
    private int refDamage;
    private int magazineRef;
    private int bulletsPerTapRef;
    private float spreadRef;
    /// <summary>
    /// Damage for the latest enemy hit, as worked out by EnemyShot.
    /// </summary>
    private float damageDeal;
    private bool headshot;
    private hitmaker Hitmaker;
    public GameObject SecondGunPrefab;
    public bool Dual;
    private GunController GC2;
    public LayerMask whatIsEnemy;
    /// <summary>
    /// Keeps the charge sound to one play per charge; cleared when a tap fires.
    /// </summary>
    private bool oneCharge;
    public AudioClip RailCharge;

    //New
    public static bool damageBuff;
    public static bool noReloadBuff;
    public static bool lessBulletDebuff;
    public static bool biggerMagazine;
    public static bool reloadDeBuff;
    public static bool noRealodSecondBuff;
    public static bool slowDownBuff;
    public static bool speedUpDebuff;
    public static bool SlidingMultDebuff;
    public static bool SlidingMultBuff;
    public static bool killReloadBuff;
    public static bool killReload;
    public static bool noWeakpointDebuff;
    public static bool headshotHealBuff;
    GameObject closest;
    GameObject hitEnemy;
    private float reloadTimeHold;
    [SerializeField]
    private float shootRateHold;
    /// <summary>
    /// Static, so the bullet hole prefab is loaded once and every instance shares it.
    /// </summary>
    public static GameObject bulletHole_prefab;
    
    
    public Image longShotCharge;
    public PlayerMovement playerMovement;

    //Start
    void Start()
    {
        // Only the first instance to start loads the prefab; later ones find it already set.
        if (!bulletHole_prefab)
        {
            bulletHole_prefab = Resources.Load<GameObject>("bullet_hole");
        }

        m_shootingSound = GetComponent<AudioSource>();

        // Slot 0 is the object's own source; the other slots get fresh sources with the same clip,
        // pitch, mixer group, volume and playOnAwake.
        audios[0] = m_shootingSound;
        for (int i = 1; i < audios.Length; i++)
        {
            audios[i] = gameObject.AddComponent<AudioSource>();
            audios[i].clip = m_shootingSound.clip;
            audios[i].pitch = m_shootingSound.pitch;
            audios[i].outputAudioMixerGroup = m_shootingSound.outputAudioMixerGroup;
            audios[i].volume = m_shootingSound.volume;
            audios[i].playOnAwake = m_shootingSound.playOnAwake;
        }
        
        // Captured before Shooting starts randomising pitches, so each shot's pitch is computed
        // from the base and does not drift.
        original_pitch = m_shootingSound.pitch;

        Hitmaker = FindObjectOfType<hitmaker>();
        refDamage = damage;
        damageDeal = damage;
        magazineRef = magazine;
        bulletsPerTapRef = bulletsPerTap;
        hitCount = 0;
        spreadRef = spread;
        // For example, shootRate 0.5 with shootRateMult 2 becomes 0.25. The hold fields keep these
        // room-adjusted values, which Update later divides by speedMult.
        shootRate = shootRate / NextRoom.shootRateMult;
        reloadTime = reloadTime / NextRoom.shootRateMult;
        shootRateHold = shootRate;
        reloadTimeHold = reloadTime;
        // SecondGunPrefab must carry a GunController, because Reload writes GC2.canReload on every
        // waited reload, whether or not Dual is set.
        GC2 = SecondGunPrefab.GetComponent<GunController>();
    }
    

    private void OnEnable() 
    {
        FPSViewCamera.OnWeaponChange();
    }
    
    //Update
    void Update()
    {
        // While the next-room menu is open, nothing runs: no shooting, no reload and no stat
        // refresh.
        if (NextRoom.IsInNextRoomMenu())
            return;

        if (!pausemenu.GameIsPaused)
        {
            // Runs before Shooting so that magazine and bulletsPerTap reflect the current flags
            // for this frame's tap.
            MagazineCheck();
            if (killReloadBuff && killReload)
            {
                Reload();
            }
            if (!WeaponSwitch.cantShoot)
            {
                Shooting();
            }
            // Doubles base damage while health is below half of refHealth; for example, refHealth
            // 100 and Health 49 give damage = 2 × refDamage. This runs after Shooting, so a tap in
            // this frame uses last frame's value.
            if (PlayerHealth.Health < (PlayerHealth.refHealth / 2) && doubleDamageBuff)
            {
                damage = refDamage * 2;
            }
            else
            {
                damage = refDamage;
            }
            // For example, shootRateHold 0.3 with speedMult 1.5 gives 0.2 s between taps.
            shootRate = shootRateHold / PlayerMovement.speedMult;

            reloadTime = reloadTimeHold / PlayerMovement.speedMult;
        }
    }
    
    //Side methods
    private void EnemyShot()
    {
        // The integer Random.Range excludes its maximum, so a shotgun rolls 0–2, an SMG 0–3 and
        // any other gun 1–4.
        if (RandomDamage)
        {
            if (WeaponSwitch.Shotgun == true)
            {
                damageDeal = Random.Range(0, 3);
            }
            else if (WeaponSwitch.SMG == true)
            {
                damageDeal = Random.Range(0, 4);
            }
            else
            {
                damageDeal = Random.Range(1, 5);
            }
        }
        // Each enemy hit adds one to hitCount while the last tap hit; for example, damage 3 with
        // hitCount 2 gives damageDeal 5.
        if (prevShot && hitBuff && WeaponSwitch.Shotgun == false)
        {
            hitCount++;
        }
        damageDeal = (RandomDamage ? damageDeal : damage) + hitCount;
        // A non-shotgun gains 1 damage. A shotgun instead gains pellets, 4 more or 3 with
        // lessBulletDebuff. bulletsShot was already set for this tap, so the extra pellets apply
        // from the next tap, and they persist while prevShot keeps MagazineCheck from resetting
        // them.
        if (damageBuff && WeaponSwitch.Shotgun == false)
        {
            damageDeal += 1;
        }
        else if (damageBuff && WeaponSwitch.Shotgun == true && lessBulletDebuff == false)
        {
            bulletsPerTap = bulletsPerTapRef + 4;
        }
        else if (damageBuff && WeaponSwitch.Shotgun == true && lessBulletDebuff == true)
        {
            bulletsPerTap = bulletsPerTapRef + 3;
        }

        // Stacks with damageBuff for damage (+2 in total), but for a shotgun it assigns the same
        // pellet count again rather than adding to it.
        if (NextRoom.noBuffDamagePicked && WeaponSwitch.Shotgun == false)
        {
            damageDeal += 1;
        }
        else if (NextRoom.noBuffDamagePicked && WeaponSwitch.Shotgun == true && lessBulletDebuff == false)
        {
            bulletsPerTap = bulletsPerTapRef + 4;
        }
        else if (NextRoom.noBuffDamagePicked && WeaponSwitch.Shotgun == true && lessBulletDebuff == true)
        {
            bulletsPerTap = bulletsPerTapRef + 3;
        }

        // critRoll is 0–8, so critBuff crits on 3 of 9 rolls and critBuffSecond on 5 of 9. A crit
        // multiplies by 5 before the sliding factor: 4 → 20, then 30 while sliding without the
        // sliding buffs.
        if (critBuff || critBuffSecond)
        {
            critRoll = Random.Range(0, 9);
            if (critRoll <= 2 && critBuff || critRoll <= 4 && critBuffSecond)
            {
                damageDeal *= 5;
                SoundManager.PlaySound("crit");
            }
        }
        // One roll in ten turns the damage negative.
        if (healDebuff && Random.Range(0, 10) == 1)
        {
            damageDeal = -damageDeal;
        }
        if (PlayerMovement.Sliding)
        {
            if (SlidingMultBuff)
            {
                damageDeal *= 2;
            }
            else if (SlidingMultDebuff)
            {
                damageDeal *= 1;
            }
            else
            {
                damageDeal *= 1.5f;
            }
        }
        washot = true;
        if (pixelDeBuff)
        {
            // Each enemy hit adds one pixel step; a tap that ends with no hit takes one away in
            // the ray methods.
            PixelBoy.pixelCount += 1;
        }
        // Uses the shared hit field, so it must be called right after the caller's raycast fills
        // hit.
        hitAnim(hit.point);
    }

    public int audio_index = 0;
    private const int AUDIO_COUNT = 5;
    float original_pitch = 1f;
    /// <summary>
    /// Round robin over the pool: with audio_index at 4 it returns audios[4] and wraps the index
    /// back to 0.
    /// </summary>
    AudioSource GetAudioSource() {
        var source = audios[audio_index];
        audio_index++;
        if (audio_index >= audios.Length) audio_index = 0;
        return source;
    }

    //raycasts
    private void raycastBullet(Ray pointshot)
    {
        // ~IgnoreMe inverts the mask, so the ray hits every layer except those in IgnoreMe.
        if (Physics.Raycast(pointshot, out hit, range, ~IgnoreMe))
        {
            // Stays true only if nothing handled the hit; only then is a bullet hole placed.
            bool enable_hit = true;
            Destruction destruction = hit.transform.GetComponent<Destruction>();
            if(destruction != null) {
                // Destructibles take the raw damage field, so none of EnemyShot's buffs apply to
                // them.
                destruction.hplose(damage);
                if (destruction.dispancer || destruction.explosion)
                {
                    hitAnim(hit.point);
                    washot = true;
                }
                enable_hit = false;
            }
            EnemyController Em = hit.transform.GetComponent<EnemyController>();
            // Head colliders sit below the enemy, so the EnemyController is looked up on the root;
            // noWeakpointDebuff turns headshots off entirely.
            if (hit.collider.tag == "Head" && !noWeakpointDebuff)
            {
                playerMovement.CheckSpeedMult("HEADSHOT");
                SoundManager.PlaySound("Kil");
				Debug.Log("headshot!");
                Em = hit.collider.transform.root.GetComponent<EnemyController>();
                headshot = true;
                if (headshotHealBuff)
                {
                    // A coin flip heals 50 on each headshot.
                    if (Random.Range(0, 2) == 1)
                    {
                        PlayerHealth.Health += 50;
                    }
                }
            }
            else
            {
                headshot = false;
            }
            if (Em != null)
            {
                EnemyShot();
                enable_hit = false;
                float finalDamage = 1;
                if (railGun)
                {
                    // Scales by charge and rounds to two decimals: power 0.537 with damageDeal 10
                    // gives Round(537) × 0.01 = 5.37.
                    finalDamage = Mathf.Round(m_railGunPower * damageDeal * 100) * 0.01f;
                }
                else
                {
                    finalDamage = damageDeal;
                }
                // A headshot multiplies by 10 with the silencer and by 2 otherwise, after any rail
                // scaling.
                if (headshot == true)
                {
                    if (WeaponSwitch.Silencer == true)
                    {
						Debug.Log("SilencerHit");
                        finalDamage *= 10;
                    }
                    else
                    {
                        finalDamage *= 2;
                    }
                }
                // One in five for each effect.
                if (slowDownBuff && Random.Range(0, 5) == 4)
                {
                    Em.slowDownEnemy();
                }
                if (speedUpDebuff && Random.Range(0, 5) == 4)
                {
                    Em.speedUpEnemy();
                }
                // Uses the hp before TakeDamage, so it fires only on the killing blow and not on
                // an enemy already at 0.
                if (Em.hp <= finalDamage && Em.hp > 0)
                {
                    playerMovement.CheckSpeedMult(WeaponSwitch.currentGun);
                }
                Em.TakeDamage(finalDamage, headshot);
            }
            //BarrelScript
            BarrelScript CK = hit.transform.GetComponent<BarrelScript>();
            if(CK != null) {
                CK.hplose(damage);
                hitAnim(hit.point);
                enable_hit = false;
            }
            EnemyProjectile EP = hit.transform.GetComponent<EnemyProjectile>();
            if (EP != null)
            {
                EP.Deflect();
                hitAnim(hit.point);
                enable_hit = false;
            }
            // washot covers the whole tap, so a miss after an earlier pellet hit costs no pixel.
            if (pixelDeBuff && washot == false)
            {
                PixelBoy.pixelCount -= 1;
            }
            // One in ten hits spawns an explosion, whatever was struck.
            if (Random.Range(0, 10) == 9 && NextRoom.bulletExplode)
            {
                Instantiate(expl, hit.point, Quaternion.identity);
            }
            // The tracer is spawned only when the raycast hits, so a shot into empty space draws
            // none.
            GameObject shot_behavior = Instantiate(m_shotPrefab, transform.position, transform.rotation);
            shot_behavior.GetComponent<ShotBehavior>().SetTarget(hit.point);

            if (enable_hit) {
                // Offset 0.02 along the normal, parented to the struck collider so it follows that
                // object, and removed after 10 s.
                var bullet_hole = Instantiate(bulletHole_prefab, hit.point + hit.normal*0.02f, Quaternion.identity, hit.collider.transform);
                bullet_hole.transform.up=hit.normal;
                Destroy(bullet_hole, 10);
            }
        }
    }

    /// <summary>
    /// Time of the last straight-ray pellet; the SMG uses it to tell a fresh burst from continuous
    /// fire.
    /// </summary>
    private float shotTimeStamp;

    private void ShootRay()
    {
        // The debuff adds 0–0.02 extra spread, or 0–0.04 for a shotgun or SMG.
        if (SpreadDebuff)
        {
            if (!WeaponSwitch.Shotgun && !WeaponSwitch.SMG)
            {
                spread = spreadRef + Random.Range(0.0f, 0.02f);
            }
            else
            {
                spread = spreadRef + Random.Range(0.0f, 0.04f);
            }

            shotTimeStamp = Time.time;
        }

        // Charge 0 adds 0.05 and full charge adds nothing; for example, charge 0.6 adds 0.02. This
        // replaces any SpreadDebuff value.
        if (longshotGun)
            spread = spreadRef + 0.05f * (1-m_longshotGunPower);
        
        float rx = Random.Range(-spread, spread);
        float ry = Random.Range(-spread, spread);
        float rz = Random.Range(-spread, spread);

        // The first SMG pellet after more than 0.4 s without a shot goes straight through the
        // screen centre.
        if (WeaponSwitch.SMG && Time.time - shotTimeStamp > 0.4f)
        {
            rx = ry = rz = 0f;
        }
        shotTimeStamp = Time.time;

        // For example, with spread 0.02 each ray lands up to 2% of the screen off centre on x and
        // y.
        raycastBullet(Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0) + new Vector3(rx, ry, rz)));

        bulletsShot--;
        // Each further pellet re-rolls its spread and is deferred through Invoke rather than
        // called directly.
        if (bulletsShot>0)
            Invoke("ShootRay",0);
        else
        {
            // End of tap. A hit sets the streak and a stronger camera shake. A miss has a
            // one-in-three chance under missDamage to cost 10 shield or 30 health, and resets the
            // streak and pellet count.
            if (washot)
            {
                prevShot = true;
                CameraShake.hitmult = 1.5f;
            }
            else
            {
                CameraShake.hitmult = 1f;
                if (missDamage && Random.Range(0, 3) == 0)
                {
                    DamageScreen.a = 0.8f;
                    SoundManager.PlaySound("Damage");
                    CameraShake.shouldShake = true;
                    if (Shield.ShieldActive)
                    {
                        Shield.ShieldHP -= 10;
                    }
                    else
                    {
                        PlayerHealth.Health -= 30;
                    }
                }
                prevShot = false;
                hitCount = 0;
                bulletsPerTap = bulletsPerTapRef;
            }
            washot = false;
            // Charge is used up by every tap.
            m_longshotGunPower = 0;
        }
    }

    private void shootRayReflect()
    {
        if (SpreadDebuff)
        {
            if (!WeaponSwitch.Shotgun && !WeaponSwitch.SMG)
            {
                spread = spreadRef + Random.Range(0.0f, 0.2f);
            }
            else
            {
                spread = spreadRef + Random.Range(0.0f, 0.1f);
            }
        }

        if (longshotGun)
        {
            spread = spreadRef + 0.05f * (1-m_longshotGunPower);
            Debug.Log(spread);
        }

        prevpoint = transform.position;
        float rx = Random.Range(-spread, spread);
        float ry = Random.Range(-spread, spread);
        float rz = Random.Range(-spread, spread);
        Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0) + new Vector3(rx, ry, rz));
        // Bouncing shots start at the gun and aim along its forward vector, not through the
        // camera.
        ray = new Ray(transform.position, transform.forward + new Vector3(rx, ry, rz));

        // Each pass is one bounce. If a raycast misses, the ray is unchanged, so every later pass
        // misses as well.
        for (int i = 0; i < reflections; i++) {


            if (Physics.Raycast(ray, out hit, range, ~IgnoreMe))
            {
                // The next segment starts at the hit point and reflects about the surface normal,
                // with the x and y offsets added again as jitter.
                ray = new Ray(hit.point, Vector3.Reflect(ray.direction + new Vector3(rx, ry, 0), hit.normal));

                EnemyController Em = hit.transform.GetComponent<EnemyController>();
                if (Em != null)
                {
                    EnemyShot();
                    float finalDamage = 1;
                    if (railGun)
                    {
                        finalDamage = Mathf.Round(m_railGunPower * damageDeal * 100) * 0.01f;
                    }
                    else
                    {
                        finalDamage = damageDeal;
                    }
                    if (slowDownBuff && Random.Range(0, 5) == 4)
                    {
                        Em.slowDownEnemy();
                    }
                    if (speedUpDebuff && Random.Range(0, 5) == 4)
                    {
                        Em.speedUpEnemy();
                    }
                    if (Em.hp <= finalDamage && Em.hp > 0)
                    {
                        playerMovement.CheckSpeedMult(WeaponSwitch.currentGun);
                    }
                    // Bounced hits never count as headshots.
                    Em.TakeDamage(finalDamage, false);
                }
                else
                {
                    // A non-enemy segment clears prevShot, so later enemy segments in this tap
                    // stop growing hitCount; the end of the tap sets prevShot again from washot.
                    prevShot = false;
                }
                //BarrelScript
                BarrelScript CK = hit.transform.GetComponent<BarrelScript>();
                if (CK != null)
                {
                    CK.hplose(damage);
                    hitAnim(hit.point);
                }
                Destruction DD = hit.transform.GetComponent<Destruction>();
                if (DD != null)
                {
                    DD.hplose(damage);
                    if (DD.dispancer || DD.explosion)
                    {
                        hitAnim(hit.point);
                        washot = true;
                    }
                }
                EnemyProjectile EP = hit.transform.GetComponent<EnemyProjectile>();
                if (EP != null)
                {
                    EP.Deflect();
                    hitAnim(hit.point);
                }
                // The pixel penalty is checked only on the last bounce.
                if (pixelDeBuff && i == reflections - 1 && washot == false)
                {
                    PixelBoy.pixelCount -= 1;
                }
                int rand = Random.Range(0, 10);
                // Here an explosion also needs washot, unlike the straight ray.
                if (NextRoom.bulletExplode && rand == 9 && washot)
                {
                    Instantiate(expl, hit.point, hit.transform.rotation);
                }
                // Draws each segment from the previous point to this hit; only the final segment
                // keeps its impact explosion.
                GameObject J = Instantiate(m_shotPrefab, prevpoint, transform.rotation);
                J.GetComponent<ShotBehavior>().SetTarget(hit.point);
                if (i != reflections - 1){
                    J.GetComponent<ShotBehavior>().shouldExpl = false;                    
                }
                prevpoint = hit.point;
            }
        }

        bulletsShot--;
        if (bulletsShot > 0)
            Invoke("shootRayReflect", 0);
        else
        {
            if (washot)
            {
                CameraShake.hitmult = 1.5f;
                prevShot = true;
            }
            else
            {
                if (missDamage && Random.Range(0, 3) == 0)
                {
                    DamageScreen.a = 0.8f;
                    SoundManager.PlaySound("Damage");
                    CameraShake.shouldShake = true;
                    if (Shield.ShieldActive)
                    {
                        Shield.ShieldHP -= 10;
                    }
                    else
                    {
                        PlayerHealth.Health -= 30;
                    }
                }
                CameraShake.hitmult = 1f;
                prevShot = false;
                hitCount = 0;
                bulletsPerTap = bulletsPerTapRef;
            }
            washot = false;
            m_longshotGunPower = 0;
        }
       
    }

    //side
    private void Reload()
    {
        // rand is 0–2, so noReloadBuff skips the wait when rand is 2, one time in three;
        // noRealodSecondBuff and killReload always skip it.
        int rand = Random.Range(0, 3);
        if ((noReloadBuff && rand < 2 || noReloadBuff == false) && !noRealodSecondBuff && !killReload)
        {
            m_shootRateTimeStamp = Time.time + reloadTime;
            GC2.canReload = true;
        }
        else
        {
            SoundManager.PlaySound("skip");
        }
        // The magazine refills at once; only the timestamp delays the next tap.
        bulletShotCount = 0;
        needtoreload = false;
        prevShot = false;
        hitCount = 0;
        // The health or shield cost uses the same rand and conditions as the wait, so a skipped
        // reload costs nothing.
        if (reloadDeBuff && !WeaponSwitch.Shotgun && !WeaponSwitch.Railgun && !WeaponSwitch.Fists)
        {
            if (noReloadBuff && rand < 2 || noReloadBuff == false)
            {
                if (!noRealodSecondBuff)
                {
                    DamageScreen.a = 0.8f;
                    SoundManager.PlaySound("Damage");
                    CameraShake.shouldShake = true;
                    if (Shield.ShieldActive)
                    {
                        Shield.ShieldHP -= 5;
                    }
                    else
                    {
                        PlayerHealth.Health -= 15;
                    }
                }
            }
        }
        // A kill reload is consumed by the reload it triggered.
        if (killReload)
        {
            killReload = false;
        }
    }

    //side
    private void MagazineCheck()
    {
        // Rebuilt from magazineRef every frame, so toggled flags apply without compounding. With
        // magazineRef 12: lessBulletDebuff gives 6, biggerMagazine gives 24, both give 12. Integer
        // division floors, so 7 becomes 3.
        magazine = magazineRef;
        if (!prevShot)
        {
            // Resets first so the shotgun change below does not pile up frame after frame.
            bulletsPerTap = bulletsPerTapRef;
        }
        int mult = 1;
        int div = 1;
        if (lessBulletDebuff)
        {
            div = 2;
        }
        if (biggerMagazine)
        {
            mult = 2;
        }
        if (WeaponSwitch.Shotgun == false && WeaponSwitch.Railgun == false)
        {
            magazine = (magazine * mult) / div;
        }
        else if (WeaponSwitch.Shotgun == true && !prevShot)
        {
            // A shotgun changes pellets instead: +1 with the bigger magazine, −1 with the debuff,
            // 0 with both. The railgun keeps both values.
            bulletsPerTap = bulletsPerTap + mult - div;
        }
    }

    //Shoots - calls only this one
    private void Shooting()
    {
        if (railGun)
        {
			// Rail charge grows 0.84 × 1.5 = 1.26 per second at speedMult 1, reaching full in
			// about 0.79 s, and is clamped to 0–1.
			m_railGunPower += 0.84f * PlayerMovement.speedMult * 1.5f * Time.deltaTime;
			m_railGunPower = Mathf.Clamp01(m_railGunPower);
            if (!oneCharge)
            {
                m_shootingSound.PlayOneShot(RailCharge);
                oneCharge = true;
            }
        }

        if (longShotCharge != null && longshotGun)
        {
            longShotCharge.fillAmount = m_longshotGunPower;
        }

        // With Dual on, charging needs the second gun's canShoot.
        if (Dual && GC2.canShoot || Dual == false)
        {
            if (longshotGun)
            {
                // Keybinds
                if (Input.GetKey(KeybindManager.Instance.Keybinds["SHOOT"]))
                {
                    if (Time.time > m_shootRateTimeStamp)
                    {
                        if (!oneCharge && m_longshotGunPower >= 0.2f)
                        {
                            m_shootingSound.PlayOneShot(RailCharge);
                            oneCharge = true;
                        }

                        // Charges at 1.26 per second only while SHOOT is held and the cooldown has
                        // passed; the charge sound plays once the charge reaches 0.2.
                        m_longshotGunPower += 1.26f * Time.deltaTime;
                        m_longshotGunPower = Mathf.Clamp01(m_longshotGunPower);
                    }
                }
            }
        }
        
        if (!railGun)
        {
            m_railGunPower = 1f;
        }

        if (!longshotGun)
        {
            m_longshotGunPower = 0;
        }

        // Keybinds
        if ((Input.GetKey(KeybindManager.Instance.Keybinds["SHOOT"]) && railGun == false && longshotGun == false) || ((Input.GetKeyUp(KeybindManager.Instance.Keybinds["SHOOT"]) || Input.GetKeyUp(KeyCode.JoystickButton7)) && (railGun == true || longshotGun == true)))
        {
            if (Dual && GC2.canShoot || Dual == false)
            {
                if (Time.time > m_shootRateTimeStamp)
                {
                    if (bulletShotCount < magazine)
                    {
                        oneCharge = false;
                        bulletShotCount++;
                        CameraShake.shouldShake = true;
                        // Sets the tap's pellet count before the ray methods start counting it
                        // down.
                        bulletsShot = bulletsPerTap;
                        var source = GetAudioSource();
                        // Pitch varies about ±7% around the base for each shot.
                        source.pitch = original_pitch * UnityEngine.Random.Range(0.925f, 1.07f);
                        source.Play();
                        // Mode priority: auto bullet, then grenade, then the bouncing ray under
                        // reflectBuff, otherwise the straight ray.
                        if (AutoBulletGun == true)
                        {
                            shootAutoBullet();
                        }
                        else
                        {
                            if (GrenadeGun == true)
                            {
                                shootGrenade();
                            }
                            else if (!reflectBuff)
                            {
                                ShootRay();
                            }
                            else
                            {
                                shootRayReflect();
                            }
                        }
                        shootAnim();
                        m_shootRateTimeStamp = Time.time + shootRate;
                        // Zeroed after the ray has used it, so every rail shot charges again from
                        // nothing.
                        m_railGunPower = 0f;
                    }
                }
            }
        }
        // Once the magazine is empty and the cooldown has passed, most guns reload; shotgun, fists
        // and railgun only reset the counter, with no wait.
        if (bulletShotCount == magazine)
        {
            if (Time.time > m_shootRateTimeStamp)
            {
                if (WeaponSwitch.Shotgun == false && WeaponSwitch.Fists == false && WeaponSwitch.Railgun == false)
                {
                    Reload();
                }
                bulletShotCount = 0;
            }
        }
        if (Input.GetKeyDown(KeybindManager.Instance.Keybinds["RELOAD"]))
        {
            // A manual reload needs at least one shot fired and waits until the cooldown ends.
            if (WeaponSwitch.Shotgun == false && WeaponSwitch.Fists == false && WeaponSwitch.Railgun == false && bulletShotCount != 0)
            {
                needtoreload = true;
            }
        }
        
        if (needtoreload == true)
        {
            if (Time.time > m_shootRateTimeStamp)
            {
                Reload();
            }
        }
    }

    //Grenade gun
    void shootGrenade()
    {
        for (int i = 0; i < GrenadePoints.Length; i++)
        {
            Destruction ls = Instantiate(m_bomb, GrenadePoints[i].position, GrenadePoints[i].rotation).GetComponentInChildren<Destruction>();
            // Fuses are staggered by 0.1125 s per point: point 0 goes off at once and point 2
            // after 0.225 s.
            if(ls) { ls.timerDelay = 0.1125f * i; }
        }
    }

    void shootAutoBullet()
    {
		Debug.Log("AutoBullet");
		Instantiate(m_autoBullet, transform.position, transform.rotation);
    }

    //Visual
    private void shootAnim()
    {
        //substitue of muzzle flash
        if (!m_shotMuzzle) return;
        // Parented to the gun so it moves with it, and removed after 1 s.
        Destroy(Instantiate(m_shotMuzzle, transform).gameObject, 1f);
    }
    public void hitAnim(Vector3 hit)
    {
        // Needs a hitmaker in the scene; Start finds it with FindObjectOfType.
        Hitmaker.wasHit();
        Destroy(Instantiate(m_hitMuzzle, hit, transform.rotation).gameObject, 0.5f);
    }
}
