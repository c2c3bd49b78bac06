/*
 * Plays named sound effects through a pool of AudioSources assigned in the inspector. Awake loads
 * the clips from Resources into static fields, so PlaySound needs a SoundManager that has already
 * woken. Each PlaySound call takes the next pooled source in round-robin order, sets its pitch,
 * maps the name to a clip and fires it as a one-shot, then sets that source's volume. Static code
 * reaches the pool through Singleton.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static AudioClip DamageHit, PickupItem, Slider, Re, Re2, Kill, FHit, Hit,Expl, GmOv, Land, Pun, zom_in, zom_out;
    public static AudioClip Open,Dash, Drop, GunSW, critSound, skipReload, cantSwap, Mult, typer, Re3, roomCleared_clip;


    /// <summary>
    /// Cached on the first Singleton call; FindObjectOfType searches again only while this is null
    /// or the cached object has been destroyed.
    /// </summary>
    private static SoundManager instance;
    /// <summary>
    /// Slot in audioSrc_pool that was handed out last; shared by every caller because it is static.
    /// </summary>
    private static int index;


    public static SoundManager Singleton()
    {
        if (!instance)
        {
            instance = FindObjectOfType<SoundManager>();
        }
        return instance;
    }

    private void Awake()
    {
        // Each name is a path inside a Resources folder; an asset that is not found leaves its
        // field null.
        DamageHit = Resources.Load<AudioClip>("DamageHit");
        PickupItem = Resources.Load<AudioClip>("Pickup");
        Slider = Resources.Load<AudioClip>("Slide");
        Re = Resources.Load<AudioClip>("ReloadPistol");
        Re2 = Resources.Load<AudioClip>("SMGReload");
        Re2 = Resources.Load<AudioClip>("SMGReload");
        Re3 = Resources.Load<AudioClip>("silencer_reload");
        Kill = Resources.Load<AudioClip>("Kill");
        Hit = Resources.Load<AudioClip>("Hit");
        FHit = Resources.Load<AudioClip>("Hitmarker");
        Expl = Resources.Load<AudioClip>("Explosion");
        GmOv = Resources.Load<AudioClip>("GameOver");
        Land = Resources.Load<AudioClip>("Jump");
        Pun = Resources.Load<AudioClip>("Punch");
        zom_in = Resources.Load<AudioClip>("z_in");
        zom_out = Resources.Load<AudioClip>("z_out");
        Open = Resources.Load<AudioClip>("open_door");
        Dash = Resources.Load<AudioClip>("air_dash");
        Drop = Resources.Load<AudioClip>("drop_sound");
        GunSW = Resources.Load<AudioClip>("gunSwitch");
        critSound = Resources.Load<AudioClip>("crit");
        skipReload = Resources.Load<AudioClip>("skipReload");
        cantSwap = Resources.Load<AudioClip>("cantSwap");
        Mult = Resources.Load<AudioClip>("mult");
        typer = Resources.Load<AudioClip>("typewrite");
        roomCleared_clip = Resources.Load<AudioClip>("roomCleared");



    }

    private static AudioSource GetAudioSource()
    {
        // Increments before reading, so the first call returns slot 1. With a pool of 3 the slots
        // go 1, 2, 0, 1, and so on, spreading successive sounds over the sources.
        index++;
        if (index >= Singleton().audioSrc_pool.Length)
        {
            index = 0;
        }
        return Singleton().audioSrc_pool[index];
    }

    public AudioSource[] audioSrc_pool;
    public static void PlaySound(string clip, float pitch = 1, bool randomizePitch = true)
    {
        AudioSource audioSrc = GetAudioSource();

        // Default jitter of up to 5% either way: a requested pitch of 1 becomes 0.95 to 1.05, and
        // 2 becomes 1.9 to 2.1. Pass false to get the exact pitch.
        if (randomizePitch)
            pitch *= Random.Range(0.95f, 1.05f);

        audioSrc.pitch = pitch;

        // A name not listed here falls to default and plays nothing, but a pool slot has still
        // been used and its pitch changed.
        switch (clip)
        {
            case "Damage":
                audioSrc.PlayOneShot(DamageHit);
                audioSrc.volume = 0.4f;
                break;
            case "Pick":
                audioSrc.PlayOneShot(PickupItem);
                audioSrc.volume = 0.7f;
                break;
            case "SlideSound":
                audioSrc.PlayOneShot(Slider);
                audioSrc.volume = 1f;
                break;
            case "Reload":
                audioSrc.PlayOneShot(Re);
                audioSrc.volume = 1.1f;
                break;

            case "ReloadSMG":
                audioSrc.PlayOneShot(Re2);
                audioSrc.volume = 0.3f;
                break;
            case "SilenceReload":
                audioSrc.PlayOneShot(Re3);
                audioSrc.volume = 0.5f;
                break;
            case "Kil":
                audioSrc.PlayOneShot(Kill);
                audioSrc.volume = 0.7f;
                break;
            case "FinHit":
                audioSrc.PlayOneShot(FHit);
                audioSrc.volume = 1f;
                break;
            case "Hit":
                audioSrc.PlayOneShot(Hit);
                audioSrc.volume = 0.6f;
                break;
            case "Explosion":
                audioSrc.PlayOneShot(Expl);
                audioSrc.volume = 0.8f;
                break;
            case "GameOver":
                // This case and open skip playback when no source comes back from the pool.
                if (audioSrc != null)
                {
                    audioSrc.PlayOneShot(GmOv);
                    audioSrc.volume = 0.5f;
                }
                break;
            case "LandSound":
                audioSrc.PlayOneShot(Land);
                audioSrc.volume = 0.7f;
                break;
            case "Punch":
                // No volume is set here, so the clip plays at whatever volume this pooled source
                // kept from its previous sound.
                audioSrc.PlayOneShot(Pun);
                break;
            case "z_in":
                audioSrc.PlayOneShot(zom_in);
                audioSrc.volume = 0.2f;
                break;
            case "z_out":
                audioSrc.PlayOneShot(zom_out);
                audioSrc.volume = 0.1f;
                break;
            case "dash":
                audioSrc.PlayOneShot(Dash);
                audioSrc.volume = 1.8f;
                break;
            case "drop":
                audioSrc.PlayOneShot(Drop);
                audioSrc.volume = 1.5f;
                break;
            case "open":
                if (audioSrc != null)
                {
                    audioSrc.PlayOneShot(Open);
                    audioSrc.volume = 2f;
                }
                break;
            case "switch":
                audioSrc.PlayOneShot(GunSW);
                audioSrc.volume = 1f;
                break;
            case "crit":
                audioSrc.PlayOneShot(critSound);
                audioSrc.volume = 1f;
                break;
            case "skip":
                audioSrc.PlayOneShot(skipReload);
                audioSrc.volume = 0.9f;
                break;
            case "noSwap":
                audioSrc.PlayOneShot(cantSwap);
                audioSrc.volume = 1f;
                break;
            case "mult":
                audioSrc.PlayOneShot(Mult);
                audioSrc.volume = 0.2f;
                break;
            case "type":
                audioSrc.PlayOneShot(typer);
                audioSrc.volume = 0.6f;
                break;
            case "roomCleared":
                // Unlike the other cases, the volume is set before the clip starts.
                audioSrc.volume = 1f;
                audioSrc.PlayOneShot(roomCleared_clip);
                break;
            default:
                break;
        }
    }
}
