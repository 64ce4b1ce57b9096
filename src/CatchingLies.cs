/*
 * Throws bear traps from a fixed pool of three, and only the first maxAmmo traps take part, so
 * rank sets how many can be out at once. A use starts a 40-step animation, and the throw itself
 * happens in SetRectangles when animationLength equals 30. If no trap is unused, the open trap
 * that has been out longest is cleared and thrown again. Update recounts ammo from trap states,
 * shows the shortest reload as the skill's cooldown, and keeps canUse true while any active trap
 * is open or unused.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class CatchingLies : Skill
    {
        /// <summary>
        /// Traps are reused through their states and never added or removed. Index x takes part
        /// only while x &lt; maxAmmo.
        /// </summary>
        List<BearTrap> shots = new List<BearTrap>();

        public CatchingLies(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = .4f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Catching Lies";
            canUse = true;
            description = "According to a 1987 study, bear traps are the most effective tool for dispatching your foes.";
            fullCooldown = 240;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(137, 137, 137);
            transformLevels = new int[] { 3, 5 };
            costToBuy = 4;
            // Three traps are built up front to cover the rank-5 maxAmmo of 3; at rank 1 only the
            // first one is used.
            maxAmmo = 1; shots = new List<BearTrap>() { new BearTrap(Game1.skillAnimations[name], bankName, name, play, this), new BearTrap(Game1.skillAnimations[name], bankName, name, play, this), new BearTrap(Game1.skillAnimations[name], bankName, name, play, this) };
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Stun);
            skillTags.Add(SkillTag.Strategic);
            numberOfUses = maxAmmo;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = (Skill)Clone();
            cancelEarlyTimer = 5;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Only damage and maxAmmo change with rank, and ranks above 5 keep the rank-5 values.
            // Raising maxAmmo to 3 at rank 5 brings the third pooled trap into play.
            switch (skillRank)
            {
                case 2: damage = .5f; experience = 0; maxAmmo = 2; break;
                case 3: damage = .6f; experience = 0; maxAmmo = 2; break;
                case 4: damage = .7f; experience = 0; maxAmmo = 2; break;
                case 5: damage = .8f; experience = 0; maxAmmo = 3; break;
                default:
                    break;
            }
            SetExperienceToLevel();
        }
        public override void LeaveMap()
        {
            base.LeaveMap();
            // Only traps that are out on the map are cleared. Unused and reloading traps are left
            // as they are across the map change.
            foreach(BearTrap shot in shots)
            {
                if (shot.state != BearTrap.State.notUsed && shot.state != BearTrap.State.reloading)
                {
                    shot.ClearShot();
                }
            }
        }
        public override Rectangle GetSourceRec()
        {
            // Frames are 530×398 cells along one row, so moveFrame 3 reads from x = 1590.
            return new Rectangle(moveFrame * 530, 0, 530, 398);
        }
        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            // Unlike LeaveMap, every trap is cleared here, whatever its state.
            foreach (BearTrap shot in shots)
            {
                shot.ClearShot();
            }
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // This only starts the animation. Because && binds tighter than ||, the test passes
            // for an unused trap inside maxAmmo or for an open trap at any index. The justPressed
            // guard makes several matches start the animation only once.
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x && shots[x].state == BearTrap.State.notUsed || shots[x].state == BearTrap.State.open)
                    {
                        if (!justPressed)
                        {
                            justPressed = true;
                            animationLength = 40;
                            moveFrame = 0;
                            useKey = key;
                            PlayRandomUseSound();
                        }
                    }
                }
            }
        }

        public void SetRectangles()
        {
            // Trap look by rank is 0 below rank 3, 1 for ranks 3–4 and 2 from rank 5, the same
            // split GetTexture uses for the sheet.
            int transformLevel = 0;
            if(skillRank >= transformLevels[1])
            {
                transformLevel = 2;
            }else if(skillRank >= transformLevels[0])
            {
                transformLevel = 1;
            }
            bool thrown = false;
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    // The first choice is the lowest-index unused trap inside maxAmmo, and the
                    // break throws only one trap per use.
                    if (maxAmmo > x && shots[x].state == BearTrap.State.notUsed)
                    {
                        int y = 57;
                        Rectangle spawn;
                        if (player.FacingRight)
                        {
                            // Facing right, the 100×50 spawn box starts 35 px past the vital area.
                            // Facing left, it starts 225 px left of the vital area's X, so its
                            // right edge is 125 px away. Damage is the multiplier times total
                            // strength, truncated to int: 0.4 × 57 = 22.8 gives 22.
                            spawn = new Rectangle(player.VitalRecX + player.VitalRecWidth + 35, player.VitalRecY + y, 100, 50);
                            shots[x].transformLevel = transformLevel;
                            shots[x].maxCooldown = fullCooldown;
                            shots[x].Throw(spawn, (int)((float)damage * (float)player.totalStrength), new Vector2(10, 2), 1000, game.CurrentChapter.CurrentMap.MapName);
                        }
                        else
                        {
                            spawn = new Rectangle(player.VitalRecX - 225, player.VitalRecY + y, 100, 50);
                            shots[x].transformLevel = transformLevel;
                            shots[x].maxCooldown = fullCooldown;
                            shots[x].Throw(spawn, (int)((float)damage * (float)player.totalStrength), new Vector2(-10, 2), 1000, game.CurrentChapter.CurrentMap.MapName);
                        }
                        thrown = true;
                        break;
                    }

                }
            }

            // With no unused trap, an open one is recycled. Sorting by timeActive and then
            // reversing puts the longest-active trap first, so with open traps at 300 and 120 the
            // 300 one is thrown again. The maxAmmo limit here applies to the position in the
            // sorted order, not to the pool index.
            if (!thrown)
            {
                List<BearTrap> sortedList = shots.OrderBy(x => x.timeActive).ToList();
                sortedList.Reverse();
                for (int i = 0; i < sortedList.Count; i++)
                {
                    {
                        // IndexOf maps the sorted entry back to the pool, so the trap is changed
                        // in place.
                        int ind = shots.IndexOf(sortedList[i]);
                        if (maxAmmo > i && shots[ind].state == BearTrap.State.open)
                        {
                            shots[ind].ClearShot();
                            int y = 57;
                            Rectangle spawn;
                            if (player.FacingRight)
                            {
                                spawn = new Rectangle(player.VitalRecX + player.VitalRecWidth + 35, player.VitalRecY + y, 100, 50);
                                shots[ind].transformLevel = transformLevel;
                                shots[ind].maxCooldown = fullCooldown;
                                shots[ind].Throw(spawn, (int)((float)damage * (float)player.totalStrength), new Vector2(10, 2), 1000, game.CurrentChapter.CurrentMap.MapName);
                            }
                            else
                            {
                                spawn = new Rectangle(player.VitalRecX - 225, player.VitalRecY + y, 100, 50);
                                shots[ind].transformLevel = transformLevel;
                                shots[ind].maxCooldown = fullCooldown;
                                shots[ind].Throw(spawn, (int)((float)damage * (float)player.totalStrength), new Vector2(-10, 2), 1000, game.CurrentChapter.CurrentMap.MapName);
                            }
                            thrown = true;
                            break;
                        }
                    }
                }
            }
           
        }
        public override void Update()
        {

            base.Update();
            StayInAir();

            // Ammo is the count of unused traps among the first maxAmmo; open and reloading traps
            // don't count.
            int currentAmmo = 0;
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x && shots[x].state == BearTrap.State.notUsed)
                    {
                        currentAmmo += 1;
                    }
                }
            }
            ammo = currentAmmo;
            if (animationLength > 0)
            {
                player.MoveDuringAttackJump(0f);
                // Frame bands by animationLength: 36–40 gives 0, 31–35 gives 1, 26–30 gives 2,
                // 20–25 gives 3, 14–19 gives 4 and 8–13 gives 5. At 7 or below the frame stays at
                // 5.
                if(animationLength > 35)
                {
                    moveFrame = 0;
                }
                else if(animationLength > 30)
                {
                    moveFrame = 1;
                }
                else if(animationLength > 25)
                {
                    moveFrame = 2;
                }
                else if(animationLength > 19)
                {
                    moveFrame = 3;
                }
                else if(animationLength > 13)
                {
                    moveFrame = 4;
                }
                else if(animationLength > 7)
                {
                    moveFrame = 5;
                }
               
                // The throw is tied to this single value, where frame 2 begins, not to a frame
                // change.
                if(animationLength == 30)
                {
                    SetRectangles();
                }
            }
            // A negative animationLength marks the end of the animation. Clearing justPressed and
            // the three useNext flags lets the next press start a fresh throw.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
                useNext[2] = false;
            }

            // The cooldown shown is the shortest reload among active reloading traps, with 0
            // meaning none is reloading; timers of 90 and 40 give 40.
            int smallestCooldown = 0;
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x && shots[x].state == BearTrap.State.reloading)
                    {
                        if (smallestCooldown == 0 || shots[x].reloadTimer < smallestCooldown)
                        {
                            smallestCooldown = shots[x].reloadTimer;
                        }
                    }
                }
            }
            currentCooldown = smallestCooldown;
            bool newCanUse = false;
            // Only the first maxAmmo traps update here. The skill stays usable while any of them
            // is open or unused, since an open trap can be recycled.
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x)
                    {
                        shots[x].Update();
                        if (shots[x].state == BearTrap.State.open || shots[x].state == BearTrap.State.notUsed)
                        {
                            newCanUse = true;
                        }
                    }
                }
            }
            canUse = newCanUse;
        }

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
            // The throw pose is drawn over the player's rectangle only while animating, mirrored
            // when facing left.
            if(animationLength > 0)
            {
                if (player.FacingRight)
                {
                    s.Draw(GetTexture(), player.Rec, GetSourceRec(), Color.White);
                }
                else
                {
                    s.Draw(GetTexture(), player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                }
            }
            for (int x = 0; x < shots.Count; x++)
            {
                shots[x].Draw(s);
            }

        }

        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            // On this path every pooled trap updates, not only the first maxAmmo as in Update.
            for (int x = 0; x < shots.Count; x++)
            {
                shots[x].Update();
            }
        }

        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            for (int x = 0; x < shots.Count; x++)
            {
                shots[x].Draw(s);
            }
        }

    }
}
