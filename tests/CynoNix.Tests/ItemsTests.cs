using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class ItemsTests
    {
        readonly GameFixture f;

        public ItemsTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Player P { get { return f.Game.Player; } }
        Chapter C { get { return f.Game.CurrentChapter; } }

        /// <summary>
        /// New Game, the daydream skipped by holding Back, then a door change to the given map.
        /// </summary>
        void PlayIn(string mapName)
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            f.Press(62, Keys.Back);
            f.Frames(2);
            Assert.Equal(Chapter.GameState.Game, C.state);
            if (mapName != null)
                GoTo(mapName);
        }

        void GoTo(string mapName)
        {
            MapClass map = Game1.mapManager.maps[mapName];
            C.CurrentMap.ForceToNewMap(C.CurrentMap.Portals.Keys.First(), map.Portals.Keys.First());
            Chapter.skipMapFade = true;
            f.Frames(3);
            Assert.Same(map, C.CurrentMap);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }

        /// <summary>Puts the player on the floor under the given x and lets him land.</summary>
        void StandAt(int centerX)
        {
            P.PositionX = centerX - P.Rec.Width / 2;
            P.UpdatePosition();
            f.Frames(40);
        }

        [Fact]
        public void NotebookPagesOpenAndCloseWithTheirKeys()
        {
            PlayIn(null);
            Keys[] keys = { Keys.I, Keys.M, Keys.S, Keys.B, Keys.L, Keys.K, Keys.J };
            for (int i = 0; i < keys.Length; i++)
            {
                f.Press(keys[i]);
                f.Frames(1);
                Assert.Equal(Chapter.GameState.noteBook, C.state);
                Assert.Equal((DarylsNotebook.State)i, f.Game.Notebook.state);
                f.Press(keys[i]);
                f.Frames(1);
                Assert.Equal(Chapter.GameState.Game, C.state);
            }
        }

        [Fact]
        public void OpeningAChestGivesItsContentsAndLeavesItEmpty()
        {
            PlayIn("Comp Sci Treasure Room");
            TreasureChest chest = C.CurrentMap.TreasureChests["2"];
            StandAt(chest.Rec.Center.X);
            f.Press(Keys.F);
            f.Frames(200);
            Assert.True(chest.Opened);
            Assert.True(chest.Empty);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
            f.Press(Keys.F);
            f.Frames(60);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
        }
            [Fact]
        public void PickingUpAStoryItemAndATextbookAddsThemWithTheNewItemPopUp()
        {
            PlayIn("Terry's Toys");
            StoryItem flarby = C.CurrentMap.StoryItems["1"];
            StandAt(761);
            f.Press(Keys.F);
            Assert.True(flarby.PickedUp);
            Assert.Equal(1, P.StoryItems["Flarby"]);
            Assert.IsType<FoundItemNotification>(Chapter.effectsManager.NotificationQueue.Peek());

            GoTo("Comp Sci Treasure Room");
            Collectible book = C.CurrentMap.Collectibles["1"];
            int before = P.Textbooks;
            StandAt(book.rec.Center.X);
            Assert.True(book.PickedUp);
            Assert.Equal(before + 3, P.Textbooks);
            Assert.Contains(Chapter.effectsManager.NotificationQueue, n => n is FoundItemNotification);
        }

        [Fact]
        public void EquippingAWeaponInTheInventoryChangesStatsAndUnequippingRestoresThem()
        {
            PlayIn(null);
            P.AddEquipment(new ShadowHand(), true, true);
            int strength = P.totalStrength;
            f.Press(Keys.I);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.Equal("Shadow Hand", P.EquippedWeapon.Name);
            Assert.Equal(strength + 7, P.totalStrength);
            Assert.Equal(0, P.GetNumberWeaponsOwned("Shadow Hand"));

            f.Press(Keys.Enter);
            Assert.Null(P.EquippedWeapon);
            Assert.Equal(strength, P.totalStrength);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
            f.Press(Keys.Back);
            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }

        [Fact]
        public void AFullSetAddsItsBonusOnTopOfThePiecesAndThreePiecesDoNot()
        {
            PlayIn(null);
            int str = P.totalStrength, def = P.totalDefense, hp = P.totalMaxHealth;
            Equipment[] set = { new EarthyStaff(), new EarthyHelm(), new EarthyCuirass(), new EarthyEmblem() };
            for (int i = 0; i < 3; i++)
                f.Game.Notebook.Inventory.EquipItem(set[i]);
            Assert.Equal(str + set.Take(3).Sum(e => e.Strength), P.totalStrength);
            Assert.Equal(hp + set.Take(3).Sum(e => e.Health), P.totalMaxHealth);

            f.Game.Notebook.Inventory.EquipItem(set[3]);
            Assert.Equal(str + set.Sum(e => e.Strength) + 3, P.totalStrength);
            Assert.Equal(def + set.Sum(e => e.Defense) + 3, P.totalDefense);
            Assert.Equal(hp + set.Sum(e => e.Health) + 15, P.totalMaxHealth);

            f.Game.Notebook.Inventory.UnequipAllEquipment(true);
            Assert.Equal(str, P.totalStrength);
            Assert.Equal(1, P.GetNumberHatsOwned("Earthy Helm"));
        }

        [Fact]
        public void ReadingANoteStandShowsThePaperScreen()
        {
            // The answer's stand rises out of the floor once chapter three makes it available.
            f.Game.ChapterThree.ChapterBooleans["answerAvailable"] = true;
            PlayIn("Center of the Universe");
            NoteStand stand = (NoteStand)C.CurrentMap.InteractiveObjects["1"];
            StandAt(stand.Rec.Center.X);
            f.Frames(40);
            f.Press(Keys.F);
            Assert.True(stand.hasBeenRead, $"{P.VitalRec} {stand.Rec} {P.playerState} {stand.nearPlayer()} {stand.IsHidden} {stand.Finished}");
            Assert.Equal(Chapter.GameState.darylHoldingSomething, C.state);
            f.Frames(10);
            f.Press(Keys.Enter);
            f.Frames(60);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }
    }
}
