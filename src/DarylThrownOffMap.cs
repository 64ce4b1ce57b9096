/*
 * Plays when Daryl falls off the map during the boss fight. For 30 frames the boss and Daryl keep
 * updating, then the screen fades to black over 20 frames. Behind a black frame, the map's
 * re-entry logic places Daryl back and the camera snaps to him. The screen then fades in and
 * control returns to normal play. Play and Draw share state, so each fade step in Play is matched
 * by an overlay in Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Cutscene that plays when Daryl gets thrown off the map during the boss fight
    /// </summary>
    class DarylThrownOffMap : Cutscene
    {
        private bool playedBefore;

        public DarylThrownOffMap(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();

            // Map animations keep running in every state, including the black frames.
            game.CurrentChapter.CurrentMap.UpdateMapAnimations();

            switch (state)
            {
                // Boss and Daryl keep moving for a moment
                case 0:
                    (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).CutsceneUpdate();
                    // The boss and Daryl get their cutscene updates only in this first state, so
                    // their motion carries on briefly before the fade.
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (timer > 30)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Fades out screen
                case 1:
                    // Nothing in this case changes state, so leaving it is up to FadeOut, while
                    // Draw darkens the screen in step.
                    FadeOut(20);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                // Re-enters the map
                case 2:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (firstFrameOfTheState)
                    {
                        // Re-entry runs once while the screen is solid black, and the camera snaps
                        // to Daryl's new spot instead of panning.
                        game.CurrentChapter.CurrentMap.ExtraEnterMapLogic();
                        game.Camera.SetCenterInstantly(player);
                    }

                    if (timer > 20)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Fades in screen
                case 3:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    FadeIn(20);
                    break;
                // Back to the game
                case 4:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // state and timer return to 0 so the next fall replays from the start, and the
                    // chapter goes back to the Game state.
                    state = 0;
                    timer = 0;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            {
                game.CurrentChapter.CurrentMap.Draw(s);
                game.CurrentChapter.DrawNPC(s);

                // The boss is drawn only while BossFight is set.
                if (game.CurrentChapter.BossFight)
                    game.CurrentChapter.CurrentBoss.Draw(s);

                player.Draw(s);
            }
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            {
                // Overlays: fading to black in state 1, solid black in state 2, and fading back
                // from black in state 3.
                if (state == 1)
                    DrawFade(s, 0f);
                if (state == 2)
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                if (state == 3)
                    DrawFade(s, 1f);
            }
            s.End();
        }
    }
}
