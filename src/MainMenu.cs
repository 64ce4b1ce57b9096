/*
 * The title screen over the four-image crossfade of MainMenuBackgroundVideo. It offers New Game,
 * Load Game, Options and Quit. New game seeds fresh save data and starts the prologue; the load
 * list shows the save slots five at a time, loads the chosen one and can delete one after a yes/no
 * prompt. DrawSaves and the overwrite prompt texts are shared with the bathroom save menu.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class MainMenu : BaseMenu
    {
        /// <summary>
        /// The slideshow images. MainMenuBackgroundVideo copies them when it is built, so they are
        /// loaded first.
        /// </summary>
        public Texture2D janitor, newspaper, daryl, book;
        public Texture2D janitorPatch, bookGlow;

        /// <summary>
        /// Lets scenes that are normally unskippable, such as PrincessDies, be skipped.
        /// </summary>
        public static bool DEV_MODE = false;

        public static string overwriteText = "Are you sure you want to overwrite";
        public static string saveFileText = "this save file?";
        /// <summary>
        /// Measured once in the constructor at scale 1, so they stay zero until a MainMenu has been
        /// built, and callers drawing at another scale must scale them.
        /// </summary>
        public static Vector2 overwriteSize, saveFileTextSize;

        enum State { main, load, confirmDelete, options }
        State state;

        MainMenuBackgroundVideo backgroundVideo;
        static readonly string[] options = { "NEW GAME", "LOAD GAME", "OPTIONS", "QUIT" };
        /// <summary>
        /// Index into options: 0 new game, 1 load, 2 options, 3 quit.
        /// </summary>
        int selection;

        const int savesShownAtOnce = 5;
        /// <summary>
        /// Index into saveFiles of the highlighted slot, and of the first slot in the visible window.
        /// </summary>
        int saveSelection, topSave;
        /// <summary>
        /// 0 highlights "Yes" and 1 "No" on the delete prompt.
        /// </summary>
        int yesNoState;

        /// <summary>
        /// A save to load as soon as the menu runs again, set by the death screen before it resets
        /// the game.
        /// </summary>
        SaveFile pendingLoad;

        public MainMenu(Game1 g) : base(Game1.whiteFilter, g)
        {
            janitor = g.Content.Load<Texture2D>("Menus\\MainMenu\\janitor");
            newspaper = g.Content.Load<Texture2D>("Menus\\MainMenu\\newspaper");
            daryl = g.Content.Load<Texture2D>("Menus\\MainMenu\\daryl");
            book = g.Content.Load<Texture2D>("Menus\\MainMenu\\book");
            janitorPatch = g.Content.Load<Texture2D>("Menus\\MainMenu\\janitorPatch");
            bookGlow = g.Content.Load<Texture2D>("Menus\\MainMenu\\bookGlow");

            overwriteSize = Game1.CalibriBold_Medium.MeasureString(overwriteText);
            saveFileTextSize = Game1.CalibriBold_Medium.MeasureString(saveFileText);

            // ResetMenu runs last because it builds the background video from the textures loaded
            // above.
            ResetMenu();
        }

        /// <summary>
        /// Back to the first option with the slideshow starting over.
        /// </summary>
        public void ResetMenu()
        {
            state = State.main;
            selection = 0;
            backgroundVideo = new MainMenuBackgroundVideo(this);
        }

        /// <summary>
        /// The IGF demo ends by resetting the game; the menu then starts over for the next player.
        /// </summary>
        public void SetVariables_TimeKnightDemo()
        {
            ResetMenu();
        }

        public void LoadAfterReset(SaveFile file)
        {
            // Only stored here; the load itself happens at the start of the next Update.
            pendingLoad = file;
        }

        public override void Update()
        {
            // A pending load takes priority over everything else. It is cleared before LoadSave,
            // so a LoadAfterReset made during that load is not wiped, and the return skips menu
            // input for this update.
            if (pendingLoad != null)
            {
                SaveFile file = pendingLoad;
                pendingLoad = null;
                LoadSave(file);
                return;
            }

            backgroundVideo.Update();

            switch (state)
            {
                case State.main:
                    if (HelperMethods.Menu_DownPressed(20))
                    {
                        selection = (selection + 1) % options.Length;
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                    }
                    if (HelperMethods.Menu_UpPressed(20))
                    {
                        // Adding the length before subtracting keeps the remainder non-negative:
                        // from 0, (0 + 4 - 1) % 4 = 3 wraps up to QUIT. Moving down from 3 wraps
                        // to 0 the same way.
                        selection = (selection + options.Length - 1) % options.Length;
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                    }
                    if (HelperMethods.Menu_EnterPressed())
                    {
                        switch (selection)
                        {
                            case 0:
                                StartNewGame();
                                break;
                            case 1:
                                // The load list always opens on the first slot with the window at
                                // the top.
                                saveSelection = 0;
                                topSave = 0;
                                state = State.load;
                                break;
                            case 2:
                                // Options values are prepared before the state switch; the options
                                // menu gets ExitOptionsMenu as its way back to the main list.
                                game.optionsMenu.SetStartingValues();
                                state = State.options;
                                break;
                            case 3:
                                game.ExitGame();
                                break;
                        }
                    }
                    break;

                case State.load:
                    UpdateLoad();
                    break;

                case State.confirmDelete:
                    // With only two choices, down only moves Yes to No and up only No to Yes,
                    // without wrapping.
                    if (HelperMethods.Menu_DownPressed(20) && yesNoState == 0)
                    {
                        yesNoState = 1;
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                    }
                    if (HelperMethods.Menu_UpPressed(20) && yesNoState == 1)
                    {
                        yesNoState = 0;
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                    }
                    // Back is checked first and wins over Enter in the same update. Enter deletes
                    // only when Yes (0) is highlighted, using saveSelection from the load list,
                    // and either way returns there.
                    if (HelperMethods.Menu_BackPressed())
                    {
                        state = State.load;
                    }
                    else if (HelperMethods.Menu_EnterPressed())
                    {
                        if (yesNoState == 0)
                        {
                            game.SaveLoadManager.InitiateDeleteSave(game.SaveLoadManager.saveFiles[saveSelection]);
                        }
                        state = State.load;
                    }
                    break;

                case State.options:
                    game.optionsMenu.Update(ExitOptionsMenu);
                    break;
            }
        }

        void UpdateLoad()
        {
            List<SaveFile> saves = game.SaveLoadManager.saveFiles;

            if (HelperMethods.Menu_BackPressed())
            {
                state = State.main;
                return;
            }
            // The selection stops at the ends of the list instead of wrapping.
            if (HelperMethods.Menu_DownPressed(20) && saveSelection < saves.Count - 1)
            {
                saveSelection++;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            if (HelperMethods.Menu_UpPressed(20) && saveSelection > 0)
            {
                saveSelection--;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            // Keeps the highlight inside the five-slot window. Example: topSave 0 and
            // saveSelection moving to 5 gives topSave = 5 - 5 + 1 = 1, showing slots 1 to 5.
            if (saveSelection < topSave)
                topSave = saveSelection;
            if (saveSelection >= topSave + savesShownAtOnce)
                topSave = saveSelection - savesShownAtOnce + 1;

            // Indexes without a Count check, so this assumes saveFiles holds at least one slot.
            SaveFile selected = saves[saveSelection];
            // Empty and corrupted slots cannot be loaded. Delete needs only a non-empty slot, so a
            // corrupted one can still be deleted.
            if (HelperMethods.Menu_EnterPressed() && !selected.empty && !selected.corrupted)
            {
                LoadSave(selected);
            }
            else if ((HelperMethods.KeyPressed(Keys.Delete) || MyGamePad.ButtonPressed(Controls.GamePadButtons.x)) && !selected.empty)
            {
                // The prompt opens on No, so pressing Enter straight away keeps the save.
                yesNoState = 1;
                state = State.confirmDelete;
            }
        }

        void ExitOptionsMenu()
        {
            state = State.main;
        }

        /// <summary>
        /// Fresh save data seeded from every map, then the prologue starts its opening daydream.
        /// </summary>
        void StartNewGame()
        {
            // A fresh SaveGame records its creation time, then the map manager fills in per-map
            // data.
            game.saveData = new SaveLoadManager.SaveGame() { initialSaveCreateTime = DateTime.Now };
            Game1.mapManager.PopulateSaveDataOnNewSaveSlot();
            // A null selectedSaveFile leaves the new game tied to no slot until it is saved.
            game.SaveLoadManager.selectedSaveFile = null;
            game.chapterState = Game1.ChapterState.prologue;
            game.CurrentChapter = game.Prologue;
            game.Prologue.StartPrologue();
            MyGamePad.ResetStates();
        }

        /// <summary>
        /// The save manager restores the slot and puts the player back where it was saved.
        /// </summary>
        void LoadSave(SaveFile file)
        {
            // The slot is marked selected before LoadGame restores it.
            game.SaveLoadManager.selectedSaveFile = file;
            game.SaveLoadManager.LoadGame(file);
            MyGamePad.ResetStates();
        }

        public override void Draw(SpriteBatch s)
        {
            backgroundVideo.Draw(s);

            switch (state)
            {
                case State.main:
                    for (int i = 0; i < options.Length; i++)
                    {
                        if (i == selection)
                        {
                            // Options sit 68 pixels apart; each box starts 6 pixels above its text
                            // at y 410 + i * 68 and is 57 tall.
                            DrawSelectionBox(s, new Rectangle(60, 404 + i * 68, 375, 57));
                        }
                        s.DrawString(Game1.TWCondensedExtraBold_Large, options[i], new Vector2(90, 410 + i * 68), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                    }
                    break;

                case State.load:
                    s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * 0.35f);
                    // The highlighted row is relative to the window (saveSelection - topSave, 0 to
                    // 4), which is what DrawSaves indexes.
                    DrawSaves(s, VisibleSaves(), saveSelection - topSave);
                    DrawExitPrompt(s);
                    break;

                case State.confirmDelete:
                    s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * 0.85f);
                    // The box moves 68 pixels down for No, lining up with the Yes text at y 405
                    // and the No text at y 473.
                    DrawSelectionBox(s, new Rectangle(521, 403 + yesNoState * 68, 245, 57));
                    string prompt = "Are you sure you want to delete this save file?";
                    Vector2 promptSize = Game1.CalibriBold_Medium.MeasureString(prompt);
                    // Centers the prompt on x 643 by subtracting half its width at the 0.8 draw
                    // scale.
                    s.DrawString(Game1.CalibriBold_Medium, prompt, new Vector2(643 - promptSize.X * 0.8f / 2, 320), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                    s.DrawString(Game1.TWCondensedExtraBold_Large, "Yes", new Vector2(611, 405), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                    s.DrawString(Game1.TWCondensedExtraBold_Large, "No", new Vector2(614, 473), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                    break;

                case State.options:
                    game.optionsMenu.Draw(s);
                    break;
            }
        }

        List<SaveFile> VisibleSaves()
        {
            List<SaveFile> saves = game.SaveLoadManager.saveFiles;
            // The count is capped by the slots left after topSave. Example: 7 saves with topSave 3
            // gives 4 slots; an empty list with topSave 0 gives an empty range.
            return saves.GetRange(topSave, Math.Min(savesShownAtOnce, saves.Count - topSave));
        }

        /// <summary>
        /// Four 3-pixel white edges with the interior filled orange at 40%.
        /// </summary>
        static void DrawSelectionBox(SpriteBatch s, Rectangle rec)
        {
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, rec.Width, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Bottom - 3, rec.Width, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, 3, rec.Height), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.Right - 3, rec.Y, 3, rec.Height), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X + 3, rec.Y + 3, rec.Width - 6, rec.Height - 6), new Color(251, 113, 39) * 0.4f);
        }

        /// <summary>
        /// Draws one box per slot, top to bottom, outlining the highlighted row. A used slot shows
        /// its chapter and story quest, save time, level and rank, time played, money, textbooks and
        /// the hard-mode mark.
        /// </summary>
        public static void DrawSaves(SpriteBatch s, List<SaveFile> visibleSaves, int highlightedRow)
        {
            SpriteFont font = Game1.CalibriBold_Medium;
            for (int i = 0; i < visibleSaves.Count; i++)
            {
                SaveFile save = visibleSaves[i];
                // Boxes are 100 pixels tall and start 115 apart, leaving a 15-pixel gap between
                // rows.
                Rectangle box = new Rectangle(190, 75 + i * 115, 900, 100);

                s.Draw(Game1.whiteFilter, box, Color.Black * 0.7f);
                if (i == highlightedRow)
                {
                    DrawSelectionBox(s, box);
                }

                // Empty and corrupted slots show one centered line and skip the details. Empty is
                // tested first, so a slot flagged both shows as empty.
                if (save.empty)
                {
                    string emptyText = "Empty Slot";
                    s.DrawString(font, emptyText, new Vector2(box.Center.X - font.MeasureString(emptyText).X * 0.8f / 2, box.Center.Y - font.MeasureString(emptyText).Y * 0.8f / 2), Color.Gray, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                    continue;
                }
                if (save.corrupted)
                {
                    string corruptedText = "Corrupted Save File";
                    s.DrawString(font, corruptedText, new Vector2(box.Center.X - font.MeasureString(corruptedText).X * 0.8f / 2, box.Center.Y - font.MeasureString(corruptedText).Y * 0.8f / 2), Color.Red, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                    continue;
                }

                // " - quest" is appended only when the quest string is not empty.
                string title = save.quest != "" ? save.chapter + " - " + save.quest : save.chapter;
                s.DrawString(font, title, new Vector2(box.X + 20, box.Y + 10), Color.White, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                // Right-aligns the timestamp 20 pixels inside the box by subtracting its width at
                // the 0.6 draw scale.
                s.DrawString(font, save.timestamp, new Vector2(box.Right - 20 - font.MeasureString(save.timestamp).X * 0.6f, box.Y + 12), Color.LightGray, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);

                string details = save.level + "     Time Played: " + save.timePlayed + "     $" + save.money + "     Textbooks: " + save.textbooks;
                s.DrawString(font, details, new Vector2(box.X + 20, box.Y + 58), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                if (save.hardMode)
                {
                    s.DrawString(font, "Hard Mode", new Vector2(box.Right - 20 - font.MeasureString("Hard Mode").X * 0.6f, box.Y + 58), Color.Red, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0);
                }
            }
        }
    }
}
