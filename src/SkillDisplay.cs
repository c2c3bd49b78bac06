/*
 * Lists the skills picked during the run in two columns, buffs and debuffs, on a panel shown only
 * while Tab is held. Start collects the indices of the true entries in NextRoom.numspicked and
 * builds the rows once through OnSkillsGet. For each index, OnSkillsGet calls SkillName to set the
 * shared skillName field and then copies it into a new row. Indices below 149 go to rowsBuff and
 * the rest to rowsDebuff, which matches SkillName's switch, where buff labels sit in cases 1 to 64
 * and debuff labels in cases 150 to 200.
 */
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using TMPro;


public class SkillDisplay : MonoBehaviour
{
    [SerializeField]
    private GameObject rowPrefab;
    [SerializeField]
    private GameObject skillsHolder;
    public Transform rowsBuff;
    public Transform rowsDebuff;


    /// <summary>
    /// Indices into NextRoom.numspicked whose flag was true when Start ran, in ascending order.
    /// </summary>
    private List<int> nums = new List<int>();
    /// <summary>
    /// Scratch value written by SkillName and read straight after by OnSkillsGet; it keeps its
    /// previous value when an index has no case.
    /// </summary>
    private string skillName;
    /// <summary>
    /// Counts the picked entries alongside nums, so after Start it equals nums.Count.
    /// </summary>
    int pickedCount;

    /// <summary>
    /// The row most recently created by OnSkillsGet, filled right after it is instantiated.
    /// </summary>
    GameObject newGo;
    // Start is called before the first frame update
    void Start()
    {
        // The picks are read once, so a pick made after this object's Start is not listed unless
        // Start runs again, for example in a newly loaded scene.
        for (int i = 0; i < NextRoom.numspicked.Length; i++)
        {
            if (NextRoom.numspicked[i] == true)
            {
                nums.Add(i);
                pickedCount++;
            }
       }
        OnSkillsGet();


    }

    // Update is called once per frame
    void Update()
    {

        // The panel opens on a Tab press only when the game is not paused, but releasing Tab hides
        // it in either state.
        if (Input.GetKeyDown(KeyCode.Tab) && !pausemenu.GameIsPaused)
        {
            skillsHolder.SetActive(true);
        }

        if (Input.GetKeyUp(KeyCode.Tab))
        {
            skillsHolder.SetActive(false);
        }

    }

