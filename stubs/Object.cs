// A plain stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// A destroyed object compares equal to null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation);
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, false);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.Destroy(obj, true);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        // A template outside the scene (set on its root): no lifecycle calls.
        internal bool isPrefab;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.roots.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        internal bool InScene
        {
            get { return transform.parentT == null ? !isPrefab : transform.parentT.gameObject.InScene; }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                transform = t;
            }
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                // UI objects carry a RectTransform in the place of the Transform.
                RectTransform rt = new RectTransform();
                transform.MoveTo(rt);
                components.Remove(transform);
                Attach(rt);
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Engine.SerializerDefaults(c);
            Engine.AwakeAll(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            if (value)
            {
                Engine.AwakeAll(this);
            }
            else
            {
                Engine.StopHiddenCoroutines();
            }
        }

        /// <summary>
        /// The first active object in the scene with this name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.SceneObjects())
            {
                if (g.name == name)
                {
                    return g;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Here this is a plain field, so switching it calls no OnEnable or OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield at once; on a hidden object it logs an error and runs
        /// nothing.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine);
            Engine.Resume(co);
            Engine.routines.Add(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.stopped = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.routines)
            {
                if (co.owner == this)
                {
                    co.stopped = true;
                }
            }
        }
    }

    public class Transform : Component
    {
        [SerializeField]
        private Vector3 localPos;
        [SerializeField]
        private Quaternion localRot = Quaternion.identity;
        [SerializeField]
        private Vector3 localScl = Vector3.one;

        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value.x, value.y, value.z); }
        }

        public Vector3 position
        {
            // Scale is folded in per axis through lossyScale. Under a rotated ancestor with
            // non-uniform scale, this can give a different point than Unity, which applies the
            // full parent matrix. The property also has no setter here, unlike Unity's.
            get { return parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
        }

        private Vector3 lossyScale
        {
            get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
        }

        /// <summary>
        /// Setting the parent keeps the world position, rotation and scale, as Unity's does.
        /// </summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                Vector3 worldScl = lossyScale;
                if (parentT != null)
                {
                    parentT.children.Remove(this);
                }
                else
                {
                    Engine.roots.Remove(gameObject);
                }
                parentT = value;
                if (value != null)
                {
                    value.children.Add(this);
                    Quaternion back = Quaternion.Inverse(value.rotation);
                    Vector3 scl = value.lossyScale;
                    Vector3 unscale = new Vector3(1f / scl.x, 1f / scl.y, 1f / scl.z);
                    localPos = Vector3.Scale(unscale, back * (worldPos - value.position));
                    localRot = back * worldRot;
                    localScl = Vector3.Scale(unscale, worldScl);
                }
                else
                {
                    Engine.roots.Add(gameObject);
                    localPos = worldPos;
                    localRot = worldRot;
                    localScl = worldScl;
                }
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException here, where
            // Unity throws a UnityException.
            return children[index];
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void LookAt(Transform target)
        {
            Quaternion look = Quaternion.LookRotation(target.position - position);
            localRot = parentT == null ? look : Quaternion.Inverse(parentT.rotation) * look;
        }

        /// <summary>
        /// Hands place, values and children over to the transform that replaces this one.
        /// </summary>
        internal void MoveTo(Transform other)
        {
            other.localPos = localPos;
            other.localRot = localRot;
            other.localScl = localScl;
            other.parentT = parentT;
            other.children = children;
            if (parentT != null)
            {
                parentT.children[parentT.children.IndexOf(this)] = other;
            }
            foreach (Transform child in children)
            {
                child.parentT = other;
            }
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These are plain fields in this stub, so setting them moves or sizes nothing. In Unity
        /// they are properties that drive the rect layout.
        /// </summary>
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}
