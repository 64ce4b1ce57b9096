/*
 * A haunted quest for high-level adventurers. The constructor sets the reward pool, fee and
 * listing text; CreateRounds links five rounds of ghostly enemies at EnemyLevel.thirty, from the
 * convention's lobby through its panels and a timed costume contest to the keynote, and ends with
 * the ending dialogue.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class GhostConvention : QuestChallenge
    {
        /// <summary>
        /// Fills the reward pool, fee and listing text; the rounds themselves are built later, in
        /// CreateRounds.
        /// </summary>
        public GhostConvention()
        {
            // Eight entries go into possibleRewards, including two Experience amounts, 11000 and
            // 7500; numberOfRewardsAtEnd is set to 2 below.
            possibleRewards.Add(new Money(110));
            possibleRewards.Add(new Experience(11000));
            possibleRewards.Add(new Karma(2));
            possibleRewards.Add(new FakeGhostSuit());
            possibleRewards.Add(new Skull());
            possibleRewards.Add(new EnemyDrop("Sapphire", new Rectangle()));
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new Experience(7500));
            numberOfRewardsAtEnd = 2;

            // The fee of 90 sits below the 110 Money reward, and recommendedLevel 30 matches the
            // EnemyLevel.thirty used by almost every wave in CreateRounds.
            fee = 90;
            name = "Ghost Convention";
            recommendedLevel = 30;
            description = "The dead are gathering for their annual convention, and you weren't invited. Crash the party and send them back to the great beyond.";
        }

        /// <summary>
        /// Builds a singly linked chain of five ChallengeRound objects: startingRound, panelRound,
        /// contestRound, afterPartyRound and keynoteRound, each joined to the next through
        /// nextRound. The later rounds are held only in locals, so a dropped nextRound assignment
        /// would leave every round after it unreachable from startingRound. keynoteRound gets no
        /// nextRound, so the chain ends there.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            // Assigned after base.CreateRounds, so this round is the one startingRound holds when
            // the method returns.
            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>()
            {
                "It is a dark and stormy night. You arrive at the Grand Haunted Hotel, where the spirits of the departed hold their yearly convention.",
                "The sign at the door reads \"No Living Guests\". You walk in anyway. The ghosts at the registration desk do not take this well."
            };
            // Each wave is a Dictionary keyed by enemy name, so a name can appear once per wave; a
            // repeated key in the initializer throws ArgumentException at run time. This opening
            // wave spawns 4 + 3 = 7 enemies.
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Tuba Ghost", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4
                }},
                { "Eerie Elf", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3
                }}
            });

            // Every round opens with startingDialogue, a list whose strings are separate entries;
            // the panel and after-party rounds have one each, the others two.
            ChallengeRound panelRound = new ChallengeRound();
            panelRound.startingDialogue = new List<string>()
            {
                "You sneak into a panel titled \"Haunting for Beginners: Rattling Chains and You\". The audience turns around. Every single one of them."
            };
            // panelRound has two waves, 4 + 4 = 8 enemies and then 5 Tuba Ghosts, each added by
            // its own AddEnemyWave call.
            panelRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Eerie Elf", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4
                }},
                { "Spooky Present", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4
                }}
            });
            panelRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Tuba Ghost", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 5
                }}
            });
            // Linked after panelRound's waves are added; the order does not matter, since
            // nextRound stores a reference to the same object that later calls still change.
            startingRound.nextRound = panelRound;

            ChallengeRound contestRound = new ChallengeRound();
            contestRound.startingDialogue = new List<string>()
            {
                "You stumble onto the stage of the annual costume contest. The judges mistake you for a contestant dressed as a \"living person\". Nobody is buying it for long.",
                "Defeat the competition before the judges reach a verdict!"
            };
            // Three kinds in one wave, 3 + 2 + 4 = 9 enemies.
            contestRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Haunted Nutcracker", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3
                }},
                { "Scarecrow", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 2
                }},
                { "Crow", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4
                }}
            });
            // Only this round gets a timer, with the value 90; the dialogue above tells the player
            // to win before the judges reach a verdict.
            contestRound.AddTimer(90);
            panelRound.nextRound = contestRound;

            ChallengeRound afterPartyRound = new ChallengeRound();
            afterPartyRound.startingDialogue = new List<string>()
            {
                "Word of your victory spreads through the hotel. The after party empties out into the ballroom, and every ghost in attendance is looking for you."
            };
            // From here on every entry sets hostileType to hostile; the first three rounds leave
            // it unset.
            afterPartyRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Tuba Ghost", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Spooky Present", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Haunted Nutcracker", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }}
            });
            contestRound.nextRound = afterPartyRound;

            ChallengeRound keynoteRound = new ChallengeRound();
            keynoteRound.startingDialogue = new List<string>()
            {
                "The lights dim for the keynote speech. The guest of honor, a very old and very angry ghost, floats onto the stage with his entourage.",
                "He clears his throat, which is impressive for someone without one, and points straight at you."
            };
            // The keynote's first wave holds a single Tuba Ghost at ch4Tier1 with displayName set,
            // the only entry not at EnemyLevel.thirty, plus 4 Eerie Elves.
            keynoteRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Tuba Ghost", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.ch4Tier1,
                    numberToSpawn = 1,
                    displayName = "The Keynote Speaker",
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Eerie Elf", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 4,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }}
            });
            // Tuba Ghost appears again in this second wave; that is allowed because it is a
            // separate dictionary, and the round totals 5 + 8 = 13 enemies.
            keynoteRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Tuba Ghost", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Spooky Present", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 3,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }},
                { "Scarecrow", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.thirty,
                    numberToSpawn = 2,
                    hostileType = ChallengeRound.EnemyForWave.HostileType.hostile
                }}
            });
            // Across the chain the rounds spawn 7, 13, 9, 10 and 13 enemies, 52 in all.
            afterPartyRound.nextRound = keynoteRound;

            // endingDialogue is kept on the quest itself and is not attached to keynoteRound.
            endingDialogue = new List<string>()
            {
                "The last of the conventioneers fades away with a mournful wail. The hotel falls silent, apart from the hum of the vending machines.",
                "Somewhere, a ghost with a clipboard cancels next year's convention. You have ruined the afterlife's biggest weekend.",
                "Congratulations!"
            };
        }
    }
}
