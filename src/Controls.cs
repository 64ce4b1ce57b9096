/*
 * Holds every player control as a static KeyBinding struct, sets them to keyboard and gamepad
 * defaults, and changes them by string id, either from a rebinding screen or from saved data.
 * Every change goes through ChangeBinding. It writes the field by ref, refreshes that binding's
 * labels with SetKeyString and rebuilds AllKeyBindings, because the list holds struct copies that
 * would otherwise go stale. InitializeControls must run first: it calls ResetToDefault and then
 * snapshots the defaults into DefaultKeyBindings. Clashes are cleared by setting the earlier
 * holder to Keys.None or GamePadButtons.empty. HUD text sizes are recomputed only by
 * UpdateKeyBindingStringValues.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    public static class Controls
    {
        /// <summary>
        /// Keys a player may bind, in the order GetKeyChangeInput checks them. A key missing here
        /// can never be picked while rebinding. SetKeyString has a label case for each entry, so a
        /// key added here without a matching case there shows as Empty.
        /// </summary>
        public static List<Keys> validInputKeys = new List<Keys>()
        {
            Keys.A, Keys.B, Keys.C, Keys.D, Keys.E, Keys.F, Keys.G, Keys.H, Keys.I, Keys.J, Keys.K, Keys.L, Keys.M, Keys.N, Keys.O, Keys.P, Keys.Q, Keys.R, Keys.S, Keys.T,
            Keys.U, Keys.V, Keys.W, Keys.X, Keys.Y, Keys.Z, Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.OemSemicolon,
            Keys.OemQuotes, Keys.OemQuestion, Keys.OemPlus, Keys.OemPipe, Keys.OemPeriod, Keys.OemOpenBrackets, Keys.OemCloseBrackets, Keys.OemMinus, Keys.OemComma,
            Keys.Space, Keys.LeftShift, Keys.RightShift, Keys.LeftControl, Keys.RightControl, Keys.RightAlt, Keys.LeftAlt, Keys.Tab, Keys.Left, Keys.Right, Keys.Up, Keys.Down
        };

        /// <summary>
        /// This is a struct, so every assignment or list insert copies it. Changes must be made to
        /// the static fields by ref, and any list built from those fields has to be rebuilt after
        /// each change to see them.
        /// </summary>
        public struct KeyBinding
        {
            public Keys key;
            /// <summary>
            /// The gamepad choice the player sees and edits; SetKeyString derives controlButton and
            /// gamePadControlString from it.
            /// </summary>
            public GamePadButtons gamePadButton;
            /// <summary>
            /// MonoGame button matching gamePadButton, set by SetKeyString only for the choices it
            /// maps to a Buttons value.
            /// </summary>
            public Buttons controlButton;
            /// <summary>
            /// Keyboard label from SetKeyString; it reads Empty when key is None or not in
            /// validInputKeys.
            /// </summary>
            public string controlString;
            public string gamePadControlString;
            /// <summary>
            /// Text shown for the control, which can differ from id, for example "Open Map" for the
            /// binding whose id is "Map".
            /// </summary>
            public string action;
            /// <summary>
            /// Lookup string matched by SetControls and by both string-keyed change methods; a
            /// binding whose id changes no longer matches those switch cases.
            /// </summary>
            public string id;
            /// <summary>
            /// canEditGamePad is true for exactly the nine bindings that the gamepad switch and the
            /// gamepad duplicate check handle. isSprint is true only on sprint, and it makes
            /// keyboard changes to that binding also move sprintAlt.
            /// </summary>
            public bool canEditGamePad, isSprint, canEdit;
        }

        /// <summary>
        /// SetControls casts saved values into this enum, so the order of its members is part of
        /// the saved format. Reordering them changes what stored numbers mean. empty marks a
        /// binding with no gamepad button.
        /// </summary>
        public enum GamePadButtons
        {
            empty, lt, lb, rt, rb, a, b, x, y, l3, r3, start, select, up, left, down, right, pad, leftAnalog, rightAnalog
        }

        /// <summary>
        /// Each control lives in its own static field so methods can pass it by ref and edit it in
        /// place. sprintAlt is a second sprint key kept out of both lists and set by ChangeBinding.
        /// </summary>
        public static KeyBinding firstSkill, secondSkill, thirdSkill, fourthSkill, left, right, jump, duck, sprint, sprintAlt, interact, swapSkillSet, quickMap, inventory, map, skills, bios, combos, quests, journal, switchQuest;
        /// <summary>
        /// Pixel sizes of HUD key labels, filled only by UpdateKeyBindingStringValues. A rebinding
        /// leaves them at the old label's size until that method runs again.
        /// </summary>
        public static Vector2 skillHUDMeasurement_1, skillHUDMeasurement_2, skillHUDMeasurement_3, skillHUDMeasurement_4, skillHUDMeasurement_Special, switchMapHudMeasurement;

        /// <summary>
        /// Copies of the twenty main bindings in display order, rebuilt after every change; editing
        /// an element here does not reach the static fields.
        /// </summary>
        public static List<KeyBinding> AllKeyBindings;
        /// <summary>
        /// Snapshot of the defaults taken once. Because the elements are struct copies, later
        /// rebinding and later ResetToDefault calls leave it unchanged.
        /// </summary>
        public static List<KeyBinding> DefaultKeyBindings;

        public static void InitializeControls()
        {
            // ResetToDefault must run before the list below is built, since the list copies
            // whatever values the fields hold at that moment.
            ResetToDefault();
            DefaultKeyBindings = new List<KeyBinding>()
            {
                firstSkill, secondSkill, thirdSkill, fourthSkill, sprint, jump, left, right, duck, interact, swapSkillSet, quickMap, switchQuest, inventory, map, skills, bios, combos, quests, journal
            };
        }

        /// <summary>
        /// Applies saved bindings over the current ones by matching each entry's id against the
        /// same strings KeyBinding.id uses. Unknown ids are skipped, and controls with no saved
        /// entry keep their current binding. Each ChangeBinding call rebuilds AllKeyBindings, so
        /// the list is up to date after the loop.
        /// </summary>
        public static void SetControls(List<KeyBindingWrapper> loadedBindings)
        {
            foreach (KeyBindingWrapper b in loadedBindings)
            {
                switch (b.id)
                {
                    // For the nine gamepad-editable controls, the saved gamepad button is applied
                    // as stored, even when it is empty. A saved Keys.None skips the key change, so
                    // the current key stays.
                    case "Skill 1":
                        ChangeBinding(ref firstSkill, (GamePadButtons)b.gamePadButton);
                        if((Keys)b.key != Keys.None)
                            ChangeBinding(ref firstSkill, (Keys)b.key);
                        break;

                    case "Skill 2":
                        ChangeBinding(ref secondSkill, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref secondSkill, (Keys)b.key);
                        break;

                    case "Skill 3":
                        ChangeBinding(ref thirdSkill, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref thirdSkill, (Keys)b.key);
                        break;

                    case "Skill 4":
                        ChangeBinding(ref fourthSkill, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref fourthSkill, (Keys)b.key);
                        break;

                    case "Jump":
                        ChangeBinding(ref jump, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref jump, (Keys)b.key);
                        break;

                    // Going through ChangeBinding also resets sprintAlt to the partner of the
                    // loaded key; for example, a saved RightControl gives sprintAlt LeftControl.
                    case "Sprint":
                        ChangeBinding(ref sprint, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref sprint, (Keys)b.key);
                        break;

                    case "Interact":
                        ChangeBinding(ref interact, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref interact, (Keys)b.key);
                        break;

                    case "Swap":
                        ChangeBinding(ref swapSkillSet, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref swapSkillSet, (Keys)b.key);
                        break;

                    case "Quick Map":
                        ChangeBinding(ref quickMap, (GamePadButtons)b.gamePadButton);
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref quickMap, (Keys)b.key);
                        break;

                    // Movement, duck, menu and cycle controls take only the keyboard key from
                    // saved data; their gamepad buttons stay as they are.
                    case "Move Left":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref left, (Keys)b.key);
                        break;

                    case "Move Right":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref right, (Keys)b.key);
                        break;

                    case "Duck":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref duck, (Keys)b.key);
                        break;

                    case "Inventory":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref inventory, (Keys)b.key);
                        break;

                    case "Map":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref map, (Keys)b.key);
                        break;

                    case "Skill Page":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref skills, (Keys)b.key);
                        break;

                    case "Yearbook":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref bios, (Keys)b.key);
                        break;

                    case "Locker Combos":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref combos, (Keys)b.key);
                        break;

                    case "Quest Page":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref quests, (Keys)b.key);
                        break;

                    case "Journal":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref journal, (Keys)b.key);
                        break;

                    case "Cycle":
                        if ((Keys)b.key != Keys.None)
                            ChangeBinding(ref switchQuest, (Keys)b.key);
                        break;
                }
            }
        }

        /// <summary>
        /// Updates the keybinding objects to have their proper string values
        /// </summary>
        public static void UpdateKeyBindingStringValues()
        {
            // sprintAlt is not in this list and gets no labels here.
            SetKeyString(ref firstSkill);
            SetKeyString(ref secondSkill);
            SetKeyString(ref thirdSkill);
            SetKeyString(ref fourthSkill);
            SetKeyString(ref left);
            SetKeyString(ref right);
            SetKeyString(ref jump);
            SetKeyString(ref duck);
            SetKeyString(ref sprint);
            SetKeyString(ref interact);
            SetKeyString(ref swapSkillSet);
            SetKeyString(ref quickMap);
            SetKeyString(ref inventory);
            SetKeyString(ref map);
            SetKeyString(ref skills);
            SetKeyString(ref bios);
            SetKeyString(ref combos);
            SetKeyString(ref quests);
            SetKeyString(ref journal);
            SetKeyString(ref switchQuest);

            // Measures the refreshed labels with Game1's fonts, so those fonts must be ready
            // before this method runs, and so before ResetToDefault or InitializeControls.
            // Sprint's label fills the Special measurement.
            skillHUDMeasurement_1 = Game1.TWCondensedExtraBold_Medium.MeasureString(firstSkill.controlString);
            skillHUDMeasurement_2 = Game1.TWCondensedExtraBold_Medium.MeasureString(secondSkill.controlString);
            skillHUDMeasurement_3 = Game1.TWCondensedExtraBold_Medium.MeasureString(thirdSkill.controlString);
            skillHUDMeasurement_4 = Game1.TWCondensedExtraBold_Medium.MeasureString(fourthSkill.controlString);
            skillHUDMeasurement_Special = Game1.TWCondensedExtraBold_Medium.MeasureString(sprint.controlString);
            // The cycle label is measured upper-cased and with the small font, so Tab is measured
            // as TAB.
            switchMapHudMeasurement = Game1.TWCondensedExtraBold_Small.MeasureString(switchQuest.controlString.ToUpper());
        }

        /// <summary>
        /// Rebuilds every binding from scratch, discarding all custom keys and buttons, then
        /// refreshes labels, HUD sizes and AllKeyBindings. DefaultKeyBindings is not touched.
        /// </summary>
        public static void ResetToDefault()
        {
            // Fields left out of these initializers keep struct defaults: isSprint and canEdit are
            // false, and controlButton stays at its default until SetKeyString maps it.
            firstSkill = new KeyBinding() { key = Keys.Q, gamePadButton = GamePadButtons.rb, canEditGamePad = true, action = "Skill 1", id = "Skill 1" };
            secondSkill = new KeyBinding() { key = Keys.W, gamePadButton = GamePadButtons.x, canEditGamePad = true, action = "Skill 2", id = "Skill 2" };
            thirdSkill = new KeyBinding() { key = Keys.E, gamePadButton = GamePadButtons.y, canEditGamePad = true, action = "Skill 3", id = "Skill 3" };
            fourthSkill = new KeyBinding() { key = Keys.R, gamePadButton = GamePadButtons.b, canEditGamePad = true, action = "Skill 4", id = "Skill 4" };

            // left, right and duck share leftAnalog and are not gamepad-editable, so no gamepad
            // change or gamepad duplicate check ever touches them.
            left = new KeyBinding() { key = Keys.Left, gamePadButton = GamePadButtons.leftAnalog, canEditGamePad = false, action = "Move Left", id = "Move Left" };
            right = new KeyBinding() { key = Keys.Right, gamePadButton = GamePadButtons.leftAnalog, canEditGamePad = false, action = "Move Right", id = "Move Right" };
            jump = new KeyBinding() { key = Keys.Up, gamePadButton = GamePadButtons.a, canEditGamePad = true, action = "Jump", id = "Jump" };
            duck = new KeyBinding() { key = Keys.Down, gamePadButton = GamePadButtons.leftAnalog, canEditGamePad = false, action = "Duck", id = "Duck" };
            // isSprint here is what makes later keyboard changes to sprint move sprintAlt. The
            // default pair is LeftShift on sprint and RightShift on sprintAlt.
            sprint = new KeyBinding() { key = Keys.LeftShift, gamePadButton = GamePadButtons.lt, canEditGamePad = true, isSprint = true, action = "Sprint (Hold) / Skill 5 (Tap)", id = "Sprint" };
            // Assigned directly rather than through ChangeBinding, so it gets no labels. It is in
            // neither list, so the duplicate checks never compare against it.
            sprintAlt = new KeyBinding() { key = Keys.RightShift, gamePadButton = GamePadButtons.lt, canEditGamePad = false, isSprint = false, canEdit = false, id = "Sprint 2" };
            interact = new KeyBinding() { key = Keys.F, gamePadButton = GamePadButtons.lb, canEditGamePad = true, action = "Interact", id = "Interact" };
            swapSkillSet = new KeyBinding() { key = Keys.T, gamePadButton = GamePadButtons.rt, canEditGamePad = true, action = "Swap Skill Set", id = "Swap" };
            quickMap = new KeyBinding() { key = Keys.Space, gamePadButton = GamePadButtons.up, canEditGamePad = true, action = "View Quick Map", id = "Quick Map" };

            // All menu pages share the select button. They are not gamepad-editable, so the
            // duplicate check never treats that sharing as a clash.
            inventory = new KeyBinding() { key = Keys.I, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Inventory", id = "Inventory" };
            map = new KeyBinding() { key = Keys.M, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Map", id = "Map" };
            skills = new KeyBinding() { key = Keys.S, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Skill Page", id = "Skill Page" };
            bios = new KeyBinding() { key = Keys.B, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Yearbook", id = "Yearbook" };
            combos = new KeyBinding() { key = Keys.L, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Locker Combos", id = "Locker Combos" };
            quests = new KeyBinding() { key = Keys.K, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Quest Page", id = "Quest Page" };
            journal = new KeyBinding() { key = Keys.J, gamePadButton = GamePadButtons.select, canEditGamePad = false, action = "Open Journal", id = "Journal" };

            switchQuest = new KeyBinding() { key = Keys.Tab, gamePadButton = GamePadButtons.rightAnalog, canEditGamePad = false, action = "Cycle Quest (In Quest Helper)", id = "Cycle" };

            // Labels must be set before CreateKeyBindingsList, since the list copies the structs
            // together with their strings.
            UpdateKeyBindingStringValues();

            CreateKeyBindingsList();
        }

        /// <summary>
        /// Sets a keyboard key, refreshes both labels of this binding and rebuilds AllKeyBindings.
        /// Keys.None is accepted and shows as Empty.
        /// </summary>
        public static void ChangeBinding(ref KeyBinding binding, Keys key)
        {
            binding.key = key;
            SetKeyString(ref binding);

            // Only for sprint: sprintAlt becomes the other-side version of the same modifier, so
            // either side works. For example, LeftAlt gives RightAlt. Any key that is not a Shift,
            // Ctrl or Alt key sets sprintAlt to None, so only that one key sprints.
            if (binding.isSprint)
            {
                switch (key)
                {
                    case Keys.LeftShift:
                        {
                            sprintAlt.key = Keys.RightShift;
                            break;
                        }
                    case Keys.RightShift:
                        {
                            sprintAlt.key = Keys.LeftShift;
                            break;
                        }
                    case Keys.LeftAlt:
                        {
                            sprintAlt.key = Keys.RightAlt;
                            break;
                        }
                    case Keys.RightAlt:
                        {
                            sprintAlt.key = Keys.LeftAlt;
                            break;
                        }
                    case Keys.LeftControl:
                        {
                            sprintAlt.key = Keys.RightControl;
                            break;
                        }
                    case Keys.RightControl:
                        {
                            sprintAlt.key = Keys.LeftControl;
                            break;
                        }
                    default:
                        {
                            sprintAlt.key = Keys.None;
                            break;
                        }
                }
            }

            // Rebuilt after the field is written so the list copy carries the new key and label.
            CreateKeyBindingsList();
        }

        /// <summary>
        /// Sets a gamepad button, refreshes labels and rebuilds the list. It does not touch
        /// sprintAlt, even for sprint.
        /// </summary>
        public static void ChangeBinding(ref KeyBinding binding, GamePadButtons button)
        {
            binding.gamePadButton = button;
            SetKeyString(ref binding);
            CreateKeyBindingsList();
        }

        /// <summary>
        /// Builds a new list on each call, so a reference kept to an older list still holds the old
        /// copies. The order matches DefaultKeyBindings, so the two lists line up index by index.
        /// </summary>
        public static void CreateKeyBindingsList()
        {
            AllKeyBindings = new List<KeyBinding>()
            {
                firstSkill, secondSkill, thirdSkill, fourthSkill, sprint, jump, left, right, duck, interact, swapSkillSet, quickMap, switchQuest, inventory, map, skills, bios, combos, quests, journal
            };
        }

        /// <summary>
        /// Changes the binding with the given id
        /// </summary>
        public static void ChangeBindingKeyboard(string bindingKey, Keys button)
        {
            // Ids match KeyBinding.id, and an unknown id changes nothing. Clashes are not cleared
            // here, so CheckDuplicateBindingsKeyboard has to be called separately.
            switch (bindingKey)
            {
                case "Skill 1":
                    {
                        ChangeBinding(ref firstSkill, button);
                        break;
                    }
                case "Skill 2":
                    {
                        ChangeBinding(ref secondSkill, button);
                        break;
                    }
                case "Skill 3":
                    {
                        ChangeBinding(ref thirdSkill, button);
                        break;
                    }
                case "Skill 4":
                    {
                        ChangeBinding(ref fourthSkill, button);
                        break;
                    }
                case "Jump":
                    {
                        ChangeBinding(ref jump, button);
                        break;
                    }
                case "Sprint":
                    {
                        ChangeBinding(ref sprint, button);
                        break;
                    }
                case "Interact":
                    {
                        ChangeBinding(ref interact, button);
                        break;
                    }
                case "Swap":
                    {
                        ChangeBinding(ref swapSkillSet, button);
                        break;
                    }
                case "Quick Map":
                    {
                        ChangeBinding(ref quickMap, button);
                        break;
                    }
                case "Move Left":
                    {
                        ChangeBinding(ref left, button);
                        break;
                    }
                case "Move Right":
                    {
                        ChangeBinding(ref right, button);
                        break;
                    }
                case "Duck":
                    {
                        ChangeBinding(ref duck, button);
                        break;
                    }
                case "Inventory":
                    {
                        ChangeBinding(ref inventory, button);
                        break;
                    }
                case "Map":
                    {
                        ChangeBinding(ref map, button);
                        break;
                    }
                case "Skill Page":
                    {
                        ChangeBinding(ref skills, button);
                        break;
                    }
                case "Yearbook":
                    {
                        ChangeBinding(ref bios, button);
                        break;
                    }
                case "Locker Combos":
                    {
                        ChangeBinding(ref combos, button);
                        break;
                    }
                case "Quest Page":
                    {
                        ChangeBinding(ref quests, button);
                        break;
                    }
                case "Journal":
                    {
                        ChangeBinding(ref journal, button);
                        break;
                    }
                case "Cycle":
                    {
                        ChangeBinding(ref switchQuest, button);
                        break;
                    }
            }
        }

        /// <summary>
        /// Changes the binding key with the given ID
        /// </summary>
        public static void ChangeBinding(string bindingKey, GamePadButtons button)
        {
            // Only the nine gamepad-editable ids are handled; move, duck, menu and cycle ids fall
            // through and change nothing.
            switch (bindingKey)
            {
                case "Skill 1":
                    {
                        ChangeBinding(ref firstSkill, button);
                        break;
                    }
                case "Skill 2":
                    {
                        ChangeBinding(ref secondSkill, button);
                        break;
                    }
                case "Skill 3":
                    {
                        ChangeBinding(ref thirdSkill, button);
                        break;
                    }
                case "Skill 4":
                    {
                        ChangeBinding(ref fourthSkill, button);
                        break;
                    }
                case "Jump":
                    {
                        ChangeBinding(ref jump, button);
                        break;
                    }
                case "Sprint":
                    {
                        ChangeBinding(ref sprint, button);
                        break;
                    }
                case "Interact":
                    {
                        ChangeBinding(ref interact, button);
                        break;
                    }
                case "Swap":
                    {
                        ChangeBinding(ref swapSkillSet, button);
                        break;
                    }
                case "Quick Map":
                    {
                        ChangeBinding(ref quickMap, button);
                        break;
                    }
            }
        }

        /// <summary>
        /// Sets to empty the gamepad button of the first of the nine editable bindings that holds
        /// it. The else-if chain stops at the first match, so at most one binding is cleared per
        /// call.
        /// </summary>
        public static void CheckDuplicateBindingsGamePad(GamePadButtons button)
        {
            // Call this before assigning the new button. If the target already holds the button
            // and comes earlier in the chain, it is the one cleared. For example, with Skill 4 on
            // b, first setting Skill 1 to b and then calling this with b clears Skill 1 and leaves
            // Skill 4.
            if (firstSkill.gamePadButton == button)
            {
                ChangeBinding(ref firstSkill, GamePadButtons.empty);
            }
            else if (secondSkill.gamePadButton == button)
            {
                ChangeBinding(ref secondSkill, GamePadButtons.empty);
            }
            else if (thirdSkill.gamePadButton == button)
            {
                ChangeBinding(ref thirdSkill, GamePadButtons.empty);
            }
            else if (fourthSkill.gamePadButton == button)
            {
                ChangeBinding(ref fourthSkill, GamePadButtons.empty);
            }
            else if (jump.gamePadButton == button)
            {
                ChangeBinding(ref jump, GamePadButtons.empty);
            }
            else if (sprint.gamePadButton == button)
            {
                ChangeBinding(ref sprint, GamePadButtons.empty);
            }
            else if (interact.gamePadButton == button)
            {
                ChangeBinding(ref interact, GamePadButtons.empty);
            }
            else if (swapSkillSet.gamePadButton == button)
            {
                ChangeBinding(ref swapSkillSet, GamePadButtons.empty);
            }
            else if (quickMap.gamePadButton == button)
            {
                ChangeBinding(ref quickMap, GamePadButtons.empty);
            }
        }

        /// <summary>
        /// Same rule for keyboard keys, over all twenty listed bindings but not sprintAlt. The
        /// first holder in chain order gets Keys.None, and its label becomes Empty through
        /// SetKeyString.
        /// </summary>
        public static void CheckDuplicateBindingsKeyboard(Keys button)
        {
            if (firstSkill.key == button)
            {
                ChangeBinding(ref firstSkill, Keys.None);
            }
            else if (secondSkill.key == button)
            {
                ChangeBinding(ref secondSkill, Keys.None);
            }
            else if (thirdSkill.key == button)
            {
                ChangeBinding(ref thirdSkill, Keys.None);
            }
            else if (fourthSkill.key == button)
            {
                ChangeBinding(ref fourthSkill, Keys.None);
            }
            else if (jump.key == button)
            {
                ChangeBinding(ref jump, Keys.None);
            }
            else if (sprint.key == button)
            {
                ChangeBinding(ref sprint, Keys.None);
            }
            else if (interact.key == button)
            {
                ChangeBinding(ref interact, Keys.None);
            }
            else if (swapSkillSet.key == button)
            {
                ChangeBinding(ref swapSkillSet, Keys.None);
            }
            else if (quickMap.key == button)
            {
                ChangeBinding(ref quickMap, Keys.None);
            }
            else if (left.key == button)
            {
                ChangeBinding(ref left, Keys.None);
            }
            else if (right.key == button)
            {
                ChangeBinding(ref right, Keys.None);
            }
            else if (duck.key == button)
            {
                ChangeBinding(ref duck, Keys.None);
            }
            else if (inventory.key == button)
            {
                ChangeBinding(ref inventory, Keys.None);
            }
            else if (map.key == button)
            {
                ChangeBinding(ref map, Keys.None);
            }
            else if (skills.key == button)
            {
                ChangeBinding(ref skills, Keys.None);
            }
            else if (bios.key == button)
            {
                ChangeBinding(ref bios, Keys.None);
            }
            else if (combos.key == button)
            {
                ChangeBinding(ref combos, Keys.None);
            }
            else if (quests.key == button)
            {
                ChangeBinding(ref quests, Keys.None);
            }
            else if (journal.key == button)
            {
                ChangeBinding(ref journal, Keys.None);
            }
            else if (switchQuest.key == button)
            {
                ChangeBinding(ref switchQuest, Keys.None);
            }
        }

        /// <summary>
        /// Returns the first key in validInputKeys order for which HelperMethods.KeyPressed is
        /// true, or null when none is. Keys outside the list are never returned, so pressing Escape
        /// or Enter alone yields null.
        /// </summary>
        public static Keys? GetKeyChangeInput()
        {
            foreach (Keys key in validInputKeys)
            {
                if (HelperMethods.KeyPressed(key))
                {
                    return key;
                }
            }
            return null;
        }

        /// <summary>
        /// Fills both labels from the binding's current key and gamePadButton. It must run after
        /// every change to either, since nothing else sets controlString or gamePadControlString.
        /// </summary>
        public static void SetKeyString(ref KeyBinding k)
        {
            switch (k.key)
            {
                case Keys.A:
                    k.controlString = "A";
                    break;

                case Keys.B:
                    k.controlString = "B";
                    break;

                case Keys.C:
                    k.controlString = "C";
                    break;

                case Keys.D:
                    k.controlString = "D";
                    break;

                case Keys.E:
                    k.controlString = "E";
                    break;

                case Keys.F:
                    k.controlString = "F";
                    break;

                case Keys.G:
                    k.controlString = "G";
                    break;

                case Keys.H:
                    k.controlString = "H";
                    break;

                case Keys.I:
                    k.controlString = "I";
                    break;

                case Keys.J:
                    k.controlString = "J";
                    break;

                case Keys.K:
                    k.controlString = "K";
                    break;

                case Keys.L:
                    k.controlString = "L";
                    break;

                case Keys.M:
                    k.controlString = "M";
                    break;

                case Keys.N:
                    k.controlString = "N";
                    break;

                case Keys.O:
                    k.controlString = "O";
                    break;

                case Keys.P:
                    k.controlString = "P";
                    break;

                case Keys.Q:
                    k.controlString = "Q";
                    break;

                case Keys.R:
                    k.controlString = "R";
                    break;

                case Keys.S:
                    k.controlString = "S";
                    break;

                case Keys.T:
                    k.controlString = "T";
                    break;

                case Keys.U:
                    k.controlString = "U";
                    break;

                case Keys.V:
                    k.controlString = "V";
                    break;

                case Keys.W:
                    k.controlString = "W";
                    break;

                case Keys.X:
                    k.controlString = "X";
                    break;

                case Keys.Y:
                    k.controlString = "Y";
                    break;

                case Keys.Z:
                    k.controlString = "Z";
                    break;

                case Keys.D0:
                    k.controlString = "0";
                    break;

                case Keys.D1:
                    k.controlString = "1";
                    break;

                case Keys.D2:
                    k.controlString = "2";
                    break;

                case Keys.D3:
                    k.controlString = "3";
                    break;

                case Keys.D4:
                    k.controlString = "4";
                    break;

                case Keys.D5:
                    k.controlString = "5";
                    break;

                case Keys.D6:
                    k.controlString = "6";
                    break;

                case Keys.D7:
                    k.controlString = "7";
                    break;

                case Keys.D8:
                    k.controlString = "8";
                    break;

                case Keys.D9:
                    k.controlString = "9";
                    break;

                // Oem keys get a one-character label, such as = for OemPlus and / for OemQuestion.
                case Keys.OemSemicolon:
                    k.controlString = ";";
                    break;

                case Keys.OemQuotes:
                    k.controlString = "\"";
                    break;

                case Keys.OemQuestion:
                    k.controlString = "/";
                    break;

                case Keys.OemPlus:
                    k.controlString = "=";
                    break;

                case Keys.OemPipe:
                    k.controlString = "\\";
                    break;

                case Keys.OemPeriod:
                    k.controlString = ".";
                    break;

                case Keys.OemOpenBrackets:
                    k.controlString = "[";
                    break;

                case Keys.OemCloseBrackets:
                    k.controlString = "]";
                    break;

                case Keys.OemMinus:
                    k.controlString = "-";
                    break;

                case Keys.OemComma:
                    k.controlString = ",";
                    break;

                case Keys.Space:
                    k.controlString = "Space";
                    break;

                // Left and right modifiers share one label, so a modifier reads the same whichever
                // side is bound.
                case Keys.LeftShift:
                    k.controlString = "Shift";
                    break;

                case Keys.RightShift:
                    k.controlString = "Shift";
                    break;

                case Keys.LeftControl:
                    k.controlString = "Ctrl";
                    break;

                case Keys.RightControl:
                    k.controlString = "Ctrl";
                    break;

                case Keys.RightAlt:
                    k.controlString = "Alt";
                    break;

                case Keys.LeftAlt:
                    k.controlString = "Alt";
                    break;

                case Keys.Tab:
                    k.controlString = "Tab";
                    break;

                case Keys.Left:
                    k.controlString = "Left";
                    break;

                case Keys.Right:
                    k.controlString = "Right";
                    break;

                case Keys.Up:
                    k.controlString = "Up";
                    break;

                case Keys.Down:
                    k.controlString = "Down";
                    break;

                // Keys.None and any key not listed above show Empty, which is how a binding
                // cleared by CheckDuplicateBindingsKeyboard appears.
                default:
                    k.controlString = "Empty";
                    break;
            }
            // Only some choices map to a MonoGame Buttons value. The others set just the label and
            // leave controlButton as it was.
            switch (k.gamePadButton)
            {
                case GamePadButtons.a:
                    k.gamePadControlString = "A";
                    k.controlButton = Buttons.A;
                    break;

                case GamePadButtons.b:
                    k.gamePadControlString = "B";
                    k.controlButton = Buttons.B;
                    break;

                case GamePadButtons.down:
                    k.gamePadControlString = "Left Stick Down";
                    break;

                case GamePadButtons.l3:
                    k.gamePadControlString = "L3";
                    break;

                case GamePadButtons.lb:
                    k.gamePadControlString = "Left Bumper";
                    k.controlButton = Buttons.LeftShoulder;
                    break;

                case GamePadButtons.left:
                    k.gamePadControlString = "Left";
                    break;

                case GamePadButtons.leftAnalog:
                    k.gamePadControlString = "Left Analog";
                    break;

                case GamePadButtons.lt:
                    k.gamePadControlString = "Left Trigger";
                    k.controlButton = Buttons.LeftTrigger;
                    break;

                case GamePadButtons.pad:
                    k.gamePadControlString = "D-Pad";
                    break;

                case GamePadButtons.r3:
                    k.gamePadControlString = "R3";
                    break;

                case GamePadButtons.rb:
                    k.gamePadControlString = "Right Bumper";
                    k.controlButton = Buttons.RightShoulder;
                    break;

                case GamePadButtons.right:
                    k.gamePadControlString = "Right";
                    break;

                case GamePadButtons.rightAnalog:
                    k.gamePadControlString = "Right Analog";
                    break;

                case GamePadButtons.rt:
                    k.gamePadControlString = "Right Trigger";
                    k.controlButton = Buttons.RightTrigger;
                    break;

                case GamePadButtons.select:
                    k.gamePadControlString = "View Button";
                    k.controlButton = Buttons.Back;
                    break;

                case GamePadButtons.start:
                    k.gamePadControlString = "Menu Button";
                    k.controlButton = Buttons.Start;
                    break;

                case GamePadButtons.up:
                    k.gamePadControlString = "D-Pad Up";
                    k.controlButton = Buttons.DPadUp;
                    break;

                case GamePadButtons.x:
                    k.gamePadControlString = "X";
                    k.controlButton = Buttons.X;
                    break;

                case GamePadButtons.y:
                    k.gamePadControlString = "Y";
                    k.controlButton = Buttons.Y;
                    break;

                default:
                    // empty: no button is bound
                    k.gamePadControlString = "Empty";
                    k.controlButton = default(Buttons);
                    break;
            }
        }
    }
}
