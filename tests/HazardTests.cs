/*
 * Tests turrets, enemy shots, the object pool, barrels, bombs, blast pushes, dispensers, mines,
 * pits and traps. It reuses the EnemyTests helpers through a static import. Shot and BlastPrefab
 * add components to prefabs from EngineHost.Prefab, and Count finds live clones by the "(Clone)"
 * suffix that Instantiate gives their names.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static EnemyTests;

public class HazardTests
{
    /// <summary>
    /// A trigger sphere with speed 20 and 10 damage.
    /// </summary>
    static GameObject Shot()
    {
        GameObject shot = EngineHost.Prefab("Shot");
        shot.AddComponent<SphereCollider>().isTrigger = true;
        shot.AddComponent<EnemyProjectile>().Set("speed", 20f).Set("damage", 10);
        return shot;
    }

    static GameObject BlastPrefab(bool bomb)
    {
        GameObject blast = EngineHost.Prefab("Blast");
        var sphere = blast.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 3;
        // The chain ends by assigning bomb on the Explosion that the last Set returns. The blast
        // deals 3 to enemies and 20 to the player, with a trigger radius of 3 and rad 4.
        blast.AddComponent<Explosion>().Set("damage", 3).Set("playerDamage", 20).Set("rad", 4f).Set("aftertime", 0.5f).Set("sphere", sphere).bomb = bomb;
        return blast;
    }

    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    [Fact]
    public void TurretFiresAtThePlayerAndPaysOutWhenShotDown()
    {
        // The player's 9-unit box at z 10 is a large target for the shots.
        AudioSource sfx = Arrange(new Vector3(0, 0, 10), new Vector3(9, 9, 9));
        NextRoom.lessEnemHP = true;
        var turret = new GameObject("Turret");
        GameObject head = Child(turret, "Head");
        var d = turret.AddComponent<Destruction>().Set("hp", 3).Set("shoot_rate", 1f).Set("m_ball", Shot())
            .Set("m_spawnPoint", Child(turret, "Muzzle")).Set("TurretBase", head).Set("destroyedVersion", EngineHost.Prefab("Wreck"));
        d.turret = true;
        // By 0.55 seconds exactly one shot should exist, with the head's forward along -z. Within
        // another 0.7 seconds the shot should be gone, the player down 10 to 90, and the hit sound
        // played at 0.4.
        EngineHost.Seconds(0.55f);
        Assert.Single(Object.FindObjectsOfType<EnemyProjectile>());
        Assert.Equal(-1f, head.transform.forward.z, 3);
        EngineHost.Seconds(0.7f);
        Assert.Empty(Object.FindObjectsOfType<EnemyProjectile>());
        Assert.Equal(90, PlayerHealth.Health);
        Assert.Equal(0.4f, sfx.volume);

        // Losing all 3 hp should destroy the turret, leave one Wreck clone, add 1 to the score,
        // raise health from 90 to 115 and start slow motion.
        d.hplose(3);
        EngineHost.Step();
        Assert.True(d == null);
        Assert.Equal(1, Count("Wreck(Clone)"));
        Assert.Equal(1, Score.scoreValue);
        Assert.Equal(115, PlayerHealth.Health);
        Assert.True(SlowMo.SlowMotion);
    }

    [Fact]
    public void DeflectedShotSparesThePlayerUntilThePoolHandsItOutAgain()
    {
        Arrange(new Vector3(0, 0, 5));
        EnemyProjectile.giantProjectiles = Shield.ShieldActive = true;
        Shield.ShieldHP = 50;
        var pooler = new GameObject("Pooler").AddComponent<ObjectPooler>();
        pooler.pools = new System.Collections.Generic.List<ObjectPooler.Pool> { new ObjectPooler.Pool { tag = "shot", prefab = Shot(), size = 1 } };
        // One step lets the pooler set itself up before ObjectPooler.Instance is used.
        EngineHost.Step();
        var p = ObjectPooler.Instance.SpawnFromPool("shot", Vector3.zero, Quaternion.identity).GetComponent<EnemyProjectile>();
        p.setTarget(new Vector3(0, 0, 5));
        EngineHost.Frames(3);
        // The deflected shot should travel back past z -5 within half a second at double scale,
        // leaving the shield's 50 untouched.
        p.Deflect();
        EngineHost.Seconds(0.5f);
        Assert.True(p.transform.position.z < -5);
        Assert.Equal(2f, p.transform.localScale.x);
        Assert.Equal(50, Shield.ShieldHP);

        // The pool holds one object, so the next spawn hands back the same shot. Aimed forward at
        // the player, it should hit within 0.5 seconds and deactivate itself; its 10 damage comes
        // off the shield, not the health.
        Assert.Same(p.gameObject, ObjectPooler.Instance.SpawnFromPool("shot", Vector3.zero, Quaternion.identity));
        p.transform.rotation = Quaternion.LookRotation(Vector3.forward);
        p.setPoint();
        EngineHost.Seconds(0.5f);
        Assert.False(p.gameObject.activeSelf);
        Assert.Equal(40, Shield.ShieldHP);
        Assert.Equal(100, PlayerHealth.Health);
    }

    [Fact]
    public void ShotBarrelExplodesOnceHurtingPlayerAndEnemy()
    {
        AudioSource sfx = Arrange(new Vector3(2, 0, 0));
        // Seeding the random generator with 1 keeps any random draws the same on every run.
        Random.InitState(1);
        var barrel = new GameObject("Barrel");
        barrel.AddComponent<Rigidbody>().isKinematic = true;
        barrel.AddComponent<BoxCollider>();
        barrel.AddComponent<AudioSource>();
        var b = barrel.AddComponent<BarrelScript>().Set("barrelhp", 2).Set("aftertime", 1f).Set("collisionExplosion", BlastPrefab(false))
            .Set("explosionPoint", Child(barrel, "Point")).Set("destroyedVersion", EngineHost.Prefab("Debris"));
        EnemyController enemy = Enemy(new Vector3(0, 0, -2), 5);
        EngineHost.Step();
        // The first point of damage should only play the hit sound at volume 0.6. The second
        // empties the barrel's 2 hp.
        b.hplose(1);
        Assert.Equal(0.6f, sfx.volume);
        EngineHost.Step();
        b.hplose(1);
        // Within ten frames the blast takes 20 from the player, standing 2 units away, and 3 from
        // the enemy's 5 hp, and slow motion starts. The Debris clone only appears after the
        // 1-second delay, when the barrel itself is gone.
        EngineHost.Frames(10);
        Assert.Equal(80, PlayerHealth.Health);
        Assert.Equal(2f, enemy.hp);
        Assert.True(SlowMo.SlowMotion);
        Assert.Equal(0, Count("Debris(Clone)"));
        EngineHost.Seconds(1f);
        Assert.True(b == null);
        Assert.Equal(1, Count("Debris(Clone)"));
    }

    [Fact]
    public void BombGoesOffOnItsTimerAndSparesThePlayer()
    {
        Arrange(new Vector3(1, 0, 0));
        var d = new GameObject("Bomb").AddComponent<Destruction>().Set("hp", 1).Set("m_explosion", BlastPrefab(true)).Set("destroyedVersion", EngineHost.Prefab("Shards"));
        d.bomb = d.explosion = true;
        d.timerDelay = 0.5f;
        EnemyController enemy = Enemy(new Vector3(0, 0, -2), 5);
        // The bomb must still exist at 2.4 seconds and be gone by 2.6. Its blast takes 3 from the
        // enemy but spares the player 1 unit away and starts no slow motion.
        EngineHost.Seconds(2.4f);
        Assert.True(d != null);
        EngineHost.Seconds(0.2f);
        Assert.True(d == null);
        Assert.Equal(1, Count("Shards(Clone)"));
        Assert.Equal(2f, enemy.hp);
        Assert.Equal(100, PlayerHealth.Health);
        Assert.False(SlowMo.SlowMotion);
    }

    [Fact]
    public void ABlastPushesLooseBodiesAway()
    {
        Arrange(new Vector3(0, 0, 50));
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(2, 0, 0);
        crate.AddComponent<BoxCollider>();
        var body = crate.AddComponent<Rigidbody>();
        body.useGravity = false;
        GameObject blast = BlastPrefab(false);
        blast.GetComponent<Explosion>().Set("power", 300f);
        // The blast is instantiated at the origin with power 300. Within half a second it should
        // push the weightless crate at x 2 outward to an x velocity above 5.
        Object.Instantiate(blast, Vector3.zero, Quaternion.identity);
        EngineHost.Seconds(0.5f);
        Assert.True(body.velocity.x > 5);
    }

    [Fact]
    public void DispenserLaunchesBallsThatHitThePlayer()
    {
        AudioSource sfx = Arrange(new Vector3(0, 0, 1.5f), new Vector3(6, 6, 2));
        GameObject ball = EngineHost.Prefab("Ball");
        ball.AddComponent<SphereCollider>().isTrigger = true;
        ball.AddComponent<DamageBall>().Set("rb", ball.AddComponent<Rigidbody>()).Set("speed", 100f).Set("playerDamage", 15);
        var d = new GameObject("Dispenser").AddComponent<Destruction>().Set("hp", 3).Set("shoot_rate", 1f).Set("m_ball", ball);
        d.Set("m_spawnPoint", Child(d.gameObject, "Spout")).dispancer = true;
        // No ball should exist at 0.45 seconds. By 0.95 seconds one has been launched and has hit
        // the player: 15 damage takes health to 85, with the hit sound at 0.4.
        EngineHost.Seconds(0.45f);
        Assert.Empty(Object.FindObjectsOfType<DamageBall>());
        EngineHost.Seconds(0.5f);
        Assert.Single(Object.FindObjectsOfType<DamageBall>());
        Assert.Equal(85, PlayerHealth.Health);
        Assert.Equal(0.4f, sfx.volume);
    }

    [Fact]
    public void MinesStickWhereTheyLand()
    {
        Arrange(new Vector3(0, 50, 0));
        // The floor's top face is at y 0.5, so both mines dropped from y 2 have 1.5 units to fall.
        new GameObject("Floor").AddComponent<BoxCollider>().size = new Vector3(20, 1, 20);
        var mine = new GameObject("Mine");
        mine.transform.position = new Vector3(0, 2, 0);
        var sphere = mine.AddComponent<SphereCollider>();
        mine.AddComponent<mineController>().Set("rb", mine.AddComponent<Rigidbody>()).Set("box", sphere);
        var ballMine = new GameObject("BallMine");
        ballMine.transform.position = new Vector3(4, 2, 0);
        ballMine.AddComponent<SphereCollider>();
        GameObject field = Child(ballMine, "Field");
        field.SetActive(false);
        ballMine.AddComponent<DamageBall>().Set("rb", ballMine.AddComponent<Rigidbody>()).Set("mine", true).Set("mineField", field);
        // After 1.5 seconds the plain mine should be kinematic with collisions and its sphere off.
        // The ball mine should be kinematic with its field child switched on.
        EngineHost.Seconds(1.5f);
        Assert.True(mine.GetComponent<Rigidbody>().isKinematic && !mine.GetComponent<Rigidbody>().detectCollisions && !sphere.enabled);
        Assert.True(ballMine.GetComponent<Rigidbody>().isKinematic && field.activeSelf);
    }

    [Fact]
    public void PitsHurtEverySecondAndTrapsHealWithTheSkipSound()
    {
        AudioSource sfx = Arrange(new Vector3(0, 10, 0));
        var pit = new GameObject("Pit").AddComponent<BoxCollider>();
        pit.isTrigger = true;
        pit.size = new Vector3(4, 1, 4);
        pit.gameObject.AddComponent<Pit>().Set("damage", 10);
        var trap = new GameObject("Trap").AddComponent<BoxCollider>();
        trap.isTrigger = true;
        trap.transform.position = new Vector3(10, 0, 0);
        trap.gameObject.AddComponent<Pit>().Set("damage", 10).Set("trap", true);
        var anim = trap.gameObject.AddComponent<Animator>();
        trap.gameObject.AddComponent<AudioSource>();
        trap.gameObject.AddComponent<TrapScript>();
        // Two frames pass with the player out of reach, 10 units up, before the trap perk is
        // turned on and the enemy placed.
        EngineHost.Frames(2);
        NextRoom.noTrapDamageEn = true;
        // The enemy at x -1.5 stands inside the pit, whose half width is 2, yet should keep its 5
        // hp while the perk is on.
        EnemyController spared = Enemy(new Vector3(-1.5f, 0, 0), 5);
        Transform player = GameObject.FindWithTag("Player").transform;
        player.position = Vector3.zero;
        // Entering the pit costs 10 at once, with the hit sound at 0.4. Another 2.1 seconds inside
        // costs two more ticks of 10, leaving 70, and leaving the pit stops the damage.
        EngineHost.Frames(2);
        Assert.Equal(90, PlayerHealth.Health);
        Assert.Equal(0.4f, sfx.volume);
        Assert.Equal(5f, spared.hp);
        EngineHost.Seconds(2.1f);
        Assert.Equal(70, PlayerHealth.Health);
        player.position = new Vector3(0, 10, 0);
        EngineHost.Seconds(2f);
        Assert.Equal(70, PlayerHealth.Health);

        // With the shield up, the pit damage comes off the shield instead: 10 on entry, then after
        // leaving and re-entering two more ticks within 1.5 seconds, leaving 20 while health stays
        // at 70.
        Shield.ShieldActive = true;
        Shield.ShieldHP = 50;
        player.position = Vector3.zero;
        EngineHost.Frames(2);
        Assert.Equal(40, Shield.ShieldHP);
        player.position = new Vector3(0, 10, 0);
        EngineHost.Frames(2);
        player.position = Vector3.zero;
        EngineHost.Seconds(1.5f);
        Assert.Equal(20, Shield.ShieldHP);
        Assert.Equal(70, PlayerHealth.Health);
        Shield.ShieldActive = false;

        // With trapHeal on, standing in the trap for 2 seconds should raise health by 10 to 80,
        // play the sound at volume 0.9 and set the animator's playerenter flag. Leaving should set
        // playerleave and clear playerenter.
        PlayerHealth.trapHeal = true;
        player.position = new Vector3(10, 0, 0);
        EngineHost.Seconds(2f);
        Assert.Equal(80, PlayerHealth.Health);
        Assert.Equal(0.9f, sfx.volume);
        Assert.True(anim.GetBool("playerenter"));
        player.position = new Vector3(0, 10, 0);
        EngineHost.Frames(2);
        Assert.True(anim.GetBool("playerleave") && !anim.GetBool("playerenter"));
    }

    [Fact]
    public void TrapsAreRemovedOnTheFirstFloorOrByThePerk()
    {
        EngineHost.Reset();
        // Scene 3 removes the trap outright. Scene 4 keeps it unless TrapDeactivate is set, and
        // turning the flag on afterwards should not remove a trap that was already kept.
        NextRoom.TrapDeactivate = false;
        EngineHost.LoadScene(3);
        var first = new GameObject("Spikes").AddComponent<TrapDeactivation>();
        EngineHost.Step();
        Assert.True(first == null);
        EngineHost.LoadScene(4);
        var kept = new GameObject("Spikes").AddComponent<TrapDeactivation>();
        EngineHost.Step();
        Assert.True(kept != null);
        NextRoom.TrapDeactivate = true;
        var removed = new GameObject("Spikes").AddComponent<TrapDeactivation>();
        EngineHost.Step();
        Assert.True(kept != null && removed == null);
    }
}
