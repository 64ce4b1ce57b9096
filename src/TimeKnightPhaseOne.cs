/*
 * Runs the first two stages of a boss: a chariot on the right side of the room, pulled by a troll,
 * walks left toward the player while summoning enemy waves and homing spears, and pushes the
 * player back after a burst of heavy damage. Each frame, Update runs animations, keeps an
 * invisible wall just ahead of the chariot, calls Move while phase one is unbeaten, and then moves
 * the attached rectangles to follow the chariot's rectangle. Health is held at a floor during
 * phase one, so the fight can only end through the cutscene check in Update. The ChapterFour
 * booleans "beatPhaseOne" and "startedPhaseTwo" switch behaviour in Update, TakeHit and
 * DrawChariot. Cutscene code drives TrollBreaksFreeAnimation, TimeKnightFlyAnimatin and the shield
 * toggles, which change the flags that drawing reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using CynoNix;

namespace CynoNix
{
    class TimeKnightPhaseOne : Boss
    {
        /// <summary>
        /// summonCooldown starts at 0, so the first enemy wave spawns on the first frame
        /// SummonEnemies runs. After that, waves come every 450 frames.
        /// </summary>
        int summonCooldown, maxSummonCooldown = 450;
        /// <summary>
        /// damageToKnockBack is the health lost over the 300-frame window in healthPerFrame that
        /// triggers a knockback. The constructor overrides its initial value.
        /// </summary>
        int knockbackCooldown; int maxknockbackCooldown = 600; int damageToKnockBack = 1000; int knockbackDelay = 5;
        int knockbackFrame;
        /// <summary>
        /// spearCooldown counts down only while the player is close. spearSummonTimer counts the
        /// length of an active volley.
        /// </summary>
        int spearCooldown = 360; int maxSpearCooldown = 360; int spearSummonTimer;
        int spearDamage = 10;
        public bool knockingBack, summoningEnemies, summoningSpears;
        int electricityDelay = 5; int electricityFrame;
        int boomBoxDelay=5;int boomBoxFrame;
        int eyeDelay = 5; int eyeFrame;
        int donDelay = 5; int donFrame;
        int shieldDelay = 5; int shieldFrame;
        int borderFrame; int borderDelay;
        public bool playedFirstDialogue;
        public bool trollFree; int trollOffsetX;
        int breakFreeDelay = 5; int breakFreeFrame;
        WwiseSoundObject trollSound;
        public bool offScreen;
        public bool dontMove;
        float stepShakeMag;
        /// <summary>
        /// Alpha of the "machineOff" overlay. It rises to targetPulseAlpha, falls back to zero, and
        /// then picks a new target, which gives an irregular flicker.
        /// </summary>
        float machinePulseAlpha, targetPulseAlpha = .2f; bool pulseGoingUp = true;
        float wheelRotation1;
        float shieldAlpha;
        public bool phaseTwoShielded;
        bool flyingUp; bool finishedFlyingUp;
        /// <summary>
        /// Health floor for phase one. TakeHit clamps health here, and Update starts the break-free
        /// cutscene once health reaches it.
        /// </summary>
        public int minimumHealthBeforeCutscene;
        Rectangle knockbackRec;
        Rectangle spearArea1, spearArea2;
        List<string> randomDialogue, taunts;
        int lastDialogueIndex = -1; int lastTauntIndex = -1;
        int randomDialogueCooldown;
        /// <summary>
        /// Rolling history of health with the newest value at index 0. It is filled to 300 entries
        /// by Move and then kept at 300 by UpdateTaunt.
        /// </summary>
        List<int> healthPerFrame;
        /// <summary>
        /// Invisible wall that keeps the player from getting behind the chariot. It is added to the
        /// map's platforms only before phase two, and its X is reset every frame from rec.
        /// </summary>
        Platform playerBoundary;
        /// <summary>
        /// Fixed pool of 15 reused spears. A volley only fires a spear if one of them is dead, so
        /// at most 15 can be in flight.
        /// </summary>
        List<TimeKnightSpear> spearPool;
        bool soundPlaying;

        /// <summary>
        /// Sets stats, hitboxes, dialogue lists, the boundary wall and the spear pool. The
        /// rectangle offsets set here are overwritten each frame in Update from rec, so only their
        /// sizes matter.
        /// </summary>
        public TimeKnightPhaseOne(Vector2 pos, String type, Game1 g, ref Player play, MapClass cur)
            : base(pos, type, g, ref play, cur)
        {
            // The igf demo state gets a shorter fight: 75000 health instead of 125000.
            if (game.demoState == Game1.DemoState.igf)
            {
                health = 75000;
                maxHealth = health;
            }
            else
            {
                health = 125000;
                maxHealth = health;
            }
            level = 40;
            experienceGiven = 0;
            tolerance = 600;
            rec = new Rectangle((int)position.X, (int)position.Y, 1094, 845);
            vitalRec = new Rectangle((int)position.X + 161, (int)position.Y + 205, 316, 490);
            addToHealthWidth = game.EnemySpriteSheets["BossHealthBar"].Width;
            drawHUDName = true;

            canBeStunned = false;
            immuneToFire = true;
            immuneToPoison = true;
            canBeKnockbacked = false;

            // Ten percent of max health. For example, 125000 gives a floor of 12500, and the
            // demo's 75000 gives 7500.
            minimumHealthBeforeCutscene = (int)(maxHealth * .1f);

            // These override the field initializers (10 and 1000), so the values set here are the
            // ones in use.
            spearDamage = 1100;
            damageToKnockBack = 7500;

            randomDialogue = new List<string>
            {
                "Go faster, slave!",
                "Faster! Walk FASTER!",
                "Onward, abomination, to Creation!",
                "Can't you walk any goddamn faster?!",
                "Hahaha! This room shall be MINE!"
            };

            taunts = new List<string>
            {
                "Hey, f*** off!",
                "What are you doing, asshole? Go away!",
                "Gah! Move faster! There's some bastard chasing us!",
                "Hey, aren't you that dick that crashed my wedding?!",
                "I'm gonna kick your ass, kid!"
            };

            healthPerFrame = new List<int>();

            // A 100-wide, 2000-tall strip reaching 500 above the chariot. It only stops the
            // player, because projectilePassable lets shots pass through it.
            playerBoundary = new Platform(Game1.whiteFilter, new Rectangle(rec.X + 125, rec.Y - 500, 100, 2000), false, false, false, Platform.PlatformType.Room, false);
            playerBoundary.projectilePassable = true;

            spearPool = new List<TimeKnightSpear>
            {
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear(),
                new TimeKnightSpear()
            };

            // Only the Y values and sizes are fixed here. Update sets each X relative to rec every
            // frame, so the spawn areas travel with the chariot.
            spearArea1 = new Rectangle(0, rec.Y + 157, 173, 515);
            spearArea2 = new Rectangle(0, rec.Y + 136, 538, 144);
        }

        /// <summary>
        /// Advances every cosmetic timer once per frame. Called from Update whether or not the
        /// chariot is moving.
        /// </summary>
        public void Updateanimations()
        {
            // With a target of 0.2 and steps of .008, the pulse takes 25 frames to rise. The new
            // target after each fall comes from Next(1, 8) / 10, which gives 0.1 to 0.7, because
            // the upper bound is exclusive.
            if (pulseGoingUp)
            {
                if(machinePulseAlpha < targetPulseAlpha)
                {
                    machinePulseAlpha += .008f;
                }
                if (machinePulseAlpha >= targetPulseAlpha)
                {
                    pulseGoingUp = false;
                }
            }
            else
            {
                if(machinePulseAlpha > 0)
                {
                    machinePulseAlpha -= .008f;
                }
                if(machinePulseAlpha <=0)
                {
                    targetPulseAlpha = Game1.randomNumberGen.Next(1, 8) / 10f;
                    pulseGoingUp = true;
                }
            }

            // The shield fades in or out by .02 per frame (50 frames for a full fade) and only
            // after phase two has started. Before that, shieldAlpha stays at 0.
            if (game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
            {
                if (phaseTwoShielded)
                {
                    if (shieldAlpha < 1)
                    {
                        shieldAlpha += .02f;
                    }
                }
                else
                {
                    if (shieldAlpha > 0)
                    {
                        shieldAlpha -= .02f;
                    }
                }
            }

            HelperMethods.UpdateAnimation(ref electricityDelay, 5, ref electricityFrame, 21);
            HelperMethods.UpdateAnimation(ref boomBoxDelay, 5, ref boomBoxFrame, 5);
            HelperMethods.UpdateAnimation(ref eyeDelay, 3, ref eyeFrame, 20);
            HelperMethods.UpdateAnimation(ref shieldDelay, 5, ref shieldFrame, 16);
            HelperMethods.UpdateAnimation(ref borderDelay, 5, ref borderFrame, 1);

            // Idle animation for the rider: nine frames (0 to 8), each shown for 5 ticks, then a
            // random pause of 5 to 359 ticks on frame 0 before the loop repeats.
            donDelay--;
            if(donDelay <= 0)
            {
                donFrame++;
                donDelay = 5;
                if(donFrame > 8)
                {
                    donDelay = Game1.randomNumberGen.Next(5, 360);
                    donFrame = 0;
                }
            }
        }

        /// <summary>
        /// Called every frame. Move, the cutscene checks and the repositioning of rectangles only
        /// run when the player is not in hit pause.
        /// </summary>
        public override void Update(int mapwidth)
        {
            base.Update(mapwidth);

            // Starts the looping sounds once, when the chariot first enters view (rec.X > 0). Move
            // stops them and clears soundPlaying after the chariot has left on the left side.
            if (!soundPlaying && rec.X > 0)
            {
                soundPlaying = true;
                PlaySound("object_axis_play");
                PlaySound("tk_boombox_play");
            }

            Updateanimations();

            // The boundary wall exists only during phase one. Once phase two starts, it is removed
            // and the boss is made hurtable even while it is not moving.
            if (!game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
            {
                if (!game.CurrentChapter.CurrentMap.Platforms.Contains(playerBoundary))
                {
                    game.CurrentChapter.CurrentMap.Platforms.Add(playerBoundary);
                }
            }
            else
            {
                canBeHurt = true;
                if (game.CurrentChapter.CurrentMap.Platforms.Contains(playerBoundary))
                {
                    game.CurrentChapter.CurrentMap.Platforms.Remove(playerBoundary);
                }
            }

            // The face texture is fetched again if it was never set or has been disposed.
            if (faceTexture == null || faceTexture.IsDisposed)
            {
                faceTexture = game.EnemySpriteSheets["Machine Face Small"];
            }

            horizontalDistanceToPlayer = Math.Abs(player.VitalRec.Center.X - vitalRec.Center.X);

            if(player.HitPauseTimer <= 0)
            {
                // If the player slips more than 50 pixels left of the wall during phase one, the
                // map is forced to change instead of letting the fight go on behind the chariot.
                if(player.VitalRecX < playerBoundary.RecX - 50 && !game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
                {
                    game.CurrentChapter.CurrentMap.ForceToNewMap(BossDesert3.toBossDesert3, BossDesert3.toBossDesert2);
                }
                if (!game.ChapterFour.ChapterBooleans["beatPhaseOne"])
                {
                    Move(currentMap.MapWidth);
                    // The break-free cutscene needs every one of these: health at the floor, the
                    // chariot between X 500 and 5300, and no enemies left in the map.
                    if (health <= minimumHealthBeforeCutscene && position.X < 5300 && PositionX > 500 && !game.ChapterFour.ChapterBooleans["beatPhaseOne"] && game.CurrentChapter.CurrentMap.EnemiesInMap.Count == 0)
                    {
                        // Projectiles are only cleared after their sound objects are freed. The
                        // player must also be within 1280 pixels; otherwise dontMove freezes the
                        // chariot, and Move then makes it unhurtable and cancels any knockback
                        // until the player comes close.
                        if (horizontalDistanceToPlayer < 1280)
                        {
                            foreach (Projectile p in game.CurrentChapter.CurrentMap.Projectiles)
                            {
                                p.soundObject.FreeObject();
                            }
                            game.CurrentChapter.CurrentMap.Projectiles.Clear();
                            knockingBack = false;
                            game.ChapterFour.ChapterBooleans["beatPhaseOne"] = true;
                            game.CurrentChapter.state = Chapter.GameState.Cutscene;
                            game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.TrollBreaksFreeScene;

                            // Active spears are reset so that none stay in flight during the
                            // cutscene.
                            for (int i = 0; i < spearPool.Count; i++)
                            {
                                if (spearPool[i].active)
                                {
                                    spearPool[i].Reset();
                                }
                            }
                        }
                        else
                        {
                            dontMove = true;
                        }
                    }
                    if(knockbackCooldown >0)
                    {
                        knockbackCooldown--;
                    }

                    // Spears that have died are returned to the pool. Live ones are moved. Dead
                    // spears that are already inactive are left alone.
                    for(int i = 0; i <spearPool.Count; i ++)
                    {
                        if (spearPool[i].dead && spearPool[i].active)
                        {
                            spearPool[i].Reset();
                        }
                        else if(!spearPool[i].dead)
                        {
                            spearPool[i].Update();
                        }
                    }
                }
                else if(horizontalDistanceToPlayer < 350 && !game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
                {
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.TImeKnightPhaseTwoStarts;
                }

                // Must come after Move, so that the wall, the vital rectangle and the spear areas
                // are placed from this frame's rec and not from last frame's.
                UpdateRectangles();
                playerBoundary.RecX = rec.X + 75;
                vitalRec.X = rec.X + 387;
                vitalRec.Y = rec.Y + 227;

                spearArea1.X = rec.X + 294;
                spearArea2.X = rec.X + 290;
            }
        }

        /// <summary>
        /// Runs the walk, the attacks and the damage tracking only while the chariot is still
        /// partly on screen (X &gt; -rec.Width - 100) and not frozen. Otherwise it turns off damage
        /// and cancels knockback.
        /// </summary>
        public override void Move(int mapWidth)
        {
            base.Move(mapWidth);
            if (position.X > -rec.Width - 100 && !dontMove)
            {
                canBeHurt = true;
                UpdateTroll();
                UpdateRandomDialogue();
                // Summons start only after the first hit, and they stop once health reaches the
                // floor, so the cutscene check in Update is not blocked by new enemies.
                if (hasBeenHit && health > minimumHealthBeforeCutscene)
                {
                    SummonEnemies();
                    SummonSpears();
                }
                // For the first 300 frames after a reset, this only fills the history. Once the
                // list is full, UpdateTaunt keeps it at 300 entries and checks for a damage burst.
                if(healthPerFrame.Count<300)
                {
                    healthPerFrame.Insert(0, health);
                }
                else
                {
                    UpdateTaunt();
                }
            }
            else
            {
                canBeHurt = false;
                ResetBossStates();
            }
            // A knockback that has started plays to its end even if Move stops the walk.
            // ResetBossStates is the only other thing that cancels it.
            if(knockingBack)
            {
                UseKnockback();
            }
            if(!offScreen && rec.X < -100)
            {
                offScreen = true;
            }
            // The sounds stop once the chariot has passed 1190 pixels off the left edge.
            if(rec.X < -1190 && soundPlaying)
            {
                soundPlaying = false;
                StopSound();
            }
        }

        /// <summary>
        /// Draw order sets the layering. Eyes sit behind the machine body, the pulse overlay sits
        /// over the body, and the boombox, wheels, rider, darkness, border, troll, spears,
        /// lightning, force push and shield are drawn in that order on top.
        /// </summary>
        public void DrawChariot(SpriteBatch s)
        {
            s.Draw(game.EnemySpriteSheets["chariot_eyes" + eyeFrame], new Vector2(rec.X + 488, rec.Y + 338), Color.White);
            if(trollFree)
            {
                s.Draw(game.EnemySpriteSheets["machineOnUnroped"], rec, Color.White);
                s.Draw(game.EnemySpriteSheets["machineOffUnroped"], rec, Color.White * machinePulseAlpha);
            }
            else
            {
                s.Draw(game.EnemySpriteSheets["machineOnRoped"], rec, Color.White);
                s.Draw(game.EnemySpriteSheets["machineOffRoped"], rec, Color.White * machinePulseAlpha);
            }

            s.Draw(game.EnemySpriteSheets["BoomBox"], new Vector2(rec.X+336, rec.Y + 554), new Rectangle?(new Rectangle(0, 142 * boomBoxFrame, 224, 142)), Color.White);
            // The wheel angle is kept in degrees, and degreeToRadian converts it to the radians
            // SpriteBatch expects. The second wheel is offset by 130 degrees so the two do not
            // turn in step.
            s.Draw(game.EnemySpriteSheets["wheel"], new Vector2(rec.X + 451, rec.Y + 742), null, Color.White, wheelRotation1 * HelperMethods.degreeToRadian, new Vector2(game.EnemySpriteSheets["wheel"].Width / 2, game.EnemySpriteSheets["wheel"].Height / 2), 1f, SpriteEffects.None, 0f);
            s.Draw(game.EnemySpriteSheets["wheel"], new Vector2(rec.X + 716, rec.Y + 742), null, Color.White, (wheelRotation1 + 130) * HelperMethods.degreeToRadian, new Vector2(game.EnemySpriteSheets["wheel"].Width / 2, game.EnemySpriteSheets["wheel"].Height / 2), 1f, SpriteEffects.None, 0f);
            s.Draw(game.EnemySpriteSheets["wheelCenters"], new Vector2(rec.X+441,rec.Y+732), Color.White);

            if(!game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
            {
                if (!trollFree)
                {
                    // The normal rider frame is drawn 283 pixels lower than the leap frame, which
                    // is 553 tall. For example, rec.Y - 22 + 270 and rec.Y - 305 + 553 both end at
                    // rec.Y + 248, so both frames share the same bottom edge.
                    s.Draw(game.EnemySpriteSheets["RidingChariot"], new Vector2(rec.X + 334, rec.Y - 305 + 283), new Rectangle?(new Rectangle(377 * donFrame, 0, 377, 270)), Color.White);
                }
                else
                {
                    if (!finishedFlyingUp)
                    {
                        if(flyingUp)
                        {
                            s.Draw(game.EnemySpriteSheets["RidingChariot"], new Vector2(rec.X + 334, rec.Y - 305), new Rectangle?(new Rectangle(377 * donFrame, 270, 377, 270 + 283)), Color.White);
                        }
                        else
                        {
                            // After the troll is free but before the leap, a single still frame is
                            // shown from column 9 (3393 = 9 × 377), just past the idle columns 0
                            // to 8.
                            s.Draw(game.EnemySpriteSheets["RidingChariot"], new Vector2(rec.X + 334, rec.Y - 305+283), new Rectangle?(new Rectangle(3393, 0, 377, 270)), Color.White);
                        }
                    }
                }

                // Blacks out the room left of the border. The rectangle starts at -100 with width
                // rec.X - 655, so its right edge is at rec.X - 755, just under the border drawn at
                // rec.X - 760 at double scale.
                s.Draw(Game1.whiteFilter, new Rectangle(-100, currentMap.mapRec.Y - 100, rec.X - 655, 2000), Color.Black);

                s.Draw(game.EnemySpriteSheets["border" + (borderFrame + 1)], new Vector2(rec.X - 760, currentMap.mapRec.Y + 25), null, Color.White, 0, Vector2.Zero, 2f, SpriteEffects.None, 0f);
                // The troll sprite moves by trollOffsetX. After the troll breaks free, only that
                // offset changes, so the troll walks away while the chariot stays.
                s.Draw(game.EnemySpriteSheets["Field Troll"], new Vector2(rec.X - 515 + trollOffsetX, rec.Y + 589 - 284), new Rectangle?(GetTrollSource()), Color.White * alpha);

                for(int i = 0; i < spearPool.Count; i ++)
                {
                    if (!spearPool[i].dead)
                    {
                        spearPool[i].Draw(s, game.EnemySpriteSheets["Spear"]);
                    }
                }
            }
            else
            {
                // In phase two, the troll and spears are not drawn, and the darkness and border
                // sit 300 pixels closer to the chariot.
                s.Draw(Game1.whiteFilter, new Rectangle(-100, currentMap.mapRec.Y - 100, rec.X - 355, 2000), Color.Black);
                s.Draw(game.EnemySpriteSheets["border" + (borderFrame + 1)], new Vector2(rec.X - 460, currentMap.mapRec.Y + 25), null, Color.White, 0, Vector2.Zero, 2f, SpriteEffects.None, 0f);

            }

            s.Draw(game.EnemySpriteSheets["ChariotLightning"], new Vector2(rec.X + 217, rec.Y - 155), new Rectangle?(GetSourceRec_Electricity()), Color.White, 0, Vector2.Zero, 2f, SpriteEffects.None, 0f);
            if (knockingBack)
            {
                // The 230x204 force-push frames are stretched to 922x817 to the right of the
                // chariot, covering roughly the same area as knockbackRec.
                s.Draw(game.EnemySpriteSheets["ForcePush"], new Rectangle(rec.X+500,rec.Y+56,922,817), new Rectangle?(new Rectangle(230*knockbackFrame, 0,230,204)), Color.White);
            }

            if (game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
            {
                s.Draw(game.EnemySpriteSheets["ChariotShield"], new Rectangle(rec.X+134, rec.Y - 5, 969, 828), new Rectangle?(GetSourceRec_Shield()), Color.White*shieldAlpha);
            }
        }

        /// <summary>
        /// The lightning sheet holds 6, 6 and 4 frames in its first three rows, and later frames go
        /// on the fourth row. For example, frame 13 gives (332, 444).
        /// </summary>
        public Rectangle GetSourceRec_Electricity()
        {
            if (electricityFrame < 6)
            {
                return new Rectangle(332 * electricityFrame, 0, 332, 222);
            }
            else if (electricityFrame < 12)
            {
                return new Rectangle(332 * (electricityFrame - 6), 222, 332, 222);
            }
            else if (electricityFrame < 16)
            {
                return new Rectangle(332 * (electricityFrame - 12), 444, 332, 222);
            }
            else
            {
                return new Rectangle(332 * (electricityFrame - 16), 666, 332, 222);
            }
        }

        /// <summary>
        /// Shield cells are 242.25 pixels apart, and each X is truncated. For example, frame 10
        /// gives X (int)(242.25 * 2) = 484 on the 207 row. Frame 16 and above use the single cell
        /// at (0, 414).
        /// </summary>
        public Rectangle GetSourceRec_Shield()
        {
            if (shieldFrame < 8)
            {
                return new Rectangle((int)(242.25f * shieldFrame), 0, 242, 207);
            }
            else if (shieldFrame < 16)
            {
                return new Rectangle((int)(242.25f*(shieldFrame-8)),207,242, 207);
            }
            else
            {
                return new Rectangle(0, 414, 242, 207);
            }
        }

        /// <summary>
        /// In phase two, hits only count from within 700 pixels. A shielded phase-two boss still
        /// shows a damage number, but it is 0 and the boss takes no damage.
        /// </summary>
        public override void TakeHit(int damage, Vector2 kbvel, Rectangle collision, bool crit = false)
        {
            if(canBeHurt)
            {
                if (!game.ChapterFour.ChapterBooleans["startedPhaseTwo"] || horizontalDistanceToPlayer < 700)
                {
                    // The damage is reduced with 250 as the second argument. Any result of 0 or
                    // below is raised to 1, so an unshielded hit always does some damage.
                    damage = CalculateDamage(damage, 250);
                    if (damage <= 0)
                    {
                        damage = 1;
                    }
                    if (phaseTwoShielded && game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
                    {
                        damage = 0;
                    }
                    else
                    {
                        hasBeenHit = true;
                        ShakeHealthBar();
                        health -= damage;
                        // Phase one never drops below the floor. For example, at 13000 health with
                        // a floor of 12500, a 2000 hit leaves 12500.
                        if (health < minimumHealthBeforeCutscene && !game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
                        {
                            health = minimumHealthBeforeCutscene;
                        }
                        // Every damaging hit in phase two triggers a map glitch on either of the
                        // two supported maps and plays the glitch sound.
                        if (game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
                        {
                            if (currentMap is BossDesert3)
                            {
                                (currentMap as BossDesert3).GlitchMap();
                            }
                            if(currentMap is EndlessDesertBeta)
                            {
                                (currentMap as EndlessDesertBeta).GlitchMap();
                            }

                            Sound.PlayGlobalSoundEvent("tk_map_glitch");
                        }
                        // Until phase three starts, phase-two health stops at 1, so this boss
                        // cannot be killed here.
                        if (game.ChapterFour.ChapterBooleans["startedPhaseTwo"] && !game.ChapterFour.ChapterBooleans["startedPhaseThree"] && health <= 1)
                        {
                            health = 1;
                        }
                    }
                    AddDamageNum(damage, collision, crit);
                }
            }
        }

        /// <summary>
        /// Steps the troll's 14-frame walk cycle (0 to 13). Frames 2 to 4 and 9 to 11 are held for
        /// 10 ticks and the rest for 8. The chariot only advances on frames outside 2 to 4 and 9 to
        /// 12.
        /// </summary>
        public void UpdateTroll()
        {
            frameDelay--;

            if (frameDelay <= 0)
            {
                moveFrame++;

                if (moveFrame == 2 || moveFrame == 3 || moveFrame == 4 || moveFrame == 9 || moveFrame == 10 || moveFrame == 11)
                {
                    frameDelay = 10;
                }
                else
                {
                    frameDelay = 8;
                }
            }

            if (moveFrame > 13)
            {
                moveFrame = 0;
            }

            // On moving frames, the chariot moves 2 pixels left and the wheels turn 3 degrees,
            // wrapping to 360 at zero. Once the troll is free, only the troll's draw offset moves.
            currentlyInMoveState = true;
            if (moveFrame != 2 && moveFrame != 3 && moveFrame != 4 && moveFrame != 9 && moveFrame != 10 && moveFrame != 11 && moveFrame != 12)
            {
                if (!trollFree)
                {
                    wheelRotation1 -= 3;
                    if (wheelRotation1 <= 0)
                    {
                        wheelRotation1 = 360;
                    }

                    position.X -= 2;
                }
                else
                {
                    trollOffsetX -= 2;
                }
            }

            // Camera shake from each step fades with distance to the player. At 1000 pixels,
            // 2000/1000 = 2, then × .75 = 1.5. At 2500 pixels, 0.8 falls below 1 and becomes 0. At
            // 400 pixels, 5 is capped to 4, giving 3. A zero distance gives infinity, which is
            // also capped to 4.
            stepShakeMag = 2000 / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(player.Rec.Center.X, player.Rec.Center.Y));
            if (stepShakeMag < 1)
            {
                stepShakeMag = 0;
            }
            if (stepShakeMag > 4)
            {
                stepShakeMag = 4;
            }
            stepShakeMag *= .75f;

            // Frames 2 and 9 are the footfalls. frameDelay is set to 10 on entering them, so the
            // value 5 happens once per step and the walk sound plays once.
            if (moveFrame == 2 || moveFrame == 9)
            {
                Game1.camera.ShakeCamera(3, stepShakeMag, false);
                if (frameDelay == 5)
                {
                    Sound.PlaySoundEvent(trollSound, "troll_walk");
                }
            }
        }

        /// <summary>
        /// The first row of the troll sheet starts one cell in, so frame 0 uses X 940. Frames 3 to
        /// 6, 7 to 10 and 11 to 13 take rows 2 to 4. For example, frame 12 gives (940, 1665).
        /// </summary>
        public Rectangle GetTrollSource()
        {
            if (moveFrame < 3)
            {
                return new Rectangle(940 + 940 * moveFrame, 0, 940, 555);
            }
            else if(moveFrame < 7)
            {
                return new Rectangle(940 * (moveFrame - 3), 555, 940, 555);
            }
            else if (moveFrame < 11)
            {
                return new Rectangle(940 * (moveFrame - 7), 1110, 940, 555);
            }
            else
            {
                return new Rectangle(940 * (moveFrame - 11), 1665, 940, 555);
            }
        }

        /// <summary>
        /// Slides the 300-frame window forward and compares the oldest and newest health. For
        /// example, with 100000 health 300 frames ago and 92000 now, the 8000 drop is more than
        /// 7500, which triggers a knockback.
        /// </summary>
        public void UpdateTaunt()
        {
            healthPerFrame.RemoveAt(300-1);
            healthPerFrame.Insert(0, health);

            if (healthPerFrame[300 - 1] - healthPerFrame[0] > damageToKnockBack)
            {
                if (knockbackCooldown <= 0)
                {
                    PlaySound("tk_knockback_short");
                    knockingBack = true;
                    knockbackDelay = 5;
                    knockbackFrame = 0;

                    Chapter.effectsManager.ClearDialogue();

                    // Draws again until the index differs from the last taunt, so the same line
                    // never plays twice in a row. This needs at least two taunts, or the loop
                    // would not end.
                    int chatIndex = -1;
                    do
                    {
                        chatIndex = Game1.randomNumberGen.Next(taunts.Count);
                    } while (chatIndex == lastTauntIndex);
                    lastTauntIndex = chatIndex;

                    Chapter.effectsManager.AddInGameDialogue(taunts[chatIndex], "Time Knight", "Normal", (int)Game1.dialogueFont.MeasureString(taunts[chatIndex]).X);
                }

                // The history is cleared even when the cooldown blocks the knockback. Move then
                // spends 300 frames refilling it, so one damage burst cannot trigger again on the
                // next frame.
                healthPerFrame.Clear();
            }
        }

        /// <summary>
        /// The scripted opening line appears 90 frames after the walk begins, counting up. After
        /// that, the same counter counts down to play a random voice line every 1200 to 2399
        /// frames.
        /// </summary>
        public void UpdateRandomDialogue()
        {
            if (playedFirstDialogue)
            {
                randomDialogueCooldown--;

                if (randomDialogueCooldown <= 0)
                {
                    PlaySound("tk_phase_one_random");
                    randomDialogueCooldown = Game1.randomNumberGen.Next(1200, 2400);
                }
            }
            else
            {
                randomDialogueCooldown++;

                if (randomDialogueCooldown == 90)
                {
                    playedFirstDialogue = true;
                    Chapter.effectsManager.AddInGameDialogue("Ha ha ha! Forward, Troll, so I may gaze upon the wages my genius has granted me!", "Time Knight", "Normal", 200);
                    randomDialogueCooldown = Game1.randomNumberGen.Next(1200, 2400);
                }
            }
        }

        /// <summary>
        /// While a volley is active, the 400-frame timer fires a spear at 360, 300, 240, 180, 120,
        /// 60 and 0, which is at most seven spears. Each only fires if the player is within 850
        /// pixels and the pool has a dead spear.
        /// </summary>
        public void SummonSpears()
        {
            if (summoningSpears)
            {
                spearSummonTimer--;
                if (spearSummonTimer % 60 == 0 && horizontalDistanceToPlayer < 850)
                {
                    foreach(TimeKnightSpear spear in spearPool)
                    {
                        // Takes the first dead spear and stops looking, so each tick fires at most
                        // one spear.
                        if(spear.dead)
                        {
                            Vector2 spawnPoint = ChooseSpearSpawnPoint();

                            int xOffset = Game1.randomNumberGen.Next(-10, 10);
                            int yOffset = player.VitalRec.Center.Y + Game1.randomNumberGen.Next(-10, 10);
                            xOffset = 0;
                            yOffset = 0;

                            // The spawn point aims at the centre of the player's vital rectangle.
                            // angle orients the sprite, and the normalized offset is the travel
                            // direction.
                            Vector2 sub = new Vector2((player.VitalRec.Center.X + xOffset), (player.VitalRec.Center.Y + yOffset)) - spawnPoint;
                            float angle = (float)Math.Atan2(sub.Y, sub.X);

                            Vector2 offset = new Vector2((player.VitalRec.Center.X + xOffset), (player.VitalRec.Center.Y + yOffset)) - spawnPoint;
                            offset.Normalize();
                            spear.SetSpear((int)spawnPoint.X, (int)spawnPoint.Y, 180, offset, angle, spearDamage, new Vector2(5, -5), 22, level);
                            break;
                        }
                    }
                }
                if (spearSummonTimer <= 0)
                {
                    spearCooldown = maxSpearCooldown;
                    summoningSpears = false;
                }
            }
            else
            {
                // Between volleys, the 360-frame cooldown only counts down while the player is
                // within 750 pixels, so backing off delays the next volley.
                if (horizontalDistanceToPlayer < 750)
                {
                    spearCooldown--;
                    if (spearCooldown <= 0)
                    {
                        StartSummonSpears();
                    }
                }
            }
        }

        /// <summary>
        /// Close players (under 450 pixels) get spears from near them: either above, over their own
        /// width plus 100 on each side, or from 100 to 250 pixels to their right, reaching lower.
        /// Farther players get spears from spearArea1 or spearArea2 on the chariot, with a margin
        /// of about 50 pixels. Upper bounds of Next are exclusive.
        /// </summary>
        public Vector2 ChooseSpearSpawnPoint()
        {
            if (horizontalDistanceToPlayer < 450)
            {
                if(Game1.randomNumberGen.Next(2) == 0)
                {
                    return new Vector2(Game1.randomNumberGen.Next(player.RecX - 100, player.RecX + player.Rec.Width + 100), Game1.randomNumberGen.Next(spearArea2.Y - 50, spearArea2.Y + spearArea2.Height/2));
                }
                else
                {
                    return new Vector2(Game1.randomNumberGen.Next(player.RecX + player.Rec.Width + 100, player.RecX + player.Rec.Width + 250), Game1.randomNumberGen.Next(spearArea2.Y- 50, spearArea2.Y + spearArea2.Height+385));
                }
            }
            else
            {
                if(Game1.randomNumberGen.Next(2) == 0)
                {
                    return new Vector2(Game1.randomNumberGen.Next(spearArea1.X-50, spearArea1.X+spearArea1.Width+50), Game1.randomNumberGen.Next(spearArea1.Y-30, spearArea1.Y+spearArea1.Height+20));
                }
                else
                {
                    return new Vector2(Game1.randomNumberGen.Next(spearArea2.X-50, spearArea2.X+spearArea2.Width+50), Game1.randomNumberGen.Next(spearArea2.Y - 30, spearArea2.Y + spearArea2.Height + 20));
                }
            }
        }

        public void StartSummonSpears()
        {
            spearSummonTimer = 400;
            summoningSpears = true;
        }

        public void ActivatePhaseTwoShield()
        {
            PlaySound("tk_activate_shield");
            phaseTwoShielded = true;
        }

        public void DeactivatePhaseTwoShield()
        {
            PlaySound("tk_deactivate_shield");
            phaseTwoShielded = false;
        }

        /// <summary>
        /// Assumes the current map is a BossDesert3, because the wave spawn is called through that
        /// cast.
        /// </summary>
        public void SummonEnemies()
        {
            summonCooldown--;
            if (summonCooldown <= 0)
            {
                (game.CurrentChapter.CurrentMap as BossDesert3).SpawnEnemyWave();
                summonCooldown = maxSummonCooldown;
            }
        }

        /// <summary>
        /// The hitbox is rebuilt from rec each call so it follows the chariot. When the 6-frame
        /// animation reports it has finished, knockback ends and a 600-frame cooldown starts.
        /// </summary>
        public void UseKnockback()
        {
            knockbackRec = new Rectangle(rec.X + 236, rec.Y, 900, 830);
            if (HelperMethods.UpdateAnimation(ref knockbackDelay, 3, ref knockbackFrame, 6))
            {
                knockbackCooldown = maxknockbackCooldown;
                knockingBack = false;
            }

            // Frame 1 with delay 3 happens once per knockback, so the camera shakes only once.
            if (knockbackFrame == 1 && knockbackDelay == 3)
            {
                game.Camera.ShakeCamera(5, 8, false);
            }

            // The player is only hit on frames 1 to 3, and the push sends them to the right at
            // (95, -8).
            if (knockbackFrame > 0 && knockbackFrame < 4)
            {
                CheckHitPlayer(knockbackRec, 1, 1, new Vector2(95, -8), 0, 0, 0);
            }
        }


        public override void DrawDualBossFace(SpriteBatch s)
        {
            base.DrawDualBossFace(s);
        }

        /// <summary>
        /// Returns false while the break-free animation plays, including the call that sets
        /// trollFree. Only the next call returns true, so the caller sees the troll already free
        /// before it moves on.
        /// </summary>
        public bool TrollBreaksFreeAnimation()
        {
            if (!trollFree)
            {
                if(HelperMethods.UpdateAnimation(ref breakFreeDelay, 5, ref breakFreeFrame, 5))
                {
                    trollFree = true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The first call plays the leap sound and restarts donFrame and donDelay, so the 7-frame
        /// leap plays from its start on the taller source rectangle. It returns true when the
        /// animation finishes, and finishedFlyingUp then hides the rider.
        /// </summary>
        public bool TimeKnightFlyAnimatin()
        {
            if(!flyingUp)
            {
                PlaySound("tk_chariot_leap");
                flyingUp = true;
                donFrame = 0;
                donDelay = 5;
            }
            if(HelperMethods.UpdateAnimation(ref donDelay, 5, ref donFrame, 7))
            {
                finishedFlyingUp = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A cancelled knockback still starts its full cooldown, so the chariot does not push the
        /// player as soon as it starts moving again.
        /// </summary>
        public void ResetBossStates()
        {
            if (knockingBack)
            {
                knockingBack = false;
                knockbackCooldown = maxknockbackCooldown;
            }
        }

        /// <summary>
        /// Places the chariot at X 6700 and clears offScreen so it can be flagged again once it
        /// leaves.
        /// </summary>
        public void EnterMap()
        {
            PositionX = 6700;
            offScreen = false;
        }

        /// <summary>
        /// The first call only creates the two sound objects. Later calls move them, with the
        /// troll's sound 560 pixels left of the chariot's centre, where the troll is drawn.
        /// </summary>
        public override void UpdateSoundObject()
        {
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
                trollSound = Sound.AssignSoundObject(this);
            }
            else
            {
                Sound.UpdateSoundObjectPosition(soundObject, vitalRec.Center.X, vitalRec.Center.Y, 0);
                trollSound.UpdateObjectPosition(vitalRec.Center.X - 560, vitalRec.Center.Y, 0);
            }
        }
        /// <summary>
        /// Left empty so the chariot keeps its height and does not fall.
        /// </summary>
        public override void ImplementGravity()
        {

        }
    }
}
