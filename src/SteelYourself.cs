/*
 * Makes the player invincible and keeps them in place until the skill is released or the hold time
 * runs out. Use starts the hold, sets a 60-tick toggleTimer and calls player.Invincible. While
 * released is false, Update refreshes invincibility every tick, holds the cooldown full and counts
 * chargeTime. The hold ends when chargeTime reaches statusEffectTime, or when the use key or
 * controller input is released once toggleTimer is 0. Ending clears the invincibility, sets
 * released and shortens the animation so the cooldown can begin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class SteelYourself : Skill
    {
        public SteelYourself(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, true)
        {
            damage = 0;
            experience = 0;
            // transformLevels is empty, so this skill never changes its look.
            experienceUntilLevel = 15;
            skillRank = 1;
            name = "Steel Yourself";
            canUse = true;
            description = "Temporarily become immune to damage. You won't be able to move, though!";
            fullCooldown = 1200;
            animationLength = 0;
            chargeTime = 0;
            skillType = AttackType.AttackTypes.none;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillBarColor = new Color(201, 201, 201);
            transformLevels = new int[] { };
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Utility);
            skillTags.Add(SkillTag.Strategic);

            statusEffect = StatusEffect.Invinciblity;
            statusEffectChance = 100;
            // Used here as the maximum hold time in ticks, rising from 180 at rank 1 to 300 at
            // rank 7.
            statusEffectTime = 180;

            SetExperienceToLevel();
            SetPlayerLevelRequirements();

            nextRankOfSkill = this.Clone();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    statusEffectTime = 200;
                    experience = 0;
                    break;
                case 3:
                    statusEffectTime = 220;
                    experience = 0;
                    break;
                case 4:
                    statusEffectTime = 240;
                    experience = 0;
                    break;
                case 5:
                    statusEffectTime = 260;
                    experience = 0;
                    break;
                case 6:
                    statusEffectTime = 280;
                    experience = 0;
                    break;
                case 7:
                    statusEffectTime = 300;
                    experience = 0;
                    break;
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// Ticks left during which a key or controller release cannot end the hold. Use sets it to
        /// 60.
        /// </summary>
        private int toggleTimer = 0;

        public override Rectangle GetSourceRec()
        {
            // Six 530×398 frames in one row. moveFrame stops at 5 in Update.
            return new Rectangle(moveFrame * 530, 0, 530, 398);
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 35;
                useKey = key;
                moveFrame = 0;
                frameDelay = 5;
                toggleTimer = 60;
                
                PlayRandomUseSound();
                // The short invincibility is then renewed every tick in Update for as long as the
                // hold lasts.
                player.Invincible(2);
                moveFrame = 0;
                frameDelay = 5;
            }
        }

        public override void Update()
        {
            base.Update();
            // Keeps the previous and current keyboard states so that a release is caught on the
            // single tick the key goes from down to up.
            last = current;
            current = Keyboard.GetState();

            if (toggleTimer > 0)
            {
                toggleTimer--;
            }
            if (!released)
            {
                if (animationLength > 0)
                {
                    // Steps the pose one frame every 5 ticks up to frame 5, then holds that pose
                    // for the rest of the hold.
                    if (moveFrame < 5)
                    {
                        frameDelay--;
                        if (frameDelay <= 0)
                        {
                            frameDelay = 5;
                            moveFrame++;
                        }
                    }
                    // Renews invincibility and keeps the cooldown and animationLength at their
                    // full values each tick, so neither can run out while the player holds.
                    player.InvincibleTime = 2;
                    currentCooldown = fullCooldown;
                    animationLength = 300;
                    // Keeps the player from moving through non-passable objects while the hold
                    // lasts.
                    StopMovementAtNonpassableObjects(player.VitalRec);

                    chargeTime++;

                    // The hold ends when chargeTime reaches statusEffectTime. It also ends on a
                    // release edge, either the keyboard key going up (only for Game1.g.Player) or
                    // UseKeyPressedForController, but only once toggleTimer is 0. For example, at
                    // rank 1 a held key ends the skill after 180 ticks, and a tap cannot end it
                    // before tick 60.
                    if (chargeTime >= statusEffectTime || ((player == Game1.g.Player && current.IsKeyUp(useKey) && last.IsKeyDown(useKey) || UseKeyPressedForController()) && toggleTimer == 0))
                    {
                        player.InvincibleTime = 0;
                        released = true;
                        animationLength = 5;
                        currentCooldown = fullCooldown;
                        Sound.PlaySoundEventForPlayer("steel_yourself_end");
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(player.Rec.Center.X - 200, player.Rec.Center.Y - 150, 400, 400), 2);
                        Sound.PlayPlayerRandomRegularPoof();
                    }
                }
                else if (chargeTime > 0 && !released)
                {
                    // Handles a hold whose animationLength has dropped to zero or below without
                    // going through the release check. It ends the hold the same way but plays no
                    // sound and adds no smoke.
                    player.InvincibleTime = 0;
                    released = true;
                    animationLength = 5;
                    currentCooldown = fullCooldown;
                }
            }

            if (animationLength < 0)
            {
                justPressed = false;
            }

            if (released)
            {
                if (animationLength < 0)
                {
                    justPressed = false;
                }

                // Marks the skill unusable only after release, because the cooldown is held full
                // during the hold.
                if (currentCooldown > 0)
                {
                    canUse = false;
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White);
                }
                else
                {
                    // The same frame is drawn mirrored when the player faces left.
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }
    }
}
