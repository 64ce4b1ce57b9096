/*
 * Runs a scripted scene in which the player walks right, the camera pans to an instructor
 * lecturing two juniors, and the player then hides and is spotted. Play moves through an integer
 * state machine one frame at a time. Each case sets up dialogue on its first frame, calls
 * NPC.UpdateInteraction while Talking is true, and then increments state and zeroes timer once the
 * speaker finishes or a position or time threshold is met. camFollow is a free camera target
 * shared across states, so the camera can leave the player and later return to the lecture spot.
 * The last state and SkipCutscene leave the world in the same condition: post-lecture dialogue in
 * place, juniors facing right and gameplay restored.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix {
	/// <summary>
	/// The camera alternates between following the player and following camFollow, depending on the
	/// state.
	/// </summary>
	class PortalRepairInstructorScene : Cutscene {

		/// <summary>
		/// Camera target detached from the player. State 2 slides it right by 10 per frame up to x
		/// 2194, and states 6 and 9 snap the camera back to it.
		/// </summary>
		GameObject camFollow;

		/// <summary>
		/// Both NPC fields stay null until the first frame of state 0 assigns them, which is why
		/// Draw null-checks them.
		/// </summary>
		NPC janitor;
		NPC portalRepairman;

		public PortalRepairInstructorScene(Game1 g, Camera cam, Player player) : base(g, cam, player) {

			camFollow = new GameObject();

			// The scene starts fully faded so that state 0 can fade in from black.
			alpha = 1;

			allowedToSkip = true;
		}

		/// <summary>
		/// Repeats the ending of state 9 so that a skipped run and a watched run leave the same
		/// dialogue, facings and game state. It also places the player at x 464, the spot state 4
		/// walks him to.
		/// </summary>
		public override void SkipCutscene() {
			base.SkipCutscene();

			// Dialogue is cleared before lines are added, so a second skip or replay does not
			// stack duplicate lines.
			game.CurrentChapter.NPCs["Portal Repair Junior One"].ClearDialogue();
			game.CurrentChapter.NPCs["Portal Repair Junior Two"].ClearDialogue();

			game.CurrentChapter.NPCs["Portal Repair Junior One"].Dialogue.Add("So you're the guy helping repair the rifts, huh? Wow! Can I have your autograph?");
			game.CurrentChapter.NPCs["Portal Repair Junior Two"].Dialogue.Add("How'd you like the lesson I just gave? Pretty good right?");
			game.CurrentChapter.NPCs["Portal Repair Junior Two"].Dialogue.Add("Wait... I think it was me that gave it. Or was I one of the guys listening? Hmm...");

			portalRepairman.ClearDialogue();
			portalRepairman.Dialogue.Add("I hope you didn't overhear too much of that. You might help us out, but you don't have the security clearance for what we were just talking about.");

			game.CurrentChapter.NPCs["Portal Repair Junior One"].FacingRight = true;
			game.CurrentChapter.NPCs["Portal Repair Junior Two"].FacingRight = true;

			// UpdatePosition is called after PositionX is changed so the new x takes effect before
			// gameplay resumes.
			player.PositionX = 464;
			player.UpdatePosition();

			// Resetting state and timer lets a later run of this scene begin again at state 0.
			state = 0;
			timer = 0;

			game.CurrentChapter.state = Chapter.GameState.Game;
			player.playerState = Player.PlayerState.standing;

			// Setting leavingMapTimer one past maxMapFadeTime and clearing enteringMap puts the
			// map's transition counters outside their fade range as control returns.
			game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
			game.CurrentChapter.CurrentMap.enteringMap = false;

		}

		/// <summary>
		/// Runs one frame of the scene. States only ever advance by state++ with timer reset to 0,
		/// and each case owns its own camera target.
		/// </summary>
		public override void Play() {
			base.Play();

			switch (state) {

				case 0:

					if (firstFrameOfTheState) {

						// The janitor is whatever NPC SideQuestManager.randomNPC holds, and both
						// its Name and displayName are overwritten, so that NPC appears as the
						// janitor from here on.
						portalRepairman = game.CurrentChapter.NPCs["Portal Repair Instructor"];
						janitor = game.SideQuestManager.randomNPC;

						janitor.Name = "The Janitor";
						janitor.displayName = "The Janitor";

					}

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					player.CutsceneWalk(new Vector2(3, 0));

					FadeIn( 120);

					break;

				case 1:

					player.CutsceneWalk(new Vector2(3, 0));
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					// Passing x 150 ends the walk-in and starts the instructor's first line.
					if (player.PositionX > 150) {
						state++;
						timer = 0;
					}

					break;

				// The player keeps walking with the camera on him until x 370. From then on,
				// camFollow starts from his centre and slides right 10 per frame toward 2194. For
				// example, starting from 400, the slide takes about 180 frames.
				case 2:

					// Instructor Explains the Guidelines

					if (firstFrameOfTheState) {

						portalRepairman.ClearDialogue();
						portalRepairman.Dialogue.Add("Alright listen up, juniors. It's education time.");
						portalRepairman.Talking = true;
					}

					portalRepairman.UpdateInteraction();

					if (player.PositionX < 370) {

						// camFollow is kept on the player's centre while he walks, so the later
						// pan begins where the camera already is.
						camFollow.PositionX = player.VitalRec.Center.X;

						player.CutsceneWalk( new Vector2(3, 0));
						camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					} else {

						player.playerState = Player.PlayerState.relaxedStanding;

						// Capping at 2194 makes this the lecture view that states 3, 6 and 9
						// reuse.
						if (camFollow.PositionX < 2194) {
							camFollow.PositionX += 10;
						}

						camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

					}

					// Both conditions are required, so a quickly dismissed line still waits for
					// the pan to finish, and a finished pan still waits for the line.
					if (!portalRepairman.Talking && camFollow.PositionX >= 2194) {
						state++;
						timer = 0;
					}

					break;

				case 3:

					if (firstFrameOfTheState) {

						portalRepairman.ClearDialogue();
						portalRepairman.Dialogue.Add("Remember the Number One Rule: no questions or comments allowed. Otherwise we'll get all confused about who's talking.");
						portalRepairman.Talking = true;
					}

					portalRepairman.UpdateInteraction();

					camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

					if (!portalRepairman.Talking) {
						state++;
						timer = 0;
					}

					break;

				// The janitor's line starts at tick 15, when the camera moves back to the player's
				// centre. After the line ends and more than 60 ticks have passed, the player walks
				// to x 464 and then relaxes.
				case 4:

					if (firstFrameOfTheState) {

						janitor.ClearDialogue();
						janitor.Dialogue.Add("Quick, Daryl! Hide!");

					}

					// An equality test fires once only, so Talking is not re-armed after the line
					// is dismissed.
					if (timer == 15) {
						camFollow.PositionX = player.VitalRec.Center.X;
						janitor.Talking = true;
					}

					if (timer > 15) {
						janitor.UpdateInteraction();
						camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
					}

					// Both the closed dialogue and timer > 60 are required. The timer check stops
					// this from passing during ticks 0 to 15, before Talking has been set.
					if (!janitor.Talking && timer > 60) {

						if (player.PositionX < 464) {

							player.CutsceneWalk(new Vector2(3, 0));

						} else {
							state++;
							timer = 0;

							player.playerState = Player.PlayerState.relaxedStanding;

						}

					}

					break;


				case 5:

					// A pause of just over 60 ticks before the lecture resumes.
					if (timer > 60) {
						state++;
						timer = 0;
					}

					break;

				case 6:

					// Portal Repair Man teaches the cronies

					if (firstFrameOfTheState) {
						
						// The camera is placed instantly rather than panned, because it was last
						// centred on the player.
						camFollow.PositionX = 2194;
						camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);

						portalRepairman.ClearDialogue();

						portalRepairman.Dialogue.Add("Welcome to Lab Crony Orientation, Juniors. I hope you enjoyed the brief tour of the premises.");
						portalRepairman.Dialogue.Add("Today we will be discussing the Axis Machines and their purpose. This is vital information for all cronies as one day you may be called on to repair or check in on one.");
						portalRepairman.Dialogue.Add("The Axis Machines were constructed during Phase Zero at the center of every classroom. They are responsible for the world you see around you right now. Make no mistake, this is no simulation. Everything is quite real, artificially created though it may be.");
						portalRepairman.Dialogue.Add("The Machines were created with the purpose of absorbing the knowledge of the hosts that are inside of it, compiling that knowledge, and uploading it to a giant knowledge bank. The side effect of creating an entirely new dimension around itself was not intended, but a happy accident.");
						portalRepairman.Dialogue.Add("The dimension it creates is heavily influenced by the knowledge it absorbs, and we've found quite recently that they actually become self sustaining at a certain point!");
						portalRepairman.Dialogue.Add("将 一 台 轴 线 机 器 想 象 成 一 个 靠 知 识 运 作 的 巨 大 引 擎 。 它 需 要 知 识 才 能 运 行 ， 但 是 在 运 行 高 峰 的 时 候 ， 它 也 可 以 在 周 围 以 全 新 宇 宙 的 形 式 {italics}创 造 出 {normal}新 的 知 识 。 ");
						portalRepairman.Dialogue.Add("It can then, in turn, absorb the new events happening around it, creating an endless knowledge absorbtion and creation cycle that captures infinite knowledge! It is really quite something.");
						portalRepairman.Dialogue.Add("This theory was confirmed when we found the Music host had escaped. No host, but the machine continued to operate. Fascinating.");
						portalRepairman.Dialogue.Add("As you can probably tell, the software is all very new and somewhat unstable. In fact, there have been holes being torn in the classroom dimensions left and right, but we have a guy on it.");
						portalRepairman.Dialogue.Add("From what I hear he even has a strange new assistant in orange bellbottoms that helps him out.");
						portalRepairman.Dialogue.Add("Hmm, in fact, I think that's him over there.");

						portalRepairman.Talking = true;
					}

					portalRepairman.UpdateInteraction();
					camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

					// Junior One turns as the lecture ends. Junior Two turns five ticks into state
					// 7, so the two turns are staggered.
					if (!portalRepairman.Talking) {
						game.CurrentChapter.NPCs["Portal Repair Junior One"].FacingRight = false;
						state++;
						timer = 0;
					}

					break;

				// Timeline: tick 5 turns Junior Two, tick 30 hands the camera back to the player,
				// and tick 60 starts the line. The state exits after tick 60 once the line closes.
				case 7:

					if (firstFrameOfTheState) {
						portalRepairman.ClearDialogue();
						portalRepairman.Dialogue.Add("Hey kid! Thanks for all the help recently! You're a life saver!");
					}

					if (timer == 5) {
						game.CurrentChapter.NPCs["Portal Repair Junior Two"].FacingRight = false;
					}

					if (timer >= 30)
						camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					if (timer == 60)
						portalRepairman.Talking = true;					

					if (portalRepairman.Talking) portalRepairman.UpdateInteraction();

					// Talking is false until tick 60, so without the timer check this state would
					// exit on its first frames.
					if (timer > 60 && !portalRepairman.Talking) {
						state++;
						timer = 0;
					}

					break;

				case 8:

					if (firstFrameOfTheState) {
						janitor.ClearDialogue();
						janitor.Dialogue.Add("...");
						janitor.Dialogue.Add("I'm gonna kick your ass when you get back here, boy.");
					}

					// The janitor's two lines start after a 60-tick beat. UpdateInteraction only
					// runs from tick 61, after Talking is set.
					if (timer == 60)
						janitor.Talking = true;
					else if (timer > 60) janitor.UpdateInteraction();

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

					if (!janitor.Talking && timer > 60) {
						state++;
						timer = 0;

						// The juniors turn back toward the instructor before the lecture
						// continues.
						game.CurrentChapter.NPCs["Portal Repair Junior One"].FacingRight = true;
						game.CurrentChapter.NPCs["Portal Repair Junior Two"].FacingRight = true;
					}

					break;

				case 9:

					if (firstFrameOfTheState) {
						portalRepairman.ClearDialogue();
						portalRepairman.Dialogue.Add("Anyway, that's a quick overview of the Axis Machines and how they do it. There's a lot of weird stuff around here, but it's all part of the plan.");
						portalRepairman.Dialogue.Add("Don't worry about all the weird shit crawling around or anyone getting in that shouldn't be here, the Honor Students are here to protect the classroom and Axis and make sure nothing gets out of hand. This job is perfectly safe.");
						portalRepairman.Dialogue.Add("Yeah, some of the hosts must have really crazy imaginations for some of this stuff to exist.");
						portalRepairman.Dialogue.Add("Speaking of the Honor Students, I suppose we'll move on to our next topic and I'll explain exactly what--");
						portalRepairman.Dialogue.Add("Excuse me, sir. Before we move on, could you explain what the \"hosts\" are that you keep mentioning?");
						portalRepairman.Dialogue.Add("...");
						portalRepairman.Dialogue.Add("Wait. Was that you or me?");
						portalRepairman.Dialogue.Add("I'm not sure. I don't know who's talking anymore.");
						portalRepairman.Dialogue.Add("Wait, did I just answer my own question?");
						portalRepairman.Dialogue.Add("Damnit, that's why I said remember the Number One Rule: No questions!");
						portalRepairman.Dialogue.Add("Or maybe that was you that said that? I can't tell.");
						portalRepairman.Dialogue.Add("Alright, this is all very confusing now. Let's just all stand here and not say anything for a while until it's less confusing");
					}

					// camFollow still holds x 2194 from state 6, because states 7 and 8 followed
					// the player, so this snaps the view back to the lecture.
					if (timer == 25) {
						camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
						portalRepairman.Talking = true;
					}
					else if (timer > 25) {
						portalRepairman.UpdateInteraction();
						camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
					}

					// On finishing, state becomes 10, which Play has no case for, so Play does
					// nothing further. The chapter returns to GameState.Game with the post-scene
					// lines loaded for normal conversation.
					if (!portalRepairman.Talking && timer > 25) {

						game.CurrentChapter.NPCs["Portal Repair Junior One"].ClearDialogue();
						game.CurrentChapter.NPCs["Portal Repair Junior Two"].ClearDialogue();

						game.CurrentChapter.NPCs["Portal Repair Junior One"].Dialogue.Add("So you're the guy helping repair the rifts, huh? Wow! Can I have your autograph?");
						game.CurrentChapter.NPCs["Portal Repair Junior Two"].Dialogue.Add("How'd you like the lesson I just gave? Pretty good right?");
						game.CurrentChapter.NPCs["Portal Repair Junior Two"].Dialogue.Add("Wait... I think it was me that gave it. Or was I one of the guys listening? Hmm...");

						portalRepairman.ClearDialogue();
						portalRepairman.Dialogue.Add("I hope you didn't overhear too much of that. You might help us out, but you don't have the security clearance for what we were just talking about.");

						state++;
						timer = 0;

						game.CurrentChapter.state = Chapter.GameState.Game;
						player.playerState = Player.PlayerState.standing;

						game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
						game.CurrentChapter.CurrentMap.enteringMap = false;

					}



					break;

			}


		}

		/// <summary>
		/// Only a default case exists, so every state draws the same layers.
		/// </summary>
		public override void Draw(SpriteBatch s) {
			base.Draw(s);

			switch (state) {

				default:

					// Layers are ordered as background and parallax, then a world-space batch
					// using camera.Transform, then foreground, then a screen-space batch using
					// StaticTransform for the fade and dialogue box.
					game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
					game.CurrentChapter.CurrentMap.Draw(s);

					game.CurrentChapter.DrawNPC(s);


					player.Draw(s);


					s.End();


					game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

					if (state == 0) {
						DrawFade(s, 1); // full black, beginning cutscene fade
					}

					// When both speakers have Talking set, only the janitor's box is drawn.
					if (janitor != null && janitor.Talking) janitor.DrawDialogue(s, false);
					else if (portalRepairman != null && portalRepairman.Talking)
						portalRepairman.DrawDialogue(s, false);

					s.End();

					break;

			}

		}

	}

}
