/*
 * Builds and runs the eastern section of the stone fort: an 8000-wide level whose constructor
 * places huts, animated corpses and fights, barrels and six torches, and whose LoadContent picks
 * textures, hidden props and enemy sets by chapter. Each frame Update branches on the chapter. In
 * chapter two, UpdateCH2FortRaid steps through ChapterTwo flags from hut destruction to
 * reinforcements, commanders, the bomb cutscene and the escorted horse. Later chapters refill a
 * small late-game enemy pool instead. The horse and both portals are static and shared with the
 * central and west maps, and the horse hands its health to StoneFortWest when it leaves the east
 * edge. UpdateMapAnimations advances torch frames and a glitch countdown that the draw methods
 * read to swap textures for a few frames at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
namespace CynoNix
{
    /// <summary>
    /// Stone Fort - East Map
    /// </summary>
    public class StoneFortEast : MapClass
    {
        #region Members
        //=========Enemy Variables============
        int timeBeforeSpawn = 160;

        /// <summary>
        /// Size of the late-game enemy pool once the missing machine is discovered: LoadEnemyData
        /// fills the map up to it on entry, and Update tops it up while spawnEnemies holds.
        /// </summary>
        int ch4EnemyAmount = 6;

        //===========Portals===========
        private static Portal toCentral;
        /// <summary>
        /// Both portals are static, so each StoneFortEast that is constructed replaces the pair
        /// returned by ToCentral and ToWest.
        /// </summary>
        private static Portal toWest;

        //=========Map Spots================

        GoblinHut hut;
        /// <summary>
        /// The huts are kept as fields so that LoadContent can give them sprites after the
        /// constructor has placed them, because no content is loaded at construction time.
        /// </summary>
        GoblinHut hut1;
        GoblinHut hut4;
        GoblinHut hut5;

        /// <summary>
        /// These two use the shrine sprite, while the other four use the goblin hut sprite.
        /// </summary>
        AnubisHut hut2;
        AnubisHut hut3;

        int goblinAmount;

        /// <summary>
        /// Stays null until UpdateCH2FortRaid creates the east commander. While it is null, that
        /// method clears the enemy list and tries to create the commander again on every update,
        /// and commander soldiers keep the spawn X picked by the base call.
        /// </summary>
        CommanderGoblin commander;

        //========= Map Textures =============

        private int glitchTimer;
        /// <summary>
        /// glitchTimer, declared just above, counts down once per UpdateMapAnimations in an altered
        /// history room, and glitch art is drawn while it is below 16. glitchNum picks the set: 0
        /// selects the ...11/...12 textures and leftForeGlitch1, and any other value selects the
        /// ...21/...22 textures and leftForeGlitch2.
        /// </summary>
        private int glitchNum;

        /// <summary>
        /// The two foreground halves are drawn side by side, with the second starting at the first
        /// one's width.
        /// </summary>
        Texture2D foreground;
        Texture2D foreground2;
        /// <summary>
        /// Stretched over the whole map width at a height of 800 in DrawBackgroundAndParallax.
        /// </summary>
        Texture2D sky;
        Texture2D farParallax;
        Texture2D medParallax1;
        Texture2D medParallax2;
        Texture2D leftForeParallax;
        Texture2D closeParallax;

        /// <summary>
        /// One loaded sprite is shared by the four goblin huts, and shrineSprite is shared by the
        /// two Anubis huts.
        /// </summary>
        Texture2D hutSprite;
        Texture2D shrineSprite;

        //Glitch Textures
        Texture2D glitch11;
        /// <summary>
        /// Each glitch set is split into a left piece drawn at x 0 and a right piece drawn at x
        /// 4000, matching the back1/back2 split. These are loaded only from chapter five onward.
        /// </summary>
        Texture2D glitch12;

        Texture2D glitch21;
        Texture2D glitch22;

        Texture2D foreGlitch11;
        Texture2D foreGlitch12;

        Texture2D foreGlitch21;
        Texture2D foreGlitch22;

        /// <summary>
        /// The normal background halves, placed at x 0 and x 4000.
        /// </summary>
        Texture2D back1;
        Texture2D back2;

        Texture2D rift1;
        Texture2D rift2;

        /// <summary>
        /// These replace leftForeParallax in the 1.23 parallax pass while a glitch is showing.
        /// </summary>
        Texture2D leftForeGlitch1;
        Texture2D leftForeGlitch2;


        #endregion

        #region Properties

        /// <summary>
        /// The portal that connects this map to the central map
        /// </summary>
        public static Portal ToCentral
        {
            // Returns the portal built in SetPortals. It is null until some StoneFortEast has been
            // constructed.
            get { return toCentral; }
        }

        /// <summary>
        /// The portal that connects this map to the west map
        /// </summary>
        public static Portal ToWest
        {
            // Returns the west-side portal from SetPortals. It is null before the first
            // construction, like ToCentral.
            get { return toWest; }
        }

        #endregion

        //This struct holds each part of the fire animation
        struct TorchFire
        {
            //The current frame of the animation
            public int frame;
            //The frame delay before the animation changes
            public int frameDelay;
        }
        //Dictionary of all of the fire animation textures
        public static Dictionary<string, Texture2D> fireTextures;

        //A list of TorchFire structs
        List<TorchFire> torches;

        /// <summary>
        /// Static, so the chapter-two spawners and the handoff to StoneFortWest reach it by class
        /// name. UpdateCH2FortRaid sets it to null once it crosses the east edge, and it is only
        /// created again when the map is constructed again.
        /// </summary>
        public static TrojanHorse horse;

        /// <summary>
        /// Constructor for the StoneFortEast class.
        /// </summary>
        public StoneFortEast(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // mapWidth is also the edge the horse must pass in UpdateCH2FortRaid and the upper
            // bound used when clamping commander soldier positions.
            mapWidth = 8000;
            mapHeight = 1160;
            mapName = "Stone Fort - East";
            // Worked example: Y = -1160 + 360 + 720 = -80, so the rectangle spans y -80 to 1080.
            // Every torch, barrel and texture placed at mapRec.Y + n therefore lands at n - 80.
            mapRec = new Rectangle(0, -mapHeight + 360 + 720, mapWidth, mapHeight);
            // Caps the chapter-two reinforcement spawning in UpdateCH2FortRaid, which stops
            // calling RespawnGroundEnemies once the map holds 10 enemies.
            enemyAmount = 10;
            yScroll = false;

            // The horse is created here in every chapter and always starts at x 0. Its content is
            // loaded only while horseInEast is set.
            horse = new TrojanHorse(0, -105, player, this);
            horse.hasLocker = true;
            // Interactive objects use the numbered string keys "1" to "27". The Finished count in
            // UpdateCH2FortRaid walks every one of them, not only the huts.
            interactiveObjects.Add("1", new MapAnimation(game, 2570, 360, false, MapAnimation.AnimationType.boxing, false));
            interactiveObjects.Add("2", new MapAnimation(game, 6443, 294, false, MapAnimation.AnimationType.BurntBomblin, false));

            hut = new GoblinHut(this.game, -95, 680, Game1.whiteFilter, 10, 5f, false, Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("3", hut);

            hut1 = new GoblinHut(this.game, 1121, 660, Game1.whiteFilter, 10, 5f, true, Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("4", hut1);

            hut2 = new AnubisHut(this.game, 2746, 785, Game1.whiteFilter, 10, 5, false);
            interactiveObjects.Add("5", hut2);

            hut3 = new AnubisHut(this.game, 3450, 755, Game1.whiteFilter, 10, 5, true);
            interactiveObjects.Add("6", hut3);

            hut4 = new GoblinHut(this.game, 5195, 630, Game1.whiteFilter, 10, 5f, false,  Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("7", hut4);

            hut5 = new GoblinHut(this.game, 6302, 630, Game1.whiteFilter, 10, 5f, true,  Enemy.EnemyLevel.eighteen, true);
            interactiveObjects.Add("8", hut5);

            interactiveObjects.Add("9", new MapAnimation(game, 569, 490, true, MapAnimation.AnimationType.strangle, true));
            interactiveObjects.Add("10", new MapAnimation(game, 1764, 421, false, MapAnimation.AnimationType.EgyptianCorpse, true));
            interactiveObjects.Add("11", new MapAnimation(game, 2258, 480, true, MapAnimation.AnimationType.shoot, true));
            interactiveObjects.Add("12", new MapAnimation(game, 3770, 417, false, MapAnimation.AnimationType.RomanCorpse, true));
            interactiveObjects.Add("13", new MapAnimation(game, 4743, 407, false, MapAnimation.AnimationType.FrenchCorpse, true));
            interactiveObjects.Add("14", new MapAnimation(game, 4920, 390, true, MapAnimation.AnimationType.fencing, false));
            interactiveObjects.Add("15", new MapAnimation(game, 5260, 400, false, MapAnimation.AnimationType.RomanCorpse, true));
            interactiveObjects.Add("16", new MapAnimation(game, 6187, 410, true, MapAnimation.AnimationType.EgyptianCorpseFish, true));
            interactiveObjects.Add("17", new MapAnimation(game, 6838, 320, false, MapAnimation.AnimationType.RomanCorpseGoblin, false));
            interactiveObjects.Add("18", new MapAnimation(game, 7223, 300, true, MapAnimation.AnimationType.MongolCorpse, false));
            // Replaces the Y of 680 that was passed to this first hut's constructor.
            hut.RecY = 73;

            // Draw reads entries 0 to 5 by index at six fixed positions, so exactly six torches
            // must be added, in this order.
            torches = new List<TorchFire>();

            TorchFire torch1 = new TorchFire();
            TorchFire torch2 = new TorchFire();
            TorchFire torch3 = new TorchFire();
            TorchFire torch4 = new TorchFire();
            TorchFire torch5 = new TorchFire();
            TorchFire torch6 = new TorchFire();

            // Different starting delays and frames put the flames out of phase. torch5 and torch6
            // keep the struct defaults of frame 0 and delay 0, so they advance on the first
            // update.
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
            torches.Add(torch5);
            torches.Add(torch6);

            // Order matters: SetPortals anchors both portals to platforms[0], so AddPlatforms has
            // to run before it.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Counts start at zero. The spawners compare and increment these entries by name, so
            // every enemy name they use is registered here first.
            enemyNamesAndNumberInMap.Add("Goblin", 0);
            enemyNamesAndNumberInMap.Add("Goblin Soldier", 0);
            enemyNamesAndNumberInMap.Add("Bomblin", 0);
            enemyNamesAndNumberInMap.Add("Anubis Warrior", 0);
            enemyNamesAndNumberInMap.Add("Nurse Goblin", 0);
            enemyNamesAndNumberInMap.Add("Field Troll", 0);
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Commander Anubis", 0);
            // This is the default track. CheckSongChangeOnEnter replaces it when entering in
            // chapter four or later.
            currentBackgroundMusic = Sound.MusicNames.egyptianbattle;

            // The barrels read mapRec.Y, so they must come after mapRec is set. For example, the
            // first one sits at -80 + 267 = 187.
            interactiveObjects.Add("19", new FloatingTV(game, 211, mapRec.Y + 267, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("20", new FloatingTV(game, 2533, mapRec.Y + 329, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("21", new FloatingTV(game, 7385, mapRec.Y + 183, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("22", new FloatingTV(game, 5581, mapRec.Y + 183, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("23", new FloatingTV(game, 3988, mapRec.Y + 321, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("24", new FloatingTV(game, 968, mapRec.Y + 251, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("25", new FloatingTV(game, 2905, mapRec.Y + 371, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("26", new FloatingTV(game, 6869, mapRec.Y + 312, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("27", new FloatingTV(game, 1173, mapRec.Y + 342, Game1.interactiveObjects["Barrel"], true, 2, new int[2] { 6, 5 }, 1.36f, true) { facingRight = false });
        }

        /// <summary>
        /// Load textures for the map
        /// </summary>
        public override void LoadContent()
        {
            // The base map loads first, and only then are this area's zone bank and textures
            // added.
            base.LoadContent();

            Sound.LoadZoneBank("goblin_fort.bnk"); 

            back1 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\background");
            back2 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\background2");

            // In earlier chapters the glitch texture fields are left null.
            if (game.chapterState >= Game1.ChapterState.chapterFive)
            {
                glitch11 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\glitch11");
                glitch21 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\glitch21");

                glitch12 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\glitch12");
                glitch22 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\glitch22");

                foreGlitch11 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreGlitch11");
                foreGlitch12 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreGlitch12");

                foreGlitch21 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreGlitch21");
                foreGlitch22 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreGlitch22");

                leftForeGlitch1 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreParallaxGlitch1");
                leftForeGlitch2 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreParallaxGlitch2");
            }

            // The foreground and parallax layers are loaded in every chapter. Only the glitch
            // layers depend on the chapter.
            foreground = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreground");
            foreground2 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foreground2");

            sky = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\sky");

            farParallax = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\farParallax");
            medParallax1 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\mediumParallax1");
            medParallax2 = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\mediumParallax2");
            leftForeParallax = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\foregroundParallax");

            closeParallax = content.Load<Texture2D>("Maps" + @"\History" + @"\EastFort" + @"\closeParallax");

            // The torch frames come from the central fort's folder and are kept in the static
            // fireTextures. Draw picks a frame by its position in this dictionary, so frames 0 to
            // 2 need at least three entries.
            fireTextures = ContentLoader.LoadContent(content, "Maps" + @"\History" + @"\CentralFort" + @"\Fire");
            // Fills StoneFortCentral's static soldierAnimations, so entering this map also
            // prepares those animations for that class.
            StoneFortCentral.soldierAnimations = ContentLoader.LoadContent(content, "Maps" + @"\History" + @"\SoldierAnimations");

            // The horse's content and face texture load only while the horse is in this area.
            if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true)
            {
                horse.LoadContent(content, true, false);
                horse.faceTexture = content.Load<Texture2D>("Bosses" + @"\" + "TrojanHorseFace");
            }
            // Loaded with the same arguments that UnloadNPCContent passes to UnloadNPC.
            LoadNPC("Napoleon", null, "student_male", false);

            // The sprites are attached here rather than in the constructor, because the content
            // manager is only used from LoadContent onward.
            hutSprite = content.Load<Texture2D>("Maps" + @"\History" + @"\OutsideFort" + @"\GoblinHut");
            shrineSprite = content.Load<Texture2D>("Maps" + @"\History" + @"\OutsideFort" + @"\AnubisHut");
            hut.Sprite = hutSprite;
            hut1.Sprite = hutSprite;
            hut2.Sprite = shrineSprite;
            hut3.Sprite = shrineSprite;
            hut4.Sprite = hutSprite;
            hut5.Sprite = hutSprite;


                // After chapter three every corpse and fight animation and every hut is hidden.
                // The FloatingTV barrels stay visible.
                if (game.chapterState > Game1.ChapterState.chapterThree)
                {
                    foreach (var pair in interactiveObjects)
                    {
                        if ((pair.Value is MapAnimation) || (pair.Value is GoblinHut) || (pair.Value is AnubisHut))
                            pair.Value.IsHidden = true;
                    }
                }
                // Turns on the late-game refill that Update performs while the missing machine has
                // been discovered.
                if (game.chapterState >= Game1.ChapterState.chapterFive)
                {
                    this.spawnEnemies = true;
                }

        }

        public override void UnloadNPCContent()
        {
            // Releases the Napoleon NPC content that LoadContent loaded.
            base.UnloadNPCContent();
            UnloadNPC("Napoleon", null, "student_male", false);
        }


        /// <summary>
        /// Load enemy content based on abilities for the map
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();


            // Later chapters load the late-game roster used by RespawnLateGameEnemies. Earlier
            // chapters load the chapter-two raid roster, which includes the commander goblin,
            // bomblins, Anubis warriors and nurses.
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
                EnemyContentLoader.GoblinEnemy(content);
                EnemyContentLoader.CommanderGoblinEnemy(content);
                EnemyContentLoader.BomblinEnemy(content);
                EnemyContentLoader.AnubisWarriorEnemy(content);
                EnemyContentLoader.SoldierGoblinEnemy(content);
                EnemyContentLoader.SharedGoblinSounds();
                EnemyContentLoader.SharedAnubisSounds(content);
                EnemyContentLoader.NurseGoblinEnemy(content);
            }

            // From chapter four until the missing machine is discovered, the enemies still in the
            // list are reset rather than left in play.
            if (game.chapterState >= Game1.ChapterState.chapterFour && game.ChapterFour.DiscoveredMissingMachine() == false)
            {
                for (int i = 0; i < enemiesInMap.Count; i++)
                {
                    enemiesInMap[i].ResetEnemy();
                    i--;
                }
            }

            // On discovery the pool is filled to ch4EnemyAmount at once. A call that rolls a type
            // already at its cap adds nothing, so the loop keeps rolling until six enemies are
            // present.
            if (game.ChapterFour.DiscoveredMissingMachine() == true)
            {
                while (enemiesInMap.Count < ch4EnemyAmount)
                {
                    RespawnLateGameEnemies(true);
                }

                // Enemies created on entry appear immediately and without the poof, which
                // overrides the 180 to 299 delays set by RespawnLateGameEnemies.
                foreach (Enemy enemy in enemiesInMap)
                {
                    enemy.SpawnWithPoof = false;
                    enemy.TimeBeforeSpawn = 0;
                }
            }
        }

        /// <summary>
        /// Each call rolls one of four late-game types and adds at most one enemy. It uses the
        /// monsterX and platformNum read straight after the base call. The caps are 2 Commander
        /// Anubis, 1 Field Troll, 5 Castle Creep and 2 Death Drive, and a roll whose type is full
        /// adds nothing.
        /// </summary>
        public void RespawnLateGameEnemies(bool enteringMap = false)
        {
            base.RespawnGroundEnemies();

            // Next(4) gives 0 to 3, one value per type, each with equal chance.
            int random = Game1.randomNumberGen.Next(4);

            if (random == 0 && enemyNamesAndNumberInMap["Commander Anubis"] < 2)
            {

                AnubisCommander com = new AnubisCommander(this.pos, "Commander Anubis", this.game, ref player, this, this.mapRec, Enemy.EnemyLevel.ch4Tier1);
                com.Hostile = true;
                // The enemy is stood one pixel above the platform top. For example, a platform top
                // of 600 and an enemy height of 150 give monsterY = 600 - 150 - 1 = 449.
                monsterY = platforms[platformNum].Rec.Y - com.Rec.Height - 1;
                com.Position = new Vector2(monsterX, monsterY);

                // Next(180, 300) gives a delay of 180 to 299 before the enemy appears.
                com.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);

                    //Add enemy to list of enemies in map
                    AddEnemyToEnemyList(com);
                    //Increment key value pair by one
                    enemyNamesAndNumberInMap["Commander Anubis"]++;
            }
            else if (random == 1 && enemyNamesAndNumberInMap["Field Troll"] < 1)
            {
                // Capped at one, so at most one Field Troll exists from this spawner at any time.
                Troll troll = new Troll(this.pos, "Field Troll", this.game, ref player, this, null, Enemy.EnemyLevel.ch4Tier1, Enemy.EnemyLevel.ch4Tier1);
                troll.Hostile = true;
                monsterY = platforms[platformNum].Rec.Y - troll.Rec.Height - 1;
                troll.Position = new Vector2(monsterX, monsterY);

                troll.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);

                    //Add enemy to list of enemies in map
                    AddEnemyToEnemyList(troll);
                    //Increment key value pair by one
                    enemyNamesAndNumberInMap["Field Troll"]++;
            }
            else if (random == 2 && enemyNamesAndNumberInMap["Castle Creep"] < 5)
            {

                // Castle Creeps have the highest cap, at five, so they fill most of a six-enemy
                // pool when the other types are full.
                CastleCreep creep = new CastleCreep(this.pos, "Castle Creep", this.game, ref player, this, Enemy.EnemyLevel.ch4Tier1);
                monsterY = platforms[platformNum].Rec.Y - creep.Rec.Height - 1;
                creep.Position = new Vector2(monsterX, monsterY);

                creep.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);

                    //Add enemy to list of enemies in map
                    AddEnemyToEnemyList(creep);
                    //Increment key value pair by one
                    enemyNamesAndNumberInMap["Castle Creep"]++;
            }
            else if (random == 3 && enemyNamesAndNumberInMap["Death Drive"] < 2)
            {

                // Placed in the same way as the other types: at monsterX, one pixel above the
                // chosen platform.
                DeathDrive drive = new DeathDrive(this.pos, "Death Drive", this.game, ref player, this, Enemy.EnemyLevel.ch4Tier1, 0, null);
                monsterY = platforms[platformNum].Rec.Y - drive.Rec.Height - 1;
                drive.Position = new Vector2(monsterX, monsterY);
                drive.Hostile = true;

                drive.TimeBeforeSpawn = Game1.randomNumberGen.Next(180, 300);

                    //Add enemy to list of enemies in map
                    AddEnemyToEnemyList(drive);
                    //Increment key value pair by one
                    enemyNamesAndNumberInMap["Death Drive"]++;


                
            }
           
        }

        /// <summary>
        /// Randomly spawn ground enemies based on available 
        /// enemies in map and random spawn points on the map's platforms
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            // Only chapter two spawns anything here. In other chapters the call does nothing
            // beyond the base spawner.
            base.RespawnGroundEnemies();


            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {

                // Kept in the field so that SpawnEnemiesInFrontOfHorse reuses the latest value,
                // which ranges from 100 to 199. Until the first call it keeps its initial value of
                // 160.
                timeBeforeSpawn = Game1.randomNumberGen.Next(100, 200);
                // Three equally likely branches: goblins (soldier or nurse), Bomblin and Anubis
                // Warrior.
                int random = Game1.randomNumberGen.Next(3);

                if (random == 0)
                {
                    // Next(3) > 1 is true only for 2. Within this branch that gives a soldier one
                    // time in three and a nurse two times in three, or 1/9 and 2/9 overall.
                    if (Game1.randomNumberGen.Next(3) > 1)
                    {
                        Goblin soldier = new Goblin(this.pos, "Goblin Soldier", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                        soldier.Hostile = true;
                        monsterY = platforms[platformNum].Rec.Y - soldier.Rec.Height - 1;

                        // While the horse is escorted through this area, new enemies target it
                        // instead of only the player. Their targets are cleared when it leaves.
                        if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true && StoneFortEast.horse != null)
                        {
                            soldier.objectToAttack = StoneFortEast.horse;
                        }
                        soldier.Position = new Vector2(monsterX, monsterY);
                        // The rectangle is built after Position is set so that RecX reflects the
                        // new spot. An enemy whose rectangle would overlap the player is dropped
                        // and not counted, and a later update simply tries again.
                        Rectangle monsterRect = new Rectangle(soldier.RecX, monsterY, soldier.Rec.Width, soldier.Rec.Height);

                        soldier.TimeBeforeSpawn = timeBeforeSpawn;

                        //If monster won't spawn on top of player
                        if (!monsterRect.Intersects(player.Rec))
                        {
                            //Add enemy to list of enemies in map
                            AddEnemyToEnemyList(soldier);
                            //Increment key value pair by one
                            enemyNamesAndNumberInMap["Goblin Soldier"]++;
                        }
                    }
                    else
                    {
                        NurseGoblin nurse = new NurseGoblin(this.pos, "Nurse Goblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                        nurse.Hostile = true;
                        monsterY = platforms[platformNum].Rec.Y - nurse.Rec.Height - 1;

                        if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true && StoneFortEast.horse != null)
                        {
                            nurse.objectToAttack = StoneFortEast.horse;
                        }
                        nurse.Position = new Vector2(monsterX, monsterY);
                        Rectangle monsterRect = new Rectangle(nurse.RecX, monsterY, nurse.Rec.Width, nurse.Rec.Height);

                        nurse.TimeBeforeSpawn = timeBeforeSpawn;

                        //If monster won't spawn on top of player
                        if (!monsterRect.Intersects(player.Rec))
                        {
                            //Add enemy to list of enemies in map
                            AddEnemyToEnemyList(nurse);
                            //Increment key value pair by one
                            enemyNamesAndNumberInMap["Nurse Goblin"]++;
                        }
                    }
                }
                // A plain if is enough here, because random holds a single value and at most one
                // branch can match it.
                if (random == 1)
                {

                    Bomblin bomber = new Bomblin(this.pos, "Bomblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                    bomber.Hostile = true;
                    monsterY = platforms[platformNum].Rec.Y - bomber.Rec.Height - 1;

                    if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true && StoneFortEast.horse != null)
                    {
                        bomber.objectToAttack = StoneFortEast.horse;
                    }
                    bomber.Position = new Vector2(monsterX, monsterY);
                    Rectangle monsterRect = new Rectangle(bomber.RecX, monsterY, bomber.Rec.Width, bomber.Rec.Height);

                    bomber.TimeBeforeSpawn = timeBeforeSpawn;

                    //If monster won't spawn on top of player
                    if (!monsterRect.Intersects(player.Rec))
                    {
                        //Add enemy to list of enemies in map
                        AddEnemyToEnemyList(bomber);
                        //Increment key value pair by one
                        enemyNamesAndNumberInMap["Bomblin"]++;
                    }
                }
                else if (random == 2)
                {

                    // Warriors spawn with the same placement, targeting and overlap rules as the
                    // other two branches.
                    AnubisWarrior anubis = new AnubisWarrior(this.pos, "Anubis Warrior", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                    anubis.Hostile = true;
                    monsterY = platforms[platformNum].Rec.Y - anubis.Rec.Height - 1;

                    if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true && StoneFortEast.horse != null)
                    {
                        anubis.objectToAttack = StoneFortEast.horse;
                    }
                    anubis.Position = new Vector2(monsterX, monsterY);
                    Rectangle monsterRect = new Rectangle(anubis.RecX, monsterY, anubis.Rec.Width, anubis.Rec.Height);

                    anubis.TimeBeforeSpawn = timeBeforeSpawn;

                    //If monster won't spawn on top of player
                    if (!monsterRect.Intersects(player.Rec))
                    {
                        //Add enemy to list of enemies in map
                        AddEnemyToEnemyList(anubis);
                        //Increment key value pair by one
                        enemyNamesAndNumberInMap["Anubis Warrior"]++;
                    }
                }

            }
        }

        /// <summary>
        /// Spawn initial enemies in map
        /// </summary>
        public void RespawnInitialGroundEnemies()
        {
            // Adds at most one non-hostile goblin per call, up to four, appearing at once and
            // without a poof. UpdateCH2FortRaid keeps calling it until the map holds exactly four
            // enemies.
            base.RespawnGroundEnemies();


            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {


                    if (enemyNamesAndNumberInMap["Goblin"] < 4)
                    {
                        Goblin soldier = new Goblin(this.pos, "Goblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                        // These first goblins start non-hostile, unlike every reinforcement
                        // spawned in this map.
                        soldier.Hostile = false;
                        monsterY = platforms[platformNum].Rec.Y - soldier.Rec.Height - 1;
                        soldier.Position = new Vector2(monsterX, monsterY);
                        Rectangle monsterRect = new Rectangle(soldier.RecX, monsterY, soldier.Rec.Width, soldier.Rec.Height);


                        soldier.TimeBeforeSpawn = 0;
                        soldier.SpawnWithPoof = false;
                        //If monster won't spawn on top of player
                        if (!monsterRect.Intersects(player.Rec))
                        {
                            //Add enemy to list of enemies in map
                            AddEnemyToEnemyList(soldier);
                            //Increment key value pair by one
                            enemyNamesAndNumberInMap["Goblin"]++;
                        }
                    }
                }

        }

        /// <summary>
        /// Spawns extra goblin commander soldiers
        /// </summary>
        public void RespawnCommanderSoldiers()
        {
            // Each call tops up the commander's escort toward 3 Goblin Soldiers, 2 Nurse Goblins
            // and 3 Bomblins, adding at most one of each. Spawns appear after a 60 to 119 frame
            // delay with a poof.
            base.RespawnGroundEnemies();

            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {
                // Chosen once per call, so all three enemies from one call appear on the same side
                // of the commander.
                int side = Game1.randomNumberGen.Next(2);

                if (enemyNamesAndNumberInMap["Goblin Soldier"] < 3)
                {
                    Goblin soldier = new Goblin(this.pos, "Goblin Soldier", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                    soldier.Hostile = true;
                    monsterY = platforms[platformNum].Rec.Y - soldier.Rec.Height - 1;

                    if (commander != null)
                    {
                        if (side == 0)
                        {
                            // The soldier goes 600 to one side of the commander's vital center.
                            // For example, a center of 3500 gives x 2900 on side 0 and 4100 on
                            // side 1.
                            monsterX = commander.VitalRec.Center.X - 600;
                        }
                        else
                        {
                            monsterX = commander.VitalRec.Center.X + 600;
                        }

                        // Clamp example: a center of 7700 on side 1 gives 8300, which is past
                        // 8000, so x becomes 8000 minus the soldier's width minus 10. A negative x
                        // becomes 10.
                        if (monsterX < 0)
                        {
                            monsterX = 10;
                        }
                        else if (monsterX > mapWidth)
                        {
                            monsterX = mapWidth - soldier.Rec.Width - 10;
                        }
                    }

                    soldier.Position = new Vector2(monsterX, monsterY);
                    Rectangle monsterRect = new Rectangle(soldier.RecX, monsterY, soldier.Rec.Width, soldier.Rec.Height);


                    // Next(60, 120) gives 60 to 119, which is shorter than the raid spawner's 100
                    // to 199 delay.
                    soldier.TimeBeforeSpawn = Game1.randomNumberGen.Next(60, 120);
                    soldier.SpawnWithPoof = true;
                    //If monster won't spawn on top of player
                    if (!monsterRect.Intersects(player.Rec))
                    {
                        //Add enemy to list of enemies in map
                        AddEnemyToEnemyList(soldier);
                        //Increment key value pair by one
                        enemyNamesAndNumberInMap["Goblin Soldier"]++;
                    }

                }
                if (enemyNamesAndNumberInMap["Nurse Goblin"] < 2)
                {
                    NurseGoblin nurse = new NurseGoblin(this.pos, "Nurse Goblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                    nurse.Hostile = true;
                    monsterY = platforms[platformNum].Rec.Y - nurse.Rec.Height - 1;

                    if (commander != null)
                    {
                        if (side == 0)
                        {
                            // Nurses use the same side and the same 600 offset as the soldier
                            // spawned in this call.
                            monsterX = commander.VitalRec.Center.X - 600;
                        }
                        else
                        {
                            monsterX = commander.VitalRec.Center.X + 600;
                        }

                        if (monsterX < 0)
                        {
                            monsterX = 10;
                        }
                        else if (monsterX > mapWidth)
                        {
                            monsterX = mapWidth - nurse.Rec.Width - 10;
                        }
                    }

                    nurse.Position = new Vector2(monsterX, monsterY);
                    Rectangle monsterRect = new Rectangle(nurse.RecX, monsterY, nurse.Rec.Width, nurse.Rec.Height);


                    nurse.TimeBeforeSpawn = Game1.randomNumberGen.Next(60, 120);
                    nurse.SpawnWithPoof = true;
                    //If monster won't spawn on top of player
                    if (!monsterRect.Intersects(player.Rec))
                    {
                        //Add enemy to list of enemies in map
                        AddEnemyToEnemyList(nurse);
                        //Increment key value pair by one
                        enemyNamesAndNumberInMap["Nurse Goblin"]++;
                    }
                }

                // Bomblins take the commander offset like the others.
                if (enemyNamesAndNumberInMap["Bomblin"] < 3)
                {
                    Bomblin bomber = new Bomblin(this.pos, "Bomblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                    bomber.Hostile = true;
                    monsterY = platforms[platformNum].Rec.Y - bomber.Rec.Height - 1;

                    if (commander != null)
                    {
                        if (side == 0)
                        {
                            monsterX = commander.VitalRec.Center.X - 600;
                        }
                        else
                        {
                            monsterX = commander.VitalRec.Center.X + 600;
                        }

                        if (monsterX < 0)
                        {
                            monsterX = 10;
                        }
                        else if (monsterX > mapWidth)
                        {
                            monsterX = mapWidth - bomber.Rec.Width - 10;
                        }
                    }

                    bomber.Position = new Vector2(monsterX, monsterY);
                    Rectangle monsterRect = new Rectangle(bomber.RecX, monsterY, bomber.Rec.Width, bomber.Rec.Height);


                    bomber.TimeBeforeSpawn = Game1.randomNumberGen.Next(60, 120);
                    bomber.SpawnWithPoof = true;
                    //If monster won't spawn on top of player
                    if (!monsterRect.Intersects(player.Rec))
                    {
                        //Add enemy to list of enemies in map
                        AddEnemyToEnemyList(bomber);
                        //Increment key value pair by one
                        enemyNamesAndNumberInMap["Bomblin"]++;
                    }
                }


            }
        }

        /// <summary>
        /// Spawn enemies in front of the horse
        /// </summary>
        /// <param name="numberOfEnemies">Number of enemies to spawn in front</param>
        public void SpawnEnemiesInFrontOfHorse(int numberOfEnemies)
        {
            // Spawns numberOfEnemies enemies with the same type odds as RespawnGroundEnemies but
            // with no per-type cap, placing each 600 to 999 ahead of the horse's center. An enemy
            // that would overlap the player is dropped, so a wave can come out smaller than
            // requested.
            for (int i = 0; i < numberOfEnemies; i++)
            {
                int random = Game1.randomNumberGen.Next(3);

                    if (random == 0)
                    {
                        if (Game1.randomNumberGen.Next(3) > 1)
                        {
                            Goblin soldier = new Goblin(this.pos, "Goblin Soldier", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                            soldier.Hostile = true;
                            monsterY = platforms[platformNum].Rec.Y - soldier.Rec.Height - 1;
                            // Next(600, 1000) puts the goblin 600 to 999 to the right of the
                            // horse's center, which is the direction it moves.
                            monsterX = StoneFortEast.horse.Rec.Center.X + Game1.randomNumberGen.Next(600, 1000);
                            if (StoneFortEast.horse != null)
                            {
                                soldier.objectToAttack = StoneFortEast.horse;
                            }
                            soldier.Position = new Vector2(monsterX, monsterY);
                            Rectangle monsterRect = new Rectangle(soldier.RecX, monsterY, soldier.Rec.Width, soldier.Rec.Height);

                            // Reuses the timeBeforeSpawn field, which is 160 initially or the last
                            // value chosen in RespawnGroundEnemies.
                            soldier.TimeBeforeSpawn = timeBeforeSpawn;

                            //If monster won't spawn on top of player
                            if (!monsterRect.Intersects(player.Rec))
                            {
                                //Add enemy to list of enemies in map
                                AddEnemyToEnemyList(soldier);
                                //Increment key value pair by one
                                enemyNamesAndNumberInMap["Goblin Soldier"]++;
                            }
                        }
                        else
                        {
                            NurseGoblin nurse = new NurseGoblin(this.pos, "Nurse Goblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                            nurse.Hostile = true;
                            monsterY = platforms[platformNum].Rec.Y - nurse.Rec.Height - 1;
                            monsterX = StoneFortEast.horse.Rec.Center.X + Game1.randomNumberGen.Next(600, 1000);
                            if (StoneFortEast.horse != null)
                            {
                                nurse.objectToAttack = StoneFortEast.horse;
                            }
                            nurse.Position = new Vector2(monsterX, monsterY);
                            Rectangle monsterRect = new Rectangle(nurse.RecX, monsterY, nurse.Rec.Width, nurse.Rec.Height);

                            nurse.TimeBeforeSpawn = timeBeforeSpawn;

                            //If monster won't spawn on top of player
                            if (!monsterRect.Intersects(player.Rec))
                            {
                                //Add enemy to list of enemies in map
                                AddEnemyToEnemyList(nurse);
                                //Increment key value pair by one
                                enemyNamesAndNumberInMap["Nurse Goblin"]++;
                            }
                        }
                    }
                    if (random == 1)
                    {

                        // Bomblins in a wave are placed ahead of the horse and aimed at it, like
                        // the other types.
                        Bomblin bomber = new Bomblin(this.pos, "Bomblin", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                        bomber.Hostile = true;
                        monsterY = platforms[platformNum].Rec.Y - bomber.Rec.Height - 1;
                        monsterX = StoneFortEast.horse.Rec.Center.X + Game1.randomNumberGen.Next(600, 1000);
                        if (StoneFortEast.horse != null)
                        {
                            bomber.objectToAttack = StoneFortEast.horse;
                        }
                        bomber.Position = new Vector2(monsterX, monsterY);
                        Rectangle monsterRect = new Rectangle(bomber.RecX, monsterY, bomber.Rec.Width, bomber.Rec.Height);

                        bomber.TimeBeforeSpawn = timeBeforeSpawn;

                        //If monster won't spawn on top of player
                        if (!monsterRect.Intersects(player.Rec))
                        {
                            //Add enemy to list of enemies in map
                            AddEnemyToEnemyList(bomber);
                            //Increment key value pair by one
                            enemyNamesAndNumberInMap["Bomblin"]++;
                        }
                    }
                    else if (random == 2)
                    {

                        // Anubis Warriors in the wave follow the same placement and targeting
                        // rules.
                        AnubisWarrior anubis = new AnubisWarrior(this.pos, "Anubis Warrior", this.game, ref player, this, Enemy.EnemyLevel.eighteen);
                        anubis.Hostile = true;
                        monsterY = platforms[platformNum].Rec.Y - anubis.Rec.Height - 1;
                        monsterX = StoneFortEast.horse.Rec.Center.X + Game1.randomNumberGen.Next(600, 1000);
                        if (StoneFortEast.horse != null)
                        {
                            anubis.objectToAttack = StoneFortEast.horse;
                        }
                        anubis.Position = new Vector2(monsterX, monsterY);
                        Rectangle monsterRect = new Rectangle(anubis.RecX, monsterY, anubis.Rec.Width, anubis.Rec.Height);

                        anubis.TimeBeforeSpawn = timeBeforeSpawn;

                        //If monster won't spawn on top of player
                        if (!monsterRect.Intersects(player.Rec))
                        {
                            //Add enemy to list of enemies in map
                            AddEnemyToEnemyList(anubis);
                            //Increment key value pair by one
                            enemyNamesAndNumberInMap["Anubis Warrior"]++;
                        }
                    }
                
            }
        }

        /// <summary>
        /// Once the missing machine is discovered the battle track plays. From chapter four onward
        /// without it, there is no music. Earlier chapters keep whatever the base method and the
        /// constructor chose.
        /// </summary>
        public override void CheckSongChangeOnEnter()
        {
            base.CheckSongChangeOnEnter();

            if (game.ChapterFour.DiscoveredMissingMachine())
            {
                currentBackgroundMusic = Sound.MusicNames.egyptianbattle;
            }
            else if (game.chapterState > Game1.ChapterState.chapterThree)
            {
                currentBackgroundMusic = Sound.MusicNames.none;
            }
        }

        /// <summary>
        /// Called on every Update, so it always requests the current value of
        /// currentBackgroundMusic.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        /// <summary>
        /// Play the map's ambience sound
        /// </summary>
        public override void PlayAmbience()
        {
            // The chapter-two raid stops the wasteland ambience if it is playing and uses the
            // battle ambience. Every other chapter uses the empty-fort ambience.
            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {
                if (Sound.ambiencePlaying.Contains("ambience_wasteland"))
                    Sound.StopAmbience("ambience_wasteland");
                Sound.PlayAmbience("ambience_fort_battle");
                
            }
            else
                Sound.PlayAmbience("ambience_empty_fort");

        }

        

        /// <summary>
        /// Update the map, NPCs, and enemies
        /// </summary>
        public override void Update()
        {
            // The base update runs first, and the map's own chapter logic follows.
            base.Update();

            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {
                UpdateCH2FortRaid();
            }
            else
            {

                // Outside chapter two both portals are reopened on every update, which undoes any
                // lock left from the horse escort.
                toCentral.IsUseable = true;
                toWest.IsUseable = true;
                if (game.ChapterFour.DiscoveredMissingMachine())
                {
                    // When the pool reaches six, spawnEnemies is turned off and stays off, so
                    // kills are not replaced until something sets it true again, as LoadContent
                    // does from chapter five on.
                    if (enemiesInMap.Count < ch4EnemyAmount && spawnEnemies == true)
                    {
                        RespawnLateGameEnemies();
                    }
                    else
                        spawnEnemies = false;
                }
            }
            // Music and ambience are requested on every update, not only on entry.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        /// <summary>
        /// Runs the chapter-two raid each update. It covers initial goblins, the bomb cutscene
        /// trigger, the horse escort, reinforcement and commander spawning, commander death
        /// handling and hut counting, all keyed on ChapterTwo.ChapterBooleans flags that other maps
        /// also set.
        /// </summary>
        public void UpdateCH2FortRaid()
        {
            //Stop spawning once the initial enemies are in the area
            if (spawnEnemies == true)
            {
                // Called until the list holds exactly four enemies, after which spawnEnemies goes
                // false.
                RespawnInitialGroundEnemies();
                if (enemiesInMap.Count == 4)
                {
                    spawnEnemies = false;
                }
            }

            //Enable portal to central fort when bomb is exploded
            if (game.ChapterTwo.ChapterBooleans["bombExploded"] == true)
            {
                // This is the only place in this method that reopens the central portal. It fires
                // on every update once the bomb has exploded.
                toCentral.IsUseable = true;
            }

            //Start bomb explosion cutscene once the troll is destroyed
            if (game.ChapterTwo.ChapterBooleans["westTrollKilled"] == true && game.ChapterTwo.ChapterBooleans["bombExploded"] == false)
            {
                // This runs once, because bombExploded is set true in the same block and the
                // condition requires it to be false.
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
                game.ChapterTwo.ChapterBooleans["bombExploded"] = true;
                game.ChapterTwo.chapterTwoScenes = ChapterTwo.ChapterTwoScenes.BombExplode;
                game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                game.ChapterTwo.fortRaid.SpecialConditions.Add("Investigate the aftermath", false);
            }

            //Handle Trojan Horse Boss Fight AI
            if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true)
            {
                // Reasserted on every update while the horse is here, so the horse stays the
                // current boss.
                game.ChapterTwo.BossFight = true;
                game.ChapterTwo.CurrentBoss = StoneFortEast.horse;

                // The central portal being usable acts as the trigger, so both portals are locked
                // together on the first escort update.
                if (StoneFortEast.toCentral.IsUseable == true)
                {
                    StoneFortEast.toCentral.IsUseable = false;
                    StoneFortEast.toWest.IsUseable = false;
                }

                // The horse advances 1.5 per update regardless of the player.
                StoneFortEast.horse.Move(1.5f);

                //Spawn enemies around the horse
                if (StoneFortEast.horse.RecX > 1000 && StoneFortEast.horse.RecX < 1002)
                {
                    // A wave fires when the horse's RecX lies strictly between a mark and the mark
                    // plus two, for example 1001 for the first. Waves of 3, 3, 4 and 4 come at
                    // 1000, 2000, 3000 and 6000.
                    SpawnEnemiesInFrontOfHorse(3);
                }
                else if (StoneFortEast.horse.RecX > 2000 && StoneFortEast.horse.RecX < 2002)
                {
                    SpawnEnemiesInFrontOfHorse(3);
                }
                else if (StoneFortEast.horse.RecX > 3000 && StoneFortEast.horse.RecX < 3002)
                {
                    SpawnEnemiesInFrontOfHorse(4);
                }
                else if (StoneFortEast.horse.RecX > 6000 && StoneFortEast.horse.RecX < 6002)
                {
                    SpawnEnemiesInFrontOfHorse(4);
                }

                // Past x 8000 the horse hands off to the west map: flags swap, the west portal
                // reopens, the boss fight ends and its health is copied to StoneFortWest's horse.
                if (StoneFortEast.horse.RecX > mapWidth)
                {
                    StoneFortEast.horse.StopSound();
                    game.ChapterTwo.ChapterBooleans["horseInEast"] = false;
                    game.ChapterTwo.ChapterBooleans["horseInWest"] = true;
                    StoneFortEast.toWest.IsUseable = true;
                    game.ChapterTwo.BossFight = false;
                    game.ChapterTwo.CurrentBoss = null;
                    StoneFortWest.horse.health = StoneFortEast.horse.health;
                    // The west horse is marked as already hit and takes over the east horse's
                    // health.
                    StoneFortWest.horse.HasBeenHit = true;
                    // Setting this to null also stops Draw from drawing the horse. The loop that
                    // follows clears enemy targets that still refer to it.
                    StoneFortEast.horse = null;
                    //Loops through all enemies in map and clears their attack targets
                    for (int i = 0; i < enemiesInMap.Count; i++)
                    {
                        enemiesInMap[i].objectToAttack = null;
                    }
                }
            }

            //Spawn enemy hordes while reinforcements are spawning
            if (game.ChapterTwo.ChapterBooleans["enemyReinforcementsSpawning"] == true && enemiesInMap.Count < enemyAmount
                && ((game.ChapterTwo.ChapterBooleans["eastCommanderSpawned"] == false) || (game.ChapterTwo.ChapterBooleans["horseInEast"] == true)))
            {
                // Reinforcements spawn only after the alarm, while the map holds fewer than
                // enemyAmount enemies, and either before the east commander appears or during the
                // horse escort.
                RespawnGroundEnemies();
            }
            else if (game.ChapterTwo.ChapterBooleans["eastCommanderSpawned"] == true && game.ChapterTwo.ChapterBooleans["eastCommanderKilled"] == false && commander != null)
            {
                // While the commander lives, his escort is topped up instead of general
                // reinforcements.
                RespawnCommanderSoldiers();
            }

            //Check to see if the commander is spawned
            if (game.ChapterTwo.ChapterBooleans["eastCommanderSpawned"] == true)
            {
                // Until the player stands inside the range, this block clears the enemies and
                // resets the counts again on every update.
                if (game.ChapterTwo.ChapterBooleans["eastCommanderKilled"] == false && commander == null)
                {
                    enemiesInMap.Clear();
                    ResetEnemyNamesAndNumberInMap();

                    // The commander appears only while the player's vital rectangle is between x
                    // 1700 and 5300.
                    if (player.VitalRecX > 1700 && player.VitalRecX < 5300)
                    {
                        // He is placed at x 3500, 300 above the top of platforms[0].
                        commander = new CommanderGoblin(new Vector2(3500, platforms[0].RecY - 300), "Commander Goblin", game, ref player, this, Enemy.EnemyLevel.basic);
                        commander.SpawnWithPoof = false;

                        AddEnemyToEnemyList(commander);
                    }
                }

                //Check to see first commander us killed
                if (commander != null)
                {
                    // The eastCommanderKilled flag makes this death branch run only once.
                    if (commander.Health <= 0 && game.ChapterTwo.ChapterBooleans["eastCommanderKilled"] == false)
                    {
                        game.ChapterTwo.ChapterBooleans["eastCommanderKilled"] = true;

                        // If the west commander is already dead and the central one has not
                        // spawned, the quest moves to protecting the horse. Otherwise the west
                        // commander is announced.
                        if (game.ChapterTwo.ChapterBooleans["westCommanderKilled"] == true && game.ChapterTwo.ChapterBooleans["centralCommanderSpawned"] == false)
                        {
                            Chapter.effectsManager.AddInGameDialogue("The enemy is attacking ze horse! Get back there and protect it!", "Napoleon", "Normal", 400);
                            game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                            game.ChapterTwo.fortRaid.SpecialConditions.Add("Protect the horse in the Central \narea", false);
                            game.ChapterTwo.ChapterBooleans["centralCommanderSpawned"] = true;
                        }
                        else
                        {
                            Chapter.effectsManager.AddInGameDialogue("Another commander has showned up in ze western part of camp. Take him out before he can gather too many enemy troops.", "Napoleon", "Normal", 400);
                            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, game.ChapterTwo.fortRaid.QuestName));
                            game.ChapterTwo.ChapterBooleans["westCommanderSpawned"] = true;
                            game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                            game.ChapterTwo.fortRaid.SpecialConditions.Add("Kill the enemy commander and his \ntroops in the Western area", false);
                        }
                    }
                }

            }

            //Check to see if all the enemy huts were destroyed
            else if (game.ChapterTwo.ChapterBooleans["enemyReinforcementsSpawning"] == false || game.ChapterTwo.ChapterBooleans["clearedEastHuts"] == false)
            {

                // Counts every interactive object whose Finished flag is set, including props as
                // well as huts. Four or more sound the alarm, and exactly six mark the east huts
                // cleared.
                int count = 0;
                foreach (var pair in interactiveObjects)
                {
                    if (pair.Value.Finished == true)
                        count++;
                }
                // Reinforcements start once, the first time the count reaches four.
                if (count >= 4 && game.ChapterTwo.ChapterBooleans["enemyReinforcementsSpawning"] == false)
                {
                    game.ChapterTwo.ChapterBooleans["enemyReinforcementsSpawning"] = true;
                    Sound.PlayGlobalSoundEvent("popup_fort_alarm");

                }
                // The equality means that if the count passes six, for example when other objects
                // also finish, this branch is skipped.
                if (count == 6 && game.ChapterTwo.ChapterBooleans["clearedEastHuts"] == false)
                {
                    if (game.ChapterTwo.ChapterBooleans["clearedWestHuts"] == true)
                    {
                        // If the west huts are already cleared, Napoleon's current quest line is
                        // rewritten and he starts talking straight away, and sprinting is
                        // cancelled.
                        game.ChapterTwo.NPCs["Napoleon"].QuestDialogue[game.ChapterTwo.NPCs["Napoleon"].DialogueState] = "There is a enemy commander in ze West, go stop him! ...I hope zis wears off. I have things to worry about more than getting caught up in your life.";
                        game.ChapterTwo.NPCs["Napoleon"].Talking = true;
                        game.CurrentChapter.TalkingToNPC = true;
                        player.Sprinting = false;
                        game.ChapterTwo.ChapterBooleans["westCommanderSpawned"] = true;
                        game.ChapterTwo.fortRaid.SpecialConditions.Clear();
                        game.ChapterTwo.fortRaid.SpecialConditions.Add("Kill the enemy commander and his \ntroops in the Western area", false);

                    }
                    else
                    {
                        // Otherwise only a quest update notification is shown.
                        Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, game.ChapterTwo.fortRaid.QuestName));
                    }
                    // Marks the east huts cleared so that this branch cannot run again.
                    game.ChapterTwo.ChapterBooleans["clearedEastHuts"] = true;

                }
            }
        }

        /// <summary>
        /// Update map animations
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // TorchFire is a struct, so reading torches[i] gives a copy. Writing it back at the
            // end is what keeps the change.
            for (int i = 0; i < torches.Count; i++)
            {
                TorchFire fire = torches[i];
                fire.frameDelay--;

                if (fire.frameDelay <= 0)
                {
                    // After the first cycle every torch waits five updates per frame and cycles 0,
                    // 1, 2, 0. For example, torch3 starts at frame 2 with delay 2, and after two
                    // updates it wraps to frame 0.
                    fire.frameDelay = 5;
                    fire.frame++;
                    if (fire.frame >= 3)
                    {
                        fire.frame = 0;
                    }
                }
                torches[i] = fire;
            }


            // The glitch countdown runs only in an altered history room. Starting from 0, the
            // first update drops it to -1 and reloads it with 60 to 239.
            if (game.ChapterFour.AlteredHistoryRoom())
            {
                glitchTimer--;

                // At 10 and again at 5 a glitch sound plays and glitchNum is rolled. The variant
                // can therefore change mid-glitch, and between 15 and 11 the previous roll is
                // shown.
                if (glitchTimer == 5 || glitchTimer == 10)
                {
                    Sound.PlayGlobalSoundEvent("map_glitch");

                    glitchNum = Game1.randomNumberGen.Next(2);
                }

                // Next(60, 240) gives a 60 to 239 update gap before the next glitch.
                if (glitchTimer <= 0)
                    glitchTimer = Game1.randomNumberGen.Next(60, 240);
            }

        }

        /// <summary>
        /// Add player spawn portals to this map
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            // Both portals sit on platforms[0], at x 560 toward the central map and at x 7800
            // toward the west map.
            toCentral = new Portal(560, platforms[0], "Stone Fort - East", Portal.DoorType.none);
            toCentral.FButtonYOffset = -60;
            toCentral.PortalNameYOffset = -60;

            toWest = new Portal(7800, platforms[0], "Stone Fort - East", Portal.DoorType.none);
            toWest.FButtonYOffset = -60;
            toWest.PortalNameYOffset = -60;
            
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Pairs each portal with its counterpart on the other map. Those maps' static portals
            // must already exist when this runs.
            portals.Add(toCentral, StoneFortCentral.ToFortEast);
            portals.Add(toWest, StoneFortWest.ToEast);
        }

       /// <summary>
       /// Set NPCs for this map
       /// </summary>
       public override void AddNPCs()
       {
           // Adds no NPCs beyond the base map. Napoleon is handled through LoadNPC in LoadContent.
           base.AddNPCs();
       }

       

       /// <summary>
       /// Draw stuff in map's game space
       /// </summary>
       public override void Draw(SpriteBatch s)
       {
           // The base map draws first, and then the torches and the horse are drawn over it.
           base.Draw(s);

            // Each torch is drawn from the fire texture at its current frame position in
            // fireTextures, at a fixed spot offset from mapRec.Y.
            s.Draw(fireTextures.ElementAt(torches[0].frame).Value, new Vector2(510, mapRec.Y + 419), Color.White);
            s.Draw(fireTextures.ElementAt(torches[1].frame).Value, new Vector2(1978, mapRec.Y + 398), Color.White);
            s.Draw(fireTextures.ElementAt(torches[2].frame).Value, new Vector2(2467, mapRec.Y + 386), Color.White);
            s.Draw(fireTextures.ElementAt(torches[3].frame).Value, new Vector2(4835, mapRec.Y + 342), Color.White);
            s.Draw(fireTextures.ElementAt(torches[4].frame).Value, new Vector2(6154, mapRec.Y + 356), Color.White);
            s.Draw(fireTextures.ElementAt(torches[5].frame).Value, new Vector2(7560, mapRec.Y + 418), Color.White);

            // The horse is drawn only during the chapter-two escort and only while it has not yet
            // been handed to the west map.
            if (game.chapterState == Game1.ChapterState.chapterTwo)
            {
                if (game.ChapterTwo.ChapterBooleans["horseInEast"] == true && StoneFortEast.horse != null)
                {
                    StoneFortEast.horse.DrawHorse(s);
                }
            }

       }

        /// <summary>
        /// Draw foreground parallax layers and any interactive objects that
        /// are listed as true to foreground            
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            // Each Begin below is paired with End before the next Begin, as SpriteBatch requires.
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.Transform);

            // Foreground
            foreach (var pair in interactiveObjects)
            {
                // Objects flagged as foreground are drawn here, above the player layer, instead of
                // with the rest of the map.
                if (pair.Value.Foreground == true)
                {
                    pair.Value.Draw(s);
                }
            }

            // Glitch art replaces the foreground while glitchTimer is under 16 in an altered
            // history room.
            if (glitchTimer < 16 && game.ChapterFour.AlteredHistoryRoom())
            {
                if (glitchNum == 0)
                {
                    // The glitch pieces are drawn with the same scale factor as the other glitch
                    // layers. The left piece is lowered by 538, and the right piece starts at x
                    // 4000.
                    s.Draw(foreGlitch11, new Vector2(0, mapRec.Y + 538), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);

                    s.Draw(foreGlitch12, new Vector2(4000, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(foreGlitch21, new Vector2(0, mapRec.Y + 538), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);

                    s.Draw(foreGlitch22, new Vector2(4000, mapRec.Y), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                // The foreground is drawn in two halves, with the second half starting where the
                // first one's width ends.
                s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(foreground2, new Vector2(foreground.Width, mapRec.Y), Color.White);
            }

            s.End();

            // The 1.23 factor makes this layer scroll faster than the camera, so it reads as
            // closer than the foreground.
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.GetTransform(1.23f, this, game));

            if (glitchTimer < 16 && game.ChapterFour.AlteredHistoryRoom())
            {
                if (glitchNum == 0)
                {
                    s.Draw(leftForeGlitch1, new Vector2(0, mapRec.Y + 573), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
                else
                {
                    s.Draw(leftForeGlitch2, new Vector2(0, mapRec.Y + 573), null, Color.White, 0f, Vector2.Zero, 3.030303f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                // Without a glitch, the normal left foreground parallax is drawn at the map's top
                // edge.
                s.Draw(leftForeParallax, new Vector2(0, mapRec.Y), Color.White);
            }

            s.End();

        }

        /// <summary>
        /// Draw background and parallax
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // 1
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.GetTransform(1.0f, this, game));
            // The sky is drawn at factor 1.0 and stretched to 8000 by 800 from mapRec.Y.
            s.Draw(sky, new Rectangle(0, mapRec.Y, mapWidth, 800), Color.White);
            s.End();

            // 2
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.GetTransform(0.6f, this, game));

            // The far layer uses factor 0.6, so it scrolls slowest, and is shifted 700 to the
            // left.
            s.Draw(farParallax, new Vector2(-700, mapRec.Y), Color.White);

            s.End();

            // 3
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.GetTransform(0.85f, this, game));

            // Medium layers use factor 0.85.
            s.Draw(medParallax1, new Vector2(3090, mapRec.Y), Color.White);
            // The right edge of the second medium layer ends 1200 short of the map width, whatever
            // its texture width.
            s.Draw(medParallax2, new Vector2(mapWidth - medParallax2.Width - 1200, mapRec.Y), Color.White);


            s.End();

            // 5
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.GetTransform(0.95f, this, game));

            // The close layer uses factor 0.95 and is drawn before the pass labelled 4, so the
            // background halves cover it where they are opaque.
            s.Draw(closeParallax, new Vector2(2878, mapRec.Y), Color.White);

            s.End();

            // 4
            s.Begin(SpriteSortMode.Deferred,
                            BlendState.AlphaBlend,
                            null,
                            null,
                            null,
                            null,
                            camera.Transform);

            // The background pass draws last in this method, with the plain camera transform, and
            // uses the same glitch switch as the foreground.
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
                // Without a glitch, the two normal background halves are drawn at x 0 and x 4000.
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back2, new Vector2(4000f, mapRec.Y), Color.White);
            }


            s.End();


        }
    }
}
