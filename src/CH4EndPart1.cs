/*
 * Plays a full-screen video at the end of a chapter and then hands control back to gameplay. Play
 * steps through a state value. In state 0 it appends story text, silences sound and starts the
 * video. In state 1 it stops the video and fades, and in state 2 it restores the game state,
 * stands the player up and releases the video. Draw, not Play, moves state 0 onward, once the
 * video reports it has finished and the timer has passed 600.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
	class CH4EndPart1 : Cutscene
	{
		VideoPlayer_Daryl videoPlayer;
		int videoPosY = Game1.SCREENHEIGHT;
		public CH4EndPart1(Game1 g, Camera cam, Player player) : base(g, cam, player)
		{
			allowedToSkip = true;
		}

		/// <summary>
		/// Repeats state 2 of Play, so a skip leaves the chapter and player as a normal finish
		/// does. The null check covers a skip that comes before LoadContent has created the video
		/// player.
		/// </summary>
		public override void SkipCutscene()
		{
			base.SkipCutscene();
			if (videoPlayer != null)
			{
				videoPlayer.Stop();
			}
			game.CurrentChapter.state = Chapter.GameState.Game;
			player.playerState = Player.PlayerState.standing;
			timer = 0;
			UnloadContent();
		}


		public override void LoadContent()
		{
			base.LoadContent();
			videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\Ch4EndOne");
		}

		/// <summary>
		/// Expects LoadContent to have run, since the video player it disposes is created there.
		/// </summary>
		public override void UnloadContent()
		{
			base.UnloadContent();
			videoPlayer.Dispose();
		}

		public override void Play()
		{
			base.Play();
			camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
			switch (state)
			{
				case 0:
					if (firstFrameOfTheState)
					{
						// Appended with +=, so the first-frame guard is what keeps the text from
						// being added again on every tick.
						game.ChapterFour.Synopsis += "To your delight, instead of Timrog'nadauth, you found the Literature machine at long last! Not to your delight, it was far away on a distant, unreachable floating platform. \"C'est la vie!\" you chuckled, and" +
							" left.\n\nMeanwhile, a diabolical man, somewhere in the depths of a place quite evil and still unknown, was being assured by JP that there was no way in Hell you could get to the last machine. This pleased the diabolical man, but for good " +
							"measure he made sure to threaten JP that if something -were- to happen to that machine before he could complete his big plans, then there were going to be layoffs the likes of which the world has never seen.";
						Sound.StopAllAmbience();
						Sound.StopAllSoundEffects();
						LoadContent();
						videoPosY = 0;
					}
					// Playback starts only on the tick where timer equals 60, with a black screen
					// before it. State and timer go by reference, so the video player can change
					// both.
					if (timer == 60)
					{
						videoPlayer.StartVideo(ref state, ref timer, true);
					}
					if (videoPosY > 0)
					{
						videoPosY -= 30;
					}
					break;
				case 1:
					if (videoPlayer != null)
					{
						videoPlayer.Stop();
					}
					FadeOut(120f);
					break;
				case 2:
					game.CurrentChapter.state = Chapter.GameState.Game;
					player.playerState = Player.PlayerState.standing;
					timer = 0;
					UnloadContent();
					break;

			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);

			switch (state)
			{
				case 0:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, (int)Game1.virtualResolution.Y), Color.Black);
					s.End();
					// The state change happens here in Draw and needs both the finished video and
					// a timer above 600, so a short video still holds until then.
					if (videoPlayer != null)
					{
						//Note: Return is set to true when the video is finished.
						if (videoPlayer.DrawVideo(s, camera, videoPosY) && timer > 600)
						{
							state++;
							timer = 0;
						}
					}
					break;
				case 1:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, (int)Game1.virtualResolution.Y), Color.Black);
					DrawFade(s, 0f);
					s.End();
					break;
				case 2:
					s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
					s.Draw(Game1.whiteFilter, new Rectangle(0, 0, Game1.SCREENWIDTH, (int)Game1.virtualResolution.Y), Game1.backgroundBlack);
					s.End();
					break;
			}
		}
	}
}
