/*
 * Runs a forward laser ability whose strength grows with rank. Use starts a 60-tick animation, and
 * Update maps the falling animationLength onto twelve sprite frames. Update also rebuilds the beam
 * rectangle shot1 every tick, pushes the player back briefly and shakes the camera. While the beam
 * is live it applies damage through CheckFiniteCollisions. Draw reads the same moveFrame, shot1
 * and rank as Update to paint the player pose and the beam segments. The rank thresholds in
 * transformLevels choose the sound switch, the beam height, the shake strength and the sprite
 * sheet in every one of these steps.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace CynoNix
{
    public class PenetratingGaze : Skill
    {
        /// <summary>
        /// Beam hitbox in world space. It is rebuilt from the player's current position by Use and
        /// by every Update tick, so the beam follows the player as they move.
        /// </summary>
        Rectangle shot1;

        public PenetratingGaze(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, true)
        {
            damage = 5;
            experience = 0;
            experienceUntilLevel = 800;
            skillRank = 1;
            name = "Penetrating Gaze";
            canUse = true;
            description = "Shoot a giant, piercing laser directly in front of you, stunning enemies and dealing massive damage.";
            fullCooldown = 900;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(255, 0, 0);
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;

            statusEffect = StatusEffect.Stun;

            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Stun);

            statusEffectChance = 100;
            statusEffectTime = 180;
            // Rank 1–2 uses the base look, rank 3–5 the second look and rank 6 and up the third.
            transformLevels = new int[] { 3, 6 };

            SetPlayerLevelRequirements();

            SetExperienceToLevel();
            nextRankOfSkill = this.Clone();
            cancelEarlyTimer = 0;
            damageToObjects = 10;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    damage = 5.5f;
                    experience = 0;
                    break;
                case 3:
                    damage = 6f;
                    experience = 0;
                    fullCooldown = 840;
                    break;
                case 4:
                    damage = 6.5f;
                    experience = 0;
                    fullCooldown = 840;
                    break;
                case 5:
                    damage = 7f;
                    experience = 0;
                    fullCooldown = 840;
                    break;
                case 6:
                    damage = 7.5f;
                    experience = 0;
                    fullCooldown = 810;
                    break;
                case 7:
                    damage = 8f;
                    experience = 0;
                    fullCooldown = 810;
                    break;
            }
            SetExperienceToLevel();

            statusEffectChance = 100;
            statusEffectTime = 180;
        }

        /// <summary>
        /// The sheet holds seven 530×398 frames per row with a 2-pixel left margin. Frames 0–6 come
        /// from the first row and frames 7 and up from the second. For example, moveFrame 9 gives x
        /// = 2 + 530 × 2 = 1062 and y = 398.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (moveFrame < 7)
            {
                return new Rectangle(2 + 530 * moveFrame, 0, 530, 398);
            }
            else
            {
                return new Rectangle(2 + 530 * (moveFrame - 7), 398, 530, 398);
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed blocks a second trigger until Update clears it after the animation has
            // run out.
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                // Rank 1 or 2 picks "lvl1", rank 3 to 5 picks "lvl2" and rank 6 or higher picks
                // "lvl3".
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("penetrating_gaze", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("penetrating_gaze", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("penetrating_gaze", "lvl3");
                }
                
                PlayRandomUseSound();
                // The frame thresholds in Update assume a count that starts at 60.
                animationLength = 60;
                useKey = key;
                SetRectangles();
                // Clears the hit records so that the new beam can strike targets that the last use
                // already hit.
                ClearObjectsAndEnemiesHit();

                // Lets the tail of the animation repeat once more for this use.
                looped = false;
                moveFrame = 0;
            }
        }

        /// <summary>
        /// The beam is always 1500 wide and is centred vertically on the middle of VitalRec. Its
        /// height is 80, 150 or 250 by rank, and the offsets 40, 75 and 125 are half of each
        /// height. Facing right, it starts 232 px inside the player's right edge. Facing left, X =
        /// RecX − 1268, so the beam ends 232 px past RecX and extends to the left.
        /// </summary>
        public void SetRectangles()
        {
            if (player.FacingRight)
            {
                if (skillRank >= transformLevels[1])
                {
                    shot1 = new Rectangle(player.Rec.Right - 232, player.VitalRec.Center.Y - 125, 1500, 250);
                }
                else if (skillRank >= transformLevels[0])
                {
                    shot1 = new Rectangle(player.Rec.Right - 232, player.VitalRec.Center.Y - 75, 1500, 150);
                }
                else
                {
                    shot1 = new Rectangle(player.Rec.Right - 232, player.VitalRec.Center.Y - 40, 1500, 80);
                }
            }
            else
            {
                if (skillRank >= transformLevels[1])
                {
                    shot1 = new Rectangle(player.RecX - 1500 + 232, player.VitalRec.Center.Y - 125, 1500, 250);
                }
                else if (skillRank >= transformLevels[0])
                {
                    shot1 = new Rectangle(player.RecX - 1500 + 232, player.VitalRec.Center.Y - 75, 1500, 150);
                }
                else
                {
                    shot1 = new Rectangle(player.RecX - 1500 + 232, player.VitalRec.Center.Y - 40, 1500, 80);
                }
            }
        }

        /// <summary>
        /// Set on the first pass through animationLength 1, so the count is only pushed back once
        /// per use.
        /// </summary>
        private bool looped;

        public override void Update()
        {
            base.Update();
            StayInAir();
            if (animationLength > 0)
            {
                // At 1, the count jumps back to 15, which replays frames 9–11 and keeps the damage
                // window (below 21) open for another stretch. looped stops a third pass.
                if (animationLength == 1 && !looped)
                {
                    looped = true;
                    animationLength = 15;
                }

                // 60, [. . .] 5, 0

                if (animationLength > 55)
                {
                    // Each frame lasts 5 ticks: 60–56 is frame 0, 55–51 is frame 1, and so on. For
                    // example, 23 is above 20 but not above 25, so it gives frame 7.
                    moveFrame = 0;
                }
                else if (animationLength > 50)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 45)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 40)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 35)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 30)
                {
                    moveFrame = 5;
                }
                else if (animationLength > 25)
                {
                    moveFrame = 6;
                }
                else if (animationLength > 20)
                {
                    moveFrame = 7;
                }
                else if (animationLength > 15)
                {
                    moveFrame = 8;
                }
                else if (animationLength > 10)
                {
                    moveFrame = 9;
                }
                else if (animationLength > 5)
                {
                    moveFrame = 10;
                }
                else
                {
                    moveFrame = 11;
                }

                SetRectangles();

                // Frame 7 sets a 15-unit velocity away from the facing direction, and frame 8
                // zeroes it, so the recoil lasts only frame 7.
                if (moveFrame == 7)
                {
                    if (player.FacingRight)
                    {
                        player.VelocityX = -15;
                    }
                    else
                    {
                        player.VelocityX = 15;
                    }
                }
                else if (moveFrame == 8)
                {
                    player.VelocityX = 0;
                }

                if (animationLength < 22)
                {
                    // The tick at 21 fires one strong shake when the beam appears. Later ticks use
                    // a weaker shake, and both grow with rank.
                    if (animationLength == 21)
                    {
                        if (skillRank >= transformLevels[1])
                        {
                            game.Camera.ShakeCamera(10, 25);
                        }
                        else if (skillRank >= transformLevels[0])
                        {
                            game.Camera.ShakeCamera(10, 20);
                        }
                        else
                        {
                            game.Camera.ShakeCamera(10, 15);
                        }
                    }
                    else if (animationLength < 21)
                    {
                        if (skillRank >= transformLevels[1])
                        {
                            game.Camera.ShakeCamera(3, 4);
                        }
                        else if (skillRank >= transformLevels[0])
                        {
                            game.Camera.ShakeCamera(3, 3);
                        }
                        else
                        {
                            game.Camera.ShakeCamera(3, 2);
                        }

                        // Collision runs every tick below 21, so damage, stun and object hits come
                        // only from this window and the replayed tail.
                        CheckFiniteCollisions(shot1, damage, new Vector2(25, -5), 1, 1);
                    }
                }
            }
            // A use can start again only after the count has gone below zero.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }
            // Keeps the skill marked unusable for as long as the cooldown is above zero.
            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }

        /// <summary>
        /// Uses the same rank thresholds as Draw's pose sprite, so the beam segments always come
        /// from the sheet that matches the current rank.
        /// </summary>
        public Texture2D GetTexture()
        {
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

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                // The beam art appears from count 24 (frame 7), a few ticks before the hitbox
                // becomes active at 20.
                if (animationLength < 25)
                {
                    // Draws seven 232×298 segments from row y 881, spaced 231 px apart so that
                    // neighbours overlap by 1 px. Facing right, the first segment starts 2 px left
                    // of the player's right edge. Odd and even moveFrames switch between source x
                    // 0/464 and 232/696, so the beam flickers every 5 ticks. The segment farthest
                    // from the player takes the end-cap column.
                    for (int a = 0; a < 7; a++)
                    {
                        if (player.FacingRight)
                        {
                            s.Draw(GetTexture(),
                                new Vector2(shot1.X - 2 + 231 * a + 232, player.RecY + 85),
                                new Rectangle(
                                    moveFrame % 2 != 0 ? a == 6 ? 0 : 464 : a == 6 ? 232 : 696,

                                    881, 232, 298),
                                    Color.White);
                        }
                        else
                        {
                            // This is the mirror case. The far end is a == 0 because the segments
                            // are flipped and laid out leftward, so the 232 and 117 offsets move
                            // the row to end near the player's left side.
                            s.Draw(GetTexture(),
                                new Vector2(shot1.X + 1 + 231 * a - 117 - 232, player.RecY + 85),
                                new Rectangle(
                                    moveFrame % 2 != 0 ? a == 0 ? 0 : 464 : a == 0 ? 232 : 696,

                                    881, 232, 298), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        }
                    }
                }
            }
        }
    }
}
