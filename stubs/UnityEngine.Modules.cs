// Plain stand-in for UnityEngine (the Unity engine), part 3 of 3: time, input, settings, the physics,
// rendering and animation components the scripts touch, and the SceneManagement, UI, Video and
// Playables modules. Nothing is drawn, simulated or played: components keep the state that is set
// on them, and clocks run on the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>
    /// Holds what the host sets. The button's down and up last one frame; fingers stay down,
    /// Stationary, until a frame in which they end.
    /// </summary>
    public static class Input
    {
        public static List<Touch> touches = new List<Touch>();
        public static bool clickDown, clickUp, mouseHeld;
        public static float mouseX;
        public static Vector3 mousePosition;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetButtonDown(string buttonName) => buttonName == "Click" && clickDown;
        public static bool GetButtonUp(string buttonName) => buttonName == "Click" && clickUp;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0;

        internal static void EndFrame()
        {
            clickDown = clickUp = false;
            mouseX = 0;
            touches = touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { phase = TouchPhase.Stationary, position = t.position }).ToList();
        }
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, Android, LinuxPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public bool isDone;
        public float progress;
        internal int frame;
        internal int sceneIndex;
    }

    public class Texture2D : Object { }

    public class Material : Object
    {
        public Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider { }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other) => gameObject = other;
    }

    public struct ClothSphereColliderPair
    {
        public SphereCollider first, second;

        public ClothSphereColliderPair(SphereCollider a)
        {
            first = a;
            second = null;
        }

        public override string ToString() => first ? first.name : "null";
    }

    public class Cloth : Component
    {
        public ClothSphereColliderPair[] sphereColliders = new ClothSphereColliderPair[0];
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        // A perspective ray from the camera through a point of a 1920 x 1080 screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var direction = new Vector3((pos.x / 960 - 1) * tan * 1920 / 1080, (pos.y / 540 - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * direction);
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
        public float normalizedTime;
    }

    /// <summary>Keeps its bool parameters and the time of its one clip.</summary>
    public class Animator : Behaviour
    {
        public float clipLength;
        public float time;
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { length = clipLength, normalizedTime = clipLength > 0 ? time / clipLength : 0 };

        private void Update() => time += Time.deltaTime;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>The host registers a builder for each scene, in build order.</summary>
    public static class SceneManager
    {
        public static readonly List<(string name, Action build)> buildScenes = new List<(string, Action)>();
        private static Scene activeScene;
        private static readonly Queue<AsyncOperation> loading = new Queue<AsyncOperation>();

        public static Scene GetActiveScene() => activeScene;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            // Each call queues a load of its own, as Unity does; they end one at a time, in order.
            var operation = new AsyncOperation { progress = 0.9f, frame = Time.frameCount, sceneIndex = sceneBuildIndex };
            loading.Enqueue(operation);
            return operation;
        }

        // A load ends at the end of the frame after the one that asked for it, one a frame.
        internal static void EndFrame()
        {
            if (loading.Count == 0 || loading.Peek().frame >= Time.frameCount) return;
            AsyncOperation done = loading.Dequeue();
            LoadScene(done.sceneIndex);
            done.progress = 1;
            done.isDone = true;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject g in Engine.roots.Where(g => !g.kept).ToArray()) Engine.Kill(g);
            activeScene = new Scene { name = buildScenes[sceneBuildIndex].name };
            Engine.building = true;
            try
            {
                buildScenes[sceneBuildIndex].build();
            }
            finally
            {
                Engine.building = false;
            }
            foreach (GameObject g in Engine.roots.ToArray()) Engine.Wake(g);
            Console.WriteLine("scene: " + activeScene.name);
        }

        internal static void Reset()
        {
            buildScenes.Clear();
            loading.Clear();
            activeScene = default;
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        private float fill = 1;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.Video
{
    public enum VideoAspectRatio { NoScaling, FitVertically, FitHorizontally }

    public class VideoClip : Object
    {
        public double length;
    }

    /// <summary>Plays its clip from the start and reaches the loop point once, at its end.</summary>
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        public VideoAspectRatio aspectRatio;
        public double time;
        private bool ended;

        public event Action<VideoPlayer> loopPointReached;

        private void Update()
        {
            time += Time.deltaTime;
            if (ended || !clip || time < clip.length) return;
            ended = true;
            loopPointReached?.Invoke(this);
        }
    }
}

namespace UnityEngine.Playables
{
    /// <summary>A timeline of a set duration: played on Play, stopped on Stop or at its end.</summary>
    public class PlayableDirector : Behaviour
    {
        public double duration;
        public double time;
        public bool playing;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            playing = true;
            time = 0;
            played?.Invoke(this);
        }

        public void Stop()
        {
            if (!playing) return;
            playing = false;
            time = 0;
            stopped?.Invoke(this);
        }

        private void Update()
        {
            if (playing && (time += Time.deltaTime) >= duration) Stop();
        }
    }
}
