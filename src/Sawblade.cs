/*
 * A spinning saw hazard that travels along a list of points, pausing at each one and looping back
 * to the first after the last. Update moves the blade by the previous frame's velocity and syncs
 * its rectangles. It then picks the next velocity with Seek, slowing down near the target. Every
 * visible frame it also tests the player against an inset damage area.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class SawBlade : InteractiveObject
    {
        private Rectangle damageRec1;
        protected List<Vector2> path;

        private int pointIndex;
        protected Rectangle centerOfPlat;
        protected Vector2 centerPos;

        private int speed;
        protected float stopMag;
        public Vector2 velocity;
        public Vector2 knockbackAmount;

        private float rotation;

        private int pauseTime;
        private Texture2D texture;
        private int damage;

        private int timeNotActive;

        public SawBlade(int timeNotActive, int x, int y, Game1 g, int d, List<Vector2> p, int s, float stopMagnitude, bool foreground = false) : base(Game1.g, foreground)
        {
            texture = game.MapHazards["Saw Blade"];

            rec = new Rectangle(x, y, 365, 365);
            damageRec1 = rec;
            this.timeNotActive = timeNotActive;
            damage = d;
            speed = s;
            stopMag = stopMagnitude;
            position.X = rec.X;
            position.Y = rec.Y;
            path = p;
            centerOfPlat = new Rectangle(0, 0, 5, 5);
            centerOfPlat.X = rec.X;
            centerOfPlat.Y = rec.Y;
            // centerPos starts at zero, so after this it equals the blade's top-left corner, not
            // its middle; path points are therefore reached by the top-left corner of rec.
            centerPos.X += centerOfPlat.X;
            centerPos.Y += centerOfPlat.Y;

            // The damage area is inset 40 pixels on every side (365 - 80 = 285), so the outer edge
            // of the sprite does not hurt.
            damageRec1 = new Rectangle(rec.X + 40, rec.Y + 40, 285, 285);
            knockbackAmount = new Vector2(20, -5);
        }

        public override void Update()
        {
            if (!isHidden)
            {
                base.Update();
                rotation += 6;
                DamagePlayer();

                if (rotation == 360)
                    rotation = 0;

                //Recs are getting updated in every frame
                position.X += velocity.X;
                position.Y += velocity.Y;
                centerPos.X += velocity.X;
                centerPos.Y += velocity.Y;
                rec.X = (int)position.X;
                rec.Y = (int)position.Y;
                damageRec1.X = rec.X + 40;
                damageRec1.Y = rec.Y + 40;
                centerOfPlat.X = (int)centerPos.X;
                centerOfPlat.Y = (int)centerPos.Y;

                if (path.Count > 0 && pauseTime <= 0)
                {
                    Vector2 currentTarget = path[pointIndex];
                    velocity = Seek(currentTarget);

                    float dist = (centerPos - currentTarget).Length();
                    float m = stopMag;

                    // Inside stopMag the speed shrinks in proportion to the remaining distance;
                    // for example, speed 10, stopMag 100 and distance 50 give 5 pixels per frame.
                    if (dist < m)
                    {
                        velocity.Normalize();
                        velocity *= speed * (dist / m);
                    }

                    // Arrival counts once the 5x5 box at centerPos overlaps the 10x10 box whose
                    // corner is the target, that is when centerPos lies from 5 pixels before to 10
                    // pixels after the target on each axis.
                    if (centerOfPlat.Intersects(new Rectangle((int)currentTarget.X, (int)currentTarget.Y, 10, 10)))
                    {
                        //If the current point is the final point of the SawBlade's path
                        if (pointIndex == path.Count - 1)
                        {
                            velocity = Vector2.Zero;
                            pointIndex = 0;
                            // Wrapping to index 0 makes the path a loop; the blade waits
                            // timeNotActive frames at every point, including the last.
                            pauseTime = timeNotActive;
                        }
                        else
                        { 
                            //If it reaches a path point, while it's not the last point of the path
                            velocity = Vector2.Zero;
                            pauseTime = timeNotActive;
                            pointIndex++;
                        }
                    }
                }
                else if (pauseTime > 0)
                    pauseTime--;
            }
        }

        /// <summary>
        /// Returns a vector of length speed pointing from centerPos to the target, whatever the
        /// distance; Update scales it down when close.
        /// </summary>
        public Vector2 Seek(Vector2 target)
        {
            Vector2 temp = new Vector2();
            temp = target - centerPos;
            temp.Normalize();
            temp *= speed;
            return temp;
        }

        public void DamagePlayer()
        {
            if (game.Player.CheckIfHit(damageRec1))
            {
                Game1.g.Player.TakeDamage(damage, 30);

                Vector2 kb = knockbackAmount;

                // Runs on every frame the player overlaps the damage area. The horizontal
                // knockback turns negative when the player's vital centre is left of the blade's
                // damage centre, so its direction depends on the player's side.
                if (Game1.g.Player.VitalRec.Center.X < damageRec1.Center.X)
                    kb.X = -kb.X;

                Game1.g.Player.KnockPlayerBack(kb, 45);
            }
        }

        /// <summary>
        /// Both layers are drawn at rec's centre with an origin of half their size, which keeps
        /// them inside rec while the inner layer turns about its middle. The unrotated outer ring
        /// is drawn second, over the inner layer.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                //Inside part
                s.Draw(game.MapHazards["Saw Blade"],
                    new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, rec.Width, rec.Height),
                    new Rectangle(365, 0, 365, 365),
                    Color.White,
                    MathHelper.ToRadians(rotation),
                    new Vector2(rec.Width / 2 + 2, rec.Height / 2), //The inside part is right-shifted by 2 pixels, so its rotation center is shifted too
                    SpriteEffects.None,
                    0f);

                //Outter part
                s.Draw(game.MapHazards["Saw Blade"],
                    new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, rec.Width, rec.Height),
                    new Rectangle(0, 0, 365, 365),
                    Color.White,
                    0f,
                    new Vector2(rec.Width / 2, rec.Height / 2),
                    SpriteEffects.None,
                    0f);
            }
        }
    }
}
