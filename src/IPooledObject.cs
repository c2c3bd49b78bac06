// What ObjectPooler tells an object it hands out again: OnObjectSpawn runs on every spawn.
public interface IPooledObject
{
    void OnObjectSpawn();
}
