/*
 * A five-round training at level 28 built around traps: bear traps, bombs, poison on the ground
 * and a whip that pulls enemies into them. The constructor fixes the loadout, the four skill ranks,
 * the rewards, fee and level, and LoadContent reapplies the ranks after the base class loads.
 * CreateRounds links five rounds of ground-bound enemies, the later ones over spike traps, with
 * the trainer's lines.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Lays out a fixed loadout and a chain of five rounds. The skill ranks are set again when
    /// content loads.
    /// </summary>
    public class ThouShallTrapThineEnemies : BattleTrainingChallenge
    {
        /// <summary>
        /// The base constructor runs before this body, so game and player are already available for
        /// building the skills below.
        /// </summary>
        public ThouShallTrapThineEnemies()
        {
            // The required gear is fixed here: two accessories, one weapon, an outfit and a hat.
            requiredAccessoryOne = new GarlicNecklace();
            requiredAccessoryTwo = new HeartOfStone();
            requiredWeaponOne = new PitchforkCrossbow();
            requiredOutfit = new ScorpadilloShell();
            requiredHat = new WeaselFurHat();

            // The order of these Adds matters. SetSkillRanks assigns ranks by index 0 to 3, so
            // reordering them would give ranks to the wrong skills.
            requiredSkills = new List<Skill>();
            // Each skill takes its animation and icon from game.SkillManager, looked up under the
            // same name string.
            requiredSkills.Add(new CatchingLies(game.SkillManager.animations["Catching Lies"], player, game.SkillManager.icons["Catching Lies"]));
            requiredSkills.Add(new LashOut(game.SkillManager.animations["Lash Out"], player, game.SkillManager.icons["Lash Out"]));
            requiredSkills.Add(new DroppinBombs(game.SkillManager.animations["Droppin' Bombs"], player, game.SkillManager.icons["Droppin' Bombs"]));
            requiredSkills.Add(new ToxicBehavior(game.SkillManager.animations["Toxic Behavior"], player, game.SkillManager.icons["Toxic Behavior"]));

            // Three first-time rewards: a Textbook(true), 22000 experience and 3 karma.
            firstTimeRewards.Add(new Textbook(true));
            firstTimeRewards.Add(new Experience(22000));
            firstTimeRewards.Add(new Karma(3));

            // Six possible rewards, including the WeaselFurHat that is also the required hat.
            possibleRewards.Add(new Karma(2));
            possibleRewards.Add(new Money(90));
            possibleRewards.Add(new Experience(14000));
            possibleRewards.Add(new EnemyDrop("Ruby", new Rectangle()));
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new WeaselFurHat());

            // The ranks are applied once during construction and again in LoadContent.
            SetSkillRanks();

            // The fee of 90 matches the Money(90) entry among the possible rewards.
            fee = 90;
            // The required level is 28, while every enemy wave below uses EnemyLevel.twentyFive.
            requiredLevel = 28;
            name = "Thou Shall Trap Thine Enemies";
            // Two rewards are set for the end, next to the six entries in possibleRewards.
            numberOfRewardsAtEnd = 2;
            description = "Learn to let your enemies walk into their own demise in this training.";
            // Matches the five rounds linked in CreateRounds.
            numberOfRounds = 5;
        }

        /// <summary>
        /// Catching Lies 5, Lash Out 4, Droppin' Bombs 3, Toxic Behavior 4, by list index.
        /// </summary>
        void SetSkillRanks()
        {
            // Each rank is set before ApplyLevelUp(true) is called on that skill. This sequence
            // repeats for all four indices.
            requiredSkills[0].SkillRank = 5;
            requiredSkills[0].ApplyLevelUp(true);
            requiredSkills[1].SkillRank = 4;
            requiredSkills[1].ApplyLevelUp(true);
            requiredSkills[2].SkillRank = 3;
            requiredSkills[2].ApplyLevelUp(true);
            requiredSkills[3].SkillRank = 4;
            requiredSkills[3].ApplyLevelUp(true);
        }

        /// <summary>
        /// base.LoadContent runs first, so the ranks below are applied after whatever the base load
        /// does to the skills.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            SetSkillRanks();
        }

        public override void CreateRounds()
        {
            // The base rounds are set up first. This method then replaces startingRound and links
            // four more rounds after it.
            base.CreateRounds();

            // This is the head of the chain. Round one totals 7 enemies: 4 Field Goblins and 3
            // Goblin Soldiers.
            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>()
            {
                "The greatest warriors know that, like, the best fight is the one your enemy loses before it even begins.",
                "Today you shall learn the ancient art of the trap. Lay thy snares, and let thine enemies walk into them of their own free will."
            };
            // Enemy names are dictionary keys set through the indexer initializer. Repeating a
            // name in one wave would overwrite the earlier entry, not add to it.
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Field Goblin"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 4
                },
                ["Goblin Soldier"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                }
            });

            // Round two also totals 7 enemies: 5 Mummies and 2 Vile Mummies, with no hazards.
            ChallengeRound round2 = new ChallengeRound();
            round2.startingDialogue = new List<string>()
            {
                "Some foes are too slow to ever reach you. Do not chase them, warrior. Let them come to thee."
            };
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Mummy"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 5
                },
                ["Vile Mummy"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 2
                }
            });

            // Round three has 4 Scorpadillos and 3 Anubis Warriors, plus the first spike traps.
            ChallengeRound round3 = new ChallengeRound();
            round3.startingDialogue = new List<string>()
            {
                "The Guild has laid some traps of its own. A wise trapper knows the ground he fights upon, and does not, like, step on the spikes himself."
            };
            round3.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Scorpadillo"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 4
                },
                ["Anubis Warrior"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                }
            });
            // Two SpikeTrap hazards, alike except for their second arguments, 900 and 2200.
            round3.hazards = new List<MapHazard>
            {
                new SpikeTrap(120, 900, 505, game, 80),
                new SpikeTrap(120, 2200, 505, game, 80)
            };

            // Round four is the largest wave, 3 + 3 + 3 = 9 enemies, and the only round with a
            // timer.
            ChallengeRound round4 = new ChallengeRound();
            round4.startingDialogue = new List<string>()
            {
                "Time is not on thy side this round. Set thy traps swiftly, young warrior."
            };
            round4.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Sexy Saguaro"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Furious Ferocactus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Field Goblin"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                }
            });
            // AddTimer(60) applies only to this round. The others never call AddTimer.
            round4.AddTimer(60);

            // Round five has 4 + 3 + 1 = 8 enemies and three spike traps.
            ChallengeRound round5 = new ChallengeRound();
            round5.startingDialogue = new List<string>()
            {
                "Thy final test. These beasts are fierce and many. Snare them, poison them, blow them up. Just, like, don't let them touch thee."
            };
            // Only this round sets hostileType. Every other wave keeps EnemyForWave's default.
            round5.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Goblin Soldier"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 4,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                },
                ["Vile Mummy"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                },
                ["Field Troll"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 1,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }
            });
            // Three traps with 100 as the first argument, where round three used 120. Their second
            // arguments are 600, 1600 and 2600.
            round5.hazards = new List<MapHazard>
            {
                new SpikeTrap(100, 600, 505, game, 80),
                new SpikeTrap(100, 1600, 505, game, 80),
                new SpikeTrap(100, 2600, 505, game, 80)
            };

            // The links are made only after all five rounds exist. Each round's nextRound points
            // to the one after it.
            startingRound.nextRound = round2;
            round2.nextRound = round3;
            round3.nextRound = round4;
            // round5 is given no nextRound here, which ends the chain after five rounds.
            round4.nextRound = round5;

            // Spoken after the last round, separate from the per-round startingDialogue lists.
            endingDialogue = new List<string>()
            {
                "Thine enemies never stood a chance. They walked into thy snares like, well, like people who walk into snares.",
                "Go forth, master trapper, and may thy foes always look where they are not going."
            };
        }
    }
}
