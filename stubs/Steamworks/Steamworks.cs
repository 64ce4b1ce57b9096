/*
 * Stand-in for the Steamworks.NET API (namespace Steamworks), which needs the Steam client and can't be
 * had here. Only the members AchievementManager and SteamManager call. Achievements live in memory for
 * the run; RequestCurrentStats and StoreStats answer through the registered Callback<T> handlers on the
 * next SteamAPI.RunCallbacks, the way the Steam client does.
 */
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultInvalidParam = 8,
    }

    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    public struct CGameID
    {
        private readonly ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public static explicit operator ulong(CGameID id) { return id.m_GameID; }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public static class SteamAPI
    {
        internal static bool running;
        internal static readonly Queue<Action> pending = new Queue<Action>();

        public static bool Init()
        {
            running = true;
            return true;
        }

        public static void Shutdown()
        {
            running = false;
            pending.Clear();
        }

        /// <summary>Hands every queued answer to the handlers registered for its type.</summary>
        public static void RunCallbacks()
        {
            while (pending.Count > 0)
                pending.Dequeue()();
        }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> registered = new List<Callback<T>>();
        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func) { this.func = func; }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            registered.Add(callback);
            return callback;
        }

        public void Unregister() { registered.Remove(this); }

        internal static void Post(T param)
        {
            SteamAPI.pending.Enqueue(() =>
            {
                foreach (Callback<T> callback in registered.ToArray())
                    callback.func(param);
            });
        }
    }

    public static class SteamUtils
    {
        public static AppId_t GetAppID() { return new AppId_t(SteamUserStats.appId); }
    }

    public static class SteamUserStats
    {
        internal const uint appId = 0;

        // name -> (achieved on the client, achieved as last stored)
        private static readonly Dictionary<string, bool> client = new Dictionary<string, bool>();
        private static readonly Dictionary<string, bool> stored = new Dictionary<string, bool>();

        public static bool RequestCurrentStats()
        {
            if (!SteamAPI.running)
                return false;
            foreach (KeyValuePair<string, bool> entry in stored)
                client[entry.Key] = entry.Value;
            Callback<UserStatsReceived_t>.Post(new UserStatsReceived_t { m_nGameID = appId, m_eResult = EResult.k_EResultOK });
            return true;
        }

        /// <summary>False for an award this store has never seen, as Steam answers for an unregistered one.</summary>
        public static bool GetAchievement(string name, out bool achieved)
        {
            return client.TryGetValue(name, out achieved);
        }

        /// <summary>This store keeps no display text of its own, so it hands back the award's API name.</summary>
        public static string GetAchievementDisplayAttribute(string name, string key)
        {
            return name;
        }

        public static bool SetAchievement(string name)
        {
            if (!SteamAPI.running)
                return false;
            client[name] = true;
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamAPI.running)
                return false;
            foreach (KeyValuePair<string, bool> entry in client)
            {
                bool before;
                stored.TryGetValue(entry.Key, out before);
                if (entry.Value && !before)
                    Callback<UserAchievementStored_t>.Post(new UserAchievementStored_t { m_nGameID = appId, m_rgchAchievementName = entry.Key });
                stored[entry.Key] = entry.Value;
            }
            Callback<UserStatsStored_t>.Post(new UserStatsStored_t { m_nGameID = appId, m_eResult = EResult.k_EResultOK });
            return true;
        }
    }
}
