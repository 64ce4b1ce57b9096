/*
 * Plays the conversation shown when Watson's side quest is finished, then hands control back to
 * the player. Everything runs in state 0 of Play. On the first frame it looks up Watson and
 * Sherlock, completes the quest and starts Watson's opening line. After that, each time neither
 * NPC is talking, a turn counter moves on and gives the next lines to whoever speaks next. The
 * last turn leaves both NPCs with closing lines and restores normal play. SkipCutscene reaches the
 * same end state without the turns, and Draw renders the map plus any active dialogue box.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class FinishingWatsonQuest : Cutscene
    {
        /// <summary>
        /// Both NPCs are fetched from the side-quest manager on the first frame of state 0, so they
        /// stay null until then.
        /// </summary>
        NPC watson;
        NPC sherlock;
        /// <summary>
        /// Counts finished turns. Odd values give the next lines to Sherlock and even values to
        /// Watson, and the value 9 ends the scene.
        /// </summary>
        int talkingState;
        /// <summary>
        /// While above zero it counts down one per frame, and the next turn waits until it is zero
        /// or less.
        /// </summary>
        int specialTimer;
        GameObject camFollow;
        public FinishingWatsonQuest(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Sets the same end result as turn 9 without the dialogue: Sherlock's lines are emptied,
        /// Watson keeps one closing line, and the player is returned to standing in the Game state.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            sherlock.ClearDialogue();
            watson.ClearDialogue();
            watson.Dialogue.Add("You did well, Daryl. Though I may never see Sherlock again, at least my mind is at rest knowing what happened to him.");
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    // The quest is completed before any dialogue, so once this frame has run it
                    // stays complete even if the scene is later skipped.
                    if (firstFrameOfTheState)
                    {
                        watson = game.SideQuestManager.nPCs["Dr. Watson"];
                        sherlock = game.SideQuestManager.nPCs["Sherlock Holmes"];
                        watson.CompleteQuestSilently(watson.Quest);
                        watson.ClearDialogue();
                        watson.Dialogue.Add("Sherlock! It's me, Watson! I'm here at last!");
                        watson.Talking = true;
                        // Holds the player in a relaxed pose during the talk; turn 9 and
                        // SkipCutscene set it back to standing.
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    // Only the speaker of the current turn has Talking set, and the turn check
                    // below waits for Talking to become false.
                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }
                    if (sherlock.Talking)
                    {
                        sherlock.UpdateInteraction();
                    }
                    if (specialTimer > 0)
                    {
                        specialTimer--;
                    }

                    player.CutsceneUpdate();

                    // Both dialogue lists are cleared before the next speaker's lines are added,
                    // so each turn shows only its own lines. For example, when Watson's opening
                    // ends, talkingState goes from 0 to 1 and Sherlock asks who Daryl is.
                    if (!watson.Talking && !sherlock.Talking && specialTimer <= 0)
                    {
                        watson.ClearDialogue();
                        sherlock.ClearDialogue();
                        talkingState++;

                        switch (talkingState)
                        {
                            case 1:
                                sherlock.Talking = true;
                                sherlock.Dialogue.Add("You're not Watson. You're a child. Who are you?");
                                break;
                            case 2:
                                watson.Talking = true;
                                watson.Dialogue.Add("No Sherlock, this boy is wearing new English technology. I am speaking to you through it. Daryl has helped me find you. And here you are at last!");
                                break;
                            case 3:
                                sherlock.Talking = true;
                                sherlock.Dialogue.Add("I see.");
                                sherlock.Dialogue.Add("Well, unfortunately I'm dead, my dear Watson. Me and these other poor souls were all brutally murdered by a crazed girl and are now damned to spend an eternity in Limbo. A real pity.");
                                break;
                            case 4:
                                watson.Talking = true;
                                watson.Dialogue.Add("Yes, pity. A shame I couldn't find you sooner, Mr. Holmes.");
                                break;
                            case 5:
                                sherlock.Talking = true;
                                sherlock.Dialogue.Add("Yes, quite.");
                                break;
                            case 6:
                                watson.Talking = true;
                                watson.Dialogue.Add("Shall I have some beef stew delivered, Mr. Holmes?");
                                break;
                            case 7:
                                sherlock.Talking = true;
                                sherlock.Dialogue.Add("No, I'm quite dead, Watson, but thank you.");
                                break;
                            case 8:
                                watson.Talking = true;
                                watson.Dialogue.Add("Righty-o. Well, I know I'll be helping myself to some stew, I'm quite famished. Good work everyone! This case is closed.");
                                break;
                            // Nobody is set talking here. Both NPCs are left holding lines for
                            // later, the game returns to the Game state, and state moves to 1,
                            // which no case in Play handles, so the conversation stops advancing.
                            case 9:
                                sherlock.ClearDialogue();
                                sherlock.Dialogue.Add("Be sure to tell Watson that just because I am deceased, it does not mean he is allowed to eat in my bed.");
                                watson.ClearDialogue();
                                watson.Dialogue.Add("You did well, Daryl. Though I may never see Sherlock again, at least I have the closure I need to sleep peacefully once more.");
                                watson.Dialogue.Add("I'm sure Sherlock won't mind if I eat my beef stew in his bed.");
                                game.CurrentChapter.state = Chapter.GameState.Game;
                                player.playerState = Player.PlayerState.standing;
                                UnloadContent();
                                state++;
                                timer = 0;
                                break;
                        }
                    }

                    // Keeps the camera on the player for every frame of state 0.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }
        }
        /// <summary>
        /// The default case draws every state, including the one after the scene ends. World layers
        /// are drawn with the camera transform. Dialogue boxes are drawn afterwards with the static
        /// transform, so they stay fixed on screen. The null checks cover drawing before Play has
        /// looked up the NPCs.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch(state)
            {
				#region State 0
				default:
					game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (watson != null && watson.Talking)
                    {
                        watson.DrawDialogue(s, false);
                    }
                    if (sherlock != null && sherlock.Talking)
                    {
                        sherlock.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
				#endregion State 0
			}
        }
    }
}
