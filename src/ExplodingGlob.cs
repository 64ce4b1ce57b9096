/*
 * Fires a piercing glob that slows to a stop, waits 40 ticks, then explodes over a 300 by 225
 * area. It has no usable hit box while flying; the explosion rectangle serves as its hit box for
 * the first four explosion frames. Once the animation ends, the glob is dead until Reset and
 * SetGlob rearm it.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

namespace CynoNix {
  class ExplodingGlob : BouncingGlob {
    private bool exploding;
    private Rectangle explodeRec;

    public ExplodingGlob(BouncingGlob.Type type = BouncingGlob.Type.asp) : base(type) {
      piercing = true;
    }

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
      // Replace bouncing with explosion going away after some time or when hit by attacks
      if (!dead) {
        if (!exploding) {
          if (!hitGround) {
            if (speed > 0) {
              // Speed drops by a twentieth of itself, but by at least 1, each tick; for example,
              // 40 drops to 38 and 10 drops to 9. The 40-tick countdown only starts once speed
              // reaches 0.
              float speedSub = (float)speed / 20;
              speedSub = HelperMethods.Clamp(speedSub, 1, 1000);
              speed -= (int)speedSub;
              if (speed < 0) {
                speed = 0;
              }
            }
            else {
              timeActive++;
            }

            // velocity holds the launch velocity from SetGlob, scaled by the shrinking speed.
            position += velocity * speed;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            UpdateRectangles();

            if (!exploding) {
              // Parks the hit box at X -1000 so the flying glob cannot hit.
              vitalRec.X = -1000;
            }
            // Remove self after too long
            if (timeActive > 40) {
              hitGround = false;
              Sound.PlaySoundEvent(soundObject, "object_explode");
              exploding = true;
              // The explosion area is centered on the glob's rectangle.
              explodeRec = new Rectangle(rec.Center.X - 150, rec.Center.Y - 112, 300, 225);
            }
          }
        }
        else {
          // The blast only hurts during frames 0 to 3; from frame 4 the hit box is parked again,
          // and the animation advances on a 5-tick delay.
          if (moveframe < 4) {
            vitalRec = explodeRec;
          }
          else {
            vitalRec.X = -1000;
          }
          if (HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 6)) {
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
      // Piercing is set again after base.Reset so a reused glob still pierces.
      piercing = true;
      exploding = false;
      moveframe = 0;
      frameTimer = 5;
    }

    public override void SetGlob(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level, int stunTime) {
      // Stun time is passed to the base as 0, and velocity is overwritten with the raw launch velocity.
      base.SetGlob(x, y, activeTime, vel, rot, dam, kb, spd, level, 0);
      piercing = true;
      velocity = vel;
      statusEffectDamage = damage;
    }

    public override void Draw(SpriteBatch s, Texture2D texture) {
      switch (this.type) {
        case Type.asp:
          if (!exploding) {
            s.Draw(texture, new Vector2(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2)), new Rectangle(0, 149, 83, 75), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
          }
          else {
            s.Draw(texture, new Rectangle((rec.X + (rec.Width / 2)), (rec.Y + (rec.Height / 2)), 382, 377), new Rectangle(83 + (moveframe * 382), 0, 382, 377), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(191, 188), SpriteEffects.None, 0f);
          }
          break;
        case Type.cannon:
          if (!exploding) {
            s.Draw(texture, new Vector2(rec.X + (rec.Width / 2), rec.Y + (rec.Height / 2)), new Rectangle(0, 0, rec.Width, rec.Height), Color.White, rotation * HelperMethods.degreeToRadian, new Vector2(rec.Width / 2, rec.Height / 2), 1f, SpriteEffects.None, 0f);
          }
          else {
            // The cannon explosion uses 400 by 300 frames from row 1216 of the shared death sheet,
            // stretched into explodeRec.
            s.Draw(EffectsManager.deathSpriteSheet, explodeRec, new Rectangle(moveframe * 400, 1216, 400, 300), Color.White, 0f, Vector2.Zero, SpriteEffects.None, 0f);
          }
          break;
      }
    }
  }
}
