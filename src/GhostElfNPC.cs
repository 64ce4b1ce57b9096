/*
 * Omar and Shiv, the ghost elves. They hover (Float bobs them up and down), are always drawn
 * see-through at their alpha, and cutscenes fade them in and out with FadeIn and FadeOut, which
 * report when the fade is complete.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class GhostElfNPC : NPC
    {
        float floatOffset;
        int floatTimer;
        bool floatingUp = true;

        public GhostElfNPC(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public GhostElfNPC(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
        }

        public override void Update()
        {
            base.Update();
            if (game.CurrentChapter.CurrentMap.MapName == mapName)
                Float();
        }

        /// <summary>
        /// Moves the bob by half a pixel, turning every 30 calls, so it stays between -15 and 0.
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
        }

        /// <summary>
        /// Raises alpha by step; true once it is fully visible.
        /// </summary>
        public bool FadeIn(float step)
        {
            alpha += step;
            if (alpha >= 1)
            {
                alpha = 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lowers alpha by step; true once it is invisible.
        /// </summary>
        public bool FadeOut(float step)
        {
            alpha -= step;
            if (alpha <= 0)
            {
                alpha = 0;
                return true;
            }
            return false;
        }

        public override void DrawNPC(SpriteBatch s, bool useAlpha)
        {
            if (spriteSheet == Game1.whiteFilter)
                spriteSheet = game.NPCSprites[name];
            Rectangle drawRec = new Rectangle(rec.X, (int)(rec.Y + floatOffset), rec.Width, rec.Height);
            if (facingRight)
                s.Draw(spriteSheet, drawRec, GetSourceRectangle(moveFrame), Color.White * alpha);
            else
                s.Draw(spriteSheet, drawRec, GetSourceRectangle(moveFrame), Color.White * alpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
        }
    }
}
