// Stands in for the engine's UnityEngine.GameObject: a named, tagged object in a scene's hierarchy holding
// components; Find searches active objects ("a/b" paths); AddComponent runs Awake and OnEnable at once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal Engine.SceneData sceneData;
        internal bool isAsset;
        internal bool dying;
        internal bool activeField = true;
        string objectTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, components, false)
        {
        }

        internal GameObject(string name, Type[] componentTypes, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Component.pendingOwner = this;
            transformComponent = new Transform();
            components.Add(transformComponent);
            Engine.Register(this);
            if (componentTypes != null)
            {
                foreach (Type t in componentTypes)
                {
                    AddComponent(t);
                }
            }
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return objectTag; }
            // Any string is accepted here, whereas Unity throws for a tag that is not defined in
            // its tag list.
            set { objectTag = value; }
        }

        /// <summary>
        /// Any int is stored here, whereas Unity accepts only layers 0 to 31 and reports an error
        /// otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return activeField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeField || isDestroyed || isAsset)
                {
                    return false;
                }
                Transform parent = transformComponent.parentTransform;
                return parent == null || parent.owner.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeField != value)
            {
                activeField = value;
                Engine.RefreshTree(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return objectTag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.isDestroyed);
        }

        public T GetComponent<T>()
        {
            object c = GetComponent(typeof(T));
            return c == null ? default(T) : (T)c;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => c is T && !c.isDestroyed).Cast<T>().ToArray();
        }

        // Depth-first from this object down; inactive objects only when asked.
        IEnumerable<T> Below<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                foreach (T c in GetComponents<T>())
                {
                    yield return c;
                }
            }
            foreach (Transform child in transformComponent.children.ToArray())
            {
                foreach (T c in child.owner.Below<T>(includeInactive))
                {
                    yield return c;
                }
            }
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        // This object is always searched, active or not; below it, active objects unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return GetComponents<T>().Concat(Below<T>(includeInactive)).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Below<T>(includeInactive).ToArray();
        }

        // From this object up to its root, active objects only.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                T c = t.owner.activeInHierarchy ? t.owner.GetComponent<T>() : default(T);
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        // Calls the named method (with the value, or with no argument) on every script of this object.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(new[] { this }, methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
