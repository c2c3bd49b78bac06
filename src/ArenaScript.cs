/*
 * Runs one arena wave. Start sizes the wave by adding a curve-driven extra to the serialized enemy
 * count, then picks a random floor material and activates one random layout. The StartArena
 * coroutine spawns the player and waits 3 s. It then starts the timer and music and publishes the
 * wave size to EnemiesCount.encount. After that it spawns one enemy every 0.5 s. Update waits
 * until every enemy has been spawned and the shared counter reaches zero. It then grants infinite
 * HP and, a second later, raises finalroom.nextlevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArenaScript : MonoBehaviour
{
    [SerializeField] private GameObject[] Enemies;
    private Transform[] spawnPoint;
    [SerializeField] private GameObject spawnHolder;
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private GameObject enemiesHolder;
    [SerializeField] private GameObject player;
    public Transform playerTransform;
    [SerializeField] private Transform spawnPointPlayer;
    [SerializeField] private int MaxEnemies;
    public static bool arenaFirst;
    public int maxEnCount = 160;

    private int CurrEnem;

    [SerializeField] private Material[] newmaterials;
    [SerializeField] private MeshRenderer arena;
    [SerializeField] private GameObject[] arenaType;

    [SerializeField] private AnimationCurve spawnCurve;

    void Start()
    {
        EnemiesCount.encount = 0;
        // GetComponentsInChildren also returns the holder's own Transform, so the holder's
        // position is one of the possible spawn points.
        spawnPoint = spawnHolder.GetComponentsInChildren<Transform>();
        // The static flag survives scene loads, so only the first arena since the game started
        // sets the Timer and finalroom flags.
        if (arenaFirst == false)
        {
            Timer.defFirst = true;
            finalroom.nextlevel = true;
            arenaFirst = true;
        }

        Debug.Log(Timer.infRoom);
        // Evaluates the curve at the room count, clamped to 0..20. The cast then truncates the
        // result, and it is capped at maxEnCount. For example, a curve value of 12.7 adds 12
        // enemies, so a serialized MaxEnemies of 20 becomes 32.
        int clamped = Mathf.Clamp(Timer.infRoom, 0, 20);
        Debug.Log(spawnCurve.Evaluate(clamped));
        int extraEnemies = (int)(spawnCurve.Evaluate(clamped));
        Debug.Log(extraEnemies);
        if(extraEnemies > maxEnCount)
        {
            extraEnemies = maxEnCount;
        }
        MaxEnemies = MaxEnemies + extraEnemies;

        arena.material = newmaterials[Random.Range(0, newmaterials.Length)];

        int arenaIndex = Random.Range(0, arenaType.Length);
        Debug.Log(arenaIndex);
        arenaType[arenaIndex].SetActive(true);

        StartCoroutine(StartArena());
    }

    IEnumerator StartArena()
    {
        player = Instantiate(playerPrefab, spawnPointPlayer.position, spawnPointPlayer.rotation);
        yield return new WaitForSeconds(3);
        SoundtrackManager.PlayMusic();
        PlayerHealth.infHp = false;
        Timer.timeractive = true;
        // The counter is set to the full wave size before any spawns. Combined with the CurrEnem
        // == MaxEnemies check in Update, this keeps the room from finishing while enemies are
        // still being spawned.
        EnemiesCount.encount = MaxEnemies;
        InvokeRepeating("SpawnEnemies", 0, 0.5f);
    
    }


    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            Debug.Log("Fallen Off");
            // Find looks for a direct child named Player inside the spawned prefab, so that child
            // is moved rather than the prefab root.
            playerTransform = player.transform.Find("Player");
            playerTransform.position = spawnPointPlayer.position;
        }
    }

    /// <summary>
    /// Called every 0.5 s by InvokeRepeating. Once CurrEnem reaches MaxEnemies it keeps being
    /// invoked but does nothing.
    /// </summary>
    private void SpawnEnemies()
    {
        if (CurrEnem < MaxEnemies)
        {
            int index = Random.Range(0, Enemies.Length);
            int indexSpawnPont = Random.Range(0, spawnPoint.Length);
            Instantiate(Enemies[index], spawnPoint[indexSpawnPont].position, spawnPoint[indexSpawnPont].rotation);
            CurrEnem++;
        }
    }

    void Update()
    {
        if(PlayerHealth.Health <= 0)
        {
            Destroy(enemiesHolder);
        }

        if (CurrEnem == MaxEnemies)
        {
            if(EnemiesCount.encount == 0)
            {
                StartCoroutine("nextRoom");
            }
        }
    }

    IEnumerator nextRoom()
    {
        PlayerHealth.infHp = true;
        yield return new WaitForSeconds(1);
        finalroom.nextlevel = true;
    }
}
