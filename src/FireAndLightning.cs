/*
 * Defines an eight-round training challenge that a player enters once they meet the gear, two
 * skill sets at rank 5, level 22 and a fee of 50. The constructor only records the entry rules and
 * rewards. CreateRounds later builds the fight itself as a linked chain of ChallengeRound objects,
 * each holding one enemy wave and optional trainer lines, with closing dialogue at the end.
 * LoadContent applies the skill ranks again after the base class has loaded. Update adds nothing
 * beyond the base class, so enemies behave as they spawn.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace CynoNix
{
    public class FireAndLightning : BattleTrainingChallenge
    {
        int wavesClearedInSecondRound;
        /// <summary>
        /// Reads game.SkillManager and player while building the required skills, so both must
        /// already be set when this object is constructed or the constructor throws a
        /// NullReferenceException.
        /// </summary>
        public FireAndLightning()
        {
            requiredAccessoryOne = new JawHandkerchief();
            requiredAccessoryTwo = new IceNecklace();

            requiredOutfit = new FakeGhostSuit();

            requiredWeaponOne = new AnubisSpear();
            requiredWeaponTwo = new CrowBar();

            // The first required set is the three Combustible Confutation chapters. Each is built
            // from the animation and icon stored under that skill's name in SkillManager, so these
            // names must match the keys there exactly.
            requiredSkills = new List<Skill>();
            requiredSkills.Add(new CombustibleConfutationCH1(game.SkillManager.animations["Combustible Confutation CH.1"], player, game.SkillManager.icons["Combustible Confutation CH.1"]));
            requiredSkills.Add(new CombustibleConfutationCH2(game.SkillManager.animations["Combustible Confutation CH.2"], player, game.SkillManager.icons["Combustible Confutation CH.2"]));
            requiredSkills.Add(new CombustibleConfutationCH3(game.SkillManager.animations["Combustible Confutation CH.3"], player, game.SkillManager.icons["Combustible Confutation CH.3"]));

            // A second, separate requirement list holds the three Shocking Statements chapters.
            // The challenge therefore asks for two full skill sets, one per element.
            requiredSkillsTwo = new List<Skill>();
            requiredSkillsTwo.Add(new ShockingStatement(game.SkillManager.animations["Shocking Statements CH.1"], player, game.SkillManager.icons["Shocking Statements CH.1"]));
            requiredSkillsTwo.Add(new ShockingStatementCh2(game.SkillManager.animations["Shocking Statements CH.2"], player, game.SkillManager.icons["Shocking Statements CH.2"]));
            requiredSkillsTwo.Add(new ShockingStatementsCh3(game.SkillManager.animations["Shocking Statements CH.3"], player, game.SkillManager.icons["Shocking Statements CH.3"]));

            // Handed out only on the first clear, on top of whatever is drawn from
            // possibleRewards.
            firstTimeRewards.Add(new Textbook(false));
            firstTimeRewards.Add(new Experience(8000));
            firstTimeRewards.Add(new Karma(3));
            firstTimeRewards.Add(new SilverKey());

            // The pool holds five entries, more than numberOfRewardsAtEnd, so a clear gives only
            // some of them.
            possibleRewards.Add(new Karma(1));
            possibleRewards.Add(new EnemyDrop("Ruby", new Rectangle()));
            possibleRewards.Add(new RobotSuit());
            possibleRewards.Add(new Experience(3250));
            possibleRewards.Add(new EnemyDrop("Topaz", new Rectangle()));

            // Each required skill is set to rank 5 and then has ApplyLevelUp(true) called on it,
            // so its stats match rank 5 and not the rank it was built with. The indices follow the
            // Add order above, so reordering the Adds changes which skill gets which rank.
            requiredSkills[0].SkillRank = 5;
            requiredSkills[0].ApplyLevelUp(true);
            requiredSkills[1].SkillRank = 5;
            requiredSkills[1].ApplyLevelUp(true);
            requiredSkills[2].SkillRank = 5;
            requiredSkills[2].ApplyLevelUp(true);

            requiredSkillsTwo[0].SkillRank = 5;
            requiredSkillsTwo[0].ApplyLevelUp(true);
            requiredSkillsTwo[1].SkillRank = 5;
            requiredSkillsTwo[1].ApplyLevelUp(true);
            requiredSkillsTwo[2].SkillRank = 5;
            requiredSkillsTwo[2].ApplyLevelUp(true);

            requiredLevel = 22;
            name = "Fire & Lightning";
            numberOfRewardsAtEnd = 2;
            description = "Take control of two elements -and two different playstyles- in this challenge.";
            // Matches the eight rounds that CreateRounds links together, startingRound through
            // round8.
            numberOfRounds = 8;

            fee = 50;
        }
        /// <summary>
        /// Repeats the constructor's rank-5 setup for both skill lists, but only after
        /// base.LoadContent has run.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            requiredSkills[0].SkillRank = 5;
            requiredSkills[0].ApplyLevelUp(true);
            requiredSkills[1].SkillRank = 5;
            requiredSkills[1].ApplyLevelUp(true);
            requiredSkills[2].SkillRank = 5;
            requiredSkills[2].ApplyLevelUp(true);

            requiredSkillsTwo[0].SkillRank = 5;
            requiredSkillsTwo[0].ApplyLevelUp(true);
            requiredSkillsTwo[1].SkillRank = 5;
            requiredSkillsTwo[1].ApplyLevelUp(true);
            requiredSkillsTwo[2].SkillRank = 5;
            requiredSkillsTwo[2].ApplyLevelUp(true);
        }
        /// <summary>
        /// Rebuilds every round from scratch on each call, so a new attempt starts with new
        /// ChallengeRound objects and not ones left over from an earlier run.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            // Each wave is a dictionary keyed by enemy name. The index initializer calls the
            // indexer setter, so writing the same name twice replaces the earlier entry instead of
            // throwing. Here 5 Virus and 3 Pogo the Mouse spawn, 8 enemies in all.
            startingRound = new ChallengeRound();
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Virus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 5
                },
                ["Pogo the Mouse"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 3
                }
            });
            // Trainer lines attached to a round; rounds without startingDialogue open with no
            // speech.
            startingRound.startingDialogue = new List<string>()
            {
                "Only the most like, elite of Druids can control two sets of weapons at the same time. The time has arrived for thou to prove once and for all if like, thou are capable of doing this also."
            };
            // 3 + 4 + 4 = 11 enemies. The Anubis Warriors are the only level-twenty enemies so
            // far; the rest stay basic.
            ChallengeRound round2 = new ChallengeRound();
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Future Frog"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 3
                },
                ["Virus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 4
                },
                ["Anubis Warrior"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 4
                }
            });
            // Three holiday enemy types, two of each, for 6 in all. round4 brings back the same
            // three types at 4 + 5 + 4 = 13.
            ChallengeRound round3 = new ChallengeRound();
            round3.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Eerie Elf"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 2
                },
                ["Haunted Nutcracker"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 2
                },
                ["Spooky Present"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 2
                }
            });
            ChallengeRound round4 = new ChallengeRound();
            round4.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Eerie Elf"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 4
                },
                ["Haunted Nutcracker"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 5
                },
                ["Spooky Present"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 4
                }
            });
            // Two lines shown in order before round4's wave, halfway through the eight rounds.
            round4.startingDialogue = new List<string>()
            {
                "Aye! Consider me surprised, weary Druid, for I had taken a short break to the Little Druid's Room to save my game, expecting to return to your having failed under the weight of many weapons.",
                "I am a proud Trainer on this day, though thou have, like, much greater challenges ahead of you."
            };

            // 5 Sexy Saguaro and 6 Pharaoh Bat, for 11 enemies, all at level twenty.
            ChallengeRound round5 = new ChallengeRound();
            round5.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Sexy Saguaro"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 5
                },
                ["Pharaoh Bat"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 6
                }
            });
            // Mixes one to two of each holiday enemy with 5 Sexy Saguaro, 9 enemies in all.
            ChallengeRound round6 = new ChallengeRound();
            round6.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Eerie Elf"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 2
                },
                ["Haunted Nutcracker"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 1
                },
                ["Spooky Present"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 1
                },
                ["Sexy Saguaro"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 5
                }
            });

            // 2 + 3 + 5 = 10 enemies. Death Drive and Pogo the Mouse stay basic while the Anubis
            // Warriors are level twenty.
            ChallengeRound round7 = new ChallengeRound();
            round7.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Death Drive"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 2
                },
                ["Anubis Warrior"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 3
                },
                ["Pogo the Mouse"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 5
                }
            });
            round7.startingDialogue = new List<string>()
            {
                "Now that you have become familiar with the art of wielding many weapons at once, it is time for, like, a true challenge."
            };
            // The final wave has 7 enemies, including a single Commander Anubis.
            ChallengeRound round8 = new ChallengeRound();
            round8.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Sexy Saguaro"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 5
                },
                ["Death Drive"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 1
                },
                ["Commander Anubis"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twenty,
                    numberToSpawn = 1
                }
            });

            // Rounds are chained through nextRound. round8 gets no link here, which makes it the
            // end of the chain.
            startingRound.nextRound = round2;
            round2.nextRound = round3;
            round3.nextRound = round4;
            round4.nextRound = round5;
            round5.nextRound = round6;
            round6.nextRound = round7;
            round7.nextRound = round8;

            // Shown after the last round, separate from any round's startingDialogue.
            endingDialogue = new List<string>()
            {
                "Hark! Thou have done what few mortals have ever done: maintained control of a large variety of weapons without succumbing to the whims of Gnashus the Weapons Demon, who preys on the inability of those with abundant weapons.",
                "This proves that thou, young Druid, are indeed of an elite caliber, and are capable of safely using two sets of weapons at once without fear."
            };
        }
        public override void Update()
        {
            base.Update();
        }

    }
}
