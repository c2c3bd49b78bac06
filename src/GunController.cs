/*
 * Drives one weapon every frame: it reads the shoot and reload keys, enforces a cooldown time that
 * both firing and reloading push forward, counts shots against a magazine size rebuilt from buff
 * flags, and spawns floating text for each shot or reload. Start divides fire rate and reload time
 * by a room multiplier and stores the results; Update divides those again by the player's speed
 * multiplier each frame. Rail and longshot guns fire when the key is released, the others while it
 * is held. Paired dual guns take turns by switching each other's canShoot flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using TMPro;

public class GunController : MonoBehaviour
{
    [SerializeField] private float shootRate;
    [SerializeField] private float reloadTime;
    /// <summary>
    /// The earliest Time.time at which the gun may fire or finish a pending reload; both shots and
    /// reloads push it forward.
    /// </summary>
    private float m_shootRateTimeStamp;
    [SerializeField] GameObject m_TextPrefab;
    [SerializeField] GameObject m_TextHolder;
    bool needtoreload;
    Animator m_animator;

    Transform player;
    public float m_railGunPower;
    bool startCharge;
    [SerializeField] private int magazine;
    /// <summary>
    /// Counts shots since the last reload and triggers the reload; magazinecount counts down
    /// separately.
    /// </summary>
    private int bulletsshooted;
    public int magazinecount;
    public static bool shot;
    public static bool reload;
    hitmaker Hitmaker;
    /// <summary>
    /// The base magazine size; magazine itself is rebuilt from this on every magazineCheck.
    /// </summary>
    int magazineRef;
    public bool Dual;
    [SerializeField] public bool canReload;

    public bool FirstGun;
    public bool canShoot;
    public bool punch = false;
    public bool fourGuns = false;
    public bool railGun = false;
    public bool longshotGun = false;

    void OnEnable()
    {
        FPSViewCamera.OnWeaponChange();
    }

    public GameObject SecondGunPrefab;
    GunController GC2;

    string[] SHOT_TEXTS = new string[] { "POW!", "BAM!", "BOOM!", "ORA!", "CLANK!" };

    AudioSource m_kickSound;
    public GameObject KickBox;

    float shootRateHold;
    float reloadTimeHold;
    float animHold;
    public ParticleSystem casing_ps;
    public bool isSilenced;

    void Start()
    {
        m_animator = GetComponent<Animator>();
        Hitmaker = FindObjectOfType<hitmaker>();
        player = GameObject.Find("Player").transform;

        // The partner gun is found through SecondGunPrefab, and only the gun marked FirstGun
        // starts with the turn to fire.
        if (Dual) {
            GC2 = SecondGunPrefab.GetComponent<GunController>();
            if(FirstGun){ canShoot = true; }
        }

        if (punch)
        {
            KickBox.SetActive(false);
            m_kickSound = GetComponent<AudioSource>();
        }

        // For example, shootRate 0.5 with a multiplier of 2 becomes 0.25 seconds, and the
        // animation plays twice as fast.
        shootRate /= NextRoom.shootRateMult;
        reloadTime /= NextRoom.shootRateMult;
        m_animator.speed *= NextRoom.shootRateMult;

        // Saved after the room scaling, so the per-frame speed scaling in Update never builds up
        // over frames.
        shootRateHold = shootRate;
        reloadTimeHold = reloadTime;
        animHold = m_animator.speed;

        magazineRef = magazine;
        magazineCheck();
        magazinecount = magazine;
    }


    // Update is called once per frame
    void Update()
    {
        if (!pausemenu.GameIsPaused)
        {
            if(!WeaponSwitch.cantShoot)
            {
                Shoot();
            }
            
            magazineCheck();

            if (RayGun.killReloadBuff)
            {
                if(RayGun.killReload)
                {
                    Reload();
                }
            }

            // With speedMult 1.25, a held rate of 0.25 gives 0.2 seconds.
            shootRate = shootRateHold / PlayerMovement.speedMult;
            reloadTime = reloadTimeHold / PlayerMovement.speedMult;
            m_animator.speed = animHold * PlayerMovement.speedMult;
        }
    }

    /// <summary>
    /// With magazineRef 12, biggerMagazine alone gives 24, lessBulletDebuff alone gives 6, and both
    /// give 12; integer division makes 7 become 3.
    /// </summary>
    void magazineCheck()
    {
        magazine = magazineRef;
        int mult1 = 1;
        int mult2 = 1;

        if (RayGun.lessBulletDebuff)
        {
            mult2 = 2;
        }
        if (RayGun.biggerMagazine)
        {
            mult1 = 2;
        }
        // Shotgun, railgun and punch keep their base size whatever the buffs.
        if (!WeaponSwitch.Shotgun && !punch && !WeaponSwitch.Railgun)
        {
            magazine = magazineRef * mult1 / mult2;
        }
    }

    /// <summary>
    /// The counters are refilled whatever canReload is; only the delay, animation, hit marker, text
    /// and sound depend on it, and canReload is cleared afterward.
    /// </summary>
    void Reload()
    {
        magazinecount = magazine;
        bulletsshooted = 0;
        needtoreload = false;
        reload = true;

        if (canReload)
        {
            m_shootRateTimeStamp = Time.time + reloadTime;
            m_animator.SetTrigger("Reload");
            Hitmaker.wasReload();
            ShowDamage(true);
            if(!WeaponSwitch.SMG && !WeaponSwitch.Silencer){ SoundManager.PlaySound("Reload", 1, true); }
            else if(!WeaponSwitch.SMG && WeaponSwitch.Silencer) { SoundManager.PlaySound("SilenceReload", 1, true); }
            else { SoundManager.PlaySound("ReloadSMG", 1, true); }
            canReload = false;
        }
    }
    /// <summary>
    /// Hands the turn to the first gun of a dual pair and takes it from the second.
    /// </summary>
    void ReloadCheck()
    {
        if(Dual){
            if(FirstGun){
                canShoot = true;
                GC2.canShoot = false;
            }else{
                canShoot = false;
            }
        }
    }

    /// <summary>
    /// The kick lands 0.1 seconds after the press and its hitbox and shake last 0.2 seconds.
    /// </summary>
    IEnumerator Disable()
    {
        yield return new WaitForSeconds(0.1f);
        m_kickSound.Play();
        CameraShake.shouldShake = true;
        KickBox.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        CameraShake.shouldShake = false;
        KickBox.SetActive(false);
    }

    void Shoot()
    {
        if (railGun)
        {
            // At speedMult 1 a full charge from zero takes about 1.19 seconds (1 / 0.84).
            m_railGunPower += 0.84f * PlayerMovement.speedMult * Time.deltaTime;
            m_railGunPower = Mathf.Clamp01(m_railGunPower);
            if (!startCharge)
            {
                m_animator.SetTrigger("Charge");
                startCharge = true;
            }


        }
        else
        {
            m_railGunPower = 1;
        }

        // The longshot charge animation runs only while this gun, or its dual partner, is allowed
        // to fire.
        if((Dual && GC2.canShoot) || !Dual)
        {
            if (longshotGun && Input.GetKey(KeybindManager.Instance.Keybinds["SHOOT"]) && Time.time > m_shootRateTimeStamp)
            {
                m_animator.SetTrigger("Charge");
            }
            else if (longshotGun)
            {
                m_animator.SetTrigger("Idle");
            }
        }

        // Held-to-fire guns shoot while the key is down; charged guns shoot on the frame it is
        // released, and joystick button 7 also counts there.
        if ((Input.GetKey(KeybindManager.Instance.Keybinds["SHOOT"]) && !railGun && !longshotGun) || ((Input.GetKeyUp(KeybindManager.Instance.Keybinds["SHOOT"]) || Input.GetKeyUp(KeyCode.JoystickButton7)) && (railGun || longshotGun)))
        {
            if((Dual && canShoot) || !Dual)
            {
                if (Time.time > m_shootRateTimeStamp && bulletsshooted < magazine)
                {
                    if (punch)
                    {
                        StartCoroutine(Disable());
                    }
                    ShowDamage(false);

                    Hitmaker.wasShot();
                    m_animator.Play("Fire", 0, 0);
                    StartCoroutine(shootAnim());
                    magazinecount--;
                    shot = true;
                    bulletsshooted++;
                    m_shootRateTimeStamp = Time.time + shootRate;
                    startCharge = false;
                    // Firing empties the rail charge, so the next shot starts from zero.
                    m_railGunPower = 0;
                    if(casing_ps)
                    {
                        casing_ps.Emit(1);
                    }
                }
            }
        }

        // Once the last shot's cooldown has passed the gun reloads automatically, except for
        // shotgun, fists and railgun, where only the shot count is reset.
        if (bulletsshooted == magazine && Time.time > m_shootRateTimeStamp && bulletsshooted != 0)
        {
            if(!WeaponSwitch.Shotgun && !WeaponSwitch.Fists && !WeaponSwitch.Railgun)
            {
                Reload();
                ReloadCheck();
            }

            bulletsshooted = 0;
        }

        // A manual reload is only queued, and only after at least one shot; it runs when the
        // cooldown expires.
        if (Input.GetKeyDown(KeybindManager.Instance.Keybinds["RELOAD"]) || Input.GetKeyDown(KeyCode.JoystickButton5))
        {
            if(!WeaponSwitch.Shotgun && !WeaponSwitch.Railgun && !WeaponSwitch.Fists && bulletsshooted != 0)
            {
                needtoreload = true;
                ReloadCheck();
            }
        }

        // reload stays true only until the next frame in which Shoot does not reload.
        if (needtoreload && Time.time > m_shootRateTimeStamp)
        {
            Reload();
        }else{
            reload = false;
        }

    }
    /// <summary>
    /// Halfway through the fire interval the shot flag clears and, for dual guns, the turn passes
    /// to the partner.
    /// </summary>
    IEnumerator shootAnim()
    {
        yield return new WaitForSeconds(shootRate/2);
        shot = false;
        if(Dual){
            GC2.canShoot = true;
            canShoot = false;
        }
    }

    void ShowDamage(bool reloadText)
    {
        GameObject ifc = Instantiate(m_TextPrefab, m_TextHolder.transform);
        ifc.transform.localPosition = new Vector3();
        ifc.transform.localRotation = Quaternion.identity;
        TextMeshPro _text = ifc.GetComponent<TextMeshPro>();
        string pew;
        if (!reloadText)
        {
            if (isSilenced)
            {
                pew = "PEW";
            }
            else if (!punch) 
            {
                // Random.Range with integers excludes the upper bound, so only the first three
                // words are picked.
                pew = SHOT_TEXTS[UnityEngine.Random.Range(0, SHOT_TEXTS.Length - 2)];
            }
            else
            {
                // Punches always show the second-to-last word.
                pew = SHOT_TEXTS[SHOT_TEXTS.Length - 2];
            }
        }
        else
        {
            // Reloads always show the last word.
            pew = SHOT_TEXTS[SHOT_TEXTS.Length - 1];
        }
        _text.SetText(pew);
    }

}
