/*
 * Runs one boss enemy frame by frame. Update applies per-fight regeneration, repositions the
 * hurtbox, starts the death sequence and ticks cooldowns, then Move acts as the state machine.
 * When the boss is idle, Move picks an intention and turns it into an attack; while an attack
 * runs, Move hands control to Attack, which dispatches to the routine for that move. Behaviour is
 * held in shared enum fields (movement, attack, intention, grab and abyss sub-states) that every
 * method reads and writes. ImplementGravity ends many airborne moves by switching state on
 * landing. TakeHit opens a vulnerability window that UpdateCooldowns turns into flinches or a
 * retreat, and Draw maps the current mix of states to a texture key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// The FightState passed to the constructor sets health, level and damage for each fight. Only
    /// the ch5 fight turns on poweredUp, which shortens animation delays, adds the glove slam and
    /// abyss phases, and makes the boss immune to stuns, fire and poison.
    /// </summary>
    public class RobattoBoss : Boss
    {
        /// <summary>
        /// While this is above zero, CheckCanBeStunned refuses new stuns. Update sets it back to
        /// maxStunImmunity on every stunned frame, so the 1200-frame immunity is counted from the
        /// last stunned frame.
        /// </summary>
        private int stunImmunityCooldown = 0, maxStunImmunity = 1200;
        /// <summary>
        /// Gates the chase jump in MoveTowardPlayer. StartJump sets it to maxjumpCooldown, so a
        /// walking approach can hop at most once every 250 frames.
        /// </summary>
        private int jumpCooldown = 0, maxjumpCooldown = 250;
        /// <summary>
        /// Set to the maximum when a flying kick finishes its distance or is cancelled by a flinch.
        /// The kick intention is only accepted once this reaches zero.
        /// </summary>
        private int flyingKickCooldown = 0, maxFlyingKickCooldown = 180;
        /// <summary>
        /// Cooldown for the airborne hall-pass throw. In Move's ducking check it is cut by half its
        /// maximum on each attempt, so a player who keeps ducking nearby draws the throw sooner.
        /// </summary>
        private int jumpThrowCooldown = 0, maxJumpThrowCooldown = 180;
        /// <summary>
        /// Set once the volley has been thrown, so a single jump throws only one set of hall
        /// passes. It also switches the post-throw drift to a slower speed.
        /// </summary>
        private bool threwProjectiles;
        /// <summary>
        /// Counts down only while no vulnerable window is open, which UpdateCooldowns enforces with
        /// its else-if. With the defaults, a 150-frame window is followed by at least 400 frames in
        /// which hits deal damage but cause no flinch.
        /// </summary>
        private int flinchCooldown = 0, maxFlinchCooldown = 400;
        private int vulnerableTime = 0, maxVulnerableTime = 150;
        /// <summary>
        /// Counts up while knocked down. At maxKnockedDownTimer (120 frames) the boss switches to
        /// the gettingUp attack.
        /// </summary>
        private int knockedDownTimer = 0, maxKnockedDownTimer = 120;
        /// <summary>
        /// Horizontal pixel bands for grab choice: 250 or closer starts the standing grab, 540 to
        /// 800 dives, beyond 800 walks in. Between 250 and 540 the boss walks for up to 70 frames
        /// and then dives.
        /// </summary>
        private int grabCooldown = 0, maxGrabCooldown = 400;
        private int grabDuration = 0, grabRange = 250, grabDiveRange = 800, maxGrabDuration = 240, minGrabDiveRange = 540;
        /// <summary>
        /// Frames spent walking toward the player during the current grab intention. Reset whenever
        /// a grab intention is picked or a grab starts.
        /// </summary>
        private int timeTryingToGrab;
        /// <summary>
        /// The roll after a dive advances 15 pixels per frame, so reaching 400 takes 27 frames (27
        /// × 15 = 405).
        /// </summary>
        private int rollDistance = 0, maxRollDistance = 400;
        /// <summary>
        /// Assigned only in the ch5 branch of the constructor. In every other fight all three stay
        /// zero and the glove path is never chosen.
        /// </summary>
        private int gloveCooldown = 0, maxGloveCooldown, minGloveCooldown;
        /// <summary>
        /// idleTime is the pause before the next intention is picked. idleCooldown is only set here
        /// and never read by this class.
        /// </summary>
        private int idleTime = 0, maxIdleTime = 100, idleCooldown = 0, maxIdleCooldown = 900;

        /// <summary>
        /// abyssSpamCount counts abyss phases already started and is compared with the health
        /// thresholds in CheckAbyssSpamActivation. abyssSpamTimer paces ConstantAbyssSpam once
        /// three phases have happened.
        /// </summary>
        private int abyssSpamTimer = 0, abyssSpamCount = 0;

        /// <summary>
        /// Hall passes that have reached the floor are swapped for StuckHallPass objects here. They
        /// are updated until finished and drawn with the boss.
        /// </summary>
        private List<StuckHallPass> hallPasses;
        /// <summary>
        /// Six gloves for the ground slam and six for the abyss phases. They are created only in
        /// the ch5 branch, and every place that touches them is reached only in that fight.
        /// </summary>
        private List<BoxingGlove> gloves, abyssGloves;
        /// <summary>
        /// Shared by all instances and indexed by the keys Draw builds, such as "Run3" or "punch2".
        /// It must be filled before the first Update because Update reads the face texture from it.
        /// </summary>
        public static Dictionary<string, Texture2D> animationTextures;

        private List<LastingFrame> lastingFrames, currentLastingFrames;

        /// <summary>
        /// Damage dealt by the spinning hitbox of the gettingUp attack after a knockdown.
        /// </summary>
        private int recoverDamage;

        /// <summary>
        /// poweredUpFrameReducer is 1 only in ch5 and is subtracted from most frame delays. For
        /// example, a 5-frame animation step becomes 4 frames, and the grab windup step of 20 - 1×3
        /// becomes 17.
        /// </summary>
        private bool poweredUp;
        private int poweredUpFrameReducer;

        /// <summary>
        /// Default damages, overwritten per fight in the constructor. gloveDamage is only changed
        /// for ch5, the only fight that creates gloves.
        /// </summary>
        private int rangeDamage = 1;
        private int basicAttackDamage = 4;
        private int grabDamage = 5;
        private int flyingKickDamage = 3;
        private int gloveDamage = 5;

        /// <summary>
        /// Accumulates jumpMoveSpeed on each airborne kick frame. At 20 pixels per frame the kick
        /// covers maxFlyingKickDistance (1000) in 50 frames; at ch5's 25 it takes 40.
        /// </summary>
        private int flyingKickDistance = 0;

        /// <summary>
        /// Horizontal speed shared by the retreat hop, the flying-kick hop and kick, and the grab
        /// dive. ch5 raises it to 25.
        /// </summary>
        private int jumpMoveSpeed = 20;

        private int maxFlyingKickDistance = 1000;

        /// <summary>
        /// Horizontal distance at which a basic intention stops walking and starts the punch.
        /// </summary>
        private int meleeRange = 350;

        /// <summary>
        /// Starts at 30 but is raised to 180 when the first punch-kick combo finishes. From then
        /// on, a combo cancelled by a flinch gets 360 frames of cooldown (twice this value) instead
        /// of 60.
        /// </summary>
        private int maxAttackCooldown = 30;
        private float attackPositionY;
        private float jumpRotation;

        /// <summary>
        /// 0 is the punch swing and 1 the kick swing of the basic combo. The same value is also
        /// passed as hit-pause length and camera shake strength by the melee hits.
        /// </summary>
        private int basicAttackState = 0;
        /// <summary>
        /// Rebuilt each frame by whichever attack is active, in world coordinates taken from the
        /// vital rectangle's center. player.CheckIfHit tests against it.
        /// </summary>
        private Rectangle attackRec;

        private int maxTimeAfterIntentionsPicked = 180;

        /// <summary>
        /// Set to 40 by an effective hit. While it is above zero and the boss is not being knocked
        /// back, Move holds the flinching state.
        /// </summary>
        private int holdFlinchTimer = 0;
        private int timeAfterIntentionsPicked = 0;

        /// <summary>
        /// Number of effective hits within one vulnerable window that forces a retreat.
        /// UpdateCooldowns checks it and clears currentFlinchHits.
        /// </summary>
        public int hitsBeforeRetreat = 5;
        public int currentFlinchHits = 0;

        /// <summary>
        /// staticNum picks the idle pose texture "Static0" to "Static3" and never repeats
        /// lastStatic. flinchNum is 0 or 1 and selects "flinch1" or "flinch2".
        /// </summary>
        public int staticNum, flinchNum, lastStatic;

        public Movestate movementState;
        public AttackState attackState;
        public Intentions intentions;
        public GrabState grabState;
        public AbyssSpamState abyssSpamState;

        /// <summary>
        /// Set when the airborne dive touches the player. The roll then drags the player along, and
        /// the grab turns into a hold when the roll ends.
        /// </summary>
        private bool grabbedDarylInDive;

        /// <summary>
        /// Frames of knockback after an effective hit. When it reaches zero on a platform, the boss
        /// returns to idle.
        /// </summary>
        private int knockbackTime = 0;

        private int standingPositionY;

        /// <summary>
        /// No method here sets cutsceneSpam or cutsceneFall. They are read to pause cooldowns,
        /// change gravity and play the spinning fall.
        /// </summary>
        public enum Movestate { idle, attacking, moving, jumping, flinching, retreating, flinchFalling, knockedDown, dying, cutsceneSpam, cutsceneFall };
        public enum Intentions { none, basic, idle, retreat, flyingKick, grab, jumpThrow, glove, abyssSpam };
        public enum AttackState { none, basic, flyingKickHop, flyingKick, gettingUp, grab, grabDive, jumpThrow, glove, abyssSpam };
        /// <summary>
        /// A standing grab goes windup, grab, holdingDaryl. A dive goes windup, grab while
        /// airborne, roll after landing, and then holdingDaryl only if the dive caught the player.
        /// </summary>
        public enum GrabState { windup, grab, roll, holdingDaryl };
        /// <summary>
        /// Sub-state of the abyss attack: rise off screen, fire from above, then drop back beside
        /// the player.
        /// </summary>
        public enum AbyssSpamState { jumping, spamming, returning };

        public FightState fightState;
        /// <summary>
        /// Chosen by the caller and fixed for the whole fight. It selects stats here and special
        /// cases in Update, Grab, Die and Draw.
        /// </summary>
        public enum FightState { history, science, literature, ch5 };

        /// <summary>
        /// Sets per-fight stats first so that the ch5 gloves are built with that fight's damage and
        /// level. It then sizes the sprite and hurtbox and starts the boss idle with a full idle
        /// countdown.
        /// </summary>
        public RobattoBoss(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, int groundPosY, FightState fightState)
            : base(pos, type, g, ref play, cur)
        {
            this.fightState = fightState;
            // Each fight sets its own health, level, tolerance and damage. Science additionally
            // gets a 5000 shield, which Update regenerates.
            switch (fightState)
            {
                case FightState.literature:
                    this.health = 0;
                    this.maxHealth = 60000;
                    this.level = 29;
                    this.tolerance = 320;

                    rangeDamage = 350;
                    basicAttackDamage = 460;
                    grabDamage = 195;
                    flyingKickDamage = 445;
                    recoverDamage = 293;
                    break;
                case FightState.history:
                    this.health = 0;
                    this.maxHealth = 23500;
                    this.level = 22;
                    this.tolerance = 150;

                    rangeDamage = 175;
                    basicAttackDamage = 200;
                    grabDamage = 100;
                    flyingKickDamage = 225;
                    recoverDamage = 150;
                    break;
                case FightState.science:
                    this.health = 0;
                    this.maxHealth = 40000;
                    this.level = 25;
                    this.tolerance = 200;

                    rangeDamage = 195;
                    basicAttackDamage = 330;
                    grabDamage = 150;
                    flyingKickDamage = 375;
                    recoverDamage = 250;
                    maxShield = 5000;
                    break;
                case FightState.ch5:
                    this.health = 0;
                    this.maxHealth = 130000;
                    this.level = 40;
                    this.tolerance = 550;

                    rangeDamage = 1195;
                    basicAttackDamage = 1300;
                    grabDamage = 280;
                    flyingKickDamage = 1450;
                    gloveDamage = 1350;
                    recoverDamage = 1250;

                    // The powered-up ch5 boss cannot be stunned and ignores fire and poison. It
                    // flinches less often (800-frame cooldown with a 90-frame window), jumps
                    // faster and idles for half as long.
                    poweredUp = true;
                    immuneToFire = true;
                    immuneToPoison = true;
                    canBeStunned = false;
                    poweredUpFrameReducer = 1;
                    maxFlinchCooldown = 800;
                    maxVulnerableTime = 90;
                    jumpMoveSpeed = 25;
                    maxIdleTime = 50;
                    maxJumpThrowCooldown = 320;
                    // Two separate pools of six: the first is placed by the glove slam in Attack,
                    // the second is reused by the abyss spawners one dead glove at a time.
                    gloves = new List<BoxingGlove>
                    { 
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                    };
                    abyssGloves = new List<BoxingGlove>
                    { 
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                        new BoxingGlove(gloveDamage, level),
                    };
                    // The cooldown starts full, so the first glove slam cannot come for 1000
                    // frames unless ducking near the boss lowers it in Move.
                    maxGloveCooldown = 1000;
                    minGloveCooldown = 600;
                    gloveCooldown = maxGloveCooldown;
                    break;
            }

            lastingFrames = new List<LastingFrame>
            {
                new LastingFrame(), new LastingFrame(), new LastingFrame(), new LastingFrame(),
                new LastingFrame(), new LastingFrame(), new LastingFrame(), new LastingFrame(),
                new LastingFrame(), new LastingFrame()
            };
            currentLastingFrames = new List<LastingFrame>();

            experienceGiven = 0;
            // rec is the 616 by 309 sprite box that is drawn and used for collision probes.
            // vitalRec is the smaller hurtbox that Update moves inside it every frame.
            rec = new Rectangle((int)position.X, (int)position.Y, 616, 309);
            currentlyInMoveState = false;
            vitalRec = new Rectangle((int)position.X, (int)position.Y, 100, 200);

            moveSpeed = 10;

            distanceFromBottomRecToFeet = 0;

            healthBarRec.Width = 0;

            drawHUDName = true;

            standingPositionY = groundPosY;
            // Used by every left map-edge check, which allows the sprite box to extend off screen
            // while the body inside it stays on the map.
            rectanglePaddingLeftRight = 366;
            distanceFromBottomRecToFeet = 5;

            hallPasses = new List<StuckHallPass>();

            movementState = Movestate.idle;
            // A full idle countdown before the first decision gives the player a short pause at
            // the start of the fight.
            idleTime = maxIdleTime;
        }

        /// <summary>
        /// The order matters. Base update runs first, then Move (skipped while stunned), then the
        /// hurtbox is refreshed from rec, then death and abyss checks, then cooldowns, and finally
        /// the hall-pass ground checks.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // In the science fight health never stays below half of its maximum, and health and
            // shield each regain 5 per frame. For example, a hit that takes health from 21000 to
            // 19000 is raised back to 20000 on the next Update.
            if (fightState == FightState.science)
            {
                if (health < this.MaxHealth / 2)
                {
                    health = this.MaxHealth / 2;
                }

                if (health < this.MaxHealth)
                {
                    health += 5;
                }

                if (shield < maxShield)
                {
                    shield += 5;
                }
            }

            yScroll = true;

            // The boss face for the HUD is set lazily here because the static texture dictionary
            // may not be filled when the constructor runs.
            if (faceTexture == null && fightState != FightState.literature)
            {
                faceTexture = animationTextures["Mr. Robatto Small"];
            }

            // No intentions or attacks advance while stunned. Refilling the immunity on every
            // stunned frame means it only starts counting down once the stun is over.
            if (!isStunned)
            {
                Move(currentMap.MapWidth);
            }
            else
            {
                stunImmunityCooldown = maxStunImmunity;
            }
            UpdateRectangles();

            // Overrides the constructor's move speed of 10 every frame in ch5, which affects
            // walking, chase jumps and the jump-throw drift.
            if (poweredUp)
            {
                moveSpeed = 12;
            }

            // The hurtbox follows the pose. During the airborne dive it is a low, wide 300 by 50
            // strip; when standing it is a 100 by 225 column 260 pixels into the sprite; when
            // knocked down it lies flat along the bottom.
            if (movementState == Movestate.attacking && attackState == AttackState.grabDive && grabState == GrabState.grab)
            {
                vitalRec.X = rec.X + 150;
                vitalRec.Y = rec.Y + 150;
                vitalRec.Width = 300;
                vitalRec.Height = 50;
            }
            else if (movementState != Movestate.knockedDown)
            {
                vitalRec.X = rec.X + 260;
                vitalRec.Y = rec.Y + 75;
                vitalRec.Width = 100;
                vitalRec.Height = 225;
            }
            else
            {
                vitalRec.X = rec.X + 150;
                vitalRec.Y = rec.Y + 250;
                vitalRec.Width = 300;
                vitalRec.Height = 50;
            }

            // Death begins only on a platform, so a boss killed mid-air keeps falling until it
            // lands. Switching to dying also turns off damage and stuns, and Move then calls Die
            // every frame.
            if (IsDead() && currentPlat != null && movementState != Movestate.dying)
            {
                movementState = Movestate.dying;
                isStunned = false;
                canBeHurt = false;
                canBeStunned = false;
                moveFrame = 0;
                frameDelay = 10;
                if (fightState == FightState.ch5)
                {
                    frameDelay = 5;
                    PlaySound("robatto_explode");
                }
                else
                {
                    PlaySound("robatto_die");
                }
                velocity = Vector2.Zero;
            }

            // After the third abyss phase has started, hall passes and gloves keep falling for the
            // rest of the fight, except while a new abyss attack is running its own spawning.
            if (movementState != Movestate.dying && fightState == FightState.ch5 && attackState != AttackState.abyssSpam && abyssSpamCount >= 3)
            {
                ConstantAbyssSpam();
            }

            // Cooldowns freeze during cutscene states and during abyss attacks. This also freezes
            // idleTime and the flinch timers.
            if (movementState != Movestate.cutsceneFall && movementState != Movestate.cutsceneSpam && attackState != AttackState.abyssSpam)
            {
                UpdateCooldowns();
            }

            // Any hall pass in the map that falls past the floor line (570 in ch5, 710 otherwise)
            // is killed and replaced by a stuck copy at the same rectangle, whether or not this
            // boss threw it.
            foreach (Projectile b in game.CurrentChapter.CurrentMap.Projectiles)
            {
                if (b is HallPass && ((b.rec.Y > 570 && fightState == FightState.ch5) || b.rec.Y > 710))
                {
                    b.dead = true;
                    Sound.PlaySoundEvent(b.soundObject, "hallpass_hit_ground");
                    hallPasses.Add(new StuckHallPass(b.rec));
                }
            }

            // Stepping i back after RemoveAt keeps the element that moved into slot i from being
            // skipped.
            for (int i = 0; i < hallPasses.Count; i++)
            {
                hallPasses[i].Update();
                if (hallPasses[i].finished)
                {
                    hallPasses.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Called once per frame from Update. Most timers simply count down to zero, but the
        /// knockback, flinch and vulnerability timers also change state when they expire.
        /// </summary>
        public void UpdateCooldowns()
        {
            // Knockback only resolves to idle if it expires while standing on a platform. If it
            // expires in the air, the knockback flag stays set until ImplementGravity lands the
            // boss with no horizontal speed.
            if (knockbackTime > 0)
            {
                knockbackTime--;
                if (knockbackTime == 0 && currentPlat != null)
                {
                    knockedBack = false;
                    velocity = new Vector2();
                    moveFrame = 0;
                    frameDelay = 5;
                    attackState = AttackState.none;
                    movementState = Movestate.idle;
                }
            }

            if (jumpThrowCooldown > 0)
            {
                jumpThrowCooldown--;
            }

            if (stunImmunityCooldown > 0)
            {
                stunImmunityCooldown--;
            }

            if (grabCooldown > 0)
            {
                grabCooldown--;
            }

            if (gloveCooldown > 0)
            {
                gloveCooldown--;
            }

            if (holdFlinchTimer > 0)
            {
                holdFlinchTimer--;
            }

            // Once the 40-frame hold after an effective hit has run out, the flinch pose gives way
            // to idle so Move can pick a new intention.
            if (holdFlinchTimer <= 0 && movementState == Movestate.flinching)
            {
                movementState = Movestate.idle;
            }

            if (attackCooldown > 0)
            {
                attackCooldown--;
            }

            if (flyingKickCooldown > 0)
            {
                flyingKickCooldown--;
            }

            if (jumpCooldown > 0)
            {
                jumpCooldown--;
            }

            if (idleTime > 0)
            {
                idleTime--;
            }

            if (idleCooldown > 0)
            {
                idleCooldown--;
            }

            // During a vulnerable window, reaching hitsBeforeRetreat effective hits ends the
            // window early and queues a retreat. Otherwise the window simply expires. Both paths
            // start the full flinch cooldown and clear the hit count. For example, with five hits
            // inside 150 frames the sixth frame after the fifth hit already retreats.
            if (vulnerableTime > 0)
            {
                vulnerableTime--;
                if (currentFlinchHits >= hitsBeforeRetreat && currentPlat != null)
                {
                    intentions = Intentions.retreat;
                    movementState = Movestate.idle;
                    vulnerableTime = 0;
                    flinchCooldown = maxFlinchCooldown;
                    currentFlinchHits = 0;
                    holdFlinchTimer = 0;
                    knockedBack = false;
                }
                else if (vulnerableTime <= 0)
                {
                    vulnerableTime = 0;
                    flinchCooldown = maxFlinchCooldown;
                    currentFlinchHits = 0;
                }
            }
            else if (flinchCooldown > 0)
            {
                flinchCooldown--;
            }
        }

        /// <summary>
        /// The first call on a platform starts a backward hop: 18 upward, facing the player,
        /// intention cleared. Every call while retreating pushes the boss away from the way it
        /// faces at jumpMoveSpeed; ImplementGravity ends the retreat on landing.
        /// </summary>
        public void Retreat()
        {
            if (movementState != Movestate.retreating && currentPlat != null)
            {
                PlaySound("robatto_retreat");
                FacePlayer();
                movementState = Movestate.retreating;
                velocity = new Vector2(0, -18);
                intentions = Intentions.none;

                // Near a map edge the facing is forced so that the hop goes inward. With the
                // center X below 500, facing left makes velocity.X positive and moves the boss
                // right; the opposite holds near the right edge.
                if (vitalRec.Center.X < 500)
                {
                    facingRight = false;
                }
                else if (vitalRec.Center.X > currentMap.MapWidth - 500)
                {
                    facingRight = true;
                }
            }

            if (movementState == Movestate.retreating)
            {
                if (facingRight)
                {
                    velocity.X = -jumpMoveSpeed;
                }
                else
                {
                    velocity.X = jumpMoveSpeed;
                }
            }
        }

        /// <summary>
        /// Launches straight up at 24 and clears the volley flag. JumpThrowAttack then handles the
        /// hang, the throw and the backward drift, and ImplementGravity ends the attack on landing.
        /// </summary>
        public void StartJumpThrowAttack()
        {
            intentions = Intentions.none;
            attackState = AttackState.jumpThrow;
            velocity = new Vector2(0, -24);
            moveFrame = 0;
            frameDelay = 5 - poweredUpFrameReducer;
            jumpRotation = 0;
            attackFrame = 0;
            FacePlayer();
            movementState = Movestate.attacking;
            threwProjectiles = false;
            PlaySound("robatto_jump");
        }
        /// <summary>
        /// Jumps at 27 with damage disabled. ImplementGravity applies no gravity while the abyss
        /// sub-state is jumping, so the boss keeps rising until the Attack branch sees it 400
        /// pixels above the map top.
        /// </summary>
        public void StartAbyssAttack()
        {
            movementState = Movestate.attacking;
            intentions = Intentions.none;
            attackState = AttackState.abyssSpam;
            velocity = new Vector2(0, -27);
            moveFrame = 0;
            frameDelay = 5;
            jumpRotation = 0;
            attackFrame = 0;
            PlaySound("robatto_jump");
            FacePlayer();
            canBeHurt = false;
        }

        /// <summary>
        /// Runs once per frame during the jump throw. Rising, it drifts backward; near the apex it
        /// freezes in the air, throws once, and then drifts slowly backward while falling.
        /// </summary>
        public void JumpThrowAttack()
        {
            if (!threwProjectiles)
            {
                // Vertical speed below 4 means the apex is near (velocity starts at -24 and gains
                // 0.8 per frame, about 25 frames up). From there the boss hangs in place.
                if (Math.Abs(velocity.Y) < 4)
                {
                    velocity.Y = 0;
                    if (!hangInAir)
                    {
                        PlaySound("robatto_air_throw");
                    }
                    hangInAir = true;
                    hangInAirTime = 1;
                }

                // Keeping hangInAirTime at 1 stops ImplementGravity from counting to its 10-frame
                // release until the volley is thrown. After that, the hang runs out normally.
                if (hangInAirTime > 0)
                {
                    hangInAirTime = 1;
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        attackFrame++;
                        frameDelay = 5 - poweredUpFrameReducer;
                        if (attackFrame == 1)
                        {
                            // Angles are in degrees on a screen whose y axis points down, so 40
                            // and 60 aim down and to the right. Facing left adds 90 to each,
                            // giving 130 and 150, which aim down and to the left. ch5 adds a
                            // third, steeper pass.
                            int[] degrees;
                            if (fightState == FightState.ch5)
                            {
                                degrees = new int[] { 40, 60, 75 };
                            }
                            else
                            {
                                degrees = new int[] { 40, 60 };
                            }
                            threwProjectiles = true;

                            for (int i = 0; i < degrees.Length; i++)
                            {
                                if (!facingRight)
                                {
                                    degrees[i] += 90;
                                }

                                double radians = (double)degrees[i] * (Math.PI / 180);
                                Vector2 direction = new Vector2((float)(1 * Math.Cos(radians)), (float)(1 * Math.Sin(radians)));
                                game.CurrentChapter.CurrentMap.Projectiles.Add(new HallPass(rec.Center.X, 200, 120, direction, (float)radians, rangeDamage, new Vector2(5, -5), 1, 1, 23, Projectile.ProjType.hallPass, level, false));
                            }
                        }
                    }
                }
            }

            // Before the hang and after it ends, the sprite spins by 22 degrees a frame, wrapping
            // between 0 and 360, and the boss drifts opposite to its facing: at moveSpeed while
            // rising, at 3 once the volley is out.
            if (hangInAirTime <= 0)
            {
                if (!facingRight)
                {
                    jumpRotation += 22;
                    if (jumpRotation >= 360)
                    {
                        jumpRotation = 0;
                    }
                }
                else
                {
                    jumpRotation -= 22;
                    if (jumpRotation <= 0)
                    {
                        jumpRotation = 360;
                    }
                }

                int speed = moveSpeed;
                if (threwProjectiles)
                {
                    speed = 3;
                }

                if (facingRight)
                {
                    if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                    {
                        position.X -= speed;
                    }
                }
                else
                {
                    if (position.X <= game.CurrentChapter.CurrentMap.MapWidth - 6)
                    {
                        position.X += speed;
                    }
                }
            }
        }

        /// <summary>
        /// During the hop, the boss only moves backward; landing in ImplementGravity starts the
        /// kick itself. During the kick, it travels forward jumpMoveSpeed per frame, hanging in the
        /// air, until maxFlyingKickDistance is covered.
        /// </summary>
        public void FlyingKickAttack()
        {
            if (attackState == AttackState.flyingKickHop)
            {
                if (facingRight)
                {
                    velocity.X = -jumpMoveSpeed;
                }
                else
                {
                    velocity.X = jumpMoveSpeed;
                }
            }
            else if (attackState == AttackState.flyingKick)
            {
                Vector2 knockBackVel = new Vector2();
                // When the distance is complete the hang is released and the cooldown starts. The
                // attack state stays flyingKick until ImplementGravity sees the landing and
                // returns to idle.
                if (flyingKickDistance >= maxFlyingKickDistance)
                {
                    hangInAir = false;
                    hangInAirTime = 0;
                    flyingKickCooldown = maxFlyingKickCooldown;
                    return;
                }
                else
                {
                    // The kick starts at -14 vertical speed, so after about eight frames of
                    // gravity the speed drops under 8 and the boss freezes at that height for the
                    // rest of the dash.
                    if (Math.Abs(velocity.Y) < 8)
                    {
                        velocity.Y = 0;
                        hangInAir = true;
                        hangInAirTime = 1;
                    }
                    if (facingRight)
                    {
                        PositionX += jumpMoveSpeed;
                        attackRec = new Rectangle(VitalRec.Center.X, VitalRecY + 65, 190, 90);
                        knockBackVel = new Vector2(35, -8);
                    }
                    else
                    {
                        PositionX -= jumpMoveSpeed;
                        attackRec = new Rectangle(VitalRec.Center.X - 190, VitalRecY + 65, 190, 90);
                        knockBackVel = new Vector2(-35, -8);
                    }

                    flyingKickDistance += jumpMoveSpeed;
                    // Every dash frame that overlaps the player and finds no invincibility deals
                    // the kick damage and knocks the player back 35 pixels per frame sideways with
                    // a short lift.
                    if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0)
                    {
                        player.TakeDamage(flyingKickDamage, level);
                        player.KnockPlayerBack(knockBackVel, 45);
                        hitPauseTimer = basicAttackState;
                        player.HitPauseTimer = basicAttackState;
                        game.Camera.ShakeCamera(basicAttackState, basicAttackState, false);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the distance counter and gives a small upward push so the kick starts from a
        /// short rise. Called on hop landing, or straight from Move when the player is 800 or more
        /// away.
        /// </summary>
        public void StartFlyingKickAfterHop()
        {
            PlaySound("robatto_flying_kick");
            attackState = AttackState.flyingKick;
            moveFrame = 0;
            frameDelay = 5 - poweredUpFrameReducer;
            attackFrame = 0;
            velocity = new Vector2(0, -14);
            flyingKickDistance = 0;
        }

        /// <summary>
        /// Called every frame while dying. It advances the death animation and, once the last frame
        /// is reached, hands over to the chapter's story state; in the literature fight it only
        /// sets the defeat flag.
        /// </summary>
        public void Die()
        {
            if (fightState == FightState.ch5)
            {
                // The ch5 death has frames 0 to 20 at 5 frames each; on the final frame the
                // chapter switches to the cutscene for the defeat scene.
                if (moveFrame < 20)
                {
                    HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 20);
                }
                else
                {
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.RobattoDefeated;
                }
            }
            else
            {
                // The defeat flag and achievement are set on every dying frame outside ch5, not
                // just once. The collapse plays its first four frames at 10 per step and the rest
                // at 5.
                game.ChapterTwo.ChapterBooleans["defeatedRobatto"] = true;
                game.CheckAchievementUnlock(AchievementManager.Achievement.Heres_Your_Hall_Pass);

                if (moveFrame < 7)
                {
                    HelperMethods.UpdateAnimation(ref frameDelay, moveFrame < 4 ? 10 : 5, ref moveFrame, 7);
                }
                else
                {
                    if (game.chapterState == Game1.ChapterState.chapterTwo)
                    {
                        game.ChapterTwo.ChapterBooleans["chapterEndPlayed"] = true;
                        game.CurrentChapter.state = Chapter.GameState.Cutscene;
                        game.ChapterTwo.chapterTwoScenes = ChapterTwo.ChapterTwoScenes.ChapterTwoEndOne;
                    }
                    else if (fightState == FightState.literature)
                    {
                        game.ChapterThree.ChapterBooleans["robattoDown"] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles both grab moves and the hold that follows. The caught player is repositioned
        /// every frame and released with a stun or knockback once grabDuration reaches
        /// maxGrabDuration (240 frames).
        /// </summary>
        public void Grab()
        {
            if (grabState == GrabState.holdingDaryl)
            {
                frameDelay--;
                grabDuration++;
                // The ch5 hold is a slam loop over attackFrame 0 to 5. Frames 2 and 5 deal grab
                // damage and shake the camera, and the next step waits a random 4 to 14 frames,
                // which makes the rhythm uneven.
                if (fightState == FightState.ch5)
                {
                    if (frameDelay <= 0)
                    {
                        frameDelay = 5;
                        attackFrame++;
                        if (attackFrame == 2 || attackFrame == 5)
                        {
                            frameDelay = Game1.randomNumberGen.Next(4, 15);
                            game.Camera.ShakeCamera(5, 10, false);
                            PlaySound("daryl_slam");
                            player.TakeDamage(grabDamage, level);
                        }
                        if (attackFrame > 5)
                        {
                            attackFrame = 0;
                        }
                    }

                    // At frames 0 and 3 the player is moved to the other side of the boss, so each
                    // slam swings them over. The X position is clamped to stay within the map.
                    if ((facingRight && attackFrame == 3) || (!facingRight && attackFrame == 0))
                    {
                        player.PositionX = rec.Center.X - 24;
                        player.PositionX = HelperMethods.Clamp(player.PositionX, -100, currentMap.MapWidth - 250);
                        player.UpdatePosition();
                    }
                    else if ((facingRight && attackFrame == 0) || (!facingRight && attackFrame == 3))
                    {
                        player.PositionX = rec.Center.X - 505;
                        player.PositionX = HelperMethods.Clamp(player.PositionX, -100, currentMap.MapWidth - 250);
                        player.PositionX = HelperMethods.Clamp(player.PositionX, -100, currentMap.MapWidth - 150);
                        player.UpdatePosition();
                    }

                    // Release waits until both the duration has passed and the loop is at frame 2,
                    // so the hold can run past 240 frames. The player lands stunned for 120 frames
                    // on the side they were thrown to.
                    if (grabDuration >= maxGrabDuration && attackFrame == 2)
                    {
                        if (!facingRight)
                        {
                            player.PositionX = rec.Center.X - 24;
                            player.FacingRight = false;
                            if (player.PositionX > this.game.CurrentChapter.CurrentMap.MapWidth - player.Rec.Width / 2 - 30)
                            {
                                player.PositionX = this.game.CurrentChapter.CurrentMap.MapWidth - player.Rec.Width / 2 - 30;
                            }
                            if (player.PositionX < -50)
                            {
                                player.PositionX = -50;
                            }

                            player.ReleasedByEnemy(Player.PlayerState.standing);
                            player.KnockedBack = false;
                            player.StunDaryl(120, true);
                            player.FrameDelay = 100;
                            player.MoveFrame = 3;
                            player.Alpha = 1;
                        }
                        else
                        {
                            player.PositionX = rec.Center.X - 505;
                            player.FacingRight = true;
                            if (player.PositionX < -50)
                            {
                                player.PositionX = -50;
                            }

                            player.ReleasedByEnemy(Player.PlayerState.standing);
                            player.KnockedBack = false;
                            player.StunDaryl(120, true);
                            player.FrameDelay = 100;
                            player.MoveFrame = 3;
                            player.Alpha = 1;
                        }
                        attackFrame = 0;
                        grabState = GrabState.windup;
                        attackState = AttackState.none;
                        movementState = Movestate.idle;
                        moveFrame = 0;
                        frameDelay = 5 - poweredUpFrameReducer;
                        grabCooldown = maxGrabCooldown;
                        grabDuration = 0;
                    }
                }
                else
                {
                    // Outside ch5 the hold is a two-frame strangle loop. The player is pinned 150
                    // pixels into the sprite when facing right, or 60 pixels left of it.
                    if (frameDelay <= 0)
                    {
                        frameDelay = 5;
                        attackFrame++;
                        if (attackFrame > 1)
                        {
                            attackFrame = 0;
                        }
                    }
                    if (facingRight)
                    {
                        player.PositionX = rec.X + 150;
                        player.FacingRight = false;
                    }
                    else
                    {
                        player.PositionX = rec.X - 60;
                        player.FacingRight = true;
                    }

                    // grabDuration is incremented before this check, so damage lands at frames 60,
                    // 120, 180 and 240: four ticks per hold.
                    if (grabDuration % 60 == 0)
                    {
                        player.TakeDamage(grabDamage, level);
                    }
                    // At the end of the strangle, the player is thrown away from the boss at 20
                    // sideways and 10 up, and the boss returns to idle with the full grab
                    // cooldown.
                    if (grabDuration >= maxGrabDuration)
                    {
                        if (facingRight)
                        {
                            player.PositionX = rec.X + 150;
                            player.FacingRight = false;
                            if (player.PositionX > this.game.CurrentChapter.CurrentMap.MapWidth - player.Rec.Width / 2 - 30)
                            {
                                player.PositionX = this.game.CurrentChapter.CurrentMap.MapWidth - player.Rec.Width / 2 - 30;
                            }
                            player.KnockedBack = true;
                            player.Velocity = new Vector2(20, -10);
                        }
                        else
                        {
                            player.PositionX = rec.X - 60;
                            player.FacingRight = true;
                            if (player.PositionX < -50)
                            {
                                player.PositionX = -50;
                            }
                            player.KnockedBack = true;
                            player.Velocity = new Vector2(-20, -10);
                        }
                        attackFrame = 0;
                        grabState = GrabState.windup;
                        attackState = AttackState.none;
                        movementState = Movestate.idle;
                        moveFrame = 0;
                        frameDelay = 5;
                        grabCooldown = maxGrabCooldown;
                        grabDuration = 0;
                        player.ReleasedByEnemy(Player.PlayerState.standing);

                        PlaySound("strangle_loop_end");
                    }
                }
            }
            else if (attackState == AttackState.grab)
            {
                // Windup steps every 20 frames (17 in ch5). Once attackFrame passes 2, the grab
                // phase begins with a shorter delay.
                if (grabState == GrabState.windup)
                {
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 20 - (poweredUpFrameReducer * 3);
                        attackFrame++;
                        if (attackFrame > 2)
                        {
                            frameDelay = 7 - poweredUpFrameReducer;
                            grabState = GrabState.grab;
                        }
                    }
                }
                else if (grabState == GrabState.grab)
                {
                    if (facingRight)
                    {
                        attackRec = new Rectangle(VitalRec.Center.X + 20, VitalRecY + 65, 250, 100);
                    }
                    else
                    {
                        attackRec = new Rectangle(VitalRec.Center.X - 270, VitalRecY + 65, 250, 100);
                    }
                    frameDelay--;
                    if (frameDelay <= 0)
                    {
                        frameDelay = 15 - (poweredUpFrameReducer * 3);
                        attackFrame++;
                        if (attackFrame > 4)
                        {
                            attackFrame = 0;
                            grabState = GrabState.windup;
                            attackState = AttackState.none;
                            movementState = Movestate.idle;
                            moveFrame = 0;
                            frameDelay = 5;
                            grabCooldown = maxGrabCooldown;
                        }
                    }

                    // A catch is possible only at attackFrame 3 and only in the later part of that
                    // frame's delay (below 10). This makes the grab dodgeable on timing.
                    if (attackFrame == 3 && frameDelay < 10 && player.CheckIfHit(attackRec))
                    {
                        player.GetGrabbedByEnemy(maxGrabDuration);
                        hitPauseTimer = 2;
                        player.HitPauseTimer = 2;
                        game.Camera.ShakeCamera(2, 2, false);

                        grabState = GrabState.holdingDaryl;
                        moveFrame = 0;
                        frameDelay = 5;
                        attackFrame = 0;
                        PlaySound("robatto_grab_hit");
                        if (fightState != FightState.ch5)
                        {
                            PlaySound("strangle_loop_start");
                        }
                    }
                }
                else if (grabState == GrabState.roll)
                {
                    attackState = AttackState.grabDive;
                }
            }
            else if (attackState == AttackState.grabDive)
            {
                // A dive pauses on its windup frame, then launches upward at 14 and sweeps forward
                // at jumpMoveSpeed with a 200 by 100 catch box. Landing, detected in
                // ImplementGravity, turns it into a roll.
                if (grabState == GrabState.windup)
                {
                    if (HelperMethods.UpdateAnimation(ref frameDelay, 30 - (poweredUpFrameReducer * 5), ref attackFrame, 1))
                    {
                        attackFrame = 0;
                        grabState = GrabState.grab;
                        velocity.Y = -14;
                    }
                }

                if (grabState == GrabState.grab)
                {
                    if (facingRight)
                    {
                        attackRec = new Rectangle(VitalRec.Center.X, VitalRecY + 95, 200, 100);
                    }
                    else
                    {
                        attackRec = new Rectangle(VitalRec.Center.X - 200, VitalRecY + 95, 200, 100);
                    }
                    if (facingRight)
                    {
                        PositionX += jumpMoveSpeed;
                    }
                    else
                    {
                        PositionX -= jumpMoveSpeed;
                    }
                    // A caught player is not held yet. The dive keeps going, the flag makes the
                    // roll drag the player, and the hold begins only when the roll ends.
                    if (!grabbedDarylInDive && player.CheckIfHit(attackRec))
                    {
                        grabbedDarylInDive = true;
                        player.GetGrabbedByEnemy(maxGrabDuration);
                        hitPauseTimer = 2;
                        player.HitPauseTimer = 2;
                        game.Camera.ShakeCamera(2, 2, false);

                        PlaySound("robatto_grab_hit");
                    }
                }
                else if (grabState == GrabState.roll)
                {
                    // The roll moves 15 pixels per frame toward the facing and snaps a caught
                    // player to the sprite's left edge until the 400-pixel roll is done.
                    if (facingRight)
                    {
                        PositionX += 15;
                    }
                    else
                    {
                        PositionX -= 15;
                    }
                    rollDistance += 15;
                    HelperMethods.UpdateAnimation(ref frameDelay, 3 - poweredUpFrameReducer, ref attackFrame, 5);

                    if (grabbedDarylInDive)
                    {
                        player.PositionX = rec.X;
                    }

                    // A roll with a catch becomes a hold with the player stunned for the grab
                    // duration. A roll without one ends the attack with the grab cooldown.
                    if (rollDistance >= maxRollDistance)
                    {
                        if (grabbedDarylInDive)
                        {
                            player.stunTime = maxGrabDuration;
                            grabState = GrabState.holdingDaryl;
                            moveFrame = 0;
                            frameDelay = 5;
                            grabbedDarylInDive = false;
                            attackFrame = 0;
                            rollDistance = 0;
                            if (fightState != FightState.ch5)
                            {
                                PlaySound("strangle_loop_start");
                            }
                        }
                        else
                        {
                            attackFrame = 0;
                            grabState = GrabState.windup;
                            attackState = AttackState.none;
                            movementState = Movestate.idle;
                            moveFrame = 0;
                            frameDelay = 5;
                            grabCooldown = maxGrabCooldown;
                            rollDistance = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires one hall pass from the top of the map at a random X within 650 pixels of the
        /// player (kept 200 pixels inside the map), aimed at the player's center.
        /// </summary>
        public void AbyssSpamHallPass()
        {
            int pos = player.VitalRec.Center.X + Game1.randomNumberGen.Next(-650, 650);
            pos = HelperMethods.Clamp(pos, 200, currentMap.MapWidth - 200);
            Vector2 dir = new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y) - new Vector2(pos, currentMap.mapRec.Y);
            // Only when abyssSpamCount is zero, the horizontal aim is pulled 50 to 149 pixels
            // toward the spawn column, which makes the pass land short of the player.
            if (abyssSpamCount == 0)
            {
                if (dir.X < 0)
                {
                    dir.X += Game1.randomNumberGen.Next(50, 150);
                }
                else
                {
                    dir.X -= Game1.randomNumberGen.Next(50, 150);
                }
            }
            // Normalize gives a unit direction. If spawn and target coincided, the zero vector
            // would not give a usable direction.
            dir.Normalize();
            game.CurrentChapter.CurrentMap.Projectiles.Add(new HallPass(pos, currentMap.mapRec.Y, 180, dir, 0, rangeDamage, new Vector2(5, -5), 1, 1, 18, Projectile.ProjType.hallPass, level, true));
        }

        /// <summary>
        /// Re-arms the first dead glove in the abyss pool near the player, within 300 pixels and
        /// kept between 200 and MapWidth minus 400. It returns at once, so one call launches at
        /// most one glove and does nothing if all six are still active.
        /// </summary>
        public void AbyssSpamGlove()
        {
            foreach (BoxingGlove g in abyssGloves)
            {
                if (g.dead)
                {
                    int pos = player.VitalRec.Center.X + Game1.randomNumberGen.Next(-300, 300);
                    pos = HelperMethods.Clamp(pos, 200, currentMap.MapWidth - 400);
                    // The second argument is true when the glove starts at or left of the player's
                    // center.
                    g.Set(new Vector2(pos, currentMap.mapRec.Y + 173), pos <= player.VitalRec.Center.X, 50, true);
                    return;
                }
            }
        }

        /// <summary>
        /// Once three abyss phases have happened, a hall pass drops every 60 frames and a glove
        /// every 100. The timer wraps after 1000, so the last glove in a cycle comes at 1000 and
        /// the next at 100 in the following cycle.
        /// </summary>
        public void ConstantAbyssSpam()
        {
            abyssSpamTimer++;
            if (abyssSpamTimer % 60 == 0)
            {
                AbyssSpamHallPass();
            }
            if (abyssSpamTimer % 100 == 0)
            {
                AbyssSpamGlove();
            }
            if (abyssSpamTimer > 1000)
            {
                abyssSpamTimer = 0;
            }
            foreach (BoxingGlove g in abyssGloves)
            {
                g.Update();
            }
        }

        /// <summary>
        /// Advances whichever attack is running, once per frame from Move. The basic combo, the
        /// glove slam, the abyss phases and the getting-up spin are handled inline; the other
        /// attacks have their own methods.
        /// </summary>
        public void Attack()
        {
            switch (attackState)
            {
                // The hitbox is placed from frame 1 on, but damage counts only after frame 1.
                // Frames advance every 4 frames (3 in ch5), with a longer hold on frame 4.
                case AttackState.basic:
                    Vector2 knockBackVel = new Vector2();
                    if (attackFrame > 0)
                    {
                        if (basicAttackState == 0)
                        {
                            if (facingRight)
                            {
                                attackRec = new Rectangle(VitalRec.Center.X + 20, VitalRecY + 65, 280, 90);
                                knockBackVel = new Vector2(25, -3);
                            }
                            else
                            {
                                attackRec = new Rectangle(VitalRec.Center.X - 300, VitalRecY + 65, 280, 90);
                                knockBackVel = new Vector2(-25, -3);
                            }
                        }
                        else if (basicAttackState == 1)
                        {
                            if (facingRight)
                            {
                                attackRec = new Rectangle(VitalRec.Center.X + 20, VitalRecY + 60, 245, 65);
                                knockBackVel = new Vector2(25, -8);
                            }
                            else
                            {
                                attackRec = new Rectangle(VitalRec.Center.X - 265, VitalRecY + 60, 245, 65);
                                knockBackVel = new Vector2(-25, -8);
                            }
                        }
                    }

                    frameDelay--;

                    // Damage applies on any overlapping frame where the player is not invincible.
                    // The knockback pushes the player 25 pixels per frame away from the boss's
                    // facing.
                    if (attackFrame > 1 && player.CheckIfHit(attackRec) && player.InvincibleTime <= 0)
                    {
                        player.TakeDamage(basicAttackDamage, level);
                        player.KnockPlayerBack(knockBackVel, 25);
                        hitPauseTimer = basicAttackState;
                        player.HitPauseTimer = basicAttackState;
                        game.Camera.ShakeCamera(basicAttackState, basicAttackState, false);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    }

                    if (frameDelay <= 0)
                    {
                        frameDelay = 4 - poweredUpFrameReducer;
                        attackFrame++;
                        if (attackFrame == 4)
                        {
                            frameDelay = 5 - poweredUpFrameReducer;
                        }
                        // After frame 4 the punch leads into the kick. After the kick the combo
                        // ends in idle with a 180-frame cooldown. For example, a finished combo at
                        // cooldown 30 sets maxAttackCooldown to 180, so later flinch cancels give
                        // 360.
                        if (attackFrame > 4)
                        {
                            attackFrame = 0;
                            basicAttackState++;
                            if (basicAttackState >= 2)
                            {
                                movementState = Movestate.idle;
                                moveFrame = 0;
                                basicAttackState = 0;
                                maxAttackCooldown = 180;
                                attackCooldown = maxAttackCooldown;
                            }
                            else
                            {
                                PlaySound("robatto_kick");
                            }
                        }
                    }
                    break;
                case AttackState.flyingKick:
                case AttackState.flyingKickHop:
                    FlyingKickAttack();
                    break;
                case AttackState.grab:
                case AttackState.grabDive:
                    Grab();
                    break;
                case AttackState.jumpThrow:
                    JumpThrowAttack();
                    break;
                // The abyss attack rises, spams from above while untouchable, then returns. The
                // first phase runs with abyssSpamCount already at 1, because Move counts the phase
                // before starting it.
                case AttackState.abyssSpam:
                    switch (abyssSpamState)
                    {
                        case AbyssSpamState.jumping:
                            // The first frames show the crouch. After that, the sprite spins and
                            // drifts backward at half moveSpeed, kept inside the map edges.
                            if (attackFrame < 1)
                            {
                                frameDelay--;
                                if (frameDelay <= 0)
                                {
                                    attackFrame = 1;
                                }
                            }
                            else
                            {
                                if (facingRight)
                                {
                                    jumpRotation += 22;
                                    if (jumpRotation >= 360)
                                    {
                                        jumpRotation = 0;
                                    }
                                }
                                else
                                {
                                    jumpRotation -= 22;
                                    if (jumpRotation <= 0)
                                    {
                                        jumpRotation = 360;
                                    }
                                }

                                if (facingRight)
                                {
                                    if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                                    {
                                        position.X -= moveSpeed / 2;
                                    }
                                }
                                else
                                {
                                    if (position.X <= currentMap.MapWidth - 6)
                                    {
                                        position.X += moveSpeed / 2;
                                    }
                                }
                            }
                            // Spamming starts once the boss is 400 pixels above the top of the
                            // map, out of view.
                            if (position.Y < CurrentMap.mapRec.Y - 400)
                            {
                                attackFrame = 0;
                                frameDelay = 5;
                                jumpRotation = 0;
                                abyssSpamState = AbyssSpamState.spamming;
                            }
                            break;
                        // Here frameDelay is used as a running frame counter. Resetting
                        // hangInAirTime every frame keeps ImplementGravity's 10-frame hang release
                        // from ever firing, so the boss stays parked above the screen while the
                        // gloves are updated.
                        case AbyssSpamState.spamming:
                            hangInAir = true;
                            hangInAirTime = 0;
                            frameDelay++;
                            bool done = true;
                            foreach (BoxingGlove g in abyssGloves)
                            {
                                g.Update();
                                if (!g.dead)
                                {
                                    done = false;
                                }
                            }
                            // The phase lasts 500 + 180 × abyssSpamCount frames, for example 680
                            // in the first phase and 1040 in the third. It then waits for every
                            // abyss glove to finish before returning.
                            if (frameDelay >= (500 + 180 * abyssSpamCount))
                            {
                                if (done)
                                {
                                    frameDelay = 5;
                                    attackFrame = 0;
                                    abyssSpamState = AbyssSpamState.returning;
                                    canBeHurt = true;
                                    // The boss reappears next to the player on the side toward the
                                    // middle of the map, and damage is turned back on for the
                                    // fall.
                                    if (player.PositionX > CurrentMap.MapWidth / 2)
                                    {
                                        PositionX = player.VitalRec.Center.X - rec.Width;
                                    }
                                    else
                                    {
                                        PositionX = player.VitalRec.Right;
                                    }
                                }
                            }
                            else
                            {
                                // Hall-pass spacing depends on the phase: every 35 frames in phase
                                // 1, 55 in phase 2 and 48 in phase 3. Gloves join in phase 2
                                // (every 80) and phase 3 (every 70).
                                if ((abyssSpamCount == 3 && frameDelay % 48 == 0) || (abyssSpamCount == 2 && frameDelay % 55 == 0) || (abyssSpamCount == 1 && frameDelay % 35 == 0) || (abyssSpamCount == 0 && frameDelay % 90 == 0))
                                {
                                    AbyssSpamHallPass();
                                }
                                if ((abyssSpamCount == 2 && frameDelay % 80 == 0) || (abyssSpamCount == 3 && frameDelay % 70 == 0))
                                {
                                    AbyssSpamGlove();
                                }
                            }
                            break;
                        // Falling back only spins the sprite. Gravity applies again in this
                        // sub-state, and ImplementGravity ends the attack on landing and resets
                        // the sub-state to jumping.
                        case AbyssSpamState.returning:
                            if (facingRight)
                            {
                                jumpRotation += 22;
                                if (jumpRotation >= 360)
                                {
                                    jumpRotation = 0;
                                }
                            }
                            else
                            {
                                jumpRotation -= 22;
                                if (jumpRotation <= 0)
                                {
                                    jumpRotation = 360;
                                }
                            }
                            break;
                    }
                    break;
                // The slam wind-up runs 16 steps of 5 frames. The camera shakes at step 10, and at
                // step 16 all six gloves are placed at fixed offsets around the boss, three facing
                // each way.
                case AttackState.glove:
                    if (attackFrame < 16)
                    {
                        frameDelay--;
                        if (frameDelay <= 0)
                        {
                            attackFrame++;
                            frameDelay = 5;
                            if (attackFrame == 10)
                            {
                                game.Camera.ShakeCamera(7, 12, false);
                                game.Camera.ZoomCameraDuringHits(10);
                            }
                            if (attackFrame == 16)
                            {
                                gloves[0].Set(new Vector2((rec.Center.X - 198), currentMap.mapRec.Y + 173), false, 0, false);
                                gloves[1].Set(new Vector2((rec.Center.X - 1068), currentMap.mapRec.Y + 172), false, 5, false);
                                gloves[2].Set(new Vector2((rec.Center.X - 667), currentMap.mapRec.Y + 172), false, 15, false);

                                gloves[3].Set(new Vector2((rec.Center.X - -445), currentMap.mapRec.Y + 173), true, 10, false);
                                gloves[4].Set(new Vector2((rec.Center.X - -161), currentMap.mapRec.Y + 178), true, 6, false);
                                gloves[5].Set(new Vector2((rec.Center.X - 509), currentMap.mapRec.Y + 176), true, 12, false);
                            }
                        }
                    }
                    else
                    {
                        // After the slam, the attack waits until every glove is dead. It then
                        // idles with a random cooldown from 600 up to but not including 1000.
                        bool allDead = true;
                        foreach (BoxingGlove g in gloves)
                        {
                            g.Update();
                            if (!g.dead)
                            {
                                allDead = false;
                            }
                        }

                        if (allDead)
                        {
                            attackState = AttackState.none;
                            movementState = Movestate.idle;
                            moveFrame = 0;
                            attackFrame = 0;
                            frameDelay = 5;
                            gloveCooldown = Game1.randomNumberGen.Next(minGloveCooldown, maxGloveCooldown);
                        }
                    }
                    break;
                // The spin on getting up hits all around the body with a 400 by 160 box. Knockback
                // pushes the player away from whichever side they are on, not by facing.
                case AttackState.gettingUp:
                    Vector2 kv = new Vector2();
                    attackRec = new Rectangle(VitalRec.Center.X - 225, VitalRecY + 60, 400, 160);
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        kv = new Vector2(-35, -8);
                    }
                    else
                    {
                        kv = new Vector2(35, -8);
                    }
                    frameDelay--;
                    if (player.CheckIfHit(attackRec) && player.InvincibleTime <= 0 && attackFrame > 1)
                    {
                        player.TakeDamage(recoverDamage, level);
                        player.KnockPlayerBack(kv, 45);
                        hitPauseTimer = basicAttackState;
                        player.HitPauseTimer = basicAttackState;
                        game.Camera.ShakeCamera(basicAttackState, basicAttackState, false);
                        Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0);
                    }

                    if (frameDelay <= 0)
                    {
                        frameDelay = 5 - poweredUpFrameReducer;
                        attackFrame++;
                        // The spin ends after frame 4 and restarts the full flinch cooldown, so
                        // the boss cannot be flinched again right after getting up.
                        if (attackFrame > 4)
                        {
                            attackFrame = 0;
                            basicAttackState = 0;
                            movementState = Movestate.idle;
                            moveFrame = 0;
                            flinchCooldown = maxFlinchCooldown;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// A window of vulnerability opens on the first hit after the flinch cooldown, unless a
        /// glove slam is running. Damage applies only while canBeHurt is set and the player is not
        /// being held. Hits inside the window also flinch the boss, except when it is down, getting
        /// up, hopping, retreating or slamming.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if (flinchCooldown <= 0 && vulnerableTime <= 0 && attackState != AttackState.glove)
            {
                vulnerableTime = maxVulnerableTime;
            }

            if (canBeHurt && !player.heldByEnemy)
            {
                ShakeHealthBar();
                // CalculateDamage reduces the raw damage; the result is raised to at least 1, so
                // every hit lowers health or shield.
                damage = CalculateDamage(damage, 250);
                if (damage <= 0)
                {
                    damage = 1;
                }
                // While any shield remains, the whole hit goes to the shield and none reaches
                // health. A hit can drive the shield below zero.
                if (shield <= 0)
                {
                    health -= damage;
                }
                else
                {
                    shield -= damage;
                }
                hasBeenHit = true;

                // An effective hit cancels the current move, applies the knockback, holds the
                // flinch pose for 40 frames and counts toward the retreat threshold in
                // UpdateCooldowns.
                if (vulnerableTime > 0 && movementState != Movestate.knockedDown && attackState != AttackState.gettingUp && attackState != AttackState.flyingKickHop && movementState != Movestate.retreating && attackState != AttackState.glove)
                {
                    PlaySound("robatto_take_hit_effective");
                    FacePlayer();
                    CancelAttackAndMovement();
                    KnockBack(kbvel);
                    knockbackTime = 20;
                    holdFlinchTimer = 40;
                    currentFlinchHits++;

                    flinchNum = Game1.randomNumberGen.Next(2);
                }
                else
                {
                    PlaySound("robatto_take_hit_soft");
                }

                // A strong upward knockback makes the boss hang when its vertical speed nears
                // zero. Resetting the hang time on every hit in the air restarts that hang, which
                // keeps it floating while it is being juggled.
                if (kbvel.Y < -10)
                {
                    hangInAir = true;
                }

                if (hangInAir)
                {
                    hangInAirTime = 0;
                }
                AddDamageNum(damage, collision, crit);
            }
        }

        /// <summary>
        /// Interrupts whatever the boss is doing. Airborne moves (flying kick, dive, jump throw)
        /// become flinchFalling with their cooldowns set, which ImplementGravity turns into a
        /// knockdown on landing. Every other case ends in idle with damage re-enabled.
        /// </summary>
        public void CancelAttackAndMovement()
        {
            if (movementState == Movestate.attacking)
            {
                switch (attackState)
                {
                    // Cancelling the basic combo restarts it from the punch and sets twice the
                    // current maximum cooldown: 60 before the first finished combo, 360 after.
                    case AttackState.basic:
                        basicAttackState = 0;
                        attackCooldown = maxAttackCooldown * 2;
                        break;
                    case AttackState.grab:
                        grabState = GrabState.windup;
                        break;
                    case AttackState.flyingKick:
                        flyingKickDistance = 0;
                        flyingKickCooldown = maxFlyingKickCooldown;
                        velocity = Vector2.Zero;
                        attackState = AttackState.none;
                        hangInAir = false;
                        hangInAirTime = 0;
                        movementState = Movestate.flinchFalling;
                        break;
                    case AttackState.grabDive:
                        grabCooldown = maxGrabCooldown;
                        grabState = GrabState.windup;
                        rollDistance = 0;
                        velocity = Vector2.Zero;
                        attackState = AttackState.none;
                        hangInAir = false;
                        hangInAirTime = 0;
                        movementState = Movestate.flinchFalling;
                        break;
                    case AttackState.jumpThrow:
                        jumpThrowCooldown = maxJumpThrowCooldown;
                        velocity = Vector2.Zero;
                        attackState = AttackState.none;
                        hangInAir = false;
                        hangInAirTime = 0;
                        movementState = Movestate.flinchFalling;
                        break;
                }
                StopSound();
            }

            // flinchFalling survives the reset so the landing code can still see it. Every other
            // state falls back to idle.
            if (movementState != Movestate.flinchFalling)
            {
                movementState = Movestate.idle;
            }
            canBeHurt = true;
            attackFrame = 0;
            moveFrame = 0;
            frameDelay = 5 - poweredUpFrameReducer;
            attackState = AttackState.none;
            intentions = Intentions.none;
        }

        /// <summary>
        /// Returns true once per crossing of 80%, 55% and 30% health in ch5, based on how many
        /// phases have already started. For example, at 50% health with one phase done, the first
        /// check fails because the count is not below 1, and the second passes (0.5 &lt; 0.55 and 1
        /// &lt; 2).
        /// </summary>
        public bool CheckAbyssSpamActivation()
        {
            if (fightState == FightState.ch5)
            {
                float healthLeft = (float)health / (float)MaxHealth;

                if (healthLeft < 0.8f && abyssSpamCount < 1)
                {
                    return true;
                }
                else if (healthLeft < 0.55f && abyssSpamCount < 2)
                {
                    return true;
                }
                else if (healthLeft < 0.3f && abyssSpamCount < 3)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The per-frame state machine. It handles falling off the map, dying and stuns first, then
        /// the airborne and knocked-down states, then flinch holds and retreat, and finally either
        /// picks and starts an intention or advances the running attack.
        /// </summary>
        public override void Move(int mapWidth)
        {
            // horizontalDistanceToPlayer is the Distance of two points at y = 0, which equals the
            // absolute difference of the center X values.
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));

            // Falling below y 1000 resets the boss to (1000, 100) in a jump, so it drops back onto
            // the arena with every attack cleared.
            if (position.Y > 1000)
            {
                velocity = Vector2.Zero;
                position.X = 1000;
                PositionY = 100;
                attackFrame = 0;
                moveFrame = 0;
                frameDelay = 5 - poweredUpFrameReducer;
                attackState = AttackState.none;
                intentions = Intentions.none;
                movementState = Movestate.jumping;
            }

            if (movementState == Movestate.dying)
            {
                Die();
            }
            else if (isStunned)
            {
                VelocityX = 0;
            }
            else
            {
                // Jumps and cutscene falls spin 22 degrees per frame. A normal jump also moves
                // moveSpeed toward the facing, inside the map edges, until ImplementGravity lands
                // it.
                if (movementState == Movestate.jumping)
                {
                    if (moveFrame < 1)
                    {
                        frameDelay--;
                        if (frameDelay <= 0)
                        {
                            moveFrame = 1;
                        }
                    }
                    else
                    {
                        if (facingRight)
                        {
                            jumpRotation += 22;
                            if (jumpRotation >= 360)
                            {
                                jumpRotation = 0;
                            }
                        }
                        else
                        {
                            jumpRotation -= 22;
                            if (jumpRotation <= 0)
                            {
                                jumpRotation = 360;
                            }
                        }
                    }

                    if (!facingRight)
                    {
                        if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                        {
                            position.X -= moveSpeed;
                        }
                    }
                    else
                    {
                        if (position.X <= mapWidth - 6)
                        {
                            position.X += moveSpeed;
                        }
                    }
                }
                else if (movementState == Movestate.cutsceneFall)
                {
                    moveFrame = 1;
                    if (facingRight)
                    {
                        jumpRotation += 22;
                        if (jumpRotation >= 360)
                        {
                            jumpRotation = 0;
                        }
                    }
                    else
                    {
                        jumpRotation -= 22;
                        if (jumpRotation <= 0)
                        {
                            jumpRotation = 360;
                        }
                    }
                }
                else if (movementState != Movestate.flinchFalling)
                {
                    // While knocked down, the boss cannot be knocked back, and after 120 frames it
                    // rises into the gettingUp attack. A flinchFalling boss is left to gravity
                    // until it lands.
                    if (movementState == Movestate.knockedDown)
                    {
                        canBeKnockbacked = false;
                        knockedDownTimer++;
                        if (knockedDownTimer >= maxKnockedDownTimer)
                        {
                            canBeKnockbacked = true;
                            knockedDownTimer = 0;
                            movementState = Movestate.attacking;
                            attackState = AttackState.gettingUp;
                            PlaySound("robatto_tornado");
                            moveFrame = 0;
                            hitPauseTimer = 0;
                            attackFrame = 0;
                        }
                    }
                    else if (!knockedBack && holdFlinchTimer > 0)
                    {
                        movementState = Movestate.flinching;
                    }
                    else
                    {
                        if (intentions == Intentions.retreat || movementState == Movestate.retreating)
                        {
                            Retreat();
                        }
                        else
                        {
                            if (!knockedBack && movementState != Movestate.attacking)
                            {
                                if (movementState == Movestate.idle && intentions == Intentions.none)
                                {
                                    // Picking is a loop. Each attempt draws 0 to 4 (0 to 5 in ch5
                                    // below 80% health) and accepts the move if its cooldown is
                                    // ready. Outside ch5 a failed draw ends the loop with a fresh
                                    // idle pause. In ch5 the loop keeps drawing until a 4 comes up
                                    // or five attempts have been made.
                                    if (idleTime <= 0)
                                    {
                                        int attempts = 0;
                                        do
                                        {
                                            attempts++;

                                            int num = 0;
                                            if (fightState == FightState.ch5 && health < MaxHealth * 0.8f)
                                            {
                                                num = Game1.randomNumberGen.Next(6);
                                            }
                                            else
                                            {
                                                num = Game1.randomNumberGen.Next(5);
                                            }

                                            if (timeAfterIntentionsPicked >= maxTimeAfterIntentionsPicked)
                                            {
                                                if (fightState == FightState.ch5 && health < MaxHealth * 0.8f)
                                                {
                                                    num = Game1.randomNumberGen.Next(6);
                                                }
                                                else
                                                {
                                                    num = Game1.randomNumberGen.Next(5);
                                                }

                                                timeAfterIntentionsPicked = 0;
                                            }
                                            // A player ducking within 300 pixels cuts the
                                            // jump-throw cooldown by half its maximum (or, in ch5,
                                            // the throw or glove cooldown at random). If that
                                            // brings it to zero or below, the draw is forced to
                                            // that move.
                                            if (horizontalDistanceToPlayer < 300 && player.Ducking)
                                            {
                                                if (fightState == FightState.ch5)
                                                {
                                                    if (Game1.randomNumberGen.Next(2) == 0)
                                                    {
                                                        jumpThrowCooldown -= maxJumpThrowCooldown / 2;
                                                        if (jumpThrowCooldown <= 0)
                                                        {
                                                            num = 3;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        gloveCooldown -= maxGloveCooldown / 2;
                                                        if (gloveCooldown <= 0)
                                                        {
                                                            num = 5;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    jumpThrowCooldown -= maxJumpThrowCooldown / 2;
                                                    if (jumpThrowCooldown <= 0)
                                                    {
                                                        num = 3;
                                                    }
                                                }
                                            }

                                            if (num == 0 && attackCooldown <= 0)
                                            {
                                                intentions = Intentions.basic;
                                            }
                                            else if (num == 1 && flyingKickCooldown <= 0)
                                            {
                                                intentions = Intentions.flyingKick;
                                            }
                                            else if (num == 2 && grabCooldown <= 0)
                                            {
                                                timeTryingToGrab = 0;
                                                intentions = Intentions.grab;
                                            }
                                            else if (num == 3 && jumpThrowCooldown <= 0)
                                            {
                                                intentions = Intentions.jumpThrow;
                                            }
                                            else if (num == 5 && gloveCooldown <= 0 && horizontalDistanceToPlayer < 750)
                                            {
                                                intentions = Intentions.glove;
                                            }
                                            else if (!poweredUp || (poweredUp && (num == 4 || attempts >= 5)))
                                            {
                                                intentions = Intentions.none;
                                                idleTime = maxIdleTime;
                                            }
                                        } while (intentions == Intentions.none && idleTime <= 0);

                                        // An abyss phase overrides whatever was just picked. The
                                        // count goes up here, before StartAbyssAttack, which sets
                                        // the spawn rates of that phase.
                                        if (CheckAbyssSpamActivation())
                                        {
                                            abyssSpamCount++;
                                            intentions = Intentions.abyssSpam;
                                        }
                                    }
                                    else
                                    {
                                        // idleTime also counts down in UpdateCooldowns, so while
                                        // idle it drops by two per frame. Whenever it is a
                                        // multiple of 60 here, the boss faces the player and takes
                                        // an idle pose different from the last one.
                                        idleTime--;
                                        if (idleTime % 60 == 0)
                                        {
                                            do
                                            {
                                                FacePlayer();
                                                PlaySound("robatt_change_pose");
                                                staticNum = Game1.randomNumberGen.Next(4);
                                            } while (staticNum == lastStatic);
                                            lastStatic = staticNum;
                                        }
                                        if (idleTime <= 0)
                                        {
                                            idleCooldown = maxIdleCooldown;
                                        }
                                    }
                                }

                                switch (intentions)
                                {
                                    // A basic intention walks or jumps in until within meleeRange,
                                    // and then punches as soon as the attack cooldown allows.
                                    case Intentions.basic:
                                        if (horizontalDistanceToPlayer > meleeRange)
                                        {
                                            MoveTowardPlayer(mapWidth);
                                        }
                                        else
                                        {
                                            if (attackCooldown <= 0)
                                            {
                                                FacePlayer();
                                                PlaySound("robatto_punch");

                                                movementState = Movestate.attacking;
                                                attackState = AttackState.basic;
                                                attackFrame = 0;
                                                frameDelay = 5 - poweredUpFrameReducer;
                                                intentions = Intentions.none;
                                            }
                                        }
                                        break;
                                    case Intentions.glove:
                                        movementState = Movestate.attacking;
                                        attackState = AttackState.glove;
                                        frameDelay = 5;
                                        intentions = Intentions.none;
                                        PlaySound("robatto_glove_attack");
                                        break;
                                    case Intentions.abyssSpam:
                                        StartAbyssAttack();
                                        break;
                                    // Within 800 pixels the kick starts with a backward hop for
                                    // room. Landing from the hop launches the kick. Farther away,
                                    // the kick starts at once.
                                    case Intentions.flyingKick:
                                        FacePlayer();
                                        movementState = Movestate.attacking;
                                        frameDelay = 5 - poweredUpFrameReducer;
                                        attackFrame = 0;
                                        intentions = Intentions.none;
                                        if (distanceFromPlayer < 800)
                                        {
                                            attackState = AttackState.flyingKickHop;
                                            velocity = new Vector2(0, -10);
                                            PlaySound("robatto_retreat");
                                        }
                                        else
                                        {
                                            StartFlyingKickAfterHop();
                                        }
                                        break;
                                    case Intentions.jumpThrow:
                                        StartJumpThrowAttack();
                                        break;
                                    case Intentions.grab:
                                        // Walk in when the player is beyond dive range, or in the
                                        // 250 to 540 band for fewer than 70 frames.
                                        // MoveTowardPlayer never jumps during a grab intention, so
                                        // the approach stays on the ground.
                                        if (horizontalDistanceToPlayer > grabDiveRange || (horizontalDistanceToPlayer > grabRange && horizontalDistanceToPlayer < minGrabDiveRange && timeTryingToGrab < 70))
                                        {
                                            timeTryingToGrab++;
                                            MoveTowardPlayer(mapWidth);
                                        }
                                        else if ((horizontalDistanceToPlayer >= minGrabDiveRange && horizontalDistanceToPlayer <= grabDiveRange) || (horizontalDistanceToPlayer < grabDiveRange && timeTryingToGrab >= 70))
                                        {
                                            FacePlayer();
                                            movementState = Movestate.attacking;
                                            attackState = AttackState.grabDive;
                                            attackFrame = 0;
                                            frameDelay = 5 - poweredUpFrameReducer;
                                            intentions = Intentions.none;
                                            timeTryingToGrab = 0;
                                            PlaySound("robatto_dive");
                                        }
                                        else if (horizontalDistanceToPlayer <= grabRange)
                                        {
                                            PlaySound("robatto_grab");
                                            FacePlayer();
                                            movementState = Movestate.attacking;
                                            attackState = AttackState.grab;
                                            attackFrame = 0;
                                            frameDelay = 5 - poweredUpFrameReducer;
                                            intentions = Intentions.none;
                                            timeTryingToGrab = 0;
                                        }
                                        break;
                                }
                            }
                            else if (movementState == Movestate.attacking)
                            {
                                Attack();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The chase jump: it launches up at 24 and restarts the 250-frame jump cooldown. Move's
        /// jumping branch carries it forward until landing.
        /// </summary>
        public void StartJump()
        {
            movementState = Movestate.jumping;
            velocity = new Vector2(0, -24);
            jumpCooldown = maxjumpCooldown;
            moveFrame = 0;
            frameDelay = 5;
            jumpRotation = 0;
            PlaySound("robatto_jump");
        }

        /// <summary>
        /// Jumps toward the player if the jump cooldown is ready and the intention is not a grab.
        /// Otherwise it walks toward the player at moveSpeed with a ten-frame run cycle, playing
        /// footsteps on frames 4 and 9 using the platform's surface type.
        /// </summary>
        public void MoveTowardPlayer(int mapWidth)
        {
            if (jumpCooldown <= 0 && intentions != Intentions.grab)
            {
                FacePlayer();
                StartJump();
            }
            else
            {
                if (movementState != Movestate.jumping)
                {
                    movementState = Movestate.moving;
                }
                if (!currentlyInMoveState)
                {
                    moveFrame = 0;
                }
                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    if (moveFrame == 4 || moveFrame == 9)
                    {
                        if (currentPlat != null)
                        {
                            Sound.WwiseSetSwitch(soundObject, "Surface_Types", currentPlat.type.ToString());
                            PlaySound("movement_footstep");
                        }
                    }
                    frameDelay = 5 - poweredUpFrameReducer;
                }
                if (moveFrame > 9)
                {
                    moveFrame = 0;
                }

                // The walk direction comes from the two vital rectangle centers. The left bound
                // lets the sprite box start off screen by its padding, and the right bound stops
                // once position.X reaches MapWidth minus 6.
                if (player.VitalRec.Center.X < vitalRec.Center.X)
                {
                    facingRight = false;
                    if (position.X + rectanglePaddingLeftRight - 20 >= 6)
                    {
                        position.X -= moveSpeed;
                    }
                }
                else
                {
                    facingRight = true;
                    if (position.X <= mapWidth - 6)
                    {
                        position.X += moveSpeed;
                    }
                }
                moveTimer--;
                currentlyInMoveState = true;
            }
        }

        /// <summary>
        /// Applies gravity, moves by velocity, and resolves collisions with every existing
        /// platform. It also finishes many moves on landing, so changes to attack states must keep
        /// this landing chain in step.
        /// </summary>
        public override void ImplementGravity()
        {
            // While hanging, a vertical speed under 1 is held at zero for 10 frames, then the hang
            // ends. Callers that keep hangInAirTime low extend the hang.
            if (VelocityY < 1 && VelocityY > -1 && hangInAir)
            {
                hangInAirTime++;
                VelocityY = 0;
                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }
            else if (!(attackState == AttackState.abyssSpam && abyssSpamState == AbyssSpamState.jumping) && movementState != Movestate.cutsceneSpam)
            {
                velocity.Y += 0.8f;
            }

            if (velocity.Y > 20)
            {
                velocity.Y = 20;
            }

            position += velocity;

            // Probes are built after the move. The bottom probe is a 20-pixel strip at the feet
            // with the hurtbox's width, the side probes are 25 pixels wide beside it, and the top
            // probe is a 10-pixel strip on the head.
            Rectangle bottomRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 - distanceFromBottomRecToFeet, vitalRec.Width, 20);
            Rectangle bottomRecCopy = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20 - distanceFromBottomRecToFeet, vitalRec.Width, 20);
            Rectangle topRec = new Rectangle(vitalRec.X + 5, vitalRec.Y, vitalRec.Width - 5, 10);
            Rectangle rightRec = new Rectangle(vitalRec.X + vitalRec.Width, vitalRec.Y + 5, 25, vitalRec.Height + 35);
            Rectangle leftRec = new Rectangle(vitalRec.X - 25, vitalRec.Y + 5, 25, vitalRec.Height + 35);

            // currentPlat is cleared every frame and set again only on a landing. A null value
            // means airborne for the death, retreat, knockback and landing-sound checks.
            currentPlat = null;

            for (int i = 0; i < currentMap.Platforms.Count; i++)
            {
                Platform plat = currentMap.Platforms[i];
                if (plat.Exists)
                {
                    // A platform moving up has its top strip stretched upward by its speed, and
                    // one moving down has its bottom strip stretched downward, so fast platforms
                    // are not missed between frames.
                    Rectangle topPlat = new Rectangle(plat.Rec.X, plat.Rec.Y - (plat.Velocity.Y < 0 ? (int)Math.Abs(plat.Velocity.Y) : 0), plat.Rec.Width, (20 + (plat.Velocity.Y < 0 ? (int)Math.Abs(plat.Velocity.Y) : 0)));
                    Rectangle leftPlat = new Rectangle(plat.Rec.X, plat.Rec.Y + 5, 20, (plat.Rec.Height - 3));
                    Rectangle rightPlat = new Rectangle(plat.Rec.X + plat.Rec.Width - 20, plat.Rec.Y + 5, 20, (plat.Rec.Height - 3));
                    Rectangle botPlat = new Rectangle(plat.Rec.X + 5, plat.Rec.Y + plat.Rec.Height - 10, plat.Rec.Width - 5, (10 + (plat.Velocity.Y > 0 ? (int)plat.Velocity.Y : 0)));

                    // During knockback, a probe as wide as the current horizontal speed looks
                    // ahead. If it meets a wall, the boss is pushed back by 2.25 times its speed
                    // and the knockback ends.
                    if (knockedBack)
                    {
                        Rectangle newKbRect;
                        if (VelocityX >= 0)
                        {
                            newKbRect = new Rectangle(rightRec.X, rightRec.Y, (int)(Math.Abs((int)velocity.X)), rightRec.Height);
                            if (newKbRect.Intersects(leftPlat))
                            {
                                PositionX -= VelocityX * 2.25f;
                                knockedBack = false;
                                VelocityX = 0;
                            }
                        }
                        else
                        {
                            newKbRect = new Rectangle(leftRec.X - (int)Math.Abs(VelocityX), leftRec.Y, (int)Math.Abs((int)velocity.X), leftRec.Height);
                            if (newKbRect.Intersects(rightPlat))
                            {
                                PositionX += Math.Abs(VelocityX) * 2.25f;
                                knockedBack = false;
                                VelocityX = 0;
                            }
                        }
                    }

                    // Side contact with an impassable platform pushes the boss back out by
                    // moveSpeed and removes any speed into the wall.
                    if (rightRec.Intersects(leftPlat) || leftRec.Intersects(rightPlat))
                    {
                        if (!plat.Passable)
                        {
                            if (rightRec.Intersects(leftPlat))
                            {
                                position.X -= moveSpeed;
                                if (VelocityX > 0)
                                {
                                    PositionX -= (int)VelocityX;
                                    velocity.X = 0;
                                }
                            }
                            if (leftRec.Intersects(rightPlat))
                            {
                                position.X += moveSpeed;
                                if (VelocityX < 0)
                                {
                                    PositionX += (int)Math.Abs(VelocityX);
                                    velocity.X = 0;
                                }
                            }
                        }
                    }
                    // The third test stretches the bottom probe downward by the falling speed, so
                    // a fast fall still lands on a thin platform top instead of passing through
                    // it.
                    if (bottomRec.Intersects(topPlat) && !knockedBack || bottomRecCopy.Intersects(topPlat) && knockedBack || new Rectangle(bottomRec.X, bottomRec.Y, bottomRec.Width, (int)velocity.Y).Intersects(topPlat))
                    {
                        // Landing needs downward speed and a platform whose top is below y -100.
                        // The boss snaps onto the top, and then the first matching state gets its
                        // landing action.
                        if (velocity.Y > 0 && topPlat.Y > -100)
                        {
                            currentPlat = plat;
                            position.Y = currentMap.Platforms[i].Rec.Y - rec.Height + distanceFromBottomRecToFeet;
                            velocity.Y = 0;

                            // A boss knocked out of an air attack lands knocked down; Move then
                            // holds it there for 120 frames.
                            if (movementState == Movestate.flinchFalling)
                            {
                                movementState = Movestate.knockedDown;
                                frameDelay = 5 - poweredUpFrameReducer;
                                moveFrame = 0;
                                knockbackTime = 0;
                                PlaySound("robatto_collapse");
                            }
                            else if (attackState == AttackState.flyingKick)
                            {
                                attackState = AttackState.none;
                                movementState = Movestate.idle;
                                idleTime = maxIdleTime;
                                PlayLandingSound();
                                flyingKickDistance = 0;
                            }
                            else if (movementState == Movestate.jumping || movementState == Movestate.cutsceneFall)
                            {
                                PlayLandingSound();
                                if (movementState == Movestate.cutsceneFall)
                                {
                                    staticNum = 2;
                                    idleTime = 60;
                                }
                                movementState = Movestate.idle;
                            }
                            else if (movementState == Movestate.retreating)
                            {
                                movementState = Movestate.idle;
                                PlayLandingSound();
                                idleTime = maxIdleTime;
                                velocity.X = 0;
                            }
                            else if (attackState == AttackState.flyingKickHop)
                            {
                                PlayLandingSound();
                                StartFlyingKickAfterHop();
                                velocity.X = 0;
                            }
                            else if (grabState == GrabState.grab && attackState == AttackState.grabDive)
                            {
                                PlaySound("robatto_roll");
                                grabState = GrabState.roll;
                                attackFrame = 0;
                                frameDelay = 5 - poweredUpFrameReducer;
                            }
                            else if (attackState == AttackState.jumpThrow)
                            {
                                jumpThrowCooldown = maxJumpThrowCooldown;
                                attackState = AttackState.none;
                                movementState = Movestate.idle;
                                flyingKickDistance = 0;
                                PlayLandingSound();
                            }
                            else if (attackState == AttackState.abyssSpam && abyssSpamState == AbyssSpamState.returning)
                            {
                                attackState = AttackState.none;
                                movementState = Movestate.idle;
                                abyssSpamState = AbyssSpamState.jumping;
                                PlayLandingSound();
                                jumpRotation = 0;
                            }

                            // Knockback ends on landing only once horizontal speed is zero.
                            if (knockedBack)
                            {
                                moveTimer = 0;
                                currentlyInMoveState = false;
                            }
                            if (velocity.X == 0)
                            {
                                knockedBack = false;
                            }
                        }
                    }
                    // Hitting the underside of an impassable platform while rising replaces the
                    // upward speed with 0.8 downward, so the boss starts to fall.
                    if (topRec.Intersects(botPlat) || (VelocityY < 0 && new Rectangle(topRec.X, topRec.Y - (int)Math.Abs(VelocityY), topRec.Width, (int)Math.Abs(VelocityY) + topRec.Height).Intersects(botPlat)))
                    {
                        if (velocity.Y < 0 && !plat.Passable && botPlat.Y > -100)
                        {
                            velocity.Y = 0;
                            VelocityY = 0.8f;
                        }
                    }
                }
            }

            // Keeps the feet on the platform. For example, with the standing hurtbox 260 pixels
            // into rec and a platform starting at X 0, position.X is held at -260 or more, and the
            // matching limit applies on the right.
            if (currentPlat != null)
            {
                if (position.X + Math.Abs(rec.X - bottomRec.X) < currentPlat.Rec.X)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X - Math.Abs(rec.X - bottomRec.X);
                }
                if (position.X + Math.Abs(rec.X - bottomRec.X) + bottomRec.Width > currentPlat.Rec.X + currentPlat.Rec.Width)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X + currentPlat.Rec.Width - bottomRec.Width - Math.Abs(rec.X - bottomRec.X);
                }
            }
        }

        /// <summary>
        /// Sets the surface-type switch from the current platform before playing the landing sound.
        /// It plays nothing while airborne.
        /// </summary>
        public void PlayLandingSound()
        {
            if (currentPlat != null)
            {
                Sound.WwiseSetSwitch(soundObject, "Surface_Types", currentPlat.type.ToString());
                PlaySound("movement_land");
            }
        }

        /// <summary>
        /// Stuns are refused while knocked down, while holding the player, and during the immunity
        /// that follows a stun.
        /// </summary>
        public override bool CheckCanBeStunned()
        {
            if (movementState == Movestate.knockedDown || grabState == GrabState.holdingDaryl || stunImmunityCooldown > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a texture key from the current states and draws it three ways: rotated about the
        /// sprite center for spins, bottom-centered for ch5's differently sized frames, and
        /// stretched to rec otherwise. It then draws the stuck hall passes and, in ch5, both glove
        /// pools.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            SpriteEffects effect = SpriteEffects.None;
            if (!facingRight)
            {
                effect = SpriteEffects.FlipHorizontally;
            }

            string texKey = "Static0";
            int offY = 0;

            // flinchFalling keeps "knock down0" because no later branch matches it, unless a
            // flinch, stun or knockback overrides it.
            if (movementState == Movestate.flinchFalling)
            {
                texKey = "knock down0";
            }
            // Flinch, stun and knockback take priority over every other pose, including attacks.
            if (movementState == Movestate.flinching || isStunned || knockedBack)
            {
                texKey = "flinch" + (flinchNum + 1);
            }
            else if (movementState == Movestate.dying)
            {
                if (fightState == FightState.ch5)
                {
                    texKey = "death" + moveFrame;
                }
                else
                {
                    texKey = "collapse" + moveFrame;
                }
            }
            else
            {
                if (movementState == Movestate.idle)
                {
                    texKey = "Static" + staticNum;
                }
                else if (movementState == Movestate.jumping || movementState == Movestate.cutsceneFall)
                {
                    texKey = "Jump" + moveFrame;
                }
                else if (movementState == Movestate.retreating)
                {
                    texKey = "backwards hop";
                }
                else if (movementState == Movestate.moving)
                {
                    texKey = "Run" + moveFrame;
                }
                else if (movementState == Movestate.knockedDown)
                {
                    texKey = "knock down1";
                }
                else if (movementState == Movestate.attacking)
                {
                    if (attackState == AttackState.basic)
                    {
                        if (basicAttackState == 0)
                        {
                            texKey = "punch" + attackFrame;
                        }
                        else
                        {
                            texKey = "Kick" + attackFrame;
                        }
                    }
                    else if (attackState == AttackState.flyingKickHop)
                    {
                        texKey = "backwards hop";
                    }
                    else if (attackState == AttackState.glove)
                    {
                        texKey = "boxingGlove" + attackFrame;
                    }
                    else if (attackState == AttackState.flyingKick)
                    {
                        texKey = "air kick";
                    }
                    else if (attackState == AttackState.gettingUp)
                    {
                        texKey = "recovery" + attackFrame;
                    }
                    else if (attackState == AttackState.jumpThrow)
                    {
                        if (hangInAirTime <= 0)
                        {
                            texKey = "Jump1";
                        }
                        else
                        {
                            texKey = "airthrow" + attackFrame;
                        }
                    }
                    else if (attackState == AttackState.grab || attackState == AttackState.grabDive)
                    {
                        if (grabState == GrabState.windup)
                        {
                            if (attackState == AttackState.grab)
                            {
                                texKey = "grab" + attackFrame;
                            }
                            else
                            {
                                texKey = "Dive" + attackFrame;
                            }
                        }
                        else if (grabState == GrabState.grab)
                        {
                            if (attackState == AttackState.grab)
                            {
                                texKey = "grab" + attackFrame;
                            }
                            else
                            {
                                // During a dive that has caught the player, a frame of the
                                // player's own sheet is drawn ahead of the boss so the player
                                // appears carried; it is drawn before the boss sprite.
                                if (grabbedDarylInDive)
                                {
                                    if (facingRight)
                                    {
                                        s.Draw(player.PlayerSheet, new Rectangle(rec.X + 200 + 162, rec.Y + 120 + 15, 205, 263), new Rectangle(3511, 0, 205, 263), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                                    }
                                    else
                                    {
                                        s.Draw(player.PlayerSheet, new Rectangle(rec.X - 120 + 162, rec.Y + 120 + 15, 205, 263), new Rectangle(3511, 0, 205, 263), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                                    }
                                }
                                texKey = "Dive2";
                            }
                        }
                        else if (grabState == GrabState.roll)
                        {
                            texKey = "roll" + attackFrame;
                        }
                        else if (grabState == GrabState.holdingDaryl)
                        {
                            // The ch5 slam frames are drawn 30 pixels lower than the other ch5
                            // frames.
                            if (fightState == FightState.ch5)
                            {
                                offY = 30;
                                texKey = "groundSlap" + attackFrame;
                            }
                            else
                            {
                                texKey = "strangle" + attackFrame;
                            }
                        }
                    }
                    else if (attackState == AttackState.abyssSpam)
                    {
                        switch (abyssSpamState)
                        {
                            case AbyssSpamState.jumping:
                                if (attackFrame == 1)
                                {
                                    texKey = "Jump" + attackFrame;
                                }
                                else
                                {
                                    texKey = "backwards hop";
                                }
                                break;
                            case AbyssSpamState.spamming:
                                texKey = "Jump1";
                                break;
                            case AbyssSpamState.returning:
                                texKey = "Jump1";
                                break;
                        }
                    }
                }
            }

            // These airborne states use rotation; jumpRotation is in degrees and converted to
            // radians here.
            if (movementState == Movestate.jumping || movementState == Movestate.cutsceneFall || (attackState == AttackState.jumpThrow && hangInAirTime <= 0) || (attackState == AttackState.abyssSpam && (abyssSpamState == AbyssSpamState.jumping || abyssSpamState == AbyssSpamState.returning)))
            {
                s.Draw(animationTextures[texKey], new Rectangle((int)rec.X + rec.Width / 2, (int)rec.Y + rec.Height / 2, rec.Width, rec.Height), null, Color.White, (jumpRotation) * (float)(Math.PI / 180), new Vector2(rec.Width / 2, rec.Height / 2), effect, 0f);
            }
            else if (fightState == FightState.ch5)
            {
                s.Draw(animationTextures[texKey], new Vector2(rec.Center.X, rec.Bottom + offY), null, Color.White, 0, new Vector2(animationTextures[texKey].Width / 2, animationTextures[texKey].Height), 1, effect, 0);
            }
            else
            {
                s.Draw(animationTextures[texKey], rec, null, Color.White, 0, Vector2.Zero, effect, 0);
            }

            for (int i = 0; i < hallPasses.Count; i++)
            {
                hallPasses[i].Draw(s);
            }

            if (fightState == FightState.ch5)
            {
                foreach (BoxingGlove g in gloves)
                {
                    g.Draw(s);
                }
                foreach (BoxingGlove g in abyssGloves)
                {
                    g.Draw(s);
                }
            }
        }
    }
}
