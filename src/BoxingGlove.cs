/*
 * Drives a punching glove that stays idle until Set arms it, optionally waits out a countdown,
 * then steps through glove frames 0 to 5 and back. As it steps, it moves one reusable hit box
 * across several spots. Update runs the ring animation, the frame stepping and the hit checks
 * before it ticks the start delay, so the glove starts moving on the tick after the delay reaches
 * zero. Draw uses the same moveframe, facing and delay to pick the ring and glove textures, and
 * mirrors the glove when it faces left.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix {
  public class BoxingGlove : Projectile {
    private Vector2 pos;
    private bool retreating;
    private int delayBeforeStart;
    private bool drawRing;
    private int ringFrame;
    private int ringDelay = 5;
    private bool finished = true;

    /// <summary>
    /// Starts dead with a 98 by 144 hit box, so nothing moves or draws until Set is called.
    /// </summary>
    public BoxingGlove(int damage, int level) : base(0, 0, 0, Vector2.Zero, 0f, damage, Vector2.Zero, 2, 2, 0, Projectile.ProjType.robattoGlove, level, true) {
      vitalRec = new Rectangle(0, 0, 98, 144);
      dead = true;
    }

    /// <summary>
    /// Rearms the glove: clears the retreat, restarts the ring animation, and sets the hit box and
    /// knockback by facing. The spawn sound plays here only for a zero delay; otherwise Update
    /// plays it when the countdown reaches zero.
    /// </summary>
    public void Set(Vector2 position, bool facingRight, int delay, bool drawRing = false) {
      this.facingRight = facingRight;
      pos = position;
      dead = false;
      retreating = false;
      delayBeforeStart = delay;
      this.drawRing = drawRing;
      ringDelay = 5;
      ringFrame = 0;
      if (facingRight) {
        vitalRec.X = (int)pos.X + 100;
        vitalRec.Y = (int)pos.Y + 254;
      }
      else {
        vitalRec.X = (int)pos.X + 392;
        vitalRec.Y = (int)pos.Y + 254;
      }
      if (facingRight)
        knockback = new Vector2(30, 10);
      else
        knockback = new Vector2(-30, 10);

      UpdateSoundObject();
      if (delay == 0) {
        Sound.PlaySoundEvent(soundObject, "glove_spawn");
      }
    }

    public override void Update() {
      if (!dead && drawRing) {
        HelperMethods.UpdateAnimation(ref ringDelay, 5, ref ringFrame, 3);
      }

      if (!dead && delayBeforeStart <= 0) {
        UpdateSoundObject();
        frameTimer--;
        // The frame steps once every 5 ticks. Reaching frame 5 switches to retreating and holds
        // for 17 ticks; while retreating the frames go 5, 4, and then 3 is replaced by 0.
        if (frameTimer <= 0) {
          frameTimer = 5;
          if (!retreating) {
            moveframe++;
            if (moveframe == 1) {
              Game1.camera.ShakeCamera(2, 3.0f, false);
            }
          }
          else {
            moveframe--;
            if (moveframe == 3) {
              moveframe = 0;
            }
            // Stepping below zero clears the sound object and pins the frame at 0.
            if (moveframe < 0) {
              ClearSoundObject();
              moveframe = 0;
            }
          }
          if (moveframe >= 5) {
            moveframe = 5;
            retreating = true;
            frameTimer = 17;
          }
        }

        // Hits are checked only while punching forward. Knockback pushes upward when the player
        // stands on a platform and downward otherwise.
        if (!retreating) {
          if (Game1.g.Player.CurrentPlat != null) {
            knockback.Y = -10f;
          }
          else {
            knockback.Y = 10f;
          }

          // The single vitalRec is moved to each spot in turn and tested with
          // CheckPlayerCollisions, so frame 0 tests two boxes, frame 1 two, frame 2 one, and later
          // frames none.
          if (moveframe == 0) {
            if (facingRight) {
              vitalRec.X = (int)pos.X + 100;
              vitalRec.Y = (int)pos.Y + 254;
              CheckPlayerCollisions();
              vitalRec.X = (int)pos.X + 21;
              vitalRec.Y = (int)pos.Y + 63;
              CheckPlayerCollisions();
            }
            else {
              vitalRec.X = (int)pos.X + 392;
              vitalRec.Y = (int)pos.Y + 254;
              CheckPlayerCollisions();
              vitalRec.X = (int)pos.X + 442;
              vitalRec.Y = (int)pos.Y + 63;
              CheckPlayerCollisions();
            }
          }
          if (moveframe == 1) {
            if (facingRight) {
              vitalRec.X = (int)pos.X + 153;
              vitalRec.Y = (int)pos.Y + 426;
            }
            else {
              vitalRec.X = (int)pos.X + 311;
              vitalRec.Y = (int)pos.Y + 426;
            }
            CheckPlayerCollisions();
            vitalRec.X = (int)pos.X + 227;
            vitalRec.Y = (int)pos.Y + 603;
            CheckPlayerCollisions();
          }
          else if (moveframe == 2) {
            vitalRec.X = (int)pos.X + 227;
            vitalRec.Y = (int)pos.Y + 603;
            CheckPlayerCollisions();
          }
        }
      }
      // The spawn sound fires on the tick the delay reaches exactly zero, matching the immediate
      // sound Set plays for a zero delay.
      if (delayBeforeStart > 0) {
        delayBeforeStart--;
        if (delayBeforeStart == 0) {
          Sound.PlaySoundEvent(soundObject, "glove_spawn");
        }
      }
    }

    public override void Draw(SpriteBatch s) {
      // The ring shows only until the glove reaches frame 1 on its way out, including during the
      // start delay.
      if (!dead && drawRing && moveframe < 1 && !retreating) {
        s.Draw(RobattoBoss.animationTextures["ring" + ringFrame], pos + new Vector2(176, 704), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
      }
      if (!dead && delayBeforeStart <= 0) {
        // Clamps a negative frame so the texture key is never built from a negative number.
        if (moveframe < 0) {
          moveframe = 0;
        }
        s.Draw(RobattoBoss.animationTextures["glove" + moveframe], pos, null, Color.White, 0f, Vector2.Zero, 1f, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
      }
    }
  }
}
