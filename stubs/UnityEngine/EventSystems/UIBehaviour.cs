// Stands in for the engine's UnityEngine.EventSystems.UIBehaviour: the base of UI components, with overridable messages.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }

        // A part an inspector reference of a control points at (caption, placeholder, content): unset, it is made the
        // first time it is asked for, as a child holding a T, in place of the one a scene would give.
        internal T Part<T>(ref T part, string name) where T : Component
        {
            if (part == null)
            {
                GameObject go = new GameObject(name);
                go.AddComponent<RectTransform>();
                go.transform.SetParent(transform, false);
                part = go.GetComponent<T>() ?? go.AddComponent<T>();
            }
            return part;
        }
    }
}
