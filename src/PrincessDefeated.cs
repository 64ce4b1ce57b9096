/*
 * Plays the strangle finish of the princess's second phase, and requires the boss to be a
 * ThePrincessPhaseTwo. The boss's strangle update runs with a shaking camera, and the cutscene
 * moves on when the strangle leaves init and again when the boss has teleported 25 times. Then the
 * sound is switched to the fight-end cue over a black screen, and the player is forced into
 * Library Four, stunned, with 1 health. Draw pulses a low-health tint that grows as strangleHealth
 * falls. It shows a Resist prompt while the boss can be kicked.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class PrincessDefeated : Cutscene
    {
        int specialTimer;
        /// <summary>
        /// Direction of the tint pulse, flipped in Draw whenever tintAlpha reaches 1 or 0.6.
        /// </summary>
        bool tintAlphaRising;
        /// <summary>
        /// It starts at 0 with the pulse falling, so the first Draw clamps it to 0.6 and turns the
        /// pulse upward. After that it moves 0.025 per Draw between 0.6 and 1.
        /// </summary>
        float tintAlpha;

        public PrincessDefeated(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.UpdateMapAnimations();
                    player.Update();

                    
                    game.Camera.ShakeCamera(10, 5f, false);


                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).UpdateStrangle();

                    // Any strangle state other than grab means the strangle has begun, so the
                    // start sound plays once and the cutscene moves on.
                    if((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleState != ThePrincessPhaseTwo.StrangleState.grab)
                    {
                        Sound.PlaySoundEventForPlayer("princess_strangle_start");

                        state++;
                        timer = 0;
                    }
                    break;

                case 1:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).UpdateStrangle();

                    // The shake is strong once strangleHealth is at or below zero, and light
                    // otherwise.
                    if ((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleHealth <= 0)
                    {
                        game.Camera.ShakeCamera(10, 15f, false);
                    }
                    else
                    {
                        game.Camera.ShakeCamera(2, 2f, false);
                    }

                    // Only timesTeleported reaching 25 ends this state; strangleHealth falling to
                    // zero does not end it by itself.
                    if ((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).timesTeleported >= 25)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 2:
                    // Stopping the strangle sound, music and ambience and clearing the map's music
                    // name on the first tick leaves only the fight-end cue playing during the
                    // 180-tick black screen.
                    if(firstFrameOfTheState)
                    {
                        Sound.PlaySoundEventForPlayer("princess_strangle_stop");

                        Sound.StopAllMusic();
                        Sound.StopAllAmbience();
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.PlayGlobalSoundEvent("princess_fight_end");

                    }

                    if (timer > 180)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 3:
                    // The player is sent to Library Four at its fromBoss entry point. The two
                    // lines after this set the map's fade timers so the usual transition fade is
                    // skipped.
                    game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "Library Four", Portal.DoorType.none), LibraryFour.fromBoss);
                    game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1; //hacky way to stop fade
                    game.CurrentChapter.CurrentMap.enteringMap = false; //hacky way to stop fade
                    // The fight is ended and the boss nulled, and then the player is reset,
                    // stunned in a fixed frame, fully opaque and left at 1 health.
                    game.CurrentChapter.BossFight = false;
                    game.CurrentChapter.CurrentBoss = null;
                    player.ResetStatus();
                    player.StunDaryl(100, true);
                    player.stunTime = 100;
                    player.FrameDelay = 100;
                    player.MoveFrame = 3;
                    player.Alpha = 1f;
                    player.Health = 1;
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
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

            if (tintAlphaRising)
            {
                tintAlpha += 0.025f;

                if (tintAlpha >= 1f)
                {
                    tintAlpha = 1f;
                    tintAlphaRising = false;
                }
            }
            else
            {
                tintAlpha -= 0.025f;

                if (tintAlpha <= 0.6f)
                {
                    tintAlpha = 0.6f;
                    tintAlphaRising = true;
                }
            }

            // The tint strength is (16 - strangleHealth) / 10 times the pulse. At strangleHealth
            // 16 it is invisible, and at 11 it is 0.5 × (0.6 to 1), so 0.3 to 0.5. It reaches the
            // full pulse at 6.
            s.Draw(Game1.lowHealthTint, new Rectangle(0, 0, 1280, 720), Color.White * ((16 - (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleHealth) / 10f) * tintAlpha);

            // From state 2 on, black covers the whole screen and no prompt is drawn.
            if (state >= 2)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            }
            else
            {
                // The prompt shows only while strangleHealth is above zero, canKick is true and
                // the strangle state is strangle or kick. Keyboard players see the first skill's
                // key and gamepad players the A button, both beside the same Resist label.
                if ((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleHealth > 0 && (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).canKick)
                {
                    if ((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleState == ThePrincessPhaseTwo.StrangleState.strangle ||
                        (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).strangleState == ThePrincessPhaseTwo.StrangleState.kick)
                    {
                        if (!Game1.gamePadConnected)
                        {
                            HelperMethods.DrawKeyboardButton(s, Controls.firstSkill.key, new Rectangle(575, 547, 50, 50), Color.White);
                            Game1.OutlineFont(Game1.CalibriBold_Medium, s, "Resist", 2, 630f, 554f,
                                    Color.Black, Color.White, 1f);
                        }
                        else
                        {
                            HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"],
                                                new Rectangle(575, 547, 50, 50), Color.White, false);

                            Game1.OutlineFont(Game1.CalibriBold_Medium, s, "Resist", 2, 630f, 554f,
                                            Color.Black, Color.White, 1f);
                        }
                    }
                }                
            }
            
            s.End();
        }
    }
}
