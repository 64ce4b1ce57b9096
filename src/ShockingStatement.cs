/*
 * Runs a ranged lightning skill: each cast spawns up to five bolts in front of the player on a
 * countdown, and plays a cast animation followed by a short discharge animation. Use records the
 * player's facing, starts the countdown and the cooldown, and places the first bolt.
 * UpdateLightning adds the later bolts at set countdown values, then updates each bolt and removes
 * the dead ones. Update drives the animation frames and calls UpdateLightning, and the second-set
 * Update and Draw methods keep existing bolts moving and visible. ApplyLevelUp copies the rank's
 * bolt count, stun chance and stun time into the base fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class ShockingStatement : Skill
    {
        /// <summary>
        /// Number of bolts one cast produces. It gates the countdown checks in UpdateLightning, so
        /// a value of 3 gives the bolts at 60, 50 and 43.
        /// </summary>
        int lightningAmount = 0;
        /// <summary>
        /// Counts down once per UpdateLightning call from the 60 set in Use and keeps going below
        /// zero. Bolts are added only on exact matches, so each threshold fires once per cast.
        /// </summary>
        int castTime = 0;

        /// <summary>
        /// Facing at the moment of casting, so the later bolts land on the same side even if the
        /// player turns.
        /// </summary>
        bool castFacingRight = false;

        /// <summary>
        /// Ticks left of the discharge animation, which plays after the cast animation ends.
        /// </summary>
        int dischargeTime = 0;
        int dischargeFrame = 0;

        /// <summary>
        /// Bolts alive from any cast. UpdateLightning removes each one once it reports Dead.
        /// </summary>
        List<SS1LightningBolt> lightningBolts;

        /// <summary>
        /// Local stun values. They are passed to each new bolt and pushed into statusEffectChance
        /// and statusEffectTime.
        /// </summary>
        int chanceToStun = 3;
        int stunTime = 120;

        public ShockingStatement(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            damage = 0.28f;
            experience = 0;
            skillRank = 1;
            name = "Shocking Statements CH.1";
            canUse = true;
            description = "Call death down from above, in the form of puny little lightning bolts.";

            fullCooldown = 85;

            animationLength = 0;

            lightningAmount = 3;
            costToBuy = 1;

            hitPauseTime = 1;
            skillBarColor = new Color(0, 255, 255);
            
            skillType = AttackType.AttackTypes.Lightning;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            statusEffect = StatusEffect.Stun;
            skillTier = SkillTier.Trash;
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Stun);
            statusEffectChance = chanceToStun;

            transformLevels = new int[] { 3, 5 };

            SetPlayerLevelRequirements();
            SetExperienceToLevel();

            // Base fields are filled from the locals after SetExperienceToLevel, matching the end
            // of ApplyLevelUp.
            numberOfHits = lightningAmount;
            statusEffectChance = chanceToStun;
            statusEffectTime = stunTime;

            nextRankOfSkill = Clone();

            lightningBolts = new List<SS1LightningBolt>();
        }

        /// <summary>
        /// Ranks other than 2 to 5 match no branch, so the current values stay, and the base fields
        /// are refreshed from the locals either way. For example, reaching rank 3 gives 4 bolts,
        /// stun chance 5 and stun time 150, so numberOfHits becomes 4.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);

            if (skillRank == 2)
            {
                damage = .30f;
                lightningAmount = 3;
                experience = 0;
                chanceToStun = 5;
            }
            if (skillRank == 3)
            {
                damage = .30f;
                lightningAmount = 4;
                experience = 0;
                chanceToStun = 5;
                stunTime = 150;
            }
            if (skillRank == 4)
            {
                damage = .32f;
                lightningAmount = 4;
                experience = 0;
                chanceToStun = 5;
                stunTime = 150;
            }
            if (skillRank == 5)
            {
                damage = .33f;
                lightningAmount = 5;
                chanceToStun = 5;
                experience = 0;
                stunTime = 180;
            }

            SetExperienceToLevel();

            statusEffectChance = chanceToStun;
            numberOfHits = lightningAmount;
            statusEffectTime = stunTime;

            description = "Call death down from above, in the form of puny little lightning bolts.";
        }

        public override Rectangle GetSourceRec()
        {
            // Cast animation cells are 530 by 398 on the top row of the sheet. moveFrame 0 to 5
            // picks x from 0 to 2650.
            return new Rectangle(530 * moveFrame, 0, 530, 398);
        }

        public Rectangle GetDischargeSourceRec()
        {
            // Discharge cells sit on the second row, starting at y 398, with dischargeFrame 0 to
            // 2.
            return new Rectangle(530 * dischargeFrame, 398, 530, 398);
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // justPressed stays true until Update sees the cast animation run out, so calls made
            // during a cast do nothing.
            if (!justPressed)
            {
                justPressed = true;

                currentCooldown = fullCooldown;

                animationLength = 20;

                useKey = key;

                // Starts the bolt countdown. UpdateLightning adds further bolts when it reaches
                // 50, 43, 36, 32 and 28.
                castTime = 60;

                PlayRandomUseSound();

                castFacingRight = player.FacingRight;


                #region FIRST

                // Facing right, the first bolt lands 250 past the right edge of the player's vital
                // rectangle. Facing left, it lands at minus 350, which is the same 250 gap plus
                // the bolt's 100 width. On the left side the bolt's height is the vital
                // rectangle's height plus 100 instead of 323.
                if (castFacingRight)
                {
                    // Each bolt is given the current damage, stun time and stun chance as
                    // arguments.
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 250, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 350, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                #endregion
            }

        }

        public override void Update()
        {
            base.Update();

            //Manage move frames.
            if (animationLength > 18)
            {
                // With animationLength starting at 20: 19 and 20 show frame 0, 17 and 18 frame 1,
                // 15 and 16 frame 2, 12 to 14 frame 3, 7 to 11 frame 4, and anything lower frame
                // 5.
                moveFrame = 0;
            }

            else if (animationLength > 16)
            {
                moveFrame = 1;
            }

            else if (animationLength > 14)
            {
                moveFrame = 2;
            }

            else if (animationLength > 11)
            {
                moveFrame = 3;
            }

            else if (animationLength > 6)
            {
                moveFrame = 4;
            }

            else
            {
                moveFrame = 5;
            }

            //Chance vitalrec up and down while this skill is animating.
            if (animationLength >= 0)
            {
                // Runs on every tick the counter is zero or more, which is one tick longer than
                // Draw shows the cast animation.
                player.MoveDuringAttackJump(0);
            }

            // The counter is decremented before the frame is chosen, and the tick that sets 9
            // below also sets frame 0. Frame 0 covers 9 to 7, frame 1 covers 6 to 4, and frame 2
            // covers 3 to 1. Nothing is drawn at 0.
            if (dischargeTime > 0)
                dischargeTime--;

            if (dischargeTime > 6)
            {
                dischargeFrame = 0;
            }

            else if (dischargeTime > 3)
            {
                dischargeFrame = 1;
            }

            else
            {
                dischargeFrame = 2;
            }


            // Once the cast animation counter drops below zero, the skill can be used again and
            // the discharge starts with 9 ticks.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;

                dischargeTime = 9;
                dischargeFrame = 0;
            }

            if (currentCooldown > 0)
            {
                // Blocks use while the cooldown set in Use is still running.
                canUse = false;
            }
            
            


            // Bolts advance here and in UpdateWhileSecondSet, so they keep moving whichever skill
            // set is active.
            UpdateLightning();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (animationLength > 0)
            {
                // Flips by the current facing rather than castFacingRight, so the animation turns
                // with the player while the bolts keep their cast side.
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White);
                }

                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }

            if (dischargeTime > 0)
            {
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetDischargeSourceRec(), Color.White);
                }

                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetDischargeSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }

            // Bolts are drawn regardless of the animation timers, so they stay visible after the
            // cast ends.
            foreach(SS1LightningBolt b in lightningBolts)
            {
                b.Draw(s);
            }
        }

        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);

            // Only the bolts are drawn here, not the cast or discharge animations.
            foreach (SS1LightningBolt b in lightningBolts)
            {
                b.Draw(s);
            }
        }

        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            UpdateLightning();
        }

        public void UpdateLightning()
        {
            // Use resets castTime to 60, so the first call after a cast gives 59 and the second
            // bolt comes on the tenth call. The later bolts follow 7, 7, 4 and 4 calls apart.
            castTime--;

            if (castTime == 50 && lightningAmount > 1)
            {
                PlayRandomUseSound();
                if (castFacingRight)
                {
                    // Right-facing offsets are measured from the vital rectangle's right edge.
                    // Left-facing ones are measured from its left edge, minus the same gap plus
                    // the 100 bolt width, so 100 becomes 200.
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 100, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 200, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
            }

            if (castTime == 43 && lightningAmount > 2)
            {
                PlayRandomUseSound();
                if (castFacingRight)
                {
                    // This third bolt lands farthest out. In order of casting, the gaps run 250,
                    // 100, 310, 160 and 200 rather than marching steadily outward.
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 310, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 410, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
            }

            if (castTime == 36 && lightningAmount > 3)
            {
                PlayRandomUseSound();
                if (castFacingRight)
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 160, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 260, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
            }

            if (castTime == 32 && lightningAmount > 4)
            {
                PlayRandomUseSound();
                if (castFacingRight)
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 200, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 300, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
            }

            if (castTime == 28 && lightningAmount > 5)
            {
                PlayRandomUseSound();
                if (castFacingRight)
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX + player.VitalRecWidth + 90, player.VitalRecY - 100, 100, 323), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
                else
                {
                    lightningBolts.Add(new SS1LightningBolt(new Rectangle(player.VitalRecX - 190, player.VitalRecY - 100, 100, player.VitalRecHeight + 100), damage, new Vector2(5, -5), 1, 1, 1, game, bankName + "_hit", damageToObjects, name, player, stunTime, chanceToStun, this));
                }
            }

            // Stepping i back after RemoveAt keeps the next bolt, which has shifted into slot i,
            // from being skipped.
            for (int i = 0; i < lightningBolts.Count; i++)
            {
                lightningBolts[i].Update();

                if (lightningBolts[i].Dead)
                {
                    lightningBolts.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
