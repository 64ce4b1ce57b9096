/*
 * Plays a short exchange between two demon NPCs when the player returns, then hands back to
 * gameplay with new lines set up for both. The second speaker is the side-quest manager's
 * randomNPC, renamed on the first frame. All the talk happens in state 0. Whenever neither NPC is
 * speaking, both dialogues are cleared and talkingState picks the next lines, and the fourth step
 * ends the scene. Draw shows the map, effect poofs, the player and whichever dialogue is active.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	class ReturningWithDemonFlowers : Cutscene
	{
		NPC alan;
		NPC paul;
		int talkingState = 0;
		int specialTimer = 0;
		public ReturningWithDemonFlowers(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{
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
			// Effects keep updating on every tick of the scene.
			Chapter.effectsManager.Update();
			switch (state)
			{
				#region First frame loading stuff and starting the camera panning.
				case 0:
					if (firstFrameOfTheState)
					{
						LoadContent();
						// The player stays relaxed during the talk and is set back to standing
						// only at the end.
						player.playerState = Player.PlayerState.relaxedStanding;
						alan = game.CurrentChapter.NPCs["Demon Alan"];
						// The renaming is done on the NPC object itself, so the new names stay on
						// it after the scene.
						paul = game.SideQuestManager.randomNPC;
						paul.Name = "Demon Paul";
						paul.displayName = "Paulaixoch";
						alan.ClearDialogue();
						alan.Dialogue.Add("*hissssss* It returns!");
						alan.Talking = true;
						alan.FacePlayer();
					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					if (alan.Talking)
					{
						alan.UpdateInteraction();
					}

					if (paul.Talking)
					{
						paul.UpdateInteraction();
					}

					// Advances only when neither NPC is talking. Both dialogue lists are cleared
					// before each step, so every step starts from empty lists and default faces.
					if (!paul.Talking && !alan.Talking && specialTimer <= 0)
					{
						alan.ClearDialogue();
						paul.ClearDialogue();
						alan.CurrentDialogueFace = "Normal";
						paul.CurrentDialogueFace = "Normal";

						talkingState++;

						if (talkingState == 1)
						{
							paul.FacePlayer();
							paul.Talking = true;
							paul.Dialogue.Add("And with it, the precious code and a bouquet of wretched weeds! *snort*");
						}
						if (talkingState == 2)
						{
							alan.Talking = true;
							alan.Dialogue.Add("At long last, we have a personal Flower Slave!");
						}
						if (talkingState == 3)
						{
							paul.Talking = true;
							paul.Dialogue.Add("Hey kid, top notch work gettin' that paper back for us. I don't know what we'd do without it.");
							paul.Dialogue.Add("It's our friend Timrog'nadauth's locker combination. We took it so we could give him fun gifts all the time. That's what friends do.");
							paul.Dialogue.Add("And those flowers, you ask? Those flowers are exactly what Timrog'nadauth needs to spruce up his locker! Friends love flowers!");
							paul.Dialogue.Add("Now go ahead and put those flowers in Timrog'nadauth's locker for him. It's over there.");
						}

						// Step 4 ends the scene. It resets talkingState, state, timer and
						// specialTimer, so a later run starts again from the first line.
						if (talkingState == 4)
						{
							game.CurrentChapter.state = Chapter.GameState.Game;
							talkingState = 0;
							state = 0;
							timer = 0;
							specialTimer = 0;
							player.playerState = Player.PlayerState.standing;

							alan.CurrentDialogueFace = "Normal";
							paul.CurrentDialogueFace = "Normal";


							// Paul is looked up by key in the chapter's NPC table. Alan's line is
							// added after this tick's ClearDialogue, so it is the only line he
							// keeps after the scene.
							game.CurrentChapter.NPCs["Demon Paul"].ChangeQuestDialogueForAcceptedQuest("Timrog'nadauth loves flowers. He'll thank us.");
							alan.Dialogue.Add("Timrog'nadauth's such a tool.");

						}
					}

					break;
				#endregion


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
					Chapter.effectsManager.DrawPoofs(s);
					player.Draw(s);
					s.End();
					game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

					if (alan != null)
					{
						if (alan.Talking)
						{
							alan.DrawDialogue(s, false);
						}
					}
					if (paul != null)
					{
						if (paul.Talking)
						{
							paul.DrawDialogue(s, false);
						}
					}
					s.End();
					break;
			}
		}
	}
}
