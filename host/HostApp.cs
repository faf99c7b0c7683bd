/*
 * Sets up a simulated device for the Unity scripts and drives it from text actions. Start resets
 * all engine state, fixes a portrait screen, points persistentDataPath at the given folder and
 * dataPath at a freshly zipped package, registers builders for the Init and Main scenes, loads
 * Init and runs one frame. Do parses one action per call and feeds input or queued messages into
 * the engine, then runs one frame for most actions. The scene builders create every object and set
 * the component fields by hand or by reflection while the engine holds back Awake, so each
 * behaviour is fully linked before any Awake runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds the app package and the scenes Init and Main in code, with the links that Unity's
    /// Inspector would set, loads Init and runs frames, one action at a time.
    /// </summary>
    public class HostApp
    {
        /// <summary>
        /// ScreenHeight also flips the y coordinate of GUI events in Tap.
        /// </summary>
        public const int ScreenWidth = 1080, ScreenHeight = 1920;

        public void Start(string dataPath)
        {
            // Reset must come first so that objects, cached downloads, recorded activity calls and
            // layers from an earlier host do not leak into this one; it also makes number parsing
            // culture-invariant.
            Engine.Reset();
            Screen.width = ScreenWidth;
            Screen.height = ScreenHeight;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            // The package is rebuilt at each start from the StreamingAssets folder next to the
            // executable, so the current files are what JarUnzipper later extracts.
            Application.dataPath = Package();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            // A layer's number is its index in this list, so the empty names keep indices 3, 6 and
            // 7 taken; for example NameToLayer("UI") gives 5 and NameToLayer("Camera 01") gives 8.
            Engine.Layers.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Camera 01", "Camera 02", "Camera 03", "Camera 04" });
            // The builders run only when their scene loads, either here or when a script asks
            // SceneManager to load it.
            Engine.RegisterScene("Init", BuildInit);
            Engine.RegisterScene("Main", BuildMain);
            Engine.LoadScene("Init");
            // LoadScene has already run Awake; this first frame runs Start for the Init objects.
            Engine.Frame();
        }

        /// <summary>The app package: a zip with the StreamingAssets files under assets/, as in an .apk.</summary>
        static string Package()
        {
            string package = Path.Combine(AppContext.BaseDirectory, "app.apk");
            // Create mode fails on an existing file, so any old package is removed first; deleting
            // a missing file does nothing.
            File.Delete(package);
            using var zip = ZipFile.Open(package, ZipArchiveMode.Create);
            string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            // Start throws if the StreamingAssets folder is missing. Entry names use '/' even on
            // Windows, as zip paths require.
            foreach (var file in Directory.GetFiles(assets, "*", SearchOption.AllDirectories))
                zip.CreateEntryFromFile(file, "assets/" + Path.GetRelativePath(assets, file).Replace('\\', '/'));
            return package;
        }

        /// <summary>Runs one action; false when the action is quit.</summary>
        public bool Do(string line)
        {
            // The split stops at three words so the third keeps the rest of the line, spaces
            // included; for example "Tracker SetName a b" gives Tracker, SetName and "a b".
            var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line is ignored and runs no frame.
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "quit": return false;
                // "frames 5" runs five frames, and zero or a negative count runs none. A missing
                // or bad count throws, and Program reports that as a bad action.
                case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); return true;
                // The trimmed line minus the word "touch" is the finger list. The frame run after
                // the switch delivers the touches.
                case "touch": Touch(line.Trim().Substring(5)); break;
                // Tap runs its own frames, so this returns before the shared frame below.
                case "tap": Tap(line.Trim().Substring(3)); return true;
                case "key":
                    // The key may be a KeyCode name or its number; "key 27" feeds (KeyCode)27.
                    Input.FeedKey(Enum.TryParse(words[1], out KeyCode key) ? key : (KeyCode)int.Parse(words[1]));
                    break;
                // Only the value the scripts read changes; nothing else in this host checks it.
                case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                // The pause message is queued and reaches the scripts at the start of the frame
                // below.
                case "pause": Engine.Pause(true); break;
                case "resume": Engine.Pause(false); break;
                default:
                    // Any other first word is taken as a GameObject name, and a method name must
                    // follow it.
                    if (words.Length < 2) throw new FormatException(line);
                    // A missing text argument is sent as an empty string.
                    Engine.Send(words[0], words[1], words.Length > 2 ? words[2] : "");
                    break;
            }
            Engine.Frame();
            return true;
        }

        /// <summary>"phase x y [dx dy]", one for each finger, separated by ';'.</summary>
        static void Touch(string fingers)
        {
            // Finger ids follow the order of the fingers in the line, starting at 0.
            int id = 0;
            foreach (var finger in fingers.Split(';'))
            {
                var w = finger.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // The numbers after the phase are parsed invariantly. "began 100 200 5 -3" gives
                // position (100, 200) and delta (5, -3). With three numbers the third is ignored,
                // and with fewer than two the indexing below throws.
                var n = w.Skip(1).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                // The phase name is matched case-insensitively, so "moved" works.
                Input.FeedTouch(new UnityEngine.Touch
                {
                    fingerId = id++,
                    phase = Enum.Parse<TouchPhase>(w[0], true),
                    position = new Vector2(n[0], n[1]),
                    deltaPosition = n.Length > 3 ? new Vector2(n[2], n[3]) : Vector2.zero
                });
            }
        }

        /// <summary>"x y [clicks]": a touch that begins and ends, and its mouse events with the click count.</summary>
        static void Tap(string args)
        {
            var n = args.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            var at = new Vector2(n[0], n[1]);
            // GUI events measure y from the top and touches from the bottom, so a tap at (100,
            // 300) gives the mouse position (100, 1620).
            var gui = new Vector2(n[0], ScreenHeight - n[1]);
            // A third number sets the click count, truncated to an int; "x y 2" is a double click.
            int clicks = n.Length > 2 ? (int)n[2] : 1;
            // Began and Ended go in separate frames because each frame clears its input at the
            // end. The touch keeps fingerId 0.
            foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
            {
                Input.FeedTouch(new UnityEngine.Touch { phase = phase, position = at });
                Input.FeedEvent(new Event { type = phase == TouchPhase.Began ? EventType.MouseDown : EventType.MouseUp, mousePosition = gui, clickCount = clicks });
                Engine.Frame();
            }
        }

        static void BuildInit()
        {
            new GameObject("InitMain").AddComponent<InitMain>();
        }

        /// <summary>
        /// The parent is set before SetActive so the object's active-in-hierarchy state follows its
        /// parent.
        /// </summary>
        static GameObject Make(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.SetActive(active);
            return go;
        }

        /// <summary>Sets a field as the Inspector does, whatever its visibility.</summary>
        static void Link(object component, string field, object value)
        {
            // GetField searches only the instance fields the runtime type declares or inherits
            // publicly. A misspelt name gives null there, so SetValue throws and the scene build
            // stops.
            component.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, value);
        }

        static Camera MakeCamera(string name, float depth, bool active, string tag = "Untagged")
        {
            var cam = Make(name, null, active);
            cam.tag = tag;
            var c = cam.AddComponent<Camera>();
            // Enabled cameras on active objects render in depth order, so the video camera (0)
            // renders before the main camera (1) of each pair.
            c.depth = depth;
            return c;
        }

        static void BuildMain()
        {
            // Only the first main and video camera pair starts active; pairs 2 to 4 are made
            // inactive.
            var mainCamera = MakeCamera("Main Camera", 1, true, "MainCamera");
            mainCamera.gameObject.AddComponent<ChooseCameraFliter>();
            var videoCamera = MakeCamera("Video Camera 01", 0, true);
            // The list ends as main1, video1, main2, video2 and so on: index 2k is the main camera
            // and 2k+1 the video camera of pair k+1, the order the assignments to split rely on.
            var cameras = new List<Camera> { mainCamera, videoCamera };
            for (int i = 2; i <= 4; i++)
            {
                cameras.Add(MakeCamera("Main Camera 0" + i, 1, false));
                cameras.Add(MakeCamera("Video Camera 0" + i, 0, false));
            }
            var roots = new GameObject[4];
            var slots = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // Only Glasses 01 starts active, and every root is scaled to 0.01.
                roots[i] = Make("Glasses 0" + (i + 1), null, i == 0);
                roots[i].transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                // Each root gets one slot child, and the slots go in order to both loaders below.
                slots[i] = Make("ParentAddChild0" + (i + 1), roots[i].transform);
            }

            var trackerObject = Make("Tracker");
            // The unzipper shares the tracker's object and is handed to it a few lines below.
            var unzipper = trackerObject.AddComponent<JarUnzipper>();
            trackerObject.AddComponent<MeshRenderer>();
            var tracker = trackerObject.AddComponent<Tracker>();
            var warning = Make("WarningText");
            warning.AddComponent<MeshRenderer>();
            tracker.Unzipper = unzipper;
            tracker.ControllableObjects = roots.Select(r => r.transform).ToArray();
            tracker.CameraViewMaterial = new Material(Shader.Find("Unlit/Texture"));
            tracker.warningText = warning;
            tracker.videoCam = videoCamera;
            var video = Make("VideoQuad");
            video.AddComponent<MeshRenderer>();
            video.AddComponent<VideoController>().Tracker = tracker;

            var bg = Make("BG");
            var container = Make("ContrastNum_Container");
            var labels = new[] { "A", "B", "C", "D" }.Select(n => Make(n + "_Label", container.transform).AddComponent<UILabel>()).ToArray();
            var tools = Make("NGUITools");
            // The same four shaders, in this order, go to both loaders' ShaderArray.
            var shaders = new[] { "Standard", "Standard (Specular setup)", "Sydania/Standard", "Sydania/Standard (Specular setup)" }.Select(Shader.Find).ToArray();
            var occluder = new Material(Shader.Find("Mobile/Occluder"));

            var manager = Make("CSharpManager");
            // Every manager component shares the CSharpManager object, so a message sent to that
            // name reaches each of them that has a matching method.
            var native = manager.AddComponent<Unity2NativeManager>();
            var list = manager.AddComponent<GlassesListManager>();
            var loader = manager.AddComponent<LoadAssetBundleManager>();
            manager.AddComponent<TouchManager>();
            var pictures = manager.AddComponent<TakingPictureManager>();
            var user = manager.AddComponent<UserInfoManager>();
            var pd = manager.AddComponent<DetectionPD>();
            manager.AddComponent<MeasureDataJson>().dalravexTracker = tracker;
            var split = manager.AddComponent<SplitScreenToContrast>();
            manager.AddComponent<AutoGetRecommendSize>().DalravexTracker = tracker;
            // Link sets fields that may not be public; public fields are assigned directly.
            Link(native, "TakingPicture", pictures);
            Link(native, "DalravexTracker", tracker);
            Link(list, "LoadAssetBundle", loader);
            list.BG = bg;
            list.ContrastNum_Container = container;
            list.A_Label = labels[0]; list.B_Label = labels[1]; list.C_Label = labels[2]; list.D_Label = labels[3];
            loader.ParentAddChild01 = slots[0]; loader.ParentAddChild02 = slots[1]; loader.ParentAddChild03 = slots[2]; loader.ParentAddChild04 = slots[3];
            loader.ShaderArray = shaders;
            Link(loader, "occluder_mask", occluder);
            Link(pictures, "NGUIToolsObject", tools);
            Link(pictures, "DalravexTracker", tracker);
            Link(user, "DalravexTracker", tracker);
            Link(user, "TakingPicture", pictures);
            Link(pd, "DalravexTracker", tracker);
            split.MainCamera01 = cameras[0]; split.VideoCamera01 = cameras[1];
            split.MainCamera02 = cameras[2]; split.VideoCamera02 = cameras[3];
            split.MainCamera03 = cameras[4]; split.VideoCamera03 = cameras[5];
            split.MainCamera04 = cameras[6]; split.VideoCamera04 = cameras[7];
            split.GlassesModel02 = roots[1]; split.GlassesModel03 = roots[2]; split.GlassesModel04 = roots[3];

            var anim = Make("LoadAnim").AddComponent<LoadAnim>();
            anim.CatBody = Make("CatBody", anim.transform).AddComponent<UISprite>();
            anim.CatBody.spriteName = "body01";
            anim.PointArr = Enumerable.Range(1, 3).Select(i => Make("Point0" + i, anim.transform)).ToArray();

            var lines = Make("FeatureLines").AddComponent<DrewFeatureLines_Points>();
            lines.DalravexTracker = tracker;
            lines.LineMaterials = new Material(Shader.Find("Hidden/Internal-Colored"));
            // The lines draw with the very Material instance the tracker uses for its camera view.
            lines.BGRMaterials = tracker.CameraViewMaterial;

            var testObject = Make("test");
            var testLoader = testObject.AddComponent<testModel>();
            testObject.AddComponent<test>().LoadAssetBundle = testLoader;
            // The test loader points at the same four slots as the main loader.
            testLoader.ParentAddChild01 = slots[0]; testLoader.ParentAddChild02 = slots[1]; testLoader.ParentAddChild03 = slots[2]; testLoader.ParentAddChild04 = slots[3];
            testLoader.ShaderArray = shaders;

            var database = Make("ItemDatabase").AddComponent<InvDatabase>();
            // Item IDs are indices into this first database's list, so itemIDs 0, 1 and 2 below
            // are Sword, Shield and Helmet.
            foreach (var item in new[] { "Sword", "Shield", "Helmet", "Boots" })
                database.items.Add(new InvBaseItem { name = item, minItemLevel = 1, maxItemLevel = 10 });
            var equipment = Make("Equipment");
            var worn = equipment.AddComponent<InvEquipment>();
            equipment.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 2 };
            Make("RandomItemButton").AddComponent<EquipRandomItem>().equipment = worn;
        }
    }
}
