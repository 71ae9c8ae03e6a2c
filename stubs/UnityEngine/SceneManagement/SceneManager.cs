// Stands in for the engine's UnityEngine.SceneManagement.SceneManager: loads a scene by asking the builder the host
// registered with Engine.AddScene; loads and unloads take effect on the loop's next frame. sceneLoaded is raised
// after the new scene's Awake/OnEnable and before its Start.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount
        {
            get { return Engine.scenes.Count; }
        }

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode)
        {
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void RaiseUnloaded(Scene scene)
        {
            sceneUnloaded?.Invoke(scene);
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeScene);
        }

        public static bool SetActiveScene(Scene scene)
        {
            Engine.SceneData data = Engine.scenes.FirstOrDefault(s => new Scene(s) == scene);
            if (data == null)
            {
                return false;
            }
            Engine.activeScene = data;
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(Engine.scenes[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            // Only a scene whose name equals the string exactly is found, unlike the engine, which
            // also accepts the scene's path; a miss gives a Scene with no data, whose name is null
            // and buildIndex -1.
            return new Scene(Engine.scenes.FirstOrDefault(s => s.name == name));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Post(() => Engine.LoadScene(sceneBuildIndex, LoadSceneMode.Single, null));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.Post(() => Engine.LoadScene(sceneBuildIndex, mode, op));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Engine.SceneData data = Engine.scenes.FirstOrDefault(s => new Scene(s) == scene);
            if (data == null)
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            Engine.Post(() =>
            {
                if (data.isLoaded)
                {
                    Engine.UnloadScene(data);
                }
                op.Complete();
            });
            return op;
        }
    }
}
