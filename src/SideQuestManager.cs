/*
 * Holds everything about side quests that outlives a single chapter: the side-quest NPCs (keyed by
 * name in nPCs), the side quests, the side-quest cutscenes and the elf ghosts that follow Daryl.
 * Chapters call AddNPCs and Update every frame. Quests and maps start a side-quest scene by
 * setting sideQuestScenes and the chapter state to Cutscene; the chapter then plays the scene this
 * manager picks, and once play is back in Game the scene is over and sideQuestScenes is cleared.
 * Update also starts the side-quest scenes whose triggers are NPC conversations.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// One manager is built from a Game1 and reads its player, camera, font, quests and chapters
    /// through it. The ghost list is static, so building a new manager clears the followers left by
    /// any earlier one.
    /// </summary>
    public class SideQuestManager
    {
        Game1 game;
        Player player;

        /// <summary>
        /// Keys are not always the NPC's own name: "Party Paul" is built as "Paul", and
        /// "TrenchcoatCronyVents" as "Trenchcoat Employee". Save data is matched against these
        /// keys.
        /// </summary>
        public Dictionary<string, NPC> nPCs = new Dictionary<string, NPC>();

        /// <summary>
        /// An off-map NPC that scenes borrow as a speaker, renaming it as they go.
        /// </summary>
        public NPC randomNPC;
        /// <summary>
        /// This is the same object stored in nPCs under "Mustachioed Portal Repair Specialist", so
        /// changes through either reach both.
        /// </summary>
        public NPC mustachioedSpecialist;

        /// <summary>
        /// Because the list is static, every manager shares it; UpdateGhostFollowers adds to it and
        /// the constructor empties it.
        /// </summary>
        public static List<ElfGhostFollower> ghostFollowers = new List<ElfGhostFollower>();

        /// <summary>
        /// none is the default value and means no scene is pending. Every other value except
        /// princessPhotoScene needs an entry in scenes, or SetCurrentScene throws on the dictionary
        /// lookup.
        /// </summary>
        public enum SideQuestScenes
        {
            none, BetaTImeKnightPhaseTwoStarts, deliveringWarlordsMessage, elvesMoveOn, findingMonicasDiaryScene, findingMonicasRoomScene,
            frenchSpyAppears, gettingBovaInfoScene, gettingKarinInfoScene, meetingWatsonInPyramid, mustacheQuest, mustacheRememberedPassword1,
            mustacheRememberedPassword2, returnToMustacheWithDrives, scribeScene, shivAppearOne, shivAppearTwo, shivAppearThree, watsonAltarScene,
            watsonFoundFrankensteinClues, watsonMovesToPyramid, princessPhotoScene,
            becomingTrenchcoat, bio101TrapStart, bio101TrapEnd, boughtPlansScene, countRogerDrowning, deathOfWobbles, deliverCasserole,
            divorceAlan1, divorceAlan2, divorcePaul1, dominiqueCured, finishLoverQuest, finishedTrenchcoatQuest, finishingOmarQuestOne,
            finishingOmarQuestTwo, finishBackgroundCheckQuest, finishBaltoQuest, finishDivorceQuest, finishingWatsonQuest, speakWithFakeBalto,
            startBaltoQuest, chefFlexLeaves, arenaIntro
        }
        /// <summary>
        /// StartScene and StartPrincessPhotoScene set this; Update resets it to none on any frame
        /// the chapter is not in the Cutscene state.
        /// </summary>
        public SideQuestScenes sideQuestScenes;
        /// <summary>
        /// This is only filled when SetCurrentScene is called, and it stays on the last scene until
        /// the next call.
        /// </summary>
        public Cutscene currentScene;

        /// <summary>
        /// This names which prompt UpdateSideQuestDecision shows; none sends play straight back to
        /// the Game state.
        /// </summary>
        public enum Decisions { none, moneyMachine }
        public Decisions decisions;

        /// <summary>
        /// Each quest object is created once in the constructor and registered in game.AllQuests.
        /// NPCs and CurrentQuests hold these same instances, so the == comparisons in Update work
        /// by reference.
        /// </summary>
        public ASecondChanceAtLove aSecondChanceAtLove;
        public AStudyInBluePart2 aStudyInBluePart2;
        public AStudyInBluePart4 aStudyInBluePart4;
        public AllElvesGoToHeaven allElvesGoToHeaven;
        public BackgroundCheck backgroundCheck;
        public BaltoQuits baltoQuits;
        public BioTear bioTear;
        public DesertDimensions desertDimensions;
        public ElvenSpirits elvenSpirits;
        /// <summary>
        /// These quests are private, so code elsewhere reaches them only through game.AllQuests or
        /// the NPCs holding them.
        /// </summary>
        ElfProblems elfProblems;
        AStudyInBluePart3 aStudyInBluePart3;
        ThePainsOfTaxEvasion thePainsOfTaxEvasion;
        BrovasRebuttal brovasRebuttal;
        BrovasRebuttalPart2 brovasRebuttalPart2;
        public DimensionDenouement finalRift;
        public FinancialRestructuring financialRestructuring;
        public FlowersForWobbles flowersForWobbles;
        public InfiltrationTrenchcoatKid infiltrationTrenchcoatKid;
        public IrreconcilableDifferences irreconcilableDifferences;
        public LocalAdvertising localAdvertising;
        public LocalAdvertisingAgain localAdvertisingAgain;
        public LockerLoser lockerLoser;
        public PoolesBoy poolesBoy;
        public RememberingThePassword rememberingThePassword;
        public SurpriseBiology surpriseBiology;
        DorksAndDroolersTwo dorksAndDroolersTwo;
        ReconstructionAsp reconstructionAsp;
        EliminateAsp eliminateAsp;
        ReconstructionAntivirus reconstructionAntivirus;
        EliminateAntivirusUltimate eliminateAntivirusUltimate;

        /// <summary>
        /// This is the same instance that scenes holds under mustacheQuest, so it is reused each
        /// time that scene plays.
        /// </summary>
        public PhoneCallCutscene mustacheQuestScene;
        /// <summary>
        /// Each of these phone calls is built once and replays as the same object. The exception is
        /// princessPhotoScene, which stays null until StartPrincessPhotoScene builds it.
        /// </summary>
        PhoneCallCutscene watsonFoundFrankensteinClues, gettingKarinInfoScene, gettingBovaInfoScene, findingMonicasRoomScene,
            findingMonicasDiaryScene, shivAppearOne, shivAppearTwo, shivAppearThree, princessPhotoScene;

        /// <summary>
        /// The constructor fills this once, and nothing in this class adds to it or removes from it
        /// afterwards.
        /// </summary>
        Dictionary<SideQuestScenes, Cutscene> scenes = new Dictionary<SideQuestScenes, Cutscene>();
        /// <summary>
        /// This starts false in every new manager, so the Quest Hall introduction plays on the
        /// first talk after each new manager is built.
        /// </summary>
        bool arenaIntroPlayed;

        public SideQuestManager(Game1 g)
        {
            game = g;
            player = g.Player;
            // The static followers from an earlier manager are dropped here.
            ghostFollowers.Clear();

            // This placeholder sits off screen at (-1000, -1000) with no size and an empty
            // dialogue list. Scenes speak through it without placing it on any map.
            randomNPC = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "", "Paul", false);

            aSecondChanceAtLove = new ASecondChanceAtLove(false);
            aStudyInBluePart2 = new AStudyInBluePart2(false);
            aStudyInBluePart4 = new AStudyInBluePart4(false);
            allElvesGoToHeaven = new AllElvesGoToHeaven(false);
            backgroundCheck = new BackgroundCheck(false);
            baltoQuits = new BaltoQuits(false);
            bioTear = new BioTear(false);
            desertDimensions = new DesertDimensions(false);
            elvenSpirits = new ElvenSpirits(false);
            elfProblems = new ElfProblems(false);
            finalRift = new DimensionDenouement(false);
            aStudyInBluePart3 = new AStudyInBluePart3(false);
            thePainsOfTaxEvasion = new ThePainsOfTaxEvasion(false);
            brovasRebuttal = new BrovasRebuttal(false);
            brovasRebuttalPart2 = new BrovasRebuttalPart2(false);
            financialRestructuring = new FinancialRestructuring(false);
            flowersForWobbles = new FlowersForWobbles(false);
            infiltrationTrenchcoatKid = new InfiltrationTrenchcoatKid(false);
            irreconcilableDifferences = new IrreconcilableDifferences(false);
            localAdvertising = new LocalAdvertising(false);
            localAdvertisingAgain = new LocalAdvertisingAgain(false);
            lockerLoser = new LockerLoser(false);
            poolesBoy = new PoolesBoy(false);
            rememberingThePassword = new RememberingThePassword(false);
            surpriseBiology = new SurpriseBiology(false);
            dorksAndDroolersTwo = new DorksAndDroolersTwo(false);
            reconstructionAsp = new ReconstructionAsp(false);
            eliminateAsp = new EliminateAsp(false);
            reconstructionAntivirus = new ReconstructionAntivirus(false);
            eliminateAntivirusUltimate = new EliminateAntivirusUltimate(false);

            // AddNPC looks a saved quest up in game.AllQuests by its name, so every quest an NPC
            // can hold must be registered here before AddNPCs runs.
            foreach (Quest q in new List<Quest> { aSecondChanceAtLove, aStudyInBluePart2, aStudyInBluePart4, allElvesGoToHeaven, backgroundCheck,
                baltoQuits, bioTear, desertDimensions, elvenSpirits, elfProblems, finalRift, aStudyInBluePart3, thePainsOfTaxEvasion, brovasRebuttal, brovasRebuttalPart2, financialRestructuring, flowersForWobbles,
                infiltrationTrenchcoatKid, irreconcilableDifferences, localAdvertising, localAdvertisingAgain, lockerLoser, poolesBoy,
                rememberingThePassword, surpriseBiology, dorksAndDroolersTwo, reconstructionAsp, eliminateAsp, reconstructionAntivirus, eliminateAntivirusUltimate })
            {
                // The key is QuestName, which is what a save stores in a wrapper's questName.
                game.AllQuests.Add(q.QuestName, q);
            }

            // The short scenes are phone calls: a chain of lines on the borrowed speaker.
            mustacheQuestScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Password? What password? Oh, THE password. For the Friendly Terminal, yeah, I had it written down somewhere...",
                    "Problem is, I wrote it on my hard drives and some nasty bugs crawled off with 'em. Bring 'em back and maybe it'll come back to me." }, "Mustachioed Portal Repair Specialist"),
                new PhoneCallSceneDIalogue(new List<string>{ "A missing password! Splendid. Daryl, you heard the man. Retrieve those drives at once!" }, "Dr. Watson")
            }, new List<string>() { "Dr. Watson" }, false, true);
            // Each of these calls is one speaker's chain of lines, built once with the same
            // trailing flags as the others.
            watsonFoundFrankensteinClues = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Daryl! This journal belongs to someone named Karin. Her notes mention the Science Room again and again.",
                    "If anyone knows where my dear Sherlock has gone, it is this Karin person. To the Science Room, then!" }, "Dr. Watson")
            }, new List<string>() { "Dr. Watson" }, false, true);
            gettingKarinInfoScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "PRINTING FILE: KARIN. PLEASE COLLECT YOUR DOCUMENT AT THE TERMINAL." }, "I-73 JR"),
                new PhoneCallSceneDIalogue(new List<string>{ "Ah! Finally, a document. Documents cannot lie. Read it, Daryl, and tell me what it says!" }, "Dr. Watson")
            }, new List<string>() { "Dr. Watson" }, false, true);
            // Unlike the other calls, this one passes an empty list in place of a speaker name.
            gettingBovaInfoScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "FINGERPRINT ACCEPTED. PRINTING FILE: AGENT BROVA. PLEASE COLLECT YOUR DOCUMENT AT THE TERMINAL." }, "I-73 JR")
            }, new List<string>(), false, true);
            findingMonicasRoomScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "So this is where Monica has been hiding all this time. There has to be something in here that tells us where she went." }, "Dr. Watson")
            }, new List<string>() { "Dr. Watson" }, false, true);
            findingMonicasDiaryScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Monica's diary! Every answer we need must be in these pages. Bring it to me at once, Daryl!" }, "Dr. Watson")
            }, new List<string>() { "Dr. Watson" }, false, true);
            // The three Shiv calls are separate objects, so each can be triggered on its own
            // through its own enum value.
            shivAppearOne = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Who dares to disturb the spirits of this place...?" }, "Shiv the Elf")
            }, new List<string>() { "Shiv the Elf" }, false, true);
            shivAppearTwo = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "You again! Leave my brothers in peace, mortal!" }, "Shiv the Elf")
            }, new List<string>() { "Shiv the Elf" }, false, true);
            shivAppearThree = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Enough! If you truly wish to set us free, come and find me." }, "Shiv the Elf")
            }, new List<string>() { "Shiv the Elf" }, false, true);

            // Each key may be added only once, because Dictionary.Add throws on a duplicate. The
            // phone calls are added as the fields above, not as copies.
            scenes.Add(SideQuestScenes.BetaTImeKnightPhaseTwoStarts, new BetaTImeKnightPhaseTwoStarts(game, game.Camera, player));
            scenes.Add(SideQuestScenes.deliveringWarlordsMessage, new DeliveringWarlordsMessage(game, game.Camera, player));
            scenes.Add(SideQuestScenes.elvesMoveOn, new ElvesMoveOn(game, game.Camera, player));
            scenes.Add(SideQuestScenes.findingMonicasDiaryScene, findingMonicasDiaryScene);
            scenes.Add(SideQuestScenes.findingMonicasRoomScene, findingMonicasRoomScene);
            scenes.Add(SideQuestScenes.frenchSpyAppears, new FrenchSpyAppears(game, game.Camera, player));
            scenes.Add(SideQuestScenes.gettingBovaInfoScene, gettingBovaInfoScene);
            scenes.Add(SideQuestScenes.gettingKarinInfoScene, gettingKarinInfoScene);
            scenes.Add(SideQuestScenes.meetingWatsonInPyramid, new MeetingWatsonInPyramid(game, game.Camera, player));
            scenes.Add(SideQuestScenes.mustacheQuest, mustacheQuestScene);
            scenes.Add(SideQuestScenes.mustacheRememberedPassword1, new MustacheRememberedPassword1(game, game.Camera, player));
            scenes.Add(SideQuestScenes.mustacheRememberedPassword2, new MustacheRememberedPassword2(game, game.Camera, player));
            scenes.Add(SideQuestScenes.returnToMustacheWithDrives, new ReturnToMustacheWithDrives(game, game.Camera, player));
            scenes.Add(SideQuestScenes.scribeScene, new ScribeScene(game, game.Camera, player));
            scenes.Add(SideQuestScenes.shivAppearOne, shivAppearOne);
            scenes.Add(SideQuestScenes.shivAppearTwo, shivAppearTwo);
            scenes.Add(SideQuestScenes.shivAppearThree, shivAppearThree);
            scenes.Add(SideQuestScenes.watsonAltarScene, new WatsonAltarScene(game, game.Camera, player));
            scenes.Add(SideQuestScenes.watsonFoundFrankensteinClues, watsonFoundFrankensteinClues);
            scenes.Add(SideQuestScenes.watsonMovesToPyramid, new WatsonMovesToPyramid(game, game.Camera, player));
            scenes.Add(SideQuestScenes.becomingTrenchcoat, new BecomingTrenchcoat(game, game.Camera, player));
            scenes.Add(SideQuestScenes.bio101TrapStart, new Bio101TrapStart(game, game.Camera, player));
            scenes.Add(SideQuestScenes.bio101TrapEnd, new Bio101TrapEnd(game, game.Camera, player));
            scenes.Add(SideQuestScenes.boughtPlansScene, new BoughtPlansScene(game, game.Camera, player));
            scenes.Add(SideQuestScenes.countRogerDrowning, new CountRogerDrowning(game, game.Camera, player));
            scenes.Add(SideQuestScenes.deathOfWobbles, new DeathOfWobbles(game, game.Camera, player));
            scenes.Add(SideQuestScenes.deliverCasserole, new DeliverCasserole(game, game.Camera, player));
            scenes.Add(SideQuestScenes.divorceAlan1, new DivorceAlan1(game, game.Camera, player));
            scenes.Add(SideQuestScenes.divorceAlan2, new DivorceAlan2(game, game.Camera, player));
            scenes.Add(SideQuestScenes.divorcePaul1, new DivorcePaul1(game, game.Camera, player));
            scenes.Add(SideQuestScenes.dominiqueCured, new DominiqueCured(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishLoverQuest, new FinishLoverQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishedTrenchcoatQuest, new FinishedTrenchcoatQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishingOmarQuestOne, new FinishingOmarQuestOne(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishingOmarQuestTwo, new FinishingOmarQuestTwo(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishBackgroundCheckQuest, new FinishBackgroundCheckQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishBaltoQuest, new FinishBaltoQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishDivorceQuest, new FinishDivorceQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.finishingWatsonQuest, new FinishingWatsonQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.speakWithFakeBalto, new SpeakWithFakeBalto(game, game.Camera, player));
            scenes.Add(SideQuestScenes.startBaltoQuest, new StartBaltoQuest(game, game.Camera, player));
            scenes.Add(SideQuestScenes.chefFlexLeaves, new ChefFlexLeaves(game, game.Camera, player));
            // After this line, every enum value except none and princessPhotoScene has a scene.
            scenes.Add(SideQuestScenes.arenaIntro, new ArenaIntro(game, game.Camera, player));
        }

        /// <summary>
        /// Picks the scene object that sideQuestScenes names.
        /// </summary>
        public void SetCurrentScene()
        {
            // The princess call is rebuilt per photo with a face argument, so it is kept outside
            // scenes. Any other value that is missing from scenes, including none, makes the
            // indexer throw.
            if (sideQuestScenes == SideQuestScenes.princessPhotoScene)
                currentScene = princessPhotoScene;
            else
                currentScene = scenes[sideQuestScenes];
        }

        /// <summary>
        /// Each NPC is built once, the frame its key is first missing.
        /// </summary>
        public void AddNPCs()
        {
            // One key stands for its whole block. The block's NPCs are added together, so checking
            // the first is enough as long as nothing else adds them.
            if (!nPCs.ContainsKey("Paul"))
            {
                // Paul and Alan keep their locker in North Hall; until the later chapters bring
                // them back (UpdateDialogueForCH3) the chapters place their own Paul and Alan.
                AddNPC("Paul", new NPC(game.NPCSprites["Paul"], new List<string>() { "Get back to work, Junior Baby Intern." },
                    new Rectangle(2880, 292, 516, 388), player, game.Font, game, "", "Paul", false));
                AddNPC("Alan", new NPC(game.NPCSprites["Alan"], new List<string>() { "Don't just stand there, we've got a business to run." },
                    new Rectangle(2730, 292, 516, 388), player, game.Font, game, "", "Alan", false));
                // This runs after AddNPC, so it overrides the facing restored from the save.
                nPCs["Alan"].FacingRight = true;
            }

            // The party versions use Paul's and Alan's sprites under separate keys, so they keep
            // their own dialogue and save state apart from the real pair.
            if (!nPCs.ContainsKey("Party Paul"))
            {
                AddNPC("Party Paul", new NPC(game.NPCSprites["Paul"], new List<string>() { "Party on, Junior Baby Intern!" },
                    new Rectangle(1200, 290, 516, 388), player, game.Font, game, "", "Paul", false));
                AddNPC("Party Alan", new NPC(game.NPCSprites["Alan"], new List<string>() { "Best. Party. Ever." },
                    new Rectangle(1400, 290, 516, 388), player, game.Font, game, "", "Alan", false));
                AddNPC("Party Michelle", new NPC(game.NPCSprites["Party Michelle"], new List<string>() { "Have you seen Chelsea? She was here a minute ago." },
                    new Rectangle(1600, 290, 516, 388), player, game.Font, game, "", "Party Michelle", false));
                // Chelsea is a subclass that starts with a single empty line of dialogue.
                AddNPC("Chelsea", new Chelsea(game.NPCSprites["Chelsea"], new List<string>() { "" },
                    new Rectangle(1800, 290, 516, 388), player, game.Font, game, "", "Chelsea", false));
            }

            // The Keeper's map name is what Update compares with the current map before it opens
            // the Quest Hall.
            if (!nPCs.ContainsKey("Keeper of the Quests"))
            {
                AddNPC("Keeper of the Quests", new NPC(game.NPCSprites["Keeper of the Quests"], new List<string>() { "Seek ye a quest? The Quest Hall awaits." },
                    new Rectangle(1400, 290, 516, 388), player, game.Font, game, "Gym Lobby", "Keeper of the Quests", false));
                AddNPC("Weapons Master", new NPC(game.NPCSprites["Weapons Master"], new List<string>() { "Train hard, and no weapon shall fail you." },
                    new Rectangle(1000, 290, 516, 388), player, game.Font, game, "Gym Lobby", "Weapons Master", false));
                // Like Alan above, this facing is set after any saved value has been restored, and
                // it wins.
                nPCs["Weapons Master"].FacingRight = true;
            }

            // The Skill Sorceress keeps to the guild's realm behind the Dwarves & Druids Club.
            if (!nPCs.ContainsKey("Skill Sorceress"))
            {
                // The Sorceress starts with no quest; Update gives her the engine adventures one
                // at a time.
                AddNPC("Skill Sorceress", new NPC(game.NPCSprites["Skill Sorceress"], new List<string>() { "" },
                    new Rectangle(400, 290, 516, 388), player, game.Font, game, "Realm of the Beta Boss", "Skill Sorceress", false));
            }

            if (!nPCs.ContainsKey("Music Teacher"))
            {
                AddNPC("Music Teacher", new NPC(game.NPCSprites["Music Teacher"], new List<string>() { "Practice, practice, practice! That is the only way to Vienna." },
                    new Rectangle(900, 290, 516, 388), player, game.Font, game, "Vienna Waiting Room", "Music Teacher", false));
                AddNPC("Vienna Receptionist", new NPC(game.NPCSprites["Vienna Receptionist"], new List<string>() { "Please take a seat. The maestro will see you shortly." },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "Vienna Waiting Room", "Vienna Receptionist", false));
            }

            if (!nPCs.ContainsKey("Dr. Watson"))
            {
                // Watson uses the constructor overload that takes a quest after the dialogue,
                // starting him on part two.
                AddNPC("Dr. Watson", new NPC(game.NPCSprites["Dr. Watson"], new List<string>() { "Have you seen Sherlock? He has been missing for days!" }, aStudyInBluePart2,
                    new Rectangle(1200, 290, 516, 388), player, game.Font, game, "Center of the Universe", "Dr. Watson", false));
                AddNPC("Sherlock Holmes", new NPC(game.NPCSprites["Sherlock Holmes"], new List<string>() { "Elementary." },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "", "Sherlock Holmes", false));
                AddNPC("I-73 JR", new NPC(game.NPCSprites["I-73 JR"], new List<string>() { "HELLO. I AM THE FRIENDLY TERMINAL. HOW MAY I HELP YOU?" },
                    new Rectangle(1700, 290, 516, 388), player, game.Font, game, "Center of the Universe", "I-73 JR", false));
                // The specialist is kept in a field before being added, so the save restore in
                // AddNPC applies to the same object the field holds.
                mustachioedSpecialist = new NPC(game.NPCSprites["Mustachioed Portal Repair Specialist"], new List<string>() { "These portals don't fix themselves, y'know." },
                    new Rectangle(7600, 290, 516, 388), player, game.Font, game, "Intermediate Science", "Mustachioed Portal Repair Specialist", false);
                AddNPC("Mustachioed Portal Repair Specialist", mustachioedSpecialist);
            }

            if (!nPCs.ContainsKey("Agent Brova"))
            {
                // Brova starts on the tax quest; Update then gives the two rebuttal quests once
                // each earlier one is rewarded.
                AddNPC("Agent Brova", new NPC(game.NPCSprites["Agent Brova"], new List<string>() { "This hill belongs to the government now. Move along." }, thePainsOfTaxEvasion,
                    new Rectangle(1300, 290, 516, 388), player, game.Font, game, "Crash Site", "Agent Brova", false));
                AddNPC("Mikrov", new NPC(game.NPCSprites["Mikrov"], new List<string>() { "Psst. I need someone to look into that agent for me." },
                    new Rectangle(900, 290, 516, 388), player, game.Font, game, "Crash Site", "Mikrov", false));
                nPCs["Mikrov"].FacingRight = true;
            }

            if (!nPCs.ContainsKey("Babe Ruth"))
            {
                // This is the one NPC here with a 210 by 299 rectangle instead of 516 by 388.
                AddNPC("Babe Ruth", new HumanHamMelt(game.NPCSprites["Babe Ruth"], new List<string>() { "Batter up!" }, surpriseBiology,
                    new Rectangle(5000, 250, 210, 299), player, game.Font, game, "Intermediate Science", "Babe Ruth", false));
            }

            if (!nPCs.ContainsKey("Count Roger"))
            {
                AddNPC("Count Roger", new CountRoger(game.NPCSprites["Count Roger"], new List<string>() { "Help! I can't swim!" },
                    new Rectangle(1400, 290, 516, 388), player, game.Font, game, "The Sea", "Count Roger", false));
            }

            if (!nPCs.ContainsKey("Omar the Elf"))
            {
                // Update checks which quest Omar currently holds to decide which of his two
                // closing scenes plays.
                AddNPC("Omar the Elf", new GhostElfNPC(game.NPCSprites["Omar the Elf"], new List<string>() { "Boo! ...Did I scare you? Please say I scared you." }, elfProblems,
                    new Rectangle(650, 290, 516, 388), player, game.Font, game, "Walk In Safe", "Omar the Elf", false));
                AddNPC("Shiv the Elf", new GhostElfNPC(game.NPCSprites["Shiv the Elf"], new List<string>() { "..." },
                    new Rectangle(1600, 290, 516, 388), player, game.Font, game, "", "Shiv the Elf", false));
            }

            if (!nPCs.ContainsKey("The Gardener"))
            {
                AddNPC("The Gardener", new NPC(game.NPCSprites["The Gardener"], new List<string>() { "Careful where you step. These flowers took years." },
                    new Rectangle(3800, 290, 516, 388), player, game.Font, game, "Room 5", "The Gardener", false));
            }

            if (!nPCs.ContainsKey("Drew"))
            {
                // Drew is given a null quest explicitly through the quest-taking constructor.
                AddNPC("Drew", new Drew(game.NPCSprites["Drew"], new List<string>() { "Check out my new look. Pretty sweet, right?" }, null,
                    new Rectangle(1100, 290, 516, 388), player, game.Font, game, "", "Drew", false));
                AddNPC("Albert Einstein", new NPC(game.NPCSprites["Albert Einstein"], new List<string>() { "Time is relative. So is my patience." },
                    new Rectangle(1300, 290, 516, 388), player, game.Font, game, "", "Albert Einstein", false));
                AddNPC("Jason Mysterio", new NPC(game.NPCSprites["Jason Mysterio"], new List<string>() { "The truth is out there. Probably in the vents." },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "", "Jason Mysterio", false));
                AddNPC("Journal Enthusiast", new NPC(game.NPCSprites["Journal Enthusiast"], new List<string>() { "Have you found any journals? I collect them." },
                    new Rectangle(1700, 290, 516, 388), player, game.Font, game, "", "Journal Enthusiast", false));
                AddNPC("Ebenezer Scrooge", new NPC(game.NPCSprites["Ebenezer Scrooge"], new List<string>() { "Bah! Humbug!" }, poolesBoy,
                    new Rectangle(1900, 290, 516, 388), player, game.Font, game, "", "Ebenezer Scrooge", false));
                AddNPC("Chef Flex", new NPC(game.NPCSprites["Chef Flex"], new List<string>() { "Kitchen's closed. Unless you're buying." },
                    new Rectangle(1200, 290, 516, 388), player, game.Font, game, "Kitchen", "Chef Flex", false));
                // The Scribe and the French Soldier start at hand-placed coordinates instead of
                // the common y of 290.
                AddNPC("Time Knight's Scribe", new NPC(game.NPCSprites["Time Knight's Scribe"], new List<string>() { "My brother is a genius, you know." },
                    new Rectangle(1463, 302, 516, 388), player, game.Font, game, "", "Time Knight's Scribe", false));
            }

            if (!nPCs.ContainsKey("French Soldier"))
            {
                AddNPC("French Soldier", new NPC(game.NPCSprites["French Soldier"], new List<string>() { "My heart belongs to another... but she is so far away." },
                    new Rectangle(1527, 252, 516, 388), player, game.Font, game, "", "French Soldier", false));
                // This NPC reuses the Portal Repair Specialist's sprite and starts with the lover
                // quest.
                AddNPC("French Specialist", new NPC(game.NPCSprites["Portal Repair Specialist"], new List<string>() { "Love is a portal. Trust me, I fix those." }, aSecondChanceAtLove,
                    new Rectangle(1200, 290, 516, 388), player, game.Font, game, "", "French Specialist", false));
                AddNPC("French Spy", new NPC(game.NPCSprites["French Spy"], new List<string>() { "I am not a spy. Zat is what a spy would say, non?" },
                    new Rectangle(1800, 290, 516, 388), player, game.Font, game, "Napoleon's Camp", "French Spy", false));
                // The messenger starts at x = -1000, off to the left of any map, and has no map
                // name.
                AddNPC("Messenger Boy", new NPC(game.NPCSprites["Messenger Boy"], new List<string>() { "Message for you!" },
                    new Rectangle(-1000, 0, 516, 388), player, game.Font, game, "", "Messenger Boy", false));
                AddNPC("Dr. Dominique Jean Larrey", new DrDominique(game.NPCSprites["Dr. Dominique Jean Larrey"], new List<string>() { "Step right up for Dr. Larrey's patented pills!" },
                    new Rectangle(1400, 290, 516, 388), player, game.Font, game, "", "Dr. Dominique Jean Larrey", false));
            }

            // The rift quests come from the portal repairman in the glitching Main Lobby.
            if (!nPCs.ContainsKey("Portal Repair Specialist"))
            {
                // The specialist starts on desertDimensions; UpdateDialogueForCH3 adds bioTear and
                // UpdateDialogueForCH4 adds finalRift.
                AddNPC("Portal Repair Specialist", new NPC(game.NPCSprites["Portal Repair Specialist"], new List<string>() { "These rifts don't close themselves, y'know." }, desertDimensions,
                    new Rectangle(1200, 290, 516, 388), player, game.Font, game, "Main Lobby", "Portal Repair Specialist", false));
                AddNPC("Gabe Speercy", new GabeSpeercy(game.NPCSprites["Gabe Speercy"], new List<string>() { "I can never remember my locker combo." }, lockerLoser,
                    new Rectangle(1600, 290, 516, 388), player, game.Font, game, "South Hall", "Gabe Speercy", false));
            }

            if (!nPCs.ContainsKey("Balto"))
            {
                // Balto and Fake Balto share one sprite. Fake Balto has no map until Update moves
                // him to The Quad during the Balto quest.
                AddNPC("Balto", new NPC(game.NPCSprites["Balto"], new List<string>() { "I'm never going back to that locker. Never!" },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "", "Balto", false));
                AddNPC("Fake Balto", new NPC(game.NPCSprites["Balto"], new List<string>() { "Who, me? I'm Balto. Definitely Balto." },
                    new Rectangle(1300, 290, 516, 388), player, game.Font, game, "", "Fake Balto", false));
                AddNPC("Trenchcoat Door Man", new NPC(game.NPCSprites["Trenchcoat Employee"], new List<string>() { "Members only." },
                    new Rectangle(1500, 290, 516, 388), player, game.Font, game, "Tenant Hallway East", "Trenchcoat Door Man", false));
                // The save entry for this NPC is matched by the key "TrenchcoatCronyVents", not by
                // its display name.
                AddNPC("TrenchcoatCronyVents", new NPC(game.NPCSprites["Trenchcoat Employee"], new List<string>() { "Keep it moving." },
                    new Rectangle(900, 290, 516, 388), player, game.Font, game, "", "Trenchcoat Employee", false));
            }
        }

        /// <summary>
        /// Adds the NPC and restores what the save holds for it.
        /// </summary>
        void AddNPC(string name, NPC npc)
        {
            // The NPC is added before the save is read, so it is present even with no save data; a
            // duplicate key throws here.
            nPCs.Add(name, npc);
            // With no wrappers at all, the values given to the constructor are kept.
            if (game.saveData.sideQuestNPCWrappers != null)
            {
                // The loop does not stop at the first match, so if several wrappers carry the same
                // name, the last one's values win.
                for (int i = 0; i < game.saveData.sideQuestNPCWrappers.Count; i++)
                {
                    if (name == game.saveData.sideQuestNPCWrappers[i].npcName)
                    {
                        npc.Dialogue = game.saveData.sideQuestNPCWrappers[i].dialogue;
                        npc.DialogueState = game.saveData.sideQuestNPCWrappers[i].dialogueState;
                        npc.FacingRight = game.saveData.sideQuestNPCWrappers[i].facingRight;
                        // A null questName means the save had no quest. The quest fields are then
                        // cleared, even a quest that was passed to the constructor.
                        if (game.saveData.sideQuestNPCWrappers[i].questName != null)
                        {
                            npc.QuestDialogue = game.saveData.sideQuestNPCWrappers[i].questDialogue;
                            // The saved name must be a key in game.AllQuests, which the
                            // constructor fills from the quest list.
                            npc.Quest = game.AllQuests[game.saveData.sideQuestNPCWrappers[i].questName];
                            npc.AcceptedQuest = game.saveData.sideQuestNPCWrappers[i].acceptedQuest;
                        }
                        else
                        {
                            npc.QuestDialogue = null;
                            npc.Quest = null;
                            npc.AcceptedQuest = false;
                        }
                        npc.MapName = game.saveData.sideQuestNPCWrappers[i].mapName;
                        npc.canTalk = game.saveData.sideQuestNPCWrappers[i].canTalk;
                        npc.PositionX = game.saveData.sideQuestNPCWrappers[i].positionX;
                        npc.PositionY = game.saveData.sideQuestNPCWrappers[i].positionY;
                        // The rectangle is moved to the same saved position, so it starts where
                        // the restored position says.
                        npc.RecX = game.saveData.sideQuestNPCWrappers[i].positionX;
                        npc.RecY = game.saveData.sideQuestNPCWrappers[i].positionY;
                    }
                }
            }
        }

        /// <summary>
        /// Runs in the Game and arena states: ends a side-quest scene that has handed control
        /// back, updates the NPCs and ghosts and checks the conversation triggers.
        /// </summary>
        public void Update()
        {
            Chapter chapter = game.CurrentChapter;
            // Any state other than Cutscene counts as the scene being over, so the selector goes
            // back to none.
            if (chapter.state != Chapter.GameState.Cutscene)
            {
                sideQuestScenes = SideQuestScenes.none;
            }

            // Every NPC is updated on every call, including those whose map is not the current
            // one.
            foreach (NPC npc in nPCs.Values)
            {
                npc.Update();
            }

            // The ghosts update before the state check below, so they also run in the arena
            // states.
            UpdateGhostFollowers();

            // The conversation and map triggers below run only in the Game state.
            if (chapter.state != Chapter.GameState.Game)
                return;

            // These are indexed directly, so each key read below must already exist in the
            // chapter's dictionary.
            Dictionary<string, bool> ch3 = game.ChapterThree.ChapterBooleans;
            Dictionary<string, bool> ch4 = game.ChapterFour.ChapterBooleans;

            // Chapter three: the trenchcoat infiltration for Paul and Alan.
            if (!ch3["turnedAwayByDoorman"] && game.CurrentQuests.Contains(infiltrationTrenchcoatKid) && nPCs["Trenchcoat Door Man"].Talking)
            {
                // This only records the refusal; no scene plays and the conversation stays open.
                ch3["turnedAwayByDoorman"] = true;
            }
            else if (ch3["givenEquipment"] && !ch3["movedToSideVents"] && infiltrationTrenchcoatKid.CompletedQuest && nPCs["Trenchcoat Door Man"].Talking)
            {
                // No flag is set here, so the scene can start again on each talk while
                // movedToSideVents stays false.
                StartScene(SideQuestScenes.becomingTrenchcoat, nPCs["Trenchcoat Door Man"]);
            }
            else if (ch3["finishedTrenchcoatMeetingQuest"] && nPCs["Alan"].Quest == infiltrationTrenchcoatKid && nPCs["Alan"].Talking)
            {
                // This depends on Alan still holding the infiltration quest when he is spoken to.
                StartScene(SideQuestScenes.finishedTrenchcoatQuest, nPCs["Alan"]);
            }

            // Chapter three: the surprise in Biology 101.
            if (!ch3["lockedInBio101"] && game.CurrentQuests.Contains(surpriseBiology) && chapter.CurrentMap is Biology101)
            {
                // The flag is set before the scene starts, so the trap plays only once; null is
                // passed because no conversation is open.
                ch3["lockedInBio101"] = true;
                StartScene(SideQuestScenes.bio101TrapStart, null);
            }
            else if (ch3["lockedInBio101"] && surpriseBiology.CompletedQuest && !surpriseBiology.GivenRewards && chapter.CurrentMap is Biology101
                && chapter.CurrentMap.EnemiesInMap.Count == 0)
            {
                // This fires only once Biology 101 has no enemies left and the quest's rewards are
                // still not given, and it sets no flag of its own.
                StartScene(SideQuestScenes.bio101TrapEnd, null);
            }

            // Chapter three: Count Roger in the sea.
            if (!ch3["pulledRogerFromWater"] && chapter.CurrentMap is TheSea && nPCs["Count Roger"].MapName == "The Sea")
            {
                // No flag is set here, so this repeats on any Game frame in The Sea until
                // pulledRogerFromWater is set or Roger's map name changes.
                StartScene(SideQuestScenes.countRogerDrowning, null);
            }

            // Chapter four: the divorce of Paul and Alan.
            if (ch4["acceptedDivorceQuest"] && !ch4["spokeWithAlanOne"] && nPCs["Alan"].Talking)
            {
                // Each step of the divorce chain sets its own flag before its scene plays. The
                // else-if chain means at most one step can fire per frame.
                ch4["spokeWithAlanOne"] = true;
                StartScene(SideQuestScenes.divorceAlan1, nPCs["Alan"]);
            }
            else if (ch4["spokeWithAlanOne"] && !ch4["spokeWithPaulOne"] && nPCs["Paul"].Talking)
            {
                // Paul is next only once Alan's first talk is recorded.
                ch4["spokeWithPaulOne"] = true;
                StartScene(SideQuestScenes.divorcePaul1, nPCs["Paul"]);
            }
            else if (ch4["spokeWithPaulOne"] && !ch4["spokeWithAlanTwo"] && nPCs["Alan"].Talking)
            {
                // This is Alan's second talk, which follows Paul's first.
                ch4["spokeWithAlanTwo"] = true;
                StartScene(SideQuestScenes.divorceAlan2, nPCs["Alan"]);
            }
            else if (ch4["spokeWithAlanTwo"] && !ch4["finishedDivorceQuest"] && player.StoryItems.ContainsKey("Dart Gun") && nPCs["Paul"].Talking)
            {
                // Closing the divorce needs the Dart Gun among the player's story items.
                ch4["finishedDivorceQuest"] = true;
                StartScene(SideQuestScenes.finishDivorceQuest, nPCs["Paul"]);
            }

            // Chapter four: Balto quits.
            if (ch4["finishedDivorceQuest"] && !ch4["startedBaltoQuest"] && nPCs["Paul"].Talking)
            {
                // StartScene already set Paul's Talking to false on the frame the divorce closed,
                // so this block cannot fire in that same frame.
                ch4["startedBaltoQuest"] = true;
                StartScene(SideQuestScenes.startBaltoQuest, nPCs["Paul"]);
            }
            else if (game.CurrentQuests.Contains(baltoQuits) && !ch4["spokeWithFakeBalto"] && nPCs["Fake Balto"].Talking)
            {
                // This needs the Balto quest to be active and the look-alike to be spoken to
                // before his flag is set.
                ch4["spokeWithFakeBalto"] = true;
                StartScene(SideQuestScenes.speakWithFakeBalto, nPCs["Fake Balto"]);
            }
            else if (ch4["spokeWithFakeBalto"] && !ch4["baltoQuestEndScenePlayed"] && nPCs["Paul"].Talking)
            {
                // Paul closes the Balto quest only after the fake Balto has been met.
                ch4["baltoQuestEndScenePlayed"] = true;
                StartScene(SideQuestScenes.finishBaltoQuest, nPCs["Paul"]);
            }

            // Chapter four: the agent, the casserole and the background check. Agent Brova's quests
            // follow one another; the casserole goes to Mikrov, who then wants Brova looked into.
            NPC brova = nPCs["Agent Brova"];
            // The Quest == null and !Talking guards mean a follow-up is given only while Brova is
            // free. For example, once the tax quest is rewarded and the first rebuttal is not, he
            // gets the first rebuttal.
            if (brova.Quest == null && !brova.Talking && thePainsOfTaxEvasion.GivenRewards && !brovasRebuttal.GivenRewards)
            {
                brova.AddQuest(brovasRebuttal);
            }
            else if (brova.Quest == null && !brova.Talking && brovasRebuttal.GivenRewards && !brovasRebuttalPart2.GivenRewards)
            {
                // The second rebuttal follows the same way once the first is rewarded.
                brova.AddQuest(brovasRebuttalPart2);
            }
            // This sets no flag. Each talk to Mikrov while part two is active, and before he holds
            // backgroundCheck, removes one Poisoned Casserole and replays the delivery.
            if (game.CurrentQuests.Contains(brovasRebuttalPart2) && nPCs["Mikrov"].Quest != backgroundCheck && nPCs["Mikrov"].Talking)
            {
                player.RemoveStoryItem("Poisoned Casserole", 1);
                StartScene(SideQuestScenes.deliverCasserole, nPCs["Mikrov"]);
            }
            if (ch4["bovaInfoRead"] && !ch4["mikrovLeftHill"] && nPCs["Mikrov"].Talking)
            {
                // Reading Brova's file is the trigger for closing the background check at Mikrov.
                ch4["mikrovLeftHill"] = true;
                StartScene(SideQuestScenes.finishBackgroundCheckQuest, nPCs["Mikrov"]);
            }

            // Chapter four: the lovers, the weasel, the doctor and the chef.
            if (!ch4["finishedLoverQuest"] && aSecondChanceAtLove.CompletedQuest && nPCs["French Soldier"].Talking)
            {
                // The flag is set first, so the soldier's closing scene plays only once.
                ch4["finishedLoverQuest"] = true;
                StartScene(SideQuestScenes.finishLoverQuest, nPCs["French Soldier"]);
            }
            if (ch4["weaselInHistory"] && !ch4["wobblesDead"] && chapter.CurrentMap is NapoleonsCamp)
            {
                // No flag is set here, so the scene starts again each Game frame in Napoleon's
                // camp while wobblesDead is false.
                StartScene(SideQuestScenes.deathOfWobbles, null);
            }
            // Quest is null-checked before CompletedQuest is read, since the doctor may hold no
            // quest. The dominiqueCured flag is not set here.
            if (!ch4["dominiqueCured"] && nPCs["Dr. Dominique Jean Larrey"].Quest != null && nPCs["Dr. Dominique Jean Larrey"].Quest.CompletedQuest
                && nPCs["Dr. Dominique Jean Larrey"].Talking)
            {
                StartScene(SideQuestScenes.dominiqueCured, nPCs["Dr. Dominique Jean Larrey"]);
            }
            // This needs the chapter-three booth flag and a current map named exactly "Kitchen".
            if (!ch4["chefFlexLeavesPlayed"] && ch3["canTearBoothsDown"] && chapter.CurrentMap.MapName == "Kitchen" && nPCs["Chef Flex"].Talking)
            {
                ch4["chefFlexLeavesPlayed"] = true;
                StartScene(SideQuestScenes.chefFlexLeaves, nPCs["Chef Flex"]);
            }

            // The ghost elves.
            if (elfProblems.CompletedQuest && !game.CurrentQuests.Contains(elvenSpirits) && nPCs["Omar the Elf"].Quest == elfProblems && nPCs["Omar the Elf"].Talking)
            {
                // The first Omar scene needs the first quest done, the spirits quest not yet taken
                // and Omar still holding elfProblems.
                StartScene(SideQuestScenes.finishingOmarQuestOne, nPCs["Omar the Elf"]);
            }
            else if (elvenSpirits.CompletedQuest && !game.CurrentQuests.Contains(allElvesGoToHeaven) && nPCs["Omar the Elf"].Quest == elvenSpirits && nPCs["Omar the Elf"].Talking)
            {
                // The second Omar scene works the same way, one quest later.
                StartScene(SideQuestScenes.finishingOmarQuestTwo, nPCs["Omar the Elf"]);
            }

            // The Skill Sorceress hands out the Beta Boss Reconstruction Engine's adventures in turn:
            // the Asp, slain in the history chapter, from chapter three on; the Antivirus Ultimate,
            // slain in chapter three, from chapter four on. Taking one unlocks the engine; finishing
            // one shows its gate in the realm.
            NPC sorceress = nPCs["Skill Sorceress"];
            // This takes the first quest in this fixed order whose rewards are not yet given, or
            // null once all four are rewarded. For example, with both Asp quests rewarded it gives
            // reconstructionAntivirus.
            Quest adventure = new List<Quest> { reconstructionAsp, eliminateAsp, reconstructionAntivirus, eliminateAntivirusUltimate }.FirstOrDefault(q => !q.GivenRewards);
            // The >= test relies on the enum order of Game1.ChapterState: the Asp pair needs
            // chapterThree or later, and the antivirus pair needs chapterFour or later.
            if (sorceress.Quest == null && !sorceress.Talking && adventure != null
                && game.chapterState >= (adventure == reconstructionAsp || adventure == eliminateAsp ? Game1.ChapterState.chapterThree : Game1.ChapterState.chapterFour))
            {
                sorceress.AddQuest(adventure);
            }
            // This is set on every frame either reconstruction quest is active and is never
            // cleared here.
            if (game.CurrentQuests.Contains(reconstructionAsp) || game.CurrentQuests.Contains(reconstructionAntivirus))
            {
                game.betaBossManager.betaBossBooleans["betaBossEngineQuestUnlocked"] = true;
            }
            // This is likewise set on each frame once either reconstruction quest is rewarded.
            if (reconstructionAsp.GivenRewards || reconstructionAntivirus.GivenRewards)
            {
                game.betaBossManager.betaBossBooleans["betaBossEngineQuestCompleted"] = true;
            }

            // The Keeper of the Quests opens the Quest Hall; the first time with its introduction.
            if (nPCs["Keeper of the Quests"].Talking && chapter.CurrentMap.MapName == nPCs["Keeper of the Quests"].MapName)
            {
                // The first talk with this manager plays the introduction; every later talk goes
                // straight to the menu.
                if (!arenaIntroPlayed)
                {
                    arenaIntroPlayed = true;
                    StartScene(SideQuestScenes.arenaIntro, nPCs["Keeper of the Quests"]);
                }
                else
                {
                    // The talk is closed here without a cutscene, because the menu state takes
                    // over directly.
                    EndTalk(nPCs["Keeper of the Quests"]);
                    // The menu's content is loaded on each opening, before the state switch.
                    game.dwarvesDruidsMenu.LoadContent();
                    chapter.state = Chapter.GameState.arenaMenu;
                }
            }

            // Balto has run off; a look-alike turns up in the Quad while Daryl searches for him.
            if (game.CurrentQuests.Contains(baltoQuits) && !ch4["spokeWithFakeBalto"] && nPCs["Fake Balto"].MapName == String.Empty)
            {
                // The empty-name check means he is placed only once, so a map name set later
                // elsewhere is not overwritten.
                nPCs["Fake Balto"].MapName = "The Quad";
            }

            // Dr. Watson's search ends with Sherlock found.
            if (!ch4["finishedWatson"] && aStudyInBluePart4.CompletedQuest && nPCs["Dr. Watson"].Quest == aStudyInBluePart4 && nPCs["Dr. Watson"].Talking)
            {
                // This uses chapter four's finishedWatson flag, separate from the chapter-three
                // flag of the same name read in UpdateDialogueForCH4.
                ch4["finishedWatson"] = true;
                StartScene(SideQuestScenes.finishingWatsonQuest, nPCs["Dr. Watson"]);
            }
        }

        /// <summary>
        /// Closes the conversation that triggered a scene and hands over to it.
        /// </summary>
        void StartScene(SideQuestScenes scene, NPC talker)
        {
            // A null talker means the trigger was a map or quest state, not an open conversation.
            if (talker != null)
            {
                EndTalk(talker);
            }
            // Both fButtonRecs lists are emptied before the cutscene takes over.
            Chapter.effectsManager.fButtonRecs.Clear();
            Chapter.effectsManager.foregroundFButtonRecs.Clear();
            // The selector is set before the state switch. The next Update then sees Cutscene and
            // leaves the selector alone until play returns.
            sideQuestScenes = scene;
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
        }

        void EndTalk(NPC talker)
        {
            // The NPC flag, the chapter flag and the dialogue box are all cleared together;
            // leaving one set would keep the conversation open.
            talker.Talking = false;
            game.CurrentChapter.TalkingToNPC = false;
            Chapter.effectsManager.ClearDialogue();
        }

        /// <summary>
        /// Omar follows Daryl while his spirits quest runs and Shiv joins him for the last one;
        /// ElvesMoveOn clears them.
        /// </summary>
        void UpdateGhostFollowers()
        {
            // The Any check means each ghost is created once per run of its quest, even though
            // this runs every frame.
            if (game.CurrentQuests.Contains(elvenSpirits) && !ghostFollowers.Any(g => g.type == ElfGhostFollower.Type.omar))
            {
                ElfGhostFollower omar = new ElfGhostFollower(ElfGhostFollower.Type.omar);
                // The ghost loads content against the map that is current at the moment it is
                // created.
                omar.LoadContent(game.CurrentChapter.CurrentMap);
                ghostFollowers.Add(omar);
            }
            if (game.CurrentQuests.Contains(allElvesGoToHeaven) && !ghostFollowers.Any(g => g.type == ElfGhostFollower.Type.shiv))
            {
                ElfGhostFollower shiv = new ElfGhostFollower(ElfGhostFollower.Type.shiv);
                shiv.LoadContent(game.CurrentChapter.CurrentMap);
                ghostFollowers.Add(shiv);
            }
            // Every ghost is tested against every enemy on the current map on each update.
            foreach (ElfGhostFollower g in ghostFollowers)
            {
                g.Update();
                foreach (Enemy e in game.CurrentChapter.CurrentMap.EnemiesInMap)
                {
                    g.CheckEnemyCollisions(e);
                }
            }
        }

        /// <summary>
        /// The yes/no prompt of the sideQuestDecision state; both answers return to play.
        /// </summary>
        public void UpdateSideQuestDecision()
        {
            switch (decisions)
            {
                case Decisions.moneyMachine:
                    // A result of 1 accepts, 0 means no answer yet, and any other value closes the
                    // prompt without paying.
                    int result = Chapter.effectsManager.UpdateDecision("Put $" + Biology101.moneyMachineAmount + " into the machine?");
                    if (result == 1)
                    {
                        // An exact match is enough: with an amount of 100 and 100 money, the
                        // player pays and is left with 0.
                        if (player.Money >= Biology101.moneyMachineAmount)
                        {
                            player.Money -= Biology101.moneyMachineAmount;
                            game.ChapterThree.ChapterBooleans["openedBioGlass"] = true;
                        }
                        else
                        {
                            // Without enough money, the notice replaces any dialogue, and the
                            // prompt still closes below.
                            Chapter.effectsManager.ClearDialogue();
                            Chapter.effectsManager.AddInGameDialogue("You don't have enough money.", "", "Normal", 150);
                        }
                    }
                    // While the answer is 0 the state stays unchanged, so the prompt is asked
                    // again next frame.
                    if (result != 0)
                    {
                        decisions = Decisions.none;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                    }
                    break;
                // Any other decision value, including none, returns straight to play.
                default:
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    break;
            }
        }

        /// <summary>
        /// The princess takes a photograph and reacts with the face she was talking with.
        /// </summary>
        public void StartPrincessPhotoScene(string face)
        {
            // The photo is taken before the scene object is built.
            game.photoManager.TakePhoto();
            // The call is rebuilt on each photo so it carries the face passed in, which is why
            // SetCurrentScene handles it apart from scenes.
            princessPhotoScene = new PhoneCallCutscene(game, game.Camera, player, new List<PhoneCallSceneDIalogue>()
            {
                new PhoneCallSceneDIalogue(new List<string>{ "Ooh, a photograph! For my collection? You're so sweet, Daryl." }, "The Princess", face)
            }, new List<string>(), true, true);
            // This sets the selector and the state directly, the same way StartScene does, but
            // without closing a talk or clearing any fButtonRecs.
            sideQuestScenes = SideQuestScenes.princessPhotoScene;
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
        }

        /// <summary>
        /// Puts the real Paul and Alan back at their locker once the time travel quest is over.
        /// </summary>
        public void ReturnPaulAndAlanAfterTimeTravelQuest()
        {
            // Moving both back to North Hall reverses the empty map names set by
            // UpdateDialogueForCH4.
            nPCs["Paul"].MapName = "North Hall";
            nPCs["Alan"].MapName = "North Hall";
            nPCs["Paul"].ClearDialogue();
            nPCs["Paul"].Dialogue.Add("Where have you been? We've been stuck at this locker all day.");
            nPCs["Alan"].ClearDialogue();
            nPCs["Alan"].Dialogue.Add("Don't even ask. It's been a weird day.");
            // The divorce quest goes to Paul only in chapter four.
            if (game.chapterState == Game1.ChapterState.chapterFour)
            {
                nPCs["Paul"].AddQuest(irreconcilableDifferences);
            }
        }

        public void UpdateDialogueForCH3()
        {
            // Both are placed in North Hall again and handed their chapter-three quests.
            nPCs["Paul"].MapName = "North Hall";
            nPCs["Alan"].MapName = "North Hall";
            nPCs["Alan"].AddQuest(infiltrationTrenchcoatKid);
            // The Employee Task List is Paul and Alan's; Paul hands on its D&D task.
            nPCs["Paul"].AddQuest(dorksAndDroolersTwo);
            nPCs["Portal Repair Specialist"].AddQuest(bioTear);
            // Watson's third part depends on a chapter-two flag, so without it he gets no new
            // quest here.
            if (game.ChapterTwo.ChapterBooleans["finishedHistoryWatson"])
                nPCs["Dr. Watson"].AddQuest(aStudyInBluePart3);
            nPCs["Paul"].ClearDialogue();
            nPCs["Paul"].Dialogue.Add("Back to work, Junior Baby Intern. The Trenchcoat Kid isn't going to spy on himself.");
            // Only the Keeper's dialogue is replaced; his map and the Quest Hall trigger are
            // unchanged.
            nPCs["Keeper of the Quests"].ClearDialogue();
            nPCs["Keeper of the Quests"].Dialogue.Add("New adventures await in the Quest Hall, brave one.");
        }

        public void UpdateDialogueForCH4()
        {
            // Paul and Alan are lost in time until the time travel quest brings them back.
            nPCs["Paul"].MapName = String.Empty;
            // An empty map name is the same value Update checks for Fake Balto before placing him.
            nPCs["Alan"].MapName = String.Empty;
            nPCs["Dr. Watson"].ClearDialogue();
            nPCs["Dr. Watson"].Dialogue.Add("Sherlock is still out there somewhere. I can feel it.");
            // Part four depends on chapter three's finishedWatson flag.
            if (game.ChapterThree.ChapterBooleans["finishedWatson"])
                nPCs["Dr. Watson"].AddQuest(aStudyInBluePart4);
            // The specialist gets the final rift quest on top of whatever quest he currently
            // holds, through AddQuest.
            nPCs["Portal Repair Specialist"].AddQuest(finalRift);
        }

        public void UpdateDialogueForHistoryChange()
        {
            // The two French NPCs and the doctor are moved to history maps.
            nPCs["French Soldier"].MapName = "Battlefield Outskirts";
            nPCs["French Specialist"].MapName = "Battlefield Outskirts";
            nPCs["Dr. Dominique Jean Larrey"].MapName = "Napoleon's Camp";
            nPCs["Dr. Dominique Jean Larrey"].ClearDialogue();
            nPCs["Dr. Dominique Jean Larrey"].Dialogue.Add("History has changed, but my pills remain the same! Step right up!");
        }

        public void UpdateDialogueForParanormalChange()
        {
            // Only Jason Mysterio is moved and given new dialogue here.
            nPCs["Jason Mysterio"].MapName = "Paranormal Club";
            nPCs["Jason Mysterio"].ClearDialogue();
            nPCs["Jason Mysterio"].Dialogue.Add("The club's been taken over by a bunch of robots. Coincidence? I think not.");
        }
    }
}
