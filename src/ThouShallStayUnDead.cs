/*
 * Runs a six-round survival training with two Blood Scepters, a first-aid accessory and three
 * skills at fixed ranks. CreateRounds builds rounds of Mummy and Vile Mummy waves, the later ones
 * with exploding flowers, links them together and resets the early-advance counter. Update then
 * forces every enemy on the map to be hostile during round indexes 3 to 5. In round index 6 it
 * calls AdvanceRoundEarly whenever 15 or fewer enemies remain, at most three times per run. That
 * counter is the only state this class keeps beyond its base.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ThouShallStayUnDead : BattleTrainingChallenge
    {
        /// <summary>
        /// Counts the AdvanceRoundEarly calls made in round index 6; it is reset to zero in
        /// CreateRounds and capped at three by Update.
        /// </summary>
        private int wavesClearedInLastRound;
        public ThouShallStayUnDead() : base()
        {
            this.requiredAccessoryOne = new AutomaticFirstAid();
            this.requiredWeaponOne = new BloodScepter();
            // The same weapon type fills both weapon slots, each as its own instance.
            this.requiredWeaponTwo = new BloodScepter();

            this.requiredSkills = new List<Skill>();
            this.requiredSkills.Add(new HealthySacrifices(this.game.SkillManager.animations["Healthy Sacrifices"], this.player, this.game.SkillManager.icons["Healthy Sacrifices"]));
            this.requiredSkills.Add(new CrushingRealization(this.game.SkillManager.animations["Crushing Realization"], this.player, this.game.SkillManager.icons["Crushing Realization"]));
            this.requiredSkills.Add(new SharpenTheSaw(this.game.SkillManager.animations["Sharpen The Saw"], this.player, this.game.SkillManager.icons["Sharpen The Saw"]));
            this.firstTimeRewards.Add(new Textbook(false));
            this.firstTimeRewards.Add(new MummyHead());
            this.firstTimeRewards.Add(new Karma(3));

            this.possibleRewards.Add(new Karma(2));
            this.possibleRewards.Add(new EnemyDrop("Mummy's Curse", default(Rectangle)));
            this.possibleRewards.Add(new Experience(3250));
            this.possibleRewards.Add(new EnemyDrop("Ruby", default(Rectangle)));
            this.possibleRewards.Add(new Textbook(false));

            // Ranks go by index: 0 is HealthySacrifices at 7, 1 is CrushingRealization at 3 and 2
            // is SharpenTheSaw at 4. LoadContent repeats these exact values after base loading, so
            // both places must change together.
            this.requiredSkills[0].SkillRank = 7;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 3;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[2].SkillRank = 4;
            this.requiredSkills[2].ApplyLevelUp(true);

            this.fee = 35;
            this.requiredLevel = 18;
            this.name = "Thou Shall Stay Un-Dead";
            this.numberOfRewardsAtEnd = 2;
            this.description = "Learn how to maintain your Health in this Battle Training.";
            this.numberOfRounds = 6;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            this.requiredSkills[0].SkillRank = 7;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 3;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[2].SkillRank = 4;
            this.requiredSkills[2].ApplyLevelUp(true);
        }
        public override void CreateRounds()
        {
            base.CreateRounds();

            // Reset here so the counter starts from zero each time the rounds are built; a count
            // left over from before would block some or all of the early advances.
            this.wavesClearedInLastRound = 0;

            this.startingRound = new ChallengeRound();
            this.startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 3} }
            });

            this.startingRound.startingDialogue = new List<string>
                {
                    "For today's lesson, you must learn the important of not not dying.",
                    "Not dying is, like, the most difficult skill that a veteran Dwarves & Druids player must learn.",
                    "Is today the day that you learn this vital lesson, or will you be filled with the sadness of the dying?"
                };

            ChallengeRound secondRound = new ChallengeRound();
            secondRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 6} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 2} }
            });

            ChallengeRound thirdRound = new ChallengeRound();
            thirdRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 10} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 5} }
            });

            
            ChallengeRound fourthRound = new ChallengeRound();
            fourthRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 20} }
            });
            // The fifth round gets its own three flowers at the same positions; each round holds
            // new instances, so the rounds share no flower objects.
            fourthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 500, 500, false, 150));
            fourthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 1500, 500, false, 150));
            fourthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 2500, 500, false, 150));

            ChallengeRound fifthRound = new ChallengeRound();
            fifthRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 20} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 10} }
            });
            fifthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 500, 500, false, 150));
            fifthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 1500, 500, false, 150));
            fifthRound.interactiveObjects.Add(new ExplodingFlower(this.game, 2500, 500, false, 150));

            ChallengeRound finalRound = new ChallengeRound();
            // The final round has three waves: 18 + 10 = 28, then 13 + 7 = 20, then 28 again;
            // Update's early-advance rule acts on these.
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 18} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 10} }
            });
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 13} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 7} }
            });
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 18} },
                { "Vile Mummy", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.basic, numberToSpawn = 10} }
            });
            // Six flowers spaced 500 apart in the second argument, from 400 to 2900, double the
            // three used in the fourth and fifth rounds.
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 400, 500, false, 150));
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 900, 500, false, 150));
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 1400, 500, false, 150));
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 1900, 500, false, 150));
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 2400, 500, false, 150));
            finalRound.interactiveObjects.Add(new ExplodingFlower(this.game, 2900, 500, false, 150));

            this.startingRound.nextRound = secondRound;
            secondRound.nextRound = thirdRound;
            thirdRound.nextRound = fourthRound;
            fourthRound.nextRound = fifthRound;
            fifthRound.nextRound = finalRound;

            this.endingDialogue = new List<string>
            {
                "Holy macaroni! You have, like, somehow survived hordes of the living dead without becoming dead yourself.",
                "You have surpassed our very own Saving Instructor with this victory."
            };
        }

        public override void Update()
        {
            base.Update();

            // Both rules act only while state is State.game, so the dialogue and other states see
            // no change.
            if (this.state == State.game)
            {
                // This is rewritten every frame for every enemy on the map, so enemies spawned
                // later in these rounds are made hostile on the first frame they appear in
                // EnemiesInMap.
                if(this.currentRoundIndex >= 3 && this.currentRoundIndex < 6)
                {
                    foreach(Enemy enemy in this.game.CurrentChapter.CurrentMap.EnemiesInMap)
                    {
                        enemy.Hostile = true;
                    }
                }

                // Example: with 28 enemies from the first wave, the check fails until kills bring
                // the count down to 15; then AdvanceRoundEarly is called and the counter goes to
                // 1. The check runs again every frame, so it is the counter, not the enemy count,
                // that stops further calls after the third.
                if (this.currentRoundIndex == 6 && this.game.CurrentChapter.CurrentMap.EnemiesInMap.Count <= 15 && this.wavesClearedInLastRound < 3)
                {
                    this.currentRound.AdvanceRoundEarly();
                    this.wavesClearedInLastRound++;
                }
            }
        }
    }
}
