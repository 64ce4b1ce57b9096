/*
 * Runs a staged set piece in which seven orbiting CallynRock objects burn out one after another,
 * each stage raising enemy spawns and meteor frequency until a white fade ends the sequence.
 * Update reads the finished state of the rocks from the most advanced down, so the highest
 * finished rock decides the stage, and burnoutState stops each stage's setup from running more
 * than once. The rock7 stage sets mapChanging, which fades a white overlay in, kills enemies, and
 * finally sets the chapter flag clearedFringeScience105. That one flag then drives everything
 * afterwards: the moon background, the ghost door, the pickable textbook, the visible companion
 * and the unlocked portals. The draw overrides and UpdateMapAnimations read the same flag, so the
 * before and after states never mix.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class FringeScience103 : MapClass
    {
        #region Fields

        /// <summary>
        /// deathdriveAmount caps Death Drives outside the shutI73Down branch of
        /// RespawnGroundEnemies; it rises from 1 to 2 when rock4 finishes.
        /// </summary>
        int backDelay = 5, sunDelay = 5, deathdriveAmount = 1;

        /// <summary>
        /// Counts down once per update while the burnout runs; a meteor launches when it reaches
        /// zero or below.
        /// </summary>
        int burnoutCooldown;
        /// <summary>
        /// Holds the number of the highest rock whose burnout has finished (0 to 7); comparing it
        /// with the stage each rock implies is what makes every stage's setup run only once.
        /// </summary>
        int burnoutState;

        /// <summary>
        /// Pool of 40 meteors filled in LoadContent; Update reuses only dead ones, so at most 40
        /// can fall at a time.
        /// </summary>
        List<Meteor> meteors;

        /// <summary>
        /// Static so other maps can pair their portals with these in SetDestinationPortals, the
        /// same way this map reads FringeScience102.toFringeScience103.
        /// </summary>
        public static Portal toCenterOfTheUniverse, toFringeScience102;

        // WHEN FINISHED BURNING:
        public static Portal toLostHallway;

        /// <summary>
        /// meteorSpawnTimer starts at 0, so the first meteor falls on the first burnout update.
        /// </summary>
        int meteorSpawnTimer;

        /// <summary>
        /// rock1 is set burning in the constructor; each later rock starts burning only when the
        /// one before it reports Finished.
        /// </summary>
        CallynRock rock1, rock2, rock3, rock4, rock5, rock6, rock7;

        // 7 callyn rocks orbit around the sun. As they activate, the amount of enemies per round increases

        Texture2D backgroundMoon;

        /// <summary>
        /// ghostDoor is drawn over toLostHallway only after the clearedFringeScience105 flag is
        /// set.
        /// </summary>
        Texture2D ghostDoor;
        /// <summary>
        /// Passed by ref into the toLostHallway portal and also stored in doorLocks under key "1".
        /// </summary>
        DoorLock ghostLock;

        /// <summary>
        /// The Sun thing in the background
        /// </summary>
        Dictionary<string, Texture2D> sun, farBack;

        /// <summary>
        /// Static, and its "idle" frame is published as the shared "Callyn Rock" texture while this
        /// map's content is loaded.
        /// </summary>
        public static Dictionary<string, Texture2D> comet;

        /// <summary>
        /// Relating to the gradual path change
        /// </summary>
        float mapChangeAlpha, mapChangeTimer;
        /// <summary>
        /// mapChanging is true only during the closing white fade; it suspends meteors and the
        /// per-update respawn while it runs.
        /// </summary>
        bool mapChanging;

        /// <summary>
        /// sunEmitter is placed at the same point as sunCenter (2026, 494), so the sun sound comes
        /// from the point the rocks orbit.
        /// </summary>
        SoundEmitter sunEmitter;

        Vector2 sunCenter;

        /// <summary>
        /// backFrame indexes both the far-background and sun animation dictionaries.
        /// </summary>
        int backFrame, sunFrame;

        /// <summary>
        /// Starts hidden and is revealed once the chapter flag is set.
        /// </summary>
        JarodKhan jarod;

        /// <summary>
        /// Kept as a field so Update can enable pickup after the level is cleared.
        /// </summary>
        Textbook textbook;
        #endregion

        #region Methods

        /// <summary>
        /// Sets size and scroll first, because SetPortals and the object placements below read
        /// mapRec.Y and platforms[0].
        /// </summary>
        public FringeScience103(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // mapRec comes out as (0, -220, 4096, 1024): -1300 + 1080 gives a top of -220, and the
            // Y offsets of the objects below are measured from it.
            mapWidth = 4096;
            mapHeight = 1300;
            mapName = "Fringe Science 103";
            displayName = "Fringe Science 102";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1024);
            enemyAmount = 4;

            yScroll = true;
            zoomLevel = 0.9f;
            // AddPlatforms has to come before SetPortals, which anchors two portals on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.none;

            // Each count starts at zero, and RespawnGroundEnemies increments it when it adds an
            // enemy of that name.
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            enemyNamesAndNumberInMap.Add("Virus", 0);
            enemyNamesAndNumberInMap.Add("Future Frog", 0);

            #region Rocks
            // 174 + 320 gives 494, the same Y as the sun sound emitter in LoadContent.
            sunCenter = new Vector2(2026, 174 + 320);
            rock1 = new CallynRock(2384, 376, game, sunCenter, 300f, true);
            rock2 = new CallynRock(2186, 138, game, sunCenter, 50f, false);
            rock3 = new CallynRock(1796, 106, game, sunCenter, 100f, false);
            rock4 = new CallynRock(1796, 106, game, sunCenter, 150f, true);
            rock5 = new CallynRock(1796, 106, game, sunCenter, 200f, false);
            rock6 = new CallynRock(1796, 106, game, sunCenter, 250f, false);
            rock7 = new CallynRock(1796, 106, game, sunCenter, 0f, true);

            // Burning rock1 at once makes it the first rock; when it finishes, Update starts stage
            // 1 and the chain begins.
            rock1.BurnOut(0);

            // Keys must be unique strings because the dictionary Add throws on a duplicate; the
            // barrels and the companion carry on the numbering from 8.
            interactiveObjects.Add("1", rock1);
            interactiveObjects.Add("2", rock2);
            interactiveObjects.Add("3", rock3);
            interactiveObjects.Add("4", rock4);
            interactiveObjects.Add("5", rock5);
            interactiveObjects.Add("6", rock6);
            interactiveObjects.Add("7", rock7);
            #endregion

            #region Barrels
            // Every barrel Y is mapRec.Y plus a per-barrel offset plus 254; for example the first
            // one sits at -220 + 97 + 254 = 131.
            interactiveObjects.Add("8", new Barrel(game, 865, mapRec.Y + 97 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            interactiveObjects.Add("9", new Barrel(game, 3272, mapRec.Y + 407 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            interactiveObjects.Add("10", new Barrel(game, 2722, mapRec.Y + 147 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            interactiveObjects.Add("11", new Barrel(game, 3910, mapRec.Y + 381 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            interactiveObjects.Add("12", new Barrel(game, 1405, mapRec.Y + 350 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            interactiveObjects.Add("13", new Barrel(game, 406, mapRec.Y + 319 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphereOrange, true));
            interactiveObjects.Add("14", new Barrel(game, 3412, mapRec.Y + 47 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphereOrange, true));
            interactiveObjects.Add("15", new Barrel(game, 3704, mapRec.Y + 220 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.scienceSphereOrange, true));
            interactiveObjects.Add("16", new Barrel(game, 615, mapRec.Y + 419 + 254, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.cubeOrange, true));
            #endregion

            #region Adding NPCs
            #region Texts
            string jarodText = "I'm glad the sun went down... hey, is that the Jarod Stone? Wow! Off I go ~"; 
            string secondJarodText = "This place is weird. Not home material.";
            #endregion

            // Created hidden and floating; Update sets IsHidden to false once
            // clearedFringeScience105 is set.
            jarod = new JarodKhan(773, mapRec.Y + 68 + 254, player, false, jarodText, secondJarodText, true) { IsHidden = true, floating = true, rotation = 24 };
            interactiveObjects.Add("17", jarod);
            #endregion
            ((Game1.mapManager.maps["Forest of Ents"]) as ForestOfEnts).jarods.Add(jarod);

            #region Adding Collectibles
            // The pickup stays disabled until Update sees the cleared flag.
            textbook = new Textbook(3805, mapRec.Y + 750 + 90, 1, false);
            textbook.AbleToPickUp = false;
            collectibles.Add("1", textbook);
            #endregion
        }

        /// <summary>
        /// Calls the base loader first, then loads the content for every enemy type this map can
        /// spawn.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            // Load bunch of enemies

            EnemyContentLoader.MikeChipEnemy(content);
            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.Frog(content);
            EnemyContentLoader.VirusEnemy(content);
        }

        #region Content
        /// <summary>
        /// The sun background is appended to background here, and Draw later swaps the moon texture
        /// into background[0] once the level is cleared.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Science\\CH3\\FringeScience104\\backgroundSun"));
            comet = ContentLoader.LoadContent(content, "Maps\\Science\\CH3\\FringeScience104\\comet");
            sun = ContentLoader.LoadContent(content, "Maps\\Science\\CH3\\FringeScience104\\sun");
            farBack = ContentLoader.LoadContent(content, "Maps\\Science\\CH3\\FringeScience104\\background animation");
            backgroundMoon = content.Load<Texture2D>("Maps\\Science\\CH3\\FringeScience104\\backgroundMoon");
            // Replaces the shared "Callyn Rock" texture with the comet's idle frame;
            // UnloadNPCContent puts whiteFilter back.
            Game1.interactiveObjects["Callyn Rock"] = comet["idle"];

            ghostDoor = content.Load<Texture2D>("GhostDoor");

            // A fixed pool of 40 meteors is built here and reused by Update.
            meteors = new List<Meteor>();
            for (int i = 0; i < 40; i++)
            {
                meteors.Add(new Meteor(game));
            }

            Sound.LoadZoneBank("science.bnk");
            // Clears the old emitters before adding the sun emitter, so emitters from earlier
            // loads do not pile up.
            soundEmitters.Clear();
            LoadNPC("Jarod Khan", null, "student_male");
            SetUpSoundEmitter(ref sunEmitter, 2026, 494);
            // The sun sound plays only while the sun is still burning; after the flag is set the
            // map loads silent.
            if (!game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                Sound.PlaySoundEvent(sunEmitter.soundObject, "object_sun_play");
            }
        }

        /// <summary>
        /// Undoes the shared texture swap made in LoadContent and unloads the companion's assets.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Game1.interactiveObjects["Callyn Rock"] = Game1.whiteFilter;
            UnloadNPC("Jarod Khan", null, "student_male");
        }
        #endregion

        #region Enemies
        /// <summary>
        /// Runs the base spawn first, then places extra enemies using the inherited pos, monsterX
        /// and platformNum values as they stand after it.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // A stolen item in this map that no enemy holds gets a Virus to carry it; if the spawn
            // rectangle overlaps the player, heldByEnemy stays false and the next call tries
            // again.
            foreach (StolenItem item in game.stolenItems)
            {
                if (item.mapName == mapName && item.heldByEnemy == false)
                {
                    Virus virus = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - virus.Rec.Height - 10;
                    virus.Position = new Vector2(monsterX, monsterY);
                    Rectangle rec = new Rectangle(virus.RecX, monsterY, virus.Rec.Width, virus.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        item.heldByEnemy = true;
                        virus.SetStolenItem(item);
                        virus.UpdateRectangles();
                        AddEnemyToEnemyList(virus);
                    }
                }
            }

            // Once shutI73Down is set, each of the three types is topped up to 2, one of each per
            // call; only the Death Drive checks for overlap with the player.
            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                if (enemyNamesAndNumberInMap["Death Drive"] < 2)
                {
                    DeathDrive deathdrive = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 2, null);
                    monsterY = platforms[platformNum].Rec.Y - deathdrive.Rec.Height - 1;
                    deathdrive.Position = new Vector2(monsterX, monsterY);
                    deathdrive.Hostile = true;
                    deathdrive.TimeBeforeSpawn = 360;
                    Rectangle rec = new Rectangle(deathdrive.RecX, monsterY, deathdrive.Rec.Width, deathdrive.Rec.Height);
                    if (!rec.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(deathdrive);
                        enemyNamesAndNumberInMap["Death Drive"]++;
                    }
                }

                if (enemyNamesAndNumberInMap["Virus"] < 2)
                {
                    Virus virus = new Virus(pos, "Virus", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - virus.Rec.Height - 1;
                    virus.Position = new Vector2(monsterX, monsterY);
                    virus.TimeBeforeSpawn = 200;
                    AddEnemyToEnemyList(virus);
                    enemyNamesAndNumberInMap["Virus"]++;
                }

                if (enemyNamesAndNumberInMap["Future Frog"] < 2)
                {
                    FutureFrog futurefrog = new FutureFrog(pos, "Future Frog", game, ref player, this, 200, Enemy.EnemyLevel.basic);
                    monsterY = platforms[platformNum].Rec.Y - futurefrog.Rec.Height - 1;
                    futurefrog.Position = new Vector2(monsterX, monsterY);
                    futurefrog.TimeBeforeSpawn = 200;
                    AddEnemyToEnemyList(futurefrog);
                    enemyNamesAndNumberInMap["Future Frog"]++;
                    return;
                }
            }

            else if (enemyNamesAndNumberInMap["Death Drive"] < deathdriveAmount)
            {
                DeathDrive deathdrive = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 2, null);
                monsterY = platforms[platformNum].Rec.Y - deathdrive.Rec.Height - 1;
                deathdrive.Position = new Vector2(monsterX, monsterY);
                deathdrive.Hostile = true;
                deathdrive.TimeBeforeSpawn = 380;
                // If the spawn would overlap the player, nothing is added and the count stays the
                // same, so a later call retries.
                Rectangle rec = new Rectangle(deathdrive.RecX, monsterY, deathdrive.Rec.Width, deathdrive.Rec.Height);
                if (!rec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(deathdrive);
                    enemyNamesAndNumberInMap["Death Drive"]++;
                    return;
                }
            }
            else
            {
                spawnEnemies = false;
            }
        }

        /// <summary>
        /// Runs only the base spawn and skips this map's extra enemy logic.
        /// </summary>
        public void RespawnEnemyWaves()
        {
            base.RespawnGroundEnemies();
        }
        #endregion

        #region Music / Sounds
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_fringe_science");
        }

        public override void PlayBackgroundMusic()
        {
            // Once the level is cleared, the music is set to none and paused on every update, and
            // PlayTrack is never reached.
            if (game.ChapterThree.ChapterBooleans["clearedFringeScience105"]) // Stop music
            {
                currentBackgroundMusic = Sound.MusicNames.none;
                Sound.PauseCurrentMusic();
                return;
            }
            Sound.PlayTrack(currentBackgroundMusic.ToString());
        }

        #endregion

        /// <summary>
        /// Update runs in three parts: an after-clear branch, a burnout branch gated by
        /// burnoutState and mapChanging, and finally the stage check that moves burnoutState
        /// forward.
        /// </summary>
        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

            #region Post Fringe103 events
            // When shutI73Down is set, this call and the one in the burnout branch can both run in
            // the same update.
            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                RespawnGroundEnemies();
            }
            #endregion
            // These assignments repeat on every update after the flag is set; UpdateMapAnimations
            // relocks toLostHallway only while the flag is false, so the two never conflict.
            if (game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                textbook.AbleToPickUp = true;
                jarod.IsHidden = false;
                toLostHallway.hideLock = false;
                toLostHallway.IsUseable = true;

                if (!toCenterOfTheUniverse.IsUseable)
                {
                    toCenterOfTheUniverse.IsUseable = true;
                }

                if (!toFringeScience102.IsUseable)
                {
                    toFringeScience102.IsUseable = true;
                }
            }
            else
            {
                #region Fringe 103 -- Sun burnout animation
                // Meteors and respawns run from stage 1 through stage 6; stage 7 always comes with
                // mapChanging set, so this branch stops then.
                if (burnoutState > 0 && !mapChanging)
                {
                    RespawnGroundEnemies();

                    meteorSpawnTimer--;

                    #region Spawning Meteors
                    if (meteorSpawnTimer <= 0)
                    {
                        foreach (Meteor m in meteors)
                        {
                            if (m.dead)
                            {
                                // X is a random value from 1000 up to MapWidth - 101, and Y is 150
                                // above the map top (-370). The X velocity is -0.8 to 0.7, the Y
                                // velocity is 0.25 to 0.99, and the third value is 8 to 13.
                                m.SetUp(Game1.randomNumberGen.Next(1000, MapWidth - 100), mapRec.Y - 150, new Vector2(Game1.randomNumberGen.Next(-8, 8) / 10f, Game1.randomNumberGen.Next(25, 100) / 100f), 8 + Game1.randomNumberGen.Next(0, 6), 25, 0, 300, platforms[0]);
                                projectiles.Add(m);
                                // The interval shortens as stages go on: stage 1 gives 150 - 10 =
                                // 140 updates and stage 6 gives 90. If all 40 meteors are alive,
                                // the timer stays at zero or below and the launch is retried on
                                // every update.
                                meteorSpawnTimer = 150 - burnoutState * 10;
                                // Only stages 5 and 6 add a rumble and a camera shake to each
                                // meteor.
                                if (burnoutState > 4)
                                {
                                    Sound.PlayGlobalSoundEvent("cutscene_map_rumble");
                                    game.Camera.ShakeCamera(10, 5f);
                                }
                                // The break limits each launch to one meteor.
                                break;
                            }
                        }
                    }
                    #endregion
                }
                #endregion
                #region Fringe 103 -- Sun burnout animation end
                else if (mapChanging)
                {
                    // At 0.008 per update the alpha passes 1 after about 126 updates.
                    // mapChangeTimer then counts to 160 before the flag is set, so the whole fade
                    // takes roughly 287 updates.
                    if (mapChangeAlpha > 1) // Opaque
                    {
                        if (mapChangeTimer < 90) // Dark screen is still appearing
                        {
                            game.Camera.ShakeCamera(2, 25);
                        }

                        if (mapChangeTimer < 160)
                        {
                            mapChangeTimer++;
                        } 
                        else
                        {
                            // Setting the flag moves all later updates into the after-clear branch
                            // and switches the draw code to the night state.
                            game.ChapterThree.ChapterBooleans["clearedFringeScience105"] = true;
                            mapChanging = false;
                        }
                    }
                    else
                    {
                        mapChangeAlpha += 0.008f;
                        // The shake grows with the fade, from 5 at alpha 0 to 20 near alpha 1.
                        game.Camera.ShakeCamera(2, 5f + 15 * mapChangeAlpha);
                    }

                    // From about halfway through the fade (around update 63), every update zeroes
                    // enemy health and experience, and clears the sound objects of all
                    // projectiles, meteors included.
                    if (mapChangeAlpha > 0.5f)
                    {
                        foreach (Enemy enemy in enemiesInMap)
                        {
                            enemy.experienceGiven = 0;
                            enemy.Health = 0;
                        }

                        foreach (var item in projectiles)
                        {
                            item.ClearSoundObject();
                        }
                    }
                }
                #endregion
            }

            #region The big endgame

            // Checked from the highest rock down, so only the most advanced finished rock counts.
            // Each stage starts the next rock's burnout and turns spawning back on.
            if (rock7.Finished)
            {
                // The flag check stops stage 7 from starting again after the fade; burnoutState
                // stays at 7 once the level is cleared.
                if (burnoutState != 7 && !game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
                {
                    Sound.PlayGlobalSoundEvent("map_transition");
                    mapChanging = true;
                    burnoutState = 7;
                }
            }
            else if (rock6.Finished)
            {
                if (burnoutState != 6)
                {
                    spawnEnemies = true;
                    rock7.BurnOut(250);
                    burnoutState = 6;
                }
            }
            else if (rock5.Finished)
            {
                if (burnoutState != 5)
                {
                    rock6.BurnOut(180);
                    spawnEnemies = true;
                    burnoutState = 5;
                }
            }
            else if (rock4.Finished)
            {
                if (burnoutState != 4)
                {
                    // Raising the cap to 2 lets the pre-shutI73Down spawn branch keep two Death
                    // Drives alive from this stage on.
                    deathdriveAmount = 2;
                    spawnEnemies = true;
                    rock5.BurnOut(150);
                    burnoutState = 4;
                }
            }
            else if (rock3.Finished)
            {
                if (burnoutState != 3)
                {
                    rock4.BurnOut(120);
                    spawnEnemies = true;
                    burnoutState = 3;
                }
            }
            else if (rock2.Finished)
            {
                if (burnoutState != 2)
                {
                    burnoutState = 2;
                    spawnEnemies = true;
                    rock3.BurnOut(120);
                }
            }
            else if (rock1.Finished)
            {
                if (burnoutState != 1)
                {
                    // Update sets this portal usable again once clearedFringeScience105 is set.
                    toFringeScience102.IsUseable = false; // Disable path to 102 because we'll be looping around it
                    burnoutState = 1;
                    game.Camera.ShakeCamera(60, 5f);
                    rock2.BurnOut(120);
                    spawnEnemies = true;
                }
            }
            #endregion
        }

        /// <summary>
        /// Before the level is cleared, this keeps the hallway door locked and hidden on every
        /// update and advances backFrame, which both parallax layers use.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            #region Game Events after 103
            if (!game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                toLostHallway.hideLock = true;
                toLostHallway.IsUseable = false;
                HelperMethods.UpdateAnimation(ref backDelay, 4, ref backFrame, 27);
            }
            #endregion
        }

        /// <summary>
        /// ghostLock must exist before toLostHallway is built, because the portal receives it by
        /// ref.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();
            ghostLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);
            toCenterOfTheUniverse = new Portal(2305, platforms[0], "Fringe Science 103", Portal.DoorType.none);
            toFringeScience102 = new Portal(50, platforms[0], "Fringe Science 103", Portal.DoorType.none);
            toCenterOfTheUniverse.FButtonYOffset = -30;
            toCenterOfTheUniverse.PortalNameYOffset = -30;
            // Starts unusable; the after-clear branch of Update enables it.
            toCenterOfTheUniverse.IsUseable = false;
            // The door's Y is derived from mapRec.Y plus the game's portal height, so it follows
            // the same origin as the other placements.
            toLostHallway = new Portal(2924, mapRec.Y + 364 + (int)game.portalSize.Y + 35, "Fringe Science 103", ref ghostLock, Portal.DoorType.Door);
        }

        /// <summary>
        /// Pairs each of this map's portals with the static portal that leads back from its
        /// destination map.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toFringeScience102, FringeScience102.toFringeScience103);
            portals.Add(toCenterOfTheUniverse, CenterOfTheUniverse.toFringeScience103);
            portals.Add(toLostHallway, GhostHallway.toFringe102);
        }

        public override void Draw(SpriteBatch s)
        {
            #region Background change after burnout
            // The swap happens once: after background[0] holds backgroundMoon, the reference check
            // skips the assignment.
            if (game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                if (background[0] != backgroundMoon)
                {
                    background[0] = backgroundMoon;
                }
            }
            #endregion

            base.Draw(s);

            // Drawn after base.Draw, so the ghost door appears on top of the map.
            if (game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                DrawGhostPortal(s, ghostDoor, toLostHallway);
            }
        }

        /// <summary>
        /// Opens its own batch with the camera transform, so every draw here must stay between
        /// Begin and End.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            #region Drawing Interactive Objects in foreground

            foreach (KeyValuePair<string, InteractiveObject> keyValuePair in interactiveObjects)
            {
                if (keyValuePair.Value.Foreground)
                {
                    keyValuePair.Value.Draw(s);
                }
            }
            #endregion

            #region All white
            if (!game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                // The overlay covers all of mapRec at mapChangeAlpha, which is 0 until the fade
                // starts; after the level is cleared it is not drawn at all.
                s.Draw(Game1.whiteFilter, mapRec, Color.White * mapChangeAlpha);
            }

            #endregion
            s.End();
        }

        /// <summary>
        /// Draws the animated far background and the sun only before the level is cleared;
        /// afterwards just the base layers, with the moon background, remain.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            #region Drawing Parallax
            if (!game.ChapterThree.ChapterBooleans["clearedFringeScience105"])
            {
                // The keys are built from backFrame, so each dictionary needs an entry for every
                // value backFrame can take.
                s.Draw(farBack["background" + backFrame], mapRec, Color.White);
                s.Draw(sun["sun" + backFrame], new Vector2(1826, mapRec.Y + 248), Color.White);
            }
            #endregion
            s.End();
        }

        #endregion
    }
}
