// A plain stand-in for the Unity engine: the world, the frame loop, coroutines, cloning and
// destruction. Engine is the host's entry: Reset, Prefab and Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped;
        internal bool atEndOfFrame;
        internal float resumeAt;
        internal int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public static class Engine
    {
        /// <summary>
        /// Game time that each frame adds; Time.deltaTime.
        /// </summary>
        public const float DeltaTime = 0.05f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static float time;
        private static int frameCount;

        /// <summary>
        /// Empties the world, so that a scene can be built again from nothing.
        /// </summary>
        public static void Reset()
        {
            roots.Clear();
            routines.Clear();
            pendingDestroy.Clear();
            time = 0f;
            frameCount = 0;
            Input.Reset();
        }

        /// <summary>
        /// A template outside the scene: it and what is put under it get no lifecycle calls, and
        /// its clones join the scene.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.isPrefab = true;
            return g;
        }

        /// <summary>
        /// The scene's root objects in order, hidden ones included.
        /// </summary>
        public static List<GameObject> Roots()
        {
            return roots.FindAll(g => !g.isPrefab);
        }

        /// <summary>
        /// Every active object of the scene, parents before children.
        /// </summary>
        public static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Roots())
            {
                Collect(root, list);
            }
            return list;
        }

        private static void Collect(GameObject g, List<GameObject> list)
        {
            if (g.active)
            {
                list.Add(g);
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Collect(child.gameObject, list);
                }
            }
        }

        /// <summary>
        /// One frame: pending Starts, Updates, coroutines, the end of the frame, pending destroys;
        /// game time moves on by DeltaTime.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            // Each frame adds the fixed DeltaTime, whereas Unity's Time.deltaTime follows the real
            // length of each frame.
            time += DeltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects())
            {
                foreach (Component c in g.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        behaviours.Add(b);
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && Live(b))
                {
                    b.started = true;
                    // A Start that returns IEnumerator is only invoked here and its routine is
                    // dropped, unlike Unity, which runs such a Start as a coroutine.
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && Live(b))
                {
                    // This stub only ever sends Awake, Start and Update, unlike Unity, which also
                    // calls LateUpdate after each frame's Updates, and FixedUpdate, OnEnable and
                    // others.
                    Send(b, "Update");
                }
            }
            StepCoroutines(false);
            StepCoroutines(true);
            foreach (Object o in pendingDestroy.ToArray())
            {
                Remove(o);
            }
            pendingDestroy.Clear();
        }

        private static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.InScene;
        }

        private static void Send(MonoBehaviour b, string message)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            if (method != null)
            {
                try
                {
                    method.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                }
            }
        }

        /// <summary>
        /// Awake, once, for each component that is now in an active part of the scene.
        /// </summary>
        internal static void AwakeAll(GameObject g)
        {
            if (!g.activeInHierarchy || !g.InScene)
            {
                return;
            }
            List<GameObject> list = new List<GameObject>();
            Collect(g, list);
            foreach (GameObject o in list)
            {
                foreach (Component c in o.components.ToArray())
                {
                    if (c is MonoBehaviour b && !b.awoken && o.activeInHierarchy)
                    {
                        b.awoken = true;
                        Send(b, "Awake");
                    }
                }
            }
        }

        internal static void StopHiddenCoroutines()
        {
            foreach (Coroutine co in routines)
            {
                if (!co.owner.gameObject.activeInHierarchy)
                {
                    co.stopped = true;
                }
            }
        }

        /// <summary>
        /// Runs a routine to its next yield and notes what it waits for.
        /// </summary>
        internal static void Resume(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.stopped = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                co.stopped = true;
                return;
            }
            object wait = co.routine.Current;
            co.yieldFrame = frameCount;
            co.atEndOfFrame = wait is WaitForEndOfFrame;
            // Anything else yielded, a Coroutine included, waits for the next frame here, whereas
            // Unity waits for a yielded Coroutine to finish.
            co.resumeAt = wait is WaitForSeconds w ? time + w.seconds : time;
        }

        /// <summary>
        /// Resumes what waits for this point of the frame: the end of the frame, or else (after the
        /// Updates) a frame already past its yield and the time it waits for, less a margin for the
        /// rounding of the summed steps.
        /// </summary>
        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.stopped || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.stopped = true;
                }
                else if (endOfFrame ? co.atEndOfFrame : !co.atEndOfFrame && co.yieldFrame < frameCount && time >= co.resumeAt - 1e-4f)
                {
                    Resume(co);
                }
            }
            routines.RemoveAll(co => co.stopped);
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (immediate)
            {
                Remove(obj);
            }
            else if (!pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        private static void Remove(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject g)
            {
                g.transform.parent = null;
                roots.Remove(g);
                MarkDestroyed(g);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in g.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>
        /// Serialized strings are never null in Unity: a new component gets empty ones.
        /// </summary>
        internal static void SerializerDefaults(Component c)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (f.FieldType == typeof(string) && f.GetValue(c) == null)
                {
                    f.SetValue(c, string.Empty);
                }
            }
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Delegate fields count as serialized here, so Clone copies them, rebound to
                    // the copies. Unity does not serialize delegates, so a copy made by
                    // Instantiate keeps only the field's initial value.
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Copyable(f.FieldType))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool Copyable(Type t)
        {
            return t.IsValueType || t == typeof(string) || t.IsArray
                || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
                || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>
        /// Instantiate: copies the hierarchy under the original's GameObject with its serialized
        /// fields; references inside the hierarchy point at the copies.
        /// </summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, null, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    foreach (FieldInfo f in SerializedFields(from.GetType()))
                    {
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
                    }
                }
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            AwakeAll(copy);
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(source.name);
            g.active = source.active;
            g.transform.parent = parent;
            map[source] = g;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    if (c is RectTransform)
                    {
                        g.AddComponent<RectTransform>();
                    }
                    map[c] = g.transform;
                }
                else
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(n);
                    map[c] = n;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, g.transform, map);
            }
            return g;
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Delegate d)
            {
                return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            object instance = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in SerializedFields(value.GetType()))
            {
                f.SetValue(instance, CopyValue(f.GetValue(value), map));
            }
            return instance;
        }
    }
}
