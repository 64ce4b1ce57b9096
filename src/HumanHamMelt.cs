/*
 * Babe Ruth as a H.A.M. M.E.L.T.: a floating vendor-machine body with a human inside. Like the
 * HamMelt he bobs up and down (Float, also called by his cutscenes) and toggles between the two
 * 210x299 frames of his sheet, but he talks like any other NPC.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class HumanHamMelt : NPC
    {
        float floatOffset;
        int floatTimer;
        bool floatingUp = true;

        public HumanHamMelt(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public HumanHamMelt(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override Rectangle GetSourceRectangle(int frame)
        {
            return new Rectangle(210 * moveFrame, 0, 210, 299);
        }

        public override void Update()
        {
            base.Update();
            if (game.CurrentChapter.CurrentMap.MapName == mapName)
                Float();
        }

        /// <summary>
        /// Bobs by half a pixel, turning every 30 calls, and steps the two-frame animation every 5.
        /// </summary>
        public void Float()
        {
            floatOffset += floatingUp ? -.5f : .5f;
            floatTimer++;
            if (floatTimer == 30)
            {
                floatingUp = !floatingUp;
                floatTimer = 0;
            }
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 1);
        }

        public override void DrawNPC(SpriteBatch s, bool useAlpha)
        {
            if (spriteSheet == Game1.whiteFilter)
                spriteSheet = game.NPCSprites[name];
            Rectangle drawRec = new Rectangle(rec.X, (int)(rec.Y + floatOffset), rec.Width, rec.Height);
            Color color = useAlpha ? Color.White * alpha : Color.White;
            if (facingRight)
                s.Draw(spriteSheet, drawRec, GetSourceRectangle(moveFrame), color);
            else
                s.Draw(spriteSheet, drawRec, GetSourceRectangle(moveFrame), color, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
        }
    }
}
