/*
 * A drill sergeant of the cymbal section. It marches at the player and crashes its cymbals
 * together, and every few seconds conjures a magic cymbal over the player's head that shakes,
 * then drops. Drops steel plates.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// A marching cymbal enemy. Its Update ticks two cooldowns, clears out fallen cymbals and, when
    /// the enemy is free to act, calls Move. Move either carries on a running swing, or casts
    /// cymbals above the player and then chases to start a swing; a cast and a swing can start on
    /// the same tick. The cymbals list holds this enemy's casts, which also go on the map's
    /// projectiles, so the cleanup and StopSound can reach them.
    /// </summary>
    public class SergeantCymbal : Enemy
    {
        protected int damage;
        /// <summary>
        /// Frames until the first cast; each cast resets it to 300. Unlike attackCooldown, it keeps
        /// counting down during swings.
        /// </summary>
        protected int cymbalCooldown = 200;
        /// <summary>
        /// Cymbals per cast; it is 1 here but protected, so a subclass can raise it.
        /// </summary>
        protected int cymbalsPerCast = 1;
        protected List<CymbalShot> cymbals = new List<CymbalShot>();

        public SergeantCymbal(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(24);
            ScaleStats(1.3f);
            damage = LevelDamage(1.1f);
            rec = new Rectangle((int)position.X, (int)position.Y, 280, 300);
            vitalRec = new Rectangle(0, 0, 100, 210);
            enemySpeed = 4;
            maxAttackCooldown = 100;
            distanceFromFeetToBottomOfRectangle = 8;
            // Padding of 90 on each side of this 280-wide rectangle leaves 100, the vitalRec
            // width.
            rectanglePaddingLeftRight = 90;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }

        public override void Update(int mapWidth)
        {
            base.Update(mapWidth);
            if (attackCooldown > 0 && enemyState != EnemyState.attacking)
            {
                attackCooldown--;
            }
            if (cymbalCooldown > 0)
            {
                cymbalCooldown--;
            }
            // A fallen cymbal that has faded is taken off the map.
            foreach (CymbalShot c in cymbals)
            {
                if (c.state == CymbalShot.State.dead && c.rec.Y > currentMap.mapRec.Bottom + 500)
                {
                    c.dead = true;
                }
            }
            // Once marked dead, a cymbal leaves the list on the same tick.
            cymbals.RemoveAll(c => c.dead);
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (enemyState == EnemyState.attacking)
            {
                // Only this pair of frame and delay plays the crash, so it sounds at one point in
                // the swing and not on every tick.
                if (attackFrame == 3 && frameDelay == 4)
                {
                    PlaySound("cymbal_crash");
                }
                Swing(damage, new Vector2(12, -8), 5, 3);
                // Returning here means no cast and no chase can start while a swing is running.
                return;
            }
            // While the enemy is knocked back, the cooldown waits at zero, so the cast comes on
            // the first tick after.
            if (hostile && cymbalCooldown <= 0 && !knockedBack)
            {
                cymbalCooldown = 300;
                for (int i = 0; i < cymbalsPerCast; i++)
                {
                    // Each cymbal sits 450 above the top of the player's vital area, shifted by (i
                    // - cymbalsPerCast / 2) * 550 with integer division: one cymbal gets 0, three
                    // get -550, 0 and 550, each from the player's centre minus 261.
                    CymbalShot c = new CymbalShot(player.VitalRec.Center.X - 261 + (i - cymbalsPerCast / 2) * 550, player.VitalRec.Y - 450, damage, level);
                    cymbals.Add(c);
                    currentMap.Projectiles.Add(c);
                }
                PlaySound("cymbal_summon");
            }
            if (ChaseTarget(mapWidth, 130))
            {
                StartSwing(170);
            }
        }

        public override void StopSound()
        {
            base.StopSound();
            foreach (CymbalShot c in cymbals)
            {
                // Every cymbal this enemy cast is marked dead along with its sounds, including
                // ones still on the map.
                c.dead = true;
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // An enemy still alive gets r = 15 and always drops a plate; a dead one drops on rolls
            // of 0 to 39, 40 chances in 101.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 40)
            {
                currentMap.Drops.Add(new EnemyDrop("Steel Plate", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
