/*
 * Builds one map and drives its progress. The constructor places platforms, portals, an elevator,
 * barrels, torches, lab equipment, a quest sign, collectibles and a hidden note, and LoadContent
 * then gives them textures, NPCs and sounds. Each frame, Update reads and writes flags in
 * game.ChapterThree.ChapterBooleans to run the keycard lab activation, the eight chained
 * equipment-stealing stages, the battery pickup, the elevator path and the key unlock, so progress
 * lives in those shared flags rather than in fields here. UpdateMapAnimations eases zoom and
 * vertical camera offset according to the region the player stands in. Drawing is split into a
 * background pass, the base world pass with torches and elevator added, and a foreground pass
 * whose pipe fades while the player stands behind it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace CynoNix
{
    /// <summary>
    /// Vertical positions are written as mapRec.Y plus a distance from the map's top. With mapRec.Y
    /// set to -2600 in the constructor, an offset of 2908 lands at world Y 308.
    /// </summary>
    class ExperimentalWing : MapClass
    {
        /// <summary>
        /// These are static, so the neighbouring maps' portals can be paired with them through the
        /// class name. Each SetPortals call replaces them with new instances.
        /// </summary>
        public static Portal toFrankensteinsCastle, toRoom2, toRoger;

        /// <summary>
        /// Filled in LoadContent. battery is taken from Game1.storyItemIcons instead of being
        /// loaded through content.
        /// </summary>
        private Texture2D pipeFore, back1, back2, back3, sky, foreground, foreground2, foreground3, torch, elevatorTexture,
            slugEyes, labFrame, cabinet1, cabinet2, cupboard, gadget, gadget2, gadget3, hangingThing, jar, lamp,
            lamps, panels1, panels2, panels3, panels4, skeleton, swipe, table, battery, scienceTA;

        /// <summary>
        /// Registered in switches under key "1". While inactive, Update polls it with CheckSwitch;
        /// once it is active, Update keeps room3ElevatorActive set.
        /// </summary>
        private WallSwitch elevatorButton;
        private MovingPlatform elevator;
        /// <summary>
        /// Created empty and handed to the elevator. Update adds the two stops to this same list
        /// once the elevator flag is set, and its Count of zero is what keeps that from happening
        /// twice.
        /// </summary>
        private List<Vector2> path;
        /// <summary>
        /// 1 is fully drawn and 0 is invisible. It moves 0.05 per foreground draw, so a full fade
        /// takes about 20 draws, and each direction stops once it passes its limit.
        /// </summary>
        private float pipeAlpha = 1f;
        /// <summary>
        /// pipeRec fades the pipe, the two normalZoom rectangles mark where the map stays at normal
        /// zoom, and labRec gates both the stealing stages and the deeper camera offset.
        /// </summary>
        private Rectangle pipeRec, normalZoomRecTop, normalZoomRecBottom, labRec;
        /// <summary>
        /// Holds the platform index of the last spawn attempt. It starts at 0, so if platformNum is
        /// also 0 on the first call, nothing spawns until platformNum changes.
        /// </summary>
        private int lastPlat;
        /// <summary>
        /// Each sprite position sits about 15 to 17 pixels right and 84 to 85 pixels below the
        /// matching PyramidTorch, for example torch "1" at 2969, +690 and its sprite at 2986, +775.
        /// </summary>
        private List<Vector2> torchPositions;
        /// <summary>
        /// Counts down once per Update after the lab is activated. The frame it reaches zero is the
        /// only frame the follow-up dialogue is queued.
        /// </summary>
        private int labCycledTimer;
        /// <summary>
        /// Built hidden. It is revealed only by the keycard interaction in Update, and reading it
        /// sets foundKarinJournal.
        /// </summary>
        private NoteStand karinsNote;
        /// <summary>
        /// Each piece is created in the constructor, textured in LoadContent and registered in
        /// interactiveObjects. Most are also grouped into stages. tableEq, cabinet1Eq and the four
        /// panels are read directly by Update and the draw methods.
        /// </summary>
        private LabEquipment cabinet1Eq, cabinet2Eq, cupboardEq, gadgetEq, gadget2Eq, gadget3Eq, gadget4Eq,
          hangingThingEq, jarEq, jar2Eq, jar3Eq, lampEq, lamp2Eq, panels1Eq, panels2Eq, panels3Eq,
          panels4Eq, skeletonEq, tableEq;
        /// <summary>
        /// frec is where the interact prompt appears. swipRec is both the player's trigger area for
        /// the keycard and the rectangle the swipe texture is stretched to.
        /// </summary>
        public Rectangle frec, swipRec, labSceneRec;
        /// <summary>
        /// The stages are run strictly in order by Update. Each one activates the next when it
        /// reports Finished.
        /// </summary>
        private StealLabEquipmentStage stage1, stage2, stage3, stage4, stage5, stage6, stage7, stage8;
        /// <summary>
        /// Locked in the constructor and unlocked only when finishedLootingLab is true.
        /// </summary>
        private CastleKeyCollectible castleKey;
        /// <summary>
        /// Its rec serves both as the pickup hit area and as the rectangle the battery icon is
        /// drawn into.
        /// </summary>
        private Sparkles batterySparkles;
        /// <summary>
        /// The same instance is also appended to the castle map's fires list in the constructor.
        /// </summary>
        private FrankensteinFire fire;
        private SoundEmitter sludgeSound;

        /// <summary>
        /// SetTexture is called here on the LabEquipment objects, which relies on the constructor
        /// having created them. The constructor always runs before this instance method.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("frankenstein.bnk");

            back1 = content.Load<Texture2D>("Maps/Literature/Room3/background");
            back2 = content.Load<Texture2D>("Maps/Literature/Room3/background2");
            back3 = content.Load<Texture2D>("Maps/Literature/Room3/background3");
            torch = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/torch");
            pipeFore = content.Load<Texture2D>("Maps/Literature/Room3/pipeFore");
            sky = content.Load<Texture2D>("Maps/Literature/Room3/sky");
            foreground = content.Load<Texture2D>("Maps/Literature/Room3/foreground");
            foreground2 = content.Load<Texture2D>("Maps/Literature/Room3/foreground2");
            foreground3 = content.Load<Texture2D>("Maps/Literature/Room3/foreground3");
            elevatorTexture = content.Load<Texture2D>("Maps/Literature/FrankensteinsCastle/elevator");
            slugEyes = content.Load<Texture2D>("InteractiveObjects/SlugEyes");
            // Reuses the shared story item icon instead of loading a separate texture.
            battery = Game1.storyItemIcons["Elevator Battery"];

            labFrame = content.Load<Texture2D>("Maps/Literature/Room3/frame");
            cabinet1 = content.Load<Texture2D>("Maps/Literature/Room3/cabinet1");
            cabinet2 = content.Load<Texture2D>("Maps/Literature/Room3/cabinet2");
            cupboard = content.Load<Texture2D>("Maps/Literature/Room3/cupboard");
            gadget = content.Load<Texture2D>("Maps/Literature/Room3/gadget1");
            gadget2 = content.Load<Texture2D>("Maps/Literature/Room3/gadget2");
            gadget3 = content.Load<Texture2D>("Maps/Literature/Room3/gadget3");
            hangingThing = content.Load<Texture2D>("Maps/Literature/Room3/hangingThing");
            jar = content.Load<Texture2D>("Maps/Literature/Room3/jar");
            lamp = content.Load<Texture2D>("Maps/Literature/Room3/lamp");
            lamps = content.Load<Texture2D>("Maps/Literature/Room3/lamps");
            panels1 = content.Load<Texture2D>("Maps/Literature/Room3/panels1");
            panels2 = content.Load<Texture2D>("Maps/Literature/Room3/panels2");
            panels3 = content.Load<Texture2D>("Maps/Literature/Room3/panels3");
            panels4 = content.Load<Texture2D>("Maps/Literature/Room3/panels4");
            skeleton = content.Load<Texture2D>("Maps/Literature/Room3/skeleton");
            swipe = content.Load<Texture2D>("Maps/Literature/Room3/swipe");
            table = content.Load<Texture2D>("Maps/Literature/Room3/table");

            //set sprites
            cabinet1Eq.SetTexture(cabinet1); cabinet2Eq.SetTexture(cabinet2); cupboardEq.SetTexture(cupboard);
            // gadget4Eq reuses the gadget3 texture. The three jars share jar and the two lamps
            // share lamp.
            gadgetEq.SetTexture(gadget); gadget2Eq.SetTexture(gadget2); gadget3Eq.SetTexture(gadget3); gadget4Eq.SetTexture(gadget3);
            hangingThingEq.SetTexture(hangingThing); jarEq.SetTexture(jar); jar2Eq.SetTexture(jar); jar3Eq.SetTexture(jar);
            lampEq.SetTexture(lamp); lamp2Eq.SetTexture(lamp); panels1Eq.SetTexture(panels1); panels2Eq.SetTexture(panels2);
            panels3Eq.SetTexture(panels3); panels4Eq.SetTexture(panels4); skeletonEq.SetTexture(skeleton); tableEq.SetTexture(table);

            scienceTA = content.Load<Texture2D>("NPC/Science TA");

            //set SlugEyeBarrel sprites
            foreach(KeyValuePair<string, InteractiveObject> i in interactiveObjects)
            {
                // Only SlugEyeBarrel entries get the slug-eye sprite. The other barrels keep the
                // sprite they were constructed with.
                if(i.Value is SlugEyeBarrel)
                {
                    i.Value.Sprite = slugEyes;
                }
            }

            // These calls mirror the UnloadNPC calls in UnloadNPCContent with identical arguments,
            // so a change to one list needs the same change to the other.
            LoadNPC("Dr. Watson", null, "student_male", false);
            LoadNPC("The Janitor", null, "student_male", false);
            LoadNPC("The Princess", null, "student_male", false);
            LoadNPC("Science TA", null, "", true);

            // Turns on enemy spawning for this map. Update additionally calls RespawnGroundEnemies
            // while fewer than enemyAmount enemies are present.
            spawnEnemies = true;

            // The same two event names and the same count of 2 are passed to UnloadSoundEvents,
            // keeping load and unload paired.
            Sound.LoadSoundEvents(new string[] {
                "object_item_shimmer_play", "object_item_shimmer_stop"
            }, 2);

            // Emitters are set once on load here and again on each entry through the override
            // below.
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // The list is cleared after the base call, which drops anything already in it,
            // including what the base call added. Repeated entries therefore end with a single
            // sludge emitter.
            soundEmitters.Clear();

            // SetUpSoundEmitter receives the field by ref and must leave it non-null, because the
            // next line reads its soundObject.
            SetUpSoundEmitter(ref sludgeSound, 5090, mapRec.Y + 3110);
            Sound.PlaySoundEvent(sludgeSound.soundObject, "green_sludge_play");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Loads the Frankenbat data before RespawnGroundEnemies starts creating Frankenbat
            // instances.
            EnemyContentLoader.FrankenbatEnemy(content);
        }

        /// <summary>
        /// Adds at most one Frankenbat per call. It reads platformNum, monsterX and pos after
        /// base.RespawnGroundEnemies has run.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // A spawn is attempted only when the platform index differs from the previous attempt.
            // lastPlat is updated before the spawn checks, so a rejected spawn is not retried on
            // the same platform.
            if (lastPlat != platformNum)
            {
                lastPlat = platformNum;
                // The counter lookup throws unless the constructor has already added the
                // "Frankenbat" key, which it does.
                if (enemyNamesAndNumberInMap["Frankenbat"] < enemyAmount)
                {
                    Frankenbat enemy = new Frankenbat(pos, "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 50, 100);
                    // Puts the enemy's bottom 10 pixels above the platform top. For example, a
                    // platform at Y 500 and an enemy 80 tall give monsterY 410.
                    monsterY = platforms[platformNum].Rec.Y - enemy.Rec.Height - 10;
                    enemy.Position = new Vector2(monsterX, monsterY);
                    // The enemy waits 180 frames before appearing.
                    enemy.TimeBeforeSpawn = 180;
                    Rectangle replace = new Rectangle(enemy.RecX, monsterY, enemy.Rec.Width, enemy.Rec.Height);
                    // If the spawn box overlaps the player, the enemy is dropped without being
                    // counted or added.
                    if (!replace.Intersects(player.Rec))
                    {
                        enemy.UpdateRectangles();
                        // The counter rises only for enemies actually added, which keeps the cap
                        // check above consistent with what is on the map.
                        enemyNamesAndNumberInMap["Frankenbat"]++;
                        AddEnemyToEnemyList(enemy);
                    }
                }
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("Dr. Watson", null, "student_male", false);
            UnloadNPC("The Janitor", null, "student_male", false);
            UnloadNPC("The Princess", null, "student_male", false);
            UnloadNPC("Science TA", null, "", true);

            Sound.UnloadSoundEvents(new string[] {
                "object_item_shimmer_play", "object_item_shimmer_stop"
            }, 2);
        }

        public override void PlayBackgroundMusic()
        {
            // Called every frame from Update, with the track name taken from
            // currentBackgroundMusic as set in the constructor.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        /// <summary>
        /// Sets the map size first, because mapRec and every position after it depend on mapHeight
        /// through mapRec.Y.
        /// </summary>
        public ExperimentalWing(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            

            mapHeight = 3680;
            mapWidth = 8559;
            mapName = "Room 3";
            displayName = "Experimental Wing";
            // With height 3680, Y is -3680 + 1080 = -2600, giving a rectangle of 8559 by 3380.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, mapHeight - 300);
            // Caps both the total enemy count checked in Update and the Frankenbat counter checked
            // in RespawnGroundEnemies.
            enemyAmount = 8;
            yScroll = true;                 
            zoomLevel = 1f;
            //set platforms
            AddPlatforms();

            // Platforms are added before this, so the elevator added below comes after all of them
            // in the platforms list.
            AddBounds();

            AddNPCs();

            // Creates the static portals. SetDestinationPortals pairs them with the neighbours'
            // portals later.
            SetPortals();

            //elevator stuff
            path = new List<Vector2>();

            // The elevator starts at world Y 308 with an empty path. It gets its stops only once
            // the elevator flag is set.
            elevator = new MovingPlatform(Game1.whiteFilter, new Rectangle(231, mapRec.Y + 2908, 210, 50), true, false, false, path, 5f, 100f, Platform.PlatformType.Stone, false);
            // Adding it to platforms gives the moving elevator the same treatment as the fixed
            // platforms.
            platforms.Add(elevator);
            pipeRec = new Rectangle(3421, mapRec.Y + 1790, 423, 336);
            // The button next to the elevator starts inactive.
            elevatorButton = new WallSwitch(Game1.switchTexture, new Rectangle(519, mapRec.Y + 2874, 333, 335), false);
           
            // Switches are stored by key, so "1" must not be reused for another switch.
            switches.Add("1", elevatorButton);
            swipRec = new Rectangle(2209, mapRec.Y + 699, 120, 126);

            // Its width of mapWidth - 2803 makes it run from x 2803 to the map's right edge at
            // 8559.
            normalZoomRecTop = new Rectangle(2803, mapRec.Y + 536, mapWidth - 2803, 484);
            // Together with the rectangle above, this marks where the camera stays at normal zoom.
            // Outside both, UpdateMapAnimations zooms out.
            normalZoomRecBottom = new Rectangle(195, mapRec.Y + 1048, 3645, 2160);

            // Covers the laboratory. Being inside it is required for the stealing stages to
            // advance and for the camera to shift up to -130.
            labRec = new Rectangle(167, mapRec.Y + 164, 2621, 888);

            //collectible stuff
            castleKey = new CastleKeyCollectible(2213, mapRec.Y + 752);
            // The key cannot be taken until Update sees finishedLootingLab.
            castleKey.AbleToPickUp = false;

            collectibles.Add("1", castleKey);

            // Its position matches the spot where the battery icon is drawn once it becomes
            // available.
            batterySparkles = new Sparkles(800, mapRec.Y + 870);

            //house torches
            interactiveObjects.Add("1", new PyramidTorch(2969, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));
            // Interactive objects use keys "1" to "88" shared across torches, barrels, equipment,
            // note and fire. Every key is distinct, as dictionary Add requires.
            interactiveObjects.Add("2", new PyramidTorch(960, mapRec.Y + 2885, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("3", new PyramidTorch(7619, mapRec.Y + 690 , PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("4", new PyramidTorch(7135, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("5", new PyramidTorch(6400, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("6", new PyramidTorch(5375, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("7", new PyramidTorch(4641, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));
            interactiveObjects.Add("8", new PyramidTorch(3590, mapRec.Y + 690, PyramidTorch.FireColor.orange, true, 0.7f));

            //upper gameroom barrels
            interactiveObjects.Add("9", new Barrel(game, 5614, mapRec.Y + 654, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor));
            interactiveObjects.Add("10", new Barrel(game, 6136, mapRec.Y + 653, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor));
            interactiveObjects.Add("11", new Barrel(game, 3842, mapRec.Y + 653, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 5, 4 }, 2.36f, false, Barrel.BarrelType.armor));
            interactiveObjects.Add("12", new Barrel(game, 4970, mapRec.Y + 699, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra));
            interactiveObjects.Add("13", new Barrel(game, 6725, mapRec.Y + 700, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 1, 3 }, 1.86f, false, Barrel.BarrelType.candelabra));

            //lower gameroom barrels
            interactiveObjects.Add("14", new Barrel(game, 3849, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("15", new Barrel(game, 3952, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("16", new Barrel(game, 3952, mapRec.Y + 1150, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("17", new Barrel(game, 5110, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("18", new Barrel(game, 4868, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("19", new Barrel(game, 7354, mapRec.Y + 1648, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("20", new Barrel(game, 7261, mapRec.Y + 1648, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("21", new Barrel(game, 7354, mapRec.Y + 1526, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("22", new Barrel(game, 7151, mapRec.Y + 1648, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("23", new Barrel(game, 4081, mapRec.Y + 2532, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("24", new Barrel(game, 4158, mapRec.Y + 2567, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("25", new Barrel(game, 4269, mapRec.Y + 2544, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("26", new Barrel(game, 4380, mapRec.Y + 2561, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("27", new Barrel(game, 5157, mapRec.Y + 2567, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("28", new Barrel(game, 1748, mapRec.Y + 3029, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("29", new Barrel(game, 2636, mapRec.Y + 2972, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("30", new Barrel(game, 2683, mapRec.Y + 3008, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("31", new Barrel(game, 1748, mapRec.Y + 2906, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("32", new Barrel(game, 6977, mapRec.Y + 1648, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("33", new Barrel(game, 7279, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("34", new Barrel(game, 7135, mapRec.Y + 1276, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("35", new Barrel(game, 5654, mapRec.Y + 1648, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("36", new Barrel(game, 7311, mapRec.Y + 2334, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("37", new Barrel(game, 7199, mapRec.Y + 2334, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("38", new Barrel(game, 7264, mapRec.Y + 2348, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("39", new Barrel(game, 7358, mapRec.Y + 2348, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, false, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("40", new Barrel(game, 7106, mapRec.Y + 2385, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("41", new Barrel(game, 6977, mapRec.Y + 2385, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel));
            interactiveObjects.Add("42", new Barrel(game, 6978, mapRec.Y + 2263, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 10, 1 }, 1.26f, true, Barrel.BarrelType.frankenBarrel));

            //slug eye barrels
            interactiveObjects.Add("43", new SlugEyeBarrel(game, 6066, mapRec.Y + 3073 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            // These barrels are given the slug-eye sprite in LoadContent, where it replaces the
            // barrel texture passed here.
            interactiveObjects.Add("44", new SlugEyeBarrel(game, 6079, mapRec.Y + 3050 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("45", new SlugEyeBarrel(game, 5982, mapRec.Y + 3081 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("46", new SlugEyeBarrel(game, 5631, mapRec.Y + 3065 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("47", new SlugEyeBarrel(game, 5575, mapRec.Y + 3071 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("48", new SlugEyeBarrel(game, 5544, mapRec.Y + 3037 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("49", new SlugEyeBarrel(game, 5484, mapRec.Y + 3065 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("50", new SlugEyeBarrel(game, 5022, mapRec.Y + 3083 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("51", new SlugEyeBarrel(game, 4690, mapRec.Y + 3074 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("52", new SlugEyeBarrel(game, 5015, mapRec.Y + 3075 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("53", new SlugEyeBarrel(game, 5006, mapRec.Y + 3052 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("54", new SlugEyeBarrel(game, 4833, mapRec.Y + 3052 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("55", new SlugEyeBarrel(game, 4511, mapRec.Y + 3075 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("56", new SlugEyeBarrel(game, 4455, mapRec.Y + 3084 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("57", new SlugEyeBarrel(game, 4424, mapRec.Y + 3047 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("58", new SlugEyeBarrel(game, 4352, mapRec.Y + 3075 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("59", new SlugEyeBarrel(game, 4190, mapRec.Y + 3082 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("60", new SlugEyeBarrel(game, 3911, mapRec.Y + 3068 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("61", new SlugEyeBarrel(game, 3895, mapRec.Y + 3037 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("62", new SlugEyeBarrel(game, 3660, mapRec.Y + 3062 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("63", new SlugEyeBarrel(game, 3604, mapRec.Y + 3068 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("64", new SlugEyeBarrel(game, 3573, mapRec.Y + 3034 - 10, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.one));
            interactiveObjects.Add("65", new SlugEyeBarrel(game, 3541, mapRec.Y + 3062 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));
            interactiveObjects.Add("66", new SlugEyeBarrel(game, 2968, mapRec.Y + 3066 - 41, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.two));
            interactiveObjects.Add("67", new SlugEyeBarrel(game, 2952, mapRec.Y + 3056 - 36, Game1.interactiveObjects["Barrel"], true, 2, "Slug Eyes", 1.46f, false, SlugEyeBarrel.Type.three));

            //lab stuff
            torchPositions = new List<Vector2>() { new Vector2(975, mapRec.Y + 2969), new Vector2(7635, mapRec.Y + 775),
        new Vector2(7151, mapRec.Y + 775), new Vector2(6417, mapRec.Y + 775), new Vector2(5392, mapRec.Y + 775), new Vector2(4658, mapRec.Y + 775),
        new Vector2(3606, mapRec.Y + 775), new Vector2(2986, mapRec.Y + 775)};

            //experiment stuff
            cabinet1Eq = new LabEquipment(game, 710, mapRec.Y + 807, false, true);
            // Created here but textured only in LoadContent. panels1Eq to panels4Eq share one
            // position and differ only in their extra rectangle.
            cabinet2Eq = new LabEquipment(game, 1864, mapRec.Y + 701, false, true, new Rectangle(1921, mapRec.Y + 764, 100, 182));
            cupboardEq = new LabEquipment(game, 2604, mapRec.Y + 701, false, true);
            gadget4Eq = new LabEquipment(game, 923, mapRec.Y + 621, false, true);
            gadget3Eq = new LabEquipment(game, 2195, mapRec.Y + 515, false, true, new Rectangle(2235, mapRec.Y + 704, 70, 250));
            gadget2Eq = new LabEquipment(game, 2427, mapRec.Y + 612, false, true);
            gadgetEq = new LabEquipment(game, 1888, mapRec.Y + 564, false, true);
            hangingThingEq = new LabEquipment(game, 1260, mapRec.Y + 244, false, true, new Rectangle(1357, mapRec.Y + 722, 111, 208));
            jarEq = new LabEquipment(game, 2617, mapRec.Y + 628, false, true, new Rectangle(2612, mapRec.Y + 704, 108, 132));
            jar2Eq = new LabEquipment(game, 2103, mapRec.Y + 730, false, true);
            jar3Eq = new LabEquipment(game, 837, mapRec.Y + 735, false, true);
            lampEq = new LabEquipment(game, 566, mapRec.Y + 736, false, true);
            lamp2Eq = new LabEquipment(game, 2276, mapRec.Y + 805, true, true);
            panels1Eq = new LabEquipment(game, 539, mapRec.Y + 380, false, false, new Rectangle(900, mapRec.Y + 710, 111, 208));
            panels2Eq = new LabEquipment(game, 539, mapRec.Y + 380, false, false, new Rectangle(1415, mapRec.Y + 710, 111, 208));
            panels3Eq = new LabEquipment(game, 539, mapRec.Y + 380, false, false, new Rectangle(1871, mapRec.Y + 710, 111, 208));
            panels4Eq = new LabEquipment(game, 539, mapRec.Y + 380, false, false, new Rectangle(2329, mapRec.Y + 710, 111, 208));
            skeletonEq = new LabEquipment(game, 1760, mapRec.Y + 679, false, true);
            tableEq = new LabEquipment(game, 1180, mapRec.Y + 870, true, true);
            // Set only on the table, which stage4 waits for.
            tableEq.giveHelmet = true;

            // Registering the equipment as interactive objects is what lets the lab activation
            // loop in Update find, reset and hide it by type.
            interactiveObjects.Add("82", panels1Eq); interactiveObjects.Add("83", panels2Eq); interactiveObjects.Add("84", panels3Eq);
            interactiveObjects.Add("85", panels4Eq); interactiveObjects.Add("69", cabinet1Eq); interactiveObjects.Add("70", cabinet2Eq);
            interactiveObjects.Add("71", cupboardEq); interactiveObjects.Add("72", gadget4Eq); interactiveObjects.Add("73", gadget3Eq);
            interactiveObjects.Add("74", gadget2Eq); interactiveObjects.Add("75", gadgetEq); interactiveObjects.Add("77", jarEq);
            interactiveObjects.Add("78", jar2Eq); interactiveObjects.Add("79", jar3Eq); interactiveObjects.Add("80", lampEq);
            interactiveObjects.Add("81", lamp2Eq); interactiveObjects.Add("86", skeletonEq); interactiveObjects.Add("76", hangingThingEq);
            interactiveObjects.Add("87", tableEq);

            // Rectangle compares by value. Contains and Remove in Update therefore match the
            // prompt added with this same rectangle, and both uses must keep it unchanged.
            frec = new Rectangle(2249, mapRec.Y + 644, 43, 65);
            // This entry must exist before RespawnGroundEnemies runs, because it increments the
            // count by key.
            enemyNamesAndNumberInMap.Add("Frankenbat", 0);
            labSceneRec = new Rectangle(1223, mapRec.Y + 0, 550, 1050);
            // The first argument of each stage matches a chapter flag from lootLab1 to lootLab8,
            // and Update tests those flags to decide which stage is current.
            stage1 = new StealLabEquipmentStage("lootLab1", new List<string>() { }, "What are you doing? Get me that gadget thingie!");
            stage1.AddLabEquipment(ref gadgetEq);

            stage2 = new StealLabEquipmentStage("lootLab2", new List<string>() { "Ooooh, what are those blue test tubes way over there on the left? Get them!" }, "What are you doing? Get me those blue test tubes!");
            stage2.AddLabEquipment(ref gadget4Eq);

            stage3 = new StealLabEquipmentStage("lootLab3", new List<string>() { "Oh there's another back over there! And get that big lightbulb thing, too!" }, "Hurry up!");
            stage3.AddLabEquipment(ref gadget2Eq); stage3.AddLabEquipment(ref gadget3Eq);

            // stage4 includes tableEq. Its lootLab4 flag and the table's finished state also
            // decide whether the foreground pass still draws the Brainwash-O-Matic.
            stage4 = new StealLabEquipmentStage("lootLab4", new List<string>() { "Hmmm... what next...", "Get me those jars, that skeleton, the lamps... ", "and that table. Yes." }, "Hurry up!");
            stage4.AddLabEquipment(ref jarEq); stage4.AddLabEquipment(ref jar2Eq); stage4.AddLabEquipment(ref jar3Eq); stage4.AddLabEquipment(ref lampEq);
            stage4.AddLabEquipment(ref lamp2Eq); stage4.AddLabEquipment(ref skeletonEq); stage4.AddLabEquipment(ref tableEq);

            // lootLab5 being set is one of the two conditions for the battery. The other is
            // cabinet1Eq being finished, which belongs to stage6.
            stage5 = new StealLabEquipmentStage("lootLab5", new List<string>() { "Don't forget that big hanging thing!" }, "The hanging thing, Daryl. Get it!");
            stage5.AddLabEquipment(ref hangingThingEq);

            stage6 = new StealLabEquipmentStage("lootLab6", new List<string>() { "Hmmmm....", "I could use those cabinets. Not that L-shaped one though. That one's ugly." }, "The cabinets, Daryl. I need those.");
            stage6.AddLabEquipment(ref cabinet1Eq); stage6.AddLabEquipment(ref cupboardEq);

            stage7 = new StealLabEquipmentStage("lootLab7", new List<string>() { "Grab all those panels in the back while you're at it." }, "Don't forget the panels!");
            stage7.AddLabEquipment(ref panels1Eq); stage7.AddLabEquipment(ref panels2Eq); stage7.AddLabEquipment(ref panels3Eq); stage7.AddLabEquipment(ref panels4Eq);

            // This is the last stage. Its completion is what sets finishedLootingLab in Update,
            // which in turn unlocks the key.
            stage8 = new StealLabEquipmentStage("lootLab8", new List<string>() { "...", "okay fine, also the L-shaped cabinet." }, "I'll take the L-shaped cabinet too, fine!");
            stage8.AddLabEquipment(ref cabinet2Eq);

            //add extra fire
            fire = new FrankensteinFire(game, 6796, mapRec.Y + 320, true);
            // The fire is registered here and appended to the castle map's fires list. The lookup
            // throws if "Frankenstein's Castle" is absent, and the as cast gives null if that
            // entry is another type, so that map must already be in mapManager.maps.
            interactiveObjects.Add("88", fire);
            (Game1.mapManager.maps["Frankenstein's Castle"] as FrankensteinsCastle).fires.Add(fire);

            mapWithMapQuest = true;

            // Only one sign exists, and Update checks the first task of the first sign each frame.
            // The task counts 15 kills of the "Frankenbat" enemy name used when spawning.
            MapQuestSign s1 = new MapQuestSign(4508, mapRec.Y + 1317, "Kill 15 Frankenbats", new List<MapQuestTask>()
            {
                new MapQuestTask("Frankenbat", 15)
            }, player, new List<object>() { new MiscBone(), new Experience(29500), new Karma(7) }, false);

            mapQuestSigns.Add("1", s1);

            collectibles.Add("2", new Textbook(3414, mapRec.Y + 1895 + 90, 0));

            karinsNote = new NoteStand(822, mapRec.Y + 808 - 25, player, false, "Monica, \n\nThank you again for letting me use your room. " + "I doubt my personal laboratory will be up and running anytime soon since the accident, but this one more than suffices. " + "If it's okay with you, I might just make this my permanent lab; I've grown fond of the solitude and the quiet. \n\n" +
                "Mine was always being intruded upon by that moron lab cronie with the stupid mustache who never shut up. " + "I hate him so much. He blabs about everything, " + "things he's not even authorized to tell me. How he keeps his job in an environment such as ours is beyond me. \n\n" +
                "Anyway, thank you again, Monica. I owe you one. \n\n- Karin", true, true);
            // The note stays hidden until the keycard interaction in Update clears IsHidden.
            karinsNote.IsHidden = true;

            interactiveObjects.Add("68", karinsNote);

            // PlayBackgroundMusic reads this value every frame.
            currentBackgroundMusic = Sound.MusicNames.frankenstein;
        }

        public override void Update()
        {
            base.Update();


            // Both are called every frame, so PlayTrack receives the same track name on every
            // update.
            PlayBackgroundMusic();
            PlayAmbience();

            //check mapquest
            if (CheckMapQuestTask(mapQuestSigns.ElementAt(0).Value.mapQuestTasks[0]))
            {
                // ElementAt(0) reads the sign added under key "1". CompletedQuest is set again on
                // every frame the check passes.
                mapQuestSigns.ElementAt(0).Value.CompletedQuest = true;
            }

            //activate lab
            if (player.StoryItems.ContainsKey("Lab Keycard") && !game.ChapterThree.ChapterBooleans["labCycled"] && game.Player.VitalRec.Intersects(swipRec))
            {
                // The Contains guard keeps a single prompt at frec instead of adding one per
                // frame.
                if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.AddForeroundFButton(frec);
                }

                // All three conditions above must hold on the same frame as the interact press.
                // Once labCycled is set, this block can never run again.
                if (HelperMethods.InteractPressed())
                {
                    game.ChapterThree.ChapterBooleans["labCycled"] = true;
                    // The dialogue follows 60 updates later.
                    labCycledTimer = 60;

                    foreach (KeyValuePair<string, InteractiveObject> o in interactiveObjects)
                    {
                        // Every LabEquipment in interactiveObjects is reset to unfinished and
                        // hidden, not only those belonging to a stage.
                        if (o.Value is LabEquipment)
                        {
                            o.Value.Finished = false;
                            o.Value.IsHidden = true;
                        }
                    }
                    // Played once, on the frame the lab is activated.
                    Sound.PlayGlobalSoundEvent("frankenstein_lab_appear");
                    karinsNote.IsHidden = false;
                }
            }
            else
            {
                // Runs whenever any activation condition fails, including every frame after
                // labCycled is set, so the prompt goes away after use.
                if(Chapter.effectsManager.foregroundFButtonRecs.Contains(frec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(frec);
                }
            }

            //karin note and room visibility stuff
            if (game.ChapterThree.ChapterBooleans["labCycled"])
            {
                // Runs every frame while labCycled is set, not only on the activation frame.
                karinsNote.invisible = false;
            }

            if (!game.ChapterThree.ChapterBooleans["foundKarinJournal"] && karinsNote.hasBeenRead)
            {
                // Set only once. After that, the first check short-circuits.
                game.ChapterThree.ChapterBooleans["foundKarinJournal"] = true;
            }

            // The timer is set to 60, counts 59, 58 and so on, and on the update where it reaches
            // 0 the two lines are queued. Later frames skip this block because 0 is not above 0.
            if (labCycledTimer > 0)
            {
                labCycledTimer--;

                if (labCycledTimer <= 0)
                {
                    // Both lines are queued in this order, each with a duration of 180.
                    Chapter.effectsManager.AddInGameDialogue("What the hell just happened?", "The Janitor",
                        "Normal", 180);
                    Chapter.effectsManager.AddInGameDialogue("Well done, Daryl! Now look for clues!", "Dr. Watson", "Normal",
                        180);
                }
            }

            //elevator
            if (game.ChapterThree.ChapterBooleans["room3ElevatorActive"] && path.Count == 0)
            {
                // The stops are world Y 408 and -1318, at the same x as the elevator. The Count
                // check means they are added only once.
                path.Add(new Vector2(231, mapRec.Y + 3008));
                path.Add(new Vector2(231, mapRec.Y + 1282));
            }
            // CheckSwitch is polled only while the button is inactive. After that, the flag is
            // held true every frame.
            if (!elevatorButton.Active)
            {
                CheckSwitch(elevatorButton);
            }
            else
            {
                game.ChapterThree.ChapterBooleans["room3ElevatorActive"] = true;
            }

            //spawn enemies over platform
            if (enemiesInMap.Count < enemyAmount)
            {
                // RespawnGroundEnemies also checks the Frankenbat counter against the same
                // enemyAmount.
                RespawnGroundEnemies();
            }

            //steal lab equipments!
            if (game.ChapterThree.ChapterBooleans["lootLabScenePlayed"] && !game.ChapterThree.ChapterBooleans["finishedLootingLab"])
            {
                // Stages advance only while the looting scene has played, looting is unfinished
                // and the player is inside labRec.
                if (player.Rec.Intersects(labRec))
                {
                    // The else-if chain updates exactly one stage per frame: the first whose
                    // lootLab flag is still false.
                    if (!game.ChapterThree.ChapterBooleans["lootLab1"])
                    {
                        stage1.Update();
                        if (stage1.Finished())
                        {
                            // Finishing a stage activates the next one. The next stage is updated
                            // only once the current stage's flag is true.
                            stage2.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab2"])
                    {
                        stage2.Update();
                        if (stage2.Finished())
                        {
                            stage3.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab3"])
                    {
                        stage3.Update();
                        if (stage3.Finished())
                        {
                            stage4.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab4"])
                    {
                        stage4.Update();
                        if (stage4.Finished())
                        {
                            stage5.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab5"])
                    {
                        stage5.Update();
                        if (stage5.Finished())
                        {
                            stage6.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab6"])
                    {
                        stage6.Update();
                        if (stage6.Finished())
                        {
                            stage7.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab7"])
                    {
                        stage7.Update();
                        if (stage7.Finished())
                        {
                            stage8.Activate();
                        }
                    }
                    else if (!game.ChapterThree.ChapterBooleans["lootLab8"])
                    {
                        stage8.Update();
                        if (stage8.Finished())
                        {
                            // This is the only place finishedLootingLab is set. It unlocks the key
                            // below on the same frame.
                            game.ChapterThree.ChapterBooleans["finishedLootingLab"] = true;
                        }
                    }
                }
            }

            if (game.ChapterThree.ChapterBooleans["finishedLootingLab"])
            {
                // Runs every frame once looting is done, keeping the key pickable.
                castleKey.AbleToPickUp = true;
            }

            //battery
            if (game.ChapterThree.ChapterBooleans["lootLab5"] && cabinet1Eq.finished)
            {
                // A pickup needs the battery condition above, overlap with the sparkles' rec and
                // an interact press, and it happens at most once because batteryFound is checked.
                if (player.VitalRec.Intersects(batterySparkles.rec) && HelperMethods.InteractPressed()
                    && !game.ChapterThree.ChapterBooleans["batteryFound"])
                {
                    player.AddStoryItem("Elevator Battery", "an Elevator Battery");
                    game.ChapterThree.ChapterBooleans["batteryFound"] = true;
                }

                // This runs after the pickup check, so on the pickup frame the sparkles go
                // straight to PickUp.
                if (!game.ChapterThree.ChapterBooleans["batteryFound"])
                {
                    batterySparkles.Update();
                }
                else
                {
                    // Called every frame after the battery is found while the outer condition
                    // holds.
                    batterySparkles.PickUp();
                }
            }
        }

        /// <summary>
        /// Runs every frame. It eases zoom by 0.003 and camera offset by 2 toward the values set
        /// for the player's current region.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            //zoom
            if (!player.VitalRec.Intersects(normalZoomRecTop) && !player.VitalRec.Intersects(normalZoomRecBottom))
            {
                // Zooming out from 1 to the 0.8 floor takes about 67 frames, since 0.2 / 0.003 is
                // about 66.7.
                if(game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel -= 0.003f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }

                // Snaps back to exactly 0.8 when the last step overshoots and updates the camera
                // zoom to match.
                if(game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 0.8f;
                    game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
                }
            }
            else if (zoomLevel < 1f)
            {
                // Raises zoom by 0.003 per frame and caps it at exactly 1.
                game.CurrentChapter.CurrentMap.ZoomLevel += 0.003f;
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 1f)
                {
                    game.CurrentChapter.CurrentMap.ZoomLevel = 1f;
                }
                game.Camera.zoom = game.CurrentChapter.CurrentMap.ZoomLevel;
            }

            // The top rectangle is tested first, so its target of -60 wins over the lab's -130
            // wherever both would apply.
            if(player.VitalRec.Intersects(normalZoomRecTop))
            {
                if(cameraOffset.Y > -60f)
                {
                    cameraOffset.Y -= 2f;
                }
            }
            else if(player.VitalRec.Intersects(labRec))
            {
                // At 2 per frame, reaching -130 from 0 takes 65 frames. The last step goes from
                // -128 to -130 and then stops.
                if (cameraOffset.Y > -130f)
                {
                    cameraOffset.Y -= 2f;
                }
            }
            else
            {
                //bring camera back normal
                if(cameraOffset.Y < 0f)
                {
                    // Outside both regions the offset climbs back by 2 per frame and stops at 0.
                    // From -130 this takes 65 frames.
                    cameraOffset.Y += 2f;
                }
            }

            //camera lock
            SetCameraLockY(350f);
        }

        /// <summary>
        /// Builds the three exits and then overrides their trigger height and prompt offsets.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            toFrankensteinsCastle = new Portal(8260, mapRec.Y + 982, "Room 3", Portal.DoorType.Door);
            toRoom2 = new Portal(6226, mapRec.Y + 3146, "Room 3", Portal.DoorType.Door);
            toRoger = new Portal(3221, mapRec.Y + 3146, "Room 3", Portal.DoorType.none);
            // These assignments replace the vertical trigger positions given at construction, and
            // toRoom2 also lifts its prompt and name by 60.
            toFrankensteinsCastle.PortalRecY = -1831;
            toRoom2.PortalRecY = 333;
            toRoger.PortalRecY = 333;
            toRoom2.FButtonYOffset = -60;
            toRoom2.PortalNameYOffset = -60;
        }

        /// <summary>
        /// Reads the neighbours' static portals at call time, so their SetPortals must already have
        /// run, or null portals get paired.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toFrankensteinsCastle, FrankensteinsCastle.toRoom3);
            portals.Add(toRoom2, Room2.toRoom3);
            portals.Add(toRoger, RogersSewer.toRoom3);
        }

        /// <summary>
        /// The base world pass runs first, so the torch sprites and the elevator texture are drawn
        /// on top of it.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            foreach(Vector2 pos in torchPositions)
            {
                s.Draw(torch, pos, Color.White);
            }

            // The sprite is offset from the moving platform's current rectangle so it follows the
            // elevator. A platform at 231, 308 puts the sprite at 151, 295.
            s.Draw(elevatorTexture, new Vector2(elevator.RecX - 80, elevator.RecY - 13), Color.White);
        }

        /// <summary>
        /// The base pass runs first. This method then opens its own batch with camera.Transform and
        /// must end it before returning.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // Deferred sort mode draws in call order, so everything after the foreground objects
            // covers them, and the foreground strips cover everything before them.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);

            // The Brainwash-O-Matic is drawn until either lootLab4 is set or the table is taken.
            if (!game.ChapterThree.ChapterBooleans["lootLab4"] && !tableEq.finished)
            {
                s.Draw(Game1.equipmentTextures["Brainwash-O-Matic"], new Vector2(1207, mapRec.Y + 828), Color.White);
            }

            // pipeAlpha changes here, once per foreground draw rather than per update.
            if (player.VitalRec.Intersects(pipeRec))
            {
                if (pipeAlpha > 0f)
                {
                    pipeAlpha -= 0.05f;
                }
            }
            else
            {
                if (pipeAlpha < 1f)
                {
                    pipeAlpha += 0.05f;
                }
            }

            // Drawn before the foreground strips, so the strips sit on top of the lamps.
            s.Draw(lamps, new Vector2(663, mapRec.Y + 0), Color.White);

            if (game.ChapterThree.ChapterBooleans["labCycled"])
            {
                // Appears only after the lab has been activated.
                s.Draw(scienceTA, new Vector2(1137, mapRec.Y + 658), Color.White);
            }

            //foreground

            s.Draw(foreground, new Vector2(0, mapRec.Y + 0), Color.White);
            // The foreground is drawn in three strips starting at x 0, 4096 and 8192, spanning the
            // map's 8559 width.
            s.Draw(foreground2, new Vector2(4096, mapRec.Y + 0), Color.White);
            s.Draw(foreground3, new Vector2(8192, mapRec.Y + 0), Color.White);
            // Multiplying White by pipeAlpha fades the pipe as a whole under AlphaBlend. At 0 it
            // disappears and the player behind it can be seen.
            s.Draw(pipeFore, new Vector2(3072, mapRec.Y + 1595), Color.White * pipeAlpha);


            // Closes the batch opened above. Another Begin cannot start until this End runs.
            s.End();
        }

        /// <summary>
        /// Opens and closes its own batch, drawing the sky, backdrops, swipe panel, lab panels,
        /// frame and battery behind the world layer.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f,
                this, game));

            // The sky is stretched to the whole mapRec, while the three backdrops are drawn at
            // their natural size.
            s.Draw(sky, mapRec, Color.White);
            s.Draw(back1, new Vector2(0, mapRec.Y + 0), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y + 0), Color.White);
            s.Draw(back3, new Vector2(8192, mapRec.Y + 0), Color.White);
            // The swipe panel is stretched to swipRec, the same rectangle that triggers the
            // keycard interaction.
            s.Draw(swipe, swipRec, Color.White);

            // The panels go before labFrame, so the frame draws over them.
            panels1Eq.DrawOverride(s); panels2Eq.DrawOverride(s); panels3Eq.DrawOverride(s); panels4Eq.DrawOverride(s);

            s.Draw(labFrame, new Vector2(498, mapRec.Y + 364), Color.White);

            // Uses the same lootLab5 and cabinet1Eq condition as the pickup in Update, plus not
            // yet found. The icon therefore shows exactly while the battery can be picked up.
            if(!game.ChapterThree.ChapterBooleans["batteryFound"])
            {
                if (game.ChapterThree.ChapterBooleans["lootLab5"] && cabinet1Eq.finished)
                {
                    s.Draw(battery, batterySparkles.rec, Color.White);

                    batterySparkles.Draw(s);
                }
            }
            

            s.End();
        }
    }
}
