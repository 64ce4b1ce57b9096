/*
 * Runs the pyramid boss room as the player moves right. LairOfTheAsp.UpdateMapAnimations watches
 * the player's X position; the first crossing zooms the camera out, switches the music, shuts the
 * final gate and sets the chapter's "aspSpawned" flag. Update then reads that flag to run a timed
 * summon: two waves of falling rocks, then the AspBoss spawns and the boss fight starts. Once
 * "aspDefeated" is set, the hidden BossKey appears and the exit portal works again. FallingRocks
 * keeps a pool of Rock objects that it reuses across waves, and BossKey floats and spins until it
 * is collected.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Map whose portal usability, key visibility and final gate all follow the chapter flags
    /// "aspSpawned" and "aspDefeated".
    /// </summary>
    class LairOfTheAsp : MapClass
    {
        /// <summary>
        /// Static so the linked room can pair its own portal with this one; SetPortals assigns a
        /// new Portal each time it runs.
        /// </summary>
        public static Portal toCenterOfThePyramid;
        Platform wall;

        /// <summary>
        /// Goes from 0 to 3 during the summon; 3 means the boss exists. Only the constructor and
        /// the summon step in Update write it, so it never falls back once it reaches 3.
        /// </summary>
        int aspSummonState;
        int aspSummonTimer;

        AspBoss asp;

        public FallingRocks fallingRocks;
        public FallingRocks foregroundRocks;

        BossKey bossKey;

        Texture2D foreground;
        Texture2D foreground2;
        Texture2D midPlat;

        ProximityGate finalGate;

        /// <summary>
        /// Offset taken from the vertical camera lock (520 - target). It climbs to 280 while the
        /// player is past the entrance and falls toward 0 otherwise, so the lock moves between 240
        /// and 520.
        /// </summary>
        float target = 213;

        public LairOfTheAsp(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1480;
            mapWidth = 4448;

            mapName = "Lair of the Asp";

            // With mapHeight 1480, Y is 1080 - 1480 = -400. Every object placed below is given
            // relative to this negative top edge.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1123);

            enemyAmount = 0;

            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            SetPortals();

            interactiveObjects.Add("0", new ExplodingFlower(game, 2559 + 4, mapRec.Y + 659, false, 2400));
            interactiveObjects.Add("1", new ExplodingFlower(game, 4126, mapRec.Y + 711, false, 2400));

            aspSummonState = 0;
            aspSummonTimer = 0;

            wall = new Platform(Game1.whiteFilter, new Rectangle(2281, mapRec.Y + 497, 122, 550), false, false, false, Platform.PlatformType.Room);

            // Both emitters cover X 2592 to 4320, with a top edge at -400 + 305 - 150 = -245. The
            // second one draws in front of the scene.
            fallingRocks = new FallingRocks(new Rectangle(2592, mapRec.Y + 305 - 150, 1728, 800), game);
            foregroundRocks = new FallingRocks(new Rectangle(2592, mapRec.Y + 305 - 150, 1728, 800), game, true);

            interactiveObjects.Add("2", fallingRocks);
            interactiveObjects.Add("3", foregroundRocks);

            bossKey = new BossKey(3376, mapRec.Y + 551);
            // Kept hidden and not collectible until Update sees the "aspDefeated" flag.
            bossKey.AbleToPickUp = false;
            collectibles.Add("1", bossKey);

            // Kept in its own field so the trigger can close and disable it. It is also added to
            // interactiveObjects as "11" so it updates like the other gates.
            finalGate = new ProximityGate(game, 2281, mapRec.Y + 597, this, false, 300, 10);

            interactiveObjects.Add("4", new ProximityGate(game, 399 + 35, mapRec.Y + 597, this, false, 300, 10));
            interactiveObjects.Add("5", new ProximityGate(game, 699, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("6", new ProximityGate(game, 964, mapRec.Y + 597, this, false, 350, 10));

            interactiveObjects.Add("7", new ProximityGate(game, 1229, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("8", new ProximityGate(game, 1494, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("9", new ProximityGate(game, 1759, mapRec.Y + 597, this, false, 350, 10));

            interactiveObjects.Add("10", new ProximityGate(game, 2024, mapRec.Y + 597, this, false, 350, 10));
            interactiveObjects.Add("11", finalGate);

            interactiveObjects.Add("12", new PyramidTorch(2664, mapRec.Y + 527, PyramidTorch.FireColor.red, false, 1));
            interactiveObjects.Add("13", new PyramidTorch(3092, mapRec.Y + 527, PyramidTorch.FireColor.red, false, 1));
            interactiveObjects.Add("14", new PyramidTorch(3653, mapRec.Y + 527, PyramidTorch.FireColor.red, false, 1));
            interactiveObjects.Add("15", new PyramidTorch(4061, mapRec.Y + 527, PyramidTorch.FireColor.red, false, 1));
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("pyramid.bnk");

            background.Add(content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/background"));
            background.Add(content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/background2"));

            foreground = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/foreground");
            foreground2 = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/foreground2");
            midPlat = content.Load<Texture2D>("Maps/History/Pyramid/Lair of the Asp/plat");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.AspBossContent(content, false);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        public override void PlayBackgroundMusic()
        {
            // Plays whatever track is in currentBackgroundMusic, which UpdateMapAnimations changes
            // to the boss theme when the fight is triggered.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_general");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // Runs on every frame after the boss is beaten. The inner checks let the smoke poof
            // and sound happen only once, on the frame the key becomes collectible.
            if (game.ChapterTwo.ChapterBooleans["aspDefeated"])
            {
                if (!bossKey.AbleToPickUp)
                {
                    // The 300-by-300 smoke square has its corner 150 up and left of a point 50
                    // right and 37 down from the key's corner, so the poof sits around the key.
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(bossKey.RecX + 50 - 150, bossKey.RecY + 37 - 150, 300, 300), 2, true);
                    Sound.PlayGlobalRandomRegularPoof();
                    bossKey.AbleToPickUp = true;
                }

                if (!toCenterOfThePyramid.IsUseable)
                {
                    toCenterOfThePyramid.IsUseable = true;
                }

                finalGate.disabled = false;
            }

            // Summon sequence. The portal's usability also serves as a marker: if the portal is
            // still usable, this is the first summon frame, so the camera shakes, the portal shuts
            // and a 120-frame countdown begins.
            if (game.ChapterTwo.ChapterBooleans["aspSpawned"] && !game.ChapterTwo.ChapterBooleans["aspDefeated"])
            {
                if (toCenterOfThePyramid.IsUseable)
                {
                    game.Camera.ShakeCamera(5, 15);
                    aspSummonTimer = 120;
                    toCenterOfThePyramid.IsUseable = false;
                }

                // Worked timing: state 0 to 1 after 120 frames, then 1 to 2 after 180 frames, each
                // step dropping rocks. State 2 to 3 after another 180 frames spawns the boss,
                // about 480 frames after the trigger.
                if (aspSummonState < 3)
                {
                    aspSummonTimer--;
                    if (aspSummonTimer <= 0)
                    {
                        aspSummonState++;

                        if (aspSummonState == 3)
                        {
                            // Spawned 54 above the current map's top edge. It gets full health and
                            // a full shield before StartAsp, and is then registered as the
                            // chapter's boss so the fight state and the background map lines
                            // apply.
                            asp = new AspBoss(new Vector2(2178, game.CurrentChapter.CurrentMap.mapRec.Y - 54), "Asp", game, ref player, game.CurrentChapter.CurrentMap);
                            asp.health = asp.MaxHealth;
                            asp.SetHealthBarAtMax();
                            asp.SetShieldAtMax();
                            asp.StartAsp();

                            //Boss fight start
                            game.CurrentChapter.CurrentBoss = asp;
                            game.CurrentChapter.BossFight = true;
                        } 
                        else
                        {
                            // With Activate(2, 10, 1), each emitter drops one rock at once and one
                            // more 10 frames later, then stops.
                            fallingRocks.Activate(2, 10, 1);
                            foregroundRocks.Activate(2, 10, 1);
                            //Play sound for rock getting knocked down asp_rocks_fall
                            Sound.PlayGlobalSoundEvent("asp_rocks_fall");

                            //Play rumble sound
                            Sound.PlayGlobalSoundEvent("asp_rumble_small");

                            game.Camera.ShakeCamera(60, 1, false);
                            aspSummonTimer = 180;
                        }
                    }
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // 2250 is just left of the wall and final gate at X 2281, so going past it means the
            // player has entered the arena.
            if (player.PositionX > 2250)
            {
                // Zooms out 0.003 per frame. Going from 1.0 to 0.8 takes about 67 frames, and the
                // check that follows clamps any overshoot to exactly 0.8.
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                if (target < 280)
                {
                    target += 1;
                }

                // Fires once per save: the flag it sets stops it from running again, and it is
                // skipped after a win, so coming back later does not lock the gate again.
                if (!game.ChapterTwo.ChapterBooleans["aspSpawned"] && !game.ChapterTwo.ChapterBooleans["aspDefeated"])
                {
                    currentBackgroundMusic = Sound.MusicNames.asp_fight;
                    game.ChapterTwo.ChapterBooleans["aspSpawned"] = true;
                    finalGate.CloseGate();
                    finalGate.disabled = true;
                }
            }
            else if (zoomLevel < 1)
            {
                // Moving back to the entrance side reverses the zoom in steps of 0.003, capped at
                // 1, and lowers target by one per frame toward 0.
                game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                if (target > 0)
                {
                    target -= 1;
                }
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 1f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                }
                game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
            }

            // Applied every frame, so the vertical lock always follows the current target.
            SetCameraLockY(520 - target);
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Portal at X 90 on the first platform. Its DoorType is none.
            toCenterOfThePyramid = new Portal(90, platforms[0], "Lair of the Asp", Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            s.Draw(midPlat, new Vector2(3337, mapRec.Y + 655), Color.White);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toCenterOfThePyramid, CenterOfThePyramid.toLairOfTheAsp);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Only objects that report Foreground are drawn here, such as the rock emitter built
            // with foreground true, so they appear over the level art.
            foreach (KeyValuePair<string, InteractiveObject> ele in interactiveObjects)
            {
                if (ele.Value.Foreground)
                {
                    ele.Value.Draw(s);
                }
            }

            // The two foreground textures are placed end to end; the second starts where the first
            // one's width ends.
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(foreground2, new Vector2(foreground.Width, mapRec.Y), Color.White);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Fills the whole map area with the background color first, so the boss's map lines
            // are drawn on top of it.
            s.Draw(Game1.whiteFilter, mapRec, Game1.backgroundBlack);

            if (game.CurrentChapter.BossFight)
            {
                if (game.CurrentChapter.CurrentBoss is AspBoss)
                {
                    (game.CurrentChapter.CurrentBoss as AspBoss).DrawMapLines(s, 1f);
                }
            }

            s.End();
        }

    }

    /// <summary>
    /// Timed emitter that drops rocks in waves from a fixed area. It starts finished, so it stays
    /// idle until Activate is called.
    /// </summary>
    class FallingRocks : InteractiveObject
    {
        Rectangle radius;

        int maxWave;
        int currentWave;
        int timeBetweenWaves;
        int currentTime;

        int spawnAmount;

        int maxRockPerWave;

        List<Rock> rockPool;

        public FallingRocks(Rectangle radius, Game1 g, bool foreground = false)
            : base(g, false)
        {
            this.radius = radius;

            finished = true;

            // A 1-by-1 rectangle at the top centre of the area serves as the object's position.
            rec = new Rectangle(radius.Center.X, radius.Y, 1, 1);

            this.foreground = foreground;

            // A fixed pool of 19 rocks. If every rock is still falling when a spawn is requested,
            // that spawn is skipped.
            rockPool = new List<Rock> { new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground),
                new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground),
                new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground),
                new Rock(foreground), new Rock(foreground), new Rock(foreground), new Rock(foreground)};
        }

        /// <summary>
        /// Spawns the first wave at once, before any frames pass. If maxWave is 1, the emitter is
        /// already finished when the call returns.
        /// </summary>
        public void Activate(int maxWave, int timeBetweenWaves, int maxRockPerWave)
        {
            finished = false;

            this.maxWave = maxWave;
            this.timeBetweenWaves = timeBetweenWaves;
            currentTime = 0;
            currentWave = 0;
            this.maxRockPerWave = maxRockPerWave;

            SpawnRocks();
            currentWave = 1;

            if (maxWave == currentWave)
            {
                finished = true;
            }
        }

        public void SpawnRocks()
        {
            // The upper bound drops by one with each wave. With maxRockPerWave 1, wave 0 uses
            // Next(1, 2) and wave 1 uses Next(1, 1); both return 1.
            spawnAmount = Game1.randomNumberGen.Next(1, maxRockPerWave + 1 - currentWave);

            for (int i = 0; i < spawnAmount; i++)
            {
                // Takes the first idle rock and sets its start point at a random X across the area
                // and a random Y between 600 and 40 above the area's top.
                foreach (Rock rock in rockPool)
                {
                    if (rock.finished)
                    {
                        rock.Setup(Game1.randomNumberGen.Next(radius.X, radius.X + radius.Width), Game1.randomNumberGen.Next(radius.Y - 600, radius.Y - 40));
                        break;
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();

            if (!finished)
            {
                // currentTime is not reset after a spawn, so once it reaches timeBetweenWaves a
                // wave spawns on every frame until maxWave is reached.
                currentTime++;

                if (currentTime >= timeBetweenWaves)
                {
                    SpawnRocks();
                    currentWave += 1;
                }

                if (currentWave >= maxWave)
                {
                    finished = true;
                }
            }

            // Rocks keep updating after the emitter finishes, so rocks from the last wave finish
            // falling and fading.
            foreach (Rock rock in rockPool)
            {
                if (!rock.finished)
                {
                    rock.Update();
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            foreach (Rock rock in rockPool)
            {
                if (!rock.finished)
                {
                    rock.Draw(s);
                }
            }
        }

    }

    /// <summary>
    /// Story-item collectible that stays hidden until AbleToPickUp is set. Once shown, it bobs up
    /// and down and has a rotating ray behind it until it is picked up.
    /// </summary>
    class BossKey : Collectible
    {
        int textNum;

        float rayRotation;
        float floatCycle;

        public BossKey(int x, int y)
            : base(Game1.storyItems["Boss Key"], x, y)
        {
            collecName = "Boss Key";
            description = "A key that has a knack for turning up at the end of climactic encounters.";
            icon = Game1.storyItemIcons[collecName];

            rec = new Rectangle(x, y, 70, 70);
        }

        public override void Update()
        {
            base.Update();

            if (!pickedUp && AbleToPickUp)
            {
                // rayRotation is in degrees and rises by 1 per frame. On the frame it reaches 360
                // it resets and returns early, so the float step is skipped for that one frame.
                rayRotation += 1;

                if (rayRotation == 360)
                {
                    rayRotation = 0;
                    return;
                }

                // The float cycle is 100 frames long. During frames 0 to 49 the key moves up 1
                // pixel on every fifth frame, 10 pixels in all; during frames 50 to 99 it moves
                // down the same 10 pixels.
                if (floatCycle < 50)
                {
                    if (floatCycle % 5 == 0)
                        rec.Y -= 1;

                    floatCycle += 1;
                }
                else
                {
                    if (floatCycle % 5 == 0)
                        rec.Y += 1;

                    floatCycle += 1;

                    if (floatCycle >= 100)
                        floatCycle = 0;
                }
            }
        }

        public override void PickUpCollectible(bool silent = false)
        {
            // The silent argument decides whether the base's pickup sound plays, whether the item
            // goes into the player's story items and whether the 180-frame found-item display
            // appears.
            base.PickUpCollectible(silent);

            if (!silent)
            {
                Game1.g.Player.AddStoryItemWithoutPopup("Boss Key", 1);
                Chapter.effectsManager.AddFoundItem("Boss Key", Game1.storyItemIcons["Boss Key"], "", 180);
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (!pickedUp && AbleToPickUp)
            {
                // The ray is drawn at 80% size with its origin at its own centre and placed at the
                // key's centre, so it turns in place. The degree value is converted to radians by
                // multiplying by pi/180.
                s.Draw(Game1.textbookRay, new Rectangle(rec.X + rec.Width / 2, rec.Y + rec.Height / 2, (int)(Game1.textbookRay.Width * 0.8f), (int)(Game1.textbookRay.Height * 0.8f)),
                        null, Color.White, rayRotation * HelperMethods.degreeToRadian, new Vector2(Game1.textbookRay.Width / 2, Game1.textbookRay.Height / 2), 0, 0);

                s.Draw(textureOnMap, rec, Color.White);
            }            
        }
    }

    /// <summary>
    /// A single pooled falling rock. finished is true while the rock is idle; Setup starts a fall,
    /// and the rock finishes itself after it falls and fades.
    /// </summary>
    public class Rock
    {
        Vector2 position;
        Vector2 velocity;

        Vector2 center;

        float rotation;
        float rotationAmount;

        float alpha = 1f;

        int type;

        bool spin;

        bool foreground;

        SpriteEffects flip;

        public bool finished = true;

        public Rock(bool foreground)
        {
            position = new Vector2();
            velocity = new Vector2();
            // Half of the 57-by-46 sprite frame. It is used as the draw origin, so rotation
            // happens around the rock's middle.
            center = new Vector2(28, 23);

            this.foreground = foreground;
        }

        public void Setup(int x, int y)
        {
            // Adds center because drawing uses center as the origin; this puts the frame's
            // top-left at the requested point.
            position.X = x + center.X;
            position.Y = y + center.Y;

            alpha = 1f;

            velocity = Vector2.Zero;

            // One chance in four to spin. Integer division makes the spin rate a whole number of
            // degrees per frame, from -5 to 4, and type picks one of six frames at X = 57 * type.
            spin = Game1.randomNumberGen.Next(4) == 0 ? true : false;
            rotationAmount = Game1.randomNumberGen.Next(-50, 50) / 10;
            rotation = Game1.randomNumberGen.Next(1, 350);

            type = Game1.randomNumberGen.Next(6);

            finished = false;
        }

        public void Update()
        {
            if (!finished)
            {
                if (spin)
                {
                    rotation += rotationAmount;

                    if (rotation >= 360)
                    {
                        rotation = 0;
                    }
                    else    if (rotation < 0)
                    {
                        rotation = 360;
                    }
                }

                // Gravity adds 0.8 per frame, or 0.95 for foreground rocks, so those fall faster.
                velocity.Y += 0.8f;

                if (foreground)
                {
                    velocity.Y += 0.15f;
                }
                
                position += velocity;

                // Past world Y 550, the alpha drops 0.015 per frame. After about 67 frames it
                // reaches zero and the rock goes back to the pool.
                if (position.Y > 550)
                {
                    alpha -= 0.015f;
                    if (alpha <= 0)
                    {
                        finished = true;
                    }
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (!finished)
            {
                s.Draw(Game1.interactiveObjects["Falling Rocks"], position, new Rectangle(57 * type, 0, 57, 46), Color.White * alpha, rotation * HelperMethods.degreeToRadian, center, 1, flip, 0);
            }
        }
    }
}
