/*
 * Runs the perk screen shown between rooms. Start records stage achievements through Steamworks.
 * Roll then fills each label in buff with a random buff id (slots 0 to 4, ids 1 to 64) or debuff
 * id (higher slots, ids 150 to 200), and ShowText types each label out. ClickBuff turns the chosen
 * slot's id into a static flag that gameplay classes read, and records it in numspicked, which
 * later rolls use to filter their draws. Update counts picks and handles rerolls, and after two
 * picks NextLevel starts the LoadLevel coroutine, which reloads or advances the scene. In endless
 * mode (build index 2 or 13), Start also switches off one earlier buff and one earlier debuff once
 * enough have been picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Steamworks;

/// <summary>
/// Singleton finds this component with FindObjectOfType, so whichever instance that call returns
/// first is the one static callers reach.
/// </summary>
public class NextRoom : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with the object tagged "PlayerPrefab", so any value assigned in the
    /// Inspector only lasts until Start runs.
    /// </summary>
    [SerializeField] private GameObject player;
    /// <summary>
    /// Start shows this object only when Timer.timebuff is set outside endless mode, and
    /// RerollButtoActivate hides it again. Start also hides it when rerollDebuff is set or
    /// Timer.defFirst is false.
    /// </summary>
    [SerializeField] private GameObject skipButton;
    /// <summary>
    /// Shown in Start outside endless mode and outside build index 13, and forced on every frame by
    /// Update in endless mode. It is hidden while Timer.defFirst is false.
    /// </summary>
    [SerializeField] private GameObject skipButtonActual;
    /// <summary>
    /// Card objects. Start toggles index 4 for ChoiceBuff and index 1 for ChoiceDebuff, Update
    /// hides all of them before NextLevel, and a reroll plays "Reroll_anim" on each card's
    /// Animator, so every entry needs an Animator with that state.
    /// </summary>
    [SerializeField] private GameObject[] buffs;
    [SerializeField] private TextMeshProUGUI pickDisplay;
    /// <summary>
    /// One label per offered slot, and its length sets how many slots Roll fills. Indices 0 to 4
    /// receive buff ids and higher indices receive debuff ids. Because updkeep has ten entries,
    /// more than ten labels would index past it.
    /// </summary>
    public TextMeshProUGUI[] buff;
    public TextMeshProUGUI[] buff_desc_label_TMP;
    public TextMeshProUGUI[] debuff_desc_label_TMP;
    /// <summary>
    /// Scene timer. Start reads its elapsed seconds t for achievements, and NextLevel calls AddTime
    /// before leaving.
    /// </summary>
    [SerializeField] private Timer timer;
    /// <summary>
    /// Set by debuff 151. Each buff label (id below 150) then has a one-in-two chance in ShowText
    /// to print "NO DATA" instead of its name.
    /// </summary>
    public static bool blind;
    /// <summary>
    /// Set by debuff 174. This is the debuff-side counterpart of blind: labels with ids above 149
    /// may print "NO DATA".
    /// </summary>
    public static bool blindDB;
    /// <summary>
    /// Set by debuff 159. When it is on, Start hides buffs[1].
    /// </summary>
    public static bool ChoiceDebuff;
    /// <summary>
    /// Set when id 16 is picked. The next Update sees it, rolls again and clears it. That is why
    /// the two-pick check in Update excludes it: a second pick of Reroll must not end the screen.
    /// </summary>
    public static bool Reroll;
    public static bool NoBarrels;
    public static bool friendlyFire;
    /// <summary>
    /// Set by buff 26. When it is on, Start shows buffs[4].
    /// </summary>
    public static bool ChoiceBuff;
    public static bool TrapDeactivate;
    /// <summary>
    /// Firing-rate multiplier. It is 1 by default, 1.25 after buff 50, and 1.5 after buff 55. Roll
    /// offers 55 only while the value is exactly 1.25, so 55 can only follow 50.
    /// </summary>
    public static float shootRateMult = 1;
    /// <summary>
    /// Set when "No Buff" (id 8) is picked while noBuffDamage is on.
    /// </summary>
    public static bool noBuffDamagePicked;
    /// <summary>
    /// Set by buff 51. It only affects ClickBuff's handling of id 8.
    /// </summary>
    public static bool noBuffDamage;
    public static bool lessTurr;
    public static bool doubleLeg;

    /// <summary>
    /// Twelve pairs of a buff id and a debuff id. similairPerksCheck uses them to stop a debuff
    /// slot from being offered the listed partner of the buff in the slot five places earlier. For
    /// example, id 6 ("+25% HP") in slot 0 blocks id 168 ("Cut 25% HP") in slot 5.
    /// </summary>
    private int[,] simPerks = new int[,] {{6, 168},{8, 156},{44, 186},{41, 175},{38, 178},{36, 170},{35, 172},{34, 157},{26, 159},{22, 177},{13, 162},{48, 176} };
    /// <summary>
    /// Ids already placed during the current Roll, indexed by id minus one, so no two slots show
    /// the same perk. Roll clears it at the end. Id 156 is never marked, so several slots may show
    /// "No Debuff".
    /// </summary>
    private bool[] nums = new bool[200];
    /// <summary>
    /// Id shown in each slot, indexed by slot. ClickBuff looks up the slot it receives here, and
    /// similairPerksCheck compares slot n against slot n minus five.
    /// </summary>
    private int[] updkeep = new int[10];
    /// <summary>
    /// Picks made on this screen. Update ends the screen at two, and NextLevel and non-endless
    /// rerolls reset it to 0.
    /// </summary>
    private int buffpick = 0;
    /// <summary>
    /// Loop flag for Roll's do-while. It is true when the drawn id was rejected and must be drawn
    /// again.
    /// </summary>
    private bool redo;
    /// <summary>
    /// Id most recently drawn by Roll. After the do-while it holds the accepted id for the current
    /// slot.
    /// </summary>
    private int upgrade;
    /// <summary>
    /// Build index read in Start. Roll uses it to filter ids by scene. LoadLevel reads the index
    /// again into its own local variable.
    /// </summary>
    private int scene = 0;
    /// <summary>
    /// Seconds ShowText waits, in real time, before it starts typing a label.
    /// </summary>
    private float textdelay = 0.1f;
    /// <summary>
    /// Seconds ShowText waits, in real time, between typed characters.
    /// </summary>
    private float delay = 0.03f;
    /// <summary>
    /// Endless mode, set in Start for build indices 2 and 13. It changes pick counting, reroll
    /// handling, skip buttons, some id filters and scene loading.
    /// </summary>
    private bool infMode;
    /// <summary>
    /// Set by RerollButtoActivate. Update then rolls again and clears it, just as it does for
    /// Reroll.
    /// </summary>
    private bool RerollButton;
    /// <summary>
    /// Every id the player currently holds, indexed by id minus one; ClickBuff marks an id as held
    /// or released here. Being static, it survives scene loads. pickedPerks reads it to build the
    /// lists of ids to disable, and Roll never offers an id marked here.
    /// </summary>
    public static bool[] numspicked = new bool[200];
    /// <summary>
    /// When either this or disableDebuff is set, the next ClickBuff call treats its argument as an
    /// id to switch off rather than as a slot to pick. That call then clears both flags.
    /// </summary>
    public static bool disableBuff;
    public static bool disableDebuff;
    public static bool rerollDebuff;
    public static bool moreEnemHP;
    public static bool lessEnemHP;
    public static bool meleeHeal;
    /// <summary>
    /// Set by debuff 170. For each buff slot, Roll then has a one-in-four chance to force id 8 ("No
    /// Buff").
    /// </summary>
    public static bool moreNoBuff;
    /// <summary>
    /// Set by buff 36. For each debuff slot, Roll then has a one-in-four chance to force id 156
    /// ("No Debuff").
    /// </summary>
    public static bool moreNoDebuff;
    public static bool noTrapDamageEn;
    public static bool killSpeedBoost;
    public static bool trapHeal;
    public static bool bulletExplode;
    /// <summary>
    /// Scratch flag for Roll: true when at least one of ids 1 to 5 is not yet held. If all are
    /// held, the gun-only draw is skipped.
    /// </summary>
    private bool gunPick;
    /// <summary>
    /// Held buff ids (below 150) collected by pickedPerks at the start of each Roll. disablePerks
    /// and buff-removing debuff 176 pick from it, and Roll refuses 176 while it is empty.
    /// </summary>
    private List<int> BuffsToDisable = new List<int>();
    /// <summary>
    /// Held debuff ids (150 and above), collected the same way. disablePerks and debuff-removing
    /// buff 48 pick from it, and Roll refuses 48 while it is empty.
    /// </summary>
    private List<int> DebuffsToDisable = new List<int>();
    /// <summary>
    /// Set during Roll when any of ids 1 to 4 is held (id 5 does not count). Ids 43, 46, 185, 188
    /// and 189 are offered only then.
    /// </summary>
    private bool cooldown;
    /// <summary>
    /// Set during Roll in rush mode or in build index 10. While it is on, ids 44 and 186 are
    /// refused.
    /// </summary>
    private bool hpRooms;
    /// <summary>
    /// Result of similairPerksCheck for the current draw. It is reset to false on every call.
    /// </summary>
    private bool rerollSimilair;

    //Debuff menu
    private string skillName;
    /// <summary>
    /// SkillName writes buff labels into skillName and debuff labels into skillName2, so
    /// disablePerks can fill both texts by calling it once per id.
    /// </summary>
    private string skillName2;
    /// <summary>
    /// Shows "DISABLED" and the removed buff's name in endless mode. Start clears it first.
    /// </summary>
    public Text disabledBuff;
    public Text disabledDebuff;

    /// <summary>
    /// Cached instance. Unity's overloaded bool test treats a destroyed object as false, so a new
    /// instance is looked up after the old one is destroyed.
    /// </summary>
    private static NextRoom instance;
    /// <summary>
    /// Returns the cached instance, searching the scene by type only when the cache is empty or
    /// destroyed. It returns null when no instance exists.
    /// </summary>
    public static NextRoom Singleton()
    {
        if (!instance) {
            instance = FindObjectOfType(typeof(NextRoom)) as NextRoom;
        } return instance;
    }
    /// <summary>
    /// Reports whether the perk screen is open. It returns false when no instance exists, and
    /// otherwise returns whether that instance's object is active in the hierarchy.
    /// </summary>
    public static bool IsInNextRoomMenu() {
        if (!Singleton()) {return false;}  //if we dont know what singleton is, this will never be true, since Singleton() would be null
        if (Singleton().gameObject.activeInHierarchy) {  //if this the gameObject attached to singleton is active
            return true; //we are in the singleton's menu
        } return false; //we are not
    }

    /// <summary>
    /// Sets up the screen when the scene loads. It awards stage achievements, sets endless mode and
    /// skip buttons, and rolls the first offer. In endless mode it then disables earlier perks. The
    /// order matters: Roll fills BuffsToDisable and DebuffsToDisable, and disablePerks reads those
    /// lists.
    /// </summary>
    void Start()
    {
        // The player object is found by tag and hidden while the menu is up.
        player = GameObject.FindGameObjectWithTag("PlayerPrefab");
        scene = SceneManager.GetActiveScene().buildIndex;
        // Room time is only taken for build indices 3 to 12.
        if(scene > 2 && scene < 13)
            timer.GetThisRoomTime();
        player.SetActive(false);
        if(scene == 6)
        {
            if(!PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("STAGE_ONE_1_0");
                    SteamUserStats.StoreStats();
                }
                // The cast comes before the division, so this is whole minutes. For example, t =
                // 179.9 gives 179 / 60 = 2 and passes, while t = 180 gives 3 and fails, so this
                // limit means under 180 seconds.
                if((int)timer.t/60 <= 2 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("SPEEDRUN_1_0");
                    SteamUserStats.StoreStats();
                }
            }
            else if(PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    Debug.Log("Finish");
                    SteamUserStats.SetAchievement("RUSH_ONE_1_0");
                    SteamUserStats.StoreStats();
                }
                if((int)timer.t/60 <= 1 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("RUSH_ONE_SPEED_1_0");
                    SteamUserStats.StoreStats();
                }
            }
        }
        else if(scene == 9)
        {
            if(!PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("STAGE_TWO_1_0");
                    SteamUserStats.StoreStats();
                }
                if((int)timer.t/60 <= 6 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("SPEEDRUN2_1_0");
                    SteamUserStats.StoreStats();
                }
            }
            else if(PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("RUSH_FIN_1_0");
                    SteamUserStats.StoreStats();
                }
                if((int)timer.t/60 <= 3 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("RUSH_SPEED_1_0");
                    SteamUserStats.StoreStats();
                }
            }
        }
        else if(scene == 12 && !finalroom.repeat)
        {
            timer.Finish();
            if(!PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("STAGE_THREE_1_0");
                    SteamUserStats.StoreStats();
                }
                if((int)timer.t/60 <= 8 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("SPEEDRUN3_1_0");
                    SteamUserStats.StoreStats();
                }
                // Set when none of the Railgun, SMG, Shotgun, Grenade or Longshot flags is on at
                // the finish.
                if(!WeaponSwitch.RailgunActive && !WeaponSwitch.SMGActive && !WeaponSwitch.ShotgunActive && !WeaponSwitch.GrenadeActive && !WeaponSwitch.LongshotActive && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("ONLYPISTOL_1_0");
                    SteamUserStats.StoreStats();
                }
            }
            else if(PlayerHealth.rushMode)
            {
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("RUSH_THREE_1_0");
                    SteamUserStats.StoreStats();
                }
                if((int)timer.t/60 <= 6 && SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("RUSH_THREE_SPEED_1_0");
                    SteamUserStats.StoreStats();
                }
            }
        }
        // Clears both "DISABLED" texts, which disablePerks fills again later in Start when it
        // applies.
        disabledBuff.text = null;
        disabledDebuff.text = null;
        // Perk flags from earlier rooms are static, so these card changes reflect picks made
        // before this scene loaded.
        if(ChoiceBuff)
            buffs[4].SetActive(true);
        if(ChoiceDebuff)
            buffs[1].SetActive(false);

        // Build indices 2 and 13 run endless mode.
        if(scene == 2 || scene == 13)
            infMode = true;
        else
            infMode = false;

        if(infMode)
            pickDisplay.text = ">PICK ONE<";
        else
            pickDisplay.text = ">PICK ONE<";
        // LoadLevel triggers "end" on this Animator, so it must be found here before any pick can
        // finish the screen.
        transition = GameObject.FindGameObjectWithTag("Transition");
        trans_anim = transition.GetComponent<Animator>();
        // Debuff 184 blocks both skip buttons.
        if(!rerollDebuff)
        {
            if(Timer.timebuff && !infMode)
                    skipButton.SetActive(true);
            if(!infMode && scene != 13)
                skipButtonActual.SetActive(true);
        }
        // Both skip buttons stay hidden until Timer.defFirst is set, and LoadLevel sets it the
        // first time the scene reloads.
        if(!Timer.defFirst)
        {
            skipButton.SetActive(false);
            skipButtonActual.SetActive(false);
        }
        // Because && binds tighter than ||, this reads as "not build index 12, or build index 12
        // on a repeat". A first finish at 12 therefore shows no offer, and each repeat is counted.
        if(scene != 12 || scene == 12 && finalroom.repeat)
        {
            Roll();
            if(finalroom.repeat)
                    finalroom.repeatCount++;
        }
        // Runs after Roll so that pickedPerks has already filled both lists.
        if(infMode)
            disablePerks();
    }
    /// <summary>
    /// Polls every frame for the end of the screen or a reroll request. Picks only raise buffpick,
    /// so this is where the screen actually ends.
    /// </summary>
    void Update()
    {
        // Two picks end the screen unless the last pick set Reroll. In that case the branch below
        // runs instead, and outside endless mode it resets the count.
        if (buffpick == 2 && !infMode && !Reroll)
        {
            foreach (GameObject bb in buffs)
                bb.SetActive(false);
            NextLevel();
        }
        else if (Reroll || RerollButton)
        {
            // A fresh offer is rolled and every card plays its reroll animation. Outside endless
            // mode the pick count starts over.
            Roll();
            foreach (GameObject bb in buffs)
                bb.GetComponent<Animator>().Play("Reroll_anim");
            if (!infMode)
                buffpick = 0;
            Reroll = false;
            if(RerollButton)
                RerollButton = false;
        }
        // Endless mode has its own end check. It keeps the skip button on and ends once two or
        // more picks are counted.
        if(infMode)
        {
            skipButtonActual.SetActive(true);
            if(buffpick >=2)
            {
                // The cards are hidden before NextLevel, which resets buffpick so this block does
                // not fire again on the next frame.
                foreach (GameObject bb in buffs)
                bb.SetActive(false);
                NextLevel();
            }
        }
    }

    /// <summary>
    /// Asks Update to roll again on the next frame and hides skipButton, so each showing of the
    /// button allows one reroll.
    /// </summary>
    public void RerollButtoActivate()
    {
        RerollButton = true;
        skipButton.SetActive(false);
    }

    /// <summary>
    /// Returns every static perk flag on this and other classes to its default. Flags become false,
    /// multipliers 1, and counters 0. It also resets LevelBuilder.Generated and Timer.infFirst.
    /// </summary>
    private void RestartPerks()
    {
        Debug.Log("Restart Perks form: NEXT ROOM");
        PlayerHealth.HealthBuff = false;
        LevelBuilder.Generated = false;
        PlayerMovement.moveSpeedBuff = false;
        WeaponSwitch.DoubleGunBuff = false;
        RayGun.reflectBuff = false;
        RayGun.pixelDeBuff = false;
        blind = false;
        TrapDeactivate = false;
        ChoiceDebuff = false;
        HealthUI.uidebuff = false;
        EnemyController.hpboostenemy = false;
        EnemyController.attackboostenemy = false;
        EnemyController.explafterdeath = false;
        PlayerHealth.MoveDeBuff = false;
        PixelBoy.pixelCount = 0;
        CameraShake.shouldShake = false;
        EnemiesCount.doorscl = false;
        PlayerMovement.lowGravity = false;
        RayGun.critBuff = false;
        RayGun.hitBuff = false;
        PlayerHealth.MoveBuff = false;
        WeaponSwitch.GrenadeActive = false;
        WeaponSwitch.SMGActive = false;
        WeaponSwitch.ShotgunActive = false;
        WeaponSwitch.FistsActive = false;
        WeaponSwitch.FourGunBuff = false;
        RayGun.RandomDamage = false;
        Spawn.MoreEnemies = false;
        Reroll = false;
        Explosion.PlayerDamage = false;
        Shield.ShieldBuff = false;
        NoBarrels = false;
        RayGun.missDamage = false;
        RayGun.healDebuff = false;
        PlayerHealth.extraLife = false;
        friendlyFire = false;
        KickTrigger.legLong = false;
        EnemyController.smallEnemies = false;
        PlayerHealth.overHeal = false;
        RayGun.SpreadDebuff = false;
        pausemenu.NoPauseDebuff = false;
        PlayerHealth.HalfHP = false;
        RayGun.doubleDamageBuff = false;
        RayGun.damageBuff = false;
        HitMarkerMoveScript.jumpingAimDebuff = false;
        ChoiceBuff = false;
        RayGun.noReloadBuff = false;
        PlayerMovement.alwaysForwardDebuff = false;
        KickTrigger.ChainSpinBuff = false;
        KickTrigger.ChainSpinDebuff = false;
        pausemenu.FovDebuff = false;
        ForceField.FieldDebuff = false;
        LevelBuilder.RoomsBuff = false;
        LevelBuilder.RoomsDebuff = false;
        EnemyController.ignorEnemyBuff = false;
        PlayerMovement.playerSmallDebuff = false;
        RayGun.lessBulletDebuff = false;
        PlayerMovement.moveSpeedDebuff = false;
        EnemyController.speedBoostEnemy = false;
        EnemyController.speedDownEnemy = false;
        EnemyProjectile.giantProjectiles = false;
        PlayerExplosion.playerExplode = false;
        PlayerMovement.noDashDebuff = false;
        RayGun.reloadDeBuff = false;
        PlayerMovement.noJumpDebuff = false;
        PlayerMovement.noSlideDebuff = false;
        PlayerMovement.movingBackwards = false;
        Explosion.explosionDebuff = false;
        WeaponSwitch.swapBlock = false;
        lessTurr = false;
        noBuffDamage = false;
        lessEnemHP = false;
        doubleLeg = false;
        moreEnemHP = false;
        moreNoDebuff = false;
        meleeHeal = false;
        disableDebuff = false;
        disableBuff = false;
        moreNoBuff = false;
        RayGun.noRealodSecondBuff = false;
        RayGun.biggerMagazine = false;
        WeaponSwitch.switchBoostSpeed = false;
        KickTrigger.reflectHeal = false;
        blindDB = false;
        ForceField.FieldBuff = false;
        PlayerHealth.MoveBuffLess = false;
        WeaponSwitch.cantShoot = false;
        WeaponSwitch.noSwitchCooldown = false;
        WeaponSwitch.biggerCooldown = false;
        RayGun.critBuffSecond = false;
        PlayerHealth.roomEnterBuff = false;
        PlayerMovement.longerSlide = false;
        PlayerHealth.roomEnterDebuff = false;
        PlayerHealth.roomEnterNoHeal = false;
        PlayerHealth.enemyTarget = false;
        rerollDebuff = false;
        killSpeedBoost = false;
        bulletExplode = false;
        trapHeal = false;
        WeaponSwitch.switchDamage = false;
        noTrapDamageEn = false;
        Timer.rerollMoreTime = false;
        noBuffDamagePicked = false;
        RayGun.slowDownBuff = false;
        shootRateMult = 1;
        WeaponSwitch.RailgunActive = false;
        PlayerMovement.maxSpeedMult = 1;
        PlayerHealth.healthMult = 1;
        finalroom.repeatCount = 0;
        EnemyController.toxicEnemy = false;
        PlayerMovement.AxisDebuff = 1;
        PlayerMovement.speedTimeDebuff = false;
        PlayerMovement.speedTimeBuff = false;
        PlayerMovement.speedMultBuff = false;
        RayGun.SlidingMultDebuff = false;
        RayGun.SlidingMultBuff = false;
        EnemyController.healEnemy = false;
        RayGun.killReloadBuff = false;
        PlayerMovement.slippyMovement = false;
        PlayerHealth.trapHeal = false;
        PlayerMovement.speedMultDebuff = false;
        RayGun.headshotHealBuff = false;
        RayGun.noWeakpointDebuff = false;
        PlayerHealth.enemyTarget = false;
        WeaponSwitch.LongshotActive = false;
        WeaponSwitch.randomWeapon = false;
        Timer.infFirst = false;
        PlayerMovement.jumpBuff = false;
        PlayerMovement.jumpDebuff = false;
        WeaponSwitch.PistolActive = false;
        WeaponSwitch.SilencerActive = false;
    }

    /// <summary>
    /// Ends the screen. It awards the weapon achievement when all six weapon flags are on, adds
    /// time on the timer, resets the pick count and starts LoadLevel.
    /// </summary>
    public void NextLevel()
    {
        if(WeaponSwitch.RailgunActive && WeaponSwitch.SMGActive && WeaponSwitch.ShotgunActive && WeaponSwitch.GrenadeActive && WeaponSwitch.LongshotActive && WeaponSwitch.PistolActive && SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement("WEAPONMASTER_1_0");
            SteamUserStats.StoreStats();
        }
        timer.AddTime();
        buffpick = 0;
        // The coroutine is started by name, so renaming LoadLevel requires changing this string
        // too.
        StartCoroutine("LoadLevel");
    }
    /// <summary>
    /// Plays the "end" transition, waits one real-time second, then chooses the next scene. A
    /// repeat returns to build index 3. An endless run, or the first pass while Timer.defFirst is
    /// false, reloads the current scene. Otherwise it loads the next index: for example, from 5 it
    /// loads 6.
    /// </summary>
    IEnumerator LoadLevel()
    {
        trans_anim.SetTrigger("end");
        // The build index is read again into a local variable that shadows the field.
        int scene = SceneManager.GetActiveScene().buildIndex;
        // WaitForSecondsRealtime ignores Time.timeScale, so the transition still completes while
        // the game is paused.
        yield return new WaitForSecondsRealtime(1f);
        Debug.Log(Timer.defFirst);
        if(finalroom.repeat)
        {
            SceneManager.LoadScene(3);
            // Cleared after LoadScene is called: the coroutine keeps running until the new scene
            // replaces this object, so the flag is off when the next scene starts.
            finalroom.repeat = false;
        }
        else if(Timer.defFirst == false || infMode)
        {
            // Setting this means the next pass through the non-endless screen advances the scene,
            // shows skip buttons and stops forcing "No Debuff".
            Timer.defFirst = true;
            SceneManager.LoadScene(scene);
        }
        else
            SceneManager.LoadScene(scene+1);
    }

    /// <summary>
    /// Sets rerollSimilair when a debuff slot (num 5 or higher) draws the listed partner of the id
    /// in slot num minus 5. Pairs whose debuff is 156 are exempt. For example, {8, 156} never
    /// blocks "No Debuff" under "No Buff".
    /// </summary>
    private void similairPerksCheck(int perk, int num)
    {
        rerollSimilair = false;
        // Slots 0 to 4 are buff slots and have no earlier partner, so they are never blocked here.
        if(num > 4)
        {
            // Length counts all 24 elements of the 12 by 2 array, so Length / 2 is the number of
            // pairs.
            for(int a = 0; a < simPerks.Length/2; a++)
            {
                if(updkeep[num - 5] == simPerks[a,0] && perk == simPerks[a,1] && perk != 156)
                {
                    rerollSimilair = true;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds both disable lists from numspicked. Array index a stands for id a + 1, so index 148
    /// gives buff id 149 and index 149 gives debuff id 150.
    /// </summary>
    void pickedPerks()
    {
        // Both lists are cleared first, so they reflect only what is held at the time of this
        // Roll.
        BuffsToDisable.Clear();
        DebuffsToDisable.Clear();
        for (int a = 0; a < numspicked.Length; a++)
        {
            if (a > 148)
            {
                if (numspicked[a])
                    DebuffsToDisable.Add(a+1);
            }
            else
            {
                if (numspicked[a])
                    BuffsToDisable.Add(a+1);
            }
        }
    }

    /// <summary>
    /// In endless mode, once more than eight buffs and more than eight debuffs are held, it
    /// switches off one random buff and one random debuff and shows their names in the two
    /// "DISABLED" texts.
    /// </summary>
    private void disablePerks()
    {
        if(DebuffsToDisable.Count > 8 && BuffsToDisable.Count > 8)
        {
            Debug.Log("Trying to disable perks: INF MODE");
            // Random.Range with integer arguments excludes the maximum, so these are valid list
            // indices.
            int i = Random.Range(0, DebuffsToDisable.Count);
            int j = Random.Range(0, BuffsToDisable.Count);
            // Each call fills only one of the two name fields, so both calls are needed before the
            // texts are built.
            SkillName(BuffsToDisable[j]);
            SkillName(DebuffsToDisable[i]);
            Debug.Log(DebuffsToDisable[i]);
            disabledBuff.text = "DISABLED\n" + skillName;
            disabledDebuff.text = "DISABLED\n" + skillName2;
            // Each disable flag is set immediately before its own ClickBuff call, because that
            // call clears both flags. Setting both first would leave the second call to count as a
            // normal pick.
            disableDebuff = true;
            ClickBuff(DebuffsToDisable[i]);
            disableBuff = true;
            ClickBuff(BuffsToDisable[j]);
        }
    }

    /// <summary>
    /// Stores the display name for an id. Ids 1 to 64 go into skillName and ids 150 to 200 into
    /// skillName2, and any other value leaves both unchanged. These strings are separate from
    /// Roll's label strings, so a name changed in one place is not changed in the other.
    /// </summary>
    public void SkillName(int num)
    {
        switch(num)
        {
            case 1:
                skillName = "Shotgun";
                break;
            case 2:
                skillName = "Grenade\nLauncher";
                break;
            case 3:
                skillName = "Pistol";
                break;
            case 4:
                skillName = "SMG";
                break;
            case 5:
                skillName = "Double\nGun";
                break;
            case 6:
                skillName = "+25%\nHP";
                break;
            case 7:
                skillName = "Four\nGuns";
                break;
            case 8:
                skillName = "No Buff";
                break;
            case 9:
                skillName = "Enemies\nExplode";
                break;
            case 10:
                skillName = "Crit\nChance 20%";
                break;
            case 11:
                skillName = "HP Is Not\nDraining";
                break;
            case 12:
                skillName = "Damage Up\nWith Every\n Enemy Hit";
                break;
            case 13:
                skillName = "50% Chance To Get\nLess Rooms";
                break;
            case 14:
                skillName = "Shield";
                break;
            case 15:
                skillName = "Ricochet\nShots";
                break;
            case 16:
                skillName = "Reroll";
                break;
            case 17:
                skillName = "No Damage\nFrom Explosions";
                break;
            case 18:
                skillName = "Second\nLife";
                break;
            case 19:
                skillName = "Enemies\nFriendly Fire";
                break;
            case 20:
                skillName = "Leg Is Longer\nWith Every Hit";
                break;
            case 21:
                skillName = "Rush Through\nEnemies";
                break;
            case 22:
                skillName = "+20% Speed";
                break;
            case 23:
                skillName = "Overhealing Up\nTo 150%";
                break;
            case 24:
                skillName = "Double Damage\nIf HP Is\nLess Than 50";
                break;
            case 25:
                skillName = "+10 Damage";
                break;
            case 26:
                skillName = "More\nChoice";
                break;
            case 27:
                skillName = "33% Chance\nTo Skip Reload";
                break;
            case 28:
                skillName = "Sawblades\nSpinning Around";
                break;
            case 29:
                skillName = "Explode\nEvery 5 Seconds";
                break;
            case 30:
                skillName = "No\nTraps";
                break;
            case 31:
                skillName = "Killing Enemies\nBoost Basic\nPlayer Speed";
                break;
            case 32:
                skillName = "Fewer\nTurrets";
                break;
            case 33:
                skillName = "Double\nLeg";
                break;
            case 34:
                skillName = "HP Is Draining\nSlower";
                break;
            case 35:
                skillName = "Get More HP\nFrom Enemies";
                break;
            case 36:
                skillName = "Increase Empty Debuff\nDrop Chance";
                break;
            case 37:
                skillName = "50% Chance\nTo Restore Full HP\nAfter Reflecting Bullet";
                break;
            case 38:
                skillName = "Slower\nEnemies";
                break;
            case 39:
                skillName = "Force\nField";
                break;
            case 40:
                skillName = "No\nReload";
                break;
            case 41:
                skillName = "Bigger\nMagazine";
                break;
            case 42:
                skillName = "Crit\nChance 40%";
                break;
            case 43:
                skillName = "No Weapon\nSwitch Cooldown";
                break;
            case 44:
                skillName = "Get More HP\nAfter Entering\nNew Room";
                break;
            case 45:
                skillName = "Longer\nSliding";
                break;
            case 46:
                skillName = "90 Seconds\nTo Get Reroll";
                break;
            case 47:
                skillName = "25% Chance\nTo Heal With\nMelee Attacks";
                break;
            case 48:
                skillName = "Delete\nRandom Debuff";
                break;
            case 49:
                skillName = "10% Chance\nFor Bullet\nTo Explode";
                break;
            case 50:
                skillName = "Faster Shooting\nAnd Reloading";
                break;
            case 51:
                skillName = "Picking 'No Buff'\nAdding +10 Damage";
                break;
            case 52:
                skillName = "25% Change To\nSlow Down Enemy";
                break;
            case 53:
                skillName = "Rail Gun";
                break;
            case 54:
                skillName = "33% Chance To\nSpawn Healing Cloud\nAfter Enemy Death";
                break;
            case 55:
                skillName = "Even Faster Shooting\nAnd Reloading";
                break;
            case 56:
                skillName = "Speed Timer Reset\nIs 2x Slower";
                break;
            case 57:
                skillName = "Max Speed\nMultiplier\nIs 2.5x";
                break;
            case 58:
                skillName = "2x Sliding\nDamage Multiplier";
                break;
            case 59:
                skillName = "Heal From\nTraps";
                break;
            case 60:
                skillName = "25% Change\nTo Reload\nAfter Kill";
                break;
            case 61:
                skillName = "50% Chance\nTo Heal\nAfter Hitting\nWeak Points";
                break;
            case 62:
                skillName = "Multi-Pistol\n(Hold To Decrease\nBullet Spread)";
                break;
            case 63:
                skillName = "1.5x Jump\nForce";
                break;
            case 64:
                skillName = "Spy Gun\n(x10 Weak Point Damage)";
                break;

            //debuffs
            
            case 150:
                skillName2 = "Pixelate Image\nWith Every Miss";
                break;
            case 151:
                skillName2 = "50% Chance\nFor Blind Buff";
                break;
            case 152:
                skillName2 = "No HP\nDisplay";
                break;
            case 153:
                skillName2 = "Random\nSpread";
                break;
            case 154:
                skillName2 = "Enemies\nHP Boost";
                break;
            case 155:
                skillName2 = "Enemies\nAttack Boost";
                break;
            case 156:
                skillName2 = "No Debuff";
                break;
            case 157:
                skillName2 = "HP Is Draining\nFaster";
                break;
            case 158:
                skillName2 = "Low\nGravity";
                break;
            case 159:
                skillName2 = "Less\nChoice";
                break;
            case 160:
                skillName2 = "Random\nDamage";
                break;
            case 161:
                skillName2 = "More\nEnemies";
                break;
            case 162:
                skillName2 = "50% Chance To Get\nMore Rooms";
                break;
            case 163:
                skillName2 = "No Explosive\nBarrels";
                break;
            case 164:
                skillName2 = "Small\nEnemies";
                break;
            case 165:
                skillName2 = "10% Chance\nTo Heal Enemy";
                break;
            case 166:
                skillName2 = "33% Chance\nTo Damage Yourself\nAfter Miss";
                break;
            case 167:
                skillName2 = "No Pause\nIn Danger Zone";
                break;
            case 168:
                skillName2 = "Cut 25% HP";
                break;
            case 169:
                skillName2 = "Moving\nAim";
                break;
            case 170:
                skillName2 = "Increase Empty Buff\nDrop Chance";
                break;
            case 171:
                skillName2 = "Sawblades\nSpinning\nAround Enemies";
                break;
            case 172:
                skillName2 = "Less HP\nFrom Enemies";
                break;
            case 173:
                skillName2 = "Enemies\nAura";
                break;
            case 174:
                skillName2 = "50% Chance\nFor Blind Debuff";
                break;
            case 175:
                skillName2 = "Smaller\nMagazine";
                break;
            case 176:
                skillName2 = "Disable\nRandom Buff";
                break;
            case 177:
                skillName2 = "-15%\nSpeed";
                break;
            case 178:
                skillName2 = "Faster\nEnemies";
                break;
            case 179:
                skillName2 = "Giant\nProjectiles";
                break;
            case 180:
                skillName2 = "Every Reload\nIs Damage";
                break;
            case 181:
                skillName2 = "Enemies Don't Receive\nDamage From Traps";
                break;
            case 182:
                skillName2 = "Always\nMoving Forward\nIn Danger Zone";
                break;
            case 183:
                skillName2 = "Bigger\nExplosion Radius";
                break;
            case 184:
                skillName2 = "No Rerolls\nand Skips";
                break;
            case 185:
                skillName2 = "Longer Weapon\nSwitch Cooldown";
                break;
            case 186:
                skillName2 = "Get Less HP\nAfter Entering\nNew Room";
                break;
            case 187:
                skillName2 = "No Healing\nAfter Entering\nNew Room";
                break;
            case 188:
                skillName2 = "Cant Swap Weapons\nWhile Enemies Alive";
                break;
            case 189:
                skillName2 = "Every Weapon Switch\nIs Damage";
                break;
            case 190:
                skillName2 = "Traps Can Heal\nEnemies With\n33% Chance";
                break;
            case 191:
                skillName2 = "33% Chance To\nSpawn Toxic Cloud\nAfter Enemy Death";
                break;
            case 192:
                skillName2 = "25% Chance To\nSpeed Up Enemy";
                break;
            case 193:
                skillName2 = "Speed Timer Reset\nIs 1.5x Faster";
                break;
            case 194:
                skillName2 = "No Sliding\nDamage Multiplier";
                break;
            case 195:
                skillName2 = "Switch To\nRandom Weapon\nEvery Room";
                break;
            case 196:
                skillName2 = "Slippery\nMovement";
                break;
            case 197:
                skillName2 = "No Weak\nPoints";
                break;
            case 198:
                skillName2 = "Max Speed\nMultiplier\nIs 1.5x";
                break;
            case 199:
                skillName2 = "Disabling Enemy Target\nWith 33% Chance";
                break;
            case 200:
                skillName2 = "0.5x Jump\nForce";
                break;
        }
    }

    /// <summary>
    /// Fills every label with a new offer. For each slot it keeps drawing until an id passes all
    /// filters, then records the id in updkeep and starts ShowText with the matching colour. Cyan
    /// marks weapons, green and yellow mark buffs, red marks debuffs, and white marks "No Buff" and
    /// "No Debuff".
    /// </summary>
    public void Roll()
    {
        // The disable lists are rebuilt from current holdings before the filters below use them.
        pickedPerks();
        for (int i = 0; i < buff.Length; i++)
        {
            do
            {
                cooldown = false;
                hpRooms = false;
                // This gives a value from 0 to 2. Only 1 leads to the gun-only draw, so that draw
                // happens one time in three in slot 1 when not forced.
                int timesmall = Random.Range(0, 3);
                // Checks ids 1 to 5 through indices 0 to 4. Any unheld one sets gunPick, and any
                // held one among ids 1 to 4 sets cooldown.
                for(int a = 1; a <= 5; a++)
                {
                    if(!numspicked[a - 1])
                        gunPick = true;
                    if(numspicked[a-1] && a != 5)
                        cooldown = true;
                }
                // With ids 1 to 5 all held, the gun-only draw is turned off.
                if(!gunPick)
                    timesmall = 0;
                gunPick = false;
                
                // Endless mode and the first pass force the gun-only draw. This applies only to
                // slots that reach it: slot 1, or every buff slot on the first pass.
                if(infMode || Timer.defFirst == false)
                    timesmall = 1;
                if(PlayerHealth.rushMode || scene == 10)
                    hpRooms = true;
                // Range(150, 201) gives 150 to 200, the full debuff range.
                if (i > 4)
                {
                    
                    upgrade = Random.Range(150, 201);
                }
                else
                {
                    // Slot 1 and, on the first pass, every buff slot may use the gun-only draw.
                    // Other buff slots draw from the whole buff range.
                    if (i == 1 || Timer.defFirst == false)
                    {
                        if(timesmall == 1)
                        {
                            // The draw gives 1 to 7, after which 6 becomes 53, 5 becomes 62 and 7
                            // becomes 64. The result is always one of seven weapon ids: 1, 2, 3,
                            // 4, 53, 62 or 64.
                            upgrade = Random.Range(1, 8);
                            if(upgrade == 6)
                            {
                                upgrade = 53;
                            }
                            if(upgrade == 5)
                            {
                                upgrade = 62;
                            }
                            if(upgrade == 7)
                            {
                                upgrade = 64;
                            }
                            // Once all eight weapon flags are on, the gun-only draw falls back to
                            // any buff from 1 to 64.
                            if(WeaponSwitch.SMGActive && WeaponSwitch.PistolActive && WeaponSwitch.FistsActive && WeaponSwitch.RailgunActive && WeaponSwitch.ShotgunActive && WeaponSwitch.SilencerActive && WeaponSwitch.GrenadeActive && WeaponSwitch.LongshotActive)
                                upgrade = Random.Range(1, 65);
                        }
                        else
                            upgrade = Random.Range(1, 65);
                    }
                    else
                    {
                        upgrade = Random.Range(1, 65);
                    }
                }
                // On the first pass, every debuff slot is forced to "No Debuff".
                if(i > 4 && !Timer.defFirst)
                {
                    upgrade = 156;
                }
                // Rolls from 1 to 4, so the override below happens one time in four. It is 0 when
                // the perk is absent, so nothing is forced.
                int moreNoBuffRand = moreNoBuff ? Random.Range(1, 5) : 0;
                int moreNoDebuffRand = moreNoDebuff ? Random.Range(1, 5) : 0;
                if(moreNoBuffRand == 4 && i <= 4)
                {
                    upgrade = 8;
                }
                if(moreNoDebuffRand == 4 && i > 4)
                {
                    upgrade = 156;
                }
                // Must run after every override so that the pair check sees the final id.
                similairPerksCheck(upgrade, i);
                // Rejects an id that is already held or already shown this roll, is blocked by a
                // pair, or is not yet allowed. Ids 7, 40 and 42 each need an earlier buff outside
                // endless mode, 11 needs 34, 55 needs 50, and 187 needs 186. Ids 13 and 162 appear
                // only in build index 2. Weapon-switch ids need cooldown, 44 and 186 are refused
                // when hpRooms is set, some ids are refused in build index 13, and 48 and 176 need
                // something to remove.
                if (numspicked[upgrade - 1] || nums[upgrade - 1] || rerollSimilair || (!WeaponSwitch.DoubleGunBuff && !infMode && upgrade == 7) || (!PlayerHealth.MoveBuffLess && upgrade == 11) || (shootRateMult != 1.25f && upgrade == 55) || (upgrade == 40 && !RayGun.noReloadBuff && !infMode) || (upgrade == 42 && !RayGun.critBuff && !infMode)
                || (scene != 2 && (upgrade == 13 || upgrade == 162)) || (!cooldown && (upgrade == 43 || upgrade == 185 || upgrade == 46 || upgrade == 188 || upgrade == 189) || (hpRooms && (upgrade == 44 || upgrade == 186) || (!PlayerHealth.roomEnterDebuff && upgrade == 187))
                || (scene == 13 && (upgrade == 195 || upgrade == 32 || upgrade == 188)) || (BuffsToDisable.Count < 1 && upgrade == 176) || (DebuffsToDisable.Count < 1 && upgrade == 48)))
                {
                    redo = true;
                }
                else
                {
                    // Id 156 is left unmarked so that more than one debuff slot can show "No
                    // Debuff".
                    if(upgrade != 156)
                        nums[upgrade - 1] = true;
                    updkeep[i] = upgrade;
                    redo = false;
                }
            } while (redo);

            // The case ids below match those in ClickBuff and SkillName. A new perk needs an entry
            // in all three, plus a range check in the draws above.
            switch (upgrade)
            {
                case 1:
                    StartCoroutine(ShowText("Shotgun", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 2:
                    StartCoroutine(ShowText("Grenade\nLauncher", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 3:
                    StartCoroutine(ShowText("Pistol", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 4:
                    StartCoroutine(ShowText("SMG", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 5:
                    StartCoroutine(ShowText("Double\nGun", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 6:
                    StartCoroutine(ShowText("+25%\nHP", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 7:
                    StartCoroutine(ShowText("Four\nGuns", buff[i], upgrade));
                    buff[i].color = Color.yellow;
                    break;
                // For the two "empty" choices the colour is set before ShowText starts, but
                // ShowText waits before writing anyway, so the order makes no difference.
                case 8:
                    buff[i].color = Color.white;
                    StartCoroutine(ShowText("No Buff", buff[i], upgrade));
                    break;
                case 9:
                    StartCoroutine(ShowText("Enemies\nExplode", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 10:
                    StartCoroutine(ShowText("Crit\nChance 20%", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 11:
                    StartCoroutine(ShowText("HP Is Not\nDraining", buff[i], upgrade));
                    buff[i].color = Color.yellow;
                    break;
                case 12:
                    StartCoroutine(ShowText("Damage Up\nWith Every\nHit", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 13:
                    StartCoroutine(ShowText("50% Chance To Get\nLess Rooms", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 14:
                    StartCoroutine(ShowText("Shield", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 15:
                    StartCoroutine(ShowText("Ricochet\nShots", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 16:
                    StartCoroutine(ShowText("Reroll", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 17:
                    StartCoroutine(ShowText("No Damage\nFrom Explosions", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 18:
                    StartCoroutine(ShowText("Second\nLife", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 19:
                    StartCoroutine(ShowText("Enemies\nFriendly Fire", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 20:
                    StartCoroutine(ShowText("Leg Is Longer\nWith Every Hit", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 21:
                    StartCoroutine(ShowText("Rush Through\nEnemies", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 22:
                    StartCoroutine(ShowText("+20%\nSpeed", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 23:
                    StartCoroutine(ShowText("Overhealing Up\nTo 150%", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 24:
                    StartCoroutine(ShowText("Double Damage\nIf HP Is\nLess Than 50", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 25:
                    StartCoroutine(ShowText("+10 Damage", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 26:
                    StartCoroutine(ShowText("More\nChoice", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 27:
                    StartCoroutine(ShowText("33% Chance\nTo Skip Reload", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 28:
                    StartCoroutine(ShowText("Sawblades\nSpinning Around", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 29:
                    StartCoroutine(ShowText("Explode\nEvery 5 Seconds", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 30:
                    StartCoroutine(ShowText("No\nTraps", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 31:
                    StartCoroutine(ShowText("Killing Enemies\nBoost Basic\nPlayer Speed", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 32:
                    StartCoroutine(ShowText("Fewer\nTurrets", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 33:
                    StartCoroutine(ShowText("Double\nLeg", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 34:
                    StartCoroutine(ShowText("HP Is Draining\nSlower", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 35:
                    StartCoroutine(ShowText("Get More HP\nFrom Enemies", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 36:
                    StartCoroutine(ShowText("Increase Empty Debuff\nDrop Chance", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 37:
                    StartCoroutine(ShowText("50% Chance\nTo Restore Full HP\nAfter Reflecting Bullet", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 38:
                    StartCoroutine(ShowText("Slower\nEnemies", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 39:
                    StartCoroutine(ShowText("Player\nAura", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 40:
                    StartCoroutine(ShowText("No\nReload", buff[i], upgrade));
                    buff[i].color = Color.yellow;
                    break;
                case 41:
                    StartCoroutine(ShowText("Bigger\nMagazine", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 42:
                    StartCoroutine(ShowText("Crit\nChance 40%", buff[i], upgrade));
                    buff[i].color = Color.yellow;
                    break;
                case 43:
                    StartCoroutine(ShowText("No Weapon\nSwitch Cooldown", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 44:
                    StartCoroutine(ShowText("Get More HP\nAfter Entering\nNew Room", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 45:
                    StartCoroutine(ShowText("Longer\nSliding", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 46:
                    StartCoroutine(ShowText("90 Seconds\nTo Get Reroll", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 47:
                    StartCoroutine(ShowText("25% Chance\nTo Heal With\nMelee Attacks", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 48:
                    StartCoroutine(ShowText("Delete\nRandom Debuff", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 49:
                    StartCoroutine(ShowText("10% Chance\nFor Bullet\nTo Explode", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 50:
                    StartCoroutine(ShowText("Faster Shooting\nAnd Reloading", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 51:
                    StartCoroutine(ShowText("Picking 'No Buff'\nAdding +10 Damage", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 52:
                    StartCoroutine(ShowText("25% Chance To\nSlow Down Enemy", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 53:
                    StartCoroutine(ShowText("Rail Gun", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 54:
                    StartCoroutine(ShowText("33% Chance To\nSpawn Healing Cloud\nAfter Enemy Death", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 55:
                    StartCoroutine(ShowText("Even Faster Shooting\nAnd Reloading", buff[i], upgrade));
                    buff[i].color = Color.yellow;
                    break;
                case 56:
                    StartCoroutine(ShowText("Speed Timer Reset\nIs 2x Slower", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 57:
                    StartCoroutine(ShowText("Max Speed\nMultiplier\nIs 2.5x", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 58:
                    StartCoroutine(ShowText("2x Sliding\nDamage Multiplier", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 59:
                    StartCoroutine(ShowText("Heal From\nTraps", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 60:
                    StartCoroutine(ShowText("25% Chance\nTo Reload\nAfter Kill", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 61:
                    StartCoroutine(ShowText("50% Chance\nTo Heal\nAfter Hitting\nWeak Points", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 62:
                    StartCoroutine(ShowText("Multi-Pistol\n(Hold To Decrease\nBullet Spread)", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;
                case 63:
                    StartCoroutine(ShowText("1.5x Jump\nForce", buff[i], upgrade));
                    buff[i].color = Color.green;
                    break;
                case 64:
                    StartCoroutine(ShowText("Spy Gun\n(x10 Weak Point Damage)", buff[i], upgrade));
                    buff[i].color = Color.cyan;
                    break;

                case 150:
                    StartCoroutine(ShowText("Pixelate Image\nWith Every Miss", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 151:
                    StartCoroutine(ShowText("50% Chance\nFor Blind Buff", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 152:
                    StartCoroutine(ShowText("No HP\nDisplay", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 153:
                    StartCoroutine(ShowText("Random\nSpread", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 154:
                    StartCoroutine(ShowText("Enemies\nHP Boost", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 155:
                    StartCoroutine(ShowText("Enemies\nAttack Boost", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 156:
                    buff[i].color = Color.white;
                    StartCoroutine(ShowText("No Debuff", buff[i], upgrade));
                    break;
                case 157:
                    StartCoroutine(ShowText("HP Is Draining\nFaster", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 158:
                    StartCoroutine(ShowText("Low\nGravity", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 159:
                    StartCoroutine(ShowText("Less\nChoice", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 160:
                    StartCoroutine(ShowText("Random\nDamage", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 161:
                    StartCoroutine(ShowText("More\nEnemies", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 162:
                    StartCoroutine(ShowText("50% Chance To Get\nMore Rooms", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 163:
                    StartCoroutine(ShowText("No Explosive\nBarrels", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 164:
                    StartCoroutine(ShowText("Small\nEnemies", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 165:
                    StartCoroutine(ShowText("10% Chance\nTo Heal\nEnemy By Shot", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 166:
                    StartCoroutine(ShowText("33% Chance\nTo Damage Yourself\nAfter Miss", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 167:
                    StartCoroutine(ShowText("No Pause\nIn Danger Zone", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 168:
                    StartCoroutine(ShowText("Cut 25% HP", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 169:
                    StartCoroutine(ShowText("Moving\nAim", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 170:
                    StartCoroutine(ShowText("Increase Empty Buff\nDrop Chance", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 171:
                    StartCoroutine(ShowText("Sawblades\nSpinning\nAround Enemies", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 172:
                    StartCoroutine(ShowText("Less HP\nFrom Enemies", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 173:
                    StartCoroutine(ShowText("Enemies\nAura", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 174:
                    StartCoroutine(ShowText("50% Chance\nFor Blind Debuff", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 175:
                    StartCoroutine(ShowText("Smaller\nMagazine", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 176:
                    StartCoroutine(ShowText("Disable\nRandom Buff", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 177:
                    StartCoroutine(ShowText("-15%\nSpeed", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 178:
                    StartCoroutine(ShowText("Faster\nEnemies", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 179:
                    StartCoroutine(ShowText("Giant\nProjectiles", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 180:
                    StartCoroutine(ShowText("Every Reload\nIs Damage", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 181:
                    StartCoroutine(ShowText("Enemies Don't\nReceive Damage\nFrom Traps", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 182:
                    StartCoroutine(ShowText("Always\nMoving Forward\nIn Danger Zone", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 183:
                    StartCoroutine(ShowText("Bigger\nExplosion\nRadius", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 184:
                    StartCoroutine(ShowText("No Rerolls\nAnd Skips", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 185:
                    StartCoroutine(ShowText("Longer Weapon\nSwitch Cooldown", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 186:
                    StartCoroutine(ShowText("Get Less HP\nAfter Entering\nNew Room", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 187:
                    StartCoroutine(ShowText("No Healing\nAfter Entering\nNew Room", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 188:
                    StartCoroutine(ShowText("Cant Swap Weapons\nWhile Enemies Alive", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 189:
                    StartCoroutine(ShowText("Every Weapon Switch\nIs Damage", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 190:
                    StartCoroutine(ShowText("Traps Can Heal\nEnemies With\n33% Chance", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 191:
                    StartCoroutine(ShowText("33% Chance To\nSpawn Toxic Cloud\nAfter Enemy Death", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 192:
                    StartCoroutine(ShowText("25% Chance To\nSpeed Up Enemy", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 193:
                    StartCoroutine(ShowText("Speed Timer Reset\nIs 1.5x Faster", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 194:
                    StartCoroutine(ShowText("No Sliding\nDamage Multiplier", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 195:
                    StartCoroutine(ShowText("Switch To\nRandom Weapon\nEvery Room", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 196:
                    StartCoroutine(ShowText("Slippery\nMovement", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 197:
                    StartCoroutine(ShowText("No Weak\nPoints", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 198:
                    StartCoroutine(ShowText("Max Speed\nMultiplier\nIs 1.5x", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 199:
                    StartCoroutine(ShowText("Disabling Enemy Target\nWith 33% Chance", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
                case 200:
                    StartCoroutine(ShowText("0.5x Jump\nForce", buff[i], upgrade));
                    buff[i].color = Color.red;
                    break;
            }
        }
        // The per-roll marks are cleared so the next Roll can offer these ids again. Only
        // numspicked excludes ids across rolls.
        for (int b = 0; b < nums.Length; b++)
            nums[b] = false;
    }

    /// <summary>
    /// Types text into holder one character at a time after a short wait. When blind applies to a
    /// buff id, or blindDB to a debuff id, a coin flip may type "NO DATA" in white instead. For
    /// example, "SMG" shows "", "S", "SM" and "SMG" over about 0.1 + 4 × 0.03 = 0.22 s.
    /// </summary>
    IEnumerator ShowText(string text, TextMeshProUGUI holder, int num)
    {
        // Real-time waits keep the typing running even if Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(textdelay);
        // Range(0, 2) gives 0 or 1, so the blind replacement happens half the time.
        int random = Random.Range(0, 2);
        if(((blind && num < 150) || (blindDB && num > 149)) && random == 1)
        {
            string ndText = "NO DATA";
            holder.color = Color.white;
            string textToPrint = "";
            // The loop runs to Length inclusive because Substring(0, i) for i equal to Length is
            // the whole string. The first step writes an empty string and clears the old label.
            for(int i = 0; i < ndText.Length+1; i++)
            {
                textToPrint = ndText.Substring(0, i);
                holder.text = textToPrint;
                yield return new WaitForSecondsRealtime(delay);
            }
        }
        else if((!blind && num < 150) || (!blindDB && num > 149) || ((blind && num < 150) || blindDB && num > 149) && random == 0)
        {
            // This branch covers every case the first one did not: the id is unaffected by blind,
            // or the coin came up 0.
            string textToPrint = "";
            for(int i = 0; i < text.Length+1; i++)
            {
                textToPrint = text.Substring(0, i);
                holder.text = textToPrint;
                yield return new WaitForSecondsRealtime(delay);
            }
        }
    }

    /// <summary>
    /// Hides the card at index buf, for example after it has been clicked.
    /// </summary>
    public void BuffClicked(int buf)
    {
        buffs[buf].SetActive(false);
    }
    /// <summary>
    /// Applies a choice. Normally buf is a slot index: the pick is counted and the slot's id is
    /// read from updkeep. When a disable flag is set, buf is an id instead: both flags are cleared
    /// and that id is switched off. Either way, the id's flag and its numspicked entry are set to
    /// the same value.
    /// </summary>
    public void ClickBuff(int buf)
    {
        bool set = true;
        int holder = 0;
        // Clearing both flags here lets nested calls from ids 48 and 176 and from disablePerks
        // each remove exactly one perk.
        if(disableDebuff || disableBuff)
        {
            set = false;
            disableBuff = false;
            disableDebuff = false;
            holder = buf;
        }
        else
        {
            buffpick++;
            holder = updkeep[buf];
        }
        // "No Buff", "No Debuff" and "Reroll" are not recorded as held, so Roll can offer them
        // again.
        switch(holder)
        {
            case 8:
            break;
            case 156:
            break;
            case 16:
            break;
            default:
                numspicked[holder - 1] = set;
            break;
        }
        switch (holder)
        {
            case 1:
                WeaponSwitch.ShotgunActive = set;
                break;
            case 2:
                WeaponSwitch.GrenadeActive = set;
                break;
            case 3:
                WeaponSwitch.PistolActive = set;
                break;
            case 4:
                WeaponSwitch.SMGActive = set;
                break;
            case 5:
                WeaponSwitch.DoubleGunBuff = set;
                break;
            case 6:
                PlayerHealth.HealthBuff = set;
                break;
            // Four Guns replaces Double Gun, and Roll offers id 7 only while Double Gun is held,
            // outside endless mode.
            case 7:
                WeaponSwitch.FourGunBuff = set;
                WeaponSwitch.DoubleGunBuff = false;
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("POWER_1_0");
                    SteamUserStats.StoreStats();
                }
                break;
            case 8:
                if(SteamManager.Initialized)
                {
                    SteamUserStats.SetAchievement("MISCLICK_1_0");
                    SteamUserStats.StoreStats();
                }
                // "No Buff" adds its damage only when buff 51 is already held.
                if(noBuffDamage)
                    noBuffDamagePicked = set;
                break;
            case 9:
                EnemyController.explafterdeath = set;
                break;
            case 10:
                RayGun.critBuff = set;
                break;
            case 11:
                PlayerHealth.MoveBuff = set;
                break;
            case 12:
                RayGun.hitBuff = set;
                break;
            case 13:
                LevelBuilder.RoomsBuff = set;
                break;
            case 14:
                Shield.ShieldBuff = set;
                break;
            case 15:
                RayGun.reflectBuff = set;
                break;
            case 16:
                Reroll = set;
                break;
            case 17:
                Explosion.PlayerDamage = set;
                break;
            case 18:
                PlayerHealth.extraLife = set;
                break;
            case 19:
                friendlyFire = set;
                break;
            case 20:
                KickTrigger.legLong = set;
                break;
            case 21:
                EnemyController.ignorEnemyBuff = set;
                break;
            case 22:
                PlayerMovement.moveSpeedBuff = set;
                break;
            case 23:
                PlayerHealth.overHeal = set;
                break;
            case 24:
                RayGun.doubleDamageBuff = set;
                break;
            case 25:
                RayGun.damageBuff = set;
                break;
            case 26:
                ChoiceBuff = set;
                break;
            case 27:
                RayGun.noReloadBuff = set;
                break;
            case 28:
                KickTrigger.ChainSpinBuff = set;
                break;
            case 29:
                PlayerExplosion.playerExplode = set;
                break;
            case 30:
                TrapDeactivate = set;
                break;
            case 31:
                killSpeedBoost = set;
                break;
            case 32:
                lessTurr = set;
                break;
            case 33:
                doubleLeg = set;
                break;
            case 34:
                PlayerHealth.MoveBuffLess = set;
                break;
            case 35:
                moreEnemHP = set;
                break;
            case 36:
                moreNoDebuff = set;
                break;
            case 37:
                KickTrigger.reflectHeal = set;
                break;
            case 38:
                EnemyController.speedDownEnemy = set;
                break;
            case 39:
                ForceField.FieldBuff = set;
                break;
            case 40:
                RayGun.noRealodSecondBuff = set;
                break;
            case 41:
                RayGun.biggerMagazine = set;
                break;
            // The 40% crit buff replaces the 20% one by clearing its flag. When the 40% buff is
            // removed, the 20% flag stays off.
            case 42:
                RayGun.critBuffSecond = set;
                RayGun.critBuff = false;
                break;
            case 43:
                WeaponSwitch.noSwitchCooldown = set;
                break;
            case 44:
                PlayerHealth.roomEnterBuff = set;
                break;
            case 45:
                PlayerMovement.longerSlide = set;
                break;
            case 46:
                Timer.rerollMoreTime = set;
                break;
            case 47:
                meleeHeal = set;
                break;
            // Removes one random held debuff. disableBuff is set so that the nested call below
            // runs in removal mode and gets an id, not a slot. DebuffsToDisable reflects holdings
            // from the last Roll, and Roll offers id 48 only when that list is not empty.
            case 48:
                disableBuff = set;
                // When set is false the index is drawn but not used, so an empty list does no harm
                // on this path.
                int j = Random.Range(0, DebuffsToDisable.Count);
                if (set)
                    ClickBuff(DebuffsToDisable[j]);
                break;
            case 49:
                bulletExplode = set;
                break;
            case 50:
                // Removing buff 50 returns the rate to 1.
                shootRateMult = set ? 1.25f : 1f;
                break;
            case 51:
                noBuffDamage = set;
                break;
            case 52:
                RayGun.slowDownBuff = set;
                break;
            case 53:
                WeaponSwitch.RailgunActive = set;
                break;
            case 54:
                EnemyController.healEnemy = set;
                break;
            case 55:
                // Removing buff 55 falls back to 1.25, the level buff 50 gives.
                shootRateMult = set ? 1.5f : 1.25f;
                break;
            case 56:
                PlayerMovement.speedTimeBuff = set;
                break;
            case 57:
                PlayerMovement.speedMultBuff = set;
                break;
            case 58:
                RayGun.SlidingMultBuff = set;
                break;
            case 59:
                PlayerHealth.trapHeal = set;
                break;
            case 60:
                RayGun.killReloadBuff = set;
                break;
            case 61:
                RayGun.headshotHealBuff = set;
                break;
            case 62:
                WeaponSwitch.LongshotActive = set;
                break;
            case 63:
                PlayerMovement.jumpBuff = set;
                break;
            case 64:
                WeaponSwitch.SilencerActive = set;
                break;

            //debuffs

            case 150:
                RayGun.pixelDeBuff = set;
                break;
            case 151:
                blind = set;
                break;
            case 152:
                HealthUI.uidebuff = set;
                break;
            case 153:
                RayGun.SpreadDebuff = set;
                break;
            case 154:
                EnemyController.hpboostenemy = set;
                break;
            case 155:
                EnemyController.attackboostenemy = set;
                break;
            case 157:
                PlayerHealth.MoveDeBuff = set;
                break;
            case 158:
                PlayerMovement.lowGravity = set;
                break;
            case 159:
                ChoiceDebuff = set;
                break;
            case 160:
                RayGun.RandomDamage = set;
                break;
            case 161:
                Spawn.MoreEnemies = set;
                break;
            case 162:
                LevelBuilder.RoomsDebuff = set;
                break;
            case 163:
                NoBarrels = set;
                break;
            case 164:
                EnemyController.smallEnemies = set;
                break;
            case 165:
                RayGun.healDebuff = set;
                break;
            case 166:
                RayGun.missDamage = set;
                break;
            case 167:
                pausemenu.NoPauseDebuff = set;
                break;
            case 168:
                PlayerHealth.HalfHP = set;
                break;
            case 169:
                HitMarkerMoveScript.jumpingAimDebuff = set;
                break;
            case 170:
                moreNoBuff = set;
                break;
            case 171:
                KickTrigger.ChainSpinDebuff = set;
                break;
            case 172:
                lessEnemHP = set;
                break;
            case 173:
                ForceField.FieldDebuff = set;
                break;
            case 174:
                blindDB = set;
                break;
            case 175:
                RayGun.lessBulletDebuff = set;
                break;
            // Removes one random held buff through the same nested removal path as id 48, using
            // BuffsToDisable.
            case 176:
                disableDebuff = set;
                int i = Random.Range(0, BuffsToDisable.Count);
                if (set)
                    ClickBuff(BuffsToDisable[i]);
                break;
            case 177:
                PlayerMovement.moveSpeedDebuff = set;
                break;
            case 178:
                EnemyController.speedBoostEnemy = set;
                break;
            case 179:
                EnemyProjectile.giantProjectiles = set;
                break;
            case 180:
                RayGun.reloadDeBuff = set;
                break;
            case 181:
                noTrapDamageEn = set;
                break;
            case 182:
                PlayerMovement.alwaysForwardDebuff = set;
                break;
            case 183:
                Explosion.explosionDebuff = set;
                break;
            case 184:
                rerollDebuff = set;
                break;
            case 185:
                WeaponSwitch.biggerCooldown = set;
                break;
            case 186:
                PlayerHealth.roomEnterDebuff = set;
                break;
            // Picking "No Healing" replaces the lesser room-entry debuff 186, which Roll requires
            // before offering 187.
            case 187:
                PlayerHealth.roomEnterNoHeal = set;
                PlayerHealth.roomEnterDebuff = false;
                break;
            case 188:
                WeaponSwitch.swapBlock = set;
                break;
            case 189:
                WeaponSwitch.switchDamage = set;
                break;
            case 190:
                trapHeal = set;
                break;
            case 191:
                EnemyController.toxicEnemy = set;
                break;
            case 192:
                RayGun.speedUpDebuff = set;
                break;
            case 193:
                PlayerMovement.speedTimeDebuff = set;
                break;
            case 194:
                RayGun.SlidingMultDebuff = set;
                break;
            case 195:
                WeaponSwitch.randomWeapon = set;
                break;
            case 196:
                PlayerMovement.slippyMovement = set;
                break;
            case 197:
                RayGun.noWeakpointDebuff = set;
                break;
            case 198:
                PlayerMovement.speedMultDebuff = set;
                break;
            case 199:
                PlayerHealth.enemyTarget = set;
                break;
            case 200:
                PlayerMovement.jumpDebuff = set;
                break;
        }
    }

    /// <summary>
    /// Found by tag in Start. LoadLevel triggers the "end" animation on trans_anim before changing
    /// scene.
    /// </summary>
    private GameObject transition;
    private Animator trans_anim;
}
