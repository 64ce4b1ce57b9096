/*
 * Runs a four-state grab, slam and throw on the current boss, driven by animationLength and the
 * state field. Grab reaches for 25 ticks and tests a wide box ahead during its last frame; a catch
 * switches to smash, otherwise the move ends in a short miss. In smash the boss is held through
 * UpdateGrabPosition while the player taps the use key. Each slam briefly makes the boss hurtable
 * for one HitBoss call and counts toward slamAmount. A tap after three slams switches to throwing,
 * which sends the boss away at tick 10. Leaving the attacking player state aborts the skill and
 * returns the boss to idle. Draw picks the sprite set from the state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Linq;

namespace CynoNix
{
    class SuperGrab : Skill
    {
        /// <summary>
        /// This counts slams landed during the current use. Use resets it to 0, and at least three
        /// are needed before a tap throws instead of slamming.
        /// </summary>
        private int slamAmount;
        /// <summary>
        /// attackRec is built only during the grab's final frame. Smash reuses it for HitBoss, so
        /// slam damage is tested against the box from the moment of the catch.
        /// </summary>
        Rectangle attackRec;

        enum State
        {
            grab,
            smash,
            throwing,
            miss,
        }
        State state;

        public SuperGrab(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, true)
        {
            damage = 0.5f;
            experience = 0;
            skillRank = 1;
            name = "Super Grab";
            canUse = true;
            description = "Daryl coats his fist in fire and brings the smack-down.";
            // This value is superseded because Use sets fullCooldown to 600 on every press.
            fullCooldown = 75;
            hitPauseTime = 1;
            maxHit = 3;
            costToBuy = 1;
            skillBarColor = new Color(254, 138, 00);
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillType = AttackType.AttackTypes.Blunt;
            skillTier = SkillTier.Trash;
            skillTags.Add(SkillTag.Melee);
            transformLevels = new int[] { 3, 4, 5 };
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
            cancelEarlyTimer = 0;
            canUseInAir = false;
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                // These values are set only on a fresh press. justPressed stays set until the
                // countdown goes below zero, so presses during the move do not restart it.
                damage = 2.1f;
                justPressed = true;
                fullCooldown = 600;
                currentCooldown = fullCooldown;
                animationLength = 25;
                useKey = key;
                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();
                if (bankName == string.Empty || bankName == null)
                {
                    bankName = "super_grab";
                }
                state = State.grab;
                slamAmount = 0;
            }
        }

        public override void StopSkill()
        {
            base.StopSkill();
        }

        public override void Update()
        {
            base.Update();
            last = current;
            current = Keyboard.GetState();

            if (animationLength >= 0)
            {
                // Any change out of the attacking state, such as being hit, ends the skill and
                // sets the boss back to idle, so it is not left held.
                if (player.playerState != Player.PlayerState.attacking)
                {
                    StopSkill();
                    SuperEliDeluxe heldBoss = game.CurrentChapter.CurrentBoss as SuperEliDeluxe;
                    if (heldBoss != null)
                    {
                        heldBoss.movementState = SuperEliDeluxe.Movestate.idle;
                    }
                }
                switch (state)
                {
                    case State.miss:
                        // Miss lasts the 8 ticks set below: frame 0 above 4, then frame 1.
                        if (animationLength > 4)
                        {
                            moveFrame = 0;
                        }
                        else
                        {
                            moveFrame = 1;
                        }
                        break;
                    case State.grab:
                        // Grab maps 25–16 to frame 0, 15–11 to frame 1, 10–6 to frame 2 and 5–1 to
                        // frame 3. The catch is tested on frame-3 ticks from 5 down to 2, because
                        // tick 1 switches to miss instead.
                        if (animationLength > 15)
                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 10)
                        {
                            moveFrame = 1;
                        }
                        else if (animationLength > 5)
                        {
                            moveFrame = 2;
                        }
                        else
                        {
                            moveFrame = 3;
                        }
                        if (animationLength == 1)
                        {
                            state = State.miss;
                            moveFrame = 0;
                            animationLength = 8;
                        }
                        //if can grab
                        else if (moveFrame == 3)
                        {
                            if (player.FacingRight)
                            {
                                // The box is 400 by 200 and starts 70 above the vital top. Facing
                                // right it starts 60 past the vital centre; facing left it spans
                                // centre - 450 to centre - 50.
                                attackRec = new Rectangle(player.VitalRec.Center.X + 60, player.VitalRecY - 70, 400, 200);
                            }
                            else
                            {
                                attackRec = new Rectangle(player.VitalRec.Center.X - 450, player.VitalRecY - 70, 400, 200);
                            }
                            // The catch needs a boss fight with a boss present in the box, not yet
                            // hit this attack, hurtable, and on the same map. Starting smash at
                            // frame 3 with 25 ticks gives a short hold before taps are read.
                            if (game.CurrentChapter.BossFight && currentBoss != null
                                && attackRec.Intersects(currentBoss.VitalRec)
                                && !bossesHitThisAttack.Contains(currentBoss)
                                && currentBoss.CanBeHurt && currentBoss.CurrentMap == game.CurrentChapter.CurrentMap)//is grabbed
                            {
                                state = State.smash;
                                moveFrame = 3;
                                animationLength = 25;
                                PlayRandomUseSound();
                                (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).GrabbedByPlayer();
                                
                            }
                        }
                        break;
                    // Smash shows frame 3 for ticks 25–21 and frame 0 for 20–16. From 15 down to
                    // 11 the counter is pinned at 15, so the boss stays held until a tap drops the
                    // counter to 6 and starts a slam.
                    case State.smash:
                        (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).UpdateGrabPosition();
                        if (animationLength > 20)
                        {
                            moveFrame = 3;
                        }
                        else if (animationLength > 15)
                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 10)
                        {
                            animationLength = 15;
                        }
                        if (animationLength < 10)
                        {
                            // The slam runs on this extra decrement. Each time the counter reaches
                            // 0 it refills to 6 and the frame advances: frame 1 shakes the camera,
                            // frame 2 deals the hit and refills to 9, and reaching frame 7 returns
                            // to frame 0 with 20 ticks, back into the hold.
                            animationLength--;
                            if (animationLength <= 0)
                            {
                                animationLength = 6;
                                moveFrame++;
                                if (moveFrame == 1)
                                {
                                    game.Camera.ShakeCamera(3, 12, false);
                                }
                                else if (moveFrame == 2)
                                {
                                    (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).CanBeHurt = true;
                                    // CanBeHurt is switched on only around this call, so the
                                    // slam's damage can land while the boss stays unhurtable in
                                    // between.
                                    HitBoss(attackRec, damage*player.totalStrength, Vector2.Zero, 0, 0, currentBoss);
                                    slamAmount++;
                                    (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).CanBeHurt = false;
                                    animationLength = 9;
                                }
                                if (moveFrame >= 7)
                                {
                                    moveFrame = 0;
                                    animationLength = 20;
                                }
                            }
                            // From frame 5 a tap restarts at frame 0 with 6 ticks, chaining the
                            // next slam without waiting for the hold. A tap is a key release after
                            // it was down on the previous tick, or the controller's equivalent.
                            if (moveFrame >= 5)
                            {
                                if (current.IsKeyUp(useKey) && last.IsKeyDown(useKey) || UseKeyPressedForController())
                                {
                                    animationLength = 6;
                                    moveFrame = 0;
                                    // slamAmount is checked when the key is tapped, while the
                                    // count rises only at frame 2. So the throw comes on the first
                                    // tap after the third slam's hit has landed.
                                    if (slamAmount >= 3)
                                    {
                                        Sound.PlaySoundEventForPlayer("super_grab_throw");
                                        (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PlaySound("eli_thrown_away");
                                        animationLength = 25;
                                        state = State.throwing;
                                        moveFrame = 0;
                                    }
                                    else
                                    {

                                        Sound.PlaySoundEventForPlayer("super_grab_slam");
                                        (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PlaySound("eli_ground_slam");
                                    }

                                }
                            }
                        }
                        else
                        {
                            // In the hold, a tap is accepted on frame 0 and during the opening
                            // frame-3 ticks. Setting the counter to 6 drops it below 10, so the
                            // slam branch above takes over next tick.
                            if (moveFrame == 0 || moveFrame >= 3)
                            {
                                if (current.IsKeyUp(useKey) && last.IsKeyDown(useKey) || UseKeyPressedForController())
                                {
                                    animationLength = 6;
                                    if (slamAmount >= 3)
                                    {
                                        Sound.PlaySoundEventForPlayer("super_grab_throw");
                                        (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PlaySound("eli_thrown_away");
                                        animationLength = 25;
                                        state = State.throwing;
                                        moveFrame = 0;
                                    }
                                    else
                                    {

                                        Sound.PlaySoundEventForPlayer("super_grab_slam");
                                        (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).PlaySound("eli_ground_slam");
                                    }

                                }
                            }
                        }
                        break;
                    case State.throwing:
                        // Throwing maps 25–21 to frame 0, 20–16 to frame 1, 15–11 to frame 2 and
                        // 10 or below to frame 3.
                        if (animationLength > 20)
                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 15)
                        {
                            moveFrame = 1;
                        }
                        else if (animationLength > 10)
                        {
                            moveFrame = 2;
                        }
                        else
                        {
                            moveFrame = 3;
                        }
                        if (animationLength == 10)
                        {
                            (game.CurrentChapter.CurrentBoss as SuperEliDeluxe).ThrownByPlayer(new Vector2(player.FacingRight ? 40 : -40, 00));
                            // Restarting the 600-tick cooldown at the release makes it count from
                            // the throw rather than from the first press.
                            currentCooldown = fullCooldown;
                        }
                        break;
                }
            }
            else if (animationLength < 0 && justPressed)
            {
                moveFrame = 0;
                justPressed = false;
            }
            if (currentCooldown > 0)
                canUse = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The sprite key is the state prefix plus moveFrame. These frames must exist in
            // superDeluxeAnimations: miss0–1, grab0–3, slam0–6 and throw0–3.
            string temp="grab0";
            if (animationLength > 0)
            {
                switch (state)
                {
                    case State.miss:
                        temp = "miss" + moveFrame;
                        break;
                    case State.grab:
                        temp = "grab" + moveFrame;
                        break;
                    case State.smash:
                        temp = "slam" + moveFrame;
                        break;
                    case State.throwing:
                        temp = "throw" + moveFrame;
                        break;
                }
                s.Draw(player.superDeluxeAnimations[temp], new Vector2(player.Rec.Center.X, player.Rec.Center.Y+170), null,
                    Color.White, 0, new Vector2(player.superDeluxeAnimations[temp].Bounds.Center.X, player.superDeluxeAnimations[temp].Bounds.Height-10),
                    1, player.FacingRight?SpriteEffects.None:SpriteEffects.FlipHorizontally, 0);
            }
        }

    }
}
