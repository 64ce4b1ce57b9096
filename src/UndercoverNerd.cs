/*
 * Builds a branching quest out of linked ChallengeRound objects, then watches the active round on
 * each update to apply two one-time effects. The constructor fills the reward pool and quest
 * settings. CreateRounds chains rounds through nextRound, and on three rounds adds a yes/no
 * branchDialogue with a branchRound that gives the other path. The Underworld left-room route, the
 * Locust side path and the Warehouse Door A route all meet at round4f and then round10, while the
 * Door B trollRound has no successor. Update compares currentRound by reference with the two
 * stored rounds, so CreateRounds must run first and reset the flags Update relies on.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    /// <summary>
    /// Quest definition that fills in state inherited from QuestChallenge (possibleRewards,
    /// endingDialogue, startingRound, currentRound, player, game) and reacts when certain rounds
    /// become current.
    /// </summary>
    public class UndercoverNerd : QuestChallenge
    {
        #region Declare Variables

        /// <summary>
        /// Kept as a field, unlike the other rounds, because Update must recognise this exact
        /// object to disable troll spit and replace the ending text.
        /// </summary>
        private ChallengeRound trollRound;
        /// <summary>
        /// The final round, kept as a field so Update can detect its arrival and heal once. Every
        /// CreateRounds call assigns it a new object.
        /// </summary>
        private ChallengeRound round10;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets fixed quest values and the reward pool only. Rounds are not built here; they come
        /// from CreateRounds, which uses player, game and map data.
        /// </summary>
        public UndercoverNerd() : base()
        {
            // Ten candidate rewards go into the pool, while numberOfRewardsAtEnd is set to 3
            // below, so the pool holds more entries than that count. The two EnemyDrop entries are
            // named by string and given an empty Rectangle.
            possibleRewards.Add(new EnemyDrop("Ruby", new Rectangle()));
            possibleRewards.Add(new Experience(8500));
            possibleRewards.Add(new Karma(2));
            possibleRewards.Add(new CrowBar());
            possibleRewards.Add(new Money(50));
            possibleRewards.Add(new Experience(10500));
            possibleRewards.Add(new SlugHat());
            possibleRewards.Add(new CactusFists());
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new EnemyDrop("Essence of Anubis", new Rectangle()));

            // recommendedLevel 22 is a plain value. Nearly every wave below spawns enemies at
            // Enemy.EnemyLevel.twenty.
            name = "Undercover Nerd";
            recommendedLevel = 22;
            numberOfRewardsAtEnd = 3;
            fee = 100;
            description = "You're a UN spy sent to sabotage illegal negotiations between the Underworld and Troll Land. Do you have what it takes?";
        }

        #endregion

        #region Update

        /// <summary>
        /// Loads the fire trap sound event after the base content. UnloadContent releases the same
        /// event name with the same second argument, so the two lists must be changed together
        /// whenever a sound is added or removed.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            //Sound
            Sound.LoadSoundEvents(new string[] { "object_fire_trap" }, 1);
        }

        /// <summary>
        /// Mirror of LoadContent: the base unload runs first, then the same event name and count
        /// are released.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            //Sound
            Sound.UnloadSoundEvents(new string[] { "object_fire_trap" }, 1);
        }

        /// <summary>
        /// Rebuilds the whole round graph from scratch, after base.CreateRounds has run. Each call
        /// creates fresh ChallengeRound and hazard objects and overwrites trollRound and round10,
        /// so the references Update compares against always belong to the newest graph.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            // Re-arms the one-shot effects in Update. Without this reset, a second run of the
            // quest would skip the troll changes and the final heal, because both flags would
            // still be true from the earlier run.
            trollDialogueAdded = false;
            healedAtLastLevel = false;

            //Round 1
            startingRound = new ChallengeRound();
            // startingRound is the inherited entry point; every other round is reached from it
            // through nextRound and branchRound links.
            startingRound.startingDialogue = new List<string>() { "You are a UN spy and you have been assigned a mission to sabotage the illegal negotiations between the Underworld and Troll Land.",
                                                                  "We caught one of their messengers earlier and are keeping him locked up in a big sound proof room. Go interrogate him and see what you can learn!" };
            // A single wave holding one level-twenty Goblin, the smallest wave in the quest.
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 1 } } });

            //Round 2
            ChallengeRound round2 = new ChallengeRound();
            round2.startingDialogue = new List<string>() { "Uh oh, looks like you interrogated a little too hard and he died. Don't worry, this happens all the time in the UN. Unfortunately he was really our last lead, so you'll have to go to where we picked this thug up and look for clues.",
                                                           "You go to the nasty slum bridge that we found him under and find his equally guilty-looking buddies. It's time for some interrogation!" };
            // Each AddEnemyWave call adds one wave, and every entry in its dictionary spawns in
            // that wave. Here 3 Goblins, 3 Bomblins and 4 rats make 10 enemies at once.
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Fluffles the Rat", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } } });
            // Setting branchDialogue makes round2 a branch point. The question names the nextRound
            // path (round3, the Underworld Bunker) as its yes case, and branchRound (round3t, the
            // Troll Warehouse, assigned much further down) is the alternative.
            round2.branchDialogue = "You sure aren't having much luck with interrogating today. Your last options are going to the hideout of one of the gangs: the Underworld Bunker or the Troll Warehouse. Go to the Underworld Bunker?";

            // Links are plain field assignments, so a round can be linked before or after its own
            // contents are filled in.
            startingRound.nextRound = round2;

            //Round 3
            ChallengeRound round3 = new ChallengeRound();
            round3.startingDialogue = new List<string>() { "You choose to go to the Underworld Bunker, the home of the deadest beings to walk this Earth.",
                                                           "You hop in one of the special black UN vehicles and speed away toward the Bunker...",
                                                           "But oh no! A group of thugs hired by the Underworld rams your car at an intersection and everyone in your car dies except you. As you open your eyes in a daze you see the thugs approach the car with big weapons." };
            // One wave of 5 Scarecrows, 3 Crows and 5 rats, 13 enemies in total.
            round3.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Scarecrow", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } },
                                                                                        { "Crow", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Fluffles the Rat", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } } });
            // The yes answer of round2's question leads here.
            round2.nextRound = round3;

            //Round 4
            ChallengeRound round4 = new ChallengeRound();
            round4.startingDialogue = new List<string>() { "You kill the thugs and make your way to the Underworld Bunker as you prepare to do your best clue gathering. Boy, the bosses are going to proud of you this time!",
                                                           "As you walk in the door a group of nasty Underworldlings notice you and start calling you things like \"Dirty pig\" and \"It's the cops!\". You have no choice but to neutralize them." };
            // Two separate calls give two waves, 2 Anubis Warriors first and then 5, rather than 7
            // at once.
            round4.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } } });
            round4.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } } });
            // round3, round4 and round5 form the fixed stretch of the Underworld route before its
            // own branch.
            round3.nextRound = round4;

            //Round 5
            ChallengeRound round5 = new ChallengeRound();
            round5.startingDialogue = new List<string>() { "The Underworld is no match for the powers of the UN! You look around and see a whole bunch of scary Underworld things like booby traps and debt collectors. But there don't seem to be any clues around here. Why don't you go searching through the Bunker some more?" };
            // One wave of 4 Anubis Warriors, 6 Locusts and 5 Mummies, 15 enemies.
            round5.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Locust", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 6 } },
                                                                                        { "Mummy", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } } });
            // Only the second argument differs between these two traps (1000 and 2000). Every
            // SpikeTrap in the quest shares the other values 120, 505, game and 80.
            round5.hazards.Add(new SpikeTrap(120, 1000, 505, game, 80));
            round5.hazards.Add(new SpikeTrap(120, 2000, 505, game, 80));
            // Second branch point: the left room (yes) continues through nextRound to round6, and
            // the other answer goes to round3c, the Locust path assigned below.
            round5.branchDialogue = "You run down a hallway and find a Choice! Choices are things all UN spies have to make sometimes. You can go to the left room or the right room. Go to the left room?";
            round4.nextRound = round5;

            //Round 6
            ChallengeRound round6 = new ChallengeRound();
            round6.startingDialogue = new List<string>() { "You found the room of the dead! Lucky for you, the dead mistake you for Julliard McGinley the Travelling Bard of the Underworld, who typically comes at around this time to soothe the dead with his melodic tales of simpler times. Looks like it's time to do some soothing yourself - UN style!" };
            // One wave of 7 Vile Mummies and 10 Mummies, 17 enemies.
            round6.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Vile Mummy", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 7 } },
                                                                                        { "Mummy", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 10 } }  });
            // Four traps spaced 700 apart on the second argument, from 700 to 2800. round7 repeats
            // this layout with new objects instead of sharing these.
            round6.hazards.Add(new SpikeTrap(120, 700, 505, game, 80));
            round6.hazards.Add(new SpikeTrap(120, 1400, 505, game, 80));
            round6.hazards.Add(new SpikeTrap(120, 2100, 505, game, 80));
            round6.hazards.Add(new SpikeTrap(120, 2800, 505, game, 80));
            round5.nextRound = round6;

            //Round 7
            ChallengeRound round7 = new ChallengeRound();
            round7.startingDialogue = new List<string>() { "You look around and find no clues about the location of the illegal negotiations. Instead of looking for more clues, you choose to use your Scrying abilities to find out what you need to know.",
                                                           "As you begin the necessary ritual, a gang of Underworldlings appears and tells you that they will give you their secrets if you can beat them in an old school fighting contest." };
            // The smallest Underworld wave after round4: 4 Anubis Warriors and a single Commander
            // Anubis.
            round7.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Commander Anubis", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 1 } }  });
            round7.hazards.Add(new SpikeTrap(120, 700, 505, game, 80));
            round7.hazards.Add(new SpikeTrap(120, 1400, 505, game, 80));
            round7.hazards.Add(new SpikeTrap(120, 2100, 505, game, 80));
            round7.hazards.Add(new SpikeTrap(120, 2800, 505, game, 80));
            round6.nextRound = round7;

            //Round 8
            ChallengeRound round8 = new ChallengeRound();
            round8.startingDialogue = new List<string>() { "The Underworldlings concede and tell you that the illegal negotiations are happening right now...back at the UN!",
                                                           "You race back over and bust through the door, only to find that the whole place is swarming with thugs from the Underworld and Troll land. You are enraged! Nobody swarms your place of employment! You lose yourself to blind fury." };
            // Two waves of 10 and then 11 enemies (3+4+3, then 2+3+3+3). round3cDouble and
            // round3tA25 rebuild this exact set of waves and hazards, so any change to this last
            // stretch before round4f has to be made in all three rounds.
            round8.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            round8.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } },
                                                                                        { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            // Two spike traps and two MapFire hazards. The MapFire entries differ only in their
            // third argument, 900 and 2700, and share -100 and the trailing flags.
            round8.hazards.Add(new SpikeTrap(120, 200, 505, game, 80));
            round8.hazards.Add(new SpikeTrap(120, 1500, 505, game, 80));
            round8.hazards.Add(new MapFire(120, 200, 900, -100, game, 80, false, false, true, true));
            round8.hazards.Add(new MapFire(120, 200, 2700, -100, game, 80, false, false, true, true));
            // round8 ends the left-room Underworld route; it is linked onward to round4f further
            // down.
            round7.nextRound = round8;


            //Underworld Round A
            //Round 3c
            ChallengeRound round3c = new ChallengeRound();
            round3c.startingDialogue = new List<string>() { "You found the Locust Storage room! This is where the Underworld stores all of its favorite little plague bugs.",
                                                            "They say that anyone who slays all of the Underworld's Locust will be granted the gift of INFINITE FORESIGHT! That should certainly come in handy as a UN spy!" };
            // One wave of 40 Locusts, the largest single count in the quest.
            round3c.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Locust", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 40 } }  });
            // The Locust path becomes round5's branchRound, the answer other than the left room.
            round5.branchRound = round3c;

            //Round 3c+
            ChallengeRound round3cextra = new ChallengeRound();
            round3cextra.startingDialogue = new List<string>() { "As the final lifeless husk falls to the floor, a panel in the center of the room splits and fills the room with a bright light. You shield your eyes from the blinding rays that dance out of the floor in front of you, until it eventually dims and extinguishes.",
                                                                 "Revealed is a large, crystalline podium labeled \"INFINITE FORESIGHT\", with a single sticky note attached to it.",
                                                                 "What catches your attention instead, however, is a lone treasure chest in the corner that has been here this whole time." };
            // A round with no enemy waves, only a chest. Its chestID differs from the Door A chest
            // ("Undercover Nerd Chest 2"), so the two paths have distinct chest identities while
            // holding the same Textbook reward at the same coordinates on the Gymnasium map.
            round3cextra.chests.Add(new ChallengeRound.TreasureChestInRound() { chestID = "Undercover Nerd Chest 1", chest = new TreasureChest(3200, 645, player, 0, new Textbook(false), Game1.mapManager.maps["Gymnasium"], false) });
            round3c.nextRound = round3cextra;

            //Round 3c++
            ChallengeRound round3cDouble = new ChallengeRound();
            round3cDouble.startingDialogue = new List<string>() { "Now that you've gotten your treasure, you turn you attention back to the sticky note. It has one sentence written on it: \"Illegal Troll Land Negotiations. Location: The UN\".",
                                                                  "The UN! That's where you work! You race back over and bust through the door, only to find that the whole place is swarming with thugs from the Underworld and Troll land." };
            // The same waves as round8, with the same hazards added below.
            round3cDouble.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            round3cDouble.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } },
                                                                                        { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            round3cDouble.hazards.Add(new SpikeTrap(120, 200, 505, game, 80));
            round3cDouble.hazards.Add(new SpikeTrap(120, 1500, 505, game, 80));
            round3cDouble.hazards.Add(new MapFire(120, 200, 900, -100, game, 80, false, false, true, true));
            round3cDouble.hazards.Add(new MapFire(120, 200, 2700, -100, game, 80, false, false, true, true));
            // round3c, round3cextra and round3cDouble make the Locust path. Like the left-room
            // path (round6, round7, round8), it takes three rounds from round5 to round4f.
            round3cextra.nextRound = round3cDouble;

            //Troll Warehouse Round B
            //Round 3t
            ChallengeRound round3t = new ChallengeRound();
            round3t.startingDialogue = new List<string>() { "You choose to go to the Troll Warehouse, the hideout of the deadliest gang to walk this Earth.",
                                                            "Luckily it's right around the corner on the other side of the bridge, so you take a leisurely walk over as you contemplate your yearly bonus that's coming up soon.",
                                                            "As you approach the Warehouse you see some minimum-wage goons outside and you decide to make them regret being alive." };
            // 3 Goblin Soldiers and 2 Bomblins, a five-enemy wave that opens the Warehouse route.
            round3t.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } }  });
            // Attached as round2's branchRound, the answer other than the Underworld Bunker, well
            // after round2 itself was built.
            round2.branchRound = round3t;

            //Round 3t+
            ChallengeRound round3extra = new ChallengeRound();
            round3extra.startingDialogue = new List<string>() { "Now that everyone involved in that last fight is regretting a little bit of somethin', it's time to enter the Warehouse and look for some clues! Looking for clues is your favorite pastime because it's a lot like interrogating, except it's with objects that don't fight back.",
                                                                "Some curious henchmen-for-hire approach you as you're working and starting asking you questions, but you're the one doing the asking around here!" };
            round3extra.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } }  });
            // Three fires 1100 apart on the third argument (600, 1700, 2800). round3tPlusPlus and
            // round4f reuse these positions with their own objects.
            round3extra.hazards.Add(new MapFire(120, 200, 600, -100, game, 80, false, false, true, true));
            round3extra.hazards.Add(new MapFire(120, 200, 1700, -100, game, 80, false, false, true, true));
            round3extra.hazards.Add(new MapFire(120, 200, 2800, -100, game, 80, false, false, true, true));
            // round3t, round3extra and round3tPlusPlus run in a straight line before the Warehouse
            // branch.
            round3t.nextRound = round3extra;

            //Round 3t++
            ChallengeRound round3tPlusPlus = new ChallengeRound();
            round3tPlusPlus.startingDialogue = new List<string>() { "You enter the next room and stumble into a bunch of underpaid secretaries on break. There are few things more miserable than underpaid secretaries on break. It's best if you put them out of their misery before searching for more clues." };
            // One wave of 7 Goblins and 5 Bomblins, 12 enemies.
            round3tPlusPlus.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 7 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } }  });
            round3tPlusPlus.hazards.Add(new MapFire(120, 200, 600, -100, game, 80, false, false, true, true));
            round3tPlusPlus.hazards.Add(new MapFire(120, 200, 1700, -100, game, 80, false, false, true, true));
            round3tPlusPlus.hazards.Add(new MapFire(120, 200, 2800, -100, game, 80, false, false, true, true));

            // Third branch point: Door A (yes) continues through nextRound to round3tA1, and Door
            // B goes to trollRound.
            round3tPlusPlus.branchDialogue = "With all of the secretaries slaughtered, you notice that the room you're in has seven or eight doors. Big choices confuse you, so you pretend there are only two doors: Door A and Door B. Go through Door A?";
            round3extra.nextRound = round3tPlusPlus;

            //Round 3t A1
            ChallengeRound round3tA1 = new ChallengeRound();
            round3tA1.startingDialogue = new List<string>() { "You go through Door A and find a simple room with a shiny treasure chest in the center. This is your lucky day!" };
            // A chest-only round like round3cextra, with its own chestID.
            round3tA1.chests.Add(new ChallengeRound.TreasureChestInRound() { chestID = "Undercover Nerd Chest 2", chest = new TreasureChest(3200, 645, player, 0, new Textbook(false), Game1.mapManager.maps["Gymnasium"], false) });
            // The Door A path runs round3tA1, round3tA2 and round3tA25 in order, with no further
            // branching.
            round3tPlusPlus.nextRound = round3tA1;

            //Round 3t A2
            ChallengeRound round3tA2 = new ChallengeRound();
            round3tA2.startingDialogue = new List<string>() { "Uh oh! You set off some traps by opening that treasure chest! Now the room is filling with angry Troll Land workers, furious that you just stole their Vacation Fund. They've been saving years for that trip!",
                                                              "Looks like you're going to have to calm the workers down the only way you know how...with violence!" };
            // Two waves: 13 enemies (5+5+3), then 16 (6+3+4+3), the second adding Field Goblins.
            round3tA2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } },
                                                                                        { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } }  });
            round3tA2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 6 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Field Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } }  });
            // Five fires 600 apart on the third argument, from 600 to 3000, the densest fire
            // layout in the quest.
            round3tA2.hazards.Add(new MapFire(120, 200, 600, -100, game, 80, false, false, true, true));
            round3tA2.hazards.Add(new MapFire(120, 200, 1200, -100, game, 80, false, false, true, true));
            round3tA2.hazards.Add(new MapFire(120, 200, 1800, -100, game, 80, false, false, true, true));
            round3tA2.hazards.Add(new MapFire(120, 200, 2400, -100, game, 80, false, false, true, true));
            round3tA2.hazards.Add(new MapFire(120, 200, 3000, -100, game, 80, false, false, true, true));
            round3tA1.nextRound = round3tA2;

            //Round 3t A2.5
            ChallengeRound round3tA25 = new ChallengeRound();
            round3tA25.startingDialogue = new List<string>() { "As you finish sending each of the disgruntled workers to the great vacation in the sky, you hear one gurgling his last words.",
                                                               "You lean in to hear better, knowing - as the well seasoned UN spy that you are - that this is when all the best clues are revealed... In labored breaths, he says, \"If only those illegal negotiations between the Underworld and Troll Land weren't happening right now at... *cough* the UN.\"",
                                                               "The UN! That's where you work! You race back over and bust through the door, only to find that the whole place is swarming with thugs from the Underworld and Troll land." };
            // The same waves and hazards as round8 and round3cDouble, ending the Door A path
            // before the merge.
            round3tA25.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            round3tA25.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } },
                                                                                        { "Goblin Soldier", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } } });
            round3tA25.hazards.Add(new SpikeTrap(120, 200, 505, game, 80));
            round3tA25.hazards.Add(new SpikeTrap(120, 1500, 505, game, 80));
            round3tA25.hazards.Add(new MapFire(120, 200, 900, -100, game, 80, false, false, true, true));
            round3tA25.hazards.Add(new MapFire(120, 200, 2700, -100, game, 80, false, false, true, true));
            round3tA2.nextRound = round3tA25;

            //Round 3t B
            trollRound = new ChallengeRound();
            // Assigned to the field so Update can identify it. It gets one wave of 10 Field
            // Trolls, and nothing sets its nextRound, so it has no link to round4f or round10; the
            // closing text for this path comes from Update.
            trollRound.startingDialogue = new List<string>() { "You go through Door B and enter a room labeled \"Troll Storage\".",
                                                               "In future history books this occasion will be recorded as the greatest mistake ever made." };
            trollRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Field Troll", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 10 } }  });
            // Door B, the answer other than Door A.
            round3tPlusPlus.branchRound = trollRound;


            //Combine Round A and B for Undercover Nerd Round 4
            ChallengeRound round4f = new ChallengeRound();
            round4f.startingDialogue = new List<string>() { "You hear commotion coming from the office of the UN King. That must be where the negotiations are happening! You better get over there quick!" };
            // Merged round with two waves: 13 enemies (6+3+4), then 18 (10+3+2+3).
            round4f.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Vile Mummy", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 6 } },
                                                                                        { "Mummy", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } }  });
            round4f.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Locust", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 10 } },
                                                                                        { "Bomblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } },
                                                                                        { "Nurse Goblin", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 2 } },
                                                                                        { "Anubis Warrior", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3 } }  });
            // Spike traps at 900 and 2000 plus fires at 600, 1700 and 2800.
            round4f.hazards.Add(new SpikeTrap(120, 900, 505, game, 80));
            round4f.hazards.Add(new SpikeTrap(120, 2000, 505, game, 80));
            round4f.hazards.Add(new MapFire(120, 200, 600, -100, game, 80, false, false, true, true));
            round4f.hazards.Add(new MapFire(120, 200, 1700, -100, game, 80, false, false, true, true));
            round4f.hazards.Add(new MapFire(120, 200, 2800, -100, game, 80, false, false, true, true));
            // round4f has three predecessors: round8 (left room), round3cDouble (Locust path) and
            // round3tA25 (Door A). Any new path that should reach the final rounds must also be
            // linked here.
            round8.nextRound = round4f;
            round3cDouble.nextRound = round4f;
            round3tA25.nextRound = round4f;

            //Round 5
            round10 = new ChallengeRound();
            // Stored in the field for Update's heal check. Its single wave pairs one level-twenty
            // Commander Anubis with one Field Troll at Enemy.EnemyLevel.basic.
            round10.startingDialogue = new List<string>() { "You burst into the office of the UN King and realize that he was a troll all along! How did you never see it? It's too late to reflect on your mistakes now, it's time for one last interrogation, and this time the prime suspect is your hero." };
            round10.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>() { { "Commander Anubis", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 1 } },
                                                                                        { "Field Troll", new ChallengeRound.EnemyForWave() { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 1 } }  });
            round4f.nextRound = round10;

            // Default ending lines for every path through round10. They are appended to the
            // inherited list, and Update clears and replaces them only once trollRound becomes
            // current.
            endingDialogue.Add("With the Troll King and Underworld King defeated, and all illegal negotiations halted, it's time to go back home to your wife and kids and drink a glass of scotch as you stare quietly at the fireplace.");
            endingDialogue.Add("The world is safe for one more day, thanks to your heroic efforts.");
        }

        /// <summary>
        /// One-shot guards for Update, which runs repeatedly. Both are reset in CreateRounds.
        /// </summary>
        private bool trollDialogueAdded;
        private bool healedAtLastLevel;

        /// <summary>
        /// Runs the base update, then compares the active round with the two stored rounds. Each
        /// effect fires on the first update where its round is current and is then latched by its
        /// flag, so each runs at most once per CreateRounds call.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Reference comparison: a round object from an earlier graph never matches, because
            // CreateRounds replaces trollRound each time.
            if (currentRound == trollRound && !trollDialogueAdded)
            {
                trollDialogueAdded = true;
                // Scans only the enemies in the current map at this first update and zeroes
                // goblinSpitAmmo on each Troll. Because the flag is already set, later updates
                // never repeat the scan.
                foreach (Enemy enemy in game.CurrentChapter.CurrentMap.EnemiesInMap)
                {
                    // The type test skips every non-Troll enemy, and the cast is what makes
                    // goblinSpitAmmo reachable.
                    if (enemy is Troll)
                        ((Troll)enemy).goblinSpitAmmo = 0;
                }

                // Clearing first keeps the default lines added in CreateRounds from coming before
                // this text. Afterwards the list holds only these four lines until CreateRounds
                // runs again.
                endingDialogue.Clear();

                endingDialogue.Add("...What? How did yo-- ...Hmph.");
                endingDialogue.Add("Well, it's clear that you've cheated somehow. I'm not quite sure how, but you should know that NOT CHEATING is the Number One Rule in Dwarves & Druids.");
                endingDialogue.Add("What is wrong with you? Are you THAT eager to finish this quest that you're just going to cheat your way through the first impossible challenge you face? It's not my fault you make awful decisions. I don't care if you're a dwarves-damned Troll Slayer of the highest prestige, no one can defeat 10 Trolls at once!");
                endingDialogue.Add("Whatever. Fine. We don't even have to finish this story. You want your rewards? You earned them, \"Troll Slayer\". Congratulations.");
            }
            // Fires on the first update with round10 current, whichever merged path led there.
            if (currentRound == round10 && !healedAtLastLevel)
            {
                healedAtLastLevel = true;
                // Assigns health directly instead of adding an amount, so the result is always
                // totalMaxHealth. For example, a player at 40 of 300 health goes to 300 once, and
                // later damage in the fight stands, since the flag stops the reset on later
                // frames.
                player.Health = player.totalMaxHealth;
            }
        }

        #endregion
    }
}
