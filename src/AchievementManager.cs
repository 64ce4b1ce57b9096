/*
 * Tracks the game's awards locally and mirrors them to Steam's user stats. Initialize registers
 * the stats callbacks; Update, called repeatedly, requests the player's stored stats once, waits
 * until OnUserStatsReceived marks them valid and loads each award's unlocked flag, then uploads
 * pending changes. Gameplay code calls CheckAchievements with an award whenever its milestone may
 * have been reached. That method tests the condition, marks the award through UnlockAchievement
 * and sets the store flag, which the next Update turns into a StoreStats call. Store results come
 * back through OnUserStatsStored and OnAchievementStored.
 */
using Steamworks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Keeps one entry per award in m_Achievements. Every Steam call names an award by its enum
    /// member's ToString, so that text must match the award IDs registered with the service.
    /// </summary>
    public class AchievementManager
    {
        Game1 game;
        int checkUnlockTimer;
    /// <summary>
    /// Must run before CheckAchievements, which dereferences game. Without an initialized Steam
    /// session the callbacks and m_GameID stay unset, so OnUserStatsReceived never fires,
    /// m_bStatsValid stays false and Update never stores anything.
    /// </summary>
    public void Initialize(Game1 g)
        {
        game = g;
            if (SteamManager.Initialized)
            {
                // The app ID becomes the game ID that every callback handler compares against, so
                // results meant for other games are dropped.
                m_GameID = new CGameID(SteamUtils.GetAppID());

                // The returned Callback objects are kept in fields so the registrations last as
                // long as the manager.
                m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
                m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
                m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
            }
        }
        
        /// <summary>
        /// Member names double as the API names passed to SetAchievement and GetAchievement through
        /// ToString, so renaming one detaches it from its Steam award. Every member needs a
        /// matching entry in m_Achievements, or the indexer in CheckAchievements throws.
        /// </summary>
        public enum Achievement : int
        {
            Super_Collector_Deluxe,
            Sticky_Fingers,
            Locked_And_Loaded,
            Locked_And_Loadeder,
            Book_Worm,
            Thats_A_Lotta_Books,
            Too_Many_Books,
            Enchanted_Garments,
            Eyyyyy,
            Overpowered_Underappreciated,
            Super_Procrastinator,
            Employee_Of_The_Month,
            The_Orange_Pantsed_Helper,
            Growing_Pains,
            Trusty_Steed,
            Pay_Attention_This_Time,
            Welcome_To_Water_Falls,
            The_Boxing_Caveman,
            With_Honors,
            Heres_Your_Hall_Pass,
            Pff_Whos_This_Guy,
            History_Is_Cancelled,
            He_Was_A_Robot,
            Things_Got_Weird,
            Use_The_Cleaner,
            You_Killed_Daryl,
            What_Did_You_Expect,
            GlockenDaryl,
            Im_A_Snake,
            Computer_Man,
            Conqueror_Of_Time,
            The_Man_The_Myth,
            My_Beloved_Sherlock,
            Dirty_Sheets,
            You_killed_Tim,
            Invasion_Of_Privacy,
            That_Was_Rude,
        };

        /// <summary>
        /// Local cache of award state, keyed by enum member. The names and descriptions here are
        /// defaults that OnUserStatsReceived replaces with Steam's display text when a fetch
        /// succeeds. m_bAchieved starts false and is overwritten from the server. Entries are
        /// changed in place, which relies on Achievement_t being a class.
        /// </summary>
        Dictionary<Achievement, Achievement_t> m_Achievements = new Dictionary<Achievement, Achievement_t>()
        {
             {Achievement.Super_Collector_Deluxe, new Achievement_t(Achievement.Super_Collector_Deluxe,        "Super Collector Deluxe",                "Collect all other trophies.")},
             {Achievement.Sticky_Fingers,         new Achievement_t(Achievement.Sticky_Fingers,                "Sticky Fingers",                        "Collect all Locker Combos")},
             {Achievement.Locked_And_Loaded,      new Achievement_t(Achievement.Locked_And_Loaded,             "Locked and Loaded",                     "Collect all Skills")},
             {Achievement.Locked_And_Loadeder,    new Achievement_t(Achievement.Locked_And_Loadeder,           "Locked and Loadeder",                   "Get max rank with all Skills")},
             {Achievement.Book_Worm,              new Achievement_t(Achievement.Book_Worm,                     "Book Worm",                             "Collect 10 textbooks")},
             {Achievement.Thats_A_Lotta_Books,    new Achievement_t(Achievement.Thats_A_Lotta_Books,           "That's A Lotta Books",                  "Collect 50 textbooks")},
             {Achievement.Too_Many_Books,         new Achievement_t(Achievement.Too_Many_Books,                "Too Many Books",                        "Collect 100 textbooks")},
             {Achievement.Enchanted_Garments,     new Achievement_t(Achievement.Enchanted_Garments,            "Enchanted Garments",                    "Activate a Set Bonus")},
             {Achievement.Eyyyyy,                 new Achievement_t(Achievement.Eyyyyy,                        "Eyyyyy!",                               "Reach max Social Rank")},
             {Achievement.Overpowered_Underappreciated, new Achievement_t(Achievement.Overpowered_Underappreciated, "Overpowered, Underappreciated",       "Reach Level 45")},
             {Achievement.Super_Procrastinator,   new Achievement_t(Achievement.Super_Procrastinator,          "Super Procrastinator",                  "Complete 100 Side Quests")},
             {Achievement.Employee_Of_The_Month,  new Achievement_t(Achievement.Employee_Of_The_Month,         "Employee Of The Month",                 "Complete all Task List quests")},
             {Achievement.The_Orange_Pantsed_Helper, new Achievement_t(Achievement.The_Orange_Pantsed_Helper,   "The Orange-Pantsed Helper",              "Close all Dimensional Tears")},
             {Achievement.Growing_Pains,          new Achievement_t(Achievement.Growing_Pains,                 "Growing Pains",                         "Find and return all Photographs")},
             {Achievement.Trusty_Steed,           new Achievement_t(Achievement.Trusty_Steed,                  "Trusty steed",                          "Inherit a trusty steed")},
             {Achievement.Pay_Attention_This_Time,new Achievement_t(Achievement.Pay_Attention_This_Time,       "Pay Attention This Time",               "Daydream through The Janitor's story")},
             {Achievement.Welcome_To_Water_Falls, new Achievement_t(Achievement.Welcome_To_Water_Falls,        "Welcome To Water Falls!",               "Defeat Gorilla Tim")},
             {Achievement.The_Boxing_Caveman,     new Achievement_t(Achievement.The_Boxing_Caveman,            "The Boxing Caveman",                    "Defeat The Cleaner")},
             {Achievement.With_Honors,            new Achievement_t(Achievement.With_Honors,                   "With Honors",                           "Defeat the Literature Guardian")},
             {Achievement.Heres_Your_Hall_Pass,   new Achievement_t(Achievement.Heres_Your_Hall_Pass,          "Here's Your Hall Pass",                 "Defeat Mr. Robatto")},
             {Achievement.Pff_Whos_This_Guy,      new Achievement_t(Achievement.Pff_Whos_This_Guy,             "Pff, Who's This Guy?",                  "Encounter JP")},
             {Achievement.History_Is_Cancelled,   new Achievement_t(Achievement.History_Is_Cancelled,          "History Is Cancelled",                  "Defeat Time Knight")},
             {Achievement.He_Was_A_Robot,         new Achievement_t(Achievement.He_Was_A_Robot,                "He Was A Robot This Whole Time?!",      "Defeat Robatto-Tron")},
             {Achievement.Things_Got_Weird,       new Achievement_t(Achievement.Things_Got_Weird,              "Things Got Weird",                      "Defeat The Princess")},
             {Achievement.Use_The_Cleaner,        new Achievement_t(Achievement.Use_The_Cleaner,               "Use The Cleaner! ",                     "Finish the game")},
             {Achievement.You_Killed_Daryl,       new Achievement_t(Achievement.You_Killed_Daryl,              "You Killed Daryl",                      "Die for the first time")},
             {Achievement.What_Did_You_Expect,    new Achievement_t(Achievement.What_Did_You_Expect,           "What Did You Expect?",                  "Use Self Destruct")},
             {Achievement.GlockenDaryl,           new Achievement_t(Achievement.GlockenDaryl,                  "GlockenDaryl",                          "Unlock all Glockenspiel Equipment")},
             {Achievement.Im_A_Snake,             new Achievement_t(Achievement.Im_A_Snake,                    "I'm A Snake",                           "Unlock all Asp equipment")},
             {Achievement.Computer_Man,           new Achievement_t(Achievement.Computer_Man,                  "Computer Man",                          "Unlock all Antivirus Equipment")},
             {Achievement.Conqueror_Of_Time,      new Achievement_t(Achievement.Conqueror_Of_Time,             "Conquerer Of Time",                     "Unlock all Time Knight v2 Equipment")},
             {Achievement.The_Man_The_Myth,       new Achievement_t(Achievement.The_Man_The_Myth,              "The Man, The Myth, The Daryl",          "Pull Excalibur")},
             {Achievement.My_Beloved_Sherlock,    new Achievement_t(Achievement.My_Beloved_Sherlock,           "My Beloved Sherlock",                   "Find Sherlock")},
             {Achievement.Dirty_Sheets,           new Achievement_t(Achievement.Dirty_Sheets,                  "Dirty Sheets",                          "Jump on The Princess' bed 10 times")},
             {Achievement.You_killed_Tim,         new Achievement_t(Achievement.You_killed_Tim,                "You killed Tim",                        "Kill Tim")},
             {Achievement.Invasion_Of_Privacy,    new Achievement_t(Achievement.Invasion_Of_Privacy,           "Invasion of Privacy",                   "Discover Eli's Journal")},
             {Achievement.That_Was_Rude,          new Achievement_t(Achievement.That_Was_Rude,                 "That Was Rude",                         "Set fire to the Tree Ent-repreneur")},
        };
        // Our GameID
        private CGameID m_GameID;

        // Did we get the stats from Steam?
        private bool m_bRequestedStats;
        /// <summary>
        /// Set only by a successful OnUserStatsReceived. Until then Update returns before storing,
        /// so unlocks made earlier stay queued in m_bStoreStats.
        /// </summary>
        private bool m_bStatsValid;

        // Should we store stats this frame?
        private bool m_bStoreStats;
        private int testStat;

        // Callbacks
        protected Callback<UserStatsReceived_t> m_UserStatsReceived;
        protected Callback<UserStatsStored_t> m_UserStatsStored;
        protected Callback<UserAchievementStored_t> m_UserAchievementStored;
        /// <summary>
        /// Marks the cached entry, then sets the award on Steam. SetAchievement only changes the
        /// client-side copy, so m_bStoreStats asks the next Update to push it to the server with
        /// StoreStats.
        /// </summary>
        private void UnlockAchievement(Achievement_t achievement)
        {
                achievement.m_bAchieved = true;
                SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
                m_bStoreStats = true;
        }
        
        /// <summary>
        /// Tests the milestone for one award and unlocks it when met, then checks whether every
        /// other award is now held. Awards whose case has no test unlock unconditionally, so
        /// callers must invoke them only at the moment the event happens. Each call tests only the
        /// named award: calling with Too_Many_Books at 100 textbooks does not unlock Book_Worm,
        /// which needs its own call.
        /// </summary>
        public void CheckAchievements(Achievement achievementName)
        {
            // In the demo state nothing is checked or unlocked, including the Super Collector
            // roll-up below.
            if (game.demoState != Game1.DemoState.DEMO)
            {
                // The indexer throws KeyNotFoundException for an enum member missing from
                // m_Achievements. cur refers to the dictionary's own object, so unlocking through
                // it updates the cache.
                Achievement_t cur = m_Achievements[achievementName];
                // An award already held, whether unlocked locally or loaded from Steam, skips its
                // test; the roll-up check below still runs.
                if (!cur.m_bAchieved)
                {

                    switch (cur.m_eAchievementID)
                    {

                        case Achievement.Sticky_Fingers:
                            // Unlocks once the notebook holds at least as many locker combos as
                            // were generated in total. The comparison uses the list count, so
                            // every entry in the notebook list counts toward the total.
                            if (game.Notebook.ComboPage.LockerCombos.Count >= GenerateLockerCombinations.allCombinations.Count)
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Locked_And_Loaded:
                            Console.WriteLine("ALl Skills: " + SkillManager.AllSkills.Count);
                            Console.WriteLine("You Own: " + (game.Player.LearnedSkills.Count + game.Player.learnedSpecials.Count));

                            // Regular and special skills are counted together against the full
                            // skill list. For example, 20 learned plus 5 specials against 25
                            // skills unlocks the award, while 24 in total does not.
                            if (game.Player.LearnedSkills.Count + game.Player.learnedSpecials.Count >= SkillManager.AllSkills.Count)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Locked_And_Loadeder:
                            // Counts the skills at or above their max level across both lists.
                            // Every skill in SkillManager.AllSkills must be maxed, so 24 maxed out
                            // of 25 fails.
                            int maxRank = 0;

                            foreach (Skill i in game.Player.LearnedSkills)
                            {
                                if (i.SkillRank >= i.maxLevel)
                                    maxRank++;
                            }
                            foreach (Skill i in game.Player.learnedSpecials)
                            {
                                if (i.SkillRank >= i.maxLevel)
                                    maxRank++;
                            }
                            if (maxRank >= SkillManager.AllSkills.Count)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        // The three textbook awards use thresholds of 10, 50 and 100 on the
                        // lifetime total. With 60 books, a Thats_A_Lotta_Books call unlocks its
                        // award, but a Too_Many_Books call does not.
                        case Achievement.Book_Worm:
                            if (game.Player.totalTextbooksCollected >= 10)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Thats_A_Lotta_Books:
                            if (game.Player.totalTextbooksCollected >= 50)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Too_Many_Books:
                            if (game.Player.totalTextbooksCollected >= 100)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        // There is no test here; the caller decides that the set bonus is active.
                        case Achievement.Enchanted_Garments: // Set Bonus
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Eyyyyy: // Max Social Rank
                            // Exact, case-sensitive string match against the top social rank
                            // title.
                            if (game.Player.SocialRank == "The Fonz")
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        // No level check is made, so the caller must call this only once the level
                        // is actually reached.
                        case Achievement.Overpowered_Underappreciated:// Level 45
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Super_Procrastinator:// 100 Side Quests
                            // Gathers the completed side quests from the prologue and five
                            // chapters into one list. For example, 40, 30 and 30 across three
                            // chapters reach the 100 needed.
                            List<Quest> done = game.Prologue.CompletedSideQuests.Values.ToList();
                            done.AddRange(game.ChapterOne.CompletedSideQuests.Values.ToList());
                            done.AddRange(game.ChapterTwo.CompletedSideQuests.Values.ToList());
                            done.AddRange(game.ChapterThree.CompletedSideQuests.Values.ToList());
                            done.AddRange(game.ChapterFour.CompletedSideQuests.Values.ToList());
                            done.AddRange(game.ChapterFive.CompletedSideQuests.Values.ToList());
                            if (done.Count >= 100)
                            {
                                    UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Employee_Of_The_Month:// Task List Complete
                            UnlockAchievement(cur);
                            break;
                        case Achievement.The_Orange_Pantsed_Helper:// Close all Dimensional Tears
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Growing_Pains:// Return all Photographs
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Trusty_Steed:
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Pay_Attention_This_Time:// Daydream
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Welcome_To_Water_Falls:// Beat Gorilla Tim
                            UnlockAchievement(cur);
                            break;
                        case Achievement.The_Boxing_Caveman:// Beat Cleaner
                            UnlockAchievement(cur);
                            break;
                        case Achievement.With_Honors:// Beat Literature Guardian
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Heres_Your_Hall_Pass:// Beat Robatto
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Pff_Whos_This_Guy:// JP
                            UnlockAchievement(cur);
                            break;
                        case Achievement.History_Is_Cancelled:// Beat Time Knight
                            UnlockAchievement(cur);
                            break;
                        case Achievement.He_Was_A_Robot:// Beat Robatto-tron
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Things_Got_Weird:// Beat Princess
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Use_The_Cleaner:// Beat The Game
                            UnlockAchievement(cur);
                            break;
                        case Achievement.You_Killed_Daryl:// Die First Time
                            UnlockAchievement(cur);
                            break;
                        case Achievement.What_Did_You_Expect:// Use Self Destruct
                            // The indexer throws if the prologue has no usedSelfDestruct entry, so
                            // that flag must exist before this award is checked.
                            if (game.Prologue.ChapterBooleans["usedSelfDestruct"])
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.GlockenDaryl:// Unlock all Glockenspiel
                            // All four equipment flags for the set must be true. The && stops at
                            // the first false, and any missing key throws KeyNotFoundException.
                            // The three sets below repeat this pattern with their own key
                            // prefixes.
                            if (game.betaBossManager.betaBossBooleans["GlockenspielWeapon"] &&
                                game.betaBossManager.betaBossBooleans["GlockenspielOutfit"] &&
                                game.betaBossManager.betaBossBooleans["GlockenspielHat"] &&
                                game.betaBossManager.betaBossBooleans["GlockenspielAccessory"])
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Im_A_Snake:// Unlock all Asps
                            if (game.betaBossManager.betaBossBooleans["AspWeapon"] &&
                                game.betaBossManager.betaBossBooleans["AspOutfit"] &&
                                game.betaBossManager.betaBossBooleans["AspHat"] &&
                                game.betaBossManager.betaBossBooleans["AspAccessory"])
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Computer_Man:// Unlock all Antivirus
                            if (game.betaBossManager.betaBossBooleans["AntivirusWeapon"] &&
                                game.betaBossManager.betaBossBooleans["AntivirusOutfit"] &&
                                game.betaBossManager.betaBossBooleans["AntivirusHat"] &&
                                game.betaBossManager.betaBossBooleans["AntivirusAccessory"])
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Conqueror_Of_Time:// Unlock all Time Knight v2
                            // This prefix contains a space, so the dictionary keys must be spelled
                            // exactly the same way for the lookups to succeed.
                            if (game.betaBossManager.betaBossBooleans["Time KnightWeapon"] &&
                                game.betaBossManager.betaBossBooleans["Time KnightOutfit"] &&
                                game.betaBossManager.betaBossBooleans["Time KnightHat"] &&
                                game.betaBossManager.betaBossBooleans["Time KnightAccessory"])
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.The_Man_The_Myth:// Pull Excalibur
                            UnlockAchievement(cur);
                            break;
                        case Achievement.My_Beloved_Sherlock:// Find Sherlock
                            UnlockAchievement(cur);
                            break;
                        case Achievement.That_Was_Rude:// Kill the Tree
                            UnlockAchievement(cur);
                            break;
                        case Achievement.You_killed_Tim:// Kill Tim
                            UnlockAchievement(cur);
                            break;
                        case Achievement.Dirty_Sheets:// Jump on Bed 10 Times
                            // Reads the bed-jump counter through the static Game1.g instead of the
                            // stored game field, and unlocks at 10 or more jumps.
                            if (Game1.g.Player.timesJumpedOnBed >= 10)
                            {
                                UnlockAchievement(cur);
                            }
                            break;
                        case Achievement.Invasion_Of_Privacy:// Eli Journal
                            UnlockAchievement(cur);
                            break;
                        // Super_Collector_Deluxe lands here; it is granted only by the roll-up
                        // below.
                        default:
                            break;
                    }


                }

                // Runs on every non-demo call, whatever award was named, so the roll-up is granted
                // on the first call after the last other award is held.
                if (!m_Achievements[Achievement.Super_Collector_Deluxe].m_bAchieved)
                {
                    // Super Collector Deluxe unlocks once every other achievement is unlocked
                    bool getAll = true;

                    // Scans the 36 other entries. A single unheld award, for example 35 of 36
                    // held, keeps getAll false.
                    foreach (KeyValuePair<Achievement, Achievement_t> i in m_Achievements)
                    {
                        if (i.Key != Achievement.Super_Collector_Deluxe && i.Value.m_bAchieved == false)
                            getAll = false;
                    }

                    if (getAll)
                    {
                        // Like every other unlock, this one reaches the server only through a
                        // later Update.
                        UnlockAchievement(m_Achievements[Achievement.Super_Collector_Deluxe]);
                    }
                }

            }
        }
       

        /// <summary>
        /// Call once per frame. It returns at once without Steam. Otherwise it requests stats,
        /// waits for OnUserStatsReceived, and then stores whenever an unlock is pending.
        /// </summary>
        public void Update()
        {
            if (!SteamManager.Initialized)
            {
                return;
            }

            // The request is sent only once it is accepted; the answer arrives asynchronously in
            // OnUserStatsReceived, not here.
            if (!m_bRequestedStats)
            {
                // Is Steam Loaded? if no, can't get stats, done
                if (!SteamManager.Initialized)
                {
                    m_bRequestedStats = true;
                    return;
                }

                // If yes, request our stats
                bool bSuccess = SteamUserStats.RequestCurrentStats();

                // This function should only return false if we weren't logged in, and we already checked that.
                // But handle it being false again anyway, just ask again later.
                m_bRequestedStats = bSuccess;
            }

            // Nothing is stored until the stats arrive. Earlier unlocks stay pending in
            // m_bStoreStats and go out on the first Update after validation.
            if (!m_bStatsValid)
            {
                return;
            }

            UpdateStats();

            // Store stats in the Steam database if necessary
            if (m_bStoreStats)
            {
                // Already set any achievements in UnlockAchievement

                // Set stats
               StoreStats();
            }

          
        }

        /// <summary>
        /// Pushes all pending stat and award changes to the server. The outcome is reported later
        /// through OnUserStatsStored.
        /// </summary>
        public void StoreStats()
        {
            // Store stats
            bool bSuccess = SteamUserStats.StoreStats();
            // If this failed, we never sent anything to the server, try
            // again later.
            m_bStoreStats = !bSuccess;
        }

        private void UpdateStats()
        {
            
        }

        /// <summary>
        /// Handles the asynchronous reply to RequestCurrentStats, and is also called directly by
        /// OnUserStatsStored to resynchronize. On success it marks the stats valid and overwrites
        /// each cached award's achieved flag, name and description with the server's values.
        /// </summary>
        private void OnUserStatsReceived(UserStatsReceived_t pCallback)
        {
            if (!SteamManager.Initialized)
            {
                return;
            }

            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                // On a failed result m_bStatsValid stays false and m_bRequestedStats is cleared,
                // so Update requests the stats again.
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    Console.WriteLine("Received stats and achievements from Steam\n");

                    bool statsWereValid = m_bStatsValid;
                    m_bStatsValid = true;

                    // load achievements
                    foreach (KeyValuePair<Achievement, Achievement_t> ach in m_Achievements)
                    {
                        // The out argument writes straight into the Achievement_t field.
                        // Enumerating the dictionary while writing fields of its values is allowed
                        // because no entry is added or replaced.
                        bool wasAchieved = ach.Value.m_bAchieved;
                        bool ret = SteamUserStats.GetAchievement(ach.Value.m_eAchievementID.ToString(), out ach.Value.m_bAchieved);
                        if (ret)
                        {
                            // An award unlocked locally before the stats arrived is set again so
                            // the next Update stores it.
                            if (!statsWereValid && wasAchieved && !ach.Value.m_bAchieved)
                            {
                                UnlockAchievement(ach.Value);
                            }
                            // Display text is refreshed only when the award exists on the server;
                            // otherwise the local defaults stay.
                            ach.Value.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.Value.m_eAchievementID.ToString(), "name");
                            ach.Value.m_strDescription= SteamUserStats.GetAchievementDisplayAttribute(ach.Value.m_eAchievementID.ToString(), "desc");
                        }
                        else
                        {
                            Console.WriteLine("SteamUserStats.GetAchievement failed for Achievement " + ach.Value.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
                        }
                    }
                }
                else
                {
                    Console.WriteLine("RequestStats - failed, " + pCallback.m_eResult);
                    m_bRequestedStats = false;
                }
            }
        }
        /// <summary>
        /// Receives the result of StoreStats for this game. On an invalid-parameter result it
        /// reloads all award state from the server.
        /// </summary>
        private void OnUserStatsStored(UserStatsStored_t pCallback)
        {
            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                if (EResult.k_EResultOK == pCallback.m_eResult)
                {
                    Console.WriteLine("StoreStats - success");
                }
                else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
                {
                    Console.WriteLine("StoreStats - some failed to validate");
                    // One or more stats we set broke a constraint. They've been reverted,
                    // and we should re-iterate the values now to keep in sync.
                    UserStatsReceived_t callback = new UserStatsReceived_t();
                    callback.m_eResult = EResult.k_EResultOK;
                    callback.m_nGameID = (ulong)m_GameID;
                    OnUserStatsReceived(callback);
                }
                else
                {
                    Console.WriteLine("StoreStats - failed, " + pCallback.m_eResult);
                }
            }
        }

        /// <summary>
        /// Fires once per award store. A zero max progress means a full unlock; otherwise it is a
        /// progress notice with the current and max values.
        /// </summary>
        private void OnAchievementStored(UserAchievementStored_t pCallback)
        {
            // we may get callbacks for other games' stats arriving, ignore them
            if ((ulong)m_GameID == pCallback.m_nGameID)
            {
                if (0 == pCallback.m_nMaxProgress)
                {
                    Console.WriteLine("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
                }
                else
                {
                    Console.WriteLine("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
                }
            }
        }

        /// <summary>
        /// Mutable record for one award. It must stay a class: CheckAchievements and
        /// OnUserStatsReceived change the object reached through the dictionary, and a struct copy
        /// would lose those changes.
        /// </summary>
        public class Achievement_t
        {
            public Achievement m_eAchievementID;
            public string m_strName;
            public string m_strDescription;
            /// <summary>
            /// True once the award is unlocked locally or reported as held by Steam. It guards both
            /// the per-award switch and the roll-up.
            /// </summary>
            public bool m_bAchieved;

            public Achievement_t(Achievement achievementID, string name, string desc)
            {
                m_eAchievementID = achievementID;
                m_strName = name;
                m_strDescription = desc;
                m_bAchieved = false;
            }

        }
    }
}
