// Stand-in for the Unity engine (not Unity itself): objects, components, scripts and transforms,
// written from what the scripts in src/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// A destroyed object equals null and tests false, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is object && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
            {
                return !a && !b;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Components of every object in the scene, with the inactive ones if asked.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Component
        {
            return Engine.All<T>().Where(c => includeInactive || c.gameObject.activeInHierarchy).ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Instantiate(original, parent);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal bool activeSelf_ = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return activeSelf_; }
            internal set { activeSelf_ = value; }
        }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf_ && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            activeSelf_ = value;
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
            {
                mb.Refresh();
            }
        }

        /// <summary>
        /// The first active object of that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Compares the whole name only, while Unity reads a name that contains a slash as a
            // path through the hierarchy.
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is Transform t)
            {
                transform = t;
            }
            if (c is MonoBehaviour mb)
            {
                Engine.scripts.Add(mb);
            }
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            if (c is MonoBehaviour mb)
            {
                // Unity's serializer leaves public lists, arrays and strings empty, not null.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (field.GetValue(mb) != null)
                    {
                        continue;
                    }
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(mb, "");
                    }
                    else if (field.FieldType.IsArray)
                    {
                        field.SetValue(mb, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    }
                    else if (typeof(IList).IsAssignableFrom(field.FieldType))
                    {
                        field.SetValue(mb, Activator.CreateInstance(field.FieldType));
                    }
                }
            }
            Attach(c);
            (c as MonoBehaviour)?.Refresh();
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// Depth first, this object first; only active objects unless includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is object; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// An engine component's copy for Instantiate.
        /// </summary>
        internal virtual Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.destroyed = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                enabled_ = value;
                (this as MonoBehaviour)?.Refresh();
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabled_ && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;
        internal bool dying;

        /// <summary>
        /// Sends Awake the first time the object is active, and OnEnable or OnDisable as the
        /// script turns on or off; a scene being built waits until it is whole.
        /// </summary>
        internal void Refresh()
        {
            if (Engine.building || destroyed)
            {
                return;
            }
            if (gameObject.activeInHierarchy && !awoken && !dying)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            bool now = isActiveAndEnabled && awoken && !dying;
            if (now && !live)
            {
                live = true;
                Engine.Send(this, "OnEnable");
            }
            else if (!now && live)
            {
                live = false;
                Engine.Send(this, "OnDisable");
            }
        }
    }

    /// <summary>
    /// A child's position is its parent's position plus its localPosition; rotation and scale
    /// don't move children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent is null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent is null ? value : value - parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Mathf.Repeat(value.x, 360), Mathf.Repeat(value.y, 360), Mathf.Repeat(value.z, 360)); }
        }

        public Transform root
        {
            get { return parent is null ? this : parent.root; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            // Keeps only the world position when worldPositionStays is set, while Unity also keeps
            // the world rotation and scale.
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
            {
                mb.Refresh();
            }
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        public void Rotate(Vector3 axis, float angle)
        {
            // Adds axis times angle straight onto the Euler angles, while Unity composes a
            // rotation about the axis, so the two can give different results once more than one
            // angle is nonzero.
            localEulerAngles += axis * angle;
        }

        /// <summary>
        /// Turns the forward axis toward the target: a pitch about x and a heading about y.
        /// </summary>
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float flat = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            localEulerAngles = new Vector3(-Mathf.Atan2(d.y, flat) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        internal Vector3 forward
        {
            get
            {
                float pitch = euler.x * Mathf.Deg2Rad, yaw = euler.y * Mathf.Deg2Rad;
                return new Vector3(Mathf.Cos(pitch) * Mathf.Sin(yaw), -Mathf.Sin(pitch), Mathf.Cos(pitch) * Mathf.Cos(yaw));
            }
        }

        internal Vector3 right
        {
            get { return new Vector3(Mathf.Cos(euler.y * Mathf.Deg2Rad), 0, -Mathf.Sin(euler.y * Mathf.Deg2Rad)); }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Reads and writes only x and y of localPosition, keeping z, while in Unity the anchored
        /// position is measured from the anchors and pivot and matches localPosition only in the
        /// centered case.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
