/*
 * Plays the scene where Paul and Alan catch the player at the lockers. It runs as a three-state
 * machine that Play advances once per frame. State 0 loads the alarm art and sound, places both
 * NPCs in North Hall and slides the alarm sprite into view. State 1 walks the NPCs up to the
 * player while the alarm slides back out. State 2 runs the scolding as a chain of dialogue steps
 * counted by talkingState. The natural ending and SkipCutscene both take the story item, give each
 * NPC a parting line, restore the chapter's music and hand control back to the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class BurnLockerDownScene : Cutscene
    {
        /// <summary>
        /// Fetched from ChapterFour's NPC table on the first frame of state 0, so these stay null
        /// until Play has run once. Draw checks them for null. SkipCutscene assumes they are
        /// already set.
        /// </summary>
        NPC paul;
        NPC alan;
        /// <summary>
        /// Counts finished dialogue steps in state 2. Each time nobody is talking and specialTimer
        /// has run out, it goes up by one and picks the next speaker. Step 6 ends the scene.
        /// </summary>
        int talkingState;
        /// <summary>
        /// Frames left in the pause after the hand-over in state 2. It counts down once per Play
        /// call and holds back the next step while it is above zero.
        /// </summary>
        int specialTimer;

        /// <summary>
        /// Row of the alarm sheet to show. Draw cuts a 321 by 400 rectangle starting at y =
        /// alarmFrame * 400, so the frames are stacked top to bottom.
        /// </summary>
        int alarmFrame;
        Texture2D lockerAlarm;
        int alarmDelay = 5;
        /// <summary>
        /// Starting one frame height (400) above y = 0, the alarm drops 5 per frame in state 0 and
        /// reaches 0 after 80 frames. In state 1 it climbs back to -400 by the same step.
        /// </summary>
        int alarmY = -400; // speed is 5 for blinking, alarming rising and falling

        public BurnLockerDownScene(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the end result. Paul goes 150 left of the player and Alan another 150
        /// left of Paul: a player RecX of 2500 puts Paul at 2350 and Alan at 2200. It then applies
        /// the same wrap-up as step 6 of state 2.
        /// </summary>
        public override void SkipCutscene()
        {
            paul.PositionX = player.RecX - 150;
            alan.PositionX = paul.PositionX - 150;
            paul.UpdateRecAndPosition();
            alan.UpdateRecAndPosition();
            paul.moveState = NPC.MoveState.standing;
            alan.moveState = NPC.MoveState.standing;
            // The item must be taken here too, because a normal run removes it only at
            // talkingState 6, which a skip never reaches.
            player.RemoveStoryItem("Matches & Gasoline", 1);
            paul.ClearDialogue();
            alan.ClearDialogue();
            alan.Dialogue.Add("Get back to work.");
            paul.Dialogue.Add("Get back to work.");
            Sound.StopTrack(Sound.MusicNames.paulandalantheme.ToString(), true);
            Sound.ResumeCurrentMusic();
            player.FacingRight = false;

            // Resetting state and timer puts the instance back at its starting state.
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            UnloadContent();
            player.playerState = Player.PlayerState.standing;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The alarm sound event has to be registered before state 0 plays it, which is why
            // state 0 calls LoadContent on its first frame.
            Sound.LoadSoundEvents(new string[] { "object_locker_alarm" });
            lockerAlarm = content.Load<Texture2D>("Maps/School/North Hall/LockerAlarm");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new string[] { "object_locker_alarm" });
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();
            // Runs every Play call whatever the state, so the alarm keeps animating while it
            // slides out in state 1.
            HelperMethods.UpdateAnimation(ref alarmDelay, 5, ref alarmFrame, 6);
            switch (state)
            {
                // Any state outside 0 to 2 does nothing.
                default:
                    return;
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        player.playerState = Player.PlayerState.relaxedStanding;
                        alan = game.ChapterFour.NPCs["Fake Alan"];
                        paul = game.ChapterFour.NPCs["Fake Paul"];
                        alan.MapName = "North Hall";
                        paul.MapName = "North Hall";
                        alan.PositionX = 1750;
                        paul.PositionX = 1900;
                        alan.FacingRight = true;
                        paul.FacingRight = true;
                        paul.UpdateRecAndPosition();
                        alan.UpdateRecAndPosition();
                        Sound.PlayGlobalSoundEvent("object_locker_alarm");
                        // The chapter's music is paused, not stopped, so ResumeCurrentMusic at the
                        // end can continue it.
                        Sound.PauseCurrentMusic();
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    if (alarmY < 0)
                        alarmY += 5;
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // State 0 holds until timer passes 180, well past the 80 frames the alarm
                    // needs to drop in.
                    if (timer > 180)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Well well well. Look what we have here.");
                    }
                    // Paul's line and the pair's theme start together at timer 60. The alarm
                    // starts retracting on the next frame, and at 75 the player turns left to face
                    // the NPCs, who approach from the left (x 1750 and 1900).
                    if (timer == 60)
                    {
                        paul.Talking = true;
                        Sound.PlayTrack(Sound.MusicNames.paulandalantheme.ToString(), true, "_play");
                    }
                    if (timer > 60 && alarmY > -400)
                        alarmY -= 5;
                    if (timer == 75)
                        player.FacingRight = false;
                    if (paul.Talking)
                        paul.UpdateInteraction();
                    // Both NPCs walk right 3 per frame until Paul's RecX is no more than 150 left
                    // of the player's. Once they have arrived, the state advances on the first
                    // frame Paul is not talking.
                    if (paul.RecX >= player.RecX - 150)
                    {
                        paul.moveState = NPC.MoveState.standing;
                        alan.moveState = NPC.MoveState.standing;
                        if (!paul.Talking)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    else
                    {
                        paul.Move(new Vector2(3, 0), Platform.PlatformType.Room, 1, 6);
                        alan.Move(new Vector2(3, 0), Platform.PlatformType.Room, 1, 6);
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Betrayed by our own employee! After all we've done for you and you do this.");
                        paul.Dialogue.Add("And what is that? Matches and gasoline? I'd expect this from Balto, but not you, Dockson. Do you know how often I've saved you from the chopping block during our company meetings?");
                        paul.Dialogue.Add("\"He's a good guy! He just needs another chance! You'll see! He would never dream of setting our lockers on fire!\"");
                        paul.Dialogue.Add("And this is how I'm repaid. What can I say except that I'm hurt! If you can't trust your own employee, who can you trust?");
                        // Paul opens state 2 with the four lines above. talkingState starts at 0,
                        // so the first hand-off goes to Alan.
                        paul.Talking = true;
                        talkingState = 0;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Only one speaker is updated per frame, and Alan takes priority: Paul's
                    // dialogue advances only while Alan is silent.
                    if (alan.Talking)
                        alan.UpdateInteraction();
                    else if (paul.Talking)
                        paul.UpdateInteraction();

                    if (specialTimer > 0)
                        specialTimer--;

                    // Step sequence: after Paul's lines end, step 1 gives Alan three lines. Step 2
                    // shows the hand-over text with a 240-frame pause and no speaker. Steps 3, 4
                    // and 5 go to Alan, Paul and Alan, and step 6 ends the scene. Both lists are
                    // cleared before every step, so nobody repeats earlier lines.
                    if (!paul.Talking && !alan.Talking && specialTimer <= 0)
                    {
                        paul.ClearDialogue();
                        alan.ClearDialogue();
                        talkingState++;
                        if (talkingState == 1)
                        {
                            alan.Dialogue.Add("This is the final straw, Dockson... I never wanted it to come to this, but clearly we've run out of options. I want you to know we don't make this decision lightly...");
                            alan.Dialogue.Add("但 保 罗 和 我 必 须 再 次 把 你 降 职 。 这 是 你 将 汲 取 教 训 的 {italics}唯 一 {normal}方 式 。 ");
                            alan.Dialogue.Add("Now hand over the gas and matches before someone gets hurt.");
                            alan.Talking = true;
                        }
                        if (talkingState == 2)
                        {
                            // Nobody speaks in this step, so the next step waits for specialTimer
                            // to count down from 240 rather than for dialogue to end.
                            specialTimer = 240;
                            Chapter.effectsManager.AddActionText("You handed over the Matches and Gasoline", 235);
                            Sound.PlayGlobalSoundEvent(Sound.SoundEvents.object_pickup_misc.ToString());
                        }
                        if (talkingState == 3)
                        {
                            alan.Dialogue.Add("There. Now to turn the page on this dark chapter and put it in the past.");
                            alan.Talking = true;
                        }
                        if (talkingState == 4)
                        {
                            paul.Dialogue.Add("Easier said than done, Alan. I doubt things will ever be the same. If only there was some way to... to blow up the past. Maybe then we could all move on from this.");
                            paul.Talking = true;
                        }
                        if (talkingState == 5)
                        {
                            alan.Dialogue.Add("Hmmm... in that case, consider yourself on disciplinary probation too, Duncan. Now get outta here and reflect on your actions!");
                            alan.Talking = true;
                        }
                        if (talkingState == 6)
                        {
                            // In a normal run the story item leaves the inventory only here, after
                            // the hand-over text from step 2.
                            player.RemoveStoryItem("Matches & Gasoline", 1);
                            paul.ClearDialogue();
                            alan.ClearDialogue();
                            // These replace the scene's dialogue, so talking to either NPC
                            // afterwards gives a short parting remark.
                            alan.Dialogue.Add("You better be thinking about what you've done, Duncan.");
                            paul.Dialogue.Add("You have some nerve looking me in the eye like that after what you did. Get back to work.");
                            Sound.StopTrack(Sound.MusicNames.paulandalantheme.ToString(), true);
                            Sound.ResumeCurrentMusic();
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            UnloadContent();
                            player.playerState = Player.PlayerState.standing;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws in this order: background, then a camera-space batch of map, NPCs, alarm, player
        /// and poofs (the player in front of the alarm), then the foreground. Last comes a batch
        /// using the static transform, so dialogue boxes and action text stay fixed on screen.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                default:
                    break;
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    break;
            }
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            // The texture is null until LoadContent runs on state 0's first frame. The alarm is
            // drawn at a fixed x of 2995 and the current alarmY.
            if (lockerAlarm != null)
                s.Draw(lockerAlarm, new Vector2(2995, alarmY), new Rectangle(0, alarmFrame * 400, 321, 400), Color.White);
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // Both NPCs are null if Draw runs before Play has reached state 0's first frame.
            if (alan != null && alan.Talking)
                alan.DrawDialogue(s, false);
            if (paul != null && paul.Talking)
                paul.DrawDialogue(s, false);
            Chapter.effectsManager.DrawActionText(s);
            s.End();
        }
    }
}
