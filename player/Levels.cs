// The player's level side: the derby scenes ("Wirepool_01" rectangular, "Derby Arena" circular, "Whirlpool
// Scene" spawning outside the arena, "RCC City Photon" with an EVP car), a demo variant, and the cars and
// fighters they spawn, built from blank objects as the scripts expect them.
using CarDerby2017;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

static class Levels
{
    public static readonly string[] Heroes = { "Catman", "SkullHero", "Panther", "SuperHero" };
    static GameObject[] carPrefabs, enemyCarPrefabs, heroPrefabs, enemyPrefabs;
    static GameObject nailPrefab, dieCamera, heroRagdoll;

    public static void Register()
    {
        foreach (string layer in new[] { "Ground", "Vehicles", "Player", "Enemy", "Climbable", "Dynamic" })
            LayerMask.NameToLayer(layer);
        carPrefabs = new GameObject[Menus.VehicleNames.Length];
        enemyCarPrefabs = new GameObject[Menus.VehicleNames.Length];
        for (int i = 0; i < carPrefabs.Length; i++)
        {
            // Each lambda captures its own copy of the index, because a C# for loop shares one
            // variable; capturing i instead would make a lambda that runs after the loop see 8 and
            // read past the end of VehicleNames.
            int index = i;
            // carPrefabs[i] and enemyCarPrefabs[i] hold the same vehicle, the enemy copy being
            // named with an "Enemy" prefix, so Derby can hand both arrays over index for index.
            carPrefabs[i] = Build.Prefab("Cars/" + Menus.VehicleNames[i], () => Car(Menus.VehicleNames[index]));
            enemyCarPrefabs[i] = Build.Prefab("Cars/Enemy" + Menus.VehicleNames[i], () => Car("Enemy" + Menus.VehicleNames[index]));
        }
        // The nail and the ragdoll are built before the fighters because Fighter copies nailPrefab
        // and heroRagdoll into its scripts; built later, those fields would still be null when a
        // fighter takes them.
        nailPrefab = Build.Prefab("Effects/Nail", Nail);
        dieCamera = Build.Prefab("Effects/DieCamera", () => Build.Obj("DieCamera"));
        heroRagdoll = Build.Prefab("Effects/HeroRagdoll", () =>
        {
            GameObject ragdoll = Build.Obj("HeroRagdoll");
            Build.Add<Rigidbody>(ragdoll);
            Box(ragdoll, new Vector3(0.5f, 1.8f, 0.4f), new Vector3(0, 0.9f, 0));
            return ragdoll;
        });
        heroPrefabs = new GameObject[Heroes.Length];
        enemyPrefabs = new GameObject[Heroes.Length];
        for (int i = 0; i < Heroes.Length; i++)
        {
            int index = i;
            // A hero stands on the "Player" layer and fights "Enemy", and its enemy twin has the
            // two swapped, so each side's attack mask takes in the other side.
            heroPrefabs[i] = Build.Prefab("Fighters/" + Heroes[i], () => Fighter(Heroes[index], "Player", "Enemy"));
            enemyPrefabs[i] = Build.Prefab("Fighters/Enemy" + Heroes[i], () => Fighter("Enemy" + Heroes[index], "Enemy", "Player"));
        }
        // The four derby scenes differ only in the three flags: shape, spawning outside the arena,
        // and demo.
        Host.RegisterScene("Wirepool_01", () => Derby(SceneType.Rectangle, false, false));
        Host.RegisterScene("Derby Arena", () => Derby(SceneType.Circular, false, false));
        Host.RegisterScene("Whirlpool Scene", () => Derby(SceneType.Circular, true, false));
        Host.RegisterScene("Demo Arena", () => Derby(SceneType.Circular, false, true));
        Host.RegisterScene("RCC City Photon", City);
    }

    /// <summary>
    /// Returns the collider so callers can set isTrigger, or other settings, in the same
    /// expression.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center)
    {
        BoxCollider box = Build.Add<BoxCollider>(go);
        box.size = size;
        box.center = center;
        return box;
    }

