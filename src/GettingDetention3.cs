/*
 * Opens the detention room. State 0 places the player at x = 720 facing right, snaps the camera to
 * them and holds a dark-grey screen until the timer passes 180. State 1 fades the room in while
 * holding the player standing. State 2 resets the scene and returns control to normal play. Draw
 * shows only the dark fill in state 0 and the full world afterwards, with the fade overlay during
 * state 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
	internal class GettingDetention3 : Cutscene
	{
		public GettingDetention3(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play()
		{
			base.Play();
			switch (state)
			{
			case 0:
				if (firstFrameOfTheState)
				{
					player.PositionX = 720f;
					player.UpdatePosition();
					player.FacingRight = true;
					// Clearing enteringMap and snapping the camera straight onto the player both
					// happen behind the dark hold, before anything of the room is drawn.
					game.CurrentChapter.CurrentMap.enteringMap = false;
					camera.SetCenterInstantly(player);
				}
				if (timer > 180)
				{
					state++;
					timer = 0;
				}
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				break;
			case 1:
				FadeIn(240f);
				player.CutsceneStand();
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				break;
			case 2:
				state = 0;
				timer = 0;
				game.CurrentChapter.state = Chapter.GameState.Game;
				UnloadContent();
				player.playerState = Player.PlayerState.standing;
				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			switch (state)
			{
			case 1:
			case 2:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);
				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				if (state == 1)
				{
					DrawFade(s, 1f);
				}
				s.End();
				break;
			case 0:
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25));
				s.End();
				break;
			}
		}
	}
}
