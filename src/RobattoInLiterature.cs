/*
 * Scripts a boss introduction across six states, advanced one frame at a time by Play. It plays a
 * phone talk between two helper NPCs and a camera pan while the teacher NPC rises through a fog
 * sprite. Then come an exchange of threats, creation of the RobattoBoss, a flickering intro with a
 * sliding two-part title card, and a health bar that fills before play resumes. talkingState
 * orders the dialogue beats inside states 0 and 2, introState and introTimer pace the intro, and
 * camfollow is the camera target from state 1 on. SkipCutscene jumps straight to the end, with the
 * boss spawned at full health and its music set. Draw layers the world, fog, boss, dialogue, HUD
 * and title.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class RobattoInLiterature : Cutscene
    {
        NPC robatto, janitor, princess;
        /// <summary>
        /// fogAlpha scales the fog sprite's colour. It falls by .01 per frame once state passes 2,
        /// so it reaches zero after 100 frames.
        /// </summary>
        float fogAlpha = 1, nameAlpha = 1;
        /// <summary>
        /// talkingState counts dialogue beats within a state. specialTimer holds off the next beat
        /// for a number of frames. introState and introTimer step the boss's static effect every 45
        /// frames.
        /// </summary>
        int introState, introTimer, talkingState, specialTimer;
        GameObject camfollow;
        RobattoBoss boss;
        Texture2D robattoFog;
        /// <summary>
        /// Screen-space X positions of the two title words, which slide past each other in state 4.
        /// </summary>
        float gorillaWordPositionX, timWordPositionX;
        /// <summary>
        /// Set when the third static step arrives and cleared once both words have slid past their
        /// limits.
        /// </summary>
        bool drawTitle;
        int timeWordsHangInCenter = 100;

        public RobattoInLiterature(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            camfollow = new GameObject();
            camfollow.Rec = new Rectangle(0, 0, 1, 1);
            allowedToSkip = true;
        }
        /// <summary>
        /// Reaches the same end state as finishing the scene. The teacher NPC is moved off this
        /// map, a boss is spawned at the offset state 3 uses, both health bars start full, the
        /// fight track replaces the intro track, and the camera snaps to the player.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            robatto = game.CurrentChapter.NPCs["Mr. Robatto"];
            janitor = game.CurrentChapter.NPCs["The Janitor"];
            princess = game.CurrentChapter.NPCs["The Princess"];

            princess.ClearDialogue();
            janitor.ClearDialogue();
            robatto.ClearDialogue();

            robatto.PositionX = 764;
            robatto.MapName = "none";
            robatto.PositionX = 764;
            robatto.PositionY = 420;
            robatto.UpdateRecAndPosition();
            robatto.FacingRight = true;
            player.FacingRight = false;

            // The boss goes 37 units left of and 49 below the NPC's position. With the NPC at
            // (764, 420), the boss lands at (727, 469).
            boss = new RobattoBoss(new Vector2(robatto.PositionX - 37, robatto.PositionY + 49), "Mr. Robatto", game, ref player, game.CurrentChapter.CurrentMap, 0, RobattoBoss.FightState.literature);
            game.CurrentChapter.CurrentBoss = boss;
            game.CurrentChapter.BossFight = true;
            boss.staticNum = 0;
            // The bars are set full at once here instead of filling as in state 5. The music
            // switch below casts the current map to AxisOfLiterature, so the map must be that
            // type.
            game.CurrentChapter.CurrentBoss.SetHealthBarAtMax();

            ((AxisOfLiterature)game.CurrentChapter.CurrentMap).currentBackgroundMusic = Sound.MusicNames.robattofight;
            boss.SetHealthBarAtMax_Dual();

            Sound.StopTrack("robatto_intro", true);

            UnloadContent();
            state = 0;
            timer = 0;

            game.CurrentChapter.state = Chapter.GameState.Game;
            game.Camera.SetCenterInstantly(player);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // LoadContent is called on the first frame of state 0, so Draw checks robattoFog for
            // null in case it runs earlier.
            robattoFog = content.Load<Texture2D>("Maps\\Literature\\Axis\\robattoFog");

        }
        public override void Play()
        {
            base.Play();
            // Updated every frame regardless of state so the poofs drawn in Draw keep animating.
            Chapter.effectsManager.Update();

            player.CutsceneUpdate();

            if (state > 2 && fogAlpha > 0)
                fogAlpha -= .01f;

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        robatto = game.CurrentChapter.NPCs["Mr. Robatto"];
                        janitor = game.CurrentChapter.NPCs["The Janitor"];
                        princess = game.CurrentChapter.NPCs["The Princess"];

                        // The helper's quest is completed only when one is set.
                        if (janitor.Quest != null)
                            janitor.CompleteQuestSilently(janitor.Quest);

                        //Reset Mr. Robatto
                        robatto.MapName = "Axis of Literature";
                        // Places the teacher NPC low on the map, at mapRec.Y + 934. State 1 then
                        // lifts it one unit per frame up to Y 420.
                        robatto.PositionX = 764;
                        robatto.PositionY = game.CurrentChapter.CurrentMap.mapRec.Y + 934;
                        robatto.UpdateRecAndPosition();
                        robatto.FacingRight = true;

                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("We were right, Daryl! Every classroom must have one of these things.");
                        janitor.Talking = true;
                    }

                    // Only one NPC advances its dialogue per frame, with the princess taking
                    // priority.
                    if (princess.Talking)
                        princess.UpdateInteraction();
                    else if (janitor.Talking)
                        janitor.UpdateInteraction();

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (specialTimer > 0)
                        specialTimer--;

                    // A new beat starts only when nobody is talking and specialTimer has run out.
                    // Beat 1 gives the princess three lines. Beat 2 plays the hang-up sound and
                    // sets a 60-frame pause with no speaker. Beat 3 gives the helper two lines,
                    // and beat 4 moves on to state 1.
                    if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
                    {
                        princess.ClearDialogue();
                        janitor.ClearDialogue();

                        talkingState++;
                        if (talkingState == 1)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("What the hell is that thing?");
                            princess.Dialogue.Add("...");
                            princess.Dialogue.Add("Ugh! My battery is dying. You have the wrench, right? I'm hanging up-- bring it back ASAP, Daryl!");
                        }
                        if (talkingState == 2)
                        {
                            Sound.PlayGlobalSoundEvent("phone_hang_up");
                            specialTimer = 60;
                        }
                        if (talkingState == 3)
                        {
                            janitor.Dialogue.Add("Oh man, now what do we do? I guess you gotta investigate a bit before you destroy it.");
                            janitor.Dialogue.Add("Whatever it is, it ain't up to no good.");
                            janitor.Talking = true;
                        }

                        if (talkingState == 4)
                        {
                            state++;
                            timer = 0;
                        }
                    }

                    break;
                case 1:
                    // At timer 60 the target is placed at the player's horizontal centre and at
                    // height 545, the same height forced on the camera at the end of Play, and the
                    // intro track starts.
                    if (timer == 60)
                    {
                        camfollow.Position = new Vector2(player.VitalRecX + player.VitalRecWidth / 2, 545);
                        Sound.PlayTrack("robatto_intro", true, "_play");
                    }

                    if (timer == 100)
                        player.FacingRight = false;

                    // Up to timer 60 the camera stays on the player. After that it follows
                    // camfollow, which drifts left one unit per frame until X is 1200.
                    if (timer > 60)
                    {
                        if (camfollow.PositionX > 1200)
                            camfollow.PositionX -= 1;
                        camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    }
                    else
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);


                    // This rise ends the state on its own, regardless of the pan. The NPC climbs
                    // one unit per frame until Y is at most 420, and then state 2 begins.
                    if (robatto.PositionY > 420)
                    {
                        robatto.PositionY -= 1;
                    }
                    else
                    {
                        state++;
                        timer = 0;
                    }
                    robatto.UpdateRecAndPosition();
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        player.FacingRight = false;
                        robatto.ClearDialogue();
                        robatto.Dialogue.Add("Hello there student Daryl Whitelaw!");
                        robatto.Dialogue.Add("You are in violation of rule code 2.17.B of the Water Falls High School Student Mandate: Existing in restricted territory without proper documentation.");
                        robatto.Dialogue.Add("Uh oh! As is protocol for this circumstance, I must perform discipline. For your protection, please do not resist. There is no reason for this to affect our friendship!");
                        robatto.Talking = true;

                        // talkingState still holds 4 from state 0, so it is zeroed for this
                        // state's own beats.
                        talkingState = 0;
                    }

                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);

                    if (robatto.Talking)
                        robatto.UpdateInteraction();
                    else if (janitor.Talking)
                        janitor.UpdateInteraction();



                    // Same beat pattern as state 0 but without a pause: beats 1 and 3 are the
                    // helper, beats 2 and 4 are the teacher, and beat 5 moves to state 3.
                    if (!robatto.Talking && !janitor.Talking)
                    {
                        robatto.ClearDialogue();
                        janitor.ClearDialogue();

                        talkingState++;
                        if (talkingState == 1)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("Oh crap, Daryl. Time to cut losses - you need to bust that machine up and get out of there.");
                        }
                        if (talkingState == 2)
                        {
                            robatto.Dialogue.Add("This possibility was not expected. Who is it you are speaking with, Daryl?");
                            robatto.Dialogue.Add("I do hope it is not someone you aren't supposed to be talking to. Otherwise I will be forced to perform extra punishment and investigate your friend as well.");
                            robatto.Talking = true;
                        }
                        if (talkingState == 3)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("If they find out I'm helping you it's all over, kid. You've gotta stop him.");
                        }
                        if (talkingState == 4)
                        {
                            robatto.Dialogue.Add("Very well, Daryl Whitelaw.");
                            robatto.Dialogue.Add("Prepare for discipline.");
                            robatto.Talking = true;
                        }

                        if (talkingState == 5)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        boss = new RobattoBoss(new Vector2(robatto.PositionX - 37, robatto.PositionY + 49), "Mr. Robatto", game, ref player, game.CurrentChapter.CurrentMap, 0, RobattoBoss.FightState.literature);
                        game.CurrentChapter.CurrentBoss = boss;
                        game.CurrentChapter.BossFight = true;
                        boss.staticNum = 0;
                        robatto.MapName = "None";

                        // All of state 3's work happens on its first frame and state advances at
                        // once, so it lasts a single frame.
                        state++;
                        timer = 0;
                        introState = 0;


                        Sound.StopTrack("robatto_intro", true);
                        ((AxisOfLiterature)game.CurrentChapter.CurrentMap).currentBackgroundMusic = Sound.MusicNames.robattofight;
                        game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                    }
                    break;
                case 4:
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);
                    if (firstFrameOfTheState)
                    {
                        // The title words start on opposite sides: Name1 at -650 moving right,
                        // Name2 at 1250 moving left.
                        timWordPositionX = 1250;
                        gorillaWordPositionX = -650;
                        Sound.PlayGlobalSoundEvent("robatto_boss_title");
                    }

                    // Every 45 frames introState and boss.staticNum step up, three times in all.
                    // The third step, 135 frames in, turns on the title card.
                    introTimer++;
                    if (introTimer >= 45 && introState < 3)
                    {
                        introTimer = 0;
                        introState++;
                        boss.staticNum++;
                        if (introState == 3)
                            drawTitle = true;
                    }

                    if (drawTitle)
                    {
                        // Both words move 40 units per frame, except while Name1 is from 250 to
                        // just under 300, where they move .5 per frame so the card lingers near
                        // centre. Trace: Name1 reaches 270 after 23 steps, creeps to 300 over 60
                        // frames, then needs 25 more steps to pass 1280. Name2 passes -311 sooner,
                        // so Name1 decides when the card ends.
                        if (gorillaWordPositionX < 1280 || timWordPositionX > -311)
                        {
                            if (timer > 20)
                            {
                                if (gorillaWordPositionX >= 250 && gorillaWordPositionX < 300)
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
                            // Once both words are past their limits the card is hidden and state 5
                            // starts.
                            drawTitle = false;
                            state++;
                            timer = 0;
                        }
                    }

                    break;
                case 5:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("robatto_health_bar_fill");

                    }

                    // HealthBarGrow runs every frame until timer passes 250. The bars are then
                    // forced full, so they end full however far the growth got.
                    game.CurrentChapter.CurrentBoss.HealthBarGrow();
                    camera.StartUpdate(camfollow, game, game.CurrentChapter.CurrentMap);

                    if (timer > 250)
                    {
                        boss.SetHealthBarAtMax();
                        boss.SetHealthBarAtMax_Dual();
                        timer = 0;
                        // Control returns to the fight; timer is zeroed, but state stays at 5.
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        UnloadContent();
                    }
                    break;
            }

            //these lines below take over the camera. NEVER let them play before the cutscene begins!
            if (state > 1 || (state == 1 && timer > 59))
            {
                // From timer 60 of state 1 onward, this overrides what StartUpdate did this frame.
                // Both the target and the current centre are set to camfollow's X at height 545,
                // so the camera jumps rather than eases.
                game.Camera.centerTarget = new Vector2((float)camfollow.PositionX, 545);
                game.Camera.center = game.Camera.centerTarget;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);

            if (game.CurrentChapter.CurrentBoss != null)
                game.CurrentChapter.CurrentBoss.Draw(s);

            // The fog is drawn in world space at X 651 and mapRec.Y + 881. Multiplying the colour
            // by fogAlpha fades the whole sprite, so it is invisible at 0.
            if (robattoFog != null)
                s.Draw(robattoFog, new Vector2(651, game.CurrentChapter.CurrentMap.mapRec.Y + 881), Color.White * fogAlpha);
            s.End();

            //Foreground Drawing layer
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            //Overlay layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // Only one dialogue box is drawn per frame, in priority order: teacher, then helper,
            // then princess.
            if (robatto != null && robatto.Talking)
            {
                robatto.DrawDialogue(s, false);
            }
            else if (janitor != null && janitor.Talking)
            {
                janitor.DrawDialogue(s, false);
            }
            else if (princess != null && princess.Talking)
            {
                princess.DrawDialogue(s, false);
            }

            //Boss Health Bars
            if (state >= 5 && game.CurrentChapter.BossFight == true)
                game.CurrentChapter.CurrentBoss.DrawHud(s);

            if(drawTitle)
            {
                // The title art is in screen space: the bar at the origin and the two words at
                // heights 191 and 359, with their X truncated to whole pixels.
                s.Draw(RobattoBoss.animationTextures["BossTitleBar"], new Vector2(0, 0), Color.White);
                s.Draw(RobattoBoss.animationTextures["Name1"], new Vector2((int)gorillaWordPositionX, 191), Color.White);
                s.Draw(RobattoBoss.animationTextures["Name2"], new Vector2((int)timWordPositionX, 359), Color.White);
            }

            s.End();
        }
    }
}
