/*
 * A breakable banana prop with three looks on one sheet of 562x470 frames: intact above half
 * health, the second frame at half or below, and a final frame once finished. Only a narrow
 * central strip takes hits. The first update that sees health at zero marks it finished and, if
 * dropsItem is set, gives the player a story item once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    public class Banana : BreakableObject
    {
        bool dropsItem;

        public Banana(Game1 g, int x, int y, bool fore = false, bool dropsItem = false, bool facingRight = true) :
                base(g, x, y, Game1.whiteFilter, true, 5,fore)
        {
            rec = new Rectangle(x, y, 562, 470);
            // The hit area is a 140x380 strip that starts 165 right and 12 down from the frame's
            // corner, far narrower than the drawn image.
            vitalRec = new Rectangle(rec.X + 165, rec.Y + 12, 140, 380);
            this.dropsItem = dropsItem;
            this.facingRight = facingRight;
            hitType = InteractiveObject.HitType.banana;
        }

        public override Rectangle GetSourceRec()
        {
            // This uses integer division: with a max of 5, half is 2, so health 5 to 3 shows the
            // intact frame and 2 or less shows the second.
            if (health > maxHealth / 2)
            {
                return (new Rectangle(0, 0, 562, 470));
            }
            else
            {
                if (!finished)
                {
                    return new Rectangle(562, 0, 562, 470);
                }
                else
                {
                    return new Rectangle(1124, 0, 562, 470);
                }
            }
        }

        public override void Update()
        {
            base.Update();
            if (health <= 0 && !finished)
            {
                finished = true;

                if (dropsItem)
                {
                    Game1.g.Player.AddStoryItem("Potassium Overdrive Refractor", "the P.O.R", 1);
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (!isHidden)
            {
                // It is built with the shared white filter as its sprite, so nothing of its own is
                // drawn until another texture is assigned.
                if (sprite != Game1.whiteFilter)
                {
                    if (facingRight)
                    {
                        s.Draw(sprite, rec, GetSourceRec(), Color.White);
                    }
                    else
                    {
                        s.Draw(sprite, rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    }

                    if (flashWhenHit)
                    {
                        if (facingRight)
                        {
                            s.Draw(sprite, rec, GetSourceRec(), Color.Red * flashAlpha);
                        }
                        else
                        {
                            s.Draw(sprite, rec, GetSourceRec(), Color.Red * flashAlpha, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                        }
                    }
                }

            }

        }

    }
}