    void OnSkillsGet()
    {
        if (nums != null)
        {
            // Removes rows left in both columns, so only the rows built below remain.
            foreach (Transform item in rowsBuff)
            {
                Destroy(item.gameObject);
            }
            foreach (Transform item in rowsDebuff)
            {
                Destroy(item.gameObject);
            }
            foreach (var item in nums)
            {
                // Must run before the row is filled, because the label reaches this method only
                // through skillName.
                SkillName(item);
            
            // Example: index 0 becomes case 1, Shotgun, in the buff column; index 149 becomes case
            // 150, the first debuff, in the debuff column.
            if (item < 149)
                {
                   newGo = Instantiate(rowPrefab, rowsBuff);
            }
            else
                {
                        newGo = Instantiate(rowPrefab, rowsDebuff);
               }
               // Takes the first TextMeshProUGUI in the row, so the label must come first in the
               // prefab's hierarchy.
               TextMeshProUGUI[] texts = newGo.GetComponentsInChildren<TextMeshProUGUI>();
                texts[0].text = skillName;
            }
        }
    }
    public void SkillName(int num)
    {
        // Cases count from one while indices start at zero, so case n labels index n - 1.
        switch (num+1)
        {
            // Reached by index 0, the first buff entry.
            case 1:
                skillName = "Shotgun";
                break;
            case 2:
                // The newline breaks the label over two lines inside its row.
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
                // Labels the "No Buff" entry, which case 51 refers back to by name.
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
                // Labels like this run to three lines, so the row's text area must be tall enough
                // for three lines.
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
                skillName = "Multi-Pistol";
                break;
            case 63:
                skillName = "1.5x Jump\nForce";
                break;
            // Case 64 is the last buff label; indices 64 to 148 reach no case and leave skillName
            // unchanged.
            case 64:
                skillName = "Spy Gun";
                break;
             // Case 150 is the first debuff label, reached by index 149, the same boundary at
             // which OnSkillsGet switches to rowsDebuff.
             case 150:
                skillName = "Pixelate Image\nWith Every Miss";
                break;
            case 151:
                skillName = "50% Chance\nFor Blind Buff";
                break;
            case 152:
                skillName = "No HP\nDisplay";
                break;
            case 153:
                skillName = "Random\nSpread";
                break;
            case 154:
                skillName = "Enemies\nHP Boost";
                break;
            case 155:
                skillName = "Enemies\nAttack Boost";
                break;
            // The debuff counterpart of case 8's "No Buff".
            case 156:
                skillName = "No Debuff";
                break;
            case 157:
                skillName = "HP Is Draining\nFaster";
                break;
            case 158:
                skillName = "Low\nGravity";
                break;
            case 159:
                skillName = "Less\nChoice";
                break;
            case 160:
                skillName = "Random\nDamage";
                break;
            case 161:
                skillName = "More\nEnemies";
                break;
            case 162:
                skillName = "50% Chance To Get\nMore Rooms";
                break;
            case 163:
                skillName = "No Explosive\nBarrels";
                break;
            case 164:
                skillName = "Small\nEnemies";
                break;
            case 165:
                skillName = "10% Chance\nTo Heal Enemy";
                break;
            case 166:
                skillName = "33% Chance\nTo Damage Yourself\nAfter Miss";
                break;
            case 167:
                skillName = "No Pause\nIn Danger Zone";
                break;
            case 168:
                skillName = "Cut 25% HP";
                break;
            case 169:
                skillName = "Moving\nAim";
                break;
            case 170:
                skillName = "Increase Empty Buff\nDrop Chance";
                break;
            case 171:
                skillName = "Sawblades\nSpinning\nAround Enemies";
                break;
            case 172:
                skillName = "Less HP\nFrom Enemies";
                break;
            case 173:
                skillName = "Enemies\nAura";
                break;
            case 174:
                skillName = "50% Chance\nFor Blind Debuff";
                break;
            case 175:
                skillName = "Smaller\nMagazine";
                break;
            case 176:
                skillName = "Disable\nRandom Buff";
                break;
            case 177:
                skillName = "-15%\nSpeed";
                break;
            case 178:
                skillName = "Faster\nEnemies";
                break;
            case 179:
                skillName = "Giant\nProjectiles";
                break;
            case 180:
                skillName = "Every Reload\nIs Damage";
                break;
            case 181:
                skillName = "Enemies Don't Receive\nDamage From Traps";
                break;
            case 182:
                skillName = "Always\nMoving Forward\nIn Danger Zone";
                break;
            case 183:
                skillName = "Bigger\nExplosion Radius";
                break;
            case 184:
                skillName = "No Rerolls\nand Skips";
                break;
            case 185:
                skillName = "Longer Weapon\nSwitch Cooldown";
                break;
            case 186:
                skillName = "Get Less HP\nAfter Entering\nNew Room";
                break;
            case 187:
                skillName = "No Healing\nAfter Entering\nNew Room";
                break;
            case 188:
                skillName = "Cant Swap Weapons\nWhile Enemies Alive";
                break;
            case 189:
                skillName = "Every Weapon Switch\nIs Damage";
                break;
            case 190:
                skillName = "Traps Can Heal\nEnemies With\n33% Chance";
                break;
            case 191:
                skillName = "33% Chance To\nSpawn Toxic Cloud\nAfter Enemy Death";
                break;
            case 192:
                skillName = "25% Chance To\nSpeed Up Enemy";
                break;
            case 193:
                skillName = "Speed Timer Reset\nIs 1.5x Faster";
                break;
            case 194:
                skillName = "No Sliding\nDamage Multiplier";
                break;
            case 195:
                skillName = "Switch To\nRandom Weapon\nEvery Room";
                break;
            case 196:
                skillName = "Slippery\nMovement";
                break;
            case 197:
                skillName = "No Weak\nPoints";
                break;
            case 198:
                skillName = "Max Speed\nMultiplier\nIs 1.5x";
                break;
            case 199:
                skillName = "Disabling Enemy Target\nWith 33% Chance";
                break;
            // Case 200 is the last label, for index 199; any higher index leaves skillName as it
            // was.
            case 200:
                skillName = "0.5x Jump\nForce";
                break;
        }
    }
}
