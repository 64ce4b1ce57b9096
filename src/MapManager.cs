/*
 * Builds every level of the game once and stores each one under its display name. It then links
 * each level's doors, but only after all levels exist. A second dictionary, keyed by the same
 * names, holds each level's saved progress. For a new save slot that progress is copied from the
 * live levels; at save time it is refreshed from them and packed into a list of wrappers handed to
 * the game; at load time it is rebuilt from such a wrapper and copied back onto the live levels.
 * Every saved object is stored under its key in its level's own dictionary, and loading checks
 * that this key matches the id stored with the object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

using System.Diagnostics;

using System.Xml.Serialization;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Holds two dictionaries that share keys: the live levels in maps and their saved progress in
    /// allMapData. PopulateSaveDataOnNewSaveSlot and LoadMapData work only on levels already in
    /// maps, so CreateMaps must run before either of them. After that comes
    /// PopulateSaveDataOnNewSaveSlot for a fresh slot or LoadMapData for an existing one, and
    /// UpdateMapDataInWrapper whenever progress is to be packed for saving.
    /// </summary>
    public class MapManager
    {
        #region Initialization
        /// <summary>
        /// Live levels keyed by display name. These strings are also the level names written into
        /// save data. LoadMapData restores a saved level only if the same string is still a key
        /// here, so renaming a key leaves that level's saved progress unread.
        /// </summary>
        public Dictionary<string, MapClass> maps;
        /// <summary>
        /// Passed to every level constructor. It is also used to reset enemy sprites before any
        /// level is built, and it receives the packed save data in UpdateMapDataInWrapper.
        /// </summary>
        Game1 game;

        /// <summary>
        /// Only creates empty dictionaries and stores the two references. No level exists until
        /// CreateMaps runs, so a save or load method called before that finds an empty maps
        /// dictionary and restores or seeds nothing.
        /// </summary>
        public MapManager(Game1 g, Player p)
        {
            maps = new Dictionary<string, MapClass>();
            game = g;
            allMapData = new Dictionary<string, MapData>();
            player = p;
        }
        /// <summary>
        /// Handed to every level constructor with ref, which passes this field itself and not a
        /// copy of its value. If a constructor assigns to that parameter, the Player stored here is
        /// replaced, and every level built after it receives the new one.
        /// </summary>
        private Player player;
        /// <summary>
        /// Saved progress per level, keyed by level name. AddNewMapDataToList seeds it and
        /// UpdateMapDataInWrapper refreshes it. LoadMapData replaces it with a whole new
        /// dictionary, so any reference taken to the old dictionary goes stale after a load.
        /// </summary>
        private Dictionary<string,MapData> allMapData;

        //use the class MapClass to create new map objects for the story!
        public void CreateMaps()
        {
            // Enemy sprites are reset first, before any level constructor runs. Each level is then
            // added with Dictionary.Add, which throws ArgumentException on a repeated key, so
            // every display name below must be unique. Door linking runs only after the last Add,
            // so when any level's portals are set, every other level is already built and
            // registered in maps.
            LoadEnemyData();

            // A level given a fresh empty list gets its own instance. Levels given the same named
            // list variable share one List object, so any change one of them makes to it is seen
            // by the others.
            MapClass newMap = new ForestOfEnts(new List<Texture2D>(), game, ref player);
            maps.Add("Forest of Ents", newMap);

            List<Texture2D> allEnemySprites = new List<Texture2D>();//pass an empty list if there shouldn't be enemies
            // North Hall receives this list, and South Hall below receives this same instance.
            MapClass newMap3 = new NorthHall(allEnemySprites, game, ref player);
            maps.Add("North Hall", newMap3);

            MapClass newMap4 = new Bathroom(new List<Texture2D>(), game, ref player);
            maps.Add("Bathroom", newMap4);

            // Registered as "Gymnasium" although built from Gym. Save data and every lookup use
            // the key, never the class name.
            MapClass newMap5 = new Gym(new List<Texture2D>(), game, ref player);
            maps.Add("Gymnasium", newMap5);

            // "Main Lobby" and "Main Lobby 2" are separate instances of different classes with
            // separate save entries, so progress in one is never copied to the other.
            MapClass newMap6 = new MainLobby(new List<Texture2D>(), game, ref player);
            maps.Add("Main Lobby", newMap6);

            List<Texture2D> allEnemySprites2 = new List<Texture2D>();
            // Receives the list created for North Hall, not a new one, so both levels hold the
            // same List object.
            MapClass newMap7 = new SouthHall(allEnemySprites, game, ref player);
            maps.Add("South Hall", newMap7);

            List<Texture2D> blankList2 = new List<Texture2D>();
            // blankList2 is one instance shared by The Quad, the Dwarves & Druids Club and the
            // Paranormal Club.
            MapClass newMap8 = new TheQuad(blankList2, game, ref player);
            maps.Add("The Quad", newMap8);

            MapClass newMap9 = new TheFarSide(new List<Texture2D>(), game, ref player);
            maps.Add("The Far Side", newMap9);

            MapClass newMap10 = new EastHall(new List<Texture2D>(), game, ref player);
            maps.Add("East Hall", newMap10);

            List<Texture2D> allEnemySprites3 = new List<Texture2D>();
            // allEnemySprites3 is one instance shared by the Janitor's Closet, the Kitchen and the
            // Gym Lobby.
            MapClass newMap11 = new JanitorCloset(allEnemySprites3, game, ref player);
            // Keys are compared exactly, with the default case-sensitive string comparer. Any
            // lookup elsewhere must therefore use the same apostrophe, spacing and capital letters
            // as written here.
            maps.Add("Janitor's Closet", newMap11);

            MapClass newMap12 = new Kitchen(allEnemySprites3, game, ref player);
            maps.Add("Kitchen", newMap12);

            MapClass newMap13 = new GymLobby(allEnemySprites3, game, ref player);
            maps.Add("Gym Lobby", newMap13);

            MapClass newMap17 = new DwarvesAndDruidsRoom(blankList2, game, ref player);
            maps.Add("Dwarves & Druids Club", newMap17);

            MapClass newMap21 = new TITSRoom(blankList2, game, ref player);
            // The key differs from the class name. The key is the string that lookups and saved
            // progress refer to.
            maps.Add("Paranormal Club", newMap21);

            MapClass newMap22 = new Upstairs(new List<Texture2D>(), game, ref player);
            maps.Add("Upstairs", newMap22);

            MapClass newMap23 = new BoxingRing(new List<Texture2D>(), game, ref player);
            maps.Add("Boxing Ring", newMap23);

            MapClass newMap25 = new GhostHallway(new List<Texture2D>(), game, ref player);
            maps.Add("Ghost Hallway", newMap25);

            MapClass newMap27 = new RealmofTheBetaBoss(new List<Texture2D>(), game, ref player);
            maps.Add("Realm of the Beta Boss", newMap27);

            MapClass newMap28 = new MainOffice(new List<Texture2D>(), game, ref player);
            maps.Add("Main Office", newMap28);

            MapClass newMap29 = new Detention(new List<Texture2D>(), game, ref player);
            maps.Add("Detention", newMap29);

            MapClass newMap30 = new CH5MainLobby(new List<Texture2D>(), game, ref player);
            // The classes prefixed CH5 are registered under their base display name followed by 2.
            // This gives four more levels that are independent of the originals in both live state
            // and save data.
            maps.Add("Main Lobby 2", newMap30);

            MapClass newMap31 = new CH5SouthHall(new List<Texture2D>(), game, ref player);
            maps.Add("South Hall 2", newMap31);

            MapClass newMap32 = new CH5TheFarSide(new List<Texture2D>(), game, ref player);
            maps.Add("The Far Side 2", newMap32);

            MapClass newMap33 = new CH5TheQuad(new List<Texture2D>(), game, ref player);
            maps.Add("The Quad 2", newMap33);

            MapClass newMap34 = new LibraryOne(new List<Texture2D>(), game, ref player);
            maps.Add("Library One", newMap34);

            MapClass newMap35 = new LibraryTwo(new List<Texture2D>(), game, ref player);
            maps.Add("Library Two", newMap35);

            MapClass newMap36 = new LibraryThree(new List<Texture2D>(), game, ref player);
            maps.Add("Library Three", newMap36);

            MapClass newMap37 = new LibraryFour(new List<Texture2D>(), game, ref player);
            maps.Add("Library Four", newMap37);

            MapClass newMap38 = new ElisOffice(new List<Texture2D>(), game, ref player);
            maps.Add("Eli's Office", newMap38);

            MapClass newMap39 = new ScienceIntroRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Intro to Science", newMap39);
            
            MapClass newMap40 = new Science101(new List<Texture2D>(), game, ref player);
            maps.Add("Science 101", newMap40);

            MapClass newMap41 = new Science102(new List<Texture2D>(), game, ref player);
            maps.Add("Science 102", newMap41);

            MapClass newMap42 = new Science103(new List<Texture2D>(), game, ref player);
            maps.Add("Science 103", newMap42);

            MapClass newMap43 = new Science104(new List<Texture2D>(), game, ref player);
            maps.Add("Science 104", newMap43);

            MapClass newMap44 = new Science105(new List<Texture2D>(), game, ref player);
            maps.Add("Science 105", newMap44);            

            MapClass newMap48 = new IntermediateScience(new List<Texture2D>(), game, ref player);
            maps.Add("Intermediate Science", newMap48);

            MapClass newMap49 = new ComputerScience101(new List<Texture2D>(), game, ref player);
            maps.Add("Computer Science 101", newMap49);

            MapClass newMap50 = new ComputerScience102(new List<Texture2D>(), game, ref player);
            maps.Add("Computer Science 102", newMap50);

            MapClass newMap51 = new ComputerScience103(new List<Texture2D>(), game, ref player);
            maps.Add("Computer Science 103", newMap51);

            MapClass newMap52 = new CompSciTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Comp Sci Treasure Room", newMap52);

            MapClass newMap53 = new ProbabilitySimulationLab(new List<Texture2D>(), game, ref player);
            maps.Add("Probability Simulation Lab", newMap53);

            MapClass newMap54 = new AdvancedComputerScience(new List<Texture2D>(), game, ref player);
            maps.Add("Advanced Computer Science", newMap54);

            MapClass newMap55 = new Biology101(new List<Texture2D>(), game, ref player);
            maps.Add("Biology 101", newMap55);

            MapClass newMap56 = new BiologyTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Biology Treasure Room", newMap56);

            MapClass newMap57 = new Biology102(new List<Texture2D>(), game, ref player);
            maps.Add("Biology 102", newMap57);

            MapClass newMap58 = new Biology102Tear(new List<Texture2D>(), game, ref player);
            // Keys ending in " - Rift" are levels separate from the level with the same base name,
            // each with its own saved progress, so state is never shared between a level and its
            // rift.
            maps.Add("Biology 102 - Rift", newMap58);

            MapClass newMap59 = new TerrysToys(new List<Texture2D>(), game, ref player);
            maps.Add("Terry's Toys", newMap59);

            MapClass newMap60 = new FringeScience101(new List<Texture2D>(), game, ref player);
            maps.Add("Fringe Science 101", newMap60);

            MapClass newMap61 = new FringeScience102(new List<Texture2D>(), game, ref player);
            maps.Add("Fringe Science 102", newMap61);

            MapClass newMap62 = new FringeScience103(new List<Texture2D>(), game, ref player);
            maps.Add("Fringe Science 103", newMap62);

            MapClass newMap63 = new CenterOfTheUniverse(new List<Texture2D>(), game, ref player);
            maps.Add("Center of the Universe", newMap63);

            MapClass newMap64 = new ScienceBreakRoom(new List<Texture2D>(), game, ref player);
            maps.Add("The Break Room", newMap64);

            MapClass newMap65 = new AxisOfScience(new List<Texture2D>(), game, ref player);
            maps.Add("Axis of Science", newMap65);

            MapClass newMap66 = new BackwardsScienceIntroRoom(new List<Texture2D>(), game, ref player);
            // "Backwards Intro to Science" and the five "Backwards Science" keys are six levels
            // distinct from their forward-named counterparts, each saved under its own name.
            maps.Add("Backwards Intro to Science", newMap66);

            MapClass newMap67 = new BackwardsScience101(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 101", newMap67);

            MapClass newMap68 = new BackwardsScience102(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 102", newMap68);

            MapClass newMap69 = new BackwardsScience103(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 103", newMap69);

            MapClass newMap70 = new BackwardsScience104(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 104", newMap70);

            MapClass newMap71 = new BackwardsScience105(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 105", newMap71);

            MapClass newMap72 = new BreakTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Break Treasure Room", newMap72);

            MapClass newMap73 = new BackwardsScience101TreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Backwards Science 101 Treasure Room", newMap73);

            MapClass newMap74 = new DarkAlleyway(new List<Texture2D>(), game, ref player);
            maps.Add("Dark Alleyway", newMap74);

            MapClass newMap75 = new OldWarehouse(new List<Texture2D>(), game, ref player);
            maps.Add("Old Warehouse", newMap75);

            MapClass newMap76 = new DetectiveDocks(new List<Texture2D>(), game, ref player);
            maps.Add("Detective Docks", newMap76);

            MapClass newMap77 = new DepositoryOfDoom(new List<Texture2D>(), game, ref player);
            maps.Add("Depository of Doom", newMap77);

            List<Texture2D> blank4 = new List<Texture2D>();
            // blank4 is one list shared by five of the six Upper Vents levels; Upper Vents III
            // gets its own list. It is also shared by the Furnace Room, Coal Shaft, both Side
            // Vents levels, the Trenchcoat Meeting and the Princess' Room. The key uses the
            // numeral "I" while the class name uses a digit.
            MapClass newMap78 = new UpperVents1(blank4, game, ref player);
            maps.Add("Upper Vents I", newMap78);

            MapClass newMap79 = new UpperVentsII(blank4, game, ref player);
            maps.Add("Upper Vents II", newMap79);

            MapClass newMap80 = new UpperVentsIII(new List<Texture2D>(), game, ref player);
            maps.Add("Upper Vents III", newMap80);

            MapClass newMap81 = new UpperVentsIV(blank4, game, ref player);
            maps.Add("Upper Vents IV", newMap81);

            MapClass newMap82 = new UpperVentsV(blank4, game, ref player);
            maps.Add("Upper Vents V", newMap82);

            MapClass newMap83 = new UpperVentsVI(blank4, game, ref player);
            maps.Add("Upper Vents VI", newMap83);

            MapClass newMap84 = new Furnace(blank4, game, ref player);
            maps.Add("Furnace Room", newMap84);

            MapClass newMap85 = new CoalShaft(blank4, game, ref player);
            maps.Add("Coal Shaft", newMap85);

            MapClass newMap86 = new SideVentsI(blank4, game, ref player);
            maps.Add("Side Vents I", newMap86);

            MapClass newMap87 = new SideVentsII(blank4, game, ref player);
            maps.Add("Side Vents II", newMap87);

            MapClass newMap88 = new TrenchcoatMeeting(blank4, game, ref player);
            maps.Add("Trenchcoat Meeting", newMap88);

            MapClass newMap89 = new PrincessLockerRoom(blank4, game, ref player);
            // The key ends in an apostrophe with no trailing s, and lookups must match that
            // exactly.
            maps.Add("Princess' Room", newMap89);

            MapClass newMap90 = new MusicIntroRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Intro to Art & Music", newMap90);

            MapClass newMap91 = new TheaterEntrance(new List<Texture2D>(), game, ref player);
            maps.Add("Theater Entrance", newMap91);

            MapClass newMap92 = new TheStage(new List<Texture2D>(), game, ref player);
            maps.Add("The Stage", newMap92);

            MapClass newMap93 = new SecondFloor(new List<Texture2D>(), game, ref player);
            maps.Add("Second Floor", newMap93);

            MapClass newMap94 = new TenantHallwayWest(new List<Texture2D>(), game, ref player);
            maps.Add("Tenant Hallway West", newMap94);

            MapClass newMap95 = new TenantHallwayEast(new List<Texture2D>(), game, ref player);
            maps.Add("Tenant Hallway East", newMap95);

            MapClass newMap96 = new TchaikovskysRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Tchaikovsky's Room", newMap96);

            MapClass newMap97 = new MozartsRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Mozart's Room", newMap97);

            MapClass newMap98 = new XylophonePlayersRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Xylophone Player's Room", newMap98);

            MapClass newMap99 = new LockerTenantRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Locker Room", newMap99);

            MapClass newMap100 = new TheaterManagersRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Theater Manager's Room", newMap100);

            MapClass newMap101 = new TrenchcoatTenantRoom(new List<Texture2D>(), game, ref player);
            // Registered as "Tenant Room 4" although built from TrenchcoatTenantRoom. Saved
            // progress is filed under this key.
            maps.Add("Tenant Room 4", newMap101);

            MapClass newMap102 = new StorageTenantRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Vienna Storage Room", newMap102);

            MapClass newMap103 = new BeethovensRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Beethoven's Room", newMap103);

            MapClass newMap104 = new Backstage(new List<Texture2D>(), game, ref player);
            maps.Add("Backstage", newMap104);

            MapClass newMap105 = new ViennaWaitingRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Vienna Waiting Room", newMap105);

            MapClass newMap106 = new MusicalTrialOne(new List<Texture2D>(), game, ref player);
            maps.Add("Musical Trial One", newMap106);

            MapClass newMap107 = new MusicalTrialTwo(new List<Texture2D>(), game, ref player);
            maps.Add("Musical Trial Two", newMap107);

            MapClass newMap108 = new SkipTrialMap(new List<Texture2D>(), game, ref player);
            // The numbers in "663 Trials Later" here, and in "Musical Trial 666" below (built from
            // RestrictedHallway), are only part of the display name; nothing in this code reads or
            // parses them.
            maps.Add("663 Trials Later", newMap108);

            MapClass newMap109 = new GrandCanal(new List<Texture2D>(), game, ref player);
            maps.Add("The Grand Canal", newMap109);

            MapClass newMap110 = new ManagersOffice(new List<Texture2D>(), game, ref player);
            maps.Add("Manager's Office", newMap110);

            MapClass newMap111 = new RestrictedHallway(new List<Texture2D>(), game, ref player);
            maps.Add("Musical Trial 666", newMap111);

            MapClass newMap112 = new AxisOfCreativityOutskirts(new List<Texture2D>(), game, ref player);
            maps.Add("Axis of Creativity - Outskirts", newMap112);

            MapClass newMap113 = new BridgeOfArmanhand(new List<Texture2D>(), game, ref player);
            maps.Add("Bridge of Armanhand", newMap113);

            MapClass newMap114 = new BridgeOfArmanhandRift(new List<Texture2D>(), game, ref player);
            maps.Add("Bridge of Armanhand - Rift", newMap114);

            MapClass newMap115 = new CubistCastle(new List<Texture2D>(), game, ref player);
            maps.Add("Cubist Castle", newMap115);

            MapClass newMap116 = new ArtGallery(new List<Texture2D>(), game, ref player);
            maps.Add("Art Gallery", newMap116);

            MapClass newMap117 = new CityStreets(new List<Texture2D>(), game, ref player);
            // Several keys name their level differently from its class, as here and with "Stone
            // Fort Gate", "Intro to History" and "Inca Empire". Code that searches maps by key
            // must use these display names, not the class names.
            maps.Add("Vienna Streets", newMap117);

            MapClass newMap118 = new OutsideStoneFort(new List<Texture2D>(), game, ref player);
            maps.Add("Stone Fort Gate", newMap118);

            MapClass newMap119 = new StoneFortCentral(new List<Texture2D>(), game, ref player);
            maps.Add("Stone Fort - Central", newMap119);

            MapClass newMap120 = new StoneFortWest(new List<Texture2D>(), game, ref player);
            maps.Add("Stone Fort - West", newMap120);

            MapClass newMap121 = new StoneFortEast(new List<Texture2D>(), game, ref player);
            maps.Add("Stone Fort - East", newMap121);

            MapClass newMap122 = new StoneFortWasteland(new List<Texture2D>(), game, ref player);
            maps.Add("Stone Fort Wasteland", newMap122);

            MapClass newMap123 = new HistoryEntrance(new List<Texture2D>(), game, ref player);
            maps.Add("Intro to History", newMap123);

            MapClass newMap124 = new IncaVillage(new List<Texture2D>(), game, ref player);
            maps.Add("Inca Empire", newMap124);

            MapClass newMap125 = new NapoleonsCamp(new List<Texture2D>(), game, ref player);
            maps.Add("Napoleon's Camp", newMap125);

            MapClass newMap126 = new NapoleonsTent(new List<Texture2D>(), game, ref player);
            maps.Add("Napoleon's Tent", newMap126);

            MapClass newMap127 = new MedicalTent(new List<Texture2D>(), game, ref player);
            maps.Add("Medical Tent", newMap127);

            MapClass newMap128 = new MongolCamp(new List<Texture2D>(), game, ref player);
            maps.Add("Mongolian Camp", newMap128);

            MapClass newMap129 = new TheGreatWall(new List<Texture2D>(), game, ref player);
            maps.Add("The Great Wall", newMap129);

            MapClass newMap130 = new GenghisYurt(new List<Texture2D>(), game, ref player);
            maps.Add("The Yurt of Khan", newMap130);

            MapClass newMap131 = new Battlefield(new List<Texture2D>(), game, ref player);
            maps.Add("Battlefield", newMap131);

            MapClass newMap132 = new GoblinMedicalCamp(new List<Texture2D>(), game, ref player);
            maps.Add("Enemy Medical Camp", newMap132);

            MapClass newMap133 = new TrenchfootField(new List<Texture2D>(), game, ref player);
            maps.Add("Trenchfoot Field", newMap133);

            MapClass newMap134 = new NoMansValley(new List<Texture2D>(), game, ref player);
            maps.Add("No Man's Valley", newMap134);

            MapClass newMap135 = new BattlefieldOutskirts(new List<Texture2D>(), game, ref player);
            maps.Add("Battlefield Outskirts", newMap135);

            MapClass newMap136 = new DryDesert(new List<Texture2D>(), game, ref player);
            maps.Add("Dry Desert", newMap136);

            MapClass newMap137 = new RoadToEgypt(new List<Texture2D>(), game, ref player);
            maps.Add("Road to Egypt", newMap137);

            MapClass newMap138 = new WindyDesert(new List<Texture2D>(), game, ref player);
            maps.Add("Windy Desert", newMap138);

            MapClass newMap139 = new ForgottenTomb(new List<Texture2D>(), game, ref player);
            maps.Add("Forgotten Tomb", newMap139);

            MapClass newMap140 = new CentralSands(new List<Texture2D>(), game, ref player);
            maps.Add("Central Sands", newMap140);

            MapClass newMap141 = new CursedSands(new List<Texture2D>(), game, ref player);
            maps.Add("Cursed Sands", newMap141);

            MapClass newMap142 = new Egypt(new List<Texture2D>(), game, ref player);
            maps.Add("Egypt", newMap142);

            MapClass newMap143 = new TheGreatPyramid(new List<Texture2D>(), game, ref player);
            maps.Add("The Great Pyramid", newMap143);

            MapClass newMap144 = new MikrovsHill(new List<Texture2D>(), game, ref player);
            maps.Add("Mikrov's Hill", newMap144);

            MapClass newMap145 = new AxisOfHistoricalReality(new List<Texture2D>(), game, ref player);
            maps.Add("Axis of Historical Reality", newMap145);

            MapClass newMap146 = new BehindTheGreatWall(new List<Texture2D>(), game, ref player);
            maps.Add("Behind the Great Wall", newMap146);

            MapClass newMap147 = new CentralSandsRift(new List<Texture2D>(), game, ref player);
            maps.Add("Central Sands - Rift", newMap147);

            MapClass newMap148 = new MainLobbyGlitch(new List<Texture2D>(), game, ref player);
            // "Main Lobby Glitch" and "The Quad Glitch" are further independent levels. They are
            // separate from "Main Lobby", "Main Lobby 2", "The Quad" and "The Quad 2", and each is
            // saved under its own name.
            maps.Add("Main Lobby Glitch", newMap148);

            MapClass newMap149 = new TheQuadGlitch(new List<Texture2D>(), game, ref player);
            maps.Add("The Quad Glitch", newMap149);

            MapClass newMap150 = new ForestOfTrenches(new List<Texture2D>(), game, ref player);
            maps.Add("Forest of Trenches", newMap150);

            MapClass newMap151 = new CityOfGhosts(new List<Texture2D>(), game, ref player);
            maps.Add("City of Ghosts", newMap151);

            MapClass newMap152 = new LairOfCymbals(new List<Texture2D>(), game, ref player);
            maps.Add("Lair of Cymbals", newMap152);

            MapClass newMap153 = new EdgeOfExistence(new List<Texture2D>(), game, ref player);
            maps.Add("Edge of Existence", newMap153);

            MapClass newMap154 = new InsideBatIsland(new List<Texture2D>(), game, ref player);
            maps.Add("Inside Bat Island", newMap154);

            MapClass newMap155 = new TheIslesThatTimeForgot(new List<Texture2D>(), game, ref player);
            maps.Add("The Isles that Time Forgot", newMap155);

            MapClass newMap156 = new ForestTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Forest Treasure Room", newMap156);

            MapClass newMap157 = new TowerOfHands(new List<Texture2D>(), game, ref player);
            maps.Add("Tower of Hands", newMap157);

            MapClass newMap158 = new CrashSite(new List<Texture2D>(), game, ref player);
            maps.Add("Crash Site", newMap158);

            MapClass newMap159 = new Oasis(new List<Texture2D>(), game, ref player);
            maps.Add("Oasis", newMap159);

            MapClass newMap160 = new DistantDesert(new List<Texture2D>(), game, ref player);
            maps.Add("Distant Desert", newMap160);

            MapClass newMap161 = new PillarsOfCreation(new List<Texture2D>(), game, ref player);
            maps.Add("Pillars of Creation", newMap161);

            MapClass newMap162 = new RoadsEnd(new List<Texture2D>(), game, ref player);
            maps.Add("Road's End", newMap162);

            MapClass newMap163 = new PillarTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Pillars Treasure Room", newMap163);

            MapClass newMap164 = new MostlyABattlefield(new List<Texture2D>(), game, ref player);
            maps.Add("Mostly a Battlefield", newMap164);

            MapClass newMap165 = new NotABattlefield(new List<Texture2D>(), game, ref player);
            maps.Add("Not a Battlefield", newMap165);

            MapClass newMap166 = new TheNothing(new List<Texture2D>(), game, ref player);
            maps.Add("The Nothing", newMap166);

            MapClass newMap167 = new HistorysFloor(new List<Texture2D>(), game, ref player);
            maps.Add("History's Floor", newMap167);

            MapClass newMap168 = new ShatteredStoneFort(new List<Texture2D>(), game, ref player);
            maps.Add("Shattered Stone Fortress", newMap168);

            MapClass newMap169 = new NotABattlefieldTreasureRoomLeft(new List<Texture2D>(), game, ref player);
            maps.Add("Not a Battlefield Treasure Room Left", newMap169);

            MapClass newMap170 = new NotABattlefieldTreasureRoomRight(new List<Texture2D>(), game, ref player);
            maps.Add("Not a Battlefield Treasure Room Right", newMap170);

            MapClass newMap171 = new BossDesert1(new List<Texture2D>(), game, ref player);
            maps.Add("Boss Desert 1", newMap171);

            MapClass newMap172 = new BossDesert2(new List<Texture2D>(), game, ref player);
            maps.Add("Boss Desert 2", newMap172);

            MapClass newMap173 = new BossDesert3(new List<Texture2D>(), game, ref player);
            maps.Add("Boss Desert 3", newMap173);

            MapClass newMap174 = new PyramidEntrance(new List<Texture2D>(), game, ref player);
            maps.Add("Pyramid Entrance", newMap174);

            MapClass newMap175 = new OuterChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Outer Chamber", newMap175);

            MapClass newMap176 = new SideChamberI(new List<Texture2D>(), game, ref player);
            maps.Add("Side Chamber I", newMap176);

            MapClass newMap177 = new SideChamberII(new List<Texture2D>(), game, ref player);
            maps.Add("Side Chamber II", newMap177);

            MapClass newMap178 = new SideChamberIII(new List<Texture2D>(), game, ref player);
            maps.Add("Side Chamber III", newMap178);

            MapClass newMap179 = new SideChamberIV(new List<Texture2D>(), game, ref player);
            maps.Add("Side Chamber IV", newMap179);

            MapClass newMap180 = new MainChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Main Chamber", newMap180);

            MapClass newMap181 = new AudienceChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Audience Chamber", newMap181);

            MapClass newMap182 = new BasementStairs(new List<Texture2D>(), game, ref player);
            maps.Add("Basement Stairs", newMap182);

            MapClass newMap183 = new PharaohsKeep(new List<Texture2D>(), game, ref player);
            maps.Add("Pharaoh's Keep", newMap183);

            MapClass newMap184 = new ChamberOfSymmetry(new List<Texture2D>(), game, ref player);
            maps.Add("Chamber of Symmetry", newMap184);

            MapClass newMap185 = new InnerChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Inner Chamber", newMap185);

            MapClass newMap186 = new CentralHallI(new List<Texture2D>(), game, ref player);
            maps.Add("Central Hall I", newMap186);

            MapClass newMap187 = new CentralHallIII(new List<Texture2D>(), game, ref player);
            // The key "Central Hall II" is bound to the CentralHallIII class. Saved progress is
            // stored by key, so changing either half of this pair changes which level an old
            // save's "Central Hall II" entry reaches.
            maps.Add("Central Hall II", newMap187);

            MapClass newMap188 = new CollapsingRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Collapsing Room", newMap188);

            MapClass newMap189 = new ForgottenChamberI(new List<Texture2D>(), game, ref player);
            maps.Add("Forgotten Chamber I", newMap189);

            MapClass newMap190 = new ForgottenChamberII(new List<Texture2D>(), game, ref player);
            maps.Add("Forgotten Chamber II", newMap190);

            MapClass newMap191 = new EmperorBoomBoomsTomb(new List<Texture2D>(), game, ref player);
            maps.Add("Emperor Boom-Boom's Tomb", newMap191);

            MapClass newMap192 = new PharaohsGate(new List<Texture2D>(), game, ref player);
            maps.Add("Pharaoh's Gate", newMap192);

            MapClass newMap193 = new FalseRoom(new List<Texture2D>(), game, ref player);
            maps.Add("False Room", newMap193);

            MapClass newMap194 = new FlowerSanctuary(new List<Texture2D>(), game, ref player);
            maps.Add("Flower Sanctuary", newMap194);

            MapClass newMap195 = new TheCliffOfIle(new List<Texture2D>(), game, ref player);
            maps.Add("The Cliff of Ile", newMap195);

            MapClass newMap196 = new PitOfLongFalls(new List<Texture2D>(), game, ref player);
            maps.Add("The Pit of Long Falls", newMap196);

            MapClass newMap197 = new PharaohsRoad(new List<Texture2D>(), game, ref player);
            maps.Add("Pharaoh's Road", newMap197);

            MapClass newMap198 = new PharaohsTrap(new List<Texture2D>(), game, ref player);
            maps.Add("Pharaoh's Trap", newMap198);

            MapClass newMap199 = new HiddenPassage(new List<Texture2D>(), game, ref player);
            maps.Add("Hidden Passage", newMap199);

            MapClass newMap200 = new PyramidChute(new List<Texture2D>(), game, ref player);
            maps.Add("Pyramid Chute", newMap200);

            MapClass newMap201 = new AncientAltar(new List<Texture2D>(), game, ref player);
            maps.Add("Ancient Altar", newMap201);

            MapClass newMap202 = new EasternChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Eastern Chamber", newMap202);

            MapClass newMap203 = new CenterOfThePyramid(new List<Texture2D>(), game, ref player);
            maps.Add("Center of the Pyramid", newMap203);

            MapClass newMap204 = new ScribesCrevice(new List<Texture2D>(), game, ref player);
            maps.Add("The Scribe's Room", newMap204);

            MapClass newMap205 = new UndergroundTunnelI(new List<Texture2D>(), game, ref player);
            maps.Add("Underground Tunnel I", newMap205);

            MapClass newMap206 = new UndergroundTunnelII(new List<Texture2D>(), game, ref player);
            maps.Add("Underground Tunnel II", newMap206);

            MapClass newMap207 = new ThePit(new List<Texture2D>(), game, ref player);
            maps.Add("The Pit", newMap207);

            MapClass newMap208 = new BasementEntrance(new List<Texture2D>(), game, ref player);
            maps.Add("Basement Entrance", newMap208);

            MapClass newMap209 = new DarkenedChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Darkened Chamber", newMap209);

            MapClass newMap210 = new SmallTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Small Treasure Room", newMap210);

            MapClass newMap211 = new RestingChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Resting Chamber", newMap211);

            MapClass newMap212 = new TheMoaningHallway(new List<Texture2D>(), game, ref player);
            maps.Add("The Moaning Hallway", newMap212);

            MapClass newMap213 = new HalloftheUndead(new List<Texture2D>(), game, ref player);
            maps.Add("Hall of the Undead", newMap213);

            MapClass newMap214 = new TheSummoningCrypt(new List<Texture2D>(), game, ref player);
            maps.Add("The Summoning Crypt", newMap214);

            MapClass newMap215 = new HallofTrials(new List<Texture2D>(), game, ref player);
            maps.Add("Hall of Trials", newMap215);

            MapClass newMap216 = new BurialChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Burial Chamber", newMap216);

            MapClass newMap217 = new PrisonChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Prison Chamber", newMap217);

            MapClass newMap218 = new TortureChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Torture Chamber", newMap218);

            MapClass newMap219 = new OrgranStorageRoomTwo(new List<Texture2D>(), game, ref player);
            // The three Organ Storage levels are added out of numeric order. The order of Add
            // calls does not matter for lookups, which always go by name.
            maps.Add("Organ Storage Room Two", newMap219);

            MapClass newMap220 = new OrgranStorageRoomOne(new List<Texture2D>(), game, ref player);
            maps.Add("Organ Storage Room One", newMap220);

            MapClass newMap221 = new OrgranStorageRoomThree(new List<Texture2D>(), game, ref player);
            maps.Add("Organ Storage Room Three", newMap221);

            MapClass newMap222 = new Chamber44(new List<Texture2D>(), game, ref player);
            maps.Add("Chamber 44", newMap222);

            MapClass newMap223 = new RoomOfOfferings(new List<Texture2D>(), game, ref player);
            maps.Add("Room of Offerings", newMap223);

            MapClass newMap224 = new TunnelOfCertainDeath(new List<Texture2D>(), game, ref player);
            maps.Add("Tunnel of Certain Death", newMap224);

            MapClass newMap225 = new ChamberOfCorruption(new List<Texture2D>(), game, ref player);
            maps.Add("Chamber of Corruption", newMap225);

            MapClass newMap226 = new ButterflyChamber(new List<Texture2D>(), game, ref player);
            maps.Add("Butterfly Chamber", newMap226);

            MapClass newMap227 = new ServantsTunnel(new List<Texture2D>(), game, ref player);
            maps.Add("Servant's Tunnel", newMap227);

            MapClass newMap228 = new CountRogersLair(new List<Texture2D>(), game, ref player);
            maps.Add("Count Roger's Lair", newMap228);

            MapClass newMap229 = new LairOfTheAsp(new List<Texture2D>(), game, ref player);
            maps.Add("Lair of the Asp", newMap229);

            MapClass newMap230 = new ForestOfEntsRift(new List<Texture2D>(), game, ref player);
            maps.Add("Forest of Ents - Rift", newMap230);

            MapClass newMap231 = new TallTaleTerrace(new List<Texture2D>(), game, ref player);
            maps.Add("Tall Tale Terrace", newMap231);

            MapClass newMap232 = new ClassroomInABottle(new List<Texture2D>(), game, ref player);
            maps.Add("Classroom in a Bottle", newMap232);

            MapClass newMap233 = new TheSea(new List<Texture2D>(), game, ref player);
            maps.Add("The Sea", newMap233);

            MapClass newMap234 = new EbenezersMansion(new List<Texture2D>(), game, ref player);
            maps.Add("Ebenezer's Mansion", newMap234);

            MapClass newMap235 = new WesternCorridor(new List<Texture2D>(), game, ref player);
            maps.Add("Western Corridor", newMap235);

            MapClass newMap236 = new ScroogesBedroom(new List<Texture2D>(), game, ref player);
            maps.Add("Scrooge's Bedroom", newMap236);

            MapClass newMap237 = new LivingArea(new List<Texture2D>(), game, ref player);
            maps.Add("Living Area", newMap237);

            MapClass newMap238 = new CentralCorridor(new List<Texture2D>(), game, ref player);
            maps.Add("Central Corridor", newMap238);

            MapClass newMap239 = new UnusedBedroom(new List<Texture2D>(), game, ref player);
            maps.Add("Unused Bedroom", newMap239);

            MapClass newMap240 = new WalkInSafe(new List<Texture2D>(), game, ref player);
            maps.Add("Walk In Safe", newMap240);

            MapClass newMap241 = new TheGrandCorridor(new List<Texture2D>(), game, ref player);
            maps.Add("The Grand Corridor", newMap241);

            MapClass newMap242 = new UnderTheMansion(new List<Texture2D>(), game, ref player);
            maps.Add("Under the Mansion", newMap242);

            MapClass newMap243 = new AbandonedSafeRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Abandoned Safe Room", newMap243);

            MapClass newMap244 = new TheHauntedBallroom(new List<Texture2D>(), game, ref player);
            maps.Add("The Haunted Ballroom", newMap244);

            MapClass newMap245 = new HauntedBedroom(new List<Texture2D>(), game, ref player);
            maps.Add("Haunted Bedroom", newMap245);

            MapClass newMap246 = new EasternCorridor(new List<Texture2D>(), game, ref player);
            maps.Add("Eastern Corridor", newMap246);

            MapClass newMap247 = new OutsideTheCastle(new List<Texture2D>(), game, ref player);
            maps.Add("Outside the Castle", newMap247);

            MapClass newMap248 = new FrankensteinsCastle(new List<Texture2D>(), game, ref player);
            maps.Add("Frankenstein's Castle", newMap248);

            MapClass newMap249 = new Room2(new List<Texture2D>(), game, ref player);
            maps.Add("Room 2", newMap249);

            MapClass newMap250 = new ExperimentalWing(new List<Texture2D>(), game, ref player);
            // "Room 3" is built from ExperimentalWing, while the neighbouring keys "Room 2", "Room
            // 4" and "Room 5" use classes named after their rooms.
            maps.Add("Room 3", newMap250);

            MapClass newMap251 = new Room4(new List<Texture2D>(), game, ref player);
            maps.Add("Room 4", newMap251);

            MapClass newMap252 = new Room5(new List<Texture2D>(), game, ref player);
            maps.Add("Room 5", newMap252);

            MapClass newMap253 = new IgorsRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Igor's Quarters", newMap253);

            MapClass newMap254 = new FrankensteinsLab(new List<Texture2D>(), game, ref player);
            maps.Add("Frankenstein's Lab", newMap254);

            MapClass newMap255 = new TheTower(new List<Texture2D>(), game, ref player);
            maps.Add("The Tower", newMap255);

            MapClass newMap256 = new LivingQuarters(new List<Texture2D>(), game, ref player);
            maps.Add("Living Quarters", newMap256);

            MapClass newMap257 = new TheCellar(new List<Texture2D>(), game, ref player);
            maps.Add("The Cellar", newMap257);

            MapClass newMap258 = new FrankensteinSkillRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Frankenstein Skill Room", newMap258);

            MapClass newMap259 = new FrankensteinTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Frankenstein Treasure Room", newMap259);

            MapClass newMap260 = new SmallRoomOne(new List<Texture2D>(), game, ref player);
            maps.Add("Small Room One", newMap260);

            MapClass newMap261 = new NonDescriptHallOne(new List<Texture2D>(), game, ref player);
            maps.Add("Nondescript Hallway One", newMap261);

            MapClass newMap262 = new TrollHall(new List<Texture2D>(), game, ref player);
            maps.Add("Troll Hall", newMap262);

            MapClass newMap263 = new SmallRoomTwo(new List<Texture2D>(), game, ref player);
            maps.Add("Small Room Two", newMap263);

            MapClass newMap264 = new TrollHallTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Troll Hall Treasure Room", newMap264);

            MapClass newMap265 = new HallwayTreasureRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Hallway Treasure Room", newMap265);

            MapClass newMap266 = new NonDescriptHallTwo(new List<Texture2D>(), game, ref player);
            maps.Add("Nondescript Hallway Two", newMap266);

            MapClass newMap267 = new GauntletMapOne(new List<Texture2D>(), game, ref player);
            maps.Add("Gauntlet Map One", newMap267);

            MapClass newMap268 = new GauntletMapTwo(new List<Texture2D>(), game, ref player);
            maps.Add("Gauntlet Map Two", newMap268);

            MapClass newMap269 = new GauntletMapThree(new List<Texture2D>(), game, ref player);
            maps.Add("Gauntlet Map Three", newMap269);

            MapClass newMap270 = new GauntletMapFour(new List<Texture2D>(), game, ref player);
            maps.Add("Gauntlet Map Four", newMap270);

            MapClass newMap271 = new GauntletEnd(new List<Texture2D>(), game, ref player);
            maps.Add("Gauntlet End", newMap271);

            MapClass newMap272 = new TheTowerTear(new List<Texture2D>(), game, ref player);
            maps.Add("The Tower - Rift", newMap272);

            MapClass newMap273 = new TheChapel(new List<Texture2D>(), game, ref player);
            maps.Add("The Chapel", newMap273);

            MapClass newMap274 = new AxisOfLiterature(new List<Texture2D>(), game, ref player);
            maps.Add("Axis of Literature", newMap274);

            MapClass newMap276 = new RogersSewer(new List<Texture2D>(), game, ref player);
            maps.Add("Roger's Sewer", newMap276);

            MapClass newMap277 = new MonicasRoom(new List<Texture2D>(), game, ref player);
            maps.Add("Monica's Room", newMap277);

            MapClass newMap278 = new Limbo(new List<Texture2D>(), game, ref player);
            maps.Add("Limbo", newMap278);

            MapClass newMap279 = new Greed(new List<Texture2D>(), game, ref player);
            maps.Add("Greed", newMap279);

            MapClass newMap280 = new Treachery(new List<Texture2D>(), game, ref player);
            maps.Add("Treachery", newMap280);

            MapClass newMap280a = new HallOfTheReplaced(new List<Texture2D>(), game, ref player);
            // A local variable suffix such as the "a" in newMap280a is never used beyond this
            // line; each level lives on only through its entry in maps.
            maps.Add("Hall of the Replaced", newMap280a);

            MapClass newMap281 = new OutsideInfernoAxis(new List<Texture2D>(), game, ref player);
            maps.Add("Outside Inferno Axis", newMap281);

            MapClass newMap282 = new AxisOfLiterature2(new List<Texture2D>(), game, ref player);
            maps.Add("Axis of Literature 2", newMap282);

            MapClass newMap283 = new AxisOfMusicalRealityBeta(new List<Texture2D>(), game, ref player);
            // This key and "adVancEd cOmpuTeR SciEnCE bEta" must be spelled and capitalised
            // exactly as written wherever they are looked up. The dictionary compares strings
            // case-sensitively, and saved progress is matched by this exact string.
            maps.Add("Ytivitaerc fo Sxia", newMap283);

            MapClass newMap284 = new AxisLairOfTheAsp(new List<Texture2D>(), game, ref player);
            maps.Add("Axis Lair of the Asp", newMap284);

            MapClass newMap286 = new EndlessDesertBeta(new List<Texture2D>(), game, ref player);
            maps.Add("Endless Desert Beta", newMap286);

            MapClass newMap287 = new AdvancedComputerScienceBeta(new List<Texture2D>(), game, ref player);
            maps.Add("adVancEd cOmpuTeR SciEnCE bEta", newMap287);

            MapClass newMap288 = new TheParty(new List<Texture2D>(), game, ref player);
            maps.Add("The Party", newMap288);

            MapClass newMap289 = new OutsideTheParty(new List<Texture2D>(), game, ref player);
            maps.Add("Outside the Party", newMap289);

            MapClass newMap290 = new BehindTheParty(new List<Texture2D>(), game, ref player);
            maps.Add("Behind the Party", newMap290);

            MapClass newMap291 = new TheGoats(new List<Texture2D>(), game, ref player);
            maps.Add("The Goats", newMap291);

            MapClass newMap292 = new ChelseasPool(new List<Texture2D>(), game, ref player);
            maps.Add("Chelsea's Pool", newMap292);

            MapClass newMap293 = new TreeHouse(new List<Texture2D>(), game, ref player);
            maps.Add("Tree House", newMap293);

            MapClass newMap294 = new ChelseasField(new List<Texture2D>(), game, ref player);
            maps.Add("Chelsea's Field", newMap294);

            MapClass newMap295 = new SpookyField(new List<Texture2D>(), game, ref player);
            maps.Add("Spooky Field", newMap295);

            MapClass newMap296 = new AnotherSpookyField(new List<Texture2D>(), game, ref player);
            maps.Add("Another Spooky Field", newMap296);

            MapClass newMap297 = new InBetweenField(new List<Texture2D>(), game, ref player);
            maps.Add("InBetween Field", newMap297);

            MapClass newMap298 = new OldShed(new List<Texture2D>(), game, ref player);
            // Old Shed is the last level added before door linking runs on every level. A level
            // added after that linking loop would never have its destination portals set.
            maps.Add("Old Shed", newMap298);

            //now all maps need to have their destination portals set

            foreach (KeyValuePair<string, MapClass> entry in maps)
                entry.Value.SetDestinationPortals();
        }
		
        #endregion

        #region Saving/LoadingData

        /// <summary>
        /// Seeds saved progress for a fresh slot from every live level's current state.
        /// AddNewMapDataToList uses Dictionary.Add, so calling this when allMapData already holds
        /// any of these names throws ArgumentException. With maps still empty it does nothing.
        /// </summary>
        public void PopulateSaveDataOnNewSaveSlot()
        {
            foreach (KeyValuePair<string, MapClass> entry in maps)
            {
                // The dictionary key, not the level's MapName, becomes the saved level name here.
                AddNewMapDataToList(entry.Value, entry.Key);
            }
        }

        /// <summary>
        /// Creates one MapData for the level and fills each of its object tables from the level's
        /// own dictionaries. For every object, its uniqueID (or id for door locks) is first
        /// overwritten with its dictionary key, and then an entry is added under that same string.
        /// Each saved entry's key therefore equals its stored id, which LoadMapData later checks.
        /// Adding a level name that allMapData already holds throws ArgumentException.
        /// </summary>
        public void AddNewMapDataToList(MapClass currentMap, string currentMapName)
        {
            allMapData.Add(currentMapName, new MapData(true));
            allMapData[currentMapName].mapName = currentMapName;
            // Discovered is copied here, so a level found before the slot was seeded starts its
            // saved progress already marked as discovered.
            allMapData[currentMapName].discoveredMap = currentMap.Discovered;

            //first we'll need to add all the new chests
            foreach (KeyValuePair<string, TreasureChest> chest in currentMap.TreasureChests)
            {
                // The key is stamped onto the chest before its entry is built, so the live chest
                // and its saved entry carry the same id from now on.
                chest.Value.uniqueID = chest.Key;
                allMapData[currentMapName].chestData.Add(chest.Value.uniqueID, new ChestWrapper(chest.Value.uniqueID, chest.Value.Opened));
            }

            foreach (KeyValuePair<string, StoryItem> storyI in currentMap.StoryItems)
            {
                storyI.Value.uniqueID = storyI.Key;
                allMapData[currentMapName].storyItemData.Add(storyI.Value.uniqueID, new StoryItemWrapper(storyI.Value.uniqueID, storyI.Value.PickedUp));
            }

            foreach (KeyValuePair<string, Switch> switchU in currentMap.Switches)
            {
                switchU.Value.uniqueID = switchU.Key;
                allMapData[currentMapName].switchData.Add(switchU.Value.uniqueID, new SwitchWrapper(switchU.Value.uniqueID, switchU.Value.Active));
            }

            foreach (KeyValuePair<string, Collectible> item in currentMap.Collectibles)
            {
                item.Value.uniqueID = item.Key;
                // Collectibles save three flags: picked up, able to be picked up, and visible
                // while unable to be picked up. LoadMapData restores all three onto the same
                // fields.
                allMapData[currentMapName].collectibleData.Add(item.Value.uniqueID, new CollectibleWrapper(item.Value.uniqueID, item.Value.PickedUp, item.Value.AbleToPickUp, item.Value.unableToPickUpButVisible));
            }

            foreach (KeyValuePair<string, MapQuestSign> mapquests in currentMap.MapQuestSigns)
            {
                mapquests.Value.uniqueID = mapquests.Key;
                // Quest signs save completion, whether rewards were given, and the task collection
                // as the sign holds it at this moment.
                allMapData[currentMapName].mapQuestData.Add(mapquests.Value.uniqueID, new MapQuestWrapper(mapquests.Value.uniqueID, mapquests.Value.CompletedQuest, mapquests.Value.GivenRewards, mapquests.Value.mapQuestTasks));
            }

            foreach (KeyValuePair<string, MapHazard> hazard in currentMap.mapHazards)
            {
                hazard.Value.uniqueID = hazard.Key;
                // Hazards save their current Timer value as well as Active. LoadMapData restores
                // both, so the hazard's timing carries over into the next load.
                allMapData[currentMapName].mapHazardData.Add(hazard.Value.uniqueID, new HazardWrapper(hazard.Value.uniqueID, hazard.Value.Timer, hazard.Value.Active));
            }

            foreach (KeyValuePair<string, InteractiveObject> interactive in currentMap.InteractiveObjects)
            {
                // destroyed stays false for every object that is not a Barrel. For a Barrel it
                // takes previouslyDestroyed; unlike UpdateMapDataInWrapper, seeding does not
                // consult the barrel's Finished flag.
                bool destroyed = false;
                interactive.Value.uniqueID = interactive.Key;

                if (interactive.Value is Barrel)
                {
                    destroyed = (interactive.Value as Barrel).previouslyDestroyed;
                }

                allMapData[currentMapName].interactiveObjectData.Add(interactive.Value.uniqueID, new InteractiveWrapper(interactive.Value.uniqueID, interactive.Value.State, interactive.Value.Finished, interactive.Value.Health, interactive.Value.IsHidden, destroyed));
            }

            foreach (KeyValuePair<string, StudentLocker> locker in currentMap.Lockers)
            {
                locker.Value.uniqueID = locker.Key;
                // Lockers save only whether their contents were taken.
                allMapData[currentMapName].studentLockerData.Add(locker.Value.uniqueID, new StudentLockerWrapper(locker.Value.uniqueID, locker.Value.TakenContents));
            }

            foreach (KeyValuePair<string, DoorLock> doorLock in currentMap.doorLocks)
            {
                doorLock.Value.id = doorLock.Key;
                // Door locks are stored as the DoorLock object itself, not as a wrapper. DoorLock
                // must be a class for its id to be assigned through the dictionary value. The
                // saved entry and the live lock are therefore one shared object, and later changes
                // to the lock appear in allMapData without another copy.
                allMapData[currentMapName].doorLocks.Add(doorLock.Value.id, doorLock.Value);
            }
        }

        /// <summary>
        /// Brings every level's saved entry up to date, then packs all entries into a new
        /// AllMapDataWrapper stored in game.schoolZoneWrapper; nothing is written to disk here.
        /// Levels are matched by MapName here but by dictionary key in
        /// PopulateSaveDataOnNewSaveSlot, and LoadMapData finds levels by the saved name. A level's
        /// MapName must therefore equal its key for its progress to be restored.
        /// </summary>
        public void UpdateMapDataInWrapper()//this can be called at game save. It will update the mapdata for all the maps.
        {
            foreach (KeyValuePair<string, MapClass> entry in maps)
            {
                // A level with no saved entry yet, such as one added to maps after the slot was
                // seeded, falls to the else branch and is seeded from its current state.
                if (allMapData.ContainsKey(entry.Value.MapName))
                {
                    allMapData[entry.Value.MapName].discoveredMap = entry.Value.Discovered;
                    // Each object is written with the indexer, which adds a missing key and
                    // overwrites an existing one, so objects added to a level since the last save
                    // are recorded too. Entries are never removed here, so a saved id whose object
                    // no longer exists stays in the data.
                    foreach (KeyValuePair<string, TreasureChest> chests in entry.Value.TreasureChests)
                    {
                        // uniqueID is filled from the key only when it is null. The saved entry is
                        // keyed and tagged with the dictionary key either way, which keeps the
                        // key-equals-id rule that LoadMapData checks.
                        if (chests.Value.uniqueID == null)
                            chests.Value.uniqueID = chests.Key;

                        // A new wrapper replaces the previous one on every save; old wrappers are
                        // not edited in place.
                        allMapData[entry.Value.MapName].chestData[chests.Key] = new ChestWrapper(chests.Key, chests.Value.Opened);
                    }

                    foreach (KeyValuePair<string, StoryItem> storyI in entry.Value.StoryItems)
                    {
                        if (storyI.Value.uniqueID == null)
                            storyI.Value.uniqueID = storyI.Key;

                        allMapData[entry.Value.MapName].storyItemData[storyI.Key] = new StoryItemWrapper(storyI.Key, storyI.Value.PickedUp);
                    }

                    foreach (KeyValuePair<string, Switch> switchz in entry.Value.Switches)
                    {
                        if (switchz.Value.uniqueID == null)
                            switchz.Value.uniqueID = switchz.Key;

                        allMapData[entry.Value.MapName].switchData[switchz.Key] = new SwitchWrapper(switchz.Key, switchz.Value.Active);
                    }

                    foreach (KeyValuePair<string, Collectible> collectibles in entry.Value.Collectibles)
                    {
                        if (collectibles.Value.uniqueID == null)
                            collectibles.Value.uniqueID = collectibles.Key;

                        allMapData[entry.Value.MapName].collectibleData[collectibles.Key] = 
                            new CollectibleWrapper(collectibles.Key, collectibles.Value.PickedUp, collectibles.Value.AbleToPickUp, collectibles.Value.unableToPickUpButVisible);
                    }

                    foreach (KeyValuePair<string, MapQuestSign> mapquests in entry.Value.MapQuestSigns)
                    {
                        if (mapquests.Value.uniqueID == null)
                            mapquests.Value.uniqueID = mapquests.Key;

                        allMapData[entry.Value.MapName].mapQuestData[mapquests.Key] = 
                            new MapQuestWrapper(mapquests.Key, mapquests.Value.CompletedQuest, mapquests.Value.GivenRewards, mapquests.Value.mapQuestTasks);
                    }

                    foreach (KeyValuePair<string, MapHazard> hazard in entry.Value.mapHazards)
                    {
                        if (hazard.Value.uniqueID == null)
                            hazard.Value.uniqueID = hazard.Key;

                        allMapData[entry.Value.MapName].mapHazardData[hazard.Key] = new HazardWrapper(hazard.Key, hazard.Value.Timer, hazard.Value.Active);
                    }

                    foreach (KeyValuePair<string, InteractiveObject> interactive in entry.Value.InteractiveObjects)
                    {
                        bool destroyed = false;

                        if (interactive.Value.uniqueID == null)
                            interactive.Value.uniqueID = interactive.Key;

                        // For a barrel, destroyed becomes true if it is Finished now; otherwise it
                        // keeps the earlier previouslyDestroyed flag. For example, a barrel broken
                        // in this session saves true. On the next load that true goes into
                        // previouslyDestroyed, and since Finished is never restored for barrels,
                        // later saves still write true through the else branch.
                        if (interactive.Value is Barrel)
                        {
                            if (interactive.Value.Finished)
                                destroyed = true;
                            else
                                destroyed = (interactive.Value as Barrel).previouslyDestroyed;
                        }

                        // State, Finished, Health and IsHidden are saved for every interactive
                        // object, barrels included, although LoadMapData restores only State and
                        // IsHidden for a barrel.
                        allMapData[entry.Value.MapName].interactiveObjectData[interactive.Key] = new InteractiveWrapper(interactive.Key, interactive.Value.State, interactive.Value.Finished, interactive.Value.Health, interactive.Value.IsHidden, destroyed);
                    }

                    foreach (KeyValuePair<string, StudentLocker> locker in entry.Value.Lockers)
                    {
                        if (locker.Value.uniqueID == null)
                            locker.Value.uniqueID = locker.Key;

                        allMapData[entry.Value.MapName].studentLockerData[locker.Key] = new StudentLockerWrapper(locker.Key, locker.Value.TakenContents);
                    }

                    foreach (KeyValuePair<string, DoorLock> doorLock in entry.Value.doorLocks)
                    {
                        if (doorLock.Value.id == null)
                            doorLock.Value.id = doorLock.Key;

                        // The live DoorLock object itself is stored again, so the saved entry and
                        // the lock go back to being the same object.
                        allMapData[entry.Value.MapName].doorLocks[doorLock.Key] = doorLock.Value;
                    }
                }
                // if the map data doesn't exist, add it
                else
                    AddNewMapDataToList(entry.Value, entry.Value.MapName);
            }

            //Now we need to take the allMapData Dictionary and convert it to a list.

            AllMapDataWrapper tempWrapper = new AllMapDataWrapper(true);

            // ToList takes a snapshot of the values. Each MapData is converted to its wrapper form
            // in the order the dictionary enumerates allMapData.
            foreach (MapData data in allMapData.Values.ToList())
            {
                tempWrapper.allMapData.Add(data.ConvertToMapDataWrapper());
            }

            // Assigning replaces the game's previous wrapper object. A caller still holding the
            // old reference does not see this save.
            game.schoolZoneWrapper = tempWrapper;
        }

        /// <summary>
        /// Virtual, so a derived manager can replace what runs before levels are built. Here it
        /// only asks the game to reset its enemy sprite list.
        /// </summary>
        public virtual void LoadEnemyData()
        {
            game.ResetEnemySpriteList();
        }

        /// <summary>
        /// Throws a plain Exception when a saved entry's key and its stored id differ. The
        /// comparison is by string value, so two nulls count as matching. The save methods above
        /// always key entries by the same string they store as the id. The exception is thrown
        /// before that entry's state is applied, but entries handled earlier in the same load stay
        /// applied.
        /// </summary>
        public void CheckIfKeyAndIDMatch(string key, string id)
        {
            if (key != id)
                throw new Exception("Something went wrong with saving or loading. The uniqueID doesn't match the dictionary key!");
        }

        /// <summary>
        /// Rebuilds allMapData from a loaded wrapper and copies each level's saved state onto the
        /// live level with the same name. Saved levels with no key in maps are skipped, and so are
        /// saved objects whose id is not in the level's dictionary. Live objects with no saved
        /// entry keep whatever state they already had. CreateMaps must have run first, because only
        /// existing levels receive state.
        /// </summary>
        public void LoadMapData(AllMapDataWrapper loadedMapDataWrapper)//called at the beginning of the level
        {
            List<MapData> tempList = new List<MapData>();

            //first need to convert the list into a dictionary
            foreach (MapDataWrapper wrapper in loadedMapDataWrapper.allMapData)
            {
                // Each wrapper is turned back into a MapData, and the loops below read its tables.
                tempList.Add(new MapData(wrapper));
            }
            // ToDictionary throws if two wrappers share a level name or a name is null. The result
            // replaces allMapData entirely and drops entries for levels missing from this save;
            // UpdateMapDataInWrapper seeds those levels again at the next save.
            allMapData = tempList.ToDictionary(x => x.mapName, x => x);

            // Walks the wrapper list by index only to get each level name; the state itself is
            // read back from the rebuilt allMapData.
            for (int i = 0; i < loadedMapDataWrapper.allMapData.Count; i++)
            {
                string mapName = loadedMapDataWrapper.allMapData[i].mapName;
                // A saved name that is no longer a key in maps is ignored. Its progress stays in
                // allMapData but is applied to no level.
                if (maps.ContainsKey(mapName))
                {
                    // Discovered is restored for every saved level that still exists in maps.
                    maps[mapName].Discovered = allMapData[mapName].discoveredMap;

                    // ElementAt(i2) reads the i2-th entry in the table's enumeration order. The id
                    // comes from the stored value, and the live chest is looked up by that id.
                    for (int i2 = 0; i2 < allMapData[mapName].chestData.Count; i2++)
                    {
                        string id = allMapData[mapName].chestData.ElementAt(i2).Value.id;
                        if (maps[mapName].TreasureChests.ContainsKey(id))
                        {
                            // uniqueID is set before the key check, so the chest carries the id
                            // even if the check below throws.
                            maps[mapName].TreasureChests[id].uniqueID = id;
                            CheckIfKeyAndIDMatch(allMapData[mapName].chestData.ElementAt(i2).Key, allMapData[mapName].chestData.ElementAt(i2).Value.id);
                            maps[mapName].TreasureChests[id].Opened = allMapData[mapName].chestData[id].isOpened;

                            // An opened chest is also marked Empty with its pop-up finished, so it
                            // loads already emptied. An unopened chest keeps whatever Empty and
                            // popUpFinised values it was built with.
                            if (maps[mapName].TreasureChests[id].Opened == true)
                            {
                                maps[mapName].TreasureChests[id].Empty = true;
                                maps[mapName].TreasureChests[id].popUpFinised = true;
                            }
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].storyItemData.Count; i2++)
                    {
                        string id = allMapData[mapName].storyItemData.ElementAt(i2).Value.id;
                        if (maps[mapName].StoryItems.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].storyItemData.ElementAt(i2).Key, allMapData[mapName].storyItemData.ElementAt(i2).Value.id);
                            // Only PickedUp is restored for story items.
                            maps[mapName].StoryItems[id].PickedUp = allMapData[mapName].storyItemData[id].pickedUp;
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].switchData.Count; i2++)
                    {
                        string id = allMapData[mapName].switchData.ElementAt(i2).Value.id;
                        if (maps[mapName].Switches.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].switchData.ElementAt(i2).Key, allMapData[mapName].switchData.ElementAt(i2).Value.id);
                            maps[mapName].Switches[id].Active = allMapData[mapName].switchData[id].active;
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].collectibleData.Count; i2++)
                    {
                        string id = allMapData[mapName].collectibleData.ElementAt(i2).Value.id;
                        if (maps[mapName].Collectibles.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].collectibleData.ElementAt(i2).Key, allMapData[mapName].collectibleData.ElementAt(i2).Value.id);
                            // All three collectible flags written by the save methods are restored
                            // here, each onto the field it was read from.
                            maps[mapName].Collectibles[id].PickedUp = allMapData[mapName].collectibleData[id].pickedUp;
                            maps[mapName].Collectibles[id].AbleToPickUp = allMapData[mapName].collectibleData[id].ableToBePickedUp;
                            maps[mapName].Collectibles[id].unableToPickUpButVisible = allMapData[mapName].collectibleData[id].unableToPickUpButVisible;
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].mapQuestData.Count; i2++)
                    {
                        string id = allMapData[mapName].mapQuestData.ElementAt(i2).Value.id;
                        if (maps[mapName].MapQuestSigns.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].mapQuestData.ElementAt(i2).Key, allMapData[mapName].mapQuestData.ElementAt(i2).Value.id);
                            maps[mapName].MapQuestSigns[id].CompletedQuest = allMapData[mapName].mapQuestData[id].completed;
                            maps[mapName].MapQuestSigns[id].GivenRewards = allMapData[mapName].mapQuestData[id].rewardsTaken;
                            // The saved task collection replaces the sign's own mapQuestTasks.
                            maps[mapName].MapQuestSigns[id].mapQuestTasks = allMapData[mapName].mapQuestData[id].mapQuestTasks;
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].mapHazardData.Count; i2++)
                    {
                        string id = allMapData[mapName].mapHazardData.ElementAt(i2).Value.id;
                        if (maps[mapName].mapHazards.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].mapHazardData.ElementAt(i2).Key, allMapData[mapName].mapHazardData.ElementAt(i2).Value.id);
                            maps[mapName].mapHazards[id].Active = allMapData[mapName].mapHazardData[id].active;
                            // Timer is restored along with Active, so the hazard continues from
                            // its saved time.
                            maps[mapName].mapHazards[id].Timer = allMapData[mapName].mapHazardData[id].timer;
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].interactiveObjectData.Count; i2++)
                    {
                        string id = allMapData[mapName].interactiveObjectData.ElementAt(i2).Value.id;

                        // Interactive objects, lockers and door locks follow the same steps as the
                        // tables above: find the live object by the saved id, verify the key, then
                        // copy fields.
                        if (maps[mapName].InteractiveObjects.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].interactiveObjectData.ElementAt(i2).Key, allMapData[mapName].interactiveObjectData.ElementAt(i2).Value.id);

                            // Barrels restore only IsHidden, State and previouslyDestroyed; their
                            // Finished and Health stay as the barrel was built, and
                            // previouslyDestroyed carries whether it was broken before. Every
                            // other interactive object restores State, Finished, Health and
                            // IsHidden.
                            if (maps[mapName].InteractiveObjects[id] is Barrel)
                            {
                                maps[mapName].InteractiveObjects[id].IsHidden = allMapData[mapName].interactiveObjectData[id].hidden;
                                maps[mapName].InteractiveObjects[id].State = allMapData[mapName].interactiveObjectData[id].state;
                                (maps[mapName].InteractiveObjects[id] as Barrel).previouslyDestroyed = allMapData[mapName].interactiveObjectData[id].previouslyDestroyed;
                            }

                            else
                            {
                                maps[mapName].InteractiveObjects[id].State = allMapData[mapName].interactiveObjectData[id].state;
                                maps[mapName].InteractiveObjects[id].Finished = allMapData[mapName].interactiveObjectData[id].finished;
                                maps[mapName].InteractiveObjects[id].Health = allMapData[mapName].interactiveObjectData[id].health;
                                maps[mapName].InteractiveObjects[id].IsHidden = allMapData[mapName].interactiveObjectData[id].hidden;
                            }
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].studentLockerData.Count; i2++)
                    {
                        string id = allMapData[mapName].studentLockerData.ElementAt(i2).Value.id;

                        if (maps[mapName].Lockers.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].studentLockerData.ElementAt(i2).Key, allMapData[mapName].studentLockerData.ElementAt(i2).Value.id);
                            // TakenContents is set before UpdateContentsOnLoad is called, so that
                            // call sees the restored flag. Calling it first would leave the locker
                            // working from its built-in state.
                            maps[mapName].Lockers[id].TakenContents = allMapData[mapName].studentLockerData[id].takenContents;
                            maps[mapName].Lockers[id].UpdateContentsOnLoad();
                        }
                    }

                    for (int i2 = 0; i2 < allMapData[mapName].doorLocks.Count; i2++)
                    {
                        // Saved door locks come from the rebuilt MapData, not from the live level.
                        // The live DoorLock stays in the level, and allMapData keeps the lock
                        // objects it was loaded with until the next save stores the live ones
                        // again.
                        string id = allMapData[mapName].doorLocks.ElementAt(i2).Value.id;

                        if (maps[mapName].doorLocks.ContainsKey(id))
                        {
                            CheckIfKeyAndIDMatch(allMapData[mapName].doorLocks.ElementAt(i2).Key, allMapData[mapName].doorLocks.ElementAt(i2).Value.id);
                            // Only the item name needed to unlock is copied across; every other
                            // field of the live lock keeps its built value.
                            maps[mapName].doorLocks[id].itemNameToUnlock = allMapData[mapName].doorLocks[id].itemNameToUnlock;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
