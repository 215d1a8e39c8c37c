// Stand-in for Unity's UnityEngine.Application: level loading (destroys what DontDestroyOnLoad did not keep) and paths.
namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath { get; internal set; }
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        /// <summary>
        /// This is always English here, where Unity reports the running system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static string loadedLevelName { get; internal set; }
        public static bool isLoadingLevel { get; internal set; }

        public static void LoadLevel(string name)
        {
            isLoadingLevel = true;
            EngineHost.LoadLevel();
            loadedLevelName = name;
            isLoadingLevel = false;
            Debug.Log("Loaded level " + name);
        }
    }
}
