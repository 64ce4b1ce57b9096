/*
 * Runs a melee-and-zap enemy that steals an item from the player on a landed swipe, then flees
 * while carrying it. Update advances any zap in progress, then hands control to Move or RunAway.
 * Move picks between fleeing, patrolling, closing in and swinging; a swipe that hits calls
 * StealItem. IsDead calls ReturnItem, so the stolen item goes back to the player when the creature
 * dies. Stolen items are also recorded in game.stolenItems, and a newly spawned creature on the
 * same map can take back one item that no enemy holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace CynoNix
{
    public class Virus : Enemy
    {
        /// <summary>
        /// Update sets this to 300 on every tick, so 300 is the cooldown a finished zap actually
        /// waits.
        /// </summary>
        private int maxZapCooldown = 600;
        /// <summary>
        /// Horizontal distance to the player at which Move swings instead of walking closer.
        /// </summary>
        private int attackRange = 250;
        /// <summary>
        /// Horizontal distance to the player within which the zap cooldown counts down and a new
        /// zap can start.
        /// </summary>
        private int zapRange = 300;
        /// <summary>
        /// Chooses the idle animation: 0 uses sheet rows 0 and 204, 1 uses rows 408 and 612. It is
        /// picked at random when a standing patrol state begins.
        /// </summary>
        private int standState;

        /// <summary>
        /// Keeps the creature fleeing for up to 200 ticks after it starts, even if the player moves
        /// out of the 600-pixel range.
        /// </summary>
        private int runAwayTimer;
        private int chanceToSteal = 45;
        
        /// <summary>
        /// Set by StealItem or SetStolenItem, and read by Move, Draw and GetSourceRectangle to
        /// switch to fleeing behaviour and carrying sprites.
        /// </summary>
        public bool hasItem;
        public bool hitWallWhileFleeing;
        public bool zapping;
        public bool runningAway;
        public bool runLeft;
        public bool runRight;
        /// <summary>
        /// Direction of the current zap, fixed when the zap starts so it doesn't turn mid-zap.
        /// </summary>
        public bool zapRight;
        private int swipeDamage;
        private int zapDamage;

        private int zapCooldown;
        /// <summary>
        /// Zap animation frame from 0 to 10. Frames 6 and 7 deal damage, and the last frame ends
        /// the zap.
        /// </summary>
        private int zapFrame;
        private int zapDelay;
        /// <summary>
        /// Ticks left before RunAway looks again at which side the player is on.
        /// </summary>
        public int runAwayChangeDirectionTimer;
        /// <summary>
        /// Hit box of the zap, 290x120, rebuilt every tick while a zap is running.
        /// </summary>
        private Rectangle zapRec;

        /// <summary>
        /// The one item this creature holds. StealItem and SetStolenItem only fill it while it is
        /// null.
        /// </summary>
        private StolenItem stolenItem;

        public Virus(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel enemyLevel = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, EnemyLevel.ten)
        {
            // The base is always built at EnemyLevel.ten, and the chosen level is then stored
            // here. Only basic, twenty and twentyFive set the stats below; any other level keeps
            // the base values.
            this.enemyLevel = enemyLevel;
            switch (enemyLevel)
            {
                case EnemyLevel.basic:
                case EnemyLevel.twenty:
                    health = 4000;
                    maxHealth = 4000;
                    level = 23;
                    experienceGiven = 750;
                    maxHealthDrop = 1;
                    moneyToDrop = 0.85f;
                    tolerance = 150;
                    fullAttackCooldown = 200;
                    swipeDamage = 300;
                    zapDamage = 280;
                    break;
                case EnemyLevel.twentyFive:
                    health = 5500;
                    maxHealth = 5500;
                    level = 25;
                    experienceGiven = 750;
                    maxHealthDrop = 5;
                    moneyToDrop = 0.85f;
                    tolerance = 200;
                    fullAttackCooldown = 200;
                    swipeDamage = 400;
                    zapDamage = 350;
                    break;
            }
            
            // 624x204 is the size of one cell on the sprite sheet that GetSourceRectangle indexes.
            rec = new Rectangle((int)position.X, (int)position.Y, 624, 204);
            currentlyInMoveState = false;
            enemySpeed = 6;
            // The smaller box that is hit and targeted. Update places it 250 or 280 pixels into
            // rec, depending on facing.
            vitalRec = new Rectangle(rec.X, rec.Y, 90, 140);
            UpdateNameAndLevelString();
            distanceFromFeetToBottomOfRectangle = 20;

            // RunAway uses this to find where the visible body starts inside the wide rec when
            // checking the map edges.
            rectanglePaddingLeftRight = 200;
        }

        /// <summary>
        /// Called from Attack when a swipe lands. It steals nothing if the creature already holds
        /// an item, if 10 stolen items are already recorded game-wide, or on a Gym map.
        /// </summary>
        public void StealItem()
        {
            if (stolenItem == null && game.stolenItems.Count < 10 && !(currentMap is Gym))
            {
                // Next(3) gives 0, 1 or 2, so one of textbook, money or loot is tried, each as
                // often as the others.
                int i = Game1.randomNumberGen.Next(3);
                switch (i)
                {
                    case 0:
                        // With no textbooks, nothing is created and this swipe steals nothing.
                        if (player.Textbooks > 0)
                        {
                            stolenItem = new StolenItem(currentMap.MapName, true);
                            stolenItem.heldByEnemy = true;
                            player.textbooks -= 1;
                        }
                        break;
                    case 1:
                        // Takes a whole amount from 0 to 99 straight from the player's money.
                        float money = Game1.randomNumberGen.Next(100);
                        stolenItem = new StolenItem(currentMap.MapName, money);
                        stolenItem.heldByEnemy = true;
                        player.Money -= money;
                        break;
                    case 2:
                        if (player.EnemyDrops.Count > 0)
                        {
                            // Picks one loot type at random from the player's drop dictionary.
                            string s = player.EnemyDrops.ElementAt(Game1.randomNumberGen.Next(player.EnemyDrops.Count)).Key;

                            if (s != "Einstein")
                            {
                                // Takes half of that stack, rounded down by integer division. For
                                // example, 5 gives 2 taken and 3 left, and 1 gives 0 taken.
                                int amount = player.EnemyDrops[s] / 2;

                                stolenItem = new StolenItem(currentMap.MapName, s, amount);
                                stolenItem.heldByEnemy = true;

                                player.EnemyDrops[s] -= amount;
                            }

                            
                        }
                        break;
                    case 3:
                        int equipmentSlot = Game1.randomNumberGen.Next(4);
                        switch (equipmentSlot)
                        {
                            case 0:
                                if (player.OwnedWeapons.Count > 0)
                                {
                                    int s = Game1.randomNumberGen.Next(player.OwnedWeapons.Count);
                                    stolenItem = new StolenItem(currentMap.MapName, player.OwnedWeapons.ElementAt(s).Key, "weapon", player is Player1);
                                    stolenItem.heldByEnemy = true;
                                    player.RemoveEquipment(player.OwnedWeapons[s].Value.equipment, 1);
                                }
                                break;
                            case 1:
                                if (player.OwnedHats.Count > 0)
                                {
                                    int s = Game1.randomNumberGen.Next(player.OwnedHats.Count);
                                    stolenItem = new StolenItem(currentMap.MapName, player.OwnedHats.ElementAt(s).Key, "hat", player is Player1);
                                    stolenItem.heldByEnemy = true;
                                    player.RemoveEquipment(player.OwnedHats[s].Value.equipment, 1);
                                }
                                break;
                            case 2:
                                if (player.OwnedHoodies.Count > 0)
                                {
                                    int s = Game1.randomNumberGen.Next(player.OwnedHoodies.Count);
                                    stolenItem = new StolenItem(currentMap.MapName, player.OwnedHoodies.ElementAt(s).Key, "outfit", player is Player1);
                                    stolenItem.heldByEnemy = true;
                                    player.RemoveEquipment(player.OwnedHoodies[s].Value.equipment, 1);
                                }
                                break;
                            case 3:
                                if (player.OwnedAccessories.Count > 0)
                                {
                                    int s = Game1.randomNumberGen.Next(player.OwnedAccessories.Count);
                                    stolenItem = new StolenItem(currentMap.MapName, player.OwnedAccessories.ElementAt(s).Key, "accessory", player is Player1);
                                    stolenItem.heldByEnemy = true;
                                    player.RemoveEquipment(player.OwnedAccessories[s].Value.equipment, 1);

                                }
                                break;
                        }
                        break;
                }

                // The item is only recorded and carried if it holds something. A zero-money roll
                // or a zero loot amount fails this check.
                if (stolenItem != null && (stolenItem.equipmentName != null || stolenItem.lootName != null || stolenItem.textbookStolen || stolenItem.moneyStolen > 0))
                {

                        // Played globally, so the steal sound is heard regardless of which player
                        // was hit.
                        Sound.PlayGlobalSoundEvent("virus_steal");
                    game.stolenItems.Add(stolenItem);
                    hasItem = true;
                }
                else
                {
                    stolenItem = null;
                }
            }
        }

        /// <summary>
        /// Gives the held item back by its kind, checking in order money, textbook, loot, then
        /// equipment, so only the first kind that matches is restored.
        /// </summary>
        public void ReturnItem()
        {
            if (stolenItem != null)
            {
                if (stolenItem.moneyStolen > 0)
                {
                    Sound.PlaySoundEventForPlayer("object_pickup_coin");
                    player.Money += stolenItem.moneyStolen;
                }
                else if (stolenItem.textbookStolen)
                {
                    player.textbooks += 1;
                    Sound.PlaySoundEventForPlayer("object_pickup_textbook");
                }
                else if (stolenItem.lootName != string.Empty && stolenItem.lootName != null)
                {
                    Sound.PlaySoundEventForPlayer("object_pickup_loot");
                    player.AddLoot(stolenItem.lootName, stolenItem.lootAmount);
                }
                else if (stolenItem.equipmentName != string.Empty && stolenItem.equipmentName != null)
                {
                    Sound.PlaySoundEventForPlayer("object_pickup_loot");
                    // equipmentType is the string set when the equipment was stolen: weapon, hat,
                    // outfit or accessory. Any other value restores nothing.
                    switch (stolenItem.equipmentType)
                    {
                        case "weapon":
                            // The owner flag is set when the item is stolen. Player-two items go
                            // to game.Player2 rather than to the player this enemy targets.
                            if (stolenItem.playerOneItem)
                            {
                               player.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Weapon);
                            }
                            else
                            {
                                game.Player2.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Weapon, true);
                            }
                            break;
                        case "hat":
                            if (stolenItem.playerOneItem)
                            {
                               player.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Hat);
                            }
                            else
                            {
                                game.Player2.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Hat, true);
                            }
                            break;
                        case "accessory":
                            if (stolenItem.playerOneItem)
                            {
                               player.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Accessory);
                            }
                            else
                            {
                                game.Player2.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Accessory, true);
                            }
                            break;
                        case "outfit":
                            if (stolenItem.playerOneItem)
                            {
                               player.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Outfit);
                            }
                            else
                            {
                                game.Player2.AddEquipment(game.AllEquipment[stolenItem.equipmentName] as Outfit, true);
                            }
                            break;
                    }
                }
                // The global record is removed only if it is still listed, so the return sound
                // plays once per recorded item.
                if (game.stolenItems.Contains(stolenItem))
                {
                    game.stolenItems.Remove(stolenItem);
                    Sound.PlayGlobalSoundEvent("virus_return_item");
                }

            }
        }

        /// <summary>
        /// On spawn, takes over a stolen item that was left on this map with no enemy holding it,
        /// so the player can still win it back.
        /// </summary>
        public override void PlaySoundOnSpawn()
        {
            base.PlaySoundOnSpawn();

            foreach (StolenItem item in game.stolenItems)
            {
                // Once the first match is claimed, stolenItem is no longer null, so at most one
                // item is taken per spawn.
                if (stolenItem == null && item.heldByEnemy == false && item.mapName == currentMap.MapName)
                {
                    SetStolenItem(item);
                    item.heldByEnemy = true;
                }
            }
        }

        /// <summary>
        /// Sets the flee direction away from the player. The 60-tick timer restarts only when the
        /// direction actually flips, so standing still on one side doesn't keep resetting it.
        /// </summary>
        public void RunInOtherDirection()
        {
            if (player.VitalRec.Center.X < vitalRec.Center.X)
            {
                if (!runRight)
                {
                    runLeft = false;
                    runRight = true;
                    runAwayChangeDirectionTimer = 60;
                }
            }
            else
            {
                if (!runLeft)
                {
                    runAwayChangeDirectionTimer = 60;
                    runRight = false;
                    runLeft = true;
                }
            }
        }

        /// <summary>
        /// One tick of fleeing: look again at the direction when the timer runs out, walk that way
        /// with the 5-frame run cycle, and turn back if pinned against a map edge.
        /// </summary>
        public void RunAway(int mapWidth)
        {
            if (runAwayChangeDirectionTimer <= 0)
            {
                RunInOtherDirection();
            }
            else
            {
                // While the timer runs, the creature keeps going the same way even if the player
                // crosses over to its other side.
                runAwayChangeDirectionTimer--;
            }

            if (runRight)
            {
                facingRight = true;
                enemyState = EnemyState.moving;

                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                // The run cycle shows frames 0 to 4, each for 5 ticks, so a full loop takes 25
                // ticks.
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                    if (moveFrame > 4)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;
                // Movement stops once position.X passes mapWidth - 6, so the creature can't walk
                // off the right side.
                if (position.X <= mapWidth - 6)
                {
                    position.X += enemySpeed;
                }
            }
            else
            {
                facingRight = false;
                enemyState = EnemyState.moving;

                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay == 0)
                {
                    moveFrame++;
                    frameDelay = 5;
                    if (moveFrame > 4)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;
                // Movement stops once position.X + 250 drops below 6. The 250 offset lets the
                // empty left part of the wide rec hang past the map's left edge.
                if (position.X + 250 >= 6)
                {
                    position.X -= enemySpeed;
                }
            }

            // Cornered check, applied only with the player within 250 pixels: the padded body edge
            // is tested against the map bounds. For example, with width 624 and padding 200, the
            // right edge counts as hit when position.X + 424 reaches mapWidth.
            if (horizontalDistanceToTarget < 250)
            {
                if (position.X + rectanglePaddingLeftRight <= 0)
                {
                    runRight = true;
                    runLeft = false;
                    runAwayChangeDirectionTimer = 120;
                    // A cooldown of 1 lets the next Move tick bring it to 0, so a cornered
                    // creature can start a zap at the player one tick after that.
                    zapCooldown = 1;
                }

                if (position.X + rec.Width - rectanglePaddingLeftRight >= mapWidth)
                {
                    runRight = false;
                    runLeft = true;
                    runAwayChangeDirectionTimer = 120;
                    zapCooldown = 1;
                }
            }
        }

        /// <summary>
        /// Used on spawn to hand over an existing stolen item. It is ignored if one is already
        /// held.
        /// </summary>
        public void SetStolenItem(StolenItem item)
        {
            if (stolenItem == null)
            {
                stolenItem = item;
                hasItem = true;
            }
        }

        /// <summary>
        /// Maps the current state and frame to a 624x204 cell on the sheet. Each 12-frame strip is
        /// split over two rows of 6, so frame 8 of the idle cycle is at x = 624 * 2, y = 204.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            // Hurt pose at y 1632: column 0 with empty hands, column 1 while carrying an item.
            if (knockedBack || isStunned)
            {
                if (hasItem)
                {
                    return new Rectangle(624, 1632, 624, 204);
                }

                return new Rectangle(0, 1632, 624, 204);
            }
            switch (enemyState)
            {
                
                case EnemyState.standing:
                    // While carrying an item, the creature always uses the first idle strip,
                    // whatever standState says.
                    if (standState == 0 || hasItem)
                    {
                        if (moveFrame < 6)
                        {
                            return new Rectangle((624) * moveFrame, (0), 624, 204);
                        }
                        return new Rectangle((624) * (moveFrame - 6), (204), 624, 204);
                    }
                    if (moveFrame < 6)
                    {
                        return new Rectangle((624) * moveFrame, (408), 624, 204);
                    }
                    return new Rectangle((624) * (moveFrame - 6), (612), 624, 204);
                case EnemyState.moving:
                    // The carrying run cycle sits one row below the normal run cycle (1020 against
                    // 816), and uses the same 5 frames.
                    if (hasItem)
                    {
                        return new Rectangle((624) * moveFrame, (1020), 624, 204);
                    }
                    return new Rectangle((624) * moveFrame, (816), 624, 204);
                
                case EnemyState.attacking:
                    if (attackFrame < 6)
                    {
                        return new Rectangle((624) * attackFrame, (1224), 624, 204);
                    }
                    return new Rectangle((624) * (attackFrame - 6), (1428), 624, 204);
                default:
                    return new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Per-tick update. The zap runs before the stun and respawn checks, so a zap already
        /// started plays to its end even while stunned.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);
            maxZapCooldown = 300;
            if (zapping)
            {
                zapDelay--;
                if (zapDelay <= 0)
                {
                    // zapFrame goes up once every 5 ticks. After frame 10 the zap ends and the
                    // cooldown restarts, so a zap lasts about 55 ticks.
                    zapFrame++;
                    zapDelay = 5;
                    if (zapFrame > 10)
                    {
                        zapping = false;
                        zapCooldown = maxZapCooldown;
                    }
                }
                if (zapRight)
                {
                    // The box covers the zap graphic drawn at rec.X + 205 on the right. On the
                    // left it starts at rec.X + 11, matching the mirrored graphic drawn at rec.X -
                    // 39.
                    zapRec = new Rectangle(rec.X + 320, rec.Y + 64, 290, 120);
                }
                else
                {
                    zapRec = new Rectangle(rec.X - 39 + 50, rec.Y + 64, 290, 120);
                }
                // Damage is checked only during frames 6 and 7, which is about 10 ticks. The
                // player's own hit handling decides whether repeated checks land more than once.
                if (zapFrame == 7 || zapFrame == 6)
                {
                    Vector2 d;
                    if (zapRight)
                    {
                        d = new Vector2(10f, -5f);
                    }
                    else
                    {
                        d = new Vector2(-10f, -5f);
                    }
                    CheckHitPlayer(zapRec, zapDamage, level, d);
                }
            }


            if (!respawning && !isStunned)
            {
                if (hostile)
                {
                    // The swipe cooldown only counts down once the creature is hostile, so a
                    // passive creature never becomes ready to swipe.
                    attackCooldown--;
                }

                if (hitPauseTimer <= 0)
                {
                    // An outside runningAway flag makes the creature flee with no item. Knockback
                    // pauses that fleeing for the tick.
                    if (runningAway)
                    {
                        if (!knockedBack)
                        {
                            RunAway(mapwidth);
                        }
                    }
                    else
                    {
                        Move(mapwidth);
                    }
                }
            }

            // Keeps the hurtbox on the body, which sits a little off-centre inside the 624-wide
            // rec depending on facing. deathRec follows it.
            if (facingRight == true)
            {
                vitalRec.X = (rec.X + 250);
            }
            else
            {
                vitalRec.X = (rec.X + 280);
            }
            vitalRec.Y = rec.Y + 30;
            deathRec = vitalRec;
        }

        /// <summary>
        /// Runs the zap trigger every tick, then picks exactly one behaviour in priority order:
        /// flee with an item, patrol, approach or swing, or continue a swing already in progress.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);

            // Straight-line distance between the two hurtbox centres. It is only used for the
            // 1700-pixel engagement limit.
            float distanceToTarget = Vector2.Distance(new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y), new Vector2(vitalRec.Center.X, vitalRec.Center.Y));

            // The cooldown only counts down while the player is within zap range, so time spent
            // out of range doesn't bring the next zap closer.
            if (horizontalDistanceToTarget <= zapRange && zapping == false)
            {
                if (zapCooldown > 0)
                {
                    zapCooldown--;
                }
                else
                {
                    zapping = true;
                    PlaySound("virus_zap");
                    // The zap faces the player's side when it starts. If the player is exactly
                    // level with the creature, it zaps to the right.
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        zapRight = false;
                    }
                    else
                    {
                        zapRight = true;
                    }
                    zapDelay = 5;
                    zapFrame = 0;
                }
            }

            if (runAwayTimer > 0)
            {
                runAwayTimer--;
            }
            // run away function, sets direction to run away in, must be first so he will always run
            if (hasItem && !knockedBack && (horizontalDistanceToTarget < 600 || runAwayTimer > 0))
            {
                // The fleeing timer starts at 200 when fleeing begins and restarts whenever it
                // runs out while the player is still within 600 pixels.
                if (runAwayTimer <= 0)
                {
                    runAwayTimer = 200;
                }
                RunAway(mapWidth);
            }
            else if (!hostile || distanceToTarget > 1700 || verticalDistanceToTarget > 350 || IsAbovePlayer() || attackCooldown > 0
                || (hasItem && horizontalDistanceToTarget >= 600)) // patrol
            {
                // A new patrol step is chosen when the last one has ended: 0 stands, 1 walks
                // right, 2 walks left, lasting 10 to 199 ticks.
                if (!currentlyInMoveState)
                {
                    moveState = Game1.randomNumberGen.Next(0, 3);
                    moveTimer = Game1.randomNumberGen.Next(10, 200);
                    moveFrame = 0;
                    if (moveState == 0)
                    {
                        standState = Game1.randomNumberGen.Next(0, 2);
                    }
                }
                switch (moveState)
                {
                    case 0:
                        enemyState = EnemyState.standing;
                        // The idle cycle shows frames 0 to 11, each for 5 ticks, laid out over the
                        // two rows that GetSourceRectangle picks.
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 5;
                            if (moveFrame > 11)
                            {
                                moveFrame = 0;
                            }
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                        break;
                    case 1:
                        facingRight = true;
                        enemyState = EnemyState.moving;

                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        // The patrol walk moves frames every 4 ticks, a little faster than the
                        // 5-tick fleeing and approach cycles.
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 4;
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                        }

                        currentlyInMoveState = true;
                        moveTimer--;
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += enemySpeed;
                        }
                        break;
                    case 2:
                        facingRight = false;
                        enemyState = EnemyState.moving;

                        if (!currentlyInMoveState)
                        {
                            moveFrame = 0;
                        }
                        frameDelay--;
                        if (frameDelay == 0)
                        {
                            moveFrame++;
                            frameDelay = 4;
                            if (moveFrame > 4)
                            {
                                moveFrame = 0;
                            }
                        }
                        currentlyInMoveState = true;
                        moveTimer--;
                        if (position.X + 250 >= 6)
                        {
                            position.X -= enemySpeed;
                        }
                        break;
                }

                // Ending the step lets the next tick roll a new random patrol state.
                if (moveTimer <= 0)
                {
                    currentlyInMoveState = false;
                }
            }
            // attack stuff here
            else if (hostile && distanceToTarget < 1700 && !knockedBack && enemyState != EnemyState.attacking && attackCooldown <= 0)
            {
                // Walks toward the player until within the 250-pixel swing range, then starts a
                // swipe.
                if (horizontalDistanceToTarget > attackRange)
                {
                    MoveTowardPlayer(mapWidth);
                }
                else if (horizontalDistanceToTarget <= attackRange && attackCooldown <= 0)
                {
                    Attack(swipeDamage, Vector2.Zero);
                }
                else
                {
                    MoveTowardPlayer(mapWidth);
                }
            }
            else if (enemyState == EnemyState.attacking)
            {
                // Keeps calling Attack each tick so an ongoing swing plays out even when the
                // branches above no longer match.
                Attack(swipeDamage, Vector2.Zero);
            }
        }

        /// <summary>
        /// Called every tick of a swing. The first call faces the player and places the 280x90 hit
        /// box. Later calls advance the frame, check for a hit and end the swing.
        /// </summary>
        public override void Attack(int damage, Vector2 kb)
        {
            base.Attack(damage, kb);
            moveFrame = 0;
            if (enemyState != EnemyState.attacking)
            {
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                }
                else
                {
                    facingRight = true;
                }
                attackFrame = 0;
                frameDelay = 5;
                if (facingRight)
                {
                    // The hit box starts 25 pixels inside the hurtbox edge and reaches 280 pixels
                    // out on the facing side. On the left, it spans vitalRec.X - 255 to vitalRec.X
                    // + 25.
                    attackRec = new Rectangle(vitalRec.X + vitalRec.Width - 25, vitalRec.Y + 30, 280, 90);
                }
                else
                {
                    attackRec = new Rectangle(vitalRec.X + 25 - 280, vitalRec.Y + 30, 280, 90);
                }

                PlaySound("virus_melee");
            }

            enemyState = EnemyState.attacking;
            // On the first call frameDelay drops from 5 to 4 at once. After that the swing
            // advances one frame every 4 ticks, so frame 7 comes about 28 ticks in.
            frameDelay--;
            if (frameDelay == 0)
            {
                attackFrame++;
                frameDelay = 4;
            }

            // Damage is checked on frames 7 and 8. Each landed check calls StealItem, which does
            // nothing once an item is held.
            if (attackFrame == 7 || attackFrame == 8)
            {
                if (facingRight)
                {
                    kb = new Vector2(10f, -5f);
                }
                else
                {
                    kb = new Vector2(-10f, -5f);
                }
                if (CheckHitPlayer(attackRec, damage, level, kb))
                {
                    StealItem();
                }
            }

            // After frame 11 the swing ends and the cooldown is set to fullAttackCooldown, 200 ticks at both
            // defined levels, before the next swipe can start.
            if (attackFrame > 11)
            {
                attackCooldown = fullAttackCooldown;
                attackFrame = 0;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }

            currentlyInMoveState = true;

            // Being knocked back cancels the swing at once. It still applies the full cooldown and
            // clears the hit box.
            if (knockedBack)
            {
                attackFrame = 0;
                attackCooldown = fullAttackCooldown;
                enemyState = EnemyState.standing;
                currentlyInMoveState = false;
                attackRec = new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// The bar only shows once the creature has taken damage. It sits 47 pixels above the
        /// hurtbox, with the name and level centred above it.
        /// </summary>
        public override void DrawHealthBar(SpriteBatch s)
        {
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y - 47;
                healthBarRec.Y = vitalRec.Y - 47 + 2;

                s.Draw(healthBack, healthBoxRec, Color.White);
                // Colour goes from green through yellow to red. At 3000 of 4000 health, red is
                // 0.25 and green is 1. At 1000 of 4000, red is 1 and green is 0.5.
                if (health > maxHealth / 2)
                {
                    greenColor = 1;
                    redColor = 1 - (float)health / (float)(maxHealth);
                }
                else
                {
                    redColor = 1;
                    greenColor = (float)health / ((float)maxHealth / 2);
                }

                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), new Color(redColor, greenColor, 0));
                // A 40% gray layer is drawn over the coloured bar to darken it.
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, healthBarRec.Width, healthBarRec.Height), Color.Gray*.4f);

                float nameWidth = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - nameWidth / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1f);
            }
        }

        /// <summary>
        /// Walks one tick toward the player's hurtbox centre, with the same edge limits as patrol
        /// and fleeing, and the 5-frame cycle at 5 ticks per frame.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth)
        { 	if (player.VitalRec.Center.X < vitalRec.Center.X)
        {
            facingRight = false;
            enemyState = EnemyState.moving;

            if (!currentlyInMoveState)
            {
                moveFrame = 0;
            }
            frameDelay--;
            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 5;
            }
            // Unlike the other walk cycles, this wrap check runs every tick, so a moveFrame above
            // 4 left by another state is reset to 0 at once.
            if (moveFrame > 4)
            {
                moveFrame = 0;
            }
            currentlyInMoveState = true;
            if (position.X + 250 >= 6)
            {
                position.X -= enemySpeed;
            }
        }
        else
        {
            facingRight = true;
            enemyState = EnemyState.moving;

            if (!currentlyInMoveState)
            {
                moveFrame = 0;
            }
            frameDelay--;
            if (frameDelay == 0)
            {
                moveFrame++;
                frameDelay = 5;
            }
            if (moveFrame > 4)
            {
                moveFrame = 0;
            }
            currentlyInMoveState = true;
            if (position.X <= mapWidth - 6)
            {
                position.X += enemySpeed;
            }
        }
        }

        /// <summary>
        /// Cancels a swing from outside, with the same reset as a finished swing: cooldown set, hit
        /// box cleared, and a new patrol step chosen on the next tick.
        /// </summary>
        public override void StopAttack()
        {
            base.StopAttack();
            attackFrame = 0;
            attackCooldown = fullAttackCooldown;
            enemyState = EnemyState.standing;
            currentlyInMoveState = false;
            attackRec = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// The first hit turns a passive creature hostile. Setting the cooldown first means it
        /// waits fullAttackCooldown ticks before it can swing back.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, AttackType.AttackTypes skillType, AttackType.RangedOrMelee meleeOrRanged, bool crit = false)
        {
            base.TakeHit(damage, kbvel, collision, skillType, meleeOrRanged, crit);
            if (!hostile)
            {
                attackCooldown = fullAttackCooldown;
                hostile = true;
            }
        }

        public override bool IsDead()
        {
            // Once the base logic marks the creature dead, the held item goes back to the player
            // before the result is returned.
            base.IsDead();
            if (dead)
            {
                ReturnItem();
            }

            return dead;
        }

        /// <summary>
        /// The zap effect and any carried item icon are drawn before the body, so the body drawn by
        /// base.Draw comes after them in the same batch.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            // Zap frames are 466x194. Frames 0 to 7 come from row 1836 and frames 8 to 10 from row
            // 2030. The left-facing zap is the same frame mirrored and moved to rec.X - 39.
            if (zapping)
            {
                if (zapRight)
                {
                    if (zapFrame < 8)
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 205, rec.Y + 24), new Rectangle(466 * zapFrame, 1836, 466, 194), Color.White);
                    }
                    else
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X + 205, rec.Y + 24), new Rectangle(466 * (zapFrame - 8), 2030, 466, 194), Color.White);
                    }
                }
                else
                {
                    if (zapFrame < 8)
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X - 39, rec.Y + 24), new Rectangle(466 * zapFrame, 1836, 466, 194), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
                    }
                    else
                    {
                        s.Draw(game.EnemySpriteSheets[name], new Vector2(rec.X - 39, rec.Y + 24), new Rectangle(466 * (zapFrame - 8), 2030, 466, 194), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
                    }
                }
            }
            // The icon for the held item floats 20 pixels above rec, moved left by 232 or 225
            // pixels when facing left so it stays over the head.
            if (hasItem)
            {
                if (stolenItem.moneyStolen > 0)
                {
                    if (facingRight)
                    {
                        s.Draw(game.EquipmentTextures["Lunch Money"], new Vector2(rec.X + 389, rec.Y - 20), null, Color.White);
                    }
                    else
                    {
                        s.Draw(game.EquipmentTextures["Lunch Money"], new Vector2(rec.X + 389 - 232, rec.Y - 20), null, Color.White);
                    }
                }
                else if (stolenItem.textbookStolen)
                {
                    if (facingRight)
                    {
                        s.Draw(game.EquipmentTextures["Textbook"], new Vector2(rec.X + 389 + 8, rec.Y - 20), null, Color.White);
                    }
                    else
                    {
                        s.Draw(game.EquipmentTextures["Textbook"], new Vector2(rec.X + 389 - 225, rec.Y - 20), null, Color.White);
                    }
                }
                else if (stolenItem.lootName != string.Empty && stolenItem.lootName != null)
                {
                    if (facingRight)
                    {
                        s.Draw(EnemyDrop.allDrops[stolenItem.lootName].texture, new Vector2(rec.X + 389 + 8, rec.Y - 20), null, Color.White);
                    }
                    else
                    {
                        s.Draw(EnemyDrop.allDrops[stolenItem.lootName].texture, new Vector2(rec.X + 389 - 225, rec.Y - 20), null, Color.White);
                    }
                }
                else if (stolenItem.equipmentName != string.Empty && stolenItem.equipmentName != null)
                {
                    if (facingRight)
                    {
                        s.Draw(Game1.equipmentTextures[stolenItem.equipmentName], new Vector2(rec.X + 389 + 8, rec.Y - 20), null, Color.White);
                    }
                    else
                    {
                        s.Draw(Game1.equipmentTextures[stolenItem.equipmentName], new Vector2(rec.X + 389 - 225, rec.Y - 20), null, Color.White);
                    }
                }
            }
            base.Draw(s);
        }

        /// <summary>
        /// Gear can only drop once health has run out. A living creature always rolls 15, which
        /// never passes the check.
        /// </summary>
        public override void DropItem()
        {
            base.DropItem();

            int dropRoll = health > 0 ? 15 : Game1.randomNumberGen.Next(0, 101);
            // A roll of 0 or 1 out of 0 to 100 passes, which is 2 chances in 101. One of the four
            // items is then picked with equal odds.
            if (dropRoll < 2)
            {
                int dropChoice = Game1.randomNumberGen.Next(4);
                
                if (dropChoice == 0)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersGloves(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (dropChoice == 1)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersHelmet(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else if (dropChoice == 2)
                {
                    currentMap.Drops.Add(new EnemyDrop(new BikersVest(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                else
                {
                    currentMap.Drops.Add(new EnemyDrop(new CrowBar(), new Rectangle(rec.Center.X, rec.Center.Y, dropDiameter, dropDiameter)));
                }
                
                Game1.randomNumberGen.Next(0, 101);
           
            }
        }
    }

}
