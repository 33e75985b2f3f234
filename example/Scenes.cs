/*
 * Builds the game's scenes in code. Use installs the build order and Build as the engine's hooks,
 * and Engine.LoadScene then calls Build with each scene name. Each builder runs Common, creates
 * objects through Make and Add, and assigns the scripts' fields. Enter and HitHammer work on
 * MyVehicleManager.SelectedVehicle, so they need Level1 loaded and at least one frame run, because
 * that static is set in the manager's Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

/// <summary>
/// The host's part: builds each scene of the game in code, as the engine loads it from its scene
/// file, with every script attached and its Inspector fields wired, and delivers what the
/// physics engine would (the bus entering a trigger, the bus hitting the hammer).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The index order matters: Application.loadedLevel and LoadLevel(int) index into this array,
    /// so MainMenu is 0 and Level1 is 3.
    /// </summary>
    public static readonly string[] BuildOrder = { "MainMenu", "BusSelection", "LevelSelection", "Level1" };

    public static void Use()
    {
        Engine.BuildOrder = BuildOrder;
        Engine.SceneBuilder = Build;
    }

    static void Build(string name)
    {
        // A name with no builder, such as MainMenu, loads a scene with no objects.
        if (name == "BusSelection") BusSelection();
        else if (name == "LevelSelection") LevelSelection();
        else if (name == "Level1") Level1();
    }

    /// <summary>
    /// An object made inactive is skipped by Find and FindObjectOfType, and its scripts get no
    /// Awake, Start or Update until it is activated.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name, parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Objects that every scene has. Loading starts disabled, and the tests check that it becomes
    /// enabled once a scene load begins.
    /// </summary>
    static void Common()
    {
        Add<AudioSource>("buttonclick");
        Add<Image>("Loading").enabled = false;
    }

    static void BusSelection()
    {
        Common();
        var script = Add<BusSelectionScriptNew>("BusSelection");
        script.cashText = Add<Text>("Cash");
        script.BuyButton = Make("Buy", null, false);
        script.Locked = Make("locked", null, false);
        // Prices for slots 2 to 5 in order. The tests read 500XP on slot 2, and 2000XP after
        // moving left from slot 1 to the last slot.
        script.busPrices = new[] { 500, 1000, 1500, 2000 };
        script.BusPriceText = Add<Text>("BusPrice");
        script.BuyDialog = Make("BuyDialog", null, false);
        script.NotEnoughCashDialog = Make("NotEnoughCashDialog", null, false);
        script.leftButton = Make("Left");
        script.rightButton = Make("Right");
        script.VideoButton = Make("Video");
        // Bus5 to Bus9 all start hidden. Browsing shows one of them, and the tests see Bus6 on
        // slot 2.
        script.Bus5 = Make("Bus5", null, false);
        script.Bus6 = Make("Bus6", null, false);
        script.Bus7 = Make("Bus7", null, false);
        script.Bus8 = Make("Bus8", null, false);
        script.Bus9 = Make("Bus9", null, false);
        script.Cam = Make("Main Camera").transform;
        // Start position of the camera. After one second on slot 2, the tests expect it near x
        // -1301.04, z 435.61.
        script.Cam.localPosition = new Vector3(-1290, 3, 420);
    }

    static void LevelSelection()
    {
        Common();
        Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
        var script = Add<LevelSelectionScript>("LevelSelection");
        script.Pleasewait = Make("Pleasewait", null, false);
        // One lock per level, in level order. Level selection hides the first totalLevels of them.
        script.locks = new GameObject[10];
        for (int i = 0; i < 10; i++)
            script.locks[i] = Make("Lock" + (i + 1));
    }

    static void Level1()
    {
        Common();
        Add<GoogleMobileAdsDemoScript>("GoogleMobileAds");
        Add<AudioSource>("GPSound").Play();
        Add<AudioSource>("CompleteSound");
        Add<AudioSource>("HitSound");
        // LevelText is a child of ObjectiveDialogue, so hiding the dialog also hides the text from
        // GameObject.Find.
        Add<Text>("LevelText", Make("ObjectiveDialogue").transform);

        var mainCam = Add<Camera>("Main Camera");
        // The tag lets Camera.main find this camera. Disabling it, as the hammer hit does, makes
        // Camera.main null.
        mainCam.gameObject.tag = "MainCamera";
        mainCam.gameObject.AddComponent<VehicleCameraController>();
        var failedCam = Add<Camera>("FailedCamera");
        failedCam.enabled = false;
        var respawning = Add<RespawningCarScript>("Respawning");
        respawning.failedCamera = failedCam;
        respawning.mainCam = mainCam;

        var cars = Make("Cars");
        var explosion = Make("Explosion", null, false);
        var manager = cars.AddComponent<MyVehicleManager>();
        // Index i holds the bus for SelectedBus i + 1, because MyVehicleManager looks up
        // Vehicles[selectedBus - 1].
        manager.Vehicles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            var bus = manager.Vehicles[i] = Make("Bus" + (i + 1), cars.transform);
            bus.tag = "Player";
            // Enter passes this Collider as the message argument. Without it the value would be
            // null, and Engine.Call would look for a parameterless OnTriggerEnter instead.
            bus.AddComponent<Collider>();
            var hit = bus.AddComponent<HammerHitScript>();
            hit.failedCamera = failedCam;
            hit.mainCam = mainCam;
            hit.explosion = explosion;
        }

        var gameplay = Add<GameplayScript>("Gameplay");
        gameplay.Cars = cars;
        gameplay.LevelPos = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Level n starts at (100(n-1), 0, -50(n-1)) with a yaw of 30(n-1) degrees. For
            // example, level 7 uses LevelPos[6] at (600, 0, -300), turned 180 degrees.
            var levelPos = gameplay.LevelPos[i] = Make("LevelPos" + (i + 1));
            levelPos.transform.localPosition = new Vector3(100 * i, 0, -50 * i);
            levelPos.transform.rotation = Quaternion.Euler(0, 30 * i, 0);
        }
        gameplay.GameButtons = new[] { Make("PauseButton") };
        gameplay.TimeText = Add<Text>("TimeText");
        gameplay.GameCompleteDialog = Make("GameCompleteDialog", null, false);
        gameplay.GameCompleteDialog.AddComponent<GameCompleteScript>();
        gameplay.RewardText = Add<Text>("RewardText", gameplay.GameCompleteDialog.transform);
        gameplay.GameFailDialog = Make("GameFailDialog", null, false);
        gameplay.GameFailDialog.AddComponent<GameFailScript>();
        gameplay.pausedialouge = Make("PauseDialog", null, false);
        gameplay.completeimg = Make("CompleteImage", null, false);
        gameplay.failimg = Make("FailImage", null, false);
        gameplay.waitImg = Make("WaitImage", null, false);

        var checkPoint = Add<CheckPointScript>("CheckPoint").transform;
        checkPoint.localPosition = new Vector3(40, 0, 80);
        checkPoint.rotation = Quaternion.Euler(0, 90, 0);
        // The Hammer sits under an Animator pivot and carries the tag "hittt", which it takes into
        // the Collision that HitHammer sends.
        Make("Hammer", Add<Animator>("HammerPivot").transform).tag = "hittt";
        var finish = Add<FinalPositionScript>("Finish");
        finish.transform.localPosition = new Vector3(200, 0, 300);
        // Starts hidden. The tests see it active once the bus enters Finish.
        finish.finishParticles = Make("FinishParticles", finish.transform, false);
    }

    /// <summary>The bus drives into the named trigger, which gets OnTriggerEnter.</summary>
    public static void Enter(string triggerName)
    {
        // Find sees only active objects, so a hidden or missing trigger gives null here, and the
        // lines below then throw.
        var trigger = GameObject.Find(triggerName);
        var bus = MyVehicleManager.SelectedVehicle;
        // The bus is moved onto the trigger's world position and rotation before the message, so
        // scripts that read the bus's pose see the trigger's spot.
        bus.transform.position = trigger.transform.position;
        bus.transform.rotation = trigger.transform.rotation;
        trigger.SendMessage("OnTriggerEnter", bus.GetComponent<Collider>());
    }

    /// <summary>The bus, having driven on, hits the hammer and gets OnCollisionEnter.</summary>
    public static void HitHammer()
    {
        var bus = MyVehicleManager.SelectedVehicle;
        // A world-space step of 25 along z. After entering the checkpoint at z 80, the bus is at z
        // 105.
        bus.transform.position += new Vector3(0, 0, 25);
        bus.SendMessage("OnCollisionEnter", new Collision { gameObject = GameObject.Find("Hammer") });
    }
}
