/*
 * Implements a toggled stance that raises the player's outgoing skill damage and incoming damage
 * together. Using it while off plays a wind-up, and partway through, Toggle copies damage into
 * skillDamageModifier and statusEffectChance, read as a percentage, into damageReceivedModifier.
 * Using it while on plays a short wind-down that zeroes both. Update drives the frames and fires
 * Toggle or UnToggle on fixed ticks. The draw methods show the body animation, an aura while
 * active and, at the top tier, a lightning overlay.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class RecklessAbandon : Skill
    {
        private int toggleTimer;
        /// <summary>
        /// Counts extra replays of the wind-up ending; reset on each activation and capped at two
        /// in Update.
        /// </summary>
        private int loopNum;
        /// <summary>
        /// True while the modifiers are applied; decides whether the next Use turns the stance on
        /// or off, and whether the aura is drawn.
        /// </summary>
        public bool active;
        /// <summary>
        /// True during the wind-up and false during the wind-down; selects both the Update branch
        /// and the sprite row in GetSourceRec.
        /// </summary>
        public bool activating;
        private int auraFrame;
        private int auraDelay;
        /// <summary>
        /// Stepped only during the animation at the top tier; frames below 7 come from one sprite
        /// row and the rest from another.
        /// </summary>
        private int lightningFrame;
        private int lightningDelay;
        /// <summary>
        /// Rank 1 gives 1.25x damage dealt and 200 as statusEffectChance, which Toggle turns into a
        /// 2.0x damage-taken multiplier; the looks change at ranks 3 and 5.
        /// </summary>
        public RecklessAbandon(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            damage = 1.25f;
            experience = 0;
            experienceUntilLevel = 15;
            skillRank = 1;
            name = "Reckless Abandon";
            canUse = true;
            description = "Toggle this ability to increase damage dealt, but also damage received.";
            fullCooldown = 30;
            animationLength = 0;
            chargeTime = 0;
            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.none;
            skillBarColor = new Color(255, 238, 17);
            transformLevels = new int[] { 3, 5 };
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Strategic);
            statusEffect = StatusEffect.DamageReceived;
            statusEffectChance = 200f;
            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            nextRankOfSkill = Clone();
            this.maxLevel = 5;
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
        }

        /// <summary>
        /// Each rank sets the outgoing multiplier and the damage-taken percentage; rank 5 gives
        /// 1.5x dealt and 170 / 100 = 1.7x taken. The stance is switched off afterwards, so new
        /// values apply only from the next activation.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    statusEffectChance = 185f;
                    damage = 1.25f;
                    experience = 0;
                    break;
                case 3:
                    statusEffectChance = 185f;
                    damage = 1.35f;
                    experience = 0;
                    break;
                case 4:
                    statusEffectChance = 175f;
                    damage = 1.35f;
                    experience = 0;
                    break;
                case 5:
                    statusEffectChance = 170f;
                    damage = 1.5f;
                    experience = 0;
                    break;
            }
            SetExperienceToLevel();
            UnToggle();
        }

        /// <summary>
        /// Sets both modifiers to zero rather than to saved earlier values, and plays the stop
        /// sound even when the stance was already off.
        /// </summary>
        public void UnToggle()
        {
            Sound.PlaySoundEventForPlayer("reckless_abandon_stop");
            active = false;
            player.damageReceivedModifier = 0;
            player.skillDamageModifier = 0f;
        }

        /// <summary>
        /// Called from Update when the wind-up leaves frame 2, not from Use. statusEffectChance is
        /// divided by 100, so 185 becomes 1.85. The camera shake is 10/7 below rank 3, 15/9 at
        /// ranks 3–4 and 15/12 from rank 5.
        /// </summary>
        public void Toggle()
        {
            Sound.PlaySoundEventForPlayer("reckless_abandon_start");
            active = true;
            player.skillDamageModifier = damage;
            player.damageReceivedModifier = (float)statusEffectChance / 100;
            if (skillRank < transformLevels[0])
            {
                game.Camera.ShakeCamera(10, 7f);
            }
            else if (skillRank < transformLevels[1])
            {
                game.Camera.ShakeCamera(15, 9f);
            }
            else
                game.Camera.ShakeCamera(15, 12f);
        }

        /// <summary>
        /// Frames are 531 pixels wide. From rank 3, wind-up frames from 2 on come from the second
        /// row, restarting at its left edge: moveFrame 4 gives x = (4 - 2) * 531 = 1062.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (skillRank < transformLevels[0] || !activating || moveFrame < 2)
                return new Rectangle(moveFrame * 531, 0, 531, Player.playerHeight);
            else
            {
                return new Rectangle((moveFrame - 2) * 531, Player.playerHeight, 531, Player.playerHeight);
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed stops a held key from restarting the animation until Update clears it.
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                useKey = key;
                moveFrame = 0;
                frameDelay = 5;
                lightningFrame = 0;
                // The Wwise switch picks the sound variant for the tier before the random use
                // sound plays.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("reckless_abandon", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("reckless_abandon", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("reckless_abandon", "lvl3");
                }

                PlayRandomUseSound();
                if (active)
                {
                    // Turning off is a 10-tick wind-down starting on frame 3; Update removes the
                    // modifiers at tick 5.
                    animationLength = 10;
                    activating = false;
                    moveFrame = 3;
                }
                else
                {
                    // The wind-up lasts 30 ticks below rank 3 and 45 from rank 3 on.
                    if (SkillRank < transformLevels[0])
                    {
                        animationLength = 30;
                    }
                    else
                        animationLength = 45;
                    activating = true;
                    loopNum = 0;
                }
            }
        }

        public override void StopSkill()
        {
            base.StopSkill();
        }

        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            UnToggle();
        }

        public override void Update()
        {
            base.Update();
            if (animationLength > 0)
            {
                if(SkillRank >= transformLevels[1])
                {
                    HelperMethods.UpdateAnimation(ref lightningDelay, 4, ref lightningFrame, 11);
                }
                if(activating)
                {
                    //during the time transition
                    if((animationLength+1)%5==0)
                    {
                        if(moveFrame==2)
                        {
                            Toggle();
                        }
                        moveFrame++;
                    }
                    // At tick 1 the ending is replayed from frame 5 for 9 more ticks, at most
                    // twice. This applies below rank 3 and from rank 5, but not at ranks 3–4.
                    if(animationLength==1 && loopNum <2&&(skillRank<transformLevels[0] || SkillRank>=transformLevels[1]))
                    {
                        loopNum++;
                        animationLength = 9;
                        moveFrame = 5;
                    }

                }
                else if(animationLength>5)
                {
                    // The wind-down holds frame 3 until tick 5.
                    moveFrame = 3;
                }
                else if(animationLength==5)
                {
                    // The modifiers drop halfway through the wind-down, and frame 2 shows for the
                    // remaining ticks.
                    UnToggle();
                    moveFrame = 2;
                }
            }

            if(animationLength<0)
            {
                justPressed = false;
            }

            if (currentCooldown > 0)
                canUse = false;

            if(active)
            {
                // The aura animates for as long as the stance is on, apart from the use animation.
                HelperMethods.UpdateAnimation(ref auraDelay, 5, ref auraFrame, 3);
            }
        }

        /// <summary>
        /// Keeps the aura frames moving when this method runs in place of Update.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            if (active)
            {
                HelperMethods.UpdateAnimation(ref auraDelay, 5, ref auraFrame, 3);
            }
        }

        /// <summary>
        /// The aura is anchored at the player's centre, or 150 pixels above the camera override
        /// when one is set, then shifted by (265, 199). Frames come from row y = 796. The top tier
        /// uses 530 x 477 frames drawn 79 pixels higher. The aura is opaque during the use
        /// animation and 70% opaque otherwise.
        /// </summary>
        public override void DrawBehindPlayer(SpriteBatch s)
        {
            base.DrawBehindPlayer(s);
            if(active)
            {
                Vector2 v = player.Rec.Center.ToVector2();
                if(game.Camera.playerCameraOverride!=Vector2.Zero)
                {
                    v = game.Camera.playerCameraOverride - new Vector2(0, 150f);
                }
                v -= new Vector2(265f, 199f);
                if(skillRank < transformLevels[0])
                {
                    s.Draw(Game1.skillAnimations[drawName], v - new Vector2(10f, 0f), new Rectangle(Player.playerWidth * auraFrame, 398*2, Player.playerWidth,Player.playerHeight), Color.White * (animationLength > 0 ? 1f : .7f));
                }
                else if(skillRank < transformLevels[1])
                {
                    s.Draw(rankTwoSprite, v - new Vector2(10f, 0f), new Rectangle(Player.playerWidth * auraFrame, 398 * 2, Player.playerWidth,Player.playerHeight), Color.White * (animationLength > 0 ? 1f : .7f));
                }
                else
                    s.Draw(rankThreeSprite, v - new Vector2(10f, 79f), new Rectangle(530 * auraFrame, 796, 530, 477), Color.White * (animationLength > 0 ? 1f : .7f));
                
            }
        }


        /// <summary>
        /// During the use animation, draws the body frame from the tier's sheet, mirrored when
        /// facing left.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if(animationLength>0)
            {
                if(SkillRank >=transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                
                }
                else if(SkillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }


                // The top-tier lightning takes frames 0–6 from row 1273 and later frames from row
                // 1671 at 530 * (frame - 7), so frame 9 reads x = 1060.
                if(SkillRank>=transformLevels[1])
                {
                    if (lightningFrame < 7)
                    {
                        if (player.FacingRight)
                        {
                            s.Draw(rankThreeSprite, player.Rec, new Rectangle(530 * lightningFrame, 1273, Player.playerWidth, Player.playerHeight), Color.White);
                        }
                        else
                        {
                            s.Draw(rankThreeSprite, player.Rec, new Rectangle(530 * lightningFrame, 1273, Player.playerWidth, Player.playerHeight), Color.White, 0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0f);
                        }
                    }
                    else
                    {
                        if (player.FacingRight)
                        {
                            s.Draw(rankThreeSprite, player.Rec, new Rectangle(530 * (lightningFrame-7), 1671, Player.playerWidth, Player.playerHeight), Color.White);
                        }
                        else
                        {
                            s.Draw(rankThreeSprite, player.Rec, new Rectangle(530 * (lightningFrame-7), 1671, Player.playerWidth, Player.playerHeight), Color.White, 0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0f);
                        }
                    }
                }
            }
        }
    }
}
