/*
 * Runs an airborne ground-slam skill as a countdown held in animationLength. Use picks per-rank
 * timings, then Update moves through four stages: a windup that holds the player in the air, a
 * downward velocity push, a fall that hits enemies until the player lands on a platform, and a
 * recovery that strikes a wide ground area. SetRectangles runs every active frame so both hit
 * boxes follow the player. At the top rank the ground hit also sends two lightning boxes sliding
 * outward on their own timer. UpdateLightning advances them from both update paths.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class SinkingFeeling : Skill
    {
        /// <summary>
        /// attackRec hits enemies during the fall, and groundRec is the wider box struck once after
        /// landing; both are rebuilt from the player's vital rectangle.
        /// </summary>
        Rectangle attackRec, groundRec;
        /// <summary>
        /// Set on the frame a platform is found and cleared by the next Use; it switches Update
        /// from the falling branch to the recovery branch.
        /// </summary>
        bool landing; 

        /// <summary>
        /// Top-rank lightning hit boxes; an empty Rectangle means none is active.
        /// </summary>
        Rectangle lightningRec1, lightningRec2;

        /// <summary>
        /// transformTime is the counter value where the windup ends and the dive starts, and
        /// recoverTime is the counter value at which the ground hit lands; Use sets both by rank.
        /// </summary>
        int transformTime;
        int recoverTime;
        /// <summary>
        /// Counts falling frames; at the top rank every fifth one clears the hit list so enemies
        /// can be struck again during a long drop.
        /// </summary>
        int timeInAir;
        /// <summary>
        /// Ticks left for the outward lightning: 40 when spawned, 0 when none is active.
        /// </summary>
        int lightningTime;

        float speed;

        public SinkingFeeling(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            // These are the rank 1 values; ApplyLevelUp adds 0.25 damage per rank, reaching 2.75
            // at rank 7.
            damage = 1.25f;
            experience = 0;
            skillRank = 1;
            name = "Sinking Feeling";
            canUse = true;
            description = "Plummet to the ground with the force of a boulder. Can only be used while airborne.";
            fullCooldown = 240;
            hitPauseTime = 1;
            costToBuy = 1;

            skillBarColor = new Color(117, 117, 117);

            speed = 60;

            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillType = AttackType.AttackTypes.Blunt;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Melee);

            // Ranks 1-2 use the base sprite, ranks 3-5 use rankTwoSprite, and rank 6 and up use
            // rankThreeSprite plus the landing lightning.
            transformLevels = new int[2] { 3, 6 };

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();

            cancelEarlyTimer = 3;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            
            // Ranks above 7 match no case and keep their previous damage.
            switch(skillRank)
            {
                case 2:
                    damage = 1.5f;
                    experience = 0;
                    break;
                case 3:
                    damage = 1.75f;
                    experience = 0;
                    break;
                case 4:
                    damage = 2f;
                    experience = 0;
                    break;
                case 5:
                    damage = 2.25f;
                    experience = 0;
                    break;
                case 6:
                    damage = 2.5f;
                    experience = 0;
                    break;
                case 7:
                    damage = 2.75f;
                    experience = 0;
                    break;
            }
            
            SetExperienceToLevel();

        }

        /// <summary>
        /// Each tier packs frames into a grid with its own cell size: 4 per row at the top tier, 6
        /// per row in the middle tier, and one row at the base tier. For example, moveFrame 5 at
        /// the top tier reads x = 901, y = 384.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (skillRank >= transformLevels[1])
                return new Rectangle(901 * (moveFrame % 4), 384 * (moveFrame / 4), 901, 384);
            else if (skillRank >= transformLevels[0])
                return new Rectangle(660 * (moveFrame % 6), 273 * (moveFrame / 6), 660, 273);
            else
                return new Rectangle(428 * moveFrame, 0, 428, 185);
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Repeated Use calls during a dive do nothing until Update clears justPressed.
            if(justPressed == false)
            {
                justPressed = true;
                landing = false;

                currentCooldown = fullCooldown;
                useKey = key;

                hitThisTime = 0;

                player.Invincible(10);
                timeInAir = 0;
                lightningTime = 0;

                // The top tier gets the longest windup (counter 22 down to 8) and the latest
                // ground hit (recoverTime 21).
                if(skillRank >= transformLevels[1])
                {
                    animationLength = 22;
                    transformTime = 7;
                    recoverTime = 21;
                    Sound.WwiseSetPlayerSwitch("sinking_feeling", "lvl3");
                }
                else if(skillRank >= transformLevels[0])
                {
                    animationLength = 20;
                    transformTime = 5;
                    recoverTime = 19;
                    Sound.WwiseSetPlayerSwitch("sinking_feeling", "lvl2");
                }
                else
                {
                    animationLength = 20;
                    transformTime = 5;
                    recoverTime = 15;
                    Sound.WwiseSetPlayerSwitch("sinking_feeling", "lvl1");
                }

                // Clearing the hit list lets this dive strike enemies that the previous use
                // already hit.
                ClearObjectsAndEnemiesHit();
                SetRectangles();
                PlayRandomUseSound();
            }            
        }

        public override void StopSkill()
        {
            base.StopSkill();
            lightningTime = 0;
            lightningRec1 = new Rectangle();
            lightningRec2 = new Rectangle();
        }

        public void SetRectangles()
        {
            // Boxes extend equally past both sides of the player. At the top rank attackRec
            // reaches 75 px past each side and groundRec 250 px, running from 75 px above the
            // player's centre to 150 px below it.
            if (skillRank >= transformLevels[1])
            {
                attackRec = new Rectangle(player.VitalRec.X - 75, player.VitalRec.Center.Y - 50, player.VitalRecWidth + 150, 100);
                groundRec = new Rectangle(player.VitalRec.X - 250, player.VitalRec.Center.Y - 75, player.VitalRecWidth + 500, 225);
            }
            else if(skillRank >= transformLevels[0])
            {
                attackRec = new Rectangle(player.VitalRec.X - 100, player.VitalRec.Center.Y - 50, player.VitalRecWidth + 200, 100);
                groundRec = new Rectangle(player.VitalRec.X - 250, player.VitalRec.Center.Y - 75, player.VitalRecWidth + 500, 225);
            }
            else
            {
                attackRec = new Rectangle(player.VitalRec.X - 50, player.VitalRec.Center.Y - 50, player.VitalRecWidth + 100, 100);
                groundRec = new Rectangle(player.VitalRec.X - 50, player.VitalRec.Center.Y - 50, player.VitalRecWidth + 100, 200);
            }
                
        }

        public override void Update()
        {
            base.Update();

            if(animationLength > 0)
            {
                // Rebuilt each frame so the boxes track the player as it falls.
                SetRectangles();

                // Holds invincibility for the whole skill, renewing the short window set in Use.
                player.InvincibleTime = 10;

                // Windup frames are picked from descending counter values: above 16 gives frame 0,
                // 13-16 frame 1, 9-12 frame 2, and otherwise frame 3.
                if(animationLength > transformTime && landing == false)
                {
                    // This fires once in the windup, because every tier's transformTime is below
                    // 12.
                    if (animationLength == 12)
                        game.Camera.ShakeCamera(4, 8, false);

                    if (animationLength > 16)
                        moveFrame = 0;
                    else if (animationLength > 12)
                        moveFrame = 1;
                    else if (animationLength > 8)
                        moveFrame = 2;
                    else if (skillRank >= transformLevels[0] && animationLength < 4)
                        moveFrame = 4;
                    else
                        moveFrame = 3;

                    StayInAir();
                }
                else if(animationLength == transformTime - 1 && landing == false)
                {
                    if (skillRank >= transformLevels[1])
                        player.VelocityY += 30;
                    else if (skillRank >= transformLevels[0])
                        player.VelocityY += 25;
                    else
                        player.VelocityY += 22;
                }

                // On the push frame the counter is already below transformTime, so the falling
                // branch begins on that same frame.
                if(animationLength < transformTime || landing == true)
                {
                    if(landing == false)
                    {
                        if (skillRank >= transformLevels[0])
                            moveFrame = 4;
                        else
                            moveFrame = 3;

                        // Pinning the counter here keeps the skill in the falling branch however
                        // long the drop lasts.
                        animationLength = transformTime - 1;
                        timeInAir++;

                        if (skillRank >= transformLevels[1] && timeInAir % 5 == 0)
                            ClearObjectsAndEnemiesHit();

                        CheckFiniteCollisions(attackRec, damage, new Vector2(0, 5), 1, 1, true);

                        // A non-null CurrentPlat means the player has landed. The counter jumps to
                        // recoverTime + 1, so the recovery checks below start one step above the
                        // ground hit.
                        if(player.CurrentPlat != null)
                        {
                            player.AttackFloating = false;
                            Sound.PlaySoundEventForPlayer("sinking_feeling_land");
                            landing = true;
                            animationLength = recoverTime + 1;
                        }
                    }
                    else
                    {
                        // Recovery frames continue on from the falling frame, advancing on each
                        // counter value divisible by 3. At rank 1 (recoverTime 15) that happens at
                        // 15, 12, 9, 6 and 3, taking moveFrame from 3 to 8.
                        if (animationLength % 3 == 0)
                            moveFrame++;

                        if(animationLength == 3)
                        {
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(player.VitalRec.Center.X - 200, player.VitalRec.Center.Y - 150, 400, 400));
                        }

                        // Runs once per landing. The hit list is cleared first so enemies already
                        // struck by the fall can be hit again.
                        if(animationLength == recoverTime)
                        {
                            ClearObjectsAndEnemiesHit();

                            if (skillRank >= transformLevels[1])
                            {
                                CheckFiniteCollisions(groundRec, damage, new Vector2(15, 20), 2, 2, true, new RandomizedKnockbackRange() { minY = -22, maxY = -17 });
                                game.Camera.ShakeCamera(15, 20, false);

                                // Starts the lightning as two 250 x 150 boxes at the left and
                                // right ends of groundRec, 50 px below its top.
                                lightningTime = 40;

                                lightningRec1 = new Rectangle(groundRec.X, groundRec.Y + 50, 250, 150);
                                lightningRec2 = new Rectangle(groundRec.X + groundRec.Width - 250, groundRec.Y + 50, 250, 150);
                            }
                            else if(skillRank >= transformLevels[0])
                            {
                                CheckFiniteCollisions(groundRec, damage, new Vector2(10, 15), 2, 2, true, new RandomizedKnockbackRange() { minY = -19, maxY = -15 });
                                game.Camera.ShakeCamera(15, 16, false);
                            }
                            else
                            {
                                CheckFiniteCollisions(groundRec, damage, new Vector2(10, 15), 2, 2, true, new RandomizedKnockbackRange() { minY = -10, maxY = -5 });
                                game.Camera.ShakeCamera(10, 13, false);
                            }
                            
                        }
                    }
                    
                }

            }
            
            

            // Called outside the animationLength check so the lightning keeps moving after the
            // dive ends.
            UpdateLightning();

            // Once the counter drops below zero the dive is over; clearing justPressed lets Use
            // start another dive.
            if(animationLength < 0)
            {
                if(justPressed == true)
                {
                    player.AttackFalling = false;
                    moveFrame = 0;
                    justPressed = false;
                }
            }

            // Blocks use while cooling down or while standing on a platform, which keeps the skill
            // airborne-only.
            if(currentCooldown > 0 || player.CurrentPlat != null)
            {
                canUse = false;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Each tier's sprite is drawn centred on the player's centre, shifted down by 90, 55
            // or 25 px, and mirrored when the player faces left.
            if(animationLength > 0)
            {
                Rectangle sourceRec = GetSourceRec();
                Vector2 offset = new Vector2(0, 90);

                if (skillRank >= transformLevels[1])
                {
                    offset.Y = 25;
                    s.Draw(rankThreeSprite, player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, sourceRec.Size.ToVector2() * 0.50f, 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else if (skillRank >= transformLevels[0])
                {
                    offset.Y = 55;
                    s.Draw(rankTwoSprite, player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, sourceRec.Size.ToVector2() * 0.50f, 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, sourceRec.Size.ToVector2() * 0.50f, 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }

            // Drawn outside the animationLength check, like UpdateLightning, so the lightning
            // stays visible after the dive ends.
            DrawLightning(s);
        }

        public void DrawLightning(SpriteBatch s)
        {
            if (skillRank >= transformLevels[1] && lightningTime > 0)
            {
                Vector2 offsetRight = new Vector2(-165, -5);
                Vector2 offsetLeft = new Vector2(-20, -5);

                // Picks one of four columns from the timer: (int)(lightningTime / 13f) runs from 3
                // down to 0, so 39-40 give column 0, 26-38 column 1, 13-25 column 2 and 1-12
                // column 3.
                Rectangle sourceRec = new Rectangle(1061 + (3 - (int)(lightningTime / 13f)) * 431, 1318, 431, 141);

                // The left box is drawn mirrored, so the two bolts appear as mirror images.
                s.Draw(rankThreeSprite, lightningRec1.Location.ToVector2() + offsetLeft, sourceRec, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.FlipHorizontally, 0.0f);
                s.Draw(rankThreeSprite, lightningRec2.Location.ToVector2() + offsetRight, sourceRec, Color.White, 0.0f, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);

            }
        }

        public void UpdateLightning()
        {
            if (skillRank >= transformLevels[1] && lightningTime > 0)
            {
                // Each tick both boxes move 20 px further apart.
                lightningTime--;
                lightningRec1.X -= 20;
                lightningRec2.X += 20;

                // Expired boxes reset to empty. Before that, hits land on ticks 32, 24, 16 and 8,
                // giving four hits per box at 65% damage; at rank 6 that is 2.5 * 0.65 = 1.625 per
                // hit.
                if(lightningTime <= 0)
                {
                    lightningRec1 = new Rectangle();
                    lightningRec2 = new Rectangle();
                }
                else if(lightningTime % 8 == 0)
                {
                    CheckCollisions(lightningRec1, damage * 0.65f, new Vector2(5, -3), 2, 2);
                    CheckCollisions(lightningRec2, damage * 0.65f, new Vector2(5, -3), 2, 2);
                }
            }
        }

        /// <summary>
        /// Keeps the lightning advancing on this path with the same timer used by Update.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            UpdateLightning();
        }
    }
}
