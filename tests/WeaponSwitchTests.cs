/*
 * Tests drive WeaponSwitch through EngineHost: each test rebuilds the scene with Combat.Scene,
 * sets static unlock and perk flags, builds a holder, then steps frames or presses keys and reads
 * which gun model is active through Held. The flags are set before Holder and the first Step,
 * which is when the switcher reads them. The icons and hud statics are replaced by every Holder
 * call, so asserts always refer to the latest holder.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponSwitchTests
{
    /// <summary>
    /// Index order matters: icons[1] is the shotgun icon and icons[5] the railgun one, and the
    /// suffixes Muzzle and Slot are added to these names.
    /// </summary>
    static readonly string[] Names = { "PistolHold", "ShotgunHold", "SMGHold", "PunchHold", "GrenadeHold", "RailgunHold", "LongshotHold", "SilencerHold" };
    static Sprite[] icons;
    static Image hud;

    // The weapon holder: the eight gun models, their muzzles, the HUD icons and the slot marks.
    static GameObject[] Holder(bool tutorial = false)
    {
        // Guns start inactive so Held shows only what WeaponSwitch turns on.
        var guns = Names.Select(n => new GameObject(n)).ToArray();
        foreach (var g in guns) g.SetActive(false);
        icons = Names.Select(_ => new Sprite()).ToArray();
        hud = new GameObject("Hud").AddComponent<Image>();
        new GameObject("Weapons").AddComponent<WeaponSwitch>().Set("guns", guns.Select(g => g.transform).ToArray())
            .Set("muzles", Names.Select(n => new GameObject(n + "Muzzle").transform).ToArray())
            .Set("displayerArr", Names.Select(n => new GameObject(n + "Slot")).ToArray()).Set("gunsDisp", icons).Set("displayer", hud)
            .Set("activeGuns", new List<Transform>()).Set("activeMuzzle", new List<Transform>()).Set("activeDisplay", new List<GameObject>())
            .Set("tutorial", tutorial);
        return guns;
    }

    /// <summary>
    /// Joins the names of the active guns with commas; gives an empty string when none is held.
    /// </summary>
    static string Held(GameObject[] guns) => string.Join(",", guns.Where(g => g.activeSelf).Select(g => g.name));

    [Fact]
    public void KeysAndWheelSwitchAmongTheUnlockedWeapons()
    {
        Combat.Scene();
        WeaponSwitch.PistolActive = WeaponSwitch.ShotgunActive = true;
        var guns = Holder();
        EngineHost.Step();
        // The first Step puts the last entry of the list in hand; the list is the fists first,
        // then each unlocked gun in Names order, here Punch, Pistol, Shotgun.
        Assert.Equal("ShotgunHold", Held(guns));
        Assert.Same(icons[1], hud.sprite);
        // E steps forward and wraps from Shotgun to Punch.
        EngineHost.Press(KeyCode.E);
        Assert.Equal("PunchHold", Held(guns));
        Assert.True(WeaponSwitch.Fists);
        // A positive wheel value also steps forward, Punch to Pistol; it is set back to 0 so later
        // steps do not scroll again.
        EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
        EngineHost.Step();
        EngineHost.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal("PistolHold", Held(guns));
        // Q steps backward with wrap: Pistol, then Punch, then Shotgun.
        EngineHost.Press(KeyCode.Q);
        EngineHost.Step();
        EngineHost.Press(KeyCode.Q);
        Assert.Equal("ShotgunHold", Held(guns));
        // Number keys index the list, so Alpha4 has no fourth entry and changes nothing, while
        // Alpha2 picks Pistol.
        EngineHost.Press(KeyCode.Alpha4);
        Assert.Equal("ShotgunHold", Held(guns));
        EngineHost.Press(KeyCode.Alpha2);
        Assert.Equal("PistolHold", Held(guns));
        Assert.Equal("PISTOL", WeaponSwitch.currentGun);
    }

    [Fact]
    public void TheListHoldsTheFistsAndEachUnlockedWeapon()
    {
        Combat.Scene();
        var fists = Holder();
        EngineHost.Step();
        EngineHost.Press(KeyCode.E);
        Assert.Equal("PunchHold", Held(fists));
        Combat.Scene();
        WeaponSwitch.PistolActive = WeaponSwitch.ShotgunActive = WeaponSwitch.SMGActive = WeaponSwitch.GrenadeActive = true;
        WeaponSwitch.RailgunActive = WeaponSwitch.LongshotActive = WeaponSwitch.SilencerActive = true;
        var guns = Holder();
        EngineHost.Step();
        Assert.Equal("SilencerHold", Held(guns));
        // With all eight entries, Alpha6 is list index 5, the railgun.
        EngineHost.Press(KeyCode.Alpha6);
        Assert.Equal("RailgunHold", Held(guns));
        Assert.True(WeaponSwitch.Railgun);
        Assert.Same(icons[5], hud.sprite);
        // FindObjectsOfType finds only active objects, so of eight slots seven are found and the
        // held railgun's slot is the one left out.
        var slots = Object.FindObjectsOfType<GameObject>().Where(g => g.name.EndsWith("Slot")).Select(g => g.name).ToList();
        Assert.Equal(7, slots.Count);
        Assert.DoesNotContain("RailgunHoldSlot", slots);
    }

    [Fact]
    public void ASwitchBlocksShootingForTheCooldownAndCanHurt()
    {
        Combat.Scene();
        WeaponSwitch.PistolActive = WeaponSwitch.switchDamage = true;
        Holder();
        EngineHost.Step();
        EngineHost.Press(KeyCode.E);
        Assert.True(WeaponSwitch.cantShoot);
        // A switch with switchDamage costs 15 Health, 1000 to 985.
        Assert.Equal(985, PlayerHealth.Health);
        EngineHost.Seconds(0.2f);
        Assert.False(WeaponSwitch.cantShoot);
        Combat.Scene();
        WeaponSwitch.PistolActive = WeaponSwitch.switchDamage = WeaponSwitch.biggerCooldown = Shield.ShieldActive = true;
        Shield.ShieldHP = 30;
        Holder();
        EngineHost.Step();
        EngineHost.Press(KeyCode.E);
        // With biggerCooldown the block lasts past 0.4 s but ends by 0.5 s; the plain cooldown
        // ends by 0.2 s.
        EngineHost.Seconds(0.4f);
        Assert.True(WeaponSwitch.cantShoot);
        Assert.Equal(1000, PlayerHealth.Health);
        // With a shield up, the switch takes 5 from ShieldHP and leaves Health at 1000.
        Assert.Equal(25, Shield.ShieldHP);
        EngineHost.Seconds(0.1f);
        Assert.False(WeaponSwitch.cantShoot);
        WeaponSwitch.noSwitchCooldown = true;
        EngineHost.Press(KeyCode.E);
        Assert.False(WeaponSwitch.cantShoot);
    }

    [Fact]
    public void SwapBlockAndRandomWeaponKeepTheWeaponInHand()
    {
        Combat.Scene();
        // swapBlock stops switching while doorscl is true.
        WeaponSwitch.PistolActive = WeaponSwitch.swapBlock = EnemiesCount.doorscl = true;
        var guns = Holder();
        EngineHost.Step();
        EngineHost.Press(KeyCode.E);
        Assert.Equal("PistolHold", Held(guns));
        EnemiesCount.doorscl = false;
        EngineHost.Step();
        EngineHost.Press(KeyCode.E);
        Assert.Equal("PunchHold", Held(guns));
        EngineHost.Step();
        WeaponSwitch.randomWeapon = WeaponSwitch.nextRoomRoll = true;
        // Seeding makes the roll repeatable; with seed 2 it lands on the pistol.
        Random.InitState(2);
        EngineHost.Step();
        Assert.False(WeaponSwitch.nextRoomRoll);
        Assert.Equal("PistolHold", Held(guns));
        // Once a random weapon is rolled, number keys do not change the gun.
        EngineHost.Press(KeyCode.Alpha1);
        Assert.Equal("PistolHold", Held(guns));
    }

    [Fact]
    public void TheGunPerksShowOneTwoOrFourGuns()
    {
        // Each tuple is the FourGunBuff flag, the DoubleGunBuff flag and the index of the one
        // model that should be shown.
        foreach (var (four, two, shown) in new[] { (false, false, 0), (false, true, 1), (true, true, 2) })
        {
            // Reset stands in for Combat.Scene here, clearing the previous case's objects.
            EngineHost.Reset();
            WeaponSwitch.FourGunBuff = four;
            WeaponSwitch.DoubleGunBuff = two;
            var models = new[] { "Single", "Double", "Four" }.Select(n => new GameObject(n)).ToArray();
            new GameObject("Pistol").AddComponent<MultipleGunCheck>().Set("typeOfGun", models);
            EngineHost.Step();
            Assert.Same(models[shown], models.Single(m => m.activeSelf));
        }
    }

    [Fact]
    public void TheTutorialPickupPutsTheGunInHand()
    {
        var player = Combat.Scene();
        WeaponSwitch.PistolActive = true;
        var guns = Holder(tutorial: true);
        var model = new GameObject("PickupModel");
        var pickup = new GameObject("Pickup");
        pickup.transform.position = new Vector3(0, 0, 3);
        pickup.AddComponent<BoxCollider>().isTrigger = true;
        pickup.AddComponent<Tutorial>().Set("gunPool", Object.FindObjectOfType<WeaponSwitch>()).Set("gun", model);
        EngineHost.Seconds(0.5f);
        // A tutorial holder shows no gun until the pickup is touched.
        Assert.Equal("", Held(guns));
        // The pickup model is turning; its y angle reads 30 degrees after half a second, checked
        // to whole degrees.
        Assert.Equal(30, model.transform.eulerAngles.y, 0);
        // Moving the player into the trigger collider collects the pickup.
        player.transform.position = pickup.transform.position;
        EngineHost.Seconds(0.1f);
        Assert.Equal("PistolHold", Held(guns));
        Assert.False(model.activeSelf);
    }
}
