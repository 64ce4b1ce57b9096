/*
 * Runs the story logic for one chapter on top of the shared Chapter base. The constructor fills
 * chapterBooleans with one-way progress flags, registers this chapter's quests in game.AllQuests
 * and builds every cutscene object once. While state is Game, each Update frame walks a chain of
 * checks against flags, the current map, player position, held story items and NPC Talking flags.
 * When a check matches, it usually sets its flag so it fires once, writes chapterFourScenes and
 * switches state to Cutscene; SetCurrentScene then maps that enum value to the prepared scene
 * object. AddNPCs creates each NPC the first time its key is missing, and AddNPC overlays saved
 * state onto it. Draw handles locker-opening outcomes while state is BreakingLocker.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Keeps references to this chapter's NPCs, quests and cutscenes so Update can read their
    /// Talking flags, rewrite their dialogue and move them between maps as flags change.
    /// </summary>
    public class ChapterFour : Chapter
    {

        /// <summary>
        /// Created in AddNPCs. Its first conversation sets spokeWithLabCrony, and its MapName is
        /// emptied once openedThirdTear is true, which takes it off every map.
        /// </summary>
        private NPC portalRepairInstructor;

        /// <summary>
        /// Placed at x -1000 with a zero-size rectangle on "Backwards Science 105". Apart from
        /// being registered under "Trenchcoat Quest Holder", nothing here reads it.
        /// </summary>
        private NPC trenchcoatQuestHolder;
        /// <summary>
        /// paul and alan are only created after spawnedFakePaulAndAlan turns true, so both stay
        /// null until then. Update null-checks only paul before touching alan, because AddNPCs
        /// always creates the two together.
        /// </summary>
        private NPC paul;
        private NPC alan;
        private NPC scribe;

        /// <summary>
        /// Created as a DonPecker with map name "none" and is never read again in Update.
        /// </summary>
        private NPC don;

        /// <summary>
        /// Talking on demonPaul or demonAlan is the trigger for three separate scenes. demonTim is
        /// created with an empty map name.
        /// </summary>
        private NPC demonPaul;
        private NPC demonAlan;
        private NPC demonTim;

        /// <summary>
        /// The shop whose stock Update swaps for a single TimeTravelOrb once the trenchcoat quest
        /// scene has played.
        /// </summary>
        private TrenchcoatKid timeTravelShop;

        /// <summary>
        /// Four branches of the princess chain in Update read princess.Talking, and the branch
        /// order decides which conversation wins.
        /// </summary>
        private Princess princess;
        private TheJanitor janitor;

        /// <summary>
        /// Public, and carries flowerGodQuest from the moment it is created.
        /// </summary>
        public NPC flowerGod;

        private NPC abby;

        private Chelsea chelsea;

        private NPC beethoven;
        private NPC artMerchant;

        /// <summary>
        /// Null until receivedNapoleonQuest lets AddNPCs create it. Several checks in Update guard
        /// against null for that reason.
        /// </summary>
        private Julius julius;
        private NPC napoleon;

        private NPC genghis;

        private NPC privateBrian;
        private NPC frenchSoldier;

        /// <summary>
        /// All three guards are created together and are renamed to "Chained Pharaoh Guard" after
        /// removedAllFlags.
        /// </summary>
        private NPC pharaohGuardOne;
        private NPC pharaohGuardTwo;
        private NPC pharaohGuardThree;

        /// <summary>
        /// Each quest is built once in the constructor and added to game.AllQuests under its
        /// QuestName. AddNPC relies on that registry when it restores saved quests.
        /// </summary>
        public ErasingThePast erasingThePast;
        public FriendlyArson friendlyArson;
        public WheresMySpaceship wheresMySpaceship;
        public TargetHistory targetHistory;
        public OneLastShot oneLastShot;

        public FlowerGodQuest flowerGodQuest;

        public AfterlifeParty afterlifeParty;
        public DemonTimsFlowers demonTimsFlowers;

        public IntoHell intoHell;

        /// <summary>
        /// Each value has a matching case in SetCurrentScene. Update writes one of these values
        /// just before it sets state to Cutscene.
        /// </summary>
        public enum ChapterFourScenes
        {
            ChapterFourOpeningOne, CelebratingMusicDestruction, ch4GettingQuestOne, TrenchcoatTimeTravelQuest, burnLockerScene, finishedTrenchcoatQuest, cH4ScienceAxisScene, defeatingKarinScene, bombIntoPastScene, HesGoneSuper, CelebratingScienceDestruction,
            gettingCaesarQuest, caesarDying, finishingJuliusQuest, TrollBreaksFreeScene, TImeKnightPhaseTwoStarts, TimeKnightDefeated, returningWithShip, beerForCaesar, gettingDemonTimQuest, demonTimScene, ch4EndPart1, ch4EndPart2, ch4EndPart3, IGFDemoTImeKnightPhaseTwoStarts, IGFDemoTimeKnightDefeated, ReturningWithDemonFlowers
        }

        /// <summary>
        /// Every scene object is built once in the constructor and then reused whenever its enum
        /// value is chosen.
        /// </summary>
        private ChapterFourOpening ChapterFourOpeningOne;
        private CelebratingMusicDestruction celebratingMusicDestruction;
        private CH4GettingQuestOne ch4GettingQuestOne;
        private TrenchcoatTimeTravelQuest trenchcoatTimeTravelQuest;
        private BurnLockerDownScene burnLockerScene;
        private FinishedBurnLockerQuest finishedTrenchcoatQuest;
        private CH4ScienceAxisScene cH4ScienceAxisScene;
        private DefeatingKarinScene defeatingKarinScene;
        private BombIntoPastScene bombIntoPastScene;
        private HesGoneSuper HesGoneSuper;
        private CelebratingScienceDestruction CelebratingScienceDestruction;
        /// <summary>
        /// caesarDying and gettingCaesarQuest are both PhoneCallCutscene instances whose dialogue
        /// is written inline in the constructor.
        /// </summary>
        private PhoneCallCutscene caesarDying;
        private FinishingJuliusQuest finishingJuliusQuest;
        private TrollBreaksFreeScene TrollBreaksFreeScene;
        private TImeKnightPhaseTwoStarts TImeKnightPhaseTwoStarts;
        private TimeKnightDefeated TimeKnightDefeated;
        private ReturningWithShip returningWithShip;
        private BeerForCaesar beerForCaesar;
        private GettingDemonTimQuest gettingDemonTimQuest;
        private DemonTimScene demonTimScene;
        private PhoneCallCutscene gettingCaesarQuest;
        private ReturningWithDemonFlowers ReturningWithDemonFlowers;
        private CH4EndPart1 ch4EndPart1;
        private CH4EndPart2 ch4EndPart2;
        private CH4EndPart3 ch4EndPart3;
        private IGFDemoTImeKnightPhaseTwoStarts IGFDemoTImeKnightPhaseTwoStarts;
        private IGFDemoTimeKnightDefeated IGFDemoTimeKnightDefeated;
        /// <summary>
        /// Set to 60 at the moment the history machine is found missing.
        /// </summary>
        private int machineMissingTimer;
        /// <summary>
        /// Read by SetCurrentScene. Each trigger writes it together with state =
        /// GameState.Cutscene.
        /// </summary>
        public ChapterFourScenes chapterFourScenes;
        /// <summary>
        /// Picks which prompt the makingDecision block handles. Only specialistMoney has a case;
        /// none is the idle value.
        /// </summary>
        public Decisions decisions;

        /// <summary>
        /// The order here matters. Flags must exist before any Update reads them, quests must exist
        /// before AddNPCs gives flowerGodQuest to the Flower God, and quests must be in AllQuests
        /// before AddNPC looks up a saved questName. AllQuests.Add throws ArgumentException if a
        /// quest name is already registered, for example if this chapter is built twice against the
        /// same game.
        /// </summary>
        public ChapterFour(Game1 g, Player p, HUD nHud, Cursor cur, Camera cam) : base(g, p, nHud, cur, cam)
        {
            #region Dictionary
            // Every key starts false. Update, Draw and AddNPCs read flags with the indexer, which
            // throws KeyNotFoundException on a missing key, so any new flag must be added here
            // with the exact same spelling.
            chapterBooleans = new Dictionary<string, bool>();

            // Set only by Draw while a locker is being broken, and used there to unlock an
            // achievement once.
            chapterBooleans.Add("killedTim", false);
            chapterBooleans.Add("gettingQuestOnePlayed", false);
            chapterBooleans.Add("spokeWithLabCrony", false);
            chapterBooleans.Add("updatedCronyDialogue", false);
            chapterBooleans.Add("playedTrenchcoat105Scene", false);
            // Set by StartBurnLockerScene. Update needs it before talking to the shop can finish
            // the trenchcoat quest.
            chapterBooleans.Add("playedBurnLockerScene", false);
            chapterBooleans.Add("spawnedFakePaulAndAlan", false);
            chapterBooleans.Add("finishedTrenchcoatQuestScenePlayed", false);
            chapterBooleans.Add("updatedTrenchcoatStock", false);
            chapterBooleans.Add("openedSecondTear", false);
            chapterBooleans.Add("openedThirdTear", false);
            chapterBooleans.Add("enteredScienceAxisScenePlayed", false);
            chapterBooleans.Add("defeatedKarin", false);
            chapterBooleans.Add("defeatedKarinScenePlayed", false);
            chapterBooleans.Add("janitorCommentsAfterNote", false);
            chapterBooleans.Add("sentBombIntoPastScenePlayed", false);
            chapterBooleans.Add("sentBombIntoPast", false);
            // Nothing in this class reads or writes it; it is only given its starting value here.
            chapterBooleans.Add("portalActive", false);
            chapterBooleans.Add("killedMimic", false);
            chapterBooleans.Add("playedHesGoneSuper", false);
            chapterBooleans.Add("receivedHistoryMachineQuest", false);
            chapterBooleans.Add("foundMachineMissing", false);
            chapterBooleans.Add("updatedJanitorQuest", false);
            chapterBooleans.Add("unlockedGoblinDen2", false);
            chapterBooleans.Add("unlockedTrapEnemies", false);
            chapterBooleans.Add("receivedNapoleonQuest", false);
            chapterBooleans.Add("spokeWithJulius", false);
            chapterBooleans.Add("finishedJuliusQuestScenePlayed", false);
            chapterBooleans.Add("paidCapturedSpecialist", false);
            chapterBooleans.Add("freedMeleeSpecialist", false);
            chapterBooleans.Add("freedRangedSpecialist", false);
            chapterBooleans.Add("freedPrisonedSpecialist101", false);
            chapterBooleans.Add("freedPrisonedSpecialist102", false);
            chapterBooleans.Add("completedFlowerQuest", false);
            chapterBooleans.Add("destroyedWall", false);
            chapterBooleans.Add("removedAllFlags", false);
            chapterBooleans.Add("historyTVUpdate", false);
            chapterBooleans.Add("spokeWithScribe", false);
            chapterBooleans.Add("updatedScribeDialogue", false);
            chapterBooleans.Add("openedTenantGate", false);
            chapterBooleans.Add("spawnedGhostCityTrap", false);
            chapterBooleans.Add("finishedGhostCityTrap", false);
            chapterBooleans.Add("foundCymbalKey", false);
            chapterBooleans.Add("stageTrapFinished", false);
            chapterBooleans.Add("stageTrapStarted", false);
            chapterBooleans.Add("foundShip", false);
            chapterBooleans.Add("foundCactusKey", false);
            chapterBooleans.Add("defeatedCactusKing", false);
            chapterBooleans.Add("historysFloorCleared", false);
            chapterBooleans.Add("batteryPlaced", false);
            chapterBooleans.Add("trollHoleMade", false);
            chapterBooleans.Add("trollHoleCleared", false);
            chapterBooleans.Add("spawnedTimeKnight", false);
            chapterBooleans.Add("beatPhaseOne", false);
            chapterBooleans.Add("startedPhaseTwo", false);
            chapterBooleans.Add("startedPhaseThree", false);
            chapterBooleans.Add("defeatedTimeKnight", false);
            chapterBooleans.Add("chariotDestroyed", false);
            chapterBooleans.Add("beatTimeKnight", false);
            chapterBooleans.Add("givenShipToPrincess", false);
            chapterBooleans.Add("sentShipIntoPast", false);
            chapterBooleans.Add("givenHeatProtector", false);
            chapterBooleans.Add("finishedBeerQuestPlayed", false);
            chapterBooleans.Add("foundDeath", false);
            chapterBooleans.Add("greedElevatorActive", false);
            chapterBooleans.Add("metDemonFriends", false);
            // Set in Draw when the flowers go into the demon locker. It enables the demon Tim
            // scene and pins placeFlowersTimer in Update.
            chapterBooleans.Add("putFlowersInTimsLocker", false);
            chapterBooleans.Add("acceptedDemonTimQuest", false);
            chapterBooleans.Add("playedDemonTimScene", false);
            chapterBooleans.Add("groundDestroyed", false);
            chapterBooleans.Add("returnedWithDemonFlowers", false);
            chapterBooleans.Add("playedChEnd1", false);
            chapterBooleans.Add("playedChEnd2", false);
            chapterBooleans.Add("playedChEnd3", false);
            chapterBooleans.Add("closedAllDimensionalTears", false);
            chapterBooleans.Add("unlockedDarylGear", false);
            chapterBooleans.Add("chefFlexLeavesPlayed", false);
            chapterBooleans.Add("gabeLockerOpened", false);
            chapterBooleans.Add("gabeFreed", false);
            chapterBooleans.Add("allGhostLocksOpened", false);
            chapterBooleans.Add("drewDuckBillFinished", false);
            chapterBooleans.Add("rogerMovedToHistory", false);
            chapterBooleans.Add("countRogerDead", false);
            chapterBooleans.Add("finishedRogerQuest", false);
            chapterBooleans.Add("finishedLoverQuest", false);
            chapterBooleans.Add("startedDeliveryQuest", false);
            chapterBooleans.Add("deliveredOffering", false);
            chapterBooleans.Add("kingsOffering1Completed", false);
            chapterBooleans.Add("kingsOffering2Completed", false);
            chapterBooleans.Add("kingsOffering3Completed", false);
            chapterBooleans.Add("openedWeaselCage", false);
            chapterBooleans.Add("wobblesDead", false);
            chapterBooleans.Add("weaselInHistory", false);
            chapterBooleans.Add("acceptedWobblesQuest", false);
            chapterBooleans.Add("finishedWobblesQuest", false);
            chapterBooleans.Add("buriedWobbles", false);
            chapterBooleans.Add("buriedWobblesFinished", false);
            chapterBooleans.Add("gardenerLeftHistory", false);

            chapterBooleans.Add("finishedSkeletonQuest", false);
            chapterBooleans.Add("dominiqueCured", false);
            chapterBooleans.Add("hillTaken", false);
            chapterBooleans.Add("finishedTaxEvasion", false);
            chapterBooleans.Add("givenHillNotice", false);

            chapterBooleans.Add("finishedHitTrollQuest", false);
            chapterBooleans.Add("hitTrollNestSpawned", false);
            chapterBooleans.Add("hitTrollSpawned", false);
            chapterBooleans.Add("hitTrollKilled", false);

            chapterBooleans.Add("finishedCasseroleQuest", false);
            chapterBooleans.Add("givenPoisonCasserole", false);

            chapterBooleans.Add("finishedBackgroundCheckQuest", false);
            chapterBooleans.Add("givenFingerprint", false);
            chapterBooleans.Add("bovaInfoRead", false);
            chapterBooleans.Add("bovaInfoAvailable", false);
            chapterBooleans.Add("mikrovLeftHill", false);
            chapterBooleans.Add("brovaDivorced", false);

            chapterBooleans.Add("finalRiftCompleted", false);
            chapterBooleans.Add("viewedGlitchedStatue", false);

            chapterBooleans.Add("startedAcquireScene", false);
            chapterBooleans.Add("startedBurnTrenchcoatQuest", false);
            chapterBooleans.Add("started100DollarsAgainScene", false);
            chapterBooleans.Add("startedLibraryQuestScene", false);
            chapterBooleans.Add("startedNewTimQuest", false);

            chapterBooleans.Add("acceptedBurnBoothQuest", false);
            chapterBooleans.Add("burnedBooth", false);
            chapterBooleans.Add("boothTurnedToAsh", false);
            chapterBooleans.Add("finishedBurnBoothQuest", false);
            chapterBooleans.Add("finishedMoneyQuest", false);

            chapterBooleans.Add("acceptedAcquireQuest", false);
            chapterBooleans.Add("spokeToTrenchcoatAboutAcquire", false);
            chapterBooleans.Add("soldCheckToTrenchcoat", false);
            chapterBooleans.Add("finishedAcquireQuest", false);


            chapterBooleans.Add("acceptedTimQuest", false);
            chapterBooleans.Add("placedFlowersInLocker", false);
            chapterBooleans.Add("finishedTimQuest", false);

            chapterBooleans.Add("acceptedDivorceQuest", false);
            chapterBooleans.Add("spokeWithAlanOne", false);
            chapterBooleans.Add("spokeWithPaulOne", false);
            chapterBooleans.Add("spokeWithAlanTwo", false);
            chapterBooleans.Add("finishedDivorceQuest", false);
            chapterBooleans.Add("finishedLibraryQuest", false);

            chapterBooleans.Add("startedBaltoQuest", false);
            chapterBooleans.Add("finishedBaltoQuest", false);
            chapterBooleans.Add("spokeWithFakeBalto", false);
            chapterBooleans.Add("baltoQuestEndScenePlayed", false);

            chapterBooleans.Add("startedBurnLockerScene", false);
            chapterBooleans.Add("finishedBurnLockerQuest", false);
            chapterBooleans.Add("acceptedBurnLockerQuest", false);
            chapterBooleans.Add("burnedBaltosLocker", false);

            chapterBooleans.Add("startedWatson", false);
            chapterBooleans.Add("watsonSciencePortalOpened", false);
            chapterBooleans.Add("finishedWatson", false);

            chapterBooleans.Add("openedMonicaShrine", false);
            chapterBooleans.Add("foundMonicasRoom", false);
            chapterBooleans.Add("watsonDDScenePlayed", false);
            chapterBooleans.Add("readMonicasDiary", false);
            chapterBooleans.Add("foundMonicasDiary", false);
            chapterBooleans.Add("foundReplacementKey", false);
            chapterBooleans.Add("foundSherlock", false);
            chapterBooleans.Add("leftDDClub", false);

            chapterBooleans.Add("madSkillsUnlocked", false);
            #endregion

            // Every quest is constructed with the same true argument.
            erasingThePast = new ErasingThePast(true);
            friendlyArson = new FriendlyArson(true);
            wheresMySpaceship = new WheresMySpaceship(true);
            targetHistory = new TargetHistory(true);
            oneLastShot = new OneLastShot(true);
            flowerGodQuest = new FlowerGodQuest(true);
            afterlifeParty = new AfterlifeParty(true);
            demonTimsFlowers = new DemonTimsFlowers(true);
            intoHell = new IntoHell(true);

            // Quests are keyed by QuestName, which is the string saved in NPC wrappers and looked
            // up again in AddNPC.
            game.AllQuests.Add(erasingThePast.QuestName, erasingThePast);
            game.AllQuests.Add(friendlyArson.QuestName, friendlyArson);
            game.AllQuests.Add(wheresMySpaceship.QuestName, wheresMySpaceship);
            game.AllQuests.Add(targetHistory.QuestName, targetHistory);
            game.AllQuests.Add(oneLastShot.QuestName, oneLastShot);
            game.AllQuests.Add(flowerGodQuest.QuestName, flowerGodQuest);
            game.AllQuests.Add(afterlifeParty.QuestName, afterlifeParty);
            game.AllQuests.Add(demonTimsFlowers.QuestName, demonTimsFlowers);
            game.AllQuests.Add(intoHell.QuestName, intoHell);


            // Every scene shares the same game, camera and player references, so it acts on live
            // game state rather than on copies held by this chapter.
            ChapterFourOpeningOne = new ChapterFourOpening(game, game.Camera, player);
            celebratingMusicDestruction = new CelebratingMusicDestruction(game, game.Camera, player);
            ch4GettingQuestOne = new CH4GettingQuestOne(game, game.Camera, player);
            trenchcoatTimeTravelQuest = new TrenchcoatTimeTravelQuest(game, game.Camera, player);
            burnLockerScene = new BurnLockerDownScene(game, game.Camera, player);
            finishedTrenchcoatQuest = new FinishedBurnLockerQuest(game, game.Camera, player);
            cH4ScienceAxisScene = new CH4ScienceAxisScene(game, game.Camera, player);
            defeatingKarinScene = new DefeatingKarinScene(game, game.Camera, player);
            bombIntoPastScene = new BombIntoPastScene(game, game.Camera, player);
            HesGoneSuper = new HesGoneSuper(game, game.Camera, player);
            CelebratingScienceDestruction = new CelebratingScienceDestruction(game, game.Camera, player);
            finishingJuliusQuest = new FinishingJuliusQuest(game, game.Camera, player);
            TrollBreaksFreeScene = new TrollBreaksFreeScene(game, game.Camera, player);
            TImeKnightPhaseTwoStarts = new TImeKnightPhaseTwoStarts(game, game.Camera, player);
            TimeKnightDefeated = new TimeKnightDefeated(game, game.Camera, player);
            returningWithShip = new ReturningWithShip(game, game.Camera, player);
            beerForCaesar = new BeerForCaesar(game, game.Camera, player);
            gettingDemonTimQuest = new GettingDemonTimQuest(game, game.Camera, player);
            demonTimScene = new DemonTimScene(game, game.Camera, player);
            ch4EndPart1 = new CH4EndPart1(game, game.Camera, player);
            ch4EndPart2 = new CH4EndPart2(game, game.Camera, player);
            ch4EndPart3 = new CH4EndPart3(game, game.Camera, player);
            ReturningWithDemonFlowers = new ReturningWithDemonFlowers(game, game.Camera, player);
            IGFDemoTImeKnightPhaseTwoStarts = new IGFDemoTImeKnightPhaseTwoStarts(game, game.Camera, player);
            IGFDemoTimeKnightDefeated = new IGFDemoTimeKnightDefeated(game, game.Camera, player);
            // Each PhoneCallSceneDIalogue holds a list of lines, a speaker, a face name and an
            // empty last string. The scene is built without a quest; Update attaches oneLastShot
            // and napoleon with SetQuest just before playing it.
            gettingCaesarQuest = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "I have no products that need managing, monsieur."}, "Napoleon", "Depressed", ""),
                new PhoneCallSceneDIalogue(new List<string>{"Actually, Daryl wants to know if you happened to have a big uh, skull machine with blue glowing parts lyin' around anywhere."}, "The Janitor", "Hat", ""),
                new PhoneCallSceneDIalogue(new List<string>{"*sigh* I see that you have another voice talking in your head, Manager. I thought that we had something special...",
            "According to one of my fickle, backstabbing men, Time Knight dragged ze machine out of ze fort very eh... recently. As I understand it, he is now using it to magically make new lands.",
            "And... *sigh*... he is conquering ze lands as fastly as he makes them. So with that, ze Khan taking my Freedom Legion and my soldiers from me, Cleopatra dropping dead, Caesar being Caesar, and this hole, things are looking very bad for Napoleon at ze moment."}, "Napoleon", "Depressed", ""),
                new PhoneCallSceneDIalogue(new List<string>{ "Do you have a spaceship?"}, "The Princess", "Crazed", ""),
                new PhoneCallSceneDIalogue(new List<string>{"Hey there, Napoleon, don't be so down on yourself. This fight ain't over yet by a long shot. As soon as Daryl finds that Time Knight, he's gonna kick his ass."}, "The Janitor", "Hat", ""),
            new PhoneCallSceneDIalogue(new List<string>{"That is good for him. I wish him luck."}, "Napoleon", "Depressed", ""),
            new PhoneCallSceneDIalogue(new List<string>{"So you're just givin' up? Some emperor you are. C'mon Daryl, we gotta machine to find."}, "The Janitor", "Hat", ""),
            new PhoneCallSceneDIalogue(new List<string>{"Ho! Giving up? ...Excuse moi?",
            "Napoleon does not give up, monsieur! ",
            "Napoleon bides his time until ze opportunity is prime to strike! You know nothing of strategy! You don't even have a body! ",
            "Did Napoleon give up when he was exiled to Elba?! Non! He returned with ze fire and fury to claim what was rightfully his! Just like he will do now!",
            "Monsieur Product Manager, Bring me Caesar! The two of us must unite what is left of ze Mongolian-- I mean ze Napoleon Freedom Legion once more. Ze time to strike is now!",
            "We shall see who is giving up!"}, "Napoleon", "Depressed", "" )}, new List<string>() { }, false, true);
            // A one-speaker phone call: all of its lines go in a single dialogue entry for the
            // Julius Caesar speaker with the Normal face.
            caesarDying = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            { new PhoneCallSceneDIalogue(new List<string>{"Ahhh... young Daryl. How nice it is to see your slack jawed face again.", "I am dying, friend. Oh, cruel world, cruel friends, why have you forsaken me? A party was what I was promised. A hundred knives is what I received!",

        "If only I hadn't been so seduced by the idea of a few brews with my boys.", "*sigh*... Ever since my lovely cleopatra was smote by that asp, I have been indulging in drink.", "I should have known there would be two asps. As the old saying goes, 'Where there is one asp, there is two.'", "No, no, not the one I fought in the pyramid. She tripped on a small one. Those ones are impossible to avoid. They blend in with carpets, you see.", "Now go, Daryl! I have lived my life! Leave me to perish...","Goodbye, world! ...", "..."}, "Julius Caesar", "Normal", "") }, new List<string>() { }, false, true);

            // Starts empty; Update later appends a story paragraph with Synopsis += as each
            // milestone is reached.
            synopsis = String.Empty;
        }

        /// <summary>
        /// Has two exclusive paths: a death or self-destruct path, and the normal path, which runs
        /// only when the player is alive, not self-destructed and not leveling up. In the Game
        /// state, story triggers are checked before the world update. A trigger that switches to
        /// Cutscene stops nothing else that frame; later checks can still run and may overwrite
        /// chapterFourScenes.
        /// </summary>
        public override void Update()
        {
            // While dead or self-destructed the chapter base still updates. The player keeps
            // updating until the chapter state becomes dead, and after a self-destruct the map and
            // camera keep moving too.
            if (player.playerState == Player.PlayerState.dead || player.selfDestructed)
            {
                base.Update();
                if (game.CurrentChapter.state != GameState.dead)
                {
                    player.Update();
                    if (player.selfDestructed)
                    {
                        currentMap.Update();
                        camera.StartUpdate(player, game, currentMap);
                    }
                }
            }

            // Runs every frame in any state, so the ToJanitor portal is usable again whenever
            // something else disables it.
            if(PrincessLockerRoom.ToJanitor.IsUseable == false)
            {
                PrincessLockerRoom.ToJanitor.IsUseable = true;
            }

            // Skipped entirely during a level-up, so no trigger, NPC or world update happens on
            // those frames.
            if (!player.LevelingUp && player.playerState != Player.PlayerState.dead && !player.selfDestructed)
            {
                base.Update(); //Updating chapter
                cursor.Update(); //Updating cursor
                // Called every frame. Each NPC is guarded by a ContainsKey check, so after the
                // first call only conditional NPCs appear, in the frame their flag turns true.
                AddNPCs(); //Adding NPCs to this chapter
                game.SideQuestManager.AddNPCs();

                // Only Game, BreakingLocker and arena are handled here. In any other state this
                // method does nothing beyond base.Update, the cursor and adding NPCs.
                switch (state)
                {
                    #region Game
                    case GameState.Game:
                        UpdateNPCs(); //Updating dialogue
                        game.SideQuestManager.Update(); //Updating Side Quest Manager
                        camera.StartUpdate(player, game, currentMap);


                        // The princess chain is an if/else-if, so at most one branch runs per
                        // frame. A found ship before Time Knight is defeated always wins and
                        // interrupts her with a fixed line, even if the first-meeting scene has
                        // not played.
                        if(chapterBooleans["foundShip"] && !this.chapterBooleans["defeatedTimeKnight"] && this.princess.Talking == true && this.currentMap is PrincessLockerRoom)
                        {
                            // Stops the text scroll sound and drops her current conversation
                            // before showing the fixed line for 240, the same duration unit the
                            // other in-game lines use.
                            Sound.PlayGlobalSoundEvent("ui_general_text_scroll_stop");
                            this.talkingToNPC = false;
                            this.princess.Talking = false;
                            Chapter.effectsManager.ClearDialogue();

                            Chapter.effectsManager.AddInGameDialogue("不 ， 不 ， 我 需 要 去 {italics}太 阳 {normal}的 票 。 — — 亲 爱 的 达 里 尔 ， 我 在 打 电 话 。 坚 持 住 。 ", "The Princess", "Crazed", 240);
                        }
                        else if (this.currentMap is PrincessLockerRoom && !this.chapterBooleans["gettingQuestOnePlayed"])
                        {
                            // The first-meeting scene waits until the player actually talks to her
                            // in her room; entering the room is not enough.
                            if (this.princess.Talking == true)
                            { 
                                chapterBooleans["gettingQuestOnePlayed"] = true;
                                this.chapterFourScenes = ChapterFourScenes.ch4GettingQuestOne;
                                this.state = GameState.Cutscene;
                            }
                        }
                        else if (chapterBooleans["foundShip"] && chapterBooleans["defeatedTimeKnight"] &&
                            !chapterBooleans["givenShipToPrincess"] && currentMap is PrincessLockerRoom)
                        {
                            if (princess.Talking)
                            {
                                talkingToNPC = false;
                                princess.Talking = false;

                                // The F-button prompt rectangles are cleared along with the
                                // dialogue, so no interaction prompt is left on screen during the
                                // cutscene.
                                effectsManager.ClearDialogue();
                                effectsManager.foregroundFButtonRecs.Clear();
                                effectsManager.fButtonRecs.Clear();

                                chapterFourScenes = ChapterFourScenes.returningWithShip;
                                state = GameState.Cutscene;

                                // Appended on the same frame the handover cutscene is chosen.
                                Synopsis += "Luckily, in between all the battles and the conquering, you managed to remember to grab a spaceship for The Princess. She was so pleased with it that she knit you a full body heat-protected suit for you to wear should you find any holes that led to the center of the Earth or Hell or something." +
                                    "\n\n\"Wait a minute!\" you realized, \"I bet there's a machine I can rough up down in that hole Napoleon was talking about!\"" +
                                    "\n\nSo you thanked The Princess, donned your new heat-protected suit, and made your way down Napoleon's smouldering hole.";
                            }

                        }else if(game.photoManager.CanPlayCutscene() && princess.Talking)
                        {
                            this.talkingToNPC = false;
                            effectsManager.foregroundFButtonRecs.Clear();
                            effectsManager.fButtonRecs.Clear();
                            princess.Talking = false;
                            Chapter.effectsManager.ClearDialogue();
                            game.SideQuestManager.StartPrincessPhotoScene(princess.CurrentDialogueFace);
                        }

                        // The first frame the instructor is talking records that the player has
                        // spoken with it. The next block waits for the conversation to end before
                        // replacing its dialogue.
                        if(this.portalRepairInstructor.Talking == true && this.chapterBooleans["spokeWithLabCrony"] == false)
                        {
                            this.chapterBooleans["spokeWithLabCrony"] = true;
                        }

                        // Runs after the conversation closes (Talking false). Replacing the lines
                        // mid-conversation would cut off the introduction the player is reading.
                        if(this.chapterBooleans["spokeWithLabCrony"] == true && this.portalRepairInstructor.Talking == false)
                        {
                            if(this.chapterBooleans["updatedCronyDialogue"] == false)
                            {
                                // Guarded by updatedCronyDialogue, so the single replacement line
                                // is written only once and not re-added every frame.
                                this.chapterBooleans["updatedCronyDialogue"] = true;
                                this.portalRepairInstructor.ClearDialogue();
                                this.portalRepairInstructor.Dialogue.Add("This is awful! The machines are so unstable. What is happening?!");
                            }

                            // The Count == 0 guard adds the four random lines only once, since
                            // afterwards the list holds four entries. Nothing is added once
                            // openedSecondTear is true.
                            if (this.portalRepairInstructor.randomDialogue.Count == 0 && game.ChapterFour.ChapterBooleans["openedSecondTear"] == false)
                            {
                                this.portalRepairInstructor.randomDialogue.Add(new List<string>()
                                {
                                    "We're all gonna die!"
                                });

                                this.portalRepairInstructor.randomDialogue.Add(new List<string>()
                                {
                                    "The end is nigh!"
                                });

                                this.portalRepairInstructor.randomDialogue.Add(new List<string>()
                                {
                                    "What are you waiting for? You're the Orange Pantsed Helper, right? Go save my friends!"
                                });

                                this.portalRepairInstructor.randomDialogue.Add(new List<string>()
                                {
                                    "I wonder if I can leave if this goes past five o' clock..."
                                });
                            }
                        }


                        // Fires once, the first frame the player stands left of x 260 in
                        // BackwardsScience105. Positions from 260 up, or other maps, never trigger
                        // it.
                        if(this.chapterBooleans["playedTrenchcoat105Scene"] == false && this.currentMap is BackwardsScience105 && this.player.PositionX < 260)
                        {
                            this.chapterBooleans["playedTrenchcoat105Scene"] = true;
                            this.state = GameState.Cutscene;
                            this.chapterFourScenes = ChapterFourScenes.TrenchcoatTimeTravelQuest;
                        }

                        // Swaps the shop's stock once. Its starting stock of gas and matches plus
                        // a locker combo is replaced by a single TimeTravelOrb priced 350, and its
                        // dialogue becomes one line.
                        if(this.chapterBooleans["finishedTrenchcoatQuestScenePlayed"] == true && this.chapterBooleans["updatedTrenchcoatStock"] == false)
                        {
                            this.chapterBooleans["updatedTrenchcoatStock"] = true;
                            this.timeTravelShop.ClearDialogue();
                            this.timeTravelShop.Dialogue.Add("A deal's a deal. I'll sell you what you need... for a price.");

                            this.timeTravelShop.ItemsOnSale.Clear();
                            this.timeTravelShop.ItemsOnSale.Add(new StoryItemForSale(new TimeTravelOrb(0,0), 350, true));
                            this.timeTravelShop.RestockItemsForSale();
                        }

                        // After the swap, if the sale list holds exactly two entries, it is reset
                        // to the single orb. Any other count is left as is.
                        if(this.chapterBooleans["updatedTrenchcoatStock"] == true && this.timeTravelShop.ItemsOnSale.Count == 2)
                        {
                            this.timeTravelShop.ItemsOnSale.Clear();
                            this.timeTravelShop.ItemsOnSale.Add(new StoryItemForSale(new TimeTravelOrb(0, 0), 350, true));
                        }

                        // Emptying paul's MapName makes this condition false on later frames, so
                        // ReturnPaulAndAlanAfterTimeTravelQuest runs only once after the
                        // trenchcoat quest scene.
                        if(this.chapterBooleans["finishedTrenchcoatQuestScenePlayed"] == true && this.paul != null && this.paul.MapName != String.Empty)
                        {
                            this.paul.MapName = String.Empty;
                            this.alan.MapName = String.Empty;

                            game.SideQuestManager.ReturnPaulAndAlanAfterTimeTravelQuest();
                        }

                        // Talking to the shop finishes the trenchcoat quest only after the burn
                        // locker scene has played. The flag is set immediately, so the scene
                        // cannot repeat.
                        if(this.chapterBooleans["finishedTrenchcoatQuestScenePlayed"] == false)
                        {
                            if(this.chapterBooleans["playedBurnLockerScene"] == true && this.timeTravelShop.Talking == true)
                            {
                                this.talkingToNPC = false;
                                this.timeTravelShop.Talking = false;
                                effectsManager.ClearDialogue();

                                this.chapterBooleans["finishedTrenchcoatQuestScenePlayed"] = true;
                                this.chapterFourScenes = ChapterFourScenes.finishedTrenchcoatQuest;

                                this.state = GameState.Cutscene;
                            }
                        }

                        // From the third tear onward the instructor's map name is kept empty, so
                        // it no longer appears on any map.
                        if(this.chapterBooleans["openedThirdTear"] == true && this.portalRepairInstructor.MapName != String.Empty)
                        {
                            this.portalRepairInstructor.MapName = String.Empty;
                        }

                        // The "Time Travel Orb" string must match the story item key exactly.
                        // Picking that item up is what marks the third tear as opened and writes
                        // its synopsis paragraph.
                        if(this.chapterBooleans["openedThirdTear"] == false && this.player.StoryItems.ContainsKey("Time Travel Orb") == true)
                        {
                            this.chapterBooleans["openedThirdTear"] = true;

                            Synopsis += "Just as you expected you would, you eventually found the time travel goods you needed deep inside the unexpected dimensional tear. Unfortunately, it was guarded by a fearsome Trenchcoat Kid who bellowed that you could not have his treasures until you have proven yourself worthy. The salesman sold you a box of matches and a can of gasoline and explained to you that in order to receive the fabled Time Orb, you must do as countless others have attempted to do in the past and set fire to your employers locker. " +
                                "\n\nYou begged the fiend for some other way, but he did not budge. You made the long, lonely journey back to Paul and Alan's locker and performed the ritual act through stifled tears, but not before they prevented you from doing it all together and demoted you for attempting to set their locker on fire." +
                                "\n\nYou returned, a broken and demoted man, to the Trenchcoat Kid. Despite not actually doing what he asked you to do, he sold you the Time orb anyway, because he did not know that you didn't actually do what he asked you to do.";
                        }

                        // Fires once, on the first frame the current map is AxisOfScience. Open
                        // dialogue is cleared so it does not overlap the scene.
                        if (!this.chapterBooleans["enteredScienceAxisScenePlayed"] &&
                            this.currentMap is AxisOfScience)
                        {
                            effectsManager.ClearDialogue();
                            this.chapterBooleans["enteredScienceAxisScenePlayed"] = true;
                            this.state = GameState.Cutscene;
                            this.chapterFourScenes = ChapterFourScenes.cH4ScienceAxisScene;
                        }

                        // Waits for the player to return to PrincessLockerRoom after defeatedKarin
                        // is set; defeating Karin alone does not start the scene.
                        if(this.chapterBooleans["defeatedKarin"] && !this.chapterBooleans["sentBombIntoPastScenePlayed"] &&
                            currentMap is PrincessLockerRoom)
                        {
                            effectsManager.ClearDialogue();

                            this.chapterBooleans["sentBombIntoPastScenePlayed"] = true;
                            this.state = GameState.Cutscene;
                            this.chapterFourScenes = ChapterFourScenes.bombIntoPastScene;
                        }

                        // Waits until the bomb scene has played and the player then enters the
                        // JanitorCloset, and fires only once.
                        if(this.chapterBooleans["sentBombIntoPastScenePlayed"] && !this.chapterBooleans["playedHesGoneSuper"] 
                            && currentMap is JanitorCloset)
                        {
                            effectsManager.ClearDialogue();

                            this.chapterBooleans["playedHesGoneSuper"] = true;
                            this.state = GameState.Cutscene;
                            this.chapterFourScenes = ChapterFourScenes.HesGoneSuper;

                            // Napoleon moves to "Napoleon's Camp" at (1673, 257).
                            // UpdateRecAndPosition syncs his rectangle with the new position so he
                            // is drawn and hit-tested in the new spot.
                            napoleon.MapName = "Napoleon's Camp";
                            napoleon.Position = new Vector2(1673, 257);
                            napoleon.UpdateRecAndPosition();

                            napoleon.ClearDialogue();

                            napoleon.Dialogue.Add("Ah. You have returned, Monsieur Product Manager. That is nice. You seem well.");
                            napoleon.Dialogue.Add("As you can see, things are not eh... *sigh* going so well for moi.");
                            napoleon.Dialogue.Add("Not like you care. Nobody cares about Napoleon.");

                            // Emptying MapName removes both soldiers from the battlefield map
                            // instead of deleting them, so they stay in nPCs and keep their keys.
                            this.privateBrian.MapName = String.Empty;
                            this.frenchSoldier.MapName = String.Empty;

                            Synopsis += "To your horror, you soon discovered that meddling with the very fabric of time had grave consequences for the outside world, for the bright and bubbly Princess you knew and loved was inexplicably replaced with a crazed woman hellbent on eliminating the past with weapons of mass destruction. A deal is a deal regardless of the timeline, however, and you handed off the all-powerful Time Orb. She was displeased by this, as what she really wanted was a spaceship, and she chastised you for never listening to her. Women!" +
                                "\n\nA small argument followed, and after explaining to her that \"this is the last thing I need on my plate right now\" and that you \"don't appreciate the nagging after working all day\" and that \"the boss is on my ass enough\", you left her in a huff to go blow off some steam with the boys down at the custodial closet. " +
                                "\n\nMeanwhile, a diabolical man, somewhere in the depths of a place quite evil and still unknown, received news that a stressed young man who was headed out to blow off some steam with the boys down at the custodial closet had achieved a status known among scientists as \"Super\". According to the data, the evidence was overwhelming. In addition to this, the diabolical man was informed that his Science Axis, along with his Science Guardian, had been compromised in the wake of this stressed young man's meddling. The diabolical man was wholly displeased, and emphasized that if everyone would just please, please, do their jobs then these things would stop happening. " +
                                "\n\nDown in the closet, you and the Janitor celebrated yet another victory. With two machines down, the Janitor explained that his chances of escaping the closet without the chip implanted in his brain exploding were looking better and better. You laughed and tried to pretend you did not see him inhaling occasionally from a fragrant paper bag by his side. Burying your concern for his wellbeing among the slew of other problems gnawing away at your brain, you bid him farewell and headed off in search of another machine to let out your frustrations on."; 
                        }

                        // Fires once when the history machine quest is active and the player
                        // passes x 700 in AxisOfHistoricalReality. Three lines are queued with
                        // durations 300, 300 and 340, and oneLastShot is given to Napoleon.
                        if(this.chapterBooleans["receivedHistoryMachineQuest"] && !this.chapterBooleans["foundMachineMissing"] &&
                            this.currentMap is AxisOfHistoricalReality && this.player.PositionX > 700)
                        {
                            effectsManager.ClearDialogue();

                            this.chapterBooleans["foundMachineMissing"] = true;
                            this.machineMissingTimer = 60;
                            effectsManager.AddInGameDialogue("What the goddamn-- the machine's gone! When the hell did that happen?", "The Janitor", "Normal", 300);
                            effectsManager.AddInGameDialogue("呀 ！ {italics}亲 爱 的 {normal}， 这 里 没 有 飞 船 。 没 有 飞 船 我 们 怎 么 在 太 阳 下 生 活 ？ ！ ", "The Princess", "Crazed", 300);
                            effectsManager.AddInGameDialogue("Alright, alright, no use panicking yet. There's a million people 'round here that oughta've seen something. We just gotta ask around, is all. It's gotta be somewhere in the school. Maybe Napoleon saw somethin'.", "The Janitor", "Normal", 340);

                            this.napoleon.AddQuest(oneLastShot);
                        }

                        // napoleon.Quest == oneLastShot compares object references, so it only
                        // matches the quest instance built in this chapter. It fires the first
                        // time Napoleon is talked to while he holds that quest.
                        if(!chapterBooleans["receivedNapoleonQuest"] && napoleon.Quest == oneLastShot && napoleon.Talking)
                        {
                            chapterBooleans["receivedNapoleonQuest"] = true;

                            Game1.g.ChapterFour.Synopsis += "Much to your bewilderment, the place where you last left the History machine was lacking a History machine. This outraged you, and you stomped to Napoleon to get some answers. Much to your bewilderment, the place where you last left Napoleon's tent was lacking Napoleon's tent. In it's place was a gigantic, smouldering hole that seemed to extend endlessly down into the very center of the Earth. Napoleon, who was sweaty and sitting nearby, explained to you that the pilot for his sitcom \"Napoleon's Freedom Legion\" had flopped so badly that Hell itself emerged from the depths below to swallow up his belongings. To add insult to injury, the network decided to go with Genghis Khan's reality show, \"The Mongolian Legion of Bloodshed\", and Time Knight was conquering everything again using that machine you wanted to beat up. In light of these recent events, Napoleon admitted to you that he was giving up his dreams once and for all." +
                                "\n\nOffended, you slapped Napoleon in the mouth, seized him by the lapels and told him to pull it together. You reminded him that he was Napoleon Bonaparte, Emperor of the French, King of Italy, and three time Emmy nominated Protector of the Confederation of the Rhine, and that he won't tolerate such garbage from any network, or any hole in the ground, or any Time Knight!" +
                                "\n\nThis seemed to snap Napoleon out of his slump, and he jumped up on his Director's chair and proudly proclaimed that you should find Caesar.";

                            this.talkingToNPC = false;
                            this.napoleon.Talking = false;
                            effectsManager.ClearDialogue();

                            // Attaches the quest and Napoleon to the prepared phone-call scene
                            // before it plays. Napoleon is passed by ref.
                            gettingCaesarQuest.SetQuest(oneLastShot, ref napoleon);
                            chapterFourScenes = ChapterFourScenes.gettingCaesarQuest;
                            this.state = GameState.Cutscene;
                        }

                        // julius is null until AddNPCs creates him, one frame after
                        // receivedNapoleonQuest turns true, so the null check keeps this block
                        // quiet until he exists.
                        if(this.chapterBooleans["receivedNapoleonQuest"] && !chapterBooleans["spokeWithJulius"] && 
                            this.julius != null && this.julius.Talking)
                        {
                            chapterBooleans["spokeWithJulius"] = true;

                            Game1.g.ChapterFour.Synopsis += "Unfortunately, Caesar wasn't doing so hot, and had just been assassinated by the Roman Senate. " +
                                "\n\nThis bad news took the wind out of Napoleon's sails once again, and he vowed to give up his dreams for good this time. He suggested you go and find Time Knight and the machine yourself, and lended you a map of the Time Knight Empire to help you on your way. As you walked away to find your mortal enemy, you offered one last glance back at Napoleon just in time to see him swallow an entire bottle of Dr. Dominique Jean Larrey's patented death pills.";

                            this.talkingToNPC = false;
                            julius.Talking = false;
                            effectsManager.ClearDialogue();

                            this.chapterFourScenes = ChapterFourScenes.caesarDying;
                            this.state = GameState.Cutscene;
                        }

                        // After the Caesar phone call, the next conversation with Napoleon plays
                        // the Julius wrap-up scene once.
                        if(this.chapterBooleans["spokeWithJulius"] && !this.chapterBooleans["finishedJuliusQuestScenePlayed"] &&
                            this.napoleon.Talking)
                        {
                            this.chapterBooleans["finishedJuliusQuestScenePlayed"] = true;

                            this.talkingToNPC = false;
                            this.napoleon.Talking = false;
                            effectsManager.ClearDialogue();

                            this.chapterFourScenes = ChapterFourScenes.finishingJuliusQuest;
                            this.state = GameState.Cutscene;
                        }

                        // Once the Caesar call has played, Caesar can only be talked to while his
                        // map is "Limbo". Moving him anywhere else turns conversation off every
                        // frame.
                        if(this.chapterBooleans["spokeWithJulius"] && this.julius != null)
                        {
                            if(this.julius.MapName == "Limbo")
                            {
                                this.julius.canTalk = true;
                            }
                            else
                            {
                                this.julius.canTalk = false;
                            }
                        }

                        // scribe exists only after historyTVUpdate, hence the null check. Its
                        // introduction is swapped for one line once the first conversation ends.
                        if(this.scribe != null)
                        {
                            if(this.chapterBooleans["spokeWithScribe"] == false && this.scribe.Talking == true)
                            {
                                this.chapterBooleans["spokeWithScribe"] = true;
                            }

                            if(this.chapterBooleans["spokeWithScribe"] == true && this.scribe.Talking == false &&
                                this.chapterBooleans["updatedScribeDialogue"] == false)
                            {
                                this.chapterBooleans["updatedScribeDialogue"] = true;
                                this.scribe.ClearDialogue();
                                this.scribe.Dialogue.Add("Don's just up ahead through that wall over there!");
                            }
                        }

                        // Reads the flag object from three named maps in mapManager. Only when all
                        // three report finished is the quest-updated notification queued, once.
                        if(chapterBooleans["removedAllFlags"] == false && 
                            (Game1.mapManager.maps["Tower of Hands"] as TowerOfHands).flag.finished == true &&
                            (Game1.mapManager.maps["Edge of Existence"] as EdgeOfExistence).flag.finished == true &&
                            (Game1.mapManager.maps["Shattered Stone Fortress"] as ShatteredStoneFort).flag.finished == true)
                        {
                            this.chapterBooleans["removedAllFlags"] = true;
                            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(true, this.targetHistory.QuestName));
                        }

                        // Runs once, on the first frame after all flags are removed. Egypt's
                        // guards get new dialogue, and Caesar moves to "Limbo" at (132, -807),
                        // facing right, with afterlifeParty. This block uses julius without a null
                        // check, so it assumes he was created after receivedNapoleonQuest.
                        if(this.chapterBooleans["removedAllFlags"] == true && this.chapterBooleans["historyTVUpdate"] == false)
                        {
                            this.UpdateEgypt();
                            this.chapterBooleans["historyTVUpdate"] = true;
                            this.julius.MapName = "Limbo";
                            this.julius.PositionX = 132;
                            this.julius.PositionY = -807;
                            this.julius.UpdateRecAndPosition();
                            this.julius.FacingRight = true;
                            this.julius.AddQuest(this.afterlifeParty);
                        }

                        // AddNPC restores saved dialogue and position but not Name. This check
                        // re-applies the chained name whenever guard one's name differs, for
                        // example after the guards are recreated with their default names.
                        if(chapterBooleans["removedAllFlags"] == true && this.pharaohGuardOne.Name != "Chained Pharaoh Guard")
                        {
                            this.pharaohGuardOne.Name = "Chained Pharaoh Guard";
                            this.pharaohGuardTwo.Name = "Chained Pharaoh Guard";
                            this.pharaohGuardThree.Name = "Chained Pharaoh Guard";
                        }

                        // After afterlifeParty is completed, the next conversation with Caesar
                        // plays the beer scene and adds its synopsis paragraph, once.
                        if(this.afterlifeParty.CompletedQuest == true && this.chapterBooleans["finishedBeerQuestPlayed"] == false &&
                            this.julius.Talking == true)
                        {
                            this.chapterBooleans["finishedBeerQuestPlayed"] = true;

                            this.talkingToNPC = false;
                            this.julius.Talking = false;
                            effectsManager.ClearDialogue();

                            this.chapterFourScenes = ChapterFourScenes.beerForCaesar;
                            this.state = GameState.Cutscene;

                            this.Synopsis += "Awaiting you down in the hole was no machine, however, but a bangin' party being thrown by a few of your departed friends. Among those in attendance was Caesar, who was in good spirits despite everything he had just endured a few hours prior. He told you to grab him a cold brewski and to make yourself comfortable. And comfortable did you get! Between (soda) keg stands and massive (soda) bong rips, you and the other partiers didn't even notice when Caesar drilled a hole through the floor to encourage the damned souls in the lower depths of Hell to join the celebration. As the newly crowned \"King of the Party,\" the duty fell on you to go down there and grab as many partiers as you could get!";
                        }

                        // Three demon checks run in this order on the same Talking flags. The
                        // first meeting takes priority and clears Talking, so the later two cannot
                        // also fire in the same frame.
                        if(this.demonAlan.Talking || this.demonPaul.Talking)
                        {
                            if(!this.chapterBooleans["metDemonFriends"])
                            {
                                this.chapterBooleans["metDemonFriends"] = true;
                                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                                Chapter.effectsManager.fButtonRecs.Clear();
                                this.talkingToNPC = false;
                                this.demonAlan.Talking = false;
                                this.demonPaul.Talking = false;
                                effectsManager.ClearDialogue();

                                chapterFourScenes = ChapterFourScenes.gettingDemonTimQuest;
                                state = GameState.Cutscene;
                            }
                        }

                        if(this.demonAlan.Talking || this.demonPaul.Talking)
                        {
                            // Needs exactly 3 Demon Dandelions, not 3 or more, plus the
                            // "Timrog'nadauth" combo recorded in the notebook. With 2 or 4
                            // dandelions this return scene does not start.
                            if(this.chapterBooleans["metDemonFriends"] && this.player.StoryItems.ContainsKey("Demon Dandelion") && 
                                this.player.StoryItems["Demon Dandelion"] == 3 && game.Notebook.ComboPage.LockerCombos.ContainsKey("Timrog'nadauth") &&
                                !chapterBooleans["returnedWithDemonFlowers"])
                            {
                                this.chapterBooleans["returnedWithDemonFlowers"] = true;
                                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                                Chapter.effectsManager.fButtonRecs.Clear();
                                this.talkingToNPC = false;
                                this.demonAlan.Talking = false;
                                this.demonPaul.Talking = false;
                                effectsManager.ClearDialogue();

                                chapterFourScenes = ChapterFourScenes.ReturningWithDemonFlowers;
                                state = GameState.Cutscene;
                            }
                        }

                        if(this.demonAlan.Talking || this.demonPaul.Talking)
                        {
                            // putFlowersInTimsLocker is set in Draw while the locker is open. The
                            // next talk with either demon then plays the Tim scene once.
                            if(this.chapterBooleans["metDemonFriends"] && chapterBooleans["putFlowersInTimsLocker"]
                                && !chapterBooleans["playedDemonTimScene"])
                            {
                                this.chapterBooleans["playedDemonTimScene"] = true;
                                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                                Chapter.effectsManager.fButtonRecs.Clear();
                                this.talkingToNPC = false;
                                this.demonAlan.Talking = false;
                                this.demonPaul.Talking = false;
                                effectsManager.ClearDialogue();

                                chapterFourScenes = ChapterFourScenes.demonTimScene;
                                state = GameState.Cutscene;

                                Synopsis += "It turned out that Hell was not as chock full of partiers as you thought, and you before you knew it you had wandered all the way down to the Eigth Circle of Hell. Eventually you were introduced to two demons, Paulaixoch and Alanvuzahr. Paulaixoch and Alanvuzahr were reluctant to accept you into their social circle at first, but after you recovered a piece of paper containing their good friend Timrog'nadauth's locker combination, along with a bouquet of demon dandelions, they decided you were of use after all. At the suggestion of Paulaixoch and Alanvuzahr you placed the beautiful demon dandelion bouquet in Timrog'nadauth's locker to strengthen the bond of friendship between all parties involved. During this exchange, Paulaixoch and Alanvuzahr kindly introduced you to Timrog'nadauth and selflessly wandered off in order to let you acquaint yourselves in peace.  " +
                                    "\n\nTimrog'nadauth then turned into a towering minotaur and proceeded to attempt disemboweling you. Unfortunately the floor beneath him collapsed and he tumbled away before you could make friends. Hating when this sort of thing happens, you went down after him.";
                            }
                        }

                        // Part one of the ending fires once in OutsideInfernoAxis when the
                        // player's RecY is greater than -4400. Screen Y grows downward, so this
                        // means reaching a point below that height.
                        if(this.currentMap is OutsideInfernoAxis && this.chapterBooleans["playedChEnd1"] == false && this.player.RecY > -4400)
                        {
                            this.chapterBooleans["playedChEnd1"] = true;
                            effectsManager.ClearDialogue();;
                            this.chapterFourScenes = ChapterFourScenes.ch4EndPart1;
                            this.state = GameState.Cutscene;
                        }

                        // Part two requires part one to have played and the player to reach RecX
                        // above 1210 on the same map. Part three is not started from this method.
                        if(this.currentMap is OutsideInfernoAxis && this.chapterBooleans["playedChEnd2"] == false && 
                            this.chapterBooleans["playedChEnd1"] == true && this.player.RecX > 1210)
                        {
                            this.chapterBooleans["playedChEnd2"] = true;
                            effectsManager.ClearDialogue();
                            this.chapterFourScenes = ChapterFourScenes.ch4EndPart2;
                            this.state = GameState.Cutscene;
                        }

                        // Unlike the other triggers, this one sets no flag. Whenever the demo
                        // state is igf, the map is BossDesert3 and startedPhaseTwo is still false,
                        // it selects the phase-two demo scene again on each Game frame.
                        if(Game1.g.demoState == Game1.DemoState.igf && this.CurrentMap is BossDesert3 && Game1.g.ChapterFour.ChapterBooleans["startedPhaseTwo"] == false)
                        {
                            effectsManager.ClearDialogue();
                            this.chapterFourScenes = ChapterFourScenes.IGFDemoTImeKnightPhaseTwoStarts;
                            this.state = GameState.Cutscene;
                        }

                        // Pinned at 101 during normal play once the flowers are placed. The Draw
                        // action text needs a value below 100 and the BreakingLocker counter stops
                        // above 100, so the message never replays on later locker breaks.
                        if(this.chapterBooleans["putFlowersInTimsLocker"] == true)
                        {
                            this.placeFlowersTimer = 101;
                        }

                        #region make decision
                        // UpdateDecision is polled every frame. Any result other than 1 or 2 keeps
                        // makingDecision true, and the world update below stays paused until the
                        // player chooses.
                        if (makingDecision)
                        {
                            switch (decisions)
                            {
                                case Decisions.specialistMoney:
                                    int result = effectsManager.UpdateDecision("I can free myself whenever I want, but I'm pretty comfortable and the boss hasn't paid me in weeks. You give me my paycheck and I'll go. You got $200?", "Portal Repair Specialist", null);
                                    // Choice 1 with at least 200 money takes exactly 200 and marks
                                    // the specialist paid. For example, 250 leaves 50. With 150
                                    // the refusal line shows and the money is untouched. Either
                                    // way the decision closes.
                                    if (result == 1)
                                    {
                                        if (game.Player.Money >= 200)
                                        {
                                            game.Player.Money -= 200;
                                            chapterBooleans["paidCapturedSpecialist"] = true;
                                        }
                                        else
                                        {
                                            effectsManager.ClearDialogue();
                                            effectsManager.AddInGameDialogue("No dough, no go. As I always say.", "Portal Repair Specialist", "Normal", 200);
                                        }
                                        decisions = Decisions.none;
                                        makingDecision = false;
                                    }
                                    else if ((result == 2))
                                    {
                                        effectsManager.ClearDialogue();
                                        effectsManager.AddInGameDialogue("No dough, no go. As I always say.", "Portal Repair Specialist", "Normal", 200);
                                        decisions = Decisions.none;
                                        makingDecision = false;
                                    }
                                        break;
                            }
                        }
                        #endregion
                        #region Game Update
                        // The world, HUD and players only advance when no conversation or decision
                        // is open, so story triggers above can freeze play by setting talkingToNPC
                        // or makingDecision.
                        if (TalkingToNPC == false && !makingDecision)
                        {
                            player.Update();
                            if (game.coOpMode)
                            {
                                Game1.g.Player2.Update();
                            }

                            hud.StartUpdate();
                            currentMap.Update();

                            // Refreshed every frame so the player always targets the current map's
                            // enemy list, including after a map change.
                            player.Enemies = currentMap.EnemiesInMap;

                            //Portal Things:
                            string portalTest = currentMap.CheckPortals();
                            // CheckPortals returns the literal string "null" when no portal was
                            // touched. Any other value is taken as the next map's name.
                            if (portalTest != "null")//If a portal was touched,
                            {
                                nextMap = portalTest;
                                state = GameState.ChangingMaps;
                            }
                        }
                        #endregion
                        break;
                        #endregion
                    #region BreakingLocker
                    case GameState.BreakingLocker:
                        // Counts frames in the locker state, from 0 up to 101 at most. While it is
                        // below 100, Draw shows the flower message, so after placing the flowers
                        // the message lasts about 100 frames.
                        if(this.chapterBooleans["putFlowersInTimsLocker"] == true && this.placeFlowersTimer <= 100)
                        {
                            this.placeFlowersTimer += 1;
                        }
                        break;
                        #endregion
                    // In the arena, player input only updates while the current challenge is in
                    // its game state. The map and camera keep updating in every other challenge
                    // state.
                    case GameState.arena:
                        game.SideQuestManager.Update();
                        #region Game Update
                        if (TalkingToNPC == false && !makingDecision)
                        {
                            if (game.dwarvesDruidsChallengeManager.currentChallenge.state == DwarvesDruidsChallenge.State.game)
                            {
                                player.Update();
                                if (game.coOpMode)
                                {
                                    Game1.g.Player2.Update();
                                }
                            }

                            hud.StartUpdate();
                            currentMap.Update();
                            camera.StartUpdate(player, game, currentMap);

                            player.Enemies = currentMap.EnemiesInMap;

                            //Portal Things:
                            string portalTest = currentMap.CheckPortals();
                            if (portalTest != "null")//If a portal was touched,
                            {
                                nextMap = portalTest;
                                state = GameState.ChangingMaps;
                            }
                        }
                        #endregion
                        break;
                }
            }
        }
        /// <summary>
        /// Called after state becomes Cutscene to pick the scene object. The base runs first, then
        /// the chapterFourScenes value chooses the object. A value with no case returns and leaves
        /// currentScene as the base left it.
        /// </summary>
        public override void SetCurrentScene()
        {
            base.SetCurrentScene();
            switch (chapterFourScenes)
            {
                case ChapterFourScenes.ChapterFourOpeningOne:
                    currentScene = ChapterFourOpeningOne;
                    break;

                case ChapterFourScenes.CelebratingMusicDestruction:
                    currentScene = celebratingMusicDestruction;
                    break;

                case ChapterFourScenes.ch4GettingQuestOne:
                    currentScene = ch4GettingQuestOne;
                    break;

                case ChapterFourScenes.TrenchcoatTimeTravelQuest:
                    currentScene = trenchcoatTimeTravelQuest;
                    break;

                case ChapterFourScenes.burnLockerScene:
                    currentScene = burnLockerScene;
                    break;

                case ChapterFourScenes.finishedTrenchcoatQuest:
                    currentScene = finishedTrenchcoatQuest;
                    break;

                case ChapterFourScenes.cH4ScienceAxisScene:
                    currentScene = cH4ScienceAxisScene;
                    break;

                case ChapterFourScenes.defeatingKarinScene:
                    currentScene = defeatingKarinScene;
                    break;

                case ChapterFourScenes.bombIntoPastScene:
                    currentScene = bombIntoPastScene;
                    break;

                case ChapterFourScenes.HesGoneSuper:
                    currentScene = HesGoneSuper;
                    break;

                case ChapterFourScenes.CelebratingScienceDestruction:
                    currentScene = CelebratingScienceDestruction;
                    break;

                case ChapterFourScenes.caesarDying:
                    currentScene = caesarDying;
                    break;

                case ChapterFourScenes.finishingJuliusQuest:
                    currentScene = finishingJuliusQuest;
                    break;

                case ChapterFourScenes.TrollBreaksFreeScene:
                    currentScene = TrollBreaksFreeScene;
                    break;

                case ChapterFourScenes.TImeKnightPhaseTwoStarts:
                    currentScene = TImeKnightPhaseTwoStarts;
                    break;

                case ChapterFourScenes.TimeKnightDefeated:
                    currentScene = TimeKnightDefeated;
                    break;

                case ChapterFourScenes.returningWithShip:
                    currentScene = returningWithShip;
                    break;

                case ChapterFourScenes.beerForCaesar:
                    currentScene = beerForCaesar;
                    break;

                case ChapterFourScenes.gettingDemonTimQuest:
                    currentScene = gettingDemonTimQuest;
                    break;

                case ChapterFourScenes.demonTimScene:
                    currentScene = demonTimScene;
                    break;

                case ChapterFourScenes.ch4EndPart1:
                    this.currentScene = ch4EndPart1;
                    break;

                case ChapterFourScenes.ch4EndPart2:
                    this.currentScene = ch4EndPart2;
                    break;

                case ChapterFourScenes.ch4EndPart3:
                    this.currentScene = ch4EndPart3;
                    break;

                case ChapterFourScenes.IGFDemoTImeKnightPhaseTwoStarts:
                    this.currentScene = IGFDemoTImeKnightPhaseTwoStarts;
                    break;

                case ChapterFourScenes.IGFDemoTimeKnightDefeated:
                    this.currentScene = IGFDemoTimeKnightDefeated;
                    break;

                case ChapterFourScenes.gettingCaesarQuest:
                    this.currentScene = gettingCaesarQuest;
                    break;

                case ChapterFourScenes.ReturningWithDemonFlowers:
                    this.currentScene = this.ReturningWithDemonFlowers;
                    break;
                default: return;
            }
        }
        /// <summary>
        /// The values makingDecision can handle; none means no prompt is active.
        /// </summary>
        public enum Decisions { none, specialistMoney }
        /// <summary>
        /// Starts at 0. It counts up in the BreakingLocker state and is pinned at 101 in Game once
        /// the flowers are placed.
        /// </summary>
        private int placeFlowersTimer;
        /// <summary>
        /// The locker checks live in Draw, so they run on draw frames while state is
        /// BreakingLocker. The flower action text is also advanced here with its own SpriteBatch
        /// pass.
        /// </summary>
        public override void Draw(SpriteBatch s, Camera camera)
        {
            base.Draw(s, camera);
            switch (this.state)
            {
                case GameState.BreakingLocker:
                    // The achievement unlocks once, when Tim's new locker in "North Hall" is open
                    // and the player's enemy drops include "Emergency Allergy Shot". The flag
                    // stops it from unlocking again.
                    if(game.ChapterFour.ChapterBooleans["killedTim"] == false && 
                        (Game1.mapManager.maps["North Hall"] as NorthHall).timsNewLocker.state == StudentLocker.LockerState.open && player.EnemyDrops.ContainsKey("Emergency Allergy Shot") == true)
                    {
                        this.chapterBooleans["killedTim"] = true;
                        this.game.CheckAchievementUnlock(AchievementManager.Achievement.You_killed_Tim);
                    }

                    // Opening the demon locker with exactly 3 dandelions uses up all three and
                    // shows the action text for 240. With any other count, nothing is placed.
                    if(this.chapterBooleans["putFlowersInTimsLocker"] == false &&
                        (Game1.mapManager.maps["Treachery"] as Treachery).demonTimsLocker.state == StudentLocker.LockerState.open &&
                        this.player.StoryItems.ContainsKey("Demon Dandelion") == true &&
                        this.player.StoryItems["Demon Dandelion"] == 3)
                    {
                        this.chapterBooleans["putFlowersInTimsLocker"] = true;
                        this.player.RemoveStoryItem("Demon Dandelion", 3);
                        Chapter.effectsManager.AddActionText("You put the dandelions in Timrog'nadauth's Locker!", 240);
                    }

                    if (this.placeFlowersTimer < 100 && this.chapterBooleans["putFlowersInTimsLocker"] == true)
                    {
                        // Opens and closes its own SpriteBatch pass with the static camera
                        // transform, so the text stays fixed on screen. effectsManager.Update is
                        // called here to advance the text, because the Game-state update does not
                        // run during BreakingLocker.
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                        Chapter.effectsManager.DrawActionText(s);
                        Chapter.effectsManager.Update();
                        s.End();
                    }
                    break;
            }
        }
        /// <summary>
        /// Adds the NPC to nPCs, where a duplicate name makes the add throw, then copies any saved
        /// wrapper with the same npcName onto it. Quest NPCs restore their quest through AllQuests.
        /// Other NPCs lose any quest, and trenchcoat wrappers also restore shop fields. Rectangle X
        /// and Y are set to the saved position as well.
        /// </summary>
        public void AddNPC(string name, NPC npc)
        {
            nPCs.Add(name, npc);
            if (game.saveData.chapterFourNPCWrappers != null)
            {
                for (int i = 0; i < game.saveData.chapterFourNPCWrappers.Count; i++)
                {
                    if (name == game.saveData.chapterFourNPCWrappers[i].npcName)
                    {
                        if (game.saveData.chapterFourNPCWrappers[i].questName != null)
                        {
                            npc.Dialogue = game.saveData.chapterFourNPCWrappers[i].dialogue;
                            npc.QuestDialogue = game.saveData.chapterFourNPCWrappers[i].questDialogue;
                            npc.DialogueState = game.saveData.chapterFourNPCWrappers[i].dialogueState;
                            npc.FacingRight = game.saveData.chapterFourNPCWrappers[i].facingRight;
                            // The saved questName must be a key registered in AllQuests, which the
                            // constructor fills. An unknown name makes the lookup throw.
                            npc.Quest = game.AllQuests[game.saveData.chapterFourNPCWrappers[i].questName];
                            npc.AcceptedQuest = game.saveData.chapterFourNPCWrappers[i].acceptedQuest;
                            npc.MapName = game.saveData.chapterFourNPCWrappers[i].mapName;
                            npc.canTalk = game.saveData.chapterFourNPCWrappers[i].canTalk;
                            npc.PositionX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.PositionY = game.saveData.chapterFourNPCWrappers[i].positionY;
                            npc.RecX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.RecY = game.saveData.chapterFourNPCWrappers[i].positionY;
                        }
                        else if(!game.saveData.chapterFourNPCWrappers[i].trenchCoat)
                        {
                            npc.Dialogue = game.saveData.chapterFourNPCWrappers[i].dialogue;
                            npc.QuestDialogue = null;
                            npc.DialogueState = game.saveData.chapterFourNPCWrappers[i].dialogueState;
                            npc.FacingRight = game.saveData.chapterFourNPCWrappers[i].facingRight;
                            npc.Quest = null;
                            npc.AcceptedQuest = false;
                            npc.MapName = game.saveData.chapterFourNPCWrappers[i].mapName;
                            npc.canTalk = game.saveData.chapterFourNPCWrappers[i].canTalk;
                            npc.PositionX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.PositionY = game.saveData.chapterFourNPCWrappers[i].positionY;
                            npc.RecX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.RecY = game.saveData.chapterFourNPCWrappers[i].positionY;
                        }
                        else
                        {
                            npc.Dialogue = game.saveData.chapterFourNPCWrappers[i].dialogue;
                            npc.QuestDialogue = null;
                            npc.DialogueState = game.saveData.chapterFourNPCWrappers[i].dialogueState;
                            npc.FacingRight = game.saveData.chapterFourNPCWrappers[i].facingRight;
                            npc.Quest = null;
                            npc.AcceptedQuest = false;
                            (npc as TrenchcoatKid).SoldOut = game.saveData.chapterFourNPCWrappers[i].trenchcoatSoldOut;
                            (npc as TrenchcoatKid).canShop = game.saveData.chapterFourNPCWrappers[i].canShop;
                            npc.MapName = game.saveData.chapterFourNPCWrappers[i].mapName;
                            npc.canTalk = game.saveData.chapterFourNPCWrappers[i].canTalk;
                            npc.PositionX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.PositionY = game.saveData.chapterFourNPCWrappers[i].positionY;
                            npc.RecX = game.saveData.chapterFourNPCWrappers[i].positionX;
                            npc.RecY = game.saveData.chapterFourNPCWrappers[i].positionY;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs every frame from Update. The ContainsKey guard on each key string builds every NPC
        /// once, and conditional NPCs wait for their flag. The keys differ from the names passed to
        /// the constructors, and AddNPC matches saved wrappers by key.
        /// </summary>
        public override void AddNPCs()
        {
            base.AddNPCs();
            if (!nPCs.ContainsKey("TrenchcoatCrony"))
            {
                List<string> d = new List<string>();
                List<ItemForSale> toSell = new List<ItemForSale>();

                // The starting stock is gas and matches for 50 plus Paul's locker combo for 15.
                // Update replaces it with the orb later.
                toSell.Add(new StoryItemForSale(new GasAndMatches(0, 0), 50, true));
                toSell.Add(new CollectibleForSale(new LockerCombo(0, 0, "Paul", game, true), 15, true));
                timeTravelShop = new TrenchcoatKid(game.NPCSprites["Trenchcoat Employee"], d, -10000, 0, player, game, "Backwards Science 105", toSell, "student_male");
                this.AddNPC("TrenchcoatCrony", timeTravelShop);

                this.trenchcoatQuestHolder = new NPC(game.NPCSprites["Trenchcoat Employee"], new List<string>(),
                    new Rectangle(-1000, 0, 0, 0), player, game.Font, game, "Backwards Science 105", "Trenchcoat Employee", false);

                this.AddNPC("Trenchcoat Quest Holder", this.trenchcoatQuestHolder);
            }

            // Fake Paul and Alan appear only once spawnedFakePaulAndAlan is true. They start on
            // map "None" and are built side by side at x 2880 and 2730.
            if(!nPCs.ContainsKey("Fake Paul") && chapterBooleans["spawnedFakePaulAndAlan"] == true)
            {
                this.paul = new NPC(game.NPCSprites["Paul"], new List<string>(),
                    new Rectangle(2880, 292, 516, 388), player, game.Font, game, "None", "Paul", false);
                this.AddNPC("Fake Paul", this.paul);

                this.alan = new NPC(game.NPCSprites["Alan"], new List<string>(),
                    new Rectangle(2730, 292, 516, 388), player, game.Font, game, "None", "Alan", false);
                this.AddNPC("Fake Alan", this.alan);
            }

            //Janitor
            if (!nPCs.ContainsKey("The Janitor"))
            {
                // The placeholder line is what the Janitor holds until other code replaces it.
                List<string> d = new List<string>();
                d.Add("I have a cutscene");
                this.janitor = new TheJanitor(game.NPCSprites["The Janitor"], d,
                    new Rectangle(670, 270, 516, 388), player, game.Font, game, "Janitor's Closet", "The Janitor", false);
                this.janitor.FacingRight = false;
                this.AddNPC("The Janitor", this.janitor);
            }

            //Don Pecker
            if (!nPCs.ContainsKey("Don Pecker"))
            {
                List<string> d = new List<string>();
                d.Add("I have a cutscene");
                this.don = new DonPecker(game.NPCSprites["Don Pecker"], d,
                    new Rectangle(1477, 350, 516, 388), player, game.Font, game, "none", "Don Pecker", false);
                this.don.FacingRight = false;
                this.AddNPC("Don Pecker", this.don);
            }

            if(!nPCs.ContainsKey("Flower God"))
            {
                List<string> d = new List<string>();
                d.Add("I FEEL LIKE I'M COVERED IN ANTS.");
                // This constructor overload takes flowerGodQuest, so the Flower God holds that
                // quest from creation. displayName is what the player sees instead of the "Flower"
                // name.
                this.flowerGod = new NPC(game.NPCSprites["Flower"], d, flowerGodQuest,
                    new Rectangle(3570, -475, 516, 388), player, game.Font, game, "Backwards Science 103", "Flower", false);
                this.flowerGod.displayName = "Flower God";
                this.AddNPC("Flower God", this.flowerGod);
            }

            if (!nPCs.ContainsKey("Portal Repair Instructor"))
            {
                List<string> d = new List<string>();
                d.Add("The humanity! The sheer terror! Where is God now?!");
                d.Add("你 应 该 见 到 了 ！ 一 顿 午 餐 ： 黑 麦 鸡 蛋 沙 拉 加 一 袋 用 水 壶 做 的 薯 片 。 我 刚 吃 了 一 半 的 三 明 治 ， {italics}正 当 {normal}我 打 开 薯 片 时 ， 一 阵 强 烈 的 闪 光 爆 炸 穿 透 了 我 们 的 休 息 室 。 ");
                d.Add("The table, chairs and I were all tossed asunder by the utter power of the monster! I was only able to reassemble and finish my lunch through sheer force of will.");
                d.Add("But by the time I was done, a dozen of my crew had been swallowed alive by the vile hole! ");
                d.Add("They've all been in there like a half hour now and no one's returned and I'm freaking out! These things so close to an Axis Machine is bad news, man!" );
                d.Add("I already picked up all the furniture in the breakroom, I don't know what to do next! You gotta help me! You're the orange-pantsed helper, right?!");
                d.Add("Well now's the time to get in there and help!");
                this.portalRepairInstructor = new NPC(game.NPCSprites["Portal Repair Specialist"], d,
                    new Rectangle(1835, 290, 516, 388), player, game.Font, game, "The Break Room", "Portal Repair Specialist", false);
                this.portalRepairInstructor.FacingRight = true;
                this.AddNPC("Portal Repair Instructor", this.portalRepairInstructor);
            }

            if(!nPCs.ContainsKey("The Princess"))
            {
                List<string> d = new List<string>();
                // Her only line is an empty string. Conversations with her are driven by the
                // princess chain in Update.
                d.Add("");
                this.princess = new Princess(game.NPCSprites["The Princess"], d,
                    new Rectangle(384, -30, 516, 388), player, game.Font, game, "Princess' Room", "The Princess", false);
                this.AddNPC("The Princess", this.princess);
            }

            if(!nPCs.ContainsKey("Abby"))
            {
                this.abby = new NPC(game.NPCSprites["Abby"], new List<string>() { "Glad to see you haven't gone missing yet. Where is everybody? No one's answering my texts.", "Maybe I should just go home..." },
                    new Rectangle(2740, 251, 516, 388), Game1.g.Player, game.Font, game, "Upstairs", "Abby", false);
                this.abby.FacingRight = true;
                this.AddNPC("Abby", this.abby);
            }

            if(!nPCs.ContainsKey("Beethoven"))
            {
                List<string> d = new List<string>();
                d.Add("Mmmm, yes. You again. Why don't you scurry along and leave me be?");
                this.beethoven = new NPC(game.NPCSprites["Beethoven"], d,
                    new Rectangle(1100, 290, 516, 388), player, game.Font, game, "The Stage", "Beethoven", false);
                this.beethoven.CurrentDialogueFace = "Horn";
                this.AddNPC("Beethoven", this.beethoven);
            }

            if(!nPCs.ContainsKey("Art Merchant"))
            {
                List<string> d = new List<string>();

                // The starting lines are chosen once, at creation, from Chapter One flags. Selling
                // the painting wins over having merely talked to the dealer; the third set covers
                // neither.
                if (game.ChapterOne.ChapterBooleans["soldPaintingToArtDealer"] == true)
                {
                    d.Add("Ooooh! My little favorite seller of beautiful arts! That painting is looking quite gorgeous in my abode sir, many thanks once again!");
                }
                else if (game.ChapterOne.ChapterBooleans["talkedToArtDealer"] == true)
                {
                    d.Add("That scam artist that you sold your painting to has since made a FORTUNE off of reselling it, and has likely retired somewhere far away and quite luxurious.");
                    d.Add("I do hope you learn a lesson from this, and are more careful about who you trust.");
                }
                else
                {
                    d.Add("Mmmm yes, yes, hello. I am very sorry, but I do not have time to speak with you. I'm currently looking for additions to my Da Vinci collection.");
                    d.Add("If you know of anyone in possession of a Da Vinci work, please do send him my way. I'd be willing to purchase it for $1,000,000. Negotiable, of course...mmhm, quite.");
                }

                this.artMerchant = new NPC(game.NPCSprites["Percy von Lugsworth"], d,
                    new Rectangle(2000, 293, 516, 388), player, game.Font, game, "Art Gallery", "Percy von Lugsworth", false);
                this.artMerchant.FacingRight = false;
                this.AddNPC("Art Merchant", artMerchant);
            }

            // Caesar is created only after receivedNapoleonQuest, on "The Great Wall". Until then
            // the julius field stays null.
            if (!nPCs.ContainsKey("Julius") && chapterBooleans["receivedNapoleonQuest"] == true)
            {
                List<string> d = new List<string>();
                d.Add("cutscene");
                this.julius = new Julius(game.NPCSprites["Julius Caesar"], d,
                    new Rectangle(1597, 418, 516, 388), player, game.Font, game, "The Great Wall", "Julius Caesar", false);
                this.julius.FacingRight = true;
                this.AddNPC("Julius", this.julius);
            }

            if(!nPCs.ContainsKey("Napoleon"))
            {
                List<string> d = new List<string>();
                d.Add("Ze Time Knight has grown silent, but no doubt he iz up to zumzing vile. Keep your eyes peeled!");
                this.napoleon = new Napoleon(game.NPCSprites["Napoleon"], d,
                    new Rectangle(680, 310, 516, 388), player, game.Font, game, "Napoleon's Tent", "Napoleon", false);
                this.AddNPC("Napoleon", this.napoleon);
            }

            // Both soldiers share one key check, so they are created together. If only one were
            // missing from nPCs, the other would be added twice and the add would throw.
            if(!nPCs.ContainsKey("Private Brian"))
            {
                List<string> d = new List<string>();
                d.Add("Non! Still no fort for you, I am afraid. Napoleon does not want anyone inside.");
                this.privateBrian = new NPC(game.NPCSprites["Private Brian"], d,
                    new Rectangle(1300, 260, 516, 388), player, game.Font, game, "Battlefield Outskirts", "Private Brian", false);
                this.privateBrian.FacingRight = true;
                this.AddNPC("Private Brian", this.privateBrian);

                List<string> e = new List<string>();
                e.Add("Things have been suspiciously quiet... A funny kinda quiet. Not funny \"ha ha\", either.");
                e.Add("More like funny \"hmmmmmm...\".");
                this.frenchSoldier = new NPC(game.NPCSprites["French Soldier"], e,
                    new Rectangle(1527, 252, 516, 388), player, game.Font, game, "Battlefield Outskirts", "French Soldier", false);
                this.frenchSoldier.FacingRight = false;
                this.AddNPC("French Soldier", this.frenchSoldier);
            }

            // The three guards are created under one key check. Guard two already uses the chained
            // sprite and name; the others are renamed later.
            if(!nPCs.ContainsKey("Pharaoh Guard 1"))
            {
                List<string> d = new List<string>();
                d.Add("Is it getting drafty in here? I don't suppose anyone around here would have a sweater I could borrow.");
                this.pharaohGuardOne = new NPC(game.NPCSprites["Pharaoh Guard"], d,
                    new Rectangle(2440, 273, 516, 388), player, game.Font, game, "Egypt", "Pharaoh Guard", false);
                this.pharaohGuardOne.FacingRight = false;
                this.AddNPC("Pharaoh Guard 1", this.pharaohGuardOne);

                List<string> e = new List<string>();
                e.Add("They all laugh at me, they say \"Henut, you're a moron for wearing those chains\", but they'll all see.I'll become the best escape artist in all of Egypt.");
                e.Add("I think I can feel them starting to loosen.");
                this.pharaohGuardTwo = new NPC(game.NPCSprites["Chained Pharaoh Guard"], e,
                    new Rectangle(2947, 287, 516, 388), player, game.Font, game, "Egypt", "Chained Pharaoh Guard", false);
                this.pharaohGuardTwo.FacingRight = true;
                this.AddNPC("Pharaoh Guard 2", this.pharaohGuardTwo);

                List<string> f = new List<string>();
                f.Add("I heard the Mongolians provided Time Knight with the means to conquer more lands. I have not felt this betrayed since my wife left me.");
                this.pharaohGuardThree = new NPC(game.NPCSprites["Pharaoh Guard"], f,
                    new Rectangle(3653, 286, 516, 388), player, game.Font, game, "Egypt", "Pharaoh Guard", false);
                this.pharaohGuardThree.FacingRight = true;
                this.AddNPC("Pharaoh Guard 3", this.pharaohGuardThree);
            }

            //Chapter Four
            if(!this.nPCs.ContainsKey("Time Knight's Scribe") && this.chapterBooleans["historyTVUpdate"] == true)
            {
                List<string> d = new List<string>();
                d.Add("Are you here for the Manifest Destiny party?! You look like you are!");
                d.Add("Isn't my big brother such a genius? Who would have thought to use the Axis as a way to make more land to conquer? None of the other Honor Students did, that's for sure!");
                d.Add("And to think he's only the salutitorian... I know he could be valedictorian if he wanted but I bet it's all politics when you get up to Don's level of smart. Not that he cares about stupid titles.");
                d.Add("Haha, who needs titles when you're literally Time Knight?!");
                d.Add("Hey, if you want, you can go ahead after him through that giant hole in the wall and cheer him on! I gotta stay here and make sure the party doesn't get out of hand.");
                this.scribe = new NPC(game.NPCSprites["Time Knight's Scribe"], d,
                    new Rectangle(1463, 302, 516, 388), Game1.g.Player, game.Font, game, "Egypt", "Time Knight's Scribe", false);
                this.scribe.FacingRight = false;
                this.AddNPC("Time Knight's Scribe", this.scribe);
            }

            // The three demons share one key check. displayName gives each one the name shown to
            // the player, while Name keeps the sprite and speaker key.
            if(!nPCs.ContainsKey("Demon Paul"))
            {
                this.demonPaul = new NPC(game.NPCSprites["Demon Paul"], new List<string>()
                {
                    "Darren! Where's Tim's gift? Maybe you don't want to be friends."
                },
                    new Rectangle(3712, -87, 516, 388), Game1.g.Player, game.Font, game, "Treachery", "Demon Paul", false);
                this.demonPaul.FacingRight = false;
                this.demonPaul.displayName = "Paulaixoch";
                this.AddNPC("Demon Paul", this.demonPaul);

                this.demonAlan = new NPC(game.NPCSprites["Demon Alan"], new List<string>()
                {
                    "The left side of treachery is to the left."
                },
                    new Rectangle(3549, -105, 516, 388), Game1.g.Player, game.Font, game, "Treachery", "Demon Alan", false);
                this.demonAlan.FacingRight = true;
                this.demonAlan.displayName = "Alanvuzahr";
                this.AddNPC("Demon Alan", this.demonAlan);

                this.demonTim = new NPC(game.NPCSprites["Demon Tim"], new List<string>()
                {
                    "Who put"
                },
                new Rectangle(2414, -84, 516, 388), Game1.g.Player, game.Font, game, "", "Demon Tim", false);
                this.demonTim.FacingRight = true;
                this.demonTim.displayName = "Timrog'nadauth";
                this.AddNPC("Demon Tim", this.demonTim);
            }
        }

        /// <summary>
        /// Called once from Update after all flags are removed. Dialogue is cleared before the new
        /// line is added, so each guard ends with exactly one line and the chained name.
        /// </summary>
        public void UpdateEgypt()
        {

            this.pharaohGuardOne.ClearDialogue();
            this.pharaohGuardTwo.ClearDialogue();
            this.pharaohGuardThree.ClearDialogue();

            this.pharaohGuardOne.Name = "Chained Pharaoh Guard";
            this.pharaohGuardTwo.Name = "Chained Pharaoh Guard";
            this.pharaohGuardThree.Name = "Chained Pharaoh Guard";


            this.pharaohGuardOne.Dialogue.Add("You know, these chains are actually kinda warm.");
            this.pharaohGuardTwo.Dialogue.Add("Awww, all these guys got new chains and I'm still stuck with my old ones. That's what I get for being brand loyal.");
            this.pharaohGuardThree.Dialogue.Add("That damned Time Knight came through here with his chariot and army of beasts again. I knew we shouldn't have built that ramp on the temple...");
        }

        /// <summary>
        /// Entry point for other code to start the burn locker scene. It marks the scene as played,
        /// which Update needs before talking to the shop can finish the trenchcoat quest.
        /// </summary>
        public void StartBurnLockerScene()
        {
            this.chapterBooleans["playedBurnLockerScene"] = true;
            this.state = GameState.Cutscene;
            this.chapterFourScenes = ChapterFourScenes.burnLockerScene;
        }

        /// <summary>
        /// Reports whether the history machine quest has been received, read from
        /// receivedHistoryMachineQuest.
        /// </summary>
        public bool AlteredHistoryRoom()
        {
            return this.chapterBooleans["receivedHistoryMachineQuest"];
        }

        /// <summary>
        /// True once the player has passed x 700 in AxisOfHistoricalReality with the history
        /// machine quest active.
        /// </summary>
        public bool DiscoveredMissingMachine()
        {
            return this.chapterBooleans["foundMachineMissing"];
        }
    }
}
