/*
 * Closes the divorce side quest with a four-part exchange that alternates between Paul (the
 * renamed randomNPC) and Alan. talkingState counts finished turns. Each time neither NPC is
 * talking, both dialogues are cleared and the next turn's lines are loaded onto one speaker. After
 * the last turn, the quest held by the NPC stored as "Paul" is completed silently, content is
 * unloaded and play resumes. Draw shows whichever speaker's box is active, plus action text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class FinishDivorceQuest : Cutscene
	{
		NPC paul;
		NPC alan;

		/// <summary>
		/// Turn counter: 0 while Paul's greeting runs, 1 and 3 for Alan's turns, 2 for Paul's, and
		/// 4 ends the scene.
		/// </summary>
		int talkingState;
		public FinishDivorceQuest(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play ()
		{
			base.Play ();
			Chapter.effectsManager.Update();
			switch (state)
			{
				case 0:

				if (firstFrameOfTheState)
				{
					LoadContent();
					player.playerState = Player.PlayerState.relaxedStanding;
					alan = game.SideQuestManager.nPCs["Alan"];
					paul = game.SideQuestManager.randomNPC;
					paul.displayName = "Paul";
					paul.Name = "Paul";
					paul.ClearDialogue();
					paul.Dialogue.Add("Oh, you're back.");
					paul.Talking = true;
					talkingState = 0;

					paul.FacePlayer();
					alan.FacePlayer();
				}

				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				
					// Alan is checked first and only one NPC is updated per frame, so a single
					// input never advances both dialogues.
					if (alan.Talking)
					{
					alan.UpdateInteraction();
					}
					else if (paul.Talking)
					{
						paul.UpdateInteraction();
					}

				// Reached only after a turn finishes, and the clear means each turn starts from
				// empty lists. Trace: the greeting ends and talkingState becomes 1, so Alan
				// speaks. When he ends it becomes 2 for Paul's two lines, then 3 for Alan again,
				// and 4 wraps up.
				if (!paul.Talking && !alan.Talking)
				{
					paul.ClearDialogue();
					alan.ClearDialogue();
					talkingState++;
					if (talkingState == 1)
					{
						alan.Talking = true;
						alan.Dialogue.Add("We talked it out and determined that all of our problems stem from one thing: you.");
					}
					if (talkingState == 2)
					{
						paul.Dialogue.Add("Now, now - don't get all discouraged. This is our fault. We simply haven't been evaluating your work critically enough and, as a result, things spiralled out of control due to your slipshod performance.");
						paul.Dialogue.Add("From here on out we need to get tougher on you for the sake of the company.");
						paul.Talking = true;
					}
					if (talkingState == 3)
					{
						alan.Talking = true;
						alan.Dialogue.Add("For starters, we agreed to withhold the textbook we promised you.");
					}
					if (talkingState == 4)
					{
						paul.ClearDialogue();
						alan.ClearDialogue();
						// Completion goes through the NPC stored under "Paul" in nPCs, passing
						// that NPC's own Quest.
						game.SideQuestManager.nPCs["Paul"].CompleteQuestSilently(game.SideQuestManager.nPCs["Paul"].Quest);
						state = 0;
						timer = 0;
						game.CurrentChapter.state = Chapter.GameState.Game;
						UnloadContent();
						player.playerState = Player.PlayerState.standing;
					}
				}


				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			switch(state)
			{
				default:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);
				Chapter.effectsManager.DrawPoofs(s);
				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				if (alan != null && alan.Talking)
				{
					alan.DrawDialogue(s, false);
				}
				// Both boxes are checked, but Play lets only one NPC talk at a time, so at most
				// one is drawn.
				if (paul != null && paul.Talking)
				{
					paul.DrawDialogue(s, false);
				}
				Chapter.effectsManager.DrawActionText(s);
				s.End();
			break;
			}
		}
	}
}
