/*
 * The game itself: loads the shared fonts, textures and keyed texture tables, creates the player,
 * camera, maps, chapters, managers and menus, and runs one frame at a time on a 1280x720 virtual
 * canvas that Camera.StaticTransform scales to the window. Without a current chapter it runs the
 * main menu; with one it runs the chapter, and Escape or Start pauses it. ResetGameAndGoToMain only
 * marks a reset, which the next Update carries out by rebuilding every per-game object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Game1 : Game
    {
        public static Game1 g;

        public const int SCREENWIDTH = 1280;
        public const int SCREENHEIGHT = 720;
        public static Vector2 virtualResolution = new Vector2(SCREENWIDTH, SCREENHEIGHT);

        GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        public Viewport defaultViewport, previousViewport;

        public static Effect currentGameEffect;
        public static Effect currentMenuEffect;
        public static Effect grayscale;

        public static Random randomNumberGen;

        public KeyboardState current, previousKeys;
        public static bool gamePadConnected;
        public static bool spokeThisFrame;
        public static GameTime gameTimeDataWithoutPause;
        public static bool theaterMode;

        #region Fonts
        public static SpriteFont CalibriBold_Small, CalibriBold_Medium, CalibriItalics_Medium;
        public static SpriteFont TWCondensedExtraBold_Small, TWCondensedExtraBold_Medium, TWCondensedExtraBold_Large, TWCondensedExtraBold_ExtraLarge;
        public static SpriteFont MoireBold_Medium, hammeltFont, ddFont_Medium, ddRoundNumFont, scoreboardFont, arial;
        public static SpriteFont dialogueFont, dialogueFontBold, dialogueFontItalic;
        public SpriteFont Font;
        #endregion

        #region Textures
        /// <summary>
        /// A 1x1 white pixel. It doubles as the "nothing loaded" texture that code swaps in and
        /// compares against.
        /// </summary>
        public static Texture2D whiteFilter;
        public static Color backgroundBlack = Color.Black;
        public static Texture2D textbookRay, switchTexture, notificationTextures, emptyBox, healthDrop, jumpPoofSprite, projectileTextures, studentLockerTex;
        public static Texture2D ppBar, ppBox, unlockedNewSkillsTexture, unlockedChallengeTexture, smallMoneyIcon, lowHealthTint, enterButton, timerBox, selectArrow;
        public static Texture2D journalUpdatedIcon, bioFoundIcon, bioFoundIconEnemy, keySkillToggle, interactingWithOthersIcon;
        public static Texture2D storyQuestIconHUD, sideQuestIconHUD, storyQuestCompletedIconHUD, sideQuestCompletedIconHUD, questSelectedIconHUD, questCompletedIconHUD;
        public static Texture2D treasureChestSheet, treasureChestFlash, treasureChestBox, petRatSprite;
        Texture2D playerSheet;

        // Every key callers read must exist; maps and scenes swap real textures in and put
        // whiteFilter back.
        public static Dictionary<string, Texture2D> interactiveObjects;
        public static Dictionary<string, Texture2D> storyItemIcons;
        public static Dictionary<string, Texture2D> storyItems;
        public static Dictionary<string, Texture2D> skillAnimations;
        public static Dictionary<string, Texture2D> equipmentTextures;
        public static Dictionary<string, FaceSet> npcFaces;
        public static Dictionary<string, int> npcHeightFromRecTop;
        public static Dictionary<string, Texture2D> consoleButtons;
        public static Dictionary<string, Texture2D> largeHUDIcons;
        public static Dictionary<string, Texture2D> socialRankUpTexture;
        public static Dictionary<string, Texture2D> platformTextures;
        public Dictionary<string, Texture2D> EquipmentTextures { get { return equipmentTextures; } }
        public Dictionary<string, Texture2D> NPCSprites;
        public Dictionary<string, Texture2D> EnemySpriteSheets;
        public Dictionary<string, Texture2D> skillImpactEffects;
        public Dictionary<string, Texture2D> fireTextures;
        public Dictionary<string, Texture2D> mapHazards;
        public Dictionary<string, Texture2D> MapHazards { get { return mapHazards; } }
        public Dictionary<string, Equipment> AllEquipment;

        /// <summary>
        /// Every NPC name and NPC key the game uses. Each gets a face set with a "Normal"
        /// placeholder and a head-line offset, since both tables are read by name.
        /// </summary>
        static readonly string[] npcNames =
        {
            "Abby", "Agent Brova", "Alan", "Albert Einstein", "Amelia Earhart", "Announcement", "Art Merchant",
            "Babe Ruth", "Balto", "Beethoven", "Brawley the Blacksmith", "Bride of Frankenstein", "Captain Cascioli",
            "Chained Pharaoh Guard", "Charles Babbage", "Chef Flex", "Chelsea", "Claire", "Claire Voyant", "Cleopatra",
            "Collect-O-Matic", "Count Roger", "Deaf Beethoven", "Death", "Demon Alan", "Demon Paul", "Demon Tim",
            "Detective Alan", "Disgruntled Citizens", "Don Pecker", "Dr. Dominique Jean Larrey", "Dr. Frankenstein",
            "Dr. Watson", "Drew", "Ebenezer Scrooge", "Einstein", "Eli Bavarius", "Fake Alan", "Fake Balto", "Fake Paul",
            "Flower", "Flower God", "French Soldier", "French Specialist", "French Spy", "Gabe Speercy", "Genghis",
            "Hologram", "I-73", "I-73 JR", "Igor", "Isaac Newton", "Jacob Marley", "Jarod Khan", "Jason", "Jason Mysterio",
            "Journal Enthusiast", "Journal Enthusiast Quest Giver", "JP", "Julius", "Julius Caesar", "Karin",
            "Keeper of the Quests", "Ken", "Ken Speercy", "King Hasbended", "Lennie", "Literature Guardian", "Marie Curie",
            "Messenger Boy", "Mikrov", "Mr. Robatto", "Music Teacher", "Mustachioed Portal Repair Specialist", "Napoleon",
            "Nikola Tesla", "Octopaul", "Omar the Elf", "Party Alan", "Party Michelle", "Party Paul", "Pastor Goblin",
            "Paul", "Percy von Lugsworth", "Pharaoh Guard", "Pharaoh Guard 1", "Pharaoh Guard 2", "Pharaoh Guard 3",
            "Pierre Curie", "Popularity Shaman", "Portal Repair Instructor", "Portal Repair Junior One",
            "Portal Repair Junior Two", "Portal Repair Specialist", "Poseidon's Daughter", "Principal Hangerman",
            "Private Brian", "Rogue H.A.M. M.E.L.T", "Saving Instructor", "Science TA", "Scrooge", "Sherlock Holmes",
            "Shiv the Elf", "Skill Sorceress", "Steve", "Steve Pantski", "Suspicious Salesman", "The Gardener",
            "The Goblin King", "The Janitor", "The Magister of Maps", "The Princess", "The Trenchcoat Kid",
            "Theater Custodian", "Theater Manager", "Tim", "Time Knight", "Time Knight's Scribe", "Trenchcoat Door Man",
            "Trenchcoat Employee", "Trenchcoat Quest Holder", "TrenchcoatCrony", "TrenchcoatCronyVents",
            "Vienna Receptionist", "Weapons Master", "Wicked Witch"
        };
        #endregion

        #region States
        public enum ChapterState
        {
            prologue = 0,
            chapterOne,
            chapterTwo,
            chapterThree,
            chapterFour,
            chapterFive = 5,
            p1_finishChapterQuest = chapterTwo
        }
        public ChapterState chapterState;

        public enum DemoState { none, DEMO, igf }
        public DemoState demoState;

        bool resetPending;
        #endregion

        #region Chapters, players and managers
        public Prologue Prologue;
        public ChapterOne ChapterOne;
        public ChapterTwo ChapterTwo;
        public ChapterThree ChapterThree;
        public ChapterFour ChapterFour;
        public ChapterFive ChapterFive;
        /// <summary>
        /// Static mirror of CurrentChapter for the skills.
        /// </summary>
        public static Chapter currentChapter;
        Chapter chapter;
        /// <summary>
        /// Null while the main menu runs.
        /// </summary>
        public Chapter CurrentChapter
        {
            get { return chapter; }
            set
            {
                chapter = value;
                currentChapter = value;
            }
        }

        public Player Player;
        public Player Player2;
        public bool coOpMode;
        Player2MyGamePad player2GamePad;

        public static Camera camera;
        public Camera Camera { get { return camera; } set { camera = value; } }
        public Vector2 portalSize;

        public static MapManager mapManager;
        public static DeathScreen deathScreen;
        public static DarylHoldingSomethingMenu darylHoldingSomethingScreen;

        public SideQuestManager SideQuestManager;
        public SkillManager SkillManager;
        public DescriptionBoxManager DescriptionBoxManager;
        public SaveLoadManager SaveLoadManager;
        public YourLocker YourLocker;
        public DarylsNotebook Notebook;
        public BetaBossManager betaBossManager;
        public DDChallengeManager dwarvesDruidsChallengeManager;
        public DwarvesDruidsMenu dwarvesDruidsMenu;
        public CraftingMenu craftingMenu;
        public PhotoManager photoManager;
        public OptionsMenu optionsMenu;
        public MainMenu mainMenu;
        public Cursor cursor;
        PauseMenu pauseMenu;
        HUD hud;
        AchievementManager achievementManager;

        public Dictionary<string, Quest> AllQuests;
        /// <summary>
        /// Every accepted quest, side quests included.
        /// </summary>
        public List<Quest> CurrentQuests;
        public List<Quest> CurrentSideQuests;
        public List<StolenItem> stolenItems;
        public SaveLoadManager.SaveGame saveData;
        public AllMapDataWrapper schoolZoneWrapper;
        #endregion

        public Game1()
        {
            g = this;
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = SCREENWIDTH;
            graphics.PreferredBackBufferHeight = SCREENHEIGHT;
            Content.RootDirectory = "Content";
            IsFixedTimeStep = true;

            randomNumberGen = new Random();
            gameTimeDataWithoutPause = new GameTime();

            interactiveObjects = new Dictionary<string, Texture2D>();
            storyItemIcons = new Dictionary<string, Texture2D>();
            storyItems = new Dictionary<string, Texture2D>();
            skillAnimations = new Dictionary<string, Texture2D>();
            equipmentTextures = new Dictionary<string, Texture2D>();
            npcFaces = new Dictionary<string, FaceSet>();
            npcHeightFromRecTop = new Dictionary<string, int>();
            consoleButtons = new Dictionary<string, Texture2D>();
            largeHUDIcons = new Dictionary<string, Texture2D>();
            socialRankUpTexture = new Dictionary<string, Texture2D>();
            platformTextures = new Dictionary<string, Texture2D>();
            NPCSprites = new Dictionary<string, Texture2D>();
            EnemySpriteSheets = new Dictionary<string, Texture2D>();
            skillImpactEffects = new Dictionary<string, Texture2D>();
            fireTextures = new Dictionary<string, Texture2D>();
            mapHazards = new Dictionary<string, Texture2D>();
            AllEquipment = new Dictionary<string, Equipment>();

            AllQuests = new Dictionary<string, Quest>();
            CurrentQuests = new List<Quest>();
            CurrentSideQuests = new List<Quest>();
            stolenItems = new List<StolenItem>();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            whiteFilter = new Texture2D(GraphicsDevice, 1, 1);
            whiteFilter.SetData(new[] { Color.White });
            defaultViewport = GraphicsDevice.Viewport;
            previousViewport = defaultViewport;

            // Controls measures its labels with the fonts, so they come first.
            LoadFonts();
            Controls.InitializeControls();

            LoadTextures();
            Equipment.LoadEquipmentTextures(Content);
            portalSize = new Vector2(100, 200);
            // A demo build is made with -p:DemoState=DEMO or igf (CynoNix.csproj).
#if DEMO
            demoState = DemoState.DEMO;
#elif IGF
            demoState = DemoState.igf;
#else
            demoState = DemoState.none;
#endif
            if (demoState == DemoState.DEMO)
                EmailManager.Intialize();

            Sound.InitSound();

            darylHoldingSomethingScreen = new DarylHoldingSomethingMenu(this);
            deathScreen = new DeathScreen(this);
            DescriptionBoxManager = new DescriptionBoxManager(this);
            AllEquipment = Equipment.CreateAllEquipment();

            Camera = new Camera();
            cursor = new Cursor(this);
            player2GamePad = new Player2MyGamePad();

            CreateGameObjects();

            dwarvesDruidsMenu = new DwarvesDruidsMenu();
            optionsMenu = new OptionsMenu(this);

            SteamManager.Initialize();
            achievementManager = new AchievementManager();
            achievementManager.Initialize(this);

            SaveLoadManager = new SaveLoadManager(this);
            saveData = new SaveLoadManager.SaveGame();

            mainMenu = new MainMenu(this);
        }

        void LoadFonts()
        {
            CalibriBold_Small = Content.Load<SpriteFont>("Fonts\\CalibriBold_Small");
            CalibriBold_Medium = Content.Load<SpriteFont>("Fonts\\CalibriBold_Medium");
            CalibriItalics_Medium = Content.Load<SpriteFont>("Fonts\\CalibriItalics_Medium");
            TWCondensedExtraBold_Small = Content.Load<SpriteFont>("Fonts\\TWCondensedExtraBold_Small");
            TWCondensedExtraBold_Medium = Content.Load<SpriteFont>("Fonts\\TWCondensedExtraBold_Medium");
            TWCondensedExtraBold_Large = Content.Load<SpriteFont>("Fonts\\TWCondensedExtraBold_Large");
            TWCondensedExtraBold_ExtraLarge = Content.Load<SpriteFont>("Fonts\\TWCondensedExtraBold_ExtraLarge");
            MoireBold_Medium = Content.Load<SpriteFont>("Fonts\\MoireBold_Medium");
            hammeltFont = Content.Load<SpriteFont>("Fonts\\hammeltFont");
            ddFont_Medium = Content.Load<SpriteFont>("Fonts\\ddFont_Medium");
            ddRoundNumFont = Content.Load<SpriteFont>("Fonts\\ddRoundNumFont");
            scoreboardFont = Content.Load<SpriteFont>("Fonts\\scoreboardFont");
            arial = Content.Load<SpriteFont>("Fonts\\arial");
            dialogueFont = Content.Load<SpriteFont>("Fonts\\dialogueFont");
            dialogueFontBold = Content.Load<SpriteFont>("Fonts\\dialogueFontBold");
            dialogueFontItalic = Content.Load<SpriteFont>("Fonts\\dialogueFontItalic");
            Font = Content.Load<SpriteFont>("Fonts\\Font");
        }

        /// <summary>
        /// Everything map constructors read (interactive objects, story items, switches, platforms)
        /// is loaded here, before CreateMaps.
        /// </summary>
        void LoadTextures()
        {
            textbookRay = Content.Load<Texture2D>("SpriteSheets\\textbookRay");
            switchTexture = Content.Load<Texture2D>("InteractiveObjects\\Switch");
            notificationTextures = Content.Load<Texture2D>("HUD\\notificationTextures");
            emptyBox = Content.Load<Texture2D>("HUD\\emptyBox");
            healthDrop = Content.Load<Texture2D>("SpriteSheets\\healthDrop");
            jumpPoofSprite = Content.Load<Texture2D>("SpriteSheets\\jumpPoof");
            projectileTextures = Content.Load<Texture2D>("SpriteSheets\\projectiles");
            studentLockerTex = Content.Load<Texture2D>("InteractiveObjects\\Student Locker");
            ppBar = Content.Load<Texture2D>("HUD\\ppBar");
            ppBox = Content.Load<Texture2D>("HUD\\ppBox");
            unlockedNewSkillsTexture = Content.Load<Texture2D>("HUD\\unlockedNewSkills");
            unlockedChallengeTexture = Content.Load<Texture2D>("HUD\\unlockedChallenge");
            smallMoneyIcon = Content.Load<Texture2D>("HUD\\smallMoneyIcon");
            lowHealthTint = Content.Load<Texture2D>("HUD\\lowHealthTint");
            enterButton = Content.Load<Texture2D>("HUD\\enterButton");
            timerBox = Content.Load<Texture2D>("HUD\\timerBox");
            selectArrow = Content.Load<Texture2D>("HUD\\selectArrow");
            journalUpdatedIcon = Content.Load<Texture2D>("HUD\\journalUpdatedIcon");
            bioFoundIcon = Content.Load<Texture2D>("HUD\\bioFoundIcon");
            bioFoundIconEnemy = Content.Load<Texture2D>("HUD\\bioFoundIconEnemy");
            keySkillToggle = Content.Load<Texture2D>("HUD\\keySkillToggle");
            interactingWithOthersIcon = Content.Load<Texture2D>("HUD\\interactingWithOthersIcon");
            storyQuestIconHUD = Content.Load<Texture2D>("HUD\\storyQuestIcon");
            sideQuestIconHUD = Content.Load<Texture2D>("HUD\\sideQuestIcon");
            storyQuestCompletedIconHUD = Content.Load<Texture2D>("HUD\\storyQuestCompletedIcon");
            sideQuestCompletedIconHUD = Content.Load<Texture2D>("HUD\\sideQuestCompletedIcon");
            questSelectedIconHUD = Content.Load<Texture2D>("HUD\\questSelectedIcon");
            questCompletedIconHUD = Content.Load<Texture2D>("HUD\\questCompletedIcon");
            playerSheet = Content.Load<Texture2D>("SpriteSheets\\DarylSheet");

            // Loaded by the maps and menus that use them.
            treasureChestSheet = whiteFilter;
            treasureChestFlash = whiteFilter;
            treasureChestBox = whiteFilter;
            petRatSprite = whiteFilter;

            interactiveObjects.Add("Barrel", Content.Load<Texture2D>("InteractiveObjects\\Barrel"));
            interactiveObjects.Add("History Flag", Content.Load<Texture2D>("InteractiveObjects\\History Flag"));
            interactiveObjects.Add("Pyramid Fire", Content.Load<Texture2D>("InteractiveObjects\\Pyramid Fire"));
            interactiveObjects.Add("Frankenstein Fire", Content.Load<Texture2D>("InteractiveObjects\\Frankenstein Fire"));
            interactiveObjects.Add("Proximity Gate", Content.Load<Texture2D>("InteractiveObjects\\Proximity Gate"));
            interactiveObjects.Add("Note Stand", Content.Load<Texture2D>("InteractiveObjects\\Note Stand"));
            interactiveObjects.Add("Newspaper", Content.Load<Texture2D>("InteractiveObjects\\Newspaper"));
            interactiveObjects.Add("Manager Bust", Content.Load<Texture2D>("InteractiveObjects\\Manager Bust"));
            interactiveObjects.Add("Falling Rocks", Content.Load<Texture2D>("InteractiveObjects\\Falling Rocks"));
            interactiveObjects.Add("Dead Bot", Content.Load<Texture2D>("InteractiveObjects\\Dead Bot"));
            interactiveObjects.Add("Ghost Light", whiteFilter);
            interactiveObjects.Add("ExplodingFlower", whiteFilter);
            interactiveObjects.Add("Callyn Rock", whiteFilter);

            storyItemIcons.Add("Boss Key", Content.Load<Texture2D>("StoryItemIcons\\Boss Key"));
            storyItemIcons.Add("Break Room Key", Content.Load<Texture2D>("StoryItemIcons\\Break Room Key"));
            storyItemIcons.Add("Button Key", Content.Load<Texture2D>("StoryItemIcons\\Button Key"));
            storyItemIcons.Add("Casserole", Content.Load<Texture2D>("StoryItemIcons\\Casserole"));
            storyItemIcons.Add("Castle Key", Content.Load<Texture2D>("StoryItemIcons\\Castle Key"));
            storyItemIcons.Add("Cellar Key", Content.Load<Texture2D>("StoryItemIcons\\Cellar Key"));
            storyItemIcons.Add("Chest", Content.Load<Texture2D>("StoryItemIcons\\Chest"));
            storyItemIcons.Add("Coal", Content.Load<Texture2D>("StoryItemIcons\\Coal"));
            storyItemIcons.Add("Dead Rabbit", Content.Load<Texture2D>("StoryItemIcons\\Dead Rabbit"));
            storyItemIcons.Add("Demon Skeleton", Content.Load<Texture2D>("StoryItemIcons\\Demon Skeleton"));
            storyItemIcons.Add("Elevator Battery", Content.Load<Texture2D>("StoryItemIcons\\Elevator Battery"));
            storyItemIcons.Add("Elevator Key", Content.Load<Texture2D>("StoryItemIcons\\Elevator Key"));
            storyItemIcons.Add("Flarby", Content.Load<Texture2D>("StoryItemIcons\\Flarby"));
            storyItemIcons.Add("Glockenspiel Key", Content.Load<Texture2D>("StoryItemIcons\\Glockenspiel Key"));
            storyItemIcons.Add("Library Card", Content.Load<Texture2D>("StoryItemIcons\\Library Card"));
            storyItemIcons.Add("Love Potion", Content.Load<Texture2D>("StoryItemIcons\\Love Potion"));
            storyItemIcons.Add("Map Quest", Content.Load<Texture2D>("StoryItemIcons\\Map Quest"));
            storyItemIcons.Add("Mummy Pie", Content.Load<Texture2D>("StoryItemIcons\\Mummy Pie"));
            storyItemIcons.Add("Old Battery", Content.Load<Texture2D>("StoryItemIcons\\Old Battery"));
            storyItemIcons.Add("Photograph", Content.Load<Texture2D>("StoryItemIcons\\Photograph"));
            storyItemIcons.Add("Piece of Paper", Content.Load<Texture2D>("StoryItemIcons\\Piece of Paper"));
            storyItemIcons.Add("Rogue bot", Content.Load<Texture2D>("StoryItemIcons\\Rogue bot"));
            storyItemIcons.Add("Silver Key", Content.Load<Texture2D>("StoryItemIcons\\Silver Key"));
            storyItemIcons.Add("Stone Scale", Content.Load<Texture2D>("StoryItemIcons\\Stone Scale"));
            storyItemIcons.Add("Textbook", Content.Load<Texture2D>("StoryItemIcons\\Textbook"));
            storyItemIcons.Add("The Runner-Up Ring", Content.Load<Texture2D>("StoryItemIcons\\The Runner-Up Ring"));
            storyItemIcons.Add("Time Knight Talisman", Content.Load<Texture2D>("StoryItemIcons\\Time Knight Talisman"));
            storyItemIcons.Add("Glockenspiel Talisman", Content.Load<Texture2D>("StoryItemIcons\\Glockenspiel Talisman"));
            storyItemIcons.Add("Asp Talisman", Content.Load<Texture2D>("StoryItemIcons\\Asp Talisman"));
            storyItemIcons.Add("Antivirus Talisman", Content.Load<Texture2D>("StoryItemIcons\\Antivirus Talisman"));
            storyItemIcons.Add("Tower Key", Content.Load<Texture2D>("StoryItemIcons\\Tower Key"));
            storyItemIcons.Add("Dandelion", Content.Load<Texture2D>("StoryItemIcons\\Dandelion"));
            storyItemIcons.Add("Demon Dandelion", Content.Load<Texture2D>("StoryItemIcons\\Demon Dandelion"));
            storyItemIcons.Add("Antivirus Reward Key", Content.Load<Texture2D>("StoryItemIcons\\Antivirus Reward Key"));
            storyItemIcons.Add("Asp Reward Key", Content.Load<Texture2D>("StoryItemIcons\\Asp Reward Key"));
            storyItemIcons.Add("Beer", Content.Load<Texture2D>("StoryItemIcons\\Beer"));
            storyItemIcons.Add("Carrot on a Stick", Content.Load<Texture2D>("StoryItemIcons\\Carrot on a Stick"));
            storyItemIcons.Add("Change of Clothes", Content.Load<Texture2D>("StoryItemIcons\\Change of Clothes"));
            storyItemIcons.Add("City Key", Content.Load<Texture2D>("StoryItemIcons\\City Key"));
            storyItemIcons.Add("Dart Gun", Content.Load<Texture2D>("StoryItemIcons\\Dart Gun"));
            storyItemIcons.Add("Ear Trumpet", Content.Load<Texture2D>("StoryItemIcons\\Ear Trumpet"));
            storyItemIcons.Add("Extreme Heat Protector", Content.Load<Texture2D>("StoryItemIcons\\Extreme Heat Protector"));
            storyItemIcons.Add("Famed Xylophone Mallets", Content.Load<Texture2D>("StoryItemIcons\\Famed Xylophone Mallets"));
            storyItemIcons.Add("Garden Key", Content.Load<Texture2D>("StoryItemIcons\\Garden Key"));
            storyItemIcons.Add("Glitched Key", Content.Load<Texture2D>("StoryItemIcons\\Glitched Key"));
            storyItemIcons.Add("Glockenspiel Reward Key", Content.Load<Texture2D>("StoryItemIcons\\Glockenspiel Reward Key"));
            storyItemIcons.Add("Inferno Beer", Content.Load<Texture2D>("StoryItemIcons\\Inferno Beer"));
            storyItemIcons.Add("Jarred Pancreas", Content.Load<Texture2D>("StoryItemIcons\\Jarred Pancreas"));
            storyItemIcons.Add("Key Ring", Content.Load<Texture2D>("StoryItemIcons\\Key Ring"));
            storyItemIcons.Add("Key of Armanhand", Content.Load<Texture2D>("StoryItemIcons\\Key of Armanhand"));
            storyItemIcons.Add("Manager's Key", Content.Load<Texture2D>("StoryItemIcons\\Manager's Key"));
            storyItemIcons.Add("Matches & Gasoline", Content.Load<Texture2D>("StoryItemIcons\\Matches & Gasoline"));
            storyItemIcons.Add("Party Invitation", Content.Load<Texture2D>("StoryItemIcons\\Party Invitation"));
            storyItemIcons.Add("Punkin the Bunny", Content.Load<Texture2D>("StoryItemIcons\\Punkin the Bunny"));
            storyItemIcons.Add("Replacement Key", Content.Load<Texture2D>("StoryItemIcons\\Replacement Key"));
            storyItemIcons.Add("Scissors", Content.Load<Texture2D>("StoryItemIcons\\Scissors"));
            storyItemIcons.Add("Scribe's Key", Content.Load<Texture2D>("StoryItemIcons\\Scribe's Key"));
            storyItemIcons.Add("Sick-ass Antlers", Content.Load<Texture2D>("StoryItemIcons\\Sick-ass Antlers"));
            storyItemIcons.Add("Steel Fangs", Content.Load<Texture2D>("StoryItemIcons\\Steel Fangs"));
            storyItemIcons.Add("Study Key", Content.Load<Texture2D>("StoryItemIcons\\Study Key"));
            storyItemIcons.Add("Super Fluid Conductor", Content.Load<Texture2D>("StoryItemIcons\\Super Fluid Conductor"));
            storyItemIcons.Add("The Package", Content.Load<Texture2D>("StoryItemIcons\\The Package"));
            storyItemIcons.Add("Time Knight Reward Key", Content.Load<Texture2D>("StoryItemIcons\\Time Knight Reward Key"));
            storyItemIcons.Add("Time Travel Orb", Content.Load<Texture2D>("StoryItemIcons\\Time Travel Orb"));
            storyItemIcons.Add("Top Secret Business Plans", Content.Load<Texture2D>("StoryItemIcons\\Top Secret Business Plans"));
            storyItemIcons.Add("Vacuum Motor", Content.Load<Texture2D>("StoryItemIcons\\Vacuum Motor"));
            storyItemIcons.Add("Vent Key", Content.Load<Texture2D>("StoryItemIcons\\Vent Key"));
            storyItemIcons.Add("Weasel Cage Key", Content.Load<Texture2D>("StoryItemIcons\\Weasel Cage Key"));
            // Handed over by scenes and quests without a class of their own.
            storyItemIcons.Add("Book Spray", Content.Load<Texture2D>("StoryItemIcons\\Book Spray"));
            storyItemIcons.Add("Business Check", Content.Load<Texture2D>("StoryItemIcons\\Business Check"));
            storyItemIcons.Add("Dead Weasel", Content.Load<Texture2D>("StoryItemIcons\\Dead Weasel"));
            storyItemIcons.Add("Lab Keycard", Content.Load<Texture2D>("StoryItemIcons\\Lab Keycard"));
            storyItemIcons.Add("Legal Papers", Content.Load<Texture2D>("StoryItemIcons\\Legal Papers"));
            storyItemIcons.Add("Metric Ton of Hydrogen", Content.Load<Texture2D>("StoryItemIcons\\Metric Ton of Hydrogen"));
            storyItemIcons.Add("Potassium Overdrive Refractor", Content.Load<Texture2D>("StoryItemIcons\\Potassium Overdrive Refractor"));
            storyItemIcons.Add("Spaceship", Content.Load<Texture2D>("StoryItemIcons\\Spaceship"));
            storyItemIcons.Add("The Jarod Stone", Content.Load<Texture2D>("StoryItemIcons\\The Jarod Stone"));
            storyItemIcons.Add("Tin Can Telephone + Batteries", Content.Load<Texture2D>("StoryItemIcons\\Tin Can Telephone + Batteries"));
            storyItemIcons.Add("Walkie-Talkie", Content.Load<Texture2D>("StoryItemIcons\\Walkie-Talkie"));
            storyItemIcons.Add("Warehouse Key", Content.Load<Texture2D>("StoryItemIcons\\Warehouse Key"));
            storyItemIcons.Add("Wrench", Content.Load<Texture2D>("StoryItemIcons\\Wrench"));

            storyItems.Add("Boss Key", Content.Load<Texture2D>("StoryItems\\Boss Key"));
            storyItems.Add("Break Room Key", Content.Load<Texture2D>("StoryItems\\Break Room Key"));
            storyItems.Add("Button Key", Content.Load<Texture2D>("StoryItems\\Button Key"));
            storyItems.Add("Carrot on a Stick", Content.Load<Texture2D>("StoryItems\\Carrot on a Stick"));
            storyItems.Add("Castle Key", Content.Load<Texture2D>("StoryItems\\Castle Key"));
            storyItems.Add("Cellar Key", Content.Load<Texture2D>("StoryItems\\Cellar Key"));
            storyItems.Add("Coal", Content.Load<Texture2D>("StoryItems\\Coal"));
            storyItems.Add("Elevator Key", Content.Load<Texture2D>("StoryItems\\Elevator Key"));
            storyItems.Add("Flarby", Content.Load<Texture2D>("StoryItems\\Flarby"));
            storyItems.Add("Glockenspiel Key", Content.Load<Texture2D>("StoryItems\\Glockenspiel Key"));
            storyItems.Add("Gold Key", Content.Load<Texture2D>("StoryItems\\Gold Key"));
            storyItems.Add("Library Card", Content.Load<Texture2D>("StoryItems\\Library Card"));
            storyItems.Add("Photograph", Content.Load<Texture2D>("StoryItems\\Photograph"));
            storyItems.Add("Stone Scale", Content.Load<Texture2D>("StoryItems\\Stone Scale"));
            storyItems.Add("Textbook", Content.Load<Texture2D>("Collectibles\\Textbook"));
            storyItems.Add("Double Jump", Content.Load<Texture2D>("Collectibles\\Double Jump"));
            storyItems.Add("The Runner-Up Ring", Content.Load<Texture2D>("StoryItems\\The Runner-Up Ring"));
            storyItems.Add("Dandelion", Content.Load<Texture2D>("StoryItems\\Dandelion"));
            storyItems.Add("Demon Dandelion", Content.Load<Texture2D>("StoryItems\\Demon Dandelion"));
            storyItems.Add("Beer", Content.Load<Texture2D>("StoryItems\\Beer"));
            storyItems.Add("Ear Trumpet", Content.Load<Texture2D>("StoryItems\\Ear Trumpet"));
            storyItems.Add("Inferno Beer", Content.Load<Texture2D>("StoryItems\\Inferno Beer"));
            storyItems.Add("Key Ring", Content.Load<Texture2D>("StoryItems\\Key Ring"));

            NPCSprites.Add("Abby", Content.Load<Texture2D>("NPC\\Abby"));
            NPCSprites.Add("Alan", Content.Load<Texture2D>("NPC\\Alan"));
            NPCSprites.Add("Babe Ruth", Content.Load<Texture2D>("NPC\\Babe Ruth"));
            NPCSprites.Add("Beethoven", Content.Load<Texture2D>("NPC\\Beethoven"));
            NPCSprites.Add("Captain Cascioli", Content.Load<Texture2D>("NPC\\Captain Cascioli"));
            NPCSprites.Add("Chained Pharaoh Guard", Content.Load<Texture2D>("NPC\\Chained Pharaoh Guard"));
            NPCSprites.Add("Claire Voyant", Content.Load<Texture2D>("NPC\\Claire Voyant"));
            NPCSprites.Add("Cleopatra", Content.Load<Texture2D>("NPC\\Cleopatra"));
            NPCSprites.Add("Demon Alan", Content.Load<Texture2D>("NPC\\Demon Alan"));
            NPCSprites.Add("Demon Paul", Content.Load<Texture2D>("NPC\\Demon Paul"));
            NPCSprites.Add("Demon Tim", Content.Load<Texture2D>("NPC\\Demon Tim"));
            NPCSprites.Add("Don Pecker", Content.Load<Texture2D>("NPC\\Don Pecker"));
            NPCSprites.Add("Ebenezer Scrooge", Content.Load<Texture2D>("NPC\\Ebenezer Scrooge"));
            NPCSprites.Add("Eli Bavarius", Content.Load<Texture2D>("NPC\\Eli Bavarius"));
            NPCSprites.Add("Flower", Content.Load<Texture2D>("NPC\\Flower"));
            NPCSprites.Add("French Soldier", Content.Load<Texture2D>("NPC\\French Soldier"));
            NPCSprites.Add("Genghis", Content.Load<Texture2D>("NPC\\Genghis"));
            NPCSprites.Add("Jarod Khan", Content.Load<Texture2D>("NPC\\Jarod Khan"));
            NPCSprites.Add("Jason Mysterio", Content.Load<Texture2D>("NPC\\Jason Mysterio"));
            NPCSprites.Add("Journal Enthusiast", Content.Load<Texture2D>("NPC\\Journal Enthusiast"));
            NPCSprites.Add("Julius Caesar", Content.Load<Texture2D>("NPC\\Julius Caesar"));
            NPCSprites.Add("Ken Speercy", Content.Load<Texture2D>("NPC\\Ken Speercy"));
            NPCSprites.Add("Napoleon", Content.Load<Texture2D>("NPC\\Napoleon"));
            NPCSprites.Add("Omar the Elf", Content.Load<Texture2D>("NPC\\Omar the Elf"));
            NPCSprites.Add("Pastor Goblin", Content.Load<Texture2D>("NPC\\Pastor Goblin"));
            NPCSprites.Add("Paul", Content.Load<Texture2D>("NPC\\Paul"));
            NPCSprites.Add("Percy von Lugsworth", Content.Load<Texture2D>("NPC\\Percy von Lugsworth"));
            NPCSprites.Add("Pharaoh Guard", Content.Load<Texture2D>("NPC\\Pharaoh Guard"));
            NPCSprites.Add("Popularity Shaman", Content.Load<Texture2D>("NPC\\Popularity Shaman"));
            NPCSprites.Add("Portal Repair Specialist", Content.Load<Texture2D>("NPC\\Portal Repair Specialist"));
            NPCSprites.Add("Poseidon's Daughter", Content.Load<Texture2D>("NPC\\Poseidon's Daughter"));
            NPCSprites.Add("Principal Hangerman", Content.Load<Texture2D>("NPC\\Principal Hangerman"));
            NPCSprites.Add("Private Brian", Content.Load<Texture2D>("NPC\\Private Brian"));
            NPCSprites.Add("Rogue H.A.M. M.E.L.T", Content.Load<Texture2D>("NPC\\Rogue H.A.M. M.E.L.T"));
            NPCSprites.Add("Saving Instructor", Content.Load<Texture2D>("NPC\\Saving Instructor"));
            NPCSprites.Add("Shiv the Elf", Content.Load<Texture2D>("NPC\\Shiv the Elf"));
            NPCSprites.Add("Steve Pantski", Content.Load<Texture2D>("NPC\\Steve Pantski"));
            NPCSprites.Add("The Janitor", Content.Load<Texture2D>("NPC\\The Janitor"));
            NPCSprites.Add("The Princess", Content.Load<Texture2D>("NPC\\The Princess"));
            NPCSprites.Add("Tim", Content.Load<Texture2D>("NPC\\Tim"));
            NPCSprites.Add("Time Knight's Scribe", Content.Load<Texture2D>("NPC\\Time Knight's Scribe"));
            NPCSprites.Add("Trenchcoat Employee", Content.Load<Texture2D>("NPC\\Trenchcoat Employee"));
            NPCSprites.Add("Gabe Speercy", Content.Load<Texture2D>("NPC\\Gabe Speercy"));
            NPCSprites.Add("Brawley the Blacksmith", Content.Load<Texture2D>("NPC\\Brawley the Blacksmith"));

            foreach (string name in npcNames)
            {
                if (!NPCSprites.ContainsKey(name))
                    NPCSprites.Add(name, whiteFilter);
                FaceSet faceSet = new FaceSet();
                faceSet.faces.Add("Normal", whiteFilter);
                npcFaces.Add(name, faceSet);
                npcHeightFromRecTop.Add(name, 110);
            }
            npcHeightFromRecTop["Napoleon"] = 116;

            consoleButtons.Add("empty", Content.Load<Texture2D>("ConsoleButtons\\empty"));
            consoleButtons.Add("lt", Content.Load<Texture2D>("ConsoleButtons\\lt"));
            consoleButtons.Add("lb", Content.Load<Texture2D>("ConsoleButtons\\lb"));
            consoleButtons.Add("rt", Content.Load<Texture2D>("ConsoleButtons\\rt"));
            consoleButtons.Add("rb", Content.Load<Texture2D>("ConsoleButtons\\rb"));
            consoleButtons.Add("a", Content.Load<Texture2D>("ConsoleButtons\\a"));
            consoleButtons.Add("b", Content.Load<Texture2D>("ConsoleButtons\\b"));
            consoleButtons.Add("x", Content.Load<Texture2D>("ConsoleButtons\\x"));
            consoleButtons.Add("y", Content.Load<Texture2D>("ConsoleButtons\\y"));
            consoleButtons.Add("l3", Content.Load<Texture2D>("ConsoleButtons\\l3"));
            consoleButtons.Add("r3", Content.Load<Texture2D>("ConsoleButtons\\r3"));
            consoleButtons.Add("start", Content.Load<Texture2D>("ConsoleButtons\\start"));
            consoleButtons.Add("select", Content.Load<Texture2D>("ConsoleButtons\\select"));
            consoleButtons.Add("up", Content.Load<Texture2D>("ConsoleButtons\\up"));
            consoleButtons.Add("left", Content.Load<Texture2D>("ConsoleButtons\\left"));
            consoleButtons.Add("down", Content.Load<Texture2D>("ConsoleButtons\\down"));
            consoleButtons.Add("right", Content.Load<Texture2D>("ConsoleButtons\\right"));
            consoleButtons.Add("pad", Content.Load<Texture2D>("ConsoleButtons\\pad"));
            consoleButtons.Add("leftAnalog", Content.Load<Texture2D>("ConsoleButtons\\leftAnalog"));
            consoleButtons.Add("rightAnalog", Content.Load<Texture2D>("ConsoleButtons\\rightAnalog"));

            largeHUDIcons.Add("money", Content.Load<Texture2D>("HUD\\moneyLarge"));
            largeHUDIcons.Add("questSign", Content.Load<Texture2D>("HUD\\questSignLarge"));

            socialRankUpTexture.Add("socialRank0", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank0"));
            socialRankUpTexture.Add("socialRank1", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank1"));
            socialRankUpTexture.Add("socialRank2", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank2"));
            socialRankUpTexture.Add("socialRank3", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank3"));
            socialRankUpTexture.Add("socialRank4", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank4"));
            socialRankUpTexture.Add("socialRank5", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank5"));
            socialRankUpTexture.Add("socialRank6", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank6"));
            socialRankUpTexture.Add("socialRank7", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank7"));
            socialRankUpTexture.Add("socialRank8", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank8"));
            socialRankUpTexture.Add("socialRank9", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank9"));
            socialRankUpTexture.Add("socialRank10", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank10"));
            socialRankUpTexture.Add("socialRank11", Content.Load<Texture2D>("Notifications\\SocialRank\\socialRank11"));

            platformTextures.Add("Platform", Content.Load<Texture2D>("Maps\\platform"));

            skillImpactEffects.Add("Impact", Content.Load<Texture2D>("SpriteSheets\\SkillEffects\\Impact"));
            skillImpactEffects.Add("Slash", Content.Load<Texture2D>("SpriteSheets\\SkillEffects\\Slash"));
            skillImpactEffects.Add("Fire", Content.Load<Texture2D>("SpriteSheets\\SkillEffects\\Fire"));
            skillImpactEffects.Add("Lightning", Content.Load<Texture2D>("SpriteSheets\\SkillEffects\\Lightning"));
            skillImpactEffects.Add("LightningAlt", Content.Load<Texture2D>("SpriteSheets\\SkillEffects\\LightningAlt"));

            fireTextures.Add("fire0", Content.Load<Texture2D>("SpriteSheets\\Burn\\fire0"));
            fireTextures.Add("fire1", Content.Load<Texture2D>("SpriteSheets\\Burn\\fire1"));
            fireTextures.Add("fire2", Content.Load<Texture2D>("SpriteSheets\\Burn\\fire2"));

            // Maps and the arena load their own hazard art and put whiteFilter back.
            mapHazards.Add("Saw Blade", whiteFilter);
            mapHazards.Add("Spike Trap", whiteFilter);
            mapHazards.Add("Fire", whiteFilter);

            ResetEnemySpriteList();
        }

        /// <summary>
        /// Builds everything that holds the state of one play-through. LoadContent runs it once and
        /// a reset runs it again, so every object that caches the player is rebuilt with it.
        /// </summary>
        void CreateGameObjects()
        {
            Chapter.effectsManager = new EffectsManager(this);
            SkillManager = new SkillManager(this);

            Player = new Player1(playerSheet, Font, this);
            Player2 = new Player2(playerSheet, Font, this);
            hud = new HUD(this);

            // Map constructors read Game1.mapManager.maps, so the manager is assigned first.
            mapManager = new MapManager(this, Player);
            mapManager.CreateMaps();
            new PassiveManager(this);

            Prologue = new Prologue(this, Player, hud, cursor, Camera);
            ChapterOne = new ChapterOne(this, Player, hud, cursor, Camera);
            ChapterTwo = new ChapterTwo(this, Player, hud, cursor, Camera);
            ChapterThree = new ChapterThree(this, Player, hud, cursor, Camera);
            ChapterFour = new ChapterFour(this, Player, hud, cursor, Camera);
            ChapterFive = new ChapterFive(this, Player, hud, cursor, Camera);

            SideQuestManager = new SideQuestManager(this);
            dwarvesDruidsChallengeManager = new DDChallengeManager();
            betaBossManager = new BetaBossManager();
            craftingMenu = new CraftingMenu();
            photoManager = new PhotoManager(this);
            Notebook = new DarylsNotebook(this);
            YourLocker = new YourLocker(this);
            pauseMenu = new PauseMenu(this);
        }

        /// <summary>
        /// Creates the table again with only the shared health and boss bars; each enemy loader adds
        /// its own sheets.
        /// </summary>
        public void ResetEnemySpriteList()
        {
            EnemySpriteSheets = new Dictionary<string, Texture2D>();
            EnemySpriteSheets.Add("HealthBar", Content.Load<Texture2D>("HUD\\HealthBar"));
            EnemySpriteSheets.Add("HealthBox", Content.Load<Texture2D>("HUD\\HealthBox"));
            EnemySpriteSheets.Add("BossHealthBar", Content.Load<Texture2D>("HUD\\BossHealthBar"));
            EnemySpriteSheets.Add("BossHUD", Content.Load<Texture2D>("HUD\\BossHUD"));
            EnemySpriteSheets.Add("BossShieldBar", Content.Load<Texture2D>("HUD\\BossShieldBar"));
            EnemySpriteSheets.Add("BossShieldHUD", Content.Load<Texture2D>("HUD\\BossShieldHUD"));
            EnemySpriteSheets.Add("BossTitleBar", Content.Load<Texture2D>("HUD\\BossTitleBar"));
        }

        protected override void UnloadContent()
        {
            SteamManager.Shutdown();
        }

        protected override void Update(GameTime gameTime)
        {
            if (resetPending)
            {
                resetPending = false;
                ResetGame();
            }

            previousKeys = current;
            current = Keyboard.GetState();
            MyGamePad.UpdateGamePad();
            if (coOpMode)
            {
                player2GamePad.UpdateGamePad();
            }
            HelperMethods.UpdateHeldDirections();
            MouseManager.Update();
            gamePadConnected = MyGamePad.currentState.IsConnected;
            spokeThisFrame = false;

            achievementManager.Update();
            SteamManager.Update();

            if (CurrentChapter == null)
            {
                cursor.Update();
                mainMenu.Update();
            }
            else
            {
                UpdateChapter(gameTime);
            }

            Sound.UpdateSound();

            base.Update(gameTime);
        }

        void UpdateChapter(GameTime gameTime)
        {
            if (CurrentChapter.state == Chapter.GameState.paused)
            {
                pauseMenu.Update();
                return;
            }

            gameTimeDataWithoutPause.ElapsedGameTime = gameTime.ElapsedGameTime;
            gameTimeDataWithoutPause.TotalGameTime += gameTime.ElapsedGameTime;

            if ((CurrentChapter.state == Chapter.GameState.Game || CurrentChapter.state == Chapter.GameState.arena)
                && (HelperMethods.KeyPressed(Keys.Escape) || MyGamePad.StartPressed()))
            {
                CurrentChapter.previousState = CurrentChapter.state;
                CurrentChapter.state = Chapter.GameState.paused;
                pauseMenu.LoadContent();
                Sound.PauseAllSoundEffects();
                return;
            }

            if (!coOpMode && CurrentChapter.state == Chapter.GameState.Game)
            {
                JoinSecondPlayer();
            }

            CurrentChapter.Update();
        }

        /// <summary>
        /// Start on any gamepad but the first one joins a second player: the pad's index goes to
        /// the second player's pad, co-op turns on and Player2 stands beside the first player.
        /// </summary>
        void JoinSecondPlayer()
        {
            for (PlayerIndex i = PlayerIndex.Two; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                {
                    player2GamePad.SetPlayerIndex(i);
                    coOpMode = true;
                    ((CynoNix.Player2)Player2).StandBeside(Player);
                    return;
                }
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Viewport = defaultViewport;
            GraphicsDevice.Clear(Color.Black);

            if (CurrentChapter == null)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, currentMenuEffect, Camera.StaticTransform);
                mainMenu.Draw(spriteBatch);
                cursor.Draw(spriteBatch);
                spriteBatch.End();
            }
            else
            {
                // The chapter opens and closes its own batches.
                CurrentChapter.Draw(spriteBatch, Camera);

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, currentMenuEffect, Camera.StaticTransform);
                if (CurrentChapter.state == Chapter.GameState.paused)
                {
                    pauseMenu.Draw(spriteBatch);
                }
                cursor.Draw(spriteBatch);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Sets the current game effect's MatrixTransform to the batch matrix times the screen
        /// projection, since a custom effect replaces SpriteBatch's own vertex transform.
        /// </summary>
        public void CalculateEffectMatrix(Matrix matrix)
        {
            if (currentGameEffect == null)
                return;

            Viewport v = GraphicsDevice.Viewport;
            Matrix projection = Matrix.CreateOrthographicOffCenter(0, v.Width, v.Height, 0, 0, 1);
            currentGameEffect.Parameters["MatrixTransform"].SetValue(matrix * projection);
        }

        public void CheckAchievementUnlock(AchievementManager.Achievement achievement)
        {
            achievementManager.CheckAchievements(achievement);
        }

        /// <summary>
        /// Only marks the reset. Callers run it from Update and from Draw, some every frame, so the
        /// next Update does the work once.
        /// </summary>
        public void ResetGameAndGoToMain()
        {
            resetPending = true;
        }

        void ResetGame()
        {
            Sound.ResetSound();

            if (CurrentChapter != null && CurrentChapter.CurrentMap != null)
            {
                CurrentChapter.CurrentMap.UnloadContent();
            }
            BaseMenu.UnloadBaseContent();

            AllQuests.Clear();
            CurrentQuests.Clear();
            CurrentSideQuests.Clear();
            stolenItems.Clear();

            CreateGameObjects();

            saveData = new SaveLoadManager.SaveGame();
            chapterState = ChapterState.prologue;
            CurrentChapter = null;
            currentGameEffect = null;
            gameTimeDataWithoutPause = new GameTime();
            coOpMode = false;
            MyGamePad.ResetStates();
            Player2MyGamePad.ResetStates();
            mainMenu.ResetMenu();
        }

        /// <summary>
        /// Leaving play ends a demo run, so a demo build mails its stats first.
        /// </summary>
        public void ExitGame()
        {
            if (demoState == DemoState.DEMO && CurrentChapter != null)
                EmailManager.StartSendDemoStatsMail();
            Exit();
        }

        /// <summary>
        /// Runs after Run has thrown, so it touches no graphics.
        /// </summary>
        public void WriteErrorLog(string file, Exception ex)
        {
            File.AppendAllText(file, DateTime.Now.ToString() + Environment.NewLine + ex.ToString() + Environment.NewLine + Environment.NewLine);
            // Program rethrows next, which ends the process at once, so the mail is waited for.
            if (demoState == DemoState.DEMO)
                EmailManager.StartSendErrorMail(ex.ToString()).Join();
        }

        #region Text
        /// <summary>
        /// Draws the text eight times offset by the outline width in outlineCol, then once on top
        /// in textCol.
        /// </summary>
        public static void OutlineFont(SpriteFont font, SpriteBatch s, string text, float outline, float x, float y, Color outlineCol, Color textCol, float scale = 1)
        {
            for (int ox = -1; ox <= 1; ox++)
            {
                for (int oy = -1; oy <= 1; oy++)
                {
                    if (ox != 0 || oy != 0)
                        s.DrawString(font, text, new Vector2(x + ox * outline, y + oy * outline), outlineCol, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
            }
            s.DrawString(font, text, new Vector2(x, y), textCol, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        public static void OutlineFont(SpriteFont font, SpriteBatch s, StringBuilder text, float outline, float x, float y, Color outlineCol, Color textCol, float scale = 1)
        {
            for (int ox = -1; ox <= 1; ox++)
            {
                for (int oy = -1; oy <= 1; oy++)
                {
                    if (ox != 0 || oy != 0)
                        s.DrawString(font, text, new Vector2(x + ox * outline, y + oy * outline), outlineCol, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
            }
            s.DrawString(font, text, new Vector2(x, y), textCol, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Breaks the text into lines no wider than maxWidth at the given draw scale, splitting at
        /// spaces.
        /// </summary>
        public static string WrapText(SpriteFont font, string text, float maxWidth, float scale)
        {
            StringBuilder wrapped = new StringBuilder();
            float lineWidth = 0;
            float spaceWidth = font.MeasureString(" ").X * scale;

            foreach (string word in text.Split(' '))
            {
                float wordWidth = font.MeasureString(word).X * scale;
                if (lineWidth > 0 && lineWidth + wordWidth > maxWidth)
                {
                    wrapped.Append('\n');
                    lineWidth = 0;
                }
                else if (lineWidth > 0)
                {
                    wrapped.Append(' ');
                    lineWidth += spaceWidth;
                }
                wrapped.Append(word);
                lineWidth += wordWidth;
            }
            return wrapped.ToString();
        }
        #endregion
    }
}
