// Stand-in for the Unity engine (UnityEngine), not the engine itself: it holds only the members
// that src/ calls, and Engine runs the scripts frame by frame as the engine does. Nothing is drawn
// or played.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private const float deltaTime = 0.02f;

        // The scenes that SceneManager.LoadScene can load, each built anew by its function.
        public static readonly Dictionary<string, Func<GameObject[]>> Scenes = new Dictionary<string, Func<GameObject[]>>();
        public static List<GameObject> Objects = new List<GameObject>();
        public static string SceneName;
        internal static string sceneToLoad;

        private static int frame;
        private static List<(MonoBehaviour owner, IEnumerator body, int resume)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        private static Dictionary<GameObject, int> doomed = new Dictionary<GameObject, int>();
        private static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

        public static void Load(string name)
        {
            sceneToLoad = null;
            SceneName = name;
            Objects = new List<GameObject>(Scenes[name]());
            routines.Clear();
            doomed.Clear();
            contacts.Clear();
        }

        // One frame, with the given keys held.
        public static void Step(params KeyCode[] keys)
        {
            frame++;
            Input.down = keys.Except(Input.held).ToArray();
            Input.held = keys;

            MonoBehaviour[] fresh = Behaviours(Objects, false);
            Array.ForEach(fresh, b => b.started = true);
            // Awake and Start both wait for the next Step here, unlike Unity, which calls Awake as
            // soon as an object is instantiated or its scene loads.
            Send(fresh, "Awake");
            Send(fresh, "Start");
            Send(Behaviours(Objects, true), "FixedUpdate");

            foreach (GameObject o in Objects.Where(o => o.GetComponent<Rigidbody2D>() != null))
            {
                // Velocity alone moves a body here, with no gravity, unlike a Unity Rigidbody2D,
                // whose default gravity scale pulls it down.
                o.transform.position += o.GetComponent<Rigidbody2D>().velocity * deltaTime;
            }
            GameObject[] bodies = Objects.Where(o => o.GetComponent<Collider2D>() != null).ToArray();
            HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Length; i++)
            {
                for (int j = i + 1; j < bodies.Length; j++)
                {
                    Transform a = bodies[i].transform, b = bodies[j].transform;
                    // Any two overlapping colliders each get OnTriggerEnter2D here, with no
                    // trigger flag or Rigidbody2D needed, unlike Unity, which sends it only when
                    // one collider is a trigger and a Rigidbody2D takes part.
                    if (Overlap(a.position, a.localScale, b.position, b.localScale) && touching.Add((a.gameObject, b.gameObject)) && !contacts.Contains((a.gameObject, b.gameObject)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
                        Send(b.gameObject, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
                    }
                }
            }
            contacts = touching;

            Send(Behaviours(Objects, true), "Update");
            foreach (var routine in routines.Where(r => r.resume <= frame).ToArray())
            {
                routines.Remove(routine);
                Run(routine.owner, routine.body);
            }

            // The camera's view: x from -9 to 9, y from -5 to 5.
            foreach (SpriteRenderer renderer in Objects.Select(o => o.GetComponent<SpriteRenderer>()).Where(r => r != null).ToArray())
            {
                bool visible = Overlap(renderer.transform.position, renderer.transform.localScale, Vector3.zero, new Vector3(18, 10));
                if (renderer.wasVisible && !visible)
                {
                    Send(renderer.gameObject, "OnBecameInvisible");
                }
                renderer.wasVisible = visible;
            }

            foreach (GameObject o in doomed.Where(d => d.Value <= frame).Select(d => d.Key).ToArray())
            {
                doomed.Remove(o);
                Objects.Remove(o);
                routines.RemoveAll(r => r.owner.gameObject == o);
            }
            if (sceneToLoad != null)
            {
                Load(sceneToLoad);
            }
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position)
        {
            GameObject copy = original.Copy();
            copy.transform.position = position;
            Objects.Add(copy);
            return copy;
        }

        internal static void Destroy(GameObject obj, float t)
        {
            int at = frame + (int)Math.Round(t / deltaTime);
            if (!doomed.TryGetValue(obj, out int earlier) || at < earlier)
            {
                doomed[obj] = at;
            }
        }

        // Runs a coroutine to its next yield, and keeps it until the frame its wait runs out.
        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            if (body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                routines.Add((owner, body, frame + (wait == null ? 1 : (int)Math.Round(wait.seconds / deltaTime))));
            }
        }

        // Boxes of 1 by 1 scaled by size, centred on their positions.
        private static bool Overlap(Vector3 p, Vector3 pSize, Vector3 q, Vector3 qSize)
        {
            // Every collider is an axis-aligned box the size of its scale here, unlike Unity,
            // which uses each collider's own shape and size.
            return Math.Abs(p.x - q.x) * 2 < pSize.x + qSize.x && Math.Abs(p.y - q.y) * 2 < pSize.y + qSize.y;
        }

        private static MonoBehaviour[] Behaviours(IEnumerable<GameObject> objects, bool started)
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.started == started).ToArray();
        }

        private static void Send(GameObject o, string message, params object[] args)
        {
            Send(Behaviours(new[] { o }, true), message, args);
        }

        // Messages are found by name, private or not.
        private static void Send(MonoBehaviour[] behaviours, string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    public class GameObject
    {
        public string name, tag;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// The second argument is a tag here. In Unity it lists component types to add.
        /// </summary>
        public GameObject(string name, string tag = "Untagged")
        {
            this.name = name;
            this.tag = tag;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        internal GameObject Copy()
        {
            // The copy keeps the original's name, unlike Unity, which appends (Clone) to it.
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = components.Select(c => c.CopyTo(copy)).ToList();
            return copy;
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        /// <summary>
        /// The rotation is ignored here; Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position);
        public static void Destroy(GameObject obj, float t = 0) => Engine.Destroy(obj, t);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity;
    }

    public class Collider2D : Component
    {
    }

    public class SpriteRenderer : Component
    {
        /// <summary>
        /// The colour starts as all zeros here, unlike Unity's SpriteRenderer, which starts white.
        /// </summary>
        public Color color;
        internal bool wasVisible;
    }

    // There is no sound to play.
    public class AudioSource : Component
    {
        public float pitch;
        public void Play() { }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }

    public enum KeyCode
    {
        A,
        D,
        Space
    }

    public static class Input
    {
        internal static KeyCode[] held = { }, down = { };

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        // Set by Quit: the example's run ends on it, and a test can read it.
        public static bool quitRequested;

        public static void Quit() => quitRequested = true;
    }

    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header) { }
    }
}
