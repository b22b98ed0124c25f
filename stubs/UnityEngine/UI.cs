// Stand-in for the Unity engine's UI and scene management API that the game's scripts call.
// Scenes are names: the host builds a scene's objects when it is loaded.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
    }

    public class RawImage : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static string active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene(active);

        // Unloads every scene, keeping what DontDestroyOnLoad kept, and loads this one at once.
        public static void LoadScene(string sceneName)
        {
            DestroyAll(o => o.scene != "DontDestroyOnLoad");
            active = sceneName;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (sceneName != active)
            {
                return null;
            }
            DestroyAll(o => o.scene == sceneName);
            return new AsyncOperation();
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.scene = scene.name;

        static void DestroyAll(Func<GameObject, bool> inScene)
        {
            foreach (GameObject o in GameObject.all.Where(inScene).ToArray())
            {
                Object.Destroy(o);
            }
        }
    }
}
