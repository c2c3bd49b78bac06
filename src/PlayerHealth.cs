/*
 * Keeps the player's health in static fields so other classes can read and change it. Start scales
 * the serialized maximum by perk flags, then a repeating timer drains health while every frame
 * clamps it, restarts on death or request, and handles the low-health state. The drain interval
 * comes from rush mode and the scene index, and each tick's loss shrinks with speed and movement
 * perks. Restart resets a long list of static perk flags across many classes to their starting
 * values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    [SerializeField]
    private int hplose;

    [SerializeField]
    private int ScoreCheck;

    [SerializeField]
    private float hpmax;
    public static int Health;
    
    /// <summary>
    /// Integer copy of the scaled maximum; KickTrigger compares Health with half of it.
    /// </summary>
    public static int refHealth;
    private float buffHP = 1;
    public static bool GameIsRestarted;
    public HealthBar healthBar;
    public static bool HealthBuff;

    
    public static bool MoveDeBuff;

    public static bool Moving_WIP;

    public static bool MoveBuff;
     public static bool easyMode;
     public static bool MoveBuffLess;
    /// <summary>
    /// Divides the loss while airborne, so a jump tick loses two thirds of a grounded tick.
    /// </summary>
    private float jumpBuff =1.5f;
    /// <summary>
    /// Seconds between ReduceHP calls, so a smaller value drains faster.
    /// </summary>
    private float healthDrain = 0.06f;
    public static bool infHp;
    [SerializeField]
    AudioSource m_MyAudioSource;
    [SerializeField]
    private GameObject ExtraHealth;
    [SerializeField]
    private GameObject ExtraHealthIndicator;
    public static bool extraLife;
    public static bool overHeal;
    [SerializeField]
    private GameObject lowHp;
    public static bool HalfHP;
    public static bool rushMode;
    [SerializeField]
    private PlayerMovement m_Movement;
    public static bool roomEnterBuff;
    public static bool roomEnterDebuff;
    public static bool roomEnterNoHeal;

    public static bool enemyTarget;
    public static bool trapHeal;
    public static float healthMult = 1.25f; // Make a little bit more HP to Player
    
    [SerializeField]
    private Rigidbody rb;
    /// <summary>
    /// oneTime limits the extra-life refill to once per instance of this component.
    /// </summary>
    bool oneTime, canReduce;

    [SerializeField]
    private bool Tutorial;
    void Start()
    {
        // Multipliers stack in this order: with HalfHP and HealthBuff, 1 × 0.75 × 1.25 = 0.9375,
        // so a base of 100 gives hpmax 93.75 and Health 93 after truncation.
        buffHP=HalfHP ? buffHP*0.75f : buffHP;
        buffHP = HealthBuff ? buffHP*healthMult : buffHP;
        hpmax*=buffHP;
        Health = (int)hpmax;
        refHealth = (int)hpmax;
        if (extraLife)
        {
            ExtraHealth.SetActive(true);
        }
        healthBar.SetMaxHealth((int)hpmax);
        ScoreCheck = Score.scoreValue;
        // While infHp is true, every drain tick refills Health to the maximum instead of draining
        // it.
        infHp = true;
        if (rushMode)
        {
            // Rush mode shortens the interval from 0.06 to 0.04 s, about 1.5 times as many ticks.
            healthDrain -= 0.02f;
        }
        HealthDrainCalculate();
        if(!Tutorial)
        {
            // Starts 3 s after Start and calls the method by name, so renaming ReduceHP silently
            // stops the drain.
            InvokeRepeating("ReduceHP", 3f, healthDrain);
        }
        else
        {
            // The tutorial uses a fixed 0.09 s interval and the capped tutorial drain, ignoring
            // rush mode and the level adjustment.
            InvokeRepeating("ReduceTutorialHP", 3f, 0.09f);
        }
    }

    private void HealthDrainCalculate()
    {
        // Build index 2 gives level 0 and index 13 gives level 11; both are skipped below.
        int level = SceneManager.GetActiveScene().buildIndex - 2; // Scene 2 are a main Menu level 1 are a tutorial


        if(level!=11&&level!=0) // Nor tutorial and nor last level
        {
            // Float division: level 5 gives 0.01, so the interval drops from 0.06 to 0.05 s; build
            // index 1 gives level -1 and lengthens it slightly.
            float count = level/500f; // Less Drain on levels
            healthDrain -= count;
        }
    }

    private void Update()
    {
        HealthCheck();
        // A second update sends any change LowHealth made this frame, such as the extra-life
        // refill, to the bar at once.
        healthBar.SetHealth(Health);
    }

    void HealthCheck()
    {
        healthBar.SetHealth(Health);
        // With hpmax 100, Health is capped at 100 normally or at 150 with overHeal.
        if (Health > (int)hpmax && !overHeal)
        {
            Health = (int)hpmax;
        }
        else if(Health> hpmax*1.5 && overHeal)
        {
            Health = (int)(hpmax * 1.5);
        }
        // Restart only clears static flags; it does not change Health or load a scene here, and it
        // clears GameIsRestarted itself.
        if (Health <= 0||GameIsRestarted)
        {
            Restart();
        }
        
        LowHealth();
    }

    void LowHealth()
    {
        // With hpmax 100, this applies from 20 down to 1 and only while the game is not paused.
        if(Health<=(hpmax/5)&&Health>0 && !pausemenu.GameIsPaused)
        {
            // The extra life refills health to the maximum once, hides its indicator and uses up
            // the flag.
            if(extraLife && !oneTime)
            {
                SoundManager.PlaySound("FinHit", 1f);
                oneTime = true;
                Health = (int)hpmax;
                ExtraHealthIndicator.SetActive(false);
                extraLife=false;
            }
            if(!HealthUI.uidebuff)
            {
                lowHp.SetActive(true);
            }
        }
        else
        {
            // The overlay is also hidden whenever the game is paused.
            lowHp.SetActive(false);
        }
    }
    /// <summary>
    /// Static fields keep their values across scene loads, so any flag left out here carries into
    /// the next run. Most are cleared to false, but some return to non-false defaults: maxSpeedMult
    /// 1.2, shootRateMult 1, healthMult 1.25, AxisDebuff 1, and the counters to 0.
    /// </summary>
    public static void Restart()
    {

        Debug.Log("Restart perks from: PLAYER HEALTH");
        SoundtrackManager.music_stop = true;
        HealthBuff = false;
        MoveBuffLess = false; 
        LevelBuilder.Generated =false;
        PlayerMovement.moveSpeedBuff = false;
        WeaponSwitch.GrenadeActive = false;
        WeaponSwitch.SMGActive = false;
        WeaponSwitch.ShotgunActive =false;
        WeaponSwitch.FistsActive = false;
        WeaponSwitch.DoubleGunBuff = false;
        RayGun.reflectBuff = false;
        RayGun.pixelDeBuff =false;
        PlayerMovement.longerSlide = false;
        NextRoom.blind = false;
        NextRoom.ChoiceDebuff = false;
        HealthUI.uidebuff = false;
        EnemyController.hpboostenemy = false;
        EnemyController.attackboostenemy = false;
        EnemyController.explafterdeath = false;
        MoveDeBuff =false;
        PixelBoy.pixelCount = 0;
        CameraShake.shouldShake = false;
        RayGun.critBuffSecond =false;
        EnemiesCount.doorscl = false;
        PlayerMovement.lowGravity = false;
        KickTrigger.reflectHeal =false;
        RayGun.critBuff = false;
        RayGun.hitBuff = false;
        NextRoom.blindDB = false;
        MoveBuff = false;
        WeaponSwitch.FourGunBuff = false;
        RayGun.RandomDamage = false;
        Spawn.MoreEnemies =false;
        NextRoom.Reroll =false;
        WeaponSwitch.noSwitchCooldown =false;
        WeaponSwitch.biggerCooldown=false;
        Explosion.PlayerDamage=false;
        Shield.ShieldBuff = false;
        NextRoom.NoBarrels = false;
        RayGun.missDamage = false;
        RayGun.healDebuff = false;
        WeaponSwitch.cantShoot = false;
        extraLife=false;
        NextRoom.meleeHeal = false;
        NextRoom.friendlyFire = false;
        KickTrigger.legLong = false;
        EnemyController.smallEnemies=false;
        overHeal =false;
        RayGun.SpreadDebuff = false;
        pausemenu.NoPauseDebuff=false;
        NextRoom.disableBuff =false;
        NextRoom.bulletExplode = false;
        HalfHP =false;
        RayGun.doubleDamageBuff =false;
        WeaponSwitch.randomWeapon = false;
        Explosion.explosionDebuff=false;
        WeaponSwitch.switchBoostSpeed =false;
        RayGun.damageBuff =false;
        HitMarkerMoveScript.jumpingAimDebuff =false;
        NextRoom.ChoiceBuff  = false;
        RayGun.noReloadBuff = false;
        PlayerMovement.alwaysForwardDebuff=false;
        KickTrigger.ChainSpinBuff = false;
        KickTrigger.ChainSpinDebuff = false;
        pausemenu.FovDebuff=false;
        ForceField.FieldDebuff = false;
        LevelBuilder.RoomsBuff = false;
        EnemyController.ignorEnemyBuff = false;
        LevelBuilder.RoomsDebuff = false;
        PlayerMovement.playerSmallDebuff=false;
        RayGun.lessBulletDebuff=false;
        PlayerMovement.moveSpeedDebuff = false;
        EnemyController.speedBoostEnemy = false;
        EnemyProjectile.giantProjectiles = false;
        PlayerExplosion.playerExplode =false;
        RayGun.reloadDeBuff =false;
        PlayerMovement.noJumpDebuff =false;
        PlayerMovement.noSlideDebuff=false;
        PlayerMovement.noDashDebuff =false;
        NextRoom.TrapDeactivate = false;
        PlayerMovement.movingBackwards =false;
        NextRoom.lessTurr=false;
        NextRoom.doubleLeg =false;
        NextRoom.moreEnemHP =false;
        WeaponSwitch.swapBlock = false;
        NextRoom.lessEnemHP =false;
        NextRoom.moreNoDebuff=false;
        NextRoom.moreNoBuff=false;
        ForceField.FieldBuff =false;
        RayGun.noRealodSecondBuff =false;
        NextRoom.noTrapDamageEn = false;
        NextRoom.trapHeal = false;
        WeaponSwitch.switchDamage = false;
        NextRoom.rerollDebuff =false;
        NextRoom.disableDebuff=false;
        roomEnterBuff=false;
        NextRoom.noBuffDamage =false;
        NextRoom.noBuffDamagePicked =false;
        roomEnterDebuff =false;
        roomEnterNoHeal=false;
        RayGun.biggerMagazine=false;
        RayGun.slowDownBuff =false;
        NextRoom.killSpeedBoost=false;
        EnemyController.toxicEnemy =false;
        WeaponSwitch.RailgunActive =false;
        EnemyController.speedDownEnemy = false;
        ArenaScript.arenaFirst = false;
        Timer.rerollMoreTime =false;
        PlayerMovement.maxSpeedMult = 1.2f;
        NextRoom.shootRateMult = 1f;
        EnemyController.healEnemy = false;
        PlayerMovement.speedTimeDebuff=false;
        PlayerMovement.speedTimeBuff= false;
        PlayerMovement.speedMultBuff=false;
        RayGun.SlidingMultDebuff =false;
        RayGun.killReloadBuff = false;
        PlayerMovement.slippyMovement=false;
        RayGun.SlidingMultBuff =false;
        RayGun.noWeakpointDebuff=false;
        RayGun.headshotHealBuff =false;
        healthMult=1.25f;
        RayGun.speedUpDebuff = false;
        PlayerMovement.speedMultDebuff = false;
        finalroom.repeatCount =0;
        WeaponSwitch.LongshotActive=false;
        enemyTarget=false;
        PlayerMovement.AxisDebuff=1;
        trapHeal=false;
        Timer.infFirst=false;
        PlayerMovement.jumpBuff = false;
        PlayerMovement.jumpDebuff=false;
        WeaponSwitch.PistolActive = false;
        WeaponSwitch.SilencerActive=false;
        // Clears each entry in place and keeps the same array.
        for(int i  =0; i<NextRoom.numspicked.Length;i++)
        {
            NextRoom.numspicked[i] = false;
        }
        Timer.prevTime =0;
        // Cleared last, so the restart condition in HealthCheck does not fire again on its
        // account.
        GameIsRestarted =false;
    }

    /// <summary>
    /// Loss is hplose / (1 + speed / 6) / mult: hplose 10 at speed 6 gives 5 when grounded, and 10
    /// / 2 / 1.5 = 3.33, truncated to 3, in the air. Easy mode, MoveBuff or afterStump skip the
    /// drain.
    /// </summary>
    void ReduceHP()
    {
        if (infHp == false)
        {
            if (!easyMode)
            {
                float mult = 1;
                if (MoveBuffLess)
                {
                    // Dividing by 1.3 lowers the loss, while dividing by 0.8 below raises it by a
                    // quarter.
                    mult*=1.3f;
                }
                if (MoveDeBuff)
                {
                    mult*=0.8f;
                }
                mult = m_Movement.grounded ? mult : mult*jumpBuff;
                if (!MoveBuff && !m_Movement.afterStump)
                {
                    Health -= (int)(hplose / (1f + rb.velocity.magnitude / 6f)/mult); // added from / (1f + rb.velocity.magnitude / 6f) at least we need to gain more HP on slide/wallrun
                }
            }
        }
        else
        {
            Health=(int)hpmax;
        }
    }

       /// <summary>
       /// Drains without perk multipliers and only while Health is at least 120, so it stops just
       /// below that: from 121, a tick of 5 leaves 116 and no further drain.
       /// </summary>
       void ReduceTutorialHP()
    {
        if (infHp == false)
        {
            if(Health>=120)
            {
            Health -= (int)(hplose / (1f + rb.velocity.magnitude / 6f)); // added from / (1f + rb.velocity.magnitude / 6f) at least we need to gain more HP on slide/wallrun
            }
        }
        else
        {
            Health=(int)hpmax;
        }
    }
}
