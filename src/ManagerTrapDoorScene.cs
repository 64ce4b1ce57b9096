/*
 * Runs a skippable trapdoor scene as a state machine driven by the base class's state and timer.
 * State 0 shows the trapdoor, shakes the camera, starts the trapdoor music and drops the player.
 * State 1 fades out, and state 2 holds a black screen before unloading the music and forcing the
 * move to the waiting room. Draw follows the same states, and SkipCutscene performs the same
 * handover as state 2, so skipping ends in the same place.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	class ManagerTrapDoorScene : Cutscene
	{
		GameObject camFollow;
		public ManagerTrapDoorScene(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{
			this.allowedToSkip = true;
		}

		public override void SkipCutscene()
		{
			// Unloads the trapdoor music loaded in state 0 before handing the player to the
			// waiting room.
			base.SkipCutscene();
			this.UnloadContent();
			
			// Resets the height to 100, undoing whatever drop state 0 had applied, before the
			// forced map change.
			this.player.PositionY = 100;
			this.player.UpdatePosition();
			
			this.game.CurrentChapter.fallingOffMap = false;
			this.game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
			this.game.CurrentChapter.CurrentMap.ForceToNewMap(Backstage.ToWaitingRoom, ViennaWaitingRoom.fromTrapdoor);

			this.game.CurrentChapter.CurrentMap.leavingMapTimer = this.game.CurrentChapter.maxMapFadeTime + 1;
			this.player.StunDaryl(200, true);
			this.player.stunTime = 200;
			this.player.FrameDelay = 200;
			this.player.MoveFrame = 3;
			
			this.player.Alpha = 1f;
			this.game.CurrentChapter.CurrentMap.enteringMap = false;
		}

		public override void LoadContent()
		{
			base.LoadContent();
			// Only this one music event is loaded, and UnloadContent releases the same name, so
			// the two lists must match.
			Sound.LoadSoundEvents(new string[1]{ "cutscene_music_trapdoor" }, 1);
		}

		public override void UnloadContent()
		{
			base.UnloadContent();
			Sound.UnloadSoundEvents(new string[1]{ "cutscene_music_trapdoor" }, 1);
		}


		#region cutscene

		public override void Play()
		{
			base.Play();
			switch (state)
			{
				case 0:
					// Runs once on entering state 0, so the music and the first shake start only
					// once.
					if (firstFrameOfTheState)
					{
						LoadContent();
						(this.game.CurrentChapter.CurrentMap as Backstage).trapDoorShowing = true;
						game.Camera.ShakeCamera(5, 15f, false);
						Sound.PlayGlobalSoundEvent("cutscene_music_trapdoor");
					}
					camera.StartUpdate(this.player, this.game, this.game.CurrentChapter.CurrentMap);
					this.player.CutsceneStand();

					if (timer >= 55)
					{
						// Velocity grows by 0.8 each frame and is added to the position, so the
						// fall speeds up steadily from frame 55 onward.
						this.player.VelocityY += .8f;
						player.PositionY += player.VelocityY;
						player.KnockPlayerDown(false);
					}
					this.player.UpdatePosition();

					if (timer == 120)
					{
						// A second, stronger shake hits mid-fall at frame 120.
						camera.ShakeCamera(20, 20f, false);
					}

					if (this.timer > 200)
					{
						this.state++;
						// Resetting the timer makes state 1 count from zero.
						this.timer = 0;
					}
					break;

				case 1:
					FadeOut(120f);
					break;


				case 2:
					// Holds the black screen for more than 80 frames before the handover.
					if (this.timer > 80)
					{
						UnloadContent();

						this.player.PositionY = 100;
						this.player.UpdatePosition();
						
						this.game.CurrentChapter.fallingOffMap = false;
						this.game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
						this.game.CurrentChapter.CurrentMap.ForceToNewMap(Backstage.ToWaitingRoom, ViennaWaitingRoom.fromTrapdoor);

						this.game.CurrentChapter.CurrentMap.leavingMapTimer = this.game.CurrentChapter.maxMapFadeTime + 1;
						this.player.StunDaryl(200, true);
						this.player.stunTime = 200;
						this.player.FrameDelay = 200;
						this.player.MoveFrame = 3;
						
						this.player.Alpha = 1f;
						this.game.CurrentChapter.CurrentMap.enteringMap = false;
					}
					break;
			}
		}
		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			// States 0 and 1 draw the world through the moving camera, and state 1 also overlays
			// the fade in screen space. State 2 draws only a black 1280 by 720 rectangle.
			switch (state)
			{
				case 0:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
					this.game.CurrentChapter.CurrentMap.Draw(s);
					this.game.CurrentChapter.DrawNPC(s);
					player.Draw(s);
					s.End();
					this.game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
					break;

				case 1:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
					this.game.CurrentChapter.CurrentMap.Draw(s);
					this.game.CurrentChapter.DrawNPC(s);
					player.Draw(s);
					s.End();
					this.game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);			
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.StaticTransform);
					this.DrawFade(s, 0f);
					s.End();
					break;

				case 2:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
					s.End();
					break;
			}
		}
		#endregion
	}
}
