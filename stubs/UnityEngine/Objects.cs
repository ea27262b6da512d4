// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// MonoBehaviour): only the members that src/ and host/ call. The life cycle and the frames are in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // A missing object reads as false: the scripts write if (GameObject.Find("HUD")).
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
        /// <summary>
        /// Plain reference equality here, whereas Unity's == also treats a destroyed object as
        /// equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !ReferenceEquals(a, b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// The rotation is ignored in this stub, while Unity applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Instantiate(original, position);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            Engine.roots.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get; internal set; } = true;

        // Active in the hierarchy of the loaded scene (prefabs are not in it).
        internal bool Live
        {
            get
            {
                return activeSelf && (transform.parent != null ? transform.parent.gameObject.Live : Engine.roots.Contains(this));
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool wasLive = Live;
            activeSelf = value;
            if (value && Live)
            {
                Engine.Activate(this);
            }
            else if (wasLive && !value)
            {
                Engine.Deactivate(this);
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(System.Type type)
        {
            Component c = (Component)System.Activator.CreateInstance(type);
            c.owner = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// Only an exact name match here; Unity also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        /// <summary>
        /// A tag that matches nothing gives null here, while Unity throws when the tag is not
        /// defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent { get { return parentTransform; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // The host's way to build a hierarchy, as the editor would.
        public void SetParent(Transform newParent)
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.roots.Remove(gameObject);
            }
            parentTransform = newParent;
            newParent.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledNow, started;
        internal readonly List<Engine.Routine> routines = new List<Engine.Routine>();

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { steps = routine };
            routines.Add(r);
            Engine.Step(this, r);
        }
    }
}
