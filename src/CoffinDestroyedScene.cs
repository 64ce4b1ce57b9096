/*
 * Plays the scene that follows the coffin boss's destruction as a five-step state machine that
 * advances on the inherited state and timer. Play runs once per call and keeps the camera, player,
 * explosions, effects and enemies updating in every state, so the world stays live behind the
 * scene. Draw renders the map, enemies, NPCs and player with the camera transform, then picks a
 * white overlay by the same state. State 0 runs explosions, state 1 stops the boss music and fades
 * out, state 2 holds white while the boss fight is cleared, state 3 fades back in and state 4
 * returns control to the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class CoffinDestroyedScene : Cutscene
    {
        /// <summary>
        /// Built lazily on the first Play call and kept afterwards, so calling Play repeatedly
        /// never rebuilds it.
        /// </summary>
        RandomExplosions randomExplosions;
        public CoffinDestroyedScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }
        public override void Play()
        {
            base.Play();
            if (randomExplosions == null)
            {
                // The area's Y is offset by the map's top edge, so the explosions stay in place
                // relative to the map.
                randomExplosions = new RandomExplosions(250, 3, new Rectangle(1941, game.CurrentChapter.CurrentMap.mapRec.Y + 1092, 220, 390), game, 350, 100, 4, 5, true);
            }
            game.Camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            player.Update();
            randomExplosions.Update();
            Chapter.effectsManager.Update();
            game.CurrentChapter.CurrentMap.UpdateEnemies();
            switch (state)
            {
                
                case 0:
                    if (firstFrameOfTheState && randomExplosions != null)
                    {
                        randomExplosions.Activate();
                    }
                    // The explosions keep running until timer passes 150, then timer resets for
                    // the next state.
                    if (timer > 150)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.StopTrack(Sound.MusicNames.pharaohfight.ToString(), true);
                    }
                    // This case has no state change of its own and repeats FadeOut(60) on every
                    // call until state moves on.
                    FadeOut(60);
                    break;
                case 2:
                    if(firstFrameOfTheState)
                    {
                        // Done once so that ending the fight, dropping the boss and setting the
                        // chapter-two flag all happen while the screen is fully white.
                        game.CurrentChapter.BossFight = false;
                        game.CurrentChapter.CurrentBoss = null;
                        game.ChapterTwo.ChapterBooleans["corruptedCoffinDestroyed"] = true;
                    }
                    if(timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    FadeIn(60);
                    break;
                case 4:
                    // Clears the leftover F-button prompts before control goes back to the game.
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    player.UnlockEnemyBio("Corrupted Coffin", "Corrupted Coffin", false);
                    break;
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            // Uses StaticTransform so the overlay covers the 1280x720 screen wherever the camera
            // is.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (state == 1)
            {
                DrawFadeWhite(s, 0);
            }
            if(state == 2)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
            }
            if(state == 3)
            {
                DrawFadeWhite(s, 1);
            }
            s.End();
        }
    }
}
