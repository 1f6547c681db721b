/*
 * Makes the named assets once and builds each scene's objects the way the engine would load them.
 * MakeAssets fills the assets dictionary, and each Build method creates GameObjects with Make and
 * components with Add, setting their fields by name through Set as an inspector reference would.
 * Helpers such as Loading, Holder, Scores, Shooter and BallPrefab make the parts that several
 * scenes repeat. The ScriptableObject assets are made only in MakeAssets and looked up by name in
 * every build, so all scenes share the same instances, and what scripts write into them carries
 * into the next scene until Start runs again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = UnityEngine.Object;

/// <summary>
/// The assets and the four scenes, built in code as the engine would load them.
/// </summary>
public static partial class Host
{
    private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    private static void MakeAssets()
    {
        // Cleared first so that a second Start, which runs MakeAssets again, leaves no asset of
        // the earlier run reachable by name.
        assets.Clear();
        // After the asset come name and value pairs for Set, so this gives scoreValue 2,
        // perfectScoreValue 3, backboardScoreValue 4 and backboardPerfectScoreValue 6. Each value
        // is boxed as written: an int here, a float where it ends in f.
        Keep(ScriptableObject.CreateInstance<ScoreValue>(), "Score Value", "scoreValue", 2, "perfectScoreValue", 3, "backboardScoreValue", 4, "backboardPerfectScoreValue", 6);
        Keep(ScriptableObject.CreateInstance<TimeForPlay>(), "Time For Play", "seconds", 60, "secondsOnFire", 10);
        // No pairs, so Score Bonus keeps the values its class starts with.
        Keep(ScriptableObject.CreateInstance<ScoreBonus>(), "Score Bonus");
        Keep(ScriptableObject.CreateInstance<NPCValue>(), "NPC Value", "secondsBetweenShots", 6);
        Keep(ScriptableObject.CreateInstance<OptionsValue>(), "Options Value", "language", 0, "volumeMusicLine", 3, "volumeMusic", 0.6f, "volumeSFXLine", 3, "volumeSFX", 0.6f);
        // Two assets of one class that differ only in maxFov, 60 and 40; BuildFresnel hands both
        // to CinemachineDifferentOS.
        Keep(ScriptableObject.CreateInstance<CameraFovValue>(), "Camera Android", "maxFov", 60f);
        Keep(ScriptableObject.CreateInstance<CameraFovValue>(), "Camera Desktop", "maxFov", 40f);
        Keep(ScriptableObject.CreateInstance<NoiseSettings>(), "Shake Noise");
        // The length is a double, 5.0, not a float, and both intro clips get the same length.
        Keep(new VideoClip(), "Intro Portrait", "length", 5.0);
        Keep(new VideoClip(), "Intro Landscape", "length", 5.0);
        foreach (string material in new[] { "Ball Dissolve", "Ball Glow", "Frenetic Fresnel", "NPC Ball Dissolve", "Volume On", "Volume Off" })
        {
            Keep(new Material(), material);
        }
        // Cleared before adding so that a repeated Start does not list each locale twice. English,
        // added first, is index 0 and becomes the selected locale.
        LocalizationSettings.AvailableLocales.Locales.Clear();
        LocalizationSettings.AvailableLocales.Locales.Add(Keep(ScriptableObject.CreateInstance<Locale>(), "English (en)", "code", "en"));
        LocalizationSettings.AvailableLocales.Locales.Add(Keep(ScriptableObject.CreateInstance<Locale>(), "Italian (it)", "code", "it"));
        LocalizationSettings.SelectedLocale = LocalizationSettings.AvailableLocales.Locales[0];
    }

    /// <summary>
    /// Names the asset, sets its fields and files it under that same name, so the key in assets and
    /// the object's name agree; a name already used replaces the earlier asset. Returns the asset
    /// so a caller can use it in the same expression, as the locales do.
    /// </summary>
    private static T Keep<T>(T asset, string name, params object[] fields) where T : Object
    {
        asset.name = name;
        assets[name] = Set(asset, fields);
        return asset;
    }

    /// <summary>
    /// A name not made by MakeAssets throws KeyNotFoundException, and one made with another class
    /// throws InvalidCastException.
    /// </summary>
    private static T Asset<T>(string name) where T : Object => (T)assets[name];

    /// <summary>
    /// Sound("Click") gives the path event:/Click, which the FMOD stub prints as fmod: play
    /// event:/Click when it is played.
    /// </summary>
    private static EventReference Sound(string name) => new EventReference { Path = "event:/" + name };

    // Serialized fields, private ones too, set by name as Unity's serializer does.
    private static T Set<T>(T target, params object[] fields)
    {
        // Reads fields as name and value pairs, so an odd count throws IndexOutOfRangeException at
        // the last name. Pairs are set in order, so a name given twice keeps its later value.
        for (int i = 0; i < fields.Length; i += 2)
        {
            Type type = target.GetType();
            // Type.GetField does not return private fields declared in a base class, so the search
            // climbs the chain from the runtime type. A name that no class declares runs past
            // object, where BaseType is null, and ends in a NullReferenceException.
            FieldInfo field = null;
            while ((field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null) type = type.BaseType;
            field.SetValue(target, fields[i + 1]);
        }
        return target;
    }

    /// <summary>
    /// Fields are set only after AddComponent returns, so an Awake run by AddComponent sees them
    /// unset; Engine.Wake skips Awake while Engine.building is true.
    /// </summary>
    private static T Add<T>(GameObject g, params object[] fields) where T : Component, new() => Set(g.AddComponent<T>(), fields);

    /// <summary>
    /// With a parent, the object becomes its child and position is local to it. active false
    /// deactivates the object at once, after the constructor has filed it under the scene roots or
    /// the parent's children.
    /// </summary>
    private static GameObject Make(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name, parent?.transform) { tag = tag };
        g.transform.localPosition = position;
        g.SetActive(active);
        return g;
    }

    private static TextMeshProUGUI Text(string name) => Add<TextMeshProUGUI>(Make(name));

    /// <summary>
    /// The fill starts empty, at 0.
    /// </summary>
    private static Image Fill(string name, GameObject parent = null)
    {
        Image image = Add<Image>(Make(name, parent: parent));
        image.fillAmount = 0;
        return image;
    }

    /// <summary>
    /// duration takes a double, so seconds is widened: Director("Rules In", 1) gives 1.0.
    /// </summary>
    private static PlayableDirector Director(string name, double seconds, GameObject parent = null) =>
        Add<PlayableDirector>(Make(name, parent: parent), "duration", seconds);

    // Each scene has a Loading Screen with its Loading Bar, and a Dry Level.
    private static (GameObject, Image) Loading()
    {
        // The screen starts inactive, and the bar, as its child, is inactive in the hierarchy with
        // it. Both are returned for Holder or IntroLoadScene, while Dry Level is a root object of
        // its own.
        GameObject screen = Make("Loading Screen", active: false);
        Image bar = Fill("Loading Bar", screen);
        Add<ChangeDryLevel>(Make("Dry Level"));
        return (screen, bar);
    }

    /// <summary>
    /// Puts a SceneHolder on g with the click sound and the pair that Loading returned.
    /// </summary>
    private static SceneHolder Holder(GameObject g, (GameObject screen, Image bar) loading) =>
        Add<SceneHolder>(g, "soundClick", Sound("Click"), "loadingScreen", loading.screen, "loadingBarFill", loading.bar);

    /// <summary>
    /// NPC Score Text is made only when npc is true; otherwise npcScoreText is null. The menu
    /// passes false, while Fresnel and Game Over pass true.
    /// </summary>
    private static void Scores(bool npc) =>
        Add<ScoreText>(Make("Scores"), "highScoreText", Text("High Score Text"), "scoreText", Text("Score Text"), "npcScoreText", npc ? Text("NPC Score Text") : null);

    // The player or the rival, with its shot start (child 0) and its ball spawner (child 1).
    private static (GameObject, PlayerAnimations, GameObject) Shooter(string name, string tag, string shotStart, string spawner, Transform spot)
    {
        // The shooter stands at the spot's world position. Children come in creation order, so
        // Shot Start is child 0 and the spawner child 1.
        GameObject shooter = Make(name, tag, spot.position);
        Add<Animator>(shooter);
        var animations = Add<PlayerAnimations>(shooter);
        Make(shotStart, position: new Vector3(0, 2, 0.5f), parent: shooter);
        // The spawner gets its own name as its tag, such as Basketball Spawner.
        return (shooter, animations, Make(spawner, spawner, new Vector3(0.5f, 1, 0.5f), shooter));
    }

    private static GameObject BallPrefab(string name, string tag)
    {
        // A prefab is outside the scene, so its components get no Awake, Start or Update; they act
        // only in the copies that Instantiate makes.
        GameObject ball = GameObject.Prefab(name);
        ball.tag = tag;
        Add<Rigidbody>(ball, "isKinematic", true);
        Add<SphereCollider>(ball);
        return ball;
    }

    private static void BuildIntro()
    {
        Add<SetMusicParameterByName>(Make("Music", "Music"), "fmodEvent", Sound("Music"));
        GameObject intro = Make("Intro");
        // The player starts with the landscape clip, while IntroDifferentOS is given both clips.
        var video = Add<VideoPlayer>(intro, "clip", Asset<VideoClip>("Intro Landscape"));
        Add<IntroDifferentOS>(intro, "introPortrait", Asset<VideoClip>("Intro Portrait"), "introLandscape", Asset<VideoClip>("Intro Landscape"));
        (GameObject screen, Image bar) = Loading();
        // IntroLoadScene gets the video player added above and the screen and bar that Loading
        // just made.
        Add<IntroLoadScene>(intro, "videoPlayer", video, "loadingScreen", screen, "loadingBarFill", bar);
        Add<Prova>(Make("Prova"));
    }

    private static void BuildMenu()
    {
        var options = Asset<OptionsValue>("Options Value");
        var click = Sound("Click");
        GameObject head = Make("Head");
        // Turned 180 degrees about the vertical axis.
        head.transform.localRotation = Quaternion.Euler(0, 180, 0);
        Add<RotateMenuHead>(head, "rotateSpeed", 10f, "menuTutorial", Make("Tutorial"), "optionsValue", options);

        GameObject ballPos = Make("Ball Pos", position: new Vector3(0, 1, -2));
        GameObject shotTarget = Make("Shot Target", position: new Vector3(0, 3, 3));
        // Placed at Ball Pos's world position, (0, 1, -2), but as a root object of its own, not as
        // Ball Pos's child.
        GameObject menuBall = Make("Menu Ball", position: ballPos.transform.position);
        Add<Rigidbody>(menuBall, "isKinematic", true);
        Add<MenuBall>(menuBall, "shotTarget", shotTarget.transform, "ballPos", ballPos.transform,
            "rulesIn", Director("Rules In", 1), "rulesOut", Director("Rules Out", 1), "optionsValue", options);

        GameObject credits = Make("Credits");
        // Credits has its own director of 10 seconds, passed as the double 10.0.
        Add<PlayableDirector>(credits, "duration", 10.0);
        var loading = Loading();
        GameObject menu = Make("Menu");
        // Head, Menu Ball and Menu are listed as creditsOff; Menu is made just above, so it exists
        // by now.
        Add<Credits>(credits, "creditsOff", new List<GameObject> { head, menuBall, menu }, "soundClick", click);

        // One Volume Line prefab, with a Line child using Volume Off, is shared by both managers.
        GameObject volumeLine = GameObject.Prefab("Volume Line");
        Add<MeshRenderer>(Make("Line", parent: volumeLine), "material", Asset<Material>("Volume Off"));
        foreach (string vca in new[] { "Music", "SFX" })
        {
            // Music Manager sits at y 1 and SFX Manager at y -1, each with ends at local x 1 and
            // -1 and with Up and Down children. Only Down gets a tag, Volume Down.
            GameObject manager = Make(vca + " Manager", position: new Vector3(0, vca == "Music" ? 1 : -1, 0));
            Make("Right End", position: new Vector3(1, 0, 0), parent: manager);
            Make("Left End", position: new Vector3(-1, 0, 0), parent: manager);
            Add<VolumeChanger>(Make(vca + " Up", parent: manager), "soundClick", click);
            Add<VolumeChanger>(Make(vca + " Down", "Volume Down", parent: manager), "soundClick", click);
            // vcaName is the loop's word, Music or SFX.
            Add<VolumeMixerManager>(manager, "vcaName", vca, "volumeLine", volumeLine, "volumeLineMatOn", Asset<Material>("Volume On"),
                "volumeLineMatOff", Asset<Material>("Volume Off"), "optionsValue", options);
        }

        GameObject language = Make("Language");
        // The dropdown is added before LanguageDropdown on the same object. Host's select command
        // sets its value by the object's name, Language.
        Add<TMP_Dropdown>(language);
        Add<LanguageDropdown>(language, "optionsValue", options);
        Holder(menu, loading);
        Scores(false);
    }

    private static void BuildFresnel()
    {
        var score = Asset<ScoreValue>("Score Value");
        var time = Asset<TimeForPlay>("Time For Play");
        var bonus = Asset<ScoreBonus>("Score Bonus");
        var npcValue = Asset<NPCValue>("NPC Value");
        var loading = Loading();

        // Tagged MainCamera, at (0, 2, -6).
        Add<Camera>(Make("Main Camera", "MainCamera", new Vector3(0, 2, -6)));
        GameObject vcam = Make("CM vcam");
        Add<CinemachineVirtualCamera>(vcam);
        // The composer starts with a maximum FOV of 50 and is also handed to
        // CinemachineDifferentOS below.
        var composer = Add<CinemachineGroupComposer>(vcam, "m_MaximumFOV", 50f);
        Add<CinemachineBasicMultiChannelPerlin>(vcam);
        Add<CinemachineShake>(vcam, "newNoiseProfile", Asset<NoiseSettings>("Shake Noise"));
        Add<CinemachineDifferentOS>(vcam, "cameraAndroid", Asset<CameraFovValue>("Camera Android"),
            "cameraDesktop", Asset<CameraFovValue>("Camera Desktop"), "cinemachineGroupComposer", composer);
        var group = Add<CinemachineTargetGroup>(Make("Target Group"));
        // Targets R and L sit at x 4 and -4, and C at the origin; the player stands at R and the
        // rival at L.
        Transform targetR = Make("Target R", position: new Vector3(4, 0, 2)).transform;
        Transform targetL = Make("Target L", position: new Vector3(-4, 0, 2)).transform;
        Transform targetC = Make("Target C").transform;

        (GameObject player, PlayerAnimations playerAnimations, GameObject spawner) = Shooter("Player", "Player", "Shot Start", "Basketball Spawner", targetR);
        GameObject ball = BallPrefab("Ball", "Ball");
        Add<ShotBallSwipe>(ball, "scoreValue", score, "ballBounce", Sound("Bounce"));
        // The hoop parts are named by string; the parts made below carry the same words as their
        // names and tags, Upper Hoop and Lower Hoop.
        Add<BasketballScore>(ball, "upperHoopScoreTechnology", "Upper Hoop", "lowerHoopScoreTechnology", "Lower Hoop",
            "freneticFresnel", Asset<Material>("Frenetic Fresnel"), "scoreValue", score, "scoreBonus", bonus);
        Add<Dissolve>(ball, "dissolveIn", new[] { Sound("DissolveIn") }, "dissolveOut", new[] { Sound("DissolveOut") }, "material", Asset<Material>("Ball Dissolve"));
        Add<FireBallBehaviour>(ball, "material", Asset<Material>("Ball Glow"), "scoreBonus", bonus);
        // The Fire child starts inactive.
        Make("Fire", parent: ball, active: false);
        GameObject perfect = Make("Perfect Shot", parent: ball);
        Add<UIPerfectShot>(perfect, "scoreValue", score, "particleVFX", Make("Perfect VFX", parent: perfect, active: false),
            "txt", Make("Perfect Text", parent: perfect, active: false));
        // This spawner component is handed on to the net, the timer and the fire bar, as their
        // ballSpawnerAndTargetGroup or ballFinder.
        var ballFinder = Add<BallSpawnerAndTargetGroup>(spawner, "ballPrefab", ball, "player", player, "anim", playerAnimations,
            "cinemachineTargetGroup", group, "scoreValue", score);

        (GameObject npc, PlayerAnimations npcAnimations, GameObject npcSpawner) = Shooter("NPC", "Untagged", "NPC Shot Start", "Basketball Spawner NPC", targetL);
        // The rival's ball prefab is tagged Ball NPC, not Ball.
        GameObject npcBall = BallPrefab("NPC Ball", "Ball NPC");
        Add<NPCBasketballBehaviour>(npcBall, "upperHoopScoreTechnology", "Upper Hoop", "lowerHoopScoreTechnology", "Lower Hoop",
            "scoreValue", score, "npcValue", npcValue);
        Add<Dissolve>(npcBall, "dissolveIn", new[] { Sound("DissolveIn") }, "dissolveOut", new[] { Sound("DissolveOut") }, "material", Asset<Material>("NPC Ball Dissolve"));
        var npcFinder = Add<NPCBasketballSpawner>(npcSpawner, "ballPrefab", npcBall, "anim", npcAnimations);
        // Two targets tagged Target Shot NPC, 0.6 apart in x, at z 9.5, with the hoop at z 10.
        Make("NPC Target 1", "Target Shot NPC", new Vector3(-0.3f, 3.5f, 9.5f));
        Make("NPC Target 2", "Target Shot NPC", new Vector3(0.3f, 3.5f, 9.5f));

        GameObject timeline = Make("Shot Ball Timeline", "Shot Ball Timeline");
        Director("Shot In", 1, timeline);
        Director("Shot Out", 1, timeline);
        GameObject hoop = Make("Hoop", position: new Vector3(0, 3, 10));
        // Each part gets a Collider and a tag equal to its name.
        foreach (string part in new[] { "Upper Hoop", "Lower Hoop", "Hoop Ring", "Backboard" }) Add<Collider>(Make(part, part, parent: hoop));
        // The backboard light starts inactive; BackboardBonusManager below receives it as
        // backboardLight.
        GameObject backboardLight = Make("Backboard Light", parent: hoop, active: false);
        GameObject net = Make("Net", parent: hoop);
        // The Cloth is added inline and passed as the cloth field.
        Add<HoopNet>(net, "ballSpawnerAndTargetGroup", ballFinder, "npcBasketballSpawner", npcFinder, "cloth", Add<Cloth>(net));
        Add<Collider>(Make("Field", "Field"));

        GameObject playerPos = Make("Player Pos", "Player Pos");
        GameObject timerObject = Make("Timer");
        var backboardBonus = Add<BackboardBonusManager>(Make("Backboard Bonus"), "backboardLight", backboardLight, "timeForPlay", time, "scoreBonus", bonus);
        // sceneHolder is left out here; it is set at the end of the build, once the Scene Holder
        // exists.
        var timer = Add<TimerAndScoreManager>(timerObject, "timerText", Text("Timer Text"), "timerTextScreen", Text("Timer Text Screen"),
            "backboardBonusManager", backboardBonus, "timeForPlay", time, "scoreBonus", bonus, "npcValue", npcValue,
            "ballFinder", ballFinder, "soundHonk", Sound("Honk"));
        Add<ChangePlayerPosition>(playerPos, "targetC", targetC, "targetL", targetL, "targetR", targetR, "hoop", hoop.transform,
            "player", player.transform, "npc", npc.transform, "timerAndScoreManager", timer, "timeForPlay", time, "scoreValue", score);
        Add<FireBallBar>(Make("Fire Bar"), "amountOfScore", 3, "ballFinder", ballFinder, "fireBallFill", Fill("Fire Fill"),
            "timeForPlay", time, "scoreValue", score, "scoreBonus", bonus);
        Add<CrowdReactions>(Make("Crowd"), "scoreSounds", new[] { Sound("Cheer1"), Sound("Cheer2") }, "scoreValue", score);
        Scores(true);
        // Set works on the already added timer, filling the field left out when it was made.
        Set(timer, "sceneHolder", Holder(Make("Scene Holder"), loading));
        Add<ShowMenu>(Make("Pause"), "pauseMenu", Make("Pause Menu", active: false));
        GameObject trail = Make("Trail", position: new Vector3(0, 2, 0));
        Add<TrailRenderer>(trail);
        Add<TrailScreen>(trail);
        GameObject transition = Make("Transition");
        // The Animator is added with a clip length of 1 and handed straight to DestroyTransition.
        Add<DestroyTransition>(transition, "anim", Add<Animator>(transition, "clipLength", 1f));
    }

    private static void BuildGameOver()
    {
        var loading = Loading();
        // Game Over shows the rival's score text too, as Fresnel does, and puts its SceneHolder on
        // an object named Menu.
        Scores(true);
        Holder(Make("Menu"), loading);
    }
}
