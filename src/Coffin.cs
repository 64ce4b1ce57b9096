/*
 * A sarcophagus. Until it is finished it hums with its loop sound, which the shared sound set-up of
 * interactive objects starts; hitting it breaks it open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Coffin : InteractiveObject
    {
        public Coffin(Game1 g, int x, int y, Texture2D tex, int health) : base(g, false)
        {
            sprite = tex;
            rec = new Rectangle(x, y, tex.Width, tex.Height);
            vitalRec = rec;
            this.health = maxHealth = health;
            hitType = HitType.stoneLarge;
        }

        public override void TakeHit(int damage = 1)
        {
            base.TakeHit(damage);
            if (health <= 0 && !finished)
            {
                finished = true;
                Sound.PlaySoundEvent(soundObject, "sarcophagus_loop_stop");
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (!finished)
                s.Draw(sprite, rec, Color.White);
        }
    }
}
