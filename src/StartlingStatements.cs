/*
 * Runs a lightning-summoning skill on a countdown held in animationLength. Use sets length,
 * cooldown and invincibility by rank, and Update advances a looping cast animation, strikes a tall
 * column over the player every 12 ticks and shakes the camera. At rank 3 and above Use also arms
 * castTime. SummonOtherLightning counts castTime down to spawn SS4LightningBolt objects
 * alternately left and right of the column. Both update paths advance and prune the bolt list, and
 * both draw paths render it, so spawned bolts finish after the cast ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class StartlingStatements : Skill
    {
        int lightningAmount;
        /// <summary>
        /// Ticks left in which side bolts can spawn. It is set to 120 only at rank 3 and up, so
        /// lower ranks spawn no side bolts.
        /// </summary>
        int castTime;

        /// <summary>
        /// Bolts spawned beside the player; each is removed once its Dead flag is set.
        /// </summary>
        List<SS4LightningBolt> lightningBolts;
        /// <summary>
        /// The column struck by the main cast, also used to place the side bolts.
        /// </summary>
        Rectangle attackRec;


        public StartlingStatements(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            damage = 1.2f;
            experience = 0;
            skillRank = 1;
            name = "Startling Statements";
            canUse = true;
            description = "Summon an enormous lightning strike from the sky.";
            fullCooldown = 700;
            animationLength = 0;
            lightningAmount = 3;
            costToBuy = 1;
            hitPauseTime = 1;
            
            skillBarColor = new Color(52, 135, 214);

            skillType = AttackType.AttackTypes.Lightning;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            statusEffect = StatusEffect.Stun;
            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Stun);

            statusEffectChance = 10;

            // Ranks 1-2 use the base sprite, ranks 3-4 use rankTwoSprite, and rank 5 and up use
            // rankThreeSprite.
            transformLevels = new int[2] { 3, 5 };

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            numberOfHits = lightningAmount;
            statusEffectChance = 10;
            statusEffectTime = 120;
            nextRankOfSkill = Clone();

            lightningBolts = new List<SS4LightningBolt>();

        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);

            switch (skillRank)
            {
                case 2:
                    damage = 1.3f;
                    lightningAmount = 3;
                    experience = 0;
                    break;
                case 3:
                    damage = 1.4f;
                    lightningAmount = 4;
                    experience = 0;
                    break;
                case 4:
                    damage = 1.5f;
                    lightningAmount = 4;
                    experience = 0;
                    break;
                case 5:
                    damage = 1.6f;
                    lightningAmount = 5;
                    experience = 0;
                    break;
                case 6:
                    damage = 1.8f;
                    lightningAmount = 5;
                    experience = 0;
                    break;
                case 7:
                    damage = 2f;
                    lightningAmount = 5;
                    experience = 0;
                    break;
            }

            numberOfHits = lightningAmount;
            SetExperienceToLevel();
            // Stun chance and duration are reassigned after each level up, so every rank keeps 10
            // and 120.
            statusEffectChance = 10;
            statusEffectTime = 120;
        }

        /// <summary>
        /// The middle tier's sheet is laid out differently: frames 0-1 come from the last two cells
        /// of the second row, frames 2-7 from the first row, and frames 8 and up from the second
        /// row again. The other tiers read a plain 6-wide grid, so moveFrame 9 gives x = 2004, y =
        /// 914.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (skillRank >= transformLevels[0] && skillRank < transformLevels[1])
            {
                if (moveFrame < 2)
                    return new Rectangle(2672 + 668 * moveFrame, 914, 668, 914);
                else if (moveFrame < 8)
                    return new Rectangle(668 * ((moveFrame - 2) % 6), 0, 668, 914);
                else
                    return new Rectangle(668 * ((moveFrame - 8) % 6), 914, 668, 914);
            }
            else
                return new Rectangle(668 * (moveFrame % 6), 914 * (moveFrame / 6), 668, 914);
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            if(justPressed == false)
            {
                justPressed = true;

                currentCooldown = fullCooldown;
                useKey = key;
                SetRectangles();
                // With Update's below-zero test, a delay of 5 advances the animation one frame
                // every sixth tick.
                frameDelay = 5;
                moveFrame = 0;

                // Ranks 3 and up get a 120-tick cast and arm castTime for side bolts; ranks 1-2
                // get 80 ticks and leave castTime unchanged.
                if (skillRank >= transformLevels[1])
                {
                    animationLength = 120;
                    castTime = 120;
                    Sound.WwiseSetPlayerSwitch("startling_statements", "lvl3");
                }
                else if(skillRank >= transformLevels[0])
                {
                    animationLength = 120;
                    castTime = 120;
                    Sound.WwiseSetPlayerSwitch("startling_statements", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("startling_statements", "lvl1");
                    animationLength = 80;
                }

                PlayRandomUseSound();

                // Invincibility lasts 10 ticks beyond the cast.
                player.Invincible(animationLength + 10);
            }
            
        }


        /// <summary>
        /// Sets the knockback's horizontal sign so hit enemies are pushed toward the player. With
        /// the player's centre at x 500 and an enemy's left edge at 600, knockback (7, 4) becomes
        /// (-7, 4). When the two values are equal the knockback is returned unchanged.
        /// </summary>
        public override Vector2 SetKnockback(Vector2 knockback, Rectangle enemyVitalRec, Rectangle? attackRec = null)
        {
            {
                Vector2 knockbackToSet = knockback;

                if (player.VitalRec.Center.X < enemyVitalRec.X)
                {
                    knockbackToSet.X = -Math.Abs(knockback.X);
                }
                else if (player.VitalRec.Center.X > enemyVitalRec.X)
                {
                    knockbackToSet.X = Math.Abs(knockback.X);
                }
                return knockbackToSet;
            }
        }

        /// <summary>
        /// The column runs from 500 px above the top of the player's vital rectangle down to its
        /// bottom, widened by 100 px on each side, or by 150 px at ranks 1-2.
        /// </summary>
        public void SetRectangles()
        {
            if (skillRank >= transformLevels[1])
            {
                attackRec = new Rectangle(player.VitalRec.X - 100, player.VitalRec.Y - 500, player.VitalRecWidth + 200, 500 + player.VitalRecHeight);
            }
            else if(skillRank >= transformLevels[0])
            {
                attackRec = new Rectangle(player.VitalRec.X - 100, player.VitalRec.Y - 500, player.VitalRecWidth + 200, 500 + player.VitalRecHeight);
            }
            else
            {
                attackRec = new Rectangle(player.VitalRec.X - 150, player.VitalRec.Y - 500, player.VitalRecWidth + 300, 500 + player.VitalRecHeight);
            }
                
        }

        public override void Update()
        {
            base.Update();

            StayInAir();

            // At counter 15 the animation jumps to frame 8 to play the closing frames.
            if(animationLength == 15)
            {
                frameDelay = 5;
                moveFrame = 8;
            }

            if(animationLength > 0)
            {
                frameDelay--;

                if(frameDelay < 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                    // While more than 15 ticks remain, frames past 7 wrap back to 4, so frames 4-7
                    // loop.
                    if (moveFrame > 7 && animationLength > 15)
                        moveFrame = 4;
                }
            }

            // Strikes only while the counter is between 109 and 6. With the % 12 test, a 120-tick
            // cast hits 9 times (108 down to 12) and an 80-tick cast hits 6 times (72 down to 12).
            if(animationLength > 5 && animationLength < 110)
            {
                // Recomputed each tick so the column follows the player.
                SetRectangles();

                if (animationLength % 12 == 0)
                    CheckCollisions(attackRec, damage, new Vector2(0, 0), 1, 1, new RandomizedKnockbackRange() { minX = 5, maxX = 10, minY = 3, maxY = 8 });

                if (skillRank >= transformLevels[1])
                    game.Camera.ShakeCamera(5, 4, false);
                else if (skillRank >= transformLevels[0])
                    game.Camera.ShakeCamera(5, 4, false);
                else
                    game.Camera.ShakeCamera(5, 4, false);
            }

            // Runs every tick and does nothing once castTime reaches 0.
            SummonOtherLightning();

            // Clearing justPressed after the counter drops below zero lets Use start the next
            // cast.
            if(animationLength < 0)
            {
                if(justPressed == true)
                {
                    justPressed = false;
                }
            }

            if(currentCooldown > 0)
            {
                canUse = false;
            }

            // Stepping i back after RemoveAt stops the following bolt, which shifts into slot i,
            // from being skipped.
            for (int i = 0; i < lightningBolts.Count; i++)
            {
                lightningBolts[i].Update();

                if (lightningBolts[i].Dead == true)
                {
                    lightningBolts.RemoveAt(i);
                    i--;
                }

            }
        }

        public void SummonOtherLightning()
        {
            if (castTime > 0)
            {
                castTime--;

                // Spawn periods in ticks: 24 at rank 5 and up, 30 at ranks 3-4.
                int number = 8;
                int number2 = 8;
                if (skillRank >= transformLevels[1])
                {
                    number = 24;
                    number2 = 24;
                }
                else if(skillRank >= transformLevels[0])
                {
                    number = 30;
                    number2 = 30;
                }

                // Left bolts spawn when castTime is a multiple of the period, and right bolts half
                // a period later, so the sides alternate. With a period of 24, left bolts spawn at
                // 96, 72, 48, 24 and 0, and right bolts at 108, 84, 60, 36 and 12.
                if (castTime % (number) == 0)
                {
                    // A left bolt is 120 px wide, with its right edge 0 to 299 px left of the
                    // column. It spans from 200 px above the player's vital rectangle down to its
                    // bottom.
                    lightningBolts.Add(new SS4LightningBolt(new Rectangle(attackRec.X - Game1.randomNumberGen.Next(0, 300) - 120, player.VitalRec.Y - 200, 120, player.VitalRecHeight + 200), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, statusEffectTime, (int)statusEffectChance, this));
                    game.Camera.ShakeCamera(3, 6, false);
                }
                    

                if ((castTime + number2 / 2) % (number2) == 0)
                {
                    // A right bolt's left edge sits 0 to 299 px right of the column.
                    lightningBolts.Add(new SS4LightningBolt(new Rectangle(attackRec.X + attackRec.Width + Game1.randomNumberGen.Next(0, 300), player.VitalRec.Y - 200, 120, player.VitalRecHeight + 200), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, statusEffectTime, (int)statusEffectChance, this));
                    game.Camera.ShakeCamera(3, 6, false);
                }
                    
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if(animationLength > 0)
            {
                // The 668-wide frame's top-left is placed 334 px left of the player's centre,
                // which centres it horizontally, and 715 px above it.
                if(skillRank >= transformLevels[1])
                    s.Draw(rankThreeSprite, player.Rec.Center.ToVector2() + new Vector2(-334, -715), GetSourceRec(), Color.White, 0, new Vector2(0, 0), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else if(skillRank >= transformLevels[0])
                    s.Draw(rankTwoSprite, player.Rec.Center.ToVector2() + new Vector2(-334, -715), GetSourceRec(), Color.White, 0, new Vector2(0, 0), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2() + new Vector2(-334, -715), GetSourceRec(), Color.White, 0, new Vector2(0, 0), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }

            // Bolts are drawn whatever the counter is, so they finish after the cast animation
            // ends.
            foreach (SS4LightningBolt s2 in lightningBolts)
            {
                s2.Draw(s);
            }
        }

        /// <summary>
        /// Only the bolts are drawn on this path.
        /// </summary>
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);

            foreach (SS4LightningBolt s2 in lightningBolts)
            {
                s2.Draw(s);
            }
        }

        /// <summary>
        /// Keeps spawning, updating and pruning bolts on this path, the same way Update does.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            SummonOtherLightning();

            for (int i = 0; i < lightningBolts.Count; i++)
            {
                lightningBolts[i].Update();

                if (lightningBolts[i].Dead == true)
                {
                    lightningBolts.RemoveAt(i);
                    i--;
                }

            }
        }
    }
}
