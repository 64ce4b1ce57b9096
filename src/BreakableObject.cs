/*
 * A world object that can be hit until it breaks: it flashes when hit, draws its sprite (none when
 * the sprite is the white filter, which marks an invisible hit box) until it is finished, and can
 * drop health and money. Subclasses decide when they break and what they drop.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BreakableObject : InteractiveObject
    {
        protected float money;
        /// <summary>
        /// Only the healthDrop constructor sets these two, and it sets both to one value; every
        /// other constructor leaves them at 0, so DropHealth adds nothing.
        /// </summary>
        protected int minHealthDrop, maxHealthDrop;
        protected bool flashWhenHit;
        /// <summary>
        /// Set to 1 on each hit and lowered by 0.05 per update, so the red overlay fades over 20
        /// updates.
        /// </summary>
        protected float flashAlpha;

        public BreakableObject(Game1 g, int x, int y, Texture2D s, bool pass, int hlth)
            : base(g, false)
        {
            sprite = s;
            passable = pass;
            health = maxHealth = hlth;
            // The rectangle takes the texture's size, so a sprite must be passed here even though
            // Draw later checks for null.
            rec = new Rectangle(x, y, s.Width, s.Height);
            // Rectangle is a struct, so this is a copy: the hit area starts equal to the drawn
            // area but can change on its own.
            vitalRec = rec;
            position = new Vector2(x, y);
        }

        public BreakableObject(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, int healthDrop, float money = 0, bool fore = false, bool flag = false)
            : this(g, x, y, s, pass, hlth)
        {
            // Min and max are equal, so the health drop is always exactly healthDrop.
            minHealthDrop = maxHealthDrop = healthDrop;
            this.money = money;
            foreground = fore;
        }

        public BreakableObject(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, bool fore, bool flag = false)
            : this(g, x, y, s, pass, hlth)
        {
            foreground = fore;
        }

        public BreakableObject(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, string content, float money, bool fore, bool flag = false)
            : this(g, x, y, s, pass, hlth)
        {
            enemyDrop = content;
            this.money = money;
            foreground = fore;
        }

        public BreakableObject(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, StoryItem story, float money, bool fore, bool flag = false)
            : this(g, x, y, s, pass, hlth)
        {
            storyItem = story;
            this.money = money;
            foreground = fore;
        }

        public void SetHitType(HitType type)
        {
            hitType = type;
        }

        public override void TakeHit(int damage = 1)
        {
            // Each hit restarts the flash at full strength, even while an earlier flash is still
            // fading.
            base.TakeHit(damage);
            flashWhenHit = true;
            flashAlpha = 1;
        }

        public override void Update()
        {
            base.Update();
            if (flashWhenHit)
            {
                // Starting from 1, the flash reaches 0 and switches off after 20 updates.
                flashAlpha -= 0.05f;
                if (flashAlpha <= 0)
                {
                    flashAlpha = 0;
                    flashWhenHit = false;
                }
            }
        }

        protected void DropHealth()
        {
            // Random.Next excludes its upper bound, so the +1 makes maxHealthDrop reachable; for
            // example, 3 and 5 give 3, 4 or 5.
            if (maxHealthDrop > 0)
                game.CurrentChapter.CurrentMap.HealthDrops.Add(new HealthDrop(rec.Center.X, rec.Center.Y, Game1.randomNumberGen.Next(minHealthDrop, maxHealthDrop + 1)));
        }

        /// <summary>
        /// money is in dollars: it is split into up to five coins of whole cents.
        /// </summary>
        protected void DropMoney()
        {
            // With the passive, money is worth 1.5 times as much: 0.5 dollars becomes 50 × 1.5 =
            // 75 cents.
            int cents = (int)Math.Round(money * 100 * (game.Player.CheckHasPassive("Profitable Vandalism") ? 1.5f : 1f));
            if (cents <= 0)
                return;
            // Never more coins than cents, so no coin is worth zero; 3 cents gives 3 coins of 1.
            int coins = Math.Min(5, cents);
            for (int i = 0; i < coins; i++)
            {
                // The remainder goes one cent at a time to the first coins: 7 cents in 5 coins
                // gives 2, 2, 1, 1, 1.
                int amount = cents / coins + (i < cents % coins ? 1 : 0);
                game.CurrentChapter.CurrentMap.MoneyDrops.Add(new MoneyDrop(rec.Center.X, rec.Center.Y, amount / 100f));
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (isHidden || finished || sprite == null || sprite == Game1.whiteFilter)
                return;

            Rectangle source = GetSourceRec();
            // An empty source rectangle from GetSourceRec becomes null, which draws the whole
            // texture.
            Rectangle? src = source == Rectangle.Empty ? (Rectangle?)null : source;
            SpriteEffects flip = facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            s.Draw(sprite, rec, src, Color.White, 0, Vector2.Zero, flip, 0);
            if (flashWhenHit)
                s.Draw(sprite, rec, src, Color.Red * flashAlpha * 0.5f, 0, Vector2.Zero, flip, 0);
        }
    }
}
