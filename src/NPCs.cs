/*
 * Defines two non-player characters that override the source-rectangle choice so that each shows
 * one of two side-by-side frames of its sprite sheet, ignoring the requested animation frame. The
 * hallway character picks its frame from its type field. The other character picks its frame from
 * a chapter-four story flag and, in the same call, sets which dialogue face is used, so its face
 * stays in step with story progress whenever the sprite is drawn.
 */
using System.Collections.Generic;
namespace CynoNix
{
    internal class HallwayDweller : NPC
    {
        /// <summary>
        /// 0 selects the left frame, and any other value selects the right frame.
        /// </summary>
        public int type;

        public HallwayDweller(Microsoft.Xna.Framework.Graphics.Texture2D sprite, List<string> d, Quest q, Microsoft.Xna.Framework.Rectangle r, Player play, Microsoft.Xna.Framework.Graphics.SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }
        public HallwayDweller(Microsoft.Xna.Framework.Graphics.Texture2D sprite, List<string> d, Microsoft.Xna.Framework.Rectangle r, Player play, Microsoft.Xna.Framework.Graphics.SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Microsoft.Xna.Framework.Rectangle GetSourceRectangle(int frame)
        {
            // Turning is disabled on every call, so the character keeps a fixed facing.
            this.canTurn = false;
            if(this.type == 0)
            {
                return new Microsoft.Xna.Framework.Rectangle(0, 0, 516, 388);
            }
            else
            {
                // The right frame starts at x = 516, exactly one frame's width to the right of the
                // left frame.
                return new Microsoft.Xna.Framework.Rectangle(516, 0, 516, 388);
            }
        }
    }
    internal class TheGoblinKing : NPC
    {
        public TheGoblinKing(Microsoft.Xna.Framework.Graphics.Texture2D sprite, List<string> d, Microsoft.Xna.Framework.Rectangle r, Player play, Microsoft.Xna.Framework.Graphics.SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Microsoft.Xna.Framework.Rectangle GetSourceRectangle(int frame)
        {
            // Before the offering flag is set, this shows the left 856 by 481 frame with the
            // "Duck" face. After it is set, it shows the right frame at x = 856 with the "Normal"
            // face.
            if(!this.game.ChapterFour.ChapterBooleans["deliveredOffering"])
            {
                this.currentDialogueFace = "Duck";
                return new Microsoft.Xna.Framework.Rectangle(0, 0, 856, 481);
            }
            else
            {
                this.currentDialogueFace = "Normal";
                return new Microsoft.Xna.Framework.Rectangle(856, 0, 856, 481);
            }
        }
    }    
}
