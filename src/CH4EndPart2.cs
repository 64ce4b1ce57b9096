/*
 * Pans the camera along the map to a fixed point and holds briefly. The Janitor and the Princess
 * then have a short exchange, and the scene fades out and hands over to the next ending scene. The
 * pan targets a GameObject of its own instead of the player. specialTimer links the pan to the
 * talk: it counts up during the hold and must count back down before the first change of speaker.
 * The last state and SkipCutscene both clear currentScene, keep the chapter in its cutscene state
 * and set chapterFourScenes to ch4EndPart3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
	class CH4EndPart2 : Cutscene
	{
		NPC princess;
		NPC janitor;
		int talkingState = 0;
		int specialTimer = 0;
		GameObject camFollow;
		public CH4EndPart2(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{
			allowedToSkip = true;
		}


		/// <summary>
		/// Same hand-off as state 3 of Play, so a skip lands in the next ending scene rather than
		/// in gameplay.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			game.CurrentChapter.state = Chapter.GameState.Cutscene;
			game.CurrentChapter.currentScene = null;
			game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.ch4EndPart3;
			player.playerState = Player.PlayerState.standing;
			UnloadContent();
		}
		public override void LoadContent()
		{
			base.LoadContent();
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
		}

		public override void Play()
		{
			base.Play();
			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						janitor = game.CurrentChapter.NPCs["The Janitor"];
						princess = game.CurrentChapter.NPCs["The Princess"];
						janitor.CurrentDialogueFace = "Normal";

						// Closes the Janitor's open quest, if he has one, through the silent
						// completion call.
						if (janitor.Quest != null)
						{
							janitor.CompleteQuestSilently(janitor.Quest);
						}

						// The camera target starts at the camera's current X and the player's body
						// centre Y, so the pan begins without a jump.
						camFollow = new GameObject();
						camFollow.PositionX = camera.center.X;
						camFollow.YScroll = true;
						camFollow.PositionY = player.VitalRec.Center.Y;
						LoadContent();
						player.FacingRight = true;
						player.CutsceneUpdate();

					}
					player.CutsceneUpdate();
					camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
					// Moves 6 units a tick until X reaches 1700; from an X of 1100 that takes 100
					// ticks. specialTimer must then pass 90, a hold of 91 ticks, before state 1
					// begins.
					if (camFollow.PositionX < 1700)
					{
						camFollow.PositionX += 6;
					}
					else
					{
						specialTimer++;
						if (specialTimer > 90)
						{
							state++;
							timer = 0;
						}
					}
					break;
				case 1:
					if (firstFrameOfTheState)
					{
						janitor.ClearDialogue();
						janitor.Dialogue.Add("There it is, kid. The last one.");
						janitor.Dialogue.Add("... How do we get to it? It's way over there! It ain't even connected to anything! Just floating in the air.");
						janitor.Talking = true;
					}

					if (janitor.Talking)
					{
						janitor.UpdateInteraction();
					}

					if (princess.Talking)
					{
						princess.UpdateInteraction();
					}
					// specialTimer enters state 1 at 91 from the hold, so the speaker cannot
					// change for 91 ticks even if the Janitor's lines end sooner.
					if (specialTimer > 0)
					{
						specialTimer--;
					}
					player.CutsceneUpdate();
					// The talk advances only when neither NPC is speaking. talkingState 1 starts
					// the Princess's line, 2 starts the Janitor's reply, and 3 moves on to the
					// fade.
					if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
					{
						janitor.ClearDialogue();
						princess.ClearDialogue();

						talkingState++;

						if (talkingState == 1)
						{
							princess.Talking = true;
							princess.CurrentDialogueFace = "Crazed";
							princess.Dialogue.Add("Hurry up, honey! Our ship to the sun is almost ready! I can almost taste the new life!");
						}
						if (talkingState == 2)
						{
							janitor.Talking = true;
							janitor.Dialogue.Add("It's almost the end of the day anyway, Daryl. Why don't you come on back for now and we'll think of somethin'? We're so close!");
							janitor.Dialogue.Add("Whatever Kent is up to, we'll stop it for sure now.");
						}

						if (talkingState == 3)
						{
							state++;
							timer = 0;
						}

					}
					camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
					break;

				case 2:
					player.CutsceneUpdate();
					FadeOut(180);
					break;


				case 3:
					game.CurrentChapter.state = Chapter.GameState.Cutscene;
					game.CurrentChapter.currentScene = null;
					game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.ch4EndPart3;
					player.playerState = Player.PlayerState.standing;
					UnloadContent();

					break;

			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			switch (state)
			{
				default:
					game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
					game.CurrentChapter.CurrentMap.Draw(s);
					game.CurrentChapter.DrawNPC(s);
					player.Draw(s);
					s.End();
					game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					if (princess != null)
					{
						if (princess.Talking)
						{
							princess.DrawDialogue(s, false);
						}
					}

					if (janitor != null)
					{
						if (janitor.Talking)
						{
							janitor.DrawDialogue(s, false);
						}
					}

					// In state 2 the fade overlays the scene. In state 3 a solid backgroundBlack
					// cover hides the map while the hand-off runs.
					if (state == 2)
					{
						DrawFade(s, 0f);
					}
					else if (state == 3)
					{
						s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, Game1.SCREENHEIGHT), Game1.backgroundBlack);
					}

					s.End();
					break;
			}
		}

	}
}
