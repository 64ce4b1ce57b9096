/*
 * Runs a melee whip attack that reaches forward, deals blunt damage and yanks enemies toward the
 * player, with a chance to stun. Use starts a 35-step animation and places a 100-by-100 hitbox
 * beside the player. Update then picks an animation frame from the remaining animationLength and,
 * on frames 1 and 2, pushes the hitbox outward and checks hits with a pull that grows with
 * distance. SetKnockback turns every hit's horizontal knockback back toward the player. Draw picks
 * one of three sprite sheets by rank and mirrors the frame to the player's facing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace CynoNix
{
   class LashOut : Skill
    {
        /// <summary>
        /// Hitbox of the whip tip, placed by Use and moved outward on each whip-frame update.
        /// </summary>
        Rectangle attackRec;
        /// <summary>
        /// Distance the hitbox has travelled since Use, which sets the strength of the pull.
        /// </summary>
        int attackOffset = 0;
        /// <summary>
        /// Pixels the hitbox moves per whip-frame update.
        /// </summary>
        int whipSpeed = 55;
        public LashOut(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            damage = 1.5f;
            experience = 0;
            skillRank = 1;
            name = "Lash Out";
            canUse = true;
            description = "Whip your enemies into shape with this hip new ability! Enemies hit fly toward you, too.";

            fullCooldown = 180;
            hitPauseTime = 1;
            costToBuy = 1;

            skillBarColor = new Color(61, 255, 255);
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillType = AttackType.AttackTypes.Blunt;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Strategic);
            skillTags.Add(SkillTag.Stun);

            // Rank thresholds for the stronger visuals and sounds: ranks 1 to 2 use the base look,
            // 3 to 5 the second and 6 or higher the third.
            transformLevels = new int[2];
            transformLevels[0] = 3;
            transformLevels[1] = 6;

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();

            maxHit = 0;
            cancelEarlyTimer = 5;

            statusEffect = StatusEffect.Stun;
            statusEffectChance = 10;
            statusEffectTime = 120;
        }

        /// <summary>
        /// Sets damage, stun chance and stun length for the new rank and clears experience before
        /// SetExperienceToLevel recomputes the goal. Ranks outside 2 to 7 leave the stats
        /// unchanged.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    damage = 1.65f;
                    experience = 0;
                    statusEffectChance = 10;
                    statusEffectTime = 120;
                    break;
                case 3:
                    damage = 1.8f;
                    experience = 0;
                    statusEffectChance = 20;
                    statusEffectTime = 120;
                    break;
                case 4:
                    damage = 1.95f;
                    experience = 0;
                    statusEffectTime = 150;
                    statusEffectChance = 20;
                    break;
                case 5:
                    damage = 2.1f;
                    experience = 0;
                    statusEffectChance = 20;
                    statusEffectTime = 150;
                    break;
                case 6:
                    damage = 2.25f;
                    experience = 0;
                    statusEffectChance = 33;
                    statusEffectTime = 150;
                    break;
                case 7:
                    damage = 2.5f;
                    experience = 0;
                    statusEffectTime = 180;
                    statusEffectChance = 33;
                    break;
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// The justPressed guard keeps a repeated call during the animation from restarting it; the
        /// flag only clears in Update once animationLength drops below zero.
        /// </summary>
        public override void Use(Game1 g, Microsoft.Xna.Framework.Input.Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 35;
                useKey = key;
                hitThisTime = 0;
                moveFrame = 0;
                attackOffset = 0;
                ClearObjectsAndEnemiesHit();

                // Picks the sound variant with the same rank bands as Draw, before the use sound
                // plays.
                if (skillRank < transformLevels[0])
                    Sound.WwiseSetPlayerSwitch("lash_out", "lvl1");
                else if (skillRank < transformLevels[1])
                    Sound.WwiseSetPlayerSwitch("lash_out", "lvl2");
                else
                    Sound.WwiseSetPlayerSwitch("lash_out", "lvl3");
                PlayRandomUseSound();

                // Facing right, the box starts at the right edge of the vital rectangle; facing
                // left, it spans the 100 pixels ending at its left edge. Both start 30 pixels
                // below its top.
                if (player.FacingRight)
                    attackRec = new Rectangle(player.VitalRecX + player.VitalRecWidth, player.VitalRecY + 30, 100, 100);
                else
                    attackRec = new Rectangle(player.VitalRecX - 100, player.VitalRecY + 30, 100, 100);
            }
        }

        /// <summary>
        /// Forces the knockback's X sign to point from the enemy back toward the player. The sign
        /// is picked by comparing the player's center with the enemy rectangle's left edge. For
        /// example, a player centered at 400 and an enemy at X 500 turns a knockback X of 12 into
        /// -12. When the two values are equal, the knockback is returned unchanged.
        /// </summary>
        public override Vector2 SetKnockback(Vector2 knockback, Rectangle enemyVitalRec, Rectangle? attackRec = null)
        {
            Vector2 retK = knockback;

            if (player.VitalRec.Center.X < enemyVitalRec.X)
                retK.X = -Math.Abs(knockback.X);
            else if (player.VitalRec.Center.X > enemyVitalRec.X)
                retK.X = Math.Abs(knockback.X);

            return retK;
        }

        public override void Update()
        {
            base.Update();
            StayInAir();
            // Each frame covers five counts of animationLength: 35 to 31 is frame 0, 30 to 26
            // frame 1, and so on down to 5 or less for frame 6.
            if (animationLength >= 0)
            {
                if (animationLength > 30)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 25)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 20)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 15)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 10)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 5)
                {
                    moveFrame = 5;
                }
                else
                {
                    moveFrame = 6;
                }

                // The whip only extends and hits during frames 1 and 2, which span counts 30 to
                // 21.
                if (moveFrame == 1 || moveFrame == 2)
                {
                    if (player.FacingRight)
                        attackRec.X += whipSpeed;
                    else
                        attackRec.X -= whipSpeed;

                    attackOffset += whipSpeed;

                    // The pull follows distance, with a lower divisor from 300 on. At offset 110
                    // the pull is 110 / 7.5 ≈ 14.7; at 330 it is 330 / 11 = 30.
                    float pullX = attackOffset < 300 ? (float)attackOffset / 7.5f : (float)attackOffset / 11f;

                    // The upward part uses integer division before the cast: offset 110 gives -6 -
                    // 2 = -8, and offset 330 gives -6 - 6 = -12.
                    CheckFiniteCollisions(attackRec, damage, new Vector2(pullX, (float)(-6 - attackOffset / 50)), 2, 2, true);
                }

                player.MoveDuringAttackJump();
            }

            // Only clearing justPressed after the animation has fully run out lets the next Use
            // start a fresh swing.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }

            // Blocks reuse while the cooldown set in Use is still running; this method never sets
            // canUse back to true.
            if (currentCooldown > 0)
                canUse = false;
        }

        public override Rectangle GetSourceRec()
        {
            if (skillRank < transformLevels[0])
                return new Rectangle(0, 398 * moveFrame, 1209, 398);

            return new Rectangle(0, 398 * moveFrame, 1209, 398);
        }

        /// <summary>
        /// Frames are 1209 by 398. The mirrored origin 895 equals 1209 minus 314, so a flipped
        /// frame stays anchored at the same point on the player.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                // The top-rank sheet is also shifted 94 pixels behind the player's facing: left of
                // center when facing right, right of it when facing left.
                if (skillRank >= transformLevels[1])
                    s.Draw(rankThreeSprite, player.Rec.Center.ToVector2() - new Vector2(player.FacingRight ? 94 : -94, 0), GetSourceRec(), Color.White, 0, player.FacingRight ? new Vector2(314, 199) : new Vector2(895, 199), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else if (skillRank >= transformLevels[0])
                    s.Draw(rankTwoSprite, player.Rec.Center.ToVector2(), GetSourceRec(), Color.White, 0, player.FacingRight ? new Vector2(314, 199) : new Vector2(895, 199), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2(), GetSourceRec(), Color.White, 0, player.FacingRight ? new Vector2(314, 199) : new Vector2(895, 199), 1f, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
