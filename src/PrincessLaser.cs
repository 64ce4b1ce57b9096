/*
 * A laser hazard counts down a start delay, plays its strike sound when the delay reaches zero,
 * then steps through frames every five updates, or every three from frame 14. During frames 15 to
 * 19 it damages and knocks back each player touching its narrow vitalRec. After frame 20 it clears
 * its sound and marks itself finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	public class PrincessLaser : InteractiveObject
	{
		private int delayBeforeStart;
		public int frame;
		private int damage;
		private int frameDelay = 5;

		/// <summary>
		/// vitalRec is the 67-pixel damaging strip, centred in the 294-pixel-wide drawn rectangle.
		/// </summary>
		public PrincessLaser(int x, int y, Game1 g, bool delayRandomBeforeStart = true, int damage = 180) : base(g, false){
			rec = new Rectangle(x, y, 294, 2950);
            vitalRec = new Rectangle(x + 114, y, 67, 2950);
            if (delayRandomBeforeStart)
            {
                // Next(10, 90) gives 10 to 89 updates before the strike.
                delayBeforeStart = Game1.randomNumberGen.Next(10, 90);
            }
            else
            {
                delayBeforeStart = 30;
            }
            this.damage = damage;
		}

		public override void Update(){
			base.Update ();
			if (delayBeforeStart <= 0)
			{
				frameDelay--;
				if (frame > 14 && frame < 20)
				{
					if (Game1.g.Player.CheckIfHit(vitalRec) && Game1.g.Player.InvincibleTime <= 0)
					{
						Game1.g.Player.TakeDamage(damage, 25, GameObject.DamageType.normal);
						
						// Knockback pushes the player away from the beam's centre line.
						if(Game1.g.Player.VitalRecX < vitalRec.Center.X)
						{
							Game1.g.Player.KnockPlayerBack(new Vector2(-18, -8), 45);
						}
						else
						{
							Game1.g.Player.KnockPlayerBack(new Vector2(18, -8), 45);
						}
						Game1.g.Player.HitPauseTimer = 3;
						Game1.g.Camera.ShakeCamera(2, 2f);
					}

					if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(vitalRec) && Game1.g.Player2.InvincibleTime <= 0)
					{
						Game1.g.Player2.TakeDamage(damage, 25, GameObject.DamageType.normal);
						
						if(Game1.g.Player2.VitalRecX < vitalRec.Center.X)
						{
							Game1.g.Player2.KnockPlayerBack(new Vector2(-18, -8), 45);
						}
						else
						{
							Game1.g.Player2.KnockPlayerBack(new Vector2(18, -8), 45);
						}
						Game1.g.Player2.HitPauseTimer = 3;
						Game1.g.Camera.ShakeCamera(2, 2f);
					}
				}

				if (frameDelay <= 0)
				{
					frame++;
					frameDelay = 5;
					if (frame >= 14)
						frameDelay = 3;
					if (frame == 14)
					{
						// Shake strength falls with distance from player one only. At 500 pixels,
						// 1500/500 = 3, tripled to 9. Below 1 it becomes 0, and the cap of 6
						// limits it to 18.
						float a = (1/Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(Game1.g.Player.Rec.Center.X, Game1.g.Player.Rec.Center.Y))) * 1500f;
						if (a < 1)
							a = 0;
						if(a > 6f)
						{
							a = 6f;
						}
						a *= 3f;
						game.Camera.ShakeCamera(6, a);
					}
					if (frame > 20)
					{
						ClearSoundObject();
						finished = true;
					}
				}
			}
			else
			{
				delayBeforeStart--;
				// The sound plays once, on the update where the countdown reaches zero, which is
				// also when drawing begins.
				if (delayBeforeStart == 0)
				{
					Sound.PlaySoundEvent(soundObject, "princess_laser_strike");
				}
			}
		}

		public Rectangle GetSource()
		{
			return new Rectangle(294 * frame, 0, 294, 1000);
		}



		public override void Draw(SpriteBatch s){
            if (!finished && delayBeforeStart <= 0) {
                s.Draw(Game1.g.EnemySpriteSheets["laser" + frame], rec, Color.White);
            }
		}
	}
}
