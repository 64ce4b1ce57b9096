/*
 * Defines a six-round training challenge that needs level 25, a fee of 75, set gear and four
 * skills at set ranks. The constructor stores those rules and the rewards. CreateRounds builds the
 * linked chain of ChallengeRound waves with trainer lines. LoadContent applies the skill ranks
 * again after the base class loads. Each frame, Update runs the base logic and then, once the game
 * state is active and the round index has reached 3, marks every enemy on the current map as
 * hostile.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class ThouShallStayAway : BattleTrainingChallenge
    {
        int wavesClearedInLastRound;
        /// <summary>
        /// Uses game.SkillManager and player, which must be set before this object is built.
        /// </summary>
        public ThouShallStayAway()
        {
            requiredAccessoryOne = new HonorsGloves();
            requiredAccessoryTwo = new ShadowKidney();

            // Both weapon slots ask for the same weapon type.
            requiredWeaponOne = new WoodenStake();
            requiredWeaponTwo = new WoodenStake();

            requiredOutfit = new LabCoatPlus();

            requiredHat = new SlugHat();

            // Four skills from different families. Their list positions matter, because the rank
            // setup below reaches them by index.
            requiredSkills = new List<Skill>();
            requiredSkills.Add(new DroppinBombs(game.SkillManager.animations["Droppin' Bombs"], player, game.SkillManager.icons["Droppin' Bombs"]));
            requiredSkills.Add(new CastYourDoubts(game.SkillManager.animations["Cast Your Doubts"], player, game.SkillManager.icons["Cast Your Doubts"]));
            requiredSkills.Add(new WhatGoesAround(game.SkillManager.animations["What Goes Around"], player, game.SkillManager.icons["What Goes Around"]));
            requiredSkills.Add(new CombustibleConfutationCH2(game.SkillManager.animations["Combustible Confutation CH.2"], player, game.SkillManager.icons["Combustible Confutation CH.2"]));

            // The first-clear bonus: a Textbook built with true, 20000 experience, 3 Karma and a
            // SilverKey.
            firstTimeRewards.Add(new Textbook(true));
            firstTimeRewards.Add(new Experience(20000));
            firstTimeRewards.Add(new Karma(3));
            firstTimeRewards.Add(new SilverKey());

            // Six entries in the pool, including two different Money amounts, drawn against
            // numberOfRewardsAtEnd of 2.
            possibleRewards.Add(new Karma(2));
            possibleRewards.Add(new Money(100));
            possibleRewards.Add(new Experience(13250));
            possibleRewards.Add(new EnemyDrop("Sapphire", new Rectangle()));
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new Money(70));

            // Ranks are not uniform: index 0 (Droppin' Bombs) gets 4 and index 1 (Cast Your
            // Doubts) gets 3, while the last two get 5. ApplyLevelUp(true) after each assignment
            // applies that rank.
            requiredSkills[0].SkillRank = 4;
            requiredSkills[0].ApplyLevelUp(true);
            requiredSkills[1].SkillRank = 3;
            requiredSkills[1].ApplyLevelUp(true);
            requiredSkills[2].SkillRank = 5;
            requiredSkills[2].ApplyLevelUp(true);
            requiredSkills[3].SkillRank = 5;
            requiredSkills[3].ApplyLevelUp(true);

            fee = 75;

            requiredLevel = 25;
            name = "Thou Shall Stay Away";
            numberOfRewardsAtEnd = 2;
            description = "Learn to keep your distance from enemies in this training.";
            // Matches the six rounds linked in CreateRounds.
            numberOfRounds = 6;
        }
        /// <summary>
        /// Applies the constructor's ranks 4, 3, 5 and 5 again, after base.LoadContent has run.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            requiredSkills[0].SkillRank = 4;
            requiredSkills[0].ApplyLevelUp(true);
            requiredSkills[1].SkillRank = 3;
            requiredSkills[1].ApplyLevelUp(true);
            requiredSkills[2].SkillRank = 5;
            requiredSkills[2].ApplyLevelUp(true);
            requiredSkills[3].SkillRank = 5;
            requiredSkills[3].ApplyLevelUp(true);
        }
        /// <summary>
        /// Builds a new round chain on every call and resets the counter to zero.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            wavesClearedInLastRound = 0;

            // Every enemy in the opening round is level twentyFive, three of each type, for 9 in
            // all.
            startingRound = new ChallengeRound();
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Virus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Pogo the Mouse"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Future Frog"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                }
            });
            startingRound.startingDialogue = new List<string>()
            {
                "With great weapons comes the temptation to rely on weapons too heavily, and this is like... a dangerous path, young warrior.",
                " One must seek to marry their weapon-use with a refined sense of when not to use their weapons by keeping their distance from enemies until the optimal time to strike presents itself.",
                "Go now, young warrier, and find your optimal time to strike."
            };
            // 3 + 2 + 5 = 10 enemies.
            ChallengeRound round2 = new ChallengeRound();
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Mike Chip"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Anubis Warrior"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 2
                },
                ["Virus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 5
                }
            });
            // The first round that uses the medium level, for its 2 Death Drives, next to 7
            // level-twentyFive enemies.
            ChallengeRound round3 = new ChallengeRound();
            round3.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Death Drive"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.medium,
                    numberToSpawn = 2
                },
                ["Pogo the Mouse"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 4
                },
                ["Pharaoh Bat"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                }
            });
            // A single-type round with 3 medium Death Drives, the smallest wave in the chain.
            ChallengeRound round4 = new ChallengeRound();
            round4.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Death Drive"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.medium,
                    numberToSpawn = 3
                }
            });
            // Castle Creep appears at basic level beside 5 level-twentyFive Virus enemies, 8 in
            // all.
            ChallengeRound round5 = new ChallengeRound();
            round5.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Virus"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 5
                },
                ["Castle Creep"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 3
                }
            });
            // The last wave has 7 enemies across three levels: basic, twentyFive and medium.
            ChallengeRound round6 = new ChallengeRound();
            round6.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                ["Castle Creep"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 2
                },
                ["Anubis Warrior"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.twentyFive,
                    numberToSpawn = 3
                },
                ["Death Drive"] = new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.medium,
                    numberToSpawn = 2
                }
            });

            // round6 gets no nextRound here, so the chain ends after six rounds.
            startingRound.nextRound = round2;
            round2.nextRound = round3;
            round3.nextRound = round4;
            round4.nextRound = round5;
            round5.nextRound = round6;

            endingDialogue = new List<string>()
            {
                "Thou have combatted very wisely, young warrior. Your patience and like... observational awareness are sharp like a well maintained weapon.",
                "This wizened instructor only prays that enemies will keep their distance from thou on thy travels."
            };
        }
        /// <summary>
        /// The hostility rule below runs after base.Update, so it applies on top of whatever the
        /// base logic did to enemies this frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // Uses the game state from DwarvesDruidsChallenge.State, so the rule only applies
            // during play. Example: at currentRoundIndex 2 enemies are left alone; at 3 or higher
            // every enemy is forced hostile.
            if (state == DwarvesDruidsChallenge.State.game && currentRoundIndex >= 3)
            {
                // Runs every frame over the whole list, so an enemy that spawns mid-round is made
                // hostile on the next Update after it joins EnemiesInMap.
                foreach (Enemy enemy in game.CurrentChapter.CurrentMap.EnemiesInMap)
                {
                    enemy.Hostile = true;
                }
            }
        }
    }
}
