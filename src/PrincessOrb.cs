/*
 * Runs an orb through an optional spawn animation, then a countdown in which it drifts on its
 * launch velocity, then homing that eases its velocity toward the player.
 * MoveTowardDesiredLocation is the only thing that changes moveVelocity. Each tick, Update copies
 * moveVelocity into velocity with a speed cap, moves position and checks hits. rec and vitalRec are
 * rebuilt from position at the end of every Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace CynoNix {
  class PrincessOrb : Projectile {
    private float targetRotation;
    private Player target;
    private float rotChange;
    private int accelerationTime = 60;
    private Vector2 moveVelocity;
    private int timeBeforeHoming = 60;
    private bool hasBeenNearPlayer;
    private bool playSpawnAnimation;
    private bool spawning;
    private int spawnFrame;
    private int spawnDelay = 5;

    public PrincessOrb(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause,
                        int shake, int spd, Projectile.ProjType type, int level, Player target, bool playSpawnAnimation = true, int timeBeforeHoming = 30)
      : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type, level, false) {
      this.target = target;
      moveVelocity = vel;

      // make sure rotation is pos
      rotation = (float)(rotation > 0 ? rotation : (2 * Math.PI + rotation));
      // covert to degrees
      rotation *= (float)(360 / (2 * Math.PI));

      statusEffect = StatusEffect.Stun;

      vitalRec = new Rectangle(50, 49, 50, 50);

      rotChange = 1.7f;

      this.timeBeforeHoming = timeBeforeHoming;

      this.playSpawnAnimation = playSpawnAnimation;
      spawning = playSpawnAnimation;

      // Replaces the base rectangle with the 264 by 279 sprite size; its position comes from
      // position at the end of Update.
      rec = new Rectangle(0, 0, 264, 279);
    }

    public override void Update() {
      // While spawning, nothing moves and the homing countdown is paused, because the branches are
      // exclusive.
      if (spawning) {
        HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 7);
        if (HelperMethods.UpdateAnimation(ref spawnDelay, 5, ref spawnFrame, 5)) {
          spawning = false;
        }
      }
      else if (timeBeforeHoming <= 0) {
        Rectangle targetRec = target.VitalRec;
        if (target.Ducking) {
          targetRec = target.DuckingVitalRec;
        }
        Vector2 posDiff = new Vector2(targetRec.Center.X, targetRec.Center.Y) - rec.Center.ToVector2();

        targetRotation = (float)Math.Atan2(posDiff.Y, posDiff.X);
        // make sure rotation is pos
        targetRotation = (float)(targetRotation > 0 ? targetRotation : (2 * Math.PI + targetRotation));
        // covert to degrees
        targetRotation *= (float)(360 / (2 * Math.PI));

        // This steering only changes rotation; the movement below aims straight at the player.
        if (Math.Abs(targetRotation - rotation) > 3) {
          if (rotation < targetRotation) {
            float diff1 = targetRotation - rotation;
            float diff2 = rotation + 360 - targetRotation;
            if (diff1 > diff2) {
              rotation -= rotChange;
            }
            else {
              rotation += rotChange;
            }
          }
          else if (rotation > targetRotation) {
            float diff1 = rotation - targetRotation;
            float diff2 = targetRotation + 360 - rotation;
            if (diff1 > diff2) {
              rotation += rotChange;
            }
            else {
              rotation -= rotChange;
            }
          }
        }

        if (rotation < 0) {
          rotation += 360;
        }
        else if (rotation > 360) {
          rotation -= 360;
        }

        HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 7);

        Vector2 posMod = new Vector2();
        // The target point combines the X of VitalRec's center with the Y of CurrentVitalRec's
        // center.
        Vector2 targetPos = new Vector2(target.VitalRec.Center.X, target.CurrentVitalRec().Center.Y);
        posMod = targetPos - vitalRec.Center.ToVector2();
        // Skips normalizing when the orb already sits on the target point.
        if (posMod != Vector2.Zero) {
          posMod.Normalize();
        }

        // Check dist from player
        float posDiffLength = (vitalRec.Center.ToVector2() - targetPos).Length();
        // Lifetime only starts counting once the orb has come within 600 pixels, and it keeps
        // counting from then on.
        if (posDiffLength < 600) {
          hasBeenNearPlayer = true;
        }
        if (hasBeenNearPlayer) {
          timeInAir++;
        }
        float slowDist = 50f;
        // Check dist from target
        posMod *= speed * (posDiffLength < slowDist ? posDiffLength/slowDist : 1);
        MoveTowardDesiredLocation(posMod);
      }
      else {
        timeBeforeHoming--;
        if (timeBeforeHoming == 0) {
          Sound.PlaySoundEvent(soundObject, "princess_projectile_start");
        }
      }

      if (!spawning) {
        // Caps the step at speed horizontally and at three quarters of speed vertically; with
        // speed 8, the Y step stays within plus or minus 6.
        velocity = moveVelocity;
        if (velocity.X > speed) {
          velocity.X = speed;
        }
        if (velocity.X < -speed) {
          velocity.X = -speed;
        }
        if (velocity.Y > speed * 0.75f) {
          velocity.Y = speed * 0.75f;
        }
        if (velocity.Y < -(speed * 0.75f)) {
          velocity.Y = -(speed * 0.75f);
        }
        position += velocity;
        // Past its lifetime or below Y 500, the sound object is cleared.
        if (timeInAir >= maxTimeInAir || rec.Y > 500) {
          ClearSoundObject();
        }
        CheckPlayerCollisions();
        // From here on, easing divides by 35 instead of the initial 60, so 60 applies only if
        // homing begins on the first tick after spawning.
        accelerationTime = 35;
      }
      UpdateSoundObject();
      rec.X = (int)position.X;
      rec.Y = (int)position.Y;
      vitalRec.X = rec.Center.X - 25;
      vitalRec.Y = rec.Center.Y - 15;
    }

    /// <summary>
    /// Moves each axis of moveVelocity toward desiredVel by one accelerationTime-th of the desired
    /// value, without overshooting. For example, desired X 7 with accelerationTime 35 adds 0.2 per
    /// tick, reaching 7 from 0 in 35 ticks.
    /// </summary>
    public void MoveTowardDesiredLocation(Vector2 desiredVel) {
      if (moveVelocity.X < desiredVel.X) {
        moveVelocity.X += (float)Math.Abs(desiredVel.X / accelerationTime);
        if (moveVelocity.X > desiredVel.X) {
          moveVelocity.X = desiredVel.X;
        }
      }
      else if (moveVelocity.X > desiredVel.X) {
        moveVelocity.X -= (float)Math.Abs(desiredVel.X / accelerationTime);
        if (moveVelocity.X < desiredVel.X) {
          moveVelocity.X = desiredVel.X;
        }
      }

      if (moveVelocity.Y < desiredVel.Y) {
        moveVelocity.Y += (float)Math.Abs(desiredVel.Y / accelerationTime);
        if (moveVelocity.Y > desiredVel.Y) {
          moveVelocity.Y = desiredVel.Y;
        }
      }
      else if (moveVelocity.Y > desiredVel.Y) {
        moveVelocity.Y -= (float)Math.Abs(desiredVel.Y / accelerationTime);
        if (moveVelocity.Y < desiredVel.Y) {
          moveVelocity.Y = desiredVel.Y;
        }
      }
    }

    public override void Draw(SpriteBatch s) {
      // Draws the whole texture for the current frame at rec's top-left, unrotated.
      s.Draw(Game1.g.EnemySpriteSheets["projectile" + moveframe], new Vector2(rec.X, rec.Y), null, Color.White, 0f, new Vector2(0, 0), 1f, SpriteEffects.None, 0f);
    }
  }
}
