/*
 * Plays a scripted boss introduction as a state machine. Play runs once per frame and moves
 * `state` through cases 0 to 7. Draw reads the same `state` to choose what goes on screen. Each
 * case does its one-time setup behind `firstFrameOfTheState`. Timed waits use the inherited
 * `timer`, which is reset to 0 on every transition, and sub-waits use `specialTimer`. The camera
 * tracks the invisible `camfollow` object, and the code moves that object by hand to pan. The
 * cutscene can end through state 7 or through SkipCutscene, and both put the chapter back into
 * Game state with the same phase-one boss, so any change to one ending must be made in the other
 * too.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class LibraryThreeScene : Cutscene
    {

        /// <summary>
        /// Null until state 4 creates it at timer 60, so Draw checks it for null before using it.
        /// </summary>
        PrincessLaser laser;
        /// <summary>
        /// Borrowed from the side-quest manager's random NPC and renamed in state 0. It only
        /// carries dialogue text and is never drawn as a character.
        /// </summary>
        NPC jpDialogue;
        /// <summary>
        /// The on-screen JP character. Its `state` picks the animation, and it is drawn with
        /// `jpTexture`.
        /// </summary>
        LibraryJP jp;
        /// <summary>
        /// A 1x1 object that the camera follows instead of the player, so the view can pan on its
        /// own while the player stands still.
        /// </summary>
        GameObject camfollow;

        int introState;
        int introTimer;
        int talkingState;
        /// <summary>
        /// A second counter for waits inside a state, used while `timer` keeps running. States 0,
        /// 1, 4 and 5 use it.
        /// </summary>
        int specialTimer;

        /// <summary>
        /// Built as "JP" in state 3 for the title health bar, then replaced by a fresh "The Axis"
        /// instance when the cutscene ends.
        /// </summary>
        ThePrincessPhaseOne phaseOne;


        /// <summary>
        /// Assigned with `as` in state 0's first frame, so it is null if the current map is not a
        /// LibraryThree. SkipCutscene also depends on that first frame having already run.
        /// </summary>
        LibraryThree currentMap;

        Texture2D jpTexture;

        #region Title
        float nameAlpha = 1f;
        int timeWordsHangInCenter = 100;
        /// <summary>
        /// Screen X of the sliding boss-name graphic in state 2. It starts off-screen to the left
        /// and moves right.
        /// </summary>
        float gorillaWordPositionX;
        /// <summary>
        /// Moves opposite to the name graphic, starting at 1250 and heading left. State 2 keeps
        /// sliding until this passes -311.
        /// </summary>
        float timWordPositionX;
        bool drawTitle;
        #endregion


        public LibraryThreeScene(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {

            // The one-pixel rectangle gives the camera a point target rather than a sized object.
            camfollow = new GameObject();
            camfollow.Rec = new Rectangle(0, 0, 1, 1);
            camfollow.YScroll = true;

            // Lets the base class offer skipping, which leads to the SkipCutscene override.
            allowedToSkip = true;

        }
        /// <summary>
        /// Jumps straight to the fight. It first sets the machine and laser sound events to where
        /// they would be at the end, then runs the same end setup as state 7. Unlike state 7, it
        /// also moves the player to x 1140, where the walk in state 0 stops, and re-centres the
        /// camera there.
        /// </summary>
        public override void SkipCutscene()
        {
            
            base.SkipCutscene();

            
            Sound.PlaySoundEvent(currentMap.machineSound.soundObject, "princess_machine_stop");
            Sound.PlaySoundEvent(currentMap.machineSound.soundObject, "princess_main_laser_stop");
            Sound.PlaySoundEvent(currentMap.princessOrbSound.soundObject, "princess_orb_start");
            



            Sound.StopTrack(Sound.MusicNames.jp_theme.ToString(), false);
            // Only sets the map's background music value here. State 6, on the normal path, also
            // calls PlayTrack.
            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.princess_phase_01;
            
            jpDialogue.ClearDialogue();
            UnloadContent();
            // Zeroing `state` and `timer` means the next run of the cutscene starts from case 0.
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;

            // The boss spawns at x 2150, 619 pixels below the map's top edge. It cannot be hurt,
            // and its health bar is set full rather than grown.
            phaseOne = new ThePrincessPhaseOne(new Vector2(2150, game.CurrentChapter.CurrentMap.mapRec.Y + 619), "The Axis", game, ref player, currentMap);
            phaseOne.CanBeHurt = false;
            phaseOne.SetHealthBarAtMax();
            game.CurrentChapter.BossFight = true;
            game.CurrentChapter.CurrentBoss = phaseOne;
            game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();
            phaseOne.faceTexture = game.EnemySpriteSheets["CrownFace"];
            player.playerState = Player.PlayerState.standing;
            currentMap.mapPhase = LibraryThree.MapPhase.two;
            player.PositionX = 1140;
            player.UpdatePosition();
            // Without this snap, the camera would still be wherever the skipped scene left it.
            game.Camera.SetCenterInstantly(player);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The JP sprite sheet is loaded after the base content, because state 0 calls this
            // method before it builds `jp`.
            jpTexture = content.Load<Texture2D>(@"Maps\School\Library3\CH5JP");
        }

        public override void Play()
        {
            // The effects manager is updated every frame whatever the state. `dis` holds the
            // camera-shake strength used in states 5 and 6.
            base.Play();
            Chapter.effectsManager.Update();
            float dis = 0;
            switch (state)
            {
                case 0:

                    if (firstFrameOfTheState)
                    {
                        // One-time setup: content, the JP character, the renamed dialogue NPC, and
                        // the starting positions.
                        LoadContent();
                        jp = new LibraryJP();
                        jp.state = LibraryJP.State.typing;

                        jpDialogue = game.SideQuestManager.randomNPC;
                        jpDialogue.Name = "JP";
                        jpDialogue.displayName = "JP";
                        jpDialogue.ClearDialogue();


                        currentMap = game.CurrentChapter.CurrentMap as LibraryThree;
                        player.PositionX = 700;
                        player.UpdatePosition();
                        player.FacingRight = true;


                        
                        // The camera starts at x 2250 over the machine, at a fixed y of 181, while
                        // the player begins off to the left at 700.
                        camfollow.PositionX = 2250;
                        camfollow.PositionY = player.VitalRec.Center.Y;
                        camera.SetCenterInstantly(camfollow.PositionX, 181);

                    }

                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    jp.Update();

                    // The machine turns on exactly at frame 240. From frame 241 the player walks 2
                    // px per frame from 700 to 1140, which takes about 220 frames.
                    if(timer == 240)
                    {
                        currentMap.TurnMachineOn();
                    }
                    else if(timer > 240)
                    {
                        if(player.PositionX < 1140)
                        {
                            player.CutsceneWalk(new Vector2(2, 0));
                        }
                        else
                        {
                            player.playerState = Player.PlayerState.relaxedStanding;
                        }


                        
                        // The pan begins once the player passes x 900, about 100 frames into the
                        // walk. Moving 5 px per frame from 2250 down to 1550 takes 140 frames, and
                        // then `specialTimer` waits another 100 frames before state 1.
                        if(player.PositionX > 900)
                        {
                            
                            if(camfollow.PositionX > 1550)
                            {
                                camfollow.PositionX -= 5;
                            }
                            else
                            {
                                specialTimer++;
                                if(specialTimer == 100)
                                {
                                    state++;
                                    timer = 0;
                                    jp.state = LibraryJP.State.standing;
                                    specialTimer = 0;
                                }
                            }
                        }
                    }

                    break;

                // Loads five lines and starts the conversation. UpdateInteraction lets the player
                // page through them, and `Talking` turning false marks the end.
                case 1:
                    if (firstFrameOfTheState)
                    {
                        jp.state = LibraryJP.State.standing;
                        jp.ResetState();
                        specialTimer = 0;
                        jpDialogue.ClearDialogue();
                        jpDialogue.Dialogue.Add("You're like a f***** bug that just won't die, you know that?");
                        jpDialogue.Dialogue.Add("I try to be nice and let you starve to death by yourself, and how do you repay me? You come buzzing back to piss me off again. You don't piss off the Valedictorian, Daryl!");
                        jpDialogue.Dialogue.Add("Besides, there's nothing more you can do. We've wiped the slate clean on the girl's brain, and we're gonna do the same to mankind just as soon as our superweapon here has finished her ascension to Super Honor Status.");
                        jpDialogue.Dialogue.Add("无 论 你 浪 费 了 多 少 可 怜 的 荣 誉 学 生 和 轴 机 器 — — 都 结 束 了 ， 达 里 尔 。 就 像 它 将 对 你 {italics}永 远 结 束 一 样 。 ");
                        jpDialogue.Dialogue.Add("And once you're inches from death, I will finally reveal to you who I really am!");

                        jpDialogue.Talking = true;
                    }
                    jp.Update();
                    jpDialogue.UpdateInteraction();
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    if (jpDialogue.Talking == false)
                    {
                        // Testing `jp.state` lets the float, the sounds and the music start only
                        // once, on the first frame after the dialogue ends.
                        if(jp.state != LibraryJP.State.floating)
                        {
                            jp.state = LibraryJP.State.floating;
                            currentMap.princessAscended = true;
                            player.playerState = Player.PlayerState.standing;
                            Sound.PlayGlobalSoundEvent("jp_float");
                            Sound.PlaySoundEvent(currentMap.machineSound.soundObject, "princess_main_laser_start");
                            Sound.PlaySoundEvent(currentMap.machineSound.soundObject, "princess_machine_stop");
                            Sound.PlayTrack(Sound.MusicNames.jp_theme.ToString(), false, "_play");
                        }
                        player.CutsceneStand();
                        // The camera shakes only on the first frame after the dialogue, while
                        // `specialTimer` is still 0. After 90 frames the scene moves to the title
                        // card.
                        if(specialTimer == 0)
                        {
                            game.Camera.ShakeCamera(8, 8, false);
                        }
                        specialTimer++;
                        if(specialTimer == 90)
                        {
                            specialTimer = 0;

                            state++;
                            timer = 0;
                            
                        }

                       
                    }
                    break;
                // Slides the boss name across the screen. Example: after timer 20 the name moves
                // from -650 in 40 px steps until it reaches 270, after 23 steps, which falls
                // inside the 250 to 300 band. It then crawls 0.5 px per frame for 60 frames up to
                // 300. After that it moves 40 px per frame again, passing 1280 after 25 more
                // steps. By then the other X is -700, so the loop stops.
                case 2:
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    if(firstFrameOfTheState)
                    {
                        timWordPositionX = 1250;
                        gorillaWordPositionX = -650;
                        Sound.PlayGlobalSoundEvent("princess_boss_title");
                        drawTitle = true;
                    }
                    if (drawTitle == true)
                    {
                        if (gorillaWordPositionX < 1280 || timWordPositionX > -311)
                        {
                            if (timer > 20)
                            {
                                // The band includes 250 and excludes 300, so the crawl ends the
                                // moment the value reaches exactly 300.
                                if (gorillaWordPositionX < 300 && gorillaWordPositionX >= 250)
                                {
                                    gorillaWordPositionX += .5f;
                                    timWordPositionX -= .5f;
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

                            //Move onto the next state and reset timer
                            state++;
                            timer = 0;
                        }
                    }
                    break;

                // Creates the temporary "JP" boss so Draw can show its HUD. HealthBarGrow is
                // called every frame to fill the bar. After 250 frames the scene moves to the
                // laser.
                case 3:

                    if(firstFrameOfTheState)
                    {
                        // The spawn point matches the final boss, but the name is "JP" and the
                        // health bar starts empty.
                        phaseOne = new ThePrincessPhaseOne(new Vector2(2150, game.CurrentChapter.CurrentMap.mapRec.Y + 619), "JP", game, ref player, currentMap);
                        phaseOne.CanBeHurt = false;
                        game.CurrentChapter.BossFight = true;
                        game.CurrentChapter.CurrentBoss = phaseOne;
                        Sound.PlayGlobalSoundEvent("princess_health_bar_fill");
                    }
                    player.CutsceneStand();
                    game.CurrentChapter.CurrentBoss.HealthBarGrow();
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    jp.Update();

                    if(timer > 250)
                    {
                        timer = 0;
                        state++;
                    }

                    break;
                    
                // Shows one bold line. UpdateInteraction is never called in this state, so the
                // line cannot be paged away; the laser clears it at frame 14.
                case 4:
                    if(firstFrameOfTheState)
                    {
                        jpDialogue.ClearDialogue();
                        jpDialogue.Dialogue.Add("{bold}现 在 坚 持 住 ， 因 为 我 要 把 你 的 脸 埋 进 你 的 — — ");
                        jpDialogue.Talking = true;

                    }
                    player.CutsceneStand();

                    //Puts the laser in place and activates it
                    if(timer == 60)
                    {
                        Sound.PlayGlobalSoundEvent("jp_laser_death");
                        // Created at exactly timer 60. The block below runs from 60 on, so the
                        // laser is first updated in the same frame it is built.
                        laser = new PrincessLaser(1810, currentMap.mapRec.Y, game, false, 0);
                    }
                    
                        //State for the laser beginning to hit the ground
                        if(timer >= 60)
                        {
                            if (laser.finished == false)
                            {
                                // The laser's first 12 frames run at double speed because Update
                                // is called twice per game frame. After that it is called once per
                                // frame.
                                if (laser.frame < 12)
                                {
                                    laser.Update();
                                }
                                laser.Update();
                            }
                            else //Transition to next state after the cutscene has completed
                            {
                                // Once the laser finishes, the scene waits until `specialTimer`
                                // passes 150 before moving to state 5.
                                specialTimer++;
                                if(specialTimer > 150)
                                {
                                    specialTimer = 0;
                                    state++;
                                    timer = 0;
                                }
                            }
                            // This block runs on every frame from laser frame 14 onward, not only
                            // once. It ends the theme, clears the dialogue and switches JP to the
                            // laser pose.
                            if(laser.frame >= 14)
                            {
                                Sound.StopTrack(Sound.MusicNames.jp_theme.ToString(), true);
                                jpDialogue.ClearDialogue();
                                jpDialogue.CurrentDialogueFace = "Sad";
                                jp.ResetState();
                                jp.state = LibraryJP.State.laser;
                            }
                        }

                    jp.Update();
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    break;

                // Shows "..." until it is dismissed. The collapse sound then plays once, guarded
                // by `jp.state`. After 100 more frames the shake and pan begin.
                case 5:
                    if(firstFrameOfTheState)
                    {
                        jpDialogue.ClearDialogue();
                        jpDialogue.Dialogue.Add("...");
                        jpDialogue.Talking = true;
                        player.playerState = Player.PlayerState.relaxedStanding;
                        
                    }
                    if(jpDialogue.Talking == true)
                    {
                        jpDialogue.UpdateInteraction();
                    }
                    else
                    {
                        if(jp.state != LibraryJP.State.dying)
                        {
                            Sound.PlayGlobalSoundEvent("jp_collapse");
                            jp.state = LibraryJP.State.dying;
                        }
                        jp.Update();
                        specialTimer++;
                        if(specialTimer > 100)
                        {
                            // Shake strength is 1850 divided by the distance from a point 200 px
                            // below the map centre to the camera position. Example: a distance of
                            // 925 gives 2. A distance of 3700 gives 0.5, which is set to 0, so
                            // there is no shake. A distance of 300 gives about 6.2, which is
                            // capped at 4.
                            dis = 1850 / Vector2.Distance(new Vector2(currentMap.mapRec.Center.X, currentMap.mapRec.Center.Y + 200), new Vector2(camfollow.PositionX, player.Rec.Center.Y));
                            if(dis < 1)
                            {
                                dis = 0;
                            }
                            if(dis > 4)
                            {
                                dis = 4;
                            }
                            camera.ShakeCamera(2, dis, false);
                            camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                            // Each frame the map's cutscene Y drops 2, the camera target rises 1
                            // and pans right 30 px until x 2480. This runs from `specialTimer` 101
                            // to 300, which is 200 frames, and then the scene moves to state 6.
                            currentMap.princessCutsceneY -= 2;
                            camfollow.PositionY -= 1;
                            if(camfollow.PositionX < 2480)
                            {
                                camfollow.PositionX += 30;
                            }
                            if(specialTimer > 300)
                            {
                                state++;
                                timer = 0;
                            }
                        }  
                    }
                    break;

                // Starts the phase-one music once. It then keeps the same shake and pan as state 5
                // while FadeOut(30) runs. This case never changes `state` itself.
                case 6:
                    if(firstFrameOfTheState)
                    {
                        Sound.PlayTrack("princess_phase_01", true, "_play");
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.princess_phase_01;
                    }
                    // The shake and pan code repeats state 5's, so changes to either copy need
                    // matching changes in the other.
                    FadeOut(30);
                    dis = 1850 / Vector2.Distance(new Vector2(currentMap.mapRec.Center.X, currentMap.mapRec.Center.Y + 200), new Vector2(camfollow.PositionX, player.Rec.Center.Y));
                    if (dis < 1)
                    {
                        dis = 0;
                    }
                    if (dis > 4)
                    {
                        dis = 4;
                    }
                    camera.ShakeCamera(2, dis, false);
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    currentMap.princessCutsceneY -= 2;
                    camfollow.PositionY -= 1;
                    if (camfollow.PositionX < 2480)
                    {
                        camfollow.PositionX += 30;
                    }
                    break;

                // Runs behind a full-white screen drawn in Draw. The camera is snapped back to the
                // player. After 180 frames the cutscene hands off to the fight.
                case 7:
                    if(firstFrameOfTheState)
                    {
                        Sound.PlaySoundEvent(currentMap.machineSound.soundObject, "princess_main_laser_stop");
                        game.Camera.SetCenterInstantly(player);
                    }
                    // From here the camera follows the player instead of `camfollow`.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                   

                    if(timer > 180)
                    {
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;

                        // Replaces the temporary "JP" boss from state 3 with the real phase-one
                        // boss. It cannot be hurt yet and has a full health bar. This matches
                        // SkipCutscene.
                        phaseOne = new ThePrincessPhaseOne(new Vector2(2150, game.CurrentChapter.CurrentMap.mapRec.Y + 619), "The Axis", game, ref player, currentMap);
                        phaseOne.CanBeHurt = false;
                        phaseOne.SetHealthBarAtMax();
                        game.CurrentChapter.BossFight = true;
                        game.CurrentChapter.CurrentBoss = phaseOne;
                        game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();
                        phaseOne.faceTexture = game.EnemySpriteSheets["CrownFace"];
                        player.playerState = Player.PlayerState.standing;
                        Sound.PlaySoundEvent(currentMap.princessOrbSound.soundObject, "princess_orb_start");
                        currentMap.mapPhase = LibraryThree.MapPhase.two;
                    }
                    break;
                    
            }

        }

        /// <summary>
        /// Draws in two passes. The first is world space with the camera transform. The second is
        /// screen space with the static transform and the menu effect. Both switches have only a
        /// default case, so every state takes the same path, and the Begin inside each one pairs
        /// with the End after it.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch(state)
            {
                
                default:
                    // Draw order sets layering: background, map, NPCs, JP, laser, effects, player,
                    // boss. Anything drawn later appears on top.
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
                    s.Begin(0, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, game.CurrentChapter.CurrentMap, game));

                    game.CurrentChapter.CurrentMap.Draw(s);
                    
                    game.CurrentChapter.DrawNPC(s);

                    if(jp != null)
                    {
                        jp.Draw(s, jpTexture);
                    }

                    // The laser is drawn only in state 4, and only until it reports finished.
                    if(state == 4)
                    {
                        if (laser != null && laser.finished == false)
                        {
                            laser.Draw(s);
                        }
                    }
                    

                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    
                    if(game.CurrentChapter.CurrentBoss != null)
                    {
                        game.CurrentChapter.CurrentBoss.Draw(s);
                    }

                    break;
            }
            s.End();

            switch (state)
            {
                
                default:
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                    s.Begin(0, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if (jpDialogue != null)
                    {
                        if (jpDialogue.Talking == true)
                        {
                            jpDialogue.DrawDialogue(s, false);
                        }
                    }
                    // The boss HUD is shown in state 3, and in state 4 while JP is still floating.
                    // It disappears once laser frame 14 switches JP to the laser pose.
                    if (state == 3 || (state == 4 && jp.state == LibraryJP.State.floating))
                    {
                        if (game.CurrentChapter.BossFight)
                        {
                            game.CurrentChapter.CurrentBoss.DrawHud(s);
                        }
                    }
                    // Only the name graphic is drawn, at a fixed y of 272, over a full-width title
                    // bar.
                    if (drawTitle == true)
                    {
                        s.Draw(game.EnemySpriteSheets["BossTitleBar"], new Vector2(0, 0), Color.White);
                        s.Draw(game.EnemySpriteSheets["jpName"], new Vector2((int)gorillaWordPositionX, 272), Color.White);
                    }

                    // Covers the screen in black for the first five frames of state 0, the frames
                    // right after the camera is snapped to its start point.
                    if(timer < 5 && state == 0)
                    {
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    }
                    // State 6 draws the white fade that FadeOut is driving.
                    if(state == 6)
                    {
                        DrawFadeWhite(s, 0);
                    }
                    if(state == 7)
                    {
                        // In state 7 the screen is solid white over the full 1280x720, so the
                        // camera reset happens out of sight.
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    }

                    break;
                 

            }

            s.End();
        }


    }
}
