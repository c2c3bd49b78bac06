/*
 * Exercises the weapon code end to end. Combat.Scene builds the player, camera, sound pool, key
 * binds and pause menu, and clears the statics that carry perks, health, score and weapon choice
 * between tests. Combat.Enemy places a target on the shot line, and Pistol wires a RayGun to a
 * GunController, ammo counter, hit marker, tracer and popup prefabs. Tests then press or hold
 * mouse buttons through EngineHost and read back enemy hp, ammo text, popup words, health and
 * score. The camera at (0, 1, 0) faces +z by default, which is why enemies sit at (0, 1, z).
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The objects every combat scene holds: the pause menu's key labels, the key binds, the sound pool, the camera and the player.
static class Combat
{
    public static GameObject Scene()
    {
        EngineHost.Reset();
        PlayerHealth.Restart();
        // Health and refHealth at 1000 leave room for the kill refund and the projectile checks,
        // which expect 1050 and 990.
        PlayerHealth.Health = PlayerHealth.refHealth = 1000;
        PlayerMovement.speedMult = 1;
        PlayerMovement.speedAction.Clear();
        // Weapon and pause statics outlive a test, so every scene clears them before components
        // read them.
        WeaponSwitch.Shotgun = WeaponSwitch.SMG = WeaponSwitch.Railgun = WeaponSwitch.Fists = WeaponSwitch.Silencer = WeaponSwitch.isInSwitchBlockingArea = false;
        pausemenu.GameIsPaused = Shield.ShieldActive = RayGun.killReload = false;
        EnemiesCount.encount = Score.scoreValue = 0;
        var menu = new GameObject("Menu").AddComponent<pausemenu>();
        // Disabled, the pause menu's Update never runs; it only supplies the keybindButtons
        // labels, one Text per bind name.
        menu.enabled = false;
        menu.Set("keybindButtons", "UP DOWN LEFT RIGHT SLIDE JUMP KICK DASH SHOOT RELOAD SCOPE NEXTGUN PREVGUN RESET".Split(' ')
            .Select(k => new GameObject(k).AddComponent<Text>().gameObject).ToArray());
        new GameObject("Keys").AddComponent<KeybindManager>();
        var sound = new GameObject("Sound");
        sound.AddComponent<SoundManager>().audioSrc_pool = new[] { sound.AddComponent<AudioSource>(), sound.AddComponent<AudioSource>() };
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = Vector3.up;
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<PlayerMovement>().enabled = false;
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>().useGravity = false;
        return player;
    }

    public static EnemyController Enemy(float hp, float z = 10)
    {
        var enemy = new GameObject("Enemy") { tag = "Enemy" };
        // Height 1 matches the camera, so a shot along +z strikes the enemy. At the default z of
        // 10, the unit box's near face is at 9.5, the tracer target checked in
        // AShotHitsTheEnemyAhead.
        enemy.transform.position = new Vector3(0, 1, z);
        enemy.AddComponent<BoxCollider>();
        // A kinematic body lets the enemy take hits without falling or being pushed.
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        return enemy.AddComponent<EnemyController>().Set("hp", hp);
    }
}

public class ShootingTests
{
    // The muzzle's RayGun, its gun's GunController (updated after it), the ammo counter and the crosshair's hit marker.
    static (RayGun, TextMeshPro, GameObject) Pistol(int damage = 1, bool rail = false)
    {
        var hit = new GameObject("Hit");
        hit.AddComponent<Image>();
        var cross = new GameObject("Crosshair");
        cross.AddComponent<Animator>();
        cross.AddComponent<hitmaker>().Set("Hit", hit);
        var pew = EngineHost.Prefab("Pew");
        pew.AddComponent<TextMeshPro>();
        pew.AddComponent<FloatingText>();
        var tracer = EngineHost.Prefab("Tracer");
        tracer.AddComponent<ShotBehavior>();
        var muzzle = new GameObject("Muzzle");
        var gunObject = new GameObject("PistolHold");
        muzzle.AddComponent<AudioSource>();
        // The muzzle and the gun share shootRate 0.1, reloadTime 0.5 and magazine 3, the numbers
        // the timing tests below rely on.
        var ray = muzzle.AddComponent<RayGun>().Set("shootRate", 0.1f).Set("reloadTime", 0.5f).Set("magazine", 3).Set("damage", damage)
            .Set("bulletsPerTap", 1).Set("railGun", rail).Set("m_shotPrefab", tracer).Set("m_hitMuzzle", EngineHost.Prefab("Spark"));
        ray.SecondGunPrefab = gunObject;
        ray.playerMovement = Object.FindObjectOfType<PlayerMovement>();
        gunObject.AddComponent<Animator>();
        var gun = gunObject.AddComponent<GunController>().Set("shootRate", 0.1f).Set("reloadTime", 0.5f).Set("magazine", 3)
            .Set("m_TextPrefab", pew).Set("m_TextHolder", new GameObject("Texts"));
        gun.railGun = rail;
        var ammo = new GameObject("Ammo").AddComponent<TextMeshPro>();
        var counter = ammo.gameObject.AddComponent<magazinescript>();
        counter.gunController = gun;
        counter.Rail = rail;
        return (ray, ammo, hit);
    }

    /// <summary>
    /// Reads the text of every floating popup in the scene, used to find hit words and the reload
    /// CLANK!.
    /// </summary>
    static string[] Popups() => Object.FindObjectsOfType<FloatingText>().Select(f => f.GetComponent<TextMeshPro>().text).ToArray();

    [Fact]
    public void AShotHitsTheEnemyAhead()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(10);
        var (_, ammo, marker) = Pistol();
        EngineHost.Hold(KeyCode.Mouse0);
        EngineHost.Step();

        // One damage point per shot takes hp from 10 to 9 and ammo from 3 to 2, leaves one popup
        // with a hit word, and makes the hit marker fully opaque.
        Assert.Equal(9, enemy.hp);
        Assert.Equal("2", ammo.text);
        Assert.Contains(Popups().Single(), new[] { "POW!", "BAM!", "BOOM!" });
        Assert.Equal(1, marker.GetComponent<Image>().color.a);
        var tracer = Object.FindObjectOfType<ShotBehavior>();
        // The tracer aims at the point where the ray met the box, arrives within 0.05 s and is
        // destroyed by 0.35 s.
        Assert.Equal(new Vector3(0, 1, 9.5f), tracer.m_target);
        EngineHost.Seconds(0.05f);
        Assert.Equal(tracer.m_target, tracer.transform.position);
        EngineHost.Seconds(0.3f);
        Assert.True(tracer == null);
    }

    [Fact]
    public void TheMagazineEmptiesReloadsAndReloadsOnRequest()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(100);
        var (_, ammo, _) = Pistol();
        EngineHost.Hold(KeyCode.Mouse0);
        // At shootRate 0.1, three shots fire within 0.3 s and empty the magazine. The 0.5 s reload
        // ends within the next 0.4 s with no shot, and a fourth shot lands by 0.9 s.
        EngineHost.Seconds(0.3f);
        Assert.Equal(97, enemy.hp);
        Assert.Equal("0", ammo.text);
        EngineHost.Seconds(0.4f);
        Assert.Equal(97, enemy.hp);
        Assert.Equal("3", ammo.text);
        Assert.Contains("CLANK!", Popups());
        EngineHost.Seconds(0.2f);
        Assert.Equal(96, enemy.hp);
        Assert.Equal("2", ammo.text);
        EngineHost.Release(KeyCode.Mouse0);
        // R refills a part-empty magazine to 3. With a full magazine, pressing R does not hold
        // back the next click, which fires at once.
        EngineHost.Press(KeyCode.R);
        EngineHost.Seconds(0.6f);
        Assert.Equal("3", ammo.text);
        EngineHost.Press(KeyCode.R);
        EngineHost.Press(KeyCode.Mouse0);
        Assert.Equal(95, enemy.hp);
    }

    /// <summary>
    /// Fires one tap, then waits 0.6 s so that any fire delay or reload has passed, and returns the
    /// hp lost.
    /// </summary>
    static float Shot(EnemyController enemy)
    {
        float before = enemy.hp;
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Seconds(0.6f);
        return before - enemy.hp;
    }

    [Fact]
    public void PelletsOnADeadEnemyCountItDownOnce()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(1);
        var (ray, _, _) = Pistol();
        // Three pellets hit a 1 hp enemy. The kill must count once: encount goes from 1 to 0,
        // score reaches 1, health gets a 50 refund, and speedAction gets one SHOTGUN entry.
        ray.Set("bulletsPerTap", 3);
        WeaponSwitch.Shotgun = true;
        WeaponSwitch.currentGun = "SHOTGUN";
        EnemiesCount.encount = 1;
        Shot(enemy);

        Assert.True(enemy == null);
        Assert.Equal(0, EnemiesCount.encount);
        Assert.Equal(1, Score.scoreValue);
        Assert.Equal(1050, PlayerHealth.Health);
        Assert.Equal(new[] { "SHOTGUN" }, PlayerMovement.speedAction);
    }

    [Fact]
    public void DamagePerksAndHeadshotsRaiseTheDamage()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(1000);
        var head = new GameObject("Head") { tag = "Head" };
        head.AddComponent<BoxCollider>();
        head.transform.SetParent(enemy.transform);
        // The head sits in front of the body at z 8, so the shots hit it first.
        head.transform.position = new Vector3(0, 1, 8);
        Pistol(damage: 2);
        // Traced with damage 2: a headshot deals 4, noWeakpointDebuff drops it to 2, and the
        // silencer raises a headshot to 20. With the head gone, critBuff gives 2 or 10 over twelve
        // shots. damageBuff gives 3, and doubleDamageBuff at 400 health gives 5.
        Assert.Equal(4, Shot(enemy));
        RayGun.noWeakpointDebuff = true;
        Assert.Equal(2, Shot(enemy));
        WeaponSwitch.Silencer = true;
        RayGun.noWeakpointDebuff = false;
        Assert.Equal(20, Shot(enemy));
        head.SetActive(false);
        RayGun.critBuff = true;
        Assert.Equal(new float[] { 2, 10 }, Enumerable.Range(0, 12).Select(_ => Shot(enemy)).Distinct().OrderBy(d => d));
        RayGun.critBuff = false;
        RayGun.damageBuff = true;
        Assert.Equal(3, Shot(enemy));
        RayGun.doubleDamageBuff = true;
        // A frame is stepped after lowering health so the change is picked up before the shot.
        PlayerHealth.Health = 400;
        EngineHost.Step();
        Assert.Equal(5, Shot(enemy));
    }

    [Fact]
    public void TheRandomDamageDebuffRollsTheHit()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(1000);
        Pistol(damage: 50);
        // With RandomDamage, the nominal 50 becomes a hit of 1 to 4.
        RayGun.RandomDamage = true;
        Assert.InRange(Shot(enemy), 1, 4);
    }

    [Fact]
    public void TheDamagePerkAddsShotgunPelletsAfterAHit()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(1000);
        Pistol().Item1.Set("bulletsPerTap", 3);
        WeaponSwitch.Shotgun = RayGun.damageBuff = true;
        // The first tap deals 3 from three pellets. After that hit the damage perk takes the
        // second tap to 7.
        Assert.Equal(3, Shot(enemy));
        Assert.Equal(7, Shot(enemy));
    }

    [Fact]
    public void TheBiggerMagazinePerkDoublesTheShotsBeforeAReload()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(100);
        // Set before the gun is built. The counter shows 6 on the first frame, and six shots at
        // 0.1 s spacing fit into 0.65 s and empty it.
        RayGun.biggerMagazine = true;
        var (_, ammo, _) = Pistol();
        EngineHost.Step();
        Assert.Equal("6", ammo.text);
        EngineHost.Hold(KeyCode.Mouse0);
        EngineHost.Seconds(0.65f);
        Assert.Equal(94, enemy.hp);
        Assert.Equal("0", ammo.text);
    }

    [Fact]
    public void TheRailgunChargesAndFiresOnReleaseWithItsCharge()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(100);
        var (_, ammo, _) = Pistol(damage: 10, rail: true);
        WeaponSwitch.Railgun = true;
        EngineHost.Hold(KeyCode.Mouse0);
        // Holding for 1.2 s charges to 100% without firing. Release fires the full 10 and resets
        // the display to 0%. A short press after 0.4 s deals only 4 to 6.
        EngineHost.Seconds(1.2f);
        Assert.Equal("100%", ammo.text);
        Assert.Equal(100, enemy.hp);
        EngineHost.Release(KeyCode.Mouse0);
        EngineHost.Step();
        Assert.Equal(90, enemy.hp);
        Assert.Equal("0%", ammo.text);
        EngineHost.Seconds(0.4f);
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Step();
        Assert.InRange(enemy.hp, 84, 86);
    }

    [Fact]
    public void AShotProjectileTurnsBackAndSparesThePlayer()
    {
        Combat.Scene();
        Pistol();
        // Bullets start at z 5 aimed at the origin; the one at x 0 lies on the shot line and the
        // one at x 3 does not.
        EnemyProjectile Projectile(float x)
        {
            var bullet = new GameObject("Bullet") { tag = "Bullet" };
            bullet.transform.position = new Vector3(x, 1, 5);
            bullet.AddComponent<BoxCollider>().isTrigger = true;
            var p = bullet.AddComponent<EnemyProjectile>().Set("speed", 5f).Set("damage", 10);
            p.setTarget(Vector3.zero);
            return p;
        }
        var shot = Projectile(0);
        Projectile(3);
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Seconds(2);
        // The bullet that was shot turns back past z 10, and the other one hits the player once
        // for 10, taking health from 1000 to 990.
        Assert.True(shot.transform.position.z > 10);
        Assert.Equal(990, PlayerHealth.Health);
    }

    [Fact]
    public void ScopeZoomsWhileHeldAndAShotShakesTheCamera()
    {
        Combat.Scene();
        Pistol();
        var cam = Camera.main;
        cam.fieldOfView = 100;
        var zoom = new GameObject("Zoom");
        zoom.SetActive(false);
        // The shake is expected to return the camera to (0, 1, 0). The zoom object is the overlay
        // that the scope checks watch.
        cam.gameObject.AddComponent<CameraShake>().Set("duration", 0.2f).Set("slowDownAmount", 1f).Set("m_MainCamera", cam).Set("zoom_int", zoom).power = 0.5f;
        EngineHost.Hold(KeyCode.Mouse1);
        EngineHost.Seconds(0.1f);
        // Holding the scope lowers fov from 100 to 70 within 0.1 s and shows the overlay. Release
        // restores both, and a two-frame tap must still end at 100.
        Assert.Equal(70, cam.fieldOfView);
        Assert.True(zoom.activeSelf);
        EngineHost.Release(KeyCode.Mouse1);
        EngineHost.Seconds(0.2f);
        Assert.Equal(100, cam.fieldOfView);
        Assert.False(zoom.activeSelf);
        EngineHost.Hold(KeyCode.Mouse1);
        EngineHost.Frames(2);
        EngineHost.Release(KeyCode.Mouse1);
        EngineHost.Seconds(0.2f);
        Assert.Equal(100, cam.fieldOfView);
        EngineHost.Press(KeyCode.Mouse0);
        EngineHost.Step();
        // A shot moves the camera on the next frame, and 0.3 s later the camera is back at its
        // start.
        Assert.NotEqual(Vector3.up, cam.transform.position);
        EngineHost.Seconds(0.3f);
        Assert.Equal(Vector3.up, cam.transform.position);
    }
}
