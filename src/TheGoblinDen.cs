/*
 * Builds a quest challenge as a chain of ChallengeRound objects. The constructor sets the reward
 * pool, fee and listing text, and LoadContent fetches the hut texture and the hut sound events.
 * CreateRounds then links seven fighting rounds and one chest round: the entrance, round2, the
 * village, the treasury and the vault, where a branch splits into a security fight or a treasure
 * room, and both paths rejoin at a final vault fight. hutSprite is shared state, since
 * CreateRounds passes it into every GoblinHut, so LoadContent has to run first or each hut gets a
 * null texture.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// Apart from hutSprite, all the state set here lives in inherited fields such as
    /// possibleRewards, fee, name and endingDialogue.
    /// </summary>
    public class TheGoblinDen : QuestChallenge
    {
        /// <summary>
        /// Assigned only in LoadContent and passed to every GoblinHut built in CreateRounds; it
        /// stays null until LoadContent runs.
        /// </summary>
        Texture2D hutSprite;

        public TheGoblinDen()
        {
            // The reward pool has eight entries. Both EnemyDrop items are built with an empty
            // Rectangle, and Karma, Experience and Money take their amounts (3, 4500, 75) as
            // constructor arguments.
            possibleRewards.Add(new Textbook(false));
            possibleRewards.Add(new EnemyDrop("Ruby", new Rectangle()));
            possibleRewards.Add(new Karma(3));
            possibleRewards.Add(new Experience(4500));
            possibleRewards.Add(new EnemyDrop("Goblin Gold", new Rectangle()));
            possibleRewards.Add(new Money(75));
            possibleRewards.Add(new GoblinToe());
            possibleRewards.Add(new WaterJug());
            // Two rewards are given at the end, drawn from the eight entries added above.
            numberOfRewardsAtEnd = 2;

            // The fee is 70, and the recommended level of 18 matches the Enemy.EnemyLevel.eighteen
            // used by almost every wave below.
            fee = 70;
            name = "The Goblin Den";
            recommendedLevel = 18;
            description = "An ancient cavern has been discovered and there's treasure deep within. Can you survive the goblin horde and claim the riches for yourself?";
        }

        public override void LoadContent()
        {
            // The base content loads first, and the den-specific assets are added after it.
            base.LoadContent();

            // The texture is loaded through DwarvesDruidsChallenge's static content manager rather
            // than one owned by this class, from the OutsideFort history map folder.
            hutSprite = DwarvesDruidsChallenge.content.Load<Texture2D>("Maps\\History\\OutsideFort\\GoblinHut");

            // Each call passes the number of names in its array as the second argument (1, 1, 2).
            // Keep the two in step when adding hut sounds, and repeat any change in UnloadContent.
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_fire_loop_stop" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_fire_loop_start" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_goblin_hut_damage",
                                                     "object_goblin_hut_destroy" }, 2);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            // Mirrors LoadContent call for call, with the same names and counts, so every event
            // registered there is released here.
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_fire_loop_stop" }, 1);
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_fire_loop_start" }, 1);
            Sound.UnloadSoundEvents(new string[] { "object_goblin_hut_damage",
                                                     "object_goblin_hut_destroy" }, 2);
        }

        public override void CreateRounds()
        {
            // The base round setup runs first; startingRound and the rounds below are then
            // assigned on top of whatever it left.
            base.CreateRounds();

            // startingRound is the entry point of the chain, and each later round is reached only
            // through a nextRound or branchRound link set below.
            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>()
            {
                "Our adventure begins on a bright sunny day, mid-Autumn. There is a gentle breeze that carries the smell of fallen leaves through the crisp, fall air.",
                "Instead of enjoying it, you find yourself 50 feet underground at the entrance of an ancient den full of twisted humanoid monsters. There are a few lurking around outside, blocking your way in.",
                "Welcome to the Goblin Den."
            };
            // Each wave is a dictionary keyed by enemy name, so an enemy type can appear only once
            // per wave; a repeated key in the initializer throws ArgumentException when the
            // dictionary is built. This wave is three level-eighteen Goblins.
            startingRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }}
            });

            ChallengeRound round2 = new ChallengeRound();
            round2.startingDialogue = new List<string>()
            {
                "You enter the Den and find more Goblins scampering around. The air is thick and smells of wet dog. You must venture farther if you hope to find the treasure."
            };
            // round2 gets two waves, added in order: 3 Goblins, then 5, for eight in total.
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }}
            });
            round2.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 5
                }}
            });
            // Each link is set right after the next round is built, so the order of play follows
            // these nextRound assignments.
            startingRound.nextRound = round2;

            ChallengeRound arrivalRound = new ChallengeRound();
            arrivalRound.startingDialogue = new List<string>()
            {
                "You come to the edge of an underground Goblin Village. There aren't any lookouts, just a few more smelly goblins."
            };
            // A mixed wave of 4 Goblins and 4 Field Goblins, 8 enemies in all.
            arrivalRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }},
                { "Field Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }}
            });
            // Huts are interactive objects owned by the round. These two sit at y 650, 1400 apart
            // on x, and both receive hutSprite, which must already be loaded.
            arrivalRound.interactiveObjects.Add(new GoblinHut(game, 800, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            arrivalRound.interactiveObjects.Add(new GoblinHut(game, 2200, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            round2.nextRound = arrivalRound;

            ChallengeRound approachRound = new ChallengeRound();
            approachRound.startingDialogue = new List<string>()
            {
                "You enter the village and find hordes of friendly goblin citizens."
            };
            // Two waves of 7 (3+2+2) and 11 (2+4+3+2) enemies; the second adds Nurse Goblins.
            approachRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }},
                { "Field Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }}
            });
            approachRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }},
                { "Field Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }},
                { "Nurse Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }}
            });
            // Five huts spread from x 144 to 2635. The three at y 640 or x 2635 pass false where
            // the others pass true.
            approachRound.interactiveObjects.Add(new GoblinHut(game, 144, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            approachRound.interactiveObjects.Add(new GoblinHut(game, 483, 640, hutSprite, 0, 0, false, Enemy.EnemyLevel.eighteen, true));
            approachRound.interactiveObjects.Add(new GoblinHut(game, 1360, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            approachRound.interactiveObjects.Add(new GoblinHut(game, 1700, 640, hutSprite, 0, 0, false, Enemy.EnemyLevel.eighteen, true));
            approachRound.interactiveObjects.Add(new GoblinHut(game, 2635, 650, hutSprite, 0, 0, false, Enemy.EnemyLevel.eighteen, true));
            arrivalRound.nextRound = approachRound;

            ChallengeRound treasuryRound = new ChallengeRound();
            treasuryRound.startingDialogue = new List<string>()
            {
                "You approach the World Goblin Treasury in the middle of the village. It looks like they spared no expense on security."
            };
            // The first wave has 8 enemies (4 Goblins, 4 Bomblins). The second has 9, with Goblin
            // Soldiers replacing the plain Goblins.
            treasuryRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }}
            });
            treasuryRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }},
                { "Nurse Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }}
            });
            // Three huts at x 300, 1600 and 2800, with identical arguments apart from x.
            treasuryRound.interactiveObjects.Add(new GoblinHut(game, 300, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            treasuryRound.interactiveObjects.Add(new GoblinHut(game, 1600, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            treasuryRound.interactiveObjects.Add(new GoblinHut(game, 2800, 650, hutSprite, 0, 0, true, Enemy.EnemyLevel.eighteen, true));
            approachRound.nextRound = treasuryRound;

            ChallengeRound vaultRound = new ChallengeRound();
            vaultRound.startingDialogue = new List<string>()
            {
                "You enter the World Goblin Treasury. You assume that this is where they keep their treasure."
            };
            // A single wave of 10: 5 Goblin Soldiers, 3 Bomblins and 2 Nurse Goblins.
            vaultRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 5
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }},
                { "Nurse Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }}
            });
            treasuryRound.nextRound = vaultRound;

            // The vault round is the only one with branchDialogue, nextRound and branchRound all
            // set. Its question leads either to securityRound (nextRound) or to treasureRound
            // (branchRound).
            vaultRound.branchDialogue = "There are two doors. One is labeled \"Security\" and one is labeled \"Free Treasure\". Do you take the door closest to you?";

            ChallengeRound securityRound = new ChallengeRound();
            securityRound.startingDialogue = new List<string>()
            {
                "You took the door labeled \"Security\", and found a bunch of angry goblins waiting for you."
            };
            // The largest wave of the challenge at 15 enemies (6+4+1+4), and the only one with a
            // Commander Goblin.
            securityRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 6
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }},
                { "Commander Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 1
                }},
                { "Nurse Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 4
                }}
            });
            vaultRound.nextRound = securityRound;

            ChallengeRound treasureRound = new ChallengeRound();
            treasureRound.startingDialogue = new List<string>()
            {
                "You took the door labeled \"Free Treasure\". Good choice."
            };
            // The treasure round has no enemy waves, only two chests with distinct chestID
            // strings, holding a Sapphire drop and a Textbook. Both chests take the player field
            // and the "Gymnasium" entry of Game1.mapManager.maps, so those must be set up before
            // CreateRounds runs.
            treasureRound.chests.Add(new ChallengeRound.TreasureChestInRound()
            {
                chestID = "Goblin Den Chest 1",
                chest = new TreasureChest(1900, 645, player, 0, new EnemyDrop("Sapphire", new Rectangle()), Game1.mapManager.maps["Gymnasium"], false)
            });
            treasureRound.chests.Add(new ChallengeRound.TreasureChestInRound()
            {
                chestID = "Goblin Den Chest 2",
                chest = new TreasureChest(2300, 645, player, 0, new Textbook(false), Game1.mapManager.maps["Gymnasium"], false)
            });
            // Assigning branchRound rather than nextRound is what makes treasureRound the
            // alternative path out of the vault.
            vaultRound.branchRound = treasureRound;

            ChallengeRound lastRound = new ChallengeRound();
            lastRound.startingDialogue = new List<string>()
            {
                "There it is! The Goblin Vault. Inside awaits the fabled Goblin Treasure. It's all yours if you murder more bank employees."
            };
            // The final wave has 9 enemies. The Field Troll is the only enemy in the challenge
            // given EnemyLevel.basic instead of eighteen.
            lastRound.AddEnemyWave(new Dictionary<string, ChallengeRound.EnemyForWave>()
            {
                { "Goblin Soldier", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 2
                }},
                { "Bomblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }},
                { "Field Troll", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.basic,
                    numberToSpawn = 1
                }},
                { "Nurse Goblin", new ChallengeRound.EnemyForWave()
                {
                    enemyLevel = Enemy.EnemyLevel.eighteen,
                    numberToSpawn = 3
                }}
            });

            // Both branch paths point to the same lastRound object, so the two paths rejoin here.
            // lastRound gets no nextRound, which makes it the end of the chain.
            treasureRound.nextRound = lastRound;
            securityRound.nextRound = lastRound;

            // endingDialogue is set on the challenge itself rather than on any round.
            endingDialogue = new List<string>()
            {
                "The panicked clawing at your face ceases as the last innocent victim falls limp in your clamped, bloodied hands, the look of horror still etched onto their now lifeless face.",
                "You unceremoniously drop his body down amongst the other slain coworkers, who moments before you arrived were probably talking about unwinding after work with a few pints down at O'Gobliny's Tavern.",
                "Some confetti begins to fall from the ceiling and the vault door swings open revealing a large room, empty except for a solid gold swingset. It's much too heavy to carry back by yourself. You turn around and leave.",
                "Congratulations!"
            };
        }
    }
}
