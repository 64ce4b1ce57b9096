using System;
using System.Collections.Generic;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Steamworks;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// The achievements through the Steamworks stand-in. The stand-in keeps every award set in this
    /// run, so each test uses awards no other test sets.
    /// </summary>
    [Collection("Game")]
    public class AchievementTests
    {
        readonly GameFixture f;

        public AchievementTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        static bool IsSet(AchievementManager.Achievement a)
        {
            bool achieved;
            return SteamUserStats.GetAchievement(a.ToString(), out achieved) && achieved;
        }

        /// <summary>A manager of its own, started as Game1 starts its one, with its stats received.</summary>
        AchievementManager NewManager()
        {
            AchievementManager manager = new AchievementManager();
            manager.Initialize(f.Game);
            manager.Update();
            SteamAPI.RunCallbacks();
            return manager;
        }

        [Fact]
        public void SelfDestructOutsideTheArenaSetsAndStoresWhatDidYouExpect()
        {
            List<string> stored = new List<string>();
            Callback<UserAchievementStored_t> watch = Callback<UserAchievementStored_t>.Create(p => stored.Add(p.m_rgchAchievementName));
            try
            {
                Start.Playing(f);
                Player player = f.Game.Player;
                Skill skill = SkillManager.AllSkills["Self Destruct"];
                player.LearnedSkills.Insert(0, skill);
                f.Game.YourLocker.Open(player);
                f.Press(Keys.Enter);
                f.Press(Keys.Q);
                f.Press(Keys.Back);
                f.Press(Keys.Back);
                Assert.Same(skill, player.EquippedSkills[0]);

                f.Press(Keys.Q);
                // Steps one frame at a time, at most 600, until the self-destruct kills the
                // player, so the assert below fails rather than hangs.
                for (int i = 0; i < 600 && f.Game.CurrentChapter.state != Chapter.GameState.dead; i++)
                    f.Frames(1);
                Assert.Equal(Chapter.GameState.dead, f.Game.CurrentChapter.state);
                Assert.True(IsSet(AchievementManager.Achievement.What_Did_You_Expect));
                // The stored notice is queued, not delivered at once, so two more frames pass
                // before the list is checked.
                f.Frames(2);
                Assert.Contains("What_Did_You_Expect", stored);
            }
            finally
            {
                // The handler list is static; left registered, this lambda would keep collecting
                // notices in later tests.
                watch.Unregister();
            }
        }

        /// <summary>
        /// An award already held skips its unlock, so nothing more is stored; in the demo build no
        /// award is set at all.
        /// </summary>
        [Fact]
        public void AHeldAwardIsNotSetAgainAndTheDemoSetsNone()
        {
            int stores = 0;
            // StoreStats posts one UserStatsStored_t per call, so this counts stores.
            Callback<UserStatsStored_t> watch = Callback<UserStatsStored_t>.Create(p => stores++);
            try
            {
                AchievementManager manager = NewManager();
                manager.CheckAchievements(AchievementManager.Achievement.My_Beloved_Sherlock);
                manager.Update();
                SteamAPI.RunCallbacks();
                Assert.True(IsSet(AchievementManager.Achievement.My_Beloved_Sherlock));
                Assert.Equal(1, stores);

                manager.CheckAchievements(AchievementManager.Achievement.My_Beloved_Sherlock);
                manager.Update();
                SteamAPI.RunCallbacks();
                // Still one: checking a held award brought no second store.
                Assert.Equal(1, stores);

                f.Game.demoState = Game1.DemoState.DEMO;
                manager.CheckAchievements(AchievementManager.Achievement.The_Man_The_Myth);
                Assert.False(IsSet(AchievementManager.Achievement.The_Man_The_Myth));
            }
            finally
            {
                watch.Unregister();
                // The fixture's game is shared, so demo mode is switched back off.
                f.Game.demoState = Game1.DemoState.none;
            }
        }

        /// <summary>
        /// Super_Collector_Deluxe comes with the check that makes the last other award held, not
        /// while one is still missing.
        /// </summary>
        [Fact]
        public void SuperCollectorDeluxeOnceAllOthersAreHeld()
        {
            AchievementManager manager = NewManager();
            var awards = (Dictionary<AchievementManager.Achievement, AchievementManager.Achievement_t>)Start.Field(manager, "m_Achievements");
            foreach (AchievementManager.Achievement_t award in awards.Values)
            {
                if (award.m_eAchievementID != AchievementManager.Achievement.Super_Collector_Deluxe
                    && award.m_eAchievementID != AchievementManager.Achievement.Trusty_Steed)
                    award.m_bAchieved = true;
            }

            manager.CheckAchievements(AchievementManager.Achievement.Dirty_Sheets);
            Assert.False(IsSet(AchievementManager.Achievement.Super_Collector_Deluxe));

            manager.CheckAchievements(AchievementManager.Achievement.Trusty_Steed);
            Assert.True(IsSet(AchievementManager.Achievement.Trusty_Steed));
            Assert.True(IsSet(AchievementManager.Achievement.Super_Collector_Deluxe));
        }
    }
}
