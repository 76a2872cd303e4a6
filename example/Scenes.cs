/*
 * Makes each scene of the build list from the game's components, joined as the levels hold them:
 * "MainMenu", "Level 1", "Level 2", "Level 3" and "Credits". Art and sounds are blank placeholders.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Build;

public static class Scenes
{
    public static readonly (string name, Action make)[] BuildList =
    {
        ("MainMenu", MainMenu),
        ("Level 1", Level1),
        ("Level 2", Level2),
        ("Level 3", Level3),
        ("Credits", Credits),
    };

    // The parts that every level shares.
    private sealed class Level
    {
        public GameObject player;
        public GameObject camera;
        public ChangeObjective objective;
        public Image fade;
        public AudioSource music;
    }

    private static void MainMenu()
    {
        var events = Make("EventSystem");
        events.Add<EventSystem>();
        var menu = Make("Menu");
        var mainMenu = menu.Add<MainMenu>();
        var audioMenu = menu.Add<OpenAudioMenu>();
        var mute = menu.Add<MuteUnmuteAudio>();
        menu.Add<unlockMouse>();

        var mainPanel = Make("MainPanel");
        var play = Make("Play", parent: mainPanel.transform).Add<Button>();
        play.onClick.AddListener(mainMenu.PlayGame);
        Make("Audio", parent: mainPanel.transform).Add<Button>().onClick.AddListener(audioMenu.Pause);
        Make("Quit", parent: mainPanel.transform).Add<Button>().onClick.AddListener(mainMenu.QuitGame);

        var audioPanel = Make("AudioPanel");
        var slider = Make("VolumeSlider", parent: audioPanel.transform).Add<Slider>();
        slider.onValueChanged.AddListener(value => audioMenu.ChangeVolume());
        var muteButton = Make("MuteButton", parent: audioPanel.transform);
        muteButton.Add<Button>().onClick.AddListener(mute.OnButtonPress);
        Field(mute, "soundOnIcon", Make("SoundOnIcon", parent: muteButton.transform).Add<Image>());
        Field(mute, "soundOffIcon", Make("SoundOffIcon", parent: muteButton.transform).Add<Image>());
        Make("BackButton", parent: audioPanel.transform).Add<Button>().onClick.AddListener(audioMenu.Resume);
        audioPanel.SetActive(false);
        audioMenu.audioMenuUI = audioPanel;
        audioMenu.mainMenuUI = mainPanel;
        Field(audioMenu, "VolumeSlider", slider);
        Field(audioMenu, "firstAudioButton", slider);

        var navigator = events.Add<MenuNavigator>();
        Field(navigator, "mainMenuPanel", mainPanel);
        Field(navigator, "audioMenuPanel", audioPanel);
        Field(navigator, "firstMainSelectable", play);
        Field(navigator, "firstAudioSelectable", slider);

        Music("Music", true);
        Fader(new Color(0, 0, 0, 0), true);
    }

    private static void Level1()
    {
        Level level = MakeLevel("Find the katana", false, 3);
        var spikes = Make("Spikes", -6, 0.5f, tag: "Tilemap");
        Box(spikes, 1, 1);

        var dialogueBox = Make("DialogueBox");
        var manager = dialogueBox.Add<DialogueManager>();
        manager.dialogueAnimator = dialogueBox.Add<Animator>();
        manager.nameText = Make("DialogueName", parent: dialogueBox.transform).Add<TextMeshProUGUI>();
        manager.dialogueText = Make("DialogueText", parent: dialogueBox.transform).Add<TextMeshProUGUI>();
        var talk = Make("DialogueTrigger", 6, 1);
        Box(talk, 1, 2, true);
        talk.Add<DialogueTrigger>().dialogue = new Dialogue
        {
            npcName = "Old Monk",
            sentences = new[] { "So you carry the blade now.", "Walls will not hold you.", "Go east." },
        };
        var sign = Make("ObjectiveTrigger", 9, 1);
        Box(sign, 1, 2, true);
        sign.Add<changeObjectiveOnTrigger>(t =>
        {
            t.changeObjective = level.objective;
            t.text = "Reach the exit";
        });

        // A jump and a double jump clear Wall2; Wall also needs a wall jump.
        foreach (var (name, x, height) in new[] { ("Wall", 14f, 3.5f), ("Wall2", 20f, 2f) })
        {
            Box(Make(name, x, height / 2, tag: "Wall", layer: WallLayer), 3, height);
        }
        var platform = Make("Platform", 26, -0.25f);
        Box(platform, 4, 0.5f);
        platform.Add<Rigidbody2D>().gravityScale = 0;
        platform.Add<MovingPlatform>(p =>
        {
            p.pointA = Make("PointA", 26, -0.25f).transform;
            p.pointB = Make("PointB", 34, -0.25f).transform;
        });
        platform.Add<PlatformCollisionWithPlayer>();
        Exit(45, "Level 2", true, level.fade);

        Make("Follower").Add<testPlayerFollowPlayer>(f => Field(f, "player", level.player.transform));
        var tiles = Make("Tiles", -20, 3);
        for (int i = 1; i <= 4; i++)
        {
            Make("Tile" + i, parent: tiles.transform).Add<SpriteRenderer>();
        }
        tiles.Add<AutoAlignSprites>().tileWidth = 1.5f;
        var background = Make("Background", 0, 5);
        background.Add<SpriteRenderer>();
        background.Add<Parralax>();
        var decor = Make("Decor", 2, 3);
        decor.Add<Rigidbody2D>().gravityScale = 0;
        decor.Add<SpriteRenderer>();
        decor.Add<SpriteFlip>();

        level.camera.Add<GrayscaleEffect>().grayscaleMaterial = new Material("Grayscale");
        level.camera.Add<PostProcessLayer>();
        var post = Make("PostProcessVolume").Add<PostProcessVolume>();
        post.isGlobal = true;
        Make("PostProcessDebugger").Add<PostProcessingDebugger>().postProcessVolume = post;
    }

    private static void Level2()
    {
        Level level = MakeLevel("", true, -25);
        var laser = Engine.MakePrefab("Laser");
        laser.Add<Rigidbody2D>().gravityScale = 0;
        Box(laser, 0.5f, 0.1f);
        laser.Add<SpriteRenderer>();
        Field(laser.Add<Laser>(), "destroyOnLayers", (LayerMask)(1 << PlayerLayer));

        DoorLiftController liftDoor = Door("LiftDoor", 8, false);
        liftDoor.gameObject.Add<TargetScript>();
        var doorLock = Make("DoorLock", 14, 1);
        Box(doorLock, 1, 2, true);
        doorLock.Add<DisableDoor>().targetObject = liftDoor.gameObject;

        var enemies = new[] { Enemy("Enemy1", 24, level, laser), Enemy("Enemy2", 28, level, laser) };
        DoorLiftController exitDoor = Door("ExitDoor", 34, true);
        var enable = exitDoor.gameObject.Add<EnableDoorLiftController>();
        enable.doorLiftController = exitDoor;
        AudioSource bossMusic = Music("BossMusic", false);
        AudioSource victoryMusic = Sound(Make("VictoryMusic"), "Victory", 5f);
        var manager = Make("EnemyManager").Add<EnemyManager>(m =>
        {
            m.enemies = enemies;
            m.bossMusic = bossMusic;
            m.victoryMusic = victoryMusic;
            m.enableDoorLiftController = enable;
            m.changeObjective = level.objective;
        });
        var timer = Make("Timer").Add<Timer>();
        timer.timerText = Make("TimerText").Add<TextMeshProUGUI>();
        AddFader(timer.gameObject, level.fade, true);
        var boss = Make("BossRoomTrigger", 18, 1);
        Box(boss, 1, 2, true);
        boss.Add<BossRoomTrigger>(b =>
        {
            b.normalMusic = level.music;
            b.bossMusic = bossMusic;
            b.timer = timer;
            b.enemyManager = manager;
        });
        var hell = Make("HellRoomEnd", 40, 1);
        Box(hell, 1, 2, true);
        hell.Add<EndHellRoom>(e =>
        {
            e.bossMusic = bossMusic;
            e.victoryMusic = victoryMusic;
        });
        Exit(46, "Level 3", false, level.fade);
    }

    private static void Level3()
    {
        Level level = MakeLevel("", true, -25);
        level.objective.level3 = true;
        level.objective.nextObjectiveText = "The door is open";
        for (int i = 1; i <= 3; i++)
        {
            var point = Make("Point" + i, 5 * i, 0.5f);
            point.Add<ActivationPoint>(p =>
            {
                p.pointName = i.ToString();
                p.audioSource = Sound(point, "Activate", 1f);
                p.circleDark = Make("CircleDark", parent: point.transform).Add<SpriteRenderer>().gameObject;
                p.circleLight = Make("CircleLight", parent: point.transform).Add<SpriteRenderer>().gameObject;
            });
            var listener = Make("Listener" + i, 5 * i, 4);
            listener.Add<SpriteRenderer>();
            listener.Add<ActivationListener>().pointName = i.ToString();
        }
        DoorLiftController door = Door("Door", 20, true);
        door.gameObject.Add<EnableDoorLiftController>().doorLiftController = door;
        door.gameObject.Add<openDoorWithActivationPoints>();
        var searchlight = Make("Searchlight", 25, 6);
        searchlight.transform.rotation = Quaternion.Euler(0, 0, -90);
        searchlight.Add<LightCone>(l =>
        {
            l.detectionRadius = 8;
            l.coneAngle = 20;
            l.rayCount = 5;
            l.obstacleLayers = 1 << PlayerLayer;
        });
        Exit(30, "Credits", true, level.fade);
    }

    private static void Credits()
    {
        var text = Make("CreditsText", 0, -300);
        text.Add<TextMeshProUGUI>().text = "Thanks for playing";
        text.Add<CreditsRoll>();
        var music = Make("CreditsMusic");
        AudioSource source = Sound(music, "Credits", 20f);
        music.Add<AudioController>();
        music.Add<AudioToSceneSwitch>().audioSource = source;
        Make("MusicLoader").Add<PlayMusicAfterLoading>().audioSource = source;
        Fader(Color.black, false);
    }

    // What every level holds: the screen overlay, the player, the camera, the abilities, the
    // katana pickup, music and the pause menu.
    private static Level MakeLevel(string objectiveText, bool slowTime, float katanaX)
    {
        var level = new Level();
        var events = Make("EventSystem");
        events.Add<EventSystem>();
        Make("Ground", tag: "Ground").Add<EdgeCollider2D>(e => e.points = new[] { new Vector2(-30, 0), new Vector2(80, 0) });

        level.fade = Make("Fade").Add<Image>(i => i.color = Color.black);
        var objective = Make("Objective");
        var objectiveLabel = objective.Add<TextMeshProUGUI>();
        objectiveLabel.text = objectiveText;
        level.objective = objective.Add<ChangeObjective>();
        level.objective.objectiveText = objectiveLabel;
        var skulls = Make("HealthSkulls").Add<HealthUI>();
        skulls.healthImages = new RawImage[5];
        for (int i = 0; i < 5; i++)
        {
            skulls.healthImages[i] = Make("Skull" + (i + 1), parent: skulls.transform).Add<RawImage>();
        }
        var dashSlider = Make("DashSlider").Add<Slider>();
        var volume = Make("Global Volume").Add<Volume>();
        volume.profile = new VolumeProfile();
        volume.profile.Add<Vignette>();

        var player = level.player = Make("Player", 0, 0.5f, tag: "Player", layer: PlayerLayer);
        player.Add<Rigidbody2D>();
        Box(player, 1, 1);
        player.Add<SpriteRenderer>();
        var animator = player.Add<Animator>();
        player.Add<AudioLoopController>().audioSource = Sound(player, "Running", 0.5f);
        player.Add<PlayerHealth>(h =>
        {
            h.healthAnimator = animator;
            h.healthUI = skulls;
            h.postProcessVolume = volume;
        });
        player.Add<SceneFader>().fadeImage = level.fade;
        player.Add<PlayerMovement>(m =>
        {
            m.animator = animator;
            m.jumpSound = Sound(player, "Jump", 0.3f);
            m.dashCooldownSlider = dashSlider;
            m.isSlowTimeEnabled = slowTime;
        });
        var katana = Make("Katana", 0.8f, 0, player.transform);
        Box(katana, 1, 0.3f, true);
        katana.Add<KatanaSwing>(k =>
        {
            k.katanaSound = Sound(katana, "Swing", 0.2f);
            k.katanaAnimator = katana.Add<Animator>();
        });
        katana.Add<KatanaDamage>();
        var shockwave = Make("Shockwave", parent: player.transform);
        shockwave.Add<SpriteRenderer>();
        shockwave.Add<ShockWaveManager>();

        var scan = Make("ScanEffect").Add<ScanEffectManager>();
        scan.shockwave = shockwave;
        var arrow = Engine.MakePrefab("Arrow");
        arrow.Add<SpriteRenderer>();
        arrow.Add<ArrowIndicator>();
        Field(scan, "arrowPrefab", arrow);

        level.camera = Make("Main Camera", 0, 1, tag: "MainCamera");
        level.camera.Add<Camera>();
        level.camera.Add<CameraMovement>(c =>
        {
            c.player = player.transform;
            c.offset = new Vector2(0, 1);
            c.minBounds = new Vector2(-10, 0);
            c.maxBounds = new Vector2(70, 10);
        });

        var pickup = Make("KatanaPickup", katanaX, 0.5f);
        Box(pickup, 1, 1, true);
        pickup.Add<PickupKatana>().changeObjective = level.objective;
        level.music = Music("Music", true);
        Make("GameInitializer").Add<GameInitializer>();

        var pausePanel = Make("PausePanel");
        var pause = Make("PauseMenu").Add<PauseMenu>();
        pause.pauseMenuUI = pausePanel;
        pause.firstPauseSelectable = Make("ResumeButton", parent: pausePanel.transform).Add<Button>();
        pause.firstPauseSelectable.GetComponent<Button>().onClick.AddListener(pause.Resume);
        Make("RestartButton", parent: pausePanel.transform).Add<Button>().onClick.AddListener(pause.Restart);
        Make("HomeButton", parent: pausePanel.transform).Add<Button>().onClick.AddListener(pause.Home);
        pausePanel.SetActive(false);
        var navigator = events.Add<MenuNavigator>();
        Field(navigator, "pauseMenuPanel", pausePanel);
        Field(navigator, "firstPauseSelectable", pause.firstPauseSelectable);
        return level;
    }

    private static GameObject Enemy(string name, float x, Level level, GameObject laser)
    {
        var enemy = Make(name, x, 0.5f, tag: "Enemy", layer: EnemyLayer);
        Box(enemy, 1, 1);
        enemy.Add<SpriteRenderer>();
        enemy.Add<EnemyHealth>();
        Make("Eye", 0, 0, enemy.transform, "ShootingEye");
        var point = Make("ShootingPoint", -0.6f, 0, enemy.transform);
        point.transform.localRotation = Quaternion.Euler(0, 0, 180);
        enemy.Add<EnemyLaserShooter>(s =>
        {
            s.laserPrefab = laser;
            s.shootingPoint = point.transform;
            s.player = level.player.transform;
            s.obstacleLayers = (1 << PlayerLayer) | (1 << WallLayer);
            s.aimingAudioSource = Sound(enemy, "Aim", 0.5f);
        });
        // The boss room trigger brings the enemies in.
        enemy.SetActive(false);
        return enemy;
    }

    private static DoorLiftController Door(string name, float x, bool disabled)
    {
        var door = Make(name, x, 1.5f, layer: WallLayer);
        Box(door, 1, 3);
        door.Add<SpriteRenderer>();
        return door.Add<DoorLiftController>(d =>
        {
            d.disabled = disabled;
            d.detectionRadius = 3;
            d.audioSource = Sound(door, "Door", 1f);
            d.openSound = Clip("DoorOpen", 1f);
            d.closeSound = Clip("DoorClose", 1f);
        });
    }

    // A solid exit fades out through its own SceneFader; a trigger exit loads at once.
    private static void Exit(float x, string scene, bool solid, Image fade)
    {
        var exit = Make("Exit", x, 1.5f);
        Box(exit, 1, 3, !solid);
        Field(exit.Add<ChangeSceneOnCollision>(), "sceneToLoad", scene);
        if (solid)
        {
            AddFader(exit, fade, true);
        }
    }

    private static AudioSource Music(string name, bool play)
    {
        var go = Make(name);
        AudioSource source = Sound(go, name, 120f, true);
        source.volume = 0.8f;
        go.Add<AudioController>();
        if (play)
        {
            source.Play();
        }
        return source;
    }

    private static void Fader(Color color, bool firstScene)
    {
        var fade = Make("Fade").Add<Image>(i => i.color = color);
        AddFader(fade.gameObject, fade, firstScene);
    }

    // firstScene skips the opening fade: in the first scene, or for a second fader on an image
    // that another one already fades in.
    private static void AddFader(GameObject go, Image fade, bool firstScene) =>
        go.Add<SceneFader>(f =>
        {
            f.fadeImage = fade;
            f.isFirstSceneFirstTime = firstScene;
        });
}
