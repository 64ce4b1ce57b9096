/*
 * Plays the encounter before a fight. An NPC borrowed from SideQuestManager speaks as one
 * character, is then renamed, and speaks as another. Every frame, Play keeps SecondBoss floating
 * when it is a ScienceGuardian, then steps through three states driven by firstFrameOfTheState,
 * timer and the NPC's Talking flag. The end of state 2 and SkipCutscene perform the same handoff:
 * they stop the intro track, switch the map's music to robattofight, reset state and timer, return
 * to GameState.Game and make toBreakRoom usable. Draw layers the map, NPCs, poofs, both bosses and
 * the player, then the dialogue box and the state-0 black fade.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix {
	class ScienceAxisScene : Cutscene {

		/// <summary>
		/// Assigned on the first frame of state 0 and reused for both speakers.
		/// </summary>
		NPC randomNPC;
		public ScienceAxisScene( Game1 g, Camera cam, Player player) : base(g, cam, player) {
			allowedToSkip = true;
		}

		/// <summary>
		/// The current map must be an AxisOfScience, because the result of the as cast is
		/// dereferenced directly.
		/// </summary>
		public override void SkipCutscene() {

			state = 0;
			timer = 0;

			randomNPC.ClearDialogue();
			game.CurrentChapter.state = Chapter.GameState.Game;
			game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
			AxisOfScience.toBreakRoom.IsUseable = true;
			player.playerState = Player.PlayerState.standing;

			game.CurrentChapter.CurrentMap.enteringMap = false;
			Sound.StopTrack("robatto_intro", true);
			(game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.robattofight;
			game.CurrentChapter.CurrentMap.PlayBackgroundMusic();

		}

		public override void Play() {
			base.Play();


			// This runs before the switch, so the boss floats in every state, including while
			// dialogue is open.
			if (game.CurrentChapter.SecondBoss != null && game.CurrentChapter.SecondBoss is ScienceGuardian) (game.CurrentChapter.SecondBoss as ScienceGuardian).CutsceneFloat();


			switch( state) {

				case 0:

					if (firstFrameOfTheState) {
						Sound.PlayTrack("robatto_intro", true, "_play");
						player.FacingRight = true;
						randomNPC = game.SideQuestManager.randomNPC;
						randomNPC.Name = "Karin";
						randomNPC.displayName = "Karin";
						randomNPC.ClearDialogue();
						randomNPC.Dialogue.Add("Well well well, look who's here? Our little trespasser. Looks like you were right, sir.");

					}

					// The first line opens 60 ticks into state 0, after the fade has begun.
					if (timer == 60)
						randomNPC.Talking = true;

					player.CutsceneUpdate();

					if (randomNPC.Talking) randomNPC.UpdateInteraction();

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					FadeIn( 120);

					break;

				case 1:

					player.CutsceneUpdate();

					if (randomNPC.Talking) randomNPC.UpdateInteraction();

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					// The state advances once the first speaker's line is dismissed.
					if (!randomNPC.Talking) {
						state++;
						timer = 0;
					}

					break;

				case 2:

					if (firstFrameOfTheState) {

						// The same NPC object is renamed, so the dialogue box now shows the new
						// name without swapping NPCs.
						randomNPC.displayName = "Mr. Robatto";
						randomNPC.Name = "Mr. Robatto";

						randomNPC.ClearDialogue();

						randomNPC.Dialogue.Add("Greetings, student Daryl Whitelaw! It is a pleasure to see you again.");
						randomNPC.Dialogue.Add("Students without the proper documentation are not allowed inside restricted classroom areas. Uh-oh!");
						randomNPC.Dialogue.Add("Please remain still while punishment is inflicted for your actions. Do not let this affect our friendship!");

						randomNPC.Talking = true;

					}


					player.CutsceneUpdate();

					if (randomNPC.Talking) randomNPC.UpdateInteraction();

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					if (!randomNPC.Talking) {
						Sound.StopTrack("robatto_intro", true);
						(game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.robattofight;
						game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
						// state is reset to 0 rather than advanced, which leaves the scene ready
						// for another run.
						state = 0;
						timer = 0;
						game.CurrentChapter.state = Chapter.GameState.Game;
						game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
						AxisOfScience.toBreakRoom.IsUseable = true;
						player.playerState = Player.PlayerState.standing;

						game.CurrentChapter.CurrentMap.enteringMap = false;
					}

					break;

			}

		}




		public override void Draw( SpriteBatch s) {
            base.Draw(s);

			switch( state) {

				default:

					game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
					game.CurrentChapter.CurrentMap.Draw(s);

					game.CurrentChapter.DrawNPC(s);


					// Poofs and both bosses are drawn after the NPCs and before the player, so the
					// player appears on top.
					Chapter.effectsManager.DrawPoofs(s);
					if (game.CurrentChapter.CurrentBoss != null) {
						game.CurrentChapter.CurrentBoss.Draw(s);
					}

					if (game.CurrentChapter.SecondBoss != null) {
						game.CurrentChapter.SecondBoss.Draw(s);
					}

					player.Draw(s);



					s.End();


					game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

					// The dialogue box is drawn before the fade, so during state 0 the fade covers
					// it.
					if (randomNPC != null && randomNPC.Talking) randomNPC.DrawDialogue(s, false);

					if (state == 0) {
						DrawFade(s, 1); // full black, beginning cutscene fade
					}

					s.End();

					break;

			}

		}
	}
}
