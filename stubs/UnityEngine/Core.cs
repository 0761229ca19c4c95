// Stand-in for Unity's engine (UnityEngine), which doesn't run here: objects, components and
// their lifecycle, as shared/design.md describes. Only the members that the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        private static int count;
        internal readonly int id = ++count;
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object is false and == null, as in Unity.
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aLive = a, bLive = b;
            return aLive && bLive ? ReferenceEquals(a, b) : aLive == bLive;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Copies the object (or the component's object) with its components' public field values,
        // as Unity serializes them, the others as newly made; children aren't copied. Returns the
        // copy of what it was given.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Values are copied as they stand, so an array stays shared with the source
                    // and a reference to the source's own object or components still points there;
                    // Unity gives the copy its own arrays and points such references at the copy.
                    field.SetValue(clone, field.GetValue(component));
                }
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            Player.Wake(copy);
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            (obj as GameObject).toDestroy = true;
        }

        /// <summary>
        /// A component passed here fails at the cast, while Unity keeps that component's whole
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject).kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool toDestroy;
        internal bool kept;

        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Player.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Player.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        internal bool awake, started;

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

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // Positions are relative to the parent's position; rotation and scale are the object's own.
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 outer = parent == null ? new Vector3(1, 1, 1) : parent.lossyScale;
                return new Vector3(outer.x * localScale.x, outer.y * localScale.y, outer.z * localScale.z);
            }
        }

        // Keeps the world position and scale, as Unity does.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                Vector3 scale = lossyScale;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
                Vector3 outer = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                localScale = new Vector3(scale.x / outer.x, scale.y / outer.y, scale.z / outer.z);
            }
        }

        // Looks at direct children only.
        public Transform Find(string name)
        {
            // A name with a slash is matched whole here, while Unity reads it as a path down the
            // hierarchy.
            return children.FirstOrDefault(child => child.name == name);
        }
    }
}
