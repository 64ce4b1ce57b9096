/*
 * Plays a pre-rendered video and then a scripted group conversation among six chapter-five NPCs,
 * ending by handing control back to gameplay. Play and Draw share the state field: state 0 loads
 * the video and places the camera and player, and Draw, not Play, moves to state 1 once the video
 * reports it is over and the timer is past 60. In state 1 only one speaker is updated at a time.
 * Whenever all six are silent and specialTimer has run out, talkingState steps to the next entry
 * of the script. Skipping and the last script step leave the same idle lines behind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Xml.Serialization;
namespace CynoNix {
	class ScroogeAppears : Cutscene {
		NPC jason;
		NPC claire;
		NPC steve;
		NPC ken;
		NPC scrooge;

		NPC janitor;

		/// <summary>
		/// Countdown, decremented once per Play call in state 1, that must reach zero before the
		/// script can advance. It starts at 120, so the first step waits after Jason's opening
		/// line, and step 7 sets it back to 120 so the rumble plays out before the next line.
		/// </summary>
		int specialTimer = 120;
		/// <summary>
		/// Script position in state 1: 0 until the opening line ends, then incremented each time
		/// everyone is silent and matched against 1 to 11 to queue the next speaker.
		/// </summary>
		int talkingState;

		AxisOfLiterature2 currentMap;
		/// <summary>
		/// Camera target created once with YScroll set and positioned in state 0; nothing moves it
		/// afterwards, so the camera holds still during the talk.
		/// </summary>
		GameObject camFollow;

		/// <summary>
		/// Created in LoadContent and disposed in UnloadContent; SkipCutscene checks it for null
		/// because a skip can come before LoadContent has run.
		/// </summary>
		VideoPlayer_Daryl videoPlayer;
		public ScroogeAppears(Game1 g, Camera cam, Player p) : base(g, cam, p){
			allowedToSkip = true;
			camFollow = new GameObject();
			camFollow.YScroll = true;
		}
		/// <summary>
		/// Stops the video and leaves every NPC with the same one-line idle dialogue as
		/// talkingState 11, then returns to gameplay. It uses all six NPC fields, which are only
		/// assigned on the first frame of state 0.
		/// </summary>
		public override void SkipCutscene() {
			base.SkipCutscene();
			if (videoPlayer != null) {
				videoPlayer.Stop();
			}
			jason.ClearDialogue();
			claire.ClearDialogue();
			ken.ClearDialogue();
			steve.ClearDialogue();
			scrooge.ClearDialogue();
			janitor.ClearDialogue();
			scrooge.Dialogue.Add("Bah! Ghosts!");
			jason.Dialogue.Add("Seeking the truth takes you to some strange places... but someone has to do it.");
			ken.Dialogue.Add("This is great footage. How'd you get in here, anyway?");
			steve.Dialogue.Add("W-what is going ON? What was that room? And that giant skull thing? Holy shit!");
			claire.Dialogue.Add("I sense much suffering and despair in your immediate future.");

			state = 0;
			timer = 0;
			game.CurrentChapter.state = Chapter.GameState.Game;
			// UnloadContent disposes the video player created in LoadContent.
			UnloadContent();
			player.playerState = Player.PlayerState.standing;
		}
		public override void LoadContent() {
			base.LoadContent();
			videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\ScroogeArrives");
		}
		public override void UnloadContent() {
			base.UnloadContent();
			videoPlayer.Dispose();
		}
		public override void Play() {
			base.Play();
			Chapter.effectsManager.Update();
			switch(state) {
				case 0:
				// Runs once: loads the video, looks up the NPCs by key in ChapterFive's table, and
				// moves Scrooge, Jason and Ken onto the current map so DrawNPC shows them here.
				if(firstFrameOfTheState) {
					LoadContent();
					janitor = game.ChapterFive.NPCs["The Janitor"];
					claire = game.ChapterFive.NPCs["Claire"];
					jason = game.ChapterFive.NPCs["Jason"];
					ken = game.ChapterFive.NPCs["Ken"];
					scrooge = game.ChapterFive.NPCs["Scrooge"];
					steve = game.ChapterFive.NPCs["Steve"];
					scrooge.MapName = game.CurrentChapter.CurrentMap.MapName;
					jason.MapName = game.CurrentChapter.CurrentMap.MapName;
					ken.MapName = game.CurrentChapter.CurrentMap.MapName;
					// StartVideo receives state and timer by reference, so the video player may
					// change them; the step to state 1 itself is made in Draw.
					videoPlayer.StartVideo(ref state, ref timer, true);
					camFollow.PositionX = 1330;
					camFollow.PositionY = 638;
					// Snapping the camera to (1330, 638) makes the first frame drawn after the
					// video already framed, with no pan.
					game.Camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);

					player.ResetStatus();
					player.FacingRight = false;
					player.Position = new Vector2(1289, 417);
					player.UpdatePosition();
					player.playerState = Player.PlayerState.relaxedStanding;
				}
				break;
				case 1:
				// Jason opens the talk while talkingState is still 0, so the scripted steps below
				// only start once his line ends and specialTimer has reached zero.
				if(firstFrameOfTheState) {
					jason.ClearDialogue();
					jason.Dialogue.Add("You really gotta stop shooting before we see what's on the other side, Ebenezer.");
					jason.Talking = true;
					

				}
				player.CutsceneUpdate();
				camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

				// Only the first talking NPC in this fixed order receives input, so a single
				// dialogue box advances per frame even if several flags are set.
				if(janitor.Talking) { janitor.UpdateInteraction(); } else if(claire.Talking) { claire.UpdateInteraction(); } else if(jason.Talking) { jason.UpdateInteraction(); } else if(ken.Talking) {
					ken.UpdateInteraction();
				} else if(steve.Talking) { steve.UpdateInteraction(); } else if(scrooge.Talking) {
					scrooge.UpdateInteraction();
				}


				if(specialTimer > 0) { specialTimer--; }

				// Everyone silent plus an expired timer means the previous step is done: every
				// queue is cleared, then talkingState advances and the matching step starts.
				// Example: step 7 only shakes the camera and sets specialTimer to 120, with nobody
				// talking, so step 8 begins 120 Play calls later.
				if(!scrooge.Talking && !steve.Talking && !ken.Talking && !claire.Talking && !jason.Talking && !janitor.Talking && specialTimer <= 0) {
					jason.ClearDialogue();
					claire.ClearDialogue();
					ken.ClearDialogue();
					steve.ClearDialogue();
					scrooge.ClearDialogue();
					janitor.ClearDialogue();
					talkingState++;
					if(talkingState == 1) {
						scrooge.Talking = true;
						scrooge.Dialogue.Add("Bah! There aren't any ghosts here!");
						scrooge.Dialogue.Add("Miss Claire! You told us you sensed a presence deep in the school. What happened?");
					}
					if(talkingState == 2) {
						claire.Dialogue.Add("It would appear that my time spent controlling this boy has bound me to him in some... transparanormal way.");
						claire.Talking = true;
					}
					if(talkingState == 3) {
						janitor.Dialogue.Add("Ghost kids! You got the ghost kids with you! They'll get you out! This is great!");
						janitor.Talking = true;

					}
					if(talkingState == 4) {
						scrooge.Dialogue.Add("You're getting rusty, Miss Claire. And Ken, your magic portal needs work! I'm missing my handkerchief. I had it in my pocket before we left.");
						scrooge.Talking = true;
					}
					if(talkingState == 5) {
						ken.Dialogue.Add("...");
						ken.Talking = true;
					}
					if(talkingState == 6) {
						jason.Dialogue.Add("At least there's a giant skull machine, bro. This is gonna put our ratings through the roof!");
						jason.Talking = true;
					}
					if(talkingState == 7) {
						Sound.PlayGlobalSoundEvent("cutscene_map_rumble");
						game.Camera.ShakeCamera(60, 4f); specialTimer = 120;

					}
					if(talkingState == 8) {
						janitor.Dialogue.Add("Woah-- There's another shake! I gotta check this out...");
						janitor.Dialogue.Add("...");
						janitor.Dialogue.Add("... ...");
						janitor.Dialogue.Add("Sweet Jesus! The whole school's messed up! Goddamn!");
						janitor.Dialogue.Add("Oh man... This is creepy, Daryl... You're lucky you get to die there instead of here.");
						janitor.Talking = true;
					}
					if(talkingState == 9) {
						jason.Dialogue.Add("毛 骨 悚 然 ？ 什 么 ？ 在 学 校 发 生 了 一 些 {italics}邪 恶 的 {normal}事 情 ？ 肯 定 是 鬼 ， 毫 无 疑 问 。 我 们 得 回 去 ！ 想 想 评 级 ， 埃 比 尼 泽 ！ ");
						jason.Talking = true;
					}
					if(talkingState == 10) {
						scrooge.Dialogue.Add("Ratings! Humbug! There are ghosts that need eliminating.");
						scrooge.Talking = true;
					}
					// Last step: the idle lines set here stay with the NPCs after the cutscene,
					// state and timer go back to 0, and control returns to gameplay.
					if(talkingState == 11) {
						scrooge.Dialogue.Add("Bah! Ghosts!");
						jason.Dialogue.Add("Seeking the truth takes you to some strange places... but someone has to do it.");
						ken.Dialogue.Add("This is great footage. How'd you get in here, anyway?");
						steve.Dialogue.Add("W-what is going ON? What was that room? And that giant skull thing? Holy shit!");
						claire.Dialogue.Add("I sense much suffering and despair in your immediate future.");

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
		public override void Draw(SpriteBatch s) {
			base.Draw(s);
			// State 0 draws only a white screen with the video over it; every other state draws
			// the map, NPCs and player with the world transform, then dialogue boxes in screen
			// space.
			switch(state) {
				case 0:
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
				s.End();
				if(videoPlayer != null) {
					bool playOver = videoPlayer.DrawVideo(s, camera);
					// The state advance happens here, when the video reports it is over and more
					// than 60 timer ticks have passed since the last reset.
					if(playOver && timer > 60) {
						state++;
						timer = 0;
					}
				} else {
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
					s.End();
				}
				break;
				case 1:
				// Any later state falls into the same scene drawing as state 1.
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
				// The null checks cover frames before the NPCs have been looked up.
				if(janitor != null && janitor.Talking) { janitor.DrawDialogue(s, false); }
				if(scrooge != null && scrooge.Talking) { scrooge.DrawDialogue(s, false); }
				if(jason != null && jason.Talking) { jason.DrawDialogue(s, false); }
				if(claire != null && claire.Talking) { claire.DrawDialogue(s, false); }
				if(ken != null && ken.Talking) { ken.DrawDialogue(s, false); }
				if(steve != null && steve.Talking) { steve.DrawDialogue(s, false); }
				s.End();
				break;
			}

		}
	}
}
