/*
 * Builds each scene's object tree by hand so that SceneManager can run a builder by name. Register
 * maps three names to MainMenu, GamePlay and ChallengeGamePlay, and the builder runs when a load
 * activates. The builders make GameObjects through New, attach the game's components and fill
 * their public fields, in an order that child-index lookups elsewhere rely on. Both play scenes
 * start from Play. GamePlay then adds ten parking levels, and ChallengeGamePlay adds three ring
 * challenges.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the game's three scenes in code from the real classes, as the engine would load them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Set by each MainMenu build and not cleared when a play scene replaces it; Program.Do refuses
    /// menu commands while a GameManager is present.
    /// </summary>
    public static LevelSelection levelMenu;
    public static ChallengeSelection challengeMenu;

    /// <summary>
    /// Must run before the first LoadSceneAsync, because SceneManager.Activate looks the builder up
    /// by name and throws on an unknown name.
    /// </summary>
    public static void Register()
    {
        SceneManager.scenes["MainMenu"] = MainMenu;
        SceneManager.scenes["GamePlay"] = GamePlay;
        SceneManager.scenes["ChallengeGamePlay"] = ChallengeGamePlay;
    }

    /// <summary>
    /// The constructor adds the object to the scene roots, and SetParent moves it under the parent.
    /// An inactive object hides itself and its children from PlayerLoop, so their scripts get no
    /// Awake, Start or Update until it is activated.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform);
        }
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, GameObject parent, string words, bool active = true)
    {
        Text text = New(name, parent, active).AddComponent<Text>();
        text.text = words;
        return text;
    }

    /// <summary>
    /// The dialog starts hidden. Its bar comes back through out, so the caller stores the Slider in
    /// its own field in the same statement.
    /// </summary>
    static GameObject LoadingDialog(GameObject menu, out Slider bar)
    {
        GameObject dialog = New("Loading", menu, false);
        bar = New("Loading bar", dialog).AddComponent<Slider>();
        return dialog;
    }

    static void MainMenu()
    {
        levelMenu = New("Level menu").AddComponent<LevelSelection>();
        levelMenu.gameObject.AddComponent<AudioSource>();
        // Ten buttons, indices 0 to 9 as Program's level command expects, all built locked.
        levelMenu.levelBtns = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            levelMenu.levelBtns[i] = New("Level " + i, levelMenu.gameObject);
            levelMenu.levelBtns[i].AddComponent<Button>().interactable = false;
        }
        levelMenu.CurrentDonutsText = Label("Donuts", levelMenu.gameObject, "");
        levelMenu.loadingDialog = LoadingDialog(levelMenu.gameObject, out levelMenu.loadingSlider);

        challengeMenu = New("Challenge menu").AddComponent<ChallengeSelection>();
        challengeMenu.gameObject.AddComponent<AudioSource>();
        challengeMenu.loadingDialog = LoadingDialog(challengeMenu.gameObject, out challengeMenu.loadingSlider);
    }

    /// <summary>
    /// What both play scenes share: GameManager with its timer, the screens, cameras and texts.
    /// </summary>
    static GameManager Play()
    {
        // Made first, so GameManager is the new scene's first root, and its scripts get Awake and
        // Start before any other object's in that frame.
        GameManager manager = New("GameManager").AddComponent<GameManager>();
        manager.gameObject.AddComponent<LevelTimer>().timerText = Label("Time", manager.gameObject, "");
        UIManager ui = manager.uiManager = New("UIManager").AddComponent<UIManager>();
        ui.gameObject.AddComponent<AudioSource>();
        // The dialog text is a child of the dialog and is hidden with it; the screens below are
        // built inactive for UIManager to switch on.
        ui.dialog = New("Dialog", ui.gameObject, false);
        ui.dialogText = Label("Dialog text", ui.dialog, "");
        ui.firstLevelDialog = Label("First level dialog", ui.gameObject, "Welcome, driver! Park each vehicle on its spot before the time runs out.", false).gameObject;
        ui.levelClearedScreen = Label("Cleared", ui.gameObject, "Level cleared!", false).gameObject;
        ui.levelFailedScreen = Label("Failed", ui.gameObject, "Level failed: the time ran out.", false).gameObject;
        ui.shipControls = Label("Ship controls", ui.gameObject, "Throttle and rudder", false).gameObject;
        GameObject fader = New("Fader");
        fader.AddComponent<CanvasGroup>();
        fader.AddComponent<Fader>();
        manager.rcc_cam = New("RCC Camera").AddComponent<RCC_Camera>();
        manager.shipCam = New("Ship camera", null, false).AddComponent<Camera>();
        manager.Environment = New("Environment");
        New("City", manager.Environment);
        New("Harbour", manager.Environment);
        manager.DummyLoadingTruck = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            manager.DummyLoadingTruck[i] = New("DummyLoadingTruck " + i);
            New("Ramp up", manager.DummyLoadingTruck[i]);
            New("Ramp down", manager.DummyLoadingTruck[i]);
        }
        manager.CurrentDonutsText = Label("Donuts", null, "");
        manager.AchievementText = Label("Rank", New("Rank banner", null, false), "");
        manager.DamageTxt = Label("Damage", null, "Damage! Drive with care.", false).gameObject;
        manager.vehicles = New("Vehicles");
        return manager;
    }

    static GameObject Vehicle(string name, GameObject group, bool active)
    {
        GameObject vehicle = New(name, group, active);
        // Only a vehicle named Ship gets ShipMovement and the Ship tag; every other vehicle gets
        // the RCC controller and the Player tag.
        if (name == "Ship")
        {
            vehicle.tag = "Ship";
            vehicle.AddComponent<ShipMovement>();
        }
        else
        {
            vehicle.tag = "Player";
            vehicle.AddComponent<RCC_CarControllerV3>();
        }
        vehicle.AddComponent<Rigidbody>();
        vehicle.AddComponent<Collider>();
        New("Arrow", vehicle, false).AddComponent<ArrowLookAt>();
        return vehicle;
    }

    static void GamePlay()
    {
        GameManager manager = Play();
        manager.mainLevels = New("Levels");
        manager.parkingSpot = New("Parking spots");
        for (int level = 0; level < 10; level++)
        {
            // Level 6 has one vehicle, levels 8 and 9 have four, and every other level has two.
            int count = level == 6 ? 1 : level >= 8 ? 4 : 2;
            // Level roots are children of Levels in level order, which UIManager.WriteInDialog
            // relies on when it takes child number level. The texts count from 1, so root Level 0
            // says Level 1.
            GameObject root = New("Level " + level, manager.mainLevels, false);
            Objectives objectives = root.AddComponent<Objectives>();
            objectives.levelTime = 60;
            objectives.objectives = new GameObject[count];
            root.AddComponent<Dialogs>().dialog = "Level " + (level + 1) + ": park " + count + " vehicle(s) in 60 seconds.";
            if (level == 9)
            {
                New("Ramp", root);
            }
            GameObject group = New("Vehicles " + level, manager.vehicles, false);
            ObjVehicles vehicles = group.AddComponent<ObjVehicles>();
            vehicles.objectivesVehicles = new GameObject[count];
            GameObject spots = New("Spots " + level, manager.parkingSpot, false);
            for (int i = 0; i < count; i++)
            {
                // Level 6's single vehicle is a ship, and level 9's second is Land_Cruiser(1). The
                // others are named like Car 3.1 for level 3, index 1, and on level 9 only the
                // first starts active.
                string name = level == 6 ? "Ship" : level == 9 && i == 1 ? "Land_Cruiser(1)" : "Car " + level + "." + i;
                vehicles.objectivesVehicles[i] = Vehicle(name, group, level != 9 || i == 0);
                // Each vehicle stands 15 units behind its spot on z. For level 2, index 1, the car
                // is at (10, 1, 25) and its spot at (10, 0, 40).
                vehicles.objectivesVehicles[i].transform.position = new Vector3(10 * i, 1, 20 * level - 15);
                GameObject spot = objectives.objectives[i] = New("Spot " + level + "." + i, spots, false);
                spot.AddComponent<CheckParkingSpot>();
                spot.AddComponent<Collider>();
                spot.transform.position = new Vector3(10 * i, 0, 20 * level);
                spot.transform.rotation = Quaternion.Euler(0, 90, 0);
            }
        }
    }

    static void ChallengeGamePlay()
    {
        GameManager manager = Play();
        manager.challenges = New("Challenges");
        string[] vehicles = { "Jeep", "Ship", "Truck" };
        for (int i = 0; i < vehicles.Length; i++)
        {
            GameObject challenge = New("Challenge " + (i + 1), manager.challenges, false);
            ChallengeTimer timer = challenge.AddComponent<ChallengeTimer>();
            timer.Timer = 45;
            timer.Objectives = "Challenge " + (i + 1) + ": drive the " + vehicles[i] + " through all 3 rings in 45 seconds.";
            // Rings is created before the start point, so it is the challenge's child 0, where
            // Program.Rings looks for it.
            GameObject rings = New("Rings", challenge);
            for (int r = 0; r < 3; r++)
            {
                GameObject ring = New("Ring " + r, rings);
                ring.tag = "Rings";
                ring.AddComponent<Collider>();
            }
            New("Start point", challenge).transform.position = new Vector3(0, 0, 100 * i);
            // The vehicles go under Vehicles in Jeep, Ship, Truck order and all start inactive;
            // the Ship gets ShipMovement through Vehicle.
            Vehicle(vehicles[i], manager.vehicles, false).AddComponent<DestroyRingsChallenge>();
        }
        manager.CityMapCamera = New("City map camera", null, false);
        manager.SeaMapCamera = New("Sea map camera", null, false);
        manager.ChallengeMapImage = New("Map image");
        manager.ChallengeMapImage.AddComponent<SpriteRenderer>();
        manager.CityMapSprite = new Sprite { name = "City map" };
        manager.SeaMapSprite = new Sprite { name = "Sea map" };
        manager.shipCamtarget = New("Ship camera target");
        manager.shipCamtarget.transform.position = new Vector3(0, 8, 90);
    }
}
