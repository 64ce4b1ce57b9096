/*
 * Schedules the boss's saw attacks. Each SawMotion subclass owns one or more pooled SawProjectile
 * objects and counts down a frame delay in Update. When the delay runs out, StartAttack configures
 * its saws with a random starting side and adds them to the current map's projectile list.
 * SetSawMotion must be called to arm a motion: it clears finished and stores the delay, damage,
 * level, scale and boss area that StartAttack later passes to every saw. A motion is finished once
 * CheckFinished reports its saws dead, and the same saw objects are set up again on the next
 * arming. VerticalSaws replaces the one-shot timing with a repeating spawner.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Base timing shell. Subclasses supply what to spawn in StartAttack and when they are done in
    /// CheckFinished. Both hooks do nothing here, so a plain SawMotion never finishes once armed.
    /// </summary>
    public class SawMotion
    {
        /// <summary>
        /// Frames left before StartAttack fires. Update lowers it by one each frame while the
        /// motion is armed.
        /// </summary>
        public int delayUntilStart;
        /// <summary>
        /// Starts true, so an unarmed motion does nothing in Update until SetSawMotion clears it.
        /// </summary>
        public bool finished = true;
        public Rectangle bossAreaRec;
        public int level;
        public int damage;
        public float sawScale;

        public SawMotion() { }

        public virtual void Update()
        {
            if(!finished)
            {
                // A delay that is already 0 or less when armed never triggers StartAttack. The
                // subclasses' saws start dead, so such a motion would finish on its first Update
                // without attacking.
                if (delayUntilStart > 0)
                {
                    delayUntilStart--;

                    if (delayUntilStart <= 0)
                    {
                        StartAttack();
                    }
                }
                else if(CheckFinished())
                {
                    // CheckFinished is only consulted once the delay has run out, so a motion
                    // armed with a positive delay cannot finish before its saws are launched.
                    finished = true;
                }
            }
        }

        public virtual void StartAttack()
        {    
        }

        public virtual bool CheckFinished()
        {
            return false;
        }

        /// <summary>
        /// Arms the motion. With the default sawScale of .75, the scaled blade width used to place
        /// saws off screen is (int)(365 * .75) = 273.
        /// </summary>
        public virtual void SetSawMotion(int delay, Rectangle bossAreaRec, int level, int damage, float sawScale = .75f)
        {
            this.delayUntilStart = delay;
            this.finished = false; ;
            this.level = level;
            this.bossAreaRec = bossAreaRec;
            this.damage = damage;
            this.sawScale = sawScale;
        }
    }

    /// <summary>
    /// One saw in the middle lane at Y 166, crossing at speed 15 from a randomly chosen side.
    /// </summary>
    public class HorizontalSaw : SawMotion
    {
        SawProjectile saw;

        public HorizontalSaw() : base()
        {
            saw = new SawProjectile();
        }

        public override bool CheckFinished()
        {
            return saw.dead;
        }
        public override void StartAttack()
        {
            base.StartAttack();
            // With sawScale .75, the left start X is -273 and the right start X is MapWidth - (365
            // - 273) = MapWidth - 92. The velocity points toward the opposite side.
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), 166, 15, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                // The same SawProjectile instance is added again on every arming. SetUpSaw has
                // just revived it and reset its state.
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 166, 15, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
        }
    }

    /// <summary>
    /// Two saws, in the top (Y -110) and bottom (Y 413) lanes, leave the same random side together
    /// at speed 15.
    /// </summary>
    public class DoubleHorizontalSaw : SawMotion
    {
        SawProjectile saw;
        SawProjectile saw2;

        public DoubleHorizontalSaw() : base()
        {
            saw = new SawProjectile();
            saw2 = new SawProjectile();
        }

        /// <summary>
        /// Only the first saw's death is tested. Both saws share speed, path and side.
        /// </summary>
        public override bool CheckFinished()
        {
            return saw.dead;
        }

        public override void StartAttack()
        {
            base.StartAttack();
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), -110, 15, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                saw2.SetUpSaw(-(int)(365 * sawScale), 413, 15, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), -110, 15, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                saw2.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 413, 15, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
            }
        }
    }

    /// <summary>
    /// The top and bottom lanes come from one side at speed 15. A slower middle saw (Y 166, speed
    /// 9) comes from the opposite side, so the player meets the saws from both directions.
    /// </summary>
    public class TripleHorizontalSaw : SawMotion
    {
        SawProjectile saw;
        SawProjectile saw2;
        SawProjectile saw3;

        public TripleHorizontalSaw() : base()
        {
            saw = new SawProjectile();
            saw2 = new SawProjectile();
            saw3 = new SawProjectile();
        }

        public override bool CheckFinished()
        {
            // Waits for all three saws. The speed-9 middle saw has the longest run, so it usually
            // decides when the motion ends.
            return saw.dead && saw2.dead && saw3.dead;
        }

        public override void StartAttack()
        {
            base.StartAttack();
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), -110, 15, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                saw2.SetUpSaw(-(int)(365 * sawScale), 413, 15, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                saw3.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 166, 9, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw3);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), -110, 15, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                saw2.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 413, 15, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.right, sawScale);
                saw3.SetUpSaw(-(int)(365 * sawScale), 166, 9, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.horizontal, SawProjectile.StartingSide.left, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw3);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
            }
        }
    }

    /// <summary>
    /// One saw on the sine path at speed 12. The projectile recomputes Y from X each frame, so -183
    /// is a vertical base: Y = -183 - cos(X/200)*300 + 360, which sweeps between -123 and 477.
    /// </summary>
    public class SineSaw : SawMotion
    { 
        SawProjectile saw;
        public SineSaw() : base()
        {
            saw = new SawProjectile();
        }

        public override bool CheckFinished()
        {
            return saw.dead;
        }

        public override void StartAttack()
        {
            base.StartAttack();
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), -183, 12, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.sine, SawProjectile.StartingSide.left, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), -183, 12, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.sine, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
        }
    }

    /// <summary>
    /// One saw on the cosine path at speed 12. With base 540, Y = 540 - sin(X/200)*300 - 360, which
    /// ranges from -120 to 480.
    /// </summary>
    public class CosineSaw : SawMotion
    {
        SawProjectile saw;

        public CosineSaw() : base()
        {
            saw = new SawProjectile();
        }

        public override bool CheckFinished()
        {
            return saw.dead;
        }

        public override void StartAttack()
        {
            base.StartAttack();
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), 540, 12, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.cosine, SawProjectile.StartingSide.left, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 540, 12, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.cosine, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
        }
    }

    /// <summary>
    /// Two wave saws at speed 10 from the same side. The cosine saw with base 360 spans Y -300 to
    /// 300, and the sine saw with base 60 spans 120 to 720, so together they cover the arena in
    /// overlapping bands.
    /// </summary>
    public class BothSineSaw : SawMotion
    {
        SawProjectile saw;
        SawProjectile saw2;

        public BothSineSaw() : base()
        {
            saw = new SawProjectile();
            saw2 = new SawProjectile();
        }

        public override bool CheckFinished()
        {
            // Finished only when both wave saws are dead.
            return saw.dead && saw2.dead;
        }

        public override void StartAttack()
        {
            base.StartAttack();
            if (Game1.randomNumberGen.Next(2) == 0)
            {
                saw.SetUpSaw(-(int)(365 * sawScale), 360, 10, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.cosine, SawProjectile.StartingSide.left, sawScale);
                saw2.SetUpSaw(-(int)(365 * sawScale), 60, 10, new Vector2(1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.sine, SawProjectile.StartingSide.left, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
            }
            else
            {
                saw.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 360, 10, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.cosine, SawProjectile.StartingSide.right, sawScale);
                saw2.SetUpSaw(Game1.currentChapter.CurrentMap.MapWidth - (365 - (int)(365 * sawScale)), 60, 10, new Vector2(-1, 0), damage, level, bossAreaRec, SawProjectile.SawPathType.sine, SawProjectile.StartingSide.right, sawScale);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw);
                Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(saw2);
            }
        }
    }

    public class VerticalSaws : SawMotion
    {
        /// <summary>
        /// A pool of ten saws, reused across spawns. A saw can only be launched again after it has
        /// died.
        /// </summary>
        List<SawProjectile> saws;
        /// <summary>
        /// Spawn ticks since the motion was armed. Incremented in Update and cleared when the
        /// motion finishes.
        /// </summary>
        int sawsSpawned;

        public VerticalSaws() : base()
        {
            saws = new List<SawProjectile>();
            for (int i = 0; i < 10; i++)
            {
                saws.Add(new SawProjectile());
            }
        }

        public override bool CheckFinished()
        {
            // Finishes after eight spawn ticks, without waiting for the launched saws to die.
            return sawsSpawned >= 8;
        }

        /// <summary>
        /// Replaces the base timing so that the delay keeps restarting and a saw spawns every 30
        /// frames.
        /// </summary>
        public override void Update()
        {
            if (!finished)
            {
                // The delay is reset to 30 after every spawn, so this branch keeps running. Armed
                // with 60, for example, spawns happen at frames 60, 90, and so on up to 270 for
                // the eighth.
                if (delayUntilStart >= 0)
                {
                    delayUntilStart--;

                    if (delayUntilStart <= 0)
                    {
                        delayUntilStart = 30;
                        StartAttack();
                        // Counted even when StartAttack found no dead saw in the pool to launch.
                        sawsSpawned++;
                    }
                }
                if(CheckFinished())
                {
                    finished = true;
                    // Cleared so that the next SetSawMotion starts a fresh count of eight.
                    sawsSpawned = 0;
                }
            }
        }

        public override void StartAttack()
        {
            base.StartAttack();
            // Takes the first dead saw in the pool. The break limits each call to one saw, and if
            // all ten are alive nothing spawns.
            foreach(SawProjectile p in saws)
            {
                if(p.dead)
                {
                    // Random X keeps the 273-pixel blade (at scale .75) inside the boss area,
                    // since Next excludes its upper bound. Top saws start 273 above the area and
                    // move down. Bottom saws start at area Y + Height + 30 - 92 and move up.
                    // StartingSide plays no part for vertical paths; the sign of the velocity
                    // decides when they end.
                    if (Game1.randomNumberGen.Next(2) == 0)
                        p.SetUpSaw(Game1.randomNumberGen.Next(bossAreaRec.X, bossAreaRec.X + bossAreaRec.Width - (int)(365 * sawScale)), bossAreaRec.Y - (int)(365 * sawScale), 25, new Vector2(0, 1), damage, level, bossAreaRec, SawProjectile.SawPathType.vertical, SawProjectile.StartingSide.left, sawScale);
                    else
                        p.SetUpSaw(Game1.randomNumberGen.Next(bossAreaRec.X, bossAreaRec.X + bossAreaRec.Width - (int)(365 * sawScale)), bossAreaRec.Y + bossAreaRec.Height + 30 - (365 - (int)(365 * sawScale)), 25, new Vector2(0, -1), damage, level, bossAreaRec, SawProjectile.SawPathType.vertical, SawProjectile.StartingSide.left, sawScale);
                    Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(p);
                    break;
                }
            }
        }
    }
}
