/*
 * A map trap that hurts the player while it is active and the player touches it. Its Timer and
 * Active values are saved with the map. Subclasses set the rectangle and damage, drive the timer in
 * Update and draw themselves; the map updates and draws every hazard in its mapHazards table.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MapHazard : GameObject
    {
        protected Game1 game;
        protected int damage;
        protected DamageType damageType = DamageType.normal;
        protected int timer;
        protected bool active;

        public string uniqueID;
        public WwiseSoundObject soundObject;
        public bool upsideDown;

        public int Timer { get { return timer; } set { timer = value; } }
        public bool Active { get { return active; } set { active = value; } }

        public MapHazard(int x, int y, Game1 g)
        {
            game = g;
            rec = new Rectangle(x, y, 0, 0);
            position = new Vector2(x, y);
        }

        public override void Update()
        {
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
        }

        /// <summary>
        /// Hurts and knocks back the player touching the hazard while it is active.
        /// </summary>
        public virtual void DamagePlayer()
        {
            if (active && Game1.g.Player.CheckIfHit(rec) && Game1.g.Player.InvincibleTime <= 0)
            {
                Game1.g.Player.TakeDamage(damage, 30, damageType);
                Game1.g.Player.KnockPlayerBack(new Vector2(Game1.g.Player.VitalRec.Center.X < rec.Center.X ? -15 : 15, -5), 25);
            }
        }

        public virtual void Draw(SpriteBatch s)
        {
        }
    }
}
