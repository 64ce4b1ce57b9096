/*
 * Polls one gamepad per frame and answers input queries from the rest of the game through static
 * methods. UpdateGamePad must run once per frame before any query. It moves the last snapshot into
 * previousState, reads a new one, and counts down the analog cooldown and rumble timers. Edge
 * queries compare the two snapshots, held queries read only the current one, and the action
 * queries wrap them and return false while Game1.g.Player.cutsceneUpdating is set. All state is
 * static, so every instance and caller share the same snapshots and timers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
namespace CynoNix
{
	internal class Player2MyGamePad
	{
		/// <summary>
		/// Both snapshots start as default, with every button released and every axis at zero, so
		/// all queries read false until the first UpdateGamePad.
		/// </summary>
		public static GamePadState currentState;

		public static GamePadState previousState;

		/// <summary>
		/// Frames left before UpdateGamePad turns vibration off. Zero means no timed rumble is
		/// running.
		/// </summary>
		private static int rumbleTime;

		/// <summary>
		/// Strength of the running rumble. SetRumble ignores requests that are not stronger than
		/// this, and it drops back to 0 when the timer ends.
		/// </summary>
		private static float currentRumbleAmount;

		/// <summary>
		/// Pad that SetRumble drives, kept in step with playerIndex by SetPlayerIndex.
		/// </summary>
		private static PlayerIndex rumblePlayerIndex;

		/// <summary>
		/// Shared by both right-stick vertical queries. It is set to 15 when either one fires and
		/// lowered by one on each UpdateGamePad.
		/// </summary>
		public static int analogCooldownTime;

		public PlayerIndex playerIndex;

		/// <summary>
		/// UpdateGamePad reads this index and turns vibration off on it. Until it is set, it holds
		/// the enum default, PlayerIndex.One.
		/// </summary>
		public void SetPlayerIndex(PlayerIndex playerIndex)
		{
			this.playerIndex = playerIndex;
			rumblePlayerIndex = playerIndex;
		}

		public void UpdateGamePad()
		{
			// The old snapshot must be kept before the new one is read. Otherwise every edge query
			// would compare a state with itself and never fire.
			previousState = currentState;
			currentState = GamePad.GetState(playerIndex);
			if (analogCooldownTime > 0)
			{
				analogCooldownTime--;
			}
			if (rumbleTime > 0)
			{
				rumbleTime--;
				// The motors are stopped only on the update where the timer reaches zero, so a
				// rumble set for 3 frames runs for three updates.
				if (rumbleTime <= 0)
				{
					GamePad.SetVibration(playerIndex, 0f, 0f);
					currentRumbleAmount = 0f;
				}
			}
		}

		/// <summary>
		/// Both snapshots go back to all released and zero, so every query reads false until
		/// UpdateGamePad runs again.
		/// </summary>
		public static void ResetStates()
		{
			currentState = default(GamePadState);
			previousState = default(GamePadState);
		}

		/// <summary>
		/// The request is raised to at least 0.3 strength and 3 frames, then started only if it is
		/// stronger than the current rumble. The cap at 1 is applied after that comparison. For
		/// example, SetRumble(1, 0.1f) becomes 3 frames at 0.3, while a 0.4 request during a 0.5
		/// rumble is dropped and the old timer keeps running.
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
			if (!(amount <= currentRumbleAmount))
			{
				if (amount > 1f)
				{
					amount = 1f;
				}
				GamePad.SetVibration(rumblePlayerIndex, amount, amount);
				rumbleTime = time;
				currentRumbleAmount = amount;
			}
		}

		/// <summary>
		/// Fires on the release frame, when Back was down in the previous snapshot and is up now.
		/// It is true for exactly one update per press, and the other button Pressed queries follow
		/// the same release-edge rule.
		/// </summary>
		public static bool SelectPressed()
		{
			if (currentState.Buttons.Back == ButtonState.Released && previousState.Buttons.Back == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool SelectDown()
		{
			if (currentState.Buttons.Back == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool StartPressed()
		{
			if (currentState.Buttons.Start == ButtonState.Released && previousState.Buttons.Start == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool APressed()
		{
			if (currentState.Buttons.A == ButtonState.Released && previousState.Buttons.A == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool BPressed()
		{
			if (currentState.Buttons.B == ButtonState.Released && previousState.Buttons.B == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool XPressed()
		{
			if (currentState.Buttons.X == ButtonState.Released && previousState.Buttons.X == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool YPressed()
		{
			if (currentState.Buttons.Y == ButtonState.Released && previousState.Buttons.Y == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool AHeld()
		{
			if (currentState.Buttons.A == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool BHeld()
		{
			if (currentState.Buttons.B == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool XHeld()
		{
			if (currentState.Buttons.X == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool YHeld()
		{
			if (currentState.Buttons.Y == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Unlike the button queries, this fires on the press, the update where the trigger leaves
		/// exactly zero. It fires again only after the trigger has read exactly 0 for an update.
		/// </summary>
		public static bool RightTriggerPressed()
		{
			if (currentState.Triggers.Right > 0f && previousState.Triggers.Right == 0f)
			{
				return true;
			}
			return false;
		}

		public static bool RightTriggerHeld()
		{
			if (currentState.Triggers.Right > 0f)
			{
				return true;
			}
			return false;
		}

		public static bool LeftTriggerPressed()
		{
			if (currentState.Triggers.Left > 0f && previousState.Triggers.Left == 0f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Uses a 0.1 threshold rather than zero. A drop from 0.5 to 0.05 fires here, but
		/// LeftTriggerPressed will not fire again until the trigger reads exactly 0.
		/// </summary>
		public static bool LeftTriggerReleased()
		{
			if (currentState.Triggers.Left <= 0.1 && previousState.Triggers.Left > 0.1)
			{
				return true;
			}
			return false;
		}

		public static bool LeftBumperPressed()
		{
			if (currentState.Buttons.LeftShoulder == ButtonState.Released && previousState.Buttons.LeftShoulder == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool RightBumperPressed()
		{
			if (currentState.Buttons.RightShoulder == ButtonState.Released && previousState.Buttons.RightShoulder == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool RightBumperHeld()
		{
			if (currentState.Buttons.RightShoulder == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool DownPadPressed()
		{
			if (currentState.DPad.Down == ButtonState.Released && previousState.DPad.Down == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool UpPadPressed()
		{
			if (currentState.DPad.Up == ButtonState.Released && previousState.DPad.Up == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool LeftPadPressed()
		{
			if (currentState.DPad.Left == ButtonState.Released && previousState.DPad.Left == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool RightPadPressed()
		{
			if (currentState.DPad.Right == ButtonState.Released && previousState.DPad.Right == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool DownPadHeld()
		{
			if (currentState.DPad.Down == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool UpPadHeld()
		{
			if (currentState.DPad.Up == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool LeftPadHeld()
		{
			if (currentState.DPad.Left == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool RightPadHeld()
		{
			if (currentState.DPad.Right == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the left stick's X axis, where any positive value counts, with no threshold in
		/// this code.
		/// </summary>
		public static bool RightAnalogHeld()
		{
			if (currentState.ThumbSticks.Left.X > 0f)
			{
				return true;
			}
			return false;
		}

		public static bool LeftAnalogHeld()
		{
			if (currentState.ThumbSticks.Left.X < 0f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The stick must be pushed nearly all the way down (Y at -0.9 or lower), so partial or
		/// diagonal pushes do not count.
		/// </summary>
		public static bool DownAnalogHeld()
		{
			if (currentState.ThumbSticks.Left.Y <= -0.9f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fires when the stick was fully down last update and reads exactly 0 now. A return that
		/// passes through an in-between reading such as -0.5 on one update does not fire.
		/// </summary>
		public static bool DownAnalogPressed()
		{
			if (currentState.ThumbSticks.Left.Y == 0f && previousState.ThumbSticks.Left.Y <= -0.9f)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Works as a repeating press. While the right stick is held below -0.7, this fires and
		/// then blocks both right-stick vertical queries for 15 updates. Held steady and queried
		/// each update after UpdateGamePad, it returns true once every 15 updates. The matching up
		/// query needs 0.9.
		/// </summary>
		public static bool RightDownAnalogPressed()
		{
			if (currentState.ThumbSticks.Right.Y <= -0.7f && analogCooldownTime == 0)
			{
				analogCooldownTime = 15;
				return true;
			}
			return false;
		}

		public static bool RightUpAnalogPressed()
		{
			if (currentState.ThumbSticks.Right.Y >= 0.9f && analogCooldownTime == 0)
			{
				analogCooldownTime = 15;
				return true;
			}
			return false;
		}

		public static bool RightAnalogPressedIn()
		{
			if (currentState.Buttons.RightStick == ButtonState.Released && previousState.Buttons.RightStick == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		public static bool LeftAnalogPressedIn()
		{
			if (currentState.Buttons.LeftStick == ButtonState.Released && previousState.Buttons.LeftStick == ButtonState.Pressed)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A held check rather than an edge, so it stays true every frame A is down, except while
		/// the cutscene flag is set.
		/// </summary>
		public static bool JumpButton()
		{
			if (currentState.Buttons.A == ButtonState.Pressed && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The skill, notebook, retort and movement queries each pair a button query with the
		/// cutscene check. Whether they act on an edge or a hold comes from the wrapped query.
		/// </summary>
		public static bool FirstSkillPressed()
		{
			if (RightBumperPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool SecondSkillPressed()
		{
			if (BPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool ThirdSkillPressed()
		{
			if (XPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool FourthSkillPressed()
		{
			if (YPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool FirstSkillDown()
		{
			if (RightBumperHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool SecondSkillDown()
		{
			if (BHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool ThirdSkillDown()
		{
			if (XHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool FourthSkillDown()
		{
			if (YHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool SwitchSkillSetPressed()
		{
			if (RightTriggerPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool NotebookButtonPressed()
		{
			if (SelectPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool NotebookButtonHeld()
		{
			if (SelectDown() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool QuickRetortPressed()
		{
			if (LeftTriggerPressed() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool MoveLeftPressed()
		{
			if (LeftAnalogHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool MoveRightPressed()
		{
			if (RightAnalogHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		public static bool DuckPressed()
		{
			if (DownAnalogHeld() && !Game1.g.Player.cutsceneUpdating)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Not gated by the cutscene flag, unlike the other action queries, and true on every
		/// update the D-pad up button is held.
		/// </summary>
		public static bool QuickMapPressed()
		{
			if (UpPadHeld())
			{
				return true;
			}
			return false;
		}
	}
}
