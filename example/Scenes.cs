// The host's scene files: builds "Title" and "MainGame" as the editor would load them, with every
// object the game's scripts look up, wired as the scene wires them. Art, sounds and animations are
// blank placeholders. No game logic lives here.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each builder only creates named objects and sets fields on their components, and no game logic
/// runs here. Each helper below creates one object, optionally under a parent, and later builders
/// receive objects made by earlier ones by reference.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Host.Start loads Title by this name, so the registered strings must match the names used
        // to load exactly.
        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("MainGame", BuildMainGame);
    }

    #region Helpers

    /// <summary>
    /// The parent is set before the local position, so x, y and z are relative to the parent; with
    /// no parent they are world coordinates. For example, the mouth at (0, 0.5, 1.2) is placed
    /// relative to the player root.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Every component gets a new object of its own with the given name, so Add&lt;UILabel&gt;("X",
    /// p) yields an object X under p that carries one UILabel.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Obj(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>
    /// Clips are mono at 1000 samples per second, so the length in samples is seconds times 1000,
    /// truncated. For example, 4 seconds gives 4000 samples and 0.3 gives 300. The final false asks
    /// for a clip that is not streamed.
    /// </summary>
    static AudioClip Clip(string name, float seconds = 1) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

    static UILabel Label(string name, Transform parent, string text = "")
    {
        UILabel l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    /// <summary>
    /// When animated is set, the sprite's object also carries an Animation component; slide, banner
    /// and card icons use this.
    /// </summary>
    static UISprite Sprite(string name, Transform parent, bool animated = false)
    {
        UISprite s = Add<UISprite>(name, parent);
        if (animated) s.gameObject.AddComponent<Animation>();
        return s;
    }

    static ParticleSystem Fx(string name, Transform parent) { return Add<ParticleSystem>(name, parent); }

    /// <summary>
    /// Each button's object also carries a UISprite and an Animation. The callback becomes the
    /// first onClick entry even when it is null. Callers that pass null later overwrite onClick[0]
    /// once the component holding the real handler exists, which keeps a single entry.
    /// </summary>
    static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        UIButton b = Add<UIButton>(name, parent);
        b.gameObject.AddComponent<UISprite>();
        b.gameObject.AddComponent<Animation>();
        b.onClick.Add(new EventDelegate(onClick));
        return b;
    }

    /// <summary>
    /// The radius is in the object's local units. A trigger collider reports overlaps without
    /// blocking movement.
    /// </summary>
    static SphereCollider Sphere(GameObject g, float radius, bool trigger)
    {
        SphereCollider c = g.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    static UIPanel Panel(string name, Transform parent) { return Add<UIPanel>(name, parent); }

    /// <summary>
    /// A tutorial is a label that shows its own name through a TypewriterEffect and is left
    /// inactive.
    /// </summary>
    static GameObject Tutorial(string name, Transform parent)
    {
        GameObject t = Label(name, parent, name).gameObject;
        t.AddComponent<TypewriterEffect>();
        t.SetActive(false);
        return t;
    }

    #endregion

    /// <summary>
    /// The title scene is one root: the loader and everything it points to live on or under
    /// GameLoader. The loading label and bar start inactive, while the title label, with its
    /// Animation, stays shown.
    /// </summary>
    static void BuildTitle()
    {
        GameObject root = Obj("GameLoader");
        root.AddComponent<AudioSource>();
        UILabel title = Label("TitleLabel", root.transform, "PREDATOR");
        title.gameObject.AddComponent<Animation>();
        UILabel loading = Label("LoadingLabel", root.transform, "Loading...");
        loading.gameObject.SetActive(false);
        UISlider bar = Add<UISlider>("LoadingBar", root.transform);
        bar.gameObject.SetActive(false);

        // Unity runs Awake inside AddComponent on an active object, so these references are set
        // after GameLoader's Awake but before its Start.
        GameLoader loader = root.AddComponent<GameLoader>();
        loader.titleTextLabel = title;
        loader.loadingTextLabel = loading;
        loader.loadingBar = bar;
        loader.startupSound = Clip("startup", 4);
    }

    static void BuildMainGame()
    {
        // Templates go under this inactive holder, so their scripts do not run. Copies made with
        // Object.Instantiate and no parent come out active. The bullet, the target marker and the
        // six NPC kinds live here.
        Transform prefabs = Obj("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        // The world first: player, camera and NPC prefabs.
        PlayerController player = BuildPlayer();
        // The UI camera exists before BuildCameras because MouseLook keeps a reference to it.
        Camera uiCam = Add<Camera>("UI Camera", null);
        PlayerCamera playerCam = BuildCameras(player, uiCam);
        List<GameObject> npcPrefabs = BuildNpcPrefabs(prefabs);

        // The services and databases.
        AdController ads = Add<AdController>("ADController", null);
        AnalyticsController analytics = Add<AnalyticsController>("AnalyticsController", null);
        GameCenterController gameCenter = Add<GameCenterController>("GameCenterController", null);
        gameCenter.initDelay = 5;
        gameCenter.achievementsList = new List<string> { "quickbite", "survivor", "citycleaner", "freedomfighter", "marathon",
            "sprinter", "glutton", "determinator", "chinaman", "apexpredator", "explorer" };
        DialogueDatabase dialogues = Add<DialogueDatabase>("DialogueDatabase", null);
        dialogues.arrivalDialogues = new[] { "What a lovely day in town!", "I just moved here.", "Nice weather for a walk." };
        dialogues.threatDialogues = new[] { "Something is hunting us!", "Stay inside tonight.", "We will find the beast." };
        dialogues.tipsDialogues = new[] { "Eat to keep your health up.", "Roar to scare the crowd.", "Sprint to catch runners." };
        // Chained assignment makes these three fields share one array object, and the two on the
        // next line share another. A change to an element of one therefore shows through the
        // others.
        dialogues.sadDialogues = dialogues.excitedDialogues = dialogues.scaredDialogues = new[] { "Oh no." };
        dialogues.encourageDialogues = dialogues.cheerDialogues = new[] { "Go on!" };
        Add<BulletStash>("BulletStash", null);

        // The UI.
        GameUiController ui = BuildUi(player, ads, prefabs, npcPrefabs, out TutorialController tutorials, out UpgradeItem[] skills, out Transform characterGrid, out UILabel timeLabel);

        // The town after the UI, so the notification slides have started before the townsfolk speak.
        List<PointOfInterest> npcPoints, animalPoints;
        BuildTown(npcPrefabs, out npcPoints, out animalPoints);

        // The object tagged "GameSystem" comes last, so its Start opens the start screen after the others have started.
        GameObject system = Obj("GameSystem");
        system.tag = "GameSystem";
        system.AddComponent<AudioSource>();
        // The kill, eat and destroy tallies and the unlocked list are set to fresh empty objects
        // here, so none of them starts out null.
        GameData data = system.AddComponent<GameData>();
        data.isMobile = true;
        data.characterGrid = characterGrid;
        data.totalKills = new KillList();
        data.totalEaten = new EatList();
        data.totalDestroyed = new DestroyList();
        data.unlockedCharacters = new List<People.PeopleType>();
        // skills holds the UpgradeItems in the order BuildSkills creates them: index 0 is
        // HealthDecay and index 5 is Roar. Reordering the names there shifts these assignments.
        data.healthDecay = skills[0]; data.staminaDecay = skills[1]; data.staminaRegen = skills[2];
        data.eatSpeed = skills[3]; data.sprintSpeed = skills[4]; data.roar = skills[5];
        PopulationController population = system.AddComponent<PopulationController>();
        population.UnlockCharacterSound = Clip("unlock_character");
        // The chart picks templates by index into npcPrefabs, as BuildTown does and as
        // BuildCharacters follows, so all three depend on BuildNpcPrefabs' ordering.
        population.PopulationChart = new List<ThreatLevelIndex> {
            new ThreatLevelIndex { threatLevel = 0, people = new List<GameObject> { npcPrefabs[0], npcPrefabs[1], npcPrefabs[2] } },
            new ThreatLevelIndex { threatLevel = 1, people = new List<GameObject> { npcPrefabs[3], npcPrefabs[4] } },
            new ThreatLevelIndex { threatLevel = 2, people = new List<GameObject> { npcPrefabs[5] } } };
        // Five of the six types are listed here; Cowboy is the one left out.
        population.AvailableCharacters = new List<People.PeopleType> { People.PeopleType.Civilian, People.PeopleType.Tourist,
            People.PeopleType.Hipster, People.PeopleType.Cop, People.PeopleType.Army };
        system.AddComponent<RankDatabase>();
        // GameSystem is the last component on the last object built, after GameData,
        // PopulationController and RankDatabase on the same object. Every reference handed to it
        // below was built earlier in this method.
        GameSystem game = system.AddComponent<GameSystem>();
        game._player = player;
        game.PlayerCam = playerCam;
        game.tutorialSystem = tutorials;
        game.Analytics = analytics;
        game.timeCount = timeLabel;
        game.diamondRewardFx = Fx("DiamondRewardFX", system.transform);
        game.npcInterestPoints = npcPoints;
        game.animalInterestPoints = animalPoints;
        game.menuMusic = Clip("menu_music", 60);
        game.gameMusic = Clip("game_music", 60);
        game.currentValidationToken = "Welcome back, predator.";
        game.threatLevelStep = 20;
    }

    /// <summary>
    /// The player root sits at the origin. Its solid body sphere is on layer 8, the layer every
    /// NPC's seeLayer mask selects. A wider trigger tagged Player reaches 8 units out.
    /// </summary>
    static PlayerController BuildPlayer()
    {
        GameObject root = Obj("Player");
        GameObject body = Obj("PlayerBody", root.transform, 0, 0.5f, 0);
        body.tag = "PlayerBody";
        body.layer = 8;
        Sphere(body, 0.5f, false);
        GameObject trigger = Obj("PlayerTrigger", root.transform);
        trigger.tag = "Player";
        Sphere(trigger, 8, true);

        // The mouth trigger sits at body height, 1.2 ahead of the root, with radius 1. The
        // civilian at (0, 2) has a 0.5 sphere whose centre is 0.94 from the mouth centre, less
        // than the 1.5 sum of the radii, so the two overlap.
        GameObject mouth = Obj("Mouth", root.transform, 0, 0.5f, 1.2f);
        Sphere(mouth, 1, true);
        mouth.AddComponent<AudioSource>();
        Damager damager = mouth.AddComponent<Damager>();
        damager.hitFX = Fx("HitFX", mouth.transform);
        damager.hitSounds = new[] { Clip("bite_1"), Clip("bite_2") };

        GameObject graphics = Obj("Graphics", root.transform);
        root.AddComponent<PlayerFlasher>();
        // PlayerController is added after PlayerFlasher. It receives the mouth transform, the
        // graphics child and that child's Animation by reference.
        PlayerController player = root.AddComponent<PlayerController>();
        player._mouth = mouth.transform;
        player.playerGraphics = graphics;
        player.playerAnimator = graphics.AddComponent<Animation>();
        player.roarSound = Clip("roar", 2);
        player.hurtSound = Clip("hurt");
        player.staminaSound = Clip("stamina");
        return player;
    }

    /// <summary>
    /// Both cameras start at (0, 3, -7), 3 up and 7 behind the origin where the player stands. Only
    /// the main camera carries the MainCamera tag that Host.Tap's Camera.main lookup depends on.
    /// </summary>
    static PlayerCamera BuildCameras(PlayerController player, Camera uiCam)
    {
        // The fly camera has its own camera and screenshot taker; it starts switched off.
        GameObject fly = Obj("FlyCamera", null, 0, 3, -7);
        Camera flyCam = fly.AddComponent<Camera>();
        flyCam.enabled = false;
        TakeScreenshot flyShots = fly.AddComponent<TakeScreenshot>();

        GameObject main = Obj("Main Camera", null, 0, 3, -7);
        main.tag = "MainCamera";
        Camera cam = main.AddComponent<Camera>();
        PlayerCamera playerCam = main.AddComponent<PlayerCamera>();
        playerCam.target = player.transform;
        TakeScreenshot shots = main.AddComponent<TakeScreenshot>();
        // The two screenshot takers get identical setup: the same kind of shutter clip and two
        // child screens that start hidden.
        foreach (TakeScreenshot s in new[] { flyShots, shots })
        {
            s.autoActionCamera = true;
            s.shutterSound = Clip("shutter", 0.5f);
            s.shutterScreen = Obj("ShutterScreen", s.transform);
            s.viewFinder = Obj("ViewFinder", s.transform);
            s.shutterScreen.SetActive(false);
            s.viewFinder.SetActive(false);
        }

        // MouseLook sits on the fly camera's object but is given the main camera and the UI
        // camera.
        MouseLook look = fly.AddComponent<MouseLook>();
        look.playerCam = cam;
        look.uiCam = uiCam;

        GameObject viewport = Obj("Viewport Camera");
        viewport.AddComponent<Camera>();
        UIViewport port = viewport.AddComponent<UIViewport>();
        // The corners span x from -2 to 2 and y from 2 down to 0, 5 units along z, which makes a
        // rectangle 4 wide and 2 high.
        port.topLeft = Obj("ViewportTopLeft", null, -2, 2, 5).transform;
        port.bottomRight = Obj("ViewportBottomRight", null, 2, 0, 5).transform;
        return playerCam;
    }

    /// <summary>Civilian, Tourist, Hipster (level 0), Cop and Cowboy (level 1; Cowboy locked), Army (level 2).</summary>
    static List<GameObject> BuildNpcPrefabs(Transform holder)
    {
        // One inactive bullet template under the holder is shared by every armed kind.
        GameObject bullet = Obj("Bullet", holder);
        Sphere(bullet, 0.2f, true);
        bullet.AddComponent<Bullet>();

        List<GameObject> list = new List<GameObject>();
        (People.PeopleType type, bool armed)[] kinds = {
            (People.PeopleType.Civilian, false), (People.PeopleType.Tourist, false), (People.PeopleType.Hipster, false),
            (People.PeopleType.Cop, true), (People.PeopleType.Cowboy, false), (People.PeopleType.Army, true) };
        // Each root is named after its enum value, for example "Cop". BuildCharacters builds card
        // names from that name, and BuildTown renames only the copies.
        foreach ((People.PeopleType type, bool armed) in kinds)
        {
            GameObject root = Obj(type.ToString(), holder);
            root.tag = "Citizen";
            Sphere(root, 0.5f, false);
            root.AddComponent<NavMeshAgent>();
            root.AddComponent<AudioSource>();
            Transform character = Obj("Character", root.transform).transform;
            character.gameObject.AddComponent<Animation>();
            // The root bone sits 1 up inside Character on layer 10. It has a kinematic Rigidbody
            // of mass 50, so physics forces do not move it.
            GameObject bone = Obj("RootBone", character, 0, 1, 0);
            bone.layer = 10;
            Rigidbody boneBody = bone.AddComponent<Rigidbody>();
            boneBody.isKinematic = true;
            boneBody.mass = 50;
            Fx("SoulFX", bone.transform);

            People p = root.AddComponent<People>();
            p.preyType = type;
            // For Cop, ToLower gives "A cop of the town."
            p.preyDesc = "A " + type.ToString().ToLower() + " of the town.";
            p.moveSpeed = 1;
            p.moneyPoints = 20;
            p.diamonds = 1;
            p.frenzyFactor = 10;
            p.nutritionPoints = 20;
            p.canRagdoll = true;
            p.rootBone = bone.transform;
            p.bleedingPoints = new[] { Fx("Bleed", root.transform) };
            p.bloodPuddle = Fx("BloodPuddle", root.transform);
            p.scaredShoutSounds = new[] { Clip(type + "_scared") };
            p.deathShoutSounds = new[] { Clip(type + "_death") };
            p.hitGroundSounds = new[] { Clip("body_thud") };
            // 1 << 8 is 256, a layer mask with only layer 8 set, which is the PlayerBody layer
            // from BuildPlayer.
            p.seeLayer = 1 << 8;
            p.reactionAnims = new string[0];
            // The Tourist and the two armed kinds, Cop and Army, can speak; Civilian, Hipster and
            // Cowboy cannot.
            p.canSpeak = type == People.PeopleType.Tourist || armed;
            // Only Cop and Army enter this branch. They become Enemy class with a gun child whose
            // Rigidbody is kinematic and whose sphere collider is added but disabled.
            if (armed)
            {
                p.NPC_class = People._npcClass.Enemy;
                p.hasGun = true;
                GameObject gun = Obj("Gun", character, 0.3f, 1, 0.3f);
                Rigidbody gunBody = gun.AddComponent<Rigidbody>();
                gunBody.isKinematic = true;
                Sphere(gun, 0.2f, false).enabled = false;
                p.gunModel = gun.transform;
                p.gunPoint = Obj("GunPoint", gun.transform, 0, 0, 0.5f).transform;
                p.bulletPrefab = bullet;
                p.gunFx = Fx("GunFX", gun.transform);
                p.gunSound = Clip("gunshot", 0.3f);
                p.gunDamage = 5;
                p.shootRate = 0.5f;
                p.shootDistance = 15;
            }
            list.Add(root);
        }
        return list;
    }

    /// <summary>
    /// Places copies of the templates, then points of interest, spawns, pickups, hazards, gates,
    /// messages and scenery, all at fixed world positions around the player at the origin.
    /// </summary>
    static void BuildTown(List<GameObject> npcPrefabs, out List<PointOfInterest> npcPoints, out List<PointOfInterest> animalPoints)
    {
        // Three civilians stand within one bite in front of the player, a tourist and a hipster to
        // its sides, and an armed cop keeps watch further up the street.
        (int kind, float x, float z)[] townsfolk = { (0, 0, 2), (0, -0.6f, 2.2f), (0, 0.6f, 2.2f), (1, 3, 3), (2, -3, 0) };
        // kind indexes npcPrefabs: three copies of 0 (Civilian), then 1 (Tourist) and 2 (Hipster).
        // They are named Citizen1 to Citizen5 in array order, and these unique names are what
        // GameObject.Find, and so the tap and click commands, can reach. Setting moveSpeed on a
        // copy leaves the template at 1.
        for (int i = 0; i < townsfolk.Length; i++)
        {
            GameObject citizen = Object.Instantiate(npcPrefabs[townsfolk[i].kind], new Vector3(townsfolk[i].x, 0, townsfolk[i].z), Quaternion.identity) as GameObject;
            citizen.name = "Citizen" + (i + 1);
            citizen.GetComponent<People>().moveSpeed = 0;
        }
        // The watchman is a Cop copy 26 units up the street, turned 180 degrees about y to face
        // back toward the origin. That distance is beyond the template's shootDistance of 15.
        GameObject cop = Object.Instantiate(npcPrefabs[3], new Vector3(0, 0, 26), Quaternion.Euler(0, 180, 0)) as GameObject;
        cop.name = "Watchman";
        cop.GetComponent<People>().moveSpeed = 0;

        npcPoints = new List<PointOfInterest>();
        animalPoints = new List<PointOfInterest>();
        // Each row is (x, z). The first four rows, at (±10, ±10), go to npcPoints, and the last
        // two, at (±30, 0), go to animalPoints.
        float[,] poi = { { 10, 10 }, { -10, 10 }, { 10, -10 }, { -10, -10 }, { 30, 0 }, { -30, 0 } };
        for (int i = 0; i < poi.GetLength(0); i++)
        {
            PointOfInterest point = Add<PointOfInterest>("POI" + i, null, poi[i, 0], 0, poi[i, 1]);
            point.availableReactions = new List<string> { "idle" };
            (i < 4 ? npcPoints : animalPoints).Add(point);
        }
        // The navigation flag stands on POI0's spot, (10, 0, 10), and has a trigger sphere of its
        // own.
        Add<NavigationFlag>("NavigationFlag", null, 10, 0, 10).gameObject.AddComponent<SphereCollider>().isTrigger = true;

        // Four spawn points sit at (±20, ±20) and one far out at (80, 80). The manager is created
        // after all of them.
        float[,] spawns = { { 20, 20 }, { -20, 20 }, { 20, -20 }, { -20, -20 }, { 80, 80 } };
        for (int i = 0; i < spawns.GetLength(0); i++) Add<SpawnPoint>("SpawnPoint" + i, null, spawns[i, 0], 0, spawns[i, 1]);
        Add<SpawnPointManager>("SpawnPointManager", null);

        // The star stands at x -5 with one model variant, and the diamond at x -8 with two.
        BuildCollectable("Star", Collectable.CollectableType.Star, -5, 1);
        BuildCollectable("Diamond", Collectable.CollectableType.Diamond, -8, 2);

        // The four items stand on z 0 at x 5, 9, 13 and 17. With trigger radius 1.5 and centres 4
        // apart, neighbours leave a gap of 1.
        BuildItem("HealthPoint", InteractiveItem.interactionPointType.HealthPoint, InteractiveItem.destructableType.None, 5);
        BuildItem("DamagePoint", InteractiveItem.interactionPointType.DamagePoint, InteractiveItem.destructableType.None, 9);
        BuildItem("Car", InteractiveItem.interactionPointType.None, InteractiveItem.destructableType.Car, 13);
        BuildItem("StaminaPoint", InteractiveItem.interactionPointType.StaminaPoint, InteractiveItem.destructableType.None, 17);

        // Both traps get the same setup and a trapDuration of 15. The near one is at (6, -6) and
        // the far one at (70, 70).
        foreach ((string name, float x, float z) in new[] { ("Trap", 6f, -6f), ("FarTrap", 70f, 70f) })
        {
            GameObject trap = Obj(name, null, x, 0, z);
            Sphere(trap, 0.6f, true);
            trap.AddComponent<AudioSource>().clip = Clip("trap_snap");
            Obj("Jaws", trap.transform).AddComponent<Animation>();
            Fx("Spark", trap.transform);
            trap.AddComponent<PredatorTrap>().trapDuration = 15;
        }

        // The Town gate stands on the way back from the community area.
        foreach ((string name, GameSystem.playerLocation location, float x, float z) in new[] { ("UnchartedGate", GameSystem.playerLocation.Uncharted, -20f, 0f),
            ("CommunityGate", GameSystem.playerLocation.Community, 0f, -30f), ("TownGate", GameSystem.playerLocation.Town, 0f, -25f) })
        {
            LocationChanger gate = Add<LocationChanger>(name, null, x, 0, z);
            gate.setLocation = location;
            Sphere(gate.gameObject, 1.5f, true);
        }

        // The cave block at (0, 0, -6) lies on the z axis between the origin and the gates at -25
        // and -30. The journal page lies beyond them at -40.
        MessagePoint cave = Add<MessagePoint>("CaveBlock", null, 0, 0, -6);
        cave.messageType = MessageBoard.MessageBoardType.CaveBlock;
        cave.messageText = "Only a true roar opens this cave.";
        Sphere(cave.gameObject, 1, true);
        MessagePoint journal = Add<MessagePoint>("JournalPage", null, 0, 0, -40);
        journal.messageType = MessageBoard.MessageBoardType.Journal;
        journal.messageText = "Day one: the townsfolk suspect nothing.";
        Sphere(journal.gameObject, 1, true);

        // The scenery sits around z 30 to 40: a floating star, a windmill, a bird circling the
        // swarm centre, and chimney smoke.
        Add<FloatUpDown>("FloatingStar", null, 3, 1, 30).floatHeight = 1;
        Add<RotateThis>("Windmill", null, -3, 2, 30);
        GameObject swarmCenter = Obj("SwarmCenter", null, 0, 5, 40);
        swarmCenter.AddComponent<SwarmCenter>().speed = 45;
        // Local x 4 under SwarmCenter puts the bird at world (4, 5, 40), 4 units from the centre
        // it is given to orbit.
        OrbitObject bird = Add<OrbitObject>("Bird", swarmCenter.transform, 4, 0, 0);
        bird.center = swarmCenter.transform;
        GameObject smoke = Obj("ChimneySmoke", null, 5, 4, 35);
        Fx("Puff", smoke.transform);
        smoke.AddComponent<CFX_ShurikenThreadFix>();
    }

    /// <summary>
    /// The model holds one empty child per variant, so Diamond's model has two. The points holder
    /// has no parent and stays at the world origin; its one point is at (x, 0, 0), the
    /// collectable's own position.
    /// </summary>
    static void BuildCollectable(string name, Collectable.CollectableType type, float x, int variants)
    {
        GameObject root = Obj(name, null, x, 0, 0);
        Sphere(root, 1, true);
        root.AddComponent<AudioSource>();
        Collectable c = root.AddComponent<Collectable>();
        c.itemType = type;
        c.collectableObject = Obj(name + "Model", root.transform);
        for (int i = 0; i < variants; i++) Obj(name + "Variant" + i, c.collectableObject.transform);
        c.collectablePointsList = Obj(name + "Points").transform;
        Obj(name + "Point", c.collectablePointsList, x, 0, 0);
        c.auraEffect = Fx("Aura", root.transform);
        c.collectEffect = Fx("Collect", root.transform);
        c.collectSound = Clip(name.ToLower() + "_collected");
    }

    /// <summary>
    /// Every item is tagged InteractiveItem, reaches 1.5 around its centre and has a reEnableDelay
    /// of 10. hideSelf is true only when destroyType is not None, which among BuildTown's items is
    /// Car alone.
    /// </summary>
    static void BuildItem(string name, InteractiveItem.interactionPointType effect, InteractiveItem.destructableType destroyType, float x)
    {
        GameObject g = Obj(name, null, x, 0, 0);
        g.tag = "InteractiveItem";
        Sphere(g, 1.5f, true);
        g.AddComponent<AudioSource>();
        g.AddComponent<Renderer>();
        Fx("Effect", g.transform);
        InteractiveItem item = g.AddComponent<InteractiveItem>();
        item.interactionEffectType = effect;
        item.destroyType = destroyType;
        item.interactSound = Clip(name.ToLower() + "_hit");
        item.hideSelf = destroyType != InteractiveItem.destructableType.None;
        item.reEnableDelay = 10;
    }

    /// <summary>
    /// Builds everything under UI Root, whose GameUiController receives most panels, buttons and
    /// labels. The tutorials, skill items, character grid and HUD time label are passed back to
    /// BuildMainGame, which gives them to GameSystem and GameData.
    /// </summary>
    static GameUiController BuildUi(PlayerController player, AdController ads, Transform prefabs, List<GameObject> npcPrefabs,
        out TutorialController tutorials, out UpgradeItem[] skills, out Transform characterGrid, out UILabel timeLabel)
    {
        Transform root = Obj("UI Root").transform;
        GameUiController ui = root.gameObject.AddComponent<GameUiController>();
        ui.tapSound = Clip("tap", 0.2f); ui.pauseSound = Clip("pause", 0.3f); ui.errorSound = Clip("error", 0.3f);
        ui.diamondCollectedSound = Clip("diamond_collected"); ui.starCollectedSound = Clip("star_collected"); ui.tipsCollectedSound = Clip("tips");
        ui.playerDeathSound = Clip("player_death", 2); ui.itemBoughtSound = Clip("item_bought");
        ui.mailAddress = "support@example.com";
        ui.twitterURL = "https://twitter.example/predator";
        ui.facebookURL = "https://facebook.example/predator";
        ui.smallTitle = Obj("SmallTitle", root);

        ui.startPanel = Panel("StartPanel", root);
        ui.hudPanel = Panel("HudPanel", root);
        ui.missionsPanel = Panel("MissionsPanel", root);
        ui.charactersPanel = Panel("CharactersPanel", root);
        // Closed until first opened, so the cards are filled after the save is loaded.
        ui.charactersPanel.gameObject.SetActive(false);
        ui.skillsPanel = Panel("SkillsPanel", root);
        ui.storePanel = Panel("StorePanel", root);
        ui.settingsPanel = Panel("SettingsPanel", root);
        ui.retryPanel = Panel("RetryPanel", root);
        ui.messageBoardPanel = Panel("MessageBoardPanel", root);
        ui.developerPanel = Panel("DeveloperPanel", root);

        // The dock.
        ui.dockPanel = Sprite("Dock", root);
        Transform dock = ui.dockPanel.transform;
        // Method groups such as ui.GoToPlay bind to this ui instance when each delegate is
        // created.
        ui.playButton = Button("PlayButton", dock, ui.GoToPlay);
        ui.storeButton = Button("StoreButton", dock, ui.GoToStore);
        ui.missionsButton = Button("MissionsButton", dock, ui.GoToMissions);
        ui.charactersButton = Button("CharactersButton", dock, ui.GoToCharacters);
        ui.skillsButton = Button("SkillsButton", dock, ui.GoToSkills);
        ui.settingsButton = Button("SettingsButton", dock, ui.GoToSettings);

        // Start screen.
        Transform start = ui.startPanel.transform;
        Button("StartButton", start, ui.GoToPause);
        ui.achievementsButton = Button("AchievementsButton", start, ui.OpenAchievements);
        ui.leaderboardsButton = Button("LeaderboardsButton", start, ui.OpenLeaderboards);
        // The lambda reads TakeScreenshot.instance when the button is clicked, not while the scene
        // is built.
        ui.DockScreenshotButton = Button("DockScreenshotButton", start, () => TakeScreenshot.instance.SnapScreenshot());
        ui.DockScreenshotButton.gameObject.AddComponent<ScreenshotButton>();
        // AdController keeps the button's Transform rather than the UIButton.
        ads.showAdButton_startWindow = Button("AdButton", start, ads.AdButtonClicked).transform;
        UIButton rate = Button("RateButton", start, ui.MailTo);
        UISprite flag = Sprite("RateFlag", rate.transform);
        Label("RateFlagLabel", flag.transform);
        // The rate button's onClick then holds two entries, MailTo first and DismissFlag second,
        // so one click runs both.
        rate.gameObject.AddComponent<ButtonFlag>().buttonFlag = flag;
        rate.onClick.Add(new EventDelegate(rate.GetComponent<ButtonFlag>().DismissFlag));

        // HUD.
        Transform hud = ui.hudPanel.transform;
        Button("PauseButton", hud, ui.GoToPause);
        ui.HudScreenshotButton = Button("HudScreenshotButton", hud, () => TakeScreenshot.instance.SnapScreenshot());
        // timeLabel is an out parameter; BuildMainGame hands it to GameSystem.timeCount.
        timeLabel = Label("TimeLabel", hud, "00:00");
        ui.healthBar = Add<UISlider>("HealthBar", hud);
        ui.hungerBar = Add<UISlider>("HungerBar", hud);
        ui.healthTimer = Label("HealthTimer", hud);
        ui.coinsLabel = Label("CoinsLabel", hud, "0");
        ui.coinsLabel.gameObject.AddComponent<CountCoinsEffect>();
        ui.diamondsLabel = Label("DiamondsLabel", hud, "0");
        ui.diamondsLabel.gameObject.AddComponent<CountDiamondsEffect>();
        ui.roarReminder = Label("RoarReminder", hud, "Roar!").gameObject;
        ui.fishScorePanel = Obj("FishScorePanel", hud);
        ui.fishScorePanel.AddComponent<FishCountEffect>();
        ui.fishScoreValue = Label("FishScoreValue", ui.fishScorePanel.transform, "0");
        ui.wolfHealthHolder = Obj("WolfHealth", hud);
        ui.touchController = Add<DualJoystick>("TouchController", hud);

        // Banners and the .2 file's screens.
        ui.mainGameUi = root.gameObject;
        ui.inGameUiHolder = Obj("InGameUi", root);
        ui.inCavePanel = Obj("InCavePanel", root);
        ui.titlePanel = Obj("TitlePanel", root);
        ui.mainMenu = Add<MainMenu>("MainMenu", root);
        ui.mainMenu.gameObject.SetActive(false);
        ui.winPanelStats = Label("WinPanelStats", root);
        ui.levelBanner = Obj("LevelBanner", root);
        ui.levelBanner.AddComponent<UIWidget>();
        ui.levelBanner.AddComponent<TweenAlpha>();
        ui.levelBannerText = Label("LevelBannerText", root);
        ui.levelBannerLabel = Label("LevelBannerLabel", ui.levelBanner.transform);
        ui.levelBannerDownload = Label("LevelBannerDownload", ui.levelBanner.transform);
        ui.levelBannerActionLabel = Label("LevelBannerAction", ui.levelBanner.transform);
        ui.downloadingIcon = Obj("DownloadingIcon", ui.levelBanner.transform);
        ui.playerDeathBanner = Obj("PlayerDeathBanner", root);
        ui.playerDeathBanner.SetActive(false);
        ui.finalRewardBanner = Obj("FinalRewardBanner", root);
        ui.finalRewardLabel = Label("FinalRewardLabel", ui.finalRewardBanner.transform, "0");
        ui.finalRewardImage = Label("FinalRewardImage", ui.finalRewardBanner.transform);
        ui.finalRewardMoney = Label("FinalRewardMoney", ui.finalRewardBanner.transform, "0");
        // Only the label and the image get a TweenAlpha; the money label does not.
        foreach (UILabel l in new[] { ui.finalRewardLabel, ui.finalRewardImage }) l.gameObject.AddComponent<TweenAlpha>();
        // The marker template sits under the inactive prefabs holder and carries the
        // MissionIndicator tag.
        Transform marker = Obj("TargetMarker", prefabs).transform;
        marker.gameObject.tag = "MissionIndicator";
        ui.targetMarkerPrefab = marker;
        ui.fishData = new FishData();
        // These lambdas capture ui and call it with a fixed argument when clicked.
        Button("MenuScreenButton", root, () => ui.SetMainMenu(GameUiController.MenuState._Menu));
        Button("InGameMenuButton", root, () => ui.ActivateIgMenu(MessageBoard.MessageBoardType.Information));

        // Settings with the social links and the developer panel.
        Transform settings = ui.settingsPanel.transform;
        SettingsPanel settingsView = settings.gameObject.AddComponent<SettingsPanel>();
        settingsView.aimingBar = Add<UISlider>("AimingBar", settings);
        settingsView.volumeBar = Add<UISlider>("VolumeBar", settings);
        settingsView.bloodToggler = Add<UIToggle>("BloodToggle", settings);
        settingsView.shadowToggler = Add<UIToggle>("ShadowToggle", settings);
        settingsView.tutorialToggler = Add<UIToggle>("TutorialToggle", settings);
        ui.optionsMenu = settingsView;
        Button("MailButton", settings, ui.MailTo);
        Button("TwitterButton", settings, ui.GoToTwitter);
        Button("FacebookButton", settings, ui.GoToFacebook);
        Button("DeveloperButton", settings, ui.ShowDeveloperPanel);
        Transform developer = ui.developerPanel.transform;
        Button("HideDeveloperButton", developer, ui.HideDeveloperPanel);
        Button("ResetAchievementsButton", developer, ui.ResetAchievements);
        Button("CompleteNextAchievementButton", developer, ui.CompleteNextAchievement);
        // GameSystem.instance is read at click time. The GameSystem component is added only at the
        // end of BuildMainGame, after this method returns.
        Button("ResetPrefsButton", developer, () => GameSystem.instance.GameDB.ResetPlayerPrefs());
        Button("DeleteSavesButton", developer, () => GameSystem.instance.GameDB.DeleteSaveGames());
        // The developer panel is hidden once its buttons exist; DeveloperButton in settings is
        // bound to ShowDeveloperPanel.
        ui.developerPanel.gameObject.SetActive(false);

        // Retry screen.
        Transform retry = ui.retryPanel.transform;
        // RetryPanel lives on the retry panel's own object. Its reward box holds a text label and
        // three reward effects.
        RetryPanel card = retry.gameObject.AddComponent<RetryPanel>();
        card.rankName = Label("RankName", retry);
        card.killCount = Label("KillCount", retry);
        card.moneyCount = Label("MoneyCount", retry);
        card.timeCount = Label("TimeCount", retry);
        RewardStatusBox box = Add<RewardStatusBox>("RewardBox", retry);
        box.rewardText = Label("RewardText", box.transform);
        box.adRewardFx = Fx("AdRewardFX", box.transform);
        box.starRewardFx = Fx("StarRewardFX", box.transform);
        box.tipsRewardFx = Fx("TipsRewardFX", box.transform);
        card.rewardBox = box;
        ui.retryMenu = card;
        Button("RestartButton", retry, ui.GoToRestart);
        Button("ContinueButton", retry, ui.GoToContinue);
        ui.rewardButton = Button("RewardButton", retry, ui.GetHeadstartReward);
        ui.tipsButton = Button("TipsButton", retry, ui.GetRandomTips);
        ads.showAdButton_retryWindow = Button("RewardAdButton", retry, ads.RewardButtonClicked).transform;

        // Message board.
        Transform board = ui.messageBoardPanel.transform;
        MessageBoard messages = board.gameObject.AddComponent<MessageBoard>();
        messages.messageDesc = Label("MessageText", board);
        messages.messageIcon = Sprite("MessageIcon", board);
        ui.msgBoard = messages;
        Button("MessageOkButton", board, ui.GoToPlay);

        // BuildSkills, BuildCharacters and BuildTutorials return what the out parameters carry
        // back: the skill items, the grid and the controller that ui and GameSystem share.
        BuildMissions(ui);
        skills = BuildSkills(ui.skillsPanel.transform);
        ui.storeMenu = BuildStore(ui.storePanel.transform);
        characterGrid = BuildCharacters(ui.charactersPanel.transform, npcPrefabs);
        tutorials = BuildTutorials(root);
        ui.tutPanel = tutorials;
        return ui;
    }

    static void BuildMissions(GameUiController ui)
    {
        // ui.transform is UI Root, so the missions list, completion window, notifications and
        // banner sit directly under it, while the mission rows go into the missions panel.
        Transform root = ui.transform;
        MissionsList missions = Add<MissionsList>("MissionsList", root);
        missions.missionCompleteSound1 = Clip("mission_complete_1", 2);
        missions.missionCompleteSound2 = Clip("mission_complete_2", 2);
        missions.activeMissions = new List<Mission>();
        missions.missionRows = new List<MissionItem>();
        ui.missController = missions;
        // Builds two rows numbered from 1. Each skip button starts with a null callback;
        // onClick[0] is then replaced by the handler of the SkipMissionButton, which exists only
        // after that component is added.
        for (int i = 1; i <= 2; i++)
        {
            MissionItem row = Add<MissionItem>("MissionRow" + i, ui.missionsPanel.transform);
            row.descLabel = Label("MissionDesc" + i, row.transform);
            row.coinLabel = Label("MissionCoins" + i, row.transform);
            row.diamondLabel = Label("MissionDiamonds" + i, row.transform);
            row.progressBar = Add<UISlider>("MissionProgress" + i, row.transform);
            row.skipCostLabel = Label("MissionSkipCost" + i, row.transform);
            row.iconSprite = Sprite("MissionIcon" + i, row.transform);
            UIButton skip = Button("SkipMission" + i, row.transform, null);
            row.skipButton = skip.gameObject.AddComponent<SkipMissionButton>();
            skip.onClick[0] = new EventDelegate(row.skipButton.skipMission);
            missions.missionRows.Add(row);
        }

        MissionCompleteWindow complete = Add<MissionCompleteWindow>("MissionCompleteWindow", root);
        complete.gameObject.AddComponent<Animation>();
        complete.missionDesc = Label("CompletedMission", complete.transform);
        complete.coinLabel = Label("CompletedCoins", complete.transform);
        complete.diamondLabel = Label("CompletedDiamonds", complete.transform);
        complete.rewardEffect = Fx("MissionRewardFX", complete.transform);

        MissionNotifications slides = Add<MissionNotifications>("MissionNotifications", root);
        slides.gameObject.AddComponent<AudioSource>().clip = Clip("mission_new");
        slides.missionSlides = new List<MissionNotificationSlide>();
        slides.NotificationsList = new List<MissionNotificationObject>();
        for (int i = 1; i <= 2; i++)
        {
            // Each slide is itself a button: MissionNotificationSlide goes on the button's object,
            // and a click calls PeekSlider.
            UIButton peek = Button("MissionSlide" + i, slides.transform, null);
            MissionNotificationSlide slide = peek.gameObject.AddComponent<MissionNotificationSlide>();
            slide.notificationPanel = Sprite("MissionSlidePanel" + i, slide.transform, true);
            slide.notifText = Label("MissionSlideText" + i, slide.transform);
            slide.notifText.gameObject.AddComponent<TypewriterEffect>();
            slide.notifTextBG = Sprite("MissionSlideBG" + i, slide.transform);
            slide.notifCounterText = Label("MissionSlideCounter" + i, slide.transform);
            slide.notifCounterText.gameObject.AddComponent<Animation>();
            slide.notifCheckmark = Sprite("MissionSlideCheck" + i, slide.transform);
            slide.notifIcon = Sprite("MissionSlideIcon" + i, slide.transform);
            peek.onClick[0] = new EventDelegate(slide.PeekSlider);
            slides.missionSlides.Add(slide);
        }

        NotificationWindow notes = Add<NotificationWindow>("NotificationWindow", root);
        notes.gameObject.AddComponent<AudioSource>().clip = Clip("notification");
        notes.messageSlides = new List<NotificationSlide>();
        notes.NotificationsList = new List<NotificationObject>();
        for (int i = 1; i <= 2; i++)
        {
            // Plain notification slides are not buttons. Two are built here, the same count as the
            // mission slides.
            NotificationSlide slide = Add<NotificationSlide>("NotificationSlide" + i, notes.transform);
            slide.notificationPanel = Sprite("NotificationPanel" + i, slide.transform, true);
            slide.notifText = Label("NotificationText" + i, slide.transform);
            slide.notifText.gameObject.AddComponent<TypewriterEffect>();
            slide.notifIcon = Sprite("NotificationIcon" + i, slide.transform);
            notes.messageSlides.Add(slide);
        }
        ui.notWindow = notes;

        // The banner gets one panel, one label and four sound clips; the AudioSource on its object
        // is left without a clip.
        BannerText banner = Add<BannerText>("BannerText", root);
        banner.gameObject.AddComponent<AudioSource>();
        banner.rewardTextPanel = Sprite("BannerPanel", banner.transform, true);
        banner.rewardTextLabel = Label("BannerLabel", banner.transform);
        banner.soundNormal = Clip("banner_normal"); banner.soundGood = Clip("banner_good");
        banner.soundGreat = Clip("banner_great"); banner.soundSuspence = Clip("banner_suspense");
    }

    /// <summary>
    /// Builds six skill buttons in a fixed order, whose indexes BuildMainGame uses for GameData's
    /// skill fields.
    /// </summary>
    static UpgradeItem[] BuildSkills(Transform panel)
    {
        SkillsUiController view = panel.gameObject.AddComponent<SkillsUiController>();
        view.skillsItemTitle = Label("SkillTitle", panel);
        view.skillsItemDesc = Label("SkillDesc", panel);
        view.skillsItemPerks = Label("SkillPerks", panel);
        view.buyButton = Button("BuySkillButton", panel, view.buySkillItem);
        view.unlockButton = Button("UnlockSkillButton", panel, view.unlockSkillItem);
        view.unlockGuideArrow = Label("UnlockGuideArrow", panel);
        view.selectSkillGuideArrow = Label("SelectSkillGuideArrow", panel);
        view.selectSound = Clip("skill_select", 0.3f); view.unlockSound = Clip("skill_unlock"); view.buySound = Clip("skill_buy");

        UpgradeItem[] items = new UpgradeItem[6];
        string[] names = { "HealthDecay", "StaminaDecay", "StaminaRegen", "EatSpeed", "SprintSpeed", "Roar" };
        for (int i = 0; i < 6; i++)
        {
            UIButton button = Button("Skill_" + names[i], panel, null);
            UpgradeItem item = button.gameObject.AddComponent<UpgradeItem>();
            // item is declared inside the loop body, so each lambda captures its own item and each
            // button selects the skill it carries.
            button.onClick[0] = new EventDelegate(() => view.selectSkillItem(item));
            // Types start at 1: HealthDecay gets (ItemIndex)1 and Roar gets (ItemIndex)6.
            item.itemType = (UpgradeItem.ItemIndex)(i + 1);
            item.itemName = names[i];
            item.itemDesc = "Improves " + names[i] + ".";
            item.itemBasePrice = 100;
            item.itemLevelCap = 5;
            // Only StaminaRegen (index 2) starts unavailable and only Roar (index 5) starts
            // locked. Every item has a base price of 100, an unlock price of 20 and a level cap of
            // 5.
            item.isAvailable = i != 2;
            item.isLocked = i == 5;
            item.itemUnlockPrice = 20;
            item.incrementFactor = 10;
            Transform tag = Obj("PriceTag", item.transform).transform;
            item.pricetagLabel = Label("Price", tag);
            Transform lockedTag = Obj("LockedPriceTag", item.transform).transform;
            Label("LockedPrice", lockedTag);
            item.itemLevelLabel = Label("Level", item.transform);
            item.guideArrow = Label("GuideArrow", item.transform);
            item.itemLevelProgressBar = Add<UIProgressBar>("LevelBar", item.transform);
            Obj("Icon", Obj("Icon BG", item.transform).transform).AddComponent<Animation>();
            Fx("PurchaseFX", item.transform);
            Fx("UnlockFX", item.transform);
            items[i] = item;
        }
        // StaminaRegen opens once StaminaDecay is maxed out, through the link between them.
        items[1].connectedSkill = items[2];
        // The connector link sprite lives under StaminaDecay and starts hidden.
        items[1].connectorLink = Sprite("ConnectorLink", items[1].transform);
        items[1].connectorLink.gameObject.SetActive(false);
        // Each item sets only the stat field of its own skill and leaves the others at their
        // defaults.
        items[0].healthDecay = -10;
        items[1].staminaDecay = -10;
        items[2].staminaRecharge = 20;
        items[3].eatSpeed = 0.5f;
        items[4].sprintSpeed = 1;
        items[5].roarDamage = 1;
        return items;
    }

    /// <summary>
    /// StorePanel and MarketUiController share the panel object. The market points back at the
    /// store and owns the selection texts and the buy button.
    /// </summary>
    static StorePanel BuildStore(Transform panel)
    {
        StorePanel store = panel.gameObject.AddComponent<StorePanel>();
        MarketUiController market = panel.gameObject.AddComponent<MarketUiController>();
        store.loadingText = Label("StoreLoading", panel, "Loading store...");
        // A UILabel is added to the reinitiate button's object beside its UISprite, and StorePanel
        // keeps that label; clicking the button calls InitiateMarket.
        store.reinitiateText = Button("ReinitiateMarket", panel, store.InitiateMarket).gameObject.AddComponent<UILabel>();
        store.storeItemHolder = Obj("StoreItems", panel);
        store.storeItems = new List<StoreItem>();
        (string name, float price, int coins, int diamonds)[] products = { ("Coins", 0.99f, 1000, 0), ("Diamonds", 1.99f, 0, 20), ("Bundle", 4.99f, 5000, 50) };
        foreach ((string name, float price, int coins, int diamonds) in products)
        {
            UIButton button = Button("StoreItem_" + name, store.storeItemHolder.transform, null);
            StoreItem item = button.gameObject.AddComponent<StoreItem>();
            // The foreach variables are fresh on each iteration, so each lambda selects its own
            // item.
            button.onClick[0] = new EventDelegate(() => market.selectStoreItem(item));
            item.productID = "com.example.predator.store." + name.ToLower();
            item.itemName = name;
            item.itemDesc = "A pack of " + name.ToLower() + ".";
            item.itemPrice = price;
            item.coinsAmount = coins;
            item.diamondsAmount = diamonds;
            item.pricetagLabel = Label("StorePrice_" + name, item.transform);
            Obj("Icon", Obj("Icon BG", item.transform).transform).AddComponent<Animation>();
            Fx("UnlockFX", item.transform);
            store.storeItems.Add(item);
        }
        // The screen locker is a separate panel inside the store and is hidden at start.
        market.screenLocker = Panel("ScreenLocker", panel);
        market.screenLocker.gameObject.SetActive(false);
        market.marketItemTitle = Label("StoreItemTitle", panel);
        market.marketItemDesc = Label("StoreItemDesc", panel);
        market.marketItemPerks = Label("StoreItemPerks", panel);
        market.storePanel = store;
        market.buyButton = Button("BuyStoreItemButton", panel, market.buyStoreItem);
        market.selectCoinsSound = Clip("select_coins", 0.3f); market.selectDiamondsSound = Clip("select_diamonds", 0.3f); market.buySound = Clip("store_buy");
        return store;
    }

    /// <summary>
    /// Builds one card per template, Cowboy included, named from the template's name, for example
    /// Card_Cop. card.character points at the template's People, not at a copy in town.
    /// </summary>
    static Transform BuildCharacters(Transform panel, List<GameObject> npcPrefabs)
    {
        Transform grid = Obj("CharacterGrid", panel).transform;
        grid.gameObject.AddComponent<UnlockableCharacterListInitiator>();
        foreach (GameObject prefab in npcPrefabs)
        {
            string type = prefab.name;
            UnlockableCharacter card = Add<UnlockableCharacter>("Card_" + type, grid);
            card.character = prefab.GetComponent<People>();
            card.characterName = Label("CardName_" + type, card.transform);
            card.characterDesc = Label("CardDesc_" + type, card.transform);
            card.characterSpawnLevel = Label("CardLevel_" + type, card.transform);
            card.characterReward = Label("CardReward_" + type, card.transform);
            card.characterIcon = Sprite("CardIcon_" + type, card.transform, true);
            card.spawnLevelTag = Label("CardLevelTag_" + type, card.transform, "Spawns at level").gameObject;
            card.unlockPrice = 30;
            UIButton unlock = Button("Unlock_" + type, card.transform, null);
            card.unlockButton = unlock.gameObject.AddComponent<UnlockCharacterButton>();
            // As with the other buttons, the null placeholder entry is replaced once
            // UnlockCharacterButton exists.
            unlock.onClick[0] = new EventDelegate(card.unlockButton.UnlockCharacter);
            Label("Price", unlock.transform);
        }
        return grid;
    }

    /// <summary>
    /// The nine tutorial labels start hidden through Tutorial, and the loop below hides the three
    /// feedback labels, leaving only the controller's own object active.
    /// </summary>
    static TutorialController BuildTutorials(Transform root)
    {
        TutorialController t = Add<TutorialController>("Tutorials", root);
        t.gameObject.AddComponent<AudioSource>();
        t.movementTutorial = Tutorial("MovementTutorial", t.transform);
        t.camTutorial = Tutorial("CameraTutorial", t.transform);
        t.attackTutorial = Tutorial("AttackTutorial", t.transform);
        t.sprintTutorial = Tutorial("SprintTutorial", t.transform);
        t.sprintAttackTutorial = Tutorial("SprintAttackTutorial", t.transform);
        t.roarTutorial = Tutorial("RoarTutorial", t.transform);
        t.huntTutorial = Tutorial("HuntTutorial", t.transform);
        t.eatTutorial = Tutorial("EatTutorial", t.transform);
        t.screenshotTutorial = Tutorial("ScreenshotTutorial", t.transform);
        t.thumbsUp = Label("ThumbsUp", t.transform);
        t.perfect = Label("Perfect", t.transform);
        t.skipped = Label("Skipped", t.transform);
        foreach (UILabel l in new[] { t.thumbsUp, t.perfect, t.skipped }) l.gameObject.SetActive(false);
        t.showTutorialSound = Clip("tutorial_show", 0.5f);
        t.completeTutorialSound = Clip("tutorial_complete", 0.5f);
        return t;
    }
}
