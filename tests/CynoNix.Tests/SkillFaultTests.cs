/*
 * Checks skills, Your Locker and a statue through real play in the shared game. Most tests equip,
 * buy or set a skill, turn the player toward the side with more floor, use the skill and measure
 * how far the player moved. Another reads a chapter-five statue twice and counts its pages. The
 * last saves a slot, reloads it and afterwards writes the slot's old bytes back, so later tests
 * find the file as it was.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// Joins the Game collection, so these tests never run alongside other users of the shared
    /// game.
    /// </summary>
    [Collection("Game")]
    public class SkillFaultTests
    {
        readonly GameFixture f;

        public SkillFaultTests(GameFixture fixture)
        {
            f = fixture;
            // Each test starts from the main menu, whatever state the previous test left the
            // shared game in.
            f.ToMainMenu();
        }

        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }

        /// <summary>Faces the open side of the alley: the way with more floor ahead.</summary>
        void FaceTheLongerWay()
        {
            // The map's first platform is taken as the floor.
            Platform floor = Current.CurrentMap.Platforms[0];
            // Compares the floor left on each side of the player's centre: a floor from 0 to 1000
            // with the centre at 300 gives 700 against 300, so the player turns right.
            bool right = floor.Rec.Right - P.VitalRec.Center.X > P.VitalRec.Center.X - floor.Rec.Left;
            f.Press(right ? Keys.Right : Keys.Left);
            // Ten frames let the turn take effect.
            f.Frames(10);
        }

        [Fact]
        public void DashKnockUpAndSmashSkillsDrawAndMoveWhenUsedOnTheFloor()
        {
            Start.Playing(f);
            foreach (string name in new[] { "Cutting Corners", "Mopping Up", "Crushing Realization" })
            {
                Skill skill = SkillManager.AllSkills[name];
                // The skill is only added when missing, so one the new game already knows is not
                // listed twice.
                if (!P.LearnedSkills.Contains(skill))
                    P.LearnedSkills.Add(skill);
                // Put on Q at Your Locker, as the locker's skill list does.
                f.Game.YourLocker.Open(P);
                // Enter opens the skill list, Right steps along to the skill's index among the
                // learned skills, Q puts it on that slot, and the two Backs close the locker.
                f.Press(Keys.Enter);
                for (int i = 0; i < P.LearnedSkills.IndexOf(skill); i++)
                    f.Press(Keys.Right);
                f.Press(Keys.Q);
                f.Press(Keys.Back);
                f.Press(Keys.Back);
                Assert.Same(skill, P.EquippedSkills[0]);
                FaceTheLongerWay();

                float x = P.PositionX;
                f.Press(Keys.Q);
                // An animationLength above zero shows that the skill actually started.
                Assert.True(skill.animationLength > 0, name);
                f.Frames(40);
                Assert.Equal(Chapter.GameState.Game, Current.state);
                // Only the dash is checked for distance; the other skills need only leave the game
                // in play.
                if (skill is SuperDash)
                    Assert.True(Math.Abs(P.PositionX - x) > 200, "the dash stopped at the floor");
            }
        }

        [Fact]
        public void QuickRetortSlidesThePlayerAlongTheFloor()
        {
            Start.Playing(f);
            // Given as the Hair of Gold scene gives it.
            P.learnedSpecials.Add(SkillManager.AllSkills["Quick Retort"]);
            // The skill is set straight on the utility slot, with its content loaded and Equipped
            // set.
            P.utilitySkill = SkillManager.AllSkills["Quick Retort"];
            P.utilitySkill.LoadContent(true);
            P.utilitySkill.Equipped = true;
            FaceTheLongerWay();

            float x = P.PositionX;
            // A short tap of sprint uses the utility skill.
            f.Press(3, Controls.sprint.key);
            f.Frames(20);
            Assert.True(Math.Abs(P.PositionX - x) > 200, "the slide stopped at the floor");
            // The player must still be standing on a platform after the slide.
            Assert.NotNull(P.CurrentPlat);
        }

        [Fact]
        public void ASpecialBoughtAtYourLockerIsEquippedThereForTheUtilitySlotAndSlides()
        {
            Start.Playing(f);
            // On sale as the Hair of Gold scene puts them; Sliding By costs no SXP.
            f.Game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Sliding By"]);
            f.Game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Drill Down"]);
            // Seeded, so the docks' guards roll the same whatever tests ran before.
            Game1.randomNumberGen = new Random(1);
            // In at the docks' door, the kid's line read, then right onto the locker beside it.
            Current.CurrentMap.ForceToNewMap(DarkAlleyway.toOldWarehouse, DetectiveDocks.toOldWarehouse);
            // With the map fade skipped, the door's cutscene starts within 60 frames.
            Chapter.skipMapFade = true;
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Cutscene, 60));
            Assert.True(f.PlayUntil(() => Current.state == Chapter.GameState.Game, 600));
            Rectangle locker = Current.CurrentMap.InteractiveObjects["1"].Rec;
            // Steps right one frame at a time, up to 120 times, until the player touches the
            // locker and is clear of the door, so that interact opens the locker and not the door.
            for (int i = 0; i < 120 && (!P.VitalRec.Intersects(locker) || P.VitalRec.Intersects(DetectiveDocks.toOldWarehouse.PortalRec)); i++)
                f.Press(1, Controls.right.key);
            f.Press(Controls.interact.key);
            Assert.Equal(Chapter.GameState.yourLocker, Current.state);

            // Specials: Enter buys the first, which moves behind those on sale; sprint equips it.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            f.Press(Keys.Right);
            f.Press(Controls.sprint.key);
            f.Press(Keys.Back);
            f.Press(Keys.Back);
            Skill sliding = SkillManager.AllSkills["Sliding By"];
            Assert.Contains(sliding, P.learnedSpecials);
            Assert.Same(sliding, P.utilitySkill);

            float x = P.PositionX;
            // A short tap of sprint uses the utility skill.
            f.Press(3, Controls.sprint.key);
            Assert.True(sliding.animationLength > 0, "no slide");
            f.Frames(20);
            // Distance is checked to the right only, since the player walked right onto the locker
            // and faces that way.
            Assert.True(P.PositionX - x > 200, "the slide stopped short");
        }

        [Fact]
        public void TheQuadStatueShowsItsFourPagesEachTimeItIsRead()
        {
            Start.Playing(f);
            // Chapter five is given the current map, starting portal and Game state before it
            // becomes current, so the jump below starts from a live map.
            f.Game.ChapterFive.CurrentMap = Current.CurrentMap;
            f.Game.ChapterFive.StartingPortal = Current.StartingPortal;
            f.Game.ChapterFive.state = Chapter.GameState.Game;
            f.Game.chapterState = Game1.ChapterState.chapterFive;
            f.Game.CurrentChapter = f.Game.ChapterFive;
            f.Frames(1);
            MapClass quad = Game1.mapManager.maps["The Quad 2"];
            Current.CurrentMap.ForceToNewMap(Current.CurrentMap.Portals.Keys.First(), quad.Portals.Keys.First());
            Chapter.skipMapFade = true;
            f.Frames(3);
            // Three frames with the fade skipped are enough for The Quad 2 to become current.
            Assert.Same(quad, Current.CurrentMap);

            NoteStand statue = (NoteStand)quad.InteractiveObjects["2"];
            // Putting the player's left edge half a Rec width left of the statue's centre centres
            // the player on it.
            P.PositionX = statue.Rec.Center.X - P.Rec.Width / 2;
            P.UpdatePosition();
            f.Frames(40);
            // The statue is read twice, to show it starts again from its first page each time.
            for (int read = 0; read < 2; read++)
            {
                f.Press(Keys.F);
                Assert.Equal(Chapter.GameState.darylHoldingSomething, Current.state);
                // Counting starts at 1 for the first page shown: three Enters turn to pages two,
                // three and four, and a fourth puts the text away, leaving pages at 5.
                int pages = 1;
                f.Frames(10);
                // Enter turns the page, and on the last page puts the statue's text away.
                for (; pages < 10 && Current.state == Chapter.GameState.darylHoldingSomething; pages++)
                    f.Press(Keys.Enter);
                Assert.Equal(Chapter.GameState.Game, Current.state);
                Assert.Equal(5, pages);
                // Sixty frames pass before the next read.
                f.Frames(60);
            }
        }

        [Fact]
        public void SpecialsOnSaleAtYourLockerSurviveASaveAndLoad()
        {
            Start.Playing(f);
            // On sale as the Hair of Gold scene puts them, with the locker's NEW mark.
            f.Game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Sliding By"]);
            f.Game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Drill Down"]);
            f.Game.YourLocker.newSkillInShop = true;

            SaveLoadManager saves = f.Game.SaveLoadManager;
            // The last slot is used, and its file bytes are kept first so the finally block can
            // write them back.
            SaveFile slot = saves.saveFiles.Last();
            byte[] kept = GameFixture.SlotFile(slot);
            try
            {
                saves.selectedSaveFile = slot;
                saves.Save();
                // Returning to the main menu empties the sale list, so only the load below can
                // refill it.
                f.ToMainMenu();
                Assert.Empty(f.Game.YourLocker.specialsOnSale);
                f.Game.SaveLoadManager.LoadGame(slot);
                f.Frames(2);

                // The load keeps the order in which the specials went on sale.
                Assert.Equal(new[] { "Sliding By", "Drill Down" }, f.Game.YourLocker.specialsOnSale.Select(s => s.Name));
                Assert.True(f.Game.YourLocker.newSkillInShop);
            }
            finally
            {
                GameFixture.PutSlotFileBack(slot, kept);
                // A new SaveLoadManager replaces the one used here, so later tests start with one
                // that has not saved or loaded this slot.
                f.Game.SaveLoadManager = new SaveLoadManager(f.Game);
                f.ToMainMenu();
            }
        }
    }
}
