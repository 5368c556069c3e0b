// The game's scenes, built in code from the game's own scripts as the engine would load them: just
// the objects and values the scripts look up or need. Art and sounds are placeholders named as the
// scripts expect; each button sits under the object that handles its EventName.
using System;
using PlayJamUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Walls are put on this layer and the taxi's Layermsk is built from it as 1 &lt;&lt; 8, which
    /// is 256, so the wall layer and the mask change together.
    /// </summary>
    const int WallLayer = 8;
    /// <summary>
    /// The camera of the scene being built, set by Camera() and handed to every button made after
    /// it; each builder that makes buttons calls Camera() before the first one, or the buttons
    /// would point at the camera of the scene built before.
    /// </summary>
    static Camera cam;

    // Build order: Logo, Mainmenu, Level 1, Level 2, Level 3.
    public static void Register()
    {
        SceneManager.AddToBuild("Logo", Logo);
        SceneManager.AddToBuild("Mainmenu", Mainmenu);
        // The level builders are lambdas so one method serves all three, each with its own cash
        // goal and timeinMS: 100 and 60000 here, then 150 and 50000, then 200 and 45000, a higher
        // goal with less time at each level.
        SceneManager.AddToBuild("Level 1", () => Level(100, 60000));
        SceneManager.AddToBuild("Level 2", () => Level(150, 50000));
        SceneManager.AddToBuild("Level 3", () => Level(200, 45000));
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to the parent when one is
        // given and world coordinates when not.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static Sprite Art(string name) { return new Sprite { name = name }; }
    /// <summary>
    /// AudioManagerScript.PlayClip destroys its object after clip.length, so each placeholder
    /// sound's object goes 0.3 seconds after it starts.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 0.3f }; }
    static TextMesh Label(string name, GameObject parent) { return Make(name, parent).AddComponent<TextMesh>(); }
    static Text UIText(string name, GameObject parent) { return Make(name, parent).AddComponent<Text>(); }

    static GameObject Sprite(string name, GameObject parent, float x, float y, string sprite)
    {
        GameObject g = Make(name, parent, x, y);
        g.AddComponent<SpriteRenderer>().sprite = Art(sprite);
        return g;
    }

    static GameObject Clickable(string name, GameObject parent, float x, float y)
    {
        // The sprite takes the object's own name, and the collider is a 3D BoxCollider, unlike the
        // 2D colliders that Box adds in the levels.
        GameObject g = Sprite(name, parent, x, y, name);
        g.AddComponent<BoxCollider>();
        return g;
    }

    static Buttono Button(string name, GameObject parent, float x, float y, string eventName)
    {
        Buttono b = Clickable(name, parent, x, y).AddComponent<Buttono>();
        b.cam = cam;
        b.EventName = eventName;
        b.Clicked = Art(name + "Pressed");
        return b;
    }

    /// <summary>
    /// T must be BoxCollider2D or CircleCollider2D: a box takes width and height as its size, while
    /// a circle takes width as its radius and ignores height, so Box&lt;CircleCollider2D&gt;(g, 3,
    /// 0, true) gives a trigger circle of radius 3.
    /// </summary>
    static T Box<T>(GameObject g, float width, float height, bool trigger) where T : Collider2D
    {
        T c = g.AddComponent<T>();
        BoxCollider2D box = c as BoxCollider2D;
        if (box != null) box.size = new Vector2(width, height);
        else (c as CircleCollider2D).radius = width;
        c.isTrigger = trigger;
        return c;
    }

    static void Camera(float x, float y, float size)
    {
        cam = Make("MainCamera", null, x, y, -10).AddComponent<Camera>();
        cam.orthographicSize = size;
    }

    static void Logo()
    {
        Camera(0, 0, 5);
        Sprite("Logo", null, 0, 0, "Logo").AddComponent<LogoScript>().Bleep = Clip("Bleep");
        Make("AudioManager").AddComponent<AudioManagerScript>();
    }

    static void Mainmenu()
    {
        // Made first: on a later return to the menu the new copy finds BGMusicManager.instance
        // already set and destroys itself in Awake, so the first one keeps playing.
        Make("BGMusicManager").AddComponent<BGMusicManager>();
        // TransitionScript.ReverseTransition looks up the Animator on its own object, so both
        // components must share it.
        Make("Transition").AddComponent<Animator>().gameObject.AddComponent<TransitionScript>();
        Camera(0, 0, 5);
        GameObject camera = cam.gameObject;
        MainMenuLevelSelect menu = camera.AddComponent<MainMenuLevelSelect>();
        menu.Arrows = new[] { Button("ArrowLeft", camera, -7, 0, "ScrollLeft").gameObject, Button("ArrowRight", camera, 7, 0, "ScrollRight").gameObject };
        // Buttons are made at local z 0, so 10 is added: with the camera at z -10 this puts them
        // at world z 0, the depth of the other sprites; ArrowLeft ends at (-7, 0, 0).
        foreach (GameObject arrow in menu.Arrows) arrow.transform.localPosition += new Vector3(0, 0, 10);
        Button("OptionsButton", camera, 7, 4, "OpenOptionsMenu").transform.localPosition += new Vector3(0, 0, 10);
        menu.SettingsPopup = Make("SettingsPopup", camera, 0, 0, 5);
        Button("CloseSettingsButton", menu.SettingsPopup, 3, 2, "OpenOptionsMenu");
        menu.SettingsPopup.SetActive(false);

        GameObject popup = Make("LevelPopup");
        LevelSelectPopup levelPopup = popup.AddComponent<LevelSelectPopup>();
        levelPopup.TitleText = Label("Title", popup);
        levelPopup.HighscoreText = Label("Highscore", popup);
        levelPopup.GradeText = Label("Grade", popup);
        Button("PlayButton", popup, -1, -1, "PlayLevel");
        Button("LeaderboardButton", popup, 1, -1, "ShowLeaderboard");
        popup.SetActive(false);
        GameObject locked = Popup("LockedPopup", false);
        Button("OkButton", locked, 0, -1, "Dismiss");
        menu.EscapePopup = Popup("ExitPopup", true);
        Button("AcceptButton", menu.EscapePopup, -1, -1, "Accept");
        Button("DismissButton", menu.EscapePopup, 1, -1, "Dismiss");

        // World 0 is the title; each other world holds its level icons.
        string[][] worlds = { new string[0], new[] { "Level 1", "Level 2" }, new[] { "Level 3" } };
        // One transform per world, the title included, with world w at x = 20 * w, that is 0, 20
        // and 40.
        menu.selections = new Transform[worlds.Length];
        for (int w = 0; w < worlds.Length; w++)
        {
            GameObject world = Make("World " + w, null, 20 * w, 0);
            menu.selections[w] = world.transform;
            if (w == 0) continue;
            LevelSelectPopupManager manager = world.AddComponent<LevelSelectPopupManager>();
            manager.Popup = popup;
            manager.LockedPopup = locked;
            for (int i = 0; i < worlds[w].Length; i++)
            {
                // Icons are named after their scene and sit at local x 3 * i - 2, so Level 1 and
                // Level 2 land at world x 18 and 21, and Level 3 at 38.
                GameObject icon = Clickable(worlds[w][i], world, 3 * i - 2, 0);
                icon.AddComponent<Animator>();
                // AnimatedButton sends OpenPopup to the icon's root with the icon as value; that
                // root is this world object, so its LevelSelectPopupManager receives the message.
                AnimatedButton button = icon.AddComponent<AnimatedButton>();
                button.cam = cam;
                button.EventName = "OpenPopup";
                icon.AddComponent<LevelIcon>().LevelTag = Label(worlds[w][i] + " Tag", icon);
                if (i == 0) manager.FirstLevel = icon;
            }
        }
        menu.World2Overlay = Sprite("World2Overlay", null, 40, 0, "World2Overlay").GetComponent<SpriteRenderer>();
        menu.World2Overlay.material.SetVector("_TintColor", new Vector4(1, 1, 1, 0));
        // The reticle starts at (1000, 1000), far outside the view of the menu camera at the
        // origin with size 5.
        menu.SelectionReticle = Sprite("Reticle", null, 1000, 1000, "Reticle");
        menu.SelectionReticle.AddComponent<LevelSelectReticle>();
        Sprite("LastPlayedCar", null, 0, -3, "LastPlayedCar").AddComponent<LastPlayedCar>();

        GameObject signIn = Make("ButtonManager");
        signIn.AddComponent<MainMenuButtonManager>().SignInButton = Button("SignInButton", signIn, -7, -4, "GPlusSignin").gameObject;
        Make("NameInput").AddComponent<InputField>().gameObject.AddComponent<PlayNameInput>();
        Sprite("Fire1Prompt", null, 0, -4, "Buttons_0").AddComponent<ReSkinButton>().Pnum = 1;

        // The board sits at y 10, above the menu view, which spans y -5 to 5, and is itself the
        // object the loader turns on.
        GameObject board = Make("Leaderboard", null, 0, 10);
        LeaderboardLoadingScript loader = board.AddComponent<LeaderboardLoadingScript>();
        loader.ParentToPutLeaderboardIn = Make("LeaderboardList", board);
        loader.ParentToTurnOn = board;
        Button("LoadScoresButton", board, -2, -3, "LoadScores");
        Button("ShowLBButton", board, 2, -3, "ShowLB");
        GameObject prefabs = Make("Prefabs");
        // The panel template is built under Prefabs, which is deactivated once its three Text
        // fields are filled in, so the template stays inactive in the scene.
        loader.LeaderboardInputPrefab = new GameObject("LeaderboardPanel", typeof(RectTransform));
        loader.LeaderboardInputPrefab.transform.parent = prefabs.transform;
        LeaderboardInputPanel panel = loader.LeaderboardInputPrefab.AddComponent<LeaderboardInputPanel>();
        panel.PlayerNameInput = UIText("PlayerName", panel.gameObject);
        panel.ScoreInput = UIText("Score", panel.gameObject);
        panel.LevelNameInput = UIText("LevelName", panel.gameObject);
        prefabs.SetActive(false);
        // PlayJamServices.LeaderBoard_GetTop50 finds its reply target by this tag and answers it
        // by SendMessage, so the tag must stay exactly as written.
        Make("PlayJamHandler").AddComponent<ServiceResponseHandler>().tag = "GamestickShit";
    }

    static GameObject Popup(string name, bool exit)
    {
        // Each popup sits at (0, 2, -4.5), in front of the menu sprites at z 0, gets a label named
        // after it plus "Text", and starts hidden.
        GameObject g = Make(name, null, 0, 2, -4.5f);
        LockedLevelPopup popup = g.AddComponent<LockedLevelPopup>();
        popup.Text = Label(name + "Text", g);
        popup.ExitPopup = exit;
        g.SetActive(false);
        return g;
    }

    // A small city on a grid of 30 (LevelParser's 3 x 3 areas of 32 world units): walls round it,
    // a road south from the spawn with an unpaved stretch where a trash can and a mailbox stand,
    // and pavement tiles along the road where pedestrians and destinations appear.
    static void Level(int cashGoal, float timeinMS)
    {
        // Centred on the city, which spans x 0 to 96 and y 0 to -96; size 50 shows y -98 to 2.
        Camera(48, -48, 50);
        // Each tuple is centre x, centre y, width and height: the top wall at y 1 covers y 0 to 2
        // and x -1 to 97, and the four solid walls together enclose the city square.
        foreach (var (x, y, w, h) in new[] { (48f, 1f, 98f, 2f), (48f, -97f, 98f, 2f), (-1f, -48f, 2f, 98f), (97f, -48f, 2f, 98f) })
            Box<BoxCollider2D>(Make("Wall", null, x, y), w, h, false).gameObject.layer = WallLayer;
        // The roads are 8-wide triggers tagged Road: the first runs from y -4 to -30, the second
        // from -36 to -92, leaving the unpaved gap from -30 to -36 where the trash can at -32 and
        // the mailbox at -34 stand.
        foreach (var (y, h) in new[] { (-17f, 26f), (-64f, 56f) })
            Box<BoxCollider2D>(Make("Road", null, 48, y), 8, h, true).tag = "Road";
        // LevelParser's SpawnPoint is looked up by this tag further down, so the tag must be set
        // before that lookup.
        Make("Spawn", null, 48, -12).tag = "Spawn";

        GameObject car = Sprite("Taxi", null, 0, 0, "Taxi_0");
        car.tag = "Player";
        car.AddComponent<AudioSource>().loop = true;
        car.AddComponent<Rigidbody2D>().angularDrag = 20;
        Box<BoxCollider2D>(car, 1, 2, false);
        PlayerCar player = car.AddComponent<PlayerCar>();
        player.Layermsk = 1 << WallLayer;
        player.DmgSprites = new[] { Art("Taxi_0"), Art("Taxi_1"), Art("Taxi_2") };
        player.Hitsounds = new[] { Clip("Hit1"), Clip("Hit2") };
        player.CarParts = Make("CarParts", car);
        player.CarParts.SetActive(false);
        player.IndicArrow = Sprite("IndicArrow", car, 0, 2, "IndicArrow");
        player.SmokeEmitters = new[] { Emitter("Smoke75", car, "Smoke", true), Emitter("Smoke50", car, "Smoke", true) };
        player.ElectricityEmitters = new[] { Emitter("Sparks", car, "Spark", false).GetComponent<SpriteParticleSystem>() };
        Sprite("Passenger", car, 0, 0, "Passenger").AddComponent<Passenger>();
        TextMesh cashtext = Label("Cashtext", car);
        // The cash label floats 2 units above the car; CashManager.AddCash, wired to it below,
        // writes its TextMesh and fires the Animator's CashGet trigger, so both components must
        // stay on this object.
        cashtext.transform.localPosition = new Vector3(0, 2, 0);
        cashtext.gameObject.AddComponent<Animator>();
        cashtext.gameObject.AddComponent<StickWithParent>().simple = true;
        Label("CashtextShadow", cashtext.gameObject).gameObject.AddComponent<SetOwnTextToParent>();

        GameObject driver = Sprite("TaxiDriver", null, 0, 0, "TaxiDriver_0");
        driver.AddComponent<Animator>();
        driver.AddComponent<DriverSkin>();
        HPBar hp = Make("HPBar").AddComponent<HPBar>();
        hp.MaxHP = 100;
        hp.HPText = Label("HPText", hp.gameObject);
        hp.HPBarSlider = Make("HPSlider", hp.gameObject).AddComponent<Slider>();

        TimerController timer = Make("Timer").AddComponent<TimerController>();
        timer.timeinMS = timeinMS;
        timer.timetext = Label("TimeText", timer.gameObject);
        timer.WinLose = Make("WinLose", timer.gameObject);
        ClipboardFillIn results = timer.WinLose.AddComponent<ClipboardFillIn>();
        timer.WinLose.AddComponent<Animator>();
        results.MoneyV = UIText("MoneyValue", timer.WinLose);
        results.PedV = UIText("PedValue", timer.WinLose);
        results.TrashcanV = UIText("TrashCanValue", timer.WinLose);
        results.MailboxV = UIText("MailboxValue", timer.WinLose);
        results.PromotionText = UIText("PromotionText", timer.WinLose);
        results.GradeLetter = UIText("GradeLetter", timer.WinLose);
        results.promotedfiredAudio = new[] { Clip("Promoted"), Clip("Fired") };
        results.blipselect = Clip("Blip");
        timer.Stamp = Sprite("Stamp", timer.WinLose, 2, 2, "Stamp");
        // Each tuple is name, x offset and event; WinLose lies at the origin under Timer, so the
        // three buttons land at world (51, -58), (48, -58) and (45, -58), each a Button2 set up by
        // hand with no pressed art.
        foreach (var (name, x, eventName) in new[] { ("NextLevelButton", 3f, "NextLevelPressed"), ("RetryButton", 0f, "RetryPressed"), ("MainMenuButton", -3f, "MainMenuPressed") })
        {
            Button2 button = Clickable(name, timer.WinLose, 48 + x, -58).AddComponent<Button2>();
            button.cam = cam;
            button.EventName = eventName;
        }
        // GameObject.Find returns only active objects, so this lookup must come before WinLose is
        // deactivated on the next line.
        timer.NextLevelButton = GameObject.Find("NextLevelButton");
        timer.WinLose.SetActive(false);

        CashManager cash = Make("CashManager").AddComponent<CashManager>();
        // CashManager.Start resets CurrentCash and the stored tallies, so the goal is counted from
        // zero each time a level loads.
        cash.CashGoal = cashGoal;
        cash.Kaching = Clip("Kaching");
        cash.Cashtext = cashtext.gameObject;
        Make("TouchControls").AddComponent<TouchControls>();

        DialogManager dialog = Make("DialogManager").AddComponent<DialogManager>();
        dialog.Parent = Make("SpeechBubble", dialog.gameObject);
        dialog.Speechbubble = dialog.Parent.AddComponent<Image>();
        dialog.Speech = UIText("Speech", dialog.Parent);
        dialog.bubbles = new[] { Art("DriverBubble"), Art("PassengerBubble") };
        dialog.Textbleep = Clip("Textbleep");
        dialog.FirstPartSentence = new[] { "Take me to the", "I need to get to the", "Drive me to the" };
        dialog.SecondPartSentence = new[] { "district, please.", "part of town. Step on it!", "side, quick!" };
        dialog.ResponseSentence = new[] { "On my way!" };

        PedestrianSpawner spawner = Make("PedestrianSpawner").AddComponent<PedestrianSpawner>();
        spawner.container = Make("City");
        int[] tiles = { 17, 15, 18, 35, 16, 37, 34, 36 };
        // The tile numbers only name the art; the i-th tile sits at x 50, inside the road's 44 to
        // 52 span, and y -22 - 9 * i, from -22 for the first to -85 for the eighth.
        for (int i = 0; i < tiles.Length; i++)
            Sprite("Pavement", spawner.container, 50, -22 - 9 * i, "TaxiTiles_" + tiles[i]);
        GameObject prefabs = Make("Prefabs");
        spawner.pedestrianPrefab = Circle("Pedestrian", prefabs, false);
        spawner.destinationPrefab = Circle("Destination", prefabs, true);
        GameObject gunk = Sprite("Gunk", prefabs, 0, 0, "Gunk");
        gunk.tag = "Gunk";
        gunk.AddComponent<Rigidbody2D>();
        Box<CircleCollider2D>(gunk, 0.2f, 0, true);
        gunk.AddComponent<Gunk>();
        // Deactivated after the pedestrian, destination and gunk templates are made, so the
        // templates stay hidden in the scene.
        prefabs.SetActive(false);
        foreach (var (name, y) in new[] { ("TrashCans", -32f), ("Mailboxes", -34f) })
        {
            GameObject thing = Sprite(name, null, 48, y, name + "_0");
            thing.AddComponent<Rigidbody2D>();
            Box<BoxCollider2D>(thing, 0.6f, 0.6f, true);
            Hittable hittable = thing.AddComponent<Hittable>();
            hittable.HitSprite = Art(name + "_Hit");
            hittable.Gunk = new[] { gunk };
        }

        LevelParser parser = Make("LevelParser").AddComponent<LevelParser>();
        parser.LevelWidth = 30;
        parser.SpawnPoint = GameObject.FindGameObjectWithTag("Spawn");
        GameObject shower = Make("PlayerPosShower");
        Label("Location", shower);
        shower.AddComponent<PlayerPosShower>();

        // The in-game menus sit at the camera's centre, (48, -48).
        GameObject menus = Make("IngameMenus", null, 48, -48);
        IngameMenus ingame = menus.AddComponent<IngameMenus>();
        Buttono pause = Button("PauseButton", menus, 0, 0, "Pause");
        pause.Reposition = true;
        pause.WidthPos = 80;
        pause.HeightPos = 45;
        ingame.PauseMenu = Make("PauseMenu", menus);
        ingame.PauseMenu.AddComponent<Animator>();
        Button("ResumeButton", ingame.PauseMenu, 0, 3, "Pause");
        Button("PauseRetryButton", ingame.PauseMenu, 0, 0, "Retry");
        Button("PauseMainMenuButton", ingame.PauseMenu, 0, -3, "MainMenu");
        ingame.PauseMenu.SetActive(false);
        Button("RepairButton", null, 80, -90, "RepairCarForMoney").gameObject.AddComponent<RepairButton>();

        Sprite("Instructions", null, 48, -48, "Instructions").AddComponent<InstructionPopup>();
        Make("Transition").AddComponent<Animator>().gameObject.AddComponent<TransitionScript>();
        // Program.Print reports changed GUIText texts too, so this counter's text shows in the
        // printed output whenever it changes.
        Make("FPS").AddComponent<GUIText>().gameObject.AddComponent<FPSCounter2>();
    }

    static GameObject Emitter(string name, GameObject car, string sprite, bool loop)
    {
        // Each emitter sits 1 unit up the car and loop decides the rest: a looping emitter scales
        // over its lifetime and keeps its direction, while one that does not loop takes random
        // directions and angles with velocity instead.
        SpriteParticleSystem particles = Make(name, car, 0, 1).AddComponent<SpriteParticleSystem>();
        particles.sprite = Art(sprite);
        particles.emitSpeed = 0.1f;
        particles.amountOfSprites = 5;
        particles.particleLifespan = 1;
        particles.speed = 20;
        particles.loop = loop;
        particles.fade = true;
        particles.scaleOverLifetime = loop;
        particles.scaleFactor = 0.02f;
        particles.randomDirectionX = particles.randomDirectionY = particles.angleWithVelocity = !loop;
        return particles.gameObject;
    }

    // A pedestrian or a destination: the circle the taxi brakes in.
    static GameObject Circle(string name, GameObject parent, bool destination)
    {
        GameObject g = Sprite(name, parent, 0, 0, name);
        g.tag = "BreakCircle";
        Box<CircleCollider2D>(g, 3, 0, true);
        BreakCircleScript circle = g.AddComponent<BreakCircleScript>();
        circle.Destination = destination;
        // Only destinations pay: BreakCircleScript.DropOff adds Fare through CashManager.AddCash,
        // so at 50 a delivery Level 1's goal of 100 takes two deliveries, Level 2's 150 three and
        // Level 3's 200 four, while PickUp never reads Fare.
        circle.Fare = destination ? 50 : 0;
        return g;
    }
}
