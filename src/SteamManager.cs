/*
 * Starts the Steam API once at start-up, runs its callbacks every frame and reports whether it is up.
 */
using Steamworks;

namespace CynoNix
{
    public static class SteamManager
    {
        public static bool Initialized { get; private set; }

        public static void Initialize()
        {
            if (!Initialized)
                Initialized = SteamAPI.Init();
        }

        public static void Update()
        {
            if (Initialized)
                SteamAPI.RunCallbacks();
        }

        public static void Shutdown()
        {
            if (Initialized)
                SteamAPI.Shutdown();
            Initialized = false;
        }
    }
}
