/*
 * Manages a healing skill backed by a pool of HealthPill objects, of which only the first maxAmmo
 * (2) are updated or thrown. Use starts a 60-tick animation if an active pill is ready. Update
 * maps the countdown to twelve frames and, at tick 26, calls SetRectangles to throw the first
 * ready pill, which heals a share of total max health and reloads for fullCooldown. Every tick,
 * Update also recounts ready pills into ammo, shows the shortest reload as currentCooldown and
 * enables the skill while any pill is ready. Pills keep updating and drawing while the skill sits
 * in the second set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    public class KeepHealthy : Skill
    {
        /// <summary>
        /// Pool of four pills; the use, throw and update loops skip index maxAmmo and above, so
        /// with maxAmmo 2 only the first two take part.
        /// </summary>
        List<HealthPill> shots;
        bool reloading = false;
        int shotSpeed = 25, timeOnScreen = 25, phase = 0, pierceAmount = 3;

        public KeepHealthy(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, false)
        {
            // Share of totalMaxHealth each pill restores; 0.20 of 1000 heals 200.
            healAmount = 0.20f;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Keep Healthy";
            canUse = true;
            description = "Take your magical vitamins to restore health!";
            // Reload ticks given to each pill when it is thrown.
            fullCooldown = 5400;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<HealthPill>() { new HealthPill(play), new HealthPill(play), new HealthPill(play), new HealthPill(play) };
            skillBarColor = new Color(243, 108, 79);
            maxAmmo = 2;
            ammo = 2;
            costToBuy = 1;
            cancelEarlyTimer = 1;
            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.none;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Utility);
            numberOfUses = maxAmmo;
            transformLevels = new int[] { 5 };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
            maxLevel = 5;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    healAmount = 0.22f;
                    experience = 0;
                    maxAmmo = 2;

                    break;
                case 3:
                    healAmount = 0.24f;
                    experience = 0;
                    maxAmmo = 2;
                    break;
                case 4:
                    healAmount = 0.27f;
                    experience = 0;
                    maxAmmo = 2;
                    break;
                case 5:
                    healAmount = 0.30f;
                    experience = 0;
                    maxAmmo = 2;
                    break;
            }
            // After the rank switch, uses and ammo reset to maxAmmo, refilling both pills, and the
            // experience for the next rank is raised 25% above what SetExperienceToLevel set.
            numberOfUses = maxAmmo;
            SetExperienceToLevel();
            experienceUntilLevel = (int)(experienceUntilLevel * 1.25f);
            ammo = maxAmmo;
        }

        /// <summary>
        /// Frames 0 to 6 sit in the top row and 7 onward in the second, each 530 by 398; frame 9
        /// reads x 1060, y 398.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (moveFrame < 7)
            {
                return new Rectangle(530 * moveFrame, 0, 530, 398);
            }
            return new Rectangle(530 * (moveFrame - 7), 398, 530, 398);
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // The animation starts only if an active pill is ready; justPressed stops a second
            // ready pill, or a running throw, from restarting it.
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == HealthPill.State.ready)
                    {
                        if (justPressed == false)
                        {
                            justPressed = true;
                            animationLength = 60;
                            moveFrame = 0;
                            useKey = key;
                            if (skillRank < transformLevels[0])
                            {
                                Sound.WwiseSetPlayerSwitch("keep_healthy", "lvl1");
                            }
                            else
                            {
                                Sound.WwiseSetPlayerSwitch("keep_healthy", "lvl2");
                            }
                            PlayRandomUseSound();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Throws the lowest-index ready active pill with a heal of (int)(totalMaxHealth *
        /// healAmount) and a reload of fullCooldown; the return limits each call to one pill.
        /// </summary>
        public void SetRectangles()
        {
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == HealthPill.State.ready)
                    {
                        game.Camera.ShakeCamera(5, 10, false);
                        shots[i].Throw((int)(player.totalMaxHealth * healAmount), fullCooldown);
                        return;
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();
            // Ammo mirrors the count of ready active pills every tick instead of being spent
            // directly.
            int availablePills = 0;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i && shots[i].state == HealthPill.State.ready)
                {
                    availablePills++;
                }
            }
            ammo = availablePills;
            if (animationLength > 0)
            {
                player.MoveDuringAttackJump(0);
            }
            // Five ticks per frame: 56 to 60 show frame 0, 51 to 55 frame 1, and so on down to 1
            // to 5 for frame 11; 0 or below also gives frame 11.
            if (animationLength > 55)
            {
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
            // The pill leaves at tick 26, the last tick of frame 6, just before the second sprite
            // row begins.
            if (animationLength == 26)
            {
                SetRectangles();
            }
            if (animationLength < 0 && justPressed == true)
            {
                justPressed = false;
            }
            // The shortest reload among active reloading pills becomes the displayed cooldown,
            // e.g. timers 3000 and 1200 show 1200; 0 means none found yet.
            int maxReload = 0;
            for (int i = 0; i < shots.Count; i++)
            {

                if(maxAmmo > i && shots[i].state == HealthPill.State.reloading)
                {
                    if (maxReload == 0 || shots[i].reloadTimer < maxReload)
                    {
                        maxReload = shots[i].reloadTimer;
                    }
                }
            }
            currentCooldown = maxReload;
            // Pills are updated before canUse is set, so a pill that finishes reloading this tick
            // enables the skill at once.
            bool tempCanUse = false;
            for(int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    shots[i].Update();
                    if (shots[i].state == HealthPill.State.ready)
                    {
                        tempCanUse = true;
                    }
                }
            }
            canUse = tempCanUse;
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                
            }
            // All four pills are drawn, not only the active ones; the texture follows the rank
            // tier.
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s, skillRank >= transformLevels[0] ? rankTwoSprite : Game1.skillAnimations["Keep Healthy"]);
            }
        }
        /// <summary>
        /// Keeps active pills updating, and so reloading, while the skill is in the second set.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    shots[i].Update();
                }
            }
        }
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            

            for (int i = 0; i < shots.Count; i++)
            {
                int level = skillRank;
                shots[i].Draw(s, skillRank >= transformLevels[0] ? rankTwoSprite : Game1.skillAnimations["Keep Healthy"]);
            }
        }

    }
}
