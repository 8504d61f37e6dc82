// The start: does the engine's part. It builds the scene in code from the game's classes (blank objects
// stand for art), runs the player loop in real time, prints what happens, and ends by itself.
using System;
using System.Collections.Generic;
using System.Threading;
using CinemaDirector;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Plays four scenes in turn against a local registration server, stepping every component through
/// PlayerHost at a fixed frame time and logging what it sees.
/// </summary>
public static class Program
{
    /// <summary>
    /// Frame time in seconds. Run steps 50 frames per simulated second and sleeps 20 ms per frame,
    /// so scenes play at about real speed.
    /// </summary>
    private const float Dt = 0.02f;

    public static void Main(string[] args)
    {
        // The port comes from the first argument, else 5080, and int.Parse throws if that argument
        // is not a number. The same port is built into the URL passed to Users, so client and
        // server agree.
        int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
        // Started before any scene, so the registration requests in Users find a listener.
        AppUsersService.Server.Start(port);
        // Clears values left by an earlier run, such as the saved quality setting, so each run
        // starts from defaults.
        PlayerPrefs.DeleteAll();
        Cutscenes();
        Ads();
        Users("http://127.0.0.1:" + port + "/appusers/?method=user.register");
        // Kept last because exitAds can end the player loop, and after that Run steps no more
        // frames.
        ExitAfterAd();
    }

