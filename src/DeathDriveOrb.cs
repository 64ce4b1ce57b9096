/*
 * Models a large orb that drifts to a stop and splits into four smaller orbs, and those smaller
 * orbs damage and sometimes stun the players they touch. Both sizes are this same class, told
 * apart by the small flag. The large orb only slows and animates until it has been alive more than
 * 100 updates. It then plays a longer animation, and on its last frame it adds four small orbs to
 * the current map's projectile list and dies. Small orbs fly straight for their lifetime and run
 * the hit checks, and each orb attaches a sound object on its first update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DeathDriveOrb : Projectile
    {
        int frame;
        int timeBeforeExplode;
        bool smallVersion;
        bool exploding;
        /// <summary>
        /// Percent chance to stun per hit. Next(0,100) yields 0 to 99, so the values 0 to 14 stun,
        /// which is 15 times in 100.
        /// </summary>
        int chanceToStun = 15;
        public DeathDriveOrb(int x, int y, int time, Vector2 vel, float rot, int dam, Vector2 kb, int hitPause, int shake, int spd, ProjType type, int level, bool small, Texture2D sprite)
            :base(x,y,time,vel,rot,dam,kb,hitPause,shake,spd,type, level, false)
        {
            texture = sprite;
            smallVersion = small;
            timeBeforeExplode = 200;
            rec = new Rectangle(x,y,409,328);
            // These hit box positions are replaced on the first Update, which places the box
            // relative to rec.
            vitalRec = new Rectangle(154,177,90,70);
            if (smallVersion)
            {
                rec = new Rectangle(x, y, 327, 262);
                vitalRec = new Rectangle(154, 177, 82, 75);
            }
        }

        public override void Update()
        {
            // The sound object is created on the first update, with the start event chosen by
            // size. Later updates only move it to the hit box center.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
                if (smallVersion)
                {
                    Sound.PlaySoundEvent(soundObject, "dd_orb_loop_small_start");
                }
                else
                {
                    Sound.PlaySoundEvent(soundObject, "dd_orb_loop_large_start");
                }
            }
            else
            {
                Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y, 0);
            }
            // frameTimer counts down 5 updates per animation frame.
            frameTimer--;
            if(frameTimer <= 0)
            {
                frame++;
                frameTimer = 5;
                // While the orb is not exploding, frames loop from 0 to 2. Once exploding is set,
                // the frame keeps climbing from wherever it was up to 7.
                if(frame > 2 && !exploding)
                {
                    frame = 0;
                }
                else if(exploding && frame > 7)
                {
                    // Each child spawns at this orb's top-left corner (center minus half the
                    // width) with 80 percent damage, speed 13 and a lifetime of 250. The four
                    // directions are a steep and a shallow diagonal, mirrored left and right.
                    // Example: damage 50 gives each child 40.
                    Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(new DeathDriveOrb((int)rec.Center.X-rec.Width/2,(int)rec.Center.Y-rec.Height/2,250,new Vector2(1,0.85f),0,(int)(damage*0.8f),new Vector2(5,-5),1,0,13,ProjType.goblinSpit, level, true, texture));
                    Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(new DeathDriveOrb((int)rec.Center.X-rec.Width/2,(int)rec.Center.Y-rec.Height/2,250,new Vector2(-1,0.85f),0,(int)(damage*0.8f),new Vector2(5,-5),1,0,13,ProjType.goblinSpit, level, true, texture));
                    Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(new DeathDriveOrb((int)rec.Center.X-rec.Width/2,(int)rec.Center.Y-rec.Height/2,250,new Vector2(1,0.2f),0,(int)(damage*0.8f),new Vector2(5,-5),1,0,13,ProjType.goblinSpit, level, true, texture));
                    Game1.g.CurrentChapter.CurrentMap.Projectiles.Add(new DeathDriveOrb((int)rec.Center.X-rec.Width/2,(int)rec.Center.Y-rec.Height/2,250,new Vector2(-1,0.2f),0,(int)(damage*0.8f),new Vector2(5,-5),1,0,13,ProjType.goblinSpit, level, true, texture));
                    // The orb dies on the same update it spawns its children, so the split happens
                    // only once.
                    dead = true;
                    StopSound();
                    Sound.UnassignSoundObject(soundObject);
                }
            }
            if (!smallVersion)
            {
                // Age triggers the split, not the drift coming to a stop. Small orbs never enter
                // this branch.
                if (timeInAir > 100 && !exploding)
                {
                    Sound.PlaySoundEvent(soundObject, "dd_orb_loop_large_end");
                    Sound.PlaySoundEvent(soundObject, "dd_orb_split");
                    exploding = true;
                }
                else
                {
                    // This runs on every update that does not start the split, including those
                    // after exploding is set. Horizontal speed falls faster than vertical: after
                    // 10 updates X is about 35 percent of its start and Y about 66 percent.
                    velocity = new Vector2(velocity.X * 0.9f, velocity.Y * 0.96f);
                }
            }
            timeInAir++;
            // velocity is scaled by speed here. Small orbs never change velocity, so they move in a straight
            // line.
            position += velocity * speed;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            // The hit box follows the sprite, and for the small orb it shrinks to 50 by 50.
            if (!smallVersion)
            {
                vitalRec.X = rec.X + 154;
                vitalRec.Y = rec.Y + 115;
            }
            else
            {
                vitalRec.X = (int)(rec.X + 139.2f);
                vitalRec.Y = (int)(rec.Y + 97.6f);
                vitalRec.Width = 50;
                vitalRec.Height = 50;
            }
            // Ends the orb when the lifetime from the time argument is used up; for the children
            // that is 250 updates.
            if(timeInAir >= maxTimeInAir)
            {
                Sound.PlaySoundEvent(soundObject, "dd_orb_loop_small_end");
                dead = true;
                ClearSoundObject();
            }
            // Only small orbs deal damage; the large orb cannot hurt anyone before it splits.
            if (smallVersion)
            {
                // Invincibility time blocks repeat hits while the orb keeps overlapping the
                // player.
                if (Game1.g.Player.CheckIfHit(vitalRec) && Game1.g.Player.InvincibleTime <= 0)
                {
                    Game1.g.Player.TakeDamage(damage,level, GameObject.DamageType.normal);
                    Game1.g.Player.KnockPlayerBack(knockback,45);
                    Game1.g.Player.HitPauseTimer = hitPauseTime;
                    Game1.camera.ShakeCamera(3, cameraShake, false);
                    MyGamePad.SetRumble(3, (float)((float)(cameraShake / 100.0f) * 10.0f));
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0.0f);
                    // The stun is rolled only after a hit has landed, as part of that hit.
                    if(Game1.randomNumberGen.Next(0,100) < chanceToStun)
                    {
                        Game1.g.Player.StunDaryl(157,false);
                    }
                }
                // The second player is checked only in co-op mode.
                if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(vitalRec) && Game1.g.Player2.InvincibleTime <= 0)
                {
                    Game1.g.Player2.TakeDamage(damage, level, GameObject.DamageType.normal);
                    Game1.g.Player2.KnockPlayerBack(knockback, 45);
                    Game1.g.Player2.HitPauseTimer = hitPauseTime;
                    Game1.camera.ShakeCamera(3, cameraShake, false);
                    MyGamePad.SetRumble(3, (float)((float)(cameraShake / 100.0f) * 10.0f));
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(rec, Game1.g.Player2.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0.0f);
                    if (Game1.randomNumberGen.Next(0, 100) < chanceToStun)
                    {
                        Game1.g.Player2.StunDaryl(157, false);
                    }
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // The frame number selects a 409-pixel column in a fixed row of the texture passed to
            // the constructor.
            s.Draw(texture, rec, new Rectangle(409 * frame, 2286, 408, 328), Color.White, rotation, new Vector2(0, 12), SpriteEffects.None, 0.0f);
        }
    }
}
