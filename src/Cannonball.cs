/*
 * A cannonball fired from a cannon on the battlefield. It flies in an arc over its range, lands on
 * the floor and explodes, hurting the player caught in the blast unless it is harmless scenery.
 * The sheet holds the ball (first 100x100 frame) and the blast (second frame).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Cannonball
    {
        public bool finished;
        public WwiseSoundObject soundObject;

        Texture2D sheet;
        Vector2 position, velocity;
        Rectangle rec;
        bool harmless;
        int blastTimer;

        public Cannonball(int x, int y, Texture2D sheet, int range, bool flyingLeft, bool harmless)
        {
            this.sheet = sheet;
            this.harmless = harmless;
            position = new Vector2(x, y);
            rec = new Rectangle(x, y, 100, 100);
            // Sixty updates in the air: the arc covers the range while gravity brings it down.
            velocity = new Vector2((flyingLeft ? -range : range) / 60f, -12);
        }

        public void Update()
        {
            if (blastTimer > 0)
            {
                blastTimer--;
                if (blastTimer == 0)
                    finished = true;
                return;
            }

            velocity.Y += 0.5f;
            position += velocity;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;

            Platform floor = Game1.g.CurrentChapter.CurrentMap.Platforms[0];
            if (rec.Bottom >= floor.RecY)
            {
                rec.Y = floor.RecY - rec.Height;
                Explode();
            }
        }

        void Explode()
        {
            blastTimer = 20;
            Rectangle blast = new Rectangle(rec.Center.X - 150, rec.Center.Y - 150, 300, 300);
            Chapter.effectsManager.AddSmokePoof(blast, 2);
            Game1.g.Camera.ShakeCamera(10, 5, false);

            Player player = Game1.g.Player;
            if (!harmless && player.CheckIfHit(blast) && player.InvincibleTime <= 0)
            {
                player.TakeDamage(25, 30);
                player.KnockPlayerBack(new Vector2(player.VitalRec.Center.X < rec.Center.X ? -15 : 15, -10), 45);
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (blastTimer > 0)
                s.Draw(sheet, new Rectangle(rec.Center.X - 150, rec.Center.Y - 150, 300, 300), new Rectangle(100, 0, 100, 100), Color.White * (blastTimer / 20f));
            else
                s.Draw(sheet, rec, new Rectangle(0, 0, 100, 100), Color.White);
        }
    }
}
