// Stand-in for the Unity engine: the host side that plays the engine's part. It holds the scene's
// objects, steps frames, presses a key, clicks a toolbar button and records the scene asked for.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float frame = 0.125f;
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> doomed = new List<Object>();
        internal static List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static KeyCode? key;
        internal static int click = -1;
        public static string[] toolbar;
        public static object scene;
        public static bool quit;

        // A new scene: no objects, no pending Invokes, no scene asked for.
        public static void Clear()
        {
            objects.Clear();
            doomed.Clear();
            invokes.Clear();
            scene = null;
        }

        // Loads PlayerPrefs from the file and saves them there; null keeps them in memory only.
        public static void UsePrefs(string path)
        {
            PlayerPrefs.file = path;
            PlayerPrefs.values.Clear();
            if (File.Exists(path))
                foreach (var pair in File.ReadAllLines(path).Select(line => line.Split('=')))
                    PlayerPrefs.values[pair[0]] = int.Parse(pair[1]);
        }

        internal static void Load(object name)
        {
            scene = name;
            Debug.Log("LoadScene " + name);
        }

        public static void Press(KeyCode k) => key = k;
        public static void Click(int button) => click = button;

        // Takes the object and its children out of the scene, as a prefab to Instantiate.
        public static GameObject Prefab(GameObject g)
        {
            foreach (var t in g.transform.GetComponentsInChildren<Transform>())
                objects.Remove(t.gameObject);
            return g;
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            var g = new GameObject(original.name) { tag = original.tag };
            g.SetActive(original.activeSelf);
            g.transform.parent = parent;
            g.transform.position = original.transform.position;
            foreach (var c in original.components.Skip(1))
                g.Add(c.Copy());
            foreach (var t in original.transform.children)
                Copy(t.gameObject, g.transform);
            return g;
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += frame)
                Step();
        }

        // One frame: Start for each behaviour not yet started, then Update and OnGUI, then the
        // Invokes that are due, then the Destroys.
        public static void Step()
        {
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var method in new[] { "Update", "OnGUI" })
                foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
                    b.Call(method);
            for (int i = 0; i < invokes.Count; i++)
            {
                var (b, method, time) = invokes[i];
                if (time <= Time.time)
                {
                    invokes.RemoveAt(i--);
                    if (!b.destroyed)
                        b.Call(method);
                }
            }
            foreach (var o in doomed)
                Remove(o);
            doomed.Clear();
            key = null;
            click = -1;
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                objects.Remove(g);
                g.transform.parent = null;
                foreach (var part in g.components)
                    part.destroyed = true;
                foreach (var t in g.transform.children.ToList())
                    Remove(t.gameObject);
            }
        }
    }
}
