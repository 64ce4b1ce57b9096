/*
 * Spins a piercing thrown pass 40 degrees per tick around its center, after the base update has
 * run.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
  /// <summary>
  /// The hall pass from robot teacher
  /// </summary>
  public class HallPass : Projectile {
    public bool fromSky;

    public HallPass(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, 
               int shake, int spd, Projectile.ProjType type, int level, bool fromSky = false)
      : base (x, y, time, vel, rot, dam, kb, hitPause, shake, spd, type, level, false) {
      this.fromSky = fromSky;
      // Draw uses half the rectangle size as its origin, so this shift puts the sprite's top-left
      // at the spawn point.
      rec.X += rec.Width / 2;
      rec.Y += rec.Height / 2;
      piercing = true;
    }

    public override void Update() {
      base.Update();
      rotation += 40f;
      // Only an exact 360 resets the angle; starting from 0, that happens after 9 ticks.
      if (rotation == 360) {
        rotation = 0f;
      }
    }
    public override void Draw(SpriteBatch s) {
      s.Draw(texture, rec, GetSourceRectangle(), Color.White, MathHelper.ToRadians(rotation), new Vector2(rec.Width / 2, rec.Height / 2), SpriteEffects.None, 0f);
    }
  }
}
