/*
 * The Stone Fort's bomb goes off once the western troll is dead. The camera shakes while the screen
 * flashes white and fades back, then play resumes with the fort's west side open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Holds the player relaxed for a moment, then sets off the bomb: a sound, a 60-tick camera
    /// shake and rumble, and a white flash. Napoleon then reacts and the chapter returns to normal
    /// play.
    /// </summary>
    class BombExplode : Cutscene
    {
        public BombExplode(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        /// <summary>
        /// Effects, the player and the camera update on every frame of the cutscene, so the shake
        /// and the player's pose stay live while the state switch steps through the pause, the
        /// blast and the hand-back.
        /// </summary>
        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();
            player.CutsceneUpdate();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    // Once timer passes 40 the cutscene moves to the blast. Timer is reset so the
                    // next state counts from zero.
                    if (timer > 40)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("object_explode");
                        // The shake and rumble start only on the first frame of state 1. FadeIn
                        // then runs on every frame of that state.
                        game.Camera.ShakeCamera(60, 20f, false);
                        MyGamePad.SetRumble(30, 1f);
                    }
                    FadeIn(90f);
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                        Chapter.effectsManager.AddInGameDialogue("Sacre bleu! What was zat?!", "Napoleon", "Normal", 180);
                    }
                    // State 2 lasts one frame. It queues Napoleon's line, resets state and timer
                    // so the cutscene starts from the beginning if it plays again, and sets the
                    // chapter back to Game so normal updating resumes.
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
            // The world is drawn back to front: background and parallax, then map, NPCs, enemies,
            // poofs and player under the camera transform, then the foreground parallax over them.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);

            // The white overlay uses the static transform so it covers the whole screen wherever
            // the camera is. It is drawn only during the blast state.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (state == 1)
                DrawFadeWhite(s, 1f);
            s.End();
        }
    }
}
