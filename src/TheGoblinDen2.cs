/*
 * Builds a quest challenge with a main path and a two-way branch. The constructor sets the reward
 * pool and entry settings, LoadContent and UnloadContent load and release a hut texture and hut
 * sound events, and CreateRounds wires the rounds together. Control runs startingRound → nextRound
 * → anotherNext → anotherAnotherNext → finalRound. There, branchDialogue offers branchOption1
 * (stored as nextRound) or branchOption2 (stored as branchRound), and both lead to
 * finalFinalRound, which ends the chain. LoadContent must run before CreateRounds because the huts
 * placed in the third round are built from the texture it loads. All waves use
 * EnemyLevel.ch4Tier3.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class TheGoblinDen2 : QuestChallenge
    {
        /// <summary>
        /// Texture shared by all five huts in the third round. It stays null until LoadContent
        /// runs, and CreateRounds passes whatever it holds at that moment to each hut it
        /// constructs.
        /// </summary>
        private Texture2D hutSprite;

        /// <summary>
        /// The pool holds eleven entries, with Money, Experience and Textbook each appearing twice
        /// under different arguments. numberOfRewardsAtEnd is 3.
        /// </summary>
        public TheGoblinDen2()
        {
            possibleRewards.Add(new Textbook(true));
            possibleRewards.Add(new Money(150));
            possibleRewards.Add(new EnemyDrop("Sapphire", new Rectangle()));
            possibleRewards.Add(new Karma(3));
            possibleRewards.Add(new Experience(25000));
            possibleRewards.Add(new EnemyDrop("Jet Fuel", new Rectangle()));
            possibleRewards.Add(new TrollClub());
            possibleRewards.Add(new Money(100));
            possibleRewards.Add(new Experience(30000));
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new BlazinHotCactusFists());

            numberOfRewardsAtEnd = 3;
            fee = 200;
            name = "The Goblin Den II";
            recommendedLevel = 36;
            description = "You've returned to the ancient underground cavern, supply wagon in tow, to claim what you previously earned. Can you make it out alive with your prize?";
        }

        public override void LoadContent()
        {
            base.LoadContent();
            hutSprite = content.Load<Texture2D>(@"Maps\History\OutsideFort\GoblinHut");
            // In each LoadSoundEvents call the second argument equals the number of names in its
            // array (1, 1 and 2), so a name added to an array needs its count raised with it.
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_fire_loop_stop" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_fire_loop_start" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_damage", "object_goblin_hut_destroy"}, 2);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // Each Unload call mirrors one Load call with the same names and count, so the three
            // groups of hut sound events are released exactly as they were registered. Any name
            // added in LoadContent needs its matching entry here.
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_fire_loop_stop" }, 1);
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_fire_loop_start" }, 1);
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_damage", "object_goblin_hut_destroy" }, 2);
        }

        /// <summary>
        /// startingRound is reassigned on every call, so each run of CreateRounds builds a fresh
        /// set of round objects rather than editing earlier ones.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>(new string[] {
                "It's a dreary, dark, and rainy day, mimicking the conditions underground where you find yourself outside of an ancient den.",
                "It seems they've increased security since the last time you were here and slaughtered everyone. Instead of innocent goblin civilians, you see a guard post of soldiers and war nurses.",
                "Worse is the pack of ferocious guard bats that are patrolling the area. You realize that stealth is your only option in this situation, otherwise you face certain death.",
                "Welcome again to the Goblin Den."
            });
            // Twelve enemies. Only the soldiers set hostileType; the Nurse Goblin and Frankenbat
            // entries keep whatever EnemyForWave starts with. The Frankenbats carry the "Ferocious
            // Guard Bat" label.
            startingRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
                { "Nurse Goblin", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4} },
                { "Frankenbat", new Challenge.ChallengeRound.EnemyForWave() 
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        displayName = "Ferocious Guard Bat" } }
            });

            ChallengeRound nextRound = new ChallengeRound();
            nextRound.startingDialogue = new List<string>(new string[] {
                "Stealth didn't work out, but at least you won't have to worry about any opposition while making your escape later.",
                "Leaving a fresh trail of goblin and guard bat corpses, you enter the Den and make your way down toward the goblin village. The path is lined with flowers in memory of the goblins who died here, as well as more soldier patrols and ferocious guard bats to stop it from happening again.",
                "As you prepare to stealthly murder all of them, the Royal Goblin Princess herself appears to try and persuade you to turn back! Sorry Princess, there's treasure to be had!"
            });
            // Nine enemies: four soldiers, four labelled guard bats and one Field Troll labelled
            // "Royal Goblin Princess" with numberToSpawn 1. The same Field Troll entry returns in
            // finalRound's second wave.
            nextRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
                { "Field Troll", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 1,
                        displayName = "Royal Goblin Princess",
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile} },
                { "Frankenbat", new Challenge.ChallengeRound.EnemyForWave() 
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        displayName = "Ferocious Guard Bat" } }
            });
            startingRound.nextRound = nextRound;

            ChallengeRound anotherNext = new ChallengeRound();
            anotherNext.startingDialogue = new List<string>(new string[] {
                "Royalty won't stop this stealth train. You sneak past their fallen, broken bodies and enter the Goblin Village.",
                "Like the Path To Goblin Village, the village itself is packed with flowers in memory of the fallen. It appears that the goblin citizens also banded together to purchase a flock of ferocious guard cacti, which are scattered among the wreckage.",
                "You hear a shrill screech and look up to see a horde of messenger buzzards flying toward the Goblin Treasury, most likely with news of your arrival. You need to intercept those buzzards!"
            });
            // Fourteen enemies: 4 cacti and 5 soldiers in hostile mode, plus 5 buzzards in random
            // mode.
            anotherNext.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Furious Ferocactus", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Ferocious Guard Cactus"} },
                { "Burnie Buzzard", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Messenger Buzzard"} },
                { "Goblin Soldier", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
            });
            // Five huts go into this round's interactiveObjects only. They sit at x = 144, 483,
            // 1360, 1700 and 2635, with y alternating 650, 640, 650, 640, 650, and all use
            // EnemyLevel.basic. The third argument is true for the first and third huts and false
            // for the rest. Each receives hutSprite, so if LoadContent has not run, every hut gets
            // a null texture.
            anotherNext.interactiveObjects.Add(new GoblinHut(game, 144, 650, hutSprite, 0, 0f, true, Enemy.EnemyLevel.basic, false));
            anotherNext.interactiveObjects.Add(new GoblinHut(game, 483, 640, hutSprite, 0, 0f, false, Enemy.EnemyLevel.basic, false));
            anotherNext.interactiveObjects.Add(new GoblinHut(game, 1360, 650, hutSprite, 0, 0f, true, Enemy.EnemyLevel.basic, false));
            anotherNext.interactiveObjects.Add(new GoblinHut(game, 1700, 640, hutSprite, 0, 0f, false, Enemy.EnemyLevel.basic, false));
            anotherNext.interactiveObjects.Add(new GoblinHut(game, 2635, 650, hutSprite, 0, 0f, false, Enemy.EnemyLevel.basic, false));

            nextRound.nextRound = anotherNext;

            ChallengeRound anotherAnotherNext = new ChallengeRound();
            anotherAnotherNext.startingDialogue = new List<string>(new string[] {
                "You chase the few remaining buzzards toward the Goblin Treasury, but it's too late. The goblins have sounded the Apocalypse Alarm, which was installed after the last time you came down here and murdered everyone.",
                "The goblins assume your arrival is a new form of natural disaster, or perhaps a religious rapture, and have decided to fight back the only way possible: with advanced, god-spiting technology.",
                "Instead of the normal goblin security that you expected to find, you and your supply wagon stumble upon a host of fearsome machines guarding the entrance to the Treasury. And some more guard cacti.",
                "You turn to flee, but are cut off by the Gunky Goblin Grillers, the leanest, meanest Goblin Cult that resides within the Goblin Den. They unsheath their weapons and attack."
            });
            // Eleven enemies: 4 cacti, 4 Castle Creep entries labelled "Goblin Cultist" in random
            // mode, and 3 Ground Defense System entries.
            anotherAnotherNext.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Furious Ferocactus", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Ferocious Guard Cactus"} },
                { "Castle Creep", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Goblin Cultist"} },
                { "Ground Defense System", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
            });
            anotherNext.nextRound = anotherAnotherNext;

            ChallengeRound finalRound = new ChallengeRound();
            finalRound.startingDialogue = new List<string>(new string[] {
                "Amid the chaos you sprint into the Goblin Treasury, hoping to lose your pursuers in the cavernous bank teller lines. Unfortunately, all you find is more security and terrified bank workers.",
                "\"This will be fine.\", you think to yourself, moments before the ATMs rip themselves out of the ground and walk toward you with murder flashing on their screens."
            });
            // finalRound has two waves: 2 + 3 + 4 = 9 enemies, then 2 + 2 + 1 + 3 = 8. Each wave
            // is its own dictionary, so an enemy name may repeat across waves, though not within
            // one.
            finalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Death Drive", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Angry ATM" } },
                { "Castle Creep", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Goblin Cultist" } },
                { "Ground Defense System", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
            });
            // The second wave brings back the Field Troll labelled "Royal Goblin Princess",
            // matching the branchDialogue set below.
            finalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Death Drive", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Angry ATM" } },
                { "Castle Creep", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Goblin Cultist" } },
                { "Field Troll", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 1,
                        displayName = "Royal Goblin Princess",
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile} },
                { "Ground Defense System", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
            });
            anotherAnotherNext.nextRound = finalRound;

            // finalRound is the only round here with branchDialogue and a branchRound. The
            // question names "Security" first, and that door's round is the one stored in
            // nextRound; "Free Treasure" is stored in branchRound.
            finalRound.branchDialogue = "It seems that the Royal Goblin Princess wasn't dead after all. She came back with a vengeance, but you put her down for good this time. As her soul descends to the pits of Goblin Hell, you look around and see two doors. Do you take the door labeled \"Security\" or the one labeled \"Free Treasure\"?";
            ChallengeRound branchOption1 = new ChallengeRound();
            branchOption1.startingDialogue = new List<string>(new string[] {
                "You found the backup security room. It's full of angry ATMs and defense systems cowering in fear.",
                "There's nothing more dangerous than a scared ATM or defense system backed into a corner, but you don't know this fact, so you attack with the zeal of a man about to be very rich.",
                "...Is that the sound of jetpacks?"
            });
            // Seven enemies. The two Corrupted H.A.M. M.E.L.T entries leave hostileType unset
            // here, while the same name in finalFinalRound sets it to hostile.
            branchOption1.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Death Drive", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Angry ATM" } },
                { "Sky Patroll", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 1,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Security Guard" } },
                { "Corrupted H.A.M. M.E.L.T", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        displayName = "Automated Bank Teller"} },
                { "Ground Defense System", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile } },
            });
            finalRound.nextRound = branchOption1;

            ChallengeRound branchOption2 = new ChallengeRound();
            branchOption2.startingDialogue = new List<string>(new string[] {
                "You took the door labeled \"Free Treasure\". Good choice."
            });
            // This branch has no enemy wave, only two chests at y 645 and x 1900 and 2300, each
            // paired with its own chestID. Each TreasureChest takes the player field and the map
            // under the key "Gymnasium". The dictionary indexer throws KeyNotFoundException if
            // that map is not registered when CreateRounds runs, and player is read at that same
            // moment.
            branchOption2.chests.Add(new ChallengeRound.TreasureChestInRound()
            {
                chestID = "Goblin Den Chest 3",
                chest = new TreasureChest(1900, 645, player, 0f,
                new EnemyDrop("Diamond", new Rectangle()),
                Game1.mapManager.maps["Gymnasium"], false)
            });
            branchOption2.chests.Add(new ChallengeRound.TreasureChestInRound()
            {
                chestID = "Goblin Den Chest 4",
                chest = new TreasureChest(2300, 645, player, 0f,
                new Textbook(true),
                Game1.mapManager.maps["Gymnasium"], false)
            });
            finalRound.branchRound = branchOption2;

            ChallengeRound finalFinalRound = new ChallengeRound();
            finalFinalRound.startingDialogue = new List<string>(new string[] {
                "Here it is at last, again. The Goblin Vault. The only thing that stands between you and that enormous golden swingset inside is an army of bloodthirsty technology and a fleckle of flying troll guards.",
                "Nothing that you and your trusty supply wagon can't handle."
            });
            // finalFinalRound has three waves of 10, 8 and 6 enemies; the last wave is six
            // Corrupted H.A.M. M.E.L.T entries alone. Whichever branch the player took, this round
            // comes next.
            finalFinalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Death Drive", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Angry ATM" } },
                { "Corrupted H.A.M. M.E.L.T", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        displayName = "Automated Bank Teller",
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile} },
                { "Furious Ferocactus", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 4,
                        displayName = "Ferocious Guard Cactus" } },
            });
            finalFinalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Death Drive", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 1,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Angry ATM" } },
                { "Corrupted H.A.M. M.E.L.T", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        displayName = "Automated Bank Teller",
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile} },
                { "Sky Patroll", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 2,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Security Guard" } },
                { "Furious Ferocactus", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 3,
                        displayName = "Ferocious Guard Cactus" } },
            });
            finalFinalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Corrupted H.A.M. M.E.L.T", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.ch4Tier3,
                        numberToSpawn = 6,
                        displayName = "Automated Bank Teller",
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile} },
            });
            // Both branch rounds point to the same finalFinalRound object, so the two paths
            // rejoin. Without either assignment, that branch round would have no following round.
            branchOption2.nextRound = finalFinalRound;
            branchOption1.nextRound = finalFinalRound;

            // Assigning a new list replaces whatever endingDialogue held, so these three lines are
            // the whole ending regardless of what the base prepared.
            endingDialogue = new List<string>(new string[]
            {
                "The last machine falls to the ground, inert, as you dust yourself off and step around the corpses of the goblin bank workers that were caught in the crossfire.",
                "You enter the Vault as confetti drops from the ceiling, revealing the solid gold swingset that you left behind on your previous visit.",
                "Using the pulley system installed on your supply wagon you load up the Goblin Fortune and begin your ascent out of the Goblin Den, looking forward upon your new life of wealth, not once glancing back at the path of destruction that you carved to obtain it."
            });
        }
    }
}
