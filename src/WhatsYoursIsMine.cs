/*
 * Runs a trap skill over a fixed pool of three LandMine objects. Only the first maxAmmo of them
 * (1, 2 or 3 by rank) count toward ammo, cooldown and availability. Use only starts a 40-step
 * throw animation. Update maps that countdown to sprite frames and calls SetRectangles when it
 * reads 30, which throws a free inactive mine or, failing that, clears and rethrows an open one.
 * Update also derives ammo from inactive mines, currentCooldown from the shortest reload and
 * canUse from open or inactive mines, while LeaveMap, UnloadContent and the second-set methods
 * keep the pool cleared, updated and drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class WhatsYoursIsMine : Skill
    {
        /// <summary>
        /// Built once with exactly three mines; rank only changes how many of them maxAmmo lets the
        /// skill use, so no mine is ever added or removed.
        /// </summary>
        private List<LandMine> shots;
        public WhatsYoursIsMine(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            damage = 2.0f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "What's Yours is Mine";
            canUse = true;
            description = "Place an explosive trap on the ground. Good for low-maintenance killing.";
            fullCooldown = 240;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(243, 108, 79);
            transformLevels = new int[2] { 3, 6 };
            cancelEarlyTimer = 1;
            costToBuy = 4;
			// Starts at one usable mine; ApplyLevelUp raises it to 2 at rank 3 and to 3 at rank 6.
			maxAmmo = 1;

            bankName = "whats_yours_is_mine";
            shots = new List<LandMine>()
            {
                new LandMine(Game1.skillAnimations[name], bankName, name, play, this),
                new LandMine(Game1.skillAnimations[name], bankName, name, play, this),
                new LandMine(Game1.skillAnimations[name], bankName, name, play, this),
            };

            skillType = AttackType.AttackTypes.Fire;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Good;

            skillTags.Add(SkillTag.Burn);
            skillTags.Add(SkillTag.Strategic);

            // Copies the starting maxAmmo of 1; ApplyLevelUp does not touch numberOfUses.
            numberOfUses = maxAmmo;
            
            // These burn settings reach every mine through Throw in SetRectangles, together with
            // damage scaled by the player's strength.
            statusEffectTime = 350;
            fireTickBetweenDamage = 40;
            statusEffectChance = 25.0f;
            statusEffect = StatusEffect.Burn;

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = (Skill)Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Stats follow skillRank as it stands after base.ApplyLevelUp, and ranks outside 2 to
            // 7 keep their previous values. maxAmmo rises at ranks 3 and 6, the same ranks as
            // transformLevels, so new mines unlock together with the larger trap art.
            switch (skillRank)
            {
                case 2:
                    damage = 2.2f;
                    experience = 0;
                    statusEffectChance = 30;
					maxAmmo = 1;
                    break;
                case 3:
                    damage = 2.2f;
                    experience = 0;
                    statusEffectChance = 35;
					maxAmmo = 2;
                    break;
                case 4:
                    damage = 2.3f;
                    experience = 0;
					maxAmmo = 2;
                    statusEffectChance = 40;
                    break;
                case 5:
                    damage = 2.4f;
                    experience = 0;
					maxAmmo = 2;
                    statusEffectChance = 45;
                    break;
                case 6:
                    damage = 2.4f;
                    experience = 0;
					maxAmmo = 3;
                    statusEffectChance = 55;
                    break;
                case 7:
                    damage = 2.55f;
                    experience = 0;
					maxAmmo = 3;
                    statusEffectChance = 70;
                    break;
            }

            SetExperienceToLevel();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
            foreach (LandMine l in shots)
            {
                // Only mines still placed on the map are cleared. Inactive ones have nothing to
                // remove, and reloading ones are left so their reload state survives the map
                // change.
                if (l.state != LandMine.State.inactive && l.state != LandMine.State.reloading)
                {
                    l.ClearShot();
                }
            }
        }

        public override Rectangle GetSourceRec()
        {
            // Only the first two frames have tier rows: rank 6 or more reads y 1037 and rank 3 to
            // 5 reads y 639, while later frames always come from row 0. Frames are 530 by 398, so
            // moveFrame 1 starts at x 530.
            if (moveFrame < 2)
            {
                if (skillRank >= transformLevels[1])
                {
                    return new Rectangle(530 * moveFrame, 1037, 530, 398);
                }
                else if (skillRank >= transformLevels[0])
                {
                    return new Rectangle(530 * moveFrame, 639, 530, 398);
                }
            }
            return new Rectangle(530 * moveFrame, 0, 530, 398);
        }

        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            // Clears every mine whatever its state, unlike LeaveMap.
            foreach (LandMine m in shots)
            {
                m.ClearShot();
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            for (int l = 0; l < shots.Count; l++)
            {
                // Stops at the first qualifying mine. justPressed keeps a repeated press during
                // the animation from restarting it. No mine is thrown here; the animation
                // countdown triggers the throw from Update.
                if (maxAmmo > l && shots[l].state == LandMine.State.inactive || shots[l].state == LandMine.State.open)
                {
                    if (!justPressed)
                    {
                        justPressed = true;
                        animationLength = 40;
                        moveFrame = 0;
                        useKey = key;

                        PlayRandomUseSound();
                        
                    }
                    break;
                }
            }
        }

        public void SetRectangles()
        {
            // Tier 0, 1 or 2 from transformLevels {3, 6} grows the trap by a quarter per tier:
            // tier 1 gives 125 by 62 after truncation, and tier 2 gives 150 by 75.
            int transformLevel = 0;
            if (skillRank >= transformLevels[1])
            {
                transformLevel = 2;
            }
            else if (skillRank >= transformLevels[0])
            {
                transformLevel = 1;
            }

            bool left = false;
            // First choice is the lowest-index inactive mine within maxAmmo. It lands 35 pixels
            // past the vital rectangle's right edge when facing right, or 225 left of its x when
            // facing left, with velocity (±10, 2). Its damage is damage times totalStrength
            // truncated to int, e.g. 2.2 × 10 = 22.
            for (int l = 0; l < shots.Count; l++)
            {
                if (maxAmmo > l && shots[l].state == LandMine.State.inactive)
                {
                    int armOffset = 57;
                    Rectangle rec;
                    if (player.FacingRight)
                    {
                        rec = new Rectangle(player.VitalRecX + player.VitalRecWidth + 35, player.VitalRecY + armOffset, 100 + (int)(100.0f * 0.25f * transformLevel), 50 + (int)(50.0f * 0.25f * transformLevel));
                        shots[l].transformLevel = transformLevel;
                        shots[l].maxCooldown = fullCooldown;
                        shots[l].Throw(rec, (int)(damage * player.totalStrength), new Vector2(10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, statusEffectTime, statusEffectChance, fireTickBetweenDamage);
                    }
                    else
                    {
                        rec = new Rectangle(player.VitalRecX - 225, player.VitalRecY + armOffset, 100 + (int)(100.0f * 0.25f * transformLevel), 50 + (int)(50.0f * 0.25f * transformLevel));
                        shots[l].transformLevel = transformLevel;
                        shots[l].maxCooldown = fullCooldown;
                        shots[l].Throw(rec, (int)(damage * player.totalStrength), new Vector2(-10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, statusEffectTime, statusEffectChance, fireTickBetweenDamage);
                    }
                    left = true;
                    break;
                }
            }
            if (!left)
            {
                // With no inactive mine, an open one is recycled. Mines are sorted by timeActive
                // and reversed so the largest comes first, and only the first maxAmmo entries of
                // that order are tried. E.g. two open mines with timeActive 300 and 120 reuse the
                // one at 300. IndexOf maps each sorted entry back to its slot in the pool.
                List<LandMine> l = shots.OrderBy(x => x.timeActive).ToList();
                l.Reverse();
                for (int x = 0; x < l.Count; x++)
                {
                    int o = shots.IndexOf(l[x]);
                    if (maxAmmo > x && shots[o].state == LandMine.State.open)
                    {
                        shots[o].ClearShot();
                        int armOffset = 57;
                        Rectangle rec;
                        if (player.FacingRight)
                        {
                            rec = new Rectangle(player.VitalRecX + player.VitalRecWidth + 35, player.VitalRecY + armOffset, 100 + (int)(100.0f * 0.25f * transformLevel), 50 + (int)(50.0f * 0.25f * transformLevel));
                            shots[o].transformLevel = transformLevel;
                            shots[o].maxCooldown = fullCooldown;
                            shots[o].Throw(rec, (int)(damage * player.totalStrength), new Vector2(10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, statusEffectTime, statusEffectChance, fireTickBetweenDamage);
                        }
                        else
                        {
                            rec = new Rectangle(player.VitalRecX - 225, player.VitalRecY + armOffset, 100 + (int)(100.0f * 0.25f * transformLevel), 50 + (int)(50.0f * 0.25f * transformLevel));
                            shots[o].transformLevel = transformLevel;
                            shots[o].maxCooldown = fullCooldown;
                            shots[o].Throw(rec, (int)(damage * player.totalStrength), new Vector2(-10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, statusEffectTime, statusEffectChance, fireTickBetweenDamage);
                        }
                        left = true;
                        break;
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();
            StayInAir();

            // Counts only inactive mines within maxAmmo, so placed or reloading mines never show
            // as ammo.
            int ammo = 0;
            for (int l = 0; l < shots.Count; l++)
            {
                if (maxAmmo > l && shots[l].state == LandMine.State.inactive)
                {
                    ammo++;
                }
            }
            this.ammo = ammo;

            // The 40-step countdown from Use maps to frames 0 to 5, and at 7 or below the last
            // frame set stays. The mine is thrown exactly when the countdown reads 30, the step
            // where the frame switches from 1 to 2.
            if (animationLength > 0)
            {
                player.MoveDuringAttackJump();
                if (animationLength > 35)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 30)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 25)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 19)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 13)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 7)
                {
                    moveFrame = 5;
                }
                if (animationLength == 30)
                {
                    SetRectangles();
                }
            }

            // After the countdown goes negative, justPressed and the three useNext flags reset, so
            // Use can start another throw.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
                useNext[2] = false;
            }

            // currentCooldown shows the shortest reloadTimer among usable reloading mines, or 0
            // when none is reloading. Because minLeft == 0 also means not yet set, a reloadTimer
            // of 0 is replaced by a later mine's value.
            int minLeft = 0;
            for (int l = 0; l < shots.Count; l++)
            {
                if (maxAmmo > l && shots[l].state == LandMine.State.reloading)
                {
                    if (minLeft == 0 || shots[l].reloadTimer < minLeft)
                    {
                        minLeft = shots[l].reloadTimer;
                    }
                }
            }
            currentCooldown = minLeft;

            // Only usable mines are updated here. canUse stays true while any of them is open or
            // inactive, since SetRectangles can still recycle an open mine.
            bool left = false;
            for (int l = 0; l < shots.Count; l++)
            {
                if (maxAmmo > l)
                {
                    shots[l].Update();
                    if (shots[l].state == LandMine.State.open || shots[l].state == LandMine.State.inactive)
                    {
                        left = true;
                    }
                }
            }
            canUse = left;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

             // The throw animation covers the player rectangle and is mirrored when facing left.
             // All three mines are drawn every frame regardless of maxAmmo.
             if (animationLength > 0)
            {
                if (player.FacingRight)
                    s.Draw(Game1.skillAnimations[this.drawName], player.Rec, GetSourceRec(), Color.White);
                else
                    s.Draw(Game1.skillAnimations[this.drawName], player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            } 
            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Draw(s);
            }
        }

        /// <summary>
        /// While the skill sits in the second set, all three mines keep updating, not just the
        /// first maxAmmo as in Update.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int l = 0; l < shots.Count; l++)
            {
                shots[l].Update();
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
