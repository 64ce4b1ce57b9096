/*
 * Plays the story through its scene and chapter machinery: the opening cutscene, skipping scenes
 * by holding Back, NPC dialogue, taking and finishing quests, yes/no decisions, and the hand-overs
 * between chapters. Helpers put the game in a known spot before asserting.
 * NewGameSkippingTheOpening reaches play. ChapterOneAt and StartEndOf set CurrentMap, chapterState
 * and CurrentChapter together, as the switch scenes do. GoToMap and StandBy move the player by
 * forcing portals and positions rather than by walking. Many checks wait with PlayUntil, asserting
 * that its condition came true within the given number of frames.
 */
using System;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class StoryTests
    {
        readonly GameFixture f;

        public StoryTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        /// <summary>
        /// These getters read through the fixture each time, so Current follows chapter changes
        /// instead of holding one chapter.
        /// </summary>
        Game1 Game { get { return f.Game; } }
        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player Player { get { return f.Game.Player; } }

        void NewGameSkippingTheOpening()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            // Seventy unbroken frames of Back are enough to skip. HoldingBackSkipsASkippableScene
            // shows that 50 and then 20 separate frames are not.
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
        }

        /// <summary>
        /// The daydream's last scene hands the game to chapter one in North Hall.
        /// </summary>
        void PlayIntoChapterOne()
        {
            NewGameSkippingTheOpening();
            // Setting the final daydream scene and then entering Cutscene makes the chapter build
            // that scene, which plays out into chapter one. The test allows 1500 frames for this.
            Game.Prologue.prologueScenes = Prologue.PrologueScenes.DaydreamFinalShowdownEnd;
            Current.state = Chapter.GameState.Cutscene;
            Assert.True(f.PlayUntil(() => Current == Game.ChapterOne && Current.state == Chapter.GameState.Game, 1500));
        }

        /// <summary>
        /// New game, then chapter one made current as the daydream's end makes it, on the map given.
        /// </summary>
        void ChapterOneAt(string mapName)
        {
            NewGameSkippingTheOpening();
            // The map is copied from Current before CurrentChapter changes. Current reads the
            // game's chapter, so doing this after the swap would copy chapter one's own map.
            Game.ChapterOne.CurrentMap = Current.CurrentMap;
            Game.chapterState = Game1.ChapterState.chapterOne;
            Game.CurrentChapter = Game.ChapterOne;
            GoToMap(mapName);
        }

        void GoToMap(string mapName)
        {
            MapClass map = Game1.mapManager.maps[mapName];
            // The first portal of each map is used because only the destination map matters here.
            Current.CurrentMap.ForceToNewMap(Current.CurrentMap.Portals.Keys.First(), map.Portals.Keys.First());
            Assert.True(f.PlayUntil(() => Current.CurrentMap == map && Current.state == Chapter.GameState.Game, 300, false));
        }

        void StandBy(int x)
        {
            // Moves the player by the gap between x and his hit box centre, so VitalRec's centre
            // lands on x. For example, a centre at 500 and an x of 620 give PositionX += 120.
            Player.PositionX += x - Player.VitalRec.Center.X;
            Player.UpdatePosition();
            f.Frames(40);
        }

        /// <summary>
        /// Walks up to the NPC, presses F and reads the conversation through with Enter.
        /// </summary>
        void TalkTo(NPC npc)
        {
            // Stands 40 px right of the NPC's centre, close enough for F to start the talk.
            StandBy(npc.Rec.Center.X + 40);
            f.Press(Keys.F);
            Assert.True(npc.Talking);
            Assert.True(Current.TalkingToNPC);
            Assert.True(f.PlayUntil(() => !npc.Talking, 3000));
            Assert.False(Current.TalkingToNPC);
        }

        [Fact]
        public void NewGamePlaysTheOpeningSceneAndHandsOverToPlay()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            Assert.Equal("DaydreamStart", Current.currentScene.GetType().Name);

            // Allows up to 6000 frames for the whole opening scene to play.
            Assert.True(f.PlayUntil(() => Current.state == Chapter.GameState.Game, 6000));
            Assert.Equal("Dark Alleyway", Current.CurrentMap.MapName);
            float x = Player.PositionX;
            f.Press(30, Keys.Right);
            Assert.True(Player.PositionX > x);
        }

        [Fact]
        public void HoldingBackSkipsASkippableScene()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            // Let go too early, the hold starts over.
            f.Press(50, Keys.Back);
            f.Press(20, Keys.Back);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            // After the skip the player faces left.
            Assert.False(Player.FacingRight);
        }

        [Fact]
        public void TalkingToAnNpcShowsItsDialogueAndAcceptsItsQuest()
        {
            ChapterOneAt("North Hall");
            NPC paul = Current.NPCs["Paul"];
            Quest hairOfGold = paul.Quest;

            StandBy(paul.Rec.Center.X + 40);
            f.Press(Keys.F);
            Assert.True(paul.Talking);
            // DialogueState starts at 0 and must reach 1 before the talk ends, within 600 frames.
            Assert.Equal(0, paul.DialogueState);
            Assert.True(f.PlayUntil(() => paul.DialogueState == 1, 600));
            Assert.True(f.PlayUntil(() => !paul.Talking, 1200));

            Assert.Contains(hairOfGold, Game.CurrentQuests);
            Assert.True(paul.AcceptedQuest);
            // The quest helper on the HUD picks the new quest up on a later update, hence the two
            // frames.
            f.Frames(2);
            Assert.Contains(hairOfGold, Current.HUD.questHud.questHelperQuests);
        }

        [Fact]
        public void GatheringTheItemsAndReturningCompletesTheQuestAndPaysItsRewards()
        {
            ChapterOneAt("Walk In Safe");
            // Omar is looked up through the SideQuestManager rather than the chapter's NPCs, as
            // Paul was.
            NPC omar = Game.SideQuestManager.nPCs["Omar the Elf"];
            Quest quest = omar.Quest;
            TalkTo(omar);
            Assert.Contains(quest, Game.CurrentQuests);

            // Unfinished, the quest stays open however often he is asked.
            TalkTo(omar);
            Assert.Contains(quest, Game.CurrentQuests);
            Assert.False(quest.CompletedQuest);

            // Adding 25 presents as loot is enough for the next update to mark the quest complete.
            Player.AddLoot("Haunted Present", 25);
            f.Frames(2);
            Assert.True(quest.CompletedQuest);

            // Returning to him plays his farewell scene, which closes the quest.
            int karma = Player.Karma;
            // Snapshots taken before the farewell scene, so the rewards can be measured against
            // them.
            int level = Player.Level, experience = Player.Experience;
            StandBy(omar.Rec.Center.X + 40);
            f.Press(Keys.F);
            // With the quest complete, F now starts a cutscene instead of a dialogue.
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            Assert.Equal("FinishingOmarQuestOne", Current.currentScene.GetType().Name);
            Assert.True(f.PlayUntil(() => Current.state == Chapter.GameState.Game, 3000));
            Assert.DoesNotContain(quest, Game.CurrentQuests);
            Assert.True(Current.CompletedSideQuests.ContainsKey(quest.QuestName));
            Assert.True(quest.GivenRewards);
            Assert.Equal(karma + 4, Player.Karma);
            // Either a higher level or more experience counts as the experience reward having been
            // paid.
            Assert.True(Player.Level > level || Player.Experience > experience);
            // The presents count as taken whether their entry is gone or down to zero.
            Assert.False(Player.EnemyDrops.ContainsKey("Haunted Present") && Player.EnemyDrops["Haunted Present"] > 0);
            Assert.IsType<QuestCompleteNotification>(Chapter.effectsManager.NotificationQueue.Peek());
        }

        /// <summary>
        /// Stands at Biology 101's money machine and presses F: the machine asks before it takes
        /// the money.
        /// </summary>
        void AskTheMoneyMachine()
        {
            // Places the hit box centre at (1982, -330), where F reaches the machine.
            Player.PositionX += 1982 - Player.VitalRec.Center.X;
            Player.PositionY += -330 - Player.VitalRec.Center.Y;
            Player.UpdatePosition();
            f.Press(Keys.F);
            f.Frames(2);
            Assert.Equal(Chapter.GameState.sideQuestDecision, Current.state);
        }

        [Fact]
        public void AYesNoDecisionAnswersBothWays()
        {
            ChapterOneAt("Biology 101");
            // The yes answer costs 150, so 200 becomes 50. Both no answers must leave the 200
            // untouched.
            Player.Money = 200;

            // Backing out answers no, as does choosing NO.
            AskTheMoneyMachine();
            // Back answers no without choosing either button.
            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Equal(200, Player.Money);

            AskTheMoneyMachine();
            f.Press(Keys.Right);
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Equal(200, Player.Money);
            // The machine's flag lives in ChapterThree's booleans even while chapter one is
            // current.
            Assert.False(Game.ChapterThree.ChapterBooleans["openedBioGlass"]);

            AskTheMoneyMachine();
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Equal(50, Player.Money);
            Assert.True(Game.ChapterThree.ChapterBooleans["openedBioGlass"]);
        }

        [Fact]
        public void TheSceneIsChosenFromTheSceneEnumOnEachEntryToCutscene()
        {
            NewGameSkippingTheOpening();
            Game.Prologue.prologueScenes = Prologue.PrologueScenes.DocksSceneOne;
            // The scene is built from the enum when the state enters Cutscene, so the enum has to
            // be set first.
            Current.state = Chapter.GameState.Cutscene;
            f.Frames(1);
            Assert.Equal("DocksSceneOne", Current.currentScene.GetType().Name);

            // One frame in Game between the two entries makes the second entry a new one, so the
            // chapter rebuilds the scene from the changed enum.
            Current.state = Chapter.GameState.Game;
            f.Frames(1);
            Game.Prologue.prologueScenes = Prologue.PrologueScenes.DaydreamOctopaul;
            Current.state = Chapter.GameState.Cutscene;
            f.Frames(1);
            Assert.Equal("DaydreamOctopaul", Current.currentScene.GetType().Name);
        }

        [Fact]
        public void QuestItemGoalsAreMetByLootOrStoryItemsAloneNotTheirSum()
        {
            // Runs from the main menu, with no play needed, because it calls the quest's update
            // directly.
            Quest quest = Game.AllQuests["Elf Problems"];
            // Loot 20 plus story 10 makes 30 together, yet the quest stays open because each
            // source is counted alone. Story items pass after the 15 more are added. Once the
            // story items are removed, loot 20 fails again but loot 25 passes, which puts the loot
            // goal between 21 and 25.
            Player.AddLoot("Haunted Present", 20);
            Player.AddStoryItemWithoutPopup("Haunted Present", 10);
            quest.UpdateQuest();
            Assert.False(quest.CompletedQuest);

            Player.AddStoryItemWithoutPopup("Haunted Present", 15);
            quest.UpdateQuest();
            Assert.True(quest.CompletedQuest);

            Player.StoryItems.Remove("Haunted Present");
            quest.UpdateQuest();
            Assert.False(quest.CompletedQuest);
            Player.AddLoot("Haunted Present", 5);
            quest.UpdateQuest();
            Assert.True(quest.CompletedQuest);
        }

        /// <summary>
        /// Makes the chapter current on the map in use, as the switch scenes do, and starts the
        /// scene that ends it.
        /// </summary>
        void StartEndOf(Chapter chapter, Game1.ChapterState chapterState, Action chooseScene)
        {
            // As in ChapterOneAt, the map is copied before CurrentChapter changes. The scene is
            // chosen before the state moves to Cutscene, because the scene is picked on that
            // entry.
            chapter.CurrentMap = Current.CurrentMap;
            Game.chapterState = chapterState;
            Game.CurrentChapter = chapter;
            chooseScene();
            chapter.state = Chapter.GameState.Cutscene;
        }

        [Fact]
        public void ChapterSwitchScenesMoveTheStoryOnInOrder()
        {
            PlayIntoChapterOne();
            Assert.Equal(Game1.ChapterState.chapterOne, Game.chapterState);
            Assert.Equal("North Hall", Current.CurrentMap.MapName);

            StartEndOf(Game.ChapterTwo, Game1.ChapterState.chapterTwo, () => Game.ChapterTwo.chapterTwoScenes = ChapterTwo.ChapterTwoScenes.FindChelseaScene);
            // Skipping the end scene of chapter two lets it hand over, so chapter three is current
            // afterwards.
            f.Press(70, Keys.Back);
            Assert.Same(Game.ChapterThree, Current);
            Assert.Equal(Game1.ChapterState.chapterThree, Game.chapterState);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            Assert.Equal("ChapterThreeOpening", Current.currentScene.GetType().Name);

            StartEndOf(Game.ChapterFour, Game1.ChapterState.chapterFour, () => Game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.ch4EndPart3);
            f.Press(70, Keys.Back);
            Assert.Same(Game.ChapterFive, Current);
            Assert.Equal(Game1.ChapterState.chapterFive, Game.chapterState);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            Assert.Equal("ChapterFiveOpening2", Current.currentScene.GetType().Name);

            // Pins the order of the ChapterState values, so that code comparing chapters with <
            // keeps its meaning.
            Assert.True(Game1.ChapterState.prologue < Game1.ChapterState.chapterOne && Game1.ChapterState.chapterOne < Game1.ChapterState.chapterTwo
                && Game1.ChapterState.chapterTwo < Game1.ChapterState.chapterThree && Game1.ChapterState.chapterThree < Game1.ChapterState.chapterFour
                && Game1.ChapterState.chapterFour < Game1.ChapterState.chapterFive);
        }
    }
}
