/*
 * A lamp's beam of ghostly light. It shows only while active; a pulsing one breathes in and out.
 * Enemies and the player caught in an active beam are hurt when it is set to hurt them. The map
 * moves it with its lamp: set RecX or RecY, then call UpdatePosition.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class GhostLight : InteractiveObject
    {
        public bool active;
        bool flip, hurtsPlayer, hurtsEnemies, pulse;
        float alpha = 1f, alphaStep = -0.01f;
        int hurtTimer;

        public GhostLight(Game1 g, int x, int y, bool active, bool flip, bool hurtsPlayer, bool hurtsEnemies, bool pulse) : base(g, false)
        {
            this.active = active;
            this.flip = flip;
            this.hurtsPlayer = hurtsPlayer;
            this.hurtsEnemies = hurtsEnemies;
            this.pulse = pulse;
            rec = new Rectangle(x, y, 300, 600);
            canBeHit = false;
            UpdatePosition();
        }

        /// <summary>
        /// Keeps the beam's hit area on its rectangle after the rectangle was moved.
        /// </summary>
        public void UpdatePosition()
        {
            position = new Vector2(rec.X, rec.Y);
            vitalRec = new Rectangle(rec.X + rec.Width / 4, rec.Y, rec.Width / 2, rec.Height);
        }

        public override void Update()
        {
            base.Update();

            if (!active)
                return;

            if (pulse)
            {
                alpha += alphaStep;
                if (alpha < 0.5f || alpha > 1f)
                    alphaStep = -alphaStep;
            }

            if (hurtTimer > 0)
            {
                hurtTimer--;
                return;
            }

            if (hurtsPlayer && game.Player.CheckIfHit(vitalRec) && game.Player.InvincibleTime <= 0)
            {
                game.Player.TakeDamage(10, 30);
                hurtTimer = 30;
            }

            if (hurtsEnemies)
            {
                foreach (Enemy e in game.CurrentChapter.CurrentMap.EnemiesInMap)
                {
                    if (e.VitalRec.Intersects(vitalRec))
                    {
                        e.TakeOtherDamage(10, GameObject.DamageType.normal);
                        hurtTimer = 30;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (active)
                s.Draw(Game1.interactiveObjects["Ghost Light"], rec, null, Color.White * alpha, 0, Vector2.Zero, flip ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
        }
    }
}
