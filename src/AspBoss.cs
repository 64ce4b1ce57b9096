/*
 * Runs a snake boss as a per-frame state machine. Update calls Move to advance the current
 * MovementState, then UpdateRectangles to decide whether and where the boss can be hit this frame.
 * The cycle tunnels through a chain of SnakeMove segments, surfaces at a hole to idle, bite or
 * spit, then retreats. TakeHit drains the shield first; emptying it starts a timed knockout in
 * which damage reaches health, and afterwards the shield refills. Globs and puddles come from
 * fixed reusable pools. Draw picks texture names from the same state and frame counters Move
 * advances, so clip lengths must agree in both.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// Fields such as health, shield, moveFrame, attackFrame and frameDelay are inherited. This
    /// class advances them each frame, and Draw reads them back to build texture names, so a
    /// counter changed here changes which frame is drawn.
    /// </summary>
    class AspBoss : Boss
    {
        /// <summary>
        /// Top-level phase. Move and Draw each switch on this value, so a new state needs a case in
        /// both or it neither advances nor draws.
        /// </summary>
        public enum MovementState
        {
            standing,
            moving,
            attacking,
            /// <summary>
            /// The only state in which TakeHit lowers health instead of shield; its steps are
            /// tracked separately in knockedOutState.
            /// </summary>
            knockedOut,
            emerge,
            /// <summary>
            /// Plays the 10-frame emerge clip backwards before a new tunnelling cycle.
            /// </summary>
            retreat,
            /// <summary>
            /// Shorter retreat used after a spit: Retreat and Draw both count only 6 frames for it.
            /// </summary>
            poisonRetreat,
            dying
        }

        /// <summary>
        /// Chosen in ChooseAction. poisonStart is the wind-up and always hands over to poisonSpit;
        /// bite runs on its own until it starts a new cycle.
        /// </summary>
        public enum AttackState
        {
            none,
            poisonSpit,
            bite,
            poisonStart
        }

        /// <summary>
        /// Value order matters: ChooseAction casts Next(2) to this enum, so 0 and 1 must stay
        /// midRight and midLeft.
        /// </summary>
        public enum CurrentHole
        {
            midRight,
            midLeft,
            topRight,
            topLeft,
            botLeft,
            botRight
        }

        /// <summary>
        /// Steps of a knockout, run in order collapsing, collapsed, retreating, then back to none
        /// once the shield refills.
        /// </summary>
        public enum KnockedOutState
        {
            none,
            collapsing,
            collapsed,
            retreating
        }

        /// <summary>
        /// Plain holder for one planned tunnel move: the kind of path and the hole it starts from.
        /// ChooseRandomMovements overwrites the same instances every cycle instead of allocating
        /// new ones.
        /// </summary>
        public class SnakeMoveInfo
        {
            public SnakeMove.MoveType moveType;
            public SnakeMove.StartingHole startingHole;

            public SnakeMoveInfo()
            {

            }

            public void SetInfo(SnakeMove.MoveType moveType, SnakeMove.StartingHole startingHole)
            {
                this.moveType = moveType;
                this.startingHole = startingHole;
            }
        }

        /// <summary>
        /// Static, so every AspBoss shares it. Keys are built from clip names plus frame numbers
        /// (for example "emerge" + moveFrame), so each clip needs an entry for every frame its
        /// counter can reach.
        /// </summary>
        public static Dictionary<String, Texture2D> aspTextures;

        //Values for generating a set of moves
        private int maxMovesThisCycle = 10;
        private int groundWeight = 33;
        private int cornerWeight = 25;
        private int horizontalWeight = 12;
        private int diagonalWeight = 20;
        private int verticalWeight = 10;
        /// <summary>
        /// Size of a full body frame. The constructor derives the origin, anchor and crop rectangle
        /// from these two values, and the literal 1215 used throughout Draw is the same height.
        /// </summary>
        private int textureWidth = 2310;
        private int textureHeight = 1215;
        /// <summary>
        /// Floor that chanceOfUsingGroundHole starts at and returns to whenever a ground hole is
        /// picked.
        /// </summary>
        private int minChanceOfGround = 50;
        /// <summary>
        /// Percent threshold against Next(101) for idling after surfacing at a ground hole; any
        /// roll at or above it attacks instead.
        /// </summary>
        private int staticWeight = 40;
        private int attackWeight = 60;
        /// <summary>
        /// Range for staticTimer, drawn with Next(min, max), so the max value itself is never
        /// picked.
        /// </summary>
        private int maxStaticTimer = 300;
        private int minStaticTimer = 180;
        /// <summary>
        /// Threshold for biting once the idle timer runs out; any roll at or above it retreats
        /// instead.
        /// </summary>
        private int chanceOfMeleeAfterStatic = 50;
        /// <summary>
        /// Threshold for a ground-hole attack to be a spit rather than a bite.
        /// </summary>
        private int poisonWeight = 30;
        private int biteWeight = 70;
        /// <summary>
        /// Set to true by Update in the same step that clears the chapter's BossFight and
        /// CurrentBoss.
        /// </summary>
        public bool finishedDying;

        //BetaBossyThings
        private int meleeDamage = 1;
        private int poisonDamage = 1;
        private int moveDamage = 1;
        /// <summary>
        /// Passed to puddles and to poison globs; flash globs are given half of it.
        /// </summary>
        private int poisonPuddleTimer = 300;
        private int puddleActiveTime = 600;
        /// <summary>
        /// Passed to SnakeMove.CheckThrowGlob on every tick of a tunnel segment.
        /// </summary>
        private int throwOrbChance = 50;
        private int maxThrowOrbAmount = 1;
        private int maxSpitAmount = 2;
        private int secondSpitChance = 50;
        /// <summary>
        /// Number of ticks the collapsed step lasts before the knockout retreat starts.
        /// </summary>
        private int maxKnockedOutTimer = 400;
        /// <summary>
        /// Always ten entries. After the first cycle maxMovesThisCycle is at most 9, so the index +
        /// 1 lookahead in SetSnakeMovement stays inside the list.
        /// </summary>
        private List<SnakeMoveInfo> snakeMoveInfo;
        /// <summary>
        /// A single SnakeMove is reused for every segment. Reset and SetMovement reconfigure it
        /// between segments.
        /// </summary>
        private SnakeMove currentSnakeMove;
        private int currentSnakeMoveIndex;
        /// <summary>
        /// Scratch value for the reroll loop in ChooseRandomMovements.
        /// </summary>
        private SnakeMove.StartingHole tempHole;

        // unit based stuff
        public Vector2 offsetPosition;
        /// <summary>
        /// Pixel offsets into the body texture: at (858, 421).
        /// </summary>
        public Vector2 center;
        /// <summary>
        /// Rotation pivot of the detached head. Draw writes it for the current hole, and Attack
        /// reads it on the next Update for aiming and glob spawning. Before the first Draw it stays
        /// at zero.
        /// </summary>
        public Vector2 facePos;
        public Vector2 faceCenter;
        /// <summary>
        /// Push applied to the player by the bite. Attack sets the sign by side: -30 at botRight,
        /// +30 everywhere else.
        /// </summary>
        public Vector2 knockback;
        public Vector2 aspCenter;
        private int dyingTimer;
        /// <summary>
        /// Grows by 0.005 per tick while dying. Below 1 the camera shakes; reaching 1.75 ends the
        /// darkening phase and starts the death clip.
        /// </summary>
        private float dyingColorAlpha;

        /// <summary>
        /// Hard-mode clear count, clamped to 0..3 and left at 0 outside hard mode. SetSnakeMovement
        /// also uses it to shorten the final segment.
        /// </summary>
        private int defeats;

        // Current Movement
        public MovementState movementState;
        /// <summary>
        /// State that EmergeFromHole switches to once the emerge clip ends. ChooseAction sets it
        /// together with attackState and staticTimer.
        /// </summary>
        public MovementState movementAfterEmerge;
        public AttackState attackState;
        public KnockedOutState knockedOutState;
        /// <summary>
        /// Picked by ChooseAction. It drives sprite placement and flipping in Draw, the hit box in
        /// UpdateRectangles, the head limits in ClampFaceRotation and the spawn side of spat globs.
        /// </summary>
        public CurrentHole currentHole;
        /// <summary>
        /// Ticks left in the idle state; Move counts it down.
        /// </summary>
        private int staticTimer;
        private Rectangle boundingRec;
        /// <summary>
        /// Anchor rectangle whose X and Y hold the point drawn at the texture origin. Subtracting
        /// half its width and height gives the frame's top-left, which UpdateRectangles offsets
        /// from.
        /// </summary>
        private Rectangle drawRec;
        private Rectangle aspDrawRec;
        private Rectangle meleeRec;
        private Rectangle meleeRec2;
        /// <summary>
        /// Crop of 5% from each side of the texture. The constructor sets it and Draw uses it for
        /// every body frame.
        /// </summary>
        private Rectangle aspSourceRec;
        /// <summary>
        /// Held in degrees; Draw turns it into radians by multiplying by 0.01745.
        /// </summary>
        private float aspRotation;
        /// <summary>
        /// Head angle in radians. Draw rotates the head by it, and Attack fires along it.
        /// </summary>
        private float faceRotation;
        /// <summary>
        /// Stays in radians while ClampFaceRotation runs on it; poisonSpit then converts it to
        /// degrees before easing faceRotation toward it.
        /// </summary>
        private float faceRotationTarget;
        /// <summary>
        /// Spits fired in the current spit attack; reset when the wind-up ends.
        /// </summary>
        private int timesSpitThisAttack;
        /// <summary>
        /// Ground-hole odds for the next ChooseAction. A miss raises it by 20, so the boss cannot
        /// stay on the side holes for long.
        /// </summary>
        private int chanceOfUsingGroundHole;
        /// <summary>
        /// Holds 20 globs: the first 10 are PoisonGlob, the last 10 FlashGlob. A glob with dead set
        /// is free to reuse.
        /// </summary>
        private List<BouncingGlob> globPool;
        private List<PoisonPuddle> poisonPuddlePool;

        /// <summary>
        /// Per-hole head limits in degrees: X is the lower bound, Y the upper. ClampFaceRotation
        /// rewrites them every call.
        /// </summary>
        private Vector2 minMaxHeadRotation;

        /// <summary>
        /// Never cleared, so the fixed opening move happens only once per boss instance.
        /// </summary>
        private bool chosenFirstMove;

        /// <summary>
        /// Ticks left in the collapsed step, loaded from maxKnockedOutTimer by KnockOut.
        /// </summary>
        private int knockedOutTimer;

        /// <summary>
        /// Hard mode scales stats from the stored defeat count; normal mode uses fixed values.
        /// Flags, pools and the drawing geometry below are the same in both modes.
        /// </summary>
        public AspBoss(Vector2 pos, String type, Game1 g, ref Player play, MapClass cur, bool hardMode = false)
            : base(pos, type, g, ref play, cur)
        {
            if (hardMode)
            {
                // Clamped so a fourth or later clear scales exactly like the third.
                defeats = game.betaBossManager.betaBossDefeats["Asp"];
                defeats = HelperMethods.Clamp(defeats, 0, 3);

                // At 3 defeats this gives health 31000, level 24, tolerance 210, experience 5000
                // and shield 5500; bite 390, poison 229 and tunnel damage 299.
                health = 23500 + (2500 * defeats);
                maxHealth = health;
                level = 21 + defeats;
                tolerance = 135 + (25 * defeats);

                experienceGiven = 2000 + (1000 * defeats);


                shield = 4000 + (500 * defeats);
                maxShield = shield;


                meleeDamage = 300 + (30 * defeats);
                poisonDamage = 175 + (18 * defeats);
                moveDamage = 230 + (23 * defeats);

                // At 3 defeats groundWeight becomes 48 and cornerWeight 10.
                groundWeight = 33 + defeats * 5;
                cornerWeight = 25 - defeats * 5;
                horizontalWeight = 12;
                diagonalWeight = 20;
                verticalWeight = 10;

                // Integer division gives maxThrowOrbAmount 1 at 0 or 1 defeats and 2 at 2 or 3. At
                // 3 defeats the throw chance is 95 and the second-spit chance 20.
                throwOrbChance = 50 + defeats * 15;
                maxThrowOrbAmount = 1 + defeats / 2;
                maxSpitAmount = 2;
                secondSpitChance = 50 - defeats * 10;

                // At 3 defeats idling lasts 40..109 ticks, a bite follows it with a roll under 95,
                // and a knockout lasts 270 ticks. Normal mode keeps 180..299 ticks and 400 ticks.
                maxStaticTimer = 200 - defeats * 30;
                minStaticTimer = 100 - defeats * 20;
                chanceOfMeleeAfterStatic = 50 + defeats * 15;

                maxKnockedOutTimer = 360 - defeats * 30;

                // Ground-hole odds start at their floor of 50.
                chanceOfUsingGroundHole = minChanceOfGround;
            }
            else
            {
                health = 18000;
                maxHealth = 18000;

                shield = 3000;
                maxShield = 3000;

                level = 20;

                // Normal mode grants no experience.
                experienceGiven = 0;

                tolerance = 100;

                meleeDamage = 250;
                poisonDamage = 80;
                moveDamage = 200;

                chanceOfUsingGroundHole = minChanceOfGround;
            }

            rec = new Rectangle((int)position.X, (int)position.Y, 100, 600);
            vitalRec = new Rectangle((int)position.X + 1870, (int)position.Y + 940, 380, 550);

            drawHUDName = true;
            // canBeHurt starts false. UpdateRectangles turns it on each frame only during the
            // exposed windows, and TakeHit ignores every hit while it is off.
            canBeStunned = false;
            immuneToFire = true;
            immuneToPoison = true;
            canBeKnockbacked = false;
            canBeHurt = false;

            snakeMoveInfo = new List<SnakeMoveInfo>();
           
            // Ten entries, matching the starting maxMovesThisCycle. Later cycles use at most nine
            // plus one lookahead.
            for (int i = 0; i<maxMovesThisCycle; i++)
            {
                snakeMoveInfo.Add(new SnakeMoveInfo());
            }

            // The one reusable segment object carries moveDamage for contact with the tunnelling
            // body.
            currentSnakeMove = new SnakeMove(pos.X, pos.Y,game, moveDamage);

            center = new Vector2(858, 421);

            // Rotation origin at the centre of the cropped 2079-by-1215 frame: (1039.5, 607),
            // since textureHeight / 2 is integer division.
            aspCenter = new Vector2(textureWidth * 0.9f / 2, textureHeight / 2);

            // offsetPosition is position plus (231 + 1039.5, 607). Drawn with origin aspCenter,
            // the cropped frame's top-left therefore lands at position.X + 231, position.Y.
            offsetPosition = new Vector2(textureWidth * 0.1f + position.X + textureWidth * 0.9f / 2, position.Y + textureHeight / 2);
            drawRec = new Rectangle((int)(offsetPosition.X), (int)(offsetPosition.Y), (int)(textureWidth*0.9f), textureHeight);
            aspDrawRec = new Rectangle((int)(offsetPosition.X), (int)(offsetPosition.Y), (int)(textureWidth * 0.9f), textureHeight);
            // Crop starts at x 115 (5% of 2310, truncated) and is 2079 wide, matching the width
            // used for drawRec.
            aspSourceRec = new Rectangle((int)(textureWidth*0.05f), 0, (int)(textureWidth*0.9f), textureHeight);
            facePos = new Vector2();
            faceCenter = new Vector2(138,99);
            meleeRec = new Rectangle(0, 0, 400, 280);
            meleeRec2 = new Rectangle(0, 0, 200, 400);
            globPool = new List<BouncingGlob>();
            // Indices 0..9 hold PoisonGlob and 10..19 FlashGlob. Spit and throw code searches for
            // a dead glob of the rolled type, so each type is capped at 10 in flight.
            for(int i = 0; i < 20; i++)
            {
                if (i < 10)
                {
                    globPool.Add(new PoisonGlob(BouncingGlob.Type.asp));
                }
                else
                {                    
                    globPool.Add(new FlashGlob(BouncingGlob.Type.asp));
                }
            }

         

            poisonPuddlePool = new List<PoisonPuddle>();
            // Ten puddles shared by every landing poison glob; when all are in use, a landing
            // leaves no puddle.
            for (int i = 0; i < 10; i++)
            {                
                    poisonPuddlePool.Add(new PoisonPuddle());                
            }

            // vitalRec is rebuilt as a 140x80 box at the origin. UpdateRectangles moves it onto
            // the head or body every frame the boss is exposed.
            vitalRec = new Rectangle();

            vitalRec.Width = 140;
            vitalRec.Height = 80;
        }

        /// <summary>
        /// Does nothing unless canBeHurt was set by the last UpdateRectangles. A landed hit always
        /// costs at least 1. It goes to health during a knockout and to the shield otherwise.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (canBeHurt == true)
            {
                hasBeenHit = true;

                damage = CalculateDamage(damage, 250);

                // CalculateDamage can return zero or less; the floor of 1 keeps every landed hit
                // counting.
                if (damage <= 0)
                {
                    damage = 1;
                }

                if (movementState == MovementState.knockedOut)
                {
                    ShakeHealthBar();
                    health -= damage;
                }
                else
                {
                    // The shield can go below zero. It is only restored to maxShield when the
                    // knockout retreat ends in Move.
                    shield -= damage;
                    ShakeShieldBar();
                    if (shield <= 0)
                    {
                        // KnockOut ignores repeat calls while knocked out or dying, so later hits
                        // on an empty shield do not restart the timer.
                        KnockOut();
                    }
                }

                AddDamageNum(damage, collision, crit);
            }
            
        }

        /// <summary>
        /// Starts the first tunnelling cycle from clean frame counters.
        /// </summary>
        public void StartAsp()
        {
            ResetAnimations();
            StartMovement();
        }
        /// <summary>
        /// Order matters: Move advances the state first, then UpdateRectangles places the hit box
        /// for that new state. The death sequence and the glob pool are handled after both.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // Taken on the first update rather than in the constructor; DrawHud skips the portrait
            // while it is still null.
            if(faceTexture == null)
            {
                faceTexture = aspTextures["Asp"];
            }

            Move(currentMap.MapWidth);
            UpdateRectangles();

            if (IsDead())
            {

                // Runs once, on the first dying frame: hides the boss HUD, zeroes the counters for
                // the death clip and swaps the fight music for the death sound.
                if (movementState != MovementState.dying)
                {
                    bossHudEnabled = false;
                    ResetAnimations();
                    movementState = MovementState.dying;
                    Sound.StopTrack("asp_fight", false);
                    PlaySound("asp_die");
                }

                // At 0.005 per tick the camera shakes for about 200 ticks, rocks fall every 20
                // ticks, and the phase ends after about 350 ticks when the value reaches 1.75.
                if (dyingColorAlpha < 1.75f)
                {

                    if (dyingColorAlpha < 1)
                    {
                        game.Camera.ShakeCamera(1, 1, false);
                    }
                    dyingColorAlpha += 0.005f;
                    dyingTimer++;
                    if (dyingTimer % 20 == 0)
                    {
                        if (game.CurrentChapter.CurrentMap is LairOfTheAsp)
                        {
                            (game.CurrentChapter.CurrentMap as LairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                            (game.CurrentChapter.CurrentMap as LairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                        }
                        else
                        {
                            (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                            (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                        }
                        Sound.PlayGlobalSoundEvent("asp_rocks_fall");

                    }
                    // Checked right after the increment, so the retreat sound plays on the single
                    // tick that crosses 1.75.
                    if (dyingColorAlpha >= 1.75f)
                    {
                        PlaySound("asp_die_retreat");
                    }
                }
                else
                {
                    // Once UpdateAnimation returns true on the death retreat clip, the chapter
                    // drops this boss and finishedDying is set.
                    if (HelperMethods.UpdateAnimation(ref frameDelay, 10, ref moveFrame, 18))
                    {
                        game.CurrentChapter.BossFight = false;
                        game.CurrentChapter.CurrentBoss = null;
                        finishedDying = true;

                        // The chapter flag makes the bio unlock and the story item a first-defeat
                        // reward only.
                        if (!game.ChapterTwo.ChapterBooleans["aspDefeated"])
                        {
                            game.ChapterTwo.ChapterBooleans["aspDefeated"] = true;
                            player.UnlockEnemyBio("Asp", "Asp", false);
                            player.AddStoryItem("Steel Fangs", "Steel Fangs", 1);
                        }


                    }
                }

                // While dead, every airborne glob is cleared each tick with a smoke puff.
                foreach (BouncingGlob b in globPool)
                {
                    if (b.dead == false)
                    {
                        //effect here!
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(b.rec.Center.X - 100, b.rec.Center.Y - 100, 200, 200), 2, true);
                        b.Reset();
                    }
                    
                }
            }

            // A glob that is both dead and active finished this tick and has not been reclaimed
            // yet. Reset returns it to the pool; live globs are stepped against the map platforms.
            for (int i = 0; i < globPool.Count; i++)
            {               
              
                if (globPool[i].dead == true && globPool[i].active == true)
                {
                    // Only a poison glob that hit the ground leaves a puddle. Flash globs, and
                    // globs that ended in the air, are just reset.
                    if (globPool[i] is PoisonGlob && globPool[i].hitGround == true)
                    {                        
                        // Takes the first free puddle and stops there. If all ten are busy, this
                        // landing leaves nothing.
                        foreach (PoisonPuddle p in poisonPuddlePool)
                        {
                            if (p.dead == true)
                            {
                                // The puddle is placed 115 px above the top of the platform the
                                // glob landed on, at the glob's X.
                                p.Setup(globPool[i].rec.X, globPool[i].collidingPlatrec.Y - 115, poisonPuddleTimer, aspTextures["spit puddle"], puddleActiveTime, poisonDamage, level);
                                // Draw finds puddles through this map projectile list, so a puddle
                                // not added here is never drawn.
                                currentMap.Projectiles.Add(p);
                                break;
                            }
                        }
                    }
                    globPool[i].Reset();
                }
                else if (globPool[i].dead == false)
                {
                    globPool[i].Update(currentMap.Platforms);
                }
            }
        }

        /// <summary>
        /// Sets canBeHurt and the vitalRec box for three cases: surfaced with the head exposed,
        /// knocked out, or not exposed. Offsets are measured from the frame's top-left, drawRec.X -
        /// 1039 and drawRec.Y - 607.
        /// </summary>
        public override void UpdateRectangles()
        {
            base.UpdateRectangles();
            if(movementState == MovementState.standing || movementState == MovementState.attacking)
            {
                // Exposed while idling, during any spit, or during the first 18 bite frames; from
                // bite frame 18 onward the head is out of reach.
                if ((movementState == MovementState.attacking && attackState == AttackState.bite && attackFrame < 18) || (attackState != AttackState.bite || movementState == MovementState.standing))
                {
                    canBeHurt = true;
                    switch (currentHole)
                    {
                        case AspBoss.CurrentHole.botLeft:
                            vitalRec.X = drawRec.X - drawRec.Width / 2 + 413;
                            vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 861;
                            // From bite frame 11 on, the head box drops 70 px (931 instead of 861)
                            // at bottom holes.
                            if (movementState == MovementState.attacking && attackState == AttackState.bite && attackFrame > 10)
                            {
                                vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 931; ;
                            }
                            break;
                        case AspBoss.CurrentHole.botRight:
                            vitalRec.X = drawRec.X - drawRec.Width / 2 + 1525;
                            vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 861;
                            if (movementState == MovementState.attacking && attackState == AttackState.bite && attackFrame > 10)
                            {
                                vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 931; ;
                            }
                            break;
                        case AspBoss.CurrentHole.midRight:
                            // Side holes move the box 50 px outward and 25 px down from the base
                            // offsets written beside them.
                            vitalRec.X = drawRec.X - drawRec.Width / 2 + 1757 + 50;
                            vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 525 + 25;
                            break;
                        case AspBoss.CurrentHole.midLeft:
                            vitalRec.X = drawRec.X - drawRec.Width / 2 + 184 - 50;
                            vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 525 + 25;
                            break;
                        default:
                            break;
                    }
                    vitalRec.Width = 140;
                    vitalRec.Height = 80;
                }
                else
                {
                    canBeHurt = false;
                }
            }
            else if((movementState == MovementState.knockedOut && knockedOutState != KnockedOutState.retreating) || (knockedOutState == KnockedOutState.retreating && moveFrame < 3))
            {
                // While collapsing, collapsed, or in the first 3 frames of the knockout retreat,
                // the body is exposed. The box is a vertical 70x235 strip at bottom holes and a
                // horizontal 235x70 strip at side holes.
                canBeHurt = true;
                switch (currentHole)
                {
                    case AspBoss.CurrentHole.botLeft:
                        vitalRec.X = drawRec.X - drawRec.Width / 2 + 784;
                        vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 740;
                        vitalRec.Width = 70;
                        vitalRec.Height = 235;
                        break;
                    case AspBoss.CurrentHole.botRight:
                        vitalRec.X = drawRec.X - drawRec.Width / 2 + 1228;
                        vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 740;
                        vitalRec.Width = 70;
                        vitalRec.Height = 235;
                        break;
                    case AspBoss.CurrentHole.midRight:
                        vitalRec.X = drawRec.X - drawRec.Width / 2 + 1690;
                        vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 865;
                        vitalRec.Width = 235;
                        vitalRec.Height = 70;
                        break;
                    case AspBoss.CurrentHole.midLeft:
                        vitalRec.X = drawRec.X - drawRec.Width / 2 + 167;
                        vitalRec.Y = drawRec.Y - drawRec.Height / 2 + 865;
                        vitalRec.Width = 235;
                        vitalRec.Height = 70;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Tunnelling, emerging, retreating and dying leave the boss unhittable.
                canBeHurt = false;
            }            
        }

        /// <summary>
        /// Gravity is switched off; the boss never falls, and its motion on screen comes from
        /// SnakeMove and the hole placement in Draw.
        /// </summary>
        public override void ImplementGravity()
        {
            return;
        }

        /// <summary>
        /// ChooseRandomMovements must run before SetSnakeMovement, because it resets the move index
        /// that SetSnakeMovement reads.
        /// </summary>
        public void StartMovement()
        {
            ResetAnimations();
            ChooseRandomMovements();
            SetSnakeMovement();
            movementState = MovementState.moving;
        }

        /// <summary>
        /// Loads the knockout timer and starts the collapse clip. A boss already knocked out or
        /// dying keeps its current timer and state.
        /// </summary>
        public void KnockOut()
        {
            if(movementState != MovementState.knockedOut && movementState != MovementState.dying)
            {
                ResetAnimations();
                movementState = MovementState.knockedOut;
                knockedOutTimer = maxKnockedOutTimer;
                knockedOutState = KnockedOutState.collapsing;
                PlaySound("asp_collapse");
            }
            
        }

        /// <summary>
        /// When the 10-frame emerge clip ends, the counters are zeroed so the next clip starts at
        /// frame 0, and the state chosen by ChooseAction takes over.
        /// </summary>
        public void EmergeFromHole()
        {
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 10))
            {
                ResetAnimations();
                movementState = movementAfterEmerge;
                if (movementState == MovementState.attacking && attackState == AttackState.bite)
                {
                    PlaySound("asp_melee");
                }
                
            }
        }

        /// <summary>
        /// Counts 6 frames for poisonRetreat and 10 for retreat, matching the backward emerge
        /// frames Draw shows. When the clip ends, a new tunnelling cycle starts.
        /// </summary>
        public void Retreat()
        {
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, movementState == MovementState.poisonRetreat ? 6 : 10))
            {
                ResetAnimations();                                
                StartMovement();
            }
        }

        /// <summary>
        /// Advances exactly one phase per tick. Only the knockout retreat, the idle roll, the end
        /// of a tunnel segment and the Attack, EmergeFromHole and Retreat helpers change
        /// movementState.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            switch (movementState)
            {
                case MovementState.knockedOut:
                    switch (knockedOutState)
                    {
                        case KnockedOutState.collapsing:
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 6, ref moveFrame, 7))
                            {
                                ResetAnimations();
                                knockedOutState = KnockedOutState.collapsed;
                                //sound here!
                                PlaySound("asp_collapsed_loop");
                            }
                            break;
                        case KnockedOutState.collapsed:
                            // Loops a single collapsed frame while the timer counts ticks; at 400
                            // the collapse holds for 400 ticks.
                            HelperMethods.UpdateAnimation(ref frameDelay, 7, ref moveFrame, 1);
                            knockedOutTimer--;
                            if (knockedOutTimer <= 0)
                            {
                                ResetAnimations();
                                knockedOutState = KnockedOutState.retreating;
                                //sound here!

                                PlaySound("asp_collapse_retreat");
                            }
                            break;
                        case KnockedOutState.retreating:
                            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 18))
                            {
                                ResetAnimations();
                                knockedOutState = KnockedOutState.none;
                                // The shield refills only here, so a boss whose knockout runs out
                                // comes back at full shield, whatever damage its health took.
                                shield = maxShield;
                                SetShieldAtMax();
                                StartMovement();
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case MovementState.standing:
                    HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 11);
                    staticTimer--;
                    if(staticTimer <= 0)
                    {
                        ResetAnimations();                       

                        // Next(101) yields 0..100, so a threshold of 50 bites on 50 of 101 rolls;
                        // at 3 defeats the threshold of 95 bites on 95 of 101.
                        if (Game1.randomNumberGen.Next(101) < chanceOfMeleeAfterStatic)
                        {
                            movementState = MovementState.attacking;
                            attackState = AttackState.bite;                           
                            PlaySound("asp_melee");
                        }
                        else
                        {
                            // The retreat branch plays the same sound as the bite branch.
                            PlaySound("asp_melee");
                            movementState = MovementState.retreat;

                        }
                        
                    }
                    break;
                case MovementState.emerge:
                    EmergeFromHole();
                    break;
                case MovementState.retreat:
                case MovementState.poisonRetreat:
                    Retreat();
                    break;
                case MovementState.moving:
                    // When UpateSnakeMove returns true, the segment is over and the index
                    // advances. With maxMovesThisCycle 5, segments 0..4 run and ChooseAction
                    // follows once the index reaches 5.
                    if (currentSnakeMove.UpateSnakeMove())
                    {
                        currentSnakeMove.Reset();
                        currentSnakeMoveIndex++;
                        if (currentSnakeMoveIndex >= maxMovesThisCycle)
                        {
                            ResetAnimations();
                            ChooseAction();
                        }
                        else
                        {
                            SetSnakeMovement();
                        }
                    }
                    else
                    {
                        // Between segment ends, CheckThrowGlob is asked on every tick whether to
                        // lob globs from the body's damageRec.
                        if (currentSnakeMove.CheckThrowGlob(throwOrbChance))
                        {
                            // With maxThrowOrbAmount 1, Next(1, 2) is always 1, so exactly one
                            // glob is tried. With 2, the bound is drawn again on every pass of the
                            // loop.
                            for(int i = 0; i < Game1.randomNumberGen.Next(1, maxThrowOrbAmount + 1); i++)
                            {
                                int type = Game1.randomNumberGen.Next(2);
                                foreach (BouncingGlob b in globPool)
                                {
                                    if (b.dead == true)
                                    {
                                        if ((type == 0 && b is PoisonGlob) || (type == 1 && b is FlashGlob))
                                        {
                                            //sound here!
                                            PlaySound("asp_spit");
                                            // X falls in [-1, 1) and Y in [-2, -1), so every throw
                                            // leaves upward, left or right, and is normalised to
                                            // unit length.
                                            Vector2 velocity = new Microsoft.Xna.Framework.Vector2((float)Game1.randomNumberGen.NextDouble() * 2f - 1f, (float)Game1.randomNumberGen.NextDouble() - 2f);
                                            velocity.Normalize();
                                            // The spawn point is the segment's damageRec. A poison
                                            // glob carries the full puddle timer, a flash glob
                                            // half.
                                            b.SetGlob((int)currentSnakeMove.damageRec.X, (int)currentSnakeMove.damageRec.Y, 180, velocity, (float)Math.Atan2(velocity.Y, velocity.X), poisonDamage, new Vector2(5, -5), 15, level, type == 0 ? poisonPuddleTimer : poisonPuddleTimer / 2);
                                            b.maxHitGroundAmount = 1;
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    break;
                case MovementState.attacking:
                    Attack();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes faceRotationTarget in radians and compares it in degrees against per-hole limits.
        /// At botLeft, a 70 degree target becomes 50 and a -80 degree target becomes -50.
        /// </summary>
        public void ClampFaceRotation()
        {
            if (currentHole == CurrentHole.botRight)
            {

                minMaxHeadRotation.X = -120; 
                minMaxHeadRotation.Y = 120;

                // At botRight the head faces left. A target strictly between 0 and 120 degrees is
                // pushed up to 120 (60 becomes 120), and one strictly between -120 and 0 is pushed
                // down to -120.
                if (faceRotationTarget * (180 / Math.PI) < minMaxHeadRotation.Y && faceRotationTarget * (180 / Math.PI) > 0)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.Y * Math.PI / 180);
                }
                else if (faceRotationTarget * (180 / Math.PI) > minMaxHeadRotation.X && faceRotationTarget * (180 / Math.PI) < 0)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.X * Math.PI / 180);
                }

            }
            else if (currentHole == AspBoss.CurrentHole.midRight)
            {

                minMaxHeadRotation.X = -180;
                minMaxHeadRotation.Y = 40;

                // At midRight the target snaps to 40 degrees whenever it lies between 0 and 40, or
                // the player is at or right of the head. Negative targets snap to -180 only when
                // the player is to the left.
                if ((faceRotationTarget * (180 / Math.PI) < minMaxHeadRotation.Y && faceRotationTarget * (180 / Math.PI) > 0) || player.VitalRec.Center.X >= facePos.X)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.Y * Math.PI / 180);
                }
                else if (faceRotationTarget * (180 / Math.PI) > minMaxHeadRotation.X && faceRotationTarget * (180 / Math.PI) < 0)
                {
                    if (player.VitalRec.Center.X < facePos.X)
                    {
                        faceRotationTarget = (float)(minMaxHeadRotation.X * Math.PI / 180);
                    }
                }
            }
            else if(currentHole == CurrentHole.botLeft)
            {

                minMaxHeadRotation.X = -50;
                minMaxHeadRotation.Y = 50;

                if (faceRotationTarget * (180 / Math.PI) > minMaxHeadRotation.Y && faceRotationTarget * (180 / Math.PI) > 0)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.Y * Math.PI / 180);
                }
                else if (faceRotationTarget * (180 / Math.PI) < minMaxHeadRotation.X && faceRotationTarget * (180 / Math.PI) < 0)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.X * Math.PI / 180);
                }

            }
            else if (currentHole == CurrentHole.midLeft)
            {

                minMaxHeadRotation.X = 20;
                minMaxHeadRotation.Y = 150;

                // At midLeft, mirroring midRight: the target snaps to 150 when above it or when
                // the player is at or left of the head. Negative targets snap to 20 only when the
                // player is to the right.
                if ((faceRotationTarget * (180 / Math.PI) > minMaxHeadRotation.Y && faceRotationTarget * (180 / Math.PI) > 0) || player.VitalRec.Center.X <= facePos.X)
                {
                    faceRotationTarget = (float)(minMaxHeadRotation.Y * Math.PI / 180);
                }
                else if (faceRotationTarget * (180 / Math.PI) < minMaxHeadRotation.X && faceRotationTarget * (180 / Math.PI) < 0)
                {
                    if (player.VitalRec.Center.X > facePos.X)
                    {
                        faceRotationTarget = (float)(minMaxHeadRotation.X * Math.PI / 180);
                    }
                }
            }
        }

        /// <summary>
        /// Runs one attack tick: the spit wind-up, the aimed spit and its retreat, or the two-slam
        /// bite that ends in a new cycle.
        /// </summary>
        public void Attack()
        {
            switch (attackState)
            {
                case AttackState.poisonStart:
                    // Wind-up shows frames 0..10 at 5 ticks each, about 55 ticks, then hands over
                    // to poisonSpit with 120 ticks of aiming.
                    frameDelay--;

                    if (frameDelay <= 0)
                    {
                        attackFrame++;
                        frameDelay = 5;
                        if (attackFrame > 10)
                        {
                            attackFrame = 0;
                            attackState = AttackState.poisonSpit;
                            frameDelay = 120;
                            faceRotation = 0;
                            faceRotationTarget = 0;
                            timesSpitThisAttack = 0;
                            // Right-side holes start the head at pi so it begins pointing left,
                            // matching the 0..360 range used for them while aiming.
                            if (currentHole == CurrentHole.midRight || currentHole == CurrentHole.botRight)
                            {
                                faceRotation = (float)Math.PI;
                                faceRotationTarget = (float)Math.PI;
                            }
                        }
                    }
                    break;
                case AttackState.poisonSpit:

                    Vector2 distance = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - facePos;

                    // Aiming happens only during frame 0, before the first spit or a repeat.
                    if (attackFrame == 0)
                    {
                        faceRotationTarget = (float)Math.Atan2(distance.Y, distance.X);
                        ClampFaceRotation();
                        if (currentHole == CurrentHole.midRight || currentHole == CurrentHole.botRight)
                        {
                            // Right holes map the angle into 0..360 degrees, so a target near 180
                            // does not jump between +180 and -180; left holes stay in -180..180.
                            faceRotationTarget = (float)((faceRotationTarget > 0 ? faceRotationTarget : 2 * Math.PI + faceRotationTarget) * 360 / (2 * Math.PI));
                        }
                        else
                        {
                            faceRotationTarget = (float)(faceRotationTarget * 180 / Math.PI);
                        }


                        // Eases 10% of the remaining gap per tick. With faceRotation at pi (180
                        // degrees) and a target of 200, the head turns 2 degrees this tick.
                        faceRotation += (float)((faceRotationTarget - faceRotation * 180 / Math.PI) * 0.1f * Math.PI / 180);
                    }

                    frameDelay--;

                    // frameDelay was set to 60 at the spit, so this fires 40 ticks later. With
                    // maxSpitAmount 2 only the first spit can roll for a repeat, which returns to
                    // aiming with a 60-tick delay.
                    if(attackFrame == 1 && frameDelay == 20)
                    {
                        timesSpitThisAttack++;
                        if(timesSpitThisAttack < maxSpitAmount)
                        {
                            if (Game1.randomNumberGen.Next(101) < secondSpitChance)
                            {
                                attackFrame = 0;
                                frameDelay = 60;
                            }
                        }
                    }

                    if (frameDelay <= 0)
                    {                        
                        attackFrame++;
                        frameDelay = 60;
                        // The glob fires along the eased faceRotation at the moment frame 1
                        // begins.
                        if (attackFrame == 1)
                        {

                            Vector2 normal = new Vector2((float)(1f * Math.Cos(faceRotation)), (float)(1f * Math.Sin(faceRotation)));
                            normal.Normalize();
                            int type = Game1.randomNumberGen.Next(2);


                            //asp spit sound here
                            PlaySound("asp_spit");


                            foreach (BouncingGlob b in globPool)
                            {
                                if (b.dead == true)
                                {
                                    if ((type == 0 && b is PoisonGlob) || (type == 1 && b is FlashGlob))
                                    {
                                        // Right holes spawn the glob 100 px left of the head
                                        // pivot, left holes 50 px right of it; both 15 px up.
                                        if (currentHole == CurrentHole.midRight || currentHole == CurrentHole.botRight)
                                        {
                                            b.SetGlob((int)(facePos.X - 100), (int)(facePos.Y - 15), 180, normal, faceRotation, poisonDamage, new Vector2(5, -5), 24, level, type == 0 ? poisonPuddleTimer : poisonPuddleTimer / 2);
                                        }
                                        else
                                        {
                                            b.SetGlob((int)(facePos.X + 50), (int)(facePos.Y - 15), 180, normal, faceRotation, poisonDamage, new Vector2(5, -5), 24, level, type == 0 ? poisonPuddleTimer : poisonPuddleTimer / 2);
                                        }
                                        
                                        break;
                                    }
                                }
                            }
                        }

                        // Frame 2 comes 60 ticks after a spit that was not repeated, and starts
                        // the short poison retreat.
                        if (attackFrame > 1)
                        {
                            ResetAnimations();
                            movementState = MovementState.poisonRetreat;
                        }
                    }
                    break;
                case AttackState.bite:
                    // Per-frame hold times: frame 5 holds 25 ticks, frames 6..11 hold 4, frame 15
                    // holds 40, and every other frame holds 5.
                    frameDelay--;

                    if (frameDelay <= 0)
                    {
                        attackFrame++;
                        frameDelay = 5;

                        if(attackFrame > 5 && attackFrame < 12)
                        {
                            frameDelay = 4;
                        }
                        if(attackFrame == 5)
                        {
                            frameDelay = 25;
                        }

                        if(attackFrame == 15)
                        {
                            frameDelay = 40;
                        }
                        else if(attackFrame == 7)
                        {
                            // Frames 7 and 11 are the two slams: camera shake, rocks in both
                            // layers of the lair map, and sounds.
                            game.Camera.ShakeCamera(15, 20, false);
                            if (game.CurrentChapter.CurrentMap is LairOfTheAsp)
                            {
                                (game.CurrentChapter.CurrentMap as LairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                                (game.CurrentChapter.CurrentMap as LairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                            }
                            else
                            {
                                (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                                (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                            }
                            Sound.PlayGlobalSoundEvent("asp_rocks_fall");
                            PlaySound("asp_melee_slam");
                        }
                        else if(attackFrame == 11)
                        {
                            game.Camera.ShakeCamera(15, 20, false);
                            if (game.CurrentChapter.CurrentMap is LairOfTheAsp)
                            {
                                (game.CurrentChapter.CurrentMap as LairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                                (game.CurrentChapter.CurrentMap as LairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                            }
                            else
                            {
                                (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).fallingRocks.Activate(1, 10, 1);
                                (game.CurrentChapter.CurrentMap as AxisLairOfTheAsp).foregroundRocks.Activate(1, 10, 1);
                            }
                            Sound.PlayGlobalSoundEvent("asp_rocks_fall");
                            PlaySound("asp_melee_slam");
                        }


                        // Past frame 28 the bite ends straight into a new tunnelling cycle, with
                        // no retreat state.
                        if (attackFrame > 28)
                        {
                            StartMovement();
                        }
                    }

                    // The melee box sits left of the anchor at botRight and further left at every
                    // other hole, with knockback signed to match.
                    if(currentHole == CurrentHole.botRight)
                    {
                        meleeRec.X = drawRec.X - 180;
                        meleeRec.Y = drawRec.Y + 50 + 120;
                        meleeRec2.X = meleeRec.X + meleeRec.Width;
                        meleeRec2.Y = drawRec.Y + 50;
                        knockback.X = -30;
                        knockback.Y = -10;
                    }
                    else
                    {
                        meleeRec.X = drawRec.X - 450 + meleeRec2.Width;
                        meleeRec.Y = drawRec.Y + 50 + 120;
                        meleeRec2.X = drawRec.X - 450;
                        meleeRec2.Y = drawRec.Y + 50;
                        knockback.X = 30;
                        knockback.Y = -10;
                    }



                    // The hit test repeats on every tick of frames 6, 7, 10 and 11, using only
                    // meleeRec against the player's vital box.
                    if(attackFrame == 6 || attackFrame == 7 || attackFrame == 10 || attackFrame == 11)
                    {
                        if(meleeRec.Intersects(Game1.g.Player.VitalRec))
                        {
                            Game1.g.Player.TakeDamage(meleeDamage, 30, GameObject.DamageType.normal);
                            Game1.g.Player.KnockPlayerBack(knockback, 45);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Configures the shared SnakeMove for the current index. The segment before the last
        /// passes on the next entry; the final one gets null and a stronger shake.
        /// </summary>
        public void SetSnakeMovement()
        {
            if(currentSnakeMoveIndex < maxMovesThisCycle - 1)
            {
                // The first segment gets 120 for the third argument, later ones 5. The index + 1
                // lookahead is at most 9, inside the ten-entry list.
                currentSnakeMove.SetMovement(snakeMoveInfo[currentSnakeMoveIndex].moveType, snakeMoveInfo[currentSnakeMoveIndex].startingHole, currentSnakeMoveIndex == 0 ? 120: 5, snakeMoveInfo[currentSnakeMoveIndex + 1]);
                //sound here
                if (currentSnakeMoveIndex != 0)
                {
                    Sound.PlayGlobalSoundEvent("asp_rumble_small");
                    game.Camera.ShakeCamera(15, 1, false);
                }

            }
            else
            {
                // The final segment gets 15 - 3 * defeats for the third argument: 15 outside hard
                // mode and 6 at 3 defeats.
                currentSnakeMove.SetMovement(snakeMoveInfo[currentSnakeMoveIndex].moveType, snakeMoveInfo[currentSnakeMoveIndex].startingHole, 15 - defeats * 3, null);
                game.Camera.ShakeCamera(25, 1, false);
                Sound.PlayGlobalSoundEvent("asp_rumble_small");
            }
        }

        /// <summary>
        /// Zeroes both frame counters and sets a 5-tick delay. Every state change calls it so the
        /// next clip starts at frame 0 and Draw never builds a texture key from a stale frame.
        /// </summary>
        public void ResetAnimations()
        {
            moveFrame = 0;
            frameDelay = 5;
            attackFrame = 0;
        }

        /// <summary>
        /// Plans the next cycle: resets the index, rolls the segment count and fills that many
        /// entries.
        /// </summary>
        public void ChooseRandomMovements()
        {
            currentSnakeMoveIndex = 0;
            // Next(5, 10) gives 5..9 planned entries; the upper bound is exclusive.
            maxMovesThisCycle = Game1.randomNumberGen.Next(5, 10);            
            for(int i = 0; i < maxMovesThisCycle; i++)
            {
                // The very first entry of the fight is always a horizontal move from midRight.
                if (!chosenFirstMove)
                {
                    chosenFirstMove = true;
                    snakeMoveInfo[i].startingHole = SnakeMove.StartingHole.midRight;
                    snakeMoveInfo[i].moveType = SnakeMove.MoveType.horizontal;
                }
                else
                {
                    // Rerolls until the hole differs from the previous entry. Entry 0 has no such
                    // check, so it may repeat the last hole of the previous cycle.
                    do
                    {
                        tempHole = (SnakeMove.StartingHole)Game1.randomNumberGen.Next(6);
                    } while (i != 0 && tempHole == snakeMoveInfo[i - 1].startingHole);
                    snakeMoveInfo[i].startingHole = tempHole;
                    // SnakeMove picks a move type valid for the chosen hole.
                    snakeMoveInfo[i].moveType = currentSnakeMove.ChooseRandomMovementFromHole(snakeMoveInfo[i].startingHole);
                }
            }
        }

        /// <summary>
        /// Chooses where to surface and what to do there once the tunnel cycle ends.
        /// </summary>
        public void ChooseAction()
        {
            //Determine State
            if (Game1.randomNumberGen.Next(101) < chanceOfUsingGroundHole)
            {
                // Resets to 50 on a ground pick. Each miss adds 20, so the odds go 50, 70, 90,
                // then 110, which no Next(101) roll can miss.
                chanceOfUsingGroundHole = minChanceOfGround;
                if(Game1.randomNumberGen.Next(2) == 0)
                {                    
                    currentHole = CurrentHole.botLeft;                  
                }
                else
                {
                    currentHole = CurrentHole.botRight;
                }
                // At a ground hole, 40 of 101 rolls idle. Otherwise 30 of 101 rolls spit and the
                // rest bite.
                if(Game1.randomNumberGen.Next(101) < staticWeight)
                {
                    movementAfterEmerge = MovementState.standing;
                    staticTimer = Game1.randomNumberGen.Next(minStaticTimer, maxStaticTimer);
                }
                else
                {
                    movementAfterEmerge = MovementState.attacking;
                    if (Game1.randomNumberGen.Next(101) < poisonWeight)
                    {
                        attackState = AttackState.poisonStart;
                    }
                    else
                    {
                        attackState = AttackState.bite;
                    }
                }
            }
            else
            {
                chanceOfUsingGroundHole += 20;
                // Next(2) gives only 0 or 1, midRight or midLeft, and both lead to a spit.
                currentHole = (CurrentHole)Game1.randomNumberGen.Next(2);

                switch (currentHole)
                {                    
                    case CurrentHole.midRight:
                    case CurrentHole.midLeft:
                        movementAfterEmerge = MovementState.attacking;
                        attackState = AttackState.poisonStart;
                        break;
                    case CurrentHole.topRight:
                    case CurrentHole.topLeft:
                        movementAfterEmerge = MovementState.attacking;
                        attackState = AttackState.poisonStart;
                        break;
                    default:
                        break;
                }
            }

            // A spit begins attacking at once, with its wind-up sound. Every other choice plays
            // the emerge clip first, after which EmergeFromHole applies movementAfterEmerge.
            if(movementAfterEmerge == MovementState.attacking && attackState == AttackState.poisonStart)
            {
                movementState = movementAfterEmerge;
                PlaySound("asp_spit_wind_up");
            }
            else
            {
                movementState = MovementState.emerge;
            }

            
        }

        /// <summary>
        /// Places the body for the current hole first, then draws the frame for the current state,
        /// then the map foreground, live globs and background puddles. It also writes facePos,
        /// which the next Update reads for aiming.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            SpriteEffects effect = SpriteEffects.None;
            switch (currentHole)
            {
                case CurrentHole.midLeft:

                    // Side holes turn the body 90 degrees (midLeft) or -90 (midRight) and shift
                    // the anchor by a quarter of the frame width.
                    aspRotation = 90;
                    aspDrawRec.X = (int)(offsetPosition.X - drawRec.Width / 4 + 70);
                    aspDrawRec.Y = (int)(offsetPosition.Y + drawRec.Width / 4);

                    // Head pivot relative to the anchor, minus faceCenter because the head is
                    // drawn with faceCenter as its origin.
                    facePos.X = drawRec.X - 382 - faceCenter.X + 70 - 50;
                    facePos.Y = drawRec.Y + 190 - faceCenter.Y;
                    break;
                case CurrentHole.botRight:
                    effect = SpriteEffects.FlipHorizontally;
                    aspRotation = 0;
                    // Bottom holes draw unrotated at drawRec itself; botRight is mirrored
                    // horizontally.
                    aspDrawRec = drawRec;


                    facePos.X = drawRec.X + drawRec.Width - 1512 - faceCenter.X;
                    facePos.Y = drawRec.Y + 100 - faceCenter.Y;
                    break;
                case CurrentHole.midRight:
                    effect = SpriteEffects.FlipHorizontally;
                    aspRotation = -90;
                    aspDrawRec.X = (int)(offsetPosition.X + drawRec.Width / 4) - 70;
                    aspDrawRec.Y = (int)(offsetPosition.Y + drawRec.Width / 4);

                    facePos.X = drawRec.X + drawRec.Width - 1422 - faceCenter.X - 70 + 50;
                    facePos.Y = drawRec.Y + 190 - faceCenter.Y;
                    break;
                case CurrentHole.topLeft:
                    effect = SpriteEffects.FlipVertically;
                    break;
                case CurrentHole.topRight:
                    effect = SpriteEffects.FlipHorizontally | SpriteEffects.FlipVertically;
                    break;
                case CurrentHole.botLeft:
                    aspRotation = 0;
                    aspDrawRec = drawRec;

                    facePos.X = drawRec.X - 292 - faceCenter.X;
                    facePos.Y = drawRec.Y + 100 - faceCenter.Y;
                    break;
                default:
                    break;
            }

            switch (movementState)
            {
                case MovementState.knockedOut:
                    String tex = "collapse0";
                    switch (knockedOutState)
                    {
                        case KnockedOutState.collapsing:
                            tex = "collapse" + moveFrame;                            
                            break;
                        case KnockedOutState.collapsed:
                            tex = "collapseStatic" + moveFrame;
                            break;
                        case KnockedOutState.retreating:
                            tex = "collapseRetreat" + moveFrame;
                            break;
                        default:
                            break;
                    }
                    // Frames shorter than 1215 px are pushed down by the height difference, so
                    // every frame sits on the same baseline.
                    if (currentHole == CurrentHole.botRight || currentHole == CurrentHole.botLeft)
                    {
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures[tex].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }
                    else
                    {
                        // Side-hole bodies lie rotated, so the height difference shifts X instead:
                        // left for midLeft, right otherwise, plus 25 px.
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures[tex].Height)) - 25 : ((1215 - aspTextures[tex].Height) + 25)), aspDrawRec.Y), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }
                    break;
                case MovementState.dying:


                    // Holds collapseStatic0 while the body darkens, then plays collapseRetreat
                    // frames once dyingColorAlpha reaches 1.75.
                    tex = "collapseRetreat" + moveFrame;
                                         
                    if (dyingColorAlpha < 1.75f)
                    {
                        tex = "collapseStatic0";
                    }

                    if (currentHole == CurrentHole.botRight || currentHole == CurrentHole.botLeft)
                    {
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures[tex].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                        // The same frame is drawn again in black over the first, and the overlay
                        // deepens as dyingColorAlpha times 0.65 grows.
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures[tex].Height)), aspSourceRec, Color.Black * dyingColorAlpha * 0.65f, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }
                    else
                    {
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures[tex].Height)) - 25 : ((1215 - aspTextures[tex].Height) + 25)), aspDrawRec.Y), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                        s.Draw(aspTextures[tex], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures[tex].Height)) - 25 : ((1215 - aspTextures[tex].Height) + 25)), aspDrawRec.Y), aspSourceRec, Color.Black * dyingColorAlpha * 0.65f, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }

                    break;
                case MovementState.standing:
                    s.Draw(aspTextures["static" + moveFrame], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215-aspTextures["static" + moveFrame].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    break;
                case MovementState.emerge:
                    s.Draw(aspTextures["emerge" + moveFrame], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["emerge" + moveFrame].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    break;
                case MovementState.retreat:
                    // The emerge clip is played backwards: moveFrame 0 shows emerge10 and
                    // moveFrame 10 shows emerge0.
                    s.Draw(aspTextures["emerge" + (10 - moveFrame)], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["emerge" + (10 - moveFrame)].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    break;
                case MovementState.poisonRetreat:
                    if (currentHole == CurrentHole.botRight || currentHole == CurrentHole.botLeft)
                    {
                        // The poison retreat plays only emerge6 down to emerge0, matching the 6
                        // frames Retreat counts for it.
                        s.Draw(aspTextures["emerge" + (6 - moveFrame)], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["emerge" + (6 - moveFrame)].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }
                    else
                    {
                        s.Draw(aspTextures["emerge" + (6 - moveFrame)], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures["emerge" + (6 - moveFrame)].Height)) - 50 : ((1215 - aspTextures["emerge" + (6 - moveFrame)].Height)) + 50), aspDrawRec.Y), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                    }

                    break;
                case MovementState.moving:
                    // While tunnelling, the body is drawn by the SnakeMove segment rather than by
                    // these frames.
                    currentSnakeMove.Draw(s);
                    break;
                case MovementState.attacking:
                    switch (attackState)
                    {
                        case AttackState.poisonStart:
                            if (currentHole == CurrentHole.botRight || currentHole == CurrentHole.botLeft)
                            {
                                s.Draw(aspTextures["spit" + (attackFrame)], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["spit" + (attackFrame)].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                            }
                            else
                            {
                                s.Draw(aspTextures["spit" + (attackFrame)], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures["spit" + (attackFrame)].Height)) - 50 : ((1215 - aspTextures["spit" + (attackFrame)].Height)) + 50), aspDrawRec.Y), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                            }

                            break;
                        case AttackState.poisonSpit:

                            if (currentHole == CurrentHole.botRight || currentHole == CurrentHole.botLeft)
                            {
                                // The body shows spit12 during frame 1 and spit11 otherwise; the
                                // baseline offset uses spit11's height for both.
                                s.Draw(aspTextures[(attackFrame == 1 ? "spit12" : "spit11")], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["spit11"].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                            }
                            else
                            {
                                s.Draw(aspTextures[(attackFrame == 1 ? "spit12" : "spit11")], new Vector2(aspDrawRec.X + (currentHole == CurrentHole.midLeft ? -((1215 - aspTextures["spit11"].Height)) - 50 : ((1215 - aspTextures["spit11"].Height)) + 50), aspDrawRec.Y), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                            }

                            // Decides when the head is flipped vertically. At midRight this holds
                            // for every angle except exactly 90 degrees.
                            if (((currentHole == CurrentHole.midRight || currentHole == CurrentHole.botRight) && faceRotation * (180 / Math.PI) > 90) || faceRotation * (180 / Math.PI) < -90 || (currentHole == CurrentHole.midRight && faceRotation * (180 / Math.PI) < 90))
                            {
                                // The head is drawn separately at facePos, turned by faceRotation
                                // around faceCenter, with its frame taken from attackFrame.
                                s.Draw(aspTextures["spit head" + (attackFrame)], facePos, null, Color.White, faceRotation, faceCenter, 1, SpriteEffects.FlipVertically, 0);
                            }
                            else
                            {
                                s.Draw(aspTextures["spit head" + (attackFrame)], facePos, null, Color.White, faceRotation, faceCenter, 1, SpriteEffects.None, 0);
                            }




                            break;
                        case AttackState.bite:
                            s.Draw(aspTextures["melee" + (attackFrame)], new Vector2(aspDrawRec.X, aspDrawRec.Y + (1215 - aspTextures["melee" + (attackFrame)].Height)), aspSourceRec, Color.White, (float)(aspRotation * 0.01745), aspCenter, 1, effect, 0);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
            // Drawn after the body at x 2482, level with the map's top, so the foreground covers
            // the body; globs and puddles come after it.
            s.Draw(aspTextures["Map Foreground"], new Vector2(2482, game.CurrentChapter.CurrentMap.mapRec.Y), Color.White);
            foreach (BouncingGlob b in globPool)
            {
                if (b.dead == false)
                {
                        if (b is PoisonGlob)
                        {
                            // Poison globs use the "spit" texture and flash globs "flash glob".
                            b.Draw(s, aspTextures["spit"]);
                        }
                        else
                        {
                            b.Draw(s, aspTextures["flash glob"]);
                        }
                    
                }
            }

            // Background puddles are drawn from the map's projectile list, where Update registered
            // them.
            foreach (Projectile p in game.CurrentChapter.CurrentMap.Projectiles)
            {
                if (p.Foreground == false)
                {
                    if (p is PoisonPuddle)
                    {
                        (p as PoisonPuddle).DrawPuddles(s);
                    }
                }
            }
        }

        /// <summary>
        /// Draws nothing once bossHudEnabled is cleared, as Update does when death begins, or in
        /// theater mode. The shield bar appears only when maxShield is above zero.
        /// </summary>
        public override void DrawHud(SpriteBatch s)
        {
            if (bossHudEnabled == true && Game1.theaterMode == false)
            {
                s.Draw(game.EnemySpriteSheets["BossHUD"], bossHUDRec, Color.White);
                s.Draw(game.EnemySpriteSheets["BossHealthBar"], healthBarRec, GetHealthSourceRectangle(), Color.White);

                if (maxShield > 0)
                {
                    s.Draw(game.EnemySpriteSheets["BossShieldHUD"], bossShieldRec, Color.White);
                    s.Draw(game.EnemySpriteSheets["BossShieldBar"], shieldBarRec, GetShieldSourceRectangle(), Color.White);
                }

                if (faceTexture != null)
                {
                    // The portrait's bottom edge sits on the bottom of the virtual resolution, and
                    // its right edge at x 1310.
                    s.Draw(faceTexture, new Rectangle(1280 - faceTexture.Width + 30, (int)(Game1.virtualResolution.Y - faceTexture.Height), faceTexture.Width, faceTexture.Height), Color.White);
                }

                if (drawHUDName == true)
                {
                    // The name is right-aligned: its measured width is scaled by 0.8, the same as
                    // its draw scale, so its right edge sits at x 1148.
                    Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, displayName == null ? name : displayName, 1, (int)(1118 - Game1.TWCondensedExtraBold_Small.MeasureString((displayName == null ? name : displayName)).X * 0.8f) + 30, hudRecY - 17, Color.Black, Color.White, 0.8f);
                }
            }
        }

        /// <summary>
        /// Draws the tunnel line only while a segment is running; other states draw none.
        /// </summary>
        public void DrawMapLines(SpriteBatch s, float alpha = 1)
        {
            if(movementState == MovementState.moving)
            {
                currentSnakeMove.DrawMapLine(s, alpha);
            }
        }


    }
}
