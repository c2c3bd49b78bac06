/*
 * Tests ObjectPooler with a single pool tagged shot. Pooler registers the pool and steps one frame
 * so the pooler can build it, and Spawn draws from it through the static Instance. The tests check
 * the reuse order, placement and parenting, the null result for an unknown tag, and that a reused
 * projectile no longer acts as deflected.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ObjectPoolTests
{
    static ObjectPooler Pooler(GameObject prefab, int size)
    {
        var pooler = new GameObject("Pooler").AddComponent<ObjectPooler>();
        pooler.pools = new List<ObjectPooler.Pool> { new ObjectPooler.Pool { tag = "shot", prefab = prefab, size = size } };
        // One step runs the pooler's start-up, which fills the pool before any spawn.
        EngineHost.Step();
        return pooler;
    }

    static GameObject Spawn(Vector3 at) { return ObjectPooler.Instance.SpawnFromPool("shot", at, Quaternion.identity); }

    [Fact]
    public void PoolIsBuiltAtStartAndSpawnsRoundRobin()
    {
        EngineHost.Reset();
        GameObject prefab = EngineHost.Prefab("Projectile");
        prefab.AddComponent<EnemyProjectile>();
        var pooler = Pooler(prefab, 2);

        GameObject first = Spawn(new Vector3(1, 2, 3));
        GameObject second = Spawn(Vector3.zero);
        // With size 2 the third spawn wraps back to the first object, now moved to (4,5,6).
        GameObject third = Spawn(new Vector3(4, 5, 6));

        Assert.NotSame(first, second);
        Assert.Same(first, third);
        Assert.True(third.activeInHierarchy);
        Assert.Equal(new Vector3(4, 5, 6), third.transform.position);
        Assert.Equal(pooler.transform, third.transform.parent);
        // A tag with no pool returns null.
        Assert.Null(ObjectPooler.Instance.SpawnFromPool("missing", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void RespawnedProjectileForgetsItWasDeflectedAndHurtsAgain()
    {
        EngineHost.Reset();
        PlayerHealth.Health = 100;
        Shield.ShieldActive = EnemyController.attackboostenemy = false;
        var sound = new GameObject("Sound").AddComponent<SoundManager>();
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>().isKinematic = true;
        GameObject prefab = EngineHost.Prefab("Projectile");
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        prefab.AddComponent<EnemyProjectile>().Set("damage", 10);
        Pooler(prefab, 1);
        // Spawning at z 50 puts the shot well away from the player at the origin.
        Vector3 far = new Vector3(0, 0, 50);

        GameObject shot = Spawn(far);
        // A deflected shot moved onto the player must leave health at 100.
        shot.GetComponent<EnemyProjectile>().Deflect();
        shot.transform.position = Vector3.zero;
        EngineHost.Frames(3);
        Assert.Equal(100, PlayerHealth.Health);

        // With a pool of one, each Spawn reuses the same object. Respawning it away from the
        // player clears the deflection, so each spawn at the origin then deals its 10 damage: 100
        // to 90 to 80.
        Spawn(far);
        EngineHost.Frames(3);
        Spawn(Vector3.zero);
        EngineHost.Frames(3);
        Assert.Equal(90, PlayerHealth.Health);
        Spawn(Vector3.zero);
        EngineHost.Frames(3);
        Assert.Equal(80, PlayerHealth.Health);
    }
}
