/*
 * The first quest of the Quest Hall, unlocked from the start. The constructor sets the reward
 * pool, fee and listing text; CreateRounds links four fighting rounds of level-five enemies. The
 * third round asks which way to go: onward to the druid's tower, or into a side room holding the
 * "Evil Druid Chest", and both ways meet again at the last round, where the Evil Druid himself
 * waits among his minions.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    /// <summary>
    /// Nothing here is built until CreateRounds runs. The constructor only fills the reward pool
    /// and the listing fields.
    /// </summary>
    public class TheEvilDruid : QuestChallenge
    {
        public TheEvilDruid()
        {
            // Six rewards go into the pool. The Topaz drop gets an empty Rectangle, so it has no
            // position or size of its own.
            possibleRewards.Add(new Money(25));
            possibleRewards.Add(new Experience(1500));
            possibleRewards.Add(new Karma(1));
            possibleRewards.Add(new CardboardSword());
            possibleRewards.Add(new CardboardHat());
            possibleRewards.Add(new EnemyDrop("Topaz", new Rectangle()));
            // Only one reward is handed out at the end, out of the six in the pool.
            numberOfRewardsAtEnd = 1;

            // Fee and recommended level are listing values. The enemies below are built at level
            // five to match, apart from the druid at level ten.
            fee = 15;
            name = "The Evil Druid";
            recommendedLevel = 5;
            unlocked = true;
            description = "An Evil Druid has cast a shadow over the peaceful village of Gymnasia. Only a true hero can storm his tower and put an end to his wicked ways.";
        }

        public override void CreateRounds()
        {
            // The base setup runs before any round here is created.
            base.CreateRounds();

            // startingRound is the entry point. Every later round is reached only through the
            // nextRound and branchRound links set below.
            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>()
            {
                "Our tale begins in the peaceful village of Gymnasia, where the townsfolk live in fear of the Evil Druid who dwells in the tower beyond the hills.",
                "You, a humble adventurer of no particular renown, have been hired to end his reign of terror. The pay is terrible.",
                "As you leave the village gates, a band of the druid's creations blocks the road."
            };
            // Each wave is a dictionary keyed by enemy name, so a name can appear only once per
            // wave; a repeated key in the initializer would throw. This wave holds four of Erl The
            // Flask.
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Erl The Flask", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 4
                }}
            });

            // Each round is filled before it is linked to the previous one. The chain runs start,
            // forest, gate, then stairs or cellar, then druid.
            ChallengeRound forestRound = new ChallengeRound();
            forestRound.startingDialogue = new List<string>()
            {
                "You enter the Darkwood, a forest so dark that the trees themselves are afraid of it. Something is flapping in the branches above."
            };
            // The forest gets two waves from two calls, added in this order: six enemies (four
            // Vent Bat, two Fluffles the Rat), then four Benny Beaker.
            forestRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 4
                }},
                { "Fluffles the Rat", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 2
                }}
            });
            forestRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Benny Beaker", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 4
                }}
            });
            // The link is set only after forestRound is fully built.
            startingRound.nextRound = forestRound;

            ChallengeRound gateRound = new ChallengeRound();
            gateRound.startingDialogue = new List<string>()
            {
                "At last, the Evil Druid's tower looms before you. His guards have spotted you, and they do not look pleased."
            };
            // The gate wave holds five enemies: three Maracas Hermanos and two Sergeant Cymbal.
            gateRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Maracas Hermanos", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 3
                }},
                { "Sergeant Cymbal", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 2
                }}
            });
            // This is the only round given a timer; 60 is passed straight to AddTimer.
            gateRound.AddTimer(60);
            forestRound.nextRound = gateRound;

            // The gate round offers the way up the stairs (nextRound) or the cellar door
            // (branchRound); both lead on to the druid.
            gateRound.branchDialogue = "Inside, a staircase winds up toward the druid's chamber, and a small door leads down into the cellar. Do you take the stairs?";

            ChallengeRound stairsRound = new ChallengeRound();
            stairsRound.startingDialogue = new List<string>()
            {
                "You charge up the stairs, straight into the druid's elite guard. Perhaps the cellar was the wiser choice."
            };
            // Six enemies, three of each type, with no chest in this round.
            stairsRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Slay Dough", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 3
                }},
                { "Fluffles the Bandit", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 3
                }}
            });
            gateRound.nextRound = stairsRound;

            // The cellar round adds no enemy wave, only a chest, so taking this branch skips a
            // fight in exchange for loot.
            ChallengeRound cellarRound = new ChallengeRound();
            cellarRound.startingDialogue = new List<string>()
            {
                "The cellar is dark and damp, and completely unguarded. In the corner sits a dusty old chest. Surely the druid won't miss it."
            };
            // "Evil Druid Chest" names the chest within the round. The chest is given 1900 and
            // 645, the quest's player, a single Textbook (false means not a three pack) and the
            // Gymnasium map, which must already be in mapManager.maps when CreateRounds runs.
            cellarRound.chests.Add(new ChallengeRound.TreasureChestInRound()
            {
                chestID = "Evil Druid Chest",
                chest = new TreasureChest(1900, 645, player, 0, new Textbook(false), Game1.mapManager.maps["Gymnasium"], false)
            });
            gateRound.branchRound = cellarRound;

            ChallengeRound druidRound = new ChallengeRound();
            druidRound.startingDialogue = new List<string>()
            {
                "You burst into the top of the tower. There he stands, the Evil Druid, cackling over a bubbling cauldron.",
                "\"Fool! Nobody defeats the Evil Druid!\" he bellows, and summons his minions to his side."
            };
            // The druid is a level-ten Captain Sax shown as The Evil Druid and marked hostile.
            // With three Erl The Flask and two Eatball, the wave holds six enemies.
            druidRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Captain Sax", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.ten,
                    numberToSpawn = 1,
                    displayName = "The Evil Druid",
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Erl The Flask", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 3
                }},
                { "Eatball", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.five,
                    numberToSpawn = 2
                }}
            });
            // Both branches point at the same druidRound object, so the paths meet here, and any
            // change to that round applies to both.
            stairsRound.nextRound = druidRound;
            cellarRound.nextRound = druidRound;

            // This is set on the quest itself, not on a round, after the whole chain is linked.
            endingDialogue = new List<string>()
            {
                "With a final shriek, the Evil Druid collapses into a pile of robes and mulch. The people of Gymnasia are free at last.",
                "They throw you a modest parade, then ask you to leave before anything else catches fire.",
                "Congratulations, hero!"
            };
        }
    }
}
