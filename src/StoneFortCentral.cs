/*
 * Runs the central fort map. The constructor lays out the huts, the corpse and fight animations,
 * the barrels, the torches, the portals and the per-type enemy counters. LoadContent picks
 * textures by chapter flags, and Update then drives either the chapter-two raid script or the
 * later-chapter spawning and portal unlocking. In chapter two, UpdateCH2FortRaid steps through the
 * quest by reading and setting ChapterTwo.ChapterBooleans: entry dialogue, reinforcements, a
 * commander wave, then escorting the horse east until it leaves the map and hands its health to
 * StoneFortEast. UpdateMapAnimations advances the torch, portal, glitch and rift counters, which
 * the Draw methods read to choose frames. The portals are static so neighbouring maps can link to
 * them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class StoneFortCentral : MapClass
    {
        /// <summary>
        /// Per-torch animation state. Because this is a struct, reading it from the list gives a
        /// copy, so UpdateMapAnimations must write each changed copy back into the list or the
        /// change is lost.
        /// </summary>
        struct TorchFire
        {
            /// <summary>
            /// Index into the fire textures. UpdateMapAnimations cycles it through 0, 1 and 2.
            /// </summary>
            public int frame;
            /// <summary>
            /// Ticks left before frame advances. It is reset to 5 after each step, so only the
            /// starting values differ between torches.
            /// </summary>
            public int frameDelay;
        }
        /// <summary>
        /// Wait given to each chapter-two reinforcement spawned by RespawnGroundEnemies. The
        /// initial peaceful goblins get 0 instead.
        /// </summary>
        int timeBeforeSpawn = 160;
        /// <summary>
        /// Static, like the other portals, so other maps can read them through the properties below
        /// when they build their own destination links.
        /// </summary>
        static Portal toOutsideCamp;
        static Portal toFortWest;
        public static Portal toFortEast;
        public static Portal toGlitchMap;

        /// <summary>
        /// Only created in LoadContent while the horseInCentral flag is set. It is set back to null
        /// once it walks off the east edge, so every use checks the flag or null first.
        /// </summary>
        TrojanHorse horse;

        /// <summary>
        /// Counts down to below zero before portalFrame advances. Starting at 5 makes the first
        /// step take six ticks, and later steps take five.
        /// </summary>
        int portalFrameDelay = 5;

        /// <summary>
        /// Counts down to a random reset. While it is under 16 in the altered history room, the
        /// glitch textures replace the normal background and foreground.
        /// </summary>
        int glitchTimer;
        /// <summary>
        /// Chooses between the two glitch texture sets, 0 or 1. It is re-rolled when glitchTimer
        /// passes 10 and 5.
        /// </summary>
        int glitchNum;
        /// <summary>
        /// Wraps from 9 back to 0. Values below 5 show rift1 and the rest show rift2, so the rift
        /// alternates every five ticks.
        /// </summary>
        int riftTimer = 5;

        /// <summary>
        /// Target number of enemies after the missing machine is discovered. It is used both when
        /// filling the map on entry and by the spawning in Update.
        /// </summary>
        int ch4EnemyAmount = 5;
        /// <summary>
        /// Stays null until the commander wave is spawned. The later check requires it to be
        /// non-null, so the kill flag can only be set after that wave has actually been created.
        /// </summary>
        Goblin commander;
        GoblinHut hut;
        GoblinHut hut1;
        AnubisHut hut2;

        /// <summary>
        /// Declared and set to 0 but not read anywhere in the code shown here.
        /// </summary>
        int goblinAmount = 0;
        /// <summary>
        /// Current portal animation frame, 0 to 19. It is appended to "Portal" to look up the
        /// texture.
        /// </summary>
        int portalFrame;

        Texture2D foreground;
        Texture2D foreground2;
        Texture2D sky;
        Texture2D doorParallax;
        Texture2D wallParallax;
        Texture2D leftForeParallax;
        Texture2D rightForeParallax;
        Texture2D hutSprite;
        Texture2D shrineSprite;
        Texture2D destroyedForeground;

        Texture2D glitch11;
        Texture2D glitch12;
        Texture2D glitch21;
        Texture2D glitch22;
        Texture2D foreGlitch11;
        Texture2D foreGlitch12;
        Texture2D foreGlitch21;
        Texture2D foreGlitch22;
        Texture2D back1;
        Texture2D back2;
        Texture2D rift1;
        Texture2D rift2;
        Texture2D leftForeGlitch1;
        Texture2D leftForeGlitch2;
        Texture2D rightForeGlitch1;
        Texture2D rightForeGlitch2;

        /// <summary>
        /// Public and static, so the fire and soldier frames loaded here stay reachable from
        /// outside this instance. The torches index fireTextures by position, not by key.
        /// </summary>
        public static Dictionary<string, Texture2D> fireTextures;
        public static Dictionary<string, Texture2D> soldierAnimations;
        List<TorchFire> torches;
        /// <summary>
        /// Portal animation frames keyed by name. They are loaded only in the altered history room,
        /// and only drawn under the same check.
        /// </summary>
        Dictionary<string, Texture2D> portal;

        /// <summary>
        /// Emitter for the looping tear sound, placed on the tear portal in
        /// SetSoundEmittersOnEnter.
        /// </summary>
        SoundEmitter tearSound;

        public static Portal ToFortEast
        {
            get { return StoneFortCentral.toFortEast; }
        }

        public static Portal ToFortWest
        {
            get { return StoneFortCentral.toFortWest; }
        }

        public static Portal ToOutsideCamp
        {
            get { return StoneFortCentral.toOutsideCamp; }
        }

        /// <summary>
        /// Builds the map's static layout. Platforms are added before SetPortals because every
        /// portal is placed on platforms[0].
        /// </summary>
        public StoneFortCentral(List<Texture2D> bg, Game1 g, ref Player play)
           : base(bg, g, ref play)
        {
            mapWidth = 5000;
            mapHeight = 1160;
            mapName = "Stone Fort - Central";
            // Places the map so its bottom sits near screen space. Y = -1160 + 720 + 360 = -80, so
            // the map runs from -80 down to 1080. Drawing offsets below are added to this
            // mapRec.Y.
            mapRec = new Rectangle(0, -mapHeight + 720 + 360, mapWidth, mapHeight);
            enemyAmount = 8;
            yScroll = true;

            // Interactive objects use string keys "1" to "18", so a new object needs an unused key
            // or Dictionary.Add throws.
            interactiveObjects.Add("1", new MapAnimation(game, 3613, 270, true, MapAnimation.AnimationType.FrenchCorpse, false));

            // The huts are built here without sprites. LoadContent assigns their textures later,
            // so it must run before they are drawn.
            hut = new GoblinHut(game, 483, 700, Game1.whiteFilter, 10, 5f, true, Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("2", hut);

            hut1 = new GoblinHut(game, 3130, 660, Game1.whiteFilter, 10, 5f, true, Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("3", hut1);

            hut2 = new AnubisHut(game, 3700, 765, Game1.whiteFilter, 10, 5f, false);
            interactiveObjects.Add("4", hut2);

            interactiveObjects.Add("5", new MapAnimation(game, 1024, 436, true, MapAnimation.AnimationType.fencing, false));
            interactiveObjects.Add("6", new MapAnimation(game, 2396, 350, false, MapAnimation.AnimationType.shoot, false));
            interactiveObjects.Add("7", new MapAnimation(game, 3417, 427, false, MapAnimation.AnimationType.RomanCorpse, true));
            interactiveObjects.Add("8", new MapAnimation(game, 2268, 330, true, MapAnimation.AnimationType.RomanCorpseGoblin, false));
            interactiveObjects.Add("9", new MapAnimation(game, 1592, 415, false, MapAnimation.AnimationType.FrenchCorpse, true));
            interactiveObjects.Add("10", new MapAnimation(game, 4518, 340, false, MapAnimation.AnimationType.strangle, false));
            interactiveObjects.Add("11", new MapAnimation(game, 2957, 276, true, MapAnimation.AnimationType.EgyptianCorpse, false));
            interactiveObjects.Add("12", new MapAnimation(game, 3940, 480, true, MapAnimation.AnimationType.boxing, true));

            // Four torches with staggered delays (3, 5, 2, 4) and start frames (0, 1, 2, 0), so
            // they do not flicker in step.
            torches = new List<TorchFire>();

            TorchFire torch1 = new TorchFire();
            TorchFire torch2 = new TorchFire();
            TorchFire torch3 = new TorchFire();
            TorchFire torch4 = new TorchFire();

            torch1.frameDelay = 3;
            torch2.frameDelay = 5;
            torch3.frameDelay = 2;
            torch4.frameDelay = 4;

            torch2.frame = 1;
            torch3.frame = 2;

            torches.Add(torch1);
          
            torches.Add(torch2);
            torches.Add(torch3);
            torches.Add(torch4);
            AddPlatforms();


            AddBounds();
            AddNPCs();
            SetPortals();

            // Every name that the respawn methods index must be added here first, because reading
            // a missing Dictionary key throws KeyNotFoundException. Chapter-two nurse goblins
            // count under "Goblin", not under "Nurse Goblin".
            enemyNamesAndNumberInMap.Add("Bomblin", 0);
            enemyNamesAndNumberInMap.Add("Goblin", 0);
            enemyNamesAndNumberInMap.Add("Anubis Warrior", 0);
            enemyNamesAndNumberInMap.Add("Nurse Goblin", 0);
            enemyNamesAndNumberInMap.Add("Field Troll", 0);
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Commander Anubis", 0);

            // Default track. CheckSongChangeOnEnter may replace it in later chapters.
            currentBackgroundMusic = Sound.MusicNames.egyptianbattle;

            // The barrel heights are offsets from mapRec.Y, which is -80. For example, the first
            // barrel ends up at y = -80 + 206 = 126.
            interactiveObjects.Add("13", new FloatingTV(game, 2123, mapRec.Y + 206, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("14", new FloatingTV(game, 4035, mapRec.Y + 312, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("15", new FloatingTV(game, 279, mapRec.Y + 312, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("16", new FloatingTV(game, 1015, mapRec.Y + 242, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("17", new FloatingTV(game, 2952, mapRec.Y + 362, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("18", new FloatingTV(game, 1220, mapRec.Y + 333, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });

        }

        /// <summary>
        /// Loads textures according to chapter state. The chapter-two flag centralCommanderSpawned
        /// switches to the destroyed backdrop and adds the destroyed foreground layer.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("goblin_fort.bnk");
            // Glitch, rift and portal textures are loaded only in the altered history room. Every
            // draw that uses them is gated by the same check, so they stay null and unused
            // otherwise.
            if (game.ChapterFour.AlteredHistoryRoom())
            {
                glitch11 = content.Load<Texture2D>(@"Maps\History\CentralFort\glitch11");
                glitch21 = content.Load<Texture2D>(@"Maps\History\CentralFort\glitch21");
                glitch12 = content.Load<Texture2D>(@"Maps\History\CentralFort\glitch12");
                glitch22 = content.Load<Texture2D>(@"Maps\History\CentralFort\glitch22");
                foreGlitch11 = content.Load<Texture2D>(@"Maps\History\CentralFort\foreGlitch11");
                foreGlitch12 = content.Load<Texture2D>(@"Maps\History\CentralFort\foreGlitch12");
                foreGlitch21 = content.Load<Texture2D>(@"Maps\History\CentralFort\foreGlitch21");
                foreGlitch22 = content.Load<Texture2D>(@"Maps\History\CentralFort\foreGlitch22");
                leftForeGlitch1 = content.Load<Texture2D>(@"Maps\History\CentralFort\leftForeGlitch1");
                leftForeGlitch2 = content.Load<Texture2D>(@"Maps\History\CentralFort\leftForeGlitch2");
                rightForeGlitch1 = content.Load<Texture2D>(@"Maps\History\CentralFort\rightForeGlitch1");
                rightForeGlitch2 = content.Load<Texture2D>(@"Maps\History\CentralFort\rightForeGlitch2");

                rift1 = content.Load<Texture2D>(@"Maps\History\CentralFort\rift1");
                rift2 = content.Load<Texture2D>(@"Maps\History\CentralFort\rift2");
                portal = ContentLoader.LoadContent(content, @"Maps\History\InsideGreatWall\PortalFrames");
            }
            // destroyedForeground stays null unless the commander has been spawned, and the
            // foreground drawing checks for null before using it.
            if (game.ChapterTwo.ChapterBooleans["centralCommanderSpawned"])
            {
                back1 = content.Load<Texture2D>(@"Maps\History\CentralFort\destroyedBackground");
                destroyedForeground = content.Load<Texture2D>(@"Maps\History\CentralFort\foregroundDestroyed");
            }
            else
                back1 = content.Load<Texture2D>(@"Maps\History\CentralFort\background");
            back2 = content.Load<Texture2D>(@"Maps\History\CentralFort\background2");
            foreground = content.Load<Texture2D>(@"Maps\History\CentralFort\foreground");
            foreground2 = content.Load<Texture2D>(@"Maps\History\CentralFort\foreground2");
            leftForeParallax = content.Load<Texture2D>(@"Maps\History\CentralFort\leftForegroundParallax");
            rightForeParallax = content.Load<Texture2D>(@"Maps\History\CentralFort\rightForegroundParallax");

            sky = content.Load<Texture2D>(@"Maps\History\CentralFort\sky");
            doorParallax = content.Load<Texture2D>(@"Maps\History\CentralFort\backgroundDoorParallax");
            wallParallax = content.Load<Texture2D>(@"Maps\History\CentralFort\backgroundWallParallax");

            // The horse exists on this map only while horseInCentral is set. It starts at x 2000,
            // and UpdateCH2FortRaid moves it east from there.
            if (game.ChapterTwo.ChapterBooleans["horseInCentral"])
            {
                horse = new TrojanHorse(2000, -70, player, this);
                horse.hasLocker = true;
                horse.faceTexture = content.Load<Texture2D>(@"Bosses\TrojanHorseFace");
                horse.LoadContent(content, true, false);
            }


            fireTextures = ContentLoader.LoadContent(content, @"Maps\History\CentralFort\Fire");
            soldierAnimations = ContentLoader.LoadContent(content, @"Maps\History\SoldierAnimations");
            hutSprite = content.Load<Texture2D>(@"Maps\History\OutsideFort\GoblinHut");
            shrineSprite = content.Load<Texture2D>(@"Maps\History\OutsideFort\AnubisHut");
            // The sprites are assigned here because the huts were constructed before any content
            // was loaded.
            hut.Sprite = hutSprite;
            hut1.Sprite = hutSprite;
            hut2.Sprite = shrineSprite;
            LoadNPC("Napoleon", null, "student_male", false);
            // Chapter states are compared by order. After chapter three, the battle animations and
            // every hut or shrine are hidden.
            if (game.chapterState > Game1.ChapterState.chapterThree)
            {
                foreach (KeyValuePair<string, InteractiveObject> item in interactiveObjects)
                {
                    if((item.Value is MapAnimation) || (item.Value is GoblinHut) || (item.Value is AnubisHut))
                    {
                        item.Value.IsHidden = true;
                    }
                }
            }
            // From chapter five on, spawning is switched on when the map loads.
            if (game.chapterState > Game1.ChapterState.chapterFour)
            {
                spawnEnemies = true;
            }

            
            // Called here as well as on entry, so the tear sound's emitter exists once content is
            // loaded.
            SetSoundEmittersOnEnter();

            Sound.LoadSoundEvents(new string[] { "small_tear_loop_start" }, 1);
        }

        /// <summary>
        /// Rebuilds this map's emitters. It reads toGlitchMap, so SetPortals must already have run,
        /// which the constructor ensures.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();

            // Clears whatever emitters the base call left, so only the tear emitter remains.
            soundEmitters.Clear();


            // Puts the tear sound at the tear portal's rectangle and updates it once so it is
            // positioned before any playback.
            SetUpSoundEmitter(ref tearSound, toGlitchMap.PortalRecX, toGlitchMap.PortalRecY, false);
            tearSound.Update();

            // The loop only starts in the altered history room, matching when the tear is drawn
            // and usable.
            if (game.ChapterFour.AlteredHistoryRoom())
                Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_loop_start");
        }

        /// <summary>
        /// Undoes the LoadNPC call and the sound event load made in LoadContent, using the same
        /// arguments.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Napoleon", null, "student_male", false);

            Sound.UnloadSoundEvents(new string[] { "small_tear_loop_start" }, 1);
        }

        /// <summary>
        /// Loads enemy assets by chapter. After chapter three it uses the late-game set (commander,
        /// troll, death drive and others); earlier it uses the chapter-two goblin and Anubis set.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            if (game.chapterState > Game1.ChapterState.chapterThree)
            {
                EnemyContentLoader.AnubisCommanderEnemy(content);
                EnemyContentLoader.LocustEnemy(content);
                EnemyContentLoader.SharedAnubisSounds(content);
                EnemyContentLoader.DeathDriveEnemy(content);
                EnemyContentLoader.CitizenEnemy(content);
                EnemyContentLoader.TrollEnemy(content, false);
                EnemyContentLoader.SharedGoblinSounds();
                EnemyContentLoader.GoblinEnemy(content);
            }
            else
            {
                EnemyContentLoader.BomblinEnemy(content);
                EnemyContentLoader.GoblinEnemy(content);
                EnemyContentLoader.SoldierGoblinEnemy(content);
                EnemyContentLoader.SharedGoblinSounds();
                EnemyContentLoader.AnubisWarriorEnemy(content);
                EnemyContentLoader.SharedAnubisSounds(content);
                EnemyContentLoader.NurseGoblinEnemy(content);
            }

            if (game.chapterState >= Game1.ChapterState.chapterFour && !game.ChapterFour.DiscoveredMissingMachine())
            {
                for (int i = 0; i < enemiesInMap.Count; i++, i--)
                {
                    enemiesInMap[i].ResetEnemy();
                }
            }
            // Once the machine is found, fills the map up to ch4EnemyAmount straight away. Each
            // RespawnLateGameEnemies call adds at most one enemy, so the loop repeats until there
            // are five.
            if (game.ChapterFour.DiscoveredMissingMachine())
            {
                while (enemiesInMap.Count < ch4EnemyAmount)
                {
                    RespawnLateGameEnemies(true);
                }
                // Makes the freshly filled enemies appear at once, with no delay and no poof.
                foreach (Enemy enemy in enemiesInMap)
                {
                    enemy.SpawnWithPoof = false;

                    enemy.TimeBeforeSpawn = 0;
                }
            }
        }

        /// <summary>
        /// Adds at most one late-game enemy per call. It rolls 0 to 3 to pick a type, and adds
        /// nothing if that type is already at its cap (2 commanders, 1 troll, 3 creeps, 2 death
        /// drives). It reads pos, platformNum and monsterX right after the base call, so that call
        /// comes first.
        /// </summary>
        public void RespawnLateGameEnemies(bool enteringMap = false)
        {

            base.RespawnGroundEnemies();
            int i = Game1.randomNumberGen.Next(4);


            if (i == 0 && (enemyNamesAndNumberInMap["Commander Anubis"] < 2))
            {
                AnubisCommander newAnubis = new AnubisCommander(pos, "Commander Anubis", game, ref player, this,
                    mapRec, Enemy.EnemyLevel.ch4Tier1);
                newAnubis.Hostile = true;
                

                // Stands the enemy on the chosen platform. Its top is set to the platform's Y
                // minus the enemy's height, minus one more pixel so it starts just above the
                // surface.
                monsterY = platforms[platformNum].Rec.Y - newAnubis.Rec.Height - 1;
                newAnubis.Position = new Vector2(monsterX, monsterY);
                Rectangle tempRec = new Rectangle(newAnubis.RecX, monsterY, newAnubis.Rec.Width, newAnubis.Rec.Height);
                // Random.Next with an exclusive upper bound gives a delay from 180 to 299.
                newAnubis.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);
                AddEnemyToEnemyList(newAnubis);
                // Counting by name is what enforces the per-type caps on later calls.
                enemyNamesAndNumberInMap["Commander Anubis"]++;
            }
            else if (i == 1 && (enemyNamesAndNumberInMap["Field Troll"] < 1))
            {
                Troll newTroll = new Troll(pos, "Field Troll", game, ref player, this, null, Enemy.EnemyLevel.ch4Tier1, Enemy.EnemyLevel.ch4Tier1);
                newTroll.Hostile = true;
                

                monsterY = platforms[platformNum].Rec.Y - newTroll.Rec.Height - 1;
                newTroll.Position = new Vector2(monsterX, monsterY);
                Rectangle tempRec = new Rectangle(newTroll.RecX, monsterY, newTroll.Rec.Width, newTroll.Rec.Height);
                newTroll.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);
                AddEnemyToEnemyList(newTroll);
                enemyNamesAndNumberInMap["Field Troll"]++;
            }
            else if (i == 2 && (enemyNamesAndNumberInMap["Castle Creep"] < 3))
            {
                CastleCreep newBlob = new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.ch4Tier1);

                monsterY = platforms[platformNum].Rec.Y - newBlob.Rec.Height - 1;
                newBlob.Position = new Vector2(monsterX, monsterY);
                Rectangle tempRec = new Rectangle(newBlob.RecX, monsterY, newBlob.Rec.Width, newBlob.Rec.Height);
                newBlob.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);
                AddEnemyToEnemyList(newBlob);
                enemyNamesAndNumberInMap["Castle Creep"]++;
            }
            else if(i == 3 && (enemyNamesAndNumberInMap["Death Drive"] < 2))
            {
                DeathDrive newDrive = new DeathDrive(pos, "Death Drive", game, ref player, this, (Enemy.EnemyLevel.ch4Tier1), 0, null);

                monsterY = platforms[platformNum].Rec.Y - newDrive.Rec.Height - 1;
                newDrive.Position = new Vector2(monsterX, monsterY);
                newDrive.Hostile = true;
                Rectangle tempRec = new Rectangle(newDrive.RecX, monsterY, newDrive.Rec.Width, newDrive.Rec.Height);
                newDrive.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);
                AddEnemyToEnemyList(newDrive);
                enemyNamesAndNumberInMap["Death Drive"]++;
            }
            
        }

        /// <summary>
        /// Chapter two's reinforcement spawner. It rolls 0 to 2: 0 gives a goblin, 1 a bomblin, 2
        /// an Anubis warrior. Inside the goblin roll, Next(3) &gt; 0 gives a Goblin Soldier two
        /// times in three and a Nurse Goblin otherwise. Overall that is 2/9 soldiers, 1/9 nurses,
        /// 1/3 bomblins and 1/3 warriors.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            switch (game.chapterState)
            {
                case Game1.ChapterState.chapterTwo:
                    {
                        int i = Game1.randomNumberGen.Next(3);
                        if (i == 0)
                        {
                            if (Game1.randomNumberGen.Next(3) > 0)
                            {
                                Goblin newGoblin = new Goblin(pos, "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.eighteen);
                                newGoblin.Hostile = true;
                                

                                monsterY = platforms[platformNum].Rec.Y - newGoblin.Rec.Height - 1;
                                newGoblin.Position = new Vector2(monsterX, monsterY);
                                Rectangle tempRec = new Rectangle(newGoblin.RecX, monsterY, newGoblin.Rec.Width, newGoblin.Rec.Height);
                                newGoblin.TimeBeforeSpawn = timeBeforeSpawn;
                                // A spawn that would overlap the player is dropped, not moved.
                                // That tick then adds nothing and the counter is left alone.
                                if (!tempRec.Intersects(player.Rec))
                                {
                                    AddEnemyToEnemyList(newGoblin);
                                    enemyNamesAndNumberInMap["Goblin"]++;
                                }
                            }
                            else
                            {
                                NurseGoblin NG = new NurseGoblin(pos, "Nurse Goblin", game, ref player, this, Enemy.EnemyLevel.eighteen);
                                NG.Hostile = true;
                                

                                monsterY = platforms[platformNum].Rec.Y - NG.Rec.Height - 1;
                                NG.Position = new Vector2(monsterX, monsterY);
                                Rectangle tempRec = new Rectangle(NG.RecX, monsterY, NG.Rec.Width, NG.Rec.Height);
                                NG.TimeBeforeSpawn = timeBeforeSpawn;
                                if (!tempRec.Intersects(player.Rec))
                                {
                                    AddEnemyToEnemyList(NG);
                                    enemyNamesAndNumberInMap["Goblin"]++;
                                }
                            }
                        }
                        else if (i == 1)
                        {
                            Bomblin newBomblin = new Bomblin(pos, "Bomblin", game, ref player, this, Enemy.EnemyLevel.eighteen);
                            newBomblin.Hostile = true;
                            

                            monsterY = platforms[platformNum].Rec.Y - newBomblin.Rec.Height - 1;
                            newBomblin.Position = new Vector2(monsterX, monsterY);
                            Rectangle tempRec = new Rectangle(newBomblin.RecX, monsterY, newBomblin.Rec.Width, newBomblin.Rec.Height);
                            newBomblin.TimeBeforeSpawn = timeBeforeSpawn;
                            if (!tempRec.Intersects(player.Rec))
                            {
                                AddEnemyToEnemyList(newBomblin);
                                enemyNamesAndNumberInMap["Bomblin"]++;
                            }
                        }
                        else if (i == 2)
                        {
                            AnubisWarrior newAnubis = new AnubisWarrior(pos, "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.eighteen);
                            newAnubis.Hostile = true;
                            

                            monsterY = platforms[platformNum].Rec.Y - newAnubis.Rec.Height - 1;
                            newAnubis.Position = new Vector2(monsterX, monsterY);
                            Rectangle tempRec = new Rectangle(newAnubis.RecX, monsterY, newAnubis.Rec.Width, newAnubis.Rec.Height);
                            newAnubis.TimeBeforeSpawn = timeBeforeSpawn;
                            if (!tempRec.Intersects(player.Rec))
                            {
                                AddEnemyToEnemyList(newAnubis);
                                enemyNamesAndNumberInMap["Anubis Warrior"]++;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Places the two peaceful goblins seen on arrival in chapter two. The "Goblin" count caps
        /// it at 2, and the goblins appear at once without a poof.
        /// </summary>
        public void RespawnInitialGroundEnemies()
        {
            base.RespawnGroundEnemies();
            switch (game.chapterState)
            {
                case Game1.ChapterState.chapterTwo:
                    if (enemyNamesAndNumberInMap["Goblin"] < 2)
                    {
                        Goblin newGoblin = new Goblin(pos, "Goblin", game, ref player, this, Enemy.EnemyLevel.eighteen);
                        // These start non-hostile, unlike the reinforcements, which are created
                        // hostile.
                        newGoblin.Hostile = false;
                        

                        monsterY = platforms[platformNum].Rec.Y - newGoblin.Rec.Height - 1;
                        newGoblin.Position = new Vector2(monsterX, monsterY);
                        Rectangle tempRec = new Rectangle(newGoblin.RecX, monsterY, newGoblin.Rec.Width, newGoblin.Rec.Height);
                        newGoblin.TimeBeforeSpawn = 0;
                        newGoblin.SpawnWithPoof = false;
                        if (!tempRec.Intersects(player.Rec))
                        {
                            AddEnemyToEnemyList(newGoblin);
                            enemyNamesAndNumberInMap["Goblin"]++;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks the track after the base logic. Finding the machine restores the battle music, and
        /// otherwise any chapter after three is silent. Earlier chapters keep the constructor's
        /// egyptianbattle.
        /// </summary>
        public override void CheckSongChangeOnEnter()
        {
            base.CheckSongChangeOnEnter();

            if (game.ChapterFour.DiscoveredMissingMachine())
                currentBackgroundMusic = Sound.MusicNames.egyptianbattle;
            else if (game.chapterState > Game1.ChapterState.chapterThree)
            {
                currentBackgroundMusic = Sound.MusicNames.none;
            }
        }

        /// <summary>
        /// Runs on every Update.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            // In chapter two the wasteland ambience, if playing, is stopped before the battle
            // ambience starts. Every other chapter gets the empty-fort ambience.
            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {
                if (Sound.ambiencePlaying.Contains("ambience_wasteland"))
                    Sound.StopAmbience("ambience_wasteland");
                Sound.PlayAmbience("ambience_fort_battle");
            }
            else
            {
                Sound.PlayAmbience("ambience_empty_fort");
            }
        }

        /// <summary>
        /// Clears any in-game dialogue still showing when the player enters the map.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            Chapter.effectsManager.ClearDialogue();

        }

        /// <summary>
        /// Runs every tick. Chapter two hands portal control to the raid script. Other chapters
        /// open the three fort exits and run the late-game spawner.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            if (game.chapterState == Game1.ChapterState.chapterTwo)
                UpdateCH2FortRaid();
            else
            {
                toFortEast.IsUseable = true;
                toOutsideCamp.IsUseable = true;
                toFortWest.IsUseable = true;
                if (game.ChapterFour.DiscoveredMissingMachine())
                {
                    // Adds one enemy per tick until there are five. Reaching the target turns
                    // spawning off, so enemies killed afterwards are not replaced.
                    if (enemiesInMap.Count < ch4EnemyAmount && spawnEnemies)
                    {
                        RespawnLateGameEnemies();
                    }
                    else
                        spawnEnemies = false;
                }
            }
            // The tear portal is usable only in the altered history room, and this is re-checked
            // every tick.
            if (game.ChapterFour.AlteredHistoryRoom())
                toGlitchMap.IsUseable = true;
            else
                toGlitchMap.IsUseable = false;
        }

        /// <summary>
        /// Advances the shared animation counters that the Draw methods read.
        /// </summary>
        public override void UpdateMapAnimations()
        {

            base.UpdateMapAnimations();
            for (int i = 0; i < torches.Count; i++)
            {
                TorchFire temp = torches[i];

                // For example, torch 3 starts at delay 2 and frame 2. After two ticks the delay
                // hits 0, so the delay becomes 5 and the frame wraps from 2 to 0.
                temp.frameDelay--;
                if (temp.frameDelay <= 0)
                {
                    temp.frameDelay = 5;
                    temp.frame++;
                    if (temp.frame >= 3)
                        temp.frame = 0;
                }

                // The write-back that stores the changed struct copy.
                torches[i] = temp;
            }
            // The counter goes 4, 3, 2, 1, 0, -1, so each frame is shown for five ticks. The 20
            // frames make a 100-tick loop.
            portalFrameDelay--;
            if (portalFrameDelay < 0)
            {
                portalFrame++;
                portalFrameDelay = 4;
                if (portalFrame > 19)
                    portalFrame = 0;
            }
            if (game.ChapterFour.AlteredHistoryRoom())
            {
                // The timer starts at 0, so the first tick takes it below zero and sets a random
                // 60 to 239. Glitches then draw while the timer is under 16, and a sound plays
                // with a new glitchNum at 10 and at 5.
                glitchTimer--;
                if (glitchTimer == 5 || glitchTimer == 10)
                {
                    Sound.PlayGlobalSoundEvent("map_glitch");

                    glitchNum = Game1.randomNumberGen.Next(2);
                }
                if (glitchTimer <= 0)
                {
                    glitchTimer = Game1.randomNumberGen.Next(60, 240);
                }
                riftTimer++;
                if (riftTimer > 9)
                    riftTimer = 0;
            }
        }

        /// <summary>
        /// Runs the chapter-two raid one tick at a time, with ChapterTwo.ChapterBooleans as its
        /// state. The steps are the entry prompt, the bomb cutscene after the west troll dies, the
        /// reinforcements, the commander wave, then the horse escort. The checks are ordered so
        /// flags set earlier in a tick take effect in the same tick.
        /// </summary>
        public void UpdateCH2FortRaid()
        {
            // Fires once on the first entry, while all three huts still stand. It resets the quest
            // objective and queues Napoleon's line.
            if (!game.ChapterTwo.ChapterBooleans["justEnteredFort"] && !hut1.Finished && !hut.Finished && !hut2.Finished)
            {
                game.ChapterTwo.ChapterBooleans["justEnteredFort"] = true;
                game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                game.ChapterTwo.fortRaid.SpecialConditions.Add("Clear the map of enemies and buildings", false);
                Chapter.effectsManager.AddInGameDialogue("Lay waste to zis inzufferable camp!", "Napoleon", "Normal", 180);
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, game.ChapterTwo.fortRaid.QuestName));
            }

            // Starts the bomb cutscene once, after the west troll is dead. Setting bombExploded
            // stops this block repeating and opens the west portal from then on.
            if (game.ChapterTwo.ChapterBooleans["westTrollKilled"] && !game.ChapterTwo.ChapterBooleans["bombExploded"])
            {
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.ChapterTwo.chapterTwoScenes = ChapterTwo.ChapterTwoScenes.BombExplode;
                game.ChapterTwo.ChapterBooleans["bombExploded"] = true;
                game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                game.ChapterTwo.fortRaid.SpecialConditions.Add("Investigate the aftermath", false);
            }
            if (game.ChapterTwo.ChapterBooleans["bombExploded"])
            {
                toFortWest.IsUseable = true;
            }
            // Calls the peaceful-goblin spawner each tick until exactly two enemies are on the
            // map.
            if (spawnEnemies)
            {
                RespawnInitialGroundEnemies();
                if (enemiesInMap.Count == 2)
                    spawnEnemies = false;
            }
            // Tops the map up to enemyAmount (8) while reinforcements are flagged, and stops once
            // the commander wave begins.
            if (game.ChapterTwo.ChapterBooleans["enemyReinforcementsSpawning"] && enemiesInMap.Count < enemyAmount
                && !game.ChapterTwo.ChapterBooleans["centralCommanderSpawned"])
            {
                RespawnGroundEnemies();
            }
            // Once the commander wave has started, the exit to the outside camp stays closed for
            // the rest of the raid here.
            if (game.ChapterTwo.ChapterBooleans["centralCommanderSpawned"])
            {
                toOutsideCamp.IsUseable = false;
                if (!game.ChapterTwo.ChapterBooleans["centralCommanderKilled"] && commander == null)
                {
                    // Clears any remaining enemies so the counts below see only the scripted wave:
                    // one commander, two Anubis warriors, two bomblins and two more goblins.
                    enemiesInMap.Clear();

                    commander = new Goblin(new Vector2(2200, 476), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    commander.Hostile = true;


                    commander.SpawnWithPoof = false;

                    AddEnemyToEnemyList(commander);

                    AnubisWarrior newAnubis2 = new AnubisWarrior(new Vector2(1780, 194.4f), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newAnubis2.Hostile = true;
                    newAnubis2.FacingRight = false;

                    newAnubis2.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newAnubis2);

                    AnubisWarrior newAnubis3 = new AnubisWarrior(new Vector2(2300, 194.4f), "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newAnubis3.Hostile = true;
                    newAnubis3.FacingRight = false;

                    newAnubis3.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newAnubis3);

                    Bomblin newBomblin = new Bomblin(new Vector2(1800, 221.9f), "Bomblin", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newBomblin.Hostile = true;
                    newBomblin.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newBomblin);

                    Goblin newGoblin2 = new Goblin(new Vector2(1900, 476), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newGoblin2.Hostile = true;

                    newGoblin2.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newGoblin2);

                    Goblin newGoblin3 = new Goblin(new Vector2(2100, 476), "Goblin Soldier", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newGoblin3.Hostile = true;

                    newGoblin3.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newGoblin3);

                    Bomblin newBomblin2 = new Bomblin(new Vector2(2200, 221.9f), "Bomblin", game, ref player, this, Enemy.EnemyLevel.eighteen);
                    newBomblin2.Hostile = true;

                    newBomblin2.SpawnWithPoof = false;
                    AddEnemyToEnemyList(newBomblin2);
                }
                // The wave is over when the list empties. This hands the quest to the horse
                // escort, marks the commander killed, and makes the horse the current boss.
                if (commander != null && enemiesInMap.Count == 0 && !game.ChapterTwo.ChapterBooleans["centralCommanderKilled"])
                {
                    game.ChapterTwo.ChapterBooleans["centralCommanderKilled"] = true;

                    game.ChapterTwo.BossFight = true;
                    game.ChapterTwo.CurrentBoss = horse;
                    Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, game.ChapterTwo.fortRaid.QuestName));
                    Chapter.effectsManager.AddInGameDialogue("Protect ze horse!", "Napoleon", "Normal", 400);
                    game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                    game.ChapterTwo.fortRaid.SpecialConditions.Add("Protect ze horse", false);
                }
            }

            // During the escort the horse is pushed 3 units per tick. Reaching x 5000 at that
            // speed takes about 1000 ticks from its start at 2000.
            if (game.ChapterTwo.ChapterBooleans["centralCommanderKilled"] && game.ChapterTwo.ChapterBooleans["horseInCentral"])
            {
                game.ChapterTwo.BossFight = true;
                game.ChapterTwo.CurrentBoss = horse;
                horse.Move(3f);
                // Locks all three exits only once, using the east portal's state as the marker.
                // The east portal is reopened when the horse leaves.
                if (toFortEast.IsUseable)
                {
                    toFortEast.IsUseable = false;
                    toFortWest.IsUseable = false;
                    toOutsideCamp.IsUseable = false;
                }
                // After the horse passes the map's right edge, its health is copied to
                // StoneFortEast's horse and the escort moves to that map. Setting horse to null
                // ends the escort here.
                if (horse.RecX > mapWidth)
                {
                    horse.StopSound();
                    game.ChapterTwo.ChapterBooleans["horseInCentral"] = false;
                    game.ChapterTwo.ChapterBooleans["horseInEast"] = true;
                    StoneFortEast.horse.health = horse.health;
                    toFortEast.IsUseable = true;
                    horse = null;
                    game.ChapterTwo.BossFight = false;
                    game.ChapterTwo.CurrentBoss = null;
                }

            }
            else if (horse != null && game.ChapterTwo.ChapterBooleans["horseInCentral"])
            {
                // Before the escort starts, the horse is only updated in place, not moved.
                horse.Update(mapWidth);
            }
            // Fires once, when all three huts are destroyed and no enemies remain. The objective
            // widens to the whole camp.
            if (hut.Finished && hut1.Finished && hut2.Finished && enemiesInMap.Count == 0 && !game.ChapterTwo.ChapterBooleans["clearedCentralFortFirstTime"])
            {
                game.ChapterTwo.ChapterBooleans["clearedCentralFortFirstTime"] = true;
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, game.ChapterTwo.fortRaid.QuestName));
                Chapter.effectsManager.AddInGameDialogue("I can even see what you are seeing! How bizarre! Ze rest of ze camp must be destroyed!", "Napoleon", "Normal", 400);
                game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                game.ChapterTwo.fortRaid.SpecialConditions.Add("Clear the entire camp of huts and \ntemples", false);
            }
            // After the first clear and before the commander dies, reopens the east and west
            // exits.
            if (!toFortEast.IsUseable && game.ChapterTwo.ChapterBooleans["clearedCentralFortFirstTime"]
                && !game.ChapterTwo.ChapterBooleans["centralCommanderKilled"])
            {
                ToFortEast.IsUseable = true;
                ToFortWest.IsUseable = true;
            }
        }

        /// <summary>
        /// Places the four portals on the ground platform at x 50 (west), 1600 (outside camp), 2938
        /// (tear) and 4800 (east). The east and west portals start locked, and the outside-camp
        /// portal starts locked when it is created.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();


            toOutsideCamp = new Portal(1600, platforms[0], "Stone Fort - Central", Portal.DoorType.none);
            toOutsideCamp.FButtonYOffset = -60;
            toOutsideCamp.PortalNameYOffset = -60;
            toOutsideCamp.IsUseable = false;

            toFortWest = new Portal(50, platforms[0], "Stone Fort - Central", Portal.DoorType.none);
            toFortWest.FButtonYOffset = -60;
            toFortWest.PortalNameYOffset = -60;

            toFortEast = new Portal(4800, platforms[0], "Stone Fort - Central", Portal.DoorType.none);
            toFortEast.FButtonYOffset = -60;
            toFortEast.PortalNameYOffset = -60;

            toGlitchMap = new Portal(2938, platforms[0], "Stone Fort - Central", Portal.DoorType.Tear);
            toGlitchMap.FButtonYOffset = -60;
            toGlitchMap.PortalNameYOffset = -60;
            
            toFortEast.IsUseable = false;
            toFortWest.IsUseable = false;
        }


        /// <summary>
        /// Links each portal to the matching portal object that the neighbouring maps expose
        /// statically. Those objects must exist by the time this runs.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toOutsideCamp, OutsideStoneFort.ToCampMiddle);
            portals.Add(toFortWest, StoneFortWest.ToCentral);
            portals.Add(toFortEast, StoneFortEast.ToCentral);
            portals.Add(toGlitchMap, MostlyABattlefield.toFort);
        }

        public override void AddNPCs()
        {
            base.AddNPCs();

        }

        /// <summary>
        /// Draws the torches and the chapter-two horse on top of the base map.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // ElementAt picks the fire texture by its position in the dictionary's enumeration, so
            // the fire set needs at least three entries.
            s.Draw(fireTextures.ElementAt(torches[0].frame).Value, new Vector2(143, mapRec.Y + 425), Color.White);
            s.Draw(fireTextures.ElementAt(torches[1].frame).Value, new Vector2(1471, mapRec.Y + 444), Color.White);
            s.Draw(fireTextures.ElementAt(torches[2].frame).Value, new Vector2(2084, mapRec.Y + 410), Color.White);
            s.Draw(fireTextures.ElementAt(torches[3].frame).Value, new Vector2(4311, mapRec.Y + 367), Color.White);

            // The horse is drawn only in chapter two while it is flagged as being on this map and
            // still exists.
            if (game.chapterState == Game1.ChapterState.chapterTwo)
                if (game.ChapterTwo.ChapterBooleans["horseInCentral"])
                    if (horse != null)
                        horse.DrawHorse(s);

        }

        /// <summary>
        /// Draws the layers in front of the player. The first batch uses the plain camera; the
        /// second uses a 1.23 parallax factor, so the outer foreground scrolls faster than the map.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Only objects marked Foreground are drawn here, so they appear in front of the
            // player.
            foreach (KeyValuePair<string, InteractiveObject> item in interactiveObjects)
            {
                if (item.Value.Foreground)
                    item.Value.Draw(s);
            }

            // For the 16 ticks around each glitch, the scaled glitch foreground set chosen by
            // glitchNum replaces the normal foreground.
            if (glitchTimer < 16 && game.ChapterFour.AlteredHistoryRoom())
            {
                if (glitchNum == 0)
                {
                    s.Draw(foreGlitch11, new Vector2(159, mapRec.Y + 394), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                    s.Draw(foreGlitch12, new Vector2(159 + foreGlitch11.Width, mapRec.Y + 394), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(foreGlitch21, new Vector2(159, mapRec.Y + 394), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                    s.Draw(foreGlitch22, new Vector2(159 + foreGlitch21.Width, mapRec.Y + 394), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                // The destroyed layer is drawn first and 20 pixels lower, so the normal foreground
                // is drawn over it.
                if (destroyedForeground != null)
                    s.Draw(destroyedForeground, new Vector2(0, mapRec.Y + 20), Color.White);
                s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(foreground2, new Vector2(foreground.Width, mapRec.Y), Color.White);
            }
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.23f, this, game));

            // The parallax edge pieces follow the same glitch timing as the main layers, so both
            // switch together.
            if (glitchTimer < 16 && game.ChapterFour.AlteredHistoryRoom())
            {
                if (glitchNum == 0)
                {
                    s.Draw(leftForeGlitch1, new Vector2(0, mapRec.Y + 576), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    s.Draw(rightForeGlitch1, new Vector2(mapWidth + 140, mapRec.Y + 570), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(leftForeGlitch2, new Vector2(0, mapRec.Y + 576), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                    s.Draw(rightForeGlitch2, new Vector2(mapWidth + 130, mapRec.Y + 570), null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                s.Draw(leftForeParallax, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(rightForeParallax, new Vector2(mapWidth + 130, mapRec.Y), Color.White);
            }
            s.End();
        }

        /// <summary>
        /// Draws the back layers, each in its own batch with a decreasing parallax factor: the sky
        /// at 1, the door at 0.9 and the wall at 0.85. The main backdrop then uses the plain
        /// camera.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            // The sky is stretched to the full map width and 800 pixels tall.
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, 800), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.9f, this, game));
            s.Draw(doorParallax, new Vector2(-200, mapRec.Y), Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.85f, this, game));
            // Positions the wall relative to the right edge: its left side is at mapWidth minus
            // its own width minus 300.
            s.Draw(wallParallax, new Vector2(mapWidth - wallParallax.Width - 300, mapRec.Y), Color.White);
            s.End();

            // The backdrop is drawn in two pieces, the second at x 4000. During a glitch the
            // glitch set chosen by glitchNum replaces both pieces.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            if (glitchTimer < 16 && game.ChapterFour.AlteredHistoryRoom())
            {
                if (glitchNum == 0)
                {
                    s.Draw(glitch11, new Vector2(0, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                    s.Draw(glitch12, new Vector2(4000, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(glitch21, new Vector2(0, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                    s.Draw(glitch22, new Vector2(4000, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back2, new Vector2(4000, mapRec.Y), Color.White);
            }

            // In the altered history room, the rift flickers between two textures, then the portal
            // frame is drawn into a fixed 546 by 518 rectangle. Keys run from "Portal0" to
            // "Portal19", so the frame set must contain all twenty.
            if (game.ChapterFour.AlteredHistoryRoom())
            {
                if (riftTimer < 5)
                    s.Draw(rift1, new Vector2(2420, mapRec.Y), Color.White);
                else
                    s.Draw(rift2, new Vector2(2420, mapRec.Y), Color.White);

                s.Draw(portal["Portal" + portalFrame], new Rectangle(2758, mapRec.Y + 154, 546, 518), Color.White);
            }
            s.End();
        }

    }
}
