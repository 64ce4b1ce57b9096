/*
 * A poison puddle that starts inactive and is placed and armed by Setup. Each Update then poisons
 * either player standing in its lower hit area until its active time runs out. Reset returns it to
 * the origin with its timers cleared. Draw hides puddles on LairOfTheAsp, where DrawPuddles draws
 * them at full opacity.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class PoisonPuddle : Projectile
    {
        int timeToPoison;//The amount of time it takes until the player starts to take poison damge
        int landingTimer;

        public PoisonPuddle() : base(0, 0, -1, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, -1, ProjType.bomb, 0)
        {
            // Starts with dead set; Setup is what clears it.
            dead = true;
        }

        public override void Update()
        {
            UpdateSoundObject();
            landingTimer--;
            // The hit area is the bottom 80 pixels, 105 wide and starting 46 in, so a puddle at
            // (x, y) hits in (x + 46, y + 48, 105, 80).
            vitalRec = rec;
            vitalRec.X = rec.X + 46;
            vitalRec.Y = rec.Y + rec.Height - 80;
            vitalRec.Height = 80;
            vitalRec.Width = 105;

            if (Game1.g.Player.CheckIfHit(vitalRec) && Game1.g.Player.InvincibleTime <= 0)
            {
                Game1.g.Player.PoisonPlayer(timeToPoison, level, damage);
            }

            // The second player is checked only in co-op mode, and each player is skipped while
            // invincible.
            if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(vitalRec) && Game1.g.Player2.InvincibleTime <= 0)
            {
                Game1.g.Player2.PoisonPlayer(timeToPoison, level, damage);
            }
            // Counts updates since Setup; at puddleActiveTime the sound object is cleared.
            timeInAir++;
            if (timeInAir >= maxTimeInAir)
            {
                ClearSoundObject();
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // Source X 196 is the puddle. The left frame is drawn over it while landingTimer is
            // positive, i.e. until the fifth Update after Setup. On LairOfTheAsp the color is
            // multiplied by 0.
            s.Draw(texture, rec, new Rectangle(196, 0, 196, 128), Color.White * (Game1.g.CurrentChapter.CurrentMap is LairOfTheAsp ? 0 : 1), 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            if (landingTimer > 0)
                s.Draw(texture, rec, new Rectangle(0, 0, 196, 128), Color.White * (Game1.g.CurrentChapter.CurrentMap is LairOfTheAsp ? 0 : 1), 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }

        public void DrawPuddles(SpriteBatch s)
        {
            s.Draw(texture, rec, new Rectangle(196, 0, 196, 128), Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            if (landingTimer > 0)
                s.Draw(texture, rec, new Rectangle(0, 0, 196, 128), Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }

        public override void Reset()
        {
            base.Reset();
            rec.X = 0;
            rec.Y = 0;
            timeInAir = 0;
            timeToPoison = 0;
        }

        public void Setup(int x, int y, int timeToPoison, Texture2D texture, int puddleActiveTime, int damage, int level, bool foreground = false)
        {
            rec = new Rectangle(x, y, 196, 128);
            this.timeToPoison = timeToPoison;
            dead = false;
            this.texture = texture;
            maxTimeInAir = puddleActiveTime;
            this.foreground = foreground;
            landingTimer = 5;
            this.damage = damage;
            this.level = level;
        }
    }
}
