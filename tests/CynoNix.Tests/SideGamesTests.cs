using System;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class SideGamesTests
    {
        readonly GameFixture f;

        public SideGamesTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Game1 Game { get { return f.Game; } }
        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }
        DDChallengeManager Manager { get { return f.Game.dwarvesDruidsChallengeManager; } }

        bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                f.Frames(1);
            return done();
        }

        /// <summary>
        /// New game, chapter one made current as the daydream's end makes it, then the Gym Lobby.
        /// </summary>
        void InGymLobby()
        {
            Start.Playing(f);
            Game.ChapterOne.CurrentMap = Current.CurrentMap;
            Game.chapterState = Game1.ChapterState.chapterOne;
            Game.CurrentChapter = Game.ChapterOne;
            MapClass lobby = Game1.mapManager.maps["Gym Lobby"];
            Current.CurrentMap.ForceToNewMap(Current.CurrentMap.Portals.Keys.First(), GymLobby.fromGym);
            Assert.True(RunUntil(() => Current.CurrentMap == lobby && Current.state == Chapter.GameState.Game, 300));
        }

        /// <summary>
        /// Talks to the Keeper of the Quests; the first time his introduction plays and is skipped.
        /// </summary>
        void OpenQuestHall()
        {
            NPC keeper = Game.SideQuestManager.nPCs["Keeper of the Quests"];
            P.PositionX += keeper.Rec.Center.X + 40 - P.VitalRec.Center.X;
            P.UpdatePosition();
            f.Frames(40);
            f.Press(Keys.F);
            for (int i = 0; i < 10 && Current.state == Chapter.GameState.Cutscene; i++)
                f.Press(80, Keys.Back);
            Assert.Equal(Chapter.GameState.arenaMenu, Current.state);
            f.Frames(2);
        }

        [Fact]
        public void BeginnersTrainingRunsAndRestoresThePlayer()
        {
            InGymLobby();
            P.Money = 50;
            int level = P.Level;
            OpenQuestHall();
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.Equal(30, P.Money);
            Assert.True(RunUntil(() => Current.state == Chapter.GameState.arena, 400), Current.state.ToString());
            Assert.Equal("Gymnasium", Current.CurrentMap.MapName);
            Assert.Equal(5, P.Level);
            DwarvesDruidsChallenge c = Manager.currentChallenge;
            Assert.IsType<BeginnersTraining>(c);
            for (int r = 1; r <= 6; r++)
            {
                Assert.True(RunUntil(() =>
                {
                    if (Game.SideQuestManager.nPCs["Weapons Master"].Talking) f.Press(Keys.Enter);
                    return c.state == DwarvesDruidsChallenge.State.game;
                }, 2000), "round " + r + " " + c.state);
                Assert.Equal(r, c.currentRoundIndex);
                Assert.True(RunUntil(() =>
                {
                    foreach (Enemy e in Current.CurrentMap.EnemiesInMap) e.Health = 0;
                    return c.state != DwarvesDruidsChallenge.State.game;
                }, 2000), "clear " + r);
            }
            Assert.True(RunUntil(() =>
            {
                if (Game.SideQuestManager.nPCs["Weapons Master"].Talking) f.Press(Keys.Enter);
                return c.state == DwarvesDruidsChallenge.State.roulette;
            }, 2000));
            int textbooks = P.Textbooks;
            Assert.True(RunUntil(() => { f.Press(Keys.Enter); return Current.state != Chapter.GameState.arena; }, 2000));
            Assert.Equal(textbooks + 1, P.Textbooks);
            Assert.True(RunUntil(() => Current.state == Chapter.GameState.Game, 400));
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
            Assert.Equal(level, P.Level);
        }
    }
}
