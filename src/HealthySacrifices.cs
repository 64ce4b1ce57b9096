/*
 * Implements a health-costing ranged skill whose stats, sprite and sound tier change with rank.
 * Use starts a 24-frame animation and cooldown, and Update spawns orb volleys through
 * SetRectangles on the frames where animationLength equals 22, 21 or 20. Each volley first runs
 * DetermineNumberOfShots, which turns the player's max health and the rank into a health cost and
 * a shot count. It charges that cost only on the pass where animationLength is 22. ApplyLevelUp
 * rewrites the per-rank stats and recomputes the shot count, and Draw picks a sprite tier by rank
 * and always draws the live orbs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace CynoNix
{
	public class HealthySacrifices : Skill
    {
        /// <summary>
        /// Upper and lower bounds that the computed shot count is clamped to; ranks 3 and 6 change
        /// them.
        /// </summary>
        private int maxShot;
        private int minShot;
        /// <summary>
        /// Health cost of one cast, rebuilt from max health on every DetermineNumberOfShots call,
        /// so the 1.2 and 1.4 multipliers never compound.
        /// </summary>
        private int healthToRemove;
        private bool castUnpaid;
        private int numShots;
        private int pierceAmount;
        private int damageToObjectsShot;

        /// <summary>
        /// Speed and lifetime handed unchanged to every spawned HealthOrbShot.
        /// </summary>
        private int shotSpeed = 35;
        private int timeOneScreen = 12;

        public HealthySacrifices(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            damage = 0.43f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Healthy Sacrifices";
            canUse = true;
            description = "Sacrifice some of your health to deal serious damage to your enemies.";
            fullCooldown = 120;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();
            skillBarColor = new Color(241, 107, 76);
            maxShot = 10;
            minShot = 3;
            // Ranks at which the skill moves to its second and third tier, changing the shot
            // divisor, sound switch and sprite.
            transformLevels = new[] { 3, 6 };
            damageToObjects = 0;
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Strategic);

            SetPlayerLevelRequirements();
            SetExperienceToLevel();

            nextRankOfSkill = Clone();
        }
        
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                // Cases set every stat explicitly, so ranks like 4 repeat values from rank 3
                // rather than relying on earlier ones.
                case 2:
                    damage = 0.46f;
                    experience = 0;
                    break;
                case 3:
                    damage = .46f;
                    experience = 0;
                    fullCooldown = 90;
                    maxShot = 8;
                    minShot = 4;
                    break;
                case 4:
                    damage = .49f;
                    experience = 0;
                    fullCooldown = 90;
                    minShot = 4;
                    maxShot = 8;
                    break;
                case 5:
                    damage = .52f;
                    experience = 0;
                    fullCooldown = 60;
                    minShot = 4;
                    maxShot = 8;
                    break;
                case 6:
                    damage = .52f;
                    experience = 0;
                    fullCooldown = 60;
                    minShot = 5;
                    maxShot = 9;
                    break;
                case 7:
                    damage = .55f;
                    fullCooldown = 40;
                    minShot = 5;
                    maxShot = 9;
                    experience = 0;
                    break;
            }
            description = "Sacrifice some of your health to deal serious damage to your enemies";

            SetExperienceToLevel();
            // Recomputed because the rank, and with it the divisor and clamp bounds, has just
            // changed.
            DetermineNumberOfShots();
        }

        public override Rectangle GetSourceRec()
        {
            // Frames are 531x398 cells laid side by side, so moveFrame 2 selects x = 1062.
            return new Rectangle(moveFrame * 531, 0, 531, 398);
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed blocks a restart until Update clears it after the animation ends.
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 24;
                moveFrame = 0;
                useKey = key;

                // Ranks 1-2 use lvl1, ranks 3-5 use lvl2, and rank 6 and above use lvl3.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("healthy_sacrifices", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("healthy_sacrifices", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("healthy_sacrifices", "lvl3");
                }
                PlayRandomUseSound();
            }
        }

        public void DetermineNumberOfShots()
        {
            // Cost is 5.5% of max health; the shot count is that cost divided by 20, 18 or 16
            // depending on the tier, so higher tiers get more shots for the same cost. Example at
            // rank 1 with 3000 max health: cost 165, 165/20 = 8.25 rounds to 8 shots, 8 > 5 so
            // cost becomes 198, 8 lies within 3..10, and numberOfHits is 24.
            healthToRemove = (int)(player.totalMaxHealth * 0.055f);
            numShots = (int)(Math.Round(healthToRemove / 20f));


            if (skillRank >= transformLevels[1])
            {
                numShots = (int)(Math.Round(healthToRemove / 16f));
            }
            else if (skillRank >= transformLevels[0])
            {
                numShots = (int)(Math.Round(healthToRemove / 18f));
            }

            numShots = (int)Math.Round((double)numShots);
            // The surcharge is chosen from the count before clamping, so a count later cut to
            // maxShot still pays the 1.4 rate.
            if (numShots > 8)
            {
                healthToRemove = (int)(healthToRemove * 1.4f);
            }
            else if (numShots > 5)
            {
                healthToRemove = (int)(healthToRemove * 1.2f);
            }

            // Only the pass where animationLength is 22 charges health, so the volleys at 21 and
            // 20 reuse the count without paying again.
            if (animationLength == 22) 
            {
                castUnpaid = false;
                // The player must have strictly more health than the cost. Otherwise nothing is
                // taken and numShots is set to 1, which the clamp below then lifts to minShot.
                if (player.Health > healthToRemove)
                {
                    // In the igf demo state, the cost is halved and damage is forced to .46 before
                    // health is taken.
                    if (game.demoState == Game1.DemoState.igf)
                    {
                        healthToRemove = (int)(healthToRemove * .5);
                        damage = .46f;
                    }
                    player.Health -= healthToRemove;
                }
                else
                {
                    numShots = 1;
                    castUnpaid = true;
                }
            }
            else if (castUnpaid && (animationLength == 21 || animationLength == 20))
            {
                numShots = 1;
            }


            if (numShots < minShot)
            {
                numShots = minShot;
            }

            if (numShots > maxShot)
            {
                numShots = maxShot;
            }
            // Each shot is allowed three hits.
            numberOfHits = numShots * 3;
        }



        public void SetRectangles()
        {
            DetermineNumberOfShots();

            damageToObjectsShot = 0;
            if (player.FacingRight)
            {
                // Each volley spawns about two thirds of numShots, truncated; 8 shots give
                // (int)5.36 = 5 orbs per volley.
                for (int i = 0; i < (int)(numShots * 0.67f); i++)
                {

                    // Vertical direction ranges from -0.40 to 0.40 and the x jitter from -40 to
                    // -1, since Next's upper bound is exclusive.
                    float randomSpeed = Game1.randomNumberGen.Next(-40, 41) / 100f;
                    int randomXOffSet = Game1.randomNumberGen.Next(-40, 00);
                    // Orbs 0, 3, 6 and so on carry 1 damage to objects, and the rest carry 0.
                    if (i % 3 == 0)
                    {
                        damageToObjectsShot = 1;
                    }
                    else
                    {
                        damageToObjectsShot = 0;
                    }
                    shots.Add(new HealthOrbShot(Game1.healthDrop, new Rectangle(
                        player.VitalRecX + player.VitalRecWidth + 40 + randomXOffSet,
                        player.VitalRecY + 100 + (int)(randomSpeed / 2f),
                        (int)(Game1.healthDrop.Width * 0.35f), (int)(Game1.healthDrop.Height * 0.35f)),
                        timeOneScreen, new Vector2(1F, randomSpeed), 0F, damage, new Vector2(5, -5), 0, 1, 1,
                        shotSpeed, game, true, pierceAmount, new Rectangle(0, 0,
                            Game1.healthDrop.Width, Game1.healthDrop.Height), true,
                        skillType, rangedOrMelee, bankName + "_hit", damageToObjectsShot, name, player, this));
                }
            }
            else
            {
                for (int i = 0; i < (int)(numShots * 0.67f); i++)
                {
                    float randomSpeed = Game1.randomNumberGen.Next(-40, 41) / 100f;
                    // Facing left, orbs start 130 pixels left of the vital rectangle, with a
                    // jitter from 0 to 40 and a negative x direction.
                    int randomXOffSet = Game1.randomNumberGen.Next(-0, 41);
                    if (i % 3 == 0)
                    {
                        damageToObjectsShot = 1;
                    }
                    else
                    {
                        damageToObjectsShot = 0;
                    }
                    shots.Add(new HealthOrbShot(Game1.healthDrop, new Rectangle(
                        (player.VitalRecX - 130) + (randomXOffSet),
                        player.VitalRecY + 100 + (int)(randomSpeed / 2f),
                        (int)(Game1.healthDrop.Width * 0.35f), (int)(Game1.healthDrop.Height * 0.35f)),
                        timeOneScreen, new Vector2(-1F, randomSpeed), 0F, damage, new Vector2(5, -5), 0, 1, 1,
                        shotSpeed, game, true, pierceAmount, new Rectangle(0, 0,
                            Game1.healthDrop.Width, Game1.healthDrop.Height), false,
                            skillType, rangedOrMelee, bankName + "_hit", damageToObjectsShot, name, player, this));
                }
            }
        }

        public override void Update()
        {
            base.Update();
            // Refreshes the count when numberOfHits is 0 or 1, outside the charging frame unless
            // animationLength happens to be 22.
            if (numberOfHits == 0 || numberOfHits == 1)
            {
                DetermineNumberOfShots();
            }

            StayInAir();

            if (animationLength > 0)
            {
                // Pushes the player backward: facing right, VelocityX is -15 at moveFrame 0 and -9
                // at frame 1, and from frame 2 the override below sets it to 0.
                if (player.FacingRight)
                {
                    player.VelocityX = -15 + (moveFrame * 6);
                }
                else
                {
                    player.VelocityX = 15 - (moveFrame * 6);
                }
                if (moveFrame > 1)
                {
                    player.VelocityX = 0F;
                }
                // moveFrame advances each time animationLength is a multiple of 5, which drives
                // both this push and the sprite frame.
                if (animationLength % 5 == 0)
                {
                    moveFrame++;
                }
                // Three consecutive frames give up to three volleys per cast.
                if (animationLength == 22 || animationLength == 21
                    || animationLength == 20)
                {
                    SetRectangles();
                }
            }
            // Once the animation count goes negative, the cast ends, so the skill can be used
            // again and the push stops.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                player.VelocityX = 0;
            }
            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                // Rank 6 and above draw rankThreeSprite, ranks 3-5 draw rankTwoSprite, and lower
                // ranks draw the shared animation entry.
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0F, Vector2.Zero,
                        player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0F);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0F, Vector2.Zero,
                        player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0F);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0F, Vector2.Zero,
                        player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0F);
                }

            }
            // Orbs are drawn outside the animation check so they stay visible after the animation
            // finishes.
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }
    }
}
