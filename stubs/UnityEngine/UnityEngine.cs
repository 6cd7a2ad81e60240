// Stand-in for the Unity engine: only the members that the scripts, the other stand-ins and the example call.
// Unity is not on these machines; Engine runs the frames that the engine would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using SkiaSharp;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }

        /// <summary>
        /// Destroys at once, children first, and only GameObjects, since the argument is cast.
        /// Unity delays destruction until after the current Update loop and can also destroy a
        /// single component.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform) {
                Destroy(child.gameObject);
            }
            go.SendMessage("OnDestroy");
            go.transform.parent = null;
            Engine.behaviours.RemoveAll(b => b.gameObject == go);
        }

        public static GameObject Instantiate(GameObject original) {
            // The copy keeps the original's name, while Unity's Instantiate adds a (Clone) suffix.
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            foreach (Component c in original.components.Skip(1)) {
                copy.Add(c.Copy());
            }
            foreach (Transform child in original.transform) {
                Instantiate(child.gameObject).transform.parent = copy.transform;
            }
            return copy;
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf = true;

        public GameObject(string name) {
            this.name = name;
            transform = (Transform)Add(new Transform());
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag; Unity also sends OnEnable or OnDisable to the behaviours.
        /// </summary>
        public void SetActive(bool value) {
            activeSelf = value;
        }

        internal Component Add(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour) {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component, new() {
            return (T)Add(new T());
        }

        public T GetComponent<T>() {
            return GetComponents<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() {
            return components.OfType<T>().ToArray();
        }

        // Calls the method of that name, public or not, on each behaviour of this GameObject.
        public void SendMessage(string methodName) {
            foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) {
                MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // A missing method is skipped silently, while Unity's SendMessage logs an error by
                // default when nothing receives it.
                if (m != null) {
                    m.Invoke(b, null);
                }
            }
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal Component Copy() {
            return (Component)MemberwiseClone();
        }

        public T GetComponent<T>() {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() {
            return gameObject.GetComponents<T>();
        }

        public void SendMessage(string methodName) {
            gameObject.SendMessage(methodName);
        }
    }

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        List<Transform> children = new List<Transform>();
        public Vector3 localPosition;

        public Transform parent {
            get { return parentTransform; }
            set {
                if (parentTransform != null) {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null) {
                    value.children.Add(this);
                }
            }
        }

        // A copy of the children, so that a loop may destroy or move them.
        public IEnumerator GetEnumerator() {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            if (routine.MoveNext()) {
                Engine.coroutines.Add(routine);
            }
        }

        public static void print(object message) {
            Debug.Log(message);
        }
    }

    // The engine's part: runs the frames and takes the keys that the host presses.
    public static class Engine {
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<IEnumerator> coroutines = new List<IEnumerator>();
        static HashSet<string> pressed = new HashSet<string>();
        internal static HashSet<string> down = new HashSet<string>();

        public static IEnumerable<T> Active<T>() {
            return behaviours.Where(b => b.gameObject.activeInHierarchy).OfType<T>();
        }

        public static void Reset() {
            behaviours.Clear();
            coroutines.Clear();
            pressed.Clear();
            Time.time = 0;
            Time.timeScale = 1;
        }

        public static void Press(string key) {
            pressed.Add(key);
        }

        public static void Frame() {
            down = pressed;
            pressed = new HashSet<string>();
            foreach (MonoBehaviour b in Active<MonoBehaviour>().Where(b => !b.started).ToArray()) {
                b.started = true;
                // Awake and Start come together in an object's first active frame. Unity calls
                // Awake at load or activation, ahead of every Start.
                b.SendMessage("Awake");
                b.SendMessage("Start");
            }
            foreach (MonoBehaviour b in Active<MonoBehaviour>().ToArray()) {
                b.SendMessage("Update");
            }
            // Each coroutine resumes every frame, whatever it yielded; Unity would wait for a
            // WaitForSeconds or a WWW before resuming.
            foreach (IEnumerator c in coroutines.ToArray()) {
                if (!c.MoveNext()) {
                    coroutines.Remove(c);
                }
            }
            // Each frame is a fixed 1/60 s; Unity measures real elapsed time.
            Time.unscaledDeltaTime = 1f / 60;
            Time.time += Time.unscaledDeltaTime * Time.timeScale;
        }

        public static void Run(float seconds) {
            for (int n = 0; n < (int)(seconds * 60); n++) {
                Frame();
            }
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public class Mesh : Object { }
    public class Texture2D : Object { }
    public class AudioClip : Object { }

    public static class Time {
        public static float time, timeScale = 1, unscaledDeltaTime;
    }

    public static class Application {
        public static int targetFrameRate;
        /// <summary>
        /// Returns the current folder; Unity gives a per-application folder for user data.
        /// </summary>
        public static string persistentDataPath { get { return Directory.GetCurrentDirectory(); } }

        public static void OpenURL(string url) {
            // Only logs the URL; Unity opens it in the browser.
            Debug.Log("OpenURL: " + url);
        }

        // No renderer here: a blank PNG of the screen's size.
        public static void CaptureScreenshot(string filename) {
            using (SKBitmap bitmap = new SKBitmap(Screen.width, Screen.height))
            using (FileStream file = File.Create(filename)) {
                bitmap.Erase(SKColors.Black);
                bitmap.Encode(file, SKEncodedImageFormat.Png, 100);
            }
        }
    }

    public static class Screen {
        public static int width, height;

        public static void SetResolution(int width, int height, bool fullscreen) {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Input {
        public static bool GetKeyDown(string name) {
            return Engine.down.Contains(name);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs {
        static string path { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Load() {
            if (!File.Exists(path)) {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
        }

        public static int GetInt(string key, int defaultValue) {
            string value;
            return Load().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value) {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class WWWForm {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // A real HTTP request, done at once: a yielded WWW is already done.
    public class WWW {
        static HttpClient client = new HttpClient();
        public string text = "";
        public string error;

        public WWW(string url) : this(url, null) {
        }

        public WWW(string url, WWWForm form) {
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null) {
                request.Content = new FormUrlEncodedContent(form.fields);
            }
            try {
                HttpResponseMessage response = client.Send(request);
                text = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (!response.IsSuccessStatusCode) {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (HttpRequestException e) {
                error = e.Message;
            }
        }
    }
}
