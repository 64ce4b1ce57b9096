/*
 * A treasure-chest enemy that cannot be hit until it finishes a looping transform animation. After
 * that, it runs away from the player. The base Enemy update and movement run first, and this class
 * layers its own animation, flight logic and hit-box placement on top. A direction is picked to
 * lead away from the player and is kept for a countdown before it is checked again. The map edges
 * can force a turn when the player is close. On death, it hands out story items and sets chapter
 * flags, depending on the two drop options given at construction.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Mimic : Enemy
    {
        /// <summary>
        /// True from construction until the transform animation ends. While true, Update plays that
        /// animation instead of moving.
        /// </summary>
        bool transforming;

        bool runRight;
        bool runLeft;
        int runAwayChangeDirectionTimer;
        /// <summary>
        /// Counts transform loops: the first four repeat frames 0-1, and the next four repeat
        /// frames 10-11.
        /// </summary>
        int loopNum;

        bool dropKey;
        bool dropCasserole;

        public Mimic(Vector2 pos, string name, Game1 g, ref Player play, MapClass cur, bool dropKey, bool dropCasserole) : base(pos, name, g, ref play, cur, Enemy.EnemyLevel.ten)
        {
            this.dropCasserole = dropCasserole;
            this.dropKey = dropKey;

            health = 15000;
            maxHealth = 15000;
            level = 40;
            experienceGiven = 0;
            tolerance = 300;
            maxHealthDrop = 0;
            moneyToDrop = 54.61f;
            enemySpeed = 15;

            rec = new Rectangle((int)position.X, (int)position.Y, 1018, 683);
            currentlyInMoveState = false;

            UpdateNameAndLevelString();

            vitalRec = new Rectangle(100, 100, 200, 500);
            distanceFromFeetToBottomOfRectangle = 26;
            rectanglePaddingLeftRight = 180;

            // The enemy can never be stunned, and it is only made hittable when the transform
            // finishes in Update.
            canBeStunned = false;
            canBeHit = false;
            transforming = true;
            respawning = false;
            alpha = 1f;
        }

        public override void PlaySoundWhenHit()
        {

        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            if (transforming)
            {
                // Each frame of the transform lasts 5 updates. Frames 0-1 repeat until loopNum
                // hits 4. Then frames 2-11 play once, with the chest sound at frame 8. Frames
                // 10-11 then repeat until loopNum hits 8, which ends the transform.
                frameDelay--;
                if (frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                    if (moveFrame == 8)
                    {
                        Sound.PlaySoundEvent(soundObject, "object_chest_open");
                    }
                    if (moveFrame == 2 && loopNum < 4)
                    {
                        loopNum++;
                        moveFrame = 0;
                    }
                    else if (moveFrame > 11)
                    {
                        if (loopNum < 8)
                        {
                            loopNum++;
                            moveFrame = 10;
                        }
                        else
                        {
                            // Clearing frameDelay and moveFrame lets the run animation start from
                            // frame 0 on the next step.
                            frameDelay = 0;
                            moveFrame = 0;
                            transforming = false;
                            canBeHit = true;
                        }
                    }
                }
            }
            else
            {
                if (!respawning && !isStunned && hitPauseTimer <= 0)
                {
                    Move(mapwidth);
                }
            }

            // The vital box follows the sprite at a fixed offset and is recomputed after movement
            // each update. The starting values from the constructor are only used until the first
            // update. deathRec is set to the same box.
            vitalRec.X = rec.X + 390;
            vitalRec.Y = rec.Y + 125;
            deathRec = vitalRec;
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
                // Fleeing is skipped while knocked back, but base.Move still runs every time.
                if (!respawning && !isStunned && !knockedBack)
                {
                    RunAway(mapWidth);
                }
        }

        public void RunInOtherDirection()
        {
            // The player's center decides the direction: a player to the left sends the enemy
            // right, and the other way round. It only switches, and only restarts the 60-update
            // timer, when that is not already the direction. Otherwise the timer stays at zero and
            // RunAway checks again on the next update.
            if (player.VitalRec.Center.X < vitalRec.Center.X && !runRight)
            {
                runLeft = false;
                runRight = true;
                runAwayChangeDirectionTimer = 60;
            }
            else if (player.VitalRec.Center.X >= vitalRec.Center.X && !runLeft)
            {
                runAwayChangeDirectionTimer = 60;
                runRight = false;
                runLeft = true;
            }
        }

        public void RunAway(int mapWidth)
        {
            if (runAwayChangeDirectionTimer <= 0)
            {
                RunInOtherDirection();
            }
            else
            {
                runAwayChangeDirectionTimer--;
            }

            // Any state other than runRight, including both flags false, takes the left branch.
            if (runRight)
            {
                facingRight = true;
                enemyState = EnemyState.moving;

                // Coming from another state resets the run cycle. The cycle uses frames 0-9, each
                // lasting 3 updates, with stepping sounds on frames 2 and 7. Without a platform,
                // the plains sound is used.
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }

                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    if (moveFrame == 2 || moveFrame == 7)
                    {
                        Sound.PlayNPCSteppingSound(currentPlat == null ? Platform.PlatformType.plains : currentPlat.type, soundObject);
                    }
                    frameDelay = 3;
                    if (moveFrame > 9)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;

                // Moves 15 pixels per update while position.X is not past mapWidth - 6.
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
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    if (moveFrame == 2 || moveFrame == 7)
                    {
                        Sound.PlayNPCSteppingSound(currentPlat == null ? Platform.PlatformType.plains : currentPlat.type, soundObject);
                    }
                    frameDelay = 3;
                    if (moveFrame > 9)
                    {
                        moveFrame = 0;
                    }
                }
                currentlyInMoveState = true;

                if (position.X + 250 >= 6)
                {
                    position.X -= enemySpeed;
                }
            }

            // When the player is within 650 pixels and the padded body touches a map edge, the
            // enemy is sent back the other way for 120 updates. For example, with mapWidth 4000, a
            // width of 1018 and padding of 180, the right-edge turn fires once position.X is at
            // least 3162.
            if (horizontalDistanceToTarget < (500 + 150))
            {
                if (position.X + rectanglePaddingLeftRight <= 0)
                {
                    runRight = true;
                    runLeft = false;
                    runAwayChangeDirectionTimer = 120;
                }
                if (position.X + rec.Width - rectanglePaddingLeftRight >= mapWidth)
                {
                    runRight = false;
                    runLeft = true;
                    runAwayChangeDirectionTimer = 120;
                }
            }
        }

        public override void DrawHealthBar(SpriteBatch s)
        {
            // Drawn only after some damage. Above half health, green stays full and red rises. At
            // 11250 of 15000, red is 0.25. At or below half, red is full and green falls. At 3750,
            // green is 0.5.
            if (health < maxHealth)
            {
                healthBoxRec.Y = vitalRec.Y;
                healthBarRec.Y = vitalRec.Y + 2;

                s.Draw(healthBack, healthBoxRec, Color.White);
                if (health > maxHealth / 2)
                {
                    greenColor = 1f;
                    redColor = 1f - ((float)health / (float)maxHealth);
                }
                else
                {
                    redColor = 1f;
                    greenColor = (float)health / ((float)maxHealth / 2);
                }
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, (int)healthBarRec.Width, (int)healthBarRec.Height), new Color(redColor, greenColor, 0f));
                s.Draw(healthFore, healthBarRec, new Rectangle(0, 0, (int)healthBarRec.Width, (int)healthBarRec.Height), Color.Gray * .4f);

                float size = Game1.CalibriBold_Small.MeasureString(nameAndLevel).X;
                // The name and level are centered on the box by their measured width and drawn 27
                // pixels above it.
                Game1.OutlineFont(Game1.CalibriBold_Small, s, nameAndLevel, 1, (int)(healthBoxRec.X + healthBoxRec.Width / 2 - size / 2), healthBoxRec.Y - 25 - 2, Color.Black, Color.White, 1);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            SpriteEffects effect = SpriteEffects.None;
            if (!facingRight)
            {
                effect = SpriteEffects.FlipHorizontally;
            }

            // Flinch takes priority over both the transform and run frames. Each frame is its own
            // texture looked up by name plus moveFrame, so moveFrame stays in 0-11 while
            // transforming and in 0-9 while running.
            if (knockedBack || isStunned)
            {
                s.Draw(game.EnemySpriteSheets["chesterFlinch"], rec, null, Color.White * alpha, 0, Vector2.Zero, effect, 0);
            }
            else if (transforming)
            {
                s.Draw(game.EnemySpriteSheets["chesterTransform" + moveFrame], rec, null, Color.White * alpha, 0, Vector2.Zero, effect, 0);
            }
            else
            {
                s.Draw(game.EnemySpriteSheets["chesterRun" + moveFrame], rec, null, Color.White * alpha, 0, Vector2.Zero, effect, 0);
            }

            // While a burn is active, a tinted copy is drawn over the body, followed by the burn
            // effects.
            if (!burnManager.finished)
            {
                s.Draw(game.EnemySpriteSheets[name], rec, GetSourceRectangle(moveFrame), burnManager.fireColor * alpha * burnManager.fireAlpha, 0, Vector2.Zero, effect, 0);
                burnManager.Draw(s);
            }

            // The health bar is hidden in theater mode and while map time is frozen. Stun and
            // poison markers are always drawn.
            if (!Game1.theaterMode && currentMap.timeFreeze <= 0)
            {
                DrawHealthBar(s);
            }
            DrawStun(s);
            DrawPoison(s);
        }

        public override void CheckWalkCollisions(int damage, Vector2 knockback)
        {
            base.CheckWalkCollisions(damage, knockback);
        }

        public override void DropItem()
        {
            base.DropItem();
            // The key drop always gives the item and shows the found-item popup. It also marks the
            // chapter-three flag.
            if (dropKey)
            {
                if (!game.ChapterThree.ChapterBooleans["killedMimic"])
                {
                    game.ChapterThree.ChapterBooleans["killedMimic"] = true;
                }
                Game1.g.Player.AddStoryItemWithoutPopup("Elevator Key", 1);
                Chapter.effectsManager.AddFoundItem("Elevator Key", Game1.storyItemIcons["Elevator Key"], "",  180);
            }
            if (dropCasserole)
            {
                // The casserole is always given, but the chapter-four flag is only set when it
                // dies on a TowerOfHands map. Both drops can happen from the same death.
                if (!game.ChapterFour.ChapterBooleans["killedMimic"] && currentMap is TowerOfHands)
                {
                    game.ChapterFour.ChapterBooleans["killedMimic"] = true;
                }
                Game1.g.Player.AddStoryItemWithoutPopup("Casserole", 1);
                Chapter.effectsManager.AddFoundItem("Casserole", Game1.storyItemIcons["Casserole"], "", 180);
            }
        }
    }
}
