/*
 * Performs a fire punch whose form is fixed at Use by whether the player stands on a platform. The
 * ground form hits harder, slides the player forward while floating level and brakes on walls. The
 * air form strikes a tall box ahead and drives foes downward. Use sets the 28-tick countdown,
 * damage, sounds and the form. Update turns the countdown into frames, moves the player, rebuilds
 * attackRec for the form and facing, and runs collisions while the frame is 1 or 2. Draw picks the
 * sprite set by form.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;

namespace CynoNix
{
    class SuperSmash : Skill
    {
        Rectangle attackRec;
        enum Type
        {
            ground,
            air,
        }
        Type type;
        public SuperSmash(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico,true)
        {
            // This damage is a placeholder. Use replaces it with 3.75 on the ground or 2.63 in the
            // air.
            damage = 0.5f;
            experience = 0;
            skillRank = 1;
            name = "Super Smash";
            canUse = true;
            description = "Daryl coats his fist in fire and brings the smack-down.";
            fullCooldown = 75;
            hitPauseTime = 1;
            maxHit = 3;
            costToBuy = 1;
            skillBarColor = new Color(254, 138, 00);
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillType = AttackType.AttackTypes.Blunt;
            skillTier = SkillTier.Trash;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Burn);
            statusEffectTime = 400;
            fireTickBetweenDamage = 80;
            statusEffectChance = 8f;
            statusEffect = StatusEffect.Burn;
            transformLevels = new int[] { 3, 4, 5 };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
            cancelEarlyTimer = 7;
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 28;
                useKey = key;
                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();
                hitPauseTime = 6;
                // A non-null CurrentPlat means the player is standing, which selects the ground
                // form. The form stays fixed for the whole swing.
                if (player.CurrentPlat != null)
                {
                    damage = 3.75f;
                    type = Type.ground;
                    overrideHitSoundName = "super_smash_hit_ground";
                    Sound.PlaySoundEventForPlayer("super_smash_use_ground");
                }
                else
                {
                    damage = 2.63f;
                    overrideHitSoundName = "super_smash_hit_air";
                    Sound.PlaySoundEventForPlayer("super_smash_use_air");
                    type = Type.air;
                }
            }

        }

        public override void Update()
        {
            base.Update();
            last = current;
            current = Keyboard.GetState();

            StayInAir();
            // Dividing MoveSpeed by 0.5 doubles it, so each braking step removes twice MoveSpeed.
            // For example, a MoveSpeed of 4 takes 8 off per tick.
            float airResistance = .5f;
            if (animationLength >= 0)
            {
                if (type == Type.air)
                {
                    if (animationLength == 17)
                    {
                        game.Camera.ShakeCamera(5, 9, false);
                    }
                    // Both forms map 28–21 to frame 0, 20–19 to frame 1, 18–16 to frame 2, 15–13
                    // to frame 3 and 12–10 to frame 4. Below 10 the frame stays where it was. The
                    // hitting frames 1–2 are therefore ticks 20 to 16, and the shake at 17 falls
                    // inside them.
                    if (animationLength > 20)
                    {
                        moveFrame = 0;
                    }
                    else if (animationLength > 18)
                    {
                        moveFrame = 1;
                    }
                    else if (animationLength > 15)
                    {
                        moveFrame = 2;
                    }
                    else if (animationLength > 12)
                    {
                        moveFrame = 3;
                    }
                    else if (animationLength > 9)
                    {
                        moveFrame = 4;
                    }
                }
                else
                {
                    if (animationLength == 17)
                    {
                        game.Camera.ShakeCamera(5, 14, false);
                    }
                    if (animationLength > 20)
                    {
                        moveFrame = 0;
                    }
                    else if (animationLength > 18)
                    {
                        moveFrame = 1;
                    }
                    else if (animationLength > 15)
                    {
                        moveFrame = 2;
                    }
                    else if (animationLength > 12)
                    {
                        moveFrame = 3;
                    }
                    else if (animationLength > 9)
                    {
                        moveFrame = 4;
                    }
                    if (moveFrame > 0)
                    {
                        // The push applies only while the player is nearly stopped, so it fires on
                        // entering frame 1 and again only if speed later falls under 5. At tick 20
                        // the push is 13.2; at tick 10 it would be 6.6.
                        if (animationLength > 7)
                        {
                            if (player.VelocityX > -5 && player.VelocityX < 5)
                            {
                                if (player.FacingRight)
                                {
                                    player.VelocityX = (animationLength * .66f);
                                }
                                else
                                {
                                    player.VelocityX = -(animationLength * .66f);
                                }
                            }

                        }
                    }
                    player.AttackFloating = true;
                    player.VelocityY = 0;
                    // attackRec still holds the previous tick's box here. If it overlaps a
                    // nonpassable platform, speeds under 6 snap to 0 and faster ones are cut by
                    // twice MoveSpeed toward zero.
                    for (int i = 0; i < Game1.currentChapter.CurrentMap.Platforms.Count; i++)
                    {
                        if (attackRec.Intersects(Game1.currentChapter.CurrentMap.Platforms[i].Rec) && !Game1.currentChapter.CurrentMap.Platforms[i].Passable)
                        {
                            if (player.VelocityX < 6 && player.VelocityX > -6)
                            {
                                player.VelocityX = 0;
                            }
                            else if (player.VelocityX > 0)
                            {
                                player.VelocityX -= (player.MoveSpeed / airResistance);
                            }
                            else
                            {
                                player.VelocityX += (player.MoveSpeed / airResistance);
                            }
                        }
                    }
                }
            }
            else
            {
                if (type == Type.ground)
                {
                    // Floating is released only in the ground form, the only form that sets it.
                    player.AttackFloating = false;
                    if (animationLength == 0)
                    {
                        if (player.VelocityX < 6 && player.VelocityX > -6)
                        {
                            player.VelocityX = 0;
                        }
                        else if (player.VelocityX > 0)
                        {
                            player.VelocityX -= (player.MoveSpeed / airResistance);
                        }
                        else
                        {
                            player.VelocityX += (player.MoveSpeed / airResistance);
                        }
                    }
                }

            }
            if (player.FacingRight)
            {
                if (type == Type.air)
                {
                    // The air box is 210 by 235 and starts 50 ahead of the vital centre. It runs
                    // from 190 above the vital top to 45 below it.
                    attackRec = new Rectangle(player.VitalRec.Center.X + 50, player.VitalRecY - 190, 210, 235);
                }
                else
                {
                    // The ground box is 350 by 170 and starts 40 above the vital top. Facing right
                    // it starts at the body's left edge; facing left it spans VitalRecX - 290 to
                    // VitalRecX + 60.
                    attackRec = new Rectangle(player.VitalRecX, player.VitalRecY - 40, 350, 170);
                }
            }
            else
            {
                if (type == Type.air)
                {
                    attackRec = new Rectangle(player.VitalRec.Center.X - 210 - 50, player.VitalRecY - 190, 210, 235);
                }
                else
                {
                    attackRec = new Rectangle(player.VitalRecX - 350 + 60, player.VitalRecY - 40, 350, 170);
                }
            }
            if (moveFrame > 0 && moveFrame < 3)
            {
                if (type == Type.air)
                {
                    // The air form's knockback of 40 along Y points down on screen, driving foes
                    // to the ground. The ground form pushes 40 sideways with a slight lift.
                    CheckFiniteCollisions(attackRec, damage, new Vector2(0, 40), 10, 10);
                }
                else
                {
                    CheckFiniteCollisions(attackRec, damage, new Vector2(40, -4), 5, 5);
                }
            }

            if (animationLength < 0 && justPressed)
            {
                // Resetting the frame, horizontal speed and justPressed here ends the slide and
                // readies the skill for its next press.
                moveFrame = 0;
                player.VelocityX = 0;
                justPressed = false;
            }
            if (currentCooldown > 0)
                canUse = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                string temp;
                // The air form uses the darylKnockDown frames and the ground form the
                // darylKnockDownAlt frames, each needing entries 0 to 4.
                if (type == Type.air)
                {
                    temp = "darylKnockDown" + moveFrame;
                }
                else
                {
                    temp = "darylKnockDownAlt" + moveFrame;
                }
                s.Draw(player.superDeluxeAnimations[temp], new Vector2(player.Rec.Center.X, player.Rec.Center.Y + 170), null,
                    Color.White, 0, new Vector2(player.superDeluxeAnimations[temp].Bounds.Center.X, player.superDeluxeAnimations[temp].Bounds.Height - 10),
                    1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }

    }
}
