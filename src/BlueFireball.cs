/*
 * Animates a fireball on a 6-tick delay, keeps a 29 by 29 hit box placed relative to the drawn
 * rectangle, and draws the sprite along its heading.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
  public class BlueFireball : Projectile {
    public BlueFireball(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause,
               int shake, int spd, Projectile.ProjType type, int level, Texture2D sprite)
      : base(x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type, level, false) {
      texture = sprite;
      vitalRec = new Rectangle(0, 0, 29, 29);
    }

    public override void Draw(SpriteBatch s) {
      // The radian heading is turned into degrees in the range 0 to 360, and headings between 90
      // and 270, which point left, are mirrored. For example, pi becomes 180 degrees and flips.
      double angle = rotation * 180 / Math.PI;
      SpriteEffects effect = SpriteEffects.None;
      if (angle < 0) {
        angle += 360;
      }
      if (angle > 90 && angle < 270) {
        effect = SpriteEffects.FlipVertically;
      }
      s.Draw(texture, rec, GetSourceRectangle(), Color.White, (float)(angle * (Math.PI / 180)), new Vector2(68, 28), effect, 0f);
    }

    public override void Update() {
      base.Update();
      HelperMethods.UpdateAnimation(ref frameTimer, 6, ref moveframe, 2);
      vitalRec.X = rec.X + 32 - 34;
      vitalRec.Y = rec.Y - 14;
    }
  }
}
