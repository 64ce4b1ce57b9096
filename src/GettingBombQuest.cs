using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    internal class GettingBombQuest : Cutscene
    {
        private NPC princess;
        private NPC princess2;
        private NPC janitor;
        private int talkingState;

        public GettingBombQuest(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// It dereferences princess, princess2 and janitor, which are all set in state 0's setup,
        /// so that setup must already have run. It accepts the quest that state 0 attached.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            princess2.ClearDialogue();
            janitor.ClearDialogue();
            princess.AcceptQuestRemotely(princess.Quest);
            state = 0;
            timer = 0;

            game.CurrentChapter.state = Chapter.GameState.Game;

            player.playerState = Player.PlayerState.standing;
            UnloadContent();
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
                        // randomNPC from the side-quest manager becomes the second speaker for
                        // state 1.
                        princess2 = game.SideQuestManager.randomNPC; // technically not this princess, but will pretend to be
                        // Both the internal name and the shown name are overwritten, so anything
                        // reading either one sees "The Princess".
                        princess2.Name = "The Princess";
                        princess2.displayName = "The Princess";
                        princess = game.ChapterThree.NPCs["The Princess"];
                        janitor = game.ChapterThree.NPCs["The Janitor"];
                        // The current quest is completed before the next is added, because
                        // princess.Quest is read here as the argument.
                        princess.CompleteQuestSilently(princess.Quest);
                        princess.ClearDialogue();
                        princess.AddQuest(game.ChapterThree.anExplosiveEscape);
                        LoadContent();
                        // Talking is set on the same frame as the setup, so the update below
                        // starts her dialogue immediately.
                        princess.Talking = true;
                    }
                    if (princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // State 1 begins once her dialogue, including the quest offer, has finished.
                    if (!princess.Talking)
                    {
                        state += 1;
                        timer = 0;
                    }
                    break;
                case 1:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Gives the janitor the first line of state 1. The counter stays at 0
                            // until this line finishes.
                            janitor.ClearDialogue();
                            janitor.Talking = true;
                            janitor.Dialogue.Add("{bold}*爆 裂 声 * {normal}老 天 ！ 你 疯 了 吗 ， 女 人 ？ 达 里 尔 ， 这 到 底 是 什 么 鬼 ？ ");
                        }
                        if (princess2.Talking)
                        {
                            princess2.UpdateInteraction();
                        }
                        else if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }

                        // Runs only when both are silent, so each step of talkingState starts on
                        // the frame after the previous speaker finishes.
                        if (!princess2.Talking && !janitor.Talking)
                        {
                            // Both lists are emptied before each step, so every speaker holds only
                            // the lines of the current step.
                            princess2.ClearDialogue();
                            janitor.ClearDialogue();
                            talkingState += 1;
                            if (talkingState == 1)
                            {
                                princess2.Talking = true;
                                princess2.Dialogue.Add("Wha-? DARYL! Are you letting some creep listen to us? What are you up to?");
                            }
                            if (talkingState == 2)
                            {
                                janitor.Dialogue.Add("That's a rich question comin' from the homicidal broad in the vents.");
                                janitor.Talking = true;
                            }
                            if (talkingState == 3)
                            {
                                princess2.Talking = true;
                                princess2.Dialogue.Add("I -- Aggh! RUDE! Daryl! How dare you bring your lewd... ape friends into my room! I can't believe this, get out! And don't you dare come back with any more company!");
                                princess2.Dialogue.Add("Just get my bomb parts and think about what you've done!");
                            }
                            if (talkingState == 4)
                            {
                                janitor.Dialogue.Add("Our pleasure. C'mon Daryl, we're wastin' time here.");
                                janitor.Talking = true;
                            }
                            // The final step returns control and unloads the janitor that
                            // LoadContent registered.
                            if (talkingState == 5)
                            {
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
                    if (princess != null && princess.Talking)
                        princess.DrawDialogue(s, false);
                    else if (princess2 != null && princess2.Talking)
                        princess2.DrawDialogue(s, false);
                    else if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);

                    s.End();
                    break;
                case 1:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (princess != null && princess.Talking)
                        princess.DrawDialogue(s, false);
                    else if (princess2 != null && princess2.Talking)
                        princess2.DrawDialogue(s, false);
                    else if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);
                    s.End();
                    break;
            }
        }
    }
}
