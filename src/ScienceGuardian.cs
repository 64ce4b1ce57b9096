/*
 * Runs a hovering boss that never walks. Each frame, Update lets the base class act and sets
 * whether the boss can be hurt from its movement state. Move then counts down the lightning and
 * bomb timers and hands control to Retreat or Teleport while one of those sequences is running.
 * TakeHit applies no damage; it starts a retreat teleport instead, and in chapter four it counts
 * dodges until eighteen of them switch the chapter to its closing cutscene. Teleport and Retreat
 * share teleportRec as a two-phase flag: an empty rectangle means "pick a destination", and a
 * filled one means "play frames and jump there". Lightning bolts and teleport after-images live in
 * private lists that Update prunes and Draw renders after the body.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class ScienceGuardian : Boss
    {
        private int invincibleTime = 0;
        private int maxInvincibleTime = 150;

        /// <summary>
        /// Chooses which sequence Move runs and which sprite set Draw uses; teleport and retreat
        /// also keep the boss unhittable through Update.
        /// </summary>
        public Movestate movementState;
        /// <summary>
        /// Frames left before staticNum is re-rolled to 1 or 2, which picks the idle animation
        /// variant Draw shows.
        /// </summary>
        private int idleTime = 0;
        private int maxIdleTime = 300;
        private int minIdleTime = 100;
        private int staticNum = 1;

        /// <summary>
        /// In cooldown the boss waits for lightningCooldown to reach zero; in chase it drops a bolt
        /// over the player every 50 frames until that same counter runs out.
        /// </summary>
        public LightningState lightningState;
        /// <summary>
        /// Bolts are owned here, not by the map: Update removes finished ones and Draw draws the
        /// rest.
        /// </summary>
        private List<ScienceLaser> lightning = new List<ScienceLaser>();
        /// <summary>
        /// All three lightning timers count frames; the constructor shortens the last two in
        /// chapter four.
        /// </summary>
        private int lightningCooldown = 0;
        private int maxlightningCooldown = 200;
        private int lightningChaseCooldown = 300;

        /// <summary>
        /// Re-rolled after each bomb; Random.Next excludes its upper bound, so the default gap is
        /// 125 to 174 frames.
        /// </summary>
        private int explosionCooldown = 0;
        private int minExplosionCooldown = 125;
        private int maxExplosionCooldown = 175;

        /// <summary>
        /// Counted only in chapter four, where 18 dodges end the fight.
        /// </summary>
        private int timesDodged = 0;

        /// <summary>
        /// Damage is copied into each bomb and bolt when it is created, so the chapter-four raise
        /// in the constructor must happen before anything spawns.
        /// </summary>
        int bombDamage = 450;
        int lightningDamage = 350;

        /// <summary>
        /// After-images left at the old spot when the boss jumps away.
        /// </summary>
        List<AnimationRemnants> teleportRemnants = new List<AnimationRemnants>();

        int maxAttackCooldown = 30;
        /// <summary>
        /// Height captured when a teleport or retreat starts; every sequence frame pins PositionY
        /// back to it so gravity cannot drag the boss during the animation.
        /// </summary>
        float attackPositionY;

        public enum LightningState
        {
            cooldown,
            random,
            chase,
        }

        public enum Movestate
        {
            idle,
            teleport,
            retreat,
        }
        bool movementLoopPlaying;

        /// <summary>
        /// teleportRec equal to an empty Rectangle means no destination has been chosen yet.
        /// </summary>
        Rectangle attackRec, teleportRec;
        /// <summary>
        /// The 602x828 draw rectangle with 266 px padding on each side leaves a narrower body, and
        /// the 173x202 vital rectangle is the hit region that Update repositions each frame.
        /// </summary>
        public ScienceGuardian(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur) : base(pos, type, g, ref play, cur)
        {
            health = 0;
            maxHealth = 18000;
            level = 18;
            experienceGiven = 0;

            rec = new Rectangle((int)position.X, (int)position.Y, 602, 828);
            currentlyInMoveState = false;
            tolerance = 100;
            vitalRec = new Rectangle((int)position.X, (int)position.Y, 173, 202);
            moveSpeed = 7;

            distanceFromBottomRecToFeet = 0;
            healthBarRec.Width = 0;
            drawHUDName = true;

            rectanglePaddingLeftRight = 266;
            canBeStunned = false;

            immuneToFire = true;
            immuneToPoison = true;

            // Chapter four makes every attack faster and harder: bombs come every 45 to 79 frames
            // instead of 125 to 174, and a lightning chase lasts 180 frames instead of 300.
            if (game.chapterState == Game1.ChapterState.chapterFour)
            {
                minExplosionCooldown = 45;
                maxExplosionCooldown = 80;

                bombDamage = 700;
                lightningDamage = 630;

                maxlightningCooldown = 120;
                lightningChaseCooldown = 180;
            }
        }

        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // This is recomputed every frame, so the canBeHurt = false set in TakeHit would last
            // only until the next Update, but by then movementState is retreat and keeps it false.
            if (movementState == Movestate.teleport || movementState == Movestate.retreat)
            {
                canBeHurt = false;
            }
            else
            {
                canBeHurt = true;
            }

            Move(currentMap.MapWidth);
            if (faceTexture == null)
            {
                faceTexture = game.EnemySpriteSheets["Karin Small"];
            }

            UpdateRectangles();
            // The vital region sits at offset 215, 320 inside the draw rectangle; this also
            // replaces the different offsets that CutsceneTeleport sets.
            vitalRec.X = rec.X + 215;
            vitalRec.Y = rec.Y + 320;

            // i-- after RemoveAt keeps the loop from skipping the element that slides into the
            // freed index.
            for (int i = 0; i < teleportRemnants.Count; i++)
            {
                teleportRemnants[i].Update();
                if (teleportRemnants[i].finished)
                {
                    teleportRemnants.RemoveAt(i);
                    i--;
                }
            }

            // Finished bolts are removed without a last update; all others advance one frame.
            for (int i = 0; i < lightning.Count; i++)
            {
                if (lightning[i].finished == true)
                {
                    lightning.RemoveAt(i);
                    i--;
                }
                else
                {
                    lightning[i].Update();
                }
            }
        }

        /// <summary>
        /// Called once per frame from Move. Example: in cooldown, the counter falls to 0 and a coin
        /// flip follows. Heads spawns 4 or 5 bolts and restarts the 200-frame wait. Tails sets
        /// chase with the counter at 300, and the chase check runs in the same call. Bolts then
        /// fall at 300, 250, …, 0, which is seven bolts, before cooldown resumes. In chapter four a
        /// 180-frame chase gives bolts at 150, 100, 50 and 0.
        /// </summary>
        public void SummonLightning()
        {
            // The counter keeps falling during a chase too; the chase timing below depends on it.
            lightningCooldown--;
            if (lightningCooldown <= 0 && lightningState == LightningState.cooldown)
            {
                int num = Game1.randomNumberGen.Next(0, 2);

                if (num == 0)
                {
                    int lightningAmount = Game1.randomNumberGen.Next(4, 6);
                    lightningCooldown = maxlightningCooldown;
                    lightningState = LightningState.cooldown;

                    for (int i = 0; i < lightningAmount; i++)
                    {
                        // In chapter four random bolts land from 550 px left of the player's vital
                        // area to 500 px past its right edge; otherwise they land anywhere on the
                        // map with a 200 px margin on each side.
                        if (game.chapterState == Game1.ChapterState.chapterFour)
                        {
                            lightning.Add(new ScienceLaser(Game1.randomNumberGen.Next(player.VitalRecX - 550, player.VitalRecX + player.VitalRecWidth + 500), currentMap.mapRec.Y, game, true, lightningDamage));
                        }
                        else
                        {
                            lightning.Add(new ScienceLaser(Game1.randomNumberGen.Next(currentMap.mapRec.X + 200, currentMap.mapRec.X + currentMap.mapRec.Width - 200), currentMap.mapRec.Y, game, true, lightningDamage));
                        }
                    }
                }

                else if (num == 1)
                {
                    lightningState = LightningState.chase;
                    lightningCooldown = lightningChaseCooldown;
                }
            }


            if (lightningState == LightningState.chase)
            {
                // Chase bolts fall between 50 px left of the player's vital area and its right
                // edge, so standing still means being hit.
                if (lightningCooldown % (50) == 0)
                {
                    lightning.Add(new ScienceLaser(Game1.randomNumberGen.Next(player.VitalRecX - 50, player.VitalRecX + player.VitalRecWidth), currentMap.mapRec.Y, game, false, lightningDamage));
                }
                if (lightningCooldown <= 0)
                {
                    lightningState = LightningState.cooldown;
                    lightningCooldown = maxlightningCooldown;
                }
            }
        }

        /// <summary>
        /// Bombs go into the map's projectile list, so the map owns and updates them. They spawn
        /// from 50 px inside the map's left edge to 300 px short of its right edge, and from 150 px
        /// below its top to 500 px above its bottom.
        /// </summary>
        public void SummonExplosions()
        {
            explosionCooldown--;
            if (explosionCooldown <= 0)
            {
                explosionCooldown = Game1.randomNumberGen.Next(minExplosionCooldown, maxExplosionCooldown);

                currentMap.Projectiles.Add(new ScienceGuardBomb(Game1.randomNumberGen.Next(currentMap.mapRec.X + 50, currentMap.mapRec.X + currentMap.mapRec.Width - 300), Game1.randomNumberGen.Next(currentMap.mapRec.Y + 150,
                    currentMap.mapRec.Y + currentMap.mapRec.Height - 500), bombDamage, 800, 300, 30, ScienceGuardBomb.Type.karin));
            }
        }
        /// <summary>
        /// Damage and knockback are ignored; every hit becomes a retreat. Frame 0 with a delay of 3
        /// starts the retreat animation sooner than the usual 5-tick step.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            canBeHurt = false;
            moveFrame = 0;
            frameDelay = 3;
            movementState = Movestate.retreat;
            PlaySound("karin_tp_out");

            if (game.chapterState == Game1.ChapterState.chapterFour)
            {
                timesDodged++;
            }
        }

        //attack types
        public void Teleport()
        {
            // First phase: pick a landing spot 300 px from the player on the side the boss already
            // occupies. Example: player center at 1000 with the boss to the right gives X = 1300 -
            // 301 = 999, so the body centers near 1300. If the centers are exactly equal, nothing
            // is chosen and the next frame tries again.
            if (teleportRec == new Rectangle())
            {
                attackPositionY = PositionY;
                int num = Game1.randomNumberGen.Next(0, 2);
                if (vitalRec.Center.X > player.VitalRec.Center.X)
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X + 300 - rec.Width / 2, rec.Y, rec.Width, rec.Height);
                }
                else if (vitalRec.Center.X < player.VitalRec.Center.X)
                {
                    teleportRec = new Rectangle(player.VitalRec.Center.X - 300 - rec.Width / 2, rec.Y, rec.Width, rec.Height);
                }
            }
            else
            {
                // Second phase: the frame advances every 5 ticks. Frames 2 and 5 shake the camera,
                // frame 4 leaves an after-image and jumps, frame 5 turns toward the player, and
                // frame 7 returns to idle.
                velocity.Y = 0;
                PositionY = attackPositionY;

                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    frameDelay = 5;

                    if (moveFrame == 2 || moveFrame == 5)
                    {
                        TeleportEffect(moveFrame == 1);
                    }

                    if (moveFrame == 4)
                    {
                        // The after-image must copy rec before the position changes; rec catches
                        // up to the new position when Update calls UpdateRectangles after Move.
                        teleportRemnants.Add(new AnimationRemnants(facingRight, rec, AnimationRemnants.Type.scienceTeleport));
                        PlaySound("karin_tp_in");
                        PositionX = teleportRec.X;
                        PositionY = teleportRec.Y;
                    }

                    if (moveFrame == 5)
                    {
                        if (player.VitalRec.Center.X < vitalRec.Center.X)
                        {
                            facingRight = false;
                        }
                        else
                        {
                            facingRight = true;
                        }
                    }
                    // Clearing teleportRec lets the next teleport or retreat choose a fresh
                    // destination.
                    if (moveFrame == 7)
                    {
                        movementState = Movestate.idle;
                        moveFrame = 0;
                        invincibleTime = 0;
                        teleportRec = new Rectangle();
                    }

                }

            }
        }

        /// <summary>
        /// Always shakes the camera; the room distortion runs only on a HauntedBedroom map when the
        /// caller passes true, which CutsceneTeleport does on frame 1.
        /// </summary>
        public void TeleportEffect(bool playEffect = false)
        {
            game.Camera.ShakeCamera(7, 2, false);
            if (game.CurrentChapter.CurrentMap is HauntedBedroom && playEffect)
            {
                (game.CurrentChapter.CurrentMap as HauntedBedroom).TeleportDistortRoom();
            }
        }

        /// <summary>
        /// Each call advances one tick. The first call, made while the boss is not already
        /// teleporting, starts the sequence. Frame 1 shakes and distorts the room, frame 5 jumps,
        /// frame 6 shakes and faces the player, and frame 9 returns to idle.
        /// </summary>
        public void CutsceneTeleport(Rectangle teleRec)
        {
            UpdateSoundObject();
            if (movementState != Movestate.teleport)
            {
                moveFrame = 0;
                frameDelay = 5;
                movementState = Movestate.teleport;
                PlaySound("karin_tp_out");
            }
            frameDelay--;
            if (frameDelay <= 0)
            {
                moveFrame++;
                frameDelay = 5;

                if (moveFrame == 1 || moveFrame == 6)
                {
                    TeleportEffect(moveFrame == 1);
                }
                if (moveFrame == 5)
                {
                    // rec and vitalRec are set directly so they match the new spot at once; the
                    // next Update moves vitalRec back to its usual offsets.
                    PositionX = teleRec.X;
                    PositionY = teleRec.Y;
                    rec.X = (int)position.X;
                    rec.Y = (int)position.Y;
                    vitalRec.X = rec.X + 370;
                    vitalRec.Y = rec.Y + 165;
                    PlaySound("karin_tp_in");
                }

                if (moveFrame == 6)
                {
                    if (player.VitalRec.Center.X < vitalRec.Center.X)
                    {
                        facingRight = false;
                    }
                    else
                    {
                        facingRight = true;
                    }
                }
                if (moveFrame == 9)
                {
                    movementState = Movestate.idle;
                    moveFrame = 0;
                    // CutsceneTeleport never fills teleportRec; clearing it still makes the next
                    // Teleport or Retreat begin by choosing a destination.
                    teleportRec = new Rectangle();
                }
            }
        }

        public void StartFloatingSound()
        {
            UpdateSoundObject();
            PlaySound("karin_float_start");
        }

        /// <summary>
        /// Forces the idle state and steps idle frames with the same delay 5 and limit 15 that Move
        /// uses, without re-rolling staticNum.
        /// </summary>
        public void CutsceneFloat()
        {
            UpdateSoundObject();
            movementState = Movestate.idle;
            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 15);
        }

        public void Retreat()
        {
            // Jump 300 px left or right, testing the body edges (the draw rectangle minus padding)
            // with a 320 px reach and a 6 px border. Left is taken when a coin flip says left and
            // there is room, or when the flip says right but the right side would overflow.
            // Otherwise the boss goes right if there is room, and to the map's middle as a last
            // resort. Example: at position.X 200 on a 3000-wide map, the left edge 466 - 320 = 146
            // ≥ 6, so left is allowed; the right edge 536 + 320 = 856 ≤ 2994, so right is allowed.
            if (teleportRec == new Rectangle())
            {
                attackPositionY = PositionY;
                int num = Game1.randomNumberGen.Next(0, 2);

                if ((num == 0 && (position.X + rectanglePaddingLeftRight - 320) >= 6) ||
                        (num == 1 && (position.X + rec.Width - rectanglePaddingLeftRight + 320) > currentMap.mapRec.Width - 6))
                {
                    teleportRec = new Rectangle(rec.X - 300, rec.Y, rec.Width, rec.Height);
                }
                else if ((position.X + rec.Width - rectanglePaddingLeftRight + 320) <= currentMap.mapRec.Width - 6)
                {
                    teleportRec = new Rectangle(rec.X + 300, rec.Y, rec.Width, rec.Height);
                }
                else
                {
                    teleportRec = new Rectangle((currentMap.mapRec.Width / 2) - rec.Width / 2, rec.Y, rec.Width, rec.Height);
                }
            }
            else
            {
                // Same frame timeline as Teleport, but it ends at frame 6, one step sooner.
                velocity.Y = 0;
                PositionY = attackPositionY;

                frameDelay--;
                if (frameDelay <= 0)
                {
                    moveFrame++;
                    frameDelay = 5;

                    if (moveFrame == 2 || moveFrame == 5)
                    {
                        TeleportEffect(moveFrame == 1);
                    }

                    if (moveFrame == 4)
                    {
                        teleportRemnants.Add(new AnimationRemnants(facingRight, rec, AnimationRemnants.Type.scienceTeleport));
                        PlaySound("karin_tp_in");
                        PositionX = teleportRec.X;
                        PositionY = teleportRec.Y;
                    }

                    if (moveFrame == 5)
                    {
                        if (player.VitalRec.Center.X < vitalRec.Center.X)
                        {
                            facingRight = false;
                        }
                        else
                        {
                            facingRight = true;
                        }
                    }
                    // Back in idle, Update makes the boss hittable again, and the next hit starts
                    // another retreat.
                    if (moveFrame == 6)
                    {
                        movementState = Movestate.idle;
                        moveFrame = 0;
                        invincibleTime = 0;
                        teleportRec = new Rectangle();
                    }

                }

            }
        }

        public override void Move(int mapWidth)
        {
            // The horizontal distance is measured with both points at y = 0.
            distanceFromPlayer = Vector2.Distance(new Vector2(VitalRec.Center.X, vitalRec.Center.Y), new Vector2(player.VitalRec.Center.X, player.VitalRec.Center.Y));
            horizontalDistanceToPlayer = Math.Abs(Vector2.Distance(new Vector2(player.VitalRec.Center.X, 0), new Vector2(vitalRec.Center.X, 0)));

            // Attacks tick every frame whatever the movement state, so teleporting never pauses
            // the lightning or the bombs.
            SummonLightning();
            SummonExplosions();

            if (movementState == Movestate.retreat)
            {
                // Returning here skips the idle animation and idle timer, which would otherwise
                // advance moveFrame out of step with the teleport frames.
                Retreat();
                return;
            }

            else if (movementState == Movestate.teleport)
            {
                Teleport();
                return;
            }

            else
            {
                // Only checked while idle, so a retreat already in progress finishes first.
                // Entering the cutscene also clears bolts, every projectile on the map and all
                // after-images.
                if (timesDodged >= 18 && game.chapterState == Game1.ChapterState.chapterFour)
                {
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    (game.ChapterFour).chapterFourScenes = ChapterFour.ChapterFourScenes.defeatingKarinScene;
                    lightning.Clear();
                    currentMap.Projectiles.Clear();
                    teleportRemnants.Clear();
                }
                else if (horizontalDistanceToPlayer > 900)
                {
                    moveFrame = 0;
                    frameDelay = 5;
                    movementState = Movestate.teleport;
                    PlaySound("karin_tp_out");
                }
            }

            HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 15);

            // The idle variant is re-rolled every 100 to 299 frames.
            idleTime--;
            if (idleTime <= 0)
            {
                staticNum = Game1.randomNumberGen.Next(1, 3);
                idleTime = Game1.randomNumberGen.Next(minIdleTime, maxIdleTime);
            }
        }
        /// <summary>
        /// Texture keys are built from state and frame. Example: idle variant 2 at frame 7 reads
        /// "idle27". Teleport and retreat share the "teleport{frame}" textures, and the sprite is
        /// flipped when facing left.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            SpriteEffects se = SpriteEffects.None;
            if (facingRight == false)
            {
                se = SpriteEffects.FlipHorizontally;
            }

            if (movementState == Movestate.teleport || movementState == Movestate.retreat)
            {
                s.Draw(game.EnemySpriteSheets[$"teleport{moveFrame}"], rec, null, Color.White * alpha, 0, Vector2.Zero, se, 0);
            }
            else if (movementState == Movestate.idle)
            {
                s.Draw(game.EnemySpriteSheets[$"idle{staticNum}{moveFrame}"], rec, null, Color.White * alpha, 0, Vector2.Zero, se, 0);
            }

            for (int i = 0; i < teleportRemnants.Count; i++)
            {
                // Each after-image draws the teleport texture for its own frame. Lightning is
                // drawn last so it sits on top.
                teleportRemnants[i].Draw(s, game.EnemySpriteSheets[$"teleport{teleportRemnants[i].moveframe}"]);
            }

            for (int i = 0; i < lightning.Count; i++)
            {
                lightning[i].Draw(s);
            }
        }

        /// <summary>
        /// A hover pause comes first: when vertical speed is between -1 and 1 and hangInAir is set,
        /// the boss is held still for 10 frames. After the position moves, strips around the vital
        /// area act as probes against each platform's thin edge strips.
        /// </summary>
        public override void ImplementGravity()
        {
            if ((VelocityY < 1 && VelocityY > -1) && hangInAir == true)
            {
                hangInAirTime++;
                VelocityY = 0;

                if (hangInAirTime == 10)
                {
                    hangInAirTime = 0;
                    hangInAir = false;
                }
            }

            position += velocity;
            Rectangle bottomRec = new Rectangle(rec.X, (int)position.Y + rec.Height - 20, rec.Width, 20);
            Rectangle bottomVitalRec = new Rectangle(vitalRec.X, (int)position.Y + rec.Height - 20, vitalRec.Width, 20);
            Rectangle topVitalRec = new Rectangle(vitalRec.X + 5, vitalRec.Y, vitalRec.Width - 5, 10);
            Rectangle rightVitalRec = new Rectangle(vitalRec.X + vitalRec.Width, vitalRec.Y + 5, 25, vitalRec.Height + 35);
            Rectangle leftVitalRec = new Rectangle(vitalRec.X - 25, vitalRec.Y + 5, 25, vitalRec.Height + 35);

            for (int i = 0; i < currentMap.Platforms.Count; i++)
            {
                Platform tempPlat = currentMap.Platforms[i];
                var topRec = new Rectangle(tempPlat.Rec.X, tempPlat.Rec.Y, tempPlat.Rec.Width, 5);
                var bottomRec2 = new Rectangle(tempPlat.Rec.X + 5, tempPlat.Rec.Y + tempPlat.Rec.Height - 10, tempPlat.Rec.Width - 5, 10);
                var leftRec = new Rectangle(tempPlat.Rec.X, tempPlat.Rec.Y + 5, 10, tempPlat.Rec.Height - 3);
                var rightRec = new Rectangle(tempPlat.Rec.X + tempPlat.Rec.Width - 10, tempPlat.Rec.Y + 5, 10, tempPlat.Rec.Height - 3);

                // During knockback, the side probe is stretched by this frame's X velocity. If it
                // reaches a wall edge, that move is undone and the knockback ends.
                if (knockedBack)
                {
                    if (VelocityX >= 0)
                    {
                        var vitalMovementRec = new Rectangle(rightVitalRec.X, rightVitalRec.Y, (int)velocity.X, rightVitalRec.Height);
                        if (vitalMovementRec.Intersects(leftRec))
                        {
                            PositionX -= VelocityX;
                            knockedBack = false;
                            VelocityX = 0;
                        }
                    }

                    else if (VelocityX < 0)
                    {
                        var vitalMovementRec = new Rectangle(leftVitalRec.X - Math.Abs((int)VelocityX), leftVitalRec.Y, Math.Abs((int)velocity.X), leftVitalRec.Height);
                        if (vitalMovementRec.Intersects(rightRec))
                        {
                            PositionX += Math.Abs(VelocityX);
                            knockedBack = false;
                            VelocityX = 0;
                        }
                    }
                }

                if (rightVitalRec.Intersects(leftRec) || leftVitalRec.Intersects(rightRec))
                {
                    if (tempPlat.Passable == false)
                    {
                        if (rightVitalRec.Intersects(leftRec))
                        {
                            position.X -= moveSpeed;
                            if (VelocityX > 0)
                            {
                                PositionX -= (int)VelocityX;
                                velocity.X = 0;
                            }
                        }

                        if (leftVitalRec.Intersects(rightRec))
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

                // Landing is tested only while falling. The body bottom is used normally, the
                // vital bottom during knockback, and a strip stretched by velocity.Y catches falls
                // fast enough to skip the 5 px top edge. On landing, the feet are snapped to the
                // platform top.
                if (bottomRec.Intersects(topRec) && !knockedBack ||
                    bottomVitalRec.Intersects(topRec) && knockedBack ||
                    new Rectangle(bottomRec.X, bottomRec.Y, bottomRec.Width, (int)velocity.Y).Intersects(topRec))
                {
                    if (velocity.Y > 0)
                    {
                        currentPlat = tempPlat;
                        position.Y = currentMap.Platforms[i].Rec.Y - rec.Height;
                        velocity.Y = 0;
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

                if (topVitalRec.Intersects(bottomRec2) && velocity.Y < 0 && tempPlat.Passable == false)
                {
                    velocity.Y = 0;
                    velocity.Y = 0.8f;
                }
            }


            // The boss may overhang the current platform by the padding but no further. Example:
            // for a platform at X 1000 with padding 266, position.X is clamped at 734, so the body
            // still starts at the platform edge.
            if (currentPlat != null)
            {
                if ((position.X < currentPlat.Rec.X - rectanglePaddingLeftRight))
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X - rectanglePaddingLeftRight;
                }

                if (position.X + rec.Width > currentPlat.Rec.X + currentPlat.Rec.Width + rectanglePaddingLeftRight)
                {
                    velocity.X = 0;
                    position.X = currentPlat.Rec.X + currentPlat.Rec.Width - rec.Width + rectanglePaddingLeftRight;
                }
            }
        }
    }

    /// <summary>
    /// An after-image that plays the rest of a sprite sequence at a fixed rectangle and then flags
    /// itself finished. The owner supplies the texture for each draw and removes the remnant once
    /// it is finished.
    /// </summary>
    public class AnimationRemnants
    {
        public int moveframe, frameDelay;
        Rectangle rec;
        public bool facingRight, finished;
        public enum Type
        {
            teleport,
            attack,
            scienceTeleport
        }
        public Type type;
        public AnimationRemnants(bool facingRight, Rectangle rec, Type t)
        {
            this.rec = rec;
            this.facingRight = facingRight;
            type = t;
            // The type sets the start frame. A scienceTeleport remnant starts at 15 and runs
            // toward 23 on a 2-tick delay, continuing the boss's teleport frames.
            if (type == Type.teleport)
            {
                moveframe = 6;
                frameDelay = 4;
            }
            else if (type == Type.scienceTeleport)
            {
                moveframe = 15;
                frameDelay = 4;
            }
            else
            {
                moveframe = 4;
                frameDelay = 4;
            }
        }

        /// <summary>
        /// Each type has its own delay and last frame; nothing clears finished once it is set.
        /// </summary>
        public void Update()
        {
            if (type == Type.teleport)
            {
                if (HelperMethods.UpdateAnimation(ref frameDelay, 4, ref moveframe, 8))
                {
                    finished = true;
                }
            }
            else if (type == Type.scienceTeleport)
            {
                if (HelperMethods.UpdateAnimation(ref frameDelay, 2, ref moveframe, 23))
                {
                    finished = true;
                }
            }
            else
            {
                if (HelperMethods.UpdateAnimation(ref frameDelay, 4, ref moveframe, 6))
                {
                    finished = true;
                }
            }
        }

        public void Draw(SpriteBatch s, Texture2D sprite)
        {
            // The finished check keeps a remnant from drawing during the frame before its owner
            // removes it.
            if (!finished)
            {
                s.Draw(sprite, rec, null, Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
