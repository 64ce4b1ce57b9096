/*
 * A dash skill that slides the player forward and launches enemies upward. Use starts a slide by
 * loading animationLength and the cooldown. While animationLength stays positive, each Update
 * drives the player's horizontal velocity, picks a sprite frame, rebuilds a hit box and a
 * wall-check box on the facing side, ends the slide at walls, and hits enemies while the player
 * stands on a platform. ApplyLevelUp raises speed and length and lowers the cooldown by rank. Draw
 * overlays the sliding frame on the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

using Microsoft.Xna.Framework.Input;


namespace CynoNix
{
    public class SlidingBy : Skill
    {

        // Rectangle representing the hitbox of the attack, which checks to see if it hits any enemies. 
        // Also the rectangle that checks if this is colliding w/ an enemy, and launches them into the air.
        Rectangle checkPlatRec;
        Rectangle hitBox;

        /// <summary>
        /// Frames in one slide. Use copies it into animationLength, and Update measures the frame
        /// thresholds from it. It is 12 at rank 1 and rises to 17 at rank 5.
        /// </summary>
        int maxAnimationLength;

        // The speed that Daryl slides at. 
        int slideSpeed;

        int impactFrame;
        int impactTime;
        Rectangle impactRec;
        bool impactFacingRight;

        /// <summary>
        /// Sets the rank 1 values: a 240-frame cooldown and a 12-frame slide moving 20 units per
        /// frame.
        /// </summary>
        public SlidingBy(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 0;
            experience = 0;
            skillRank = 1;
            name = "Sliding By";
            canUse = true;
            description = "Daryl slides forward and knocks any enemies he touches into the air. Increase Skill Rank for more distance.";
            // This is in frames. 
            fullCooldown = 240;
            animationLength = 0;
            hitPauseTime = 0;

            skillBarColor = new Color(255, 0, 83);

            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;

            transformLevels = new int[0];
            bankName = "quick_retort";

            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Dash);
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Launch);


            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            nextRankOfSkill = Clone();

            damageToObjects = 0;

            maxAnimationLength = 12;
            slideSpeed = 20;


        }

        /// <summary>
        /// The base level-up runs first, then the rank-specific values overwrite the speed, length
        /// and cooldown, and experience restarts at 0. Any rank outside 2 to 5 keeps its current
        /// values. SetExperienceToLevel runs again afterwards so the requirement reflects the new
        /// rank.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    experience = 0;
                    slideSpeed = 22;
                    fullCooldown = 220;
                    break;
                case 3:
                    experience = 0;
                    // Slightly longer range. 
                    maxAnimationLength = 14;
                    fullCooldown = 220;
                    slideSpeed = 23;
                    break;
                case 4:
                    experience = 0;
                    maxAnimationLength = 16;
                    fullCooldown = 220;
                    slideSpeed = 24;
                    break;
                case 5:
                    experience = 0;
                    maxAnimationLength = 17;
                    slideSpeed = 30;
                    fullCooldown = 180;
                    break;
                default:
                    break;
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// Frames are 530 by 398 cells in a row at y 398, so moveFrame 2 starts at x 1060.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            return new Rectangle(530 * moveFrame, 398, 530, 398);
        }


        // Now has an actual animation. 
        public override void Use(Game1 g, Keys key)
        {
            // The justPressed guard means a press during an active slide does not restart it. The
            // hit lists are emptied so each slide starts with no recorded hits.
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                // In frames. 
                currentCooldown = fullCooldown;
                animationLength = maxAnimationLength;
                useKey = key;

                // Make a sound! Wow!
                PlayRandomUseSound();

                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();
            }

        }

        public override void StopSkill()
        {
            base.StopSkill();
            // Zeroing the velocity keeps the player from drifting on after an interrupted slide.
            player.VelocityX = 0;
        }

        // For when this skill is like actually running, and also is it possible to use this skill. 
        public override void Update()
        {
            base.Update();

            // Determine which frame of the animation we are in. 
            if (animationLength > maxAnimationLength - 4)
            {
                // With a length of 12, values 12 to 9 give frame 0, 8 to 5 frame 1, 4 to 1 frame
                // 2, and 0 or below frame 3. At length 17 the bands are 17 to 14, 13 to 10 and 9
                // to 6, so higher ranks hold the last frame longer.
                moveFrame = 0;
            }
            else if (animationLength > maxAnimationLength - 8)
            {
                moveFrame = 1;
            }
            else if (animationLength > maxAnimationLength - 12)
            {
                moveFrame = 2;
            }
            else
            {
                moveFrame = 3;
            }

            // Determine how far/fast the move should actually go. 
            if (animationLength > 0)
            {
                // Velocity is set every frame of the slide, overriding any other horizontal
                // movement.
                if (player.FacingRight)
                {
                    player.VelocityX = slideSpeed;
                }
                else
                {
                    player.VelocityX = -slideSpeed;
                }
            }

            if (animationLength < 0 && justPressed)
            {
                // Clearing justPressed and velocity waits until animationLength drops below zero,
                // which allows the next press to start a slide.
                justPressed = false;
                player.VelocityX = 0;
            }

            // This means that the animations over and it'll go back to the default, although you can't use it while bothered. 
            if (currentCooldown > 0)
            {
                // Only sets canUse to false while cooldown remains; nothing here sets it back to
                // true.
                canUse = false;
            }


            // Calculate boxes used to determine if... we hit something, and then also if we are able to not run into a wall for the 
            // duration of the move. 
            if (player.FacingRight)
            {
                // The 200-wide hit box mirrors around the player's centre: facing right it spans
                // centre minus 30 to centre plus 170, and facing left it spans centre minus 170 to
                // centre plus 30. Both boxes sit well below the top of the player's rectangle.
                hitBox = new Rectangle(player.Rec.X + player.Rec.Width / 2 - 30, player.RecY + 250, 200, 80);
                checkPlatRec = new Rectangle(player.Rec.X + 275, player.RecY + 136, 105, 195);

            }
            else
            {
                hitBox = new Rectangle(player.Rec.X + player.Rec.Width / 2 - 170, player.RecY + 250, 200, 80);
                checkPlatRec = new Rectangle(player.Rec.X + 150, player.RecY + 136, 105, 195);
            }




            if (animationLength > 0)
            {
                //Make sure this skill does not run into any walls during its duration. 
                StopMovementAtNonpassableObjects(checkPlatRec);
                // A wall found by the check zeroes animationLength, which ends velocity driving
                // and hit checks from the next frame on.
                if (checkObjectRecs.Count > 0)
                {
                    animationLength = 0;
                }
                // Hits are only checked while the player stands on a platform, so a slide in
                // midair hits nothing.
                if (player.CurrentPlat != null)
                {
                    // Knockback is downwards because that knocks the enemy in front up in the air. 
                    CheckFiniteCollisions(hitBox, 0, new Vector2(0, -25));
                }
            }


        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The slide sprite is drawn over the player's rectangle only during the slide. The
            // same source cell is flipped horizontally when the player faces left.
            if (animationLength > 0)
            {
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }

    }
}
