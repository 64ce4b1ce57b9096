/*
 * An NPC whose sprite cell and dialogue face follow story progress. GetSourceRectangle checks two
 * chapter-four flags first, then the BattleReady and GaveToga properties that other code sets.
 * From these it picks one of four 518-wide columns and sets currentDialogueFace to match.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
#endregion

namespace CynoNix
{
    class Julius : NPC
    {
        bool gaveToga;

        bool battleReady;

        #region Initialization
        public Julius(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public Julius(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }
        #endregion

        #region Properties
        public bool BattleReady
        {
            get { return battleReady; }
            set { battleReady = value; }
        }

        public bool GaveToga
        {
            get { return gaveToga; }
            set { gaveToga = value; }
        }
        #endregion

        #region Misc
        /// <summary>
        /// The first check that is true wins. History flag gives column 1 with Naked; Napoleon
        /// quest gives column 3 with Normal and turning locked; battleReady gives column 2 with
        /// Helmet; gaveToga gives column 1 with Naked; otherwise column 0 with Normal. For example,
        /// with both battleReady and gaveToga set, the Helmet cell shows.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (game.ChapterFour.ChapterBooleans["historyTVUpdate"])
            {
                if (currentDialogueFace != "Naked")
                {
                    currentDialogueFace = "Naked";
                }
                return new Rectangle(518, 0, 518, 388);
            }
            if (game.ChapterFour.ChapterBooleans["receivedNapoleonQuest"])
            {
                // canTurn is set false here and is not restored anywhere in this class.
                canTurn = false;
                if (currentDialogueFace != "Normal")
                {
                    currentDialogueFace = "Normal";
                }
                return new Rectangle(518 * 3, 0, 518, 388);
            }
            if (battleReady)
            {
                if (currentDialogueFace != "Helmet")
                {
                    currentDialogueFace = "Helmet";
                }
                return new Rectangle(518 * 2, 0, 518, 388);
            }
            if (gaveToga)
            {
                if (currentDialogueFace != "Naked")
                {
                    currentDialogueFace = "Naked";
                }
                return new Rectangle(518, 0, 518, 388);
            }
            if (currentDialogueFace != "Normal")
            {
                currentDialogueFace = "Normal";
            }
            return new Rectangle(0, 0, 518, 388);
        }
        #endregion
    }
}
