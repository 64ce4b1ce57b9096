/*
 * Plays the defeat sequence. State 0 silences all audio, stops the player's skills, loads the
 * video and ends the boss fight, then holds a black screen for 180 ticks. State 1 starts the
 * video. Draw moves the scene to state 2 once DrawVideo returns true and more than 60 ticks have
 * passed. State 2 unloads the video, sets paranormalClubChanged and forces a move to the
 * Paranormal Club map. SkipCutscene performs the same ending, stops the video if one was created,
 * and also clears currentScene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
	class DefeatedByRobatto : Cutscene {

		/// <summary>
		/// Created by LoadContent and disposed by UnloadContent. It is null until state 0 first
		/// runs.
		/// </summary>
		VideoPlayer_Daryl videoPlayer;

		public DefeatedByRobatto(Game1 g, Camera cam, Player player) : base(g, cam, player) {
			allowedToSkip = true;
		}


		public override void SkipCutscene() {
			base.SkipCutscene();

			// The skip can arrive before LoadContent has run, so the player is only stopped when
			// it exists.
			if (videoPlayer != null)
				videoPlayer.Stop();

			game.ChapterThree.ChapterBooleans["paranormalClubChanged"] = true;

			game.CurrentChapter.currentScene = null;
			timer = 0;

			UnloadContent();

			// The portal's coordinates are zero and it has no door, so only its destination name
			// and the TITSRoom.ToUpstairs entry decide where the player lands.
			game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "Paranormal Club", Portal.DoorType.none), TITSRoom.ToUpstairs);
			game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
			game.CurrentChapter.CurrentMap.enteringMap = false;
		}

		public override void LoadContent() {
			base.LoadContent();

			videoPlayer = new VideoPlayer_Daryl( Cutscene.content, @"Cutscenes\RobattoKillsDaryl");
		}

		public override void UnloadContent() {
			base.UnloadContent();

			videoPlayer.Dispose();
		}


		public override void Play() {
			base.Play();

			camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

			switch (state) {

				case 0:

					if (firstFrameOfTheState) {
						Sound.StopAllMusic();
						Sound.StopAllAmbience();
						(game.CurrentChapter.CurrentMap as AxisOfScience).currentBackgroundMusic = Sound.MusicNames.none;
						Sound.StopAllSoundEffects();
						player.StopSkills(true);
						LoadContent();
						player.StopSound();

						// Clearing both bosses and BossFight ends the fight state before the video
						// plays.
						game.CurrentChapter.BossFight = false;
						game.CurrentChapter.CurrentBoss = null;
						game.CurrentChapter.SecondBoss = null;

					}

					if (timer > 180) {
						state++;
						timer = 0;
					}

					break;

				case 1:

					if (firstFrameOfTheState)
						videoPlayer.StartVideo(ref state, ref timer, true);

					break;

				case 2:

					if (firstFrameOfTheState) {
						UnloadContent();

						game.ChapterThree.ChapterBooleans["paranormalClubChanged"] = true;

						game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "Paranormal Club", Portal.DoorType.none), TITSRoom.ToUpstairs);
						game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
						game.CurrentChapter.CurrentMap.enteringMap = false;

					}
					break;


			}

		}

		public override void Draw(SpriteBatch s) {
			base.Draw(s);

			switch( state) {

				default:
					break;

				case 0:
				case 2:

					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					// A 1280-wide rectangle spanning the virtual height covers the screen in black
					// during the wait and the map change.
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Game1.backgroundBlack);
					s.End();
					break;

				case 1:
					if (videoPlayer != null) {
						// The state advance from 1 to 2 happens here in Draw, not in Play. It
						// needs DrawVideo to return true and more than 60 ticks in state 1.
						if (timer > 1 && videoPlayer.DrawVideo(s, camera)) {
							if (timer > 60) {
								state++;
								timer = 0;
							}
						}
					}
					break;

			}


		}


	}


}
