/*
 * Checks items and equipment by driving the game with key presses and stepped frames: notebook
 * pages, chests, story items and textbooks, equipping weapons and armour sets, note stands, the
 * trenchcoat shop, the blacksmith's forge, and a chest restored from saved map data. Each test
 * starts at the main menu. PlayIn then starts a new game, PlayInChapter makes a later chapter
 * current, GoTo forces a door change and StandAt drops the player onto a spot. These helpers share
 * state through the fixture's game and the static Game1.mapManager and Chapter.skipMapFade.
 */
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters because they all drive
    /// the fixture's game and its static managers.
    /// </summary>
    [Collection("Game")]
    public class ItemsTests
    {
        readonly GameFixture f;

        public ItemsTests(GameFixture fixture)
        {
            f = fixture;
            // xUnit builds a new instance for each test, so every test begins from the main menu
            // rather than from where the last one stopped.
            f.ToMainMenu();
        }

        Player P { get { return f.Game.Player; } }
        /// <summary>
        /// This is read anew on each use because PlayInChapter swaps the current chapter mid-test.
        /// </summary>
        Chapter C { get { return f.Game.CurrentChapter; } }

        /// <summary>
        /// New Game, the daydream skipped by holding Back, then a door change to the given map.
        /// </summary>
        void PlayIn(string mapName)
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            // The number is how many frames Back is held, and the assert below checks that the
            // daydream was skipped into play.
            f.Press(62, Keys.Back);
            f.Frames(2);
            Assert.Equal(Chapter.GameState.Game, C.state);
            // Null leaves the player on the map the new game starts on.
            if (mapName != null)
                GoTo(mapName);
        }

        void GoTo(string mapName)
        {
            MapClass map = Game1.mapManager.maps[mapName];
            // The first portal of each map is used as the from and to door, and First throws if
            // either map has no portals.
            C.CurrentMap.ForceToNewMap(C.CurrentMap.Portals.Keys.First(), map.Portals.Keys.First());
            // Set after the forced change and before stepping frames, because the Same assert
            // below needs the change to be complete within these three frames.
            Chapter.skipMapFade = true;
            f.Frames(3);
            Assert.Same(map, C.CurrentMap);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }

        /// <summary>
        /// Hands play over to a later chapter as its opening scenes do, then takes a door to the map.
        /// </summary>
        void PlayInChapter(Chapter chapter, Game1.ChapterState chapterState, string mapName)
        {
            PlayIn(null);
            // The map and portal are copied from the old chapter while C still refers to it,
            // because C refers to the new chapter once CurrentChapter is replaced below.
            chapter.CurrentMap = C.CurrentMap;
            chapter.StartingPortal = C.StartingPortal;
            chapter.state = Chapter.GameState.Game;
            f.Game.chapterState = chapterState;
            f.Game.CurrentChapter = chapter;
            // One frame lets the new chapter run once before GoTo reads its CurrentMap.
            f.Frames(1);
            GoTo(mapName);
        }

        /// <summary>Puts the player on the floor under the given x and lets him land.</summary>
        void StandAt(int centerX)
        {
            // PositionX is the left edge, so half the width is subtracted: a 60-wide player at 761
            // gets 731, and the 40 frames let him fall to the floor.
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
            // The 200 frames cover the chest's opening and its pop-up before the contents are
            // checked.
            f.Frames(200);
            Assert.True(chest.Opened);
            Assert.True(chest.Empty);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
            // A second Interact on the emptied chest must not hand out another Shadow Hand, so the
            // count stays at 1.
            f.Press(Keys.F);
            f.Frames(60);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
        }

        [Fact]
        public void PickingUpAStoryItemAndATextbookAddsThemWithTheNewItemPopUp()
        {
            PlayIn("Terry's Toys");
            StoryItem flarby = C.CurrentMap.StoryItems["1"];
            // This fixed x stands the player by story item "1", and the pickup is checked straight
            // after F, with no frames stepped.
            StandAt(761);
            f.Press(Keys.F);
            Assert.True(flarby.PickedUp);
            Assert.Equal(1, P.StoryItems["Flarby"]);
            // Peek expects the found-item notice to be at the front of the queue.
            Assert.IsType<FoundItemNotification>(Chapter.effectsManager.NotificationQueue.Peek());

            GoTo("Comp Sci Treasure Room");
            Collectible book = C.CurrentMap.Collectibles["1"];
            int before = P.Textbooks;
            // The textbook is taken just by standing on it, with no key pressed, and it counts as
            // three.
            StandAt(book.rec.Center.X);
            Assert.True(book.PickedUp);
            Assert.Equal(before + 3, P.Textbooks);
            // Contains is used rather than Peek because the story item's notice may still be
            // queued ahead of this one.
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
            // An equipped weapon no longer counts as owned: the count drops to 0 and returns to 1
            // on unequipping.
            Assert.Equal(0, P.GetNumberWeaponsOwned("Shadow Hand"));
            Assert.True(P.CheckHasPassive("Psychic Saws"));

            // The cursor stays on the weapon, so Enter now unequips it and removes both its +7
            // strength and its passive.
            f.Press(Keys.Enter);
            Assert.Null(P.EquippedWeapon);
            Assert.Equal(strength, P.totalStrength);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Shadow Hand"));
            Assert.False(P.CheckHasPassive("Psychic Saws"));
            // Two presses of Back leave the inventory and then the notebook.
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
            // Pieces are equipped through the inventory directly, with no keys, so the totals
            // change at once.
            for (int i = 0; i < 3; i++)
                f.Game.Notebook.Inventory.EquipItem(set[i]);
            Assert.Equal(str + set.Take(3).Sum(e => e.Strength), P.totalStrength);
            Assert.Equal(hp + set.Take(3).Sum(e => e.Health), P.totalMaxHealth);

            f.Game.Notebook.Inventory.EquipItem(set[3]);
            // The full set adds 3 strength, 3 defence and 15 health on top of the four pieces' own
            // stats: with pieces summing to S strength, the total is str + S + 3.
            Assert.Equal(str + set.Sum(e => e.Strength) + 3, P.totalStrength);
            Assert.Equal(def + set.Sum(e => e.Defense) + 3, P.totalDefense);
            Assert.Equal(hp + set.Sum(e => e.Health) + 15, P.totalMaxHealth);

            f.Game.Notebook.Inventory.UnequipAllEquipment(true);
            Assert.Equal(str, P.totalStrength);
            // Unequipping everything returns the helm to the owned hats and the totals to the
            // baseline taken at the start.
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
            // This waits 40 frames beyond StandAt's, for the stand to rise before it is read.
            f.Frames(40);
            f.Press(Keys.F);
            Assert.True(stand.hasBeenRead);
            Assert.Equal(Chapter.GameState.darylHoldingSomething, C.state);
            f.Frames(10);
            // Enter dismisses the paper screen, and 60 frames then bring play back.
            f.Press(Keys.Enter);
            f.Frames(60);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }

        /// <summary>Chapter four's Backwards Science 105, talking to the crony once his scene has brought him.</summary>
        TrenchcoatKid OpenTheTrenchcoatShop()
        {
            // The flag is set before the chapter is entered, so his scene counts as already played
            // and the crony is present.
            f.Game.ChapterFour.ChapterBooleans["playedTrenchcoat105Scene"] = true;
            PlayInChapter(f.Game.ChapterFour, Game1.ChapterState.chapterFour, "Backwards Science 105");
            TrenchcoatKid crony = (TrenchcoatKid)C.NPCs["TrenchcoatCrony"];
            crony.PositionX = 600;
            crony.PositionY = 252;
            // The crony is placed by hand and his rectangle refreshed, so StandAt lines up on
            // where he actually stands.
            crony.UpdateRecAndPosition();
            StandAt(crony.Rec.Center.X);
            // He has no lines of his own yet, so talking to him opens the shop at once.
            f.Press(Keys.F);
            f.Frames(2);
            Assert.True(crony.Talking);
            return crony;
        }

        [Fact]
        public void TheTrenchcoatShopTakesMoneyForItsGoodsAndSellsEachOnlyOnce()
        {
            TrenchcoatKid crony = OpenTheTrenchcoatShop();
            P.Money = 60;

            f.Press(Keys.Enter);
            // The first good costs 50, taking 60 down to 10.
            Assert.Equal(10, P.Money);
            Assert.True(P.StoryItems.ContainsKey(((StoryItemForSale)crony.ItemsOnSale[0]).item.Name));
            Assert.True(crony.ItemsOnSale[0].soldOut);
            // Enter on the sold-out good changes nothing: the money stays 10 and the item count
            // stays 1.
            f.Press(Keys.Enter);
            Assert.Equal(10, P.Money);
            Assert.Equal(1, P.StoryItems[((StoryItemForSale)crony.ItemsOnSale[0]).item.Name]);

            // Paul's combo costs 15: refused with 10, sold with 20, and then the kid is sold out.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.Equal(10, P.Money);
            Assert.False(f.Game.Notebook.ComboPage.LockerCombos.ContainsKey("Paul"));
            P.Money = 20;
            f.Press(Keys.Enter);
            Assert.Equal(5, P.Money);
            Assert.True(f.Game.Notebook.ComboPage.LockerCombos.ContainsKey("Paul"));
            // With both goods sold, the kid is sold out and the conversation closes on its own.
            Assert.True(crony.SoldOut);
            Assert.False(crony.Talking);
            Assert.False(C.TalkingToNPC);
        }

        /// <summary>Chapter two's Main Chamber: talk to Brawley through his two lines into the forge.</summary>
        void TalkToTheBlacksmith()
        {
            PlayInChapter(f.Game.ChapterTwo, Game1.ChapterState.chapterTwo, "Main Chamber");
            StandAt(C.NPCs["Brawley the Blacksmith"].Rec.Center.X);
            f.Press(Keys.F);
            f.Frames(2);
            for (int i = 0; i < 2; i++)
            {
                // Each of Brawley's two lines gets 60 frames before Enter moves it on, and the
                // second leads into the forge.
                f.Frames(60);
                f.Press(Keys.Enter);
            }
            Assert.Equal(Chapter.GameState.crafting, C.state);
        }

        [Fact]
        public void TheBlacksmithCraftsWithEnoughMoneyAndMaterialsAndRefusesWithTooFew()
        {
            // The first recipe, the Earthy Staff: $40, 3 Goblin Rocks, 2 Lumber, 2 Mortar and a Tree Branch.
            TalkToTheBlacksmith();
            P.AddLoot("Goblin Rocks", 3);
            P.AddLoot("Lumber", 2);
            // One Mortar short of the recipe's two, while the $50 covers its $40.
            P.AddLoot("Mortar", 1);
            P.AddEquipment(f.Game.AllEquipment["Tree Branch"], true, true);
            P.Money = 50;
            // One frame lets the forge see the new loot and money before the keys are pressed.
            f.Frames(1);

            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.Equal(CraftingMenu.State.browsing, f.Game.craftingMenu.state);
            Assert.Equal(0, P.GetNumberWeaponsOwned("Earthy Staff"));
            // The refused craft leaves the menu browsing and takes neither money nor materials.
            Assert.Equal(50, P.Money);

            P.AddLoot("Mortar", 1);
            f.Frames(1);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            f.Frames(170);
            Assert.Equal(1, P.GetNumberWeaponsOwned("Earthy Staff"));
            // 50 − 40 leaves 10, and the exact materials are used up, so no enemy drops remain and
            // the Tree Branch is gone.
            Assert.Equal(10, P.Money);
            Assert.Empty(P.EnemyDrops);
            Assert.Equal(0, P.GetNumberWeaponsOwned("Tree Branch"));

            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, C.state);
        }

        [Fact]
        public void UnlockedAnubisGearComesFirstInTheForge()
        {
            // Set before talking to the blacksmith, so the forge puts the Anubis recipes first and
            // two Enters craft the helmet.
            f.Game.ChapterTwo.ChapterBooleans["unlockedAnubisGear"] = true;
            // Helmet of Anapa: $150, 3 Essence of Anubis and 10 Anubis Armor Shards.
            TalkToTheBlacksmith();
            P.AddLoot("Essence of Anubis", 3);
            P.AddLoot("Anubis Armor Shard", 10);
            P.Money = 150;
            f.Frames(1);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            f.Frames(170);
            Assert.Equal(1, P.GetNumberHatsOwned(new AnubisHelmet().Name));
            // Exactly 150 was given for the $150 recipe, so nothing is left.
            Assert.Equal(0, P.Money);
        }

        [Fact]
        public void AChestRestoredAsOpenedIsEmptyAndGivesNothing()
        {
            PlayIn("Comp Sci Treasure Room");
            TreasureChest chest = C.CurrentMap.TreasureChests["2"];
            StandAt(chest.Rec.Center.X);
            f.Press(Keys.F);
            f.Frames(200);
            // This writes the opened chest into the school wrapper, and the reference is kept so
            // it can be loaded into the next game.
            Game1.mapManager.UpdateMapDataInWrapper();
            AllMapDataWrapper saved = f.Game.schoolZoneWrapper;

            f.ToMainMenu();
            PlayIn("Comp Sci Treasure Room");
            // The saved data is loaded over a fresh new game, so only chest "2" comes back opened
            // while chest "1" stays shut.
            Game1.mapManager.LoadMapData(saved);
            chest = C.CurrentMap.TreasureChests["2"];
            Assert.True(chest.Opened && chest.Empty && chest.popUpFinised);
            Assert.False(C.CurrentMap.TreasureChests["1"].Opened);
            StandAt(chest.Rec.Center.X);
            f.Press(Keys.F);
            f.Frames(60);
            // In this new game the player never got the Shadow Hand, so 0 shows that the restored
            // chest gives nothing.
            Assert.Equal(0, P.GetNumberWeaponsOwned("Shadow Hand"));
        }

        [Fact]
        public void ADiscountPassiveLowersTheShopPrice()
        {
            TrenchcoatKid crony = OpenTheTrenchcoatShop();
            // The hood goes on after the shop has opened, and its passive cuts the 50 price to
            // 47.5.
            f.Game.Notebook.Inventory.EquipItem(new TrenchcoatHood());
            P.Money = 47.5f;
            f.Press(Keys.Enter);
            Assert.True(crony.ItemsOnSale[0].soldOut);
            // Paying exactly 47.5 leaves 0, which shows the discounted price was charged rather
            // than 50.
            Assert.Equal(0, P.Money);
        }
    }
}
