using UnityEngine;
using Xunit;

public class ObjectPoolTests
{
    [Fact]
    public void PoolIsBuiltAtStartAndSpawnsRoundRobin()
    {
        EngineHost.Reset();
        GameObject prefab = EngineHost.Prefab("Projectile");
        prefab.AddComponent<EnemyProjectile>();
        var pooler = new GameObject("Pooler").AddComponent<ObjectPooler>();
        pooler.pools = new System.Collections.Generic.List<ObjectPooler.Pool> { new ObjectPooler.Pool { tag = "shot", prefab = prefab, size = 2 } };
        EngineHost.Step();

        GameObject first = ObjectPooler.Instance.SpawnFromPool("shot", new Vector3(1, 2, 3), Quaternion.identity);
        GameObject second = ObjectPooler.Instance.SpawnFromPool("shot", Vector3.zero, Quaternion.identity);
        GameObject third = ObjectPooler.Instance.SpawnFromPool("shot", new Vector3(4, 5, 6), Quaternion.identity);

        Assert.NotSame(first, second);
        Assert.Same(first, third);
        Assert.True(third.activeInHierarchy);
        Assert.Equal(new Vector3(4, 5, 6), third.transform.position);
        Assert.Equal(pooler.transform, third.transform.parent);
        Assert.Null(ObjectPooler.Instance.SpawnFromPool("missing", Vector3.zero, Quaternion.identity));
    }
}
