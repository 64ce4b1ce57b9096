/*
 * Moves and times one saw blade through four states. SetUpSaw revives a pooled, dead saw at a
 * start point in preparing; Update drives preparing, moving and ending; RemoveSaw returns it to
 * dead. All motion goes through MoveSaw, which also spins the blade, sets knockback and tests
 * player contact. CheckFinishedConditions switches moving to ending once the saw passes its edge
 * of the boss area, and the ending speed then decays over a 60-frame timer. When that timer runs
 * out the saw removes itself, and Update re-centres the smaller hit rectangle on the drawn
 * rectangle every frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    public class SawProjectile : Projectile
    {
        public SawState sawState;
        public SawPathType sawPath;
        public StartingSide startingSide;
        /// <summary>
        /// xOffset measures the slide-in distance covered while preparing.
        /// </summary>
        private float xOffset, yOffset;
        private float endingTimer, maxEndingTimer, preparingTimer;
        private Rectangle bossFightArea;
        /// <summary>
        /// Vertical base for the wave paths. Y is recomputed from this base and X each frame rather
        /// than accumulated.
        /// </summary>
        private int startPositionY;
        private float scale;

        public enum SawState
        {
            none,
            preparing,
            moving,
            ending
        }
        public enum SawPathType
        {
            horizontal,
            vertical,
            sine,
            cosine
        }
        public enum StartingSide
        {
            left,
            right
        }
        public SawProjectile() : base(0, 0, -1, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, -1, ProjType.saw, 0)
        {
            // Starts dead, so a new instance counts as free to the motions that pool it.
            dead = true;
        }

        /// <summary>
        /// Must run before the saw is added to the map's projectiles. It resets every per-run
        /// field, so a removed saw can be launched again.
        /// </summary>
        public void SetUpSaw(int x, int y, int speed, Vector2 velocity, int damage, int level, Rectangle bossFightRec, SawPathType pathType, StartingSide startingSide = StartingSide.right, float scale = .75f)
        {
            this.rec.X = x;
            this.rec.Y = y;
            this.position.X = x;
            this.position.Y = y;
            this.velocity = velocity;
            this.damage = damage;
            this.level = level;
            this.speed = speed;
            this.sawPath = pathType;
            this.startingSide = startingSide;
            dead = false;
            sawState = SawState.preparing;
            xOffset = 0;
            yOffset = 0;
            // Sixty frames of wind-down once the saw enters ending.
            endingTimer = 1f * 60;
            maxEndingTimer = 1f * 60;
            preparingTimer = 0;
            bossFightArea = bossFightRec;
            piercing = true;
            // The hit area is a square 284*scale wide (213 at .75). Its position is set here but
            // re-centred on rec in every Update.
            vitalRec = new Rectangle(this.rec.X + 75, this.rec.Y + 75, (int)(284 * scale), (int)(284 * scale));
            this.startPositionY = y;
            this.scale = scale;
            UpdateSoundObject();
            Sound.PlaySoundEvent(soundObject, "antivirus_saw_begin");
        }

        public void RemoveSaw()
        {
            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - 250, rec.Center.Y - 250, 500, 500), 2, true, soundObject);
            sawState = SawState.none;
            dead = true;
            this.rec.X = 0;
            this.rec.Y = 0;
            position = Vector2.Zero;
            dead = true;
            velocity = Vector2.Zero;
            knockback = Vector2.Zero;
            rotation = 0;
            speed = 0;
            damage = 0;

            ClearSoundObject();
        }

        public override void Update()
        {
            UpdateSoundObject();
            switch (sawState)
            {

                case SawState.preparing:
                    switch (sawPath)
                    {
                        case SawPathType.horizontal:
                        case SawPathType.sine:
                        case SawPathType.cosine:
                            // Slides 5 px per frame for 14 frames (70 px) along velocity, then holds for
                            // 40 frames while still spinning and able to hit. Moving therefore
                            // starts 54 frames after setup.
                            if (xOffset < 70)
                            {
                                MoveSaw(velocity, 5);
                                xOffset += 5;
                            }
                            else
                            {
                                // A speed of 0 leaves the position unchanged, but MoveSaw still
                                // rotates the blade and checks for collisions.
                                MoveSaw(velocity, 0);
                                preparingTimer += 1;
                                if (preparingTimer >= 40)
                                {
                                    sawState = SawState.moving;
                                    Sound.PlaySoundEvent(soundObject, "antivirus_saw_start_moving");
                                }
                            }
                            break;
                        case SawPathType.vertical:
                            if (xOffset < 70)
                            {
                                MoveSaw(velocity, 5);
                                xOffset += 5;
                            }
                            else
                            {
                                MoveSaw(velocity, 0);
                                preparingTimer += 1;
                                if (preparingTimer >= 40)
                                {
                                    sawState = SawState.moving;
                                }
                            }
                            break;
                    }
                    break;
                case SawState.moving:
                    MoveSaw(velocity, speed);
                    // Only the moving state looks for the boundary, so once ending begins the saw
                    // cannot be switched back.
                    CheckFinishedConditions();
                    break;
                case SawState.ending:
                    // MoveSaw scales the speed down itself while in ending.
                    MoveSaw(velocity, speed);
                    break;
            }
           
            // Runs after any movement so the hit square follows this frame's rectangle.
            vitalRec.X = rec.Center.X - vitalRec.Width / 2;
            vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;
        }

        public virtual void CheckFinishedConditions()
        {
            switch(sawPath)
            {
                case SawPathType.horizontal:
                case SawPathType.cosine:
                case SawPathType.sine:
                    switch(startingSide)
                    {
                        case StartingSide.left:
                            // Left-start saws end 100 px before the area's right edge, and
                            // right-start saws end 100 px past its left edge. Both tests use
                            // position, the top-left corner.
                            if (position.X >= bossFightArea.X + bossFightArea.Width - 100)
                            {
                                sawState = SawState.ending;
                            }
                            break;
                        case StartingSide.right:
                            if (position.X <= bossFightArea.X + 100)
                            {
                                Sound.PlaySoundEvent(soundObject, "antivirus_saw_end");
                                sawState = SawState.ending;
                            }
                            break;
                    }
                    break;
                case SawPathType.vertical:
                    // Upward saws end once their top-left is 365 px above the area top. Downward
                    // saws end when it reaches the area's bottom.
                    if (velocity.Y < 0)
                    {
                        if (position.Y <= bossFightArea.Y - 365)
                        {
                            sawState = SawState.ending;
                        }
                    }
                    else
                    {
                        if (position.Y >= bossFightArea.Y + bossFightArea.Height)
                        {
                            Sound.PlaySoundEvent(soundObject, "antivirus_saw_end");
                            sawState = SawState.ending;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Every caller here passes velocity as vel. Knockback is built from velocity, while the position step
        /// uses vel and spd.
        /// </summary>
        public void MoveSaw(Vector2 vel, float spd = 0)
        {
            knockback = velocity * spd;
            // A zero component is replaced so contact always pushes: horizontal saws get knockback
            // Y -10, vertical saws get X 10. While preparing both components are zero, giving (10,
            // -10).
            if (knockback.X == 0)
            {
                knockback.X = 10;
            }
            if (knockback.Y == 0)
            {
                knockback.Y = -10;
            }

            if (sawState == SawState.ending)
            {
                endingTimer--;
                // Speed fades linearly to zero over 60 frames and is halved. For example, speed 15
                // with 30 frames left gives 30/60*15/2 = 3.75.
                spd = endingTimer / maxEndingTimer * spd / 2;
                rotation += 6 * (endingTimer/maxEndingTimer);

                if(rotation >= 360)
                {
                    rotation = 0;
                }
                // Damage is dealt only during the first half of the wind-down, while endingTimer
                // runs from 59 down to 31.
                if((endingTimer/maxEndingTimer) > .5f)
                {
                    CheckPlayerCollisions();
                }

                if (endingTimer <= 0)
                {
                    // With the timer at 0, spd is already 0, so the path code below leaves
                    // position at zero and rec ends up at (0, 0).
                    RemoveSaw();
                }
            }
            else
            {
                // 8 degrees per frame, a full turn every 45 frames.
                rotation += 8;
                if (rotation >= 360)
                {
                    rotation = 0;  
                }
                CheckPlayerCollisions();
            }
            switch (sawPath)
            {
                case SawPathType.horizontal:
                case SawPathType.vertical:
                    if(spd > 0)
                        position += vel * spd;
                    break;
                case SawPathType.sine:
                    if (spd > 0)
                    {
                        position.X += vel.X * spd;
                        // Y depends on absolute X, so the wave's phase is tied to map position. At
                        // X 0 this path sits at startY - 300 + 360 = startY + 60, and one period
                        // spans about 1257 px.
                        position.Y = startPositionY + -(float)(Math.Cos(position.X / 200f)) * 300f + 360f;
                    }
                    break;
                case SawPathType.cosine:
                    if (spd > 0)
                    {
                        position.X += vel.X * spd;
                        // At X 0 this path sits at startY - 360 and swings 300 px either way.
                        position.Y = startPositionY + -(float)(Math.Sin(position.X / 200f)) * 300f - 360f;
                    }
                    break;
            }
            
            

            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
        }

        public override void Draw(SpriteBatch s)
        {
            // Draws the 365-px source frame at x 365 of the sheet, around rec's centre. The
            // rotation is converted from degrees to radians, and the image is scaled by scale and
            // mirrored.
            s.Draw(Game1.g.MapHazards["Saw Blade"], new Vector2(rec.X + rec.Width/2, rec.Y + rec.Height/2), new Rectangle(365, 0, 365, 365), Color.White, (float)(((double)rotation) * (Math.PI / 180)), new Vector2(rec.Width / 2 + 2, rec.Height/2), scale,SpriteEffects.FlipHorizontally, 0);
        }
    }
}
