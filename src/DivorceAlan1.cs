/*
 * Runs a one-state conversation with the NPC stored as "Alan", then returns to normal play with a
 * single follow-up line left on him. The first frame of state 0 loads content, replaces his
 * dialogue and starts him talking. Every frame after that advances the conversation until his
 * Talking flag drops. Play sets the alan field and Draw reads it, drawing the world, poof effects
 * and the dialogue box in one default case.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
	class DivorceAlan1 : Cutscene
	{
		NPC alan;
		public DivorceAlan1(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play ()
		{
			base.Play ();
			// Updated every frame so the poofs drawn in Draw keep animating during the talk.
			Chapter.effectsManager.Update();
			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						LoadContent();
						alan = game.SideQuestManager.nPCs["Alan"];
						// Cleared first so these lines replace whatever Alan said before instead
						// of adding to it.
						alan.ClearDialogue();
						alan.Dialogue.Add("Hey, Junior Baby Intern. Shouldn't you be-- ... what are those?");
						alan.Dialogue.Add("...");
						alan.Dialogue.Add("...");
						alan.Dialogue.Add("What the f*** is this? Articles of Separation? Are you kidding me?");
						alan.Dialogue.Add("He thinks I'm going to sign over my half of the company, my bedroom, and my video game collection? Oh the part about having to pay a monthly \"corporation support\" to him is real rich.");
						alan.Dialogue.Add("That bastard! This is part of Paul's problem! He always comes up with these ridiculous schemes to get what he wants when there are always easier solutions available!");
						alan.Dialogue.Add("On top of that, he thinks way too large! He has these grandiose plans to become the next Fortune 500 company. It's not gonna happen. Sometimes you just have to face reality, otherwise you'll get lost in the clouds.");
						alan.Dialogue.Add("Between you and me, Junior Baby Intern, Paul has to die. I know you agree with me. They always say you gotta trim the fat, so to speak, and Paul has been looking pretty fat lately.");
						alan.Dialogue.Add("如 果 你 杀 了 保 罗 我 会 给 你 提 供 一 个 我 们 最 好 的 教 科 书 。 我 知 道 这 对 你 来 说 太 难 了 ， 但 是 这 是 一 个 小 的 ， 我 们 必 须 克 服 的 脂 肪 难 题 ， 以 使 它 能 继 续 在 {italics}艾 伦 的 教 科 书 商 场 {normal}中 取 得 成 功 。 ");
						alan.Dialogue.Add("Go do the deed. I won't be able to get close, but he won't be expecting it from you.");
						// Setting Talking keeps state 0 in the conversation, and the end check
						// below waits for it to go false.
						alan.Talking = true;
						player.playerState = Player.PlayerState.relaxedStanding;
					}
					// The update runs before the end check, so a conversation that finishes this
					// frame is wrapped up on the same frame.
					if (alan.Talking)
					{
					alan.UpdateInteraction();
					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					// The wrap-up sets state and timer back to 0, returns the player and the
					// chapter to normal play and sets sideQuestScenes to none. It then replaces
					// Alan's dialogue with one line that stays as his follow-up.
					if (!alan.Talking)
					{
						state = 0;
						timer = 0;
						player.playerState = Player.PlayerState.standing;

						game.CurrentChapter.state = Chapter.GameState.Game;
						game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
						alan.ClearDialogue();
						alan.Dialogue.Add("Is that fat pig dead yet?");
					}

				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			switch(state)
			{
				// Every state uses this default case: the world in camera space, then a
				// screen-space batch for the dialogue box.
				default:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
				game.CurrentChapter.DrawNPC(s);
				Chapter.effectsManager.DrawPoofs(s);
				player.Draw(s);

				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

				// alan is only set on Play's first frame, so the null check covers a Draw before
				// that, and the box shows only while he is talking.
				if (alan != null && alan.Talking)
					{
						alan.DrawDialogue(s, false);
					}
				
				s.End();
				break;
			}
		}
	}
}
