/*
 * Runs a throwable trap skill as a per-tick state machine: ready, flying, opening, open,
 * triggered, closing, reloading. Throw arms it and resets the per-attack hit lists. Update applies
 * gravity until the trap lands on a platform top, plays the opening animation, then waits for a
 * foe while open. A caught foe is pinned in place, kept stunned and hit numberOfHits times before
 * the jaws close and reloading begins. Update and Draw both do nothing while the current map
 * differs from the map it was thrown on, but the reload countdown runs on any map.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using CynoNix;

namespace CynoNix
{
    public class BearTrap : SkillProjectile
    {
        /// <summary>
        /// Map the trap was thrown on; Update and Draw compare it with the current map every tick.
        /// </summary>
        private string mapName;
        /// <summary>
        /// Ticks spent in the open state; once it reaches maxTimeActive the trap closes on its own.
        /// </summary>
        public int timeActive;
        public int maxTimeActive;
        public int moveFrame;
        /// <summary>
        /// Ticks since a foe was caught; it drives both the damage schedule and the release after
        /// statusEffectTime.
        /// </summary>
        public int timeTriggered;
        /// <summary>
        /// Counts down from maxCooldown while reloading; at zero the state goes back to ready.
        /// </summary>
        public int reloadTimer;
        /// <summary>
        /// How many damage ticks fit into one hold, set per transform level in Throw.
        /// </summary>
        public int numberOfHits;
        /// <summary>
        /// position is the float location that rec and vitalRec are copied from at the end of each
        /// Update; monsterPosition is where a caught foe is pinned every triggered tick.
        /// </summary>
        public Vector2 position, velocity, acceleration, monsterPosition;
        public Enemy caughtEnemy;
        public Boss caughtBoss;
        private Rectangle rectangle;
        private Rectangle vitalRec;
        public int transformLevel;
        private Texture2D tex;
        /// <summary>
        /// Knockback setting the caught foe gets back when ReleaseMonster lets it go.
        /// </summary>
        public bool caughtMonsterCanBeKnockedBack;
        /// <summary>
        /// Wobble angle in degrees, turned into radians in Draw.
        /// </summary>
        private float paintRotation;
        private bool goingLeft;
        /// <summary>
        /// Ticks of pause between wobble bursts.
        /// </summary>
        private int rotationCooldown;
        /// <summary>
        /// Counts how many times the wobble reached +8 degrees; two swings end a burst.
        /// </summary>
        private int rotationCycles;

        public State state;
        /// <summary>
        /// frameDelay is the tick countdown handed to HelperMethods.UpdateAnimation; maxCooldown is
        /// the reload length in ticks.
        /// </summary>
        public int frameDelay = 5, maxCooldown = 300;

        public enum State
        {
            ready,
            flying,
            opening,
            open,
            triggered, //for a bit after being triggered
            closing, //animation of trap closing
            reloading,
            notUsed = ready // CatchingLies' name for ready
        }


        public BearTrap(Texture2D tex, 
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
            // Every caught foe is stunned: 100 percent chance, 4 * 60 = 240 ticks, and that same
            // length is how long the trap holds it.
            statusEffect = Skill.StatusEffect.Stun;
            statusEffectChance = 100;
            statusEffectTime = 4 * 60;
            this.tex = tex;
        }

        public Rectangle GetSourceRec()
        {

            // Picks the sprite-sheet frame from the transform level and state; frames are 398x214,
            // 431x267 and 520x299 for levels 0 to 2, and states without a case (ready, reloading)
            // get an empty rectangle.
            switch(transformLevel)
            {
                case 0:
                    switch (state)
                    {
                        case State.flying:
                            return new Rectangle(3080, 0, 398, 214);
                        case State.opening:
                            // Level 0 opening frames 0 to 9 run along the row at y 398; the last
                            // frame, 10, is column 0 of the next row.
                            if (moveframe == 10)//end of the animation
                                return new Rectangle(0 * 398, 612, 398, 214);
                            return new Rectangle(moveframe * 398, 398, 398, 214);
                        case State.open:
                            return new Rectangle(1 * 398, 612, 398, 214);
                        case State.triggered:
                        case State.closing:
                            {
                                // Triggered and closing frames start at moveframe 14, so this also
                                // writes the clamped value back into moveframe; frame 14 maps to
                                // column 4 and frame 17 to column 7.
                                if (moveframe < 14)
                                    moveframe = 14;
                                return new Rectangle(4 * 398 + (moveframe - 14) * 398, 612, 398, 214);
                            }
                    }
                    break;
                case 1:
                    switch (state)
                    {
                        case State.flying:
                            return new Rectangle(3080, 0, 431, 267);
                        case State.opening:
                            // Level 1 opening wraps after nine frames, so frame 9 becomes column 0
                            // of the second row.
                            if (moveframe < 9)
                                return new Rectangle(431 * moveframe, 398, 431, 267);
                            return new Rectangle(431 * (moveframe - 9), 398 + 267, 431, 267);
                        case State.open:
                            return new Rectangle(431 * 2, 398 + 267, 431, 267);
                        case State.triggered:
                        case State.closing:
                            {
                                // Frame 14 maps to column 5 of the second row.
                                return new Rectangle(5 * 431 + (moveframe - 14) * 431, 398 + 267, 431, 267);
                            }
                    }
                    break;
                case 2:
                    switch (state)
                    {
                        case State.flying:
                            return new Rectangle(3080, 0, 520, 299);
                        case State.opening:
                            // Level 2 opening wraps after seven frames onto the second row.
                            if (moveframe < 7)
                                return new Rectangle(520 * moveframe, 398, 520, 299);
                            return new Rectangle(520 * (moveframe - 7), 398 + 299, 520, 299);
                        case State.open:
                            return new Rectangle(520 * 4, 398 + 299, 520, 299);
                        case State.triggered:
                        case State.closing:
                            {
                                // Closing frames for level 2 begin at column 0 of the third row.
                                return new Rectangle(520 * (moveframe - 14), 398 + 2 * 299, 520, 299);
                            }
                    }
                    break;
            }
            return new Rectangle();
        }

        /// <summary>
        /// Lets go of whichever foe or boss is held: it gives back the saved knockback setting,
        /// cuts stunTime down to 1 and clears the reference, so it does nothing when nothing is
        /// held.
        /// </summary>
        public void ReleaseMonster()
        {
            if (caughtEnemy != null)
            {
                caughtEnemy.canBeKnockbacked = caughtMonsterCanBeKnockedBack;
                caughtEnemy.stunTime = 1;
                caughtEnemy = null;
            }
            if (caughtBoss != null)
            {
                caughtBoss.canBeKnockbacked = caughtMonsterCanBeKnockedBack;
                caughtBoss.stunTime = 1;
                caughtBoss = null;
            }
        }

        /// <summary>
        /// The first foe the open trap hits is caught: it is held where it stands, cannot be
        /// knocked back, and the trap shuts on it.
        /// </summary>
        public override void CheckPierce(object obj)
        {
            base.CheckPierce(obj);
            if (state != State.open || caughtEnemy != null || caughtBoss != null)
                return;
            if (obj is Enemy)
            {
                caughtEnemy = obj as Enemy;
                caughtMonsterCanBeKnockedBack = caughtEnemy.canBeKnockbacked;
                caughtEnemy.canBeKnockbacked = false;
                monsterPosition = caughtEnemy.Position;
            }
            else if (obj is Boss)
            {
                caughtBoss = obj as Boss;
                caughtMonsterCanBeKnockedBack = caughtBoss.canBeKnockbacked;
                caughtBoss.canBeKnockbacked = false;
                monsterPosition = caughtBoss.Position;
            }
            else
                return;
            state = State.triggered;
            timeTriggered = 0;
            moveframe = 14;
            frameDelay = 5;
            Sound.PlaySoundEvent(soundObject, "catching_lies_trap_close");
        }

        /// <summary>
        /// Arms a new throw from rec with the given velocity. Any foe still held is released first,
        /// and CalculateBoostDamage adjusts the damage by ref.
        /// </summary>
        public void Throw(Rectangle rec, int damage, Vector2 vel, int pierceAmount, string mapname)
        {
            state = State.flying;
            ReleaseMonster();
            timeActive = 0;
            timeTriggered = 0;
            this.rec = rec;
            position.X = rec.X;
            position.Y = rec.Y;
            this.damage = damage;
            CalculateBoostDamage(ref this.damage);
            velocity = vel;
            frameDelay = 5;
            moveframe = 0;
            // vitalRec is the catch area; Update moves it 40 pixels above rec, so it reaches from
            // 40 above the trap down to its bottom.
            vitalRec = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height + 40);
            mapName = mapname;
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            // Higher levels hit more often and stay open longer: 6 hits and 1000 ticks, 7 and
            // 1300, 8 and 1600.
            switch(transformLevel)
            {
                case 0: numberOfHits = 6; maxTimeActive = 1000; Sound.WwiseSetSwitch(soundObject, "catching_lies", "lvl1"); break;
                case 1: numberOfHits = 7; maxTimeActive = 1300; Sound.WwiseSetSwitch(soundObject, "catching_lies", "lvl2"); break;
                case 2: numberOfHits = 8; Sound.WwiseSetSwitch(soundObject, "catching_lies", "lvl3"); maxTimeActive = 1600; break;
            }
            hitSoundsLeftThisAttack = 2; 
            // Clearing the per-attack hit lists lets foes struck by the previous throw be hit
            // again.
            enemiesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
            bossesHitThisAttack.Clear();
            hasHitEnemy = false;
        }

        /// <summary>
        /// Ends the shot at once from any state: stops the loop sound, starts the reload, lets go
        /// of any foe and frees the sound object.
        /// </summary>
        public void ClearShot()
        {
            Sound.PlaySoundEvent(soundObject, "catching_lies_loop_stop");
            state = State.reloading;
            reloadTimer = maxCooldown;
            ReleaseMonster();
            if (soundObject != null)
            {
                Sound.UnassignSoundObject(soundObject);
                soundObject = null;
            }
        }

        public override void Update()
        {
            // Reloading is handled before the map check, so the cooldown keeps running after the
            // player leaves the map.
            if (state == State.reloading)
            {
                reloadTimer--;
                if (reloadTimer <= 0)
                {
                    state = State.ready;
                }
            }
            else if(state != State.ready)
            {
                // When the player is on another map the trap is frozen: no movement, no collisions
                // and no rec sync.
                if(Game1.g.CurrentChapter.CurrentMap.MapName != mapName)
                {
                    return;
                }
                // The sound object is assigned lazily on the first active tick after ClearShot or
                // closing freed it.
                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
                }
                // Refreshes the target lists each tick so that the collision checks see the
                // current map's foes, objects and bosses.
                enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
                interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
                currentBoss = game.CurrentChapter.CurrentBoss;
                secondBoss = game.CurrentChapter.SecondBoss;
                switch (state)
                {
                    case State.flying:
                        {
                            // Gravity adds 0.8 per tick, and the moves are truncated to whole
                            // pixels.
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
                                    // A strip along the bottom of the trap whose height grows with
                                    // falling speed, so a fast drop still overlaps the 10-pixel
                                    // platform-top band instead of passing through it.
                                    Rectangle sourceRec = new Rectangle(rec.X, rec.Y + rec.Height - 25, rec.Width, 10 + (int)velocity.Y);
                                    if (sourceRec.Intersects(platformTop)) //intersects top of platform 
                                    {
                                        // Snaps the trap to sit on the platform and stops it. The
                                        // loop still checks the remaining platforms in the same
                                        // tick.
                                        position.Y = platformTop.Y - rec.Height - 20;
                                        velocity.X = 0;
                                        velocity.Y = 0;
                                        state = State.opening;
                                        moveframe = 0;
                                        frameDelay = 5;
                                        Sound.PlaySoundEvent(soundObject, "catching_lies_trap_land");
                                    }
                                    // Side walls of solid platforms reflect the horizontal speed;
                                    // passable ones let the trap go through.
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
                            // The first five frames wait 5 ticks each and the rest 3, except at
                            // level 2, where every frame waits 5.
                            if(HelperMethods.UpdateAnimation(ref frameDelay, moveframe < 5 || transformLevel == 2? 5 : 3, ref moveframe, 10))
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
                            // Left untriggered, the trap shuts after maxTimeActive ticks and jumps
                            // straight to closing frame 14.
                            if (timeActive >= maxTimeActive)
                            {
                                state = State.closing;
                                Sound.PlaySoundEvent(soundObject, "catching_lies_trap_close");
                                moveframe = 14;
                            }
                            // Collision checks use vitalRec, which includes the 40-pixel band
                            // above the trap.
                            CheckCollisions(vitalRec);
                            break;
                        }
                    case State.triggered:
                        {
                            // Starts the jaw animation at frame 14 and plays it once up to 17,
                            // then holds there for the rest of the grip.
                            if (moveframe < 14)
                                moveframe = 14;
                            if (moveframe < 17)
                                HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 17);

                            timeTriggered++;
                            // The wobble adds or subtracts 4 degrees a tick and bounces between -8
                            // and +8. Starting at 0 it goes to 8, back through 0 to -8, up to 8
                            // again, and on the second pass near 0 it resets and pauses 30 ticks.
                            // Level 2 never wobbles.
                            if (rotationCooldown <= 0 && transformLevel < 2)
                            {
                                if (goingLeft)
                                {
                                    paintRotation -= 4f;
                                    if(rotationCycles == 2 && paintRotation >= -1 && paintRotation <= 1)
                                    {
                                        paintRotation = 0;
                                        rotationCycles = 0;
                                        rotationCooldown = 30;
                                    }
                                    if (paintRotation < -8)
                                    {
                                        paintRotation = -8;
                                        goingLeft = false;
                                    }
                                }
                                else
                                {
                                    paintRotation += 4f;
                                    if (paintRotation > 8)
                                    {
                                        paintRotation = 8;
                                        goingLeft = true;
                                        rotationCycles++;
                                    }
                                }
                            }
                            else
                            {
                                rotationCooldown--;
                            }
                            // The held foe is put back at monsterPosition every tick, and the trap
                            // follows its VitalRec centre horizontally.
                            if(caughtEnemy != null)
                            {
                                caughtEnemy.Position = monsterPosition;
                                position.X = caughtEnemy.VitalRec.Center.X - 50;
                                // The stun is reapplied for one tick longer than the hold, so it
                                // cannot lapse while the foe is gripped.
                                if (!caughtEnemy.isStunned)
                                    caughtEnemy.Stun(statusEffectTime + 1);
                            }
                            if (caughtBoss != null)
                            {
                                caughtBoss.Position = monsterPosition;
                                position.X = caughtBoss.VitalRec.Center.X - 50;
                                if (!caughtBoss.isStunned)
                                    caughtBoss.Stun(statusEffectTime + 1);
                            }
                            // Hits land every statusEffectTime / numberOfHits ticks, using integer
                            // division. At level 0 that is 240 / 6 = 40, giving hits at 40, 80 and
                            // so on up to 240. At level 1 it is 240 / 7 = 34, giving seven hits,
                            // the last at 238.
                            if (timeTriggered % (statusEffectTime / numberOfHits) == 0)
                            {
                                if(caughtEnemy != null)
                                {
                                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(vitalRec, caughtEnemy.VitalRec), facingRight, skillEffectType);
                                    // The zero vector means the trap's hits push nothing.
                                    caughtEnemy.TakeHit(
                                        (int)damage,
                                        new Vector2(0, 0),
                                        Rectangle.Intersect(vitalRec, caughtEnemy.VitalRec),
                                        skillType,
                                        rangedOrMelee);
                                    // A kill ends the grip early and starts closing.
                                    if (caughtEnemy.Health <= 0)
                                    {
                                        state = State.closing;
                                        ReleaseMonster();
                                        Sound.PlaySoundEvent(soundObject, "catching_lies_trap_close");
                                    }
                                }
                                if(caughtBoss != null)
                                {
                                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(vitalRec, caughtBoss.VitalRec), facingRight, skillEffectType);
                                    caughtBoss.TakeHit(
    (int)damage,
    new Vector2(0, 0),
    Rectangle.Intersect(vitalRec, caughtBoss.VitalRec));
                                    if (caughtBoss.Health <= 0)
                                    {
                                        state = State.closing;
                                        ReleaseMonster();
                                        Sound.PlaySoundEvent(soundObject, "catching_lies_trap_close");
                                    }
                                }
                            }
                            // After statusEffectTime ticks the foe is released. At level 0 the
                            // sixth hit lands on this same tick, just before.
                            if(timeTriggered >= statusEffectTime)
                            {
                                Sound.PlaySoundEvent(soundObject, "catching_lies_loop_stop");
                                state = State.closing;
                                ReleaseMonster();
                            }
                            break;
                        }
                    case State.closing:
                        {
                            // Closing plays on to frame 17, then a smoke puff twice the trap's
                            // width hides it and the reload begins.
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 17))
                            {
                                Chapter.effectsManager.AddSmokePoofSpecifySize(
                                    new Rectangle(rec.Center.X - rec.Width, rec.Center.Y - rec.Width/2, rec.Width*2, rec.Width*2), 2, true);
                                state = State.reloading;
                                reloadTimer = maxCooldown;
                                if(soundObject != null)
                                {
                                    Sound.PlayRandomRegularPoof(soundObject);
                                    Sound.UnassignSoundObject(soundObject);
                                }
                                soundObject = null;
                                ReleaseMonster();
                            }
                            break;
                        }
                }
                // The rectangles are synced from position after every active tick; vitalRec stays
                // 40 pixels above rec.
                rec.X = (int)position.X; rec.Y = (int)position.Y;
                vitalRec.X = rec.X; vitalRec.Y = rec.Y - 40;
            }
        }

        public Texture2D GetTexture()
        {
            // The sprite sheet depends on the skill rank measured against the transformLevels
            // thresholds; the transformLevel field plays no part.
            if (ownerSkill.SkillRank >= ownerSkill.transformLevels[1])
                return ownerSkill.rankThreeSprite;
            else if (ownerSkill.SkillRank >= ownerSkill.transformLevels[0])
                return ownerSkill.rankTwoSprite;
            return Game1.skillAnimations["Catching Lies"];
        }

        public override void Draw(SpriteBatch s)
        {
            // Nothing is drawn while ready, while reloading, or off the throw map.
            if(Game1.g.CurrentChapter.CurrentMap.MapName == mapName && !(state == State.ready || state == State.reloading))
            {
                // Origins sit roughly at the middle of each level's frame size, so the wobble
                // pivots near the trap's centre.
                Vector2 origin = new Vector2(200, 146);
                if (transformLevel == 1)
                    origin = new Vector2(215, 183); //431 and 267
                else if (transformLevel == 2)
                    origin = new Vector2(262, 231); //520 and 299
                // Drawn 20 pixels below rec's centre; the rotation converts degrees to radians, so
                // 8 degrees is about 0.14 radians.
                s.Draw(
                    GetTexture(), rec.Center.ToVector2() + new Vector2(0, 20), GetSourceRec(), Color.White,
                    paintRotation * MathHelper.Pi / 180f,
                    origin
                    , 1f, SpriteEffects.None, 0);
            }
        }
    }
}
