/*
 * Drives the game's save and load paths end to end through the shared GameFixture, pressing keys
 * and stepping frames, then checks slot previews, slot files in isolated storage and the restored
 * game state. The constructor copies every slot file aside and deletes the slots. Dispose puts the
 * files back, builds a new SaveLoadManager so the slot list is read again, and returns to the main
 * menu. Each test therefore starts and ends at the main menu with empty slots. Helpers read and
 * write raw slot text so a test can edit or corrupt the saved XML before it is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// The save slots live in the isolated store of the running program (here the test host's, not
    /// the game's own). Each test keeps the slot files it found, starts from empty slots and puts
    /// the files back afterwards.
    /// </summary>
    [Collection("Game")]
    public class SavingTests : IDisposable
    {
        /// <summary>
        /// One game is shared by every test in the "Game" collection, so whatever a test changes in
        /// it has to be undone in Dispose.
        /// </summary>
        readonly GameFixture f;
        readonly Dictionary<string, byte[]> keptSlots = new Dictionary<string, byte[]>();
        /// <summary>
        /// Dispose removes the save folder only when it did not exist before, so a folder the test
        /// created does not stay behind.
        /// </summary>
        readonly bool hadSaveFolder;

        public SavingTests(GameFixture fixture)
        {
            f = fixture;
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                // This has to be read before any save or WriteSlotText runs, because both of them
                // can create the folder.
                hadSaveFolder = store.DirectoryExists(saveFolder);
                foreach (SaveFile slot in Saves.saveFiles)
                {
                    // The file's bytes are kept first, because the delete on the next line would
                    // otherwise lose them.
                    keptSlots[slot.fileName] = GameFixture.SlotFile(slot);
                    Saves.InitiateDeleteSave(slot);
                }
            }
            f.ToMainMenu();
        }

        public void Dispose()
        {
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                foreach (SaveFile slot in Saves.saveFiles)
                    GameFixture.PutSlotFileBack(slot, keptSlots.GetValueOrDefault(slot.fileName));
                if (!hadSaveFolder && store.DirectoryExists(saveFolder))
                    store.DeleteDirectory(saveFolder);
            }
            // The slot list is read again as at start-up.
            f.Game.SaveLoadManager = new SaveLoadManager(f.Game);
            // Going back to the main menu leaves the next test starting from the same place as
            // this one.
            f.ToMainMenu();
        }

        /// <summary>
        /// WriteSlotText creates this folder before opening a slot file, so that a slot name lying
        /// inside it can be opened when the folder does not exist yet.
        /// </summary>
        const string saveFolder = "Saves";

        /// <summary>
        /// This is a property, not a field, because tests and Dispose replace
        /// f.Game.SaveLoadManager, and it must always return the current one.
        /// </summary>
        SaveLoadManager Saves { get { return f.Game.SaveLoadManager; } }

        /// <summary>
        /// New Game, then chapter one taking over as the prologue's end hands over to it, with the
        /// player standing at North Hall's outhouse door.
        /// </summary>
        void PlayChapterOneAtTheOuthouse()
        {
            // Enter on the main menu starts New Game, and the two frames let the prologue set
            // itself up.
            f.Press(Keys.Enter);
            f.Frames(2);
            Game1 game = f.Game;
            game.chapterState = Game1.ChapterState.chapterOne;
            // The map is copied before CurrentChapter is switched, because after the next line
            // CurrentChapter already refers to ChapterOne.
            game.ChapterOne.CurrentMap = game.CurrentChapter.CurrentMap;
            game.CurrentChapter = game.ChapterOne;
            game.CurrentChapter.AddNPCs();
            game.CurrentChapter.StartingPortal = NorthHall.toBathroom;
            game.CurrentChapter.NextMap = "North Hall";
            // Skipping the fade lets the change of maps finish within the three frames below.
            Chapter.skipMapFade = true;
            game.CurrentChapter.state = Chapter.GameState.ChangingMaps;
            f.Frames(3);
            Assert.Equal("North Hall", game.CurrentChapter.CurrentMap.MapName);
            Assert.Equal(Chapter.GameState.Game, game.CurrentChapter.state);
        }

        /// <summary>
        /// Through the outhouse door into the Bathroom, then F at the toilet opens the save menu.
        /// </summary>
        void OpenTheSaveMenu()
        {
            Game1 game = f.Game;
            if (game.CurrentChapter.CurrentMap.MapName != "Bathroom")
            {
                f.Press(Keys.F);
                f.Frames(60);
                Assert.Equal("Bathroom", game.CurrentChapter.CurrentMap.MapName);
            }
            // PositionX is the left edge, so subtracting half the width centres the player on x
            // 800. With a width of 100, for example, it becomes 750.
            game.Player.PositionX = 800 - game.Player.Rec.Width / 2;
            f.Frames(2);
            f.Press(Keys.F);
            Assert.Equal(Chapter.GameState.saving, game.CurrentChapter.state);
        }

        /// <summary>
        /// Chooses the highlighted slot (the first) in the bathroom menu.
        /// </summary>
        [Fact]
        public void BathroomSavesAnEmptySlotAtOnceAndAUsedOneOnlyAfterYes()
        {
            PlayChapterOneAtTheOuthouse();
            Game1 game = f.Game;
            SaveFile slot = Saves.saveFiles[0];
            // 12.5 gives a value with decimals. The expected labels use ToString("N2") so they
            // match the current culture's formatting.
            game.Player.Money = 12.5f;
            OpenTheSaveMenu();

            // The highlighted slot is empty, so Enter writes it at once without asking.
            f.Press(Keys.Enter);
            Assert.False(slot.empty);
            Assert.Same(slot, Saves.selectedSaveFile);
            Assert.Equal("Part One", slot.chapter);
            Assert.Equal(12.5f.ToString("N2"), slot.money);
            Assert.Equal("Level " + game.Player.Level + ", " + game.Player.SocialRank, slot.level);
            Assert.True(SlotFileExists(slot));

            // The used slot asks first: No keeps it, Yes writes over it.
            game.Player.Money = 40;
            // On a used slot, Enter only asks, so the money label keeps its old value.
            f.Press(Keys.Enter);
            Assert.Equal(12.5f.ToString("N2"), slot.money);
            // Down then Enter answers No. The next Enter asks again, and Enter on the answer it
            // starts on overwrites the slot.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.Equal(12.5f.ToString("N2"), slot.money);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.Equal(40f.ToString("N2"), slot.money);
            // ReadBack reads the file through a new manager, so this checks the file on disk and
            // not just the preview in memory.
            Assert.Equal(40f.ToString("N2"), ReadBack(0).money);
            Assert.True(Saves.saveFiles.Skip(1).All(s => s.empty));

            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, game.CurrentChapter.state);
        }

        [Fact]
        public void LoadingASlotFromTheMainMenuPutsTheGameBackAsItWasSaved()
        {
            PlayChapterOneAtTheOuthouse();
            Game1 game = f.Game;
            Player player = game.Player;
            player.Money = 321.5f;
            player.AddStoryItemWithoutPopup("Wood", 3);
            NPC paul = game.ChapterOne.NPCs["Paul"];
            paul.AcceptedQuest = true;
            paul.DialogueState = 2;
            paul.FacingRight = !paul.FacingRight;
            game.CurrentQuests.Add(paul.Quest);
            game.ChapterOne.ChapterBooleans["convertedTextbook"] = true;
            // This takes the first chest in the map manager's order. It is opened before saving,
            // and after the load the test expects it to be opened and empty.
            TreasureChest chest = ChestsOf(game).First().Value.Value;
            chest.Opened = true;
            OpenTheSaveMenu();
            f.Press(Keys.Enter);
            // Position and facing are taken after the save, because opening the menu moved the
            // player to the toilet.
            float savedX = player.PositionX;
            bool paulFacingRight = paul.FacingRight;

            f.ToMainMenu();
            // ToMainMenu has reset the game, so the values restored below cannot be left over from
            // before the save.
            Assert.Equal(0, f.Game.Player.Money);
            Assert.False(ChestsOf(f.Game).First().Value.Value.Opened);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            f.Frames(2);

            // f.Game is read again because the earlier game variable may hold an instance that has
            // been replaced since.
            game = f.Game;
            player = game.Player;
            Assert.Same(game.ChapterOne, game.CurrentChapter);
            Assert.Equal(Game1.ChapterState.chapterOne, game.chapterState);
            Assert.Equal("Bathroom", game.CurrentChapter.CurrentMap.MapName);
            Assert.Equal(Chapter.GameState.Game, game.CurrentChapter.state);
            Assert.Equal(savedX, player.PositionX);
            Assert.Equal(321.5f, player.Money);
            Assert.Equal(3, player.StoryItems["Wood"]);
            // The restored quest has to be the chapter's own hairOfGold object, shared by the
            // quest list and by Paul, not a copy.
            Assert.Contains(game.ChapterOne.hairOfGold, game.CurrentQuests);
            Assert.True(game.ChapterOne.ChapterBooleans["convertedTextbook"]);
            paul = game.ChapterOne.NPCs["Paul"];
            Assert.Same(game.ChapterOne.hairOfGold, paul.Quest);
            Assert.True(paul.AcceptedQuest);
            Assert.Equal(2, paul.DialogueState);
            Assert.Equal(paulFacingRight, paul.FacingRight);
            chest = ChestsOf(game).First().Value.Value;
            Assert.True(chest.Opened && chest.Empty);

            // The way out leads back through the outhouse it was saved from.
            player.PositionX = Bathroom.ToLastMap.PortalRec.Center.X - player.Rec.Width / 2;
            f.Frames(2);
            f.Press(Keys.F);
            f.Frames(60);
            Assert.Equal("North Hall", game.CurrentChapter.CurrentMap.MapName);
        }

        /// <summary>
        /// Map progress is saved per map key and object id and matched back to the live maps by
        /// them; entries that no longer match a map or an object are passed over.
        /// </summary>
        [Fact]
        public void LoadMatchesMapProgressToTheMapsByKeyAndId()
        {
            PlayChapterOneAtTheOuthouse();
            Game1 game = f.Game;
            // The list is made once so the same chest objects are referred to after the XML has
            // been edited.
            List<KeyValuePair<string, KeyValuePair<string, TreasureChest>>> chests = ChestsOf(game).ToList();
            foreach (var chest in chests)
                chest.Value.Value.Opened = true;
            Saves.selectedSaveFile = Saves.saveFiles[0];
            Saves.Save();

            // One saved chest and one saved map no longer exist under their names.
            var gone = chests[0];
            // First throws unless there are chests on at least two maps, and chests[0] needs at
            // least one chest.
            string goneMap = chests.First(c => c.Key != gone.Key).Key;
            XDocument xml = XDocument.Parse(ReadSlotText(0));
            // Each saved map is a MapDataWrapper element with a mapName child. Single throws
            // unless exactly one element has the name.
            Func<string, XElement> savedMap = name => xml.Descendants("MapDataWrapper").Single(m => m.Element("mapName").Value == name);
            savedMap(gone.Key).Element("chestData").Elements().Single(c => c.Element("id").Value == gone.Value.Key).Element("id").Value = "no such chest";
            savedMap(goneMap).Element("mapName").Value = "no such map";
            WriteSlotText(0, xml.ToString());

            f.ToMainMenu();
            // LoadGame is called directly, without going through the menu.
            Saves.LoadGame(Saves.saveFiles[0]);
            foreach (var chest in ChestsOf(f.Game))
            {
                // A chest is expected to be opened unless its map was renamed or it is the chest
                // whose id was changed. For example, if map A has chests a1 and a2 with a1
                // renamed, and map B is renamed, then a2 is opened while a1 and all of B's chests
                // stay closed.
                bool restored = chest.Key != goneMap && !(chest.Key == gone.Key && chest.Value.Key == gone.Value.Key);
                Assert.True(restored == chest.Value.Value.Opened, chest.Key + " " + chest.Value.Key);
            }
            // Assert.Throws needs the exact type Exception, so a subclass thrown for a mismatched
            // key and id would fail this check.
            Assert.Throws<Exception>(() => Game1.mapManager.CheckIfKeyAndIDMatch("1", "2"));
        }

        /// <summary>
        /// At start-up every slot is read back into its preview: a used one with its labels, an
        /// unreadable one as corrupted, which the main menu lists but does not load.
        /// </summary>
        [Fact]
        public void StartUpListsUsedEmptyAndCorruptedSlots()
        {
            PlayChapterOneAtTheOuthouse();
            Saves.selectedSaveFile = Saves.saveFiles[0];
            f.Game.Player.Money = 1234.5f;
            Saves.Save();
            // The XML is cut off in the middle of a tag, so slot 1 cannot be parsed.
            WriteSlotText(1, "<?xml version=\"1.0\"?><SaveGame><chapterState>1</chap");
            f.ToMainMenu();

            // A new manager reads every slot the way start-up does.
            f.Game.SaveLoadManager = new SaveLoadManager(f.Game);
            SaveFile used = Saves.saveFiles[0], corrupted = Saves.saveFiles[1];
            Assert.False(used.empty || used.corrupted);
            Assert.Equal("Part One", used.chapter);
            Assert.Equal(1234.5f.ToString("N2"), used.money);
            // A new game starts at level 1. The rest of the label is the social rank.
            Assert.StartsWith("Level 1, ", used.level);
            Assert.False(corrupted.empty);
            Assert.True(corrupted.corrupted);
            Assert.True(Saves.saveFiles.Skip(2).All(s => s.empty && !s.corrupted));

            // Down and Enter open the load list, and Down and Enter then choose slot 1, the
            // corrupted one. With no chapter loaded, CurrentChapter stays null.
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Frames(2);
            Assert.Null(f.Game.CurrentChapter);
        }

        static IEnumerable<KeyValuePair<string, KeyValuePair<string, TreasureChest>>> ChestsOf(Game1 game)
        {
            // Each chest is paired with its map's key, and the inner pair holds the chest's id and
            // the chest itself, so tests can match chests to the saved mapName and id.
            return Game1.mapManager.maps.SelectMany(m => m.Value.TreasureChests.Select(c => new KeyValuePair<string, KeyValuePair<string, TreasureChest>>(m.Key, c)));
        }

        bool SlotFileExists(SaveFile slot)
        {
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
                return store.FileExists(slot.fileName);
        }

        /// <summary>
        /// The slot as a fresh start would read it from its file.
        /// </summary>
        SaveFile ReadBack(int slot)
        {
            // The test's own manager is left in place. Only this new one reads the file.
            return new SaveLoadManager(f.Game).saveFiles[slot];
        }

        string ReadSlotText(int slot)
        {
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            using (StreamReader reader = new StreamReader(store.OpenFile(Saves.saveFiles[slot].fileName, FileMode.Open, FileAccess.Read)))
                return reader.ReadToEnd();
        }

        void WriteSlotText(int slot, string text)
        {
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                store.CreateDirectory(saveFolder);
                // FileMode.Create truncates an existing slot file, so only the new text is left in
                // it.
                using (StreamWriter writer = new StreamWriter(store.OpenFile(Saves.saveFiles[slot].fileName, FileMode.Create, FileAccess.Write)))
                    writer.Write(text);
            }
        }
    }
}
