// Stands in for the engine's UnityEngine.SceneManagement.Scene: a handle to a scene loaded by SceneManager.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly Engine.SceneData data;

        internal Scene(Engine.SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data?.name; }
        }

        public int buildIndex
        {
            get { return data != null ? data.buildIndex : -1; }
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return a.data == b.data;
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return a.data != b.data;
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s.data == data;
        }

        public override int GetHashCode()
        {
            return data != null ? data.handle : 0;
        }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
