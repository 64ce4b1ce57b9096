/*
 * Base of the enemies' and bosses' shots: it flies along velocity at speed until its time runs out,
 * hits the players it touches (damage, knockback, hit pause, shake and a stun or poison roll) and
 * then dies unless piercing. Its art comes from the shared projectile sheet, one row per ProjType,
 * unless a subclass hands in its own texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Projectile : GameObject
    {
        /// <summary>
        /// The order of these members is significant: GetSourceRectangle uses each value's index as
        /// its row on the shared projectile sheet.
        /// </summary>
        public enum ProjType
        {
            arrow,
            robattoGlove,
            goblinSpit,
            hellHandSmall,
            meteor,
            pharaohOrb,
            bomb,
            poop,
            hallPass,
            saw
        }

        public enum StatusEffect
        {
            none,
            Stun,
            Poison
        }

        public Vector2 velocity, knockback;
        public float rotation, statusEffectChance;
        /// <summary>
        /// A maxTimeInAir of -1 disables expiry. statusEffectChance is a percentage compared
        /// against a roll from 0 to 99.
        /// </summary>
        public int frameTimer, moveframe, speed, damage, level, hitPauseTime, cameraShake, timeInAir, maxTimeInAir, statusEffectTime, statusEffectDamage;
        public bool dead, piercing, facingRight, foreground;
        public Texture2D texture;
        public ProjType projType;
        public StatusEffect statusEffect;
        public WwiseSoundObject soundObject;

        public bool Foreground { get { return foreground; } set { foreground = value; } }

        /// <summary>
        /// A time of -1 never runs out. The last flag draws the shot in front of its owner.
        /// </summary>
        public Projectile(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, ProjType type, int level = 0, bool foreground = false)
        {
            position = new Vector2(x, y);
            projType = type;
            texture = Game1.projectileTextures;
            Point size = SizeOf(type);
            // vitalRec starts out the same size as rec. Update keeps it centred on rec, so a
            // subclass that shrinks it gets a smaller hitbox around the same centre.
            rec = new Rectangle(x, y, size.X, size.Y);
            vitalRec = rec;
            maxTimeInAir = time;
            velocity = vel;
            rotation = rot;
            damage = dam;
            knockback = kb;
            hitPauseTime = hitPause;
            cameraShake = shake;
            speed = spd;
            this.level = level;
            this.foreground = foreground;
            // A shot with zero horizontal velocity counts as facing right.
            facingRight = vel.X >= 0;
            frameTimer = 5;
        }

        /// <summary>
        /// Each size is also the frame size on the sheet. For example, a meteor is 120×120, so its
        /// row starts at y = 4 × 120 = 480. Types without a case use 50×50.
        /// </summary>
        static Point SizeOf(ProjType type)
        {
            switch (type)
            {
                case ProjType.arrow: return new Point(60, 20);
                case ProjType.hallPass: return new Point(80, 40);
                case ProjType.meteor: return new Point(120, 120);
                case ProjType.robattoGlove: return new Point(100, 80);
                case ProjType.hellHandSmall: return new Point(90, 90);
                case ProjType.saw: return new Point(365, 365);
                default: return new Point(50, 50);
            }
        }

        public virtual void Update()
        {
            timeInAir++;
            // velocity acts as a direction that speed scales. For example, (1, 0) at speed 6 moves
            // 6 units per tick. rec takes the position truncated to whole units.
            position += velocity * speed;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            vitalRec.X = rec.Center.X - vitalRec.Width / 2;
            vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;

            // With maxTimeInAir set to 30, the shot moves on its 30th tick and then dies before it
            // checks for a hit, so it can't land a hit on that last tick.
            if (maxTimeInAir >= 0 && timeInAir >= maxTimeInAir)
            {
                dead = true;
                ClearSoundObject();
                return;
            }

            CheckPlayerCollisions();
        }

        public void CheckPlayerCollisions()
        {
            HitPlayer(Game1.g.Player);
            if (Game1.g.coOpMode)
            {
                // Player 2 is checked only in co-op mode. A non-piercing shot that hits player 1
                // is already dead here, so it returns without hitting player 2.
                HitPlayer(Game1.g.Player2);
            }
        }

        void HitPlayer(Player p)
        {
            // A piercing shot stays alive. It can hit again on a later tick while it still
            // overlaps the player, as long as that player's InvincibleTime is zero.
            if (dead || !p.CheckIfHit(vitalRec) || p.InvincibleTime > 0)
            {
                return;
            }
            p.TakeDamage(damage, level, GameObject.DamageType.normal);
            // The knockback's X always points the way the shot travels, whatever sign it was
            // given. For example, a kb of (8, -5) with a negative velocity.X becomes (-8, -5). The
            // Y value passes through unchanged.
            p.KnockPlayerBack(new Vector2(velocity.X < 0 ? -Math.Abs(knockback.X) : Math.Abs(knockback.X), knockback.Y));
            p.HitPauseTimer = hitPauseTime;
            Game1.camera.ShakeCamera(3, cameraShake, false);
            // Rumble strength is the shake value over ten, so a shake of 5 gives 0.5.
            MyGamePad.SetRumble(3, cameraShake / 10f);
            // The impact effect is drawn over the overlap of the shot's hitbox and the player's.
            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(vitalRec, p.VitalRec), facingRight, Skill.SkillEffectType.Impact);

            // Next(0, 100) returns 0 to 99, so a chance of 25 succeeds on 25 of the 100 rolls. A
            // chance of 0 never succeeds, and 100 or more always does.
            if (statusEffect != StatusEffect.none && Game1.randomNumberGen.Next(0, 100) < statusEffectChance)
            {
                if (statusEffect == StatusEffect.Stun)
                {
                    p.StunDaryl(statusEffectTime, false);
                }
                else
                {
                    p.PoisonPlayer(statusEffectTime, level, statusEffectDamage);
                }
            }

            if (!piercing)
            {
                dead = true;
                ClearSoundObject();
            }
        }

        /// <summary>
        /// True when r touches a solid platform that shots cannot pass.
        /// </summary>
        public bool CheckProjectilesAgainstWalls(Rectangle r)
        {
            foreach (Platform p in Game1.g.CurrentChapter.CurrentMap.Platforms)
            {
                // Only platforms that exist and are solid to both players and shots count as
                // walls.
                if (p.Exists && !p.Passable && !p.projectilePassable && p.Rec.Intersects(r))
                {
                    return true;
                }
            }
            return false;
        }

        public Rectangle GetSourceRectangle()
        {
            // The X offset moves across the frames of the row by the shot's own width. The row is
            // picked only on the shared sheet; a texture a subclass supplies always starts from
            // row 0.
            return new Rectangle(moveframe * rec.Width, texture == Game1.projectileTextures ? (int)projType * rec.Height : 0, rec.Width, rec.Height);
        }

        public virtual void Draw(SpriteBatch s)
        {
            // The origin is Vector2.Zero, so rotation turns the sprite around rec's top-left
            // corner. Shots moving left are mirrored.
            s.Draw(texture, rec, GetSourceRectangle(), Color.White, rotation, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }

        /// <summary>
        /// Returns a pooled shot to its unused state.
        /// </summary>
        public virtual void Reset()
        {
            // Marking the shot dead takes it out of play until it is reused.
            dead = true;
            timeInAir = 0;
            moveframe = 0;
            velocity = Vector2.Zero;
            ClearSoundObject();
        }

        public void UpdateSoundObject()
        {
            // A sound object is claimed the first time it's needed and then follows the shot's
            // centre on every call.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
        }

        public override void StopSound()
        {
            Sound.PlaySoundEvent(soundObject, "Stop_All");
        }

        public void ClearSoundObject()
        {
            Sound.UnassignSoundObject(soundObject);
        }
    }
}
