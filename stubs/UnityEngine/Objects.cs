/*
 * Stand-in for the Unity engine's object model: Object (a destroyed object equals null),
 * GameObject, Component, Behaviour and Transform, with Instantiate copying a whole hierarchy.
 * Only the members that the game's scripts call, and the host-side ones marked "Host".
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool Alive => !destroyed;

        static bool IsNull(Object o) => o is null || !o.Alive;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other is Object o ? this == o : other is null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Copies the hierarchy of a GameObject (or of a component's GameObject) into the scene at
        /// the given place. Every component's fields are copied, and references to objects inside
        /// the copied hierarchy are pointed at their copies. Awake and OnEnable run at once.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, copies);
            foreach (var pair in copies)
                if (pair.Value is Component component && !(component is Transform))
                    foreach (FieldInfo field in CopiedFields(component.GetType()))
                        if (field.GetValue(component) is Object target && copies.TryGetValue(target, out Object repointed))
                            field.SetValue(component, repointed);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activated(copy);
            return (T)copies[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            // The copy keeps the source's name, unlike Unity, which adds "(Clone)" to the name of
            // the copied root.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            if (parent != null)
                copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                    continue;
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                // Every instance field is copied by reference, private and unserialized ones
                // included. Unity copies only serialized fields, and gives a serialized list or
                // array its own copy; here the copy shares it with the original.
                foreach (FieldInfo field in CopiedFields(component.GetType()))
                    field.SetValue(clone, field.GetValue(component));
                if (component is Behaviour behaviour)
                    ((Behaviour)clone).enabled = behaviour.enabled;
                copy.Attach(clone);
                copies[component] = clone;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        /// <summary>The fields a component's own class adds; the engine's bookkeeping is left out.</summary>
        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return field;
        }

        /// <summary>Destroys a GameObject with its children: from now on it equals null.</summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.DestroyTree();

        /// <summary>
        /// Like Destroy in this stub, it only acts on a GameObject, and at once. Unity's Destroy
        /// also takes components and waits until after the current Update loop; only
        /// DestroyImmediate acts at once there.
        /// </summary>
        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component).gameObject;
            // A child marks its root as kept, unlike Unity, which keeps only root objects and
            // warns when given a child.
            gameObject.transform.Root.gameObject.keptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        /// <summary>Host: the physics layer, set by the scene builder.</summary>
        public int layer;
        internal bool activeSelf = true;
        internal bool keptOnLoad;
        internal bool prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            Engine.Created(this);
            Attach(transform);
        }

        public GameObject gameObject => this;

        /// <summary>Whether the object and all its parents are active; prefabs never are.</summary>
        public bool active => activeInHierarchy;

        internal bool activeInHierarchy =>
            Alive && activeSelf && (transform.parent is null ? !prefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool before = activeInHierarchy;
            activeSelf = value;
            if (before && !activeInHierarchy)
                foreach (MonoBehaviour behaviour in GetComponentsInTree<MonoBehaviour>(false))
                    behaviour.StopAll();
            else if (!before && activeInHierarchy)
                Engine.Activated(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default;
        }

        /// <summary>This object's component first, then those of its active children.</summary>
        public T GetComponentInChildren<T>()
        {
            foreach (T found in GetComponentsInTree<T>(false))
                return found;
            return default;
        }

        internal List<T> GetComponentsInTree<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found;
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            foreach (Component component in components)
                if (component is T match)
                    found.Add(match);
            foreach (Transform child in transform.children)
                if (includeInactive || child.gameObject.activeSelf)
                    child.gameObject.Collect(found, includeInactive);
        }

        /// <summary>Host: adds a component; outside a scene build, an active object wakes it at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            if (component is MonoBehaviour behaviour)
                Engine.Enable(behaviour);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.Created(component);
        }

        internal void DestroyTree()
        {
            if (destroyed)
                return;
            foreach (MonoBehaviour behaviour in GetComponentsInTree<MonoBehaviour>(true))
                behaviour.StopAll();
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.DestroyTree();
            destroyed = true;
            transform.SetParent(null);
            Engine.Removed(this);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that was never defined gives null here, unlike Unity, which throws for it.
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Active scene objects with the tag, in creation order; prefabs are never found.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.FindAll(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        internal override bool Alive => gameObject is not null && gameObject.Alive;

        public Transform transform => gameObject.transform;

        public string tag
        {
            get => gameObject.tag;
            set => gameObject.tag = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInTree<T>(false).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;

        internal bool isActiveAndEnabled => Alive && enabled && gameObject.activeInHierarchy;
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Quaternion rotation = Quaternion.identity;
        Vector3 eulerAngles;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent => parentTransform;

        /// <summary>Host: the number of children.</summary>
        public int childCount => children.Count;

        internal Transform Root => parentTransform is null ? this : parentTransform.Root;

        internal Vector3 lossyScale => parentTransform is null ? localScale : Scale(parentTransform.lossyScale, localScale);

        /// <summary>World position: the parent's position plus the parent's scale times the local position.</summary>
        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 offset = value - parentTransform.position, scale = parentTransform.lossyScale;
                localPosition = new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
            }
        }

        static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Divide(float value, float by) => by == 0 ? 0 : value / by;

        /// <summary>Moves the transform under a new parent (or none), keeping its world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent is null || !newParent.Alive ? null : newParent;
            parentTransform?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Moves in world space. Unity's Translate moves along the transform's own rotated axes by
        /// default, so the two differ once the object is rotated.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        /// <summary>Rotation is kept but not applied to positions.</summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }
}
