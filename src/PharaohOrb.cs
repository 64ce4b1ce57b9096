/*
 * Fires a stunning orb that turns toward the player a little each tick, then sets its velocity to
 * a unit vector along its heading. Headings are kept in degrees, so both the constructor and
 * Update convert atan2 radians into the 0 to 360 range before comparing them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix {
  class PharaohOrb : Projectile {
    private float targetRotation;
    private Player target;
    private float rotChange;

    public PharaohOrb(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause,
                        int shake, int spd, Projectile.ProjType type, int level, Player target, int statusEffectChance, int statusEffectTime)
      : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type, level, false) {
      this.target = target;

      // make sure rotation is pos
      rotation = (float)(rotation > 0 ? rotation : (2 * Math.PI + rotation));
      // covert to degrees
      rotation *= (float)(360 / (2 * Math.PI));

      statusEffect = StatusEffect.Stun;
      this.statusEffectChance = statusEffectChance;
      this.statusEffectTime = statusEffectTime;

      vitalRec = new Rectangle(50, 49, 22, 22);

      rotChange = 1.7f;
    }

    public override void Update() {
      // Aims at the center of the smaller ducking hit box while the player ducks.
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

      // Turns 1.7 degrees per tick the shorter way around, and not at all within 3 degrees. For
      // example, heading 350 and target 10 give 340 against 20, so the orb adds and wraps past
      // 360.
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

      HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 5);
      
      // velocity becomes a unit vector along the heading before base.Update runs.
      Vector2 posMod = new Vector2((float)(1 * Math.Cos(rotation * HelperMethods.degreeToRadian)), (float)(1 * Math.Sin(rotation * HelperMethods.degreeToRadian)));
      posMod.Normalize();

      velocity = posMod;
      base.Update();
      vitalRec.X = rec.X + 50;
      vitalRec.Y = rec.Y + 50;
    }

    public override void Draw(SpriteBatch s) {
      // Uses a 122 by 122 frame from row 512 of the bat sheet, centered 61 pixels into rec.
      s.Draw(Game1.g.EnemySpriteSheets["Pharaoh Bat"], new Vector2(rec.X + 61, rec.Y + 61), new Rectangle(122 * moveframe, 512, 122, 122), Color.White, 0f, new Vector2(61, 61), 1f, SpriteEffects.None, 0f);
    }
  }
}
