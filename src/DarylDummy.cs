using System.Collections.Generic;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Skill projectile whose state field decides what Update and Draw do; ready and reloading mean
    /// nothing is in the world.
    /// </summary>
    public class DarylDummy : SkillProjectile
    {
        public enum State { ready, flying, opening, open, exploding, reloading, waiting = ready };
        private string mapName;

        /// <summary>
        /// Frames spent in the open state; reaching maxTimeActive ends the decoy without an
        /// explosion.
        /// </summary>
        public int timeActive;
        public int maxTimeActive;
        public int moveFrame;
        public int timeTriggered;
        public int reloadTimer;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 acceleration;
        private Rectangle rectangle;
        private Rectangle vitalRec;
        private Rectangle explosioNRec;
        /// <summary>
        /// Area in which enemies are drawn to the decoy. It is 600 wide and 800 tall, centred
        /// horizontally on rec and starting 200 above its top.
        /// </summary>
        private Rectangle tauntRec;
        public int transformLevel;
        private Texture2D tex;
        private RandomizedKnockbackRange knockbackRanges;
        /// <summary>
        /// Enemies retargeted to the decoy, kept so ClearShot can point them back at the real
        /// player.
        /// </summary>
        private List<Enemy> affectedEnemies;
        /// <summary>
        /// Hidden Player that enemies attack in place of the real one; its health is the decoy's
        /// health.
        /// </summary>
        private Player dummyPlayer;

        public State state;
        public int frameDelay = 5;
        public int maxCooldown = 300;
        public int explosionSize = 250;
        /// <summary>
        /// Selects the sprite-sheet row (305 pixels tall) used by GetSourceRec.
        /// </summary>
        private int dummyNum;

        public DarylDummy(Texture2D tex, string bankName, string skillName, Player player, Skill skill) : 
    base(tex, new Rectangle(0, 0, 0, 0), 0, Vector2.Zero, 0f, 0f, Vector2.Zero, 0, 0, 0, 0, Game1.g, true, 1000, new Rectangle(), true, AttackType.AttackTypes.Blunt, AttackType.RangedOrMelee.Melee, "what_goes_around_hit", 0, skillName, player, skill)
        {
            this.tex = tex;
            affectedEnemies = new List<Enemy>();
            knockbackRanges = new RandomizedKnockbackRange { minX = 15, maxX = 30, minY = -15, maxY = -5 };
            dummyPlayer = new Player(Game1.whiteFilter, game.Font, game);
            dummyPlayer.isDummy = true;
        }

        public Rectangle GetSourceRec()
        {
            switch(state)
            {
                case State.opening:
                    // Opening frames run left to right from x 1181 in 282-pixel steps. For
                    // example, moveframe 2 starts at 1181 + 564 = 1745.
                    return new Rectangle(1181 + (282 * moveframe), 465 + (305 * dummyNum), 282, 305);
                case State.open:
                case State.flying:
                    // Flying and open both show the single frame at x 2309, which follows the
                    // opening frames.
                    return new Rectangle(2309, 465 + (305 * dummyNum), 282, 305);
                default:
                    return new Rectangle();

            }
        }

        public void Throw(Rectangle rec, int damage, Vector2 vel, int pierceAmount, string mapname, int dummyNum)
        {
            state = State.flying;
            timeActive = 0;
            timeTriggered = 0;
            this.rec = rec;
            position.X = rec.X;
            position.Y = rec.Y;
            this.damage = damage;
            this.velocity = vel;
            frameDelay = 5;
            moveframe = 0;
            vitalRec = rec;
            this.mapName = mapname;
            facingRight = owner.FacingRight;
            // Replaces the knockback set in the constructor, so every explosion uses these ranges.
            knockbackRanges = new RandomizedKnockbackRange { minX = 15, maxX = 35, minY = -15, maxY = -8};
            tauntRec = new Rectangle(rec.Center.X - 300, rec.Y - 200, 600, 800);

            // Health grows by 500 per transform level. Level 0 gives 700 and level 2 gives 1700.
            // Health is set after UpdateStats so each throw starts at full health.
            dummyPlayer.BaseMaxHealth = 700 + (transformLevel * 500);
            dummyPlayer.UpdateStats();
            dummyPlayer.Health = dummyPlayer.BaseMaxHealth;

            // Only levels 0 to 2 are handled; any other level keeps the lifetime and explosion
            // size from the last throw.
            switch(transformLevel)
            {
                case 0:
                    maxTimeActive = 1000;
                    explosionSize = 400;
                    break;
                case 1:
                    maxTimeActive = 1000;
                    explosionSize = 450;

                    break;
                case 2:
                    maxTimeActive = 1000;
                    explosionSize = 500;
                    break;
            }

            this.dummyNum = dummyNum;
            damageToObjects = 3;
            hitSoundsLeftThisAttack = 2;
            // Clearing the per-attack hit lists lets the new explosion hit targets the previous
            // one already hit.
            enemiesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
            bossesHitThisAttack.Clear();
            hasHitEnemy = false;
        }

        public void ClearShot()
        {
            state = State.reloading;
            reloadTimer = maxCooldown;

            // Only living enemies are retargeted; dead ones are simply dropped from the list.
            foreach (Enemy e in affectedEnemies)
            {
                if (e.Health > 0)
                    e.SetTargetPlayer(Game1.g.Player);
            }

            affectedEnemies.Clear();

            // The sound object is released here and reassigned on the next active Update.
            if (soundObject != null)
            {
                Sound.UnassignSoundObject(soundObject);
                soundObject = null;
            }
        }

        public override void Update()
        {
            // The cooldown counts down on any map, but the live states below only advance on the
            // map the decoy was thrown on.
            if(state == State.reloading)
            {
                reloadTimer--;
                if (reloadTimer <= 0)
                    state = State.ready;
            }
            else if(state != State.ready && Game1.g.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if(soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
                }
    
                // Refreshes the target lists each frame so CheckCollisions sees the current map's
                // enemies, objects and bosses.
                enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
                interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
                currentBoss = game.CurrentChapter.CurrentBoss;
                secondBoss = game.CurrentChapter.SecondBoss;
                switch(state)
                {
                    case State.flying:
                        // Gravity of 0.8 per frame. Velocity is truncated to whole pixels before
                        // it moves the decoy.
                        velocity.Y += 0.8f;
                        position.X += (int)velocity.X;
                        position.Y += (int)velocity.Y;
                        

                        //check ground collision
                        for (int i = 0; i < Game1.currentChapter.CurrentMap.Platforms.Count; i++)
                        {
                            Platform p = Game1.currentChapter.CurrentMap.Platforms[i];
                            Rectangle platformRec = new Rectangle(p.Rec.X + 5, p.Rec.Y + 15, p.Rec.Width - 5, 10);
                            Rectangle platformLeft = new Rectangle(p.Rec.X, p.Rec.Y + 5, 10, p.Rec.Height - 3);
                            Rectangle platformRight = new Rectangle(p.Rec.X + p.Rec.Width - 10, p.Rec.Y + 5, 10, p.Rec.Height - 3);
                            Rectangle platformBottom = new Rectangle(p.Rec.X + 5, p.Rec.Y + (p.Rec.Height) - 10, p.Rec.Width - 5, 10);

                            // Strip near the decoy's bottom, lengthened by the fall speed so that
                            // a fast fall still overlaps the platform's top strip.
                            Rectangle bottomRec = new Rectangle(rec.X, rec.Y + (rec.Height) - 25, rec.Width, 10 + (int)velocity.Y);
                            if (bottomRec.Intersects(platformRec))
                            {
                                // Snaps the decoy to sit just above the platform's top strip,
                                // stops it, and starts the opening animation.
                                position.Y = platformRec.Y - rec.Height - 10;
                                velocity.X = 0;
                                velocity.Y = 0;
                                state = State.opening;
                                moveframe = 0;
                                frameDelay = 5;
                                Sound.PlaySoundEvent(soundObject, "copycat_land");
                            }
                            if (rec.Intersects(platformLeft) || rec.Intersects(platformRight))
                            {
                                // Side walls reflect horizontal speed only on platforms that
                                // cannot be passed through.
                                if(!p.Passable)
                                    velocity.X = -velocity.X;
                            }
                        }
                        break;
                    case State.opening:
                        // When UpdateAnimation returns true, the decoy becomes open and the frame
                        // counters are reset.
                        if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 3))
                        {
                            state = State.open;
                            moveframe = 0;
                            frameDelay = 5;
                        }
                            break;
                    case State.open:
                        timeActive++;

                        //update dummy AI
                        dummyPlayer.UpdateInvincible();



                        foreach(Enemy e in enemies)
                        {
                            // Enemies are retargeted every frame they overlap the taunt area, even
                            // if they were already drawn to the decoy.
                            if(tauntRec.Intersects(e.VitalRec))
                            {
                                e.Hostile = true;
                                e.SetTargetPlayer(dummyPlayer);

                                affectedEnemies.Add(e);
                            }
                        }

                        // Running out of time takes priority over death: the decoy vanishes in
                        // smoke and deals no explosion damage.
                        if(timeActive >= maxTimeActive)
                        {
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(rec.Center.X - 141, rec.Center.Y - (rec.Height / 2), 282, 282), 2,true, soundObject);
                            ClearShot();
                        }
                        else
                        {
                            if(dummyPlayer.Health <= 0)
                            {
                                state = State.exploding;
                                Sound.PlaySoundEvent(soundObject, "copycat_explode");
                                // The explosion is centred on the decoy, with height 0.75 of its
                                // width, starting 0.35 of the width above the centre. For example,
                                // size 400 gives a 400 by 300 box from (centreX − 200, centreY −
                                // 140).
                                explosioNRec = new Rectangle(vitalRec.Center.X - explosionSize / 2, vitalRec.Center.Y - (int)(explosionSize * 0.35f), explosionSize, (int)(explosionSize * 0.75f));
                                game.Camera.ShakeCamera(8, 10);
                                moveframe = 0;
                                frameDelay = 5;
                            }
                        }

                        break;
                    case State.exploding:

                        // Damage is dealt only during the first three explosion frames; the
                        // remaining frames are visual.
                        if (moveframe < 3)
                            CheckCollisions(explosioNRec, explosioNRec, knockbackRanges);


                        if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 6))
                        {
                            ClearShot();
                        }

                        break;
                }


                rec.X = (int)position.X;
                rec.Y = (int)position.Y;
                vitalRec.X = rec.X;
                vitalRec.Y = rec.Y;
                dummyPlayer.VitalRec = vitalRec;
                tauntRec = new Rectangle(rec.Center.X - 300, rec.Y - 200, 600, 800);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if(Game1.g.CurrentChapter.CurrentMap.MapName == mapName && state != State.ready && state != State.reloading)
            {
                if(state == State.exploding)
                {
                    // Explosion frames are 400 by 300, taken side by side from row y 1216 and
                    // stretched to fit explosioNRec.
                    s.Draw(EffectsManager.deathSpriteSheet, explosioNRec, new Rectangle((int)moveframe * 400, 1216, 400, 300), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                }
                else
                    s.Draw(Game1.skillAnimations["Copycat"], rec.Center.ToVector2() - new Vector2(141, 152.5f), GetSourceRec(), Color.White, 0, Vector2.Zero, 1f, (!facingRight) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0f);
            }
        }
    }
}
