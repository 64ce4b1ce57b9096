/*
 * Plays the scene where Paul and Alan criticise the player's work, then leaves each of them one
 * line for later conversations. Everything runs inside state 0: talkingState steps through Paul's
 * opening, Alan's reply and Paul's closing. A new set of lines is loaded each time both have
 * stopped talking. When the third exchange ends, or the scene is skipped, the chapter returns to
 * play and the cutscene goes back to state 0.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class CheckingInPaulAndAlan : Cutscene
    {
        NPC paul;
        NPC alan;
        /// <summary>
        /// Values: 0 is Paul's opening, 1 is Alan's reply, 2 is Paul's closing, and 3 is finished.
        /// It is reset to 0 on the first frame, so a replay starts from Paul's opening.
        /// </summary>
        int talkingState;

        public CheckingInPaulAndAlan(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            // Skipping leaves both NPCs exactly as the normal ending at talkingState 3 does: one
            // line each, and control back with the player.
            paul.ClearDialogue();
            alan.ClearDialogue();
            alan.Dialogue.Add("Hmmm... it lacks a certain \"je ne sais quoi\".");
            paul.Dialogue.Add("Get the right color and redo it.");
            // state is set back to 0, not advanced, since this scene only ever runs in state 0.
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            UnloadContent();
            player.playerState = Player.PlayerState.standing;
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();
            // Called on every frame of the scene, not only the first.
            player.CutsceneStand();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Both keys must exist in ChapterFive's NPCs. These references are only
                        // set here, and SkipCutscene and Draw depend on them.
                        alan = game.ChapterFive.NPCs["Fake Alan"];
                        paul = game.ChapterFive.NPCs["Fake Paul"];

                        LoadContent();

                        paul.ClearDialogue();
                        paul.Dialogue.Add("There you are! What the hell is this, Super Junior Baby Intern?");
                        paul.Dialogue.Add("Do you honestly think this is acceptable work? We gave you explicit instructions-- we even gave you a rough draft of what we wanted! How could you possibly have messed this up?");
                        paul.Talking = true;
                        talkingState = 0;
                        paul.FacePlayer();
                        alan.FacePlayer();
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Only one speaker advances per frame, Alan first. Lines are only swapped when
                    // both are silent, so at most one of them is talking at a time.
                    if (alan.Talking)
                    {
                        alan.UpdateInteraction();
                    }
                    else if (paul.Talking)
                    {
                        paul.UpdateInteraction();
                    }

                    // Example: when Paul finishes his two opening lines, both are silent, so
                    // talkingState goes from 0 to 1 and Alan gets his two lines. When Alan
                    // finishes, it goes to 2 and Paul gets his closing pair.
                    if (!paul.Talking && !alan.Talking)
                    {
                        paul.ClearDialogue();
                        alan.ClearDialogue();
                        talkingState++;
                        if (talkingState == 1)
                        {
                            alan.Talking = true;
                            alan.Dialogue.Add("I have to agree, Dixon. I'm as shocked as Paul is. You know this isn't our company color. This is more of a Zaffre or maybe a Klein blue, whereas our company brands itself exclusively with Emporium blue. We told you this.");
                            alan.Dialogue.Add("Maintaining a consistent branding is as important as the message itself, it's marketing 101.");
                        }
                        if (talkingState == 2)
                        {
                            paul.Dialogue.Add("This pukey blue you chose is all wrong. How is the company supposed to continue operations while this blunder of yours sits up here for everyone to see?");
                            paul.Dialogue.Add("I'll admit that it's a relatively good job otherwise. Regardless, you need to go find the correct paint and do it again.");
                            paul.Talking = true;
                        }
                        // At 3 nobody is set talking, so the scene ends in this same call. The
                        // single lines added afterwards become what each NPC says later.
                        if (talkingState == 3)
                        {
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            UnloadContent();
                            player.playerState = Player.PlayerState.standing;
                            paul.ClearDialogue();
                            alan.ClearDialogue();
                            alan.Dialogue.Add("Hmmm... it lacks a certain \"je ne sais quoi\".");
                            paul.Dialogue.Add("Get the right color and redo it.");
                        }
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
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // Alan's box is checked first, matching the update order in Play.
            if (alan != null && alan.Talking == true)
            {
                alan.DrawDialogue(s);
            }
            else if (paul != null && paul.Talking == true)
            {
                paul.DrawDialogue(s);
            }
            if (state == 2)
            {
                Chapter.effectsManager.DrawToolTip(s);
            }
            s.End();
        }

    }
}
