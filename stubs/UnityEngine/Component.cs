// Stands in for the engine's UnityEngine.Component: a part attached to a GameObject; lookups go to its GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        // The GameObject that AddComponent is creating this component for (read by the constructor).
        [ThreadStatic]
        internal static GameObject pendingOwner;

        internal GameObject owner;

        /// <summary>
        /// A component built here joins whichever GameObject AddComponent left in pendingOwner. In
        /// Unity, a component made with new has no GameObject.
        /// </summary>
        public Component()
        {
            owner = pendingOwner;
            pendingOwner = null;
        }

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner?.transform; }
        }

        public override string name
        {
            get { return owner != null ? owner.name : base.name; }
            set
            {
                if (owner != null)
                {
                    owner.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        /// <summary>
        /// Unity's Component also has GetComponentsInParent and TryGetComponent, which this stub
        /// lacks.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }
}
