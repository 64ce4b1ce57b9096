/*
 * Dashes the player sideways at speed 35 while keeping them airborne and invincible, damaging
 * enemies on the way and ending in a stronger explosion that can stun. Use sets animationLength to
 * 25. Each Update with animationLength above zero cycles the dash frames, rebuilds the attack and
 * look-ahead rectangles and sets velocity. The dash becomes the explosion when animationLength is
 * 1, or earlier once it is below 20 if a blocker lies ahead or the use key is pressed again. The
 * exploding flag then runs the explosion hits and animation until they finish, in Update or
 * UpdateWhileSecondSet. Rank sets damage and stun chance, and GetTexture picks the sprite sheet by
 * rank.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class LightningWit : Skill
    {
        //the hitting bit
        Rectangle checkPlatRec;
        /// <summary>
        /// Dash damage area: the vital rectangle trimmed 20 from the left and 30 from the top, the
        /// same for both facings.
        /// </summary>
        Rectangle attackRec;
        /// <summary>
        /// Copied from player.Rec on every dash tick, so once the dash stops it holds where the
        /// dash ended and the explosion stays there.
        /// </summary>
        Rectangle explosionRec;
        bool exploding;
        /// <summary>
        /// Explosion frame and delay go back to 0 and 5 whenever the explosion ends or StopSkill
        /// runs, so the next explosion starts from its first frame.
        /// </summary>
        int explosionFrame;
        int explosionDelay = 5;

        /// <summary>
        /// Stun chance is set twice; the later 15 wins, so rank 1 starts at 15 with a 90 tick stun.
        /// transformLevels 3 and 6 are the ranks where GetTexture switches sheets.
        /// </summary>
        public LightningWit(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 0.75f;//base damage

            experience = 0;
            experienceUntilLevel = 15;
            skillRank = 1;
            levelToUse = 1;
            name = "Lightning Wit";
            canUse = true;
            description = "Dash forward as a bolt of electricity, causing an explosion when you land. Can end early with an additional button press.";
            fullCooldown = 200;
            animationLength = 0;
            statusEffect = StatusEffect.Stun;
            statusEffectChance = 10;
            statusEffectTime = 90;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillType = AttackType.AttackTypes.Lightning;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Dash);
            skillTags.Add(SkillTag.Stun);
            transformLevels = new int[] { 3,6 };
            cancelEarlyTimer = 1;

            skillBarColor = new Color(122, 217, 208);
            SetPlayerLevelRequirements();
            SetExperienceToLevel();

            statusEffect = StatusEffect.Stun;
            statusEffectChance = 15;
            statusEffectTime = 90;
            nextRankOfSkill = Clone();
        }
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Ranks 2 to 7 raise damage from 0.85 to 1.5 and stun chance from 17 to 30;
            // SetExperienceToLevel then recomputes the requirement for the new rank.
            switch (skillRank)
            {
                case 2:
                    damage = 0.85f;
                    experience = 0;
                    statusEffectChance = 17;
                    break;
                case 3:
                    damage = 1f;
                    experience = 0;
                    statusEffectChance = 20;
                    break;
                case 4:
                    damage = 1.1f;
                    experience = 0;
                    statusEffectChance = 22;
                    break;
                case 5:
                    damage = 1.2f;
                    experience = 0;
                    statusEffectChance = 24;
                    break;
                case 6:
                    damage = 1.35f;
                    experience = 0;
                    statusEffectChance = 27;
                    break;
                case 7:
                    damage = 1.5f;
                    statusEffectChance = 30;
                    experience = 0;
                    break;
            }
            SetExperienceToLevel();
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // Also needs canUse, which Update keeps false while currentCooldown is above zero.
            if (!justPressed && canUse)
            {
                exploding = false;
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 25;
                useKey = key;
                player.Invincible(10);
                frameDelay = 5;
                // moveFrame 0 makes the first frame step land on 1; clearing hit records lets this
                // dash strike enemies that an earlier one hit.
                moveFrame = 0;
                game.Camera.ShakeCamera(5, 5);
                ClearObjectsAndEnemiesHit();
                Sound.PlaySoundEventForPlayer("lightning_wit_start");
            }
        }
        public override void Update()
        {
            base.Update();

            // Called on every tick, not only during the dash.
            StayInAir();
         
            if (animationLength > 0){

                frameDelay--;
                if(frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                    // Dash frames cycle 1, 2, 3, one step every 5 ticks, for as long as the dash
                    // lasts.
                    if(moveFrame > 3)
                    {
                        moveFrame = 1;
                    }
                }

                explosionRec = player.Rec;

                if (player.FacingRight)
                {
                    attackRec = new Rectangle(player.VitalRecX + 20, player.VitalRecY + 30, player.VitalRecWidth - 20, player.VitalRecHeight - 30);
                    // Look-ahead strip 100 pixels wide just past the vital rectangle's leading
                    // edge and 40 shorter, used to detect a blocker in the dash's path.
                    checkPlatRec = new Rectangle(player.VitalRecX + player.VitalRecWidth, player.VitalRecY, 100, player.VitalRecHeight - 40);
                }
                else
                {
                    attackRec = new Rectangle(player.VitalRecX + 20, player.VitalRecY + 30, player.VitalRecWidth - 20, player.VitalRecHeight - 30);
                    checkPlatRec = new Rectangle(player.VitalRecX - 100, player.VitalRecY, 100, player.VitalRecHeight - 40);
                }

                StopMovementAtNonpassableObjects(checkPlatRec);
                // Invincibility is refreshed to 10 on every dash tick, so the player stays
                // protected for the whole dash.
                player.InvincibleTime = 10;
                if (player.FacingRight)
                {
                    player.VelocityX = 35;
                }
                else
                {
                    player.VelocityX = -35;
                }

                // Values 20 to 25 cannot end the dash; below 20, a blocker ahead or another press
                // of the use key or controller ends it early.
                if (animationLength < 20)
                {
                    if (checkObjectRecs.Count > 0 ||
                        UseKeyPressed(useKey) || UseKeyPressedForController())
                    {

                        player.VelocityX = 0;
                        justPressed = false;
                        // At -1 the dash branch is skipped on later ticks and the animationLength
                        // == 1 ending below cannot fire, so the explosion sounds and shake play
                        // only once.
                        animationLength = -1;
                        canUse = false;
                        exploding = true;
                        Sound.PlaySoundEventForPlayer("lightning_wit_explode");
                        Sound.PlaySoundEventForPlayer("lightning_wit_stop");
                        game.Camera.ShakeCamera(8, 12);
                        player.InvincibleTime = 15;
                    }
                }

                // Dash hits land when animationLength is a multiple of 3, e.g. 24, 21, 18; after
                // an early stop it is -1, and -1 % 3 is -1, so that tick deals no dash hit.
                if (animationLength % 3 == 0)
                {
                    CheckCollisions(attackRec, damage, new Vector2(2, -2));
                }

                // Ending for a dash that ran its full length; velocity is not zeroed here but by
                // the check below once animationLength is below zero with justPressed still set.
                if(animationLength == 1)
                {
                    player.InvincibleTime = 15;
                    exploding = true;
                    game.Camera.ShakeCamera(8, 12);
                    Sound.PlaySoundEventForPlayer("lightning_wit_explode");
                    Sound.PlaySoundEventForPlayer("lightning_wit_stop");
                }
            }
            if (exploding)
            {
                // The explosion deals 2.5 times the dash damage, e.g. 0.75 * 2.5 = 1.875 at rank
                // 1, with a knockback range of 15 to 25 in x and -5 to -10 in y.
                CheckFiniteCollisions(explosionRec, damage * 2.5f, new Vector2(25, -8), 3, 3, true, new RandomizedKnockbackRange() { maxX = 25, maxY = -5, minX = 15, minY = -10 });
                // When UpdateAnimation reports true the explosion ends and its hit records are
                // cleared, so the next use can strike the same targets.
                if (HelperMethods.UpdateAnimation(ref explosionDelay, 4, ref explosionFrame, 6))
                {
                    exploding = false;
                    explosionDelay = 5;
                    explosionFrame = 0;
                    ClearObjectsAndEnemiesHit();
                }
            }
            // Catches a dash that was not stopped early and zeroes the speed it was given.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                player.VelocityX = 0f;
            }
            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }
        /// <summary>
        /// Stops the skill in the most convenient manner
        /// Current variables do not necessarily need to be reset through this
        /// </summary>
        public override void StopSkill()
        {
            base.StopSkill();
            player.VelocityX = 0;
            justPressed = false;
            animationLength = -1;
            canUse = false;
            exploding = false;
            explosionDelay = 5;
            explosionFrame = 0;
            ClearObjectsAndEnemiesHit();
            Sound.PlaySoundEventForPlayer("lightning_wit_stop");
        }
        /// <summary>
        /// Rank 6 and up gives rankThreeSprite, ranks 3 to 5 rankTwoSprite, otherwise the sheet
        /// under drawName; e.g. rank 4 gives rankTwoSprite. transformLevels must hold at least two
        /// entries.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (skillRank >= transformLevels[1])
            {
                return rankThreeSprite;
            }
            if (skillRank >= transformLevels[0])
            {
                return rankTwoSprite;
            }
            return Game1.skillAnimations[drawName];
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0 && !exploding)
            {
                // Dash frames are 526 by 157, one per row, with the row chosen by moveFrame.
                Rectangle lookInSheet = new Rectangle(0, 157 * moveFrame, 526, 157);

                if (player.FacingRight)
                {
                    // Facing right, the origin is 45 pixels from the frame's right edge, so most
                    // of the bolt trails behind the player's center.
                    s.Draw(GetTexture(), player.Rec.Center.ToVector2(), lookInSheet, Color.White, 0, new Vector2(lookInSheet.Width - 45, lookInSheet.Height / 2), 1, SpriteEffects.None, 0);
                }
                else
                {
                    s.Draw(GetTexture(), player.Rec.Center.ToVector2(), lookInSheet, Color.White, 0, new Vector2(45, lookInSheet.Height / 2), 1, SpriteEffects.FlipHorizontally, 0);
                }
            }
            if (exploding)
            {
                // Explosion frames are 1080 by 628. Frames 1 to 3 sit in the top row after the 526
                // wide dash column, so frame 2 is at x 1606. Frames 4 and up sit in the row at y
                // 785, so frame 5 is at x 1080. Frame 0 uses x 3240 in that row.
                Rectangle lookInSheet = new Rectangle(526 + 1080 * (explosionFrame-1), 0, 1080, 628);
                if(explosionFrame > 3)
                {
                    lookInSheet = new Rectangle(1080 * (explosionFrame - 4), 785, 1080, 628);
                }
                else if(explosionFrame == 0) 
                {
                    lookInSheet = new Rectangle(3240, 785, 1080, 628);
                }
                // Drawn centered on explosionRec at scale 1, so the sprite's size does not follow
                // the rectangle.
                s.Draw(GetTexture(), explosionRec.Center.ToVector2(), lookInSheet, Color.White, 0, new Vector2(1080/2, 628/2), 1, SpriteEffects.None, 0);
            }
        }
        public override void UpdateWhileSecondSet()
        {
            // An explosion already under way finishes here with the plain dash damage, a fixed
            // knockback and a shorter animation, with delay 5 and final frame 3.
            base.UpdateWhileSecondSet();
            if (exploding)
            {
                CheckFiniteCollisions(explosionRec, damage, new Vector2(25, -5), 3, 3, true, null);
                if (HelperMethods.UpdateAnimation(ref explosionDelay, 5, ref explosionFrame, 3))
                {
                    exploding = false;
                    explosionDelay = 5;
                    explosionFrame = 0;
                    ClearObjectsAndEnemiesHit();
                }
            }
        }
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            if (exploding)
            {
                // Only a red fill over explosionRec is drawn here, not the explosion sprite.
                s.Draw(Game1.whiteFilter, explosionRec, Color.Red);
            }
        }
    }
}
