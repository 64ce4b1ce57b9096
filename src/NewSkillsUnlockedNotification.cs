/*
 * Defines three short-lived on-screen effects driven by per-frame countdowns. A notification
 * slides a "new skills" banner in from the left, holds it, then slides it off to the right, and it
 * also flags the locker's shop as having a new skill. A stuck hall pass counts down for a random
 * time and fades out over its last frames. A lasting frame stores a texture name, position and
 * flip, and redraws that sprite at a caller-supplied alpha until the alpha reaches zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class NewSkillsUnlockedNotification : Notification
    {
        private int timer;
        private float messagePosX;

        public NewSkillsUnlockedNotification()
        {
            Game1.g.YourLocker.newSkillInShop = true; //lets player know to shop
            // The timer runs 200 frames: entry while above 170, hold from 170 to 50, exit below
            // 50.
            timer = 200;
            messagePosX = -193;
        }

        public override void Update()
        {
            if (timer > 0)
                timer--;
        }

        public override void Draw(SpriteBatch s)
        {
            if (timer == 200)
            {
                Sound.PlayGlobalSoundEvent("popup_enter");
            }

            if (messagePosX < 562 && timer > 170)
            {
                // Each frame closes 20% of the gap to 550, since 8/40 is 0.2. From -193 the first
                // step is -8*(-743/40) = +148.6, giving -44.4, and the banner eases to a stop near
                // 550.
                float frame = messagePosX - 550;
                messagePosX -= 8 * (frame / 40f);

                if (messagePosX > 562)
                    messagePosX = 562;
            }
            else if (timer < 50)
            {
                if (timer == 49)
                {
                    Sound.PlayGlobalSoundEvent("popup_exit");
                }
                // Exit uses the same 20% easing toward 1300, so the banner accelerates off the
                // right edge.
                float frame = messagePosX - 1300;
                messagePosX -= 8 * (frame / 40f);

                if (messagePosX > 1290)
                    messagePosX = 1290;
            }

            if (timer > 0)
            {
                // Both the image and the two text lines are offset from messagePosX, so they slide
                // as one unit.
                s.Draw(Game1.unlockedNewSkillsTexture, new Rectangle((int)messagePosX + 70, 165, Game1.unlockedNewSkillsTexture.Width, Game1.unlockedNewSkillsTexture.Height), Color.White);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "NEW SKILLS UNLOCKED", 1, messagePosX - 3, 247, Color.Black * 0.9f, Color.White * 0.9f, 0.63f);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "IN THE SKILL SHOP", 1, messagePosX + 17, 274, Color.Black * 0.9f, Color.White * 0.9f, 0.63f);
            }
            else
                finished = true;
        }
    }

    public class StuckHallPass
    {
        public int timer;
        public Rectangle rec;
        public float alpha = 1f;
        public bool finished;

        public StuckHallPass(Rectangle r)
        {
            // Next(25, 80) excludes 80, so the lifetime is 225 to 279 frames.
            timer = 200 + Game1.randomNumberGen.Next(25, 80);
            rec = r;
        }

        public void Update()
        {
            timer--;

            // Alpha falls by 0.05 per frame over the final 20 frames, so it is about zero when
            // finished is set.
            if (timer <= 20)
                alpha -= .05f;

            if (timer <= 0)
                finished = true;
        }

        public void Draw(SpriteBatch s)
        {
            // This takes the fixed 45x48 cell at x 392 of the projectile sheet.
            s.Draw(Game1.projectileTextures, rec, new Rectangle(392, 0, (int)(45), (int)(48)), Color.White * alpha);
        }
    }

    public class LastingFrame
    {
        public bool finished = true;
        public string texName;
        public Vector2 rec;
        private SpriteEffects spriteEffect;

        public LastingFrame() { }

        /// <summary>
        /// A frame matches only when both the texture name and the exact position are equal.
        /// </summary>
        public bool IsEqual(string tex, Vector2 r)
        {
            if (texName == tex && rec == r)
                return true;
            else
                return false;
        }

        public void Set(Vector2 rec, string texName, SpriteEffects spriteEffect)
        {
            this.texName = texName;
            this.rec = rec;
            this.spriteEffect = spriteEffect;
        }

        public void Draw(SpriteBatch s, Texture2D tex, float alpha)
        {
            // The origin is the texture's bottom centre, so rec marks the point under the middle
            // of the sprite's base.
            s.Draw(tex, rec, null, Color.White * alpha, 0f, new Vector2(tex.Width / 2, tex.Height), 1f, spriteEffect, 0f);

            if (alpha <= 0)
                finished = true;
        }
    }
}
