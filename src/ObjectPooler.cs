/*
 * Keeps ready-made, inactive copies of prefabs grouped by tag and hands them out instead of
 * creating new ones. Awake publishes the component through the static Instance. Start builds one
 * queue per configured pool, so SpawnFromPool only works once Start has filled poolDictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler Instance;

    void Awake()
    {
        Instance = this;
    }

    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }

    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;

    void Start()
    {
        poolDictionary = new Dictionary<string, Queue<GameObject>>();

        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();

            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }

            // A repeated tag makes Dictionary.Add throw. A pool of size zero leaves an empty
            // queue, so the first spawn's Dequeue throws.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }

    public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.LogWarning("Pool doesn't exist!");
            return null;
        }

        GameObject objectToSpawn = poolDictionary[tag].Dequeue();

        objectToSpawn.transform.position = position;
        objectToSpawn.transform.rotation = rotation;

        objectToSpawn.SetActive(true);

        objectToSpawn.transform.parent = gameObject.transform;

        IPooledObject pooledObj = objectToSpawn.GetComponent<IPooledObject>();
        if (pooledObj != null)
        {
            pooledObj.OnObjectSpawn();
        }

        // The object goes back to the end of its queue while still active, so spawns cycle
        // round-robin: with size 3, the fourth spawn moves and reuses the first object even if it
        // is still in play.
        poolDictionary[tag].Enqueue(objectToSpawn);

        return objectToSpawn;
    }
}
