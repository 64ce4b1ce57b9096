/*
 * Plays the moment the princess's crown is destroyed, and requires the current map to be a
 * LibraryThree. The scene and boss keep updating under a white fade, and then a held white screen
 * leads into a sound cutoff and a second fade. Under a near-black screen the map is cleared of
 * enemies and projectiles, the boss fight ends, and the player is placed stunned at a fixed spot
 * in the map's third phase. A fade-in follows, and the last state hands control back to normal
 * play.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CrownDestroyed : Cutscene
    {
        /// <summary>
        /// Counts state-1 ticks separately from timer and is never reset here, so the sound cutoff
        /// at 62 can happen only once per instance.
        /// </summary>
        int specialTimer;

        public CrownDestroyed(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    FadeOut(5f);
                    // The boss keeps updating during the fade, with 5000 passed straight to its
                    // Update.
                    game.CurrentChapter.CurrentBoss.Update(5000);
                    player.Update();
                    break;

                case 1:
                    specialTimer++;
                    // For ticks 1 to 61 only the white screen shows. On tick 62 the music, orb
                    // sound and ambience stop and timer is zeroed. From tick 63 on the fade-out
                    // runs.
                    if (specialTimer == 62)
                    {
                        timer = 0;
                        Sound.StopTrack("princess_phase_01", true);
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.PlaySoundEvent((game.CurrentChapter.CurrentMap as LibraryThree).princessOrbSound.soundObject, "princess_orb_stop");
                        Sound.StopAllAmbience();
                    }
                    else if (specialTimer > 62)
                    {
                        FadeOut(60f);
                    }
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                        // Each enemy and projectile has its sound stopped and its sound object
                        // freed before its list is cleared, so nothing removed keeps playing.
                        for (int i = 0; i < game.CurrentChapter.CurrentMap.EnemiesInMap.Count; i++)
                        {
                            game.CurrentChapter.CurrentMap.EnemiesInMap[i].StopSound();
                            game.CurrentChapter.CurrentMap.EnemiesInMap[i].soundObject.FreeObject();
                        }

                        game.CurrentChapter.CurrentMap.EnemiesInMap.Clear();

                        for (int i = 0; i < game.CurrentChapter.CurrentMap.Projectiles.Count; i++)
                        {
                            game.CurrentChapter.CurrentMap.Projectiles[i].StopSound();
                            game.CurrentChapter.CurrentMap.Projectiles[i].soundObject.FreeObject();
                        }

                        game.CurrentChapter.CurrentMap.Projectiles.Clear();

                        game.CurrentChapter.BossFight = false;
                        // BossFight is set false before CurrentBoss is nulled, and Draw only draws
                        // the boss while BossFight is true, so the null boss is never drawn.
                        game.CurrentChapter.CurrentBoss = null;
                        player.ResetStatus();
                        player.PositionX = 529f;
                        player.PositionY = 207f;
                        player.UpdatePosition();
                        player.FacingRight = true;
                        // The stun is set both through StunDaryl and directly on stunTime, and the
                        // frame is pinned at 3 with a long frame delay. Together these hold the
                        // player in one pose through the dark screen and fade-in.
                        player.StunDaryl(100, true);
                        player.stunTime = 100;
                        player.FrameDelay = 100;
                        player.MoveFrame = 3;
                        // The camera snaps straight to the player's new spot, so the fade-in does
                        // not show it travelling from the old position.
                        camera.SetCenterInstantly(player);
                        (game.CurrentChapter.CurrentMap as LibraryThree).mapPhase = LibraryThree.MapPhase.three;
                    }

                    // The dark screen holds until timer passes 180, and then state 3 fades back
                    // in.
                    if (timer > 180)
                    {
                        state += 1;
                        timer = 0;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;

                case 3:
                    FadeIn(240f);
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;

                // The final state resets state and timer, returns the chapter to normal play and
                // frees this cutscene's content.
                case 4:
                    state = 0;
                    timer = 0;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    UnloadContent();
                    player.playerState = Player.PlayerState.standing;
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 1:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // In state 1, white is drawn under the fade so the screen stays white while
                    // the sound cutoff happens.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720),Color.White);
                    DrawFade(s, 0f);
                    s.End();
                    return;

                case 2:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // In state 2, near-black (25, 25, 25) covers the screen while the map is
                    // rearranged. Both early returns skip all world drawing.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25));
                    s.End();
                    return;
            }

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);

            if (game.CurrentChapter.BossFight)
                game.CurrentChapter.CurrentBoss.Draw(s);

            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (state == 0)
            {
                DrawFadeWhite(s, 0f);
            }

            if (state == 3)
            {
                DrawFade(s, 1f);
            }

            s.End();
        }
    }
}
