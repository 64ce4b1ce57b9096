/*
 * Runs one reversed science-classroom level. The constructor sets the size, barrels, four captive
 * specialists and the doors, and LoadContent pulls in the textures and sound. Update and
 * UpdateMapAnimations advance counters that the three draw methods read. Most art is two images
 * placed at x 0 and x 4000, picked each frame by backgroundTimer and glitchTimer. A giant flask
 * cycles through closed, opening, open and closing, driven by erlSpawned, spawnGiantErl,
 * destroyGiantErl, erlFrame and glitchErlDelay, and the trapped specialist can only be seen and
 * hit while the flask stands open.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Many x positions are written as halfMapWidth - (X - halfMapWidth), which equals mapWidth - X
    /// and so mirrors X across the map; with mapWidth 5700, X = 2000 gives 2850 + 850 = 3700.
    /// </summary>
    class BackwardsScience102 : MapClass
    {
        /// <summary>
        /// Static, like the other maps' doors read in SetDestinationPortals, so they are reachable
        /// by class name; each SetPortals call replaces them.
        /// </summary>
        public static Portal toScience101, toScience103, toBathroom;
        /// <summary>
        /// Holds the flask animation frames keyed "erl" plus erlFrame, so it must contain erl0 to
        /// erl21, the frames the draw code asks for; LoadContent fills it.
        /// </summary>
        public Dictionary<string, Texture2D> giantErlTextures;
        Texture2D back1, back2, back12, back22, glitch1, glitch2, glitch12, glitch22, fore1, fore2, foreGlitch1, foreGlitch2;
        Texture2D pulse, bubbles, panels1, panels2, panels12, panels22, flask, erl, erlBottom, farback, farback2;

        /// <summary>
        /// glitchTimer counts down to the next glitch flash, glitchNum picks which of two glitch
        /// images shows, and backgroundTimer cycles 0 to 10 to swap the two normal backdrop frames.
        /// </summary>
        int glitchTimer = 180, glitchNum, backgroundTimer = 5;
        float bubbleY;

        bool spawnGiantErl, destroyGiantErl, erlSpawned;
        /// <summary>
        /// erlFrame indexes giantErlTextures; erlDelay is the number of Update steps left before
        /// the next frame.
        /// </summary>
        int erlFrame, erlDelay, erlTrapExplodeDelay = 20;
        /// <summary>
        /// Speed and offset of three bobbing motions: set 1 moves the flask, set 2 the first
        /// barrel, set 3 the second barrel; a true up flag means the speed is currently falling.
        /// </summary>
        float v1, v2, v3, y1, y2, y3;
        bool up1, up2, up3;

        Barrel bar, bar2, bar3;

        /// <summary>
        /// Left edge of the sweeping pulse image; the first sweep starts further left (-4000) than
        /// later ones, which restart at -2000.
        /// </summary>
        int pulseX = -4000;
        /// <summary>
        /// Steps left until the flask next opens or closes; starting at zero makes it open on the
        /// first Update.
        /// </summary>
        int halfMapWidth, glitchErlDelay;

        SoundEmitter erlFlaskSound;

        public CapturedPortalSpecialist floatingSpecialist, trappedSpecialist, rangedSpecialist, tetheredSpecialist;
        CorruptedHAMMELT captorMelt;

        /// <summary>
        /// mapRec spans the full 2000 px height with its top at -2000 + 720 + 360 = -920, so it
        /// runs down to y 1080. AddPlatforms has to run before SetPortals, because SetPortals reads
        /// platforms[0].
        /// </summary>
        public BackwardsScience102(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapWidth = 5700; mapHeight = 2000;
            mapName = "Backwards Science 102";
            displayName = "201 ecneicS";

            halfMapWidth = mapWidth / 2;

            mapRec = new Rectangle(0, (-mapHeight + 720) + 360, mapWidth, mapHeight);

            enemyAmount = 4;
            yScroll = true;
            zoomLevel = 0.85f;

            AddPlatforms(); AddBounds(); AddNPCs(); SetPortals();
            erlDelay = 5;

            giantErlTextures = new Dictionary<string, Texture2D>();

            // Mirrored x values: 2850 - (2000 - 2850) = 3700, and the next two give 4000 and 4350.
            // The Y given here for the first two barrels is replaced on every Update by the
            // bobbing code.
            bar = new Barrel(game, halfMapWidth - (2000 - halfMapWidth), -145, Game1.interactiveObjects["Barrel"], true, 2, 3, 0.04f, true, Barrel.BarrelType.ScienceJar);
            interactiveObjects.Add("1", bar);
            bar2 = new Barrel(game, halfMapWidth - (1700 - halfMapWidth), -120, Game1.interactiveObjects["Barrel"], true, 1, 0, 0.07f, false, Barrel.BarrelType.ScienceTube);
            interactiveObjects.Add("2", bar2);
            bar3 = new Barrel(game, halfMapWidth - (1350 - halfMapWidth), 0 + 655, Game1.interactiveObjects["Barrel"], true, 2, 0, 0.03f, false, Barrel.BarrelType.ScienceBarrel);
            interactiveObjects.Add("3", bar3);
            // up3 true makes v3 fall first, so the second barrel starts rising (negative y), while
            // up2 false makes the first barrel start sinking; the two bob out of step.
            up3 = true;
            up2 = false;

            currentBackgroundMusic = Sound.MusicNames.doingsciencemid_glitch;

            enemyNamesAndNumberInMap.Add("Erl The Flask", 0);

            // Each specialist also goes into the intro room's capturedSpecialists list, so that
            // map must already be in Game1.mapManager.maps, since the dictionary indexer throws
            // for a missing key. The keys "4" to "7" must not clash with the barrel keys, because
            // Dictionary.Add throws on a duplicate.
            floatingSpecialist = new CapturedPortalSpecialist(0, mapRec.Y + 1261, player, true, "Agh! Thank you! If we don't recalibrate the Science Axis stat, this classroom is gonna look like swiss cheese!", "", CheckFloatingSpecialist, -153, true);
            interactiveObjects.Add("4", floatingSpecialist);
            (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Add(floatingSpecialist);
            rangedSpecialist = new CapturedPortalSpecialist(3477, mapRec.Y + 603, player, false, "My pen! I lost my pen! If I had known I lost my pen I would have chosen death! Damn it! Damn it all to hell!", "I think I need an electric zap from one of these Map bots to become free!", CheckMeleeSpecialist, 13, true);
            interactiveObjects.Add("5", rangedSpecialist);
            (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Add(rangedSpecialist);
            trappedSpecialist = new CapturedPortalSpecialist(1182, mapRec.Y + 500, player, false, "I'm not even supposed to be here today.", "Gah! What's happening?! Hit my bubble! Hit meeeeeeeee", CheckTrappedSpecialist, -21, true);
            interactiveObjects.Add("6", trappedSpecialist);
            // This specialist can take damage; Update rescues it once Health drops to zero or
            // below.
            trappedSpecialist.canBeHit = true; trappedSpecialist.Health = 10;
            (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Add(trappedSpecialist);
            // Starts at mapRec.Y - 1000, above the map; RespawnCaptor later ties it to the captor
            // through Imprison.
            tetheredSpecialist = new CapturedPortalSpecialist(0, mapRec.Y - 1000, player, false, "Before I was freed, the H.A.M. M.E.L.T whispered to me that I must change my ways.", "!", CheckMeleeSpecialist, -10, true);
            interactiveObjects.Add("7", tetheredSpecialist);
            (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Add(tetheredSpecialist);
        }

        bool CheckMeleeSpecialist()
        {
            return false;
        }
        bool CheckFloatingSpecialist()
        {
            return true;
        }
        bool CheckTrappedSpecialist()
        {
            return false;
        }

        /// <summary>
        /// Turning spawnEnemies back on lets Update add one enemy per step again until the list is
        /// full.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            back1 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\back1");
            back12 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\back12");
            back2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\back2");
            back22 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\back22");
            foreGlitch1 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\foreGlitch1");
            foreGlitch2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\foreGlitch2");

            farback = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\farback");
            farback2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\farback2");

            pulse = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\pulse");

            fore1 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\fore1");
            fore2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\fore2");
            bubbles = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\bubbles");
            panels1 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\panels1");
            panels2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\panels2");

            panels12 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\panels12");
            panels22 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\panels22");

            flask = content.Load<Texture2D>("Maps\\Science\\102\\flask");

            erl = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\Erl");
            glitch1 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\glitch1");
            glitch12 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\glitch12");
            glitch2 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\glitch2");
            glitch22 = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\glitch22");
            erlBottom = content.Load<Texture2D>("Maps\\Science\\Backwards\\102\\erlBottom");

            Sound.LoadZoneBank("science.bnk");

            // Replaces the empty dictionary made in the constructor with the loaded flask frames.
            giantErlTextures = ContentLoader.LoadContent(content, "Maps\\Science\\Backwards\\102\\Erl");
            // Clearing first leaves a single flask emitter when content is loaded again. The x,
            // 1422 - flask.Width / 2, is the centre of the flask as drawn (left edge at 1422 -
            // flask.Width), so flask must be loaded before this line.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref erlFlaskSound, halfMapWidth - (4278 - halfMapWidth) - flask.Width / 2, mapRec.Y + 695);

            LoadNPC("Portal Repair Specialist", null, "student_male");
            LoadNPC("Rogue H.A.M. M.E.L.T", null, "student_male");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Portal Repair Specialist", null, "student_male");
            UnloadNPC("Rogue H.A.M. M.E.L.T", null, "student_male");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        #region Spawn & Respawn Functions
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.HammeltEnemy(content);

            // The captor is made only when the chapter flag is false and captorMelt is still null,
            // so a second call does not create a second captor while one exists.
            if (game.ChapterFour.ChapterBooleans["freedPrisonedSpecialist102"] || captorMelt != null)
            {
                
            }
            else
                RespawnCaptor();

            // Fills the list at once with enemies that appear without delay; the loop ends only
            // when the count reaches enemyAmount, so each call must add one enemy.
            while (enemiesInMap.Count < enemyAmount)
            {
                RespawnGroundEnemies(true);
            }
        }

        /// <summary>
        /// Uses the platformNum and monsterX left by base.RespawnGroundEnemies. The captor is built
        /// off-map first so its Rec height is known, then placed 10 px above the chosen platform's
        /// top; UpdateRectangles brings its rectangles in line with that position.
        /// </summary>
        public void RespawnCaptor()
        {
            base.RespawnGroundEnemies();
            captorMelt = new CorruptedHAMMELT(new Vector2(-1000, -1000), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 200, Enemy.EnemyLevel.basic, CorruptedHAMMELT.RandomMoveType.stayOnPlat);
            monsterY = platforms[platformNum].Rec.Y - captorMelt.Rec.Height - 10;
            captorMelt.Position = new Vector2(monsterX, monsterY);
            captorMelt.SpawnWithPoof = false;
            tetheredSpecialist.Imprison(ref captorMelt);
            captorMelt.UpdateRectangles();
            AddEnemyToEnemyList(captorMelt);
        }

        public void RespawnGroundEnemies(bool enteringMap)
        {
            base.RespawnGroundEnemies();
            // pos is overwritten by the platform position below; the first build only supplies the
            // height. Normal respawns wait 180 to 359 steps, since Next excludes its upper bound,
            // while entering the map makes them appear at once without the poof.
            CorruptedHAMMELT hamSpawn = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 200, Enemy.EnemyLevel.basic, CorruptedHAMMELT.RandomMoveType.stayOnPlat);
            monsterY = platforms[platformNum].Rec.Y - hamSpawn.Rec.Height - 10;
            hamSpawn.Position = new Vector2(monsterX, monsterY);
            hamSpawn.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 360);
            if (enteringMap)
            {
                hamSpawn.TimeBeforeSpawn = 0;
                hamSpawn.SpawnWithPoof = false;
            }
            hamSpawn.UpdateRectangles();
            AddEnemyToEnemyList(hamSpawn);
        }
        #endregion

        #region BackgroundMusic
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_wasteland");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        #endregion

        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

            // One enemy is added per Update. spawnEnemies stays on until the count equals
            // enemyAmount exactly, and ResetMapAssetsOnEnter turns it back on.
            if (enemiesInMap.Count < enemyAmount && spawnEnemies)
            {
                RespawnGroundEnemies(false);
            }
            if (enemiesInMap.Count == enemyAmount)
                spawnEnemies = false;

            if (!floatingSpecialist.finished)
            {
                // Drifts right 3 px per step and wraps to x -300 once past mapWidth, so it comes
                // back in from beyond the left edge.
                floatingSpecialist.RecX += 3;
                if (floatingSpecialist.RecX > mapWidth)
                    floatingSpecialist.RecX = -300;
            }

            // bar follows y2 and bar2 follows y3. Each speed changes by 0.006 per step up to ±0.5
            // (0.5 / 0.006 ≈ 84 steps from rest), then turns, so the offset eases back and forth
            // around the base height.
            bar.RecY = 0 + 340 + (int)y2;
            bar2.RecY = 0 + 275 + (int)y3;

            if (!up2)
            {
                v2 += 0.006f;
                y2 += v2;
                if (v2 >= 0.5)
                {
                    up2 = true;
                }
            }
            else
            {
                v2 -= 0.006f;
                y2 += v2;
                if (v2 <= -0.5)
                {
                    up2 = false;
                }
            }
            if (!up3)
            {
                v3 += 0.006f;
                y3 += v3;
                if (v3 >= 0.5)
                {
                    up3 = true;
                }
            }
            else
            {
                v3 -= 0.006f;
                y3 += v3;
                if (v3 <= -0.5)
                {
                    up3 = false;
                }
            }

            // Moves 50 px per step; once past 2 × 5700 = 11400 it restarts at -2000.
            pulseX += 50;
            if (pulseX > mapWidth * 2)
                pulseX = -2000;

            // glitchErlDelay keeps counting down in every flask state. When it runs out while the
            // flask is closed, opening starts with a sound and, for a player left of x 2500, a
            // camera shake.
            glitchErlDelay--;
            if (glitchErlDelay <= 0 && !erlSpawned)
            {
                erlSpawned = true;
                spawnGiantErl = true;

                Sound.PlaySoundEvent(erlFlaskSound.soundObject, "object_giant_flask_trap_start");
                if (player.PositionX < 2500)
                    game.Camera.ShakeCamera(30, 4, false);
            }
            // Opening: the frame advances each time erlDelay hits zero, every 5 steps for frames
            // up to 3 and every 3 after that. At frame 14 the flask stays open and a new 30 to 199
            // step wait is set; because this comes after the decrement above, the close check
            // below cannot fire on the same step.
            if (spawnGiantErl)
            {
                erlDelay--;
                if (erlDelay <= 0)
                {
                    erlFrame++;
                    erlDelay = 5;
                    if (erlFrame > 3)
                        erlDelay = 3;

                    if (erlFrame > 13)
                    {
                        spawnGiantErl = false;
                        glitchErlDelay = Game1.randomNumberGen.Next(30, 200);
                    }
                }
            }
            else if (destroyGiantErl)
            {
                // Closing carries on from frame 14. erlDelay is reset only when erlFrame is above
                // 3, which always holds here, so frames advance every 4 steps. Past frame 21 all
                // flags return to closed and a new 30 to 199 step wait begins before the next
                // opening.
                erlDelay--;
                if (erlDelay <= 0)
                {
                    erlFrame++;
                    if (erlFrame > 3)
                        erlDelay = 4;

                    if (erlFrame > 21)
                    {
                        erlFrame = 0; erlDelay = 3;
                        destroyGiantErl = false;
                        erlSpawned = false;
                        glitchErlDelay = Game1.randomNumberGen.Next(30, 200);
                    }
                }
            }
            // Starts closing once the open wait has run out; the flag checks keep this from firing
            // during either animation or while closed.
            if (glitchErlDelay <= 0 && !spawnGiantErl && erlSpawned && !destroyGiantErl)
            {
                destroyGiantErl = true;
                Sound.PlaySoundEvent(erlFlaskSound.soundObject, "object_giant_flask_trap_destroy");
                if (player.PositionX < 2500)
                    game.Camera.ShakeCamera(20, 4, false);
            }

            // The trapped specialist shows only while the flask stands fully open and the
            // specialist is not yet finished.
            if (erlSpawned && !spawnGiantErl && !destroyGiantErl && !trappedSpecialist.finished)
                trappedSpecialist.IsHidden = false;
            else
                trappedSpecialist.IsHidden = true;

            // The finished check stops Rescue from running for a specialist already marked
            // finished.
            if (trappedSpecialist.Health <= 0 && !trappedSpecialist.finished)
            {
                trappedSpecialist.Rescue(true);
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // backgroundTimer runs 0 to 10, so the first backdrop frame shows for 5 steps (0 to 4)
            // and the second for 6 (5 to 10).
            backgroundTimer++;
            if (backgroundTimer > 10)
                backgroundTimer = 0;

            // At 5 the glitch sound plays and glitchNum picks image 0 or 1. The draw methods show
            // the glitch while the timer is below 5, and at 0 it is reset to 60 to 239 in the same
            // call, so it shows for the steps at 4, 3, 2 and 1.
            glitchTimer--;
            if (glitchTimer == 5)
            {
                Sound.PlayGlobalSoundEvent("map_glitch");
                glitchNum = Game1.randomNumberGen.Next(2);
            }
            if(glitchTimer <= 0)
            {
                glitchTimer = Game1.randomNumberGen.Next(60, 240);
            }

            // bubbleY is the top of the bubbles source rectangle; the LinearWrap sampler wraps it
            // around the texture, so the bubbles scroll without end.
            bubbleY++;
            if (bubbleY > Int32.MaxValue)
                bubbleY = 0;
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            // Draw order sets the layering: far backdrop, pulse sweep, flashing panels, bubbles,
            // then the main backdrop, with each right-hand image placed at x 4000 beside the left
            // one.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(farback, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(farback2, new Vector2(4000, mapRec.Y), Color.White);
            s.Draw(pulse, new Vector2(pulseX, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

            if (backgroundTimer < 5)
            {
                s.Draw(panels1, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                s.Draw(panels12, new Vector2(4000, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }
            else
            {
                s.Draw(panels2, new Vector2(0, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                s.Draw(panels22, new Vector2(4000, mapRec.Y), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
            }
            s.End();
            // A separate batch with SamplerState.LinearWrap is needed because the moving source
            // rectangle runs past the texture's edge. The x, 3505 - bubbles.Width, is the mirror
            // of 2195.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.Transform);
            s.Draw(bubbles, new Rectangle(halfMapWidth - (2195 - halfMapWidth) - bubbles.Width, mapRec.Y - 100, bubbles.Width, bubbles.Height), new Rectangle(0, (int)bubbleY, bubbles.Width, bubbles.Height), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // A glitch frame replaces the normal backdrop entirely; otherwise backgroundTimer
            // picks between the two normal frames.
            if (glitchTimer < 5)
            {
                if (glitchNum == 0)
                {
                    s.Draw(glitch1, new Vector2(0, mapRec.Y), Color.White);
                    s.Draw(glitch12, new Vector2(4000, mapRec.Y), Color.White);
                }
                else
                {
                    s.Draw(glitch2, new Vector2(0, mapRec.Y), Color.White);
                    s.Draw(glitch22, new Vector2(4000, mapRec.Y), Color.White);
                }
            }
            else if (backgroundTimer < 5)
            {
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back12, new Vector2(4000, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back2, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(4000, mapRec.Y), Color.White);
            }

            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            foreach (KeyValuePair<string, InteractiveObject> entry in interactiveObjects)
            {
                if (entry.Value.Foreground)
                    entry.Value.Draw(s);
            }

            // During either animation the current frame is drawn at x 506, from 2850 - (3509 -
            // 2850) - 1685. The loose flask stays drawn over the first four frames.
            if (erlFrame < 22)
            {
                if (spawnGiantErl || destroyGiantErl)
                {
                    s.Draw(giantErlTextures["erl" + erlFrame],
                        new Vector2(halfMapWidth - (3509 - halfMapWidth) - 1685,
                        mapRec.Y + 20), Color.White);

                    if (erlFrame < 4)
                        s.Draw(flask, new Vector2(halfMapWidth - (4278 - halfMapWidth) - flask.Width, mapRec.Y + 695), Color.White);
                }
            }

            // While closed, the flask bobs with a speed step of 0.008 and a limit of 0.45. This
            // runs in a draw method, so its pace follows draw calls rather than Update.
            if (!erlSpawned)
            {
                if (!up1)
                {
                    v1 += 0.008f;
                    y1 += v1;
                    if (v1 >= 0.45)
                    {
                        up1 = true;
                    }
                }
                else
                {
                    v1 -= 0.008f;
                    y1 += v1;
                    if (v1 <= -0.45)
                    {
                        up1 = false;
                    }
                }
                s.Draw(flask, new Vector2(halfMapWidth - (4278 - halfMapWidth) - flask.Width, mapRec.Y + 655 + y1), Color.White);
            }
            else if (erlSpawned && !spawnGiantErl && !destroyGiantErl)
            {
                // When fully open, the still image replaces the animation, with its right edge at
                // 2191.
                s.Draw(erl, new Vector2(halfMapWidth - (3509 - halfMapWidth) - erl.Width, mapRec.Y + 20), Color.White);
            }

            // The foreground follows the same glitch and backgroundTimer choice as the backdrop;
            // the normal frames are flipped horizontally.
            if (glitchTimer < 5)
            {
                if (glitchNum == 0)
                {
                    s.Draw(foreGlitch1, new Vector2(0 + 541, mapRec.Y + 700), Color.White);
                }
                else
                {
                    s.Draw(foreGlitch2, new Vector2(0 + 541, mapRec.Y + 700), Color.White);
                }
            }
            else if (backgroundTimer < 5)
            {
                s.Draw(fore1, new Vector2(0 + 541, mapRec.Y + 700), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }
            else
            {
                s.Draw(fore2, new Vector2(0 + 541, mapRec.Y + 700), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
            }
            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // erlSpawned is set together with spawnGiantErl and cleared only when closing ends, so
            // the flask base is drawn from the first opening frame until closing finishes. Its x,
            // 1866 - erlBottom.Width, comes from the mirror formula.
            if (erlSpawned || (spawnGiantErl && erlFrame > 4))
                s.Draw(erlBottom, new Vector2(halfMapWidth - (3834 - halfMapWidth) - erlBottom.Width, mapRec.Y + 800), Color.White);
        }

        /// <summary>
        /// Called from the constructor. toScience101 sits 150 px from the right edge (5550) on
        /// platforms[0]; the other two doors are lifted to y -230, with their prompt and name
        /// raised 40 px.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            toScience101 = new Portal(mapWidth - 150, platforms[0], "Backwards Science 102", Portal.DoorType.Door);
            toScience101.FButtonYOffset = -10;
            toScience101.PortalNameYOffset = -10;
            toScience103 = new Portal(25, 14, "Backwards Science 102", Portal.DoorType.Door);
            toBathroom = new Portal(530, 14, "Backwards Science 102", Portal.DoorType.Door);
            toBathroom.PortalRecY = -230;
            toScience103.PortalRecY = -230;
            toBathroom.FButtonYOffset = -40;
            toBathroom.PortalNameYOffset = -40;
            toScience103.FButtonYOffset = -40;
            toScience103.PortalNameYOffset = -40;
        }

        /// <summary>
        /// Pairs each door here with the matching static door of its target map, so those static
        /// fields must already hold their portals when this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toScience101, BackwardsScience101.toScience102);
            portals.Add(toScience103, BackwardsScience103.toScience102);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }
    }
}
