using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponSwitchTests
{
    static readonly string[] Names = { "PistolHold", "ShotgunHold", "SMGHold", "PunchHold", "GrenadeHold", "RailgunHold", "LongshotHold", "SilencerHold" };
    static Sprite[] icons;
    static Image hud;

    // The weapon holder: the eight gun models, their muzzles, the HUD icons and the slot marks.
    static GameObject[] Holder(bool tutorial = false)
    {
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

    static string Held(GameObject[] guns) => string.Join(",", guns.Where(g => g.activeSelf).Select(g => g.name));

    [Fact]
    public void KeysAndWheelSwitchAmongTheUnlockedWeapons()
    {
        Rig.Scene();
        WeaponSwitch.PistolActive = WeaponSwitch.ShotgunActive = true;
        var guns = Holder();
        EngineHost.Step();
        Assert.Equal("ShotgunHold", Held(guns));
        Assert.Same(icons[1], hud.sprite);
        EngineHost.Press(KeyCode.E);
        Assert.Equal("PunchHold", Held(guns));
        Assert.True(WeaponSwitch.Fists);
        EngineHost.SetAxis("Mouse ScrollWheel", 0.1f);
        EngineHost.Step();
        EngineHost.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal("PistolHold", Held(guns));
        EngineHost.Press(KeyCode.Q);
        EngineHost.Step();
        EngineHost.Press(KeyCode.Q);
        Assert.Equal("ShotgunHold", Held(guns));
        EngineHost.Press(KeyCode.Alpha4);
        Assert.Equal("ShotgunHold", Held(guns));
        EngineHost.Press(KeyCode.Alpha2);
        Assert.Equal("PistolHold", Held(guns));
        Assert.Equal("PISTOL", WeaponSwitch.currentGun);
    }
}
