/*
 * Polls the first player's gamepad once per frame and answers input queries, like Player2MyGamePad
 * does for the second pad. UpdateGamePad moves the last snapshot into previousState, reads a new
 * one and counts down the analog cooldown and rumble timers. Button Pressed queries fire on the
 * release frame and trigger queries on the press, as on the second pad. The action queries read
 * the pad button bound in Controls and return false while the player is driven by a cutscene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public static class MyGamePad
    {
        /// <summary>
        /// Edge queries compare these two snapshots, so UpdateGamePad should run once per frame
        /// before any query; a second call in the same frame would make the two nearly equal and
        /// lose that frame's edges.
        /// </summary>
        public static GamePadState currentState;
        public static GamePadState previousState;

        /// <summary>
        /// Updates left before the vibration is switched off; 0 means no rumble is being timed.
        /// </summary>
        static int rumbleTime;
        /// <summary>
        /// Strength of the running rumble; weaker or equal requests are ignored until it is reset
        /// to 0 when the timer ends.
        /// </summary>
        static float currentRumbleAmount;

        /// <summary>
        /// Shared by the repeating right-stick queries: set to 15 when one fires, lowered by one
        /// each UpdateGamePad.
        /// </summary>
        public static int analogCooldownTime;

        public static void UpdateGamePad()
        {
            // The copy must come before the read, or previousState would hold the new state and no
            // edge could fire.
            previousState = currentState;
            currentState = GamePad.GetState(PlayerIndex.One);
            if (analogCooldownTime > 0)
            {
                analogCooldownTime--;
            }
            if (rumbleTime > 0)
            {
                rumbleTime--;
                // Turns the motors off on the update the count reaches 0: after SetRumble(5, 0.5),
                // the fifth UpdateGamePad that follows stops it.
                if (rumbleTime <= 0)
                {
                    GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
                    currentRumbleAmount = 0f;
                }
            }
        }

        public static void ResetStates()
        {
            // Clearing both leaves no button down in either snapshot; a trigger still held then
            // reads as a fresh press on the next update, and a held button fires its Pressed query
            // when it is let go.
            currentState = default(GamePadState);
            previousState = default(GamePadState);
        }

        /// <summary>
        /// Raised to at least 0.3 strength and 3 frames, and started only if stronger than the
        /// running rumble; capped at 1 after that comparison.
        /// </summary>
        public static void SetRumble(int time, float amount)
        {
            if (amount < 0.3f)
            {
                amount = 0.3f;
            }
            if (time < 3)
            {
                time = 3;
            }
            // Worked cases: (1, 0.1) becomes 3 updates at 0.3; with 0.5 running, (10, 0.4) and
            // (10, 0.5) are ignored; with 1 running, (10, 1.5) passes the comparison, is capped to
            // 1 and restarts the timer.
            if (!(amount <= currentRumbleAmount))
            {
                if (amount > 1f)
                {
                    amount = 1f;
                }
                GamePad.SetVibration(PlayerIndex.One, amount, amount);
                rumbleTime = time;
                currentRumbleAmount = amount;
            }
        }

        #region Buttons
        static bool Released(ButtonState current, ButtonState previous)
        {
            // Both snapshots are needed, so a press and release that fall between two polls are
            // never seen.
            return current == ButtonState.Released && previous == ButtonState.Pressed;
        }

        public static bool StartPressed()
        {
            return Released(currentState.Buttons.Start, previousState.Buttons.Start);
        }

        public static bool SelectPressed()
        {
            return Released(currentState.Buttons.Back, previousState.Buttons.Back);
        }

        public static bool APressed()
        {
            return Released(currentState.Buttons.A, previousState.Buttons.A);
        }

        public static bool BPressed()
        {
            return Released(currentState.Buttons.B, previousState.Buttons.B);
        }

        public static bool AHeld()
        {
            // True on every update while A is down, not just once.
            return currentState.Buttons.A == ButtonState.Pressed;
        }

        public static bool LeftBumperPressed()
        {
            return Released(currentState.Buttons.LeftShoulder, previousState.Buttons.LeftShoulder);
        }

        public static bool LeftTriggerHeld()
        {
            // Any trigger pressure above zero counts; there is no threshold here.
            return currentState.Triggers.Left > 0f;
        }

        public static bool UpPadHeld()
        {
            return currentState.DPad.Up == ButtonState.Pressed;
        }

        public static bool DownPadHeld()
        {
            return currentState.DPad.Down == ButtonState.Pressed;
        }

        /// <summary>
        /// Repeating flicks of the right stick: while it is held past 0.7 to one side this fires,
        /// then both queries wait 15 updates.
        /// </summary>
        public static bool rightAnalog_LeftPressed()
        {
            // Both sides share analogCooldownTime, so a flick right within 15 updates of a left
            // one is ignored; if the stick stays held, this fires again once UpdateGamePad brings
            // the cooldown back to 0, which is every 15 updates when polled each frame.
            if (currentState.ThumbSticks.Right.X <= -0.7f && analogCooldownTime == 0)
            {
                analogCooldownTime = 15;
                return true;
            }
            return false;
        }

        public static bool rightAnalog_RightPressed()
        {
            if (currentState.ThumbSticks.Right.X >= 0.7f && analogCooldownTime == 0)
            {
                analogCooldownTime = 15;
                return true;
            }
            return false;
        }
        #endregion

        #region Bound buttons
        /// <summary>
        /// Triggers count as down at any pressure above zero; a value not listed here is never
        /// down, so its queries stay false.
        /// </summary>
        static bool Down(GamePadState state, Controls.GamePadButtons button)
        {
            switch (button)
            {
                case Controls.GamePadButtons.lt:
                    return state.Triggers.Left > 0f;
                case Controls.GamePadButtons.rt:
                    return state.Triggers.Right > 0f;
                case Controls.GamePadButtons.lb:
                    return state.Buttons.LeftShoulder == ButtonState.Pressed;
                case Controls.GamePadButtons.rb:
                    return state.Buttons.RightShoulder == ButtonState.Pressed;
                case Controls.GamePadButtons.a:
                    return state.Buttons.A == ButtonState.Pressed;
                case Controls.GamePadButtons.b:
                    return state.Buttons.B == ButtonState.Pressed;
                case Controls.GamePadButtons.x:
                    return state.Buttons.X == ButtonState.Pressed;
                case Controls.GamePadButtons.y:
                    return state.Buttons.Y == ButtonState.Pressed;
                case Controls.GamePadButtons.l3:
                    return state.Buttons.LeftStick == ButtonState.Pressed;
                case Controls.GamePadButtons.r3:
                    return state.Buttons.RightStick == ButtonState.Pressed;
                case Controls.GamePadButtons.start:
                    return state.Buttons.Start == ButtonState.Pressed;
                case Controls.GamePadButtons.select:
                    return state.Buttons.Back == ButtonState.Pressed;
                case Controls.GamePadButtons.up:
                    return state.DPad.Up == ButtonState.Pressed;
                case Controls.GamePadButtons.down:
                    return state.DPad.Down == ButtonState.Pressed;
                case Controls.GamePadButtons.left:
                    return state.DPad.Left == ButtonState.Pressed;
                case Controls.GamePadButtons.right:
                    return state.DPad.Right == ButtonState.Pressed;
            }
            return false;
        }

        /// <summary>
        /// Triggers fire on the press, every other button on the release.
        /// </summary>
        public static bool ButtonPressed(Controls.GamePadButtons button)
        {
            // A trigger edge fires on the press: previous Left 0 and current 0.2 gives true once,
            // then false while the trigger stays held.
            if (button == Controls.GamePadButtons.lt || button == Controls.GamePadButtons.rt)
                return Down(currentState, button) && !Down(previousState, button);
            // Every other binding fires on the frame it is let go, however long it was held.
            return !Down(currentState, button) && Down(previousState, button);
        }

        public static bool ButtonHeld(Controls.GamePadButtons button)
        {
            return Down(currentState, button);
        }

        static bool Free()
        {
            // Reads Game1.g.Player, so the game and its player must exist before any gated query
            // is called.
            return !Game1.g.Player.cutsceneUpdating;
        }

        public static bool JumpButton()
        {
            // This is a held check, not an edge: it is true on every update the jump binding is
            // down.
            return ButtonHeld(Controls.jump.gamePadButton) && Free();
        }

        public static bool FirstSkillPressed()
        {
            return ButtonPressed(Controls.firstSkill.gamePadButton) && Free();
        }

        public static bool SecondSkillPressed()
        {
            return ButtonPressed(Controls.secondSkill.gamePadButton) && Free();
        }

        public static bool ThirdSkillPressed()
        {
            return ButtonPressed(Controls.thirdSkill.gamePadButton) && Free();
        }

        public static bool FourthSkillPressed()
        {
            return ButtonPressed(Controls.fourthSkill.gamePadButton) && Free();
        }

        /// <summary>
        /// The Down variants are true on every update the binding is down, unlike the Pressed ones,
        /// which fire once.
        /// </summary>
        public static bool FirstSkillDown()
        {
            return ButtonHeld(Controls.firstSkill.gamePadButton) && Free();
        }

        public static bool SecondSkillDown()
        {
            return ButtonHeld(Controls.secondSkill.gamePadButton) && Free();
        }

        public static bool ThirdSkillDown()
        {
            return ButtonHeld(Controls.thirdSkill.gamePadButton) && Free();
        }

        public static bool FourthSkillDown()
        {
            return ButtonHeld(Controls.fourthSkill.gamePadButton) && Free();
        }

        /// <summary>
        /// The sprint button: held it sprints, tapped it uses the fifth skill.
        /// </summary>
        public static bool SprintHeld()
        {
            // Shares the sprint binding with QuickRetortPressed; since the release edge fires
            // after a hold of any length, the end of a sprint also makes QuickRetortPressed true.
            return ButtonHeld(Controls.sprint.gamePadButton) && Free();
        }

        public static bool QuickRetortPressed()
        {
            return ButtonPressed(Controls.sprint.gamePadButton) && Free();
        }

        public static bool SwitchSkillSetPressed()
        {
            return ButtonPressed(Controls.swapSkillSet.gamePadButton) && Free();
        }

        public static bool InteractPressed()
        {
            // InteractPressed, InteractHeld and QuickMapPressed skip Free, so they still answer
            // during a cutscene.
            return ButtonPressed(Controls.interact.gamePadButton);
        }

        public static bool InteractHeld()
        {
            return ButtonHeld(Controls.interact.gamePadButton);
        }

        public static bool NotebookButtonPressed()
        {
            // Uses the fixed Back button, not a binding from Controls.
            return SelectPressed() && Free();
        }

        public static bool QuickMapPressed()
        {
            // True on every update the quickMap binding is held.
            return ButtonHeld(Controls.quickMap.gamePadButton);
        }

        public static bool MoveLeftPressed()
        {
            // Any nonzero X counts, with no threshold of its own.
            return currentState.ThumbSticks.Left.X < 0f && Free();
        }

        public static bool MoveRightPressed()
        {
            return currentState.ThumbSticks.Left.X > 0f && Free();
        }

        public static bool DuckPressed()
        {
            // Ducking needs the stick nearly fully down, at or below -0.9.
            return currentState.ThumbSticks.Left.Y <= -0.9f && Free();
        }
        #endregion
    }
}