    private static void Cutscenes()
    {
        Debug.Log("== Scene: cutscenes, switches, quality, LOD, deaths");
        GameObject player = Object("Player", new Vector3(0, 0, 0));
        player.tag = "Player";
        player.AddComponent<SphereCollider>();
        GameObject camera = Object("Main Camera", Vector3.zero);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject menu = Object("GameMenu", Vector3.zero);
        Canvas menuCanvas = menu.AddComponent<Canvas>();
        menu.AddComponent<GameMenu>();
        GameObject hud = Object("HUD", Vector3.zero);
        hud.AddComponent<RectTransform>();
        GameObject[] walkers = { Object("Walker 1", new Vector3(5, 0, 5)), Object("Walker 2", new Vector3(-5, 0, 5)) };
        Array.ForEach(walkers, w => w.AddComponent<GTAThirdPersonCharacter>());
        GameObject extra = Object("Extra", new Vector3(3, 0, 0));

        // The weapons are parked 50 units below the scene and listed in WeaponAsset, which hands
        // them out by weaponID.
        Weapon pistol = Add<Weapon>(Object("Pistol", new Vector3(0, -50, 0)), ("weaponID", Weapon.WeaponID.Pistol));
        Weapon rifle = Add<RangedWeapon>(Object("Rifle", new Vector3(0, -50, 0)), ("weaponID", Weapon.WeaponID.Rifle));
        Add<WeaponAsset>(Object("WeaponAsset", Vector3.zero), ("weapons", new[] { pistol, rifle }));
        GameObject gangster = Object("Gangster", new Vector3(10, 0, 0));
        Object("RightHand", Vector3.zero).transform.SetParent(gangster.transform, false);
        gangster.AddComponent<NavMeshAgent>();
        Animator animator = gangster.AddComponent<Animator>();
        gangster.AddComponent<RagdollHelper>();
        gangster.AddComponent<CutsceneCharacterController>();
        RangedWeapon turret = Add<RangedWeapon>(Object("Turret", new Vector3(-10, 0, 0)), ("weaponID", Weapon.WeaponID.Rifle));
        var waypoints = new Transform[4];
        // Lays out a rectangle in order: 0 at (12,0,10), 1 at (20,0,10), 2 at (20,0,18) and 3 at
        // (12,0,18).
        for (int i = 0; i < 4; i++)
            waypoints[i] = Object("Waypoint " + i, new Vector3(i == 1 || i == 2 ? 20 : 12, 0, i < 2 ? 10 : 18)).transform;
        var circuit = Add<CustomWaypointCircuit>(Object("Circuit", Vector3.zero), ("waypoints", waypoints));
        GameObject car = Object("Car", new Vector3(12, 0, 8));

        // Items fire at their firetime, in seconds after the cutscene starts. The gangster
        // switches to the rifle at 0, walks at 0.2, aims at 3 and shoots for 1 s from 3.5. The
        // turret fires for 0.5 s from 5, and the car tweens round the circuit for 6.5 s.
        Cutscene intro = Add<Cutscene>(Object("Intro", Vector3.zero), ("Duration", 7f));
        Item<CutscenePrintText>(intro, 0, ("_key", "cutscene_intro"), ("Duration", 3f));
        Transform playerMark = Object("Player mark", new Vector3(0, 0, 2)).transform;
        playerMark.rotation = Quaternion.Euler(0, 90, 0);
        Item<SetPlayerPositionToTransform>(intro, 0.5f, ("target", playerMark));
        Item<SetPlayerRotationToTransform>(intro, 0.5f, ("target", playerMark));
        Transform extraMark = Object("Extra mark", new Vector3(3, 0, 6)).transform;
        extraMark.rotation = Quaternion.Euler(0, 180, 0);
        Item<SetPositionToTransform>(intro, 1, ("actor", extra), ("target", extraMark));
        Item<SetRotationToTransform>(intro, 1, ("actor", extra), ("target", extraMark));
        Item<CutsceneCharacterControllerChangeWeapon>(intro, 0, ("actor", gangster), ("weapon", Weapon.WeaponID.Rifle));
        Item<CutsceneCharacterControllerMoveToPoint>(intro, 0.2f, ("actor", gangster), ("target", Object("Gangster mark", new Vector3(10, 0, 6)).transform));
        Item<CutsceneCharacterControllerAim>(intro, 3, ("actor", gangster), ("aimTarget", Object("Aim target", new Vector3(0, 5, 6)).transform));
        Item<CutsceneCharacterControllerShoot>(intro, 3.5f, ("actor", gangster), ("Duration", 1f));
        Item<CutsceneRangedWeaponFire>(intro, 5, ("actor", turret.gameObject), ("targetWeapon", turret), ("Duration", 0.5f));
        Item<CutsceneTweenPosition>(intro, 0, ("actor", car), ("circuit", circuit), ("speed", 6f), ("Duration", 6.5f));
        Cutscene ambush = Add<Cutscene>(Object("Ambush", Vector3.zero), ("Duration", 5f));
        Item<CutscenePrintText>(ambush, 0, ("_key", "cutscene_trigger"), ("Duration", 4f));
        // Index 1 is the ambush in the controller's cutscenes array below. The trigger sits at z
        // 30, and the 3-s walk later moves the player 30 units along z towards it, in 150 frames
        // of 0.2 units.
        Add<CutsceneStartOnTrigger>(Object("Warehouse trigger", new Vector3(0, 0, 30)), ("cutsceneIndex", 1)).gameObject.AddComponent<SphereCollider>().isTrigger = true;
        Add<CutsceneController>(Object("CutsceneController", Vector3.zero), ("cutscenes", new[] { intro, ambush }), ("UIToHide", new[] { (RectTransform)hud.transform }), ("cutsceneOnStart", true));

        GameObject projector = Object("Projector", new Vector3(0, 0, 150));
        projector.AddComponent<Projector>();
        projector.AddComponent<ProjectorController>();
        GameObject streetLight = Object("Street light", new Vector3(2, 0, 150));
        streetLight.AddComponent<MeshRenderer>();
        streetLight.AddComponent<StreetLightPlaneController>();
        GameObject building = Object("Building", new Vector3(30, 0, 0));
        building.AddComponent<MeshRenderer>();
        building.AddComponent<MeshRenderer>();
        // Called at once rather than left to a frame, so GetComponent on the next line finds the
        // LOD group instead of null.
        building.AddComponent<AddLodGroup>().CreateLodGroup();
        LOD lod = building.GetComponent<LODGroup>().GetLODs()[0];
        Debug.Log("LOD group on Building: " + lod.renderers.Length + " renderers, culled under " + (lod.screenRelativeTransitionHeight * 100).ToString("F0") + "% of screen height");
        // Saved before the quality system is added, so it starts from setting 0, which the log
        // below reports as an automatic choice.
        GTAQualitySettingsParams.SavedQualitySetting = 0;
        Object("Quality", Vector3.zero).AddComponent<AutoQualitySettingSystem>();

        // Built as a function, so each call reads the live state rather than the state at this
        // line.
        Func<string> hidden = () => "HUD active " + hud.activeSelf + ", walkers active " + walkers[0].activeSelf + "/" + walkers[1].activeSelf + ", menu canvas enabled " + menuCanvas.enabled;
        // 0.1 s is 5 frames (t runs 0, 0.02, 0.04, 0.06, 0.08 and stops below 0.099). This gives
        // the new components their first frames before any state is read.
        Run(0.1f);
        Debug.Log("Quality at start (automatic, " + SystemInfo.systemMemorySize + " MB, " + SystemInfo.processorCount + " cores): level " + QualitySettings.GetQualityLevel());
        Debug.Log("Intro playing: " + hidden());
        // Seven 1-s samples of 50 frames each cover the 7-s intro.
        for (int s = 1; s <= 7; s++)
        {
            Run(1);
            Debug.Log("t=" + s + "s Gangster " + gangster.transform.position + " facing " + gangster.transform.forward + " Forward " + animator.GetFloat("Forward").ToString("F2") + " WeaponID " + animator.GetFloat("WeaponID")
                + ", Car " + car.transform.position + ", Player " + player.transform.position + " facing " + player.transform.forward + ", Extra " + extra.transform.position + " facing " + extra.transform.forward);
        }
        Debug.Log("Intro over: " + hidden());

        Debug.Log("Player walks to the warehouse");
        Run(3, () => player.transform.position += new Vector3(0, 0, 10 * Dt));
        Debug.Log("Ambush playing: " + hidden());
        // Pressed while the ambush plays. Run then gives the press 5 frames before the check.
        PlayerHost.PressKey(KeyCode.Escape);
        Run(0.1f);
        // Find gives null when no object of that name exists, so true means no Ambush(Clone)
        // remains.
        Debug.Log("Escape pressed: " + hidden() + ", clone gone: " + (GameObject.Find("Ambush(Clone)") == null));

        Debug.Log("Player walks past the projector and the street light");
        bool projectorOn = false, lightOn = false;
        // At 25 units a second for 500 frames, the player moves 250 units along z and passes z
        // 150, where the projector and street light stand.
        Run(10, () =>
        {
            player.transform.position += new Vector3(0, 0, 25 * Dt);
            // Logs only when either state flips, so each switch is reported once, with the z where
            // it happened.
            if (projectorOn != projector.GetComponent<Projector>().enabled || lightOn != streetLight.GetComponent<MeshRenderer>().enabled)
            {
                projectorOn = projector.GetComponent<Projector>().enabled;
                lightOn = streetLight.GetComponent<MeshRenderer>().enabled;
                Debug.Log("Player at z=" + player.transform.position.z.ToString("F0") + ": projector " + (projectorOn ? "on" : "off") + ", street light " + (lightOn ? "on" : "off"));
            }
        });

        // The setter saves to PlayerPrefs and raises OnQualityChanged, so the level read next
        // shows whether a listener changed it.
        GTAQualitySettingsParams.SavedQualitySetting = 2;
        Debug.Log("Saved quality setting 2: level " + QualitySettings.GetQualityLevel());
        DeadController.AddDead();
        DeadController.AddDead();
        Debug.Log("Deaths: " + DeadController.GetCountDead());
        // The relaunch between the two logs checks whether the death count survives it.
        PlayerHost.NewLaunch();
        Debug.Log("== New launch. Deaths kept: " + DeadController.GetCountDead());
    }

