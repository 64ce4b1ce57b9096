/*
 * Turns a bouncing glob into a stunning flash bomb that spins and moves at three quarters of its
 * velocity, bouncing off solid platforms. It pops once a floor or ceiling bounce leaves little
 * vertical speed, or after 300 ticks. The explosion plays as an animation, after which the hit box
 * is moved away and the glob stays dead until Reset and SetGlob rearm it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix {
  class FlashGlob : BouncingGlob {
    private bool exploding;

    public FlashGlob(BouncingGlob.Type type = BouncingGlob.Type.asp) : base(type) { }

    /// <summary>
    /// After the base update, runs this class's platform logic and spins the sprite unless it is
    /// exploding.
    /// </summary>
    public override void Update(List<Platform> plats) {
      base.Update(plats);

      PlatformCollisionLogic(plats);
      if (!exploding) {
        rotation += rotationAmount;
        if (rotation > 360) {
          rotation -= 360;
        }
        else if (rotation < 0) {
          rotation += 360;
        }
      }
    }

    public override void PlatformCollisionLogic(List<Platform> plats) {
      // Replace bouncing with timed explosion upon hitting ground
      if (!dead) {
        if (!exploding) {
          if (!hitGround) {
            timeActive++;

            // Moves by 75 percent of velocity each tick; rec and the other rectangles follow position.
            position += velocity * 0.75f;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            UpdateRectangles();
            for (int x = 0; x < plats.Count; x++) {
              Platform plat = plats[x];
              // check enemy only platforms
              if (!plat.enemyOnly) {
                if (rec.Intersects(plat.top) || rec.Intersects(plat.bottom)) {
                  if (!plat.Passable) {
                    // Reverses vertical speed first, then tests the new values. Under 1.5
                    // horizontally stops sideways drift, and under 1.5 vertically ends the
                    // bouncing and starts the explosion; for example, velocity.Y of 1.2 flips to -1.2
                    // and pops.
                    velocity.Y = -velocity.Y;
                    Sound.PlaySoundEvent(this.soundObject, "asp_ball_bounce");
                    Vector2 checkVel = velocity;
                    if (Math.Abs(checkVel.X) < 1.5f) {
                      velocity.X = 0;
                    }
                    if (Math.Abs(checkVel.Y) < 1.5f) {
                      velocity.Y = 0;
                      hitGround = false;
                      Sound.PlaySoundEvent(this.soundObject, "asp_ball_pop");
                      exploding = true;
                    }
                  }
                }
                if (rec.Intersects(plat.left) || rec.Intersects(plat.right)) {
                  if (!plat.Passable) {
                    Sound.PlaySoundEvent(this.soundObject, "asp_ball_bounce");
                    velocity.X = -velocity.X;
                  }
                }
              }
            }
            // Remove self after too long
            if (timeActive > 300) {
              velocity.Y = 0;
              hitGround = false;
              Sound.PlaySoundEvent(this.soundObject, "asp_ball_pop");
              exploding = true;
            }
          }
        }
        else {
          // Explosion frames step on a 3-tick delay. When the helper returns true, the hit box is
          // parked at X -1000 and the frame state is reset for reuse.
          if (HelperMethods.UpdateAnimation(ref frameTimer, 3, ref moveframe, 2)) {
            vitalRec.X = -1000;
            exploding = false;
            dead = true;
            moveframe = 0;
            frameTimer = 5;
          }
        }
      }
    }

    public override void Reset() {
      base.Reset();
      exploding = false;
      moveframe = 0;
      frameTimer = 5;
    }

    public override void SetGlob(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level, int stunTime) {
      // The base receives 0 stun time; the stun is set here instead, with a 35 percent chance, the
      // glob's damage as status damage and the given stunTime.
      base.SetGlob(x, y, activeTime, vel, rot, dam, kb, spd, level, 0);
      statusEffect = Projectile.StatusEffect.Stun;
      statusEffectChance = 35f;
      statusEffectDamage = damage;
      statusEffectTime = stunTime;
      Sound.PlaySoundEvent(this.soundObject, "asp_ball_shoot");
    }

    public override void Draw(SpriteBatch s, Texture2D texture) {
      switch (this.type) {
        case Type.asp:
          if (!exploding) {
            // The intact asp glob uses the 83 by 75 region at Y 149, spun around the rectangle's
            // center.
            s.Draw(texture, new Vector2(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2)), new Rectangle(0, 149, 83, 75), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
          }
          else {
            // Explosion frames are 382 by 377 and start at X 83 on the same texture, centered on
            // the glob through the origin 191, 188.
            s.Draw(texture, new Rectangle((rec.X + (rec.Width / 2)), (rec.Y + (rec.Height / 2)), 382, 377), new Rectangle(83 + (moveframe * 382), 0, 382, 377), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(191, 188), SpriteEffects.None, 0f);
          }
          break;
        case Type.cannon:
          if (!exploding) {
            // The intact cannon glob draws a region the size of rec from the texture's top-left
            // corner.
            s.Draw(texture, new Vector2(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2)), new Rectangle(0, 0, rec.Width, rec.Height), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
          }
          else {
            s.Draw(texture, new Rectangle((rec.X + (rec.Width / 2)), (rec.Y + (rec.Height / 2)), 382, 377), new Rectangle(83 + (moveframe * 382), 0, 382, 377), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(191, 188), SpriteEffects.None, 0f);
          }
          break;
      }
    }
  }
}
