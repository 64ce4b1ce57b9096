/*
 * Runs the save-slot menu. Each update reads back, confirm and up/down input, moves a highlight
 * through the save list while scrolling a five-slot window, and asks before writing over a slot
 * that is not empty. All state is static and shared between Update and Draw. ResetMenu must run
 * before the menu is first shown, because it fills visibleSaves, which Draw and scrolling read.
 * The caller passes the save routine as an Action, which runs only after
 * SaveLoadManager.selectedSaveFile points at the chosen slot.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
static public class SaveMenuBathroom
{ 
    /// <summary>
    /// Row of the highlight inside the visible window, kept between 0 and savesShownAtOnce - 1;
    /// selectionState is the index into the full saveFiles list.
    /// </summary>
    static int saveSlotOnScreenIndex = 0;
    /// <summary>
    /// Window of saveFiles currently drawn; it shifts by one slot when the highlight is pushed past
    /// either edge.
    /// </summary>
    static List<SaveFile> visibleSaves;
    static int savesShownAtOnce = 5;
    static int selectionState;
    /// <summary>
    /// Frames the up or down input has been held; drives key repeat in ChangeSelectedSaveSlot.
    /// </summary>
    static int holdKeyTimer;

    /// <summary>
    /// While true, input drives the Yes/No prompt instead of the slot list.
    /// </summary>
    static bool confirmOverwrite = false;
    static int yesNoState = 0; //0 = yes, 1 = no

    public static void ResetMenu()
    {
        saveSlotOnScreenIndex = 0;
        SetVisibleSaveSlots();
        selectionState = 0;
        confirmOverwrite = false;
        yesNoState = 0;
    }
    public static void Update(Action saveMethod)
    {
        UpdateGameModeLogic(saveMethod);
    }
    public static void UpdateGameModeLogic(Action saveMethod)
    {
        // Back closes the prompt if it is open; otherwise it leaves the menu and returns the
        // chapter to gameplay, resetting the menu so it reopens on the first slot.
        if (HelperMethods.Menu_BackPressed())
        {
            if (!confirmOverwrite)
            {
                ResetMenu();
                Game1.g.CurrentChapter.state = Chapter.GameState.Game;
                MyGamePad.ResetStates();
            }
            else
            {
                confirmOverwrite = false;
                yesNoState = 0;
            }
        }

        if (HelperMethods.Menu_EnterPressed())
        {
            if (!confirmOverwrite)
            {
                // A used slot only opens the prompt; an empty slot is saved to at once.
                if (!Game1.g.SaveLoadManager.saveFiles[selectionState].empty)
                {
                    confirmOverwrite = true;
                }
                else
                {
                    Game1.g.SaveLoadManager.selectedSaveFile = Game1.g.SaveLoadManager.saveFiles[selectionState];
                    saveMethod();
                    ResetMenu();
                }               
            }
            else
            {
                if(yesNoState == 0) //YES
                {
                    // selectedSaveFile is set before the slot goes to InitiateDeleteSave and
                    // before saveMethod runs.
                    Game1.g.SaveLoadManager.selectedSaveFile = Game1.g.SaveLoadManager.saveFiles[selectionState];
                    Game1.g.SaveLoadManager.InitiateDeleteSave(Game1.g.SaveLoadManager.saveFiles[selectionState]);
                    saveMethod();
                    ResetMenu();
                }
                else //NO
                {
                    confirmOverwrite = false;
                    yesNoState = 0;
                }
            }
        }

        // Runs after the Enter handling, so movement in the same frame already sees a prompt that
        // was just opened.
        ChangeSelectedSaveSlot();
    }

    public static void ChangeSelectedSaveSlot()
    {
        if (Game1.g.current.IsKeyDown(Keys.Down) || MyGamePad.DownPadHeld())
        {
            holdKeyTimer++;
            // Moves on the first held frame, then again after a 19-frame delay; resetting to 14
            // puts later moves 6 frames apart, e.g. moves on held frames 1, 20, 26 and 32.
            if (holdKeyTimer == 20 || holdKeyTimer == 1)
            {
                if (holdKeyTimer >= 20)
                    holdKeyTimer = 14;

                // Stops at the last slot; in the prompt, Down only goes from Yes to No, with no
                // wrap.
                if (selectionState < Game1.g.SaveLoadManager.saveFiles.Count - 1 && !confirmOverwrite)
                {
                    selectionState++;
                    saveSlotOnScreenIndex++;
                    // Example: with the highlight on row 4 showing saves 0–4, moving to save 5
                    // pins the row at 4 and the window becomes saves 1–5.
                    if (saveSlotOnScreenIndex > savesShownAtOnce - 1)
                    {
                        saveSlotOnScreenIndex = savesShownAtOnce - 1;

                        visibleSaves.RemoveAt(0);
                        visibleSaves.Add(Game1.g.SaveLoadManager.saveFiles[selectionState]);
                    }
                    Sound.PlayGlobalSoundEvent("ui_general_tab");
                }
                else if(confirmOverwrite)
                {
                    if(yesNoState == 0)
                    {
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                        yesNoState = 1;
                    }
                }                
            }
        }
        else if (Game1.g.current.IsKeyDown(Keys.Up) || MyGamePad.UpPadHeld())
        {
            holdKeyTimer++;
            if (holdKeyTimer == 20 || holdKeyTimer == 1)
            {
                if (holdKeyTimer >= 20)
                    holdKeyTimer = 14;

                if (selectionState > 0 && !confirmOverwrite)
                {
                    selectionState--;
                    saveSlotOnScreenIndex--;
                    if (saveSlotOnScreenIndex < 0)
                    {
                        saveSlotOnScreenIndex = 0;

                        // Mirrors the downward scroll: the bottom row is dropped and the newly
                        // selected save goes on top.
                        visibleSaves.RemoveAt(savesShownAtOnce - 1);
                        visibleSaves.Insert(0, Game1.g.SaveLoadManager.saveFiles[selectionState]);
                    }
                    Sound.PlayGlobalSoundEvent("ui_general_tab");
                }
                else if(confirmOverwrite)
                {
                    if (yesNoState == 1)
                    {
                        Sound.PlayGlobalSoundEvent("ui_general_tab");
                        yesNoState = 0;
                    }
                }
            }
        }

        
        // The repeat timer clears only when neither direction is held on keyboard or pad, so
        // switching straight from Up to Down keeps the count.
        if (Game1.g.current.IsKeyUp(Keys.Up) && Game1.g.current.IsKeyUp(Keys.Down) && !MyGamePad.UpPadHeld() && !MyGamePad.DownPadHeld()) { holdKeyTimer = 0; }
    }

    /// <summary>
    /// Assumes saveFiles has at least savesShownAtOnce entries; the window starts at saves 0
    /// through 4.
    /// </summary>
    public static void SetVisibleSaveSlots()
    {
        visibleSaves = new List<SaveFile>();
        for(int a = 0; a < savesShownAtOnce; a++)
        {
            visibleSaves.Add(Game1.g.SaveLoadManager.saveFiles[a]);
        }
    }
    public static void Draw(SpriteBatch s)
    {
        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * 0.35f);

        // The prompt darkens the screen further over the base 0.35 tint and hides the slot list.
        if (confirmOverwrite)
        {
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black * 0.85f);
            DrawSelectionBox(s);
            // Each line is centred on x 643 by subtracting half its width at the 0.8 draw scale.
            s.DrawString(Game1.CalibriBold_Medium, MainMenu.overwriteText, new Vector2(643 - MainMenu.overwriteSize.X * 0.8f/ 2, 300), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            s.DrawString(Game1.CalibriBold_Medium, MainMenu.saveFileText, new Vector2(643 - MainMenu.saveFileTextSize.X * 0.8f / 2, 300 + MainMenu.saveFileTextSize.Y * 0.8f), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            s.DrawString(Game1.TWCondensedExtraBold_Large, "Yes", new Vector2(611, 405), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            s.DrawString(Game1.TWCondensedExtraBold_Large, "No", new Vector2(614, 473), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
        }
        else
        {
            MainMenu.DrawSaves(s, visibleSaves, saveSlotOnScreenIndex);
        }

    }
    public static void DrawSelectionBox(SpriteBatch s)
    {
        int width = 245;
        int height = 57;
        int boxX = 521;
        // Rows are 68 pixels apart, so the box sits at y 403 for Yes and 471 for No, just above
        // the text drawn at 405 and 473.
        int boxY = 403 + yesNoState * 68;

        // Four 3-pixel edges form the outline, then a translucent orange fill goes inside it.
        s.Draw(Game1.whiteFilter, new Rectangle(boxX, boxY, width, 3), Color.White);
        s.Draw(Game1.whiteFilter, new Rectangle(boxX, boxY + height - 3, width, 3), Color.White);
        s.Draw(Game1.whiteFilter, new Rectangle(boxX, boxY, 3, height), Color.White);
        s.Draw(Game1.whiteFilter, new Rectangle(boxX + width - 3, boxY, 3, height), Color.White);
        s.Draw(Game1.whiteFilter, new Rectangle(boxX + 3, boxY + 3, width - 6, height - 6), new Color(251, 113, 39)*0.40f);
    }



}
}
