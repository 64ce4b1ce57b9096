/*
 * Runs the scene that closes Balto's side quest. The shop owners paul and alan talk to the
 * returned balto, fakeBalto's trenchcoat runs off screen, and a chain of angry lines follows
 * before control returns to the game. Play moves through states 0 to 7, each waiting on a Talking
 * flag or on fixed timer values, and every state change sets timer back to 0. The camera follows a
 * fixed 1x1 camFollow object rather than the player, and the trenchcoat is drawn by hand from
 * trenchcoatPos and trenchFrame. The finishing block at talkingState 8 and SkipCutscene write the
 * same end state: quest flag set, leftover lines queued, map timers set and the theme stopped.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishBaltoQuest : Cutscene
    {
        NPC alan;
        NPC paul;
        NPC balto;
        NPC fakeBalto;

        /// <summary>
        /// An invisible 1x1 object that the camera follows every frame. It is parked at x 3156 so
        /// the view stays still while the player and NPCs move.
        /// </summary>
        GameObject camFollow;

        /// <summary>
        /// Counts the exchanges in state 7. Each step queues one speaker's line, and the value 8
        /// finishes the scene.
        /// </summary>
        int talkingState;
        int specialTimer;

        /// <summary>
        /// Screen-space position of the hand-drawn trenchcoat sprite. From state 5 on it moves
        /// right in steps of 5.
        /// </summary>
        Vector2 trenchcoatPos;
        int trenchFrame;
        int trenchDelay;

        public FinishBaltoQuest(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            camFollow = new GameObject();
            camFollow.Rec = new Rectangle(0, 0, 1, 1);
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the finished scene. Balto ends at x 2590 facing right, paul and alan
        /// face left, and the player stands at x 3068, which is where Play's walk would stop. The
        /// rest copies the talkingState 8 block. It uses the NPC fields, so it depends on state 0's
        /// set-up having filled them.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            UnloadContent();

            fakeBalto.MapName = string.Empty;
            alan.ClearDialogue();
            paul.ClearDialogue();
            balto.ClearDialogue();

            balto.FacingRight = true;
            paul.FacingRight = false;
            alan.FacingRight = false;
            // RecX and PositionX are both written because balto is not passed through
            // UpdateRecAndPosition here.
            balto.RecX = 2590;
            balto.PositionX = 2590;
            player.PositionX = 3068;
            player.UpdatePosition();

            // Marks the quest as finished in ChapterFour's flags, the same as the normal ending.
            Game1.g.ChapterFour.ChapterBooleans["finishedBaltoQuest"] = true;
            player.playerState = Player.PlayerState.standing;
            balto.Dialogue.Add("You guys are dumbasses.");
            alan.Dialogue.Add("Time for extreme measures.");
            paul.Dialogue.Add("Goddamn it!");
            Chapter.effectsManager.fButtonRecs.Clear();
            Chapter.effectsManager.foregroundFButtonRecs.Clear();
            // leavingMapTimer is set one past maxMapFadeTime and enteringMap is cleared. These are
            // the same values the normal ending writes, so both exits leave the map in one state.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            game.CurrentChapter.state = Chapter.GameState.Game;
            Sound.StopTrack(Sound.MusicNames.paulandalantheme.ToString());

        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Loads the trenchcoat content so that Draw can take the "Trenchcoat" sheet from
            // game.EnemySpriteSheets in states 5 and 6.
            EnemyContentLoader.Trenchcoat(MapClass.content);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Play()
        {
            base.Play();

            // From state 1 on, the player walks left in steps of -3 until at or left of x 3068.
            // The player starts at 3850 in state 0, so the walk covers 782 units. Once it stops,
            // the player is held in relaxedStanding.
            if (state > 0)
            {
                if (player.PositionX > 3068)
                    player.CutsceneWalk(new Vector2(-3, 0));
                else
                    player.playerState = Player.PlayerState.relaxedStanding;
            }

            switch (state)
            {
                case 0:
                    // The x check works as a one-time guard. The first pass sets camFollow to
                    // 3156, so every later frame of state 0 skips this set-up.
                    if (camFollow.PositionX != 3156)
                    {
                        camFollow.PositionX = 3156;
                        game.Camera.centerTarget = new Vector2(camFollow.PositionX, 0);
                        // center is written together with centerTarget so the two agree from the
                        // first frame of the scene.
                        game.Camera.center = game.Camera.centerTarget;

                        player.PositionX = 3850;
                        player.PositionY = 309;
                        player.UpdatePosition();

                        fakeBalto = game.SideQuestManager.nPCs["Fake Balto"];
                        balto = game.SideQuestManager.nPCs["Balto"];
                        alan = game.SideQuestManager.nPCs["Alan"];
                        paul = game.SideQuestManager.nPCs["Paul"];
                        // Completes the baltoQuits quest on paul without the normal completion
                        // flow, before his dialogue is replaced.
                        paul.CompleteQuestSilently(game.SideQuestManager.baltoQuits);

                        paul.ClearDialogue();
                        paul.FacingRight = true;

                        alan.ClearDialogue();
                        alan.FacingRight = true;

                        balto.ClearDialogue();
                        // balto is put into North Hall at x 2205 standing still. From there state
                        // 3 walks him right to 2590.
                        balto.MapName = "North Hall";
                        balto.PositionX = 2205;
                        balto.FacingRight = true;
                        balto.moveState = NPC.MoveState.standing;
                        balto.UpdateRecAndPosition();

                        trenchcoatPos = new Vector2(3024, 278);
                        LoadContent();
                        Sound.PauseCurrentMusic();
                        // The current music is paused for the paul and alan theme, which both
                        // exits stop again.
                        Sound.PlayTrack(Sound.MusicNames.paulandalantheme.ToString(), true, "_play");

                        paul.Dialogue.Add("Alright, well that's about everything. You drive a hard bargain, but it's all set in ink, now. Don't spend your bonus all at once, buddy.");

                    }

                    // paul's line starts at timer 40, during the fade-in. Before that his
                    // interaction is not updated.
                    if (timer == 40)
                    {
                        paul.Talking = true;
                    }

                    if (paul.Talking)
                        paul.UpdateInteraction();

                    // Case 0 never changes state itself, so moving on to state 1 is left to
                    // FadeIn. State 1 then waits for paul's line to be dismissed.
                    FadeIn(60);

                    break;
                case 1:

                    paul.UpdateInteraction();
                    if (!paul.Talking)
                    {
                        state++;
                        timer = 0;
                    }

                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        alan.ClearDialogue();
                        alan.Dialogue.Add("It's good to have you back, Balto. Things weren't the same around here without ya.");
                        alan.Talking = true;
                    }

                    alan.UpdateInteraction();

                    if (!alan.Talking)
                    {
                        state++;
                        timer = 0;
                    }

                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Well said, Alan. We might treat you poorly sometimes, Balto, but you're our friend. Friends are meant to stick together, no matter what.");
                        paul.Dialogue.Add("在 {italics}保 罗 和 艾 伦 食 物 教 科 书 商 场 {normal}我 们 照 顾 我 们 的 雇 员 。 你 既 是 朋 友 又 是 员 工 ， 应 该 得 到 更 好 的 待 遇 。 ");
                        paul.Dialogue.Add("Now get rid of that awful trenchcoat, man. It looks horrible on you.");
                        paul.Talking = true;
                    }

                    if (paul.Talking)
                    {
                        paul.UpdateInteraction();
                    }
                    // alan turns to face left once balto passes x 2500 on his walk.
                    if (balto.RecX > 2500)
                    {
                        alan.FacingRight = false;
                    }

                    // balto walks right in steps of 2 from 2205 toward 2590, about 193 steps. He
                    // waits until paul is past his first line or done talking before starting.
                    if (balto.RecX < 2590)
                    {
                        if (paul.DialogueState > 0 || !paul.Talking)
                            balto.Move(new Vector2(2, 0), Platform.PlatformType.Room, 1, 6);
                    }
                    else
                    {
                        if (balto.RecX >= 2590)
                        {
                            balto.moveState = NPC.MoveState.standing;
                        }
                        // The state ends only when balto has reached 2590 and paul has also
                        // finished, whichever of the two happens last.
                        if (!paul.Talking)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 4:
                    // State 4 is a silent pause in which paul turns at timer 60, 190 and 260, and
                    // the state ends at 265.
                    if (timer == 60)
                        paul.FacingRight = false;
                    if (timer == 190)
                        paul.FacingRight = true;
                    if (timer == 260)
                        paul.FacingRight = false;

                    if (timer == 265)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 5:
                    if (firstFrameOfTheState)
                    {
                        // Clearing fakeBalto's map name takes him off the map. From here on the
                        // trenchcoat sprite drawn at trenchcoatPos stands in for him on screen.
                        fakeBalto.MapName = string.Empty;
                    }

                    // This advances the trenchcoat's animation frame with delay 5 and limit 7.
                    // Draw then uses trenchFrame to pick the sprite column.
                    HelperMethods.UpdateAnimation(ref trenchDelay, 5, ref trenchFrame, 7);

                    if (timer == 25)
                        alan.FacingRight = true;

                    if (timer == 50)
                        paul.FacingRight = true;

                    // fakeBalto moves right by 5 in step with trenchcoatPos. alan turns at timer
                    // 25, paul turns at timer 50, and the state ends at 60.
                    fakeBalto.Move(new Vector2(5, 0), Platform.PlatformType.Room, 1, 5);
                    trenchcoatPos.X += 5;
                    if (timer == 60)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 6:

                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Son of a bitch!");
                        paul.Talking = true;
                    }
                    if (paul.Talking)
                        paul.UpdateInteraction();

                    // The trenchcoat keeps running until trenchcoatPos.X reaches 3654, the draw
                    // limit. Starting from 3024 in steps of 5, it lands exactly on 3654 after 126
                    // steps. Once it stops, the state still waits for paul's line to be dismissed.
                    if (trenchcoatPos.X < 3654)
                    {
                        HelperMethods.UpdateAnimation(ref trenchDelay, 5, ref trenchFrame, 7);
                        fakeBalto.Move(new Vector2(6, 0), Platform.PlatformType.Room, 1, 5);
                        trenchcoatPos.X += 5;
                    }
                    else if (!paul.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 7:
                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Balto, what the Hell!");
                    }

                    // paul's line starts at timer 10, and the talkingState chain below also waits
                    // for timer > 10.
                    if (timer == 10)
                        paul.Talking = true;

                    if (timer == 60)
                        paul.FacingRight = false;

                    // Only one speaker's interaction is updated per frame, in the order alan, then
                    // paul, then balto.
                    if (alan.Talking)
                        alan.UpdateInteraction();
                    else if (paul.Talking)
                        paul.UpdateInteraction();
                    else if (balto.Talking)
                        balto.UpdateInteraction();

                    // Each time nobody is talking, all three dialogue lists are cleared and
                    // talkingState moves up by one, which queues the next line. The speaking order
                    // is balto, alan, balto, paul (two lines), alan, balto, alan, and then 8 ends
                    // the scene.
                    if (!alan.Talking && !paul.Talking && !balto.Talking && timer > 10)
                    {
                        balto.Dialogue.Clear();
                        paul.Dialogue.Clear();
                        alan.Dialogue.Clear();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            paul.FacingRight = false;
                            balto.Dialogue.Add("What?");
                            balto.Talking = true;
                        }
                        if (talkingState == 2)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("We thought that was you!");
                            alan.FacingRight = false;
                        }
                        if (talkingState == 3)
                        {
                            balto.Talking = true;
                            balto.Dialogue.Add("What? Pff, hell no. Why would I be wearing a trenchcoat? I was at the dentist.");
                        }
                        if (talkingState == 4)
                        {
                            paul.Talking = true;
                            paul.Dialogue.Add("Goddamn it all! We told him so much! He knows all of our secrets!");
                            paul.Dialogue.Add("His signing bonus was 50 textbooks and $100!");
                        }
                        if (talkingState == 5)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("For christssake, Balto! You fatass idiot! What the hell are we going to do now?");
                        }
                        if (talkingState == 6)
                        {
                            balto.Talking = true;
                            balto.Dialogue.Add("Hey, f*** you guys! I didn't tell you to give away all of our secrets and product to Trenchcoat Kid.");
                        }
                        if (talkingState == 7)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("This is awful.");
                        }
                        if (talkingState == 8)
                        {
                            // This finishing block matches SkipCutscene. The three lines added
                            // after it are not started here, so they remain as each NPC's dialogue
                            // once play resumes.
                            UnloadContent();

                            Game1.g.ChapterFour.ChapterBooleans["finishedBaltoQuest"] = true;
                            player.playerState = Player.PlayerState.standing;
                            balto.Dialogue.Add("You guys are dumbasses.");
                            alan.Dialogue.Add("Time for extreme measures.");
                            paul.Dialogue.Add("Goddamn it!");
                            Chapter.effectsManager.fButtonRecs.Clear();
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                            game.CurrentChapter.CurrentMap.enteringMap = false;

                            Sound.StopTrack(Sound.MusicNames.paulandalantheme.ToString());
                        }
                    }
                    break;
            }

            // The camera follows camFollow after every state, so the view stays at x 3156 for the
            // whole scene.
            camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // States 0 to 10 all share the same drawing, so the switch has a single body.
            switch (state)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:

                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                        null, null, null, null,
                        camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    // The trenchcoat is drawn only from state 5 on and while its x is below 3654.
                    // Its source rectangle is 518x398 at row y 796, with x set to 518 times
                    // trenchFrame. For example, frame 3 reads from x 1554.
                    if (trenchcoatPos.X < 3654 && state >= 5)
                        s.Draw(game.EnemySpriteSheets["Trenchcoat"], trenchcoatPos, new Rectangle(518 * trenchFrame, 796, 518, 398), Color.White);

                    Chapter.effectsManager.DrawPoofs(s);

                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                        null, null, null, Game1.currentMenuEffect,
                        camera.StaticTransform);

                    // Unlike the other cutscene, every NPC that is currently talking gets its
                    // dialogue drawn, in the order balto, paul, alan.
                    if (balto != null && balto.Talking)
                        balto.DrawDialogue(s);

                    if (paul != null && paul.Talking)
                        paul.DrawDialogue(s);

                    if (alan != null && alan.Talking)
                        alan.DrawDialogue(s);


                    // The fade overlay is drawn only in state 0, matching the FadeIn(60) that Play
                    // runs there.
                    if (state == 0)
                        DrawFade(s, 1);
                    s.End();
                    break;


            }




        }
    }
}
