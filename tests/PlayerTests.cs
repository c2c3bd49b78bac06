using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static Rigidbody rb;
    static Transform cam, hands;

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static GameObject Off(string name, Transform parent = null)
    {
        var go = Add<Transform>(name, parent).gameObject;
        go.SetActive(false);
        return go;
    }

    // The player as a floor scene holds it: Holder/Player on a floor, the camera rig, binds and sounds.
    static PlayerMovement Player()
    {
        EngineHost.Reset();
        PlayerHealth.Restart();
        PlayerMovement.speedAction.Clear();
        PlayerMovement.speedBoostValue = 0f;
        pausemenu.GameIsPaused = false;
        var sound = Add<SoundManager>("Sound");
        sound.audioSrc_pool = new[] { sound.gameObject.AddComponent<AudioSource>() };
        var menu = Add<pausemenu>("PauseMenu");
        menu.enabled = false;
        menu.Set("keybindButtons", System.Array.ConvertAll("UP DOWN LEFT RIGHT SLIDE JUMP KICK DASH SHOOT RELOAD SCOPE NEXTGUN PREVGUN RESET".Split(), k => Add<Text>("Label", Add<Transform>(k)).transform.parent.gameObject));
        Add<KeybindManager>("Binds");
        var floor = Add<BoxCollider>("Floor");
        floor.size = new Vector3(400, 1, 400);
        floor.transform.position = new Vector3(0, -0.5f, 0);
        var root = Add<Transform>("Holder");
        var p = new GameObject("Player");
        p.tag = "Player";
        p.transform.SetParent(root);
        p.transform.position = new Vector3(0, 1, 0);
        rb = p.AddComponent<Rigidbody>();
        p.AddComponent<CapsuleCollider>();
        p.AddComponent<AudioSource>();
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
        pm.whatIsGround = 1;
        pm.Set("Leg", new GameObject("Leg")).Set("doubleLeg", new GameObject("DoubleLeg")).Set("moveCamera", move)
            .Set("jumpForce", 3f).Set("slideForce", 30f).Set("fallSpeed", -10f).Set("maxFallSpeed", -50f);
        return pm;
    }

    static T Zone<T>(Vector3 at, Vector3 size) where T : Component
    {
        var box = Add<BoxCollider>(typeof(T).Name);
        box.isTrigger = true;
        box.size = size;
        box.transform.position = at;
        return box.gameObject.AddComponent<T>();
    }

    static float Pitch => Mathf.DeltaAngle(0, cam.localEulerAngles.x);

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
        Assert.InRange(rb.transform.position.z, 10, 30);
        Assert.Equal(0, rb.transform.position.x, 2);
        EngineHost.SetAxis("Mouse X", 50);
        EngineHost.Step();
        EngineHost.SetAxis("Mouse X", 0);
        Assert.Equal(70, pm.orientation.eulerAngles.y, 1);
        EngineHost.Seconds(1);
        Assert.True(rb.transform.position.x > 10);
        EngineHost.Hold(KeyCode.Space);
        EngineHost.Seconds(0.3f);
        Assert.True(rb.transform.position.y > 3);
        Assert.True(Vector3.Distance(cam.position, rb.transform.position + Vector3.up) < 2);
    }

    [Fact]
    public void JumpsOnlyFromTheGround()
    {
        Player();
        rb.transform.position = new Vector3(0, 30, 0);
        EngineHost.Hold(KeyCode.Space);
        Assert.True(Rise(0.5f) <= 0);
        Assert.True(Rise(1.5f) > 15);
    }

    [Fact]
    public void MouseLookFollowsSensitivityAndInvertAndStopsAtStraightUpOrDown()
    {
        var pm = Player();
        EngineHost.SetAxis("Mouse Y", 10);
        EngineHost.Step();
        Assert.Equal(-14, Pitch, 1);
        pm.yaxis = true;
        EngineHost.Step();
        Assert.Equal(0, Pitch, 1);
        PlayerMovement.AxisDebuff = -1;
        EngineHost.Step();
        Assert.Equal(-14, Pitch, 1);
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
        EngineHost.Hold(KeyCode.LeftControl);
        EngineHost.Seconds(0.3f);
        Assert.True(pm.crouching);
        Assert.Equal(new Vector3(1.5f, 0.5f, 1), rb.transform.localScale);
        Assert.True(rb.velocity.z > 10);
        Assert.True(cam.position.y < 0.5f);
        EngineHost.Release(KeyCode.LeftControl);
        EngineHost.Seconds(0.3f);
        Assert.False(pm.crouching);
        Assert.Equal(Vector3.one, rb.transform.localScale);
        Assert.Equal(Vector3.zero, rb.velocity);
        Assert.True(cam.position.y > 1.5f);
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
        EngineHost.Frames(4);
        EngineHost.Release(KeyCode.Space);
        EngineHost.Press(KeyCode.LeftControl);
        EngineHost.Frames(3);
        Assert.InRange(rb.velocity.z, 28, 31);
        EngineHost.Seconds(1);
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
        EngineHost.Seconds(0.2f);
        EngineHost.Press(KeyCode.LeftShift);
        Assert.Equal(new Vector3(0, 0, 120), rb.velocity);
        EngineHost.Seconds(0.15f);
        Assert.Equal(Vector3.zero, rb.velocity);
        float z = rb.transform.position.z;
        Assert.InRange(z, 10, 14);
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
        Assert.False(pm.speedMultDisp.activeSelf);
        pm.CheckSpeedMult("KILL");
        pm.CheckSpeedMult("KILL");
        EngineHost.Frames(2);
        Assert.Equal("x1.2", pm.speedMultText.text);
        Assert.Equal("+ KILL \n \n", pm.speedActionDisplay.text);
        Assert.True(pm.speedMultDisp.activeSelf);
        EngineHost.Seconds(9);
        Assert.Equal("x1", pm.speedMultText.text);
        Assert.False(pm.speedMultDisp.activeSelf);
        Assert.Empty(PlayerMovement.speedAction);
        foreach (string action in new[] { "HEADSHOT", "HEADSHOT", "KICK", "SLIDE", "DASH", "KILL" }) pm.CheckSpeedMult(action);
        EngineHost.Frames(2);
        Assert.Equal("x2", pm.speedMultText.text);
        Assert.Equal(Color.yellow, pm.speedMultText.color);
        Assert.Equal("+ KILL \n+ DASH \n+ SLIDE", pm.speedActionDisplay.text);
        EngineHost.Seconds(2.6f);
        Assert.Equal("x1.9", pm.speedMultText.text);
        Assert.Equal(Color.white, pm.speedMultText.color);
    }

    [Fact]
    public void MovementPerksApplyWhenTheFloorStarts()
    {
        var pm = Player();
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

    static JumpPad Pad(Vector3 at)
    {
        var pad = Zone<JumpPad>(at, new Vector3(4, 0.5f, 4));
        pad.gameObject.AddComponent<AudioSource>();
        pad.bounce = 30;
        pad.jump = new AudioClip();
        return pad;
    }

    [Fact]
    public void JumpPadLaunchesThePlayerUpAndAlongTheCamera()
    {
        Player();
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
        pad.transform.rotation = Quaternion.Euler(0, 0, -45);
        rb.transform.position = new Vector3(0, 4, 0);
        EngineHost.Frames(30);
        Assert.True(rb.velocity.x > 15 && rb.velocity.y > 10);
        EngineHost.Hold(KeyCode.Space);
        Assert.True(Rise(0.1f) > 14);
        EngineHost.Seconds(0.4f);
        Assert.True(rb.velocity.y < 0 && rb.transform.position.y > 3);
    }

    [Fact]
    public void GravityZoneTurnsGravityUpWhileThePlayerIsInside()
    {
        Player();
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
        var pad = Zone<spinPad>(Vector3.zero, new Vector3(20, 2, 20));
        pad.gameObject.AddComponent<MovingPlatform>().speed = 4;
        var enemy = Add<BoxCollider>("Enemy");
        enemy.tag = "Enemy";
        enemy.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        enemy.transform.position = new Vector3(4, 0, 0);
        Transform root = rb.transform.parent;
        EngineHost.Frames(3);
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
        rb.transform.position = enemy.transform.position = new Vector3(0, 1, 50);
        EngineHost.Frames(3);
        Assert.Null(root.parent);
        Assert.Null(enemy.transform.parent);
    }

    [Fact]
    public void RailSetsItsPathToGrindUntilTheJump()
    {
        var pm = Player();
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
        var body = Add<BoxCollider>("Body");
        body.size = new Vector3(6, 1, 1);
        body.transform.position = new Vector3(0, 0.5f, 8);
        Add<BoxCollider>("Limb", body.transform).transform.localPosition = Vector3.up;
        Zone<CollisionDetector>(new Vector3(0, 1, 4), new Vector3(6, 2, 2)).body = body.gameObject;
        EngineHost.Hold(KeyCode.W);
        EngineHost.Seconds(1.5f);
        Assert.True(rb.transform.position.z > 12);
    }
}
