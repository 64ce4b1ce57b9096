/*
 * Plays a boss's timed intro speech, then waits for the player to reach a trigger zone. Update
 * counts a timer up on each call, shows the current line once its blank delay has passed, and
 * moves on when delay plus display time is reached. A chapter flag marks the speech done, after
 * which the boss attacks on a 90-update beat until the player walks in and a cutscene starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class RobattoIntroDialogue
    {
        /// <summary>
        /// One speech line: time is how many updates it stays up after delay updates of silence.
        /// </summary>
        struct Dialogue
        {
            public string dialogue;
            public int time;
            public int delay;

            public Dialogue(string dialogue, int time, int delay)
            {
                this.dialogue = dialogue;
                this.time = time;
                this.delay = delay;
            }
        }

        int dialogueIndex;
        int timer;
        List<Dialogue> robattoDialogue;

        public RobattoIntroDialogue()
        {
            robattoDialogue = new List<Dialogue>();
            robattoDialogue.Add(new Dialogue("At last... I knew I would find you here.", 240, 0));
            robattoDialogue.Add(new Dialogue("I must have my revenge, Daryl. Revenge for what you did to me...", 360, 180));
            robattoDialogue.Add(new Dialogue("Your reign of truancy and misconduct has come to an end. No longer will you be able to go wherever and do whatever you please without regard for the consequences.", 300, 240));
            robattoDialogue.Add(new Dialogue("The time has come for you to pay for your disobedience. After all...", 300, 120));
            robattoDialogue.Add(new Dialogue("...you should know by now that students aren't allowed in the lobby...", 300, 271));
        }

        public void Update()
        {
            timer++;
            // Every line ends by timer 571 (delay 271 plus time 300), so this wrap only shapes the
            // attack beat after the speech.
            if (timer > 900) timer = 0;

            if (Game1.g.ChapterFive.ChapterBooleans["robattoDialogueFinished"] == false)
            {
                // The comparison is strict, so for the second line the screen stays blank while
                // timer is 1 to 180, and the line shows from 181 until it advances at 540.
                if (robattoDialogue[dialogueIndex].delay < timer)
                {
                    Chapter.effectsManager.ClearDialogue();
                    Chapter.effectsManager.AddInGameDialogue(robattoDialogue[dialogueIndex].dialogue, "", "Normal", 2);
                }
                else
                {
                    Chapter.effectsManager.ClearDialogue();

                    if (dialogueIndex == 4)
                    {
                        // Attacks fire on timer 1 and on every multiple of 90, so during the last
                        // line's silence they fire at 1, 90, 180 and 270; this needs the current
                        // boss to be a RobattoBoss.
                        if (timer == 1 || timer % 90 == 0)
                        {
                            (Game1.g.CurrentChapter.CurrentBoss as RobattoBoss).AbyssSpamHallPass();
                        }
                    }
                }

                if (timer >= robattoDialogue[dialogueIndex].time + robattoDialogue[dialogueIndex].delay)
                {
                    timer = 0;
                    dialogueIndex++;

                    Chapter.effectsManager.ClearDialogue();

                    // The flag flips as soon as the index passes the last entry, so the list is
                    // never read past its end.
                    if (dialogueIndex >= robattoDialogue.Count)
                    {
                        Game1.g.ChapterFive.ChapterBooleans["robattoDialogueFinished"] = true;
                    }
                }
            }
            else
            {
                if (timer == 1 || timer % 90 == 0)
                {
                    (Game1.g.CurrentChapter.CurrentBoss as RobattoBoss).AbyssSpamHallPass();
                }

                if (Game1.g.Player.PositionX > 976 && Game1.g.Player.PositionX < 1148)
                {
                    Game1.g.ChapterFive.ChapterBooleans["robattoSpawned"] = true;
                    (Game1.g.CurrentChapter.CurrentBoss as RobattoBoss).PositionX = Game1.g.Player.PositionX + 363;
                    (Game1.g.CurrentChapter.CurrentBoss as RobattoBoss).movementState = RobattoBoss.Movestate.cutsceneFall;
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.RobattoSpawned;
                }
            }

        }
    }
}
