// Stand-in for Unity's engine (UnityEngine): Application, as an Android phone build answers it.
// OpenURL opens nothing; it logs the address.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        IPhonePlayer,
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum SystemLanguage
    {
        English
    }

    public static class Application
    {
        /// <summary>
        /// Fixed answers: Android, not the editor, mobile; Unity reports where it actually runs.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        /// <summary>
        /// Settable here, unlike Unity's read-only property.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string bundleIdentifier { get { return "com.example.puzzle"; } }
        public static string version { get { return "1.0"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            EngineHost.Quit();
        }
    }
}
