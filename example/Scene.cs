/*
 * Builds the whole game scene in code. Every object is made under a root named Scene that stays
 * inactive while components are added and their fields linked; the root is switched on only at the
 * end of Build. Small helpers do the repeated work: Make parents an object and sets its active
 * flag, Screen adds an inactive object with a CanvasGroup, Label adds a Text, Solid and Trigger
 * add box colliders, and Point adds a waypoint. Several names here are the ones Program looks up,
 * such as Player and the EnoughCurrency and NotEnoughCurrency screens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// What the game's scene holds, built in code under an inactive root and then activated, as Unity
/// loads a scene. Art is blank.
/// </summary>
public static class Scene
{
    public static GameObject Build()
    {
        GameObject root = Make("Scene", null);
        // Everything below is created under this inactive root, so none of it is active in the
        // hierarchy until the root is switched on at the end of Build.
        root.SetActive(false);

        GameObject managers = Make("Managers", root);
        GameManager game = managers.AddComponent<GameManager>();
        Database database = managers.AddComponent<Database>();
        Account account = managers.AddComponent<Account>();
        managers.AddComponent<FadeManager>();
        SoundManager sound = managers.AddComponent<SoundManager>();
        ConfirmPurchase confirm = managers.AddComponent<ConfirmPurchase>();
        CustomizeMenu customize = managers.AddComponent<CustomizeMenu>();
        ObjectiveManager objectives = managers.AddComponent<ObjectiveManager>();
        SpawnManager spawner = managers.AddComponent<SpawnManager>();
        LevelManager levels = managers.AddComponent<LevelManager>();
        UIManager ui = managers.AddComponent<UIManager>();
        MenuManager menu = managers.AddComponent<MenuManager>();
        sound.Grunt = Make("Grunt", managers).AddComponent<AudioSource>();
        sound.Lootpickup = Make("Lootpickup", managers).AddComponent<AudioSource>();

        // These are starting values only: Account.Init replaces each with a stored PlayerPrefs
        // value when there is one. Inventory entries 0 and 1 index the Pistol and Rifle that
        // BuildDatabase adds next.
        account.SoftCurrency = 1000;
        account.HardCurrency = 50;
        account.BodyArmor = 100;
        account.WeaponInventory = new List<int> { 0, 1 };
        BuildDatabase(database, Make("Content", root));

        GameObject canvas = Make("Menu", root);
        // Screen makes these inactive, so the menus start hidden.
        menu.MainMenu = Screen("MainMenu", canvas);
        menu.LevelSelectionMenu = Screen("LevelSelection", canvas);
        menu.menuBar = Make("MenuBar", canvas).AddComponent<MenuBar>();
        GameObject topBar = Make("TopBar", canvas);
        menu.SoftCurrencyLabel = Label("Soft", topBar);
        menu.HardCurrencyLabel = Label("Hard", topBar);
        BuildCustomizeMenu(customize, database, canvas);
        menu.CustomizeMenuScreen = customize.CustomizeItemScreen;
        BuildConfirmPurchase(confirm, canvas);
        menu.PopUpSystem = BuildPopUps(menu, canvas);
        BuildShops(menu, canvas);

        Player player = BuildPlayer(root);
        game.player = player;
        menu.PlayerCustomization = player.myCustomization;

        GameObject spawnSystem = Make("SpawnSystem", root);
        spawnSystem.AddComponent<TimedActionSystem>();
        spawnSystem.AddComponent<SpawnSystem>();
        spawnSystem.AddComponent<EnemySpawnSetup>();
        SpawnWaveModifier wave = spawnSystem.AddComponent<SpawnWaveModifier>();
        wave.StartRate = 0.5f;
        wave.RateIncrease = 0.1f;
        objectives.SpawnSystem = spawnSystem;

        GameObject prefabs = Make("Prefabs", root);
        // Prefabs stays inactive, so the zombie under it is not active in the hierarchy while it
        // sits here; SpawnManager's EnemiesPool holds it.
        prefabs.SetActive(false);
        spawner.EnemiesPool.Add(BuildZombie(prefabs));

        levels.Campaign.Add(BuildLevel(root));
        levels.Reward = 500;
        levels.XP = 150;

        BuildHud(ui, objectives, root);
        game.endScreen = BuildEndScreen(root);

        GameObject basics = Make("Basics", root);
        Basics cubes = basics.AddComponent<Basics>();
        cubes.cubeA = Make("CubeA", basics).transform;
        cubes.cubeB = Make("CubeB", basics).transform;
        GameObject sequences = Make("Sequences", root);
        sequences.AddComponent<Sequences>().target = Make("Target", sequences).transform;

        // Activating the root last makes the whole tree active at once, with every field above
        // already set.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Adds three weapons (Pistol, Rifle, Shotgun) with index i, plus one ammo pool per weapon with
    /// the same ammo type and 30 rounds. Stats grow with i: for the Shotgun, i = 2, damage runs
    /// from 30 to 50, clip size from 18 to 26, and the level requirement is 3.
    /// </summary>
    static void BuildDatabase(Database database, GameObject content)
    {
        string[] names = { "Pistol", "Rifle", "Shotgun" };
        Database.AmmoType[] ammo = { Database.AmmoType.mm10_9, Database.AmmoType.mm7_7, Database.AmmoType.gauge10 };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject obj = Make(names[i], content);
            Weapon w = obj.AddComponent<Weapon>();
            w.Name = names[i];
            w.NameIngame = names[i].ToUpper();
            w.myIndex = i;
            // The weapon type is the index cast to the enum, so enum values 0 to 2 must line up
            // with these names.
            w.WeaponType = (Database.WeaponType)i;
            w.ammoType = ammo[i];
            w.AmmoPerShot = 1;
            w.hitChance = 80;
            // Chained assignment: the current damage and clip size start equal to their start
            // values.
            w.DamageStart = w.Damage = 10 + 10 * i;
            w.DamageEnd = 30 + 10 * i;
            w.ClipSizeStart = w.ClipSize = 6 + 6 * i;
            w.ClipSizeEnd = 14 + 6 * i;
            w.SpeedStart = 0.5f;
            w.SpeedEnd = 0.3f;
            w.ReloadTimeStart = 1.5f;
            w.ReloadTimeEnd = 1f;
            w.LevelRequirement = i + 1;
            w.audio = obj.AddComponent<AudioSource>();
            w.ReloadSound = Make("Reload", obj).AddComponent<AudioSource>();
            w.HitSound = Make("Hit", obj).AddComponent<AudioSource>();
            w.animation = new AnimationClip { name = "Shoot", length = 0.3f };
            database.Weapons.Add(w);
            database.ammoPool.Add(new Database.AmmoPool { Name = names[i] + " ammo", ammoType = ammo[i], Amount = 30 });
        }
        // Objects are named by kind and index, such as Clothing0 to Clothing2.
        database.Clothing = Items(content, "Clothing", new[] { "Jacket", "Hoodie", "Army Vest" });
        database.Hats = Items(content, "Hats", new[] { "Cap", "Helmet" });
        database.Glasses = Items(content, "Glasses", new[] { "Shades" });
        database.PlayerStats = new Database.CharacterStats { Name = "Player", Health = 100, MaxHealth = 100 };
        // The zombie's HealthList has three entries, and WeaponList holds indexes 0 to 2 into
        // database.Weapons.
        database.Enemies.Add(new Database.CharacterStats
        {
            Name = "Zombie",
            MoveSpeed = 2,
            HealthList = new List<float> { 40, 60, 80 },
            WeaponList = new List<int> { 0, 1, 2 },
        });
        database.ExperienceList = new List<int> { 100, 300, 600 };
    }

    /// <summary>
    /// Makes one CustomizeItem per name under content, with prices that scale with position: the
    /// third item, i = 2, costs 2400 soft or 60 hard. Each item object also carries the WeaponItem
    /// used as its menu model, with a camera position child placed at (2i, 1, -3).
    /// </summary>
    static List<CustomizeItem> Items(GameObject content, string kind, string[] names)
    {
        List<CustomizeItem> items = new List<CustomizeItem>();
        for (int i = 0; i < names.Length; i++)
        {
            GameObject obj = Make(kind + i, content);
            CustomizeItem item = obj.AddComponent<CustomizeItem>();
            item.Name = names[i];
            item.Index = i;
            item.SoftPrice = 800 * (i + 1);
            item.HardPrice = 20 * (i + 1);
            item.MenuIcon = new Sprite();
            item.MenuModel = obj.AddComponent<WeaponItem>();
            item.MenuModel.MainSelectionCameraPosition = Make("CameraPosition", obj).transform;
            item.MenuModel.MainSelectionCameraPosition.localPosition = new Vector3(i * 2, 1, -3);
            items.Add(item);
        }
        return items;
    }

    /// <summary>
    /// Builds the inactive customize screen: a tab component, a selection camera, price labels
    /// nested in the soft and hard buttons, two categories over the database's Clothing and Hats
    /// lists, and three weapon slots.
    /// </summary>
    static void BuildCustomizeMenu(CustomizeMenu customize, Database database, GameObject canvas)
    {
        GameObject screen = Screen("CustomizeMenu", canvas);
        Menu_Customization tabs = screen.AddComponent<Menu_Customization>();
        tabs.WeaponsTab = Make("WeaponsTab", screen);
        tabs.CustomizeTab = Make("CustomizeTab", screen);
        customize.CustomizeItemScreen = screen;
        // The selection camera hangs from the canvas rather than the screen and starts inactive.
        customize.MainSelectionCamera = Make("MainSelectionCamera", canvas);
        customize.MainSelectionCamera.AddComponent<Camera>();
        customize.MainSelectionCamera.SetActive(false);
        customize.ScrollBar = Make("ScrollBar", screen).AddComponent<RectTransform>();
        customize.Slot = Make("SlotSize", screen).AddComponent<RectTransform>();
        customize.Slot.sizeDelta = new Vector2(200, 200);
        customize.WeaponName = Label("ItemName", screen);
        customize.SoftButton = Make("SoftButton", screen);
        customize.HardButton = Make("HardButton", screen);
        customize.EquipButton = Make("EquipButton", screen);
        customize.SoftPrice = Label("SoftPrice", customize.SoftButton);
        customize.HardPrice = Label("HardPrice", customize.HardButton);
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Clothing", customizeType = CustomizeMenu.CustomizeType.Clothing, CustomizablesInCategory = database.Clothing });
        customize.itemCategories.Add(new CustomizeMenu.ItemCategory { Name = "Hats", customizeType = CustomizeMenu.CustomizeType.Hats, CustomizablesInCategory = database.Hats });
        // Each of the three slots gets its own camera, name label, icon Image and lock marker.
        for (int i = 0; i < 3; i++)
        {
            GameObject obj = Make("Slot" + i, screen);
            WeaponSlot slot = obj.AddComponent<WeaponSlot>();
            slot.camera = Make("SlotCamera", obj).AddComponent<Camera>();
            slot.Name = Label("Name", obj);
            slot.Icon = Make("Icon", obj).AddComponent<Image>();
            slot.LockMark = Make("Locked", obj);
            customize.ItemSlots.Add(slot);
        }
    }

    /// <summary>
    /// EnoughCurrency and NotEnoughCurrency are made active inside the inactive ConfirmPurchase
    /// screen. They are the screens Program checks before it lets ProcessPayment or the two close
    /// methods be clicked.
    /// </summary>
    static void BuildConfirmPurchase(ConfirmPurchase confirm, GameObject canvas)
    {
        confirm.ConfirmPurchaseScreen = Screen("ConfirmPurchase", canvas);
        confirm.EnoughCurrencyScreen = Make("EnoughCurrency", confirm.ConfirmPurchaseScreen);
        confirm.AmountLabel = Label("Amount", confirm.EnoughCurrencyScreen);
        confirm.SoftIcon = Make("SoftIcon", confirm.EnoughCurrencyScreen);
        confirm.HardIcon = Make("HardIcon", confirm.EnoughCurrencyScreen);
        confirm.NotEnoughCurrencyScreen = Make("NotEnoughCurrency", confirm.ConfirmPurchaseScreen);
        Label("Message", confirm.NotEnoughCurrencyScreen).text = "Not enough currency";
    }

    /// <summary>
    /// The three pop-ups start inactive, each with a Text child. The not-enough-money and simple
    /// pop-ups keep a reference to their labels, while the customize question gets fixed text here.
    /// </summary>
    static PopUpSystem BuildPopUps(MenuManager menu, GameObject canvas)
    {
        GameObject obj = Make("PopUp", canvas);
        PopUpSystem popUps = obj.AddComponent<PopUpSystem>();
        popUps.MM = menu;
        popUps.NEMPopUpTextGO = Make("NotEnoughMoney", obj, false);
        popUps.NEMPopUpTextLabel = Label("Text", popUps.NEMPopUpTextGO);
        popUps.AskForCustomizeGO = Make("AskForCustomize", obj, false);
        Label("Text", popUps.AskForCustomizeGO).text = "Customize your character?";
        popUps.SimplePopUpTextGO = Make("Simple", obj, false);
        popUps.SimplePopUpTextLabel = Label("Text", popUps.SimplePopUpTextGO);
        return popUps;
    }

    /// <summary>
    /// Builds the shop group: a currency screen stored on the menu, a main shop component on the
    /// group itself, and hard-currency, consumables and packages shops as children. Each shop
    /// points back at the menu through MM.
    /// </summary>
    static void BuildShops(MenuManager menu, GameObject canvas)
    {
        GameObject shop = Make("Shop", canvas);
        menu.ShopCurrency = Screen("ShopCurrency", shop);
        shop.AddComponent<Menu_Shop_MainMenu>().MM = menu;
        Make("ShopHardCurrency", shop).AddComponent<Menu_Shop_HardCurrency>().MM = menu;

        Menu_Shop_Consumables consumables = Make("ShopConsumables", shop).AddComponent<Menu_Shop_Consumables>();
        consumables.MM = menu;
        // Consumables and packages each get a PaymentMethod child holding their soft and hard
        // price labels.
        consumables.BuyWithSoftOrHardCurrencyMenu = Make("PaymentMethod", consumables.gameObject);
        consumables.SoftCurrencyPrice = Label("SoftPrice", consumables.BuyWithSoftOrHardCurrencyMenu);
        consumables.HardCurrencyPrice = Label("HardPrice", consumables.BuyWithSoftOrHardCurrencyMenu);
        // Sets price fields by name for packs 1 to 13: pack N costs 100N soft and 5N hard, so
        // Pack_7 gets 700 and 35. Each Pack_N_RP_Price and Pack_N_DI_Price must exist as a public
        // field, since GetField returns null otherwise and SetValue would then throw.
        for (int i = 1; i <= 13; i++)
        {
            typeof(Menu_Shop_Consumables).GetField("Pack_" + i + "_RP_Price").SetValue(consumables, 100 * i);
            typeof(Menu_Shop_Consumables).GetField("Pack_" + i + "_DI_Price").SetValue(consumables, 5 * i);
        }

        Menu_Shop_Packages packages = Make("ShopPackages", shop).AddComponent<Menu_Shop_Packages>();
        packages.MM = menu;
        packages.BuyWithSoftOrHardCurrencyMenu = Make("PaymentMethod", packages.gameObject);
        packages.SoftCurrencyPrice = Label("SoftPrice", packages.BuyWithSoftOrHardCurrencyMenu);
        packages.HardCurrencyPrice = Label("HardPrice", packages.BuyWithSoftOrHardCurrencyMenu);
        packages.Pack_1_RP_Price = 2500;
        packages.Pack_1_DI_Price = 40;
        packages.Pack_2_RP_Price = 5000;
        packages.Pack_2_DI_Price = 80;
        packages.Pack_3_RP_Price = 10000;
        packages.Pack_3_DI_Price = 150;
        packages.Pack_4_RP_Price = 20000;
        packages.Pack_4_DI_Price = 280;
    }

    /// <summary>
    /// Builds the player with the Player tag and layer, a box collider, controller and animation
    /// components, a camera child at height 1.6, and the customization models.
    /// </summary>
    static Player BuildPlayer(GameObject root)
    {
        GameObject obj = Make("Player", root);
        obj.tag = "Player";
        obj.layer = LayerMask.NameToLayer("Player");
        Solid(obj);
        Player player = obj.AddComponent<Player>();
        player.playerController = obj.AddComponent<FirstPersonController>();
        player.animationCharacter = obj.AddComponent<Character>();
        player.animationCharacter.animator = obj.AddComponent<Animator>();
        // Layer masks are bit sets: LockOnLayers holds only the Zombies bit, and IgnoreLayers
        // holds the Default and CoverBoxes bits. If Zombies were layer 9, LockOnLayers would be
        // 512.
        player.LockOnLayers = 1 << LayerMask.NameToLayer("Zombies");
        player.IgnoreLayers = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("CoverBoxes");
        GameObject cam = Make("MainCamera", obj);
        // The camera is a child, so FirstPersonController.AdjustRotation can pitch it locally
        // while it yaws the body.
        cam.transform.localPosition = new Vector3(0, 1.6f, 0);
        player.mainCam = cam.AddComponent<Camera>();
        cam.AddComponent<LayerDistance>();

        PlayerCustomization looks = obj.AddComponent<PlayerCustomization>();
        player.myCustomization = looks;
        looks.playerMaterial = new Material();
        // Three skins and three weapon models, the same count as the weapons in BuildDatabase; the
        // weapon models sit under the camera and start inactive.
        for (int i = 0; i < 3; i++)
        {
            looks.Skins.Add(new Texture2D { name = "Skin" + i });
            looks.Weapons.Add(WeaponMesh("WeaponModel" + i, cam));
        }
        // Two hat models and one glasses model, all inactive.
        looks.Hats.Add(Make("HatModel0", obj, false));
        looks.Hats.Add(Make("HatModel1", obj, false));
        looks.Glasses.Add(Make("GlassesModel0", obj, false));
        return player;
    }

    /// <summary>
    /// The model object starts inactive; its MuzzleFlash child is active but stays out of the
    /// active hierarchy until the model is activated.
    /// </summary>
    static WeaponModel WeaponMesh(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent, false);
        WeaponModel model = obj.AddComponent<WeaponModel>();
        model.MuzzleFlash = Make("MuzzleFlash", obj).AddComponent<ParticleSystem>();
        return model;
    }

    /// <summary>
    /// Builds the zombie template on the Zombies layer, the layer set in the player's LockOnLayers
    /// mask.
    /// </summary>
    static GameObject BuildZombie(GameObject prefabs)
    {
        GameObject obj = Make("Zombie", prefabs);
        obj.layer = LayerMask.NameToLayer("Zombies");
        Zombie zombie = obj.AddComponent<Zombie>();
        obj.AddComponent<AIPath>().speed = 3;
        obj.AddComponent<CharacterController>();
        zombie.myBox = Solid(obj);
        zombie.zombieNames = new[] { "ZombieModelA", "ZombieModelB", "ZombieModelC" };
        // Eight clips: idle, walk, death, three attacks and two hit reactions, of which only idle
        // and walk loop. The same list is given to each of the three model objects.
        List<AnimationClip> clips = new List<AnimationClip>
        {
            new AnimationClip { name = "ZH_idle", length = 2, loop = true },
            new AnimationClip { name = "ZH_walk", length = 1, loop = true },
            new AnimationClip { name = "ZH_death", length = 1.5f },
        };
        for (int i = 1; i <= 3; i++)
        {
            clips.Add(new AnimationClip { name = "ZH_attack" + i, length = 1 });
        }
        for (int i = 1; i <= 2; i++)
        {
            clips.Add(new AnimationClip { name = "ZH_gethit" + i, length = 0.5f });
        }
        foreach (string model in zombie.zombieNames)
        {
            Make(model, obj, false).AddComponent<Animation>().clips = clips;
        }
        // Three weapon meshes, one per index in the zombie's WeaponList, each with an AudioSource
        // at the same index in WeaponSounds.
        for (int i = 0; i < 3; i++)
        {
            zombie.WeaponMeshes.Add(WeaponMesh("ZombieWeapon" + i, obj).gameObject);
            zombie.WeaponSounds.Add(zombie.WeaponMeshes[i].AddComponent<AudioSource>());
        }
        zombie.hitObject = Make("HitEffect", obj).AddComponent<ParticleSystem>();
        zombie.lockOnPoint = Make("LockOnPoint", obj).transform;
        zombie.lockOnPoint.localPosition = new Vector3(0, 1.5f, 0);
        zombie.DetectionCircle = Make("DetectionCircle", obj);
        zombie.AlertCircle = Make("AlertCircle", zombie.DetectionCircle);
        zombie.AlertCircle.AddComponent<ExclamationTween>();
        // Outer and Inner are trigger boxes on the Ignore Raycast layer. Each Detection points
        // back to this zombie, and isInnerCircle is true only for Inner.
        foreach (string circle in new[] { "Outer", "Inner" })
        {
            GameObject area = Make(circle, zombie.DetectionCircle);
            area.layer = LayerMask.NameToLayer("Ignore Raycast");
            area.AddComponent<BoxCollider>().isTrigger = true;
            Detection detection = area.AddComponent<Detection>();
            detection.myZombie = zombie;
            detection.isInnerCircle = circle == "Inner";
        }
        return obj;
    }

    /// <summary>
    /// Builds the inactive Level1 objective set: spawn point, exits, stairs, a patrol path, two
    /// wave spawns and four objectives.
    /// </summary>
    static ObjectiveSet BuildLevel(GameObject root)
    {
        GameObject obj = Make("Level1", root, false);
        ObjectiveSet set = obj.AddComponent<ObjectiveSet>();
        set.PlayerSpawn = Make("PlayerSpawn", obj).transform;
        set.Exit = Make("Exit", obj).transform;
        set.Exit.localPosition = new Vector3(0, 0, 40);
        // The Exit transform doubles as a trigger, 40 units ahead along z. TutorialExit is the
        // same kind of trigger, flagged as tutorial.
        Trigger(set.Exit.gameObject).AddComponent<Exit>();
        Trigger(Make("TutorialExit", obj)).AddComponent<Exit>().isTutorial = true;
        Trigger(Make("Stairs", obj)).AddComponent<HeightTransition>().toLevel = 1;
        set.SafeZoneBox = Make("SafeZone", obj, false);

        // Waypoints are linked both ways: a forward connection on the source and the matching
        // reverse connection on the target.
        Waypoint patrolA = Point("PatrolA", obj, new Vector3(0, 0, 10), 0);
        Waypoint patrolB = Point("PatrolB", obj, new Vector3(6, 0, 10), 1);
        patrolA.WaypointConnections.Add(patrolB);
        patrolB.ReverseWaypointConnections.Add(patrolA);
        // Enemies for the custom path start at PatrolA and at the guard spot at (-4, 0, 14).
        set.CustomPath = Make("PatrolPath", obj).AddComponent<WaypointNetwork>();
        set.CustomPath.EnemySpawns.Add(patrolA.transform);
        GameObject guard = Make("GuardSpot", obj);
        guard.transform.localPosition = new Vector3(-4, 0, 14);
        set.CustomPath.EnemySpawns.Add(guard.transform);

        Waypoint waveEnd = Point("WaveEnd", obj, new Vector3(0, 0, 6), 0);
        set.WaypointSpawn = new Waypoint[2];
        // Two wave spawns at x = -10 + 20i, so -10 and 10, both at z 20 and both leading to
        // WaveEnd at z 6.
        for (int i = 0; i < 2; i++)
        {
            set.WaypointSpawn[i] = Point("WaveSpawn" + i, obj, new Vector3(-10 + 20 * i, 0, 20), 0);
            set.WaypointSpawn[i].WaypointConnections.Add(waveEnd);
            waveEnd.ReverseWaypointConnections.Add(set.WaypointSpawn[i]);
        }

        ObjectiveTrigger action = Trigger(Make("ActionPoint", obj)).AddComponent<ObjectiveTrigger>();
        action.prop = Make("Generator", obj).AddComponent<ObjectiveProp>();
        ObjectiveItem item = Trigger(Make("Keycard", obj)).AddComponent<ObjectiveItem>();
        // Generator objective: the ActionPoint trigger with timeToStayInTrigger 2 and an
        // Undetected condition.
        set.Objectives.Add(new ObjectiveSet.Objective
        {
            objectiveType = ObjectiveSet.ObjectiveTypes.DoActionAtLocation,
            Description = "Start the generator",
            SubText = "Stay close",
            Trigger = action,
            timeToStayInTrigger = 2,
            Conditions = { new ObjectiveSet.Condition { conditionType = ObjectiveSet.ConditionTypes.Undetected } },
        });
        set.Objectives.Add(new ObjectiveSet.Objective { objectiveType = ObjectiveSet.ObjectiveTypes.PickUpItem, Description = "Find the keycard", SubText = "Search the camp", Item = item });
        // Kill 2 with time 60 and a WithinTime condition; the last objective holds with time 10.
        set.Objectives.Add(new ObjectiveSet.Objective
        {
            objectiveType = ObjectiveSet.ObjectiveTypes.KillNPCs,
            Description = "Clear the camp",
            Amount = 2,
            time = 60,
            Conditions = { new ObjectiveSet.Condition { conditionType = ObjectiveSet.ConditionTypes.WithinTime } },
        });
        set.Objectives.Add(new ObjectiveSet.Objective { objectiveType = ObjectiveSet.ObjectiveTypes.StandYourGround, Description = "Hold the camp", time = 10 });
        return set;
    }

    /// <summary>
    /// The HUD bars are Images, whose fill Program.Show prints. The marks, warning, cover button
    /// and second radar start inactive. The pause screen gets four entries, the same count as the
    /// objectives in BuildLevel.
    /// </summary>
    static void BuildHud(UIManager ui, ObjectiveManager objectives, GameObject root)
    {
        GameObject hud = Make("HUD", root);
        ui.HealthBar = Make("HealthBar", hud).AddComponent<Image>();
        ui.ArmorBar = Make("ArmorBar", hud).AddComponent<Image>();
        ui.AmmoLabel = Label("Ammo", hud);
        ui.WeaponLabel = Label("WeaponName", hud);
        ui.ReloadMark = Make("ReloadMark", hud, false);
        ui.HitMark = Make("HitMark", hud, false);
        ui.DangerWarning = Make("DangerWarning", hud, false);
        ui.CoverJumpButton = Make("CoverJumpButton", hud, false);
        ui.firstRadar = Make("Radar1", hud).AddComponent<Radar>();
        ui.secondRadar = Make("Radar2", hud, false).AddComponent<Radar>();
        objectives.Objective = Entry("Objective", hud);
        objectives.Objective.Number = Label("Number", objectives.Objective.gameObject);
        objectives.ActionBar = Make("ActionBar", hud, false);
        objectives.ActionBarFill = Make("ActionBarFill", objectives.ActionBar).AddComponent<Image>();
        objectives.PauseObjectiveScreen = Screen("PauseObjectives", hud);
        for (int i = 0; i < 4; i++)
        {
            objectives.interfaceObjectives.Add(Entry("Entry" + i, objectives.PauseObjectiveScreen));
        }
    }

    /// <summary>
    /// Each entry starts with Current shown and Completed hidden.
    /// </summary>
    static ObjectiveEntry Entry(string name, GameObject parent)
    {
        ObjectiveEntry entry = Make(name, parent).AddComponent<ObjectiveEntry>();
        entry.Description = Label("Description", entry.gameObject);
        entry.SubText = Label("SubText", entry.gameObject);
        entry.CurrentMark = Make("Current", entry.gameObject);
        entry.CompletedMark = Make("Completed", entry.gameObject, false);
        return entry;
    }

    /// <summary>
    /// The holder is an inactive Screen, so the victory, defeat and reward labels stay hidden until
    /// it is activated.
    /// </summary>
    static EndScreen BuildEndScreen(GameObject root)
    {
        EndScreen end = Make("EndScreen", root).AddComponent<EndScreen>();
        end.EndScreenHolder = Screen("EndScreenHolder", end.gameObject);
        end.Victory = Make("Victory", end.EndScreenHolder);
        end.Defeat = Make("Defeat", end.EndScreenHolder);
        end.SoftReward = Label("SoftReward", end.EndScreenHolder);
        end.XPReward = Label("XPReward", end.EndScreenHolder);
        end.FailReason = Label("FailReason", end.Defeat);
        end.VideoReward = Make("DoubleReward", end.EndScreenHolder);
        end.VideoAmount = Label("VideoAmount", end.EndScreenHolder);
        return end;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the object's local values, so a localPosition
    /// set later is relative to the parent. The active flag is applied after parenting; an object
    /// made active under an inactive parent is still inactive in the hierarchy.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform, false);
        }
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Screens start inactive, and the CanvasGroup is what Program.Show uses to print them as
    /// screens.
    /// </summary>
    static GameObject Screen(string name, GameObject parent)
    {
        GameObject obj = Make(name, parent, false);
        obj.AddComponent<CanvasGroup>();
        return obj;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// A 1 by 2 by 1 box centred at height 1, so it spans heights 0 to 2 above the object's origin.
    /// </summary>
    static BoxCollider Solid(GameObject obj)
    {
        BoxCollider box = obj.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        return box;
    }

    /// <summary>
    /// Returns the same object so calls can chain, as in Trigger(...).AddComponent.
    /// </summary>
    static GameObject Trigger(GameObject obj)
    {
        obj.AddComponent<BoxCollider>().isTrigger = true;
        return obj;
    }

    static Waypoint Point(string name, GameObject parent, Vector3 position, float wait)
    {
        GameObject obj = Make(name, parent);
        obj.transform.localPosition = position;
        Waypoint point = obj.AddComponent<Waypoint>();
        point.WaitTime = wait;
        return point;
    }
}
