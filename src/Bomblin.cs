/*
 * A bomb-throwing goblin. Once provoked it keeps its distance and, for a throwing spell of
 * moveTimer ticks, lobs a bomb at its target every second; then it rests and repositions.
 * Drops goblin rocks.
 */
using System;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Bomblin : Enemy
    {
        /// <summary>
        /// True during a throwing spell. While it is set, Update stops counting attackCooldown down
        /// and Move does not chase.
        /// </summary>
        public bool throwing;
        int damage;
        /// <summary>
        /// Ticks until the next bomb in a spell. It starts at 20 so the first throw comes quickly,
        /// then resets to 60 after each throw.
        /// </summary>
        int throwTimer;

        public Bomblin(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(16);
            ScaleStats(.9f);
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 230, 210);
            vitalRec = new Rectangle(0, 0, 80, 120);
            enemySpeed = 4;
            maxAttackCooldown = 200;
            distanceFromFeetToBottomOfRectangle = 8;
            rectanglePaddingLeftRight = 75;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            // The cooldown runs only between spells, so the full maxAttackCooldown set when a
            // spell ends counts from the end of that spell.
            if (attackCooldown > 0 && !throwing)
            {
                attackCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (knockedBack)
            {
                return;
            }
            if (objectToAttack != null)
            {
                hostile = true;
            }

            if (throwing)
            {
                FacePlayer();
                enemyState = EnemyState.attacking;
                throwTimer--;
                // The wind-up frame is 0 while more than 45 ticks remain; after that (60 -
                // throwTimer) / 5 steps through the throw. At throwTimer 45 it shows frame 3, at
                // 20 frame 8, at 1 frame 11. The first throw of a spell, starting at 20, begins
                // around frame 8.
                attackFrame = throwTimer > 45 ? 0 : (60 - throwTimer) / 5;
                if (throwTimer <= 0)
                {
                    ThrowBomb();
                    throwTimer = 60;
                }
                // A moveTimer of 180 gives three bombs per spell: throwTimer reaches zero at ticks
                // 20, 80 and 140, and the spell ends at tick 180.
                moveTimer--;
                if (moveTimer <= 0)
                {
                    throwing = false;
                    enemyState = EnemyState.standing;
                    // Ending the spell restores standing and starts the full cooldown.
                    attackCooldown = maxAttackCooldown;
                    currentlyInMoveState = false;
                }
            }
            else if (ChaseTarget(mapWidth, 900))
            {
                throwing = true;
                moveTimer = 180;
                throwTimer = 20;
            }
        }

        /// <summary>
        /// A bomb on an arc that lands at the target: horizontal speed covers the distance in
        /// 50 ticks against gravity.
        /// </summary>
        void ThrowBomb()
        {
            // The horizontal distance to the target is clamped to 900 either way, so a distant
            // target gets the longest throw rather than a faster one. For a target 450 pixels to
            // the right the bomb moves 9 pixels per tick.
            float dx = Math.Max(-900, Math.Min(900, objectToAttackOrPlayerX() - vitalRec.Center.X));
            // A vertical speed of -20 under gravity of .8 rises for 25 ticks and returns to launch
            // height after 50, which is why dx is divided by 50.
            currentMap.Projectiles.Add(new BomblinBomb(vitalRec.Center.X - 25, vitalRec.Y - 20, new Vector2(dx / 50f, -20), damage, level));
            PlaySound("goblin_bomb_throw");
        }

        int objectToAttackOrPlayerX()
        {
            return (objectToAttack ?? player).VitalRec.Center.X;
        }

        public override void DropItem()
        {
            base.DropItem();
            // A Bomblin removed while still alive uses 15, which is under 45, so it drops rocks
            // every time. A killed one rolls 0 to 100 and drops on 0 to 44, a chance of 45 in 101.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 45)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Rocks", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }

        /// <summary>
        /// The bomb: falls under gravity and bursts on the ground or on the player.
        /// </summary>
        class BomblinBomb : Projectile
        {
            public BomblinBomb(int x, int y, Vector2 vel, int dam, int level)
                : base(x, y, 240, vel, 0, dam, new Vector2(12, -10), 3, 4, 1, ProjType.bomb, level)
            {
            }

            public override void Update()
            {
                // Gravity is applied before the base update moves the bomb. The bomb spins as it
                // flies.
                velocity.Y += .8f;
                rotation += .2f;
                base.Update();
                foreach (Platform p in Game1.g.CurrentChapter.CurrentMap.Platforms)
                {
                    // The bomb bursts only while falling, so it passes up through platforms on its
                    // way up. The dead check stops a second burst when it overlaps two platforms
                    // in the same tick.
                    if (!dead && velocity.Y > 0 && p.Exists && vitalRec.Intersects(p.Rec))
                    {
                        Chapter.effectsManager.AddSmokePoof(new Rectangle(rec.Center.X - 100, rec.Center.Y - 100, 200, 200), 3);
                        Sound.PlayGlobalSoundEvent("object_explode");
                        dead = true;
                    }
                }
            }
        }
    }
}
