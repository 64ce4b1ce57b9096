/*
 * Charges forward and stops on the first target the charge meets. Use only arms a 26-tick
 * countdown and the cooldown. During the charge, Update holds the player level and drives them at
 * 50 pixels per tick. Each tick it tests a short box at the leading edge against walls, enemies,
 * interactive objects, a hurtable boss and, in co-op, the other player. A wall ends the charge by
 * zeroing the counter. A target sets attacking, cuts the counter to 5 and starts an 8-tick impact
 * countdown, and the single damaging check fires when the counter reaches 4. StopSkill and the
 * end-of-animation branch both zero horizontal speed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace CynoNix
{
    public class SuperDash : Skill
    {
        /// <summary>
        /// checkPlatRec is both the look-ahead for walls and targets and the area the strike
        /// damages.
        /// </summary>
        Rectangle checkPlatRec;
        Rectangle hitBox;
        bool attacking;
        int maxAnimationLength = 6;
        /// <summary>
        /// impactTime counts down from 8 after contact and selects impactFrame. impactRec and
        /// impactFacingRight record the player's rectangle and facing at the moment of contact.
        /// </summary>
        int impactFrame;
        int impactTime;
        Rectangle impactRec;
        bool impactFacingRight;
        public SuperDash(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico,false)
        {
            // This damage is a placeholder. Use replaces it with 2.5 on every press.
            damage = 0.5f;
            experience = 0;
            skillRank = 1;
            levelToUse = 3;
            name = "Super Dash";
            canUse = true;
            description = "Daryl charges forward and strikes the first enemy he sees.";
            fullCooldown = 120;
            animationLength = 0;
            hitPauseTime = 7;
            costToBuy = 1;
            skillBarColor = new Color(255, 0, 83);
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            transformLevels = new int[] { };
            maxLevel = 6;
            playerLevelRequiredToLevel.Add(3);
            playerLevelRequiredToLevel.Add(4);
            playerLevelRequiredToLevel.Add(6);
            playerLevelRequiredToLevel.Add(8);
            playerLevelRequiredToLevel.Add(9);
            playerLevelRequiredToLevel.Add(11);
            playerLevelRequiredToLevel.Add(13);
            playerLevelRequiredToLevel.Add(14);
            playerLevelRequiredToLevel.Add(16);
            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Dash);
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
            maxAnimationLength = 17;
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            damage = 2.5f;
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                // Frames 0 and 1 cover ticks 26 to 15 and are a wind-up with no push. The charge
                // moves only from frame 2 on.
                animationLength = 26;
                useKey = key;
                if (bankName == string.Empty || bankName == null)//use word bank
                {
                    bankName = "super_dash";
                }
                PlayRandomUseSound();
            }

        }

        public override void StopSkill()
        {
            base.StopSkill();
            // Zeroing horizontal speed here stops the 50-pixel charge speed from carrying on after
            // an interrupted skill.
            player.VelocityX = 0;
        }

        public override void Update()
        {
            base.Update();
            // The countdown maps to frames as follows: 26–21 is frame 0, 20–15 frame 1, 14–13
            // frame 2, 12–11 frame 3, 10–9 frame 4, and 8 or below frame 5.
            if (animationLength > 20)
            {
                moveFrame = 0;
            }
            else if (animationLength > 14)
            {
                moveFrame = 1;
            }
            else if (animationLength > 12)
            {
                moveFrame = 2;
            }
            else if (animationLength > 10)
            {
                moveFrame = 3;
            }
            else if (animationLength > 8)
            {
                moveFrame = 4;
            }
            else
            {
                moveFrame = 5;
            }
            if (animationLength == 12)
            {
                game.Camera.ShakeCamera(5, 5, false);
            }
            if (animationLength >= 0)
            {
                if (!attacking)
                {
                    // Velocity is set to ±50 every tick instead of being added, so friction never
                    // slows the charge before it finds a target or wall.
                    if (moveFrame > 1)
                    {
                        if (player.FacingRight)
                        {
                            player.VelocityX = 50;
                        }
                        else
                        {
                            player.VelocityX = -50;
                        }
                    }
                }
                
            }

            if (animationLength > 0)
            {
                // Floating with zero vertical speed keeps the charge level, even off a ledge.
                player.AttackFloating = true;
                player.VelocityY = 0;
            }
            else
            {
                player.AttackFloating = false;
            }

            if (animationLength < 0 && justPressed)
            {
                // Clearing attacking here lets the next use search for a target again.
                justPressed = false;
                player.VelocityX = 0;
                attacking = false;
            }
            // After contact sets impactTime to 8, the later ticks run 7 (frame 0), 6 (frame 1),
            // 5–4 (frame 2), 3–2 (frame 3), then 1–0 (frame 4), where it rests.
            if (impactTime > 0)
            {
                impactTime--;
            }
            if (impactTime > 6)
            {
                impactFrame = 0;
            }
            else if (impactTime > 5)
            {
                impactFrame = 1;
            }
            else if (impactTime > 3)
            {
                impactFrame = 2;
            }
            else if (impactTime > 1)
            {
                impactFrame = 3;
            }
            else
            {
                impactFrame = 4;
            }
            if (attacking)
            {
                // Contact sets the counter to 5, so this one strike lands when it reaches 4. It
                // uses the box from the previous tick, because the boxes below are rebuilt after
                // this check.
                if (animationLength == 4)
                {
                    CheckCollisions(checkPlatRec, damage, new Vector2(20, -6), 5, 12);
                    game.Camera.ZoomCameraDuringHits(10);

                }
            }
            if (currentCooldown > 0)
                canUse = false;

            if (player.FacingRight)
            {
                // Facing right, checkPlatRec runs from 20 pixels inside the body's right edge to
                // 85 beyond it. Facing left, it runs from 85 before the left edge to 20 inside it.
                // Either way it covers 105 pixels across the leading edge, 20 taller than the
                // body.
                hitBox = new Rectangle(player.VitalRecX + player.VitalRecWidth/2, player.VitalRecY - 30, 200, player.VitalRecHeight);
                checkPlatRec = new Rectangle(player.VitalRecX + player.VitalRecWidth - 20, player.VitalRecY, 105, player.VitalRecHeight + 20);
            }
            else
            {
                hitBox = new Rectangle(player.VitalRecX +player.VitalRecWidth/2-200, player.VitalRecY - 30, 200, player.VitalRecHeight);
                checkPlatRec = new Rectangle(player.VitalRecX - 85, player.VitalRecY, 105, player.VitalRecHeight + 20);
            }
            //if not found yet
            if (animationLength >= 0 && !attacking)
            {
                // If checkObjectRecs is non-empty after this call, the charge ends at once by
                // zeroing the counter.
                StopMovementAtNonpassableObjects(checkPlatRec);
                if (checkObjectRecs.Count > 0)
                {
                    animationLength = 0;
                }
                // Targets count only from frame 3, which is tick 12 and below, so the wind-up
                // cannot catch a foe standing beside the player. The first match stops the player
                // and breaks out of the loop.
                for (int i = 0; i < enemies.Count; i++)
                {
                    if (!enemies[i].Respawning && checkPlatRec.Intersects(enemies[i].VitalRec)
                        && moveFrame > 2)
                    {
                        animationLength = 5;
                        player.VelocityX = 0;
                        attacking = true;
                        impactTime = 8;
                        impactRec = player.Rec;
                        impactFacingRight = player.FacingRight;
                        break;
                    }
                }
                // ElementAt walks the map's entries in order. Only objects that are unfinished,
                // hittable and visible stop the charge.
                for (int i = 0; i < interactiveObjectsInMap.Count; i++)
                {
                    InteractiveObject IO = interactiveObjectsInMap.ElementAt(i).Value;
                    if (checkPlatRec.Intersects(IO.VitalRec) && !IO.Finished && IO.canBeHit && !IO.IsHidden && moveFrame > 2)
                    {
                        animationLength = 5;
                        player.VelocityX = 0;
                        attacking = true;
                        impactRec = player.Rec;
                        impactTime = 8;
                        impactFacingRight = player.FacingRight;
                        break;
                    }
                }
                if (game.CurrentChapter.BossFight)
                {
                    // Either boss stops the charge if it overlaps the box and can be hurt. Unlike
                    // the loops above there is no break, so the co-op check below can set the same
                    // values again.
                    if (currentBoss != null && checkPlatRec.Intersects(currentBoss.VitalRec) && currentBoss.CanBeHurt
                        || (secondBoss != null && checkPlatRec.Intersects(secondBoss.VitalRec) && secondBoss.CanBeHurt))
                    {
                        if (moveFrame > 2)
                        {
                            animationLength = 5;
                            player.VelocityX = 0;
                            attacking = true;
                            impactRec = player.Rec;
                            impactTime = 8;
                            impactFacingRight = player.FacingRight;
                        }
                    }
                }
                if (game.coOpMode)
                {
                    Player p;
                    // The other player is whichever of Player and Player2 this skill's owner is
                    // not. They stop the charge only while not invincible.
                    if (IsPlayerOne())
                    {
                        p = Game1.g.Player2;
                    }
                    else
                    {
                        p = Game1.g.Player;
                    }
                    if (p.CheckIfHit(checkPlatRec) && p.InvincibleTime <= 0 && moveFrame > 2)
                    {
                        animationLength = 5;
                        player.VelocityX = 0;
                        attacking = true;
                        impactRec = player.Rec;
                        impactTime = 8;
                        impactFacingRight = player.FacingRight;
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                string temp = "darylDash" + moveFrame;
                s.Draw(player.superDeluxeAnimations[temp], new Vector2(player.Rec.Center.X, player.Rec.Center.Y + 170), null,
                    Color.White, 0, new Vector2(player.superDeluxeAnimations[temp].Bounds.Center.X, player.superDeluxeAnimations[temp].Bounds.Height - 10),
                    1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }

    }
}
