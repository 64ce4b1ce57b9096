/*
 * Provides a pooled projectile blob that is fired, bounces on platforms and returns to a dead
 * state for reuse. The constructor leaves it dead and inactive, SetGlob arms it with position,
 * velocity and damage, and Reset clears it back to that idle state. Update(List<Platform>) is the
 * per-frame entry point, while PlatformCollisionLogic is left empty here for subclasses to supply
 * movement and bouncing. UpdateRectangles rebuilds four edge probes from the current rectangle and
 * velocity for the subclass to test against platform edges.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class BouncingGlob : Projectile
    {
        /// <summary>
        /// Both types use a 43 by 36 rectangle; they differ in how the hit box follows it and, in
        /// PoisonGlob, in sounds and player collision.
        /// </summary>
        public enum Type { asp, cannon }
        public int timesHitGround = 0;
        public int timeActive = 0;
        /// <summary>
        /// Floor landings allowed before the glob stops, rolled from 1 to 3 by SetGlob.
        /// </summary>
        public int maxHitGroundAmount;
        public bool hitGround;
        public bool active;
        public Rectangle top;
        public Rectangle bottom;
        public Rectangle left;
        public Rectangle right;
        public Rectangle collidingPlatrec;
        /// <summary>
        /// Spin per update in degrees, rolled between -4.0 and 3.9.
        /// </summary>
        public float rotationAmount;
        public Type type;
        public BouncingGlob(BouncingGlob.Type t) : base(0, 0, 0, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, 0, ProjType.arrow, 0, false)
        {
            type = t;
            dead = true;
            active = false;
            switch (type)
            {
                case Type.asp:
                    rec = new Rectangle(0, 0, 43, 36);
                    vitalRec = rec;
                    break;
                case Type.cannon:
                    rec = new Rectangle(0, 0, 43, 36);
                    vitalRec = rec;
                    break;
            }
        }

        /// <summary>
        /// Empty, so the base projectile update never runs; globs advance only through the overload
        /// that takes platforms.
        /// </summary>
        public override void Update() { }

        public virtual void Update(List<Platform> plats)
        {
            UpdateSoundObject();
            // Player hits are checked for every glob except a PoisonGlob of the cannon type.
            if (!(this is PoisonGlob) || type == Type.asp)
            {
                CheckPlayerCollisions();
            }
            // A zero spin is rerolled on each update until it comes out non-zero.
            if (rotationAmount == 0 || rotationAmount == 360)
            {
                rotationAmount = (Game1.randomNumberGen.Next(-40, 40) / 10f);
            }
        }

        public void UpdateRectangles()
        {
            // Probes grow along the direction of travel so a fast glob still meets an edge it
            // would pass in one step: falling at velocity.Y 12, the bottom probe is 22 pixels tall
            // starting 10 above the lower edge; rising at -12, the top probe starts 12 above the
            // glob and is 32 tall.
            top = new Rectangle(rec.X, rec.Y - (velocity.Y < 0 ? (int)Math.Abs(velocity.Y) : 0), rec.Width, 20 + (velocity.Y < 0 ? (int)Math.Abs(velocity.Y) : 0));
            left = new Rectangle(rec.X, rec.Y + 5, 20, rec.Height - 3);
            right = new Rectangle(rec.X + rec.Width - 20, rec.Y + 5, 20, rec.Height - 3);
            bottom = new Rectangle(rec.X + 5, rec.Y + rec.Height - 10, rec.Width - 5, 10 + (velocity.Y > 0 ? (int)velocity.Y : 0));

            switch (type)
            {
                case Type.asp:
                    // The asp hit box keeps its own size and is centred on the glob; cannon uses
                    // the whole rectangle.
                    vitalRec.X = rec.Center.X - vitalRec.Width / 2;
                    vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;
                    break;
                case Type.cannon:
                    vitalRec = rec;
                    break;
            }
        }

        public virtual void PlatformCollisionLogic(List<Platform> plats)
        {

        }

        /// <summary>
        /// Restores the idle pooled state so SetGlob can arm the glob again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            rec.X = 0;
            rec.Y = 0;
            position.X = 0;
            position.Y = 0;
            dead = true;
            hitGround = false;
            timesHitGround = 0;
            moveframe = 0;
            frameTimer = 5;
            velocity = Vector2.Zero;
            knockback = Vector2.Zero;
            rotation = 0;
            speed = 0;
            damage = 0;
            active = false;
            timeActive = 0;
            collidingPlatrec.X = 0;
            collidingPlatrec.Y = 0;
        }

        /// <summary>
        /// Example: vel (1, -1) with spd 6 gives a starting velocity of (6, -6). Also rolls the
        /// spin and the landing limit and centres the hit box on the new position.
        /// </summary>
        public virtual void SetGlob(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level, int statusTimer = 0)
        {
            position.X = x;
            position.Y = y;
            rec.X = x;
            rec.Y = y;
            knockback = kb;
            damage = dam;
            maxTimeInAir = activeTime;
            speed = spd;
            rotation = rot;
            this.level = level;
            dead = false;
            active = true;
            hitGround = false;
            statusEffectTime = statusTimer;
            rotationAmount = (Game1.randomNumberGen.Next(-40, 40) / 10f);
            velocity = vel * speed;
            maxHitGroundAmount = Game1.randomNumberGen.Next(1, 4);
            vitalRec.X = rec.Center.X - vitalRec.Width / 2;
            vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;
        }

        public virtual void Draw(SpriteBatch s, Texture2D texture)
        {
            // rotation is kept in degrees and converted to radians here; the texture is drawn
            // about the glob's centre.
            s.Draw(texture, new Vector2(rec.X + rec.Width / 2, rec.Y + rec.Height / 2), null, Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0);
        }
    }
}
