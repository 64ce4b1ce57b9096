/*
 * Daryl's notebook, opened from play with the page keys (inventory, map, skills, yearbook,
 * locker combos, quests, journal): it shows one page at a time, switches pages with their keys
 * or the bumpers, and closes itself with Back or the open page's key, returning the chapter to
 * the state it was opened from.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Before LoadContent, a caller sets state to the page to open and, optionally,
    /// playerWhoOpened; LoadContent uses both. Update then runs one page per frame and calls Close,
    /// which writes returnState back into the chapter.
    /// </summary>
    public class DarylsNotebook
    {
        public enum State { inventory, maps, skills, yearbook, combos, quests, journal }

        /// <summary>
        /// The order of these names must match the State enum and the key arrays in PageKeyPressed
        /// and Draw. All three are indexed by the same page number.
        /// </summary>
        static readonly string[] pageNames = { "Inventory", "Map", "Skills", "Yearbook", "Combos", "Quests", "Journal" };

        public State state;
        public Player playerWhoOpened;
        public List<MapUpgrade.Type> mapUpgrades = new List<MapUpgrade.Type>();

        Game1 game;
        InventoryPage inventory;
        /// <summary>
        /// The combo page is built with the notebook and needs no Game, unlike the other pages,
        /// which the constructor creates.
        /// </summary>
        LockerComboPage comboPage = new LockerComboPage();
        MapPage mapPage;
        SkillPage skillPage;
        Texture2D background;
        /// <summary>
        /// returnState is the chapter state that Close restores. lastState lets Update notice a
        /// page change so it can reset the list selection.
        /// </summary>
        Chapter.GameState returnState;
        State lastState;
        /// <summary>
        /// listIndex is the selected row on the yearbook, quests and journal pages. monsterBios
        /// switches the yearbook between monster and character entries.
        /// </summary>
        int listIndex;
        bool monsterBios;

        public InventoryPage Inventory { get { return inventory; } }
        public LockerComboPage ComboPage { get { return comboPage; } }

        public DarylsNotebook(Game1 g)
        {
            game = g;
            inventory = new InventoryPage(g);
            mapPage = new MapPage(g);
            skillPage = new SkillPage(g);
        }

        public void LoadContent()
        {
            BaseMenu.CreateContentManagerIfNull();
            background = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\background");
            skillPage.textures["background"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\background");
            skillPage.textures["skillSlots"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\skillSlots");
            skillPage.textures["select"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\select");
            skillPage.textures["utilitySlot"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\utilitySlot");
            skillPage.textures["collectionSlots"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\collectionSlots");
            skillPage.textures["master"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\master");
            skillPage.textures["collectionSelect"] = BaseMenu.content.Load<Texture2D>("Menus\\Notebook\\Skills\\collectionSelect");

            // Every open resets the skill, inventory and map pages and the list selection, so the
            // notebook does not remember them between openings.
            skillPage.OpenMenu();
            inventory.Open(playerWhoOpened);
            mapPage.Open();
            listIndex = 0;
            // If the chapter was last in the notebook state, closing goes to Game instead. That
            // way Close never hands control back to the notebook itself.
            returnState = game.CurrentChapter.previousState == Chapter.GameState.noteBook ? Chapter.GameState.Game : game.CurrentChapter.previousState;
        }

        void Close()
        {
            BaseMenu.UnloadBaseContent();
            MyGamePad.ResetStates();
            Sound.PlayGlobalSoundEvent("ui_general_back");
            game.CurrentChapter.state = returnState;
        }

        State? PageKeyPressed()
        {
            // The array position becomes the State value directly: Controls.bios at index 3 maps
            // to State.yearbook. The first bound key found pressed wins.
            Controls.KeyBinding[] keys = { Controls.inventory, Controls.map, Controls.skills, Controls.bios, Controls.combos, Controls.quests, Controls.journal };
            for (int i = 0; i < keys.Length; i++)
                if (HelperMethods.KeyPressed(keys[i].key))
                    return (State)i;
            // Select on a gamepad returns the current page. Update treats that the same as
            // pressing the open page's own key, which closes the notebook.
            if (MyGamePad.SelectPressed())
                return state;
            return null;
        }

        void ChangePage(State page)
        {
            state = page;
            Sound.PlayGlobalSoundEvent("ui_page_arrow_click");
        }

        /// <summary>
        /// Title and text of each entry of the list pages (yearbook, quests, journal).
        /// </summary>
        List<KeyValuePair<string, string>> ListEntries()
        {
            List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
            // When no opening player is set, the game's main player supplies the bios.
            Player p = playerWhoOpened ?? game.Player;
            if (state == State.yearbook)
            {
                // An undiscovered bio is listed as "???" with "Not discovered yet.". A discovered
                // one shows its name, with "Defeated." for monsters or "Met." for characters.
                foreach (KeyValuePair<string, bool> bio in monsterBios ? p.AllMonsterBios : p.AllCharacterBios)
                    entries.Add(new KeyValuePair<string, string>(bio.Value ? bio.Key : "???", bio.Value ? (monsterBios ? "Defeated." : "Met.") : "Not discovered yet."));
            }
            else if (state == State.quests)
            {
                // Quests are added in the order of CurrentQuests with none skipped, so row
                // listIndex is CurrentQuests[listIndex] in UpdateList. The text shows the tracking
                // state as it is now, and it changes on the next frame after Enter toggles it.
                foreach (Quest q in game.CurrentQuests)
                    entries.Add(new KeyValuePair<string, string>(q.QuestName + (q.CompletedQuest ? " (Complete)" : ""),
                        "From: " + q.NpcDisplayName + "\n\n" + q.TaskForQuestsPage + "\n\n" + (q.inQuestHelper ? "Tracked in the quest helper." : "Enter: track in the quest helper.")));
            }
            else if (state == State.journal)
            {
                // The journal lists only completed quests that have journal text, so its row
                // numbers do not line up with any quest list.
                foreach (Quest q in game.AllQuests.Values.Where(q => q.CompletedQuest && q.DescriptionForJournal != null))
                    entries.Add(new KeyValuePair<string, string>(q.QuestName, q.DescriptionForJournal));
            }
            return entries;
        }

        public void Update()
        {
            // A page change is noticed at the start of the next Update, because the frame that
            // changes page returns early. The list selection then starts at the top of the new
            // page.
            if (state != lastState)
            {
                listIndex = 0;
                lastState = state;
            }

            // Page keys are checked before the page's own input, and the early return keeps that
            // same press from reaching the page.
            State? page = PageKeyPressed();
            if (page != null)
            {
                if (page == state)
                    Close();
                else
                    ChangePage(page.Value);
                return;
            }
            // The bumpers step through the pages in enum order. They stop at inventory and journal
            // instead of wrapping around.
            if (MyGamePad.LeftBumperPressed() && state > State.inventory)
            {
                ChangePage(state - 1);
                return;
            }
            if (MyGamePad.ButtonPressed(Controls.GamePadButtons.rb) && state < State.journal)
            {
                ChangePage(state + 1);
                return;
            }

            switch (state)
            {
                case State.inventory:
                    // The inventory decides when it closes itself: its Update returning true
                    // closes the notebook.
                    if (inventory.Update())
                        Close();
                    break;
                case State.skills:
                    // Back closes the notebook only when the skill page is at its tab level and
                    // the inventory is not showing passives. Otherwise the press goes to the skill
                    // page's own Update.
                    if (skillPage.state == SkillPage.State.tabs && !inventory.showingPassives && HelperMethods.Menu_BackPressed())
                        Close();
                    else
                        skillPage.Update();
                    break;
                case State.maps:
                    // The map page is updated before Back is checked, so it still sees this
                    // frame's input.
                    mapPage.Update();
                    if (HelperMethods.Menu_BackPressed())
                        Close();
                    break;
                case State.combos:
                    if (HelperMethods.Menu_BackPressed())
                        Close();
                    break;
                // Only the yearbook, quests and journal reach here, because the other four pages
                // have their own cases.
                default:
                    UpdateList();
                    break;
            }
        }

        void UpdateList()
        {
            // The entries are rebuilt on every frame, so the list always matches the player's
            // current bios and quests.
            List<KeyValuePair<string, string>> entries = ListEntries();
            if (HelperMethods.Menu_BackPressed())
            {
                Close();
                return;
            }
            if (HelperMethods.Menu_UpPressed() && listIndex > 0)
                listIndex--;
            // On an empty list, Count - 1 is -1, so the selection stays at 0.
            if (HelperMethods.Menu_DownPressed() && listIndex < entries.Count - 1)
                listIndex++;
            // Left or Right switches between monster and character bios. The index is reset
            // because the two lists can have different lengths.
            if (state == State.yearbook && (HelperMethods.Menu_LeftPressed() || HelperMethods.Menu_RightPressed()))
            {
                monsterBios = !monsterBios;
                listIndex = 0;
            }
            // The bound check keeps Enter from reading past the end of CurrentQuests. Each press
            // adds the selected quest to the quest helper or takes it off.
            if (state == State.quests && HelperMethods.Menu_EnterPressed() && listIndex < game.CurrentQuests.Count)
            {
                Quest q = game.CurrentQuests[listIndex];
                if (q.inQuestHelper)
                    game.CurrentChapter.HUD.questHud.RemoveQuestFromHelper(q);
                else
                    game.CurrentChapter.HUD.questHud.AddQuestToHelper(q);
            }
        }

        void DrawList(SpriteBatch s)
        {
            List<KeyValuePair<string, string>> entries = ListEntries();
            // The yearbook title carries arrows to show that Left and Right switch its list. The
            // other pages show their tab name in capitals.
            string title = state == State.yearbook ? (monsterBios ? "< MONSTERS >" : "< CHARACTERS >") : pageNames[(int)state].ToUpper();
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, title, 2, 100, 100, Color.Black, Color.White);
            if (entries.Count == 0)
            {
                s.DrawString(Game1.CalibriBold_Medium, "Nothing here yet.", new Vector2(100, 170), Color.Black, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
                return;
            }

            // At most 14 rows show, and the window keeps the selection about 6 rows below its top.
            // With 20 entries: listIndex 10 draws rows 4 to 17, listIndex 18 draws rows 6 to 19,
            // and listIndex 2 starts at row 0.
            int first = System.Math.Max(0, System.Math.Min(listIndex - 6, entries.Count - 14));
            for (int i = first; i < entries.Count && i < first + 14; i++)
                s.DrawString(Game1.CalibriBold_Medium, entries[i].Key, new Vector2(100, 160 + (i - first) * 36), i == listIndex ? Color.DarkRed : Color.Black, 0, Vector2.Zero, 0.65f, SpriteEffects.None, 0);

            KeyValuePair<string, string> selected = entries[listIndex];
            Game1.OutlineFont(Game1.CalibriBold_Medium, s, selected.Key, 1, 660, 160, Color.Black, Color.White, 0.8f);
            // A face is drawn only for a character bio whose name has a loaded "Normal" face.
            // Undiscovered characters are named "???" and match no face.
            if (state == State.yearbook && !monsterBios && Game1.npcFaces.ContainsKey(selected.Key) && Game1.npcFaces[selected.Key].faces.ContainsKey("Normal"))
                s.Draw(Game1.npcFaces[selected.Key].faces["Normal"], new Rectangle(1000, 150, 180, 180), Color.White);
            // The selected entry's text is wrapped to 520 px in the right-hand column.
            s.DrawString(Game1.CalibriBold_Small, Game1.WrapText(Game1.CalibriBold_Small, selected.Value, 520, 1), new Vector2(660, 210), Color.Black);
        }

        public void DrawQuickMap(SpriteBatch s)
        {
            mapPage.DrawQuickMap(s);
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(background, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.White);
            switch (state)
            {
                case State.inventory: inventory.Draw(s); break;
                case State.maps: mapPage.Draw(s); break;
                case State.skills: skillPage.Draw(s); break;
                case State.combos: comboPage.Draw(s); break;
                default: DrawList(s); break;
            }

            // The tab row is drawn on every page, 165 px apart, with the open page in yellow. The
            // key binding is shown in brackets only when no gamepad is connected.
            Controls.KeyBinding[] keys = { Controls.inventory, Controls.map, Controls.skills, Controls.bios, Controls.combos, Controls.quests, Controls.journal };
            for (int i = 0; i < pageNames.Length; i++)
            {
                string tab = pageNames[i] + (Game1.gamePadConnected ? "" : " (" + keys[i].controlString + ")");
                Game1.OutlineFont(Game1.CalibriBold_Small, s, tab, 1, 60 + i * 165, 20, Color.Black, (int)state == i ? Color.Yellow : Color.White);
            }
        }
    }
}
