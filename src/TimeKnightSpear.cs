/*
 * Drives a spear projectile through three states. SetSpear arms it and starts spawning. Each
 * Update then steps the spawn animation, pulls the spear back and flies it along its rotation
 * while checking player hits. It fades once its time runs out or it falls too low, and Draw picks
 * the sprite row from moveframe.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
	class TimeKnightSpear : Projectile
	{
		public enum SpearState 
		{
			spawning,
			flying,
			vanishing
		}
		public bool active;

		Vector2 centerPoint;
		float alpha;
		public TimeKnightSpear.SpearState spearState;

		/// <summary>
		/// Starts dead and inactive with a 36 by 36 hit box; SetSpear arms it.
		/// </summary>
		public TimeKnightSpear ()
			: base(0, 0, 0, Vector2.Zero, 0.0f, 0, Vector2.Zero, 1, 1, 0, Projectile.ProjType.arrow, 0, false)
		{
			this.dead = true;
			this.active = false;
			this.vitalRec = new Rectangle(0, 0, 36, 36);
		}

		public override void Update ()
		{
			UpdateSoundObject();
			// Direction is rebuilt from rotation on every update, so the vel passed to SetSpear
			// only shapes knockback.
			Vector2 dir = new Vector2((float)(1.0 * Math.Cos(rotation)), (float)(1.0 * Math.Sin(rotation)));
			dir.Normalize();
			velocity = dir;
			switch (spearState) 
			{

			case SpearState.spawning:
				// frameTimer counts down five updates per frame; the spawn sound fires on the second
				// update after SetSpear, when frameTimer is 3 on frame 0.
				frameTimer--;
				if (moveframe == 0 && frameTimer == 3) 
				{
					Sound.PlaySoundEvent (soundObject, "tk_spear_spawn");
				}
				if (frameTimer <= 0) 
				{ 
					moveframe++; 
					frameTimer = 5;
					// Frame 7 is held for 60 updates; in the last 20 the spear draws back 5 pixels
					// per update, 100 in all.
					if (moveframe == 7) 
					{
						frameTimer = 60;
					} 
				}
				if (moveframe == 7 && frameTimer < 20) 
				{
					position += -velocity * 5;
				}
				// When that hold ends moveframe becomes 8, is clamped back to the last row, and
				// flight starts.
				if (moveframe > 7) 
				{ 
					moveframe = 7;
					spearState = SpearState.flying;
					Sound.PlaySoundEvent (soundObject, "tk_spear_start");
				}
				break;

			case SpearState.flying:
			case SpearState.vanishing:
				timeInAir++;
				position += velocity * speed;
				vitalRec.X = (int)position.X - (vitalRec.Width / 2);
				vitalRec.Y = (int)position.Y - (vitalRec.Height / 2);
				rec = vitalRec;

				if (spearState == SpearState.flying && (timeInAir >= maxTimeInAir || rec.Y > 1000)) 
				{

					spearState = SpearState.vanishing;
					Sound.PlaySoundEvent (soundObject, "tk_spear_stop");
				}

				// Vanishing keeps the spear moving but skips hit checks; at zero alpha it clears
				// its sound and stops.
				if (spearState == SpearState.vanishing) 
				{
					alpha -= 0.015f;
					if (alpha <= 0.0f) 
					{
						this.dead = true;
						this.active = false;
						ClearSoundObject();
						return;
					}
				}
				else
					CheckPlayerCollisions();
				break;
			default:
				break;
			}
		}

		public void ResetHard()
		{
			// Jumps straight to fading from any state, even mid-spawn.
			spearState = SpearState.vanishing;
			Sound.PlaySoundEvent (soundObject, "tk_spear_stop");
		}

		public override void Reset ()
		{
			base.Reset ();
			this.position.X = 0;
			this.position.Y = 0;
			this.dead = true;
			this.moveframe = 0;
			this.frameTimer = 5;
			this.velocity = Vector2.Zero;
			this.knockback = Vector2.Zero;
			this.rotation = 0;
			this.speed = 0;
			this.damage = 0;
			this.active = false;
		}

		public virtual void SetSpear(int x, int y, int activeTime, Vector2 vel, float rot, int dam, Vector2 kb, int spd, int level)
		{
			this.position.X = x;
			this.position.Y = y;
			this.damage = dam;
			this.maxTimeInAir = activeTime;
			this.speed = spd;
			this.rotation = rot;
			this.level = level;
			this.dead = false;
			this.active = true;
			this.timeInAir = 0;
			this.alpha = 1.0f;
			this.velocity = vel;
			// For vel (1,0) and speed 10 the knockback is (5,-8): the sideways push scales with
			// speed, the upward kick is fixed.
			this.knockback = vel * ((float)speed/2.0f);
			this.knockback.Y = -8;
			this.vitalRec.X = x - (vitalRec.Width / 2);
			this.vitalRec.Y = y - (vitalRec.Height / 2);
			rec = vitalRec;
			this.spearState = SpearState.spawning;
			this.frameTimer = 5;
			this.piercing = true;
			UpdateSoundObject();
		}

		public virtual void Draw(SpriteBatch s, Texture2D texture)
		{
			// Each moveframe selects a 91-pixel-tall row of the sheet, and the sprite rotates
			// about (300,45) in the 377-wide row.
			s.Draw (texture, position, new Rectangle(0, 0 + (91 * moveframe), 377, 91), Color.White, rotation, new Vector2(300, 45), 1f, SpriteEffects.None, 0f);	
		}
	}
}