    /// <summary>
    /// Builds a derby car prefab as one object carrying the Rigidbody, the body collider and the
    /// car scripts, with children for the sounds, the seven guards, the wheels and the roof and
    /// standing triggers.
    /// </summary>
    static GameObject Car(string name)
    {
        GameObject car = Build.Obj(name);
        car.tag = "Car";
        car.layer = LayerMask.NameToLayer("Vehicles");
        Rigidbody body = Build.Add<Rigidbody>(car);
        body.mass = 1000;
        body.drag = 0.3f;
        body.angularDrag = 2f;
        Box(car, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        VehicleControl control = Build.Add<VehicleControl>(car);
        // IdleEngine sits under a "Sounds" child, while the crash AudioSource below it is a direct
        // child of the car.
        control.carSounds.IdleEngine = Build.Add<AudioSource>(Build.Obj("IdleEngine", Build.Obj("Sounds", car)));
        Build.Add<AudioSource>(Build.Obj("Crash", car));
        Build.Add<CarDamage>(car);
        CarController controller = Build.Add<CarController>(car);
        controller.beforeDoorOpeningPos = Build.Obj("beforeDoorOpeningPos", car, new Vector3(-2.7f, 0, 0.4f)).transform;
        controller.afterDoorOpeningPos = Build.Obj("afterDoorOpeningPos", car, new Vector3(-1.4f, 0.2f, 0.4f)).transform;
        controller.driversPos = Build.Obj("driversPos", car, new Vector3(-0.4f, 0.5f, 0.3f)).transform;
        controller.frontLeftCorner = Build.Obj("frontLeftCorner", car, new Vector3(-2.7f, 0, 3.2f)).transform;
        controller.backLeftCorner = Build.Obj("backLeftCorner", car, new Vector3(-2.7f, 0, -3.2f)).transform;
        // Fill sets only fields still unset, so the five positions wired just above survive, and
        // only the rest of the controller's fields get blank objects.
        Build.Fill(controller);
        CarHealth health = Build.Add<CarHealth>(car);
        health.maxHealth = 100;
        health.doDamageFactor = 1;
        health.fullColor = Color.green;
        health.emptyColor = new Color(1, 0, 0, 1);
        GameObject guards = Build.Obj("Guards", car);
        // Seven guards, Guard1 to Guard7, all under one "Guards" child; the menu cars in Menus
        // also get seven.
        health.guards = new GameObject[7];
        for (int i = 0; i < 7; i++)
            health.guards[i] = Build.Obj("Guard" + (i + 1), guards);
        Build.Add<MeshRenderer>(Build.Obj("Body", car));
        // destructableObjects is set before Fill, so Fill leaves it as this one bumper.
        health.destructableObjects = new[] { Build.Add<MeshRenderer>(Build.Obj("Bumper", car, new Vector3(0, 0.5f, 2))) };
        // HighEndEffects is forced to a length of 0, so Fill neither creates nor keeps any entry
        // for it.
        Build.Fill(health, ("HighEndEffects", 0));
        // healthCanvas only holds an object here if the preceding Fill has already run.
        Build.Add<Image>(health.healthCanvas.gameObject);
        foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
            Build.Add<WheelCollider>(Build.Obj(wheel, car));
        GameObject roof = Build.Obj("RoofCheck", car, new Vector3(0, 1.6f, 0));
        // The roof trigger, at a height of 1.6 over the 1.5-high body box, is what
        // CarUpsideDownFix on the same child works with.
        Box(roof, new Vector3(1.6f, 0.3f, 3), Vector3.zero).isTrigger = true;
        Build.Add<CarUpsideDownFix>(roof);
        GameObject standing = Build.Obj("Standing", car);
        // The standing trigger is slightly larger than the body (2.2 by 4.2 against 2 by 4) and
        // sits low, so it reaches the ground around the car.
        Box(standing, new Vector3(2.2f, 0.6f, 4.2f), new Vector3(0, 0.1f, 0)).isTrigger = true;
        Build.Add<CarStanding>(standing);
        Build.Add<CarSoundAsst>(car);
        Build.Add<WheelControllerGenericNew>(car);
        return car;
    }

    static GameObject Nail()
    {
        GameObject nail = Build.Obj("Nail");
        // The nail is a trigger sphere with no gravity, flying on the speed that ProjectileNails
        // is given.
        Build.Add<SphereCollider>(nail).isTrigger = true;
        Build.Add<Rigidbody>(nail).useGravity = false;
        Build.Add<ProjectileNails>(nail).NailSpeed = 25;
        return nail;
    }

    /// <summary>
    /// Builds the animation clips the fighter scripts run on; each event calls a named function at
    /// a time within its clip, passing intParameter, which defaults to 0.
    /// </summary>
    static RuntimeAnimatorController FighterClips()
    {
        // For example NailAttack, 0.8 s long, calls ToggleClaws(1) at 0.05 s, throws the nails at
        // 0.3 s and calls ToggleClaws(0) at 0.7 s.
        AnimationClip Clip(string name, float length, params AnimationEvent[] events) => new AnimationClip { name = name, length = length, events = events };
        AnimationEvent Event(string function, float time, int value = 0) => new AnimationEvent { functionName = function, time = time, intParameter = value };
        return new RuntimeAnimatorController
        {
            animationClips = new[]
            {
                Clip("NailAttack", 0.8f, Event("ToggleClaws", 0.05f, 1), Event("ThrowNailProjectiles", 0.3f), Event("ToggleClaws", 0.7f, 0)),
                Clip("SuperJump", 1.2f, Event("InitiateSuperJumpEffect", 0.6f)),
                Clip("LaserAttack", 1f, Event("LaserPower", 0.3f)),
                Clip("ShootGrapple", 0.5f, Event("ThrowGrappleHook", 0.2f)),
                Clip("PullObject", 0.5f, Event("ApplyForceOnDynamicObject", 0.2f)),
                Clip("ClimbOnSurface", 0.6f, Event("MoveBodyForward", 0.3f)),
                Clip("Climbing", 1f), Clip("ClimbingDown", 1f), Clip("ClimbPose", 1f), Clip("Climbup", 1f),
                Clip("GetHit", 0.4f), Clip("GetDamage", 0.4f), Clip("JumpUp", 0.6f), Clip("PantherPose", 1f),
            }
        };
    }

    /// <summary>
    /// Builds a fighter on the given layer, with the attack mask aimed at the opponents' layer and
    /// at vehicles; only a fighter on the "Player" layer also gets the grapple and the climbing.
    /// </summary>
    static GameObject Fighter(string name, string layer, string opponents)
    {
        GameObject fighter = Build.Obj(name);
        fighter.layer = LayerMask.NameToLayer(layer);
        Rigidbody body = Build.Add<Rigidbody>(fighter);
        body.mass = 70;
        // Frozen rotation keeps the capsule upright, however hard the physics pushes it.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        CapsuleCollider capsule = Build.Add<CapsuleCollider>(fighter);
        capsule.height = 1.8f;
        capsule.radius = 0.35f;
        capsule.center = new Vector3(0, 0.9f, 0);
        Build.Add<AudioSource>(fighter);
        Build.Add<LineRenderer>(fighter);
        Build.Add<Animator>(fighter).runtimeAnimatorController = FighterClips();
        Build.Add<ThirdPersonCharacter>(fighter);
        Build.Add<NavMeshAgent>(fighter);
        Build.Add<PowersPoseHandler>(fighter);
        Build.Add<PlayerFightHandler>(fighter);
        Build.Add<PlayerHandler>(fighter);
        SpecialPowersHandler powers = Build.Add<SpecialPowersHandler>(fighter);
        powers.NailPrefab = nailPrefab;
        // Targets include every fighter layer and vehicles, while AttackMask narrows the attack to
        // opponents plus vehicles; for a hero that is "Enemy" and "Vehicles".
        powers.TargetLayers = LayerMask.GetMask("Enemy", "Vehicles", "Player");
        powers.InterruptionLayers = LayerMask.GetMask("Ground");
        powers.RaycastLength = 2;
        powers.AttackMask = LayerMask.GetMask(opponents, "Vehicles");
        powers.NailPoints = new[] { Build.Obj("NailPoint", fighter, new Vector3(0, 1.2f, 0.6f)) };
        powers.LeftEye = Build.Obj("LeftEye", fighter, new Vector3(-0.05f, 1.7f, 0.1f));
        powers.RightEye = Build.Obj("RightEye", fighter, new Vector3(0.05f, 1.7f, 0.1f));
        Build.Add<LineRenderer>(powers.LeftEye);
        Build.Add<LineRenderer>(powers.RightEye);
        powers.LeftSideRaycaster = Build.Obj("LeftSideRaycaster", fighter, new Vector3(-0.5f, 1, 0));
        // The rotation is set in world space, but the new prefab root sits at the origin with no
        // rotation, so -90 turns the left raycaster to face the fighter's left.
        powers.LeftSideRaycaster.transform.rotation = Quaternion.Euler(0, -90, 0);
        powers.RightSideRaycaster = Build.Obj("RightSideRaycaster", fighter, new Vector3(0.5f, 1, 0));
        powers.RightSideRaycaster.transform.rotation = Quaternion.Euler(0, 90, 0);
        // Claws and FootNailPoints get two blank entries each, and SprintEffects is forced empty.
        Build.Fill(powers, ("Claws", 2), ("FootNailPoints", 2), ("SprintEffects", 0));
        // The grapple and the climbing are driven by the player's buttons and stick alone.
        if (layer == "Player")
        {
            GrapplingHook grapple = Build.Add<GrapplingHook>(fighter);
            grapple.GrapplingDistance = 60;
            grapple.MaximumWeight = 200;
            grapple.FlySpeed = 30;
            grapple.ObjectPullForce = 150;
            // The grapple checks against five layers, Ground among them, but only latches onto
            // Dynamic, Enemy and Climbable, and flies toward Climbable alone.
            grapple.LayersToCheckForGrapple = LayerMask.GetMask("Enemy", "Vehicles", "Climbable", "Dynamic", "Ground");
            grapple.LayersToGraple = LayerMask.GetMask("Dynamic", "Enemy", "Climbable");
            grapple.DestinationLayer = LayerMask.GetMask("Climbable");
            Build.Fill(grapple);
            ClimbingMechanics climbing = Build.Add<ClimbingMechanics>(fighter);
            climbing.CLimbableObjects = LayerMask.GetMask("Climbable");
            climbing.ClimbRaycaster = Build.Obj("ClimbRaycaster", fighter, new Vector3(0, 1.2f, 0));
            climbing.ClimbUpRaycaster = Build.Obj("ClimbUpRaycaster", fighter, new Vector3(0, 2.2f, 0));
            climbing.ObjectDistance = 1;
            climbing.ClimbForwardOffset = 1.2f;
            climbing.TopTrackingRange = 1;
            Build.Fill(climbing);
        }
        Build.Add<GrappleAndClimbingAnimationHandler>(fighter);
        GroundCheck ground = Build.Add<GroundCheck>(fighter);
        ground.GroundCheckObject = Build.Obj("GroundCheck", fighter, new Vector3(0, 0.1f, 0));
        ground.MaximumGroundHeight = 0.3f;
        ground.GroundLayer = LayerMask.GetMask("Ground", "Vehicles", "Climbable");
        Build.Add<SimpleUtilityLocomotion>(fighter);
        PersonController person = Build.Add<PersonController>(fighter);
        person.specialPH = powers;
        // GetComponent returns the components added above to the same object, so the controller is
        // wired to this fighter's own handlers.
        person.powersPH = fighter.GetComponent<PowersPoseHandler>();
        person.m_Character = fighter.GetComponent<ThirdPersonCharacter>();
        // The chained assignment starts the fighter at full health: both values are 100.
        person.maxHealth = person.currHealth = 100;
        person.fullColor = Color.green;
        person.emptyColor = new Color(1, 0, 0, 1);
        // ObjectsToHideInCar is sized to one blank object for Fill to create.
        Build.Fill(person, ("ObjectsToHideInCar", 1));
        // healthCanvas, like Ragdoll below, exists only because the Fill above created it.
        Build.Add<Image>(person.healthCanvas.gameObject);
        // The ragdoll stays hidden inside the fighter, and its Spine child gets a body and a box.
        person.Ragdoll.SetActive(false);
        Build.Add<Rigidbody>(Build.Obj("Spine", person.Ragdoll));
        // Find returns the Spine child created on the line above, so the box goes onto the same
        // object as that Rigidbody.
        Box(person.Ragdoll.transform.Find("Spine").gameObject, new Vector3(0.4f, 0.6f, 0.3f), new Vector3(0, 0.8f, 0));
        Build.Add<DeathHelper>(fighter);
        Build.Add<ThirdPersonUserControl>(fighter);
        HealthPlayer health = Build.Add<HealthPlayer>(fighter);
        // The ragdoll prefab is set before Fill, so Fill leaves this field alone.
        health.ragdoll = heroRagdoll;
        Build.Fill(health);
        return fighter;
    }

    /// <summary>
    /// Sets a world yaw, which equals the local yaw because the "CarSpawns" parent is created at
    /// the origin with no rotation.
    /// </summary>
    static GameObject Point(string name, GameObject parent, Vector3 position, float yaw = 0)
    {
        GameObject point = Build.Obj(name, parent, position);
        point.transform.rotation = Quaternion.Euler(0, yaw, 0);
        return point;
    }

    /// <summary>A derby level: the arena, its managers, the HUD, the map and the main camera.</summary>
    static void Derby(SceneType shape, bool spawnOutside, bool demo)
    {
        // The ground box, centred at -0.5 and 1 high, has its top at y = 0 and spans -60 to 60 on
        // x and z.
        GameObject ground = Build.Obj("Ground", null, new Vector3(0, -0.5f, 0));
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.tag = "DerbyGround";
        Box(ground, new Vector3(120, 1, 120), Vector3.zero);
        // The terrain spans x from -200 to -60, so it meets the ground at the edge x = -60, which
        // is also spawningArenaMaxX below.
        GameObject terrain = Build.Obj("Terrain", null, new Vector3(-130, -0.5f, 0));
        terrain.layer = LayerMask.NameToLayer("Ground");
        terrain.tag = "Terrain";
        Box(terrain, new Vector3(140, 1, 120), Vector3.zero);
        GameObject wall = Build.Obj("ClimbableWall", null, new Vector3(0, 1, 45));
        wall.layer = LayerMask.NameToLayer("Climbable");
        Box(wall, new Vector3(10, 2, 2), Vector3.zero);
        // The crate's centre at 0.75 with a height of 1.5 puts its base on the ground's top.
        GameObject crate = Build.Obj("Crate", null, new Vector3(15, 0.75f, 0));
        crate.layer = LayerMask.NameToLayer("Dynamic");
        Box(crate, new Vector3(1, 1.5f, 1), Vector3.zero);
        Build.Add<Rigidbody>(crate).mass = 20;

        GameObject managerObject = Build.Obj("ManagerOperations");
        // While an object is inactive, Unity holds back Awake and OnEnable of the components added
        // to it, so the manager scripts start only at the end of Derby, once every field and the
        // rest of the scene are in place.
        managerObject.SetActive(false);
        Build.Add<AudioSource>(managerObject);
        Build.Add<playerCollisionChecker>(managerObject);
        ManagerOperations manager = Build.Add<ManagerOperations>(managerObject);
        manager.sceneType = shape;
        manager.isDemoScene = demo;
        manager.spawningOutsideMainArena = spawnOutside;
        manager.spawningArenaMaxX = -60;
        manager.dieCameraPrefab = dieCamera;
        manager.spawningArea = Build.Add<SpawningArea>(Build.Obj("SpawningArea"));
        manager.spawningArea.gameObject.SetActive(false);
        manager.FakeTarget = Build.Obj("FakeTarget").transform;

        // CarAccounts and PersonAccounts are read from managerObject rather than added here.
        CarAccounts cars = managerObject.GetComponent<CarAccounts>();
        cars.carPrefabs = carPrefabs;
        cars.carPrefabsReskinned = enemyCarPrefabs;
        cars.fireComplex = Build.Obj("FireComplex");
        cars.fireComplex.SetActive(false);
        cars.carSpawningTransforms = new Transform[8];
        GameObject spawns = Build.Obj("CarSpawns");
        // Cars spawn on a ring of radius 30 in the circular arena and 25 in the rectangular one.
        float radius = shape == SceneType.Circular ? 30 : 25;
        for (int i = 0; i < cars.carSpawningTransforms.Length; i++)
        {
            float angle = i * 45;
            // Eight spawns lie 45 degrees apart: with a radius of 30, i = 2 gives the angle 90,
            // the position (30, 0.2, 0) and the yaw 180.
            Vector3 at = Quaternion.Euler(0, angle, 0) * new Vector3(0, 0.2f, radius);
            if (spawnOutside)
                at = new Vector3(-80 - 6 * i, 0.2f, 0);
            cars.carSpawningTransforms[i] = Point("CarSpawn" + i, spawns, at, angle + 90).transform;
        }
        cars.repositionPoint = null;

        PersonAccounts persons = managerObject.GetComponent<PersonAccounts>();
        persons.players = heroPrefabs;
        persons.enemyPrefab = enemyPrefabs;
        persons.personSpawningTransforms = new Transform[6];
        for (int i = 0; i < persons.personSpawningTransforms.Length; i++)
        {
            // Six fighters stand 60 degrees apart, offset by 20 degrees from the cars, 4 units
            // inside the car ring, at 26 in the circular arena or 21 in the rectangular one.
            Vector3 at = Quaternion.Euler(0, i * 60 + 20, 0) * new Vector3(0, 0.05f, radius - 4);
            if (spawnOutside)
                at = new Vector3(-80 - 6 * i, 0.05f, 4);
            persons.personSpawningTransforms[i] = Point("PersonSpawn" + i, spawns, at).transform;
        }

        GameObject common = Build.Obj("CommonMethods");
        CommonMethods methods = Build.Add<CommonMethods>(common);
        methods.centerTransform = Build.Obj("ArenaCentre").transform;
        methods.minHeight = -10;
        methods.outerBoundaryDistanceFromCenter = 50;
        methods.innerBoundaryDistanceFromCenter = 10;
        // The rectangular bounds of ±50 fall inside the ground's ±60.
        methods.rectArenaMaxTrans = Build.Obj("ArenaMax", null, new Vector3(50, 0, 50)).transform;
        methods.rectArenaMinTrans = Build.Obj("ArenaMin", null, new Vector3(-50, 0, -50)).transform;
        methods.sightDistance = 40;

        GameObject waypointHolder = Build.Obj("CarWaypoints");
        CarWaypoints waypoints = Build.Add<CarWaypoints>(waypointHolder);
        waypoints.allWaypoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The three waypoint triggers stand at x = -60, -40 and -20.
            GameObject point = Build.Obj("Waypoint" + i, waypointHolder, new Vector3(-60 + 20 * i, 1, 0));
            point.tag = "CarWaypoint";
            Box(point, new Vector3(6, 4, 12), Vector3.zero).isTrigger = true;
            waypoints.allWaypoints[i] = point.transform;
        }

        // The HUD starts with no target; City points it at its own car afterwards.
        manager.HUD = Hud(null);
        // The demo scene keeps the HUD hidden.
        manager.HUD.SetActive(!demo);
        manager.CNCControls = Build.Obj("CNCControls");
        manager.Map = Build.Obj("Map");
        CameraObject map = Build.Add<CameraObject>(Build.Obj("MapCamera", manager.Map));
        // Five enemy indicators are made, and the enemies list starts empty.
        Build.Fill(map, ("enemyIndicator", 5), ("enemies", 0));
        Build.Add<UGUICrossHair>(Build.Obj("CrossHair"));
        MainCamera();
        Props();
        // Activated last, so the manager's scripts find the HUD, the camera and the props already
        // built.
        managerObject.SetActive(true);
    }

