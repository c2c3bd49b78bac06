// Stand-in for Unity's UnityEngine.SceneManagement: build indices without scene files. A load takes effect
// at the end of the frame: the scene's objects go (but those kept by DontDestroyOnLoad and the prefabs), the
// index becomes active and sceneLoaded is raised so that the host builds the new scene's objects.
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => "Scene" + buildIndex;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class SceneManager
    {
        static Scene active;
        static int? pending;
        static AsyncOperation pendingOperation;
        internal static float loadTime;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        public static void LoadScene(string sceneName) { LoadScene(int.Parse(sceneName.Replace("Scene", ""))); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return pendingOperation = new AsyncOperation();
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return pendingOperation = new AsyncOperation();
        }

        internal static void ApplyPendingLoad()
        {
            if (pending == null) return;
            int index = pending.Value;
            pending = null;
            foreach (GameObject g in Engine.gameObjects.Where(g => g.transform.parent == null && !g.prefab && !g.keptOnLoad && !g.destroyed).ToList())
                Engine.DestroyNow(g);
            active = new Scene { buildIndex = index };
            loadTime = Time.time;
            if (pendingOperation != null) pendingOperation.isDone = true;
            pendingOperation = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void ResetState()
        {
            active = default;
            pending = null;
            pendingOperation = null;
            loadTime = 0f;
            sceneLoaded = null;
        }
    }
}
