/*
 * Runs a throwable mine skill as a per-tick state machine: ready, flying, opening, open,
 * triggered, exploding, reloading. Throw arms it with burn settings and a fresh knockback range.
 * Update arcs it onto a platform, and while open it beeps and waits for a foe to come into range.
 * A detected foe starts three faster beeps, then an explosion rectangle sized by transform level
 * deals damage and knockback for three frames before the mine reloads. When the open time runs
 * out, the mine instead vanishes in a smoke puff without exploding.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CynoNix;

namespace CynoNix
{
    public class LandMine : SkillProjectile
    {
        private string mapName;
        public int timeActive;
        public int maxTimeActive;
        public int moveFrame;
        public int timeTriggered;
        public int reloadTimer;
        public Vector2 position, velocity, acceleration;
        private Rectangle rectangle;
        /// <summary>
        /// Detection area; Update keeps it 40 pixels above rec and 40 pixels taller.
        /// </summary>
        private Rectangle vitalRec;
        /// <summary>
        /// Explosion area, set when the mine detonates and used both for hits and for drawing the
        /// blast.
        /// </summary>
        private Rectangle explosioNRec;
        public int transformLevel;
        private Texture2D tex;
        /// <summary>
        /// Random knockback ranges handed to CheckCollisions during the explosion.
        /// </summary>
        private RandomizedKnockbackRange knockbackRanges;
        /// <summary>
        /// Explosion width in pixels; Throw overwrites it per transform level.
        /// </summary>
        public int explosionSize = 250;

        public State state;
        public int frameDelay = 5, maxCooldown = 300;

        public enum State
        {
            ready,
            flying,
            opening,
            open,
            triggered, //for a bit after being triggered
            exploding,
            reloading,
            inactive = ready // WhatsYoursIsMine's name for ready
        }


        public LandMine(Texture2D tex, 
            string bankName,
            string skillName, Player player, Skill skill) : base(
            tex, 
            new Rectangle(), 
            0, 
            Vector2.Zero, 
            0, 
            0, 
            Vector2.Zero, 
            0, 
            0,
            0,
            0, 
            Game1.g, 
            true,
            1000, 
            new Rectangle(), 
            true, 
            AttackType.AttackTypes.Blunt, 
            AttackType.RangedOrMelee.Melee, 
            "what_goes_around_hit",
            0,
            skillName, 
            player, 
            skill)
        {
            this.tex = tex;
            // Starting knockback range; Throw replaces it with a wider one, 15 to 35 horizontally
            // and -15 to -8 vertically.
            knockbackRanges = new RandomizedKnockbackRange
            {
                minX = 15,
                maxX = 30,
                minY = -15,
                maxY = -5
            };
        }

        public Rectangle GetSourceRec()
        {
            if (transformLevel == 0)
            {
                // Level 0 frames are 209x63 on the row at y 398. Opening uses columns 0 to 3, open
                // and triggered start at column 4 (836 = 4 * 209), and flying is column 5.
                switch (state)
                {
                    case State.opening:
                        return new Rectangle(209 * moveframe, 1 * 398, 209, 63);
                    case State.open:
                    case State.triggered:
                        return new Rectangle(836 + 209 * moveframe, 1 * 398, 209, 63);
                    case State.flying:
                        return new Rectangle(4 * 209 + 209, 1 * 398, 209, 63);
                }
            }
            else if (transformLevel == 1)
            {
                switch (state)
                {
                    case State.opening:
                        // Level 1 uses the same layout with 261x78 frames: 1044 = 4 * 261 and 1305
                        // = 5 * 261.
                        return new Rectangle(261 * moveframe, 1 * 461, 261, 78);
                    case State.open:
                    case State.triggered:
                        return new Rectangle(1044 + 261 * moveframe, 1 * 461, 261, 78);
                    case State.flying:
                        return new Rectangle(1305, 1 * 461, 261, 78);
                }
            }
            else
            {
                // Any level other than 0 or 1 uses the 327x100 layout on the row at y 539.
                // Exploding gets no mine frame from any level.
                switch (state)
                {
                    case State.opening:
                        return new Rectangle(327 * moveframe, 1 * 539, 327, 100);
                    case State.open:
                    case State.triggered:
                        return new Rectangle(1308 + 327 * moveframe, 1 * 539, 327, 100);
                    case State.flying:
                        return new Rectangle(4 * 327+327, 1 * 539, 327, 100);
                }
            }
            return new Rectangle();
        }

        /// <summary>
        /// Arms a new throw; pierceAmount is not read, and the burn chance, burn length and tick
        /// spacing come from the caller.
        /// </summary>
        public void Throw(Rectangle rec, int damage, Vector2 vel, int pierceAmount, string mapname, 
            int statusTime, float statusChance, float timeBetweenTicks)
        {
            state = State.flying;
            timeActive = 0;
            timeTriggered = 0;
            this.rec = rec;
            position.X = rec.X;
            position.Y = rec.Y;
            this.damage = damage;
            velocity = vel;
            frameDelay = 5;
            moveframe = 0;
            vitalRec = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height + 40);
            mapName = mapname;
            knockbackRanges = new RandomizedKnockbackRange
            {
                minX = 15,
                maxX = 35,
                minY = -15,
                maxY = -8
            };
            switch(transformLevel)
            {
                // Every level stays armed for 1000 ticks; only the blast width grows, from 325 to
                // 400 to 500.
                case 0: maxTimeActive = 1000; explosionSize = 325; break;
                case 1: maxTimeActive = 1000; explosionSize = 400; break;
                case 2: maxTimeActive = 1000; explosionSize = 500; break;
                case 3: maxTimeActive = 1000; explosionSize = 500; break;
            }
            statusEffect = Skill.StatusEffect.Burn;
            statusEffectChance = statusChance;
            statusEffectTime = statusTime;
            fireTickBetweenDamage = timeBetweenTicks;
            damageToObjects = 3;
            hitSoundsLeftThisAttack = 2;
            // Clearing the per-attack hit lists lets foes hit by the last blast be hit again.
            enemiesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
            bossesHitThisAttack.Clear();
            hasHitEnemy = false;
        }

        /// <summary>
        /// Starts the reload and frees the sound object; unlike the trap it stops no sound event.
        /// </summary>
        public void ClearShot()
        {
            state = State.reloading;
            reloadTimer = maxCooldown;
            if (soundObject != null)
            {
                Sound.UnassignSoundObject(soundObject);
                soundObject = null;
            }
        }

        public override void Update()
        {
            // The reload countdown runs before the map check, so it continues on any map.
            if (state == State.reloading)
            {
                reloadTimer--;
                if (reloadTimer <= 0)
                {
                    state = State.ready;
                }
            }
            else if (state != State.ready)
            {
                // Off the throw map the mine freezes in place until the player returns.
                if (Game1.g.CurrentChapter.CurrentMap.MapName != mapName)
                {
                    return;
                }
                if(soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
                }
                enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
                interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
                currentBoss = game.CurrentChapter.CurrentBoss;
                secondBoss = game.CurrentChapter.SecondBoss;
                switch (state)
                {
                    case State.flying:
                        {
                            // Same arc as the trap: gravity of 0.8 per tick, with the moves
                            // truncated to whole pixels.
                            velocity.Y += 0.8f;
                            position.X += (int)velocity.X;
                            position.Y += (int)velocity.Y;
                            for (int i = 0; i < Game1.currentChapter.CurrentMap.Platforms.Count; i++)
                            {
                                var p = Game1.currentChapter.CurrentMap.Platforms[i];
                                if (!p.enemyOnly)
                                {
                                    Rectangle platformTop = new Rectangle(p.Rec.X + 5, p.Rec.Y + 15,
                                        p.Rec.Width - 5, 10);
                                    Rectangle platformLeft = new Rectangle(p.Rec.X, p.Rec.Y + 5, 10, p.Rec.Height - 3);
                                    Rectangle platformRight = new Rectangle(p.Rec.X + p.Rec.Width - 10, p.Rec.Y + 5, 10,
                                        p.Rec.Height - 3);
                                    // A strip at the mine's bottom that grows with falling speed,
                                    // so a fast fall still meets the thin platform-top band.
                                    Rectangle sourceRec = new Rectangle(rec.X, rec.Y + rec.Height - 25, rec.Width, 10 + (int)velocity.Y);
                                    if (sourceRec.Intersects(platformTop)) //intersects top of platform 
                                    {
                                        // Unlike the trap, the landing height is a fixed 70 pixels
                                        // above the platform band, not based on rec.Height.
                                        position.Y = platformTop.Y - 50 - 20;
                                        velocity.X = 0;
                                        velocity.Y = 0;
                                        state = State.opening;
                                        Sound.PlaySoundEvent(soundObject, "whats_yours_is_mine_land_mine_land");
                                        moveframe = 0;
                                        frameDelay = 5;
                                    }
                                    // Solid side walls bounce the mine back horizontally.
                                    if (rec.Intersects(platformLeft) || rec.Intersects(platformRight))
                                    {
                                        if (!p.Passable)
                                        {
                                            velocity.X = -velocity.X;
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case State.opening:
                        {
                            // Four opening frames, 0 to 3, at 5 ticks each, then the mine is
                            // armed.
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 3))
                            {
                                state = State.open;
                                moveframe = 0;
                                frameDelay = 5;
                            }
                            break;
                        }
                    case State.open:
                        {
                            timeActive++;
                            // A two-frame blink at 10 ticks per frame; each time UpdateAnimation
                            // returns true a beep plays.
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 10, ref moveframe, 1))
                            {
                                Sound.PlaySoundEvent(soundObject, "whats_yours_is_mine_land_mine_beep");
                            }
                            if (timeActive >= maxTimeActive)
                            {
                                // On timeout the puff is twice the mine's width on each side, and
                                // the mine goes straight to reloading with no blast.
                                Chapter.effectsManager.AddSmokePoofSpecifySize(
                                    new Rectangle(rec.Center.X - rec.Width, rec.Center.Y - rec.Height / 2, rec.Width * 2, rec.Width * 2), 2, true, soundObject);
                                ClearShot();
                            }
                            else
                            {
                                // Detection goes through CheckHarmlessCollisions, and a hit only
                                // switches the mine to triggered.
                                if (CheckHarmlessCollisions(vitalRec, true))
                                {
                                    frameDelay = 3;
                                    moveframe = 0;
                                    state = State.triggered;
                                }
                            }
                            break;
                        }
                    case State.triggered:
                        {
                            // Each time the faster 3-tick blink completes, timeTriggered goes up.
                            // Counts 1 and 2 beep, and count 3 detonates.
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 3, ref moveframe, 1))
                            {
                                timeTriggered++;
                                if (timeTriggered >= 3)
                                {
                                    state = State.exploding;
                                    Sound.PlaySoundEvent(soundObject, "whats_yours_is_mine_land_mine_explode");
                                    // The blast is explosionSize wide and 0.75 times as tall,
                                    // centred horizontally on vitalRec. It reaches 0.35 of its
                                    // size above the centre. At size 400 that is 400 by 300, from
                                    // 140 pixels above the centre to 160 below.
                                    explosioNRec = new Rectangle(vitalRec.Center.X - explosionSize / 2, vitalRec.Center.Y - (int)(explosionSize * 0.35f), explosionSize, (int)(explosionSize * 0.75f));
                                    // The second shake argument grows with level: 5, 10, then 15.
                                    game.Camera.ShakeCamera(7, 5 * (transformLevel + 1), false);
                                    moveframe = 0;
                                    frameDelay = 5;
                                }
                                else
                                {
                                    Sound.PlaySoundEvent(soundObject, "whats_yours_is_mine_land_mine_beep");
                                }
                            }
                            break;
                        }
                    case State.exploding:
                        {
                            // Damage is checked only on explosion frames 0 to 2. The animation
                            // then plays on to frame 6 before the reload starts.
                            if(moveframe < 3) //hits for 3 frames
                            {
                                CheckCollisions(explosioNRec, explosioNRec, knockbackRanges);
                            }
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 6))
                            {
                                ClearShot();
                            }
                            break;
                        }
                }
                // rec and vitalRec are synced from position after every active tick.
                rec.X = (int)position.X; rec.Y = (int)position.Y;
                vitalRec.X = rec.X; vitalRec.Y = rec.Y - 40;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if(Game1.g.CurrentChapter.CurrentMap.MapName == mapName && !(state == State.ready || state == State.reloading))
            {
                // The frame is fetched first so its size can centre the drawing.
                Rectangle source = GetSourceRec();
                // The horizontal offset scales with level: at level 0 the 209-wide frame is drawn
                // at rec.X - 55 + 104, and at level 1 at rec.X - 68.75 + 130. The frame's centre
                // is the origin.
                s.Draw(
                    Game1.skillAnimations["What's Yours is Mine"], rec.Location.ToVector2() + new Vector2(-55 * (1+0.25f*transformLevel) + source.Width/2, 52),
                    GetSourceRec(), Color.White, 0, new Vector2(source.Width/2, source.Height/2), 1f, SpriteEffects.None, 0);
                // The blast sprite is stretched to fill explosioNRec, taking 400x300 frames from
                // row 1216 selected by moveframe.
                if(state == State.exploding)
                    s.Draw(
                        EffectsManager.deathSpriteSheet, explosioNRec,
                        new Rectangle(moveframe * 400, 1216, 400, 300), Color.White);
            }
        }
    }
}
