/*
 * A spirit elf's magic bolt: it flies straight along its heading until its time runs out. The
 * elf that fired it checks it against enemies and marks it dead when it hits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ElfProjectile
    {
        public Rectangle rec;
        public Vector2 position, velocity, knockback;
        public float rotation;
        public int damage, hitPauseTime, cameraShake, speed, timeInAir, maxTimeInAir;
        public bool dead;

        /// <summary>
        /// size is the width and height of the bolt.
        /// </summary>
        public ElfProjectile(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, int size)
        {
            position = new Vector2(x - size / 2, y - size / 2);
            rec = new Rectangle((int)position.X, (int)position.Y, size, size);
            maxTimeInAir = time;
            velocity = vel;
            rotation = rot;
            damage = dam;
            knockback = kb;
            hitPauseTime = hitPause;
            cameraShake = shake;
            speed = spd;
        }

        public void Update()
        {
            position += velocity * speed;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            timeInAir++;
            if (timeInAir >= maxTimeInAir)
            {
                dead = true;
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(Game1.projectileTextures, new Rectangle(rec.Center.X, rec.Center.Y, rec.Width, rec.Height), null, Color.LightCyan, rotation, new Vector2(Game1.projectileTextures.Width / 2f, Game1.projectileTextures.Height / 2f), SpriteEffects.None, 0);
        }
    }
}
