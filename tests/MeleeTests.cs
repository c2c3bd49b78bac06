/*
 * Drives the kick attack through a timeline of key input and elapsed time. Legs assembles the leg
 * hitbox, the Kick driver and the cooldown HUD. The tests hold or press F and step time to watch
 * the hitbox appear and deal damage, kill an enemy and push a nearby body, and reflect a bullet.
 * Combat.Scene and Combat.Enemy set up the player and target. The perk flags on RayGun and
 * KickTrigger are statics set inside the test that needs them.
 */
using UnityEngine;
using Xunit;

public class MeleeTests
{
    // The player's legs (Kick), the leg hitbox in front (KickTrigger, damage 2) and the cooldown HUD.
    static (GameObject, Animator) Legs()
    {
        var legs = new GameObject("Legs");
        // The legs object stays inactive while its components are added and is switched on last,
        // so Kick starts up with LegBox and kickRate already set.
        legs.SetActive(false);
        legs.AddComponent<AudioSource>();
        var box = new GameObject("LegBox") { tag = "Leg" };
        // Puts the hitbox one unit ahead of the player at height 1, where Combat.Enemy's target
        // stands.
        box.transform.position = new Vector3(0, 1, 1);
        box.AddComponent<BoxCollider>().isTrigger = true;
        box.AddComponent<KickTrigger>().Set("player", GameObject.Find("Player")).Set("Leg", box).Set("damage", 2).Set("LegCheck", true)
            .playerMovement = Object.FindObjectOfType<PlayerMovement>();
        legs.AddComponent<Animator>();
        var kick = legs.AddComponent<Kick>();
        kick.LegBox = box;
        kick.kickRate = 0.5f;
        legs.SetActive(true);
        // This HUD animator's Cooldown bool is what the tests read; Cooldown also needs its dash
        // object and that object's animator.
        var hud = new GameObject("KickHud").AddComponent<Animator>();
        var cooldown = hud.gameObject.AddComponent<Cooldown>();
        cooldown.dash = new GameObject("Dash");
        cooldown.m_dash = cooldown.dash.AddComponent<Animator>();
        return (box, hud);
    }

    [Fact]
    public void KickSwingsTheLegIntoTheEnemy()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(10, 1.5f);
        var (box, hud) = Legs();
        // With F held the timeline runs as follows. After one step the HUD is cooling down but the
        // leg is not yet out. At 0.12 s the hitbox is active and hp drops from 10 to 8. At 0.37 s
        // it is gone. By 0.67 s a second kick has landed and hp is 6, matching kickRate 0.5.
        EngineHost.Hold(KeyCode.F);
        EngineHost.Step();
        Assert.True(hud.GetBool("Cooldown"));
        Assert.False(box.activeSelf);
        EngineHost.Seconds(0.12f);
        Assert.True(box.activeSelf);
        Assert.Equal(8, enemy.hp);
        EngineHost.Seconds(0.25f);
        Assert.False(box.activeSelf);
        Assert.Equal(8, enemy.hp);
        EngineHost.Seconds(0.3f);
        Assert.Equal(6, enemy.hp);
    }

    [Fact]
    public void AKickKillCountsOnceAndPushesBodiesNearby()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(2, 1.5f);
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(2, 1, 1);
        crate.AddComponent<BoxCollider>();
        crate.AddComponent<Rigidbody>().useGravity = false;
        // The count starts at 1, so a single kill must leave exactly 0; counting the kill twice
        // would not.
        EnemiesCount.encount = 1;
        Legs();
        EngineHost.Hold(KeyCode.F);
        EngineHost.Seconds(1.2f);
        Assert.True(enemy == null);
        Assert.Equal(0, EnemiesCount.encount);
        // The kill is expected to raise health to 1050 and record LEG as the speed action.
        Assert.Equal(1050, PlayerHealth.Health);
        Assert.Equal(new[] { "LEG" }, PlayerMovement.speedAction);
        // The crate sits to the enemy's right at (2,1,1), so the push must give it a positive x
        // velocity.
        Assert.True(crate.GetComponent<Rigidbody>().velocity.x > 0);
    }

    [Fact]
    public void MeleePerksAddDamageGrowTheLegAndAKickedBulletFliesBackAndHeals()
    {
        Combat.Scene();
        var enemy = Combat.Enemy(10, 1.5f);
        // With the damage buff the 2-damage kick takes 3 (10 to 7); legLong stretches the hitbox
        // to 1.2 in y; reflectHeal is expected to bring health to 1500.
        RayGun.damageBuff = KickTrigger.legLong = KickTrigger.reflectHeal = true;
        var bullet = new GameObject("Bullet") { tag = "Bullet" };
        // The bullet starts beside the hitbox and flies toward the origin at speed 1, so the kick
        // meets it.
        bullet.transform.position = new Vector3(-0.5f, 1, 1.4f);
        bullet.AddComponent<BoxCollider>().isTrigger = true;
        bullet.AddComponent<Rigidbody>().useGravity = false;
        bullet.AddComponent<EnemyProjectile>().Set("speed", 1f).setTarget(Vector3.zero);
        var (box, _) = Legs();
        Random.InitState(3);
        // Press, not Hold, gives a single kick, and the seed fixes any random roll in it.
        EngineHost.Press(KeyCode.F);
        EngineHost.Seconds(0.2f);
        Assert.Equal(7, enemy.hp);
        Assert.Equal(1.2f, box.transform.localScale.y, 3);
        Assert.Equal(1500, PlayerHealth.Health);
        Assert.True(SlowMo.SlowMotion);
        EngineHost.Seconds(1f);
        // Past z 1.5 means the bullet reversed away from the player after the kick.
        Assert.True(bullet.transform.position.z > 1.5f);
    }
}
