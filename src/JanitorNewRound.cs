/*
 * Ends a round of the boxing match with the Janitor. The bell has rung: the screen fades to black,
 * both fighters go back to their corners through JanitorBoss.NewRound, and the screen fades back
 * in before the next round starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class JanitorNewRound : Cutscene
    {
        public JanitorNewRound(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            // There is no null check here, so the current boss must be a JanitorBoss whenever this
            // scene plays.
            JanitorBoss janitor = game.CurrentChapter.CurrentBoss as JanitorBoss;

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        player.playerState = Player.PlayerState.standing;
                    }
                    // Both fighters keep being updated in place while the screen fades out: the
                    // boss through CutsceneStand and the player through CutsceneUpdate.
                    janitor.CutsceneStand();
                    player.CutsceneUpdate();
                    FadeOut(40f);
                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        // On the first tick of full black, NewRound sends both fighters back to
                        // their corners. The camera is snapped to the player by setting center as
                        // well as centerTarget, so it does not pan while the screen fades in.
                        janitor.NewRound();
                        camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0);
                        camera.center = camera.centerTarget;
                    }
                    // The screen is held black for about 30 ticks before it fades back in.
                    if (timer > 30)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 2:
                    janitor.CutsceneStand();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    FadeIn(40f);
                    break;

                case 3:
                    // State and timer are reset for the next bell. Returning the chapter to
                    // GameState.Game ends the cutscene and lets the new round start.
                    state = 0;
                    timer = 0;
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            game.CurrentChapter.CurrentBoss.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // The boss HUD is drawn before the fade, so the fade and the black screen cover it
            // too.
            game.CurrentChapter.CurrentBoss.DrawHud(s);
            if (state == 0)
                DrawFade(s, 0f);
            else if (state == 1)
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
            else if (state == 2)
                DrawFade(s, 1f);
            s.End();
        }
    }
}
