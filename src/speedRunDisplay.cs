/*
 * `floorTimes` is static, so per-floor times persist across scene loads. `Start` builds one row
 * for each finished floor. `AddRoomTime` stores a time and may unlock a Steam achievement.
 */
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class speedRunDisplay : MonoBehaviour
{
    public static float[] floorTimes = new float[10];
    [SerializeField] GameObject rowPrefab;
    public Transform rowsBuff;
    private GameObject newGo;
    
    void Start()
    {
        int scene = SceneManager.GetActiveScene().buildIndex;
        // The floor is the build index minus 2. Index 5 gives floor 3, with rows for floors 1 and
        // 2. The range check keeps indexes inside the 10-slot array.
        int cur_floor = scene - 2;
        if(cur_floor>1 && cur_floor<11){
            for(int i = 0; i<cur_floor-1;i++){
                displayRoomTime(floorTimes[i],i+1);
            }
        }
        //only display neccessary floors
    }

    public void displayRoomTime(float time, int room){
        newGo = Instantiate(rowPrefab, rowsBuff);
        TextMeshProUGUI[] TextComponents = newGo.GetComponentsInChildren<TextMeshProUGUI>();
        // Time is in seconds: 125.5 becomes minutes "02" and seconds "05.50", shown as "F1
        // 02:05.50".
        string minutes = ((int)time / 60).ToString("00");
        string seconds = (time % 60).ToString("00.00");
        TextComponents[0].text = "F" + room.ToString() + " " + minutes + ":" + seconds;
    }

    public void AddRoomTime(float time, int y){
        floorTimes[y] = time;
        // The achievement needs floor 1 finished in 15 seconds or less with `Timer.defFirst` set.
        // Steam must also be initialized.
        if( y == 0 && floorTimes[0] <= 15 && Timer.defFirst){
            Debug.Log("Less15");
            if(SteamManager.Initialized){
                SteamUserStats.SetAchievement("FLOOR1_1_0");
                SteamUserStats.StoreStats();
            }
        }
    }

}
