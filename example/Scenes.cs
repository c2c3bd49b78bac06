using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

// What the scene files would hold: the objects of the main menu (0) and the first floor (3), built from
// the real classes with their serialized fields wired. Missing art is a blank placeholder.
public static class Scenes
{
    public static readonly string[] Guns = { "Pistol", "Shotgun", "SMG", "Punch", "Grenade", "Railgun", "Longshot", "Silencer" };
    public static readonly string[] Keys = { "UP", "DOWN", "LEFT", "RIGHT", "SLIDE", "JUMP", "KICK", "DASH", "SHOOT", "RELOAD", "SCOPE", "NEXTGUN", "PREVGUN", "RESET" };

    public class MenuScene
    {
        public Menu menu; public Dictionary<string, Button> buttons = new Dictionary<string, Button>(); public Animator transition, cameraAnim;
        public GameObject leaderboard, links, credits; public TextMeshProUGUI wins, deaths;
    }

    public class PlayerRig
    {
        public GameObject root, body; public PlayerMovement movement; public PlayerHealth health; public WeaponSwitch weapons; public Camera camera;
        public CameraShake shake; public RayGun[] guns = new RayGun[8]; public Transform hud; public HealthBar bar;
    }

    public class GameUi
    {
        public pausemenu pause; public KeybindManager keys; public SoundManager sound; public Timer timer; public EnemiesCount enemies;
        public Typewriter typer; public TextMeshProUGUI cleared; public NextRoom perks; public SkillDisplay skills;
        public Button[] cards = new Button[8]; public Dictionary<string, Button> buttons = new Dictionary<string, Button>();
        public GameObject pausePanel, gameOver; public Animator transition;
    }

    public class FloorScene
    {
        public PlayerRig player; public GameUi ui; public LevelBuilder builder; public StartRoom startRoom; public Room room;
        public EndRoom endRoom; public GameObject enemy;
    }

    public static GameObject Obj(string name, Transform parent = null, Vector3 pos = default, Vector3? scale = null, bool active = true)
    {
        var g = new GameObject(name);
        g.SetActive(active);
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = pos;
        if (scale.HasValue) g.transform.localScale = scale.Value;
        return g;
    }

    static T Add<T>(string name, Transform parent, bool active = true) where T : Component { return Obj(name, parent, active: active).AddComponent<T>(); }
    static T Res<T>(string path) where T : Object { return Resources.Load<T>(path); }
    static TextMeshProUGUI Tmp(string name, Transform parent) { return Add<TextMeshProUGUI>(name, parent); }

    static Button Btn(Dictionary<string, Button> into, string name, Transform parent, UnityAction click, bool active = true)
    {
        var b = Add<Button>(name, parent, active);
        b.onClick.AddListener(click);
        return into[name] = b;
    }

