// Stand-in for the Unity engine's object model: Object, GameObject, components, behaviours and
// transforms, living in the one scene that Host keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Gone(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Gone(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && Gone(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Returns only the name here; Unity's ToString also adds the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        /// <summary>
        /// Destruction here happens at once and calls neither OnDisable nor OnDestroy; Unity defers
        /// it to the end of the frame and calls both. Destroying a component here only removes it
        /// from its GameObject, without stopping its coroutines.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (Gone(o)) return;
            if (o is GameObject go) go.DestroyTree();
            else if (o is Component c) c.gameObject.RemoveComponent(c);
            else o.destroyed = true;
        }

        /// <summary>Copies a GameObject (children and components), or a component's GameObject; the copy is named "(Clone)".</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (Gone(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            // An original that is neither a GameObject nor a Component fails this cast with
            // InvalidCastException; Unity copies other objects too.
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            GameObject copy = source.CloneTree(null);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.ActivateTree();
            return original is Component oc ? copy.GetComponents<Component>()[source.IndexOf(oc)] : copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        bool selfActive = true;
        /// <summary>
        /// Any string is accepted here, and FindGameObjectsWithTag returns an empty array for an
        /// unknown tag; Unity throws for tags not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] types) : this(name, false, types) { }
        internal GameObject(string name, bool asset, params Type[] types)
        {
            this.name = name;
            this.asset = asset;
            AttachComponent(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            if (!asset) Host.objects.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && !asset && selfActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        void AttachComponent(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (activeInHierarchy && c is MonoBehaviour b) b.Activate();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.destroyed = true;
        }

        internal int IndexOf(Component c) => components.IndexOf(c);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// This searches inactive objects too, the object itself included; Unity skips them unless
        /// includeInactive is passed.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }
        internal IEnumerable<Component> Components => components.ToArray();

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            if (!was && activeInHierarchy) ActivateTree();
            else if (was && !activeInHierarchy) DeactivateTree();
        }

        /// <summary>Awake for behaviours not yet awake, then OnEnable, down the tree.</summary>
        internal void ActivateTree()
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!activeInHierarchy) return;
                b.Activate();
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.ActivateTree();
        }

        void DeactivateTree()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
            {
                Host.StopCoroutines(b);
                if (b.enabled && b.awake) Host.Call(b, "OnDisable");
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.selfActive) child.gameObject.DeactivateTree();
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (var b in components.OfType<MonoBehaviour>()) Host.StopCoroutines(b);
            transform.parent?.children.Remove(transform);
            Host.objects.Remove(this);
            foreach (var c in components) c.destroyed = true;
            destroyed = true;
        }

        internal GameObject CloneTree(Transform parent)
        {
            var copy = new GameObject(name, false) { tag = tag, selfActive = selfActive };
            copy.transform.CopyFrom(transform);
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            foreach (var c in components.Skip(1)) copy.AttachComponent(c.CloneFor(copy));
            foreach (Transform child in transform.children) child.gameObject.CloneTree(copy.transform);
            return copy;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        /// <summary>Calls the named method, of any access, on each behaviour of an active object.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                    received |= value == null ? Host.Call(b, methodName) : Host.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        internal virtual Component CloneFor(GameObject owner)
        {
            // The copy is shallow: reference fields still point at the same objects, including
            // those in the original hierarchy. Unity deep-copies serialized data and remaps
            // references inside the cloned hierarchy to the clones.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour b && b.awake && gameObject.activeInHierarchy) Host.Call(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        internal void Activate()
        {
            if (!awake)
            {
                awake = true;
                Host.Call(this, "Awake");
            }
            if (enabled && !destroyed && gameObject.activeInHierarchy) Host.Call(this, "OnEnable");
        }

        internal override Component CloneFor(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awake = copy.started = false;
            return copy;
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Host.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion local = Quaternion.identity;
        /// <summary>Set rotations are normalized; an all-zero one becomes the identity, as in the engine.</summary>
        public Quaternion localRotation { get => local; set => local = Quaternion.Normalize(value); }
        public Vector3 localScale = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        /// <summary>World position is the parent's world position plus the local one.</summary>
        public Vector3 position
        {
            // Parent rotation and scale are ignored here, so under a rotated or scaled parent the
            // world position differs from Unity's, which applies both.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }
        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            // Reparenting here calls no OnEnable or OnDisable, even when the new parent's active
            // state differs; Unity calls them.
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        /// <summary>Walks the direct children.</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }
}
