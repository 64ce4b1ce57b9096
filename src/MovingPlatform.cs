/*
 * A platform that travels along a list of points at a fixed speed, waiting a number of updates at
 * each stop before heading for the next, and going back to the first after the last. Callers keep
 * the path list and may add stops later; with fewer than two points it stays put and moves only by
 * the velocity its map sets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MovingPlatform : Platform
    {
        public Vector2 velocity;
        List<Vector2> path;
        float speed;
        float pause;
        float pauseTimer;
        int target;

        public override Vector2 Velocity { get { return velocity; } }

        public MovingPlatform(Texture2D tex, Rectangle r, bool pass, bool spawn, bool invis, List<Vector2> path, float speed, float pause,
            PlatformType platType, bool projectilePass = false)
            : base(tex, r, pass, spawn, invis, platType, projectilePass)
        {
            this.path = path;
            this.speed = speed;
            this.pause = pause;
        }

        public override void Update()
        {
            base.Update();

            if (path.Count > 1)
            {
                if (pauseTimer > 0)
                {
                    pauseTimer--;
                    velocity = Vector2.Zero;
                }
                else
                {
                    if (target >= path.Count)
                        target = 0;

                    Vector2 toTarget = path[target] - position;

                    if (toTarget.Length() <= speed)
                    {
                        velocity = toTarget;
                        target++;
                        pauseTimer = pause;
                    }
                    else
                    {
                        toTarget.Normalize();
                        velocity = toTarget * speed;
                    }
                }
            }

            position += velocity;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            UpdateEdges();
        }
    }
}
