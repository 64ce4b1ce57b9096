/*
 * Moves a boss fight into its second phase. The screen starts white, the second boss is spawned
 * and drops in, a title card with two name images slides across, and then the fight resumes. Play
 * keeps the effects and the first-phase boss animating on every tick except while the title card
 * is shown. Each state waits on the timer or on a boss call returning true. The last state puts
 * the chapter back into gameplay and resets state and timer to 0. Draw paints the map, both bosses
 * and the player, then adds the white screen, the white fade or the title card depending on the
 * state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	class IGFDemoTImeKnightPhaseTwoStarts : Cutscene
	{
		NPC randomNPC;
		int timeWordsHangInCenter = 100;
		bool drawTitle = false;
		float gorillaWordPositionX;
		float timWordPositionX;
		public IGFDemoTImeKnightPhaseTwoStarts(Game1 g, Camera cam, Player player) : base(g, cam, player)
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
			switch(state)
			{
				default:
					base.Play();
					break;
			}
			// Effects and the first boss freeze while the title is drawn. The cast expects
			// CurrentBoss to be a TimeKnightPhaseOne.
			if(!drawTitle)
			{
				Chapter.effectsManager.Update();
				TimeKnightPhaseOne time = game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne;
				time.Updateanimations();
			}
			switch (state)
			{
				#region First frame loading stuff and starting the player walking in.
				case 0:
					if (firstFrameOfTheState)
					{
						player.FacingRight = true;
						// Expects the current map to be a BossDesert3, which spawns the second
						// boss. The flag records that phase one is beaten.
						BossDesert3 map = game.CurrentChapter.CurrentMap as BossDesert3;
						map.SpawnSecondBoss();
						game.ChapterFour.ChapterBooleans["beatPhaseOne"] = true;
						player.PositionX = 500;
						game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.time_knight_march;
						game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
						player.UpdatePosition();
					}
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					player.CutsceneUpdate();
					// Draw keeps the screen solid white in this state, so the setup above stays
					// hidden until the timer passes 90.
					if (timer > 90)
					{
						state++;
						timer = 0;
					}
					break;
				#endregion

				#region Fading back in.
				case 1:
					FadeIn(45f);
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					player.CutsceneUpdate();
					break;
				#endregion

				#region Timeknight lands
				case 2:

					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					player.CutsceneUpdate();
					// The landing sound plays once, on tick 31, which is the first tick of the
					// drop.
					if(timer == 31)
					{
						Sound.PlayGlobalSoundEvent("tk_land");
					}
					if (timer > 30)
					{
						TimeKnight time = game.CurrentChapter.SecondBoss as TimeKnight;
						// Called on every tick until it returns true, which ends the drop and
						// moves to the title state.
						if (time.CutsceneDropIntoMap())
						{
							state++;
							timer = 0;
							(game.CurrentChapter.SecondBoss as TimeKnight).cutsceneJustLanded = true;
						}
					}
					break;

				case 3:
					if (firstFrameOfTheState)
					{
						// The two name images start on opposite sides and slide toward each other
						// and then past.
						timWordPositionX = Game1.SCREENWIDTH - 30;
						gorillaWordPositionX = -650;
						drawTitle = true;
						Sound.PlayGlobalSoundEvent("tk_boss_title");
					}
					camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
					// Sliding stops as soon as either image is done: the first at SCREENWIDTH or
					// beyond, or the second at -311 or below.
					if (drawTitle && gorillaWordPositionX < Game1.SCREENWIDTH && timWordPositionX > -311)
					{
						if(timer > 20)
						{
							// The images move 40 units a tick, except while the first lies in 250
							// to 300, where both slow to 0.5. From -650 the first reaches 270
							// after 23 steps, creeps to 300 over 60 ticks, then speeds off again.
							// The second moves by the same amounts in the other direction.
							if (gorillaWordPositionX >= 250 && gorillaWordPositionX < 300)
							{
								gorillaWordPositionX += 0.5f;
								timWordPositionX -= 0.5f;
							}
							else
							{
								gorillaWordPositionX += 40;
								timWordPositionX -= 40;
							}
						}
						

					}
					else if(drawTitle)
					{
						drawTitle = false;
						// Timer restarts at 2, so the wait for 90 below counts from the end of the
						// title, not from the start of this state.
						timer = 2;
						(game.CurrentChapter.SecondBoss as TimeKnight).cutsceneJustLanded = false;
						TimeKnightPhaseOne timeOne = game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne;
						timeOne.ActivatePhaseTwoShield();
					}
					if (!drawTitle)
					{
						player.CutsceneUpdate();
						TimeKnight time = game.CurrentChapter.SecondBoss as TimeKnight;
						time.CutsceneStand();
					}
					// Returns to gameplay with state and timer at 0 and the map's enteringMap flag
					// cleared.
					if (timer > 90 && !drawTitle)
					{
						UnloadContent();
						state = 0;
						timer = 0;
						game.CurrentChapter.state = Chapter.GameState.Game;
						UnloadContent();
						game.CurrentChapter.CurrentMap.enteringMap = false;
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
					if (game.CurrentChapter.CurrentBoss != null)
					{
						game.CurrentChapter.CurrentBoss.Draw(s);
					}
					if (game.CurrentChapter.SecondBoss != null)
					{
						game.CurrentChapter.SecondBoss.Draw(s);
					}
					player.Draw(s);
					s.End();
					game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					if (randomNPC != null)
					{
						if (randomNPC.Talking)
						{
							randomNPC.DrawDialogue(s, false);
						}
					}

					// State 0 covers the screen in solid white, and state 1 draws the white fade
					// over the scene.
					if (state == 0)
					{
						s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, Game1.SCREENHEIGHT), Color.White);
					}
					else if (state == 1)
					{
						DrawFadeWhite(s, 1f);
					}
					if (drawTitle)
					{
						// The title bar sits at the top-left, with the name images at heights 191
						// and 359 and their X positions cast to whole pixels.
						s.Draw(game.EnemySpriteSheets["BossTitleBar"], new Vector2(0, 0), Color.White);
						s.Draw(game.EnemySpriteSheets["Name1"], new Vector2((int)gorillaWordPositionX, 191), Color.White);
						s.Draw(game.EnemySpriteSheets["Name2"], new Vector2((int)timWordPositionX, 359), Color.White);
					}

					s.End();
					break;
			}
		}
	}
}
