/*
 * Throws burning grenades from a fixed pool of five, of which only the first maxAmmo are in play:
 * 2 at rank 1, up to 5 at rank 7. Use starts a 20-tick throw animation if one of those grenades is
 * waiting. Update steps the frames and releases one grenade through SetRectangles at tick 10.
 * Every frame, it also rebuilds the shown ammo, cooldown and canUse from the grenades' states.
 * Each grenade keeps its own state and reloadTimer, so charges come back one by one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class DroppinBombs : Skill
    {
        /// <summary>
        /// Built once in the constructor and reused; the loops run over shots.Count, so the pool
        /// size caps the usable charges at five.
        /// </summary>
        List<Grenade> shots;
        public DroppinBombs(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 1.25f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Droppin' Bombs";
            canUse = true;
            description = "Toss a short-fused explosive out in front of you.";
            fullCooldown = 300;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(2, 2, 198);
            this.shots = new List<Grenade>(){new Grenade(Game1.skillAnimations[name],bankName, name, play,this),
                                             new Grenade(Game1.skillAnimations[name],bankName, name, play,this),
                                             new Grenade(Game1.skillAnimations[name],bankName, name, play,this),
                                             new Grenade(Game1.skillAnimations[name],bankName, name, play,this),
                                             new Grenade(Game1.skillAnimations[name],bankName, name, play, this)
            };
            // Three thresholds give four looks: below rank 3, ranks 3–4, ranks 5–6, and rank 7 on.
            transformLevels = new int[] { 3, 5, 7 };
            this.cancelEarlyTimer = 1;
            this.costToBuy = 4;
            maxAmmo = 2;
            skillType = AttackType.AttackTypes.Fire;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Burn);
            skillTags.Add(SkillTag.Range);
            // The burn duration, the gap between burn ticks and the burn chance are handed to each
            // grenade when it is thrown.
            statusEffectTime = 350;
            fireTickBetweenDamage = 60;
            statusEffectChance = 8f;
            statusEffect = StatusEffect.Burn;
            bankName = "droppin_bombs";
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            this.nextRankOfSkill = Clone();

        }
     
        /// <summary>
        /// Ranks 2–7 raise damage from 1.45 to 2.15, burn chance from 8 up to 15, and charges from
        /// 2 to 5. Ranks that skip a field keep its previous value.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (this.skillRank)
            {
                case 2:
                    damage = 1.45f;
                    experience = 0;
                    statusEffectChance = 10;
                    break;
                case 3:
                    damage = 1.55f;
                    experience = 0;
                    maxAmmo = 3;
                    break;
                case 4:
                    damage = 1.75f;
                    experience = 0;
                    maxAmmo = 3;
                    statusEffectChance = 12;
                    break;
                case 5:
                    damage = 1.85f;
                    experience = 0;
                    maxAmmo = 4;
                    break;
                case 6:
                    damage = 2.05f;
                    experience = 0;
                    maxAmmo = 4;
                    statusEffectChance = 15;
                    break;
                case 7:
                    damage = 2.15f;
                    experience = 0;
                    maxAmmo = 5;
                    break;
            }
            SetExperienceToLevel();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
            // Grenades in any state other than waiting or reloading are cleared on a map change,
            // so charges and reload timers carry over.
            foreach(Grenade shot in shots)
            {
                if (shot.state != Grenade.State.waiting && shot.state != Grenade.State.reloading)
                    shot.ClearShot();
            }
        }

        /// <summary>
        /// Single row: frame n starts at x = playerWidth * n.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            return new Rectangle(playerWidth * moveFrame, 0, playerWidth, playerHeight);
        }

        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            // Unlike LeaveMap, clears every grenade whatever its state.
            foreach (Grenade shot in shots)
            {
                shot.ClearShot();
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Only starts the animation; the grenade leaves at tick 10 in Update. justPressed
            // limits this to one start per press, even when several grenades are waiting.
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == Grenade.State.waiting)
                    {
                        if (!justPressed)
                        {
                            justPressed = true;
                            animationLength = 20;
                            moveFrame = 0;
                            useKey = key;
                            // Every rank uses the lvl1 sound variant.
                            Sound.WwiseSetPlayerSwitch("droppin_bombs", "lvl1");
                            Sound.PlaySoundEventForPlayer("droppin_bombs_use");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Throws the first waiting grenade within maxAmmo and then breaks, so one throw spends one
        /// charge. Facing right, the 50 x 50 box spawns 150 pixels past the vital rectangle's right
        /// edge. Facing left it starts at X - 200, so its right edge is also 150 away. Damage is
        /// damage * totalStrength truncated: 1.25 * 37 = 46.25 becomes 46.
        /// </summary>
        public void SetRectangles()
        {
            // transformLevel runs 0–3 from the rank thresholds; rank 5 gives 2.
            int transformLevel = 0;
            if (this.skillRank >= transformLevels[2])
                transformLevel = 3;
            else if (this.skillRank >= transformLevels[1])
                transformLevel = 2;
            else if (this.skillRank >= transformLevels[0])
                transformLevel = 1;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == Grenade.State.waiting)
                    {
                        int angle = 57;
                        Rectangle shotRec;
                        if (player.FacingRight)
                        {
                            // y = VitalRecY + 57 - 40, which is 17 below the vital rectangle's
                            // top. The velocity (10, -4) sends the grenade forward and up.
                            shotRec = new Rectangle(player.VitalRecX + player.VitalRecWidth + 150, player.VitalRecY + angle - 40, 50,50);
                            shots[i].maxCooldown = this.fullCooldown;
                            shots[i].Throw(shotRec, (int)(damage * player.totalStrength), new Vector2(10, -4f), 1000, game.CurrentChapter.CurrentMap.MapName, transformLevel, statusEffectChance, this.statusEffectTime, fireTickBetweenDamage);

                        }
                        else
                        {
                            shotRec = new Rectangle(player.VitalRecX - 200, player.VitalRecY + angle - 40, 50, 50);
                            shots[i].maxCooldown = this.fullCooldown;
                            shots[i].Throw(shotRec, (int)(damage * player.totalStrength), new Vector2(-10, -4f), 1000, game.CurrentChapter.CurrentMap.MapName, transformLevel, statusEffectChance, this.statusEffectTime, fireTickBetweenDamage);

                        }
                        break;
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();
            StayInAir();
            // Counts waiting grenades among the first maxAmmo; with 3 charges and one reloading,
            // ammo shows 2.
            int ammoCount = 0;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == Grenade.State.waiting)
                        ammoCount++;

                }
            }
            this.ammo = ammoCount;
            if (animationLength > 0)
            {

                this.player.MoveDuringAttackJump(0f);

                // Four frames over 20 ticks: above 15 is frame 0, 11–15 frame 1, 6–10 frame 2, and
                // 5 or below frame 3.
                if (animationLength > 15)
                    this.moveFrame = 0;
                else if (animationLength > 10)
                    this.moveFrame = 1;
                else if (animationLength > 5)
                    this.moveFrame = 2;
                else
                    this.moveFrame = 3;

                // The release happens on tick 10, the first tick of frame 2.
                if (animationLength == 10)
                {
                    this.SetRectangles();
                }
            }

            if (animationLength < 0 && justPressed)
            {
                this.justPressed = false;
            }
            // The shown cooldown is the smallest reloadTimer among reloading grenades, so timers
            // 120 and 40 give 40, and none reloading gives 0.
            int maxReload = 0;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == Grenade.State.reloading)
                    {
                        if (maxReload == 0 || shots[i].reloadTimer<maxReload)
                            maxReload = shots[i].reloadTimer;
                    }
                }
            }
            this.currentCooldown = maxReload;
            bool somethingCanBeUsed = false;
            // Only grenades within maxAmmo are updated here; canUse stays true while any of them
            // is waiting.
            for(int i=0; i<shots.Count; i++)
            {
                if(maxAmmo >i)
                {
                    shots[i].Update();
                    if (shots[i].state == Grenade.State.waiting)
                        somethingCanBeUsed = true;
                }
            }
            this.canUse = somethingCanBeUsed;
            
        }

        /// <summary>
        /// Draws the body from the tier's sheet during the throw, then every pooled grenade, so
        /// thrown ones stay visible after the animation.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[2])
                {
                    s.Draw(rankFourSprite, player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else if (skillRank >= transformLevels[1])
                {

                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);

                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
            }
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

        /// <summary>
        /// On this path all five grenades update, with no throw, ammo or cooldown bookkeeping.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Update();
            }
        }

        /// <summary>
        /// Keeps thrown grenades visible when this path replaces Draw.
        /// </summary>
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

    }
}
