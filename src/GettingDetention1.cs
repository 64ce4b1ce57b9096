/*
 * Bridges the summons and the office scene. State 0 fades the current map to black while the
 * camera and player keep updating. State 1 clears the chapter's current scene and forces a move
 * from the lobby into the main office. Pushing the leave timer past the maximum fade time and
 * clearing enteringMap skip the usual map-change fade, so no second transition plays.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace CynoNix
{
	internal class GettingDetention1 : Cutscene
	{
		public GettingDetention1(Game1 g, Camera cam, Player p) : base(g, cam, p)
		{
		}

		public override void Play()
		{
			base.Play();
			switch (state)
			{
			case 0:
				FadeOut(120f);
				camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
				player.CutsceneUpdate();
				break;
			case 1:
				game.CurrentChapter.currentScene = null;
				game.CurrentChapter.CurrentMap.ForceToNewMap(MainLobby.toMainOffice, MainOffice.toLobby);
				game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
				game.CurrentChapter.CurrentMap.enteringMap = false;
				break;
			}
		}

		public override void Draw(SpriteBatch s)
		{
			base.Draw(s);
			switch (state)
			{
			case 0:
				game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
				game.CurrentChapter.CurrentMap.Draw(s);
				game.CurrentChapter.DrawNPC(s);
				player.Draw(s);
				s.End();
				game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				if (state == 0)
				{
					DrawFade(s, 0f);
				}
				s.End();
				break;
			case 1:
				s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
				// A flat dark-grey fill over the whole 1280x720 screen hides the world while the
				// map change happens.
				s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25));
				s.End();
				break;
			}
		}
	}
}
