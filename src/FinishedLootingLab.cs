/*
 * Plays a short scripted exchange after a lab visit. A princess NPC completes her quest and says
 * she still lacks a wrench, then a helper NPC taken at random speaks two lines, and control
 * returns to gameplay. Play runs once per frame through two states, with firstFrameOfTheState for
 * setup. SkipCutscene and the normal end of state 1 produce the same result: the princess is left
 * asking about the wrench, state and timer are zeroed, and the chapter returns to Game. Draw
 * renders the map and shows whichever NPC is talking.
 */
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishedLootingLab : Cutscene
    {
        /// <summary>
        /// janitor is not a fixed NPC. It is taken from SideQuestManager.randomNPC on the first
        /// frame of state 0 and renamed there.
        /// </summary>
        NPC princess, janitor;
        public FinishedLootingLab(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
            allowedToSkip = true;
        }
        /// <summary>
        /// Mirrors the last branch of state 1, so skipping and finishing both leave the princess
        /// with the same follow-up line.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            janitor.ClearDialogue();
            princess.ClearDialogue();
            princess.Dialogue.Add("Have you found my wrench yet?");

            // Zeroing state and timer lets the scene start again from its first frame if it is
            // played later.
            state = 0;
            timer = 0;

            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            UnloadContent();
        }
        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Play()
        {
            base.Play();
            player.CutsceneUpdate();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();

                        princess = game.ChapterThree.NPCs["The Princess"];
                        // The princess's current quest is marked complete before her dialogue is
                        // replaced.
                        princess.CompleteQuestSilently(princess.Quest);

                        //Clear Dialogue
                        princess.ClearDialogue();
                        princess.Dialogue.Add("Well, that's just about everything I need. Except... still no wrench.");
                        princess.Dialogue.Add("Guess you just have to keep looking!");

                        //Randomly decide which NPC is the janitor.
                        janitor = game.SideQuestManager.randomNPC;
                        // Both Name and displayName are overwritten on the chosen NPC object, so
                        // it keeps the new name after the scene ends.
                        janitor.Name = "The Janitor";
                        janitor.displayName = "The Janitor";

                        princess.Talking = true;
                    }

                    // Called every frame of state 0 without a Talking check. The state advances
                    // once the princess's lines run out and Talking turns false.
                    princess.UpdateInteraction();
                    
                    if (!princess.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    if(firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Daryl has more important things to do than steal from a fictional character's lab!");
                        janitor.Dialogue.Add("We have a mission already, Daryl. Find that Machine.");
                        janitor.Talking = true;

                    }

                    if (janitor.Talking)
                        janitor.UpdateInteraction();


                    // Only state 1 updates the camera here; state 0 leaves it where it was.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!janitor.Talking)
                    {
                        // Leaves one repeat line for later conversations with the princess.
                        princess.ClearDialogue();
                        princess.Dialogue.Add("Have you found my wrench yet?");

                        state = 0;
                        timer = 0;

                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        UnloadContent();
                    }


                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Play and SkipCutscene set state only to 0 or 1, so this guard holds for the whole
            // scene.
            if (state == 0 || state == 1)
            {
                game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                //Main Drawing layer
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                game.CurrentChapter.CurrentMap.Draw(s);
                game.CurrentChapter.DrawNPC(s);
                Chapter.effectsManager.DrawPoofs(s);
                player.Draw(s);
                s.End();

                //Foreground Drawing layer
                game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                //Overlay layer
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                // The null checks cover Draw running before the first frame of state 0 assigns the
                // NPCs.
                if (princess != null)
                {
                    if (princess.Talking)
                        princess.DrawDialogue(s, false);
                }

                if (janitor != null)
                {
                    if (janitor.Talking)
                        janitor.DrawDialogue(s, false);
                }
                s.End();
            }


        }

    }
}
