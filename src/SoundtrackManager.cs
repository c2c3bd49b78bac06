/*
 * Plays background music from one object that persists across scene loads. Start loads every clip
 * from Resources into static fields and stores the AudioSource statically, so the static PlayMusic
 * can run only after Start. PlayMusic picks a clip from the saved CustomTrack preference or from
 * the active scene and starts it. already_playing keeps later calls from restarting the music, and
 * setting music_stop makes the next Update stop playback and clear that flag. Each frame Update
 * also drives the mixer's highpass parameter, raising it while the pause menu is open.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
public class SoundtrackManager : MonoBehaviour
{
    /// <summary>
    /// Cutoff last sent to the mixer; Update moves it toward targetHighpass.
    /// </summary>
    float currentHighpass = 10f;
    float targetHighpass = 10f; // default
    /// <summary>
    /// Rate, in mixer units per second, at which the cutoff rises; at 300, going from 10 to 1000
    /// takes 990 / 300 = 3.3 seconds.
    /// </summary>
    public float increaseSpeed = 300f;
    [SerializeField]
    private AudioMixer musicMixer;
    /// <summary>
    /// Shared by the static PlayMusic and by Highpass; it is set only in Start.
    /// </summary>
    static AudioSource audioSrc;

    public static bool already_playing;
    public static bool music_stop;
    public static AudioClip InfMode;
    public static AudioClip InfMode2;
    public static AudioClip StageOne;
    public static AudioClip RushMode;
    public static AudioClip FinalReboot;
    public static AudioClip Rebooted;
    public static AudioClip deadway;
    public static AudioClip asscrush;
    public static AudioClip relic;
    public static AudioClip grejcha;
    public static AudioClip heartway;
    public static AudioClip dead;

    void Awake()
    {
        // More than one Music-tagged object means a copy already exists, so this object is
        // destroyed and the music already playing carries on.
        if (GameObject.FindGameObjectsWithTag("Music").Length > 1) 
            Destroy(gameObject);
       DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
        // Keeps the music playing when AudioListener.pause is set and unaffected by
        // AudioListener.volume.
        audioSrc.ignoreListenerPause = true;
        audioSrc.ignoreListenerVolume = true;

        InfMode = Resources.Load<AudioClip>("track_inf");
        InfMode2 = Resources.Load<AudioClip>("track_inf2");
        StageOne = Resources.Load<AudioClip>("track_one");
        RushMode = Resources.Load<AudioClip>("track_rush");
        FinalReboot = Resources.Load<AudioClip>("FinalReboot");
        Rebooted = Resources.Load<AudioClip>("Rebooted");
        deadway = Resources.Load<AudioClip>("Deadway");
        asscrush = Resources.Load<AudioClip>("Asscrush");
        relic = Resources.Load<AudioClip>("Relic");
        heartway = Resources.Load<AudioClip>("Heartway");
        grejcha = Resources.Load<AudioClip>("Grejcha");
        dead = Resources.Load<AudioClip>("Dead");
    }
    public static void PlayMusic()
    {
        if (!already_playing)
        {
            // A saved CustomTrack value picks the clip directly; without one, the choice falls to
            // the scene below.
            if (PlayerPrefs.HasKey("CustomTrack"))
            {
                int track = PlayerPrefs.GetInt("CustomTrack");
                Debug.Log(track);
                // A saved number outside 0 to 12 matches no case and leaves the previous clip in
                // place.
                switch (track)
                {
                    case 0:
                        audioSrc.clip = StageOne; 
                        break;
                    case 1:
                        audioSrc.clip = InfMode;
                        break;
                    case 2:
                        audioSrc.clip = InfMode2;
                        break;
                    case 3:
                        audioSrc.clip = RushMode;
                        break;
                    case 4:
                        audioSrc.clip = FinalReboot;
                        break;
                    case 5:
                        audioSrc.clip = Rebooted;
                        break;
                    case 6:
                    // Track 6 repeats the scene-based choice used when no preference is saved.
                    Scene scene = SceneManager.GetActiveScene();
                    switch (scene.buildIndex)
                    {
                        case 2:
                            audioSrc.clip = InfMode;
                            break;

                        case 13:
                            audioSrc.clip = InfMode2;
                            break;
                        default:
                            if (PlayerHealth.rushMode)
                            {
                                audioSrc.clip = RushMode;
                            }
                            else
                            {
                                // With integer bounds, Random.Range excludes the upper one, so id
                                // is 0 or 1 and each clip has an even chance.
                                int id = Random.Range(0, 2);
                                if (id != 1)
                                {
                                    audioSrc.clip = FinalReboot;
                                }
                                else
                                    audioSrc.clip = StageOne;
                            }
                            break;
                    }
                    break;
                    case 7:
                        audioSrc.clip = relic;
                    break;
                    case 8:
                        audioSrc.clip = asscrush;
                        break;
                    case 9:
                        audioSrc.clip = deadway; 
                        break;
                    case 10:
                        audioSrc.clip = heartway; 
                        break;
                    case 11:
                        audioSrc.clip = grejcha; 
                        break;
                    case 12:
                        audioSrc.clip = dead; 
                        break;
                }
            }
            else
            {
                Scene scene = SceneManager.GetActiveScene();
                switch (scene.buildIndex)
                {
                    case 2:
                        audioSrc.clip = InfMode;
                        break;

                    case 13:
                        audioSrc.clip = InfMode2;
                        break;
                    default:
                        if (PlayerHealth.rushMode)
                        {
                            audioSrc.clip = RushMode;
                        }
                        else
                        {
                            int k = Random.Range(0, 2);
                            if (k != 1)
                            {
                                audioSrc.clip = FinalReboot;
                            }
                            else
                                audioSrc.clip = StageOne;
                        }
                        break;
                }
            }
            
            audioSrc.Play();
            // Marks playback as started, so later calls do nothing until music_stop clears the
            // flag.
            already_playing = true;
        }

    }
    // Update is called once per frame
    void Update()
    {
        Highpass();
        
        if (currentHighpass != targetHighpass)
        {
            // Lowering is immediate, so the muffling ends as soon as the game is unpaused, while
            // raising is ramped.
            if (targetHighpass < currentHighpass)
            {
                currentHighpass = targetHighpass;
            }
            else
            {
                // Unscaled time keeps the ramp independent of Time.timeScale, so it still advances
                // if time is scaled to zero.
                currentHighpass = Mathf.MoveTowards(currentHighpass, targetHighpass, increaseSpeed*Time.unscaledDeltaTime);
            }
            // Sends the value to the mixer's exposed "highpass" parameter only on frames where it
            // changed.
            musicMixer.SetFloat("highpass", currentHighpass);
        }

    }

    void Highpass()
    {
        // Clearing music_stop makes the stop happen once, and clearing already_playing lets
        // PlayMusic start a track again.
        if (music_stop)
        {
            audioSrc.Stop();
            already_playing = false;
            music_stop = false; 
            return;
        }
        if (pausemenu.GameIsPaused == true)
        {
            // The pause menu raises the cutoff to 1000; 10 is the resting value.
            targetHighpass = 1000f;
        }
        else
        {
            targetHighpass = 10f;
        }
    }
}