    /// <summary>The arena's props: lava, the pole-to-pole shots, a pushed spaceship and a push-away blast.</summary>
    static void Props()
    {
        GameObject lava = Build.Obj("Lava", null, new Vector3(0, -0.4f, 80));
        Build.Add<MeshRenderer>(lava);
        Build.Add<LavaLive>(lava);
        // The shot effect becomes a template prefab under a unique path, which the poles handler
        // gets as its only shot.
        GameObject shot = Build.Template(() =>
        {
            GameObject effect = Build.Obj("PoleShot");
            Build.Add<EffectSettings>(effect);
            return effect;
        });
        PoleToPoleShotsHandler poles = Build.Add<PoleToPoleShotsHandler>(Build.Obj("Poles"));
        poles.shots = new[] { shot };
        poles.poles = new Transform[4];
        for (int i = 0; i < 4; i++)
            poles.poles[i] = Build.Obj("Pole" + i, poles.gameObject, Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 8, 55)).transform;
        GameObject spaceship = Build.Obj("Spaceship", null, new Vector3(40, 1, -40));
        Build.Add<Rigidbody>(spaceship).mass = 5;
        Box(spaceship, new Vector3(2, 1, 2), Vector3.zero);
        AddForce push = Build.Add<AddForce>(spaceship);
        push.IsDummyForce = true;
        // RefObject is set before Fill, so only the push's other fields receive blank objects.
        push.RefObject = Build.Obj("Launcher", null, new Vector3(40, 1, -45));
        Build.Fill(push);
        PushAway blast = Build.Add<PushAway>(Build.Obj("PushAway", null, new Vector3(-40, 1, -40)));
        blast.explosionForce = 500;
        blast.explosionRadius = 10;
    }

    /// <summary>
    /// Builds the HUD around the given EVP car, which may be null and set later, with the energy
    /// bar, the vehicle camera manager and the buttons Fill creates.
    /// </summary>
    static GameObject Hud(EVP.VehicleController target)
    {
        GameObject hudObject = Build.Obj("HUD");
        HUDMenuEventListner hud = Build.Add<HUDMenuEventListner>(hudObject);
        hud.target = target;
        hud.steeringWheel = Build.Add<SteeringWheel>(Build.Obj("SteeringWheel", hudObject));
        GameObject energy = Build.Obj("EnergyBar", hudObject);
        // The energy bar stays inactive until its cooldown is configured and the Fill has run, so
        // JetPackCoolDown starts with its times and RefillBar already set.
        energy.SetActive(false);
        JetPackCoolDown bar = Build.Add<JetPackCoolDown>(energy);
        bar.EnergyRestoreTime = 3;
        bar.EnergyConsumptionTime = 3;
        bar.RefillBar = Build.Add<Image>(Build.Obj("RefillBar", energy));
        hud.EnergyBar = bar;
        GameObject vm = Build.Obj("VehicleCameraManager", hudObject);
        hud.vm = Build.Add<EVP.VehicleManager>(vm);
        hud.vm.cameraController = Build.Add<EVP.VehicleCameraController>(vm);
        // The sizes give Fill three switchable objects, three lights, three tutorial labels, and
        // one new and one old control set.
        Build.Fill(hud, ("switchableObjects", 3), ("NewControls", 1), ("OldControls", 1), ("lights", 3), ("TutorialLabels", 3));
        energy.SetActive(true);
        // sitButton and the four buttons below are GameObjects made by the Fill above, and the
        // components are added to them here.
        Build.Add<Animator>(hud.sitButton);
        Build.Add<UIButton>(hud.sitButton);
        foreach (GameObject button in new[] { hud.btnseatBeltOff, hud.btnleftIndiOff, hud.btnrightIndiOff, hud.btnengineOn })
            Build.Add<TweenScale>(button).enabled = false;
        // The three tutorial labels made by Fill start hidden, as do the containers and the
        // respawn popup.
        foreach (UILabel label in hud.TutorialLabels)
            label.gameObject.SetActive(false);
        hud.TutorialContainer.gameObject.SetActive(false);
        hud.TutorialContainer2.gameObject.SetActive(false);
        hud.RespawnPopup.SetActive(false);
        hud.respawnButton.SetActive(false);
        return hudObject;
    }

    static void MainCamera()
    {
        // Places the camera up and behind the arena centre; the camera controller's values below
        // set its distances to a car, a person and the round view.
        GameObject cameraObject = Build.Obj("Main Camera", null, new Vector3(0, 30, -60));
        cameraObject.tag = "MainCamera";
        Build.Add<Camera>(cameraObject);
        Build.Add<AudioSource>(cameraObject);
        // The third-person camera and the shake are present but disabled.
        Build.Add<vThirdPersonCamera>(cameraObject).enabled = false;
        Build.Add<RFX4_CameraShake>(cameraObject).enabled = false;
        CameraController controller = Build.Add<CameraController>(cameraObject);
        controller.cameraValuesForCar = new CameraValues { camDistanceFromTarget = 10, camHeightAboveTarget = 4, lookAtPointHeightAboveTarget = 1, damping = 5 };
        controller.cameraValuesForPerson = new CameraValues { camDistanceFromTarget = 5, camHeightAboveTarget = 2, lookAtPointHeightAboveTarget = 1.5f, damping = 32 };
        controller.cameraValuesForRoundView = new CameraValues { camDistanceFromTarget = 60, camHeightAboveTarget = 20, lookAtPointHeightAboveTarget = 0, damping = 2 };
        controller.cameraValuesFromPersonToCar = new CameraValues { camDistanceFromTarget = 8, camHeightAboveTarget = 3, lookAtPointHeightAboveTarget = 1, damping = 5 };
        // Fill keeps the four camera value sets assigned above and creates only the remaining
        // fields.
        Build.Fill(controller);
        GameStartAnim start = Build.Add<GameStartAnim>(cameraObject);
        Build.Fill(start);
        // The two start-animation objects made by Fill stay hidden.
        start.gameObject321.SetActive(false);
        start.gameObjectGO.SetActive(false);
    }

    /// <summary>The multiplayer city: a derby of the rectangular kind with an EVP car that the HUD's car buttons work on.</summary>
    static void City()
    {
        // Derby runs first so that its HUD exists for FindObjectOfType to find at the end; it is
        // the only HUDMenuEventListner Derby creates.
        Derby(SceneType.Rectangle, false, false);
        GameObject car = Build.Obj("CityCar", null, new Vector3(0, 0.2f, -30));
        Build.Add<Rigidbody>(car).mass = 1200;
        Box(car, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        Build.Add<AudioSource>(Build.Obj("Engine", car));
        foreach (string wheel in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
            Build.Add<WheelCollider>(Build.Obj(wheel, car));
        Build.Add<WheelControllerGenericNew>(car);
        Build.Add<EVP.VehicleAudio>(car);
        Build.Add<EVP.VehicleVisuals>(car);
        EVP.VehicleController controller = Build.Add<EVP.VehicleController>(car);
        Object.FindObjectOfType<HUDMenuEventListner>().target = controller;
    }
}
