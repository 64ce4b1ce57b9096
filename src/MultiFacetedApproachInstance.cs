/*
 * Runs one reusable cut attack through a ready, attacking and reloading cycle. Throw arms it with
 * a position, damage, knockback and cooldown; Update plays the attack animation and tests hits in
 * the middle frames, then plays a two-frame closing tail while reloading. UpdateCooldown is a
 * separate call that counts the reload timer down to ready. The sound object spans these states
 * and is released when the tail ends or when ClearShot cuts the shot short.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix
{
    public class MultiFacetedApproachInstance : SkillProjectile
    {
        //instances of multifacetedapproach:
        //ready
        //attacking
        //reloading
        Player player;
        /// <summary>
        /// Ticks left before a reloading instance turns ready; set from cooldown by Update, or to
        /// 20 by ClearShot.
        /// </summary>
        public int reloadTimer;

        /// <summary>
        /// A 350x215 hitbox placed by Throw relative to rec; hits are tested against it, not
        /// against the whole sprite.
        /// </summary>
        Rectangle vitalRec;

        public int cooldown;
        int transformLevel;

        public enum State
        {
            attacking,
            reloading,
            ready
        }

        public State state;

        bool exitEarly;

        /// <summary>
        /// piercingShot lets one swing strike several targets; the instance starts ready so the
        /// first Throw can be made at once.
        /// </summary>
        public MultiFacetedApproachInstance(Game1 g, Player p, Skill s)
            : base(Game1.whiteFilter, new Rectangle(), 10000, Vector2.Zero, 0, 0, Vector2.Zero, 1, 1, 1, 0, g, true, 100, new Rectangle(), true, AttackType.AttackTypes.Cut, AttackType.RangedOrMelee.Melee, "multifaceted_approach_hit", 1,"Multifaceted Approach", p, s)
        {
            player = p;

            piercingShot = true;

            state = State.ready;

            vitalRec = new Rectangle(0, 0, 350, 215);
        }

        public void Throw(Rectangle rec, float damage, Vector2 kb, bool facingRight, int cooldown, int transformLevel)
        {
            this.rec = rec;
            state = State.attacking;
            // Facing right puts the hitbox 480 pixels into the sprite, facing left only 30, so it
            // sits on the side the cut faces.
            if (facingRight)
            vitalRec.X = rec.X + 480;
            else
                vitalRec.X = rec.X + 30;
            this.transformLevel = transformLevel;
            vitalRec.Y = rec.Y+139;
            exitEarly = false;
            floatPosition.X = rec.X;
            floatPosition.Y = rec.Y;
            // maxTimeInAir copies the previous timeInAir before timeInAir is reset to zero.
            maxTimeInAir = timeInAir;
            this.damage = damage;
            // The damage passed in is a multiplier on the player's total strength; for example,
            // 1.5 with strength 20 gives 30.
            this.damage *= player.totalStrength;
            timeInAir = 0;
            knockback = kb;
            hitPauseTime = 2;
            shakeTime = 2;
            hitSoundsLeftThisAttack = 2;

            // The hit lists are cleared so that a reused instance can strike the same targets
            // again on the next throw.
            enemiesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
            bossesHitThisAttack.Clear();

            frameTimer = 5;
            moveframe = 0;

            hasHitEnemy = false;
            this.facingRight = facingRight;
            this.cooldown = cooldown;

            enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
            interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            currentBoss = game.CurrentChapter.CurrentBoss;
            secondBoss = game.CurrentChapter.SecondBoss;
        }

        /// <summary>
        /// Cancels the shot straight into a 20-tick reload. soundObject is nulled so the next
        /// attacking Update assigns a fresh one and plays the use sound again.
        /// </summary>
        public void ClearShot()
        {
            state = State.reloading;
            reloadTimer = 20;

            if(soundObject != null)
            {
                Sound.PlaySoundEvent(soundObject, "Stop_Object");
                Sound.UnassignSoundObject(soundObject);
                soundObject = null;
            }
        }

        /// <summary>
        /// True when either of the owner skill's first two UseNext flags is set.
        /// </summary>
        public bool ExitEarly()
        {
            return ownerSkill.UseNext[0] || ownerSkill.UseNext[1];
        }

        public override void Update()
        {
            if (state == State.attacking)
            {
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                    Sound.PlaySoundEvent(soundObject, "multifaceted_approach_use");
                }
                else
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);

                // Frame 0 lasts 5 ticks from Throw. Later frames last 4 ticks, except frames 1, 2,
                // 7 and 8, which last 3.
                frameTimer--;
                if (frameTimer <= 0)
                {
                    frameTimer = 4;
                    moveframe++;
                    if (moveframe < 3 || moveframe > 6)
                        frameTimer = 3;
                    // Frame 5 is skipped as soon as it is reached, so the sprite jumps from 4 to
                    // 6.
                    if (moveframe == 5)
                        moveframe = 6;
                    if (moveframe == 2 || moveframe == 7)
                        game.Camera.ShakeCamera(5, 5, false);

                    // Reaching frame 8 starts the reload timer, but the else branch still plays
                    // frames 8 and 9 before the animation resets.
                    if (moveframe >= 8)
                    {
                        state = State.reloading;
                        reloadTimer = cooldown;
                    }

                }
                // Because frame 5 is skipped, hits land only on frames 3 and 4, about 8 ticks in
                // total.
                if (moveframe >= 3 && moveframe <= 5)
                    CheckCollisions(vitalRec, rec);
            }
            else
            {
                // The ready state, and reloading once the tail is done, do nothing here; moving
                // past frame 9 resets to frame 0 and stops the sound.
                if(state == State.reloading && moveframe > 7)
                {
                    frameTimer--;
                    if (frameTimer <= 0)
                    {
                        frameTimer = 4;
                        moveframe++;
                        if (moveframe > 9)
                        {
                            moveframe = 0;
                            if (soundObject != null)
                            {
                                Sound.PlaySoundEvent(soundObject, "Stop_Object");
                                Sound.UnassignSoundObject(soundObject);
                            }
                            soundObject = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only this method lowers reloadTimer, so an instance stays reloading until its caller
        /// ticks it.
        /// </summary>
        public void UpdateCooldown()
        {
            if (state == State.reloading)
            {
                reloadTimer--;
                if (reloadTimer <= 0)
                    state = State.ready;
            }
        }


        /// <summary>
        /// The sheet holds 861x677 cells in rows of four frames; frame 9, for example, reads x =
        /// 861, y = 1354.
        /// </summary>
        public Rectangle GetSourceRec()
        {
            if(moveframe < 4)
                return new Rectangle(861 * moveframe, 0, 861, 677);
            else if(moveframe<8)
                return new Rectangle(861 * (moveframe-4), 677, 861, 677);
            else
                return new Rectangle(861 * (moveframe - 8), 1354, 861, 677);
        }

        public void Draw(SpriteBatch s, int transformLevel)
        {
            // Draws only while attacking or during the closing frames. It picks the rank-two
            // sprite when the level stored by Throw is 1, and flips by the player's current
            // facing.
            if (state == State.attacking||(state == State.reloading && moveframe > 7))
            {
                if (this.transformLevel == 1)
                {
                    s.Draw(((ownerSkill as MultifacetedApproach)).rankTwoSprite, new Vector2(rec.X, rec.Y), GetSourceRec(), Color.White, 0, Vector2.Zero, 1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                    s.Draw(Game1.skillAnimations["Multifaceted Approach"], new Vector2(rec.X, rec.Y), GetSourceRec(), Color.White, 0, Vector2.Zero, 1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
