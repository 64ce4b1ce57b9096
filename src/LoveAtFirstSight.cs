/*
 * Heals the player once per use and plays two visuals. Use starts a frame-counted animation, and
 * Update advances it by frameDelay rather than by a shrinking countdown. When the animation
 * reaches frame 2, Update adds a share of max health and switches on a separate 22-frame overlay
 * tracked by healthDelay, healthFrame and active. Draw paints the overlay while active is true and
 * the main animation while animationLength is positive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    public class LoveAtFirstSight : Skill
    {
        /// <summary>
        /// Tick counter and frame index for the heal overlay. Use resets both, and
        /// HelperMethods.UpdateAnimation advances them while active is true.
        /// </summary>
        private int healthDelay = 5;
        private int healthFrame;
        /// <summary>
        /// True while the heal overlay plays. It is cleared when the overlay finishes or StopSkill
        /// runs.
        /// </summary>
        private bool active;
        public LoveAtFirstSight(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            // Fraction of totalMaxHealth restored per use, rising to 0.75 at rank 7.
            healAmount = 0.4f;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Love at First Sight";
            canUse = true;
            description = "Utilize the power of friendship to instantly heal yourself.";
            fullCooldown = 3600;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();
            skillBarColor = new Color(255, 130, 130);

            cancelEarlyTimer = 0;

            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;

            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Utility);

            // Allows this skill to run alongside another one. transformLevels keeps its value from
            // the constructor.
            parallelUse = true;
            transformLevels = new int[] { 3, 5, 7 };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = this.Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    healAmount = 0.44f;
                    experience = 0;
                    break;
                case 3:
                    healAmount = 0.49f;
                    experience = 0;
                    break;
                case 4:
                    healAmount = 0.54f;
                    experience = 0;
                    break;
                case 5:
                    healAmount = 0.6f;
                    experience = 0;
                    break;
                case 6:
                    healAmount = 0.68f;
                    experience = 0;
                    break;
                case 7:
                    healAmount = 0.75f;
                    experience = 0;
                    break;
            }
        }

        

        public override void LeaveMap()
        {
            base.LeaveMap();
            shots.Clear();
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = FullCooldown;
                frameDelay = 5;
                moveFrame = 0;
                // Works as an on/off flag. Update holds it at 2 until the frame count ends the
                // animation.
                animationLength = 2;
                useKey = key;

                healthDelay = 5;
                healthFrame = 0;

                game.Camera.ShakeCamera(5, 5);

                
                PlayRandomUseSound();
            }
        }

        public override void StopSkill()
        {
            base.StopSkill();
            active = false;
        }

        public override void Update()
        {
            base.Update();
            if (animationLength > 0)
            {
                // Pinning the count at 2 means that only the moveFrame > 8 check below ends the
                // animation.
                animationLength = 2;
                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    // Each frame holds for 5 ticks, except frame 3, which holds for 10.
                    frameDelay = 5;

                    if (moveFrame == 3)
                    {
                        frameDelay = 10;
                    }
                    if (moveFrame == 2)
                    {
                        active = true;
                        // The heal happens once, on the step into frame 2. The result is truncated
                        // to an int, so with totalMaxHealth 250 and healAmount 0.4 the player
                        // gains 100.
                        player.Health += (int)(player.totalMaxHealth * healAmount);
                    }
                    if (moveFrame > 8)
                    {
                        animationLength = 0;
                    }
                }
            }

            // Advances the overlay every 5 ticks. The overlay ends when UpdateAnimation returns
            // true.
            if (active && HelperMethods.UpdateAnimation(ref healthDelay, 5, ref healthFrame, 22))
            {
                active = false;
            }

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }
            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (active)
            {
                // Indices above 22 wrap back by 22 to choose the 195×339 column starting at x 544
                // on row y 246.
                s.Draw(Game1.skillAnimations[drawName],
                        new Vector2(player.VitalRec.X - 65, player.RecY + 59),
                        new Rectangle(544 + 195 * (healthFrame > 22 ? healthFrame - 22 : healthFrame), 246, 195, 339), Color.White);
            }
            if (animationLength > 0)
            {
                // Centres a 530×237 frame on the player. Frame 8 is taken from the second row at
                // (0, 264) instead of x = 530 × 8.
                s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2() - new Vector2(265, 100),
                    new Rectangle(moveFrame == 8 ? 0 : 530 * moveFrame, moveFrame == 8 ? 264 : 0, 530, 237), Color.White);
            }
        }
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
        }
    }
}
