/*
 * Defines a weak enemy that wanders until it is hit, then walks toward the player from then on,
 * dealing contact damage and sometimes dropping a bow when it dies. Each Update runs the base
 * update, then movement, then contact damage. Movement has two modes chosen by the hostile flag,
 * which only TakeHit sets. The idle mode picks random periods of standing or walking, and the
 * hostile mode steers by comparing horizontal centers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ChaseEnemy : Enemy
    {
        /// <summary>
        /// Sets stats after the base constructor runs; level becomes 2 here even though
        /// EnemyLevel.ten is passed to the base.
        /// </summary>
        public ChaseEnemy(Vector2 pos, String type, Game1 g, ref Player play, MapClass cur)
            :base(pos, type, g, ref play, cur, EnemyLevel.ten)
        {
            health = 30;
            maxHealth = 30;
            level = 2;
            experienceGiven = 5;
            rec = new Rectangle((int)position.X, (int)position.Y, 128, 128);
            currentlyInMoveState = false;
            enemySpeed = 1;
            tolerance = 3;
        }
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            Move(mapwidth);
            // Applies contact damage of 5 with knockback (10, -5) on every update.
            CheckWalkCollisions(5, new Vector2(10, -5));
        }
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (!hostile)
            {
                // A new move state is rolled only after the previous timer has run out. Every case
                // sets currentlyInMoveState, so the roll holds until then. State 0 stands still, 1
                // walks right and 2 walks left, each lasting 10 to 199 updates.
                if (!currentlyInMoveState)
                {
                    moveState = Game1.randomNumberGen.Next(0, 3);
                    moveTimer = Game1.randomNumberGen.Next(10, 200);
                }
                switch (moveState)
                {
                    case 0:
                        enemyState = EnemyState.standing;
                        currentlyInMoveState = true;
                        moveTimer--;
                        break;
                    case 1:
                        facingRight = true;
                        enemyState = EnemyState.moving;
                        // The walk cycle restarts only when a new move state begins.
                        if (!currentlyInMoveState)
                            moveFrame = 0;

                        frameDelay--;

                        // The walk cycle has 8 frames, 0 to 7, each shown for 5 updates.
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 5;
                        }
                        if (moveFrame > 7)
                            moveFrame = 0;
                        currentlyInMoveState = true;
                        moveTimer--;
                        // Keeps the enemy at least 6 pixels inside the map edges.
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
                        break;
                    case 2:
                        facingRight = false;
                        enemyState = EnemyState.moving;
                        if (!currentlyInMoveState)
                            moveFrame = 0;

                        frameDelay--;

                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 5;
                        }
                        if (moveFrame > 7)
                            moveFrame = 0;
                        currentlyInMoveState = true;
                        moveTimer--;
                        if (position.X >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                        break;
                }
                if (moveTimer <= 0)
                {
                    currentlyInMoveState = false;
                }
            }
            else
            {
                // Chases the player passed to the constructor, and a tie on center X goes right.
                // currentlyInMoveState stays true in this mode, so turning around does not restart
                // the walk cycle.
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                    enemyState = EnemyState.moving;
                    if (!currentlyInMoveState)
                        moveFrame = 0;

                    frameDelay--;

                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;
                    }
                    if (moveFrame > 7)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    if (position.X >= 6)
                    {
                        position.X -= enemySpeed;
                    }
                }
                else
                {
                    facingRight = true;
                    enemyState = EnemyState.moving;
                    if (!currentlyInMoveState)
                        moveFrame = 0;

                    frameDelay--;

                    if (frameDelay == 0)
                    {
                        moveFrame++;
                        frameDelay = 5;
                    }
                    if (moveFrame > 7)
                        moveFrame = 0;
                    currentlyInMoveState = true;
                    if (position.X <= mapWidth - 6)
                    {
                        position.X += enemySpeed;
                    }
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void CheckWalkCollisions(int damage, Vector2 knockback)
        {
            base.CheckWalkCollisions(damage,knockback);
        }

        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            // Any hit, including a fatal one, makes the enemy hostile, and the shown code never
            // turns the flag back off.
            if (!hostile)
            {
                hostile = true;
            }
        }

        public override void DropItem()
        {
            base.DropItem();
            // While the enemy is alive the value is 15, which falls through to default and drops
            // nothing. On death a value from 0 to 3 is rolled, and only 2 drops a bow, a 1 in 4
            // chance.
            int dropChance = (health > 0) ? 15 : Game1.randomNumberGen.Next(0, 4);
            switch (dropChance)
            {
                case 0:
                    break;
                case 1:
                    break;
                case 2:
                    RileysBow r2 = new RileysBow();
                    // The drop appears 20 pixels in from the enemy's top-left corner.
                    currentMap.Drops.Add(new EnemyDrop(r2, new Rectangle(rec.X + 20, rec.Y + 20, dropDiameter, dropDiameter)));
                    break;
                case 3:
                    break;
                default:
                    break;
            }
        }
    }
}
