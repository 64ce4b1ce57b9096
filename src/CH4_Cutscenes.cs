/*
 * Three scripted scenes drive the story through per-frame state machines. Each Play call runs the
 * step for the current state, loads NPC dialogue on that state's first frame, and moves on once
 * characters stop talking. At the end it hands control back: it sets the chapter to Game, restores
 * the player's standing state and unloads what LoadContent added. Two scenes chain short exchanges
 * with a talkingState counter and a specialTimer pause, and one of them also pulls locker room bar
 * levers between conversations. The third times a smoke poof, moves a character and hands out a
 * quest. Each Draw paints the map and characters in world space, then dialogue in screen space.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    //A really simple, beginner cutscene 
    internal class CelebratingMusicDestruction : Cutscene
    {
        /// <summary>
        /// Both are fetched from the chapter's NPC table in state 0. Draw checks them for null
        /// because it can run before that happens.
        /// </summary>
        NPC princess, janitor;
        
        int talkingState; //local state that happens inside state 2

        /// <summary>
        /// Pause counter. While it is above zero it blocks the next talking step, and it counts
        /// down by one per Play call. The phone ring sets it to 185.
        /// </summary>
        int specialTimer;

        public CelebratingMusicDestruction(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            alpha = 1f;
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the scene's end. The janitor is left with the same single line that
        /// talkingState 5 sets, the chapter returns to Game, and the princess faces and ring sound
        /// are unloaded. It uses princess and janitor, so it relies on state 0 having fetched them.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            princess.ClearDialogue();
            janitor.ClearDialogue();
            janitor.Dialogue.Add("Go on and kiss your girlfriend or whatever it is you gotta do. You earned it.");

            state++;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
        }

        /// <summary>
        /// Called from Play's setup state, not from the constructor. It registers the princess's
        /// Crazed faces, one of which talkingState 3 shows, and the ring sound event.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            game.CurrentChapter.CurrentMap.LoadNPC("The Princess", new List<string> { "Crazed", "Crazed 2" }, "student_male");

            Sound.LoadSoundEvents(new string[] { "cutscene_cell_phone_ring" }, 1);
        }

        /// <summary>
        /// Mirrors LoadContent with identical arguments, so each load has a matching unload. It is
        /// called when the scene ends or is skipped.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Princess", new List<string> { "Crazed", "Crazed 2" }, "student_male");

            Sound.UnloadSoundEvents(new string[] { "cutscene_cell_phone_ring" }, 1);
        }

        /// <summary>
        /// State 0 positions everything in one pass and then jumps to 2, and state 2 runs the whole
        /// conversation. Each case ends with camera.StartUpdate so the camera keeps following the
        /// player.
        /// </summary>
        public override void Play()
        {
            base.Play();

            switch (state)
            {
                //Setup stuff
                case 0:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Both NPCs are looked up by name. A missing key throws
                            // KeyNotFoundException, so both must already be in the chapter's
                            // table.
                            janitor = game.CurrentChapter.NPCs["The Janitor"];
                            princess = game.CurrentChapter.NPCs["The Princess"];

                            player.playerState = Player.PlayerState.relaxedStanding;

                            LoadContent();

                            // Places the player at (500, 290), stopped and facing right, then
                            // snaps the camera so the first frame is already centred without
                            // panning.
                            player.PositionX = 500;
                            player.PositionY = 290;
                            player.UpdatePosition();
                            player.VelocityX = 0;
                            player.FacingRight = true;
                            camera.SetCenterInstantly(player);
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);


                        // Goes directly to state 2, so case 1 is never entered from here.
                        state = 2;
                        timer = 0;

                        break;
                    }

                case 1:
                    {
                        FadeIn(120);
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        break;
                    }

                //Do a dumb, useless cutscene.
                case 2:
                    {
                        // The janitor's four opening lines run first, while talkingState is still
                        // 0.
                        if (firstFrameOfTheState)
                        {
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("A whole machine down, Daryl! Can you believe it?! I haven't felt this pumped up since the night I KO'd The Episcopalian Australian six seconds into round one!");
                            janitor.Dialogue.Add("Man! Once you got warmed up, that lil music bastard got clear outta Dodge! All that practicin' I been making you do with The Cleaner is really startin' to show. You'll be knockin'm dead soon, kid.");
                            janitor.Dialogue.Add("If only I was ten years younger, we could take'm on together. 'Course, if I was ten years younger, there ain't no way they coulda cooped me up like this.");
                            janitor.Dialogue.Add("None a that matters, anyways. I think we gotta real chance, now.");
                            janitor.Talking = true;
                        }

                        // Each speaker is advanced only while its Talking flag is set. The step
                        // check below waits until both flags are false.
                        if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }

                        if (princess.Talking)
                        {
                            princess.UpdateInteraction();
                        }

                        if (specialTimer > 0)
                        {
                            specialTimer--;
                        }

                        // A step fires only when nobody is talking and the pause has run out.
                        // Trace: the janitor finishes and talkingState becomes 1, which has no
                        // branch, so on the next pass the check succeeds again and it becomes 2.
                        // Step 2 starts a 185-count pause with the ring. Once specialTimer is back
                        // to 0 it becomes 3 (the princess's call), then 4 (the janitor), and 5
                        // ends the scene.
                        if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
                        {
                            // Both lists are emptied before each step, so every step adds its
                            // lines to an empty list.
                            janitor.ClearDialogue();
                            princess.ClearDialogue();

                            talkingState++;

                            // Nobody talks during this step, so specialTimer's 185 count is the
                            // only thing holding the scene while the ring plays.
                            if (talkingState == 2)
                            {
                                specialTimer = 185;
                                Sound.PlayGlobalSoundEvent("cutscene_cell_phone_ring");
                            }

                            if (talkingState == 3)
                            {
                                princess.Talking = true;
                                // Uses the Crazed face registered in LoadContent.
                                princess.CurrentDialogueFace = "Crazed";
                                princess.Dialogue.Add("Daryl! Are you there? Hello?");
                                princess.Dialogue.Add("Okay I'm gonna talk as if you're there - get here as soon as possible, okay Daryl? I gotta to talk to you!");
                                princess.Dialogue.Add("Hurry!");
                            }


                            if (talkingState == 4)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("...");
                                janitor.Dialogue.Add("Aw, hell - you deserve it. Go talk to your batshit crazy girlfriend.");
                                janitor.Dialogue.Add("Probably a good idea to stop and think about what we're gonna do next, anyways. Take five, kid.");
                            }

                            // Final step, with the same hand-back as SkipCutscene. The janitor
                            // keeps one line after the scene.
                            if (talkingState == 5)
                            {
                                janitor.ClearDialogue();

                                janitor.Dialogue.Add("Go on and kiss your girlfriend or whatever it is you gotta do. You earned it.");
                                state++;
                                timer = 0;
                                game.CurrentChapter.state = Chapter.GameState.Game;
                                player.playerState = Player.PlayerState.standing;
                                game.CurrentChapter.CurrentMap.enteringMap = false;
                                UnloadContent();
                            }
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws in two passes. The map, NPCs and player use camera.Transform for world space, and
        /// dialogue boxes use StaticTransform so they stay fixed on screen. Re-centring on the
        /// player every frame keeps the view locked to him throughout.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            camera.SetCenterInstantly(player);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // These null checks cover frames drawn before state 0 has fetched the NPCs.
            if (princess != null && princess.Talking)
                princess.DrawDialogue(s, false);

            if (janitor != null && janitor.Talking)
                janitor.DrawDialogue(s, false);

            // During setup the whole 1280x720 screen is covered in black, which hides the
            // repositioning.
            if (state == 0)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
            }
            s.End();

        }
    }

    /// <summary>
    /// Locker room scene that hands out the erasingThePast quest. The princess reads her quest
    /// lines, she argues with the janitor, and a lever pull moves the bars. A second argument
    /// follows, then a second pull and the quest hand-off.
    /// </summary>
    internal class CH4GettingQuestOne : Cutscene
    {
        NPC princess, janitor;

        /// <summary>
        /// Reset to 0 at the end of each argument, so both states 1 and 3 count their steps from 1.
        /// </summary>
        int talkingState; //local state that happens inside states 1 and 3
        /// <summary>
        /// Pause counter that works as in the first scene. Only step 5 of state 3 sets it.
        /// </summary>
        int specialTimer;

        public CH4GettingQuestOne(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            alpha = 1f;
            allowedToSkip = true;
        }

        /// <summary>
        /// Skipping gives the same result as reaching the end of state 4: the quest is added and
        /// accepted, the janitor gets his closing line and the chapter returns to Game. The cast to
        /// PrincessLockerRoom assumes that map is current, because any other map gives null here
        /// and the member access throws.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            // Puts all three counters back to their starting values, as the end of state 4 does
            // for state and timer.
            talkingState = 0;
            state = 0;
            timer = 0;

            princess.ClearDialogue();
            princess.AddQuest(game.ChapterFour.erasingThePast);
            princess.AcceptQuestRemotely(game.ChapterFour.erasingThePast);

            janitor.ClearDialogue();
            janitor.Dialogue.Add("Y'know Daryl, you've been learnin' a lot these passed few days. Maybe you'll be able to survive if you run into Karin again. Probably not, but maybe.");

            // Skipping bypasses both lever pulls, so on this path this is the only place the bars
            // are changed, and only when barsActive is set.
            if ((game.CurrentChapter.CurrentMap as PrincessLockerRoom).barsActive)
                (game.CurrentChapter.CurrentMap as PrincessLockerRoom).TurnBarsOnOff(true);

            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
        }

        /// <summary>
        /// Registers the janitor, with no face list, when state 0 first runs.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male");
        }

        public override void Play()
        {
            base.Play();

            // States run in order: 0 for the quest lines, 1 for the argument, 2 for the lever
            // pull, 3 for the second argument, and 4 for the second pull and hand-off.
            switch (state)
            {
                //first, player talks to princess who mentions the tear repair machine, also explains the time part.
                case 0:
                    {
                        if (firstFrameOfTheState)
                        {
                            LoadContent();

                            player.playerState = Player.PlayerState.relaxedStanding;

                            janitor = game.CurrentChapter.NPCs["The Janitor"];
                            princess = game.CurrentChapter.NPCs["The Princess"];
                            princess.ClearDialogue();
                            princess.Dialogue = game.ChapterFour.erasingThePast.QuestDialogue.GetRange(0, game.ChapterFour.erasingThePast.QuestDialogue.Count - 1);
                            princess.Talking = true;

                            // Appended after a blank-line separator. SkipCutscene adds no synopsis
                            // text, so this is the only place this scene adds to it.
                            game.ChapterFour.Synopsis += "\n\nThe Princess, after some soul searching, came to the conclusion that her plans to use the atomic bomb on the school were all wrong and completely misguided, as most would agree. What had to be done instead, she realized, was to send the bomb into the past and blow -that- up, as the past is where all the bad things that have ever happened happened. This seemed reasonable to you, and you offered to pick her up some time travel stuff from the Science Room, as you were on your way there, anyway.";
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        // UpdateInteraction runs on every pass, and the scene moves to state 1 as
                        // soon as the princess's Talking flag is false.
                        princess.UpdateInteraction();

                        if (!princess.Talking)
                        {
                            state = 1;
                            timer = 0;
                            break;
                        }

                        break;
                    }

                //Janitor is angry and also attempts to talk to princess who is being mean
                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("{bold}*咔 嚓 * {normal}够 了 。 首 先 ， 你 丫 已 经 疯 了 ， 难 道 你 自 己 还 没 意 识 到 吗 ？ ");
                            janitor.Dialogue.Add("And secondly, Daryl got decimated the last time he went there. He ain't been right since, between you and me. He's not goin' nowhere near that room til he can do a perfect Cleaner.");
                            janitor.Talking = true;
                        }

                        if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }

                        if (princess.Talking)
                        {
                            princess.UpdateInteraction();
                        }

                        if (specialTimer > 0)
                        {
                            specialTimer--;
                        }

                        // Same step rule as the first scene. With nobody talking and no pause,
                        // talkingState goes from 1 to 5, alternating speakers starting with the
                        // princess, and 6 resets the counter and moves to the lever.
                        if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
                        {
                            janitor.ClearDialogue();
                            princess.ClearDialogue();

                            talkingState++;

                            //talking tree
                            if (talkingState == 1)
                            {
                                princess.Talking = true;
                                princess.Dialogue.Add("打 扫 卫 生 不 是 {italics}你 的 {normal}工 作 吗 ？ ！ 再 说 了 ， 达 里 尔 知 道 我 很 关 心 他 的 安 危 ， 我 也 绝 不 会 让 他 去 做 什 么 危 险 的 事 情 ！ 不 像 你 。 ");
                            }

                            if (talkingState == 2)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("My ass! You're just using Daryl so you can escape!");
                            }

                            if (talkingState == 3)
                            {
                                princess.Talking = true;
                                princess.Dialogue.Add("Wha-- So are you! My life is worth more than a janitor's, anyway, so I should get first dibs!");
                            }

                            if (talkingState == 4)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("打 杂 的 ？ ！ 我 以 前 可 是 个 {italics}孩 子 {normal}啊 ！ 你 知 道 我 是 谁 吗 ？ ！ 我 是 清 洁 工 ！ ");
                            }

                            if (talkingState == 5)
                            {
                                princess.Talking = true;
                                princess.Dialogue.Add("I know! I just said that! How many messes did you clean today?");
                            }

                            if (talkingState == 6)
                            {
                                // Reset so that state 3 counts its steps from 1 again.
                                talkingState = 0;
                                state = 2;
                                timer = 0;
                            }
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        break;
                    }

                //pop open bars
                case 2:
                    {
                        // PullLever is called on every pass until it returns true, which holds the
                        // scene in this state. After that, the princess turns to face the player.
                        if ((game.CurrentChapter.CurrentMap as PrincessLockerRoom).PullLever(PrincessLockerRoom.LeverType.bars))
                        {
                            state = 3;
                            timer = 0;

                            princess.FacePlayer();
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        break;
                    }

                //princess closes it again and explains she wants you to go to science first
                case 3:
                    {
                        if (firstFrameOfTheState)
                        {
                            princess.ClearDialogue();
                            princess.Dialogue.Add("There! Now Daryl can't leave until you agree to let him go to Science for me.");
                            princess.Talking = true;
                        }

                        if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }

                        if (princess.Talking)
                        {
                            princess.UpdateInteraction();
                        }

                        if (specialTimer > 0)
                        {
                            specialTimer--;
                        }

                        // Steps 1 to 4 alternate janitor and princess. Step 5 gives nobody a line
                        // and sets a 120-count pause, so step 6 (the janitor giving in) comes
                        // after a silence. Step 7 is the princess, and step 8 moves to the second
                        // pull.
                        if (!princess.Talking && !janitor.Talking && specialTimer <= 0)
                        {
                            janitor.ClearDialogue();
                            princess.ClearDialogue();

                            talkingState++;


                            if (talkingState == 1)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("That ain't fair! I need him to save the future of the world!");
                            }

                            if (talkingState == 2)
                            {
                                princess.Talking = true;
                                princess.Dialogue.Add("可 是 {italics}我 {normal}还 需 要 他 去 把 过 去 炸 掉 呢 ！ ");
                            }

                            if (talkingState == 3)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("You don't got an ounce a sense left in ya, do you kid?");
                            }

                            if (talkingState == 4)
                            {
                                princess.Talking = true;
                                princess.Dialogue.Add("He either goes to Science, or we all starve to death!");
                            }

                            if (talkingState == 5)
                            {
                                specialTimer = 120;
                            }

                            if (talkingState == 6)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("...");
                                janitor.Dialogue.Add("Alright, fine. If agreeing to this makes you let Daryl out, then fine. He'll go to Science.");
                            }

                            if (talkingState == 7)
                            {

                                princess.Talking = true;
                                princess.Dialogue.Add("Great! You hear that Daryl? You get to help me blow up the past now!");
                                princess.Dialogue.Add("Hurry back with the time travel stuff, okay? The past grows stronger every second.");
                            }

                            if (talkingState == 8)
                            {
                                talkingState = 0;
                                state = 4;
                                timer = 0;
                            }
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        break;
                    }


                //princess closes the bars one more time and this time the quest is watertight - ends the cutscene.
                case 4:
                    {
                        // Second pull. Only when it returns true is the quest handed over and
                        // control given back.
                        if ((game.CurrentChapter.CurrentMap as PrincessLockerRoom).PullLever(PrincessLockerRoom.LeverType.bars))
                        {
                            princess.FacePlayer();

                            state = 0;
                            timer = 0;

                            player.playerState = Player.PlayerState.standing;

                            princess.ClearDialogue();
                            // Uses the same AddQuest then AcceptQuestRemotely pair, in the same
                            // order, as SkipCutscene, so both endings leave the same quest state.
                            princess.AddQuest(game.ChapterFour.erasingThePast);
                            princess.AcceptQuestRemotely(game.ChapterFour.erasingThePast);

                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Y'know Daryl, you've been learnin' a lot these passed few days. Maybe you'll be able to survive if you run into Karin again. Probably not, but maybe.");

                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                            UnloadContent();
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        break;
                    }

            }
        }

        /// <summary>
        /// Same two-pass drawing as the first scene, but without re-centring the camera or the
        /// black setup screen.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (princess != null && princess.Talking)
                princess.DrawDialogue(s, false);

            if (janitor != null && janitor.Talking)
                janitor.DrawDialogue(s, false);
            s.End();
        }
    }

    /// <summary>
    /// Scene at the trenchcoat NPCs that hands out the friendlyArson quest. A timed opening plays a
    /// smoke poof and moves the crony, then comes a short talk with him and then the quest holder's
    /// talk, after which the second tear is flagged open. Unlike the other two scenes, it loads no
    /// content and never sets skipping.
    /// </summary>
    internal class TrenchcoatTimeTravelQuest : Cutscene
    {
        /// <summary>
        /// Both are fetched by name in state 0. Draw's default case uses them without null checks,
        /// so it relies on state 0 having run.
        /// </summary>
        NPC cronie, questHolder;

        public TrenchcoatTimeTravelQuest(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
        }

        public override void Play()
        {
            base.Play();

            // Effects are updated on every pass so the smoke poof advances, and Draw renders it in
            // the world pass.
            Chapter.effectsManager.Update();

            switch (state)
            {
                //Talks to regular then quest guy
                case 0:
                    {
                        if (firstFrameOfTheState)
                        {
                            // The opening line goes into the scene's own dialogue list, not an
                            // NPC's. Draw shows it while timer is under 120, except on the first
                            // frame.
                            dialogue.Clear();
                            dialogue.Add("You lookin' for some time travel stuff?");

                            cronie = game.CurrentChapter.NPCs["TrenchcoatCrony"];
                            questHolder = game.CurrentChapter.NPCs["Trenchcoat Quest Holder"];

                            cronie.FacingRight = false;

                            DialogueState = 0;
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        cronie.UpdateRecAndPosition();
                        player.CutsceneUpdate();

                        // Timeline by timer value: the poof plays at 150, the crony is moved to
                        // (600, 252) five counts later, the player is turned right from 161, and
                        // at 206 the state advances.
                        if (timer == 150)
                        {
                            // A 175 by 175 poof with its corner at (765, 470), with a random poof
                            // sound.
                            Chapter.effectsManager.AddSmokePoof(new Rectangle(765, 470, 175, 175), 2);
                            Sound.PlayGlobalRandomRegularPoof();
                        }

                        if (timer == 155)
                        {
                            cronie.PositionX = 600;
                            cronie.PositionY = 252;
                            cronie.UpdateRecAndPosition();
                        }

                        if (timer > 160)
                        {
                            // Re-checked on every pass, so a player who lands on a platform later
                            // is still turned right.
                            if (player.CurrentPlat != null)
                            {
                                player.FacingRight = true;
                                player.playerState = Player.PlayerState.relaxedStanding;
                            }
                        }

                        if (timer > 205)
                        {
                            cronie.moveState = NPC.MoveState.standing;

                            timer = 0;
                            dialogueState = 0;
                            dialogue.Clear();
                            state++;
                        }

                        break;
                    }

                //TALKING PART
                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Added without ClearDialogue, so any lines the crony already had come
                            // before these two.
                            cronie.Dialogue.Add("Well, you're too late. I already grabbed all of the goods here for my boss.");
                            cronie.Dialogue.Add("Of course I could sell it to you, but you'd have to do me a favor, first.");
                            cronie.Talking = true;
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        // Repeated in states 1 and 2, so the player keeps facing right whenever he
                        // is on a platform.
                        if (player.CurrentPlat != null)
                        {
                            player.FacingRight = true;
                            player.playerState = Player.PlayerState.relaxedStanding;
                        }

                        cronie.UpdateInteraction();

                        // State 2 starts once the crony's lines are done.
                        if (!cronie.Talking)
                        {
                            state++;
                            timer = 0;
                        }


                        break;
                    }

                //Ends cutscene - poison quest explanation
                case 2:
                    {
                        if (firstFrameOfTheState)
                        {
                            // The quest is attached before Talking is set, so the quest holder's
                            // talk starts with the quest already added.
                            questHolder.AddQuest(game.ChapterFour.friendlyArson);
                            questHolder.Talking = true;
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        if (player.CurrentPlat != null)
                        {
                            player.FacingRight = true;
                            player.playerState = Player.PlayerState.relaxedStanding;
                        }

                        questHolder.UpdateInteraction();

                        // End of the scene. The crony gets a waiting line, the chapter returns to
                        // Game and the openedSecondTear flag is set. The Portal Repair
                        // Instructor's dialogue is replaced and he is turned left. That NPC must
                        // be in the current chapter's table, or the lookup throws.
                        if (!questHolder.Talking)
                        {
                            cronie.ClearDialogue();
                            cronie.Dialogue.Add("Go on, buy the goods and do the deed. Then we can talk time travel.");

                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;

                            game.ChapterFour.ChapterBooleans["openedSecondTear"] = true;

                            game.CurrentChapter.NPCs["Portal Repair Instructor"].ClearDialogue();
                            game.CurrentChapter.NPCs["Portal Repair Instructor"].Dialogue.Add("AHH! A second one! Oh no!");
                            game.CurrentChapter.NPCs["Portal Repair Instructor"].FacingRight = false;

                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// State 0 draws the scene's own opening line, and later states draw whichever NPC is
        /// talking. Deferred sorting draws in call order, so the poofs come after the NPCs and the
        /// player is drawn over the smoke.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                case 0:
                    {
                        game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.DrawNPC(s);
                        Chapter.effectsManager.DrawPoofs(s);
                        player.Draw(s);
                        s.End();

                        game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                        // Skipped on the first frame, right after the line is added. After that it
                        // shows until timer reaches 120, well before the poof at 150.
                        if (!firstFrameOfTheState && timer < 120)
                            DrawDialogue(s, true);
                        s.End();
                        break;
                    }
                default:
                    {
                        game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.DrawNPC(s);
                        Chapter.effectsManager.DrawPoofs(s);
                        player.Draw(s);
                        s.End();

                        game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                        // Only the character whose Talking flag is set gets a dialogue box, so the
                        // crony's and quest holder's boxes follow the hand-over between states 1
                        // and 2.
                        if (cronie.Talking)
                            cronie.DrawDialogue(s, false);

                        if (questHolder.Talking)
                            questHolder.DrawDialogue(s, false);

                        s.End();
                        break;
                    }
            }

        }
    }
}
