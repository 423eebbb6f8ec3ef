// The start's scene (the host's part, not the game's): builds level 1 in code as the engine would
// load it from the scene file, with the scripts attached and wired, and holds the buttons that a
// player presses. Level 0 is the menu, which holds none of these scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the scene of the current level and the registries that Press and Screen read. Everything
/// is static, so only one scene exists at a time, and Build empties the registries before it fills
/// them again.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Build sets these on each load of a level other than 0 so the host can reach the scripts.
    /// After a load of level 0 they still point at the removed objects of the old scene.
    /// </summary>
    public static ControlCam controlCam;
    public static GameManager gameManager;
    public static ZapController zapController;
    public static botcontroller[] bots;
    public static Room[] rooms;
    /// <summary>
    /// Set by Build when level 0 is asked for. Wait stops on it, and the host's loop ends on it.
    /// </summary>
    public static bool menuAsked;
    /// <summary>
    /// Set by Build for a level other than 0, and cleared by Frame once that level has had its
    /// first frame.
    /// </summary>
    static bool built;

    /// <summary>
    /// Keyed by name with a list, because several buttons share one name. "menu" and "levels" sit
    /// on the Pause, Lose and Win panels, and "restart" on Pause and Lose.
    /// </summary>
    static readonly Dictionary<string, List<(GameObject button, System.Action press)>> buttons = new Dictionary<string, List<(GameObject, System.Action)>>();
    /// <summary>
    /// Panels and labels are kept in creation order, and Screen lists those that are active in the
    /// hierarchy.
    /// </summary>
    static readonly List<GameObject> panels = new List<GameObject>();
    static readonly List<Text> texts = new List<Text>();

    /// Registers the builder, loads level 1 and runs its first frame.
    public static void Load()
    {
        // This must be set before the load. LoadLevel only records the index, and the engine calls
        // SceneBuilder at the end of the next frame, after removing every object.
        Engine.SceneBuilder = Build;
        Application.LoadLevel(1);
        // This first frame has no scene yet. Build runs at its end and sets built, so Frame runs a
        // second frame in which the new scripts get Start and their first updates.
        Frame();
    }

    /// One frame; a level loaded at its end gets its first frame too, before the next press.
    static void Frame()
    {
        // If a load was asked for during this frame (by a button, for example), Build runs at the
        // end of Engine.Frame. The extra frame below lets the new scene start before the host
        // reads the screen.
        Engine.Frame();
        if (built)
        {
            // Cleared before the extra frame, so a load asked for in that frame sets it again, and
            // the next call handles it.
            built = false;
            Engine.Frame();
        }
    }

    /// A press of a shown button, then one frame; false when no such button is shown.
    public static bool Press(string name)
    {
        // Of the buttons with this name, the first one active in the hierarchy wins. With none, or
        // with an unknown name, the default tuple has a null press, so the check below returns
        // false and no frame runs.
        var shown = buttons.TryGetValue(name, out var list) ? list.FirstOrDefault(b => b.button.activeInHierarchy) : default;
        if (shown.press == null) return false;
        shown.press();
        Frame();
        return true;
    }

    public static void Wait(float seconds)
    {
        // Runs one frame for each 0.02 s, rounded. For example, 1 s gives 50 frames, while 0.01 s
        // gives 0.5, which rounds to even, so no frame runs. The loop stops early once the menu is
        // asked for.
        for (int i = 0; i < System.Math.Round(seconds / 0.02f) && !menuAsked; i++) Frame();
    }

    public static string Screen()
    {
        // cam holds the six view objects made in Build: 0 to 3 are the room cameras, 4 is the
        // office view and 5 is the scream camera. If none is active, FindIndex gives -1, which
        // prints as "cam -1".
        int view = System.Array.FindIndex(controlCam.cam, c => c.activeSelf);
        return "texts: " + string.Join(" | ", texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.text))
            + "\npanels: " + string.Join(", ", panels.Where(p => p.activeInHierarchy).Select(p => p.name))
            + "\ncamera: " + (view < 4 ? "cam " + view : view == 4 ? "office" : "scream");
    }

    public static void Build(int level)
    {
        // The engine removes the old scene's objects before calling here, so the registries are
        // emptied to keep Press and Screen from finding those objects.
        buttons.Clear();
        panels.Clear();
        texts.Clear();
        // Level 0 builds nothing and leaves built false, so Frame runs no extra frame for it.
        menuAsked = level == 0;
        built = !menuAsked;
        if (menuAsked) return;

        var root = new GameObject("Scene");
        // The root stays inactive while the scene is built, so no script gets Awake or OnEnable
        // before its fields are wired. The SetActive(true) at the end wakes them all together.
        root.SetActive(false);
        var hud = Make("HUD", root);
        // Only the camera setup panel starts shown. The play button built below swaps it for the
        // game panel.
        var setScreen = Panel("CameraSetScreen", hud, true);
        var gameScreen = Panel("GameScreen", hud, false);
        var cameraScreen = Panel("CameraScreen", hud, false);
        var pauseScreen = Panel("Pause", hud, false);
        var winScreen = Panel("Win", hud, false);
        var loseScreen = Panel("Lose", hud, false);
        Make("Image", winScreen).AddComponent<Image>();

        var cc = controlCam = Make("ControlCam", root).AddComponent<ControlCam>();
        cc.gameObject.AddComponent<AudioSource>();
        cc.cam_switch = Clip("CamSwitch");
        cc.LookInCam = Clip("LookInCam");
        cc.WhiteNoiseClip = Clip("WhiteNoise");
        cc.Ambient = Clip("Ambient");
        cc.ScaryBreathClip = Clip("ScaryBreath");
        cc.NightStartClip = Clip("NightStart");
        cc.deltaEnergy = 0.005f;
        cc.time = Label("Clock", hud);
        cc.energyText = Label("Power", hud);
        cc.batteryText = Label("Batteries", hud);
        cc.energy = Make("PowerBar", hud).AddComponent<Image>();
        cc.CameraSetScreen = setScreen;
        cc.GameScreen = gameScreen;
        cc.CameraScreen = cameraScreen;
        cc.Win = winScreen;
        cc.Lose = loseScreen;
        cc.WhiteNoise = Panel("WhiteNoise", cameraScreen, false);
        cc.RewardText = Panel("RewardText", gameScreen, true);
        cc.rEnergy = Panel("BatteryNotice", hud, false);
        cc.rEnergy.AddComponent<enegryInfo>();
        cc.SceneAnimator = Make("Scene", root).AddComponent<Animator>();
        cc.CountActiveCam = new[] { 2, 2, 2, 3, 3, 3, 3, 2, 2, 2 };
        cc.CountDisableCam = new[] { 0, 0, 1, 1, 1, 1, 1, 0, 0, 0 };
        cc.ActiveCam = new int[6];
        cc.enemyPos = new Vector3[4];

        // Four rooms in a row, walls between them, then the office.
        var world = Make("World", root);
        var cams = new GameObject[6];
        var spots = new GameObject[6];
        var zones = new GameObject[5];
        rooms = new Room[4];
        for (int i = 0; i < 4; i++)
        {
            // Rooms are 10 wide and centred at x 5, 15, 25 and 35. Each wall sits at x + 5 (10,
            // 20, 30 and 40), and the office is at 45.
            float x = 10 * i + 5;
            var roomObj = Make("Room " + (i + 1), world, true, x);
            roomObj.tag = "Room";
            Box(roomObj, 10, 10, true);
            rooms[i] = roomObj.AddComponent<Room>();
            rooms[i].ident = i + 1;
            rooms[i].lightings = new[] { Panel("Lightning " + (i + 1), roomObj, false) };

            // Each room camera starts inactive, 4 to the left of its room's centre and at z 4. The
            // office view is the only view object built active.
            cams[i] = Make("Camera", world, false, x - 4, 4);
            Box(cams[i], 0.5f, 0.5f, false);
            cams[i].AddComponent<AudioSource>();
            var view = cams[i].AddComponent<CameraBehaviour>();
            view.HareBot = Panel("Hare on cam " + i, cams[i], false);
            view.FoxyBot = Panel("Foxy on cam " + i, cams[i], false);
            view.BearBot = Panel("Bear on cam " + i, cams[i], false);
            view.ChikenBot = Panel("Chicken on cam " + i, cams[i], false);

            spots[i] = Panel("Light " + i, world, false);
            spots[i].transform.position = new Vector3(x, 0, 0);
            spots[i].tag = "light";
            Box(spots[i], 9, 9, true);
            Box(Make("Wall", world, true, x + 5), 0.4f, 10, false);
            // Each zone holds two waypoints, one unit either side of its centre; room 1's are at
            // (4, -3) and (6, 3). The fifth zone, at x 47, ends every path beside the office.
            zones[i] = Zone(world, x, -3, 3);
        }
        zones[4] = Zone(world, 47, 2, -2);
        cams[4] = Make("Office view", world, true, 45);
        spots[4] = Panel("Office light", world, false);
        cams[5] = Make("Scream camera", world, false, 45);
        spots[5] = Panel("Scream light", world, false);
        cc.cam = cams;
        cc.spot = spots;

        // One GameManager is stored in the static field, in ControlCam's gm and in the local gm.
        var gm = gameManager = cc.gm = Make("GameManager", root).AddComponent<GameManager>();
        gm.screenGame = gameScreen;
        gm.screenPause = pauseScreen;
        gm.screenWin = winScreen;
        gm.screenLose = loseScreen;
        gm.star = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        gm.animatronics = new[] { Panel("Animatronics", world, false) };
        gm.humans = new[] { Panel("Humans", world, false) };

        // The screamer sits on the inactive scream camera, so it wakes only when that camera is
        // activated.
        var scream = cams[5].AddComponent<screamer>();
        scream.gm = gm;
        scream.BearHead = Panel("Bear head", cams[5], false);
        scream.HareHead = Panel("Hare head", cams[5], false);
        scream.ChickenHead = Panel("Chicken head", cams[5], false);
        scream.FoxyHead = Panel("Foxy head", cams[5], false);

        // The bots, each behind its spawner, with zones from its far room to the office.
        string[] names = { "Hare", "Foxy", "Bear", "Chicken" };
        // names, types and cups are read by bot index b, and Model takes b itself.
        int[] types = { 1, 2, 3, 0 };
        int[] cups = { 3000, 15000, 30000, 60000 };
        bots = new botcontroller[4];
        cc.enemy = new GameObject[4];
        cc.botspawn = new GameObject[4];
        for (int b = 0; b < 4; b++)
        {
            // Bot b starts inactive at its room's centre, x = 10b + 5.
            var botObj = Make(names[b], world, false, 10 * b + 5);
            botObj.tag = "bot";
            Box(botObj, 1, 1, false);
            var bot = bots[b] = botObj.AddComponent<botcontroller>();
            bot.agent = botObj.AddComponent<NavMeshAgent>();
            bot.animator = botObj.AddComponent<Animator>();
            botObj.AddComponent<AudioSource>();
            bot.type = types[b];
            bot.Model = (BotModel)b;
            // Bot b gets zones b to 4, so Hare (0) gets all five and Chicken (3) gets zones 3 and
            // 4; every path ends at the office zone.
            bot.WPzone = zones.Skip(b).ToArray();
            bot.countWPNeed = 2;
            bot.angryObjects = new[] { Panel(names[b] + " angry", botObj, false) };
            // The spawner's object is active, while the bot object it is given stays inactive.
            var spawner = Make(names[b] + " spawner", world).AddComponent<spawnbot>();
            spawner.bot = botObj;
            spawner.type = types[b];
            spawner.cup = cups[b];
            cc.enemy[b] = botObj;
            cc.botspawn[b] = spawner.gameObject;
        }

        // The office: the lose trigger, the doors and their buttons.
        var office = Make("Office", world, true, 45);
        var loseTrigger = Make("lose", world, true, 47);
        Box(loseTrigger, 4, 6, true);
        loseTrigger.AddComponent<lose>();
        loseTrigger.AddComponent<Delme>();
        cc.doorLeft = Door("LeftDoor", office);
        cc.doorRight = Door("RightDoor", office);
        var doorClick = office.AddComponent<DoorClick>();
        doorClick.OpenD = new Sprite();
        doorClick.CloseD = new Sprite();
        doorClick.buttonImage = new Image[2];
        for (int d = 0; d < 2; d++)
        {
            // The for-loop variable is shared by all iterations, so without this copy both lambdas
            // would see its final value, 2.
            int door = d;
            doorClick.buttonImage[d] = Button("door " + d, hud, () => doorClick.OnClick(door)).GetComponent<Image>();
        }

        var night = Make("Night", hud).AddComponent<Night>();
        night.controlCam = cc;
        // Seven banners, "Night 1" to "Night 7", each showing its own name and starting hidden.
        // Screen skips them until they are activated.
        night.night = Enumerable.Range(1, 7).Select(n => Label("Night " + n, hud)).Select(t => t.gameObject).ToArray();
        foreach (var banner in night.night)
        {
            banner.GetComponent<Text>().text = banner.name;
            banner.SetActive(false);
        }

        var zap = zapController = Make("ZapController", root).AddComponent<ZapController>();
        zap.bots = bots;
        zap.rooms = rooms;
        // The map buttons below pass camera + 1, so the zap controller's camera numbers start at
        // 1, as this starting value does, while cc.Cam takes indexes from 0.
        zap.currentCamera = 1;
        zap.cameraButton = Button("zap", cameraScreen, zap.ZapCurrentRoom);

        // The camera setup screen: a SpriteChanger a camera, and the play button.
        var pickImages = new Image[4];
        var pickers = new SpriteChanger[4];
        for (int n = 0; n < 4; n++)
        {
            int pick = n;
            // The lambda reads pickers[pick] at press time, when all four entries are filled.
            // pickImages is one array shared by all four changers.
            var pickButton = Button("pick " + n, setScreen, () => pickers[pick].SwitchCam(pick));
            pickImages[n] = pickButton.GetComponent<Image>();
            pickers[n] = Changer(pickButton, pickImages);
            pickers[n].n = n;
            pickers[n].ActiveCam = Panel("Picked " + n, pickButton, false);
        }
        var camCount = Label("CamCount", setScreen).gameObject.AddComponent<CamCount>();
        cc.nextBtn = camCount.playButton = Button("play", setScreen, () =>
        {
            setScreen.SetActive(false);
            gameScreen.SetActive(true);
            gm.ChangeState("Play");
        });

        // The camera screen and its map.
        var mapImages = new Image[5];
        // Null while the lambdas are made. It is assigned below, before any press can run them.
        SpriteChanger plan = null;
        for (int n = 0; n < 4; n++)
        {
            int camera = n;
            mapImages[n] = Button("cam " + n, cameraScreen, () =>
            {
                cc.Cam(camera);
                plan.SetActive(camera);
                zap.ChangeCamera(camera + 1);
            }).GetComponent<Image>();
        }
        mapImages[4] = Button("office", cameraScreen, () =>
        {
            // With six view objects, Length - 2 is 4, the office view.
            cc.Cam(cc.cam.Length - 2);
            cameraScreen.SetActive(false);
            gameScreen.SetActive(true);
        }).GetComponent<Image>();
        var map = Panel("Map", cameraScreen, true);
        plan = cc.plan = Changer(map, mapImages);
        cc.PlanGameObject = map;
        Button("light", cameraScreen, cc.Light);

        Button("cams", gameScreen, () =>
        {
            gameScreen.SetActive(false);
            cameraScreen.SetActive(true);
            cc.OnFirstAllow();
        });
        Button("flashlight", hud, cc.flashlight);
        Button("battery", hud, cc.InsertBattary);
        Button("phone", gameScreen, cc.Reward);
        gm.PauseButton = Button("pause", gameScreen, () =>
        {
            gm.ChangeState("Pause");
            pauseScreen.SetActive(true);
        });
        Button("resume", pauseScreen, () =>
        {
            pauseScreen.SetActive(false);
            gm.ChangeState("Play");
        });
        foreach (var screen in new[] { pauseScreen, loseScreen, winScreen })
        {
            // The Win panel gets no restart button. The other two buttons go on all three panels.
            if (screen != winScreen) Button("restart", screen, gm.LevelRestart);
            Button("menu", screen, gm.LoadMenu);
            Button("levels", screen, gm.LoadMenulLevel);
        }

        // The continue offer on the Lose panel, and the prefabs under an inactive holder.
        var continueVideo = Make("ContinueVideo", loseScreen, false).AddComponent<GBNHZshowReward>();
        continueVideo.rewardType = 1;
        continueVideo.btn = Button("continue", loseScreen, () => continueVideo.gameObject.SetActive(true));
        continueVideo.btn.AddComponent<GBNHZbtnReward>();
        // Nothing under this inactive holder ever wakes. A copy made with Instantiate has no
        // parent, so it wakes if its own object is active.
        var prefabs = Make("Prefabs", root, false);
        var video = Make("RewardedVideo", prefabs).AddComponent<GBNHZshowReward>();
        var phone = Make("Phone", prefabs);
        phone.AddComponent<AudioSource>().clip = Clip("PhoneCall", 4);
        phone.AddComponent<GBNHZbtnReward>();
        phone.AddComponent<phonering>().rewardedVideo = video.gameObject;
        cc.Obj = phone;

        // Activating the root wakes every object under it that is active itself, parents before
        // children and in the order they were made. Their Start comes in the next frame.
        root.SetActive(true);
    }

    /// <summary>
    /// An inactive object is switched off before any component is added, so those components wait
    /// for activation before they wake.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, float x = 0, float z = 0)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent.transform;
        obj.transform.position = new Vector3(x, 0, z);
        if (!active) obj.SetActive(false);
        return obj;
    }

    static GameObject Panel(string name, GameObject parent, bool active)
    {
        // Every panel is registered, so Screen lists it whenever it is active in the hierarchy.
        var panel = Make(name, parent, active);
        panels.Add(panel);
        return panel;
    }

    static Text Label(string name, GameObject parent)
    {
        var text = Make(name, parent).AddComponent<Text>();
        texts.Add(text);
        return text;
    }

    static GameObject Button(string name, GameObject parent, System.Action press)
    {
        // Each button gets an Image, which callers read back for the door and map sprites. A name
        // seen before adds to that name's list.
        var button = Make(name, parent);
        button.AddComponent<Image>();
        if (!buttons.ContainsKey(name)) buttons[name] = new List<(GameObject, System.Action)>();
        buttons[name].Add((button, press));
        return button;
    }

    /// <summary>
    /// Every collider is 4 high; the width runs along x and the depth along z.
    /// </summary>
    static void Box(GameObject obj, float width, float depth, bool trigger)
    {
        var box = obj.AddComponent<Collider>();
        box.size = new Vector3(width, 4, depth);
        box.isTrigger = trigger;
    }

    static AudioClip Clip(string name, float length = 1)
    {
        // Clips default to a length of 1; only the phone ring gets 4.
        return new AudioClip { name = name, length = length };
    }

    static GameObject Zone(GameObject parent, float x, float z1, float z2)
    {
        var zone = Make("Zone", parent, true, x);
        Make("Waypoint", zone, true, x - 1, z1);
        Make("Waypoint", zone, true, x + 1, z2);
        return zone;
    }

    static DoorController Door(string name, GameObject office)
    {
        var door = Make(name, office).AddComponent<DoorController>();
        // The door's only animator is on the door object itself.
        door.doors = new[] { door.gameObject.AddComponent<Animator>() };
        return door;
    }

    static SpriteChanger Changer(GameObject obj, Image[] images)
    {
        // Each changer gets its own three sprites. The images array is shared with the caller, so
        // entries filled in later are seen.
        var changer = obj.AddComponent<SpriteChanger>();
        changer.buttonImage = images;
        changer.activeSprite = new Sprite();
        changer.inActiveSprite = new Sprite();
        changer.offSprite = new Sprite();
        return changer;
    }
}
