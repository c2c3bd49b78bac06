/*
 * Covers the arena, endless and tutorial modes with hand-built scenes. Arena loads scene 13 and
 * puts ArenaScript on a trigger 50 units below the floor, with one enemy prefab, one spawn point,
 * a player holder and a spawn curve. Tests then step time to watch the countdown, wave sizes,
 * respawn after a fall and clean-up on death. Static flags on Timer, PlayerHealth, finalroom and
 * EnemiesCount carry state between the scripts and the assertions, so every test begins with
 * EngineHost.Reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ModeTests
{
    // The arena scene: its kill zone under the floor holds ArenaScript; waves grow by 2 + 2 × wave.
    static ArenaScript Arena(int wave)
    {
        PlayerHealth.Restart();
        PlayerHealth.Health = 100;
        // Timer.infRoom carries the wave number into the arena, and the timer starts off so its
        // activation can be observed.
        Timer.infRoom = wave;
        Timer.timeractive = false;
        EngineHost.LoadScene(13);
        var music = new GameObject("Music") { tag = "Music" };
        music.AddComponent<AudioSource>();
        music.AddComponent<SoundtrackManager>().Set("musicMixer", new UnityEngine.Audio.AudioMixer());
        var enemy = EngineHost.Prefab("Enemy");
        enemy.tag = "Enemy";
        var player = EngineHost.Prefab("PlayerHolder");
        var body = new GameObject("Player") { tag = "Player" };
        body.transform.SetParent(player.transform);
        body.AddComponent<BoxCollider>();
        body.AddComponent<Rigidbody>().isKinematic = true;
        var spawns = new GameObject("spawns");
        new GameObject("spawn").transform.SetParent(spawns.transform);
        var start = new GameObject("start").transform;
        // The player is expected to be placed here at start and to return here after falling.
        start.position = new Vector3(0, 10, 0);
        var zone = new GameObject("Arena");
        // Placed 50 units below the floor, the trigger catches a player who falls out of the
        // arena.
        zone.transform.position = new Vector3(0, -50, 0);
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<ArenaScript>().Set("Enemies", new[] { enemy }).Set("spawnHolder", spawns).Set("playerPrefab", player)
            .Set("enemiesHolder", new GameObject("enemies")).Set("spawnPointPlayer", start).Set("MaxEnemies", 2)
            .Set("newmaterials", new[] { new Material((Shader)null) }).Set("arena", new GameObject().AddComponent<MeshRenderer>())
            .Set("arenaType", new[] { new GameObject("type") }).Set("spawnCurve", new AnimationCurve(new Keyframe(0, 0.5f, 2, 2), new Keyframe(20, 40.5f, 2, 2)));
    }

    [Fact]
    public void ArenaWaveSpawnsAfterTheCountdownAndClearsIntoTheNextWave()
    {
        EngineHost.Reset();
        Arena(2);
        EngineHost.Step();
        Assert.Equal(new Vector3(0, 10, 0), GameObject.FindWithTag("Player").transform.position);
        // Setting up the arena raises defFirst and nextlevel; nextlevel is cleared so a later true
        // can only come from the wave clear.
        Assert.True(Timer.defFirst && finalroom.nextlevel);
        finalroom.nextlevel = false;
        Assert.True(GameObject.Find("type").activeSelf);
        // The countdown holds the timer off at 2.9 s and starts it by 3.1 s, when wave 2 spawns 2
        // + 2×2 = 6 enemies.
        EngineHost.Seconds(2.9f);
        Assert.False(Timer.timeractive);
        EngineHost.Seconds(0.2f);
        Assert.True(Timer.timeractive);
        Assert.False(PlayerHealth.infHp);
        Assert.Equal(6, EnemiesCount.encount);
        EngineHost.Seconds(5);
        Assert.Equal(6, GameObject.FindGameObjectsWithTag("Enemy").Length);

        // Forcing the count to 0 stands for a cleared wave. The clear grants infinite health at
        // once and sets nextlevel only after about a second.
        EnemiesCount.encount = 0;
        EngineHost.Step();
        Assert.True(PlayerHealth.infHp);
        Assert.False(finalroom.nextlevel);
        EngineHost.Seconds(1.1f);
        Assert.True(finalroom.nextlevel);
    }

    [Fact]
    public void WavesGrowAlongTheCurveUpToTheCap()
    {
        EngineHost.Reset();
        foreach (var (wave, enemies) in new[] { (0, 2), (5, 12), (30, 32) })
        {
            // maxEnCount is set before the countdown ends, so each wave's size is read with the 30
            // cap in place.
            Arena(wave).maxEnCount = 30;
            EngineHost.Seconds(3.1f);
            Assert.Equal(enemies, EnemiesCount.encount);
        }
    }

    [Fact]
    public void FallenPlayerReturnsToTheSpawnAndDeathClearsTheEnemies()
    {
        EngineHost.Reset();
        Arena(0);
        EngineHost.Step();
        Transform body = GameObject.FindWithTag("Player").transform;
        // At y -50 the player is inside the kill zone and is expected back at the start point
        // within three frames.
        body.position = new Vector3(0, -50, 0);
        EngineHost.Frames(3);
        Assert.Equal(new Vector3(0, 10, 0), body.position);

        GameObject enemies = GameObject.Find("enemies");
        PlayerHealth.Health = 0;
        EngineHost.Step();
        // Destroyed Unity objects compare as false, so this checks that death removed the enemies
        // holder.
        Assert.False(enemies);
    }

    [Fact]
    public void EndlessIntroShowsOnlyBeforeTheFirstLoop()
    {
        EngineHost.Reset();
        // The intro shows only in scene 2 with infRoom -1; loop 0, or any other scene, keeps it
        // hidden.
        foreach (var (scene, loop, shown) in new[] { (2, -1, true), (2, 0, false), (3, -1, false) })
        {
            EngineHost.LoadScene(scene);
            Timer.infRoom = loop;
            var intro = new GameObject("intro");
            intro.SetActive(false);
            new GameObject("first").AddComponent<endlessModeFirst>().Set("endless", intro);
            EngineHost.Step();
            Assert.Equal(shown, intro.activeSelf);
        }
    }

    [Fact]
    public void TutorialExitMarksItCompleteAndGoesOnToFloorOneThenToTheMenu()
    {
        EngineHost.Reset();
        pausemenu.GameIsPaused = true;
        PlayerHealth.GameIsRestarted = Cursor.visible = false;
        // Two passes through the tutorial exit: the first goes to scene 3, and the second, with
        // completion already stored, goes to the menu (0) and flags GameIsRestarted.
        foreach (int next in new[] { 3, 0 })
        {
            EngineHost.LoadScene(1);
            var fade = new GameObject("Transition").AddComponent<Animator>();
            var exit = new GameObject("Exit");
            exit.AddComponent<BoxCollider>().isTrigger = true;
            exit.AddComponent<TutorialRoom>().Set("transition", fade);
            var player = new GameObject("Player") { tag = "Player" };
            // At x 5 the player is outside the exit's unit-sized trigger, so nothing must fire
            // until it moves to the origin.
            player.transform.position = new Vector3(5, 0, 0);
            player.AddComponent<BoxCollider>();
            player.AddComponent<Rigidbody>().isKinematic = true;
            EngineHost.Step();
            Assert.False(fade.GetBool("end"));
            player.transform.position = Vector3.zero;
            EngineHost.Frames(3);
            Assert.True(fade.GetBool("end"));
            EngineHost.Seconds(1);
            Assert.Equal(next, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorialComplete_EA"));
            Assert.Equal(next == 0, PlayerHealth.GameIsRestarted);
        }
        // Leaving the tutorial is expected to unpause the game and show the cursor.
        Assert.False(pausemenu.GameIsPaused);
        Assert.True(Cursor.visible);
    }
}
