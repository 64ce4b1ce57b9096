/*
 * Runs a spinning melee skill whose damage, hit count, hitbox, sprite sheet and sound variant all
 * depend on which entry of transformLevels the current skillRank has reached. Use starts a 40-tick
 * animation, sets the Wwise switch and cooldown, and places the hitbox. Update maps the remaining
 * animationLength to one of ten frames, calls the inherited CheckCollisions on a fixed set of tick
 * values, moves the hitbox with the player and lets the player keep moving. Draw and GetSourceRec
 * must agree on frame size for each tier, and ApplyLevelUp keeps numberOfHits equal to the number
 * of hit ticks Update uses for that tier.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// Tiers follow transformLevels {3, 5, 7}: ranks 1–2 use the base animation, 3–4 use
    /// rankTwoSprite, 5–6 use rankThreeSprite and 7 uses rankFourSprite. Every rank check in the
    /// class compares against these three entries.
    /// </summary>
    public class SharpenTheSaw : Skill
    {
        /// <summary>
        /// Hitbox passed to CheckCollisions. SetRectangles rebuilds it from the player's position
        /// on use and on every animating tick.
        /// </summary>
        Rectangle attackRec;
        Rectangle rankFourRangedRec;

        public SharpenTheSaw(Texture2D sheet, Player play, Texture2D ico)
           : base(sheet, play, ico, true)
        {
            // Rank-1 damage fraction. ApplyLevelUp raises it by 2/50 per rank, up to 37/50 at rank
            // 7.
            damage = 25f / 50f;
            experience = 0;
            experienceUntilLevel = 800;
            skillRank = 1;
            name = "Sharpen The Saw";
            canUse = true;
            description = "Spin so quickly that you transform into a circular saw and damage all enemies around you.";
            fullCooldown = 230;
            animationLength = 0;
            hitPauseTime = 0;
            skillBarColor = new Color(240, 142, 88);
            transformLevels = new int[] { 3, 5, 7 };
            skillTier = SkillTier.Good;
            skillEffectType = SkillEffectType.Slash;
            skillType = AttackType.AttackTypes.Cut;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            numberOfHits = 4;

            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Slash);

            SetPlayerLevelRequirements();
            SetExperienceToLevel();

            // Cloned only after every field above is set, so the clone starts from the finished
            // rank-1 values.
            nextRankOfSkill = this.Clone();
        }


        public override void ApplyLevelUp(bool silent = false)
        {
            // The base call runs first, and the switch below then sets damage for the new rank.
            // Ranks outside 2–7 keep their current damage.
            base.ApplyLevelUp(silent);

            switch (skillRank)
            {
                case 2:
                    damage = 27f / 50f;
                    experience = 0;
                    break;
                case 3:
                    damage = 29f / 50f;
                    experience = 0;
                    break;
                case 4:
                    damage = 31f / 50f;
                    experience = 0;
                    break;
                case 5:
                    damage = 33f / 50f;
                    experience = 0;
                    break;
                case 6:
                    damage = 35f / 50f;
                    experience = 0;
                    break;
                case 7:
                    damage = 37f / 50f;
                    experience = 0;
                    break;

            }
          
            // Hit count follows the tier so it matches the tick list in Update: rank 7 gets 7
            // hits, 5–6 get 6, 3–4 get 5 and 1–2 get 4.
            if (skillRank >= transformLevels[2])
            {
                numberOfHits = 7;
            }
            else if (skillRank >= transformLevels[1])
            {
                numberOfHits = 6;
            }
            else if (skillRank >= transformLevels[0])
            {
                numberOfHits = 5;
            }
            else
            {
                numberOfHits = 4;
            }

            SetExperienceToLevel();
            description = "Spin so quickly that you transform into a circular saw and damage all enemies around you.";
        }

        /// <summary>
        /// Frames are stacked in one column, so moveFrame picks the row. For example, rank 5 frame
        /// 3 is (0, 1194, 622, 398).
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (skillRank < transformLevels[0])
            {
                return new Rectangle(0, (moveFrame * 398), 531, 398);
            }
            else if (skillRank < transformLevels[1])
            {
                return new Rectangle(0, (moveFrame * 398), 531, 398);
            }
            else if (skillRank < transformLevels[2])
            {
                return new Rectangle(0, moveFrame * 398, 622, 398);
            }
            else
            {
                // On the largest sheet, frame 9 is not in the column; it sits at the top of a
                // second column starting at x = 900.
                if (moveFrame != 9)
                {
                    return new Rectangle(0, moveFrame * 439, 900, 439);
                }
                else
                {
                    return new Rectangle(900, 0, 900, 439);
                }
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // justPressed stops a second start while the skill is held or still animating. Update
            // clears it only after animationLength has gone below zero.
            if (!justPressed)
            {
                justPressed = true;

                // The Wwise switch is set before PlayRandomUseSound so that the sound event plays
                // the variant for the current tier.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("sharpen_the_saw", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("sharpen_the_saw", "lvl2");
                }
                else if (skillRank < transformLevels[2])
                {
                    Sound.WwiseSetPlayerSwitch("sharpen_the_saw", "lvl3");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("sharpen_the_saw", "lvl4");
                }

                PlayRandomUseSound();

                currentCooldown = fullCooldown;
                // 40 ticks gives ten frames of four ticks each in Update.
                animationLength = 40;
                useKey = key;

                // Places the hitbox now so it is valid at the first hit tick, which is 39 on every
                // tier below rank 7.
                SetRectangles();

                // Only ranks 5 and up shake the camera when the spin starts.
                if (skillRank >= transformLevels[1])
                {
                    game.Camera.ShakeCamera(10, (skillRank / 4) - 1);
                }
            }
        }

        /// <summary>
        /// Each tier's hitbox is an inset of its drawn sprite. At rank 7 the -185/-20 terms match
        /// the draw rectangle in Draw and +120/+76 move into the saw; at ranks 5–6 the -46 likewise
        /// matches Draw.
        /// </summary>
        public void SetRectangles()
        {
            if (skillRank >= transformLevels[2])
            {
                attackRec = new Rectangle(player.Rec.X - 185 + 120, player.RecY - 20 + 76, 640, 319);
            }
            else if (skillRank >= transformLevels[1])
            {
                attackRec = new Rectangle(player.Rec.X - 46 + 77, player.RecY + 77, 468, 285);
            }
            else if (skillRank >= transformLevels[0])
            {
                attackRec = new Rectangle(player.RecX + 106, player.RecY + 66, 318, 305);
            }
            else
            {
                attackRec = new Rectangle(player.RecX + 128, player.RecY + 93, 274, 266);
            }
        }

        public override void Update()
        {
            base.Update();

            if (animationLength > 0)
            {
                // Each four ticks of animationLength is one frame: 40–37 gives frame 0, 36–33
                // gives frame 1, and so on down to 4–1 for frame 9.
                if (animationLength > 36)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 32)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 28)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 24)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 20)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 16)
                {
                    moveFrame = 5;
                }
                else if (animationLength > 12)
                {
                    moveFrame = 6;
                }
                else if (animationLength > 8)
                {
                    moveFrame = 7;
                }
                else if (animationLength > 4)
                {
                    moveFrame = 8;
                }
                else
                {
                    moveFrame = 9;
                }
            }
            
            // Hits fire only on exact animationLength values, one per listed value, so the number
            // of values per tier equals numberOfHits. For example, ranks 3–4 strike on 39, 32, 24,
            // 16 and 8.
            if (skillRank >= transformLevels[2])
            {
                if (animationLength == 37 || animationLength == 32 || animationLength == 27
                    || animationLength == 22 || animationLength == 17 || animationLength == 12 || animationLength == 7)
                {
                    CheckCollisions(attackRec, damage, new Vector2(6, -4), 1, 1);
                }
            }
            else if (skillRank >= transformLevels[1])
            {
                if (animationLength == 39 || animationLength == 33 || animationLength == 27
                    || animationLength == 20 || animationLength == 13 || animationLength == 6)
                {
                    CheckCollisions(attackRec, damage, new Vector2(6, -5), 1, 1);
                }
            }
            else if (skillRank >= transformLevels[0])
            {
                if (animationLength == 39 || animationLength == 32 || animationLength == 24
                    || animationLength == 16 || animationLength == 8)
                {
                    CheckCollisions(attackRec, damage, new Vector2(6, -5), 1, 1);
                }
            }
            else
            {
                // Ranks 1–2 pass zero shake time and magnitude, so their hits cause no shake;
                // higher tiers pass 1, 1.
                if (animationLength == 39 || animationLength == 29 || animationLength == 19 || animationLength == 9)
                {
                    CheckCollisions(attackRec, damage, new Vector2(6, -5), 0, 0);
                }
            }
            

            if (animationLength > 0)
            {
                // Rebuilds the hitbox every animating tick so it follows the player, who keeps
                // three quarters of normal move speed on the ground and in the air while spinning.
                SetRectangles();

                player.MoveDuringAttack(player.MoveSpeed * .75f);
                player.MoveDuringAttackJump(player.MoveSpeed * .75f);
            }

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }

            // Only clears canUse; nothing in this class sets it back to true.
            if (currentCooldown > 0)
            {
                canUse = false;
            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Draw size per tier matches the source cells in GetSourceRec: 531×398 for ranks 1–4,
            // 622×398 shifted 46 left for ranks 5–6, and 900×439 shifted 185 left and 20 up for
            // rank 7.
            Rectangle drawRec = new Rectangle(player.Rec.X, player.RecY, 531, 398);

            if (skillRank >= transformLevels[2])
            {
                drawRec = new Rectangle(player.Rec.X - 185, player.RecY - 20, 900, 439);
            }
            else if (skillRank >= transformLevels[1])
            {
                drawRec = new Rectangle(player.Rec.X- 46, player.RecY, 622, 398);
            }

            // Nothing is drawn once animationLength reaches zero. When the player faces left, the
            // same rectangle is flipped rather than moved.
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[2])
                {
                    s.Draw(rankFourSprite, drawRec, GetSourceRec(), Color.White,
                        0, Vector2.Zero, player.FacingRight == true ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, drawRec, GetSourceRec(), Color.White,
                        0, Vector2.Zero, player.FacingRight == true ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, drawRec, GetSourceRec(), Color.White,
                        0, Vector2.Zero, player.FacingRight == true ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    // Ranks 1–2 draw from the shared skillAnimations table, keyed by drawName,
                    // rather than from a per-tier sheet.
                    s.Draw(Game1.skillAnimations[this.drawName], drawRec, GetSourceRec(), Color.White,
                        0, Vector2.Zero, player.FacingRight == true ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
            }
        }
    }
}
