// Stand-ins for the engine's UI, events and scene manager, and for the ads service (not rebuilt:
// always ready once initialised, no network). Written from the scripts' use.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>A requested scene is loaded at the start of the next frame.</summary>
    public static class SceneManager
    {
        internal static int requested = -1, activeIndex;
        public static void LoadScene(int sceneBuildIndex) => requested = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = activeIndex };
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        /// <summary>What the next rewarded ad reports; tests may set another.</summary>
        public static ShowResult result = ShowResult.Finished;

        internal static void Reset()
        {
            initialized = false;
            result = ShowResult.Finished;
        }

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string placementId) => initialized;
        public static void Show(string placementId) => Console.WriteLine("ad shown: " + placementId);

        public static void Show(string placementId, ShowOptions options)
        {
            Show(placementId);
            options.resultCallback(result);
        }
    }
}
