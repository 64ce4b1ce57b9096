/*
 * Teleports the player a set distance in the direction they face, stopping short of the nearest
 * blocking object in a strip ahead. Use sets animationLength to 5, records the start rectangle,
 * zeroes vertical velocity and grants 30 invincibility. Update plays the exit sound when
 * animationLength is 3 and does the move when it is 2, then records the end rectangle. moveFrame
 * drives the vanishing animation at the start rectangle and exitFrame the reappearing one at the
 * end rectangle, and Draw reads both. justPressed blocks a new Use until animationLength drops
 * below zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Net.Mime;

namespace CynoNix
{
    public class JumpToConclusions : Skill
    {
        /// <summary>
        /// Ticks left before exitFrame advances; Use sets it to 5 and Update refills it to 4 after
        /// each advance.
        /// </summary>
        int exitDelay = 4;
        /// <summary>
        /// Strip beside the player, rebuilt every Update, that is searched for blocking objects
        /// when the teleport happens.
        /// </summary>
        Rectangle checkPlatRec;
        Rectangle hitBox;

        
        int distanceToTeleport;
        int impactFrame;
        
        int impactTime;
        int exitFrame;
        bool exiting;

        Rectangle impactRec;

        bool impactFacingRight;

        /// <summary>
        /// Player rectangles captured at Use and at the teleport, so each animation stays where it
        /// began even after the player moves on.
        /// </summary>
        Rectangle startRec;
        Rectangle endRec;
        /// <summary>
        /// Rank-1 values are a cooldown of 70, a teleport distance of 300 and no damage; maxLevel 5
        /// matches the last case in ApplyLevelUp.
        /// </summary>
        public JumpToConclusions(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 0f;//base damage

            experience = 0;
            skillRank = 1;
            name = "Jump to Conclusions";
            canUse = true;
            description = "Daryl teleports harmlessly and instantaneously in the direction he's facing.";
            fullCooldown = 70;
            animationLength = 0;
            hitPauseTime = 0;
            skillBarColor = new Color(255, 0, 83);
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;

            transformLevels = new int[] { };
            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Utility);
            experienceUntilLevel = 860;
            SetPlayerLevelRequirements();

            maxLevel = 5;

            nextRankOfSkill = Clone();

            damageToObjects = 0;

            distanceToTeleport = 300;
            cancelEarlyTimer = 2;
        }
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Each rank lowers the cooldown and adds 50 to the distance, e.g. rank 3 gives 56 and
            // 400; rank 5 leaves experienceUntilLevel unchanged.
            switch (skillRank)
            {
                case 2:
                    fullCooldown = 63;
                    distanceToTeleport = 350;
                    experienceUntilLevel = 1950;
                    break;
                case 3:
                    fullCooldown = 56;
                    distanceToTeleport = 400;
                    experienceUntilLevel = 3800;
                    break;
                case 4:
                    fullCooldown = 48;
                    distanceToTeleport = 450;
                    experienceUntilLevel = 6050;
                    break;
                case 5:
                    fullCooldown = 40;
                    distanceToTeleport = 500;
                    break;
            }
            experience = 0;
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed stays true until Update sees animationLength below zero, so repeated Use
            // calls during the sequence do nothing.
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 5;
                useKey = key;
                PlayRandomUseSound();
                player.Invincible(30);

                // Taken before any movement so the entry animation is drawn where the player
                // vanished.
                startRec = player.Rec;

                // Starting both frames at 1 puts them in the range Draw accepts; exiting stays
                // false so only the entry animation shows until the teleport.
                moveFrame = 1;
                exitFrame = 1;
                exitDelay = 5;
                exiting = false;
                frameDelay = 5;
                game.Camera.ShakeCamera(2, 2);

                player.VelocityY = 0;
                Sound.PlaySoundEventForPlayer("jump_to_conclusions_in");
            }
        }
        public override void StopSkill()
        {
            // Zeroing moveFrame and exitFrame and clearing exiting hides both animations, because
            // Draw needs a frame above zero.
            base.StopSkill();
            moveFrame = 0;
            exitFrame = 0;
            exitDelay = 0;
            frameDelay = 0;
            exiting = false;
        }
        public override void Update()
        {
            base.Update();

            // The entry animation steps once every 5 ticks from 1 up to 6, where it stops and Draw
            // no longer shows it.
            if(moveFrame < 6 && moveFrame > 0)
            {
                frameDelay--;
                if(frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame += 1;
                }
            }
            // After the teleport the exit animation advances every 4 ticks, or 5 for the first
            // step as set in Use, until exitFrame passes 6.
            if (exiting)
            {
                exitDelay--;
                if (exitDelay <= 0)
                {
                    exitFrame += 1;
                    exitDelay = 4;
                    if (exitFrame > 6)
                    {
                        exiting = false;
                    }
                }
            }

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }
            if (currentCooldown > 0)
            {
                canUse = false;
            }

            // The strip overlaps the vital rectangle by 20 pixels and reaches distanceToTeleport
            // beyond it, 10 lower and 20 taller than the jumping rectangle. Example with VitalRecX
            // 100, VitalRecWidth 60, distance 300: facing right X is 140, covering 140 to 440;
            // facing left X is 100 - 280 = -180, covering -180 to 120.
            if (player.FacingRight)
            {
                checkPlatRec = new Rectangle(player.VitalRecX + player.VitalRecWidth -20, player.JumpingVitalRec.Y + 10, distanceToTeleport, player.JumpingVitalRec.Height + 20);
            }
            else
            {
                checkPlatRec = new Rectangle(player.VitalRecX - (distanceToTeleport - 20), player.JumpingVitalRec.Y + 10, distanceToTeleport, player.JumpingVitalRec.Height + 20);
            }

            if (animationLength == 3)
            {
                Sound.PlaySoundEventForPlayer("jump_to_conclusions_out");
            }
            // The teleport itself runs once, when animationLength is 2, one step after the exit
            // sound at 3.
            if(animationLength == 2)
            {
                // The blockers considered are those in checkObjectRecs after this call is given
                // the strip.
                StopMovementAtNonpassableObjects(checkPlatRec);
                Rectangle? closest = null;
                if (checkObjectRecs.Count != 0)
                {
                    if(player.FacingRight)
                    {
                        foreach (Rectangle r in checkObjectRecs)
                        {
                            // Rectangles whose bottom is not lower than 15 pixels below the strip
                            // top are skipped, so objects that only graze the strip's top edge do
                            // not stop the teleport.
                            if (r.Bottom > (checkPlatRec.Y + 15))
                            {
                                if (closest == null || r.X < closest.Value.X)
                                {
                                    closest = r;
                                }
                            }
                        }
                        if (closest.HasValue)
                        {
                            // Places the player left of the blocker with a 30 pixel gap; e.g.
                            // blocker X 500, Rec.Width 200, VitalRecWidth 60 gives PositionX 500 -
                            // 100 - 60 - 30 = 310.
                            player.PositionX = closest.Value.X - player.Rec.Width / 2 - player.VitalRecWidth -30;
                        }
                    }
                    else
                    {
                        foreach (Rectangle r in checkObjectRecs)
                        {
                            if (r.Bottom > (checkPlatRec.Y + 15))
                            {
                                // Facing left, the nearest blocker is the one whose right edge is
                                // largest.
                                if (closest == null || (r.X + r.Width) > closest.Value.X + closest.Value.Width)
                                {
                                    closest = r;
                                }
                            }
                        }
                        if (closest.HasValue)
                        {
                            // Mirror of the right-facing placement, measured from the blocker's
                            // right edge; a right edge of 500 with the same sizes gives 500 - 100
                            // + 60 + 30 = 490.
                            player.PositionX = closest.Value.X + closest.Value.Width - player.Rec.Width / 2 + player.VitalRecWidth +30;
                        }
                               
                    }

                  
                }
                // With no qualifying blocker the full distance is applied, including when every
                // rectangle in checkObjectRecs was filtered out above.
                if (closest == null)
                {
                    if (player.FacingRight)
                    {
                        player.PositionX += distanceToTeleport;
                    }
                    else
                    {
                        player.PositionX -= distanceToTeleport;
                    }
                }
                // UpdatePosition runs before endRec is read, so endRec holds the new position.
                exiting = true;
                game.Camera.ShakeCamera(2, 2);
                player.UpdatePosition();
                endRec = player.Rec;
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (moveFrame < 6 && moveFrame > 0)
            {
                if (player.FacingRight)
                {
                    // Entry frames are 530 by 398 in the row at y 398, stretched into startRec;
                    // moveFrame 3 reads x 1060.
                    s.Draw(Game1.skillAnimations[name], startRec, new Rectangle((moveFrame - 1) * 530, 398, 530, 398), Color.White);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[name], startRec, new Rectangle((moveFrame-1) * 530, 398, 530, 398), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                }
            }
            // Exit frames come from the top row at y 0 and are drawn only while exiting, with
            // exitFrame 1 to 5.
            if (exitFrame < 6 && exitFrame > 0 && exiting)
            {
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[name], endRec, new Rectangle((exitFrame - 1) * 530, 0, 530, 398), Color.White);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[name], endRec, new Rectangle((exitFrame - 1) * 530, 0, 530, 398), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);

                }
            }

        }
    }
}
