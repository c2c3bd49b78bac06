/*
 * Drives the player controller, level gadgets, health system and damage overlay through the
 * EngineHost simulation, then checks the results frame by frame. Player() rebuilds a whole floor
 * scene for each test and stores the player's body, camera and hands in static fields. The Pitch
 * and Rise helpers and the asserts read those fields. Health() adds the health bar, HUD and
 * PlayerHealth to that scene, and Drain wraps Health() to measure the loss over four seconds.
 * Tests move the player by holding keys or setting axes, then advance time with Step, Frames or
 * Seconds before asserting. The game keeps much of its state in static fields, so the builders
 * reset or set those statics before the scene runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// Player() assigns these each time it builds a scene, and the helpers and asserts read them,
    /// so a test must build its scene before touching them.
    /// </summary>
    static Rigidbody rb;
    static Transform cam, hands;
    /// <summary>
    /// Only Health() sets these two, to the low-HP overlay and the extra-life icon.
    /// </summary>
    static GameObject low, icon;
    static HealthBar bar;
    static HealthUI hud;

    /// <summary>
    /// Creates a named GameObject, optionally under a parent, and returns the added component; with
    /// a null parent the object sits at the scene root.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Returns a GameObject that starts inactive, so a test can see whether the game code switches
    /// it on.
    /// </summary>
    static GameObject Off(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    // The player as a floor scene holds it: Holder/Player on a floor, the camera rig, binds and sounds.
    static PlayerMovement Player()
    {
        // Static values outlive a test, so the engine, health, combo list, speed boost and pause
        // flag are cleared before the new scene is built.
        EngineHost.Reset();
        PlayerHealth.Restart();
        PlayerMovement.speedAction.Clear();
        PlayerMovement.speedBoostValue = 0f;
        pausemenu.GameIsPaused = false;
        var sound = Add<SoundManager>("Sound");
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        var menu = Add<pausemenu>("PauseMenu");
        menu.enabled = false;
        // Makes one object per bind name, each holding a child Text named Label; ConvertAll gives
        // the menu the parent of each label, which is the object named after the bind.
        menu.Set("keybindButtons", System.Array.ConvertAll("UP DOWN LEFT RIGHT SLIDE JUMP KICK DASH SHOOT RELOAD SCOPE NEXTGUN PREVGUN RESET".Split(), k => Add<Text>("Label", Add<Transform>(k)).transform.parent.gameObject));
        Add<KeybindManager>("Binds");
        // A 400 by 400 box centred half a unit down puts its top face at y = 0, so the player
        // placed at y = 1 starts standing on it.
        var floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(400, 1, 400);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        // The body sits under a Holder root; that root is the playerPrefab that the small-player
        // perk scales and that moving pads take as a child.
        var root = Add<Transform>("Holder");
        var p = new GameObject("Player");
        p.tag = "Player";
        p.transform.SetParent(root);
        p.transform.position = new Vector3(0, 1, 0);
        rb = p.AddComponent<Rigidbody>();
        p.AddComponent<CapsuleCollider>();
        p.AddComponent<AudioSource>();
        // MoveCamera makes the main camera follow the player. The view camera, its tilt and the
        // delayed hands hang under it, and the view test later finds the view camera as the main
        // camera's first child.
        var main = Add<Camera>("Main Camera");
        main.tag = "MainCamera";
        cam = main.transform;
        var move = main.gameObject.AddComponent<MoveCamera>();
        move.target = p.transform;
        var view = Add<Camera>("View", cam).gameObject.AddComponent<FPSViewCamera>();
        view.worldCamera = main;
        view.gameObject.AddComponent<camTilt>();
        var delay = Add<Delay>("Hands", view.transform);
        delay.maxHandAmount = 0.03f;
        hands = delay.transform;
        var pm = p.AddComponent<PlayerMovement>();
        // MovementHolder gets the hands' own animator and the movement component; the view test
        // reads that same animator's bools.
        hands.gameObject.AddComponent<MovementHolder>().Set("m_animator", hands.gameObject.AddComponent<Animator>()).Set("player", pm);
        pm.RunWalk = new GameObject("RunWalk", typeof(Animator));
        pm.CameraAnim = new GameObject("CameraAnim", typeof(Animator));
        pm.JumpStump = Off("JumpStump");
        pm.playerCam = cam;
        pm.orientation = Add<Transform>("Orientation", p.transform);
        pm.playerPrefab = root.gameObject;
        pm.m_SlideParticle = EngineHost.Prefab("SlideParticle");
        pm.StumpEffect = EngineHost.Prefab("StumpEffect");
        pm.speedMultText = Add<TextMeshProUGUI>("SpeedMult");
        pm.speedActionDisplay = Add<TextMeshProUGUI>("SpeedActions");
        pm.timeLeft = Add<Slider>("TimeLeft");
        pm.speed_animator = Add<Animator>("SpeedAnim");
        pm.speedStatus = new GameObject("SpeedStatus");
        pm.speedMultDisp = new GameObject("SpeedDisplay");
        pm.sliding_ps = Add<ParticleSystem>("SlideFx");
        // Layer mask 1 selects only the Default layer, which is the layer the floor gets as a new
        // object.
        pm.whatIsGround = 1;
        // These fields are assigned by name through Set. The falling and slam tests expect the -50
        // maxFallSpeed as the vertical velocity, and slideForce 30 matches the 28 to 31 speed in
        // the air-slide test.
        pm.Set("Leg", new GameObject("Leg")).Set("doubleLeg", new GameObject("DoubleLeg")).Set("moveCamera", move)
            .Set("jumpForce", 3f).Set("slideForce", 30f).Set("fallSpeed", -10f).Set("maxFallSpeed", -50f);
        return pm;
    }

    /// <summary>
    /// Builds a trigger box at a world position, names it after the component type and adds that
    /// component; the tests place gadgets for the player to walk into this way.
    /// </summary>
    static T Zone<T>(Vector3 at, Vector3 size) where T : Component
    {
        var box = Add<BoxCollider>(typeof(T).Name);
        box.isTrigger = true;
        box.size = size;
        box.transform.position = at;
        return box.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Gives the camera pitch in degrees from -180 to 180: DeltaAngle turns a raw local x angle of
    /// 346 into -14.
    /// </summary>
    static float Pitch => Mathf.DeltaAngle(0, cam.localEulerAngles.x);

    /// <summary>
    /// Steps sixty times per requested second, so 0.5 gives 30 steps, and returns the highest
    /// vertical velocity seen. Because the start value is -99, a result of 0 or less means the
    /// vertical velocity never went above zero.
    /// </summary>
    static float Rise(float seconds)
    {
        float top = -99;
        for (int i = 0; i < seconds * 60; i++)
        {
            EngineHost.Step();
            top = Mathf.Max(top, rb.velocity.y);
        }
        return top;
    }

    [Fact]
    public void WalksLooksAndJumpsWithTheBoundKeys()
    {
        var pm = Player();
        EngineHost.Hold(KeyCode.W);
        EngineHost.Seconds(1);
        // One second of W carries the player 10 to 30 units forward.
        Assert.InRange(rb.transform.position.z, 10, 30);
        // One step at Mouse X 50 should turn the orientation to a yaw of 70 degrees; the third
        // argument of Assert.Equal is a count of decimal places, not a tolerance.
        EngineHost.SetAxis("Mouse X", 50);
        EngineHost.Step();
        EngineHost.SetAxis("Mouse X", 0);
        Assert.Equal(70, pm.orientation.eulerAngles.y, 1);
        // With the new heading, W now carries the player along +x.
        EngineHost.Seconds(1);
        Assert.True(rb.transform.position.x > 10);
        EngineHost.Hold(KeyCode.Space);
        EngineHost.Seconds(0.3f);
        Assert.True(rb.transform.position.y > 3);
        // While the player rises, the camera must stay within two units of a point one unit above
        // the body.
        Assert.True(Vector3.Distance(cam.position, rb.transform.position + Vector3.up) < 2);
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        Player();
        // The player is dropped from 30 units with Space held. It shows no upward velocity while
        // falling, then lands within the next 1.5 seconds and the held key jumps it.
        rb.transform.position = new Vector3(0, 30, 0);
        EngineHost.Hold(KeyCode.Space);
        Assert.True(Rise(0.5f) <= 0);
        Assert.True(Rise(1.5f) > 15);
    }

    [Fact]
    public void MouseLookFollowsSensitivityAndInvertAndStopsAtStraightUpOrDown()
    {
        var pm = Player();
        // Mouse Y stays at 10 for every later step, so each step adds to the pitch. It reads -14,
        // then 0 once yaxis inverts the next step's +14, then -14 again once AxisDebuff flips the
        // sign back.
        EngineHost.SetAxis("Mouse Y", 10);
        EngineHost.Step();
        Assert.Equal(-14, Pitch, 1);
        pm.yaxis = true;
        EngineHost.Step();
        Assert.Equal(0, Pitch, 1);
        PlayerMovement.AxisDebuff = -1;
        EngineHost.Step();
        Assert.Equal(-14, Pitch, 1);
        // At sensitivity 700 one step would turn well past straight down, and the pitch is held at
        // 89.9. AxisDebuff is static and Player() does not reset it, so the test sets it back to 1
        // here.
        pm.sensitivity = 700;
        PlayerMovement.AxisDebuff = 1;
        EngineHost.Step();
        Assert.Equal(89.9f, Pitch, 1);
    }

    [Fact]
    public void SlideKeepsMomentumLowUntilReleasedButNotWhileJumpIsHeld()
    {
        var pm = Player();
        EngineHost.Hold(KeyCode.W);
        EngineHost.Seconds(1);
        EngineHost.Release(KeyCode.W);
        // Sliding squashes the body to a scale of (1.5, 0.5, 1), keeps the forward speed above 10
        // and drops the camera below 0.5.
        EngineHost.Hold(KeyCode.LeftControl);
        EngineHost.Seconds(0.3f);
        Assert.True(pm.crouching);
        Assert.Equal(new Vector3(1.5f, 0.5f, 1), rb.transform.localScale);
        Assert.True(rb.velocity.z > 10);
        Assert.True(cam.position.y < 0.5f);
        // Releasing the slide key restores the scale and stops the body dead.
        EngineHost.Release(KeyCode.LeftControl);
        EngineHost.Seconds(0.3f);
        Assert.False(pm.crouching);
        Assert.Equal(Vector3.one, rb.transform.localScale);
        Assert.Equal(Vector3.zero, rb.velocity);
        // With Space and the slide key both held in the same step, no crouch starts.
        EngineHost.Hold(KeyCode.Space);
        EngineHost.Hold(KeyCode.LeftControl);
        EngineHost.Step();
        Assert.False(pm.crouching);
    }

    [Fact]
    public void SlideKeyInTheAirSlidesLowAndSlamsHighThenTheNextJumpIsStronger()
    {
        var pm = Player();
        EngineHost.Hold(KeyCode.W);
        EngineHost.Hold(KeyCode.Space);
        // Four frames of jump put the player in the air, where a tap of the slide key sets the
        // forward speed to about the slideForce of 30.
        EngineHost.Frames(4);
        EngineHost.Release(KeyCode.Space);
        EngineHost.Press(KeyCode.LeftControl);
        EngineHost.Frames(3);
        Assert.InRange(rb.velocity.z, 28, 31);
        EngineHost.Seconds(1);
        // A second jump, then the slide key after 0.3 s slams the player. The vertical velocity
        // becomes -50 at once, the landing shows JumpStump, and the next jump peaks at 21 to 24
        // units per second.
        EngineHost.Hold(KeyCode.Space);
        EngineHost.Frames(4);
        EngineHost.Release(KeyCode.Space);
        EngineHost.Seconds(0.3f);
        EngineHost.Press(KeyCode.LeftControl);
        Assert.Equal(-50, rb.velocity.y);
        EngineHost.Seconds(0.1f);
        Assert.True(pm.JumpStump.activeSelf);
        EngineHost.Hold(KeyCode.Space);
        Assert.InRange(Rise(0.1f), 21, 24);
    }

    [Fact]
    public void DashBurstsAlongTheLookOrTheKeysThenWaitsForTheCooldown()
    {
        Player();
        // A dash from standing gives exactly 120 along the look direction and stops dead 0.15 s
        // later. A second press within the cooldown moves nothing, and after another 0.5 s a dash
        // with D held goes along +x.
        EngineHost.Seconds(0.2f);
        EngineHost.Press(KeyCode.LeftShift);
        Assert.Equal(new Vector3(0, 0, 120), rb.velocity);
        EngineHost.Seconds(0.15f);
        Assert.Equal(Vector3.zero, rb.velocity);
        float z = rb.transform.position.z;
        EngineHost.Press(KeyCode.LeftShift);
        EngineHost.Seconds(0.2f);
        Assert.Equal(z, rb.transform.position.z, 2);
        EngineHost.Seconds(0.5f);
        EngineHost.Hold(KeyCode.D);
        EngineHost.Press(KeyCode.LeftShift);
        Assert.Equal(new Vector3(120, 0, 0), rb.velocity);
    }

    [Fact]
    public void SpeedComboRisesForEachNewActionUpToDoubleAndDecays()
    {
        var pm = Player();
        EngineHost.Frames(2);
        // Before any action the combo display is hidden.
        Assert.False(pm.speedMultDisp.activeSelf);
        // The repeated KILL counts once. The combo reads x1.2 and KILL is listed once, followed by
        // two blank lines that fill three slots.
        pm.CheckSpeedMult("KILL");
        pm.CheckSpeedMult("KILL");
        EngineHost.Frames(2);
        Assert.Equal("x1.2", pm.speedMultText.text);
        Assert.Equal("+ KILL \n \n", pm.speedActionDisplay.text);
        Assert.True(pm.speedMultDisp.activeSelf);
        // After nine idle seconds the combo is back at x1, the display is hidden and the static
        // action list is empty.
        EngineHost.Seconds(9);
        Assert.Equal("x1", pm.speedMultText.text);
        Assert.False(pm.speedMultDisp.activeSelf);
        Assert.Empty(PlayerMovement.speedAction);
        // Five distinct actions, with HEADSHOT given twice, reach the x2 cap shown in yellow, and
        // the list shows the three newest with the newest first. The expected texts fit a step of
        // 0.2 per new action: one action gives 1.2 and five give 2.0.
        foreach (string action in new[] { "HEADSHOT", "HEADSHOT", "KICK", "SLIDE", "DASH", "KILL" }) pm.CheckSpeedMult(action);
        EngineHost.Frames(2);
        Assert.Equal("x2", pm.speedMultText.text);
        Assert.Equal(Color.yellow, pm.speedMultText.color);
        Assert.Equal("+ KILL \n+ DASH \n+ SLIDE", pm.speedActionDisplay.text);
        // After 2.6 s the combo has decayed to x1.9, and at that value the text is white again.
        EngineHost.Seconds(2.6f);
        Assert.Equal("x1.9", pm.speedMultText.text);
        Assert.Equal(Color.white, pm.speedMultText.color);
    }

    [Fact]
    public void MovementPerksApplyWhenTheFloorStarts()
    {
        var pm = Player();
        // These perks are static flags that take effect when the floor starts. Low gravity sets
        // gravity y to -5, the small perk scales the Holder to 0.75, always-forward moves the
        // player with no key held, and doubleLeg swaps which leg object is active.
        PlayerMovement.lowGravity = PlayerMovement.playerSmallDebuff = PlayerMovement.alwaysForwardDebuff = NextRoom.doubleLeg = true;
        PlayerHealth.infHp = false;
        EngineHost.Seconds(1);
        Assert.Equal(-5, Physics.gravity.y);
        Assert.Equal(new Vector3(0.75f, 0.75f, 0.75f), pm.playerPrefab.transform.localScale);
        Assert.True(rb.transform.position.z > 5);
        Assert.True(pm.Get<GameObject>("doubleLeg").activeSelf);
        Assert.False(pm.Get<GameObject>("Leg").activeSelf);
    }

    [Fact]
    public void ViewTiltsSwaysAndWidensWithTheInput()
    {
        Player();
        var view = cam.GetChild(0).GetComponent<Camera>();
        var anim = hands.GetComponent<Animator>();
        EngineHost.Step();
        // The field of view is under 10 just after the first step and above 20 after a second of
        // strafing right. Strafing also gives a -5 degree roll, sways the hands toward -x and sets
        // the Right bool. A second after release the roll is 0 and Stay replaces Right.
        Assert.True(view.fieldOfView < 10);
        EngineHost.Hold(KeyCode.D);
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Seconds(1);
        Assert.Equal(-5, Mathf.DeltaAngle(0, view.transform.localEulerAngles.z), 1);
        Assert.True(hands.localPosition.x < -0.01f);
        Assert.True(anim.GetBool("Right"));
        Assert.True(view.fieldOfView > 20);
        EngineHost.Release(KeyCode.D);
        EngineHost.SetAxis("Horizontal", 0);
        EngineHost.Seconds(1);
        Assert.Equal(0, Mathf.DeltaAngle(0, view.transform.localEulerAngles.z), 1);
        Assert.True(anim.GetBool("Stay"));
        Assert.False(anim.GetBool("Right"));
    }

    /// <summary>
    /// Builds a 4 by 0.5 by 4 trigger pad with bounce 30 and its own AudioSource and clip; the
    /// launch test expects that source to be playing.
    /// </summary>
    static JumpPad Pad(Vector3 at)
    {
        var pad = Zone<JumpPad>(at, new Vector3(4, 0.5f, 4));
        pad.gameObject.AddComponent<AudioSource>();
        pad.bounce = 30;
        pad.jump = new AudioClip();
        return pad;
    }

    [Fact]
    public void JumpPadLaunchesThePlayerWithItsSound()
    {
        Player();
        // The pad sits at z = 8 with its top at 0.5, so walking forward reaches it. The test
        // expects a peak over 25, the sound playing and a height above 6.
        var sound = Pad(new Vector3(0, 0.25f, 8)).GetComponent<AudioSource>();
        EngineHost.Hold(KeyCode.W);
        Assert.True(Rise(1) > 25);
        Assert.True(sound.isPlaying);
        Assert.True(rb.transform.position.y > 6);
    }

    [Fact]
    public void FixedPadLaunchesAlongItsUpAndLeavesOneJumpInTheAir()
    {
        Player();
        var pad = Pad(new Vector3(0, 0.25f, 0)).Set("fixedDirection", true);
        // Rolling -45 degrees about z tips the pad's up axis to about (0.71, 0.71, 0), which is
        // why both the x and y velocity are expected to be large and positive.
        pad.transform.rotation = Quaternion.Euler(0, 0, -45);
        // The player is dropped from y = 4 onto the pad.
        rb.transform.position = new Vector3(0, 4, 0);
        EngineHost.Frames(30);
        Assert.True(rb.velocity.x > 15 && rb.velocity.y > 10);
        // After the launch one air jump is still available, with a peak over 14. About 0.4 s later
        // the player is falling but still above y = 3.
        EngineHost.Hold(KeyCode.Space);
        Assert.True(Rise(0.1f) > 14);
        EngineHost.Seconds(0.4f);
        Assert.True(rb.velocity.y < 0 && rb.transform.position.y > 3);
    }

    [Fact]
    public void GravityZoneTurnsGravityUpWhileThePlayerIsInside()
    {
        Player();
        // A separate rigidbody shows that the change is to global gravity. Physics.gravity becomes
        // +5 while the player is inside the zone and -25 once the player is moved 20 units away,
        // so the crate first rises and then falls.
        var crate = Add<Rigidbody>("Crate");
        crate.gameObject.AddComponent<BoxCollider>();
        crate.transform.position = new Vector3(10, 20, 0);
        Zone<Gravity>(new Vector3(0, 1, 0), new Vector3(4, 4, 4));
        EngineHost.Seconds(0.5f);
        Assert.Equal(new Vector3(0, 5, 0), Physics.gravity);
        Assert.True(crate.velocity.y > 0);
        rb.transform.position = new Vector3(0, 1, 20);
        EngineHost.Seconds(0.5f);
        Assert.Equal(new Vector3(0, -25, 0), Physics.gravity);
        Assert.True(crate.velocity.y < 0);
    }

    [Fact]
    public void PadCarriesItsRidersWhileMovingBackAndForth()
    {
        Player();
        // A 20 by 2 by 20 pad at the origin covers both the player and the kinematic enemy, and
        // MovingPlatform at speed 4 swings the pad along z between -5 and 5.
        var pad = Zone<spinPad>(Vector3.zero, new Vector3(20, 2, 20));
        pad.gameObject.AddComponent<MovingPlatform>().speed = 4;
        var enemy = Add<BoxCollider>("Enemy");
        enemy.tag = "Enemy";
        enemy.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        enemy.transform.position = new Vector3(4, 0, 0);
        // The pad takes Holder, not the body, as its child, so the check uses the body's parent.
        Transform root = rb.transform.parent;
        EngineHost.Frames(3);
        // The enemy's distance to the pad is taken after three settling frames. It must stay the
        // same to three decimals on each of 300 steps, which shows that the enemy moves with the
        // pad.
        float d = Vector3.Distance(enemy.transform.position, pad.transform.position), min = 0, max = 0;
        for (int i = 0; i < 300; i++)
        {
            EngineHost.Step();
            min = Mathf.Min(min, pad.transform.position.z);
            max = Mathf.Max(max, pad.transform.position.z);
            Assert.Equal(d, Vector3.Distance(enemy.transform.position, pad.transform.position), 3);
        }
        Assert.Equal(-5, min, 1);
        Assert.Equal(5, max, 1);
        Assert.Same(pad.transform, root.parent);
        Assert.Same(pad.transform, enemy.transform.parent);
        // Once both are moved far off the pad, three frames later they are back at the scene root.
        rb.transform.position = enemy.transform.position = new Vector3(0, 1, 50);
        EngineHost.Frames(3);
        Assert.Null(root.parent);
        Assert.Null(enemy.transform.parent);
    }

    [Fact]
    public void RailSetsItsPathToGrindUntilTheJump()
    {
        var pm = Player();
        // A 3-unit trigger surrounds the player's start. After three frames grind is on and the
        // player's path is the one the rail holds; one step with Space turns grind off.
        var rail = Zone<RailCheck>(new Vector3(0, 1, 0), Vector3.one * 3);
        var path = Add<PathCreation.PathCreator>("Path");
        rail.Set("pathToSet", path);
        EngineHost.Frames(3);
        Assert.True(pm.grind);
        Assert.Same(path, pm.path);
        EngineHost.Hold(KeyCode.Space);
        EngineHost.Step();
        Assert.False(pm.grind);
    }

    [Fact]
    public void DetectorLetsThePlayerThroughTheBodyItGuards()
    {
        Player();
        // A 6-wide body with a child limb stands across the path at z = 8. The detector trigger in
        // front of it at z = 4 is told which body it guards, and the player is expected to walk
        // through both colliders to beyond z = 12.
        var body = Add<BoxCollider>("Body");
        body.size = new Vector3(6, 1, 1);
        body.transform.position = new Vector3(0, 0.5f, 8);
        Add<BoxCollider>("Limb", body.transform).transform.localPosition = Vector3.up;
        Zone<CollisionDetector>(new Vector3(0, 1, 4), new Vector3(6, 2, 2)).body = body.gameObject;
        EngineHost.Hold(KeyCode.W);
        EngineHost.Seconds(1.5f);
        Assert.True(rb.transform.position.z > 12);
    }

    [Fact]
    public void FallingAtTopSpeedKeepsTheForwardRun()
    {
        Player();
        // From 300 units up, with W held for two seconds, the vertical velocity settles at the -50
        // limit and the forward speed stays above 5.
        rb.transform.position = new Vector3(0, 300, 0);
        EngineHost.Hold(KeyCode.W);
        EngineHost.Seconds(2);
        Assert.Equal(-50, rb.velocity.y, 1);
        Assert.True(rb.velocity.z > 5);
    }

    static PlayerHealth Health()
    {
        var pm = Player();
        // Easy and rush modes are static flags, so they are cleared before the health scene is
        // used.
        PlayerHealth.easyMode = PlayerHealth.rushMode = false;
        var colours = new[] { Color.green, Color.yellow, Color.red };
        bar = Add<HealthBar>("HealthBar");
        bar.slider = bar.gameObject.AddComponent<Slider>();
        bar.sliderImage = Add<Image>("Fill");
        bar.states = colours;
        var ph = rb.gameObject.AddComponent<PlayerHealth>();
        ph.healthBar = bar;
        // The extra-life holder starts inactive, so its icon only counts as active in the
        // hierarchy once the game switches the holder on.
        var extra = Off("ExtraLife");
        icon = Add<Transform>("Icon", extra.transform).gameObject;
        // Health is lost at an hplose of 3 against a maximum of 500.
        ph.Set("hplose", 3).Set("hpmax", 500f).Set("ExtraHealth", extra).Set("ExtraHealthIndicator", icon)
            .Set("lowHp", low = Off("LowHP")).Set("m_Movement", pm).Set("rb", rb);
        hud = Add<TextMeshProUGUI>("HP").gameObject.AddComponent<HealthUI>();
        hud.Set("healthMetText", Add<TextMeshProUGUI>("Gain")).Set("lowhealthText", Add<TextMeshProUGUI>("LowText")).Set("m_animator", Add<Animator>("GainFx"));
        hud.m_animPlayer = Add<Animator>("Arms");
        hud.states = colours;
        return ph;
    }

    [Fact]
    public void HealthDrainsOnTheHudAndDeathResetsTheRun()
    {
        Health();
        PlayerHealth.HealthBuff = true;
        Score.scoreValue = 7;
        var score = Add<TextMeshProUGUI>("Score");
        score.gameObject.AddComponent<Score>();
        // This cleanup object has a 60-second timer and must be gone after death; Unity's == null
        // holds for destroyed objects.
        var debris = Add<DestructionClean>("Debris").Set("destroyTime", 60);
        EngineHost.Step();
        PlayerHealth.infHp = false;
        // With HealthBuff the bar maximum reads 625, and the HUD shows a fifth of the health: 625
        // / 5 = 125.
        Assert.Equal(625, bar.slider.maxValue);
        Assert.Equal("125", hud.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("7", score.text);
        // Four seconds standing still drain the health into 560 to 590, and the bar value and HUD
        // text, health divided by 5, follow it.
        EngineHost.Seconds(4);
        Assert.InRange(PlayerHealth.Health, 560, 590);
        Assert.Equal(PlayerHealth.Health, bar.slider.value);
        Assert.Equal((PlayerHealth.Health / 5).ToString(), hud.GetComponent<TextMeshProUGUI>().text);
        // Health 0 is death. Within two frames HealthBuff is cleared, the score text reads 0 and
        // the cleanup object is destroyed.
        PlayerHealth.Health = 0;
        EngineHost.Frames(2);
        Assert.False(PlayerHealth.HealthBuff);
        Assert.Equal("0", score.text);
        Assert.True(debris == null);
    }

    [Fact]
    public void DeathClearsTheRunPerksAndRestoresTheirMultipliers()
    {
        Health();
        EngineHost.Step();
        // With these perks on and both multipliers set to 1, death turns the flags off and puts
        // maxSpeedMult back to 1.2 and healthMult back to 1.25.
        KickTrigger.reflectHeal = LevelBuilder.RoomsDebuff = RayGun.speedUpDebuff = true;
        PlayerMovement.maxSpeedMult = PlayerHealth.healthMult = 1;
        PlayerHealth.Health = 0;
        EngineHost.Step();
        Assert.False(KickTrigger.reflectHeal || LevelBuilder.RoomsDebuff || RayGun.speedUpDebuff);
        Assert.Equal(1.2f, PlayerMovement.maxSpeedMult);
        Assert.Equal(1.25f, PlayerHealth.healthMult);
    }

    [Fact]
    public void HpPerksSetTheMaximumAndOverhealRaisesTheCap()
    {
        Health();
        // HalfHP with HealthBuff sets health to 468, and a value of 1000 is cut back to that cap;
        // with overHeal the same 1000 is cut to 703 instead.
        PlayerHealth.HalfHP = PlayerHealth.HealthBuff = true;
        EngineHost.Step();
        Assert.Equal(468, PlayerHealth.Health);
        PlayerHealth.Health = 1000;
        EngineHost.Step();
        Assert.Equal(468, PlayerHealth.Health);
        PlayerHealth.overHeal = true;
        PlayerHealth.Health = 1000;
        EngineHost.Step();
        Assert.Equal(703, PlayerHealth.Health);
    }

    [Fact]
    public void ExtraLifeRefillsOnceAtAFifthThenTheLowHpOverlayShows()
    {
        Health();
        // The icon shows once the extra life is armed. Health of 101 is left alone, and 100, a
        // fifth of the 500 maximum, refills to 500 and hides the icon. A second drop to 100 stays
        // at 100 and shows the low-HP overlay.
        PlayerHealth.extraLife = true;
        EngineHost.Step();
        Assert.True(icon.activeInHierarchy);
        PlayerHealth.Health = 101;
        EngineHost.Step();
        Assert.Equal(101, PlayerHealth.Health);
        Assert.False(low.activeSelf);
        PlayerHealth.Health = 100;
        EngineHost.Frames(2);
        Assert.Equal(500, PlayerHealth.Health);
        Assert.False(icon.activeInHierarchy);
        Assert.False(low.activeSelf);
        PlayerHealth.Health = 100;
        EngineHost.Step();
        Assert.Equal(100, PlayerHealth.Health);
        Assert.True(low.activeSelf);
    }

    /// <summary>
    /// Builds a fresh health scene, runs one step, turns infHp off and applies the arrangement. It
    /// then returns the health before minus the health after four seconds, so a negative result
    /// means health rose.
    /// </summary>
    static int Drain(System.Action arrange)
    {
        Health();
        EngineHost.Step();
        PlayerHealth.infHp = false;
        arrange();
        int hp = PlayerHealth.Health;
        EngineHost.Seconds(4);
        return hp - PlayerHealth.Health;
    }

    [Fact]
    public void DrainStopsWhenRunningWithPerksInEasyModeOrTheSafeRoom()
    {
        // Standing still loses 45 to 54. Holding W, the move perk and easy mode each lose none.
        // With infHp on, health starting at 300 ends at 500, so the result is 300 - 500 = -200.
        Assert.InRange(Drain(() => { }), 45, 54);
        Assert.Equal(0, Drain(() => EngineHost.Hold(KeyCode.W)));
        Assert.Equal(0, Drain(() => PlayerHealth.MoveBuff = true));
        Assert.Equal(0, Drain(() => PlayerHealth.easyMode = true));
        Assert.Equal(-200, Drain(() => { PlayerHealth.Health = 300; PlayerHealth.infHp = true; }));
    }

    [Fact]
    public void BarAndTextColoursFollowTheHealthBandsAndHealsShowTheGain()
    {
        Health();
        EngineHost.Step();
        Assert.False(hud.m_animPlayer.GetBool("Kill"));
        var text = hud.GetComponent<TextMeshProUGUI>();
        // Health bands: 300 is green, 299 yellow and 149 red. The arms animator's Health float is
        // 0.5 in the first two bands and 1 in red.
        foreach (var (hp, colour, arms) in new[] { (300, Color.green, 0.5f), (299, Color.yellow, 0.5f), (149, Color.red, 1f) })
        {
            PlayerHealth.Health = hp;
            EngineHost.Step();
            Assert.Equal(colour, bar.sliderImage.color);
            Assert.Equal(colour, text.color);
            Assert.Equal(arms, hud.m_animPlayer.GetFloat("Health"));
        }
        // Going from 149 to 199 is a gain of 50 health, shown as +10 HP because the HUD displays a
        // fifth of the health.
        PlayerHealth.Health = 199;
        EngineHost.Step();
        Assert.Equal("+10 HP", hud.Get<TextMeshProUGUI>("healthMetText").text);
        // With uidebuff the text reads NO DATA and the bar shows 0.
        HealthUI.uidebuff = true;
        EngineHost.Step();
        Assert.Equal("NO DATA", text.text);
        Assert.Equal(0, bar.slider.value);
    }

    [Fact]
    public void DamageFlashFadesAndFiresItsEffectsOnce()
    {
        // No player is built here; only the engine is reset and health set to 50 before the
        // overlay is created.
        EngineHost.Reset();
        PlayerHealth.Health = 50;
        var fx = Add<DamageScreen>("Damage");
        fx.overlayImage = Add<Image>("Overlay");
        fx.overlayImage.color = Color.clear;
        fx.m_animator = Add<Animator>("Screen");
        fx.m_animPlayer = Add<Animator>("Arms");
        var glitch = Add<Kino.DigitalGlitch>("Glitch");
        fx.Set("dig_glitch", glitch);
        EngineHost.Step();
        // Setting the static alpha to 1 starts a flash. Eleven frames later the alpha is 0.9, the
        // Damage trigger is set and the glitch intensity is 0.025.
        DamageScreen.a = 1;
        EngineHost.Frames(11);
        Assert.Equal(0.9f, fx.overlayImage.color.a, 2);
        Assert.True(fx.m_animator.GetBool("Damage"));
        Assert.Equal(0.025f, glitch._intensity);
        // The trigger is cleared by hand. After 100 more frames it has not been set again, the
        // overlay has faded to 0 and the glitch has eased to between 0.005 and 0.02.
        fx.m_animator.ResetTrigger("Damage");
        EngineHost.Frames(100);
        Assert.False(fx.m_animator.GetBool("Damage"));
        Assert.True(fx.overlayImage.color.a <= 0);
        Assert.InRange(glitch._intensity, 0.005f, 0.02f);
    }
}
