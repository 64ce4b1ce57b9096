/*
 * Implements a time-stop skill. Use starts a 68-tick animation, and Update advances a frame every
 * fourth tick. When the counter reaches 20, Update sets the current map's timeFreeze to
 * statusEffectTime plus those 20 ticks and applies the full cooldown. If the player becomes
 * invincible mid-animation, it is cut off, and before tick 20 no freeze happens. While the map
 * stays frozen, the cooldown is held at its full value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    public class TakeABreather : Skill
    {
        public TakeABreather(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            damage = 0.0F;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Take a Breather";
            canUse = true;
            description = "We all need to hit pause sometimes.";
            fullCooldown = 1800;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();
            skillBarColor = new Color(57, 208, 239);
            cancelEarlyTimer = 1;
            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Strategic);
            // Freeze length in ticks at rank 1; each rank adds 30, up to 500 at rank 7.
            statusEffectTime = 320;
            statusEffect = StatusEffect.TimeStop;
            transformLevels = new int[] { };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    statusEffectTime = 350;
                    experience = 0;
                    break;
                case 3:
                    statusEffectTime = 380;
                    experience = 0;
                    break;
                case 4:
                    statusEffectTime = 410;
                    experience = 0;
                    break;
                case 5:
                    statusEffectTime = 440;
                    experience = 0;
                    break;
                case 6:
                    statusEffectTime = 470;
                    experience = 0;
                    break;
                case 7:
                    statusEffectTime = 500;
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
            if (justPressed == false)
            {
                justPressed = true;
                // A cooldown of 69 covers the 68-tick animation, so Update marks the skill
                // unusable at once; the full cooldown replaces it when the freeze starts.
                currentCooldown = 69;
                animationLength = 68;
                useKey = key;
                moveFrame = 0;
                Sound.PlayGlobalSoundEvent("take_a_breather_use");
            }

        }
        public override void Update()
        {
            base.Update();
            if (animationLength > 0)
            {
                // The camera shakes lightly at frame 4 and harder at frame 11, the only value the
                // range check accepts.
                if (animationLength % 4 == 0)
                {
                    if (moveFrame == 4)
                    {
                        game.Camera.ShakeCamera(5, 5, false);
                    }
                    if (moveFrame > 10 && moveFrame < 12)
                    {
                        game.Camera.ShakeCamera(5, 10, false);
                    }
                    moveFrame++;
                }
                // The freeze starts 48 ticks into the animation and includes the 20 ticks still
                // left in it.
                if (animationLength == 20)
                {
                    game.CurrentChapter.CurrentMap.timeFreeze = statusEffectTime + animationLength;
                    currentCooldown = FullCooldown;
                }
                // Invincibility ends the animation; the freeze is skipped if this comes before
                // tick 20.
                if (player.InvincibleTime > 0)
                {
                    animationLength = 0;
                }
            }
            // Re-applied every frozen tick, so the cooldown cannot run down during the freeze.
            if (game.CurrentChapter.CurrentMap.timeFreeze > 0)
            {
                currentCooldown = FullCooldown;
            }
            if (animationLength < 0 && justPressed == true)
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
            if (animationLength > 0)
            {
                // Frames 0 to 9 use the first column and 10 onward a second column 1125 pixels
                // across; frame 13 reads x 1125, y 398 * 3 = 1194. The frame is centred on the
                // player.
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2(), new Rectangle(moveFrame < 10 ? 0 : 1125, 398 * (moveFrame - (moveFrame < 10 ? 0 : 10)), 1125, 398), Color.White, 0, new Vector2(1125 / 2, 398 / 2), 1, SpriteEffects.None, 0);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2(), new Rectangle(moveFrame < 10 ? 0 : 1125, 398 * (moveFrame - (moveFrame < 10 ? 0 : 10)), 1125, 398), Color.White, 0, new Vector2(1125 / 2, 398 / 2), 1, SpriteEffects.FlipHorizontally, 0);
                }
            }

        }
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);

        }

    }
}
