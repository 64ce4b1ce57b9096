/*
 * Animates a hologram NPC through a 20-frame loop on a three-row sprite sheet and stops it from
 * turning.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TimeKnightHologram : NPC
    {
        public TimeKnightHologram(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)  : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
            
        }
        public override Rectangle GetSourceRectangle(int frame)
        {
            // Picks the frame from moveFrame, not the frame argument. Frames 0-7 are on row y 0,
            // 8-15 on y 211 and 16-19 on y 422, each 138 wide. For example, moveFrame 18 gives x
            // 276, y 422.
            if (moveFrame < 8)
            {
                
                return new Rectangle(138 * moveFrame, 0, 138, 211);
            }
            else if (moveFrame < 16)
            {
                return new Rectangle(138 * (moveFrame - 8), 211, 138, 211);
            }
            return new Rectangle(138 * (moveFrame - 16), 422, 138, 211);
        }
        public override void Update()
        {
            base.Update();
            // canTurn is cleared after base.Update on every frame, so it stays false.
            canTurn = false;
            // Advances one frame every 5 updates and wraps after 19, so a full loop takes 100
            // updates.
            frameDelay -= 1;
            if (frameDelay <= 0)
            {
                frameDelay = 5;
                moveFrame++;
                if (moveFrame > 19)
                {
                    moveFrame = 0;
                }
            }
        }
    }
}
