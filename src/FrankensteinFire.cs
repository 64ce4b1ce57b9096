/*
 * An animated fire that plays a ten-frame loop until its health runs out, then switches to a
 * single burnt-out frame. TakeHit lowers health, Update turns health of zero or less into
 * finished, and GetSourceRec reads finished and frameState to pick the sprite-sheet cell that Draw
 * stretches over rec.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    class FrankensteinFire : BreakableObject
    {
        //BreakableObject class is wayyyy overkill for this, but I was already familiar with it from making the evilHammelt, hence my choice

        public FrankensteinFire(Game1 g, int x, int y, bool facingRight) : base(g, x, y, Game1.whiteFilter, true, 5, 0, 0, false, false)
        {
            rec = new Rectangle(x, y, 512, 720);
            this.facingRight = facingRight;
            // The hittable area is the lower part of the 512x720 rectangle: 250x135, starting 135
            // pixels in and 555 pixels down.
            vitalRec = new Rectangle(rec.X + 135, rec.Y + 555, 250, 135);
            skillTag = Skill.SkillTag.Water;
            skillTier = Skill.SkillTier.Good;
            skillLevel = 1;
            hasSkillRequirements = true;
            canBeHit = true;
        }

        public override Rectangle GetSourceRec()
        {
            if (!finished)
                return new Rectangle(383 * frameState, 0, 383, 455);
            else //Its destroyed when finished is true, so frameState its useless at that moment
                return new Rectangle(0, 455, 383, 455);
        }

        public override void Update()
        {
            if (!finished)
            {
                frameTimer--;
                if (frameTimer == 0)
                {
                    // Advances one frame every 5 updates, so the cycle of frames 0 to 9 repeats
                    // every 50 updates.
                    frameState++;
                    frameTimer = 5;

                    if (frameState > 9)
                        frameState = 0;
                }

                if (health <= 0 && !finished)
                    finished = true;
            }

            base.Update();
        }

        public override void TakeHit(int damage = 1)
        {
            // Health can drop below zero; for example, 1 minus 5 gives -4. Update only checks for
            // zero or less.
            if (damage > 0 && health > 0)
                health -= damage;
        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                if (facingRight)
                    s.Draw(Game1.interactiveObjects["Frankenstein Fire"], rec, GetSourceRec(), Color.White);
                else
                    s.Draw(Game1.interactiveObjects["Frankenstein Fire"], rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
            }
        }
    }
}
