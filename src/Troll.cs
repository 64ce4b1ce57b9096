/*
 * The big field troll. It clubs whatever stands in front of it and, while it has goblins left in
 * its belly (goblinSpitAmmo; maps set it to 0 where no goblins are loaded), spits one out at its
 * target now and then; the goblins have their own level. It stays on the platform it is given
 * (or the first it lands on). Drops goblin rubles and ass feathers.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class Troll : Enemy
    {
        /// <summary>
        /// Goblins left to spit; each spit takes one, and at 0 the troll only chases and clubs. It
        /// is public so a map can set it.
        /// </summary>
        public int goblinSpitAmmo = 3;
        EnemyLevel goblinLevel;
        int damage;
        /// <summary>
        /// Starts at 240, so the first spit waits 240 updates after spawning; each spit then resets
        /// it to 360.
        /// </summary>
        int spitCooldown = 240;

        public Troll(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, Platform homePlatform, EnemyLevel lv = EnemyLevel.basic, EnemyLevel goblinLevel = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(18);
            this.goblinLevel = goblinLevel;
            mainPlat = homePlatform;
            ScaleStats(3f);
            // Raises tolerance by half using integer division: 10 becomes 15, 7 becomes 10.
            tolerance += tolerance / 2;
            damage = LevelDamage(1.8f);
            rec = new Rectangle((int)position.X, (int)position.Y, 600, 557);
            vitalRec = new Rectangle(0, 0, 220, 400);
            enemySpeed = 3;
            maxAttackCooldown = 140;
            distanceFromFeetToBottomOfRectangle = 20;
            rectanglePaddingLeftRight = 190;
            canBeStunned = false;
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
            // Unlike the attack cooldown, the spit cooldown keeps ticking during a swing.
            if (spitCooldown > 0)
            {
                spitCooldown--;
            }
            if (!respawning && !isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // Returning here keeps spitting and chasing from starting mid-swing.
            if (enemyState == EnemyState.attacking)
            {
                Swing(damage, new Vector2(25, -10), 7, 4);
                return;
            }

            // Spitting comes before chasing, but only at a target more than 400 pixels away; a
            // nearer target is chased and clubbed.
            if (hostile && goblinSpitAmmo > 0 && spitCooldown <= 0 && !knockedBack && horizontalDistanceToTarget > 400)
            {
                FacePlayer();
                SpitGoblin();
                return;
            }

            if (ChaseTarget(mapWidth, 260))
            {
                StartSwing(340);
                PlaySound("troll_attack");
            }
        }

        void SpitGoblin()
        {
            goblinSpitAmmo--;
            spitCooldown = 360;
            // The goblin appears beside the side the troll faces, level with the top of its vital
            // rectangle, and takes the level given to the constructor.
            Goblin goblin = new Goblin(new Vector2(facingRight ? vitalRec.Right : vitalRec.X - 230, vitalRec.Y), "Goblin", game, ref player, currentMap, goblinLevel);
            goblin.Hostile = true;
            goblin.SpawnWithPoof = false;
            goblin.TimeBeforeSpawn = 0;
            // Launches the goblin 15 forward in the facing direction and 12 upward.
            goblin.KnockBack(new Vector2(facingRight ? 15 : -15, -12));
            // Adding it to the map's enemy list lets the map update the goblin as an enemy of its
            // own.
            currentMap.AddEnemyToEnemyList(goblin);
            PlaySound("troll_spit");
        }

        public override void DropItem()
        {
            base.DropItem();
            // A living troll uses a fixed 15, which drops both; a dead one rolls 0 to 100: under
            // 25 gives both, 25 to 49 rubles only, 50 or more nothing.
            int r = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            if (r < 50)
            {
                currentMap.Drops.Add(new EnemyDrop("Goblin Rubles", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
            if (r < 25)
            {
                currentMap.Drops.Add(new EnemyDrop("Ass Feathers", new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
            }
        }
    }
}
