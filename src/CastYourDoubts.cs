/*
 * Throws poison knives in two timed volleys per cast, one for each side, with two or three knives
 * per side depending on rank. Use sets the cooldown, starts a 25-step countdown, picks the sound
 * tier and records the facing as rightSideFirst. Update maps the countdown to frames 0 to 5, then
 * plays tail frames 6 to 9 on a slower timer. On every step it also calls SetRectangles, which
 * adds a knife whenever the countdown equals one of six fixed values. The shots list owns the live
 * knives: Update and UpdateWhileSecondSet advance them and drop dead ones, and LeaveMap empties
 * the list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class CastYourDoubts : Skill
    {
        /// <summary>
        /// Grows by one knife per spawn and shrinks as knives report Dead, so its length is the
        /// number of knives in flight.
        /// </summary>
        private List<SkillProjectile> shots;
        /// <summary>
        /// Facing captured at Use; it decides which side's volley gets the early countdown values.
        /// </summary>
        private bool rightSideFirst;
        /// <summary>
        /// shotSpeed is handed to each knife as 30 or -30.
        /// </summary>
        private int shotSpeed, phase;
        private int pierceAmount;
        /// <summary>
        /// Scratch values rebuilt before each angled knife is created.
        /// </summary>
        private Vector2 shotVel;
        private float shotRotation;
        /// <summary>
        /// Lifetime handed to every knife.
        /// </summary>
        private int timeOnScreen = 25;
        private int maxPerSide = 3;
        public CastYourDoubts(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            damage = 1.5f;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Cast Your Doubts";
            canUse = true;
            description = "Toss sharp, poisonous knives in multiple directions.";
            fullCooldown = 120;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();
            skillBarColor = new Color(255, 0, 255);
            shotSpeed = 30;
            pierceAmount = 4;
            
            skillType = AttackType.AttackTypes.Cut;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Great;

            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Poison);

            statusEffectTime = 800;
            statusEffectChance = 30.0f;
            statusEffect = StatusEffect.Poison;
            // Handed to each knife along with the poison chance and time.
            poisonDamageMultiplier = 0.25f;
            transformLevels = new int[2] { 3, 6 };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = (Skill)Clone();
            // Rank 1 and 2 throw two knives per side, so numberOfHits is 4. From rank 3,
            // ApplyLevelUp sets maxPerSide to 3 and numberOfHits to 6.
            maxPerSide = 2;
            cancelEarlyTimer = 2;

            numberOfHits = maxPerSide * 2;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Ranks outside 2 to 7 keep their previous stats. numberOfHits is recomputed below for
            // every rank, e.g. 3 × 2 = 6 from rank 3.
            switch (skillRank)
            {
                case 2:
                    damage = 1.6f;
                    experience = 0;
                    break;
                case 3:
                    damage = 1.6f;
                    experience = 0;
                    maxPerSide = 3;
                    break;
                case 4:
                    damage = 1.7f;
                    experience = 0;
                    statusEffectChance = 40.0f;
                    maxPerSide = 3;
                    break;
                case 5:
                    damage = 1.8f;
                    experience = 0;
                    maxPerSide = 3;
                    break;
                case 6:
                    damage = 1.9f;
                    experience = 0;
                    poisonDamageMultiplier = 0.3f;
                    statusEffectChance = 50;
                    maxPerSide = 3;
                    break;
                case 7:
                    damage = 2.0f;
                    experience = 0;
                    poisonDamageMultiplier = 0.3f;
                    maxPerSide = 3;
                    break;
            }
            numberOfHits = maxPerSide * 2;

            SetExperienceToLevel();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
            // Only removes knives in flight from the list; no knife gets any other cleanup.
            shots.Clear();
        }

        public override void StopSkill()
        {
            base.StopSkill();
            
        }

        public override Rectangle GetSourceRec()
        {
            // Frames 0 to 6 read the top row, and frames 7 and up wrap to the row at y 398. E.g.
            // moveFrame 8 reads x 530, y 398.
            if (moveFrame < 7)
            {
                return new Rectangle(530 * moveFrame, 0, 530, 398);
            }
            else
            {
                return new Rectangle(530 * (moveFrame - 7), 398, 530, 398);
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed blocks a second cast until Update clears it once the countdown goes
            // negative. The Wwise switch uses the same rank thresholds as the knife art, so ranks
            // 3 to 5 play lvl2.
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 25;
                moveFrame = 0;
                frameDelay = 5;
                useKey = key;

                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("cast_your_doubts", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("cast_your_doubts", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("cast_your_doubts", "lvl3");
                }

                PlayRandomUseSound();
                // Captured once, so turning during the cast does not change the spawn schedule.
                rightSideFirst = player.FacingRight;
            }
        }

        public void SetRectangles()
        {
            Rectangle damageRec;
            // The rank tier picks the source row at x 3710, with rows 58 pixels apart, matching
            // the 123 by 58 knife size.
            if (skillRank < transformLevels[0])
            {
                damageRec = new Rectangle(3710, 0, 123, 58);
            }
            else if (skillRank < transformLevels[1])
            {
                damageRec = new Rectangle(3710, 58, 123, 58);
            }
            else
            {
                damageRec = new Rectangle(3710, 116, 123, 58);
            }
            Point size = new Point(123, 58);
            // Reads rightSideFirst, not the current facing: true for knives spawned above 12 when
            // facing right at Use, or at 12 and below when facing left at Use.
            bool right = (animationLength > 12 && rightSideFirst) || (animationLength <= 12 && !rightSideFirst);
            // Each branch fires when the countdown equals one value, and rightSideFirst mirrors
            // the schedule. Facing right at Use, the knives at x offsets 234, 267 and 266 come at
            // 23, 20 and 17, and those at 180, 151 and 159 come at 12, 9 and 6. Facing left, the
            // two groups swap timing, so the knife at offset 159 leads at 23.
            if ((animationLength == 23 && rightSideFirst) || (animationLength == 6 && !rightSideFirst))
            {
                // The rotation is in radians, about 15.3 degrees. The velocity is its unit vector
                // (cos, sin), roughly (0.965, 0.263), and shotSpeed supplies the magnitude.
                shotRotation = 0.26633725f;
                shotVel = new Vector2((float)(1 * Math.Cos((double)shotRotation)), (float)(1 * Math.Sin((double)shotRotation)));
                shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 234, player.RecY + 263), size), timeOnScreen, shotVel, shotRotation, damage, new Vector2(5, -5), 1, 1, 1, shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier});
            }
            else if ((animationLength == 20 && rightSideFirst) || (animationLength == 9 && !rightSideFirst))
            {
                // The middle knife of each side needs maxPerSide 3, reached at rank 3. It has a
                // flat direction and rotation 0.
                if (maxPerSide == 3)
                    shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 267, player.RecY + 231), size), timeOnScreen, new Vector2(1, 0), 0, damage, new Vector2(5, -5), 1, 1, 1, shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier });
            }
            else if ((animationLength == 17 && rightSideFirst) || (animationLength == 12 && !rightSideFirst))
            {
                // -0.2269 radians is -13 degrees, tilted opposite to the first knife.
                shotRotation = -0.2268928f;
                shotVel = new Vector2((float)(1 * Math.Cos((double)shotRotation)), (float)(1 * Math.Sin((double)shotRotation)));
                shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 266, player.RecY + 207), size), timeOnScreen, shotVel, shotRotation, damage, new Vector2(5, -5), 1, 1, 1, shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier });
            }
            else if ((animationLength == 12 && rightSideFirst) || (animationLength == 17 && !rightSideFirst))
            {
                // Unlike the first side, this knife passes -shotSpeed; the horizontal knife of
                // this side instead uses velocity (-1, 0) with positive speed. 0.2269 radians
                // gives a velocity of about (0.974, 0.225).
                shotRotation = 0.2268928f;
                shotVel = new Vector2((float)(1 * Math.Cos((double)shotRotation)), (float)(1 * Math.Sin((double)shotRotation)));
                shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 180, player.RecY + 191), size), timeOnScreen, shotVel, shotRotation, damage, new Vector2(5, -5), 1, 1, 1, -shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier });
            }
            else if ((animationLength == 9 && rightSideFirst) || (animationLength == 20 && !rightSideFirst))
            {
                if (maxPerSide == 3)
                    shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 151, player.RecY + 225), size), timeOnScreen, new Vector2(-1, 0), 0, damage, new Vector2(5, -5), 1, 1, 1, shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier });
            }
            else if ((animationLength == 6 && rightSideFirst) || (animationLength == 23 && !rightSideFirst))
            {
                // -0.192 radians is -11 degrees.
                shotRotation = -0.19198622f;
                shotVel = new Vector2((float)(1 * Math.Cos((double)shotRotation)), (float)(1 * Math.Sin((double)shotRotation)));
                shots.Add(new SkillProjectile(ShotTexture(), new Rectangle(new Point(player.RecX + 159, player.RecY + 290), size), timeOnScreen, shotVel, shotRotation, damage, new Vector2(5, -5), 1, 1, 1, -shotSpeed, game, true, pierceAmount, damageRec, right, skillType, rangedOrMelee, bankName + "_hit", damageToObjects, name, player, this) { statusEffect = StatusEffect.Poison, statusEffectChance = statusEffectChance, statusEffectTime = statusEffectTime, poisonDamageMultiplier = poisonDamageMultiplier });
            }
        }

        public Texture2D ShotTexture()
        {
            // Same tiers as the animation: rank 6 or more uses rankThreeSprite, rank 3 to 5 uses
            // rankTwoSprite, and lower ranks use the base sheet.
            if (skillRank >= transformLevels[1])
            {
                return rankThreeSprite;
            }
            else if (skillRank >= transformLevels[0])
            {
                return rankTwoSprite;
            }
            return Game1.skillAnimations[drawName];
        }
        public override void Update()
        {
            base.Update();
            // Countdown values 25 down to 2 map to frames 0 to 5, about four steps each. Whenever
            // the countdown reads 1, it is pushed back to 2 and frameDelay advances the tail
            // frames instead, one frame each time it reaches 4, until moveFrame hits 10 and the
            // countdown is set to 0.
            if (animationLength > 0)
            {
                player.MoveDuringAttackJump();
                if (animationLength > 20)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 16)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 12)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 8)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 4)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 1)
                {
                    moveFrame = 5;
                }
                else
                {
                    animationLength = 2;
                    frameDelay++;
                    if (frameDelay >= 4)
                    {
                        frameDelay = 0;
                        moveFrame++;
                    }
                    if (moveFrame >= 10)
                    {
                        animationLength = 0;
                    }
                }
            }
            // Called on every step, not only while animating, because it only spawns a knife on
            // exact countdown values.
            SetRectangles();

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }

            // This only blocks use; nothing here sets canUse back to true.
            if (currentCooldown > 0)
            {
                canUse = false;
            }

            // RemoveAt followed by l-- keeps the index on the knife that slid into the removed
            // slot, so no knife misses its update.
            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Update();
                if (shots[l].Dead)
                {
                    shots.RemoveAt(l);
                    l--;
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (animationLength > 0)
            {
                // The body animation follows the same rank tiers as ShotTexture and is mirrored
                // when facing left.
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0.0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0.0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0.0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0.0f);
                }
            }
            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Draw(s);
            }
        }

        public override void UpdateWhileSecondSet()
        {
            // Knives already thrown keep flying and are pruned while the skill sits in the second
            // set.
            base.UpdateWhileSecondSet();
            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Update();
                if (shots[l].Dead)
                {
                    shots.RemoveAt(l);
                    l--;
                }
            }
        }

        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);

            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Draw(s);
            }
        }
    }
}
