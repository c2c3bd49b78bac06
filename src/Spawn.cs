/*
 * Populates one room the first time the player walks in. Start picks the floor material from the
 * scene's build index and works out how much health entering the room restores. OnTriggerEnter and
 * OnTriggerExit show and hide the room and its enemy holder as the player crosses the trigger. The
 * first qualifying entry heals the player, chooses an enemy count from the floor rules, and spawns
 * one enemy per spawn point, respecting each point's block list. Update removes the static spawn
 * points once the shared enemy counter reaches zero while the player is inside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Spawn : MonoBehaviour
{
    /// <summary>
    /// Starts true so the reroll loop always runs at least once per spawn point, and is reset to
    /// true after each spawn.
    /// </summary>
    private bool cantspawn = true;
    [SerializeField] private GameObject[] Enemies;
    private bool onetime;
    [SerializeField] private GameObject[] spawnPoint;
    [SerializeField] private GameObject[] spawnPointStatic;
    [SerializeField] private GameObject Room;
    [SerializeField] private GameObject EnemHold;
    [SerializeField] private bool doubleRooms;
    [SerializeField] private bool dontSpawn;

    private int floor;
    private int floorToSet;
    private int enemycount;
    private int staticenemycount;
    private int addHealth;


    public static bool MoreEnemies;
    private char[] spearator = new char[] { ',', ' ' };
    private string[] blockList;

    public bool cantClose;
    [SerializeField] public bool playerIn;


    [SerializeField] private Material[] Rooms_Mat;

    [SerializeField] private bool stageThree;

    void Start()
    {
        if(doubleRooms == false)
        {
            // Briefly shows the room for 0.5 s and then hides it until the player enters.
            StartCoroutine(Disable());
            floor = SceneManager.GetActiveScene().buildIndex;
            Renderer rend = GetComponent<Renderer>();
            floorToSet = floor;
            // Build indexes above 6 fold back by 5, so index 8 uses Rooms_Mat[1] and index 4 uses
            // Rooms_Mat[2]. The folded value must be at least 2.
            if(floorToSet > 6)
            {
                floorToSet = floorToSet - 5;
            }
            if(stageThree == false)
            {
                
                
                rend.material = Rooms_Mat[floorToSet - 2];
            }

        }

        // The base heal is 25. The buff raises it to 50 and takes priority; otherwise the debuff
        // gives 15, and the no-heal flag gives 0 only when no debuff is set.
        addHealth = 25;
        if (PlayerHealth.roomEnterBuff)
        {
            addHealth = addHealth + 25;
        }
        else
        {
            if (PlayerHealth.roomEnterDebuff)
            {
                addHealth = addHealth - 10;
            }else
                if (PlayerHealth.roomEnterNoHeal)
            {
                addHealth = 0;
            }
        }
    }

    void Update()
    {
        // cantClose is set once the shared door flag is off while the player is inside; this
        // script never clears it.
        if(playerIn == true && EnemiesCount.doorscl == false)
        {
            cantClose = true;
        }

        if(playerIn == true && EnemiesCount.encount == 0)
        {
            foreach (GameObject s in spawnPointStatic)
            {
                if (s != null)
                {
                    Destroy(s);
                }
            }
        }
    }

    void OnTriggerEnter(Collider player)
    {
        if (player.tag == "Player" && doubleRooms == false)
        {
            EnemHold.SetActive(true);
            Room.SetActive(true);
            playerIn = true;
        }
        if(player.tag == "Player" && onetime == false && dontSpawn == false)
        {

            if (PlayerHealth.Health > 0 && PlayerHealth.rushMode == false)
            {
                PlayerHealth.Health = PlayerHealth.Health + addHealth;
            }

            if (WeaponSwitch.randomWeapon == true)
            {
                WeaponSwitch.nextRoomRoll = true;
            }

                
                // Draws 1 to spawnPoint.Length enemies, upper bound inclusive.
                enemycount = Random.Range(1, spawnPoint.Length + 1);

                if (enemycount < spawnPoint.Length)
                {
                    if(floor == 2 || floor >=5)
                    {
                        // On floor 2 and floors 5 and up, a draw below the maximum is redrawn from
                        // the upper half. With 6 points, that gives 4 to 6.
                        enemycount = Random.Range((spawnPoint.Length / 2) + 1, spawnPoint.Length + 1);
                    }
                }

                // On floors 3 and 4, the count is capped at the floor number. With 5 points on
                // floor 3, a draw of 4 becomes 3.
                if (enemycount > floor && floor != 2 && floor < 5)
                {
                    enemycount = floor;
                }
                // Floor 4 never gets a single enemy; a draw of 1 becomes 2.
                if (floor == 4 && enemycount == 1)
                {
                    enemycount = enemycount + 1;
                }
                // MoreEnemies forces every spawn point to be used.
                if (enemycount > spawnPoint.Length || MoreEnemies == true)
                {
                    enemycount = spawnPoint.Length;
                }
                // Chooses 0 to spawnPointStatic.Length static enemies; the first ones in the array
                // are activated.
                staticenemycount = Random.Range(0, spawnPointStatic.Length + 1);

            

                // The shared counter starts at the number of regular enemies spawned here; static
                // enemies are not included.
                EnemiesCount.encount = enemycount;
                for (int i = 0; i < enemycount; i++)
                {
                    int index = Random.Range(0, Enemies.Length);

                    string bl = spawnPoint[i].GetComponent<SpawnBlock>().blockName;
                    // Block names come from the spawn point's SpawnBlock and are split on commas
                    // and spaces, with empty entries dropped.
                    blockList = bl.Split(spearator, System.StringSplitOptions.RemoveEmptyEntries);

                    // Keeps redrawing until the enemy's name is not on this point's block list
                    // and, when NoBarrels is set, is not Bomber. The loop only ends once such an
                    // enemy is drawn.
                    while (cantspawn == true || (NextRoom.NoBarrels == true && Enemies[index].name == "Bomber"))
                    {
                        index = Random.Range(0, Enemies.Length);
                        cantspawn = false;
                        foreach (string blo in blockList)
                        {
                            if (blo == Enemies[index].name)
                            {
                                cantspawn = true;
                            }

                        }
                    }
                    // Spawn points are used in array order, so the first enemycount points always
                    // receive the enemies.
                    Instantiate(Enemies[index], spawnPoint[i].transform.position, spawnPoint[i].transform.rotation);
                    cantspawn = true;
                }
                for (int i = 0; i < staticenemycount; i++)
                {
                    spawnPointStatic[i].SetActive(true);
                }

            onetime = true;
        }else
        if(dontSpawn == true && player.tag == "Player")
        {
            onetime = true;
        }
    }

    void OnTriggerExit(Collider player)
    {
        if (player.tag == "Player" && doubleRooms == false)
        {
            EnemHold.SetActive(false);
            Room.SetActive(false);
            playerIn = false;
        }
    }

    IEnumerator Disable()
    {
        Room.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Room.SetActive(false);
    }
}
