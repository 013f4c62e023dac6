// Stand-in for the Unity engine's static services (Time, Debug, Application, Screen, Input with a
// location device fed by UnityStandIn.Engine.FeedGps, PlayerPrefs, Resources, JsonUtility, GUI,
// Physics, Social): plain, in memory, printing to standard output. Not Unity; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>Simulated: every frame lasts this long (the player and tests may change it).</summary>
        public static float deltaTime { get; set; } = 0.05f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        /// <summary>URLs opened and whether Quit was called, for the player and tests to see.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitCalled { get; private set; }

        /// <summary>The folder from UNITY_PERSISTENT_DATA_PATH, else one under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "FitnessRun");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string loadedLevelName { get { return UnityStandIn.Engine.ActiveScene; } }
        public static AsyncOperation LoadLevelAsync(string name) { return SceneManagement.SceneManager.LoadSceneAsync(name); }
        public static void OpenURL(string url) { OpenedUrls.Add(url); Console.WriteLine("[Application] OpenURL " + url); }
        public static void Quit() { QuitCalled = true; Console.WriteLine("[Application] Quit"); }
        internal static void Reset() { OpenedUrls.Clear(); QuitCalled = false; }
    }

    public enum ScreenOrientation { Portrait, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public int tapCount;
        public Vector2 position;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude, longitude, altitude, horizontalAccuracy, verticalAccuracy;
        public double timestamp;
    }

    /// <summary>The device behind Input.location: Start turns it on; fixes come from Engine.FeedGps.</summary>
    public class LocationDevice
    {
        public bool isEnabledByUser { get; set; } = true;
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        /// <summary>
        /// The status goes straight to Running and both arguments are ignored; in Unity it passes
        /// through Initializing first.
        /// </summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { if (isEnabledByUser) status = LocationServiceStatus.Running; }
        public void Stop() { status = LocationServiceStatus.Stopped; }
        internal void Feed(LocationInfo fix) { lastData = fix; }
    }

    public static class Input
    {
        public static LocationDevice location { get; internal set; } = new LocationDevice();
        public static Touch[] touches { get { return UnityStandIn.Engine.touches.ToArray(); } }
        /// <summary>
        /// This is a fixed zero and GetButton below is a fixed false, where Unity reads the real
        /// pointer and the configured buttons.
        /// </summary>
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetButton(string name) { return false; }
        public static bool GetKeyDown(KeyCode key) { return UnityStandIn.Engine.keysDown.Contains(key); }
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0; }
    }

    /// <summary>In memory; Save writes them as JSON under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The store starts empty on each run because nothing reads PlayerPrefs.json back, whereas
        /// Unity's prefs keep values saved in an earlier run.
        /// </summary>
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(values)); }
        internal static void Clear() { values.Clear(); }
    }

    public static class Resources
    {
        /// <summary>No assets here: a blank placeholder of T named after the path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // This never gives null; Unity returns null for a path that has no asset.
            T asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = path;
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

        /// <summary>Every GameObject or component of type T in the loaded scenes, inactive ones too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in UnityStandIn.Engine.AllObjects())
            {
                if (go is T g) found.Add(g);
                foreach (Component c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }
    }

    /// <summary>Hands on to Newtonsoft.Json with Unity's rule: public and [SerializeField] fields only.</summary>
    public static class JsonUtility
    {
        private class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                // Fields are chosen the same way for every type, and nested custom types are not
                // required to be marked Serializable as Unity requires.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) list.Add(f);
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
    }

    public static class GUI
    {
        /// <summary>
        /// Only the text is recorded in Engine.Labels; the position is ignored and nothing is
        /// drawn.
        /// </summary>
        public static void Label(Rect position, string text) { UnityStandIn.Engine.Labels.Add(text); }
    }

    public struct Ray { public Vector3 origin, direction; }
    public struct RaycastHit { public Collider collider; }

    public static class Physics
    {
        /// <summary>No physics scene here: nothing is ever hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
    }

    public class Collider : Component { }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This finds any active Camera, with no check of the tag or the enabled flag; Unity's main
        /// is the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        /// <summary>
        /// The screen point becomes the ray's origin, and the camera's own placement and projection
        /// are ignored, unlike Unity, which projects the point through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray { origin = position, direction = Vector3.forward }; }
    }

    public static class Social
    {
        /// <summary>
        /// The local user is always unauthenticated here, whatever the platform would report.
        /// </summary>
        private class LocalUser : ILocalUser { public bool authenticated { get { return false; } } }
        public static ILocalUser localUser { get; } = new LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser { bool authenticated { get; } }
}
