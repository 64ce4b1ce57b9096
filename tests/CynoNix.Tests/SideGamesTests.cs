/*
 * Drives the side games end to end through the shared game fixture. Each test starts a new game
 * and moves the player to the map it needs with a forced portal jump. It then plays frames and key
 * presses until the game reaches the state it checks. The helpers build on one another in order:
 * PlayAt comes before StandAt or OpenQuestHall, and OpenQuestHall comes before
 * ChooseFirstTraining. Tests set money, level and flags directly on the player, the Quest Hall
 * manager and the Beta Boss manager to reach each case, and one test reads a private menu field by
 * name through Start.Field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// Joins the fixture's one game with the other classes of the Game collection, so xUnit runs
    /// them one after another rather than in parallel.
    /// </summary>
    [Collection("Game")]
    public class SideGamesTests
    {
        readonly GameFixture f;

        public SideGamesTests(GameFixture fixture)
        {
            f = fixture;
            // Each test starts from the main menu, whatever state the previous test left the
            // shared game in.
            f.ToMainMenu();
        }

        Game1 Game { get { return f.Game; } }
        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }
        DDChallengeManager Manager { get { return f.Game.dwarvesDruidsChallengeManager; } }
        /// <summary>
        /// Looked up on each use by its display name in the side-quest manager's NPC table.
        /// </summary>
        NPC WeaponsMaster { get { return f.Game.SideQuestManager.nPCs["Weapons Master"]; } }

        /// <summary>Runs frames, reading the Weapons Master's lines on with Enter, until done.</summary>
        bool RunReadingUntil(Func<bool> done, int maxFrames)
        {
            // The predicate both moves his dialogue on and reports done, so RunUntil's frame loop
            // serves as the reading loop; its bool is returned for callers to assert.
            return f.RunUntil(() =>
            {
                if (WeaponsMaster.Talking)
                    f.Press(Keys.Enter);
                return done();
            }, maxFrames);
        }

        /// <summary>
        /// New game, chapter one made current as the daydream's end makes it, then the map of the
        /// given door.
        /// </summary>
        void PlayAt(Portal door)
        {
            Start.Playing(f);
            // The current map is copied into chapter one before chapterState and CurrentChapter
            // switch to it, so the jump below starts from the map the new game left the player on.
            Game.ChapterOne.CurrentMap = Current.CurrentMap;
            Game.chapterState = Game1.ChapterState.chapterOne;
            Game.CurrentChapter = Game.ChapterOne;
            MapClass map = Game1.mapManager.maps[door.MapName];
            // Any portal of the current map serves as the way out, so the first key is taken.
            Current.CurrentMap.ForceToNewMap(Current.CurrentMap.Portals.Keys.First(), door);
            // Waits up to 300 frames for both the map switch and the return to Game state.
            Assert.True(f.RunUntil(() => Current.CurrentMap == map && Current.state == Chapter.GameState.Game, 300));
        }

        void StandAt(int centerX)
        {
            // Shifts PositionX by the gap between the target and the centre of the player's vital
            // rectangle, so that centre lands on centerX; a centre of 500 and a target of 540 move
            // the player 40 to the right.
            P.PositionX += centerX - P.VitalRec.Center.X;
            // UpdatePosition applies the new X, and the 40 frames after it let the player settle.
            P.UpdatePosition();
            f.Frames(40);
        }

        /// <summary>
        /// Talks to the Keeper of the Quests in the Gym Lobby; the first time his introduction
        /// plays, and is skipped, before the Quest Hall menu opens.
        /// </summary>
        void OpenQuestHall()
        {
            // Stands 40 pixels to the right of the Keeper's centre, close enough for F to talk.
            StandAt(Game.SideQuestManager.nPCs["Keeper of the Quests"].Rec.Center.X + 40);
            f.Press(Keys.F);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            // Back skips the introduction, with at most ten tries before the Quest Hall menu must
            // show.
            for (int i = 0; i < 10 && Current.state == Chapter.GameState.Cutscene; i++)
                f.Press(80, Keys.Back);
            Assert.Equal(Chapter.GameState.arenaMenu, Current.state);
            Assert.Equal(DwarvesDruidsMenu.State.main, Game.dwarvesDruidsMenu.state);
        }

        /// <summary>The Battle Training list's first row chosen with Enter, as the menu offers it.</summary>
        void ChooseFirstTraining()
        {
            // Down moves from the quest row to Battle Training; the second Enter picks the first
            // row of the list that opens.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.Equal(DwarvesDruidsMenu.State.training, Game.dwarvesDruidsMenu.state);
            f.Press(Keys.Enter);
        }

        void EnterBeginnersTraining()
        {
            PlayAt(GymLobby.fromGym);
            // 50 covers the training fee, which takes 20 (the next tests see 50 become 30).
            P.Money = 50;
            OpenQuestHall();
            ChooseFirstTraining();
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.arena, 400));
            Assert.Equal("Gymnasium", Current.CurrentMap.MapName);
            Assert.IsType<BeginnersTraining>(Manager.currentChallenge);
        }

        /// <summary>Kills every enemy of the map until the round is cleared.</summary>
        void ClearRound(DwarvesDruidsChallenge c)
        {
            Assert.True(f.RunUntil(() =>
            {
                // Every frame zeroes the health of each enemy on the map, including any that spawn
                // later in the round, until the challenge leaves its game state.
                foreach (Enemy e in Current.CurrentMap.EnemiesInMap)
                    e.Health = 0;
                return c.state != DwarvesDruidsChallenge.State.game;
            }, 600));
            // Leaving the game state for anything other than endingRound fails here.
            Assert.Equal(DwarvesDruidsChallenge.State.endingRound, c.state);
        }

        [Fact]
        public void TheKeeperOfTheQuestsOpensTheQuestHallAndAChallengeThePlayerCannotAffordIsRefused()
        {
            PlayAt(GymLobby.fromGym);
            // 10 is below the 20 the training charges, so choosing it must be refused.
            P.Money = 10;
            OpenQuestHall();
            // The same list object is checked after each menu change, so the menu refills this
            // list rather than replacing it.
            var list = (List<DwarvesDruidsChallenge>)Start.Field(Game.dwarvesDruidsMenu, "currentChallengeList");

            // Enter on the first row opens the quest list.
            f.Press(Keys.Enter);
            Assert.Equal(DwarvesDruidsMenu.State.quest, Game.dwarvesDruidsMenu.state);
            Assert.Equal(new[] { "The Evil Druid" }, list.Select(c => c.name));
            f.Press(Keys.Back);
            Assert.Equal(DwarvesDruidsMenu.State.main, Game.dwarvesDruidsMenu.state);

            ChooseFirstTraining();
            Assert.Equal(new[] { "Druid's First Battle Training" }, list.Select(c => c.name));
            // A refused choice starts no fade-out and leaves the money at 10; 200 frames later the
            // game is still in the menu, not the arena.
            Assert.False(Game.dwarvesDruidsMenu.fadingOut);
            Assert.Equal(10, P.Money);
            f.Frames(200);
            Assert.Equal(Chapter.GameState.arenaMenu, Current.state);

            // The first Back goes from the training list to the main menu, and the second leaves
            // the menu for the lobby.
            f.Press(Keys.Back);
            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
        }

        /// <summary>
        /// The fee is paid, the player fights with the guild's loadout at level 5, each round counts
        /// down and spawns its waves; at the end the first-time reward and the roulette reward are
        /// paid and the player's own gear, skills, level and map come back. Rounds two to five are
        /// left out of the chain to keep the run short.
        /// </summary>
        [Fact]
        public void BattleTrainingRunsWithTheFixedLoadoutAndGivesThePlayerBack()
        {
            PlayAt(GymLobby.fromGym);
            P.Money = 50;
            // The player's own hat, level 8, experience, textbooks and skills are recorded here so
            // the end of the test can check they come back.
            Hat ownHat = new CardboardHat();
            P.AddEquipment(ownHat, true, true);
            Game.Notebook.Inventory.EquipItem(ownHat);
            P.LevelUpToLevel(8);
            int experience = P.Experience, textbooks = P.Textbooks;
            List<Skill> ownSkills = P.EquippedSkills.ToList();

            OpenQuestHall();
            ChooseFirstTraining();
            // The fee is paid as soon as the training is chosen: 50 less 20 leaves 30.
            Assert.Equal(30, P.Money);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.arena, 400));
            Assert.Equal("Gymnasium", Current.CurrentMap.MapName);
            BeginnersTraining c = Assert.IsType<BeginnersTraining>(Manager.currentChallenge);
            // The guild's loadout replaces the player's: level 5, its hat and weapon, the first
            // three required skills, and a blank fourth slot until a later round.
            Assert.Equal(5, P.Level);
            Assert.IsType<SuperWeenieHat>(P.EquippedHat);
            Assert.IsType<Marker>(P.EquippedWeapon);
            Assert.Equal(c.requiredSkills.Take(3), P.EquippedSkills.Take(3));
            Assert.IsType<BlankSkill>(P.EquippedSkills[3]);

            // Walks the chain to its last round and links that round straight after the first, so
            // the run has two rounds and currentRoundIndex reads 1, then 2.
            ChallengeRound last = c.startingRound;
            while (last.nextRound != null)
                last = last.nextRound;
            c.startingRound.nextRound = last;

            // Reads the Weapons Master's lines on until the countdown ends and the round is in
            // play.
            Assert.True(RunReadingUntil(() => c.state == DwarvesDruidsChallenge.State.game, 1500));
            Assert.Equal(1, c.currentRoundIndex);
            // Two frames let the first wave spawn.
            f.Frames(2);
            Assert.Equal(3, Current.CurrentMap.EnemiesInMap.Count);
            Assert.All(Current.CurrentMap.EnemiesInMap, e => Assert.IsType<ErlTheFlask>(e));
            ClearRound(c);

            Assert.True(RunReadingUntil(() => c.state == DwarvesDruidsChallenge.State.game, 1500));
            Assert.Equal(2, c.currentRoundIndex);
            Assert.Same(last, c.currentRound);
            // The fourth required skill is only given in this last round.
            Assert.Same(c.requiredSkills[3], P.EquippedSkills[3]);
            Assert.True(last.hasTimer);
            ClearRound(c);

            Assert.True(RunReadingUntil(() => c.state == DwarvesDruidsChallenge.State.roulette, 1500));
            Assert.True(c.completed);
            // Enter is pressed each frame until the roulette has drawn a reward; the first-time
            // reward of one textbook has been paid by then.
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return c.rewardOne != null; }, 400));
            Assert.Equal(textbooks + 1, P.Textbooks);
            Assert.Contains(c.rewardOne, c.possibleRewards);
            // More Enters close the roulette, then up to 300 frames bring the player back to the
            // lobby in Game state.
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return Current.state != Chapter.GameState.arena; }, 400));
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 300));

            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
            Assert.Equal(8, P.Level);
            Assert.Same(ownHat, P.EquippedHat);
            Assert.Null(P.EquippedWeapon);
            Assert.Equal(ownSkills, P.EquippedSkills);
            // The roulette's pick is random; experience won there waits for the player's own level.
            Assert.Equal(experience + (c.rewardOne is Experience ? 1200 : 0), P.Experience);
            // The money is back at 30, plus 15 only when the roulette drew the Money reward, which
            // is matched by its class name.
            Assert.Equal(30 + (c.rewardOne.GetType().Name == "Money" ? 15 : 0), P.Money);
        }

        [Fact]
        public void LeavingTheArenaFromThePauseMenuEndsTheChallenge()
        {
            EnterBeginnersTraining();
            DwarvesDruidsChallenge c = Manager.currentChallenge;
            Assert.True(RunReadingUntil(() => c.state == DwarvesDruidsChallenge.State.game, 1500));
            f.Frames(2);
            Assert.NotEmpty(Current.CurrentMap.EnemiesInMap);

            // Escape pauses, and the two Enters pick leaving the arena from the pause menu.
            f.Press(Keys.Escape);
            Assert.Equal(Chapter.GameState.paused, Current.state);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.arena, Current.state);
            // The game stays in arena state while the challenge runs its quitting state.
            Assert.Equal(DwarvesDruidsChallenge.State.quitting, c.state);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 400));
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
            // Quitting removes the enemies still left on the Gymnasium map.
            Assert.Empty(Game1.mapManager.maps["Gymnasium"].EnemiesInMap);
            Assert.Equal(DwarvesDruidsChallenge.State.none, c.state);
            // The new game's level 1 comes back in place of the loadout's 5.
            Assert.Equal(1, P.Level);
            Assert.False(c.completed);
        }

        /// <summary>
        /// Only the beginners' training and The Evil Druid are open at first; unlocking adds a
        /// challenge once and flags it.
        /// </summary>
        [Fact]
        public void UnlockingAddsAChallengeOnceAndFlagsIt()
        {
            Assert.Equal(new[] { "Druid's First Battle Training" }, Manager.unlockedBattleTraining.Select(c => c.name));
            Assert.Equal(new[] { "The Evil Druid" }, Manager.unlockedQuests.Select(c => c.name));
            // Takes any training without the beginners' name prefix and any quest other than The
            // Evil Druid, so both start locked.
            string training = Manager.allBattleTraining.Keys.First(k => !k.StartsWith("Druid's"));
            string quest = Manager.allQuests.Keys.First(k => k != "The Evil Druid");
            Assert.False(Manager.allBattleTraining[training].unlocked);

            // Each is unlocked twice, so a repeat must add nothing: the counts go from 1 to 2, not
            // to 3.
            for (int i = 0; i < 2; i++)
            {
                Manager.UnlockTraining(training);
                Manager.UnlockAdventure(quest);
            }
            Assert.Equal(2, Manager.unlockedBattleTraining.Count);
            Assert.Equal(2, Manager.unlockedQuests.Count);
            Assert.True(Manager.allBattleTraining[training].unlocked);
            Assert.True(Manager.allQuests[quest].unlocked);
        }

        /// <summary>
        /// Rewards are paid by kind; experience won in battle training is kept apart for the
        /// player's own level, while a quest pays it at once.
        /// </summary>
        [Fact]
        public void RewardsArePaidByKindAndTrainingExperienceIsKeptApart()
        {
            Start.Playing(f);
            DwarvesDruidsChallenge training = Manager.allBattleTraining["Druid's First Battle Training"];
            DwarvesDruidsChallenge quest = Manager.allQuests["The Evil Druid"];
            float money = P.Money;
            int karma = P.Karma, experience = P.Experience;

            // Battle training stores experience in its own playerExperience field and leaves
            // P.Experience alone.
            training.GiveRewardToPlayer(new Experience(1200));
            Assert.Equal(1200, ((BattleTrainingChallenge)training).playerExperience);
            Assert.Equal(experience, P.Experience);
            quest.GiveRewardToPlayer(new Experience(1));
            Assert.Equal(experience + 1, P.Experience);

            // The Money reward is taken from the training's own list by class name, and it pays
            // 15.
            training.GiveRewardToPlayer(training.possibleRewards.Single(r => r.GetType().Name == "Money"));
            training.GiveRewardToPlayer(new Karma(1));
            training.GiveRewardToPlayer(new CardboardSword());
            Assert.Equal(money + 15, P.Money);
            Assert.Equal(karma + 1, P.Karma);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Cardboard Sword"));
        }

        /// <summary>
        /// At the engine in the Realm of the Beta Boss, F opens the talisman menu; a talisman not
        /// yet unlocked is refused, the Antivirus talisman is spent and opens its portal, and
        /// beating the Antivirus behind it gives its reward key.
        /// </summary>
        [Fact]
        public void ATalismanOpensABetaBossPortalAndBeatingTheBossGivesItsRewardKey()
        {
            MapClass realm = Game1.mapManager.maps["Realm of the Beta Boss"];
            PlayAt(realm.Portals.Keys.First());
            BetaBossManager beta = Game.betaBossManager;
            // Marks the engine quest done and the Antivirus unlocked, and gives one talisman, so
            // the Antivirus talisman can be used.
            beta.betaBossBooleans["betaBossEngineQuestCompleted"] = true;
            beta.betaBossBooleans["AntivirusUnlocked"] = true;
            P.AddLoot("Antivirus Talisman", 1);
            f.Frames(2);

            StandAt(1054 - 130 + 37 + 28);
            f.Press(Keys.F);
            Assert.Equal(Chapter.GameState.betaBossTalismanMenu, Current.state);
            // Enter on the first talisman, which is not unlocked, leaves the menu open.
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.betaBossTalismanMenu, Current.state);
            // Two steps right reach the Antivirus talisman; using it spends it and returns to
            // play.
            f.Press(Keys.Right);
            f.Press(Keys.Right);
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            // Passes whether the spent talisman's entry is removed or left at zero.
            Assert.False(P.EnemyDrops.ContainsKey("Antivirus Talisman") && P.EnemyDrops["Antivirus Talisman"] > 0);
            f.Frames(2);
            // After the talisman is used, exactly one portal-type door of the realm is usable, and
            // it leads to the boss map.
            Portal gate = Assert.Single(realm.Portals.Keys, p => p.Type == Portal.DoorType.Portal && p.IsUseable);
            MapClass bossMap = Game1.mapManager.maps[realm.Portals[gate].MapName];
            Assert.Equal("adVancEd cOmpuTeR SciEnCE bEta", bossMap.MapName);

            StandAt(gate.PortalRec.Center.X);
            f.Press(Keys.F);
            Assert.True(f.RunUntil(() => Current.CurrentMap == bossMap && Current.state == Chapter.GameState.Game, 300));

            StandAt(1000);
            Enemy boss = Assert.Single(bossMap.EnemiesInMap.OfType<MamaBoard>());
            Assert.False(P.StoryItems.ContainsKey("Antivirus Reward Key"));
            // Waits until the boss can be hit, then a single hit of 100000 with no attack type
            // defeats it.
            Assert.True(f.RunUntil(() => boss.CanBeHit, 600));
            boss.TakeHit(100000, Vector2.Zero, boss.VitalRec, AttackType.AttackTypes.none, AttackType.RangedOrMelee.Melee);
            // The key comes only after the defeat plays out, within 1500 frames.
            Assert.True(f.RunUntil(() => P.StoryItems.ContainsKey("Antivirus Reward Key"), 1500));
            Assert.Equal(1, P.StoryItems["Antivirus Reward Key"]);
            Assert.True(beta.betaBossBooleans["AntivirusDestroyed"]);
            Assert.Equal(1, beta.betaBossDefeats["Antivirus"]);
        }
    }
}
