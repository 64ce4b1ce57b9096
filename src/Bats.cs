/*
 * Builds a quest challenge in two steps. The constructor fills a reward pool and sets the entry
 * fee, recommended level and description. CreateRounds then builds six rounds chained through
 * nextRound, each with starting dialogue and one enemy wave, and finishes with the ending
 * dialogue. Rounds are plain objects linked by reference: the chain begins at startingRound and
 * each round names the one after it. Every wave is a dictionary from an enemy name to its level,
 * count, hostility mode and display name. All waves here use EnemyLevel.thirty.
 */
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class Bats : QuestChallenge
    {
        /// <summary>
        /// The pool has nine entries. Karma appears twice (3 and 1) and Experience twice (12250 and
        /// 8250) as separate entries, while numberOfRewardsAtEnd is 2, well below the pool size.
        /// The Sapphire drop is built with an empty Rectangle, as every EnemyDrop reward here is.
        /// </summary>
        public Bats()
        {
            possibleRewards.Add(new Money(135));
            possibleRewards.Add(new Experience(12250));
            possibleRewards.Add(new Karma(3));
            possibleRewards.Add(new WoodenStake());
            possibleRewards.Add(new CountRogersPants());
            possibleRewards.Add(new EnemyDrop("Sapphire", new Rectangle()));
            possibleRewards.Add(new Karma(1));
            possibleRewards.Add(new CrestOfCountRoger());
            possibleRewards.Add(new Experience(8250));

            name = "Bats!";
            recommendedLevel = 28;
            numberOfRewardsAtEnd = 2;
            fee = 70;
            description = "You find yourself surrounded by bloodthirty, jealou-- wait, this isn't right...";
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        /// <summary>
        /// The base call runs first, then the chain is assembled from startingRound onward. Because
        /// nextRound stores a reference, a round can still be filled in after a link to it is set.
        /// Every link must be assigned, though, or that round keeps no successor.
        /// </summary>
        public override void CreateRounds()
        {
            base.CreateRounds();

            startingRound = new ChallengeRound();
            startingRound.startingDialogue = new List<string>(new string[] {
                "You are a mighty and all-powerful creature of the night. You strike puny mortals dead with fear...",
                "But not before your cursed bite transforms them into yet another lowly subject beneath your eternal reign. You are handsome and smart-- ...Who wrote this?",
                "Eh, ahem-- But there exists within your dark realm many who would rather see you dead. Vile creatures who will stop at nothing to see your cursed soul expelled from this plane for all eternity.",
                "Watch out, there's some of them now. Dispatch the traitorous devils before they dispatch you."
            });
            // A Dictionary collection initializer calls Add for each entry, so listing the same
            // enemy name twice in one wave throws ArgumentException when CreateRounds runs. Each
            // name therefore appears at most once per wave, and a bigger group of one kind is
            // raised through numberToSpawn instead.
            startingRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Conspirator" } },
            });

            ChallengeRound nextRound = new ChallengeRound();
            nextRound.startingDialogue = new List<string>(new string[] {
                "*ahem* --Ha! Ha! Haaa! You laugh as you strike down the pathetic traitors. How silly of you to think these jealous losers could ever dispatch you, the immortal dark overlord who rules over all.",
                "Look, there's more of them. Make them sorry?"
            });
            // Ten enemies, five under each of the two names, both in random hostility mode.
            nextRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Conspirator" } },
                { "Pharaoh Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Jealous Fool" } },
            });
            startingRound.nextRound = nextRound;

            ChallengeRound anotherNext = new ChallengeRound();
            anotherNext.startingDialogue = new List<string>(new string[] {
                "The fools have never been sorrier for crossing your cursed path. You pause for a moment to reflect on how pathetic and jealous your enemies are of your boundless eternal power...",
                "When you are interrupted by the arrival of yet another horde of backstabbing cretins and hateful, winged demons."
            });
            // Fifteen enemies (5 + 10), with the larger share under the "Hateful Demon" label.
            anotherNext.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Backstabbing Cretin" } },
                { "Pharaoh Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 10,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Hateful Demon" } },
            });
            nextRound.nextRound = anotherNext;

            ChallengeRound anotherAnotherNext = new ChallengeRound();
            anotherAnotherNext.startingDialogue = new List<string>(new string[] {
                "More fat, stupid, bloodthirsty fiends. Kill them, kill them all!"
            });
            // A single five-enemy wave; together with the first round it is the smallest.
            anotherAnotherNext.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Frankenbat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Bloodthirsty Fiend" } },
            });
            anotherNext.nextRound = anotherAnotherNext;

            ChallengeRound finalRound = new ChallengeRound();
            finalRound.startingDialogue = new List<string>(new string[] {
                "Their miserable attempts to eliminate you only make you laugh. You are too smart and powerful to be overthrown by such desperate scoundrels!",
                "You slaughter more of the pathetic losers-- ...Is there even a story to this?"
            });
            // The largest round: 5 + 5 + 8 = 18 enemies, and the only random-mode wave that uses
            // all three names.
            finalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Pathetic Loser" } },
                { "Pharaoh Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Desperate Scoundrel" } },
                { "Frankenbat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 8,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.random,
                        displayName = "Jealous Conspirator" } },
            });
            anotherAnotherNext.nextRound = finalRound;

            ChallengeRound finalFinalRound = new ChallengeRound();
            finalFinalRound.startingDialogue = new List<string>(new string[] {
                "You are given a brief reprieve from the eternal onslut-- I'm sure this is meant to say \"onslaught\" ...onslaught of jealous conspirators when your dominion is suddenly encroached upon by even more pitiful failures.",
                "You decide to show the fools the true scope of your dark, infinite power once and for all."
            });
            // This round drops to 3 + 9 + 5 = 17 enemies but switches every entry from
            // HostileType.random to HostileType.hostile, the only wave in this class to do so. Its
            // display names repeat those of finalRound.
            finalFinalRound.AddEnemyWave(new Dictionary<string, Challenge.ChallengeRound.EnemyForWave>()
            {
                { "Vent Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 3,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Pathetic Loser" } },
                { "Pharaoh Bat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 9,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Desperate Scoundrel" } },
                { "Frankenbat", new Challenge.ChallengeRound.EnemyForWave()
                    {   enemyLevel = Enemy.EnemyLevel.thirty,
                        numberToSpawn = 5,
                        hostileType = ChallengeRound.EnemyForWave.HostileType.hostile,
                        displayName = "Jealous Conspirator" } },
            });
            // finalFinalRound is never given a nextRound, so it is the last link in the chain.
            finalRound.nextRound = finalFinalRound;

            // Lines are appended with Add rather than assigned as a new list. They therefore land
            // after anything endingDialogue already holds, and the list must already exist when
            // CreateRounds runs.
            endingDialogue.Add("At last, you have defeated all of the jealous, pathetic, hateful, backstabbing losers. All that remains for you to do is rule over your domain, and all the lowly mortals within, for the rest of eternity.");
            endingDialogue.Add("There are none left who would dare question the power or everlasting reign of the all-mighty Count blah blah blah... it carries on like that for a few more pages.");
            endingDialogue.Add("Good job, I guess. I have no idea how this quest got mixed in with the others.");
        }
    }
}
