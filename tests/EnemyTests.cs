using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    /// <summary>
    /// Reset runs before any scene load, and the static health, score, enemy count, shield and
    /// slow-motion values are cleared by hand because they outlive the engine reset. With no size
    /// given the player's box is a unit cube; a scene index of 0 loads no scene.
    /// </summary>
    internal static AudioSource Arrange(Vector3 playerAt, Vector3? size = null, int scene = 0)
    {
        EngineHost.Reset();
        if (scene > 0) EngineHost.LoadScene(scene);
        PlayerHealth.Restart();
        PlayerHealth.Health = 100;
        PlayerHealth.rushMode = false;
        // The chained assignment sets both the score and the enemy count to 0.
        Score.scoreValue = EnemiesCount.encount = 0;
        Shield.ShieldActive = SlowMo.SlowMotion = false;
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = playerAt;
        player.AddComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<BoxCollider>().size = size ?? Vector3.one;
        var sound = new GameObject("Sound").AddComponent<SoundManager>();
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        return sound.audioSrc_pool[0];
    }

    /// <summary>
    /// The child is attached with worldPositionStays false and then given its local position. The
    /// result is that at is measured from the parent, and the default zero puts the child on the
    /// parent's origin.
    /// </summary>
    internal static GameObject Child(GameObject parent, string name, Vector3 at = default)
    {
        var c = new GameObject(name);
        c.transform.SetParent(parent.transform, false);
        c.transform.localPosition = at;
        return c;
    }

    /// <summary>
    /// Builds a kinematic Robot with a solid box and a child trigger Hitbox carrying MeleeAttack
    /// with the melee damage. It returns the EnemyController so tests can chain more Set calls on
    /// it.
    /// </summary>
    internal static EnemyController Enemy(Vector3 at, float hp, float speed = 0, int melee = 0)
    {
        var e = new GameObject("Robot");
        e.transform.position = at;
        GameObject hitbox = Child(e, "Hitbox");
        hitbox.AddComponent<BoxCollider>().isTrigger = true;
        hitbox.AddComponent<MeleeAttack>().Set("damage", melee);
        e.AddComponent<Rigidbody>().isKinematic = true;
        e.AddComponent<BoxCollider>();
        return e.AddComponent<EnemyController>().Set("hp", hp).Set("speed", speed);
    }

    /// <summary>
    /// A trigger sphere of radius 2 at the given point; ignorePlayer is true, so only enemies are
    /// meant to be hurt by it.
    /// </summary>
    static void Blast(Vector3 at, int damage)
    {
        var b = new GameObject("Blast");
        b.transform.position = at;
        var sphere = b.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 2;
        b.AddComponent<Explosion>().Set("damage", damage).Set("aftertime", 0.5f).Set("ignorePlayer", true).Set("sphere", sphere);
    }

    [Fact]
    public void EnemyWalksUpHitsThePlayerAndDiesOnceInABlast()
    {
        // The player starts 6 units ahead along z. At speed 4, half a second of walking should
        // bring the enemy to z 2 without reaching the player yet.
        AudioSource sfx = Arrange(new Vector3(0, 0, 6));
        EnemyController enemy = Enemy(Vector3.zero, 4, speed: 4, melee: 10);
        // Arrange zeroed the enemy count, so it is set to 1 here for the kill to bring it back to
        // 0.
        EnemiesCount.encount = 1;
        EngineHost.Seconds(0.5f);
        Assert.Equal(2f, enemy.transform.position.z, 1);
        Assert.Equal(100, PlayerHealth.Health);
        // One more second brings the 10 melee damage: health goes from 100 to 90, and the hit
        // sound plays at volume 0.4.
        EngineHost.Seconds(1f);
        Assert.Equal(90, PlayerHealth.Health);
        Assert.True(sfx.isPlaying);
        Assert.Equal(0.4f, sfx.volume);

        // A blast of 5 exceeds the enemy's 4 hp. The kill should leave the count at 0, the score
        // at 1 and the health at 140.
        Blast(enemy.transform.position, 5);
        EngineHost.Frames(3);
        Assert.True(enemy == null);
        Assert.Equal(0, EnemiesCount.encount);
        Assert.Equal(1, Score.scoreValue);
        Assert.Equal(140, PlayerHealth.Health);
    }

    [Fact]
    public void KillsByBlastAndPitAreCountedOnceEachWithTheDeathPerks()
    {
        Arrange(new Vector3(50, 0, 0));
        NextRoom.moreEnemHP = true;
        EnemyController.explafterdeath = true;
        GameObject boom = EngineHost.Prefab("Boom");
        var pit = new GameObject("Pit").AddComponent<BoxCollider>();
        pit.isTrigger = true;
        // The pit spans x from -10 to 10. Both enemies stand in it, but only the one at the origin
        // is inside the radius-2 blast, since the other is 6 units away.
        pit.size = new Vector3(20, 1, 4);
        pit.gameObject.AddComponent<Pit>().Set("damage", 10);
        EnemyController both = Enemy(Vector3.zero, 3).Set("explosion", boom);
        EnemyController pitOnly = Enemy(new Vector3(6, 0, 0), 3).Set("explosion", boom);
        Blast(Vector3.zero, 5);
        // The count starts at 3, so ending at 1 proves each of the two kills was counted once,
        // even for the enemy hit by both the blast and the pit. Two Boom clones mean one death
        // explosion per enemy.
        EnemiesCount.encount = 3;
        EngineHost.Frames(5);
        Assert.True(both == null && pitOnly == null);
        Assert.Equal(1, EnemiesCount.encount);
        Assert.Equal(2, Score.scoreValue);
        Assert.Equal(300, PlayerHealth.Health);
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Boom(Clone)"));
    }

    [Fact]
    public void ShieldTakesTheDamageUntilItBreaks()
    {
        AudioSource sfx = Arrange(new Vector3(50, 0, 0));
        EnemyController enemy = Enemy(Vector3.zero, 3);
        GameObject shield = Child(enemy.gameObject, "Shield");
        shield.AddComponent<EnemShield>().Set("hp", 4).Set("enemyShield", shield).Set("collisionExplosion", EngineHost.Prefab("Pop")).Set("explosionPoint", shield);
        EnemiesCount.encount = 1;
        EngineHost.Step();
        // The shield should absorb the 2.5 damage, leaving the enemy's hp at 3 and sounding at
        // volume 0.6. Negative damage then raises hp from 3 to 6.
        enemy.TakeDamage(2.5f);
        Assert.Equal(3f, enemy.hp);
        Assert.Equal(0.6f, sfx.volume);
        enemy.TakeDamage(-3);
        Assert.Equal(6f, enemy.hp);
        // After one more point of damage and two frames, the shield object is destroyed and
        // exactly one Pop clone has been spawned. The 6 damage after that matches the enemy's
        // remaining hp exactly and kills it.
        enemy.TakeDamage(1);
        EngineHost.Frames(2);
        Assert.True(shield == null);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Pop(Clone)");
        enemy.TakeDamage(6);
        EngineHost.Step();
        Assert.True(enemy == null);
        Assert.Equal(0, EnemiesCount.encount);
    }

    [Fact]
    public void StartPerksAndGunHitsChangeHpSizeAndSpeed()
    {
        Arrange(new Vector3(0, 0, 50));
        // With these three perks the enemy starts with hp 15 from 10, scale 0.75, and a
        // first-second walk of 3 units instead of 4.
        EnemyController.hpboostenemy = EnemyController.smallEnemies = EnemyController.speedDownEnemy = true;
        EnemyController enemy = Enemy(Vector3.zero, 10, speed: 4);
        EngineHost.Seconds(1f);
        Assert.Equal(15f, enemy.hp);
        Assert.Equal(0.75f, enemy.transform.localScale.x, 3);
        Assert.Equal(3f, enemy.transform.position.z, 1);
        // slowDownEnemy should make the next second cover 1.5 units (z 3 to 4.5). speedUpEnemy
        // should make the one after cover 4.5 units (z 4.5 to 9).
        enemy.slowDownEnemy();
        EngineHost.Seconds(1f);
        Assert.Equal(4.5f, enemy.transform.position.z, 1);
        enemy.speedUpEnemy();
        EngineHost.Seconds(1f);
        Assert.Equal(9f, enemy.transform.position.z, 1);
    }

    [Fact]
    public void RushPerkLetsThePlayerThroughTheBodyButNotTheHitbox()
    {
        Arrange(new Vector3(0, 5, 0));
        EnemyController.ignorEnemyBuff = true;
        Rigidbody body = GameObject.FindWithTag("Player").GetComponent<Rigidbody>();
        // The player body is made dynamic and weightless, so any push from the enemy's solid
        // collider would show up as a change in y.
        body.isKinematic = false;
        body.useGravity = false;
        Enemy(Vector3.zero, 3, melee: 10);
        EngineHost.Step();
        // The player is dropped into the enemy's body at y 0.5. Three frames later it must not
        // have been pushed out, yet the hitbox must still have dealt its 10 damage.
        body.transform.position = new Vector3(0, 0.5f, 0);
        EngineHost.Frames(3);
        Assert.Equal(0.5f, body.transform.position.y, 3);
        Assert.Equal(90, PlayerHealth.Health);
    }

    [Fact]
    public void LaserBeamFollowsThenFiresAndGoes()
    {
        Arrange(new Vector3(3, 0, 0));
        var laser = new GameObject("Laser");
        GameObject pointer = Child(laser, "Pointer"), beam = Child(laser, "Beam");
        beam.SetActive(false);
        var hits = laser.AddComponent<BoxCollider>();
        hits.enabled = false;
        laser.AddComponent<laserBeamAttack>().Set("beam", beam).Set("pointer", pointer).Set("collideDetect", hits).Set("RotationSpeed", 90f);
        // In the first 0.2 seconds the laser should move onto the player at x 3 while its pointer
        // stretches beyond unit length in x.
        EngineHost.Seconds(0.2f);
        Assert.Equal(new Vector3(3, 0, 0), laser.transform.position);
        Assert.True(pointer.transform.localScale.x > 1);
        EngineHost.Seconds(0.4f);
        // The player moves away before the checks below, which then show the laser stays where it
        // fired. By 0.6 seconds the beam is shown, the pointer hidden and hits still off; 0.3
        // seconds later hits turn on, and within another second the laser is destroyed.
        GameObject.Find("Player").transform.position = new Vector3(9, 0, 0);
        Assert.True(beam.activeSelf && !pointer.activeSelf && !hits.enabled);
        EngineHost.Seconds(0.3f);
        Assert.Equal(new Vector3(3, 0, 0), laser.transform.position);
        Assert.True(hits.enabled);
        EngineHost.Seconds(1f);
        Assert.True(laser == null);

        // The wall's unit box centred at z 5 has its near face at z 4.5, which is where the sight
        // line should end.
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, 5);
        var sight = new GameObject("Sight").AddComponent<LineRenderer>();
        sight.gameObject.AddComponent<LaserPoint>().Set("Laser", sight);
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 0, 4.5f), sight.GetPosition(1));
    }

    [Fact]
    public void HomingBulletFindsAnEnemyOrBlowsUp()
    {
        Arrange(new Vector3(50, 0, 0));
        // The enemy sits 5 units from the origin. It is inside the near bullet's radius of 10 and
        // outside the far bullet's radius of 2.
        new GameObject("Drone") { tag = "Enemy" }.AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 5);
        var near = new GameObject("Bullet").AddComponent<AutoBulletScript>().Set("speed", 0.5f);
        near.maxBulletRadius = 10;
        var far = new GameObject("Bullet").AddComponent<AutoBulletScript>().Set("speed", 0.5f);
        far.maxBulletRadius = 2;
        EngineHost.Frames(2);
        // A bullet with no enemy in range should be gone within two frames. The other should lie
        // one unit from the origin along (0, 1, 5).
        Assert.True(far == null);
        Assert.True(Vector3.Distance(new Vector3(0, 1, 5).normalized, near.transform.position) < 0.001f);
    }
}
