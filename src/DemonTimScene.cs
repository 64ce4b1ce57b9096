/*
 * Runs a skippable scene in which a hidden demon fades in, argues with two others, transforms and
 * breaks the ground. Play steps a numbered state machine once per tick. Most states give lines to
 * one NPC, wait until that NPC stops talking, then clear its list and advance. The transform swaps
 * the NPC for sprites from the Treachery map, which TimStand and TimGroundPound animate through
 * the shared timFrame, timDelay and timState fields that DrawTim reads. The groundDestroyed
 * chapter flag, set by the ground pound or by SkipCutscene, drives the impact animation in both
 * Play and Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DemonTimScene : Cutscene
    {
        #region Variables
        NPC tim;
        NPC alan;
        NPC paul;
        GameObject camFollow;
        /// <summary>
        /// Sprite frame shared by the stand and pound animations; it is reset to 0 whenever an
        /// animation loops or hands over.
        /// </summary>
        int timFrame;
        /// <summary>
        /// Ticks left before timFrame moves on; every animation refills it to 5, so each frame
        /// shows for five calls.
        /// </summary>
        int timDelay = 5;
        float nameAlpha = 1;
        /// <summary>
        /// Row of the impact sprite strip; once the ground is destroyed it advances one row per 5
        /// ticks and stops at 8.
        /// </summary>
        int impactFrame;
        int impactDelay = 5;
        int talkingState;
        bool timIntroPlaying = true;
        bool platformsFall;
        bool timTransformPlaying;
        bool playedExitTitleSound;
        /// <summary>
        /// Counts completed stand loops. One loop before the transform hands over to the pound;
        /// five loops after it hand over to the snarl.
        /// </summary>
        int timesTimStandLooped;
        /// <summary>
        /// Ticks since the current transform phase began in state 11; it selects the visible
        /// windows and is zeroed when the pound starts.
        /// </summary>
        int timTransformTimer;
        /// <summary>
        /// Set when the pound passes its last frame; it ends state 11 and switches TimStand to its
        /// six-frame branch.
        /// </summary>
        bool transformed;
        bool mapTransformed;

        /// <summary>
        /// Which transform animation is running; DrawTim draws frame 0 for stand, timFrame for
        /// pound and nothing for snarl.
        /// </summary>
        TimState timState;
        enum TimState
        {
            stand,
            snarl,
            pound
        }

        #endregion

        public DemonTimScene(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            // Lets the player bypass this scene through SkipCutscene.
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps to an after-scene state without running the rest of the script. The three NPCs are
        /// moved to x 20000 with empty dialogue and the player regains control facing left. The
        /// transform sound is released, tim's map name becomes None, the overlay is turned off,
        /// chunkY is set to 730, sound stops and groundDestroyed is set, just as TimGroundPound
        /// sets it.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            paul.RecX = 20000;
            alan.RecX = 20000;
            tim.RecX = 20000;
            paul.ClearDialogue();
            alan.ClearDialogue();
            tim.ClearDialogue();
            player.playerState = Player.PlayerState.standing;
            player.FacingRight = false;

            UnloadContent();
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            tim.MapName = "None";
            (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = false;
            (game.CurrentChapter.CurrentMap as Treachery).chunkY = 730;
            Sound.StopAllSoundEffects();
            Sound.PlayGlobalSoundEvent("gorilla_tim_music_stop");
            game.ChapterFour.ChapterBooleans["groundDestroyed"] = true;
        }

        /// <summary>
        /// Advances the stand animation by one call. Before the transform it cycles frames 0 to 3;
        /// after one loop of 20 calls it switches timState to pound and restarts timTransformTimer.
        /// After the transform it cycles frames 0 to 5 and hands over to the snarl after five loops
        /// of 30 calls.
        /// </summary>
        public void TimStand()
        {
            timDelay -= 1;
            if (timDelay <= 0)
            {
                timFrame += 1;
                timDelay = 5;

                if (!transformed)
                {
                    if (timFrame > 3)
                    {
                        timesTimStandLooped += 1;
                        timFrame = 0;
                        if (timesTimStandLooped == 1)
                        {
                            timesTimStandLooped = 0;
                            timState = TimState.pound;
                            timTransformTimer = 0;
                        }
                    }
                }
                else
                {
                    if (timFrame > 5)
                    {
                        timesTimStandLooped += 1;
                        timFrame = 0;
                        if (timesTimStandLooped == 5)
                        {
                            timesTimStandLooped = 0;
                            timState = TimState.snarl;

                        }
                    }
                }}
        }

        /// <summary>
        /// Plays frames 0 to 4 at five calls each, then returns to stand on the 25th call.
        /// </summary>
        public void TimSnarl()
        {
            timDelay -= 1;

            if (timDelay <= 0)
            {
                timFrame += 1;
                timDelay = 5;
                if (timFrame > 4)
                {
                    timFrame = 0;
                    timState = TimState.stand;
                }
            }
        }

        /// <summary>
        /// Advances the pound from the current frame. Starting at frame 0, the 40th call reaches
        /// frame 8: the ground is marked destroyed, tim leaves the map and the camera shakes. That
        /// branch runs once, because the next increment is five calls later. The 55th call passes
        /// frame 10, sets transformed and pins the frame at 10.
        /// </summary>
        public void TimGroundPound()
        {
            timDelay -= 1;

            if (timDelay <= 0)
            {
                timFrame += 1;
                timDelay = 5;

                if (timFrame == 8)
                {
                    platformsFall = true;
                    game.ChapterFour.ChapterBooleans["groundDestroyed"] = true;
                    tim.MapName = "None";
                    game.Camera.ShakeCamera(37, 23, false);
                }

                if (timFrame > 10)
                {
                    transformed = true;
                    timFrame = 10;
                }
            }
        }

        /// <summary>
        /// Loads the transform sound played in state 10; UnloadContent releases it both at the
        /// normal end and in SkipCutscene.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadSoundEvents(new[] { "cutscene_minotaur_tim_transform" }, 1);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new[] { "cutscene_minotaur_tim_transform" }, 1);
        }

        /// <summary>
        /// Each tick first services the ground break, then runs the current state; a state that
        /// ends zeroes timer so the next state's time checks start from zero.
        /// </summary>
        public override void Play()
        {
            base.Play();


            // Checked outside the switch, so once the flag is set the break effect and impact
            // animation keep running through every later state. impactFrame reaches 7 after 35
            // ticks, and at that point Draw stops showing the impact.
            if (game.ChapterFour.ChapterBooleans["groundDestroyed"])
            {
                (game.CurrentChapter.CurrentMap as Treachery).PlayGroundBreak();

                if (impactFrame < 8)
                {
                    impactDelay -= 1;
                    if (impactDelay <= 0)
                    {
                        impactDelay = 5;
                        impactFrame += 1;
                    }
                }
            }

            switch (state)
            {
                case 0:
                    // Set-up: tim is placed at x 2926 and made fully transparent, so he is on the
                    // Treachery map but unseen until state 1 fades him in. camFollow starts at the
                    // camera's centre and the player's vertical centre; later states aim the
                    // camera at it so the view can pan on its own.
                    if (firstFrameOfTheState)
                    {
                        tim = game.CurrentChapter.NPCs["Demon Tim"];
                        alan = game.CurrentChapter.NPCs["Demon Alan"];
                        paul = game.CurrentChapter.NPCs["Demon Paul"];

                        tim.PositionX = 2926;
                        tim.Alpha = 0.0f;

                        player.playerState = Player.PlayerState.relaxedStanding;
                        camFollow = new GameObject();
                        camFollow.PositionX = camera.center.X;
                        camFollow.YScroll = true;
                        camFollow.PositionY = player.VitalRec.Center.Y;
                        alan.FacePlayer();
                        tim.MapName = "Treachery";
                        Chapter.effectsManager.ClearDustPoofs();

                        alan.ClearDialogue();

                        // Completes whatever quest paul holds, without the usual completion
                        // feedback, before alan opens the scene.
                        paul.CompleteQuestSilently(paul.Quest);
                        LoadContent();
                        alan.ClearDialogue();
                        alan.Dialogue.Add("Did you do it? Tim loves flowers. He's sure to thank us.");
                        alan.Talking = true;



                        paul.FacePlayer();
                        alan.FacePlayer();


                    }

                    if (alan.Talking) alan.UpdateInteraction();
                    if (paul.Talking) paul.UpdateInteraction();

                    // Only one exchange follows alan's line: paul speaks at talkingState 1, and at
                    // 2 the scene moves on to the reveal.
                    if (!paul.Talking && !alan.Talking)
                    {
                        alan.ClearDialogue();
                        paul.ClearDialogue();

                        alan.CurrentDialogueFace = "Normal";
                        paul.CurrentDialogueFace = "Normal";

                        talkingState += 1;

                        if (talkingState == 1)
                        {
                            paul.Talking = true;
                            paul.Dialogue.Add("Don't think too much about forcefully entering someone's locker. See, we surprise Timrog'nadauth with flowers all the" +
                                              " time and he absolutely loves it. Friends love flowers!");
                        }

                        if (talkingState == 2)
                        {
                            state++;
                            timer = 0;
                            return;
                        }
                    }

                    break;
                case 1:
                    // The line goes into the cutscene's own dialogue list rather than an NPC's,
                    // and Draw shows it once timer passes 2. The music switches to the fight
                    // track's intro state.
                    if (firstFrameOfTheState)
                    {
                        dialogue.Add("SKREEE!! Who dares desecrate my possessions with wretched weeds!");
                        DialogueState = 0;
                        alan.ClearDialogue();
                        paul.ClearDialogue();
                        Sound.StopAllMusic();
                        Sound.WwiseSetMusicState("TimFight", "Intro");
                        Sound.PlayGlobalSoundEvent("gorilla_tim_music_start");
                        player.FacingRight = false;
                    }

                    // From here on the camera follows camFollow, not the player.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // alan turns after 20 ticks and paul after 40, so their reactions are
                    // staggered.
                    if (timer > 20) alan.FacingRight = false;

                    if (timer > 40) paul.FacingRight = false;

                    // After 30 ticks the target pans left 6 pixels a tick until it is at or just
                    // below 3451.
                    if (camFollow.PositionX > 3451 && timer > 30)
                    {
                        camFollow.PositionX -= 6;
                    }

                    // The fade starts only after 120 ticks and adds 0.007 a tick, so tim needs
                    // about 143 more ticks to become opaque. Once he is, the cutscene text is
                    // cleared and the scene advances.
                    if (tim.Alpha < 1)
                    {
                        if (timer > 120) tim.Alpha += 0.007f;
                        tim.UpdateRecAndPosition();
                    }
                    else
                    {
                        dialogue.Clear();
                        tim.Dialogue.Clear();
                        tim.moveState = NPC.MoveState.standing;
                        timer = 0;
                        state++;
                    }

                    break;
                // States 2 to 6 share one pattern: lines go to one speaker on the first frame,
                // only that speaker is updated, and when it stops talking its list is cleared and
                // the state advances.
                case 2:
                    if (firstFrameOfTheState)
                    {
                        tim.Dialogue.Add("I demand to know! Was it you, Paulaixoch? Or perhaps your repugnant collaborator, the horrid Alanvuzhar!!");
                        tim.Dialogue.Add("SKREE! Setting my flesh ablaze was all in good spirits the last time. How joyous it is to feel one's body bubble like boiling grease from the" +
                                         " mere touch of these WRETCHED WEEDS SKREEEE!");
                        tim.Dialogue.Add("I know not how you continue to intrude upon my locker, but I pledge my word that it will never happen again-- For I shall rain eternal" +
                                         " agony down upon you both! SKREE!!");
                        tim.Talking = true;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    tim.UpdateInteraction();

                    if (!tim.Talking)
                    {
                        tim.Dialogue.Clear();
                        timer = 0;
                        state++;

                    }

                    break;

                case 3:
                    if (firstFrameOfTheState)
                    {
                        paul.Dialogue.Add("*snort* Open your eyes and see the truth, you stupid beast! It was Dan who violated your locker, not I nor good Alanvuzhar!");
                        paul.Talking = true;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    paul.UpdateInteraction();

                    if (!paul.Talking)
                    {
                        paul.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }
                    break;

                case 4:
                    if (firstFrameOfTheState)
                    {
                        alan.Dialogue.Add("*hissss* He speaks the truth! We knew nothing of this despicable act. Nothing!");
                        alan.Talking = true;

                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    alan.UpdateInteraction();

                    if (!alan.Talking)
                    {
                        alan.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }

                    break;
                case 5:
                    if (firstFrameOfTheState)
                    {
                        tim.Dialogue.Add("Dan?! I have never known a Dan. Show him to me!");
                        tim.Talking = true;

                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    tim.UpdateInteraction();

                    if (!tim.Talking)
                    {
                        tim.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }

                    break;

                case 6:
                    if (firstFrameOfTheState)
                    {
                        paul.Dialogue.Add("He's right here! He's new.");
                        paul.Dialogue.Add("Way to go, you pissed Timrog'nadauth off. We're outta here.");
                        paul.Talking = true;
                    }

                    // paul turns to the player from his second line on, once DialogueState is past
                    // 0.
                    if (paul.DialogueState > 0) paul.FacePlayer();

                    paul.UpdateInteraction();

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    if (!paul.Talking)
                    {
                        paul.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }
                    break;

                case 7:

                    // A short pause that ends once timer exceeds 2.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    if (timer > 2)
                    {
                        timer = 0;
                        state++;
                    }

                    break;
                case 8:
                    if (firstFrameOfTheState)
                    {
                        tim.Dialogue.Add("Heed my words, one who is called Dan: I shall let you free, unharmed, if you only express remorse for your heinous act." +
                                        " Refuse me, however, and I shall torment your feeble soul for all eternity! What say you, Dan?");
                        tim.Talking = true;
                        paul.Position = new Microsoft.Xna.Framework.Vector2(paul.RecX, paul.RecY);
                        alan.Position = new Microsoft.Xna.Framework.Vector2(alan.RecX, alan.RecY);
                    }

                    // alan and paul fade by 0.008 a tick across states 8 to 10, which takes 125
                    // ticks from full opacity. Only alan's alpha is tested; paul's changes by the
                    // same amount.
                    if (alan.Alpha > 0)
                    {
                        alan.Alpha -= 0.008f;
                        paul.Alpha -= 0.008f;
                    }

                    tim.UpdateInteraction();

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    if (!tim.Talking)
                    {
                        tim.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }
                    break;

                case 9:
                    if (alan.Alpha > 0)
                    {
                        alan.Alpha -= 0.008f;
                        paul.Alpha -= 0.008f;
                    }


                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // No one speaks here; the scene waits 320 ticks while the fade continues.
                    if (timer > 320)
                    {
                        timer = 0;
                        state++;
                    }

                    break;

                case 10:
                    if (firstFrameOfTheState)
                    {
                        tim.Dialogue.Add("Aye, too prideful to fess up to your sins, I see...");
                        tim.Dialogue.Add("Then prepare for eternal suffering, mortal! SKREE!");
                        tim.Talking = true;
                    }

                    if (alan.Alpha > 0)
                    {
                        alan.Alpha -= 0.008f;
                        paul.Alpha -= 0.008f;
                    }

                    tim.UpdateInteraction();

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // When tim's last line closes, the music moves to its Transform state and the
                    // sound loaded in LoadContent starts.
                    if (!tim.Talking)
                    {
                        Sound.WwiseSetMusicState("TimFight", "Transform");
                        timTransformPlaying = true;
                        Sound.PlayGlobalSoundEvent("cutscene_minotaur_tim_transform");
                        tim.Dialogue.Clear();
                        timer = 0;
                        state++;
                    }
                    break;

                case 11:

                    // Each tick also turns the sprite overlay on; while it is on, Draw shows
                    // DrawTim in place of the NPCs.
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = true;


                    /// MOSTLY FOR TIM TRANSFORMING VISUALS
                    if (!transformed)
                    {
                        timTransformTimer += 1;
                        // The stand phase is drawn and animated only during the listed windows and
                        // hidden in the gaps, so the sprite flickers. Hidden ticks do not call
                        // TimStand, so its 20-call loop spans more than 20 ticks. For example,
                        // ticks 1 to 9 give nine calls and the loop ends at tick 36.
                        if (timState == TimState.stand)
                        {
                            if (timTransformTimer < 10 || (timTransformTimer > 25 && timTransformTimer < 45) || (timTransformTimer > 65 && timTransformTimer < 85)
                            || (timTransformTimer > 105 && timTransformTimer < 125) || (timTransformTimer > 155 && timTransformTimer < 170) || timTransformTimer > 190)
                            {
                                (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = true;
                                TimStand();
                            }
                            else
                            {
                                (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = false;
                            }

                        }

                        else if (timState == TimState.pound)
                        {
                            // The pound flickers the same way, counting from 0 again after the
                            // handover. Visible ticks are 1–4, 16–24, 36–39, 46–49 and 56 onward.
                            // The 40th call, which breaks the ground, falls on tick 74; the 55th,
                            // which sets transformed, falls on tick 89.
                            if (timTransformTimer < 5 || (timTransformTimer > 15 && timTransformTimer < 25) || (timTransformTimer > 35 && timTransformTimer < 40)
                            || (timTransformTimer > 45 && timTransformTimer < 50) || timTransformTimer > 55)
                            {
                                (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = true;
                                TimGroundPound();
                            }
                            else
                            {
                                (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = false;
                            }
                        }
                    }

                    // The overlay stays on, so the last pound frame remains on screen into state
                    // 12.
                    if (transformed)
                    {
                        timer = 0;
                        state++;
                    }
                    break;
                case 12:


                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // Fires only on tick 120: the music stops, the camera shakes and the overlay
                    // is hidden, so Draw shows the NPCs again.
                    if (timer == 120)
                    {
                        Sound.PlayGlobalSoundEvent("gorilla_tim_music_stop");
                        camera.ShakeCamera(20, 20, false);
                        (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = false;
                    }

                    // From tick 181, alan and paul fade back in at the fade-out rate; the block at
                    // tick 400 then sets both to exactly 1.
                    if (timer > 180)
                    {
                        if (alan.Alpha < 1)
                        {
                            alan.Alpha += 0.008f;
                            paul.Alpha += 0.008f;
                        }
                    }

                    // Ends the scene after 400 ticks: the sound is released, control returns to
                    // the chapter, tim leaves the map and the overlay is turned off. Each NPC is
                    // left with one queued line after its list is cleared.
                    if (timer > 400)
                    {
                        paul.Alpha = 1;
                        alan.Alpha = 1;
                        UnloadContent();
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        tim.MapName = "None";
                        (game.CurrentChapter.CurrentMap as Treachery).drawTimMap = false;
                        Sound.StopAllSoundEffects();
                        alan.ClearDialogue();
                        paul.ClearDialogue();
                        alan.Dialogue.Add("You killed Tim. That isn't cool, Derek.");
                        paul.Dialogue.Add("You killed Tim. That isn't cool, Derek.");
                    }

                    break;
            }
        }
        /// <summary>
        /// Draws from the Treachery map's demonTim textures, 55 pixels right of tim's X and at the
        /// map's top edge plus 287 plus chunkY. Nothing is drawn in the snarl state or while the
        /// overlay flag is off.
        /// </summary>
        public void DrawTim(SpriteBatch s)
        {
            if ((game.CurrentChapter.CurrentMap as Treachery).drawTimMap)
            {
                if (timState == TimState.stand)
                {
                    s.Draw((game.CurrentChapter.CurrentMap as Treachery).demonTim["MinotaurTim" + "0"], new Vector2((int)tim.PositionX + 55,
                        game.CurrentChapter.CurrentMap.mapRec.Y + 287 + (int)(game.CurrentChapter.CurrentMap as Treachery).chunkY), Color.White);

                }

                else if (timState == TimState.pound)
                {
                    s.Draw((game.CurrentChapter.CurrentMap as Treachery).demonTim["MinotaurTim" + timFrame], new Vector2((int)tim.PositionX + 55,
                        game.CurrentChapter.CurrentMap.mapRec.Y + 287 + (int)(game.CurrentChapter.CurrentMap as Treachery).chunkY), Color.White);
                }
            }
        }

        /// <summary>
        /// The reveal and tim's first speech have their own layouts; every other state uses the
        /// default, which can swap the NPCs for DrawTim and add the impact sprite.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 1: // tim reveal
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);

                    }
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        if (timer > 2) DrawDialogue(s, true);

                    }
                    s.End();
                    break;
                case 2: // tim dialogue
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);

                    }
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        tim.DrawDialogue(s, false);

                    }
                    s.End();

                    break;

                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        // The overlay and the NPCs are exclusive, so toggling drawTimMap in state
                        // 11 alternates between the sprite and the NPCs.
                        if ((game.CurrentChapter.CurrentMap as Treachery).drawTimMap) DrawTim(s);
                        else game.CurrentChapter.DrawNPC(s);

                        if (game.ChapterFour.ChapterBooleans["groundDestroyed"])
                        {
                            // The impact sheet is a vertical strip of 1292 by 482 frames, with
                            // impactFrame picking the row. Frame 3, for example, reads from y
                            // 1446. Rows 0 to 6 are shown, and the sprite disappears at 7.
                            if (impactFrame < 7)
                            {
                                s.Draw((game.CurrentChapter.CurrentMap as Treachery).impact, new Vector2(2579,
                                    game.CurrentChapter.CurrentMap.mapRec.Y + 514), new Rectangle(0, 482 * impactFrame, 1292, 482), Color.White);
                            }
                        }

                        player.Draw(s);

                    }
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        // tim, alan and paul stay null until state 0's first frame, so each is
                        // checked before its dialogue is drawn.
                        if (tim != null && tim.Talking) tim.DrawDialogue(s, false);
                        if (alan != null && alan.Talking) alan.DrawDialogue(s, false);
                        if (paul != null && paul.Talking) paul.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
            }

        }
    }
}
