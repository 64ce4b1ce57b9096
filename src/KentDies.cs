/*
 * Plays a short exchange between the janitor and a dying principal, then a video, and finally
 * leaves both characters posed with follow-up dialogue. State 0 sets up the scene, waits 10 timer
 * ticks, then alternates speakers by talkingState, returning early while anyone talks; step 4
 * starts the video. Draw moves to state 1 when the video reports it is over and more than 600
 * ticks have passed, and state 1 repositions the janitor and player, sets their lines and returns
 * control. SkipCutscene applies the same end result directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;
using System.Xml.Serialization;
namespace CynoNix {
	class KentDies : Cutscene {

		/// <summary>
		/// Created in LoadContent and disposed in UnloadContent; SkipCutscene checks it for null in
		/// case a skip comes first.
		/// </summary>
		VideoPlayer_Daryl videoPlayer;
		NPC janitor;
		/// <summary>
		/// SideQuestManager's randomNPC, renamed in state 0 to speak as the principal with the
		/// Dying face.
		/// </summary>
		NPC kent;
		/// <summary>
		/// 0 until the janitor's opening lines end; steps 1 to 3 each queue a single line, and step
		/// 4 starts the video.
		/// </summary>
		int talkingState;
		public KentDies(Game1 g, Camera cam, Player player) : base(g, cam, player) { allowedToSkip = true; }
		/// <summary>
		/// Mirrors state 1 so that skipping and watching end the same way; it uses janitor, which
		/// is only assigned on the first frame of state 0.
		/// </summary>
		public override void SkipCutscene() {
			base.SkipCutscene();
			if(videoPlayer != null) { videoPlayer.Stop(); }
			game.CurrentChapter.state = Chapter.GameState.Game;
			player.playerState = Player.PlayerState.standing;
			janitor.PositionX = 660;
			janitor.PositionY = 273;
			janitor.UpdateRecAndPosition();
			janitor.FacingRight = true;
			janitor.ClearDialogue();
			janitor.Dialogue.Add("Hey, I was kinda right, wasn't I, Daryl? I knew these bastards were behind all this! Guess I just didn't know that one of them wasn't as big a bastard as the other. Sucks Kent had to die...");
			janitor.Dialogue.Add("Listen, kid... you know I got your back, but I'm no match for anything up there. Hell, I ought to just leave right now since it turns out the last two months of my life have been a complete joke...");
			janitor.Dialogue.Add("The fact is, me finally leavin' this school don't mean a damn thing if you don't stop whatever's goin' on up there. I'm gonna take care of Kent, here... so be careful, alright kid? The world's countin' on ya.");
			janitor.randomDialogue.Add(new List<string>() { "Use that magic book and give'm hell, kid. Don't forget to use The Cleaner." });
			player.FacingRight = true;
			player.PositionX = 546;
			player.UpdatePosition();
			game.Camera.SetCenterInstantly(player);
			timer = 0;
			UnloadContent();
		}
		public override void LoadContent() {
			base.LoadContent();
			videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\KentDies");
		}
		public override void UnloadContent() {
			base.UnloadContent();
			videoPlayer.Dispose();
		}
		public override void Play() {
			base.Play();
			// The camera follows the player every frame, including while the video plays.
			camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
			switch(state) {
				case 0:
				if(firstFrameOfTheState) {
					janitor = game.CurrentChapter.NPCs["The Janitor"];
					kent = game.SideQuestManager.randomNPC;
					kent.Name = "Principal Hangerman";
					kent.displayName = "Principal Hangerman";
					kent.CurrentDialogueFace = "Dying";
					// The janitor is placed on Library Two at (30, 288), and the player starts at
					// x -90, to his left.
					janitor.MapName = "Library Two";
					janitor.PositionX = 30;
					janitor.PositionY = 288;
					janitor.UpdateRecAndPosition();
					janitor.FacingRight = true;
					janitor.ClearDialogue();
					janitor.Dialogue.Add("-- !");
					janitor.Dialogue.Add("Sunuvabitch! Looks like Kent's been KO'd... don't get too close to'm Daryl, he might have some magic book too.");
					player.PositionX = -90;
					player.FacingRight = true;
					player.UpdatePosition();
					LoadContent();
					Game1.g.Player.UnlockCharacterBio("Principal Hangerman");
				}
				// The janitor starts talking at timer 10; the return below freezes the script for
				// those first 10 ticks, and Draw covers the first 2 with black.
				if(timer == 10) { janitor.Talking = true; }
				if(timer < 10) { return; }
				if(janitor.Talking) { janitor.UpdateInteraction(); }
				if(kent.Talking) { kent.UpdateInteraction(); }
				// Returning while either talks holds talkingState until both are silent; each step
				// then returns right after starting its line, so one step runs per finished line.
				if(janitor.Talking || kent.Talking) { return; }
				janitor.ClearDialogue();
				kent.ClearDialogue();
				talkingState++;
				if(talkingState == 1) { kent.ClearDialogue();
				kent.Dialogue.Add("...the book... it's too late.");
				kent.Talking = true;
				return; }
				if(talkingState == 2) { janitor.ClearDialogue();
				janitor.Dialogue.Add("Too late? Everyone but me and Daryl are missin' and the whole goddamn school already looks like Hell is payin' a visit. I'm gonna kick your ass if you die before we get some explanation.");
				janitor.Talking = true;
				return; }
				if(talkingState == 3) { kent.ClearDialogue();
				kent.Dialogue.Add("I will tell you everything... but... could you at least come a little closer? I'm very... broken at the moment.");
				kent.Talking = true;
				return; }
				if(talkingState == 4) {
					Sound.StopAllAmbience();
					// StartVideo receives state and timer by reference; the move to state 1 is
					// made in Draw once playback is over.
					videoPlayer.StartVideo(ref state, ref timer, true);
				}
				break;
				case 1:
				// Ends the cutscene: control returns to gameplay and the janitor gets three lines
				// plus a random-dialogue entry for later talks.
				game.CurrentChapter.state = Chapter.GameState.Game;
				player.playerState = Player.PlayerState.standing;
				janitor.PositionX = 660;
				janitor.PositionY = 273;
				janitor.UpdateRecAndPosition();
				janitor.FacingRight = true;
				janitor.ClearDialogue();
				janitor.Dialogue.Add("Hey, I was kinda right, wasn't I, Daryl? I knew these bastards were behind all this! Guess I just didn't know that one of them wasn't as big a bastard as the other. Sucks Kent had to die...");
				janitor.Dialogue.Add("Listen, kid... you know I got your back, but I'm no match for anything up there. Hell, I ought to just leave right now since it turns out the last two months of my life have been a complete joke...");
				janitor.Dialogue.Add("The fact is, me finally leavin' this school don't mean a damn thing if you don't stop whatever's goin' on up there. I'm gonna take care of Kent, here... so be careful, alright kid? The world's countin' on ya.");
				janitor.randomDialogue.Add(new List<string>() { "Use that magic book and give'm hell, kid. Don't forget to use The Cleaner." });
				player.FacingRight = true;
				player.PositionX = 546;
				player.UpdatePosition();
				// Snaps the camera to the player's new x of 546 so there is no pan after the
				// video.
				game.Camera.SetCenterInstantly(player);
				timer = 0;
				UnloadContent();
				break;
			}
		}

		public override void Draw(SpriteBatch s) {
			base.Draw(s);
			switch(state) {
				case 0:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);
				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

				if(janitor != null && janitor.Talking) { janitor.DrawDialogue(s, false); }
				if(kent != null && kent.Talking) { kent.DrawDialogue(s, false); }

				// The black overlay for the first 2 ticks hides the scene before its first-frame
				// setup has been drawn.
				if(state == 0 && timer < 2) {
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
				}
				s.End();
				if(videoPlayer != null) {
					bool playOver = videoPlayer.DrawVideo(s, camera);
					// A finished video alone is not enough; more than 600 ticks must also have
					// passed since the timer was last reset.
					if(playOver && timer > 600) {
						state++;
						timer = 0;
					}
				}
				break;
				case 2:
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				// The black fill uses the virtual resolution height rather than a fixed 720.
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.Black);
				s.End();
				break;
			}
		}
	}
}
