/*
 * Runs a gate whose solid platform slides up out of the way when the player comes within range,
 * and can slide back down. The constructor adds the platform to the map. Update moves it speed
 * pixels per frame through the opening and closing states, and Draw paints the gate texture at the
 * platform's current position, so the picture follows the collision. Finished means fully open:
 * while it is set, Update pins the platform above the gate, and CloseGate clears it so Update
 * takes over again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class ProximityGate : InteractiveObject
    {
        public enum GateState
        {
            normal = 0,
            opening,
            opened,
            closing
        }

        public GateState state;

        MapClass thisMap;

        /// <summary>
        /// Solid platform matching the gate's bounds; it blocks the player, and its position is
        /// where the gate is drawn.
        /// </summary>
        Platform topWall;

        public bool disabled;

        /// <summary>
        /// Horizontal reach in pixels; the vertical reach is 50 more.
        /// </summary>
        int distanceToOpen;

        int speed;

        public ProximityGate(Game1 g, int x, int y, MapClass thisMap, bool disabled = false, int distanceToOpen = 450, int speed = 10) : base(g, false)
        {
            rec = new Rectangle(x, y, 122, 454);
            this.thisMap = thisMap;

            topWall = new Platform(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, rec.Width, rec.Height), false, false, false, Platform.PlatformType.Room, false);

            if (!thisMap.Platforms.Contains(topWall))
            {
                thisMap.Platforms.Add(topWall);
            }

            this.distanceToOpen = distanceToOpen;
            this.disabled = disabled;
            this.speed = speed;
        }

        public ProximityGate(Game1 g, Rectangle r, MapClass thisMap, bool disabled = false, int distanceToOpen = 450, int speed = 10) : base(g, false)
        {
            rec = r;
            this.thisMap = thisMap;

            topWall = new Platform(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, rec.Width, rec.Height), false, false, false, Platform.PlatformType.Room, false);

            if (!thisMap.Platforms.Contains(topWall))
            {
                thisMap.Platforms.Add(topWall);
            }

            this.distanceToOpen = distanceToOpen;
            this.disabled = disabled;
            this.speed = speed;
        }
        
        public override void Update()
        {
            if (!finished)
            {
                // This check runs before the state handling, so while the player stays in range, a
                // closing gate is switched back to opening in the same frame unless the gate is
                // disabled.
                if (Math.Abs(Game1.g.Player.VitalRec.Center.X - rec.Center.X) < distanceToOpen)
                {
                    if (Math.Abs(Game1.g.Player.VitalRec.Center.Y - rec.Center.Y) < (distanceToOpen + 50))
                    {
                        OpenGate();
                    }
                }

                if (state == GateState.opening)
                {
                    // With the default 454 height and speed 10, the wall clears the gate on the
                    // 46th frame after moving 460 up. It is then snapped so its bottom sits
                    // exactly at rec.Y.
                    topWall.RecY -= speed;

                    if (topWall.RecY + topWall.RecHeight <= rec.Y)
                    {
                        topWall.RecY = rec.Y - topWall.RecHeight;
                        state = GateState.opened;
                        finished = true;
                    }
                }
                else if (state == GateState.closing)
                {
                    // The camera shakes every frame while the gate comes down.
                    game.Camera.ShakeCamera(1, 1.0f);
                    topWall.RecY += speed;

                    if (topWall.RecY  >= rec.Y)
                    {
                        topWall.RecY = rec.Y;
                        state = GateState.normal;
                        finished = false;
                    }
                }
            }
            else
            {
                // Keeps a finished gate pinned open even if something else moved the platform.
                state = GateState.opened;
                topWall.RecY = rec.Y - topWall.RecHeight;
            }

            base.Update();
        }

        /// <summary>
        /// Opens the gate with no sound or slide and takes the platform off the map entirely, so it
        /// no longer collides.
        /// </summary>
        public void RemoveBarricadeSilently()
        {
            finished = true;
            state = GateState.opened;
            if (thisMap.Platforms.Contains(topWall))
            {
                thisMap.Platforms.Remove(topWall);
            }
        }

        public void OpenGate()
        {
            if (!disabled)
            {
                // The sound only plays when entering the opening state, because Update calls this
                // every frame the player is in range.
                if (state != GateState.opening)
                {
                    Sound.PlaySoundEvent(soundObject, "pyramid_secret_passage_door");
                }

                state = GateState.opening;
            }
        }

        /// <summary>
        /// Does not check disabled; clearing finished is what lets Update run the closing slide.
        /// </summary>
        public void CloseGate()
        {
            finished = false;

            if (state != GateState.closing)
            {
                Sound.PlaySoundEvent(soundObject, "pyramid_secret_passage_door");
            }

            state = GateState.closing;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Uses sprite when one is set, otherwise the shared Proximity Gate texture.
            s.Draw(sprite == null ? Game1.interactiveObjects["Proximity Gate"] : sprite, new Vector2(topWall.RecX, topWall.RecY), Color.White);
        }
    }
}
