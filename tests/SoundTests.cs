/*
 * Checks music choice, sound effects and pause audio. Each scene loads a scene index, places a
 * Music-tagged AudioSource with a SoundtrackManager and a new AudioMixer, and steps frames. music
 * and mixer are shared statics that Scene replaces each time, and Playing reports the clip name,
 * or null when silent. Box builds trigger volumes, or solid kinematic bodies when trigger is
 * false, for the enter and exit checks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SoundTests
{
    static AudioSource music;
    static AudioMixer mixer;

    static GameObject Box(string name, Vector3 at, bool trigger = true, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        // A solid box gets a kinematic body so trigger events fire against it without physics
        // moving it.
        if (!trigger) go.AddComponent<Rigidbody>().isKinematic = true;
        return go;
    }

    static void Scene(int index)
    {
        EngineHost.Reset();
        EngineHost.LoadScene(index);
        // These statics decide whether music starts or stops and they survive between tests, so
        // each scene clears them.
        SoundtrackManager.already_playing = SoundtrackManager.music_stop = pausemenu.GameIsPaused = PlayerHealth.rushMode = false;
        var go = new GameObject("Music") { tag = "Music" };
        music = go.AddComponent<AudioSource>();
        go.AddComponent<SoundtrackManager>().Set("musicMixer", mixer = new AudioMixer());
        EngineHost.Step();
    }

    static string Playing() => music.isPlaying ? music.clip.name : null;

    [Fact]
    public void LeavingTheStartRoomStartsTheSceneMusicAndEffectsPlayByName()
    {
        Scene(2);
        var room = Box("StartRoom", Vector3.zero);
        room.AddComponent<MeshRenderer>();
        room.AddComponent<invincibleroom>();
        GameObject player = Box("Player", Vector3.zero, false, "Player");
        var pool = new GameObject("Sounds").AddComponent<SoundManager>();
        AudioSource Src() => pool.gameObject.AddComponent<AudioSource>();
        pool.audioSrc_pool = new[] { Src(), Src(), Src() };
        EngineHost.Frames(3);
        // While the player stands in the start room no music plays; moving the player out to x 10
        // starts scene 2's track.
        Assert.Null(Playing());

        player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frames(3);
        Assert.Equal("track_inf", Playing());

        // An unknown name plays nothing, so of the three requests only two sources play, at
        // volumes 0.7 and 0.8.
        SoundManager.PlaySound("Kil");
        SoundManager.PlaySound("nothing");
        SoundManager.PlaySound("Explosion");
        AudioSource[] playing = System.Array.FindAll(pool.audioSrc_pool, s => s.isPlaying);
        Assert.Equal(2, playing.Length);
        Assert.Contains(playing, s => s.volume == 0.7f);
        Assert.Contains(playing, s => s.volume == 0.8f);
    }

    [Fact]
    public void MusicFollowsTheSavedTrackThenTheSceneAndMode()
    {
        Scene(5);
        // A saved track 7 plays Relic, and an unknown 9 leaves Relic playing. Once music_stop ends
        // it, PlayMusic with 9 still saved falls back to Deadway for scene 5.
        PlayerPrefs.SetInt("CustomTrack", 7);
        SoundtrackManager.PlayMusic();
        Assert.Equal("Relic", Playing());
        PlayerPrefs.SetInt("CustomTrack", 9);
        SoundtrackManager.PlayMusic();
        Assert.Equal("Relic", Playing());

        SoundtrackManager.music_stop = true;
        EngineHost.Step();
        Assert.Null(Playing());
        SoundtrackManager.PlayMusic();
        Assert.Equal("Deadway", Playing());

        SoundtrackManager.music_stop = true;
        // Scene 13 with a saved 6 plays track_inf2. Back in scene 5 with no saved track, rushMode
        // picks track_rush.
        EngineHost.LoadScene(13);
        EngineHost.Step();
        PlayerPrefs.SetInt("CustomTrack", 6);
        SoundtrackManager.PlayMusic();
        Assert.Equal("track_inf2", Playing());

        SoundtrackManager.music_stop = true;
        EngineHost.LoadScene(5);
        EngineHost.Step();
        PlayerPrefs.DeleteKey("CustomTrack");
        PlayerHealth.rushMode = true;
        SoundtrackManager.PlayMusic();
        Assert.Equal("track_rush", Playing());
    }

    [Fact]
    public void PauseRaisesTheHighPassAndPausesWorldSounds()
    {
        Scene(3);
        var world = new GameObject("Fan").AddComponent<AudioSource>();
        world.clip = new AudioClip();
        world.loop = true;
        world.gameObject.AddComponent<DisableAudioWhenPaused>();
        EngineHost.Step();
        Assert.True(world.isPlaying);

        pausemenu.GameIsPaused = true;
        EngineHost.Step();
        // One paused step puts the highpass strictly between 10 and 1000, so it ramps. After four
        // seconds it reaches 1000, and one step after unpausing it is back at 10 and the world
        // sound resumes.
        Assert.True(mixer.GetFloat("highpass", out float first) && first > 10f && first < 1000f);
        Assert.False(world.isPlaying);
        EngineHost.Seconds(4);
        mixer.GetFloat("highpass", out float full);
        Assert.Equal(1000f, full);

        pausemenu.GameIsPaused = false;
        EngineHost.Step();
        mixer.GetFloat("highpass", out float back);
        Assert.Equal(10f, back);
        Assert.True(world.isPlaying);
    }

    [Fact]
    public void JukeboxCyclesTracksWithEOnlyInsideAndSavesTheChoice()
    {
        EngineHost.Reset();
        // A saved index of 2 shows Three at the start, and E does nothing while the player is
        // outside at x 10.
        PlayerPrefs.SetInt("CustomTrack", 2);
        GameObject box = Box("Jukebox", Vector3.zero);
        var juke = box.AddComponent<CustomTrackManager>();
        juke.trackNames = new[] { "One", "Two", "Three" };
        juke.tracks = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
        juke.player = box.AddComponent<AudioSource>();
        juke.trackDisplay = new GameObject("Label").AddComponent<TextMeshPro>();
        GameObject player = Box("Player", new Vector3(10, 0, 0), false, "Player");
        EngineHost.Step();
        Assert.Equal("Three", juke.trackDisplay.text);
        EngineHost.Press(KeyCode.E);
        Assert.Equal("Three", juke.trackDisplay.text);

        player.transform.position = Vector3.zero;
        // After 1.1 s inside, the jukebox blocks weapon switching and stays silent. E then wraps
        // the index from 2 to 0, saves it and starts playing.
        EngineHost.Seconds(1.1f);
        Assert.True(WeaponSwitch.isInSwitchBlockingArea);
        Assert.False(juke.player.isPlaying);
        EngineHost.Press(KeyCode.E);
        Assert.Equal("One", juke.trackDisplay.text);
        Assert.Equal(0, PlayerPrefs.GetInt("CustomTrack"));
        Assert.True(juke.player.isPlaying);

        player.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frames(3);
        // Leaving clears the switch block, and E is ignored again.
        Assert.False(WeaponSwitch.isInSwitchBlockingArea);
        EngineHost.Press(KeyCode.E);
        Assert.Equal("One", juke.trackDisplay.text);
    }

    [Fact]
    public void BarrelSoundsWhenThePlayerOrALegTouchesIt()
    {
        EngineHost.Reset();
        GameObject barrel = Box("Barrel", Vector3.zero);
        var sound = barrel.AddComponent<AudioSource>();
        sound.clip = new AudioClip();
        sound.playOnAwake = false;
        barrel.AddComponent<ObjectTouchScript>();
        // A plain solid crate does not sound the barrel; a box tagged Leg does.
        Box("Crate", Vector3.zero, false);
        EngineHost.Frames(3);
        Assert.False(sound.isPlaying);
        Box("Leg", Vector3.zero, false, "Leg");
        EngineHost.Frames(3);
        Assert.True(sound.isPlaying);
    }
}
