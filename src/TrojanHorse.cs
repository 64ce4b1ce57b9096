/*
 * The wooden horse that Napoleon's army escorts through the stone fort, wheeled along by the map
 * while goblins attack it. The player cannot hurt it, but enemies that target it can; its health
 * is shown on the boss bar and handed on from one part of the fort to the next. It can carry
 * Daryl's locker on its back.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class TrojanHorse : Boss
    {
        public bool hasLocker;
        Texture2D horse, destroyedHorse;

        public bool HasBeenHit { get { return hasBeenHit; } set { hasBeenHit = value; } }

        public TrojanHorse(int x, int y, Player player, MapClass map)
            : base(new Vector2(x, y), "Trojan Horse", Game1.g, ref player, map)
        {
            displayName = "Trojan Horse";
            health = maxHealth = 1000;
            level = 18;
            canBeHurt = false;
            canBeKnockbacked = false;
            canBeStunned = false;
            rec = new Rectangle(x, y, 600, 600);
            vitalRec = new Rectangle(x + 100, y + 100, 400, 450);
        }

        /// <summary>
        /// Loads the horse and, if asked, its wrecked look for when it has no health left.
        /// </summary>
        public void LoadContent(ContentManager content, bool loadHorse, bool loadDestroyed)
        {
            if (loadHorse)
                horse = content.Load<Texture2D>(@"Bosses\TrojanHorse");
            if (loadDestroyed)
                destroyedHorse = content.Load<Texture2D>(@"Bosses\TrojanHorseDestroyed");
        }

        public override void UpdateRectangles()
        {
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            vitalRec.X = rec.X + 100;
            vitalRec.Y = rec.Y + 100;
        }

        /// <summary>
        /// Rolls the horse forward by speed, as long as it still stands.
        /// </summary>
        public void Move(float speed)
        {
            if (health > 0)
                position.X += speed;
            UpdateRectangles();
        }

        /// <summary>
        /// Only enemies call this (skills leave a boss that cannot be hurt alone).
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (health <= 0)
                return;

            hasBeenHit = true;
            ShakeHealthBar();
            damage = System.Math.Max(1, CalculateDamage(damage));
            health -= damage;
            AddDamageNum(damage, collision, crit);
        }

        /// <summary>
        /// The map draws the horse itself, through DrawHorse.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
        }

        public void DrawHorse(SpriteBatch s)
        {
            Texture2D tex = health <= 0 && destroyedHorse != null ? destroyedHorse : horse;
            s.Draw(tex, rec, Color.White);
            if (hasLocker)
                s.Draw(Game1.studentLockerTex, new Rectangle(rec.Center.X - 50, rec.Y - 100, 100, 200), Color.White);
        }
    }
}
