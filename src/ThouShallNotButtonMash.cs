/*
 * Declares a five-round training at level twenty whose loadout includes Self Destruct and
 * Combustible Confutation. The constructor fixes the equipment, four skills, rewards, fee and
 * level, and LoadContent reapplies three of the skill ranks. CreateRounds builds five rounds of
 * level-twenty enemies and links them from startingRound to finalRound, the last of which has two
 * waves. Unlike the other two trainings here, it overrides neither StartChallenge nor Update, so
 * nothing is adjusted once play begins.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class ThouShallNotButtonMash : BattleTrainingChallenge
    {
        public ThouShallNotButtonMash() : base()
        {
            this.requiredAccessoryOne = new Cardboard();
            this.requiredAccessoryTwo = new MonkeysPaw();
            this.requiredHat = new DandelionMask();
            this.requiredOutfit = new CactusSuit();
            this.requiredWeaponOne = new CactusFists();

            this.requiredSkills = new List<Skill>();
            this.requiredSkills.Add(new SharpComments(this.game.SkillManager.animations["Sharp Comments"], this.player, this.game.SkillManager.icons["Sharp Comments"]));
            this.requiredSkills.Add(new MoppingUp(this.game.SkillManager.animations["Mopping Up"], this.player, this.game.SkillManager.icons["Mopping Up"]));
            this.requiredSkills.Add(new SelfDestruct(this.game.SkillManager.animations["Self Destruct"], this.player, this.game.SkillManager.icons["Self Destruct"]));
            this.requiredSkills.Add(new CombustibleConfutationCH2(this.game.SkillManager.animations["Combustible Confutation CH.2"], this.player, this.game.SkillManager.icons["Combustible Confutation CH.2"]));
            this.firstTimeRewards.Add(new Textbook(false));
            this.firstTimeRewards.Add(new Experience(18000));
            this.firstTimeRewards.Add(new Karma(3));

            this.possibleRewards.Add(new Karma(1));
            this.possibleRewards.Add(new QuarterOfButter());
            this.possibleRewards.Add(new ShadowKidney());
            this.possibleRewards.Add(new Experience(3250));
            this.possibleRewards.Add(new EnemyDrop("Topaz", default(Microsoft.Xna.Framework.Rectangle)));

            // Indexes follow the Add order above: 0 is SharpComments, 1 is MoppingUp and 3 is
            // CombustibleConfutationCH2, each set to rank 5.
            this.requiredSkills[0].SkillRank = 5;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 5;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[3].SkillRank = 5;
            this.requiredSkills[3].ApplyLevelUp(true);
            this.requiredLevel = 20;
            this.name = "Thou Shall Not Button Mash";
            this.fee = 40;
            this.numberOfRewardsAtEnd = 2;
            this.description = "Learn how to control yourself in the heat of battle.";
            // Matches the five rounds linked in CreateRounds, one fewer than the other two
            // trainings.
            this.numberOfRounds = 5;
        }
        public override void LoadContent()
        {
            base.LoadContent();
            // The same three ranks as the constructor, applied again after base.LoadContent; the
            // two blocks must be changed together.
            this.requiredSkills[0].SkillRank = 5;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 5;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[3].SkillRank = 5;
            this.requiredSkills[3].ApplyLevelUp(true);
        }
        public override void CreateRounds()
        {
            base.CreateRounds();

            this.startingRound = new ChallengeRound();
            // Wave keys are enemy names; a name repeated within one wave would make the
            // initializer's Add throw ArgumentException.
            this.startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Eatball", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 6} },
                { "Slay Dough", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3} }
            });

            this.startingRound.startingDialogue = new List<string>
                {
                    "A true warrior is, like, always in control of his actions. That means when he is in control of weapons that can only cause his own death, he does not accidentally use them.",
                    "Go forth, and be careful in thy actions lest you, like, blow yourself up."
                };

            ChallengeRound secondRound = new ChallengeRound();
            secondRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Scorpadillo", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5} },
                { "Slay Dough", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5} }
            });
            ChallengeRound thirdRound = new ChallengeRound();
            // A single enemy type in this round: 15 Vent Bats at level twenty.
            thirdRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Vent Bat", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 15} }
            });

            ChallengeRound fourthRound = new ChallengeRound();
            fourthRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Scorpadillo", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 5} },
                { "Nurse Goblin", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } }
            });
            ChallengeRound finalRound = new ChallengeRound();
            // The first of two waves in the final round holds 4 + 4 + 3 = 11 enemies, and the
            // second wave below brings 10 + 6 + 3 = 19. With no Update override in this class,
            // moving between these waves is left to the shared round and challenge code.
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Eatball", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4} },
                {"Pharaoh Bat", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 4 } },
                { "Slay Dough", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3} }
            });
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Eatball", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 10} },
                {"Pharaoh Bat", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 6 } },
                { "Nurse Goblin", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.twenty, numberToSpawn = 3} }
            });


            // finalRound gets no nextRound, so it ends the chain; linking fourthRound straight to
            // finalRound gives the five rounds that numberOfRounds is set to.
            this.startingRound.nextRound = secondRound;
            secondRound.nextRound = thirdRound;
            thirdRound.nextRound = fourthRound;
            fourthRound.nextRound = finalRound;

            this.endingDialogue = new List<string>
                {
                    "Woah, do my eyes deceive me? Are thou still living in the realm of the...living?",
                    "You have shown mastery of your weaponry, but more importantly you have shown, like, really awesome restraint in the way you didn't kill yourself with your weapons.",
                    "They will sing songs of your god-like restraint for generations to come."
                };

        }
    }
}
