/*
 * Draws a still sprite at position, mirrored when not facing right; it cannot be hit, is passable,
 * and its update only runs the base behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DeadHAMMELT : InteractiveObject
    {
        public DeadHAMMELT(int x, int y, bool facingRight = true, bool foreground = false) : base(Game1.g, foreground)
        {
            canBeHit = false;
            passable = true;
            position = new Vector2(x, y);
            this.facingRight = facingRight;
        }
        public override void Update()
        {
            base.Update();
        }
        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                // With no rec, the texture is drawn at its own size with its top-left corner at
                // position.
                s.Draw(Game1.interactiveObjects["Dead Bot"], position, null,
                    Color.White, 0f, Vector2.Zero, 1f,
                    facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
            }
        }
    }
}
