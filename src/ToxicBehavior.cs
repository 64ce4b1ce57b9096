/*
 * Performs a close-range poison attack that covers the ground around the player. Use starts a
 * 24-step animation and the cooldown. Update picks the frame, shakes the camera once and, in the
 * last eight counts, checks a wide rectangle centered on the player. The hit carries no knockback
 * and applies poison every time. Because the skill is flagged for status effects only and does no
 * damage to objects, its damage value mainly feeds the poison.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class ToxicBehavior : Skill
    {
        /// <summary>
        /// Rebuilt on every hit-check update, so it follows the player as they move.
        /// </summary>
        Rectangle attackRec;
        int poisonPuddleTime;
        public ToxicBehavior(Texture2D sheet, Player play, Texture2D ico)
                    : base(sheet, play, ico, true)
        {
            damage = 0.5f;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Toxic Behavior";
            canUse = true;
            description = "Squirt poison all over the ground like a barbarian.";

            fullCooldown = 60;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();

            skillBarColor = new Color(255, 237, 5);

            costToBuy = 1;

            cancelEarlyTimer = 1;
            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Poison);
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Strategic);

            // The poison lasts 600 updates, applies on 100 percent of hits, and ticks at 1.00
            // times the multiplier.
            statusEffectTime = 600;
            poisonPuddleTime = 600;
            statusEffectChance = 100;
            statusEffect = StatusEffect.Poison;
            poisonDamageMultiplier = 1.00f;
            // The empty threshold array means this skill never switches to other visuals or sound
            // variants with rank.
            transformLevels = new int[0];

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            // Caps the skill at rank 5, which matches the highest case in ApplyLevelUp.
            maxLevel = 5;
            nextRankOfSkill = Clone();

            damageToObjects = 0;

            // Hits only apply the status effect, and the skill cannot be used in the air.
            statusEffectOnly = true;
            canUseInAir = false;
        }

        /// <summary>
        /// Only damage changes with rank, rising 0.05 per rank from 0.5 up to 0.7 at rank 5.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    damage = 0.55f;
                    experience = 0;
                    break;
                case 3:
                    damage = 0.6f;
                    experience = 0;
                    break;
                case 4:
                    damage = 0.65f;
                    experience = 0;
                    break;
                case 5:
                    damage = 0.7f;
                    experience = 0;
                    break;
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// Empties the projectile list created in the constructor when the player leaves the map.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();
            shots.Clear();
        }

        /// <summary>
        /// The justPressed guard stops repeated calls during the 24-count animation from restarting
        /// it.
        /// </summary>
        public override void Use(Game1 g, Microsoft.Xna.Framework.Input.Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = FullCooldown;
                animationLength = 24;
                moveFrame = 0;
                useKey = key;
                PlayRandomUseSound();
                ClearObjectsAndEnemiesHit();
            }
        }

        public override void Update()
        {
            base.Update();
            if (animationLength > 0)
            {
                // Four counts per frame: 24 to 21 is frame 0, 20 to 17 frame 1, down to 4 or less
                // for frame 5.
                if (animationLength > 20)
                    moveFrame = 0;
                else if (animationLength > 16)
                    moveFrame = 1;
                else if (animationLength > 12)
                    moveFrame = 2;
                else if (animationLength > 8)
                    moveFrame = 3;
                else if (animationLength > 4)
                    moveFrame = 4;
                else
                    moveFrame = 5;

                if (animationLength == 18)
                    game.Camera.ShakeCamera(5, 3f);

                // Hits are checked at counts 8 down to 1. The box is 400 pixels wide, centered on
                // the vital center, starts at the player's top and stops 50 pixels above the
                // bottom of the player rectangle.
                if (animationLength < 9)
                {
                    attackRec = new Rectangle(player.VitalRec.Center.X - 200, player.Rec.Y, 400, player.Rec.Height - 50);
                    CheckFiniteCollisions(attackRec, damage, Vector2.Zero, 0, 0, true);
                }
            }
            else
            {
                // Once the animation is over, the frame resets to 0, so the next cast starts from
                // the first frame.
                moveFrame = 0;
            }

            // Clearing this flag only after the count goes negative lets Use start the next cast.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }
            if (currentCooldown > 0)
                canUse = false;
        }



        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                // Frames are 530 by 398, stretched to the player rectangle; facing left uses the
                // longer overload only to flip the frame horizontally.
                if (player.FacingRight)
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, new Rectangle(530 * moveFrame, 0, 530, 398), Color.White);
                else
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, new Rectangle(530 * moveFrame, 0, 530, 398), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            }
        }

        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
        }

        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
        }
    }
}
