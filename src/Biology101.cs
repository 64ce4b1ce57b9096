/*
 * Runs one map end to end. The constructor places saw blades, the caged key and chest, a locker
 * combo, an elevator and barrels. LoadEnemyData picks normal or trap mode from whether the
 * surprise-biology side quest is current, and RespawnGroundEnemies and Update both read that
 * choice. Update drives organ donation (20 deposits set clearedBiology103), the money-machine
 * prompt, the glass, key and chest unlocking, the teeth animation and the trap-mode enemy waves.
 * Progress lives in ChapterThree.ChapterBooleans and Biology103DespositedParts, so it outlasts
 * this object. The Draw methods animate donated organs, doors, glass and foreground fades from
 * fields that Update sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Biology101 : MapClass
    {
        public static int moneyMachineAmount = 150;
        /// <summary>
        /// Static so neighbouring maps can pair their own portals with these, just as
        /// SetDestinationPortals here reads Biology102.toBiology101 and the other maps' statics.
        /// </summary>
        public static Portal toBiology102, toTreasureRoom, toIntermediateScience;
        Texture2D saw, lockedDoor, elevator, foreground, foreground2, farBack, midBack, nuclei, parallax, portal, foregroundLoop, topTeeth, bottomTeeth,
            elevatorLine, glass, treasureDoor;

        /// <summary>
        /// Both machines serve only as rectangles. Update tests the player's VitalRec against Rec,
        /// LoadContent centres a sound emitter on Rec, and depositMachine is also the Seek target
        /// for the flying organs in Draw.
        /// </summary>
        GameObject depositMachine, moneyMachine;
        /// <summary>
        /// Visual-only copies of donated organs that fly toward the deposit machine in Draw and are
        /// dropped once their fade timer goes below zero; they no longer count as inventory.
        /// </summary>
        List<EnemyDrop> organsDonated;
        /// <summary>
        /// Counts down once per Update and blocks donation until it reaches zero. It is reset to 10
        /// on each donation and decremented before the check, so holding interact donates one organ
        /// every 10 updates.
        /// </summary>
        int donateCooldown;
        SawBlade saw1, saw2, saw3, saw4;
        /// <summary>
        /// doorY is how far the exit door sprite has been lifted from its closed position; glassY
        /// is the absolute screen-space Y of the glass case sprite, slid upward once the case is
        /// opened.
        /// </summary>
        int sawDamage, doorY, glassY;
        /// <summary>
        /// The path list is handed to elevatorPlat's constructor while still empty; Update adds the
        /// two stops only after the lightning rod flag is set.
        /// </summary>
        MovingPlatform elevatorPlat;
        List<Vector2> path;
        /// <summary>
        /// Fade values for the two foreground overlays, stepped by 0.05 per draw between roughly 0
        /// and 1.
        /// </summary>
        float foregroundAlpha, foregroundAlpha2;
        /// <summary>
        /// Prompt rectangles added to and removed from the effects manager's lists. Rectangle is a
        /// struct, so Contains and Remove match by value and the same rectangle must be used every
        /// time.
        /// </summary>
        Rectangle fRec, moneyfRec;
        SilverKey key;
        DoorLock doorLock;
        TreasureChest chest;
        /// <summary>
        /// teethY swings between 0 and 20 in steps of 2, and teethGoingUp records which way it is
        /// moving; both sets of teeth are drawn from it.
        /// </summary>
        int teethY;
        bool teethGoingUp;
        //Biology 101 Side QUest
        bool bioTrapMode;
        /// <summary>
        /// Only updated and drawn while lockedInBio101 is set and bioTrapMode is on.
        /// </summary>
        List<SawBlade> trapSaws;
        /// <summary>
        /// Per-type caps for the current trap wave, which RespawnGroundEnemies compares against
        /// enemyNamesAndNumberInMap. numSpawned counts trap enemies actually added and decides
        /// which wave tier applies.
        /// </summary>
        int chipNum, ratNum, frogNum, driveNum, numSpawned;
        SoundEmitter organBot, moneyBot;

        LockerCombo mamaboardsCombo;

        public Biology101(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // Most world positions below are written as offsets from mapRec.Y, so they follow the
            // map rectangle if its vertical placement changes.
            mapWidth = 4096;
            mapHeight = 2308;

            mapName = "Biology 101";
            mapRec = new Rectangle(0, -MapHeight + 1080, mapWidth, 2048);
            enemyAmount = 6;

            //Vertical Scrolling
            yScroll = true;

            //Zoom Level
            zoomLevel = 1;

            // Platforms must exist before SetPortals, which stands two portals on platforms[0];
            // the elevator is appended later so it never becomes index 0.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            depositMachine = new GameObject();
            // VitalRec sits 100 pixels above Rec for the deposit machine and 100 below for the
            // money machine; the interaction checks in Update use only Rec.
            depositMachine.Rec = new Rectangle(3661 , 318, 145, 340);
            depositMachine.VitalRec = new Rectangle(3661, 218, 145, 340);

            moneyMachine = new GameObject();
            moneyMachine.Rec = new Rectangle(1910, mapRec.Y + 730, 145, 340);
            moneyMachine.VitalRec = new Rectangle(1910, mapRec.Y + 830, 145, 340);

            organsDonated = new List<EnemyDrop>();

            // The deposit prompt sits 60 pixels above the machine's top edge; the money prompt is
            // given in absolute coordinates.
            fRec = new Rectangle(3730, depositMachine.RecY - 60, 43, 65);
            moneyfRec = new Rectangle(2000, -488, 43, 65);

            //SawBlades
            sawDamage = 300;
            path = new List<Vector2>();

            // The first three saws each get two waypoints with the same X, so they travel on a
            // vertical line between the two Y values; saw4 gets an empty waypoint list.
            saw1 = new SawBlade(100, 828, -254, game, sawDamage, new List<Vector2>() { new Vector2(828, 214), new Vector2(828, -254) }, 3, 50);
            saw2 = new SawBlade(100, 1843, 199, game, sawDamage, new List<Vector2>() { new Vector2(1843, 565), new Vector2(1843, 199) }, 3, 50, true);
            saw3 = new SawBlade(100, 2793, -191, game, sawDamage, new List<Vector2>() { new Vector2(2793, 200), new Vector2(2793, -191) }, 3, 50, true);
            saw4 = new SawBlade(100, 3190, mapRec.Y + 600, game, sawDamage, new List<Vector2>(), 3, 50, true);

            // Dictionary keys must be unique because Add throws on duplicates; the barrels
            // continue from "5", and "12" is not used.
            interactiveObjects.Add("1", saw1);
            interactiveObjects.Add("2", saw2);
            interactiveObjects.Add("3", saw3);
            interactiveObjects.Add("4", saw4);

            // The key is drawn inside the glass case but cannot be taken; Update clears this flag
            // every update once openedBioGlass is true.
            key = new SilverKey(1510, mapRec.Y + 925 - 30);
            key.unableToPickUpButVisible = true;
            collectibles.Add("1", key);

            mamaboardsCombo = new LockerCombo(3422, mapRec.Y + 180, "I-73", game, true);

            collectibles.Add("2", mamaboardsCombo);

            // The elevator starts at mapRec.Y + 398, which is also the second stop Update later
            // adds to path; the first stop is 1198 pixels lower at mapRec.Y + 1596.
            elevatorPlat = new MovingPlatform(Game1.whiteFilter, new Rectangle(3142, mapRec.Y + 398, 200, 50), true, false, false, path, 3, 100, Platform.PlatformType.Metal, true);
            platforms.Add(elevatorPlat);


            
           

            //MUSIC
            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;

            //ENEMIES
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);
            // Every enemy name that RespawnGroundEnemies indexes must be registered here with a
            // starting count, or the dictionary indexer there throws KeyNotFoundException.
            enemyNamesAndNumberInMap.Add("Future Frog", 0);
            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);

            //TreasureChest
            chest = new TreasureChest(1580, mapRec.Y + 925 + 188, player, 0, new Textbook(true), this);
            // The chest stays shut until Update sees openedBioGlass, and RecY overrides the Y
            // given to the constructor.
            chest.canOpen = false;
            chest.RecY = -400;
            treasureChests.Add("1", chest);

            trapSaws = new List<SawBlade>();

            // Both waypoints share Y = mapRec.Y + 1730, so this trap saw sweeps horizontally
            // across nearly the whole map, between X 3531 and X 80.
            trapSaws.Add(new SawBlade(100, 80, mapRec.Y + 1950, game, sawDamage, new List<Vector2> { new Vector2(3531,mapRec.Y + 1730), new Vector2(80, mapRec.Y + 1730) }, 5, 10, true));

            // This assignment replaces the value set earlier under MUSIC, and it is the one
            // PlayBackgroundMusic passes to Sound.PlayTrack.
            currentBackgroundMusic = Sound.MusicNames.none;

            //Barrels
            interactiveObjects.Add("5", new Barrel(game, 445, mapRec.Y + 1421, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("6", new Barrel(game, 1917, mapRec.Y + 1448, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("7", new Barrel(game, 3004, mapRec.Y + 1257, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("8", new Barrel(game, 3385, mapRec.Y + 1542, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("9", new Barrel(game, 2819, mapRec.Y + 407, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("10", new Barrel(game, 2295, mapRec.Y + 821, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("11", new Barrel(game, 2369, mapRec.Y + 332, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("13", new Barrel(game, 1151, mapRec.Y + 1471, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("14", new Barrel(game, 1823, mapRec.Y + 1535, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("15", new Barrel(game, 1829, mapRec.Y + 596, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("16", new Barrel(game, 2237, mapRec.Y + 876, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("17", new Barrel(game, 2997, mapRec.Y + 114, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("18", new Barrel(game, 2893, mapRec.Y + 953, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("19", new Barrel(game, 2362, mapRec.Y + 1404, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("20", new Barrel(game, 3459, mapRec.Y + 1361, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("21", new Barrel(game, 2281, mapRec.Y + 390, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, false, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("22", new Barrel(game, 3267, mapRec.Y + 983, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.greenBacteria, true));
            interactiveObjects.Add("23", new Barrel(game, 2806, mapRec.Y + 1691, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.redBacteria, true));
            interactiveObjects.Add("24", new Barrel(game, 605, mapRec.Y + 1627, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36f, true, Barrel.BarrelType.redBacteria, true));
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

        }
        /// <summary>
        /// In trap mode the counters and existing enemies are cleared and normal spawning is
        /// switched off, so only the wave logic in Update adds enemies. Only saw1 is hidden here,
        /// while saw2 to saw4 keep their state. The else branch shows all four saws again, undoing
        /// the hiding done in Update when the quest finishes.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.PogoTheMouseEnemy(content);
            EnemyContentLoader.Frog(content);
            if (game.CurrentQuests.Contains(game.SideQuestManager.surpriseBiology))
            {
                bioTrapMode = true;
                ResetEnemyNamesAndNumberInMap();
                enemiesInMap.Clear();
                saw1.IsHidden = true;
                spawnEnemies = false;
                EnemyContentLoader.MikeChipEnemy(content);
                EnemyContentLoader.DeathDriveEnemy(content);
            }
            else
            {
                bioTrapMode = false;
                saw1.IsHidden = false;
                saw2.IsHidden = false;
                saw3.IsHidden = false;
                saw4.IsHidden = false;
            }
        }
        /// <summary>
        /// Content is reloaded on each entry, so the door and glass are snapped to their final
        /// positions when their flags are already set, rather than animated again.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Science/CH3/Biology101/background"));
            saw = content.Load<Texture2D>("Maps/Science/CH3/Biology101/blade");
            lockedDoor = content.Load<Texture2D>("Maps/Science/CH3/Biology101/lockedDoor");
            elevator = content.Load<Texture2D>("Maps/Science/CH3/Biology101/elevator");
            foreground = content.Load<Texture2D>("Maps/Science/CH3/Biology101/foreground");
            foreground2 = content.Load<Texture2D>("Maps/Science/CH3/Biology101/foreground2");
            treasureDoor = content.Load<Texture2D>("TreasureDoor");
            farBack = content.Load<Texture2D>("Maps/Science/CH3/Biology101/farBack");
            midBack = content.Load<Texture2D>("Maps/Science/CH3/Biology101/midBack");
            nuclei = content.Load<Texture2D>("Maps/Science/CH3/Biology101/nuclei");
            parallax = content.Load<Texture2D>("Maps/Science/CH3/Biology101/parallax");
            portal = content.Load<Texture2D>("Maps/Science/CH3/Biology101/portal");
            foregroundLoop = content.Load<Texture2D>("Maps/Science/CH3/Biology101/foregroundLoop");
            topTeeth = content.Load<Texture2D>("Maps/Science/CH3/Biology101/topTeeth");
            bottomTeeth = content.Load<Texture2D>("Maps/Science/CH3/Biology101/bottomTeeth");
            elevatorLine = content.Load<Texture2D>("Maps/Science/CH3/Biology101/elevatorLine");
            glass = content.Load<Texture2D>("Maps/Science/CH3/Biology101/glass");

            if (game.ChapterThree.ChapterBooleans["clearedBiology103"])
            {
                // Starting past lockedDoor.Height makes Update's doorY < Height test fail at once,
                // so the door appears fully raised with no rising animation.
                doorY = lockedDoor.Height + 10;
            }

            Sound.LoadZoneBank("science.bnk");

            if (game.ChapterThree.ChapterBooleans["openedBioGlass"])
            {
                glassY = mapRec.Y + 541;
            }
            else
            {
                // A closed case starts 210 pixels lower; at 2 pixels per update it takes 105
                // updates to slide up to mapRec.Y + 541 once opened.
                glassY = mapRec.Y + 751;
            }

            LoadNPC("Collect-O-Matic", null, "", true);
            LoadNPC("Babe Ruth", null, "student_male", false);

            // Clearing first keeps emitters from piling up when the map is loaded again; both
            // emitters sit at their machine's centre and start the same looping event.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref organBot, depositMachine.Rec.Center.X, depositMachine.Rec.Center.Y, false);
            SetUpSoundEmitter(ref moneyBot, moneyMachine.Rec.Center.X, moneyMachine.Rec.Center.Y, false);
            Sound.PlaySoundEvent(organBot.soundObject, "object_organ_bot_play");
            Sound.PlaySoundEvent(moneyBot.soundObject, "object_organ_bot_play");

        }

        /// <summary>
        /// Arguments mirror the LoadNPC calls in LoadContent, so each NPC loaded there is released
        /// here.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Collect-O-Matic", null, "", true);
            UnloadNPC("Babe Ruth", null, "student_male", false);
        }

        /// <summary>
        /// Each call adds at most one enemy of each type. pos, monsterX and platformNum are
        /// inherited fields read after base.RespawnGroundEnemies runs. The enemy is stood one pixel
        /// above the top of platforms[platformNum]; for a platform top of 500 and an enemy 80 tall,
        /// monsterY is 500 − 80 − 1 = 419. If that spot overlaps the player, nothing is added or
        /// counted, so a later call tries again.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            if (!bioTrapMode)
            {
                // Normal mode caps the map at 5 mice and 3 frogs; Update also only calls this
                // while fewer than enemyAmount enemies exist.
                if (enemyNamesAndNumberInMap["Pogo the Mouse"] < 5)
                {
                    // Add by choice, double, or triple
                    PogoTheMouse p = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);
                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                    }

                }
                 if (enemyNamesAndNumberInMap["Future Frog"] < 3)
                {
                    // Add by choice, double, or triple
                    FutureFrog p = new FutureFrog(pos, "Future Frog", game, ref player, this, 250, Enemy.EnemyLevel.basic);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);

                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        enemyNamesAndNumberInMap["Future Frog"]++;
                    }
                }
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["lockedInBio101"])
            {
                // Trap-mode caps come from the wave fields Update sets. These enemies are hostile
                // from the start, get a TimeBeforeSpawn of 80 and bump numSpawned, which moves
                // Update to the next wave tier.
                if (enemyNamesAndNumberInMap["Pogo the Mouse"] < ratNum)
                {
                    // Add by choice, double, or triple
                    PogoTheMouse p = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);
                    p.Hostile = true;
                    p.TimeBeforeSpawn = 80;
                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        numSpawned++;
                        enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                    }

                }
                if (enemyNamesAndNumberInMap["Future Frog"] < frogNum)
                {
                    // Add by choice, double, or triple
                    FutureFrog p = new FutureFrog(pos, "Future Frog", game, ref player, this, 250, Enemy.EnemyLevel.basic);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);
                    p.Hostile = true;
                    p.TimeBeforeSpawn = 80;

                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        numSpawned++;
                        enemyNamesAndNumberInMap["Future Frog"]++;
                    }
                }
                if (enemyNamesAndNumberInMap["Mike Chip"] < chipNum)
                {
                    // Add by choice, double, or triple
                    MikeChip p = new MikeChip(pos, "Mike Chip", game, ref player, this, Enemy.EnemyLevel.basic);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);
                    p.Hostile = true;
                    p.TimeBeforeSpawn = 80;

                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        numSpawned++;
                        enemyNamesAndNumberInMap["Mike Chip"]++;
                    }

                }
                if (enemyNamesAndNumberInMap["Death Drive"] < driveNum)
                {
                    // Add by choice, double, or triple
                    DeathDrive p = new DeathDrive(pos, "Death Drive", game, ref player, this, Enemy.EnemyLevel.basic, 0, null);
                    monsterY = (platforms[platformNum].Rec.Y - p.Rec.Height) - 1;
                    p.Position = new Vector2(monsterX, monsterY);
                    p.Hostile = true;
                    p.TimeBeforeSpawn = 80;

                    Rectangle placeHolder = new Rectangle(p.RecX, monsterY, p.Rec.Width, p.Rec.Height);

                    if (!placeHolder.Intersects(player.Rec))
                    {
                        AddEnemyToEnemyList(p);
                        numSpawned++;
                        enemyNamesAndNumberInMap["Death Drive"]++;
                    }
                }
            }


        }

        /// <summary>
        /// Update calls this and PlayBackgroundMusic on every update.
        /// </summary>
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_science_biology");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_3");
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void Update()
        {
            base.Update();





            // The Count check makes the two elevator stops get added once, the first time the
            // lightning rod flag is seen.
            if (game.ChapterThree.ChapterBooleans["lightningRodActivated"] && path.Count == 0)
            {
                path.Add(new Vector2(3142, mapRec.Y + 1596));
                path.Add(new Vector2(3142, mapRec.Y + 398));
            }

            PlayAmbience();
            PlayBackgroundMusic();


            // Normal spawning only; trap-mode spawning is driven further down by the wave caps.
            if (enemiesInMap.Count < enemyAmount)
            {
                if (!bioTrapMode)
                {
                    RespawnGroundEnemies();
                }
            }
            if (donateCooldown > 0)
            {
                donateCooldown--;
            }
            if (game.ChapterThree.ChapterBooleans["clearedBiology103"])
            {
                // With the flag set in this map, the door rises 5 pixels per update until doorY
                // reaches lockedDoor.Height.
                if (doorY < lockedDoor.Height)
                {
                    doorY += 5;
                }
            }

            if (!game.ChapterThree.ChapterBooleans["clearedBiology103"])
            {
                // Cheap horizontal distance test first, then the full intersection. Every branch
                // that fails removes the prompt, so it never outlives the player leaving.
                if (Math.Abs(Game1.g.Player.VitalRec.Center.X - depositMachine.Rec.Center.X) < 100)
                {
                    if (player.VitalRec.Intersects(depositMachine.Rec))
                    {
                        // The prompt appears only when the cooldown has expired and the player
                        // holds at least one organ; otherwise the else below removes it.
                        if (donateCooldown <= 0 && Game1.g.Player.EnemyDrops.ContainsKey("Miscellaneous Organs") && Game1.g.Player.EnemyDrops["Miscellaneous Organs"] > 0)
                        {
                            if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                            {
                                Chapter.effectsManager.AddForeroundFButton(fRec);
                            }
                            // InteractHeld rather than pressed, so keeping the button down donates
                            // one organ every 10 updates. Emptying 20 organs this way takes about
                            // 190 updates.
                            if (HelperMethods.InteractHeld())
                            {
                                donateCooldown = 10;
                                // Spawns the visual organ at the player's centre with its fade
                                // timer full; Draw then steers it into the machine.
                                EnemyDrop e = new EnemyDrop("Miscellaneous Organs", new Rectangle(player.Rec.Center.X, player.Rec.Center.Y, 70, 70));
                                e.PickedUpTimer = 1;
                                organsDonated.Add(e);
                                player.RemoveDrops("Miscellaneous Organs", 1);
                                game.ChapterThree.Biology103DespositedParts++;
                                Sound.PlaySoundEvent(organBot.soundObject, "object_donate_organ");

                                // The exact match means the unlock fires on the donation that
                                // brings the chapter counter to 20, and the prompt is removed
                                // because the whole donation block stops running once the flag is
                                // set.
                                if (game.ChapterThree.Biology103DespositedParts == 20)
                                {
                                    Sound.PlayGlobalSoundEvent("cutscene_door_unlocked");
                                    game.ChapterThree.ChapterBooleans["clearedBiology103"] = true;
                                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                                    {
                                        Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                            {
                                Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                            }
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                        }
                    }
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(fRec);
                    }
                }
            }
            else if (toBiology102.IsUseable == false)
            {
                // After the door is cleared, the exit opens unless the player is locked in with
                // the quest unfinished; it opens once either lockedInBio101 is false or
                // finishedBio101Quest is true.
                if (!Game1.g.ChapterThree.ChapterBooleans["lockedInBio101"] || game.ChapterThree.ChapterBooleans["finishedBio101Quest"])
                {
                    toBiology102.IsUseable = true;

                }
            }

            if (!game.ChapterThree.ChapterBooleans["openedBioGlass"])
            {
                if (Math.Abs(Game1.g.Player.VitalRec.Center.X - moneyMachine.Rec.Center.X) < 100)
                {
                    if (player.VitalRec.Intersects(moneyMachine.Rec))
                    {
                        if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(moneyfRec))
                        {
                            Chapter.effectsManager.AddForeroundFButton(moneyfRec);
                        }
                        // A single press hands control to the side-quest decision screen and
                        // clears every F-button prompt first. This map only reads openedBioGlass
                        // and never sets it.
                        if (HelperMethods.InteractPressed())
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Clear();
                            Chapter.effectsManager.fButtonRecs.Clear();
                            game.CurrentChapter.state = Chapter.GameState.sideQuestDecision;
                            game.SideQuestManager.decisions = SideQuestManager.Decisions.moneyMachine;
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(moneyfRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(moneyfRec);
                        }
                    }
                }
                else
                {
                    if (Chapter.effectsManager.foregroundFButtonRecs.Contains(moneyfRec))
                    {
                        Chapter.effectsManager.foregroundFButtonRecs.Remove(moneyfRec);
                    }
                }
            }
            else
            {
                // Once the case is open, each update raises the glass by 2 until it reaches
                // mapRec.Y + 541, and keeps the key and chest enabled.
                if (glassY > mapRec.Y + 541)
                {
                    glassY -= 2;
                }
                if (Chapter.effectsManager.foregroundFButtonRecs.Contains(moneyfRec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(moneyfRec);
                }
                key.unableToPickUpButVisible = false;
                chest.canOpen = true;
            }

            // Ping-pong between 0 and 20 in steps of 2: 10 updates opening, 10 closing, a
            // 20-update cycle.
            if (teethGoingUp)
            {
                teethY += 2;
                if (teethY >= 20)
                {
                    teethY = 20;
                    teethGoingUp = false;
                }
            }
            else
            {
                teethY -= 2;
                if (teethY <= 0)
                {
                    teethY = 0;
                    teethGoingUp = true;
                }
            }

            //Side Quest
            if (Game1.g.ChapterThree.ChapterBooleans["lockedInBio101"])
            {
                if (bioTrapMode)
                {
                    foreach (SawBlade s in trapSaws)
                    {
                        s.Update();
                    }
                    if (!game.ChapterThree.ChapterBooleans["finishedBio101Quest"])
                    {

                        // Wave tiers follow the running total of trap enemies added: under 6
                        // spawned allows 5 alive (1 chip, 2 rats, 2 frogs), under 12 and under 18
                        // allow 7, and under 24 allows 4 including one Death Drive. One
                        // RespawnGroundEnemies call can add several types, so numSpawned may jump
                        // past a threshold.
                        if (numSpawned < 27)
                        {
                            if (numSpawned < 6)
                            {
                                chipNum = 1;
                                ratNum = 2;
                                frogNum = 2;
                            }
                            else if (numSpawned < 12)
                            {
                                chipNum = 1;
                                ratNum = 3;
                                frogNum = 3;
                            }
                            else if (numSpawned < 18)
                            {
                                chipNum = 2;
                                ratNum = 2;
                                frogNum = 3;
                            }
                            else if (numSpawned < 24)
                            {
                                chipNum = 0;
                                ratNum = 1;
                                frogNum = 2;
                                driveNum = 1;
                            }
                            // RespawnGroundEnemies is only called while fewer enemies are alive
                            // than the current tier's combined cap.
                            int monsterNum = frogNum + driveNum + ratNum + chipNum;

                            if (enemiesInMap.Count < monsterNum)
                            {
                                RespawnGroundEnemies();
                            }
                            // At 24 or more, numSpawned is pinned to 25 and all caps zeroed, so
                            // nothing spawns until the map is empty. Then driveNum becomes 2, and
                            // the next two Death Drive spawns take numSpawned to 27. Because
                            // driveNum is then 2, this block does not run again.
                            if (numSpawned >= 24 && driveNum < 2)
                            {
                                numSpawned = 25;
                                driveNum = 0;
                                ratNum = 0;
                                chipNum = 0;
                                frogNum = 0;
                            }
                            if (numSpawned == 25 && enemiesInMap.Count == 0)
                            {
                                driveNum = 2;
                            }
                        }
                        else
                        {
                            // After 27 spawns the quest completes only when every remaining enemy
                            // is gone; the normal saws are hidden as well, and LoadEnemyData shows
                            // them again on a later load outside trap mode.
                            if (enemiesInMap.Count == 0)
                            {
                                saw1.IsHidden = true;
                                saw2.IsHidden = true;
                                saw3.IsHidden = true;
                                saw4.IsHidden = true;
                                game.ChapterThree.ChapterBooleans["finishedBio101Quest"] = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The treasure door needs the Silver Key through doorLock. The two side exits stand on
        /// platforms[0], and the exit to Biology 102 starts unusable until Update opens it.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            doorLock = new DoorLock("Silver Key");
            doorLocks.Add("1", doorLock);
            toTreasureRoom = new Portal(2428, -870 + (int)game.portalSize.Y, "Biology 101", ref doorLock, Portal.DoorType.Door);
            toIntermediateScience = new Portal(50, platforms[0], "Biology 101", Portal.DoorType.none);
            toBiology102 = new Portal(3890, platforms[0], "Biology 101", Portal.DoorType.none);
            toBiology102.IsUseable = false;
        }

        /// <summary>
        /// Each portal is paired with the static portal the neighbouring map exposes for the way
        /// back.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toBiology102, Biology102.toBiology101);
            portals.Add(toIntermediateScience, IntermediateScience.toBiology101);
            portals.Add(toTreasureRoom, BiologyTreasureRoom.toBiology101);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            //Move all of the organs over time;
            for (int i = 0; i < organsDonated.Count; i++)
            {
                EnemyDrop e = organsDonated[i];
                e.PickedUpTimer -= 0.05f;
                // Seek's steering is accumulated into velocity each draw, and only half the
                // velocity is applied to the position.
                e.velocity += e.Seek(depositMachine);
                e.rec.X += (int)(e.velocity.X * 0.5f);
                e.rec.Y += (int)(e.velocity.Y * 0.5f);
                s.Draw(e.tex, e.rec, Color.White * e.PickedUpTimer);
                if (e.PickedUpTimer < 0)
                {
                    organsDonated.Remove(e);
                    i--;
                }
            }

            if (game.ChapterThree.ChapterBooleans["lightningRodActivated"])
            {
                s.Draw(elevatorLine, new Vector2(3217, mapRec.Y), Color.White);
            }

            // The elevator sprite follows the moving platform's current Y, so it stays attached as
            // the platform travels its path.
            s.Draw(elevator, new Vector2(3115, elevatorPlat.RecY - 5), Color.White);
            s.Draw(glass, new Vector2(1456, glassY), Color.White);

            // The treasure door is drawn last in this pass, over the glass and elevator.
            DrawTreasurePortal(s, treasureDoor, toTreasureRoom);
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // One batch with the camera transform. Later draws land on top, so trap saws sit above
            // the foreground objects but beneath foregroundLoop and the two foreground overlays.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                          null, null, null, null,
                          camera.Transform);
            DrawForegroundObjects(s);
            if (Game1.g.ChapterThree.ChapterBooleans["lockedInBio101"])
            {
                if (bioTrapMode)
                {
                    foreach (SawBlade s1 in trapSaws)
                    {
                        s1.Draw(s);
                    }
                }
            }
            s.Draw(foregroundLoop, new Vector2(2752, mapRec.Y + 332), Color.White);
            // foreground2 fades out while the player is left of X 2850 and above mapRec.Y + 581,
            // revealing that area, and fades back in elsewhere at 0.05 per draw.
            if (player.VitalRec.X < 2850 && player.VitalRec.Y < mapRec.Y + 581)
            {
                if (foregroundAlpha2 > 0)
                {
                    foregroundAlpha2 -= 0.05f;
                }
            }
            else
            {
                if (foregroundAlpha2 < 1)
                {
                    foregroundAlpha2 += 0.05f;
                }
            }

            s.Draw(foreground2, new Vector2(0, mapRec.Y), Color.White * foregroundAlpha2);
            // The main foreground fades out inside the region left of 2850 and above mapRec.Y +
            // 1010, except in its upper-right corner (X from 2173 up to 2850 and Y at or above
            // mapRec.Y + 707), where it fades back in. It also fades in everywhere outside that
            // region.
            if (player.VitalRec.X < 2850 && player.VitalRec.Y < mapRec.Y + 1010)
            {
                if (player.VitalRec.Y > mapRec.Y + 707 || player.VitalRec.X < 2173)
                {

                    if (foregroundAlpha > 0)
                    {
                        foregroundAlpha -= 0.05f;
                    }
                }
                else
                {
                    if (foregroundAlpha < 1)
                    {
                        foregroundAlpha += 0.05f;

                    }
                }
            }
            else
            {
                if (foregroundAlpha < 1)
                {
                    foregroundAlpha += 0.05f;

                }
            }
            // The 0.985 factor keeps the main foreground slightly translucent even at full alpha.
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White * foregroundAlpha * 0.985f);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                          null, null, null, null,
                          camera.Transform);

            // A solid colour fills the whole map rectangle first, behind the parallax layer.
            s.Draw(Game1.whiteFilter, mapRec, new Color(0, 118, 163));

            s.End();

            // The parallax layer needs its own batch because it uses a different transform, moving
            // at 0.9 of the camera in both axes.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                          null, null, null, null,
                          camera.GetTransformWithVertParallax(0.9f, 0.9f, this, game));


            s.Draw(parallax, mapRec, Color.White);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                          null, null, null, null,
                          camera.Transform);

            // The exit portal and the locked door are drawn first in this batch, so farBack,
            // nuclei and midBack are layered over them. The door's Y drops by doorY, which is how
            // it appears to rise.
            s.Draw(portal, new Vector2(3948, mapRec.Y + 1548), Color.White);

            s.Draw(lockedDoor, new Vector2(3948 + 24, mapRec.Y + 1550 - doorY), Color.White);

            s.Draw(farBack, mapRec, Color.White);
            s.Draw(nuclei, mapRec, Color.White);
            s.Draw(midBack, mapRec, Color.White);

            // Each bottom sprite moves down by teethY and its top partner moves up by the same
            // amount, so the pair's gap grows by up to 40 pixels at teethY = 20.
            s.Draw(bottomTeeth, new Vector2(3676, mapRec.Y + 1641 + teethY), Color.White);
            s.Draw(topTeeth, new Vector2(3676, mapRec.Y + 1641 - teethY), Color.White);

            s.Draw(bottomTeeth, new Vector2(1952, mapRec.Y + 885 + teethY), Color.White);
            s.Draw(topTeeth, new Vector2(1952, mapRec.Y + 885 - teethY), Color.White);

            s.End();
        }
    }
}
