/*
 * Moves the fight into the princess's second phase, and requires the map to be a LibraryThree and
 * the boss a ThePrincessPhaseTwo. While the map runs its phase-two transition with a shaking
 * camera, the cutscene waits for the map's finalBossStart flag. It then fades to white, unloads
 * the map and enemy sprites, and starts phase 2 under the white cover. The boss laughs while a
 * two-word title card slides in from opposite sides, hangs near the center and slides off. Control
 * returns only after the boss's laugh reports it has ended.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinalBossStart : Cutscene
    {
        int specialTimer;

        /// <summary>
        /// Screen x of the first title word; it starts off the left edge and moves right.
        /// </summary>
        float gorillaWordPositionX;
        /// <summary>
        /// Screen x of the second title word; it moves left by the same amount each tick as the
        /// first word moves right.
        /// </summary>
        float timWordPositionX;
        /// <summary>
        /// Controls whether Draw shows the title bar and both words. It is set on the first tick of
        /// state 4 and cleared once both words are off screen.
        /// </summary>
        bool drawTitle;
        int timeWordsHangInCenter = 100;

        public FinalBossStart(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    (game.CurrentChapter.CurrentMap as LibraryThree).UpdatePrincessPhaseTwoTransition();
                    game.CurrentChapter.CurrentMap.UpdateMapAnimations();

                    camera.ShakeCamera(3, 6f, false);

                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // The map decides when the transition is done. State 1 then keeps the
                    // transition and shake running while fading to white.
                    if ((game.CurrentChapter.CurrentMap as LibraryThree).finalBossStart)
                    {
                        state += 1;
                        timer = 0;
                    }
                    break;

                case 1:
                    (game.CurrentChapter.CurrentMap as LibraryThree).UpdatePrincessPhaseTwoTransition();
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    camera.ShakeCamera(3, 6f, false);

                    FadeOut(30f);
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                        (game.CurrentChapter.CurrentMap as LibraryThree).UnloadContent();
                        game.ResetEnemySpriteList();
                    }

                    // Phase 2 starts exactly once, on the tick timer equals 120, and the white
                    // cover stays until timer passes 180.
                    if (timer == 120)
                    {
                        (game.CurrentChapter.CurrentMap as LibraryThree).StartPhase2();
                    }

                    if (timer > 180)
                    {
                        state += 1;
                        timer = 0;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;

                case 3:
                    player.CutsceneUpdate();

                    if(timer > 90)
                    { 
                        state += 1;
                        timer = 0;
                    }
                    (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).CutsceneLaugh();
                    
                    break;

                case 4:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).CutsceneLaugh();
                    if(firstFrameOfTheState)
                    {
                        // Both words start off screen: the first at -650 on the left and the
                        // second at 1250 on the right.
                        timWordPositionX = 1250f;
                        gorillaWordPositionX = -650f;
                        Sound.PlayGlobalSoundEvent("princess_boss_title");
                        drawTitle = true;
                    }

                    if(drawTitle)
                    {
                        // Sliding continues while either word is still on its way. The first word
                        // has the longer trip (-650 to 1280), so it decides when the card ends.
                        if (gorillaWordPositionX < 1280f || 
                            timWordPositionX > -311f)
                        {
                            // The words wait 20 ticks and then move 40 per tick, except while the
                            // first word's x is in [250, 300), where they move 0.5 per tick. For
                            // example, 23 steps take -650 to 270, inside that range, so 60 slow
                            // ticks carry it to 300. At the same time the second word goes from
                            // 330 to 300, and then both speed off.
                            if(timer > 20)
                            {
                                if(gorillaWordPositionX >= 250f && gorillaWordPositionX < 300f)
                                {
                                    gorillaWordPositionX += 0.5f;
                                    timWordPositionX -= 0.5f;
                                }
                                else
                                {
                                    gorillaWordPositionX += 40;
                                    timWordPositionX -= 40;
                                }
                            }
                        }
                        else
                        {
                            drawTitle = false;
                            state += 1;
                            timer = 0;
                        }
                    }

                    break;

                case 5:
                    if(timer > 60)
                    {
                        // After 60 ticks, EndCutsceneLaugh is polled every tick and the cutscene
                        // finishes only when it returns true. Before tick 60 the laugh simply
                        // keeps playing.
                        if((game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).EndCutsceneLaugh())
                        {
                            // The boss's health bar is filled before control returns.
                            game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            UnloadContent();
                            player.playerState = Player.PlayerState.standing;
                            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        }

                    }
                    else
                    {
                        (game.CurrentChapter.CurrentBoss as ThePrincessPhaseTwo).CutsceneLaugh();
                    }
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


            if (state == 1)
            {
                DrawFadeWhite(s, 0f);
            }

            if (state == 2)
            {
                // Full white in state 2 hides the unload and the phase switch.
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
            }

            if(drawTitle)
            {
                s.Draw(game.EnemySpriteSheets["BossTitleBar"], new Vector2(0, 0), Color.White);
                // Positions are cast to int so the sprites land on whole pixels while the x values
                // step by 0.5.
                s.Draw(game.EnemySpriteSheets["Name1"], new Vector2((int)gorillaWordPositionX, 191f), Color.White);
                s.Draw(game.EnemySpriteSheets["Name2"], new Vector2((int)timWordPositionX, 359f), Color.White);
            }

            s.End();
        }
    }
}
