/*
 * Builds each scene's objects in code whenever the host loads it. Register makes the shared
 * prefabs and store items once, then gives the host one builder per scene name. Each builder
 * creates objects through Go, which leaves them inactive and records them in made and off. The
 * builder then wires their fields, and Scene runs Activate afterwards to switch them on and empty
 * both lists. Named assets go into a dictionary that Program.Conv reads through Asset. The small
 * helpers, from Box up to Car and Walker, are the building blocks shared by the five scene
 * builders.
 */
using System;
using System.Collections.Generic;
using CarDerby2017;
using CarDerby2017.UI;
using TFramework;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The game's scenes and Resources prefabs, built in code as the Unity scenes hold them. Objects are made
// inactive, wired, then switched on, so Awake/OnEnable see their fields set (as serialized fields are in Unity).
public static class Scenes
{
    /// <summary>
    /// This holds every object Go created during the current scene build. Activate walks it twice
    /// and then empties it.
    /// </summary>
    static readonly List<GameObject> made = new List<GameObject>();
    /// <summary>
    /// These are objects created with active false. Activate leaves them switched off, so they
    /// start disabled, as a disabled object in a saved scene would.
    /// </summary>
    static readonly HashSet<GameObject> off = new HashSet<GameObject>();
    /// <summary>
    /// A later Named call with the same name replaces the earlier entry. For example, all four
    /// rings register "RingMaterial", and lookups return the last one. No scene load clears these
    /// entries.
    /// </summary>
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
    /// <summary>
    /// Both arrays are built once in Register and are reused by every Town and Grocery load.
    /// </summary>
    static GameObject[] carPrefabs;
    static StoreItem[] storeItems;

    // A named blank asset (material, sprite, physic material) the scenes use; `click`/`set` look them up by name.
    public static Object Asset(string name) => assets.TryGetValue(name, out Object o) ? o : null;
    static T Named<T>(T o, string name) where T : Object { o.name = name; assets[name] = o; return o; }

    public static void Register()
    {
        string[] cars = { "Car0", "Car1", "Car2", "Car3" };
        // Each sale prefab gets a kinematic rigidbody and a 2 by 1.5 by 4 box, the same body size
        // that Car uses.
        carPrefabs = Array.ConvertAll(cars, n => { GameObject p = Host.MakePrefab(n); Add<Rigidbody>(p).isKinematic = true; Box(p, 2, 1.5f, 4); return p; });
        foreach (string n in new[] { "ShellyPath", "Mercedes_Benz" })
        {
            GameObject p = Host.MakePrefab(n);
            Add<TSSimpleCar>(p); Add<TSNavigation>(p); Add<TSTrafficAI>(p); Add<Rigidbody>(p); Box(p, 2, 1.5f, 4);
            // Traffic prefabs are registered under a resource path rather than kept in a field, so
            // code asks for them by that path.
            Host.RegisterResource("Vehicles/MultiLevelParkingVehicles/Traffic/" + n, p);
        }
        (string, float)[] items = { ("Milk", 3.5f), ("Bread", 2.75f), ("Eggs", 4.25f), ("Apples", 1.5f), ("Cheese", 5f) };
        // Each item gets its own prefab carrying GS_FlipItem, and its price comes from the table
        // above, so Bread costs 2.75.
        storeItems = Array.ConvertAll(items, i => { GameObject p = Host.MakePrefab(i.Item1); Add<GS_FlipItem>(p); return new StoreItem { name = i.Item1, price = i.Item2, obj = p }; });
        // These names are what the scene command and SceneManager.LoadScene accept. "main" is the
        // town that Program loads at startup.
        Scene("main", Town);
        Scene("home", Home);
        Scene("grocery", Grocery);
        Scene("rings", Rings);
        Scene("bar", Bar);
    }

    /// <summary>
    /// Activate runs only after the whole builder returns, so no object wakes before every
    /// reference in the scene is wired.
    /// </summary>
    static void Scene(string name, Action build) => Host.RegisterScene(name, () => { build(); Activate(); });

