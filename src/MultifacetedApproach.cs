/*
 * Sends strikes at random nearby targets while holding the player at the spot where the skill was
 * used, then plays a return animation. Use saves the position and starts the teleport-out frames.
 * When they reach frame 6, SetRectangles picks a target inside a box around the player and throws
 * the first ready pooled instance beside it. While a strike runs, Update pins the player to the
 * saved spot and points the camera at the instance. When the instance starts reloading,
 * CheckUseNext may chain another strike from a queued use; otherwise the exit animation plays.
 * Pooled instances inside maxAmmo count as ammo, and their reload timers set the cooldown shown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class MultifacetedApproach : Skill
    {
        /// <summary>
        /// Six pooled instances cover the rank-6 maxAmmo of 5. Only indices below maxAmmo are used,
        /// counted or drawn.
        /// </summary>
        List<MultiFacetedApproachInstance> shots = new List<MultiFacetedApproachInstance>();

        /// <summary>
        /// This is the instance whose strike is in progress, or null when none is. Null is what
        /// lets Update start the exit.
        /// </summary>
        MultiFacetedApproachInstance currentShot;
        /// <summary>
        /// True while the return animation plays; exitFrame advances one step each time exitDelay
        /// counts down.
        /// </summary>
        bool exiting;

        List<Rectangle> potentialTargets = new List<Rectangle>();

        /// <summary>
        /// This is the side of the search box used by SetRectangles; the box's height is 85% of it.
        /// </summary>
        int attackRecWidth;

        Rectangle targetRec;
        Rectangle attackRec;

        int shotCooldown;

        int exitDelay = 3;

        int exitFrame;

        /// <summary>
        /// Set on use, and written back to player.Position on every step while the sequence is
        /// held.
        /// </summary>
        Vector2 originalPos;

        bool lastFacingRight;

        public MultifacetedApproach(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 2f;
            experience = 0;
            experienceUntilLevel = 15;
            skillRank = 1;
            name = "Multifaceted Approach";
            canUse = true;
            description = "Teleport to a nearby enemy to deal damage before returning to your starting position.";
            fullCooldown = 300;
            cancelEarlyTimer = 0;
            animationLength = 0;
            shots = new List<MultiFacetedApproachInstance>() { new MultiFacetedApproachInstance(game, play, this), new MultiFacetedApproachInstance(game, play, this), new MultiFacetedApproachInstance(game, play, this), new MultiFacetedApproachInstance(game, play, this), new MultiFacetedApproachInstance(game, play, this), new MultiFacetedApproachInstance(game, play, this)};
            potentialTargets = new List<Rectangle>();
            ammo = 3;
            maxAmmo = 3;
            shotCooldown = 300;
            attackRecWidth = 900;
            skillType = AttackType.AttackTypes.Cut;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillBarColor = new Color(134, 255, 255);
            transformLevels = new int[] {6 };
            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Slash);
            skillTags.Add(SkillTag.Strategic);
            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            nextRankOfSkill = (Skill)Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Damage rises by 0.25 per rank. maxAmmo goes to 4 at rank 3 and to 5 at rank 6, the
            // rank where transformLevels switches to the upgraded sheet.
            switch (skillRank)
            {
                case 2: damage = 2.25f; experience = 0; break;
                case 3: damage = 2.5f; experience = 0; maxAmmo = 4; break;
                case 4: damage = 2.75f; experience = 0; maxAmmo = 4; break;
                case 5: damage = 3f; experience = 0; maxAmmo = 4; break;
                case 6: damage = 3.25f; experience = 0; maxAmmo = 5; break;
                case 7: damage = 3.5f; experience = 0; maxAmmo = 5; break;

                default:
                    break;
            }
            SetExperienceToLevel();
        }
        public override Rectangle GetSourceRec()
        {
            // Frames 0–5 are 677×421 cells on the row at y = 796. Frame 6 and up start again at
            // the left of the row at y = 1217, so moveFrame 8 reads x = 1354 there.
            if(moveFrame < 6)
            return new Rectangle(677 * moveFrame, 796, 677, 421);
            else
                return new Rectangle(677 * (moveFrame - 6), 1217, 677, 421);
        }

        public override void StopSkill()
        {
            // Every field the sequence uses is reset and the camera override is dropped, so a
            // stopped use leaves no hold, exit animation or camera target behind.
            base.StopSkill();
            moveFrame = 0;
            exitFrame = 0;
            exitDelay = 0;
            frameDelay = 0;
            exiting = false;
            justPressed = false;
            animationLength = 0;
            currentShot = null;
            game.Camera.playerCameraOverride = Vector2.Zero;
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    // The skill starts only when a ready instance exists inside maxAmmo. No
                    // instance is thrown until the teleport-out frames reach 6.
                    if (maxAmmo > x && shots[x].state == MultiFacetedApproachInstance.State.ready)
                    {
                        if (!justPressed)
                        {
                            justPressed = true;
                            currentCooldown = fullCooldown;
                            // A value of 5 is above the hold threshold of 2 in Update, which keeps
                            // it pinned at 5 until the exit sets it to 2.
                            animationLength = 5;
                            useKey = key;
                            Sound.PlaySoundEventForPlayer("multifaceted_approach_tp_out");
                            player.Invincible(30);
                            // Frame 1 starts the teleport-out frames. frameDelay 5 makes this
                            // first frame last five updates, and each later frame lasts three.
                            moveFrame = 1;
                            exitFrame = 1;
                            exitDelay = 5;
                            exiting = false;
                            frameDelay = 5;
                            game.Camera.ShakeCamera(2, 2);
                            player.VelocityY = 0f;
	                        originalPos = player.Position;
                        }
                    }
                }
            }
        }

        public void SetRectangles()
        {
            // The hit lists are emptied first so that afterwards they hold only what
            // CheckFiniteCollisions finds in this search.
            enemiesHitThisAttack.Clear();
            bossesHitThisAttack.Clear();
            potentialTargets.Clear();
            interactiveObjectsThisAttack.Clear();
            // The search box is 900 wide and 765 tall and centred horizontally on the player. Its
            // top is 450 above the player's centre, so it reaches 315 below.
            CheckFiniteCollisions(new Rectangle(player.Rec.Center.X - attackRecWidth / 2, player.Rec.Center.Y - attackRecWidth / 2, attackRecWidth, (int)((float)attackRecWidth * .85f)), 0f, Vector2.Zero, 0, 0, false);
            foreach(Enemy enemy in enemiesHitThisAttack)
            {
                potentialTargets.Add(enemy.VitalRec);
            }
            foreach(Boss boss in bossesHitThisAttack)
            {
                potentialTargets.Add(boss.VitalRec);
            }
            // Interactive objects become targets only when no enemy or boss was found.
            if(potentialTargets.Count == 0)
            {
                foreach(InteractiveObject ob in interactiveObjectsThisAttack)
                {
                    potentialTargets.Add(ob.VitalRec);
                }
            }
            if(potentialTargets.Count > 0)
            {
                targetRec = potentialTargets[Game1.randomNumberGen.Next(potentialTargets.Count)];
                // Facing flips on every pick, so chained strikes come from alternating sides.
                player.FacingRight = !player.FacingRight;

                for(int i = 0; i < shots.Count; i++)
                {
                    // The first ready instance inside maxAmmo is thrown. If none is ready,
                    // currentShot keeps its old value.
                    if(maxAmmo > i && shots[i].state == MultiFacetedApproachInstance.State.ready)
                    {
                        int playerToTargetYOffset = -303;

                        int transformLevel = 0;
                        if(skillRank >= transformLevels[0])
                        {
                            transformLevel = 1;
                        }
                        if (player.FacingRight)
                        {
                            // Facing right, the 861×677 attack box starts 700 px left of the
                            // target plus a shift of -50 to 99, and 303 px above the target's
                            // centre plus a shift of -50 to 49. For a target at X 1000 with centre
                            // Y 500, the box lands at X 250–399 and Y 147–246. Facing left, it
                            // starts 180 px inside the target's right edge plus a shift of -100 to
                            // 49.
                            attackRec = new Rectangle(targetRec.X - 700 + Game1.randomNumberGen.Next(-50, 100), targetRec.Center.Y + playerToTargetYOffset + Game1.randomNumberGen.Next(-50, 50), 861, 677);
                            shots[i].Throw(attackRec, damage, new Vector2(18, -11), true, shotCooldown, transformLevel);
                            currentShot = shots[i];
                            break;
                        }
                        else
                        {
                            attackRec = new Rectangle(targetRec.X + targetRec.Width - 180 + Game1.randomNumberGen.Next(-100, 50), targetRec.Center.Y + playerToTargetYOffset + Game1.randomNumberGen.Next(-50, 50), 861, 677);
                            shots[i].Throw(attackRec, damage, new Vector2(-18, -11), false, shotCooldown, transformLevel);
                            currentShot = shots[i];
                            break;
                        }
                    }
                }
            }
            else
            {
                // With no target, a null currentShot makes Update start the exit on the same step.
                currentShot = null;
            }
        }

        public override void Update()
        {

            base.Update();

            // While animationLength is above 2, the player stays invincible, fixed at originalPos
            // and without vertical speed. animationLength is pinned at 5 here, so the hold lasts
            // until the exit sets it to 2.
            if(animationLength > 2)
            {
                player.InvincibleTime = 30;
                animationLength = 5;
                player.Position = originalPos;
                player.VelocityY = 0f;
	        }

            int currentAmmo = 0;
            for(int x = 0; x < shots.Count; x++)
            {
                {
                    if(maxAmmo > x)
                    {
                        if (shots[x].state == MultiFacetedApproachInstance.State.ready)
                        {
                            currentAmmo += 1;
                        }
                    }
                }
            }
            ammo = currentAmmo;

            // Teleport-out frames advance only from 1 to 5, and reaching 6 triggers the first
            // target search once. From Use, frame 6 arrives after 5 + 4 × 3 = 17 updates.
            if(moveFrame < 6 && moveFrame > 0)
            {
                frameDelay -= 1;
                if(frameDelay <= 0)
                {
                    frameDelay = 3;
                    moveFrame += 1;
                    if(moveFrame == 6)
                    {
                        SetRectangles();
                    }
                }
            }
            if (exiting)
            {
                // The first exit step uses the exitDelay of 5 left from Use; after that each step
                // takes 3. exiting ends once exitFrame passes 6.
                exitDelay -= 1;
                if (exitDelay <= 0)
                {
                    exitFrame += 1;
                    exitDelay = 3;
                    if (exitFrame > 6)
                    {
                        exiting = false;
                    }
                }
            }
            if(animationLength < 0 && justPressed)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
                useNext[2] = false;
            }
            // The cooldown shown is the shortest reload among reloading instances inside maxAmmo,
            // or 0 when none is reloading.
            int smallestCooldown = 0;
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x && shots[x].state == MultiFacetedApproachInstance.State.reloading)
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
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if (maxAmmo > x)
                    {
                        shots[x].Update();
                        // UpdateCooldown is called only outside the held sequence, when
                        // animationLength is 0 or below.
                        if (animationLength <= 0)
                        {
                            shots[x].UpdateCooldown();
                        }
                        if (shots[x].state == MultiFacetedApproachInstance.State.ready)
                        {
                            newCanUse = true;
                        }
                    }
                }
            }
            if(currentShot != null)
            {
                // Once the running instance starts reloading, its strike is over. CheckUseNext may
                // replace currentShot with a new strike; if currentShot is still the same
                // reloading instance, it is cleared so the exit can start.
                if (currentShot.state == MultiFacetedApproachInstance.State.reloading)
                {
                    CheckUseNext();
                    if(currentShot != null)
                    {
                        if (currentShot.state == MultiFacetedApproachInstance.State.reloading)
                        {
                            currentShot = null;
                        }
                    }
                }
            }

            // The exit starts only after the teleport-out has reached frame 6. Setting
            // animationLength to 2 ends the hold.
            if(currentShot == null)
            {
                if (animationLength > 2)
                {
                    if (moveFrame >= 6)
                    {
                        exiting = true;
                        animationLength = 2;
                        game.Camera.ShakeCamera(2, 2);
                        Sound.PlaySoundEventForPlayer("multifaceted_approach_tp_in");
                    }
                }
            }
            // The camera follows the running strike and returns to the player when the strike is
            // over.
            if(currentShot != null)
            {
                game.Camera.playerCameraOverride = currentShot.rec.Center.ToVector2();
            }
            else
            {
                game.Camera.playerCameraOverride = Vector2.Zero;
            }
            canUse = newCanUse;
        }
        public void CheckUseNext()
        {
            // Only one queued use is spent per call, checking useNext[2] first, then [1], then
            // [0]. It is spent only when a ready instance inside maxAmmo exists.
            if (useNext[2])
            {
                for (int x = 0; x < shots.Count; x++)
                {
                    {
                        if (maxAmmo > x && shots[x].state == MultiFacetedApproachInstance.State.ready)
                        {
                            Sound.PlaySoundEventForPlayer("multifaceted_approach_tp_out");
                            SetRectangles();
                            useNext[2] = false;
                            break;
                        }
                    }
                }
            }
            else if (useNext[1])
            {
                for (int x = 0; x < shots.Count; x++)
                {
                    {
                        if (maxAmmo > x && shots[x].state == MultiFacetedApproachInstance.State.ready)
                        {
                            Sound.PlaySoundEventForPlayer("multifaceted_approach_tp_out");
                            SetRectangles();
                            useNext[1] = false;
                            break;
                        }
                    }
                }
            }
            else if (useNext[0])
            {
                for (int x = 0; x < shots.Count; x++)
                {
                    {
                        if (maxAmmo > x && shots[x].state == MultiFacetedApproachInstance.State.ready)
                        {
                            Sound.PlaySoundEventForPlayer("multifaceted_approach_tp_out");
                            SetRectangles();
                            useNext[0] = false;
                            break;
                        }
                    }
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The teleport-out overlay comes from the row at y = 2429, using column moveFrame − 1
            // for frames 1–5.
            if (moveFrame < 6 && moveFrame > 0)
            {
                if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, new Rectangle((moveFrame - 1) * 530, 2429, 530, 398), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[name], player.Rec, new Rectangle((moveFrame - 1) * 530, 2429 , 530, 398), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
            }
            // The exit overlay comes from the row at y = 2031. exitFrame 6 is never drawn, even
            // though exiting continues until the frame passes 6.
            if (exitFrame < 6 && exitFrame > 0 && exiting)
            {
                if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, new Rectangle((exitFrame - 1) * 530, 2031, 530, 398), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[name], player.Rec, new Rectangle((exitFrame - 1) * 530, 2031, 530, 398), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);

                }
            }
            for (int x = 0; x < shots.Count; x++)
            {
                {
                    if(maxAmmo > x)
                    {
                        shots[x].Draw(s, 0);
                    }
                }
            }

        }

    }
}
