/*
 * Picks the Princess's sprite frame and dialogue face from the chapter state. Before chapter five
 * she uses the "Normal" face and a 518 by 398 frame at the sheet's origin. From chapter five on,
 * GetSourceRectangle returns an empty rectangle and runs a countdown that switches her face
 * between "Crazed" and "Crazed 2".
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Steamworks;

namespace CynoNix
{
    class Princess : NPC
    {
        /// <summary>
        /// Counts down once per GetSourceRectangle call, and any negative value shows the "Crazed
        /// 2" face.
        /// </summary>
        int crazedDialogueTimer;

        public Princess(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base (sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public Princess(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            if (game.chapterState >= Globals.ChapterStates.ChapterFiveStart)
            {
                crazedDialogueTimer--;
                if (crazedDialogueTimer < 0)
                {
                    currentDialogueFace = "Crazed 2";
                }
                else
                {
                    currentDialogueFace = "Crazed";
                }
                // By the time the timer passes -5 it has shown "Crazed 2" for six calls (-1
                // through -6), so it is restarted. One time in three it gets a short 5-call
                // "Crazed" spell, and otherwise 80 to 119 calls, since the upper bound of Next is
                // exclusive.
                if (crazedDialogueTimer < -5)
                {
                    if (Game1.randomNumberGen.Next(3) == 1)
                    {
                        crazedDialogueTimer = 5;
                    }
                    else
                    {
                        crazedDialogueTimer = Game1.randomNumberGen.Next(80, 120);
                    }
                }

                return new Rectangle(0, 0, 0, 0);
            }
            else
            {
                currentDialogueFace = "Normal";
                return new Rectangle(0, 0, 518, 398);
            }
        }

  
    }
}
