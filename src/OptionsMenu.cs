/*
 * The options screen shared by the main and pause menus: master, sound and music volume (0 to 100
 * in steps of 5), NPC chatter on or off, and a controls page that rebinds keys and pad buttons
 * through Controls. SetStartingValues runs on each entry; Update calls the given exit action when
 * the player backs out; Draw draws into a batch that is already open.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// Runs a two-page settings menu as a small state machine: the main page edits volumes and
    /// chatter, and the controls page scrolls through bindings and arms a rebind. Update dispatches
    /// on the page and, on the controls page, on whether a rebind is waiting, so only one handler
    /// reads input each frame. The selection, column, scroll and waiting fields persist between
    /// frames and are cleared by SetStartingValues. Draw reads the same fields to place the
    /// highlight and the prompts.
    /// </summary>
    public class OptionsMenu : BaseMenu
    {
        enum State { main, controls }
        State state;

        /// <summary>
        /// The row order matches the case numbers in UpdateMain and in Draw, so reordering or
        /// adding rows means changing both switches.
        /// </summary>
        static readonly string[] rows = { "MASTER VOLUME", "SOUND VOLUME", "MUSIC VOLUME", "NPC CHATTER", "CONTROLS", "BACK" };
        int selection;

        /// <summary>
        /// Row on the controls page; one past the last binding is "RESET TO DEFAULT".
        /// </summary>
        int controlSelection;
        /// <summary>
        /// 0 edits the key, 1 the pad button.
        /// </summary>
        int column;
        /// <summary>
        /// Index of the first binding row drawn; it scrolls so that the selected row stays inside
        /// the rowsShown window.
        /// </summary>
        int topRow;
        const int rowsShown = 10;
        /// <summary>
        /// While true, Update sends input to the rebind handler, so moving and backing out are
        /// ignored until a press is taken or Backspace cancels.
        /// </summary>
        bool waitingForInput;

        /// <summary>
        /// Pad buttons a binding can take, in the order a press is looked for.
        /// </summary>
        static readonly Controls.GamePadButtons[] bindableButtons =
        {
            Controls.GamePadButtons.a, Controls.GamePadButtons.b, Controls.GamePadButtons.x, Controls.GamePadButtons.y,
            Controls.GamePadButtons.lb, Controls.GamePadButtons.rb, Controls.GamePadButtons.lt, Controls.GamePadButtons.rt,
            Controls.GamePadButtons.l3, Controls.GamePadButtons.r3, Controls.GamePadButtons.up, Controls.GamePadButtons.down,
            Controls.GamePadButtons.left, Controls.GamePadButtons.right
        };

        public OptionsMenu(Game1 g) : base(Game1.whiteFilter, g)
        {
        }

        /// <summary>
        /// Called on each entry so the menu reopens on the first main row with no rebind pending,
        /// whatever state it was left in.
        /// </summary>
        public void SetStartingValues()
        {
            state = State.main;
            selection = 0;
            controlSelection = 0;
            column = 0;
            topRow = 0;
            waitingForInput = false;
        }

        public void Update(Action onExit)
        {
            switch (state)
            {
                case State.main:
                    UpdateMain(onExit);
                    break;
                case State.controls:
                    if (waitingForInput)
                        UpdateWaitingForInput();
                    else
                        UpdateControls();
                    break;
            }
        }

        void UpdateMain(Action onExit)
        {
            if (HelperMethods.Menu_BackPressed())
            {
                // Backing out from the main page leaves the menu at once, whatever row is
                // selected.
                onExit();
                return;
            }
            if (HelperMethods.Menu_DownPressed(20))
            {
                selection = (selection + 1) % rows.Length;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            if (HelperMethods.Menu_UpPressed(20))
            {
                // Adding rows.Length before the modulo keeps the index positive: up from row 0
                // gives (0 + 6 - 1) % 6 = 5, the BACK row.
                selection = (selection + rows.Length - 1) % rows.Length;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }

            int change = 0;
            if (HelperMethods.Menu_RightPressed(20))
                change = 5;
            // If both directions read pressed in one frame, left wins because it is checked
            // second.
            if (HelperMethods.Menu_LeftPressed(20))
                change = -5;

            switch (selection)
            {
                case 0:
                    if (change != 0)
                        Sound.MasterVolume = HelperMethods.Clamp(Sound.MasterVolume + change, 0f, 100f);
                    break;
                case 1:
                    if (change != 0)
                        Sound.SoundVolume = HelperMethods.Clamp(Sound.SoundVolume + change, 0f, 100f);
                    break;
                case 2:
                    if (change != 0)
                        Sound.MusicVolume = HelperMethods.Clamp(Sound.MusicVolume + change, 0f, 100f);
                    break;
                case 3:
                    // Either direction or confirm flips the flag, since it has only two values.
                    if (change != 0 || HelperMethods.Menu_EnterPressed())
                        Sound.nPCBarksOn = !Sound.nPCBarksOn;
                    break;
                case 4:
                    if (HelperMethods.Menu_EnterPressed())
                    {
                        // Entering the controls page starts at its first row, in the key column,
                        // scrolled to the top; the main selection is kept for the return.
                        state = State.controls;
                        controlSelection = 0;
                        column = 0;
                        topRow = 0;
                    }
                    break;
                case 5:
                    if (HelperMethods.Menu_EnterPressed())
                        onExit();
                    break;
            }
        }

        void UpdateControls()
        {
            if (HelperMethods.Menu_BackPressed())
            {
                // Back here returns to the main page without calling the exit action.
                state = State.main;
                return;
            }

            // One extra row is counted for RESET TO DEFAULT, which sits at the index equal to the
            // number of bindings.
            int count = Controls.AllKeyBindings.Count + 1;
            if (HelperMethods.Menu_DownPressed(20))
            {
                controlSelection = (controlSelection + 1) % count;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            if (HelperMethods.Menu_UpPressed(20))
            {
                controlSelection = (controlSelection + count - 1) % count;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            if (controlSelection < topRow)
                topRow = controlSelection;
            // With 10 rows shown, moving down to row 12 sets topRow to 3 so rows 3 to 12 show;
            // wrapping up from row 0 to the last row scrolls straight to the bottom.
            if (controlSelection >= topRow + rowsShown)
                topRow = controlSelection - rowsShown + 1;

            if (HelperMethods.Menu_RightPressed(20) || HelperMethods.Menu_LeftPressed(20))
            {
                // There are only two columns, so either direction toggles between key and pad.
                column = 1 - column;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }

            if (HelperMethods.Menu_EnterPressed())
            {
                if (controlSelection == Controls.AllKeyBindings.Count)
                {
                    Controls.ResetToDefault();
                }
                else if (column == 0 || Controls.AllKeyBindings[controlSelection].canEditGamePad)
                {
                    waitingForInput = true;
                }
            }
        }

        /// <summary>
        /// Takes the next valid key, or pad button for the pad column, and gives it to the selected
        /// binding after clearing whichever binding held it before. Backspace cancels.
        /// </summary>
        void UpdateWaitingForInput()
        {
            // Backspace is checked before any key is read, so pressing it cancels rather than
            // becoming the new binding.
            if (HelperMethods.KeyPressed(Keys.Back))
            {
                waitingForInput = false;
                return;
            }

            string id = Controls.AllKeyBindings[controlSelection].id;
            if (column == 0)
            {
                // Nothing happens until a key comes back, so the menu keeps waiting frame after
                // frame.
                Keys? key = Controls.GetKeyChangeInput();
                if (key != null)
                {
                    Controls.CheckDuplicateBindingsKeyboard(key.Value);
                    Controls.ChangeBindingKeyboard(id, key.Value);
                    // The display strings are rebuilt after the change so that Draw shows the new
                    // key on the next frame.
                    Controls.UpdateKeyBindingStringValues();
                    waitingForInput = false;
                }
            }
            else
            {
                // The first button in bindableButtons order that reads pressed wins, and the loop
                // breaks so that only one binding changes.
                foreach (Controls.GamePadButtons button in bindableButtons)
                {
                    if (MyGamePad.ButtonPressed(button))
                    {
                        Controls.CheckDuplicateBindingsGamePad(button);
                        Controls.ChangeBinding(id, button);
                        Controls.UpdateKeyBindingStringValues();
                        waitingForInput = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Draws four 3-pixel edges inside the rectangle and fills the inner area, inset by 3, with
        /// a half-transparent orange.
        /// </summary>
        void DrawSelectionBox(SpriteBatch s, Rectangle rec)
        {
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, rec.Width, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Bottom - 3, rec.Width, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, 3, rec.Height), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.Right - 3, rec.Y, 3, rec.Height), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X + 3, rec.Y + 3, rec.Width - 6, rec.Height - 6), new Color(251, 113, 39) * 0.5f);
        }

        public override void Draw(SpriteBatch s)
        {
            s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * 0.85f);

            switch (state)
            {
                case State.main:
                    DrawTitle(s, "OPTIONS");
                    for (int i = 0; i < rows.Length; i++)
                    {
                        // Rows are 68 pixels apart from y 200, so the sixth row, BACK, sits at y
                        // 540.
                        int y = 200 + i * 68;
                        if (i == selection)
                            DrawSelectionBox(s, new Rectangle(340, y - 6, 600, 57));
                        s.DrawString(Game1.TWCondensedExtraBold_Large, rows[i], new Vector2(370, y), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0f);

                        // Only the first four rows have a value; CONTROLS and BACK leave it null
                        // and draw only their label.
                        string value = null;
                        switch (i)
                        {
                            case 0:
                                value = "< " + (int)Sound.MasterVolume + " >";
                                break;
                            case 1:
                                value = "< " + (int)Sound.SoundVolume + " >";
                                break;
                            case 2:
                                value = "< " + (int)Sound.MusicVolume + " >";
                                break;
                            case 3:
                                value = Sound.nPCBarksOn ? "< ON >" : "< OFF >";
                                break;
                        }
                        if (value != null)
                        {
                            // The measured width is scaled by the same 0.6 as the text so the
                            // value's right edge lands at x 910: a 90-pixel-wide value starts at
                            // 820.
                            float width = Game1.TWCondensedExtraBold_Large.MeasureString(value).X * 0.6f;
                            s.DrawString(Game1.TWCondensedExtraBold_Large, value, new Vector2(910 - width, y), Color.White, 0, Vector2.Zero, 0.6f, SpriteEffects.None, 0f);
                        }
                    }
                    break;

                case State.controls:
                    DrawTitle(s, "CONTROLS");
                    s.DrawString(Game1.CalibriBold_Medium, "KEYBOARD", new Vector2(640, 150), Color.Gray, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                    s.DrawString(Game1.CalibriBold_Medium, "GAMEPAD", new Vector2(880, 150), Color.Gray, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);

                    List<Controls.KeyBinding> bindings = Controls.AllKeyBindings;
                    // Draws at most rowsShown rows from topRow, counting the reset row as one past
                    // the last binding, so the loop never reads past the list.
                    for (int i = topRow; i < Math.Min(topRow + rowsShown, bindings.Count + 1); i++)
                    {
                        int y = 190 + (i - topRow) * 45;
                        if (i == bindings.Count)
                        {
                            if (i == controlSelection)
                                DrawSelectionBox(s, new Rectangle(230, y - 4, 400, 42));
                            s.DrawString(Game1.CalibriBold_Medium, "RESET TO DEFAULT", new Vector2(250, y), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                            // The reset row skips the key and pad columns.
                            continue;
                        }

                        Controls.KeyBinding binding = bindings[i];
                        if (i == controlSelection)
                            DrawSelectionBox(s, new Rectangle(column == 0 ? 620 : 860, y - 4, 230, 42));
                        s.DrawString(Game1.CalibriBold_Medium, binding.action, new Vector2(250, y), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);

                        // While waiting, only the selected cell in the active column shows the
                        // prompt; every other cell shows its bound control.
                        string keyText = waitingForInput && i == controlSelection && column == 0 ? "Press a key" : binding.controlString;
                        s.DrawString(Game1.CalibriBold_Medium, keyText, new Vector2(640, y), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);

                        string padText = waitingForInput && i == controlSelection && column == 1 ? "Press a button" : binding.gamePadControlString;
                        // A missing pad string draws as empty, and bindings that cannot take a pad
                        // button are shown in grey.
                        s.DrawString(Game1.CalibriBold_Medium, padText ?? "", new Vector2(880, y), binding.canEditGamePad ? Color.White : Color.Gray, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                    }
                    break;
            }

            // The exit prompt is drawn on both pages.
            DrawExitPrompt(s);
        }

        void DrawTitle(SpriteBatch s, string title)
        {
            // Centres the title on x 640 at 0.7 scale: a 400-pixel measured width becomes 280
            // drawn, so the title starts at 640 - 140 = 500.
            s.DrawString(Game1.TWCondensedExtraBold_ExtraLarge, title, new Vector2(640 - Game1.TWCondensedExtraBold_ExtraLarge.MeasureString(title).X / 2 * 0.7f, 60), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
        }
    }
}
