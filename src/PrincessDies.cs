/*
 * Plays the scripted scene in Eli's office where the Princess dies, Eli speaks, Daryl transforms,
 * the player makes a join-or-refuse choice, Eli transforms and the boss fight begins, ending with
 * Daryl falling through the floor. Play and Draw both switch on the inherited state counter: Play
 * moves the scene forward, and Draw picks how each state is rendered. Some changes of state happen
 * in Draw, when a video reports that it has finished. State 0 must run first, because it loads the
 * videos and sets up the map, Eli and the Princess that later states and SkipCutscene use. Eli's
 * spoken lines are sound events named "eli_" plus a number, kept in step with the dialogue pages
 * through currentEliDialogue.
 */
using System.Linq;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class PrincessDies : Cutscene
    {
        /// <summary>
        /// Plays the Princess death video in state 5. It is also disposed at timer 180 of state 8.
        /// </summary>
        VideoPlayer_Daryl videoPlayer;
        /// <summary>
        /// Plays the short credits video in state 13, which is reached only when the player answers
        /// 1 to the decision in state 11.
        /// </summary>
        VideoPlayer_Daryl videoPlayerShortCredits;
        /// <summary>
        /// Screen Y of the falling Daryl sprite in state 18. It starts above the view and counts as
        /// landed once it passes 490.
        /// </summary>
        float playerFallPosY = -150;
        /// <summary>
        /// Number of the next "eli_N" voice clip. Each state resets it so the clips line up with
        /// that state's dialogue pages.
        /// </summary>
        int currentEliDialogue = 1;
        /// <summary>
        /// Set from the chapter's current map in state 0. A map of any other type would leave it
        /// null, and state 0 would then fail at once.
        /// </summary>
        ElisOffice currentMap;
        EliNPC eli;
        /// <summary>
        /// Taken from the side quest manager's random NPC and renamed and re-scripted as the
        /// Princess.
        /// </summary>
        NPC princess;
        /// <summary>
        /// When false, Draw shows the rotated flinch sprite at playerFallPosY in states 18 and 19.
        /// When true, it draws the normal player.
        /// </summary>
        bool playerHitGround;
        /// <summary>
        /// Extra pixels added to playerFallPosY on each frame of the fall. It is reset to 0 on
        /// landing.
        /// </summary>
        float playerFallVelocity;
        /// <summary>
        /// Eli's DialogueState taken just before UpdateInteraction, so a page turn can be seen by
        /// comparing the two values.
        /// </summary>
        int previousDialogueState;
        /// <summary>
        /// Invisible anchor that the camera follows at the end of every Play call. It is placed at
        /// X 1250 only in state 0.
        /// </summary>
        GameObject camFollow;

        public PrincessDies(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            // Skipping is allowed only in dev mode. SkipCutscene checks the same flag again.
            if (MainMenu.DEV_MODE)
                this.allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the scene's end state: the boss fight has started, the player is super
        /// deluxe, the first classroom has been entered and the fall has landed. Eli, the Princess
        /// and currentMap must already be set, so this relies on state 0 having run.
        /// </summary>
        public override void SkipCutscene()
        {
            if (MainMenu.DEV_MODE)
            {
                base.SkipCutscene();

                // The null check covers a skip made before LoadContent has created the player.
                if (videoPlayer != null)
                    videoPlayer.Stop();

                Sound.StopAllMusic();

                game.CurrentChapter.state = Chapter.GameState.Game;
                player.playerState = Player.PlayerState.standing;
                eli.ClearDialogue();
                princess.ClearDialogue();
                currentMap.currentBackgroundMusic = Sound.MusicNames.daryltheme_instrumental;
                eli.excited = false;
                currentMap.StartBossFight();
                eli.MapName = null;
                Sound.PlayGlobalSoundEvent("music_bathroom_exit");
                player.superDeluxe = true;
                player.MoveFrame = 0;
                game.Camera.ShakeCamera(10, 10, false);
                currentMap.EnterFirstClassroom();
                // Puts the fall values where the state 18 landing leaves them, so anything that
                // draws the fall shows a landed player.
                playerFallPosY = 490;
                playerHitGround = true;
                playerFallVelocity = 0;
                state++;
                timer = 0;
                // Centres on the player instead of on camFollow, which stays at the office
                // position.
                game.Camera.SetCenterInstantly(player);

                timer = 0;
                UnloadContent();
            }
        }

        /// <summary>
        /// Stops any clip still playing on Eli's sound object before starting the new one, so two
        /// voice lines never overlap.
        /// </summary>
        public void PlayEliDialogue(string soundEvent)
        {
            StopEliDialogue();
            Sound.PlaySoundEvent(currentMap.eliSound.soundObject, soundEvent);
        }

        public void StopEliDialogue()
        {
            Sound.PlaySoundEvent(currentMap.eliSound.soundObject, "Stop_Object");
        }

        /// <summary>
        /// Called by Play on the first frame of state 0, not by the caller. The hawk cry loaded
        /// here is used in state 12.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            videoPlayer = new VideoPlayer_Daryl(Cutscene.content, "Cutscenes\\PrincessDies");
            videoPlayerShortCredits = new VideoPlayer_Daryl(Cutscene.content, "Cutscenes\\Credits_Short");

            Sound.LoadSoundEvents(new string[] { "cutscene_hawk_cry" });
        }

        /// <summary>
        /// Called at the end of state 19 and by SkipCutscene. It releases the hawk cry event and
        /// both video players.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            Sound.UnloadSoundEvents(new string[] { "cutscene_hawk_cry" });
            videoPlayer.Dispose();
            videoPlayerShortCredits.Dispose();
        }

        /// <summary>
        /// Each call runs one frame of the current state. The inherited timer counts frames within
        /// a state, and firstFrameOfTheState marks the entry frame used for one-time setup. Most
        /// dialogue states wait for a set timer value, set Talking, update the interaction until it
        /// closes, and then advance on the next tick past that value.
        /// </summary>
        public override void Play()
        {
            base.Play();

            switch(state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        camFollow = new GameObject();
                        camFollow.PositionX = 1250;

                        // Must come before anything in states 5 and 13 uses a video player.
                        LoadContent();

                        currentMap = game.CurrentChapter.CurrentMap as ElisOffice;
                        // Switches the map to its super deluxe setup before any of the transform
                        // draws in later states.
                        currentMap.SwitchToSuperDeluxe();

                        princess = game.SideQuestManager.randomNPC as NPC;
                        princess.displayName = "The Princess";
                        princess.Name = "The Princess";
                        princess.CurrentDialogueFace = "Dying";
                        princess.ClearDialogue();
                        princess.Dialogue.Add("......d-- Daddy?");
                        princess.Dialogue.Add("...What happened? ...");

                        eli = game.ChapterFive.NPCs["Eli Bavarius"] as EliNPC;
                        eli.MapName = "Eli's Office";
                        eli.ClearDialogue();
                        eli.Dialogue.Add("You failed, Princess.");
                        eli.CurrentDialogueFace = null;
                        // Centres on the anchor's X with a Y of 0, so the first frame is framed
                        // before the fade-in.
                        camera.SetCenterInstantly(camFollow.PositionX, 0);
                        player.PositionX = 300;
                    }

                    // Draw applies the matching fade while the state is 0 or 6.
                    FadeIn();

                    break;
                case 1:
                    // Dialogue opens at frame 65. The timer > 66 check below stops the state from
                    // advancing during the frames before Talking is set.
                    if(timer == 65)
                    {
                        princess.Talking = true;
                    }

                    if (princess.Talking)
                        princess.UpdateInteraction();
                    else if(timer > 66)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    if(timer == 65)
                    {
                        eli.Talking = true;
                        // Uses a fixed event name, not the numbered "eli_N" sequence.
                        PlayEliDialogue("eli_failed");
                    }

                    if (eli.Talking)
                        eli.UpdateInteraction();
                    else if(timer > 66)
                    {
                        StopEliDialogue();
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    // Daryl walks right from X 300, set in state 0, until he reaches 636. He then
                    // stands and the state advances.
                    if(player.PositionX < 636)
                        player.CutsceneWalk(new Vector2(3, 0));
                    else
                    {
                        player.playerState = Player.PlayerState.standing;
                        player.CutsceneStand();
                        state++;
                        timer = 0;
                    }
                    break;
                case 4:
                    if(firstFrameOfTheState)
                    {
                        princess.ClearDialogue();
                        princess.Dialogue.Add("..Daryl ...?");
                    }

                    if (timer == 60)
                        princess.Talking = true;
                    player.CutsceneStand();

                    if (princess.Talking)
                        princess.UpdateInteraction();
                    else if(timer > 61)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 5:
                    // The state and timer are passed by reference to the video player. The move to
                    // state 6 happens in Draw, once DrawVideo reports the video is done.
                    if (firstFrameOfTheState)
                        videoPlayer.StartVideo(ref state, ref timer);
                    break;
                case 6:
                    if(firstFrameOfTheState)
                    {
                        princess.ClearDialogue();
                        eli.FacingRight = false;
                        eli.ClearDialogue();
                        eli.CurrentDialogueFace = "Normal";

                        eli.Dialogue.Add("I am delighted that she was not a complete waste of resources, however. She did lead you to me... ");
                        eli.Dialogue.Add("Daryl Whitelaw. You have made quite the splash here at Water Falls! A true \"man about town\", if I've ever seen one. I am so very ecstatic that I get to meet you in the flesh at last!");
                        eli.Dialogue.Add("I am Eli Bavarius. If I may be so bold, would you mind answering me where you learned such a refined social ettiquette? A self-help book perhaps?");
                        eli.Dialogue.Add("You know, Daryl, I've always been something of a cheerleader for self-help. There's nothing more honorable than a human taking responsibility for their flaws in their pursuit of perfection. And from what I've heard, your skill of interacting with others is second to none.");
                        eli.Dialogue.Add("My subordinates have been raving to me of your accomplishments for weeks now! You meddled quite admirably in my classrooms, I must admit. Besting my Honor Guard is no small feat. Even going so far as to destroy my dear Princess. Even I could not have predicted such an outcome!");
                        eli.Dialogue.Add("Of course... it WAS you who corrupted her so effortlessly with your outside influences. Had you not interfered with her incubation process, her ascension would have been flawless.");
                        eli.Dialogue.Add("Tell me, Daryl. I have lived thousands of years - I have experienced nearly all that a man might experience! However, there is one thing that even I could not bring myself to do. Not personally, at least.");

                        // The seven lines above pair with clips eli_1 to eli_7, one played for
                        // each page in state 7.
                        currentEliDialogue = 1;
                    }
                    FadeIn(90);
                    break;
                case 7:
                    if(firstFrameOfTheState)
                    {
                        PlayEliDialogue("eli_1");
                        eli.Talking = true;
                    }

                    // Voice clips follow the dialogue pages. If DialogueState changed during this
                    // update while Eli is still talking, the reader turned a page, so the counter
                    // moves on and the next clip plays. When the change closed the dialogue, no
                    // clip plays. For example, the first page plays eli_1, and after the sixth
                    // page turn currentEliDialogue is 7.
                    if(eli.Talking)
                    {
                        previousDialogueState = eli.DialogueState;
                        eli.UpdateInteraction();

                        if (eli.DialogueState != previousDialogueState && eli.Talking)
                        {
                            currentEliDialogue++;
                            PlayEliDialogue("eli_" + currentEliDialogue);
                        }
                    }
                    else
                    {
                        StopEliDialogue();
                        state++;
                        timer = 0;
                    }
                    break;

                case 8:
                    if(timer == 180)
                    {
                        
                        // Disposed here, once the video is no longer shown. UnloadContent disposes
                        // it again at the end.
                        videoPlayer.Dispose();

                        eli.ClearDialogue();
                        eli.Dialogue.Add("What is it like to kill your best friend?");
                        eli.Talking = true;
                        // Resets the counter to 8 so this single line plays eli_8.
                        currentEliDialogue = 8;
                        PlayEliDialogue("eli_" + currentEliDialogue);
                    }

                    if(eli.Talking)
                        eli.UpdateInteraction();
                    else if(timer > 181)
                    {
                        StopEliDialogue();
                        state++;
                        timer = 0;
                    }
                    break;
                case 9:
                    if(firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("daryl_transform");
                    }

                    if(timer == 65)
                    {
                        // Plays eli_9 while the transform animation runs. No dialogue box is shown
                        // in this state.
                        currentEliDialogue = 9;
                        PlayEliDialogue("eli_" + currentEliDialogue);

                        Sound.StopTrack("evilorgan");
                    }
                    // The map runs Daryl's transform animation once per frame and returns true
                    // when it ends. Daryl is then made super deluxe and placed at 658, 293.
                    if(currentMap.UpdateDarylTransform())
                    {
                        state++;
                        timer = 0;

                        player.superDeluxe = true;
                        player.PositionX = 658;
                        player.PositionY = 293;
                        player.UpdatePosition();
                    }
                    break;
                case 10:
                    if (timer == 90)
                    {
                        // The four pages that follow play eli_10 for the first page, then eli_11
                        // to eli_13 as each page turns.
                        currentEliDialogue = 10;
                        PlayEliDialogue("eli_" + currentEliDialogue);

                        eli.ClearDialogue();
                        eli.Dialogue.Add("Oh I am so PLEASED! I knew that you had it in you!");
                        eli.Dialogue.Add("Daryl, you have accomplished what no other as been capable of. You've achieved Super Deluxe!");
                        eli.Dialogue.Add("Princess may have been a failure, but YOU, you are what I need! You are the perfect Honor Student, Daryl. So brilliant! So powerful!");
                        eli.Dialogue.Add("Join me, Daryl! Together we will rewrite this pathetic world! I shall be the battery, and you my guardian!");
                        eli.Talking = true;
                    }

                    if (eli.Talking)
                    {
                        previousDialogueState = eli.DialogueState;
                        eli.UpdateInteraction();

                        if (eli.DialogueState != previousDialogueState && eli.Talking)
                        {
                            currentEliDialogue++;
                            PlayEliDialogue("eli_" + currentEliDialogue);
                        }
                    }
                    else if (timer > 91)
                    {
                        StopEliDialogue();
                        state++;
                        timer = 0;
                    }

                    player.CutsceneStand();
                    break;
                case 11:
                    // The decision box updates every frame until it returns an answer. An answer
                    // of 1 goes to state 12, which plays the hawk cry and the short credits and
                    // then reaches 14 by incrementing. An answer of 2 jumps straight to 14. Either
                    // way the scene continues at state 14, and any other value keeps waiting.
                    int decisionResult = Chapter.effectsManager.UpdateDecision("Join Eli and take over the world?");
                    player.CutsceneStand();

                    if (decisionResult == 1)
                    {
                        state++;
                        timer = 0;
                    }
                    else if (decisionResult == 2)
                    {
                        state = 14;
                        timer = 0;
                    }
                    break;
                case 12:
                    if(firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("cutscene_hawk_cry");
                    }
                    player.CutsceneStand();

                    // Ambience stops ten frames after the hawk cry starts.
                    if(timer == 10)
                    {
                        Sound.StopAllAmbience();
                    }

                    // Moves on to the credits video after 155 frames.
                    if(timer == 155)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 13:
                    if(firstFrameOfTheState)
                    {
                        // As in state 5, Draw moves the scene on when the credits video finishes.
                        // It also restarts the map ambience stopped in state 12.
                        videoPlayerShortCredits.StartVideo(ref state, ref timer);
                    }
                    break;
                case 14:
                    player.CutsceneStand();

                    // A pause of just over four seconds at 60 frames a second before Eli speaks
                    // again.
                    if(timer > 240)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 15:
                    if(firstFrameOfTheState)
                    {
                        eli.ClearDialogue();
                        eli.Dialogue.Add("...");
                        eli.Dialogue.Add("What, Daryl? No response? Do you mean to defy me?");
                        eli.Dialogue.Add("你 以 为 因 为 你 已 经 掌 握 了 {italics}我 的 {normal}书 并 且 达 成 了 超 豪 华 形 态 ， 你 就 可 以 阻 止 {italics}我 {normal}了 ？ ");
                        // The counter starts at 13 and no clip plays for the first "..." page. The
                        // two page turns then play eli_14 and eli_15.
                        currentEliDialogue = 13;
                        eli.Talking = true;
                    }
                    player.CutsceneStand();

                    if(eli.Talking)
                    {
                        previousDialogueState = eli.DialogueState;
                        eli.UpdateInteraction();

                        if (eli.DialogueState != previousDialogueState && eli.Talking)
                        {
                            currentEliDialogue++;
                            PlayEliDialogue("eli_" + currentEliDialogue);
                        }
                    }
                    else
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 16:
                    if(firstFrameOfTheState)
                    {
                        eli.ClearDialogue();
                        eli.Dialogue.Add("You're forgetting, Daryl, I wrote that book. I've been super deluxe for A THOUSAND YEARS!");
                        eli.excited = true;
                        eli.Talking = true;
                        PlayEliDialogue("eli_16");
                    }
                    // Called every frame while excited is true.
                    eli.UpdateExcite();
                    player.CutsceneStand();

                    // The timed events run in order: the transform sound at frame 280, and the
                    // dialogue box cleared at frame 400.
                    if(timer == 400)
                    {
                        eli.ClearDialogue();
                    }
                    if(timer == 280)
                    {
                        Sound.PlayGlobalSoundEvent("eli_transform");
                    }
                    // Because of the short-circuit, UpdateEliTransform is not called until frame
                    // 400. From then on, Draw shows the transform instead of the NPCs, and the
                    // boss fight starts when the animation reports it has finished.
                    if (timer >= 400 && currentMap.UpdateEliTransform())
                    {
                        state++;
                        timer = 0;
                        eli.excited = false;
                        currentMap.StartBossFight();
                        eli.MapName = null;
                    }
                    break;
                case 17:
                    player.CutsceneStand();
                    (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).CutsceneDash();

                    // After 31 frames of the boss dash, the map moves into its first classroom and
                    // the background music is switched.
                    if(timer > 30)
                    {
                        state++;
                        timer = 0;
                        currentMap.EnterFirstClassroom();
                        currentMap.currentBackgroundMusic = Sound.MusicNames.daryltheme_instrumental;
                        currentMap.PlayBackgroundMusic();
                    }
                    break;
                case 18:
                    // The floor breaks at frame 120. The player is moved to Y 273, but the fall
                    // sprite in Draw uses its own Y.
                    if(timer == 120)
                    {
                        player.PositionY = 273;
                        player.UpdatePosition();
                        Sound.PlayGlobalSoundEvent("distant_floor_break");
                        game.Camera.ShakeCamera(10, 10, false);
                    }
                    if(timer > 140)
                    {
                        // The velocity is forced to at least 18 and then gains 0.8 per frame. The
                        // first frame moves by 18.8 and the next by 19.6. Starting from -150, the
                        // position is 484.8 after 23 frames and 522 after 24, so the landing shake
                        // happens on the 24th frame.
                        if (playerFallVelocity < 18)
                            playerFallVelocity = 18;
                        playerFallVelocity += .8f;
                        playerFallPosY += playerFallVelocity;

                        if(playerFallPosY > 490)
                        {
                            game.Camera.ShakeCamera(10, 10, false);
                            playerHitGround = true;
                            playerFallVelocity = 0;
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 19:
                    if(timer > 5)
                    {
                        // Resets state to 0 and hands control back to normal gameplay.
                        state = 0;
                        timer = 0;
                        UnloadContent();
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                    }
                    break;
            }

            // Runs after every state, so the camera keeps following camFollow even while videos
            // play.
            camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
        }

        /// <summary>
        /// Chooses a full rendering path for each state. States 5 and 13 show a video over a black
        /// screen, states 18 and 19 show the fall, and every other state draws the office scene
        /// with the overlays.
        /// </summary>
        public override void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                case 5:
                    #region Draw video
                    s.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // Fills the 1280×720 screen with black behind the video.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                    s.End();

                    // Requiring timer > 2 keeps the state from advancing on the frames just after
                    // the video starts.
                    if (videoPlayer != null && videoPlayer.DrawVideo(s, camera) && timer > 2)
                    {
                        state++;
                        timer = 0;
                    }
                    #endregion
                    break;
                case 18:
                case 19:
                    #region Draw falling through ground
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    // Until the landing, Daryl is drawn as the flinch frame turned -90 degrees,
                    // 200 pixels to the right of the player's centre, at playerFallPosY. The
                    // origin near the bottom centre of the texture is the point it turns around.
                    if (playerHitGround)
                        player.Draw(s);
                    else
                        s.Draw(player.superDeluxeAnimations["darylFlinch1"],
                            new Vector2(player.Rec.Center.X + 200, playerFallPosY),
                            null, Color.White, MathHelper.ToRadians(-90),
                            new Vector2(player.superDeluxeAnimations["darylFlinch1"].Bounds.Center.X, player.superDeluxeAnimations["darylFlinch1"].Bounds.Height - 10),
                            1, player.FacingRight ? Microsoft.Xna.Framework.Graphics.SpriteEffects.None : Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally, 0);

                    if (game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss != null)
                        game.CurrentChapter.CurrentBoss.Draw(s);
                    s.End();
                    #endregion
                    break;
                case 13:
                    #region Draw short credits video
                    s.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                    s.End();

                    // Restores ambience, stopped in state 12, as the credits end, before moving to
                    // state 14.
                    if (videoPlayerShortCredits != null && videoPlayerShortCredits.DrawVideo(s, camera) && timer > 2)
                    {
                        currentMap.PlayAmbience();
                        state++;
                        timer = 0;
                    }
                    #endregion
                    break;
                default:
                    #region Draw world
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);

                    // From frame 400 of state 16 the Eli transform replaces the NPCs. After state
                    // 16, no NPCs are drawn.
                    if (state == 16 && timer >= 400)
                        currentMap.DrawEliTransform(s);
                    else if (state <= 16)
                        game.CurrentChapter.DrawNPC(s);


                    // The Daryl image changes with the state: a collapsed Princess with the normal
                    // player before state 6, the mourning image in states 6 to 8, the transform in
                    // state 9, and the player again from state 10 on. The null check covers
                    // drawing before state 0 has set currentMap.
                    if (state < 6 && currentMap != null)
                    {
                        currentMap.DrawPrincessCollapsed(s);
                        player.Draw(s);
                    }
                    else if (state >= 6 && state < 10)
                    {
                        if (state >= 9)
                            currentMap.DrawDarylTransform(s);
                        else
                            currentMap.DrawDarylMourn(s);
                    }
                    else if (state >= 10)
                        player.Draw(s);

                    if (game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss != null)
                        game.CurrentChapter.CurrentBoss.Draw(s);
                    s.End();
                    // The foreground layer is drawn only before Daryl's transform ends.
                    if (state < 10)
                        game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    // DRAW STATIC
                    s.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (princess != null && princess.Talking)
                        princess.DrawDialogue(s, false);
                    if (eli != null && eli.Talking)
                        eli.DrawDialogue(s, false);
                    if (state == 11)
                        Chapter.effectsManager.DrawDecision(s);
                    // Pairs with the FadeIn calls that Play makes in states 0 and 6.
                    if (state == 0 || state == 6)
                        DrawFade(s, 1f);
                    s.End();
                    #endregion
                    break;
            }
        }
    }
}
