/*
 * Ends a demo session by fading the current scene out, holding a dark grey screen and resetting
 * the game to the main menu. Play steps through numbered states, and Draw picks what to show from
 * the same state value: the full map, NPCs, bosses and player with a fade on top in state 0, and a
 * flat grey fill in states 1 and 2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    class IGFDemoScienceEnd : Cutscene
    {
        public IGFDemoScienceEnd(Game1 g, Camera cam, Player player) : base(g, cam, player) { }

        public override void Play()
        {
            base.Play();

            // The player is updated every frame, whatever the state.
            player.Update();

            switch (state)
            {
                case 0:
                    FadeOut(180);
                    break;

                case 1:
                    // At timer 120, state and timer are set back to 0 and ResetGameAndGoToMain is
                    // called.
                    if (timer == 120)
                    {
                        state = 0;
                        timer = 0;

                        game.ResetGameAndGoToMain();
                    }

                    if (timer > 360)
                    {
                        state++;
                        timer = 0;
                        return;
                    }
                    break;

                case 2:
                    // On its first frame, state 2 unloads the scene, clears the chapter's
                    // currentScene, sets up the main menu with SetVariables_TimeKnightDemo, stops
                    // the music and forces a garbage collection.
                    if (firstFrameOfTheState)
                    {

                        UnloadContent();

                        game.CurrentChapter.currentScene = null;
                        game.mainMenu.SetVariables_TimeKnightDemo();
                        Sound.StopAllMusic();
                        System.GC.Collect();
                    }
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

                    s.Begin(blendState: BlendState.AlphaBlend, transformMatrix: camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    // Bosses are drawn only when the chapter has them, after the poofs and before
                    // the player.
                    if (game.CurrentChapter.CurrentBoss != null)
                        game.CurrentChapter.CurrentBoss.Draw(s);
                    if (game.CurrentChapter.SecondBoss != null)
                        game.CurrentChapter.SecondBoss.Draw(s);
                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(blendState: BlendState.AlphaBlend, effect: Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);
                    // The fade is drawn in screen space over the finished scene.
                    DrawFade(s, 0);
                    s.End();
                    break;

                case 1:
                    s.Begin(blendState: BlendState.AlphaBlend, effect: Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);
                    // States 1 and 2 draw the same 1280-wide dark grey rectangle, its height taken
                    // from virtualResolution.Y.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), new Color(25, 25, 25));
                    s.End();
                    break;

                case 2:
                    s.Begin(blendState: BlendState.AlphaBlend, effect: Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), new Color(25, 25, 25));
                    s.End();
                    break;
            }

        }
    }
}
