/*
 * Moves the NPC stored as "Chef Flex" to the Oasis map while the screen is black, fades back in
 * and returns control to normal play. Play and Draw both switch on the shared state field. In
 * state 0 the screen fades out. In state 1 the NPC is moved and its dialogue rewritten while Draw
 * covers the view in black. State 2 fades in and state 3 hands back control. Draw's cases must
 * stay matched to Play's so the black cover and the fades line up with each step.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class ChefFlexLeaves : Cutscene
	{
		/// <summary>
		/// Null until the first frame of state 0 assigns it, and used again in state 1.
		/// </summary>
		NPC colin;

		public ChefFlexLeaves(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play ()
		{
			base.Play ();
			// Runs before the switch on every frame, so the camera keeps tracking the player
			// through both fades.
			game.Camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						colin = game.SideQuestManager.nPCs["Chef Flex"];
						player.playerState = Player.PlayerState.relaxedStanding;
					}
				// Nothing in this case changes state, so moving on to state 1 rests on
				// FadeOut(30).
				FadeOut(30);
					break;
				case 1:
				// Checking for exactly 1 makes the move and the dialogue rewrite run once, on a
				// single frame, while Draw holds the screen black.
				if (timer == 1)
				{
					colin.MapName = "Oasis";
					colin.Position = new Vector2(1671, 292);
					colin.UpdateRecAndPosition();
					// Cleared first so the NPC offers only these two lines once play resumes.
					colin.ClearDialogue();
					colin.Dialogue.Add("Never thought I'd be workin' a grill in a dump like this. Oh well, that's just life on the run.");
					colin.Dialogue.Add("Hey, they think I'm Chef Tim out here, capisce?");
				}
				// Timer is zeroed on the switch so state 2's fade starts counting from 0. For
				// example, the move happens at timer 1 and this step ends once timer reaches 16.
				if (timer > 15)
				{
					state++;
					timer = 0;
				}
					break;
				case 2:
				FadeIn(30);
					break;
				case 3:
				
				// Ends the scene by clearing both F-button prompt rectangle lists, putting the
				// player back to standing and setting the chapter back to Game.
				Chapter.effectsManager.foregroundFButtonRecs.Clear();
				Chapter.effectsManager.fButtonRecs.Clear();
				player.playerState = Player.PlayerState.standing;
				game.CurrentChapter.state = Chapter.GameState.Game;
				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			switch(state)
			{
				// Unmatched states return before any Begin, so the s.End after the switch never
				// runs without a matching Begin.
				default:
				return;

				case 0:
				// Each case draws the world in a camera-space batch, then opens a second,
				// screen-space batch (StaticTransform) for overlays. The s.End after the switch
				// closes that second batch.
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);

				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				// Draws the fade with argument 0 to pair with FadeOut in Play.
				DrawFade(s, 0);
				break;

				case 1:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);

				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

				// A full 1280x720 black rectangle hides the view for all of state 1 while the NPC
				// is moved.
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
				
				break;

				case 2:
				case 3:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);

				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

				// Only state 2 draws the fade-in, so state 3 shows the scene with no overlay.
				if (state == 2)
				{
				DrawFade(s, 1);
				}

				break;
			}

			s.End();
		}
	}
}
