/*
 * Runs a water dash. Use starts a 39-tick animation and resets the cooldown and per-attack hit
 * lists. Update then advances moveFrame every third tick, pushes the player forward at a fixed
 * speed, clears the hit lists at intervals so targets can be struck again, and checks collisions
 * while moveFrame is between 1 and 10. From rank 3 the animation replays frames 3–5 by extending
 * animationLength, and from rank 6 a double-damage strike lands on frame 8. The overridden
 * CheckCollisions applies strength, boosts, crits and modifiers to enemies and bosses, and deals
 * single hits to interactive objects.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// Tiers follow transformLevels {3, 6}: ranks 1–2 use the base sheet, 3–5 use rankTwoSprite and
    /// 6–7 use rankThreeSprite.
    /// </summary>
    public class RideTheTide : Skill
    {
        /// <summary>
        /// A 75-pixel-wide strip just past the leading edge of the player's vital rectangle, 35
        /// pixels taller than it. It is passed to StopMovementAtNonpassableObjects on every dash
        /// tick.
        /// </summary>
        Rectangle checkPlatRec;
        /// <summary>
        /// Hitbox shared by the heavy strike and CheckFiniteCollisions. SetRectangles rebuilds it
        /// on use and on every animating tick.
        /// </summary>
        Rectangle attackRec;
        /// <summary>
        /// Counts how many times this use has looped back from frame 6 to frame 3. Use resets it.
        /// </summary>
        int timeAtTop;

        public RideTheTide(Texture2D sheet, Player play, Texture2D ico)
           : base(sheet, play, ico, true)
        {
            // Rank-1 damage fraction. ApplyLevelUp steps it through .53, .56 and so on up to .7 at
            // rank 7.
            damage = 25f / 50f;
            experience = 0;
            experienceUntilLevel = 800;
            skillRank = 1;
            name = "Ride the Tide";
            canUse = true;
            description = "Conjure a mighty tide and shred the waves... and your enemies!";
            fullCooldown = 210;
            animationLength = 0;
            hitPauseTime = 0;
            skillBarColor = new Color(0, 166, 255);
            transformLevels = new int[] { 3, 6 };
            skillType = AttackType.AttackTypes.Water;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTier = SkillTier.Good;

            skillTags.Add(SkillTag.Water);
            skillTags.Add(SkillTag.Dash);
     
            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            numberOfHits = 4;

            // Cloned after every field above, including numberOfHits, is set.
            nextRankOfSkill = this.Clone(); 
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            // The base call runs first, then the switch sets damage for the new rank. Ranks
            // outside 2–7 keep their current damage.
            base.ApplyLevelUp(silent);

            switch (skillRank)
            {
                case 2:
                    damage = .53f;
                    experience = 0;
                    break;
                case 3:
                    damage = .56f;
                    experience = 0;
                    break;
                case 4:
                    damage = .59f;
                    experience = 0;
                    break;
                case 5:
                    damage = .62f;
                    experience = 0;
                    break;
                case 6:
                    damage = .65f;
                    experience = 0;
                    break;
                case 7:
                    damage = .7f;
                    experience = 0;
                    break;

            }

            SetExperienceToLevel();

            // From rank 3 every rank gets seven hits. Ranks 1–2 keep the four set in the
            // constructor.
            if (skillRank >= transformLevels[1])
            {
                numberOfHits = 7;
            }
            else if (skillRank >= transformLevels[0])
            {
                numberOfHits = 7;
            }
            description = "Conjure a mighty tide and shred the waves... and your enemies!";
        }

        public override Rectangle GetSourceRec()
        {
            // Ranks 1–2 use 601×398 cells, six per row across three rows. For example, frame 8 is
            // (1202, 398, 601, 398).
            if (skillRank < transformLevels[0])
            {
                if (moveFrame < 6)
                {
                    return new Rectangle(moveFrame * 601, 0, 601, 398);
                }
                else if (moveFrame < 12)
                {
                    return new Rectangle((moveFrame - 6) * 601, 398, 601, 398);
                }
                else
                {
                    return new Rectangle((moveFrame - 12) * 601, 796, 601, 398);
                }
            }
            else if (skillRank < transformLevels[1])
            {
                // Ranks 3–5 use 761×430 cells. The first row starts at x = 601 and holds frames
                // 0–3; the next two rows hold five frames each from x = 0. For example, frame 2 is
                // (2123, 0, 761, 430).
                if (moveFrame < 4)
                {
                    return new Rectangle(601 + moveFrame * 761, 0, 761, 430);
                }
                else if (moveFrame < 9)
                {
                    return new Rectangle((moveFrame - 4) * 761, 430, 761, 430);
                }
                else
                {
                    return new Rectangle((moveFrame - 9) * 761, 860, 761, 430);
                }
            }
            else
            {
                // Ranks 6–7 use 733×562 cells. Frame 0 takes the third cell of the bottom row at
                // (1466, 1124); frames 1–5 fill the top row, 6–10 the middle row, and 11 onward
                // start the bottom row at x = 0.
                if (moveFrame == 0)
                {
                    return new Rectangle(1466, 1124, 733, 562);
                }
                else if (moveFrame < 6)
                {
                    return new Rectangle((moveFrame - 1) * 733, 0, 733, 562);
                }
                else if (moveFrame < 11)
                {
                    return new Rectangle((moveFrame - 6) * 733, 562, 733, 562);
                }
                else
                {
                    return new Rectangle((moveFrame - 11) * 733, 1124, 733, 562);
                }
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed stops a restart while the skill is held or still animating. Update
            // clears it once animationLength drops below zero.
            if (!justPressed)
            {
                justPressed = true;

                // The Wwise switch is set before PlayRandomUseSound so that the use sound matches
                // the tier.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("ride_the_tide", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("ride_the_tide", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("ride_the_tide", "lvl3");
                }

                PlayRandomUseSound();

                currentCooldown = fullCooldown;
                // Clearing the counter and all three hit lists lets this use strike targets that
                // the previous use already hit.
                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();

                // 39 is a multiple of 3, so the frame steps in Update, which fire when
                // animationLength % 3 == 0, line up from the first tick. moveFrame and timeAtTop
                // restart the animation and the loop count.
                animationLength = 39;
                timeAtTop = 0;
                moveFrame = 0;
                useKey = key;

                SetRectangles();

                // Only ranks 6 and up shake the camera when the dash starts.
                if (skillRank >= transformLevels[1])
                {
                    game.Camera.ShakeCamera(10, 5);
                }
            }
        }

        public void SetRectangles()
        {
            // The hitbox uses a different x offset for each facing and tier. checkPlatRec always
            // sits on the side the player faces.
            if (player.FacingRight)
            {
                checkPlatRec = new Rectangle(player.VitalRecX + player.VitalRecWidth, player.VitalRecY, 75, player.VitalRecHeight + 35);

                if (skillRank >= transformLevels[1])
                {
                    attackRec = new Rectangle(player.RecX + 130, player.RecY, 325, 363);
                }
                else if (skillRank >= transformLevels[0])
                {
                    attackRec = new Rectangle(player.RecX + 146, player.RecY + 86, 290, 323);
                }
                else
                    attackRec = new Rectangle(player.Rec.X - 35 + 258, player.RecY - 32 + 32, 299, 323);
            }
            else
            {
                checkPlatRec = new Rectangle(player.VitalRecX - 75, player.VitalRecY, 75, player.VitalRecHeight + 35);
                if (skillRank >= transformLevels[1])
                {
                    attackRec = new Rectangle(player.Rec.X + 70, player.RecY, 325, 363);
                }
                else if (skillRank >= transformLevels[0])
                {
                    attackRec = new Rectangle(player.RecX + 114, player.RecY + 86, 290, 305);
                }
                else
                    attackRec = new Rectangle(player.Rec.X - 35 + 93, player.RecY - 32 + 32, 299, 323);
            }
        }


        public override void Update()
        {
            base.Update();

            // Each tick where animationLength is a multiple of 3 advances one frame. When a
            // looping tier reaches frame 6, it drops back to 3 and adds 9 ticks, exactly three
            // frames' worth, so frames 3–5 replay and the multiple-of-3 phase is kept. Rank 4
            // loops once and adds 9 ticks; rank 6 loops twice and adds 18.
            if (animationLength > 0 && animationLength % 3 == 0)
            {
                moveFrame ++;

                if (((skillRank >= transformLevels[0] && skillRank < transformLevels[1] && timeAtTop < 1) 
                    || (skillRank >= transformLevels[1] && timeAtTop < 2)) && moveFrame == 6)
                {
                    timeAtTop++;
                    moveFrame = 3;
                    animationLength += 9;
                }
            }

            // Clearing hitThisTime and the enemy and boss lists lets the same targets be hit
            // again: every 9 ticks below rank 3, and every 7 ticks from rank 3. At rank 6 and up,
            // clearing stops once moveFrame reaches 8. Interactive objects are cleared only on
            // multiples of 15 where the first condition is false.
            if ((animationLength % 9 == 0 && skillRank < transformLevels[0])
                || (animationLength % 7 == 0 && skillRank >= transformLevels[0] && (moveFrame < 8 || skillRank < transformLevels[1])))
            {
                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
            }
            else if (animationLength % 15 == 0)
            {
                interactiveObjectsThisAttack.Clear();
            }

            // Damage is dealt only on frames 1–10; frame 0 and frames 11 onward do nothing.
            if(moveFrame > 0 && moveFrame < 11)
            {
                // moveFrame changes only on ticks where animationLength is a multiple of 3, and
                // the increment above runs first. So this test is true only on the tick frame 8
                // begins, giving one double-damage strike per use with 30 knockback and shake 4,
                // 5. hitPauseTime is 3 for this call only.
                if(moveFrame == 8 && animationLength % 3 == 0 && skillRank >= transformLevels[1])
                {
                    hitPauseTime = 3;

                    CheckCollisions(attackRec, damage * 2, new Vector2(30, -5), 4, 5);
                }

                // Reset so the regular finite collisions below cause no hit pause.
                hitPauseTime = 0;

                // Shake time and magnitude for the regular hits: 0 for ranks 1–2, 1 from rank 3.
                int shift = 0;

                if (skillRank < transformLevels[0])
                    shift = 0;
                else
                    shift = 1;

                CheckFiniteCollisions(attackRec, damage, new Vector2(8, -5), shift, shift,true);
            }

            if(animationLength > 0)
            {
                SetRectangles();

                // Speed is a fixed 12 per tick, or 12 / 1.6 = 7.5 underwater, with its sign set by
                // facing. VelocityX is overwritten on every animating tick.
                float velocityDivider = 1;
                if (player.underwater)
                {
                    velocityDivider = 1.6f;
                }

                if (player.FacingRight)
                    player.VelocityX = 12 / velocityDivider;
                else
                    player.VelocityX = -(12 / velocityDivider);

                StopMovementAtNonpassableObjects(checkPlatRec);
            }

            // Once the animation has passed below zero, the dash stops and a new use is allowed.
            if(animationLength < 0 && justPressed)
            {
                player.VelocityX = 0;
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

            // Draw sizes match the source cells: 601×398 at the player origin for ranks 1–2,
            // 761×430 at 115 left and 32 up for ranks 3–5, and 733×562 at 101 left and 164 up for
            // ranks 6–7.
            Rectangle drawRec = new Rectangle(player.Rec.X, player.RecY, 601, 398);

            if (skillRank >= transformLevels[1])
            {
                drawRec = new Rectangle(player.Rec.X - 34 - 67, player.RecY - 32 - 132, 733, 562);
            }
            else if (skillRank >= transformLevels[0])
            {
                drawRec = new Rectangle(player.Rec.X - 34 - 81, player.RecY - 32, 761, 430);
            }

            // Drawn only while animating. When facing left, the sprite is flipped inside the same
            // rectangle.
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[1])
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
                    s.Draw(Game1.skillAnimations[this.drawName], drawRec, GetSourceRec(), Color.White,
                        0, Vector2.Zero, player.FacingRight == true ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
            }
        }

        /// <summary>
        /// Damage is scaled once by strength and boosts for every target. It then hits every
        /// overlapping enemy, interactive object and boss without consulting the per-attack hit
        /// lists, so each call can hit the same target again.
        /// </summary>
        public override void CheckCollisions(Rectangle attackRec, float damage, Vector2 kbvel, int shakeTime, int shakeMag, RandomizedKnockbackRange? randomizedKnockback = null, Rectangle? velocityCheckRec = null)
        {
                damage *= player.totalStrength;

                CalculateBoostDamage(ref damage);

            for (int i = 0; i < enemies.Count; i++)
            {
                float xVel = 0;

                if (enemies[i].CanBeHit && !enemies[i].Respawning && attackRec.Intersects(enemies[i].VitalRec))
                {
                    if (shakeTime > 0)
                    {
                        Game1.camera.ShakeCamera(shakeTime, shakeMag);
                        // Rumble strength is shakeMag / 10, so a shake magnitude of 5 gives 0.5.
                        MyGamePad.SetRumble(shakeTime, (((float)shakeMag / 100) * 10));
                    }

                    // Knockback points the way the player faces: Math.Abs makes it positive to the
                    // right, and -kbvel.X is used to the left.
                    if (player.FacingRight)
                    {
                        xVel = Math.Abs(kbvel.X);
                    }
                    else
                    {
                        xVel = -kbvel.X;
                    }

                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, enemies[i].VitalRec), player.FacingRight, skillEffectType);
                    PlayRandomHitSound();

                    // Every multiplier below truncates to int. If damage is 70 after strength and
                    // boost: a flying enemy with Avian Aggression gives 87, a crit then gives 130,
                    // and a skill damage modifier of 1.2 then gives 156.
                    float finalDamage = damage;

                    bool criticalHit = false;
                    if (game.Player.CheckHasPassive("Avian Aggression") && enemies[i].enemyTags.Contains(Enemy.EnemyTag.flying))
                    {
                        finalDamage = (int)(finalDamage * 1.25f);
                    }

                    if (player.critChanceModifier > 0)
                    {
                        // Next(100) returns 0–99, so a critChanceModifier of 25 crits on rolls
                        // 0–24, a 25% chance.
                        int randNum = Game1.randomNumberGen.Next(100);
                        if (randNum < player.critChanceModifier)
                        {
                            criticalHit = true;
                            finalDamage = (int)(finalDamage * 1.50f);
                        }
                    }

                    if (player.skillDamageModifier > 0)
                    {
                        finalDamage = (int)(finalDamage * player.skillDamageModifier);
                    }

                    enemies[i].TakeHit((int)finalDamage, new Vector2(xVel, kbvel.Y), Rectangle.Intersect(attackRec, enemies[i].VitalRec), SkillType, RangedOrMelee, criticalHit);
                    enemies[i].HitPauseTimer = hitPauseTime;
                    player.HitPauseTimer = hitPauseTime;
                }
            }

            // Arena rounds keep their own interactive objects. These, like the map's objects
            // below, take a fixed 1 point of damage regardless of skill damage, and only if they
            // pass CheckSkillRequirements for this skill.
            if (game.CurrentChapter.state == Chapter.GameState.arena)
            {
                for (int i = 0; i < game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects.Count; i++)
                {
                    var currentInteractiveObject = game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects[i];

                    if (!currentInteractiveObject.Finished && !currentInteractiveObject.IsHidden && currentInteractiveObject.canBeHit 
                        && currentInteractiveObject.CheckSkillRequirements(this)
                        && attackRec.Intersects(currentInteractiveObject.VitalRec))
                    {
                        if (shakeTime > 0)
                        {
                            Game1.camera.ShakeCamera(shakeTime, shakeMag);
                            MyGamePad.SetRumble(shakeTime, (((float)shakeMag / 100) * 10));
                        }

                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, currentInteractiveObject.VitalRec), player.FacingRight, skillEffectType);
                        PlayRandomHitSound();

                        currentInteractiveObject.TakeHit(1);
                    }
                }
            }

            foreach (var interactiveObject in interactiveObjectsInMap)
            {
                if (!interactiveObject.Value.Finished && !interactiveObject.Value.IsHidden
                    && interactiveObject.Value.canBeHit && interactiveObject.Value.CheckSkillRequirements(this)
                    && attackRec.Intersects(interactiveObject.Value.VitalRec))
                {
                    if (shakeTime > 0)
                    {
                        Game1.camera.ShakeCamera(shakeTime, shakeMag);
                        MyGamePad.SetRumble(shakeTime, (((float)shakeMag / 100) * 10));
                    }

                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, interactiveObject.Value.VitalRec), player.FacingRight, skillEffectType);
                    PlayRandomHitSound();

                    interactiveObject.Value.TakeHit(1);
                }
            }

            // Hits the boss only during a boss fight when it is on the current map. Knockback
            // direction compares the player's centre with the boss's left edge, and if they are
            // equal xVel stays 0. Bosses get no flying-passive bonus, and their TakeHit is not
            // given the skill type.
            if (game.CurrentChapter.BossFight && currentBoss != null && currentBoss.CanBeHurt && currentBoss.CurrentMap == game.CurrentChapter.CurrentMap && attackRec.Intersects(currentBoss.VitalRec))
            {
                float xVel = 0;

                if (shakeTime > 0)
                {
                    Game1.camera.ShakeCamera(shakeTime, shakeMag);
                    MyGamePad.SetRumble(shakeTime, (((float)shakeMag / 100) * 10));
                }

                if (player.VitalRec.Center.X < currentBoss.VitalRec.X)
                {
                    xVel = Math.Abs(kbvel.X);
                }
                else if (player.VitalRec.Center.X > currentBoss.VitalRec.X)
                {
                    xVel = -kbvel.X;
                }

                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, currentBoss.VitalRec), player.FacingRight, skillEffectType);
                PlayRandomHitSound();

                float finalDamage = damage;

                bool criticalHit = false;
                if (player.critChanceModifier > 0)
                {
                    int randNum = Game1.randomNumberGen.Next(100);
                    if (randNum < player.critChanceModifier)
                    {
                        criticalHit = true;
                        finalDamage = (int)(finalDamage * 1.50f);
                    }
                }

                if (player.skillDamageModifier > 0)
                {
                    finalDamage = (int)(finalDamage * player.skillDamageModifier);
                }

                currentBoss.TakeHit((int)finalDamage, new Vector2(xVel, kbvel.Y), Rectangle.Intersect(attackRec, currentBoss.VitalRec), criticalHit);
                currentBoss.HitPauseTimer = hitPauseTime;
                player.HitPauseTimer = hitPauseTime;
            }

            // The second boss follows the same rules as the first, with its own crit roll.
            if (game.CurrentChapter.BossFight && secondBoss != null && secondBoss.CanBeHurt && secondBoss.CurrentMap == game.CurrentChapter.CurrentMap && attackRec.Intersects(secondBoss.VitalRec))
            {
                float xVel = 0;

                if (shakeTime > 0)
                {
                    Game1.camera.ShakeCamera(shakeTime, shakeMag);
                    MyGamePad.SetRumble(shakeTime, (((float)shakeMag / 100) * 10));
                }

                if (player.VitalRec.Center.X < secondBoss.VitalRec.X)
                {
                    xVel = Math.Abs(kbvel.X);
                }
                else if (player.VitalRec.Center.X > secondBoss.VitalRec.X)
                {
                    xVel = -kbvel.X;
                }

                Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, secondBoss.VitalRec), player.FacingRight, skillEffectType);
                PlayRandomHitSound();

                float finalDamage = damage;

                bool criticalHit = false;
                if (player.critChanceModifier > 0)
                {
                    int randNum = Game1.randomNumberGen.Next(100);
                    if (randNum < player.critChanceModifier)
                    {
                        criticalHit = true;
                        finalDamage = (int)(finalDamage * 1.50f);
                    }
                }

                if (player.skillDamageModifier > 0)
                {
                    finalDamage = (int)(finalDamage * player.skillDamageModifier);
                }

                secondBoss.TakeHit((int)finalDamage, new Vector2(xVel, kbvel.Y), Rectangle.Intersect(attackRec, secondBoss.VitalRec), criticalHit);
                secondBoss.HitPauseTimer = hitPauseTime;
                player.HitPauseTimer = hitPauseTime;
            }
        }

        public override void StopSkill()
        {
            base.StopSkill();
            // Update zeroes VelocityX only when the animation runs out, so an interrupted dash
            // zeroes it here.
            player.VelocityX = 0;
        }
    }
}
