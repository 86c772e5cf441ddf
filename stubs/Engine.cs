// Stand-in for the Unity engine (not Unity itself): the host's side of the player loop, scenes and
// output, written from what the scripts in src/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames, loads the scenes that the host registers and prints what a player sees and hears.
    /// </summary>
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        public static bool quit;
        internal static bool building;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string nextScene;

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Forgets every object, scene and input, and seeds Random, for a fresh run.
        /// </summary>
        public static void Reset(int seed = 0)
        {
            objects.Clear();
            scripts.Clear();
            scenes.Clear();
            doomed.Clear();
            touching.Clear();
            nextScene = null;
            quit = false;
            Input.Clear();
            Random.InitState(seed);
            Time.deltaTime = 0.02f;
        }

        internal static void LoadScene(string name)
        {
            nextScene = name;
        }

        /// <summary>
        /// Destroys every object of the scene, then builds the named one; its objects wake once the
        /// whole scene is built.
        /// </summary>
        public static void Load(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent is null).ToArray())
            {
                DestroyNow(go);
            }
            touching.Clear();
            Out.WriteLine("scene: " + name);
            building = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                mb.Refresh();
            }
        }

        public static void Quit()
        {
            if (!quit)
            {
                Out.WriteLine("quit");
            }
            quit = true;
        }

        /// <summary>
        /// One frame: Start, Update, trigger checks, LateUpdate, then destruction and a pending
        /// scene load.
        /// </summary>
        public static void Frame()
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.live && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            // Trigger checks run after Update here. In Unity, the physics step and its
            // OnTriggerEnter calls come before Update in each frame.
            Triggers();
            foreach (MonoBehaviour mb in scripts.ToArray())
            {
                if (mb.live && mb.started)
                {
                    Send(mb, "LateUpdate");
                }
            }
            foreach (Object o in doomed.ToArray())
            {
                DestroyNow(o);
            }
            doomed.Clear();
            if (nextScene != null)
            {
                string scene = nextScene;
                nextScene = null;
                Load(scene);
            }
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<T>());
        }

        static void Triggers()
        {
            Collider[] triggers = All<Collider>().Where(c => c.isTrigger).ToArray();
            foreach (CharacterController controller in All<CharacterController>())
            {
                foreach (Collider trigger in triggers)
                {
                    if (trigger.gameObject == controller.gameObject)
                    {
                        continue;
                    }
                    var pair = (controller, trigger);
                    if (!controller.Working || !trigger.Working || !controller.Overlaps(trigger))
                    {
                        touching.Remove(pair);
                        continue;
                    }
                    MonoBehaviour[] receivers = trigger.gameObject.components.OfType<MonoBehaviour>().ToArray();
                    if (touching.Contains(pair) || receivers.Any(r => r.live && !r.started))
                    {
                        continue;
                    }
                    touching.Add(pair);
                    // Only scripts on the trigger's object get OnTriggerEnter here. Unity also
                    // sends it to scripts on the entering object, and it sends OnTriggerStay and
                    // OnTriggerExit, which this stub never sends.
                    foreach (MonoBehaviour mb in receivers.Where(r => r.started))
                    {
                        Send(mb, "OnTriggerEnter", controller);
                    }
                }
            }
        }

        /// <summary>
        /// Calls a message by name, private or public; an exception is printed as Unity logs it.
        /// </summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException;
                Out.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o is object && !doomed.Contains(o))
            {
                doomed.Add(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            GameObject go = o as GameObject;
            List<Component> parts = go is null ? new List<Component> { (Component)o } : go.GetComponentsInChildren<Component>(true).ToList();
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
            {
                mb.dying = true;
                mb.Refresh();
            }
            foreach (MonoBehaviour mb in parts.OfType<MonoBehaviour>())
            {
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (Component c in parts)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    scripts.Remove(mb);
                }
                if (c is Transform t)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            if (go is object)
            {
                go.transform.SetParent(null);
            }
        }

        /// <summary>
        /// Copies a hierarchy with its components; references that point inside it point at the copy.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copied = new List<(MonoBehaviour, MonoBehaviour)>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = Copy(source, source.name + "(Clone)", map, copied);
            copy.transform.SetParent(parent, false);
            if (parent is null)
            {
                copy.transform.position = source.transform.position;
            }
            foreach ((MonoBehaviour from, MonoBehaviour to) in copied)
            {
                // Only public instance fields reach the copy, and plain class values are shared.
                // Unity's Instantiate also copies private fields marked SerializeField and gives
                // serializable class values their own copies.
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(to, Remap(field.GetValue(from), map));
                }
            }
            building = wasBuilding;
            foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>(true))
            {
                mb.Refresh();
            }
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, string name, Dictionary<Object, Object> map, List<(MonoBehaviour, MonoBehaviour)> copied)
        {
            var go = new GameObject(name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform)
                {
                    continue;
                }
                Component n;
                if (c is MonoBehaviour mb)
                {
                    var script = (MonoBehaviour)Activator.CreateInstance(c.GetType());
                    script.enabled = mb.enabled;
                    copied.Add((mb, script));
                    n = script;
                }
                else
                {
                    n = c.Clone();
                }
                go.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                Copy(child.gameObject, child.gameObject.name, map, copied).transform.SetParent(go.transform, false);
            }
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Array array)
            {
                var result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(Remap(array.GetValue(i), map), i);
                }
                return result;
            }
            if (value is System.Collections.IList list)
            {
                var result = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    result.Add(Remap(item, map));
                }
                return result;
            }
            return value;
        }
    }
}
