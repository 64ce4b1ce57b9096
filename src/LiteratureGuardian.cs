/*
 * The Literature Guardian, the giant Dr. Frankenstein turns into in the Axis of Literature. It
 * joins the running fight as the second boss, opens with a taunt, then stalks the player with a
 * two-swing slash and, from afar, a teleport smash: it vanishes, reappears above the player and
 * crashes down. When beaten it falls like an enemy and the fight goes on without it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LiteratureGuardian : EnemyBoss
    {
        /// <summary>
        /// This picks which fight the guardian is in. The frankenstein fight gives it 18000 health
        /// and sets a chapter flag when it is beaten; normal gives it 60000.
        /// </summary>
        public enum FightState
        {
            frankenstein,
            normal
        }

        /// <summary>
        /// Draw uses each state's number as its sprite-sheet row, so taunt is row 0 and
        /// smashRecover is row 6. Reordering these values changes which art each state shows.
        /// </summary>
        enum GuardianState
        {
            taunt,
            idle,
            walking,
            slash,
            smashTeleport,
            smash,
            smashRecover
        }

        FightState fightState;
        GuardianState guardianState = GuardianState.idle;
        /// <summary>
        /// smashCooldown starts at 300 ticks, so the first teleport smash cannot come until that
        /// many updates after the guardian appears.
        /// </summary>
        int tauntTime, stateTimer, slashDamage, smashDamage, smashCooldown = 300;
        Rectangle attackRec;
        bool smashLanded;

        /// <summary>
        /// tauntTime is how long the opening taunt of StartInTaunt lasts.
        /// </summary>
        public LiteratureGuardian(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, int tauntTime, FightState fightState)
            : base(pos, type, g, ref play, cur)
        {
            this.tauntTime = tauntTime;
            this.fightState = fightState;
            level = 18;
            // Made from Dr. Frankenstein in the middle of another boss fight, it shares the stage
            // and is less sturdy than a guardian fought on its own.
            maxHealth = health = fightState == FightState.frankenstein ? 18000 : 60000;
            tolerance = 100;
            experienceGiven = 4000;
            moneyToDrop = 10f;
            maxHealthDrop = 100;
            slashDamage = 350;
            smashDamage = 450;
            // 745x470 is also the size of one sprite frame, because Draw cuts frames of rec's size
            // from the sheet.
            rec = new Rectangle((int)position.X, (int)position.Y, 745, 470);
            // This area is much narrower than the sprite. It is what the player hits and what the
            // smash hits with, and UpdateRectangles places it on every tick.
            vitalRec = new Rectangle(0, 0, 145, 300);
            distanceFromBottomRecToFeet = 26;
            moveSpeed = 5;
            drawHUDName = true;
            canBeStunned = false;
            canBeKnockbacked = false;
            immuneToPoison = true;
            displayName = "Literature Guardian";
            UpdateRectangles();
        }

        public void StartInTaunt()
        {
            guardianState = GuardianState.taunt;
            stateTimer = tauntTime;
            moveFrame = 0;
            PlaySound("lit_guardian_taunt");
        }

        public override void UpdateRectangles()
        {
            base.UpdateRectangles();
            // Facing right, the 145-wide vitalRec spans 318 to 463 inside the 745-wide rec. Facing
            // left, it spans 283 to 428.
            vitalRec.X = rec.X + (facingRight ? 318 : 283);
            // The feet are 26 px above rec's bottom, and vitalRec rises 300 px up from them.
            vitalRec.Y = rec.Bottom - distanceFromBottomRecToFeet - vitalRec.Height;
        }

        public override void Update(int mapWidth)
        {
            // The face texture is fetched on the first update and kept after that.
            if (faceTexture == null)
            {
                faceTexture = game.EnemySpriteSheets["Literature Guardian Face"];
            }
            base.Update(mapWidth);
            // Once the guardian is defeated, it stops moving and its smash cooldown no longer
            // counts down.
            if (defeated)
            {
                return;
            }
            if (smashCooldown > 0)
            {
                smashCooldown--;
            }
            // A stun or a hit pause freezes the whole state machine, including the timers counted
            // down in Move.
            if (!isStunned && hitPauseTimer <= 0)
            {
                Move(mapWidth);
            }
            UpdateRectangles();
        }

        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            // A frame advances every 5 ticks. frameDelay is reset to 5 on the same tick that
            // moveFrame rises, and the slash hit check relies on that.
            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 5;
                moveFrame++;
            }

            switch (guardianState)
            {
                case GuardianState.taunt:
                    // The taunt lasts tauntTime ticks from StartInTaunt. A 40-tick stateTimer then
                    // has to run out before a slash can start.
                    if (--stateTimer <= 0)
                    {
                        guardianState = GuardianState.idle;
                        stateTimer = 40;
                    }
                    break;

                case GuardianState.idle:
                case GuardianState.walking:
                    FacePlayer();
                    // The checks run in order. A player over 500 px away gets the teleport smash
                    // once the cooldown is done. Within 300 px, a slash starts when stateTimer
                    // runs out, and stateTimer only counts down while the player is this close.
                    // Otherwise the guardian walks 5 px per tick toward the player.
                    if (smashCooldown <= 0 && distanceFromPlayer > 500)
                    {
                        guardianState = GuardianState.smashTeleport;
                        moveFrame = 0;
                        // The guardian cannot be hurt from the moment it vanishes until
                        // smashRecover ends.
                        canBeHurt = false;
                        smashLanded = false;
                        PlaySound("lit_smash_attack_exit");
                    }
                    else if (distanceFromPlayer < 300 && --stateTimer <= 0)
                    {
                        guardianState = GuardianState.slash;
                        moveFrame = 0;
                        PlaySound("lit_guardian_swing");
                    }
                    else if (distanceFromPlayer >= 300)
                    {
                        guardianState = GuardianState.walking;
                        position.X += facingRight ? moveSpeed : -moveSpeed;
                    }
                    else
                    {
                        guardianState = GuardianState.idle;
                    }
                    break;

                case GuardianState.slash:
                    // Two swings of 5 frames; each hits on its third frame, on the tick it begins.
                    attackRec = new Rectangle(facingRight ? vitalRec.Center.X : vitalRec.Center.X - 320, rec.Y + 300, 320, 170);
                    if ((moveFrame == 2 || moveFrame == 7) && frameDelay == 5)
                    {
                        // Knockback is 25 px sideways in the facing direction and 5 px up.
                        CheckHitPlayer(attackRec, slashDamage, level, new Vector2(facingRight ? 25 : -25, -5), 3, 3, 3);
                    }
                    // moveFrame passes 9 about 50 ticks after the slash began. After that, a
                    // 90-tick stateTimer runs before the next slash can start.
                    if (moveFrame > 9)
                    {
                        guardianState = GuardianState.idle;
                        stateTimer = 90;
                    }
                    break;

                case GuardianState.smashTeleport:
                    // Vertical velocity is held at zero, so the guardian hangs in place while it
                    // vanishes and reappears.
                    velocity.Y = 0;
                    // Frame 8 places the guardian centred over the player, 650 px above the top of
                    // the player's vitalRec. Jumping moveFrame to 9 makes this happen only once,
                    // rather than on each of the five ticks of frame 8.
                    if (moveFrame == 8)
                    {
                        position.X = player.VitalRec.Center.X - rec.Width / 2;
                        position.Y = player.VitalRec.Y - 650;
                        PlaySound("lit_smash_attack_enter");
                        moveFrame = 9;
                    }
                    if (moveFrame > 14)
                    {
                        // The guardian drops at 35 px per tick. Clearing currentPlat lets it fall
                        // instead of staying on a platform.
                        guardianState = GuardianState.smash;
                        velocity.Y = 35;
                        currentPlat = null;
                    }
                    break;

                // smashLanded is cleared when the teleport starts. Because of the short-circuit
                // ||, CheckHitPlayer is no longer called once the smash has hit.
                case GuardianState.smash:
                    // One smash lands once, also on a player held by the other boss (who is not
                    // knocked clear of it).
                    smashLanded = smashLanded || CheckHitPlayer(vitalRec, smashDamage, level, new Vector2(player.VitalRec.Center.X < vitalRec.Center.X ? -20 : 20, -8), 2, 2, 2);
                    break;

                case GuardianState.smashRecover:
                    // Recovery lasts until frame 16, about 80 ticks. Then the guardian can be hurt
                    // again and the next smash waits 400 ticks.
                    if (moveFrame > 15)
                    {
                        canBeHurt = true;
                        guardianState = GuardianState.idle;
                        stateTimer = 60;
                        smashCooldown = 400;
                    }
                    break;
            }
        }

        public override void ImplementGravity()
        {
            // No gravity while it hangs in the air before the smash.
            if (guardianState == GuardianState.smashTeleport)
            {
                // UpdatePosition still moves the guardian by its velocity, but vertical velocity
                // is kept at 0 during this state.
                UpdatePosition();
                return;
            }
            base.ImplementGravity();
        }

        public override void LandOnPlatformLogic()
        {
            // Only a landing from a smash starts the recovery and shakes the camera.
            if (guardianState == GuardianState.smash)
            {
                guardianState = GuardianState.smashRecover;
                moveFrame = 0;
                game.Camera.ShakeCamera(10, 10);
                PlaySound("lit_guardian_smash_land");
            }
        }

        protected override void Defeat()
        {
            base.Defeat();
            game.CheckAchievementUnlock(AchievementManager.Achievement.With_Honors);
            // Only the guardian made from Dr. Frankenstein sets monicaDown among chapter three's
            // booleans.
            if (fightState == FightState.frankenstein)
                game.ChapterThree.ChapterBooleans["monicaDown"] = true;
        }

        public override void Draw(SpriteBatch s)
        {
            if (defeated)
            {
                return;
            }
            int row = (int)guardianState;
            // The column is moveFrame mod 20, so each sheet row holds 20 frames. For example,
            // slash frame 7 (row 3) is read from x 7*745 = 5215, y 3*470 = 1410.
            Rectangle source = new Rectangle((moveFrame % 20) * rec.Width, row * rec.Height, rec.Width, rec.Height);
            // The guardian is invisible for teleport frames 4 to 8. Because frame 8 jumps to 9, it
            // shows again as soon as it is placed above the player.
            float drawAlpha = guardianState == GuardianState.smashTeleport && moveFrame >= 4 && moveFrame < 9 ? 0 : alpha;
            s.Draw(game.EnemySpriteSheets["Literature Guardian"], rec, source, Color.White * drawAlpha, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            // The burn effect is drawn over the sprite until it finishes.
            if (!burnManager.finished)
            {
                burnManager.Draw(s);
            }
        }
    }
}