    private static void Ads()
    {
        Debug.Log("== Ads");
        // Scene puts the manager on a fresh object named Main Camera.
        AdsManager ads = Scene<AdsManager>();
        GameObject badge = Object("Rewarded badge", Vector3.zero);
        Object("Watch video button", Vector3.zero).transform.parent = badge.transform;
        // The button is the badge's first child. The log reads GetChild(0) to see whether this
        // component left it shown.
        badge.AddComponent<DirtyHackDisableNoAds>();
        Run(0.1f);
        Debug.Log("Rewarded badge shown: " + badge.transform.GetChild(0).gameObject.activeSelf + " (online: " + AdsManager.IsInternetConection() + ", video ready: " + AdsManager.IsReadyRewardedVideoStatic() + ")");
        // Asks five times and waits 1, 2.5, 1, 2.5 and 1 s after the asks (an even i waits 1).
        // Each ask's time is logged, so the output shows which asks bring an ad.
        for (int i = 0; i < 5; i++)
        {
            Debug.Log("Interstitial asked for at t=" + Time.time.ToString("F1") + "s");
            ads.ShowInterstitial();
            Run(i % 2 == 0 ? 1 : 2.5f);
        }
        ads.ShowRewardedVideo(() => Debug.Log("Rewarded video paid"));
        Run(0.1f);
        // Turned off before a relaunch, so the ask after NewLaunch shows whether the setting
        // outlived it.
        ads.DisableAds(AdsManager.AdType.ALL, AdsManager.PeriodType.Day);
        Debug.Log("Ads off for a day");
        PlayerHost.NewLaunch();
        Debug.Log("== New launch");
        ads = Scene<AdsManager>();
        Run(2.5f);
        ads.ShowInterstitial();
        Debug.Log("Interstitial asked for while ads are off: nothing shown");
        ads.EnabledAds(AdsManager.AdType.ALL);
        Debug.Log("Ads on again");
        Run(2.5f);
        ads.ShowInterstitial();
        Run(0.1f);
        PlayerHost.NewLaunch();
    }