    static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 scale, bool trigger = false)
    {
        var g = Obj(name, parent, pos, scale);
        if (trigger) g.layer = 2;
        g.AddComponent<BoxCollider>().isTrigger = trigger;
        return g;
    }

    static GameObject Row()
    {
        var row = EngineHost.Prefab("Row");
        Tmp("Text", row.transform);
        return row;
    }

    // The music object the menu keeps across scenes (a floor built alone gets its own).
    public static void Music()
    {
        if (GameObject.FindWithTag("Music")) return;
        var g = Obj("Music");
        g.tag = "Music";
        g.AddComponent<AudioSource>().loop = true;
        g.AddComponent<SoundtrackManager>().Set("musicMixer", Res<AudioMixer>("MusicMixer"));
    }

    public static MenuScene Menu()
    {
        Music();
        var m = new MenuScene();
        var canvas = Obj("Canvas").transform;
        m.transition = Add<Animator>("Transition", canvas);
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        m.cameraAnim = cam.AddComponent<Animator>();
        m.leaderboard = Obj("Leaderboard", canvas, active: false);
        m.links = Obj("Links", canvas);
        m.credits = Obj("Credits", canvas, active: false);
        var menu = m.menu = Add<Menu>("Menu", canvas).Set("Leaderboard", m.leaderboard).Set("Links", m.links).Set("Credits", m.credits)
            .Set("transitionAnim", m.transition).Set("transitionCameraAnim", m.cameraAnim);
        var lb = m.leaderboard.transform;
        var cr = m.credits.transform;
        var ln = m.links.transform;
        foreach (var (name, parent, click) in new (string, Transform, UnityAction)[] { ("NewGame", canvas, () => menu.NewGame(false)), ("Rush", canvas, () => menu.NewGame(true)),
            ("Tutorial", canvas, menu.Tutorial), ("Endless", canvas, menu.InfMode), ("Arena", canvas, menu.Arena), ("Quit", canvas, menu.GameQuit),
            ("LeaderboardOpen", canvas, menu.LeaderboardEnable), ("LeaderboardClose", lb, menu.LeaderboardClose), ("CreditsOpen", canvas, menu.CreditsOpen),
            ("CreditsClose", cr, menu.CreditsClose), ("Steam", ln, menu.OpenSteam), ("Twitter", ln, menu.OpenTwitter), ("Ost", ln, menu.OpenOst) })
            Btn(m.buttons, name, parent, click);
        var counter = Add<CounterManager>("Counters", canvas);
        counter.wins = m.wins = Tmp("Wins", canvas);
        counter.death = m.deaths = Tmp("Deaths", canvas);
        var audio = Obj("MenuAudio");
        audio.AddComponent<menuAudio>().Set("audioSource", audio.AddComponent<AudioSource>());
        return m;
    }

    // The player: body, camera and weapon rig, the guns and the player's own HUD (health, speed, weapon, hit marker).
    public static PlayerRig Player()
    {
        var p = new PlayerRig();
        p.root = Obj("PlayerHolder");
        p.root.tag = "PlayerPrefab";
        p.body = Obj("Player", p.root.transform);
        p.body.tag = "Player";
        p.body.layer = 8;
        var rb = p.body.AddComponent<Rigidbody>();
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        var capsule = p.body.AddComponent<CapsuleCollider>();
        capsule.height = 2f;
        capsule.radius = 0.5f;
        var steps = p.body.AddComponent<AudioSource>();
        var orientation = Obj("Orientation", p.body.transform).transform;
        var holder = Add<MoveCamera>("CameraHolder", p.root.transform);
        holder.target = p.body.transform;
        var camGo = Obj("Main Camera", holder.transform);
        camGo.tag = "MainCamera";
        p.camera = camGo.AddComponent<Camera>();
        camGo.AddComponent<PostProcessLayer>();
        camGo.AddComponent<PSXEffects>();
        camGo.AddComponent<Kino.Tube>().enabled = false;
        camGo.AddComponent<Kino.Binary>();
        var hud = p.hud = Obj("PlayerHUD", p.root.transform).transform;
        p.shake = camGo.AddComponent<CameraShake>().Set("duration", 0.2f).Set("slowDownAmount", 1f).Set("m_MainCamera", p.camera).Set("zoom_int", Obj("Zoom", hud, active: false));
        var weaponCam = Obj("WeaponCamera", camGo.transform);
        weaponCam.AddComponent<Camera>();
        weaponCam.AddComponent<FPSViewCamera>().worldCamera = p.camera;

        p.bar = Add<HealthBar>("HealthBar", hud);
        p.bar.slider = Add<Slider>("Bar", p.bar.transform);
        p.bar.sliderImage = Add<Image>("Fill", p.bar.transform);
        p.bar.states = new[] { Color.green, Color.yellow, Color.red };
        var marker = Obj("Crosshair", hud);
        marker.AddComponent<Animator>();
        marker.AddComponent<hitmaker>().Set("Hit", Add<Image>("HitMarker", marker.transform).gameObject);

        var pm = p.movement = p.body.AddComponent<PlayerMovement>();
        pm.CameraAnim = Add<Animator>("CameraAnim", camGo.transform).gameObject;
        pm.RunWalk = Add<Animator>("RunWalk", weaponCam.transform).gameObject;
        pm.JumpStump = Obj("JumpStump", hud, active: false);
        pm.playerCam = camGo.transform;
        pm.orientation = orientation;
        pm.playerPrefab = p.root;
        pm.m_SlideParticle = Res<GameObject>("SlideParticle");
        pm.StumpEffect = Res<GameObject>("StumpEffect");
        pm.whatIsGround = 1;
        pm.speedMultText = Tmp("SpeedMult", hud);
        pm.timeLeft = Add<Slider>("SpeedTime", hud);
        pm.speed_animator = Add<Animator>("SpeedStatus", hud);
        pm.speedStatus = pm.speed_animator.gameObject;
        pm.speedActionDisplay = Tmp("SpeedActions", hud);
        pm.speedMultDisp = Obj("SpeedDisplay", hud);
        pm.sliding_ps = Add<ParticleSystem>("SlideSparks", camGo.transform);
        pm.Set("m_mainCam", p.camera).Set("Leg", Obj("Leg", camGo.transform)).Set("doubleLeg", Obj("DoubleLeg", camGo.transform, active: false))
            .Set("moveCamera", holder).Set("fallSpeed", -5f).Set("maxFallSpeed", -60f).Set("jumpForce", 3f).Set("slideForce", 30f);

        p.health = p.body.AddComponent<PlayerHealth>().Set("hplose", 1).Set("hpmax", 100f).Set("m_MyAudioSource", steps)
            .Set("ExtraHealth", Obj("ExtraLife", hud, active: false)).Set("ExtraHealthIndicator", Obj("ExtraLifeIcon", hud))
            .Set("lowHp", Obj("LowHP", hud, active: false)).Set("m_Movement", pm).Set("rb", rb);
        p.health.healthBar = p.bar;

        var shot = EngineHost.Prefab("Shot");
        shot.AddComponent<ShotBehavior>().collisionExplosion = Res<GameObject>("ShotImpact");
        var popup = EngineHost.Prefab("ShotText");
        popup.AddComponent<TextMeshPro>();
        popup.AddComponent<FloatingText>();
        var holds = new Transform[8];
        var muzzles = new Transform[8];
        var icons = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            string n = Guns[i];
            var hold = Obj(n + "Hold", weaponCam.transform, active: false);
            hold.AddComponent<Animator>();
            hold.AddComponent<AudioSource>();
            var gc = hold.AddComponent<GunController>().Set("shootRate", 0.25f).Set("reloadTime", 1f).Set("magazine", 12)
                .Set("m_TextPrefab", popup).Set("m_TextHolder", hold);
            gc.punch = n == "Punch";
            gc.railGun = n == "Railgun";
            gc.longshotGun = n == "Longshot";
            gc.isSilenced = n == "Silencer";
            gc.KickBox = Obj("KickBox", hold.transform);
            gc.canReload = true;
            var muzzle = Obj(n + "Muzzle", camGo.transform, new Vector3(0.3f, -0.3f, 0.5f), active: false);
            muzzle.AddComponent<AudioSource>();
            var gun = p.guns[i] = muzzle.AddComponent<RayGun>().Set("shootRate", 0.25f).Set("reloadTime", 1f).Set("magazine", 12).Set("damage", 10)
                .Set("bulletsPerTap", n == "Shotgun" ? 6 : 1).Set("spread", n == "Shotgun" ? 0.05f : 0f).Set("reflections", 3)
                .Set("m_shotPrefab", shot).Set("m_hitMuzzle", Res<GameObject>("HitSpark")).Set("m_bomb", Res<GameObject>("Grenade"))
                .Set("m_autoBullet", Res<GameObject>("AutoBullet")).Set("expl", Res<GameObject>("Explosion")).Set("GrenadePoints", new[] { muzzle.transform })
                .Set("GrenadeGun", n == "Grenade").Set("railGun", n == "Railgun").Set("longshotGun", n == "Longshot");
            gun.IgnoreMe = (1 << 2) | (1 << 8);
            gun.whatIsEnemy = 1;
            gun.SecondGunPrefab = hold;
            gun.playerMovement = pm;
            gun.RailCharge = Res<AudioClip>("RailCharge");
            holds[i] = hold.transform;
            muzzles[i] = muzzle.transform;
            icons[i] = Add<Image>(n + "Icon", hud, false).gameObject;
        }
        p.weapons = Obj("Weapons", hud).AddComponent<WeaponSwitch>().Set("activeGuns", new List<Transform>()).Set("activeMuzzle", new List<Transform>())
            .Set("activeDisplay", new List<GameObject>()).Set("guns", holds).Set("muzles", muzzles).Set("m_animator", Add<Animator>("WeaponAnim", hud))
            .Set("gunsDisp", Guns.Select(n => Res<Sprite>(n)).ToArray()).Set("displayer", Add<Image>("Weapon", hud)).Set("displayerArr", icons);
        return p;
    }

    // The HUD and managers of a play scene: pause, settings, key binds, game over, perk screen, timer, room-cleared notice, sound.
    public static GameUi Game(PlayerRig p)
    {
        var g = new GameUi();
        var canvas = Obj("Canvas").transform;
        Obj("ColorCorrection").tag = "CC";
        g.transition = Add<Animator>("Transition", canvas);
        g.transition.tag = "Transition";
        var hud = Obj("GameHUD", canvas).transform;
        var sound = Obj("SoundManager");
        g.sound = sound.AddComponent<SoundManager>();
        g.sound.audioSrc_pool = Enumerable.Range(0, 8).Select(_ => sound.AddComponent<AudioSource>()).ToArray();
        g.pausePanel = Obj("PauseMenu", canvas);
        g.gameOver = Obj("GameOver", canvas);
        var perkPanel = Obj("NextRoom", canvas, active: false);

        var timer = g.timer = Obj("Timer", hud).AddComponent<Timer>();
        timer.timerText = Tmp("Time", hud);
        timer.currentTimer = Tmp("FloorTime", hud);
        var enemyWindow = Obj("EnemyWindow", hud);
        timer.en_count = Tmp("Count", enemyWindow.transform);
        timer.finalTimeDisplay = Tmp("FinalTime", canvas);
        var splits = Add<speedRunDisplay>("Splits", hud).Set("rowPrefab", Row());
        splits.rowsBuff = splits.transform;
        timer.Set("EnemyWindow", enemyWindow).Set("time", Add<Image>("RerollTime", hud)).Set("t_0", Res<Sprite>("t_0")).Set("t_1", Res<Sprite>("t_1"))
            .Set("speedRun", splits).Set("ScoreMenu", Obj("ScoreMenu", canvas, active: false)).Set("BuffPick", perkPanel).Set("PauseMenu", g.pausePanel);

        g.cleared = Tmp("Cleared", hud);
        g.cleared.gameObject.AddComponent<CanvasGroup>();
        var notice = Obj("RoomCleared", hud);
        g.typer = notice.AddComponent<Typewriter>().Set("textdelay", 0.2f).Set("delay", 0.05f).Set("fullText", "ROOM CLEARED").Set("secondaryText", "ROOM CLEARED")
            .Set("m_animator", notice.AddComponent<Animator>()).Set("TMpro", Tmp("Title", hud)).Set("TMpro2", g.cleared);
        g.enemies = Obj("EnemiesCount").AddComponent<EnemiesCount>();

        var pm = g.pause = Add<pausemenu>("PauseManager", canvas);
        var settings = Obj("Settings", g.pausePanel.transform).transform;
        Slider S(string n, float min, float max, UnityAction<float> f)
        {
            var s = Add<Slider>(n, settings);
            s.minValue = min;
            s.maxValue = max;
            s.onValueChanged.AddListener(f);
            return s;
        }
        // Each toggle is built in the state of what it switches.
        Toggle T(string n, UnityAction<bool> f, bool on = false)
        {
            var t = Add<Toggle>(n, settings);
            t.isOn = on;
            t.onValueChanged.AddListener(f);
            return t;
        }
        pm.resolutionDropdown = Add<Dropdown>("Resolution", settings);
        pm.resolutionDropdown.onValueChanged.AddListener(pm.SetResolution);
        pm.audioSrc = pm.gameObject.AddComponent<AudioSource>();
        pm.Game_HUD_Holder = hud.gameObject;
        var keyPanel = Obj("KeyBindings", g.pausePanel.transform).transform;
        pm.Set("pauseMenuUI", g.pausePanel).Set("nextRoomUI", perkPanel).Set("gameOverUI", g.gameOver).Set("Links", Obj("Links", canvas))
            .Set("speedTimeDisplay", splits.gameObject).Set("m_MainCamera", p.camera).Set("psx", p.camera.GetComponent<PSXEffects>())
            .Set("vhs", p.camera.GetComponent<Kino.Tube>()).Set("binary_pause", p.camera.GetComponent<Kino.Binary>())
            .Set("m_animator", g.pausePanel.AddComponent<Animator>().Set("_runtimeAnimatorController", new RuntimeAnimatorController
            { transitions = { ["Settings"] = "Settings", ["Keys"] = "KeyBindings", ["Menu"] = "Menu" } })).Set("audioMixer", Res<AudioMixer>("Mixer")).Set("musicMixer", Res<AudioMixer>("MusicMixer"))
            .Set("volumeSlider", S("Volume", -80f, 0f, pm.SetVolume)).Set("musicSlider", S("Music", -80f, 0f, pm.SetMusic))
            .Set("FovSlider", S("FOV", 60f, 130f, pm.SetFOV)).Set("SensSlider", S("Sensitivity", 1f, 300f, pm.SetSens))
            .Set("ShakeSlider", S("Shake", 0f, 0.01f, pm.SetShake)).Set("FPSSlider", S("FPS", 30f, 300f, pm.SetFPS))
            .Set("fullscreenToggle", T("Fullscreen", pm.SetFullscreen, true)).Set("pptoggle", T("PostProcessing", pm.ppbutton, true)).Set("psxtoggle", T("PSX", pm.psxbutton, true))
            .Set("vsynctoggle", T("Vsync", pm.Vsync)).Set("Ytoggle", T("InvertY", pm.yaxisbutton)).Set("easyMode", T("EasyMode", pm.easyButton))
            .Set("ScrollToggle", T("Scrolling", pm.EnScroll)).Set("bloodToggle", T("Blood", pm.bloodbutton, true)).Set("speedTimeToggle", T("SpeedTime", pm.speedTimeButton, true))
            .Set("vhstoggle", T("VHS", pm.vhsbutton)).Set("targetToggle", T("Target", pm.targetbutton)).Set("charUIToggle", T("CharacterUI", pm.charbutton, true))
            .Set("Framelimiter", Add<FPSlimit>("FPSLimit", canvas)).Set("timer", timer).Set("playerMovement", p.movement).Set("cameraShake", p.shake)
            .Set("RebootButton", Add<Image>("Reboot", hud)).Set("playerCharSprite", Obj("CharacterSprite", hud))
            .Set("keybindButtons", Keys.Select(k =>
            {
                var b = Btn(g.buttons, k, keyPanel, () => g.keys.KeyBindOnClick(k));
                Add<Text>("Label", b.transform);
                return b.gameObject;
            }).ToArray());
        foreach (var (name, click) in new (string, UnityAction)[] { ("Resume", pm.Resume), ("Restart", pm.Restart), ("Menu", pm.LoadMenu),
            ("Quit", pm.QuitGame), ("Settings", pm.Settings), ("Back", pm.Back), ("Keys", pm.KeyBinding), ("DefaultKeys", () => g.keys.DefaultBind()) })
            Btn(g.buttons, name, g.pausePanel.transform, click);
        Btn(g.buttons, "GameOverRestart", g.gameOver.transform, pm.Restart);
        Btn(g.buttons, "GameOverMenu", g.gameOver.transform, pm.LoadMenu);
        g.keys = Add<KeybindManager>("KeybindManager", canvas);

        var nr = g.perks = perkPanel.AddComponent<NextRoom>();
        nr.buff = new TextMeshProUGUI[8];
        var cards = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            int c = i;
            // Cards 0-4 roll buffs (the fifth shows only with More Choice), 5-7 debuffs.
            g.cards[i] = Btn(g.buttons, "Card" + i, perkPanel.transform, () => nr.ClickBuff(c), i != 4);
            g.cards[i].onClick.AddListener(() => nr.BuffClicked(c));
            g.cards[i].gameObject.AddComponent<Animator>();
            nr.buff[i] = Tmp("Text", g.cards[i].transform);
            cards[i] = g.cards[i].gameObject;
        }
        nr.disabledBuff = Add<Text>("DisabledBuff", perkPanel.transform);
        nr.disabledDebuff = Add<Text>("DisabledDebuff", perkPanel.transform);
        nr.Set("skipButton", Btn(g.buttons, "Reroll", perkPanel.transform, nr.RerollButtoActivate, false).gameObject)
            .Set("skipButtonActual", Btn(g.buttons, "Skip", perkPanel.transform, nr.NextLevel, false).gameObject)
            .Set("buffs", cards).Set("pickDisplay", Tmp("Pick", perkPanel.transform)).Set("timer", timer);

        // Active at load: SkillDisplay.Start reads the rows it makes there; Tab shows and hides it after.
        var list = Obj("SkillList", hud);
        g.skills = Obj("Skills", hud).AddComponent<SkillDisplay>().Set("rowPrefab", Row()).Set("skillsHolder", list);
        g.skills.rowsBuff = Obj("Buffs", list.transform).transform;
        g.skills.rowsDebuff = Obj("Debuffs", list.transform).transform;
        return g;
    }

    static T RoomPrefab<T>(string name, params float[] doorZ) where T : Room
    {
        var t = EngineHost.Prefab(name).transform;
        Box("Floor", t, new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
        var bounds = Obj("Bounds", t, new Vector3(0, 4, 0), new Vector3(20, 8, 20));
        bounds.layer = 2;
        var room = t.gameObject.AddComponent<T>();
        room.meshCollider = bounds.AddComponent<MeshCollider>();
        room.doorways = doorZ.Select(z =>
        {
            var d = Obj("Doorway", t, new Vector3(0, 0, z));
            d.transform.localRotation = Quaternion.Euler(0, z > 0 ? 0 : 180, 0);
            return d.AddComponent<Doorway>();
        }).ToArray();
        return room;
    }

    static void Door(Transform doorway, Spawn spawn)
    {
        var trigger = Box("Door", doorway, new Vector3(0, 2, 0), new Vector3(4, 4, 2), true);
        trigger.AddComponent<AudioSource>();
        trigger.AddComponent<Animator>();
        var closed = Box("Closed", doorway, new Vector3(0, 2, 0), new Vector3(4, 4, 0.5f));
        closed.SetActive(false);
        var door = trigger.AddComponent<doorscript>().Set("closed", closed).Set("arrows", Obj("Arrows", doorway, active: false)).Set("spawn", spawn)
            .Set("doorColor", new[] { Res<Material>("DoorLocked"), Res<Material>("DoorOpen") }).Set("doors", new Renderer[] { Add<MeshRenderer>("Frame", doorway) });
        door.door = Res<AudioClip>("door");
    }

    // Floor 1: the level builder with its room prefabs, the player and the play scene's HUD and managers.
    public static FloorScene Floor()
    {
        Music();
        var f = new FloorScene { player = Player() };
        f.ui = Game(f.player);

        f.enemy = EngineHost.Prefab("Robot");
        f.enemy.transform.localScale = new Vector3(1, 2.5f, 1);
        f.enemy.tag = "Enemy";
        f.enemy.AddComponent<BoxCollider>();
        f.enemy.AddComponent<Rigidbody>().isKinematic = true;
        f.enemy.AddComponent<EnemyController>().Set("speed", 2f).Set("explosion", Res<GameObject>("Explosion"))
            .Set("healCloud", Res<GameObject>("HealCloud")).Set("toxicCloud", Res<GameObject>("ToxicCloud")).hp = 30;

        f.startRoom = RoomPrefab<StartRoom>("StartRoom", 10f);
        f.startRoom.playerStart = Obj("PlayerStart", f.startRoom.transform, new Vector3(0, 1.5f, -4)).transform;
        var safe = Box("SafeZone", f.startRoom.transform, new Vector3(0, 4, 0), new Vector3(19, 8, 19), true);
        safe.AddComponent<MeshRenderer>();
        safe.AddComponent<invincibleroom>().Set("endless", Res<Material>("Endless"));

        f.room = RoomPrefab<Room>("Room", -10f, 10f);
        var point = Obj("SpawnPoint", f.room.transform, new Vector3(6, 1.25f, 4));
        point.AddComponent<SpawnBlock>();
        var area = Box("Spawn", f.room.transform, new Vector3(0, 4, 0), new Vector3(19, 8, 19), true);
        area.AddComponent<MeshRenderer>();
        var spawn = area.AddComponent<Spawn>().Set("Enemies", new[] { f.enemy }).Set("spawnPoint", new[] { point }).Set("spawnPointStatic", new GameObject[0])
            .Set("Room", Obj("Interior", f.room.transform)).Set("EnemHold", Obj("EnemyHolder", f.room.transform))
            .Set("Rooms_Mat", Enumerable.Range(1, 6).Select(i => Res<Material>("RoomFloor" + i)).ToArray());
        foreach (Doorway d in f.room.doorways) Door(d.transform, spawn);

        f.endRoom = RoomPrefab<EndRoom>("EndRoom", -10f);
        Box("Exit", f.endRoom.transform, new Vector3(0, 2, 0), new Vector3(4, 4, 4), true).AddComponent<finalroom>();

        f.builder = Obj("LevelBuilder").AddComponent<LevelBuilder>().Set("startRoomPrefab", f.startRoom.gameObject).Set("roomPrefabs", new[] { f.room.gameObject })
            .Set("endRoomPrefab", f.endRoom.gameObject).Set("minRooms", 1).Set("maxRooms", 1);
        return f;
    }
}
