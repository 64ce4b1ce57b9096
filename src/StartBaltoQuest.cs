/*
 * Opens the Balto side quest with an exchange between Paul (the renamed randomNPC) and Alan, then
 * accepts the baltoQuits quest for the player. It uses the same turn counter as the quest finale.
 * Whenever neither NPC is talking, both dialogues are cleared and talkingState picks the next
 * speaker and lines. The third step leaves Alan with a reminder line, accepts the quest through
 * the NPC stored as "Paul" and returns to normal play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class StartBaltoQuest : Cutscene
	{
		NPC paul;
		NPC alan;

		int talkingState;
		public StartBaltoQuest(Game1 g, Camera cam, Player p) : base(g, cam, p)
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
					paul.Dialogue.Add("You won't believe this. Balto quit!");
					paul.Talking = true;
					talkingState = 0;
					paul.FacePlayer();
				}

				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				
					// Only one NPC is updated per frame, with Alan checked first, so one input
					// advances one conversation.
					if (alan.Talking)
					{
					alan.UpdateInteraction();
					}
					else if (paul.Talking)
					{
						paul.UpdateInteraction();
					}

				// Entered each time a turn finishes: greeting, then Alan at 1, Paul at 2, and the
				// wrap-up at 3.
				if (!paul.Talking && !alan.Talking)
				{
					paul.ClearDialogue();
					alan.ClearDialogue();
					talkingState++;
					if (talkingState == 1)
					{
						alan.Talking = true;
						alan.Dialogue.Add("We received word that the bastard joined the Trenchcoat Kid! He didn't even bother writing a resignation letter!");
						alan.Dialogue.Add("I was wondering where he's been all day. After all we've done for him, he goes off and does a thing like this.");
						alan.FacePlayer();
					}
					if (talkingState == 2)
					{
						paul.Dialogue = game.SideQuestManager.baltoQuits.QuestDialogue.GetRange(0, game.SideQuestManager.baltoQuits.QuestDialogue.Count-1);
						paul.Talking = true;
					}
					if (talkingState == 3)
					{
						// Alan's reminder is added after the clear, so it stays as his line once
						// play resumes.
						paul.ClearDialogue();
						alan.ClearDialogue();
						alan.Dialogue.Add("Go find Balto!");
						// AcceptQuestRemotely is called on the nPCs entry under "Paul", not on the
						// renamed randomNPC.
						game.SideQuestManager.nPCs["Paul"].AcceptQuestRemotely(game.SideQuestManager.baltoQuits);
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
				// Both boxes are checked, but at most one NPC is talking at a time.
				if (alan != null && alan.Talking)
				{
					alan.DrawDialogue(s, false);
				}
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
