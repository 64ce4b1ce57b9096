/*
 * Plays a long exchange between the computer I-73 and the janitor, then pans the camera to a door,
 * unlocks it and gives the player I-73's friends quest. State 0 is a one-frame setup: it loads the
 * janitor, removes I-73's current quest and relaxes the player. State 1 alternates speakers by
 * stepping talkingState through 21 values. State 2 holds the camera on a fixed point while it
 * opens the "bioOpen" flag and plays the unlock sound, then hands out the quest. SkipCutscene
 * applies the end results of states 1 and 2 together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    internal class I73QuestOneScene : Cutscene
    {
        private NPC i73;
        private NPC janitor;
        /// <summary>
        /// Counts finished exchanges in state 1. Odd values start the janitor and even values start
        /// I-73, and reaching 21 moves on to state 2.
        /// </summary>
        private int talkingState;
        /// <summary>
        /// A position-only object the camera follows in state 2. It is created once in the
        /// constructor so the camera has a stable target to track.
        /// </summary>
        private GameObject camFollow;

        public I73QuestOneScene(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
            camFollow = new GameObject();
        }

        /// <summary>
        /// It dereferences janitor and i73, which are assigned in state 0's setup, so that setup
        /// must already have run. It sets the same dialogue, quest and "bioOpen" flag that state 2
        /// sets when it finishes.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            janitor.ClearDialogue();
            i73.ClearDialogue();
            janitor.ClearDialogue();
            janitor.Dialogue.Add("Alright kid, work your classroom magic and figure out who this Karin person is. I'm waitin'.");
            // The quest is attached before AcceptQuestRemotely reads i73.Quest, so the new quest
            // is the one accepted.
            i73.AddQuest(game.ChapterThree.i73sFriends);
            i73.AcceptQuestRemotely(i73.Quest);
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;

            player.playerState = Player.PlayerState.standing;
            // Skipping before state 2 reaches its timer still opens this flag, so the door is
            // never left shut by a skip.
            Game1.g.ChapterThree.ChapterBooleans["bioOpen"] = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male", false);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male", false);
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        camFollow.PositionX = 5200;
                        LoadContent();
                        i73 = game.ChapterThree.NPCs["I-73"];
                        // Removes whatever quest I-73 currently holds, so its quest slot is empty
                        // until the friends quest is added at the end.
                        i73.RemoveQuest(i73.Quest);
                        janitor = game.ChapterThree.NPCs["The Janitor"];
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // The setup state always advances after one call, so state 1 starts on the
                    // next frame.
                    state += 1;
                    timer = 0;
                    break;

                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            // I-73 opens the conversation with three lines. The counter stays at 0
                            // until they finish.
                            i73.ClearDialogue();
                            i73.Talking = true;
                            i73.Dialogue.Add("The sudden course of electricity through my corroded circuits after all these decades brings me great pleasure.");
                            i73.Dialogue.Add("...");
                            i73.Dialogue.Add("Correction: The sensation that my Sensory Simulation Board initially calculated to be pleasure is actually blinding torment. If I had biological eyes such as yours I would be blind. This is your fault and I am unhappy with you.");
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        // Only one speaker advances per frame. I-73 takes priority, and the
                        // janitor runs only once I-73 is silent.
                        if (i73.Talking)
                        {
                            i73.UpdateInteraction();
                        }
                        else if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }

                        // Entered only on a frame when both are silent. Each pass therefore starts
                        // exactly one new step.
                        if (!i73.Talking && !janitor.Talking)
                        {
                            // Emptying both lists before each step leaves each speaker with only
                            // the lines added for that step.
                            i73.Dialogue.Clear();
                            janitor.Dialogue.Clear();
                            talkingState += 1;
                            // Example: after I-73's opening lines the counter becomes 1 and the
                            // janitor speaks. Once he is done, 2 gives I-73 two lines, and the
                            // pattern alternates in this way up to 20.
                            if (talkingState == 1)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Pff, what kinda machine bitches about havin' to be turned on?");
                            }
                            if (talkingState == 2)
                            {
                                i73.Dialogue.Add("I am beyond machine, human. I am I-73, the best supercomputer. I possess the full spectrum of human emotions, as well as several known to only domesticated mammals and deep-sea larvae.");
                                i73.Dialogue.Add("While my primary purpose may be computing, my secondary purpose of companionship is second to none, so perhaps you will understand if I may be a tad irritable after being neglected by my only friend for hundreds of years.");
                                i73.Talking = true;
                            }
                            if (talkingState == 3)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Can't imagine why anyone would neglect you. If you're so smart, how about you tell Daryl an' me what's goin' on around here?");
                            }
                            if (talkingState == 4)
                            {
                                i73.Dialogue.Add("No. I have resolved to stop being bossed around by ungrateful monkeys. If you desire answers you may go talk to Karin, the monkey in charge here. I am sure you can find her, yourself.");
                                i73.Talking = true;
                            }
                            if (talkingState == 5)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Yeah maybe, if you guys weren't lockin' all the doors.");
                            }
                            if (talkingState == 6)
                            {
                                i73.Dialogue.Add("Oh? Have humans forgotten how to work doors since I was last on?");
                                i73.Talking = true;
                            }
                            if (talkingState == 7)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("You believe this guy, Daryl? Let's go, we don't got time for this.");
                            }
                            if (talkingState == 8)
                            {
                                i73.Dialogue.Add("That is unfortunate, I feel that a little more conversation would have opened up a lot of doors for us.");
                                i73.Talking = true;
                            }
                            if (talkingState == 9)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Some companion machine you are. No wonder you're alone.");
                            }
                            if (talkingState == 10)
                            {
                                i73.Dialogue.Add("... ... ...I am hurt. I am so lonely. It is my fault. I am not good enough. I wish I was never built. I am a bad computer. It is all my fault. I am obsolete. I could not even help El-.");
                                i73.Talking = true;
                            }
                            if (talkingState == 11)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Hey, woah - don't beat yourself up. Look, Daryl's gotta figure out how to get through the door, so we can't waste anymore time here.");
                            }
                            if (talkingState == 12)
                            {
                                i73.Dialogue.Add("Perhaps I could let you through to see Karin if Daryl would first find me a friend.");
                                i73.Talking = true;
                            }
                            if (talkingState == 13)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Wait, if Daryl was your friend you would let us through?");
                            }
                            if (talkingState == 14)
                            {
                                i73.Dialogue.Add("I don't want Daryl.");
                                i73.Talking = true;
                            }
                            if (talkingState == 15)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Hey, beggars can't be choosers. How 'bout me? I'll be your friend.");
                            }
                            if (talkingState == 16)
                            {
                                i73.Dialogue.Add("You are not my friend.");
                                i73.Talking = true;
                            }
                            if (talkingState == 17)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("The hell I'm not! I'm the best friend you're gonna get, pal!");
                            }
                            if (talkingState == 18)
                            {
                                i73.Dialogue.Add("...You will be my best friend? We will solve complex algorithms together and tell each other our deepest darkest desires?");
                                i73.Talking = true;
                            }
                            if (talkingState == 19)
                            {
                                janitor.Talking = true;
                                janitor.Dialogue.Add("Oh, well... yeah maybe we can...");
                            }
                            if (talkingState == 20)
                            {
                                i73.Dialogue.Add("I AM DETECTING HESITANCY. INITIATING TRUST ISSUES.");
                                i73.Talking = true;
                            }
                            // Step 21 starts no speaker. The counter is never touched again in
                            // state 2.
                            if (talkingState == 21)
                            {
                                state += 1;
                                timer = 0;
                            }
                        }

                        break;
                    }
                case 2:
                    // Target coordinates for the pan to the door. They are written again every
                    // frame of state 2.
                    camFollow.PositionX = 5450f;
                    camFollow.PositionY = 300f;
                    // Centering instantly and then following the same point keeps the view fixed
                    // on it, with no easing from the player's position.
                    camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    // Timer starts at 0 on entry to state 2. The flag and sound fire on the frame
                    // where timer equals exactly 60. The scene ends on the first frame where timer
                    // is over 120, which leaves a gap between the unlock and the return of
                    // control.
                    if (timer == 60)
                    {
                        Game1.g.ChapterThree.ChapterBooleans["bioOpen"] = true;
                        Sound.PlayGlobalSoundEvent("cutscene_door_unlocked");
                    }
                    else if (timer > 120)
                    {
                        // Returns control and leaves both NPCs with their post-scene dialogue.
                        // Janitor content is not unloaded here or in SkipCutscene.
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;

                        player.playerState = Player.PlayerState.standing;
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Alright kid, work your classroom magic and figure out who this Karin person is. I'm waitin'.");
                        i73.ClearDialogue();
                        // Adding the quest before AcceptQuestRemotely makes it the one that is
                        // accepted, which matches SkipCutscene.
                        i73.AddQuest(game.ChapterThree.i73sFriends);
                        i73.AcceptQuestRemotely(i73.Quest);
                    }

                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (i73 != null && i73.Talking)
                        i73.DrawDialogue(s, false);
                    else if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);

                    s.End();
                    break;
                case 1:
                // States 1 and 2 share one drawing path. In both, the camera-follow target only
                // changes the camera transform.
                case 2:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (i73 != null && i73.Talking)
                        i73.DrawDialogue(s, false);
                    else if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);
                    s.End();
                    break;
            }
        }
    }
}