    static void Activate()
    {
        // Children first (they wake with their root), then roots in the order made.
        foreach (GameObject g in made) if (g.transform.parent && !off.Contains(g)) g.SetActive(true);
        // Switching a child on under an inactive root only sets its own flag; it wakes when the
        // root does. A child listed in off stays inactive. A child under a parent listed in off is
        // flagged active but stays asleep until a script switches that parent on.
        foreach (GameObject g in made) if (!g.transform.parent && !off.Contains(g)) g.SetActive(true);
        // Clearing both lists keeps the next scene's Activate from touching this scene's objects.
        made.Clear(); off.Clear();
    }

    static GameObject Go(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null, bool active = true, string tag = null)
    {
        GameObject g = new GameObject(name);
        // The object is made inactive before any component is added, so AddComponent cannot run
        // Awake or OnEnable on a half-wired object.
        g.SetActive(false);
        made.Add(g);
        if (!active) off.Add(g);
        if (parent) g.transform.SetParent(parent.transform);
        // For children this position is relative to the parent. For example, the door anchors at x
        // -1.8 sit to the car's left.
        g.transform.localPosition = new Vector3(x, y, z);
        // A null tag keeps the default "Untagged", which Show leaves out.
        if (tag != null) g.tag = tag;
        return g;
    }

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false)
    {
        BoxCollider b = Add<BoxCollider>(g);
        b.size = new Vector3(sx, sy, sz);
        // Colliders are solid unless the caller asks for a trigger.
        b.isTrigger = trigger;
        return b;
    }
    static Text Txt(string name, GameObject parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(Go(name, 0, 0, 0, parent, active));
        t.text = text;
        return t;
    }
    static Image Img(string name, GameObject parent, bool active = true) => Add<Image>(Go(name, 0, 0, 0, parent, active));
    static Button Btn(string name, GameObject parent, string label = null, bool active = true)
    {
        Button b = Add<Button>(Go(name, 0, 0, 0, parent, active));
        // The label text goes on a child named after the button plus "Text", such as
        // "NextButtonText".
        if (label != null) Txt(name + "Text", b.gameObject, label);
        return b;
    }
    /// <summary>
    /// Animated figures are always root objects at ground height.
    /// </summary>
    static Animator Anim(string name, float x = 0, float z = 0, bool active = true) => Add<Animator>(Go(name, x, 0, z, null, active));

    /// <summary>
    /// With info set, the scene also gets GTTSceneManager and GTTInfoManager. Town, Home and
    /// Grocery pass true; Rings and Bar pass false.
    /// </summary>
    static void Managers(bool info)
    {
        Add<GameManager>(Go("GameManager"));
        SoundManager sm = Add<SoundManager>(Go("SoundManager"));
        // The clips are blank but named, so set and click can pass them by name.
        sm.tick = Named(new AudioClip(), "Tick");
        sm.pickAThing = Named(new AudioClip(), "PickAThing");
        sm.buttonClick = Named(new AudioClip(), "ButtonClick");
        sm.levelFail = Named(new AudioClip(), "LevelFail");
        Add<GAManager>(Go("GAManager"));
        if (!info) return;
        Add<GTTSceneManager>(Go("GTTSceneManager"));
        GameObject im = Go("GTTInfoManager");
        // TopText is a child of the info manager and starts switched off.
        Add<GTTInfoManager>(im).topText = Txt("TopText", im, "", false);
    }

    static GameObject Person(string name, float x, float z, string tag = null)
    {
        GameObject p = Go(name, x, 0, z, null, true, tag);
        Add<Rigidbody>(p);
        CapsuleCollider c = Add<CapsuleCollider>(p);
        // The capsule gives every person a 0.4 radius and a 1.8 height.
        c.radius = 0.4f; c.height = 1.8f;
        Add<Animator>(p);
        return p;
    }

    static void Fade()
    {
        Image i = Img("FadeImage", Go("Fade"));
        // The image starts as fully transparent black.
        i.color = new Color(0, 0, 0, 0);
        // FadeInFadeOut sits on the Fade root. Bar builds it because
        // BarDrHudScript.StartJobActivity calls FadeInFadeOut.instance.FadeIn().
        i.transform.parent.gameObject.AddComponent<FadeInFadeOut>().fadeImage = i;
    }

    // A drivable car: body, door anchors (children), door; the door trigger sits on beforeDoorOpeningPos.
    static CarController Car(string name, float x, float z)
    {
        GameObject car = Go(name, x, 0, z);
        Rigidbody rb = Add<Rigidbody>(car);
        // The car starts kinematic, and CarController.SetPhysicsState(true) hands it to physics.
        rb.isKinematic = true;
        Box(car, 2, 1.5f, 4);
        CarController cc = Add<CarController>(car);
        // The rigidbody is wired here, so CarController.Awake never needs its fallback lookup.
        cc.objectRigidbody = rb;
        Add<EVP.VehicleController>(car);
        cc.beforeDoorOpeningPos = Go(name + "BeforeDoor", -1.8f, 0, 0, car).transform;
        // The door trigger is a 1.2 by 2 by 1.2 box on the BeforeDoor child itself, not on the car
        // body. DoorHelper only counts a collider whose transform is beforeDoorOpeningPos.
        Box(cc.beforeDoorOpeningPos.gameObject, 1.2f, 2, 1.2f, true);
        cc.afterDoorOpeningPos = Go(name + "AfterDoor", -1.2f, 0, 0.3f, car).transform;
        cc.driversPos = Go(name + "Seat", -0.4f, 0.3f, 0.3f, car).transform;
        cc.door = Go(name + "Door", -1, 0.3f, 0.6f, car).transform;
        return cc;
    }

    static PersonController Walker(string name, float x, float z, CarController car, string tag = null)
    {
        GameObject p = Person(name, x, z, tag);
        PersonController pc = Add<PersonController>(p);
        pc.carControl = car;
        // The skinned mesh sits on a child named after the person plus "Mesh".
        pc.personMesh = Add<SkinnedMeshRenderer>(Go(name + "Mesh", 0, 0, 0, p));
        return pc;
    }

    // The town.
    static void Town()
    {
        Managers(true);
        // The player's car starts at x 10, and the player on foot starts at the origin.
        CarController car = Car("PlayerCar", 10, 0);
        GameObject pc = car.gameObject;
        Add<WheelControllerGenericNew>(pc);
        Add<VehicleNitro>(pc);
        Add<EVP.RigidbodyImpulse>(pc);
        PersonController player = Walker("Player", 0, 0, car, "Player");
        // Only the player gets DoorHelper, so only the player reacts to car door triggers.
        Add<DoorHelper>(player.gameObject);

        GameObject cam = Go("MainCamera", 0, 3, -6, null, true, "MainCamera");
        Add<Camera>(cam);
        // This call only stores the mode and target, so it works while the camera is still
        // inactive. The camera starts by following the player on foot.
        Add<CameraController>(cam).ChangeCameraType(CarDerby2017.CameraType.FollowPerson, player.transform);

        GameObject h = Go("HUD");
        HUD hud = Add<HUD>(h);
        hud.sitButtonImage = Img("SitButton", h);
        hud.sitButton = hud.sitButtonImage.gameObject;
        hud.enterSprite = Named(new Sprite(), "EnterSprite");
        hud.exitSprite = Named(new Sprite(), "ExitSprite");
        hud.stopSprite = Named(new Sprite(), "StopSprite");
        // The sit button starts out showing the stop sprite.
        hud.sitButtonImage.sprite = hud.stopSprite;
        hud.enterTrafficCarButton = Btn("EnterTrafficCarButton", h, null, false).gameObject;
        hud.buyPopup = Go("BuyPopup", 0, 0, 0, h, false);
        hud.buyPriceText = Txt("BuyPrice", hud.buyPopup);
        hud.buyMessageText = Txt("BuyMessage", hud.buyPopup);
        Add<SubMenusManager>(Go("SubMenusManager")).hud = h;
        GameObject joystick = Go("Joystick");
        // CarControls is listed in off, so it stays inactive after Activate, as does its exit
        // button.
        GameObject controls = Go("CarControls", 0, 0, 0, null, false);
        Add<HUDMenuEventListner>(controls);
        // The exit button is one of the driving controls, so it goes when the walking controls come back.
        hud.exitTrafficCarButton = Btn("ExitTrafficCarButton", controls, null, false).gameObject;
        ManagerOperations mo = Add<ManagerOperations>(Go("ManagerOperations"));
        mo.player = player; mo.HUD = hud; mo.joystick = joystick; mo.carControls = controls;

        // Traffic car: the body carries the traffic scripts, its child the boarding trigger.
        GameObject tc = Go("TrafficCar", -10, 0, 0);
        // The traffic scripts go on the body, which gets a solid 2 by 1.5 by 4 box.
        Add<TSSimpleCar>(tc); Add<TSNavigation>(tc); Add<TSTrafficAI>(tc); Add<Rigidbody>(tc); Box(tc, 2, 1.5f, 4);
        GameObject td = Go("TrafficCarDoor", -1.8f, 0, 0, tc);
        // The boarding trigger is a 1.5 by 2 by 2 box placed 1.8 to the left of the traffic car's
        // centre.
        Box(td, 1.5f, 2, 2, true);
        Go("TrafficInOut", -1.5f, 0, 0, td);
        Go("TrafficDriverOut", -1.5f, 0, 1, td);
        EnterTrafficCar etc = Add<EnterTrafficCar>(td);
        etc.leftDoor = Go("TrafficLeftDoor", 0.8f, 0.3f, 0.8f, td).transform;
        etc.rightDoor = Go("TrafficRightDoor", 2.8f, 0.3f, 0.8f, td).transform;
        etc.driverPos = Go("TrafficDriverPos", 1.4f, 0.3f, 0.3f, td).transform;
        // This flag marks the boarding trigger as belonging to a traffic vehicle.
        etc.isTrafficVehicle = true;

        // Car for sale and the car spawner.
        GameObject cs = Go("CarForSale", 0, 0, -10);
        // The trigger box, 3 by 2 by 5, surrounds the car on sale.
        Box(cs, 3, 2, 5, true);
        CarForSale sale = Add<CarForSale>(cs);
        sale.carIndex = 1;
        // The car on sale has index 1 and costs 500.
        sale.carStats = new VehicleStats { price = 500 };
        sale.carMesh = Go("CarForSaleMesh", 0, 0, 0, cs);
        sale.buyBoard = Go("BuyBoard", 2, 1, 0, cs);
        sale.priceText = Add<TextMesh>(sale.buyBoard);
        GameObject cm = Go("CarManager");
        // CarManager receives the four Car prefabs made in Register.
        Add<CarManager>(cm).carPrefabs = carPrefabs;
        Add<GTT_TriggerManager>(cm);
        Go("SpawnPoint", 5, 0, -5);

        // NPC walking its checkpoints.
        GameObject npc = Person("NPC", -5, 10);
        PersonCheckpointHandler ch = Add<PersonCheckpointHandler>(npc);
        // The checkpoints form an L in this order: (-5,13), then (-2,13), then (-2,10).
        ch.checkpoints = new[] { Go("Checkpoint1", -5, 0, 13).transform, Go("Checkpoint2", -2, 0, 13).transform, Go("Checkpoint3", -2, 0, 10).transform };

        // AI person that walks to its car: click AIPerson AssignTarget AICarBeforeDoor AICarFront AICarBack
        CarController aiCar = Car("AICar", 20, -20);
        // The front and back anchors sit 2 to the AI car's left, 3 ahead and 3 behind.
        Go("AICarFront", -2, 0, 3, aiCar.gameObject);
        Go("AICarBack", -2, 0, -3, aiCar.gameObject);
        PersonController aipc = Walker("AIPerson", 25, -22, aiCar);
        // The AI person starts in WalkTowardsCar mode.
        aipc.personMode = PersonMode.WalkTowardsCar;
        NavMeshAgent agent = Add<NavMeshAgent>(aipc.gameObject);
        // The agent walks at speed 2 and stops within 0.05 of its destination.
        agent.speed = 2; agent.stoppingDistance = 0.05f;
        Add<NavMeshController>(aipc.gameObject);

        // Level-end zones, entered by the player car.
        foreach ((string n, float x) in new[] { ("Complete", 0f), ("Fail", 15f), ("OutOfTime", 30f) })
            Box(Go("ParkingLot_" + n, x, 0, 40), 6, 3, 6, true);

        GameObject tut = Go("Tutorial");
        // TutorialPanel is an inactive child of Tutorial.
        Add<UILabel>(Go("TutorialPanel", 0, 0, 0, tut, false));
        Tutorial t = Add<Tutorial>(tut);
        t.Joystick = joystick;
        t.cameraAnimationPath = Go("CameraPath", 0, 0, 0, null, false);

        ProgressionManager pm = Add<ProgressionManager>(Go("ProgressionManager"));
        // Each Level call fills one entry. For example, Level(120, 100, 6, 2, 3, 0.35f) gives an
        // attack-mode chance of 0.35 and a player-attack chance of 0.175.
        pm.levelProgression = new[] { Level(100, 80, 4, 1, 3, 0.2f), Level(120, 100, 6, 2, 3, 0.35f), Level(150, 130, 8, 3, 2, 0.5f) };
        pm.lowEndLevelProgression = new[] { Level(90, 60, 3, 1, 3, 0.1f), Level(100, 80, 4, 1, 3, 0.2f) };

        GameObject fps = Go("FPS");
        Add<Text>(fps);
        Add<UIFPS>(fps);
        // The walk/run toggle and the Toggle it reads are separate root objects.
        Add<HUD_WalkRunToggle>(Go("WalkRunToggle")).isRunToggle = Add<Toggle>(Go("RunToggle"));
        Add<AnimatorTimer>(Anim("Windmill", -20, 20).gameObject);

        GameObject gm = Go("GroundMaterials");
        // Asphalt's tire marks renderer and particle emitter sit on GroundMaterials itself. Grass
        // is soft, with 0.6 grip and 0.4 drag.
        Add<EVP.GroundMaterialManager>(gm).groundMaterials = new[] {
            new EVP.GroundMaterial { physicMaterial = Named(new PhysicMaterial(), "Asphalt"), marksRenderer = Add<EVP.TireMarksRenderer>(gm), particleEmitter = Add<EVP.TireParticleEmitter>(gm) },
            new EVP.GroundMaterial { physicMaterial = Named(new PhysicMaterial(), "Grass"), surfaceType = EVP.GroundMaterial.SurfaceType.Soft, grip = 0.6f, drag = 0.4f } };
    }

    static LevelProgression Level(float hp, float enemyHp, int cars, int enemies, int respawns, float attack) =>
        new LevelProgression { playerCarHealth = hp, enemyCarHealth = enemyHp, totalNumOfCars = cars, noOfEnemies = enemies, noOfPlayerRespawns = respawns, attackModeProbability = attack, attactPlayerProbability = attack / 2 };

    // The home: walk into JobTrigger to hear the next task offer.
    static void Home()
    {
        Managers(true);
        Fade();
        GameObject player = Person("Player", 0, 0, "Player");
        // The home player is kinematic, so physics never moves it.
        player.GetComponent<Rigidbody>().isKinematic = true;
        Add<Camera>(Go("MainCamera", 0, 2, -4, null, true, "MainCamera"));
        GameObject job = Go("JobTrigger", 0, 0, 5);
        Box(job, 2, 2, 2, true);
        GameObject exit = Go("ExitTrigger", 0, 0, -8);
        Box(exit, 2, 2, 2, true);

        Animator wife = Anim("Wife", 1, 7), talker = Anim("TalkingPlayer", -1, 7, false);
        Animator daughter1 = Anim("Daughter1", 3, 7), boy1 = Anim("Boy1", 4, 7), daughter2 = Anim("Daughter2", 3, 9), boy2 = Anim("Boy2", 4, 9);
        Camera wifeCam = Add<Camera>(Go("WifeTalkCamera", 0, 2, 4)), kidsCam = Add<Camera>(Go("DaughterTalkCamera", 3, 2, 4));
        // Both talk cameras start disabled.
        wifeCam.enabled = kidsCam.enabled = false;
        HouseTriggerHandler th = Add<HouseTriggerHandler>(Go("HouseTriggerHandler"));
        th.jobTriggers = new[] { job };
        th.wife = wife.gameObject;
        th.kids = new[] { daughter1.gameObject, boy1.gameObject, daughter2.gameObject, boy2.gameObject };
        th.talkingPlayer = talker.gameObject;
        th.talkCameras = new[] { wifeCam, kidsCam };
        th.wifeAnimator = wife;
        th.playerAnimator = talker;

        GameObject h = Go("Home_HUD");
        HouseHudScript hs = Add<HouseHudScript>(h);
        // HouseJobsTrigger goes on the same object as the job trigger box and reports to the home
        // HUD.
        Add<HouseJobsTrigger>(job).HUD = hs;
        hs.housetriggerhandler = th;
        hs.Player = player;
        hs.PlayerSpawnPosition = Go("PlayerSpawn", 0, 0, -2);
        hs.PlayerSpawnPosition2 = Go("PlayerSpawn2", 0, 0, -2);
        // The second spawn is turned 180 degrees, so the player faces down -z.
        hs.PlayerSpawnPosition2.transform.rotation = Quaternion.Euler(0, 180, 0);
        hs.DialogueOverlay = Img("DialogueOverlay", h, false);
        hs.DialogueText = Txt("DialogueText", h, "", false);
        hs.PlayerDialogueOn = Img("PlayerDialogueOn", h, false);
        hs.PlayerDialogueOff = Img("PlayerDialogueOff", h, false);
        hs.WifeDialogueOn = Img("WifeDialogueOn", h, false);
        hs.WifeDialogueOff = Img("WifeDialogueOff", h, false);
        hs.DaughterDialogueOn = Img("DaughterDialogueOn", h, false);
        hs.DaughterDialogueOff = Img("DaughterDialogueOff", h, false);
        hs.DialogueNextButton = Btn("NextButton", h, "Next");
        hs.RejectButton = Btn("RejectButton", h, "Decline", false);
        hs.DaughterDialogueNextButton = Btn("DaughterNextButton", h, "Next", false);
        hs.RejectButton2 = Btn("RejectButton2", h, "Decline", false);
        hs.Dialogue2NextButton = Btn("Dialogue2NextButton", h, "Next");
        hs.CoinsText = Txt("CoinsText", h);
        // Only the wife's lines are filled in here.
        hs.dialogues = new Dialogues { WifeDialogues = new[] { "Hi honey!", "Could you help me?" } };
        hs.PlayerController = Go("PlayerControls", 0, 0, 0, h);
        hs.ExitTrigger = exit;
        hs.WifeGuide = Go("WifeGuide", 0, 0, 0, null, false);
        hs.OutsideGuide = Go("OutsideGuide", 0, 0, 0, null, false);
        hs.Wife1Pointer = Go("Wife1Pointer");
        hs.Wife2Pointer = Go("Wife2Pointer");
        hs.DaughterPointer = Go("DaughterPointer");
        hs.Wife = wife.gameObject;
        hs.TalkingPlayer = talker.gameObject;
        hs.WifeTalkCamera = wifeCam;
        hs.DaughterTalkCamera = kidsCam;
        hs.Daughter1 = daughter1.gameObject; hs.Boy1 = boy1.gameObject; hs.Daughter2 = daughter2.gameObject; hs.Boy2 = boy2.gameObject;
        hs.FollowingWife = Go("FollowingWife", 0, 0, -6, null, false);
        hs.FollowingDaughter = Go("FollowingDaughter", 1, 0, -6, null, false);
        hs.FollowingBoy = Go("FollowingBoy", 2, 0, -6, null, false);
        hs.TalkingPlayer2 = Anim("TalkingPlayer2", -1, 9, false).gameObject;
        hs.Wife2 = Anim("Wife2", 1, 9, false).gameObject;
        hs.TalkingWife = Anim("TalkingWife", 2, 9, false).gameObject;
        hs.WifeTalkCamera2 = Add<Camera>(Go("WifeTalkCamera2", 1, 2, 6));
        hs.WifeTalkCamera2.enabled = false;
        // The school bags start switched off.
        hs.SchoolBags = new[] { Go("SchoolBag1", 3, 0, 8, null, false), Go("SchoolBag2", 4, 0, 8, null, false) };
    }

    // The grocery store: drive the cart to the shelves, pick items, then to the counter.
    static void Grocery()
    {
        Managers(true);
        GameObject h = Go("GroceryHUD");
        HUD_GS hud = Add<HUD_GS>(h);
        hud.joystick = Go("GSJoystick", 0, 0, 0, h);
        hud.addToCart = Go("AddToCart", 0, 0, 0, h);
        hud.getBilled = Go("GetBilled", 0, 0, 0, h);
        hud.billText = Txt("BillText", hud.getBilled);
        hud.billPayButton = Btn("PayButton", hud.getBilled, "Pay");
        hud.coinText = Txt("CoinText", h);
        hud.allStoreItems = storeItems;
        // Three slots each: the loop fills PickButton1 to PickButton3 and Display1 to Display3 at
        // matching indices.
        hud.pickItemButtons = new GS_PickItemButton[3];
        hud.itemDisplayTriggers = new GS_ItemDisplay[3];
        for (int i = 0; i < 3; i++)
        {
            // Each pick button starts inactive under AddToCart.
            GameObject b = Go("PickButton" + (i + 1), 0, 0, 0, hud.addToCart, false);
            Add<Button>(b);
            GS_PickItemButton pb = Add<GS_PickItemButton>(b);
            pb.label = Txt("PickButton" + (i + 1) + "Text", b);
            hud.pickItemButtons[i] = pb;
            // The x position -4 + 4*i places the displays at -4, 0 and 4, all at z 5.
            GameObject d = Go("Display" + (i + 1), -4 + 4 * i, 0, 5);
            Box(d, 2, 2, 2, true);
            hud.itemDisplayTriggers[i] = Add<GS_ItemDisplay>(d);
        }
        GameObject cart = Go("Cart");
        // The cart's box is solid, not a trigger.
        Box(cart, 1.5f, 1.5f, 2);
        Add<GS_Driver>(cart);
        GameObject counter = Go("Counter", 0, 0, 15);
        Box(counter, 3, 2, 2, true);
        Add<TriggerStartBilling>(counter);
        Add<GroceryStore>(Go("GroceryStore")).hud = hud;
    }

    // The ring course for the player car; the traffic car appears at TrafficSpawn.
    static void Rings()
    {
        Managers(false);
        // The ring course's car is tagged Player.
        GameObject car = Go("PlayerCar", 0, 0, 0, null, true, "Player");
        Add<Rigidbody>(car);
        Box(car, 2, 1.5f, 4);
        // Five slots: four rings and then the finish line.
        GameObject[] rings = new GameObject[5];
        for (int i = 0; i < 4; i++)
        {
            // The rings sit at z 10, 20, 30 and 40, and only the first starts active.
            rings[i] = Go("Ring" + (i + 1), 0, 0, 10 * (i + 1), null, i == 0);
            Box(rings[i], 4, 4, 1, true);
            Add<RingsControl>(rings[i]);
            // Each ring mesh gets its own material. Because they share the name RingMaterial, an
            // asset lookup returns only the fourth.
            Add<MeshRenderer>(Go("Ring" + (i + 1) + "Mesh", 0, 0, 0, rings[i])).material = Named(new Material(), "RingMaterial");
        }
        // The finish line starts inactive at z 50.
        rings[4] = Go("Finish", 0, 0, 50, null, false);
        Box(rings[4], 4, 4, 1, true);
        RingsManager rm = Add<RingsManager>(Go("RingsManager"));
        rm.rings = rings;
        rm.greenRingMaterial = Named(new Material(), "GreenRing");
        rm.firstWayPoint = Go("FirstWayPoint", 0, 0, 5).transform;
        // TrafficSpawn is found by its TrafficCarPosition tag and is turned 90 degrees to face +x.
        Go("TrafficSpawn", 10, 0, 10, null, true, "TrafficCarPosition").transform.rotation = Quaternion.Euler(0, 90, 0);
    }

    // The bar: walking into BarTrigger starts the job after the fade.
    static void Bar()
    {
        Managers(false);
        Fade();
        // The bar player is kinematic, like the home player.
        Person("Player", 0, 0, "Player").GetComponent<Rigidbody>().isKinematic = true;
        GameObject bh = Go("BarHUD");
        BarDrHudScript hud = Add<BarDrHudScript>(bh);
        // The job panel starts inactive; StartJobActivity switches it on.
        hud.jobPanel = Go("JobPanel", 0, 0, 0, bh, false);
        GameObject t = Go("BarTrigger", 0, 0, 5);
        Box(t, 2, 2, 2, true);
        Add<BarDrDoJobTrigger>(t).HUD = hud;
    }
}
