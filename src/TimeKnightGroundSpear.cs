/*
 * Pooled boss projectile that sits idle until SetSpear arms it, then plays a sprite-sheet
 * animation and can only hurt the player during a middle window of frames. SetSpear places it and
 * restarts it at spawning, Update advances the animation and runs collision checks, Draw uses
 * GetSource to pick the frame, and Reset or ResetHard send it back down.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class TimeKnightGroundSpear : Projectile
    {
        public enum SpearState
        {
            spawning,
            active,
            vanishing
        }

        public bool active;
        private int spawnTimer;
        private float alpha = 1f;

        public TimeKnightGroundSpear.SpearState spearState;

        /// <summary>
        /// Starts dead and inactive, so a new spear does nothing until SetSpear arms it.
        /// </summary>
        public TimeKnightGroundSpear()
            : base(0, 0, 0, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, 0, Projectile.ProjType.arrow, 0, false)
        {
            this.dead = true;
            this.active = false;
            this.vitalRec = new Rectangle(0, 0, 484, 233);
            this.piercing = true;
        }

        /// <summary>
        /// Maps moveframe onto a three-row sheet of 484x233 cells: frames 0 to 8 are on row one, 9
        /// to 16 on row two, and 17 onward on row three. For example, frame 12 gives x = 484 × 3 =
        /// 1452 and y = 233.
        /// </summary>
        public Rectangle GetSource()
        {
            if (moveframe < 9)
            {
                return new Rectangle(484 * (moveframe), 0, 484, 233);
            }
            if (moveframe < 17)
            {
                return new Rectangle(484 * (moveframe - 9), 233, 484, 233);
            }
            return new Rectangle(484 * (moveframe - 17), 233*2, 484, 233);
        }

        public override void Update()
        {
            this.UpdateSoundObject();
            if (HelperMethods.UpdateAnimation(ref frameTimer, 7, ref moveframe, 22))
                this.ClearSoundObject();

            // Only frames 12 through 17 check for hits; every other frame is drawn but never
            // touches the player.
            if (moveframe > 11 && moveframe < 18)
            {
                this.CheckPlayerCollisions();
            }
        }

        /// <summary>
        /// Only marks the spear vanishing and silences it; unlike Reset, it leaves position, dead
        /// and active as they are.
        /// </summary>
        public void ResetHard()
        {
            spearState = SpearState.vanishing;
            this.ClearSoundObject();
        }

        public override void Reset()
        {
            base.Reset();
            this.position.X = 0;
            this.position.Y = 0;
            this.dead = true;
            this.moveframe = 0;
            this.frameTimer = 5;
            this.velocity = Vector2.Zero;
            this.knockback = Vector2.Zero;
            this.rotation = 0;
            this.speed = 0;
            this.damage = 0;
            this.active = false;
            this.spawnTimer = 0;
        }

        /// <summary>
        /// The draw rectangle and the hit rectangle both cover the full 484x233 cell at (x, y), and
        /// the knockback is always 15 straight up.
        /// </summary>
        public virtual void SetSpear(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level)
        {
            this.rec.X = x;
            this.rec.Y = y;
            this.rec.Width = 484;
            this.rec.Height = 233;
            this.position.X = x;
            this.position.Y = y;
            this.damage = dam;
            this.maxTimeInAir = activeTime;
            this.speed = spd;
            this.rotation = rot;
            this.level = level;
            this.dead = false;
            this.active = true;
            this.timeInAir = 0;

            velocity = vel;

            knockback = new Vector2(0, -15);
            vitalRec = rec;

            spawnTimer = 0;
            this.spearState = SpearState.spawning;
            this.alpha = 1f;

            this.UpdateSoundObject();
        }

        public virtual void Draw(SpriteBatch s, Texture2D texture)
        {
            s.Draw(texture, rec, GetSource(), Color.White);
        }

    }
}
