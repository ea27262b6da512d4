// Stand-in for the Unity player loop: scene loading by registered builders, Awake/OnEnable/Start/
// FixedUpdate/Update/OnDisable, coroutines on scaled time, agents, contacts and Instantiate. Engine itself
// is the stand-in's own entry for the host and the tests (register a scene, run frames, press a key, list
// objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal class Routine
        {
            public IEnumerator steps;
            public double resumeAt;
            public int frame;
            public bool dead;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();
        static bool building;
        static string pendingLoad;
        static int frame;
        static double time;

        public static string LoadedLevel { get; private set; }
        // Exceptions thrown by the scripts: logged and counted, as the player logs them and goes on.
        public static int Errors { get; private set; }

        public static void Register(string scene, Action builder)
        {
            builders[scene] = builder;
        }

        // Starts a new run: no scene, no saved prefs, time at 0.
        public static void Reset()
        {
            Unload();
            PlayerPrefs.values.Clear();
            keysPressed.Clear();
            pendingLoad = null;
            Time.timeScale = 1;
            Errors = 0;
        }

        // A prefab that the builder makes is kept out of the scene.
        public static GameObject Prefab(GameObject root)
        {
            roots.Remove(root);
            return root;
        }

        public static void Press(KeyCode key)
        {
            keysPressed.Add(key);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }

        // The active objects of the loaded scene, parents before children.
        public static List<GameObject> Live()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                Collect(root, all, false);
            }
            return all;
        }

        static void Collect(GameObject g, List<GameObject> all, bool childrenFirst)
        {
            if (!g.activeSelf)
            {
                return;
            }
            if (!childrenFirst)
            {
                all.Add(g);
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Collect(child.gameObject, all, childrenFirst);
            }
            if (childrenFirst)
            {
                all.Add(g);
            }
        }

        public static void LoadLevel(string scene)
        {
            if (LoadedLevel == null)
            {
                Load(scene);
            }
            else
            {
                pendingLoad = scene;
            }
        }

        static void Load(string scene)
        {
            Unload();
            LoadedLevel = scene;
            Console.WriteLine("== scene " + scene);
            building = true;
            builders[scene]();
            building = false;
            foreach (GameObject root in roots.ToList())
            {
                if (root.Live)
                {
                    Activate(root);
                }
            }
        }

        static void Unload()
        {
            foreach (GameObject root in roots.ToList())
            {
                Deactivate(root);
            }
            roots.Clear();
            LoadedLevel = null;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
        }

        public static void Frame()
        {
            frame++;
            // Each frame adds a fixed 0.02 seconds times timeScale, where Unity's deltaTime
            // follows the real length of the frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            keysDown.Clear();
            keysDown.UnionWith(keysPressed);
            keysPressed.Clear();
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending.Where(b => b.gameObject.Live))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                // FixedUpdate runs exactly once per frame here; Unity calls it zero or more times
                // per frame to keep its own fixed step.
                Call(b, "FixedUpdate");
            }
            foreach (NavMeshAgent agent in Live().SelectMany(g => g.components.OfType<NavMeshAgent>()).ToList())
            {
                agent.Move(Time.deltaTime);
            }
            Contacts();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                Call(b, "Update");
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (Routine r in b.routines.ToList())
                {
                    if (frame > r.frame && time + 1e-6 >= r.resumeAt && !r.dead && b.gameObject.Live)
                    {
                        Step(b, r);
                    }
                }
            }
            keysDown.Clear();
            if (pendingLoad != null)
            {
                string scene = pendingLoad;
                pendingLoad = null;
                Load(scene);
            }
        }

        internal static void Step(MonoBehaviour b, Routine r)
        {
            bool more = false;
            try
            {
                more = r.steps.MoveNext();
            }
            catch (Exception e)
            {
                Log(b, "coroutine", e);
            }
            if (!more || r.dead)
            {
                b.routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.steps.Current as WaitForSeconds;
            r.frame = frame;
            // Any other yielded value, a Coroutine from StartCoroutine included, resumes on the
            // next frame here, where Unity waits for that coroutine to finish.
            r.resumeAt = time + (wait != null ? wait.seconds : 0);
        }

        static void Contacts()
        {
            List<GameObject> live = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                // Children first: a hand or weapon collider meets a body before the body does.
                Collect(root, live, true);
            }
            List<Collider> colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    // Enter messages go out on every frame that two colliders overlap, not only on
                    // the first as in Unity, and no Rigidbody is needed on either side, unlike
                    // Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        // The Collision passed carries no contacts, other collider or velocity,
                        // unlike the one Unity fills in.
                        Send(a.gameObject, "OnCollisionEnter", new Collision());
                        Send(b.gameObject, "OnCollisionEnter", new Collision());
                    }
                }
            }
        }

        static void Send(GameObject g, string message, object argument)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.awoken && g.Live)
                {
                    Call(b, message, argument);
                }
            }
        }

        static void Call(MonoBehaviour b, string name, params object[] args)
        {
            if (b.gameObject.Live)
            {
                Invoke(b, name, args);
            }
        }

        static void Invoke(MonoBehaviour b, string name, params object[] args)
        {
            (Type, string) key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = methods[key] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Log(b, name, e.InnerException);
            }
        }

        static void Log(MonoBehaviour b, string where, Exception e)
        {
            Errors++;
            Console.WriteLine("Exception in " + b.GetType().Name + "." + where + ": " + e);
        }

        // Awake once, then OnEnable, for each script of an object that has just become active.
        internal static void Activate(GameObject g)
        {
            if (building || !g.Live)
            {
                return;
            }
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (!b.enabledNow && g.Live)
                {
                    b.enabledNow = true;
                    Call(b, "OnEnable");
                }
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Activate(child.gameObject);
            }
        }

        // An object that goes inactive, or is unloaded with its scene, gets OnDisable and loses its
        // coroutines.
        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabledNow)
                {
                    b.enabledNow = false;
                    Invoke(b, "OnDisable");
                }
                b.routines.ForEach(r => r.dead = true);
                b.routines.Clear();
            }
            foreach (Transform child in g.transform.children)
            {
                Deactivate(child.gameObject);
            }
        }

        // Copies a prefab's hierarchy with its components into the scene; references inside it point
        // at the copies.
        internal static Object Instantiate(Object original, Vector3 position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, null, copies);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    // Private fields are copied too, where Unity's Instantiate copies only
                    // serialized fields. Fields declared on Component and MonoBehaviour are
                    // skipped, so the copy starts unawoken and has no coroutines.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), copies));
                    }
                }
            }
            Activate(copy);
            return copies[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.activeSelf = source.activeSelf;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.SetParent(parent);
            }
            foreach (Component c in source.components.Skip(1))
            {
                copies[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object o && copies.TryGetValue(o, out Object copy))
            {
                return copy;
            }
            if (value is Object[] array)
            {
                Array remapped = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    remapped.SetValue(Remap(array[i], copies), i);
                }
                return remapped;
            }
            // An array whose type is not an Object array, such as Vector3[], is passed through as
            // the same instance, so the prefab and the copy share it, whereas Unity gives the copy
            // its own array.
            return value;
        }
    }
}
