/*
 * Keeps the player's list of usable weapons and switches between them. At Start the list is built
 * from static unlock flags, beginning with guns[3]. Weapon, muzzle and HUD display objects are
 * filled into three lists in the same order, so one index, selectedWeapon, addresses all three.
 * Each frame Update decides whether swapping is blocked, plays a refusal sound on blocked input,
 * applies a due random roll, then reads scroll, next/previous and number keys. A changed index
 * activates the matching objects, refreshes the static weapon flags and currentGun, and applies
 * cooldown, speed-boost and damage perks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponSwitch : MonoBehaviour
{
    private int selectedWeapon = 0;
    private int previousSelectWeapon;

    /// <summary>
    /// Seconds that cantShoot stays true after a switch; Start raises it to 0.5 when biggerCooldown
    /// is set.
    /// </summary>
    private float cooldownTime = 0.2f;

    /// <summary>
    /// CheckGuns sets Shotgun, SMG, Fists, GrenadeGun, Railgun, Longshot and Silencer so that at
    /// most one is true, the held weapon's; with the pistol all of them are false. DoubleGunBuff
    /// and FourGunBuff are not touched in this class.
    /// </summary>
    public static bool DoubleGunBuff, Shotgun, SMG, FourGunBuff, Fists, GrenadeGun, Railgun, Longshot, Silencer;
    public static bool cantShoot;

    public static bool noSwitchCooldown, biggerCooldown, switchBoostSpeed, swapBlock, switchDamage, randomWeapon, nextRoomRoll;

    /// <summary>
    /// In this class these are read only by createGunArray at Start, so changes to them take effect
    /// the next time Start runs.
    /// </summary>
    public static bool ShotgunActive, SMGActive, PistolActive, FistsActive, GrenadeActive, RailgunActive, LongshotActive, SilencerActive;

    [SerializeField] private List<Transform> activeGuns;
    [SerializeField] private List<Transform> activeMuzzle;
    [SerializeField] private Transform[] guns, muzles;

    [SerializeField] private Animator m_animator;
    [SerializeField] private Sprite[] gunsDisp;
    [SerializeField] private Image displayer;

    [SerializeField] private GameObject[] displayerArr;
    [SerializeField] private List<GameObject> activeDisplay;

    bool next, prev;

    [SerializeField] private bool tutorial;

    bool swapBlocked;

    /// <summary>
    /// Number key n+1 selects list index n, with Alpha0 as the tenth; only the first
    /// activeGuns.Count keys are checked.
    /// </summary>
    KeyCode[] Keycodes = new KeyCode[]
    {
        KeyCode.Alpha1,
        KeyCode.Alpha2,
        KeyCode.Alpha3,
        KeyCode.Alpha4,
        KeyCode.Alpha5,
        KeyCode.Alpha6,
        KeyCode.Alpha7,
        KeyCode.Alpha8,
        KeyCode.Alpha9,
        KeyCode.Alpha0
    };

    bool cantPlaysound;

    public static string currentGun;

    // Roll tooltip script blocks weapon switching calls by triggers.
    public static bool isInSwitchBlockingArea;

    void Start()
    {
        // CheckGuns runs while selectedWeapon is still 0, so the flags first describe guns[3]. The
        // last unlocked weapon is then selected, and SelectWeapon refreshes the flags, except in
        // tutorial mode, where nothing is activated here.
        createGunArray();
        CheckGuns();
        selectedWeapon = activeGuns.Count - 1;
        if (tutorial == false)
            SelectWeapon();

        if (biggerCooldown)
            cooldownTime = 0.5f;
    }

    void createGunArray()
    {
        // Added first, so index 0 and key 1 hold it. Example: with only PistolActive and SMGActive
        // set, the list is guns[3], guns[0], guns[2], on keys 1, 2 and 3.
        activeGuns.Add(guns[3]);
        activeMuzzle.Add(muzles[3]);
        activeDisplay.Add(displayerArr[3]);

        if (PistolActive)
        {
            activeGuns.Add(guns[0]);
            activeMuzzle.Add(muzles[0]);
            activeDisplay.Add(displayerArr[0]);
        }
        if (ShotgunActive)
        {
            activeGuns.Add(guns[1]);
            activeMuzzle.Add(muzles[1]);
            activeDisplay.Add(displayerArr[1]);
        }
        if (SMGActive)
        {
            activeGuns.Add(guns[2]);
            activeMuzzle.Add(muzles[2]);
            activeDisplay.Add(displayerArr[2]);
        }
        if (GrenadeActive)
        {
            activeGuns.Add(guns[4]);
            activeMuzzle.Add(muzles[4]);
            activeDisplay.Add(displayerArr[4]);
        }
        if (RailgunActive)
        {
            activeGuns.Add(guns[5]);
            activeMuzzle.Add(muzles[5]);
            activeDisplay.Add(displayerArr[5]);
        }
        if (LongshotActive)
        {
            activeGuns.Add(guns[6]);
            activeMuzzle.Add(muzles[6]);
            activeDisplay.Add(displayerArr[6]);
        }
        if (SilencerActive)
        {
            activeGuns.Add(guns[7]);
            activeMuzzle.Add(muzles[7]);
            activeDisplay.Add(displayerArr[7]);
        }
    }

    void CheckGuns()
    {

        // Matches on the GameObject name; a name not listed leaves the flags, currentGun and
        // sprite as they were.
        switch (activeGuns[selectedWeapon].name)
        {
            case "PistolHold":
                Shotgun = false;
                SMG = false;
                Fists = false;
                Railgun = false;
                Silencer = false;
                GrenadeGun = false;
                Longshot = false;
                currentGun = "PISTOL";
                displayer.sprite = gunsDisp[0];
                break;
            case "ShotgunHold":
                Shotgun = true;
                SMG = false;
                Railgun = false;
                Fists = false;
                GrenadeGun = false;
                Longshot = false;
                Silencer = false;
                currentGun = "SHOTGUN";
                displayer.sprite = gunsDisp[1];
                break;
            case "SMGHold":
                Shotgun = false;
                SMG = true;
                Fists = false;
                Railgun = false;
                GrenadeGun = false;
                Longshot = false;
                Silencer = false;
                currentGun = "SMG";
                displayer.sprite = gunsDisp[2];
                break;
            case "PunchHold":
                Shotgun = false;
                SMG = false;
                Fists = true;
                GrenadeGun = false;
                Railgun = false;
                Longshot = false;
                Silencer = false;
                currentGun = "PUNCH";
                displayer.sprite = gunsDisp[3];
                break;
            case "GrenadeHold":
                Shotgun = false;
                SMG = false;
                Fists = false;
                GrenadeGun = true;
                Railgun = false;
                Longshot = false;
                Silencer = false;
                currentGun = "GRENADE";
                displayer.sprite = gunsDisp[4];
                break;
            case "RailgunHold":
                Shotgun = false;
                SMG = false;
                Fists = false;
                GrenadeGun = false;
                Railgun = true;
                Longshot = false;
                Silencer = false;
                currentGun = "RAILGUN";
                displayer.sprite = gunsDisp[5];
                break;
            case "LongshotHold":
                Shotgun = false;
                SMG = false;
                Fists = false;
                GrenadeGun = false;
                Railgun = false;
                Longshot = true;
                Silencer= false;
                currentGun = "LONGSHOT";
                displayer.sprite = gunsDisp[6];
                break;
            case "SilencerHold":
                Shotgun = false;
                SMG = false;
                Fists = false;
                GrenadeGun = false;
                Railgun = false;
                Longshot = false;
                Silencer= true;
                currentGun = "SILENCER";
                displayer.sprite = gunsDisp[7];
                break;
        }
    }

    private void OnEnable()
    {
        // Cleared each time this component is enabled, so a block from an earlier area does not
        // carry over.
        isInSwitchBlockingArea = false;
    }

    void Update()
    {
        CheckSwapAbility();
        cantSwap();
        RandomWeapon();

        if (pausemenu.GameIsPaused == false && swapBlocked == false)
        {

            // Remembered so that a change from any of the inputs below is detected once, after all
            // of them are applied.
            previousSelectWeapon = selectedWeapon;
            

            next = Input.GetKeyDown(KeybindManager.Instance.Keybinds["NEXTGUN"]);
            prev = Input.GetKeyDown(KeybindManager.Instance.Keybinds["PREVGUN"]);

            // Inside such an area, a next or previous keybind that is also the track-change key is
            // ignored, so that press only changes the track.
            if (isInSwitchBlockingArea)
            {
                if (KeybindManager.Instance.Keybinds["NEXTGUN"] == CustomTrackManager.keyToChangeTrack)
                {
                    next = false;
                }
                if (KeybindManager.Instance.Keybinds["PREVGUN"] == CustomTrackManager.keyToChangeTrack)
                {
                    prev = false;
                }
            }

            if (Input.GetAxis("Mouse ScrollWheel") > 0f || next)
            {
                // Wraps around: with three weapons, next from index 2 goes to 0, and previous from
                // 0 goes to 2.
                if (selectedWeapon >= activeGuns.Count - 1)
                    selectedWeapon = 0;
                else
                    selectedWeapon++;
            }

            if (Input.GetAxis("Mouse ScrollWheel") < 0f || prev)
            {
                if (selectedWeapon <= 0)
                    selectedWeapon = activeGuns.Count - 1;
                else
                    selectedWeapon--;
            }
            
            // Checked after the wheel and next/prev keys, so a number key pressed in the same
            // frame wins.
            for (int i = 0; i < activeGuns.Count; i++)
                if (Input.GetKeyDown(Keycodes[i]))
                    selectedWeapon = i;




            if (previousSelectWeapon != selectedWeapon)
            {
                selectWeaponCall();

                if (!noSwitchCooldown)            //если нет куллдауна меняется оружие с куллдауном
                {
                    // Stopping first restarts the timer, so quick repeated switches keep cantShoot
                    // true until cooldownTime after the last switch.
                    StopCoroutine("WeaponCooldown");
                    StartCoroutine("WeaponCooldown");
                }
                else if (switchBoostSpeed && noSwitchCooldown)      //если куллдаун выключен, но щи включен буст на 0,5 сек 
                {
                    PlayerMovement.speedBoostValue = 0.5f;
                }


                // Each completed switch costs 5 shield HP while the shield is active, otherwise 15
                // health, along with the damage flash, sound and camera shake.
                if(switchDamage)
                {
                    DamageScreen.a = 0.8f;
                    SoundManager.PlaySound("Damage");
                    CameraShake.shouldShake = true;
                    if (Shield.ShieldActive)
                    {
                        Shield.ShieldHP -= 5;
                    }
                    else
                        PlayerHealth.Health -= 15;
                }
            }
        }
    }

    void RandomWeapon()
    {
        // nextRoomRoll is cleared after one roll, so a new weapon is picked once each time the
        // flag is set. Random.Range with int bounds gives 0 to Count-1. No cooldown or switch
        // damage is applied on this path.
        if (randomWeapon && nextRoomRoll)
        {
            selectedWeapon = Random.Range(0, activeGuns.Count);
            Debug.Log(selectedWeapon);
            selectWeaponCall();
            nextRoomRoll = false;
        }
    }

    void cantSwap()
    {
        
        // The cooldown coroutine holds cantPlaysound true for 0.1 seconds after each refusal, so
        // repeated input plays the sound at most about ten times a second.
        if (swapBlocked && (cantPlaysound == false))
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0f || prev || Input.GetAxis("Mouse ScrollWheel") > 0f || next)
            {
                SoundManager.PlaySound("noSwap");
                StartCoroutine(cooldown());
            }

            for (int i = 0; i < activeGuns.Count; i++)
                if (Input.GetKeyDown(Keycodes[i]))
                {
                    SoundManager.PlaySound("noSwap");
                    StartCoroutine(cooldown());
                }


        }
    }

    IEnumerator cooldown()
    {
        cantPlaysound = true;
        yield return new WaitForSeconds(0.1f);
        cantPlaysound = false;
    }

    void CheckSwapAbility()
    {
        // Swapping is blocked while the swapBlock perk is on and EnemiesCount.doorscl is true, or
        // at any time while randomWeapon is on.
        if ((swapBlock == true && EnemiesCount.doorscl==true) || randomWeapon==true)
        {
            swapBlocked = true;
        }
        else
        {
            swapBlocked = false;
        }
    }

    void selectWeaponCall()
    {
        SoundManager.PlaySound("switch");
        SelectWeapon();
    }

    IEnumerator WeaponCooldown()
    {
        // When switching has a cooldown, the switchBoostSpeed boost is given here after it ends;
        // without a cooldown, Update gives the boost at once.
        cantShoot = true;
        yield return new WaitForSeconds(cooldownTime);
        cantShoot = false;
        if (switchBoostSpeed)
            PlayerMovement.speedBoostValue = 0.5f;
    }

    public void SelectWeapon()
    {
        int i = 0;

        foreach (Transform weapon in activeGuns)
        {
            if (i == selectedWeapon)
                weapon.gameObject.SetActive(true);
            else
                weapon.gameObject.SetActive(false);
            i++;
        }

       int j = 0;

        foreach (Transform muzzle in activeMuzzle)
        {
            if (j == selectedWeapon)
                muzzle.gameObject.SetActive(true);
            else
                muzzle.gameObject.SetActive(false);
            j++;
        }

        int k = 0;

        // This loop is inverted relative to the two above: the selected weapon's display object is
        // hidden and every other one is shown.
        foreach (GameObject display in activeDisplay)
        {
            if (k == selectedWeapon)
                display.SetActive(false);
            else
                display.SetActive(true);
            k++;
        }
        CheckGuns();

    }
}
