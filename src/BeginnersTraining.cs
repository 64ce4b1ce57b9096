/*
 * Sets up a six-round beginner training run with a fixed loadout and fixed skill ranks, then
 * builds its rounds as a singly linked chain from startingRound to finalRound. The constructor
 * fixes gear, skills, rewards, fee and level. LoadContent reapplies the same ranks and loads the
 * fire trap sound. CreateRounds wires up the waves, dialogue, timers and fires. At start the
 * fourth skill slot is blanked, and Update hands the required fourth skill back once, in the
 * starting phase of round index 2, so the player begins with three abilities and gains one later.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class BeginnersTraining : BattleTrainingChallenge
    {
        public BeginnersTraining() : base()
        {
            this.requiredAccessoryTwo = new RileysBow();
            this.requiredHat = new SuperWeenieHat();
            this.requiredOutfit = new CapeOfCountRoger();
            this.requiredWeaponOne = new Marker();

            this.requiredSkills = new List<Skill>();
            // Each skill takes its animation and its icon from the SkillManager by the same string
            // key, so both lookups for one skill must use matching keys.
            this.requiredSkills.Add(new ShockingStatementCh2(this.game.SkillManager.animations["Shocking Statements CH.2"], this.player, this.game.SkillManager.icons["Shocking Statements CH.2"]));
            this.requiredSkills.Add(new DiscussDifferences(this.game.SkillManager.animations["Discuss Differences"], this.player, this.game.SkillManager.icons["Discuss Differences"]));
            this.requiredSkills.Add(new CuttingCorners(this.game.SkillManager.animations["Cutting Corners"], this.player, this.game.SkillManager.icons["Cutting Corners"]));
            // The order of these Add calls sets the indexes used below: index 3 is FowlMouth, the
            // skill that StartChallenge blanks out and Update puts back.
            this.requiredSkills.Add(new FowlMouth(this.game.SkillManager.animations["Fowl Mouth"], player, this.game.SkillManager.icons["Fowl Mouth"]));
            this.firstTimeRewards.Add(new Textbook(false));

            this.possibleRewards.Add(new Karma(1));
            this.possibleRewards.Add(new Money(15));
            this.possibleRewards.Add(new CardboardSword());
            this.possibleRewards.Add(new CardboardHat());
            this.possibleRewards.Add(new Experience(1200));

            // Ranks are assigned by index, so reordering the Add calls above would give each rank
            // to a different skill; each assignment is followed by ApplyLevelUp(true) on that same
            // skill.
            this.requiredSkills[0].SkillRank = 3;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 4;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[2].SkillRank = 2;
            this.requiredSkills[2].ApplyLevelUp(true);
            this.requiredSkills[3].SkillRank = 1;
            this.requiredSkills[3].ApplyLevelUp(true);
            this.requiredLevel = 5;
            this.unlocked = true;

            this.name = "Druid's First Battle Training";
            this.numberOfRewardsAtEnd = 1;
            this.description = "Learn how Battle Training works in this helpful exercise.";
            this.fee = 20;
            // Matches the six rounds that CreateRounds links together.
            this.numberOfRounds = 6;

        }
        public override void LoadContent()
        {
            base.LoadContent();

            // Repeats the constructor's ranks after base.LoadContent has run; these values and the
            // constructor's must be changed together, or the loaded ranks will differ from the
            // ones set at construction.
            this.requiredSkills[0].SkillRank = 3;
            this.requiredSkills[0].ApplyLevelUp(true);
            this.requiredSkills[1].SkillRank = 4;
            this.requiredSkills[1].ApplyLevelUp(true);
            this.requiredSkills[2].SkillRank = 2;
            this.requiredSkills[2].ApplyLevelUp(true);
            this.requiredSkills[3].SkillRank = 1;
            this.requiredSkills[3].ApplyLevelUp(true);

            // The fire trap event is the only sound this challenge loads; UnloadContent releases
            // the same name with the same count, so the two arrays must be edited together.
            Sound.LoadSoundEvents(new string[] { "object_fire_trap" }, 1);
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new string[] { "object_fire_trap" }, 1);
        }
        public override void CreateRounds()
        {
            base.CreateRounds();

            this.startingRound = new ChallengeRound();
            // Each wave is a dictionary keyed by enemy name; the collection initializer calls Add,
            // so repeating a name inside one wave throws ArgumentException when the rounds are
            // built.
            this.startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Erl The Flask", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3} }
            });

            this.startingRound.startingDialogue = new List<string>
                    {
                        "Welcome to Battle Training, young Druid!",
                        "It is here that you may practice the ANCIENT art of slaying many wicked foes with, like, a variety of weapons and abilities.",
                        "The Guild will provide you with the weapons you need. You must use only that which you are given. That is your handicap.",
                        "Do well and you will win treasures unimaginable. Fail and you will bring utter shame and sadness to your guild.",
                        "Is thou ready?"
                    };

            ChallengeRound secondRound = new ChallengeRound();
            secondRound.startingDialogue = new List<string>
                    {
                        "It has been ages since our guild has seen a Druid with such promise!",
                        "Your next lesson: there are times when your training requires additional provisions, such as a second helping of weapons.",
                        "As such, I have granted you an additional ability. Thou dost not have to thank me, for it is my job.",
                        "Use this weapon wisely, lest you befall a great demise."
                    };
            secondRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Erl The Flask", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 8} }
            });

            ChallengeRound thirdRound = new ChallengeRound();
            thirdRound.startingDialogue = new List<string>
                     {
                        "I am most impressed by your fierce use of these weapons, warrior. The prophecy foretold of a stong Druid emerging in the trouble times. Be it you?",
                        "Your third lesson: perhaps you noticed that time is not always an ally. Just like time is sometimes a weapon of life, so are more powerful enemies. Defeat these foes and show your true strength, warrior."
                    };
            // Only this round and the final round get timers, 45 here and 60 there; the other
            // rounds end on their waves alone.
            thirdRound.AddTimer(45);
            thirdRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Benny Beaker", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 5} },
                { "Vent Bat", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 5} }
            });

            ChallengeRound fourthRound = new ChallengeRound();
            fourthRound.startingDialogue = new List<string>
                    {
                        "Lesson five: Sometimes you may face weaker versions of monsters you recognize to be vicious. Other times you may find more powerful versions of monsters you thought to be weak. Your mighty weapons will make quick work of both."
                    };
            // Four enemy types spawn together in this round: 3 + 2 + 2 + 2 = 9 enemies, all at
            // level five.
            fourthRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Maracas Hermanos", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3} },
                {"Slay Dough", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 2 } },
                {"Sergeant Cymbal", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 2} },
                {"Fluffles the Bandit", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 2 } }
            });

            ChallengeRound fifthRound = new ChallengeRound();
            fifthRound.startingDialogue = new List<string>
                    {
                        "Pause, fellow Druid, for I have misread the script. The previous lesson was lesson four, while this next one is the dreaded lesson five, which reads: \"Your training will teach you to deal with more than just living threats.\"."
                    };

            fifthRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Eatball", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 5} },
                {"Fluffles the Bandit", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 2 } }
            });

            // hazards is assigned a fresh list, replacing whatever the round held; the two fires
            // differ only in their third argument, 1000 and 2000.
            fifthRound.hazards = new List<MapHazard>
            {
                new MapFire(120, 200, 1000, -100, this.game, 12, false, false, true, true),
                new MapFire(120, 200, 2000, -100, this.game, 12, false, false, true, true)
            };

            ChallengeRound finalRound = new ChallengeRound();
            finalRound.startingDialogue = new List<string>
                    {
                        "Thou have impressed the Dwarf Council with your quick thinking and legendary composure in the face of giant rodents.",
                        "Your final test is to pass this test."
                    };

            // The largest wave in this challenge: 3 + 3 + 3 + 3 + 3 + 1 = 16 enemies, drawn from
            // six of the types met in earlier rounds.
            finalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>
            {
                { "Erl The Flask", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3} },
                {"Benny Beaker", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3 } },
                {"Fluffles the Bandit", new ChallengeRound.EnemyForWave {enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3} },
                {"Vent Bat", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3 } },
                {"Maracas Hermanos", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 3 } },
                {"Eatball", new ChallengeRound.EnemyForWave { enemyLevel = Enemy.EnemyLevel.five, numberToSpawn = 1 } }
            });

            finalRound.hazards = new List<MapHazard>
            {
                new MapFire(120, 200, 1800, -100, this.game, 20, false, false, true, true),
                new MapFire(120, 200, 900, -100, this.game, 20, false, false, true, true),
                new MapFire(120, 200, 2700, -100, this.game, 20, false, false, true, true)
            };
            finalRound.AddTimer(60);

            // Rounds are linked only after all of them are built; finalRound's nextRound is never
            // set here, so the chain from startingRound ends there.
            startingRound.nextRound = secondRound;
            secondRound.nextRound = thirdRound;
            thirdRound.nextRound = fourthRound;
            fourthRound.nextRound = fifthRound;
            fifthRound.nextRound = finalRound;

            endingDialogue = new List<string>
                {
                    "Thou hath passed the test set before you, with the most flying of colors."
                };
        }

        public override void StartChallenge()
        {
            // The base start runs first, and the blank then replaces whatever the fourth slot
            // holds after it.
            base.StartChallenge();
            // Removing and then inserting at index 3 swaps the fourth slot without shifting the
            // others; the player must already have a fourth equipped slot for RemoveAt(3) to
            // succeed.
            this.player.EquippedSkills.RemoveAt(3);
            this.player.EquippedSkills.Insert(3, new BlankSkill());
        }

        public override void Update()
        {
            base.Update();

            // This runs every frame, but the BlankSkill test means the swap happens only while the
            // slot is still blank, and once requiredSkills[3] is back the test fails on later
            // frames. For example, the first frame of round index 2's starting state with slot 3
            // blank restores FowlMouth in that same frame.
            if (this.state == State.startingRound && this.currentRoundIndex == 2 && this.player.EquippedSkills[3] is BlankSkill)
            {
                this.player.EquippedSkills.RemoveAt(3);
                this.player.EquippedSkills.Insert(3, this.requiredSkills[3]);
            }
        }
    }
}