    private static void Users(string serviceUrl)
    {
        Debug.Log("== User registration");
        AppUsers users = Scene<AppUsers>();
        // Set before any frame is stepped, since the URL carries the port chosen in Main.
        users.ServiceUrl = serviceUrl;
        Run(0.1f);
        users.LoginEmailAndRegisterUser("anna@example.com", () => Debug.Log("success callback ran"), () => Debug.Log("fail callback ran"));
        // 75 frames leave time for the HTTP round trip and the callbacks before the static result
        // is read.
        Run(1.5f);
        Debug.Log("IsRegistered " + AppUsers.IsRegistered + ", UserInfo " + AppUsers.UserInfo);
        PlayerHost.NewLaunch();
        // Cleared by hand so the Facebook path below starts unregistered.
        AppUsers.IsRegistered = false;
        Debug.Log("== New launch, registration cleared");
        FB.profile = new Dictionary<string, object> { { "id", "1001" }, { "name", "Boris" }, { "email", "boris@example.com" }, { "locale", "ru_RU" } };
        users = Scene<AppUsers>();
        users.ServiceUrl = serviceUrl;
        Run(0.1f);
        users.LoginFBAndRegisterUser(() => Debug.Log("success callback ran"), () => Debug.Log("fail callback ran"));
        Run(1.5f);
        Debug.Log("IsRegistered " + AppUsers.IsRegistered + ", UserInfo " + AppUsers.UserInfo);
        PlayerHost.NewLaunch();
    }

    private static void ExitAfterAd()
    {
        Debug.Log("== exitAds set: the game quits after the next ad");
        AdsManager ads = Scene<AdsManager>();
        Run(0.1f);
        ads.EnabledAds(AdsManager.AdType.ALL);
        ads.exitAds = true;
        // Asks at most three times, 2.5 s apart, and stops once PlayerHost.quit is set. Run also
        // stops stepping as soon as quit is set.
        for (int i = 0; i < 3 && !PlayerHost.quit; i++)
        {
            ads.ShowInterstitial();
            Run(2.5f);
        }
        Debug.Log("Player loop ended: " + PlayerHost.quit);
    }

    private static T Scene<T>() where T : Component
    {
        return Object("Main Camera", Vector3.zero).AddComponent<T>();
    }

    private static GameObject Object(string name, Vector3 position)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        return go;
    }

    // Sets serialized fields as the scene file would.
    private static T Add<T>(GameObject go, params (string name, object value)[] fields) where T : Component
    {
        T c = go.AddComponent<T>();
        // Looks each name up on T: its own fields, public or not, plus inherited public ones. An
        // unknown name, or a private field of a base class, makes GetField return null and
        // SetValue throw. Each value must be assignable to its field, such as a Weapon[] for
        // weapons.
        foreach (var (name, value) in fields)
            typeof(T).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }

    private static T Item<T>(Cutscene cutscene, float firetime, params (string, object)[] fields) where T : TimelineItem
    {
        // Each item gets its own object, parented under the cutscene, because Cutscene collects
        // its items from its children when it plays. firetime is set after the fields, so a
        // firetime given in fields would be overwritten.
        T item = Add<T>(Object(typeof(T).Name, Vector3.zero), fields);
        item.transform.SetParent(cutscene.transform);
        item.firetime = firetime;
        return item;
    }

    private static void Run(float seconds, Action eachFrame = null)
    {
        // The 0.001 margin keeps float drift from adding a frame: Run(1) steps exactly 50 frames
        // and Run(2.5f) steps 125. The loop stops early once PlayerHost.quit is set.
        for (float t = 0; t < seconds - 0.001f && !PlayerHost.quit; t += Dt)
        {
            PlayerHost.Step(Dt);
            // The callback runs after each step, so it sees the state that frame produced.
            eachFrame?.Invoke();
            // Sleeps 20 ms per frame on top of the step's own time, so wall time is at least the
            // simulated time.
            Thread.Sleep((int)(Dt * 1000));
        }
    }
}
