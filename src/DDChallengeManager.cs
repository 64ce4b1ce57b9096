/*
 * Holds every side-quest and battle-training challenge by name, tracks which ones the player has
 * unlocked and which named treasure chests are opened, and loads the enemy assets a challenge
 * round needs. The constructor fills both catalogs and unlocks one quest and one training;
 * UnlockAdventure and UnlockTraining add more later. Once currentChallenge is set,
 * LoadEnemiesForRound reads its current round and loads each enemy kind once into a shared static
 * ContentManager, and UnloadEnemies releases that manager. Update, Draw, DrawForeground and
 * ExitChallenge only forward to currentChallenge, so it must be assigned before any of them is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Timers;

namespace CynoNix
{
    public class DDChallengeManager
    {
        public enum State
        {
            none, quest, training
        }

        /// <summary>
        /// Full catalogs keyed by each challenge's name. They hold every challenge, locked or not,
        /// and the unlock lists below point at these same objects.
        /// </summary>
        public Dictionary<string, DwarvesDruidsChallenge> allQuests;
        public Dictionary<string, DwarvesDruidsChallenge> allBattleTraining;

        /// <summary>
        /// Opened flag per named chest. The constructor adds a fixed set of seven keys, all false,
        /// so reading any other name through the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<string, bool> treasureChestsOpened;

        /// <summary>
        /// Unlocked subsets, kept in unlock order. They hold the same instances as the catalogs
        /// rather than copies, so state changed on an entry is visible through both.
        /// </summary>
        public List<BattleTrainingChallenge> unlockedBattleTraining;
        public List<QuestChallenge> unlockedQuests;
        /// <summary>
        /// The challenge being played. LoadEnemiesForRound reads its currentRound, and every
        /// forwarding method dereferences it without a null check.
        /// </summary>
        public DwarvesDruidsChallenge currentChallenge;

        /// <summary>
        /// Shared by all instances and created lazily in LoadEnemiesForRound. UnloadEnemies
        /// disposes it and sets it back to null, so the next load builds a new one.
        /// </summary>
        public static ContentManager enemyContent;
        public List<string> rewardQuotes;

        /// <summary>
        /// Names of enemy kinds already requested in the current load, used to avoid loading a kind
        /// twice. LoadEnemiesForRound clears it at the start of each call; UnloadEnemies does not
        /// touch it.
        /// </summary>
        public List<string> enemiesLoaded;

        public DDChallengeManager.State state;

        public DDChallengeManager()
        {
            rewardQuotes = new List<string>();
            rewardQuotes.Add("Champions are measured not by the height of their success, but by the width.");
            rewardQuotes.Add("Lay thine eyes upon the enemy's shrine, and see that she is barren.");
            rewardQuotes.Add("The only woman I need in my life is my weapons.");
            rewardQuotes.Add("To become a warrior, one must break free from the shackles of things like popularity and sports.");
            rewardQuotes.Add("One cannot be a hero without first not attempting to reconcile what he can't do.");
            rewardQuotes.Add("Fear is the enemy of my enemy, and I am the enemy of not having weapons.");
            rewardQuotes.Add("A champion will never know championhood without being a brave champion first.");
            rewardQuotes.Add("The journey of a thousand miles begins with laying waste to all those who stand in your way.");
            rewardQuotes.Add("From the moment of my birth I carried weapons, and weapons are what I shall carry to my grave.");

            treasureChestsOpened = new Dictionary<string, bool>();

            treasureChestsOpened.Add("Evil Druid Chest", false);
            treasureChestsOpened.Add("Goblin Den Chest 1", false);
            treasureChestsOpened.Add("Goblin Den Chest 2", false);
            treasureChestsOpened.Add("Goblin Den Chest 3", false);
            treasureChestsOpened.Add("Goblin Den Chest 4", false);
            treasureChestsOpened.Add("Undercover Nerd Chest 1", false);
            treasureChestsOpened.Add("Undercover Nerd Chest 2", false);

            enemiesLoaded = new List<string>();

            allQuests = new Dictionary<string, DwarvesDruidsChallenge>();
            allBattleTraining = new Dictionary<string, DwarvesDruidsChallenge>();

            // Each challenge is keyed by its own name field, so two challenges sharing a name make
            // Add throw ArgumentException and abort construction.
            BeginnersTraining dt1 = new BeginnersTraining();
            allBattleTraining.Add(dt1.name, dt1);
            ThouShallStayUnDead dt2 = new ThouShallStayUnDead();
            allBattleTraining.Add(dt2.name, dt2);
            ThouShallNotButtonMash dt3 = new ThouShallNotButtonMash();
            allBattleTraining.Add(dt3.name, dt3);
            FireAndLightning dt4 = new FireAndLightning();
            allBattleTraining.Add(dt4.name, dt4);
            ThouShallStayAway dt5 = new ThouShallStayAway();
            allBattleTraining.Add(dt5.name, dt5);
            ThouShallTrapThineEnemies dt6 = new ThouShallTrapThineEnemies();
            allBattleTraining.Add(dt6.name, dt6);

            TheEvilDruid dt7 = new TheEvilDruid();
            allQuests.Add(dt7.name, dt7);
            GhostConvention dt8 = new GhostConvention();
            allQuests.Add(dt8.name, dt8);
            TheGoblinDen dt9 = new TheGoblinDen();
            allQuests.Add(dt9.name, dt9);
            UndercoverNerd dt10 = new UndercoverNerd();
            allQuests.Add(dt10.name, dt10);
            Bats dt11 = new Bats();
            allQuests.Add(dt11.name, dt11);
            TheGoblinDen2 dt12 = new TheGoblinDen2();
            allQuests.Add(dt12.name, dt12);

            unlockedBattleTraining = new List<BattleTrainingChallenge>();
            // The starting training is looked up by a literal name, so one training challenge must
            // carry exactly this name or the indexer throws KeyNotFoundException. The as cast
            // yields null if that entry is not a BattleTrainingChallenge.
            unlockedBattleTraining.Add((allBattleTraining["Druid's First Battle Training"] as BattleTrainingChallenge));

            unlockedQuests = new List<QuestChallenge>();
            // The starting quest follows the same rule and must be named exactly this.
            unlockedQuests.Add((allQuests["The Evil Druid"] as QuestChallenge));
        }

        /// <summary>
        /// Loads assets for every enemy kind the current round uses, in two passes: first the
        /// interactive objects that spawn enemies, then each enemy wave's keys. Each kind is
        /// requested at most once per call. Example: for a round with a GoblinHut and a wave
        /// holding Goblin and Field Troll, the first pass loads Goblin and Bomblin. The second pass
        /// skips Goblin, and for Field Troll loads only the troll, because Goblin is already
        /// listed.
        /// </summary>
        public void LoadEnemiesForRound()
        {
            // Created on first use from the game's service provider, with assets resolved under
            // the Content directory. Keeping it separate lets enemy assets be unloaded without
            // touching other content.
            if (DDChallengeManager.enemyContent == null)
            {
                DDChallengeManager.enemyContent = new ContentManager(Game1.g.Services);
                DDChallengeManager.enemyContent.RootDirectory = "Content";
            }

            // Clearing here gives each call its own record. A kind that an earlier round loaded
            // into the same enemyContent is requested again.
            enemiesLoaded.Clear();

            foreach(InteractiveObject p in currentChallenge.currentRound.interactiveObjects)
            {
                // A GoblinHut needs both Goblin and Bomblin assets, so both names are recorded
                // together. Within this first pass the two are always added as a pair, so checking
                // only Bomblin is enough, and a second hut in the same round skips the branch.
                if (p is GoblinHut && !enemiesLoaded.Contains("Bomblin"))
                {
                    enemiesLoaded.Add("Goblin");
                    enemiesLoaded.Add("Bomblin");
                    EnemyContentLoader.BomblinEnemy(enemyContent);
                    EnemyContentLoader.GoblinEnemy(enemyContent);
                    EnemyContentLoader.SharedGoblinSounds();
                }
            }

            for (int i = 0; i < currentChallenge.currentRound.enemyWaves.Count; i++)
            {
                foreach(KeyValuePair<string, ChallengeRound.EnemyForWave> kvp in currentChallenge.currentRound.enemyWaves[i])
                {
                    // The name is recorded before the switch, so a key with no matching case is
                    // still marked as loaded and simply loads nothing.
                    if (!enemiesLoaded.Contains(kvp.Key))
                    {
                        enemiesLoaded.Add(kvp.Key);
                        // Case labels must match the wave key exactly, including case, spaces and
                        // punctuation. Some kinds also pull in shared sound sets or companion
                        // enemies.
                        switch (kvp.Key)
                        {
                            case "Erl The Flask":
                                EnemyContentLoader.ErlTheFlask(enemyContent); break;
                            case "Benny Beaker":
                                EnemyContentLoader.BennyBeaker(enemyContent); break;
                            case "Vent Bat":
                                EnemyContentLoader.BatEnemy(enemyContent); break;
                            case "Maracas Hermanos":
                                EnemyContentLoader.MaracasHermanosEnemy(enemyContent); break;
                            case "Slay Dough":
                                EnemyContentLoader.SlayDoughEnemy(enemyContent); break;
                            case "Sergeant Cymbal":
                                EnemyContentLoader.SergeantCymbalEnemy(enemyContent); break;
                            case "Fluffles the Bandit":
                                EnemyContentLoader.FlufflesBandit(enemyContent);
                                EnemyContentLoader.SharedRatSounds(enemyContent); break;
                            case "Fluffles the Rat":
                                    EnemyContentLoader.FlufflesRat(enemyContent);
                                    EnemyContentLoader.SharedRatSounds(enemyContent); break;
                            case "Captain Sax":
                                EnemyContentLoader.CaptainSaxEnemy(enemyContent); break;
                            case "Eatball":
                                EnemyContentLoader.EatballEnemy(enemyContent); break;
                            case "Bomblin":
                                EnemyContentLoader.BomblinEnemy(enemyContent); break;
                            case "Goblin":
                                EnemyContentLoader.GoblinEnemy(enemyContent);
                                EnemyContentLoader.SharedGoblinSounds(); break;
                            case "Goblin Soldier":
                                EnemyContentLoader.SoldierGoblinEnemy(enemyContent);
                                EnemyContentLoader.SharedGoblinSounds(); break;
                            case "Field Goblin":
                                EnemyContentLoader.FieldGoblinEnemy(enemyContent);
                                EnemyContentLoader.SharedGoblinSounds(); break;
                            case "Nurse Goblin":
                                EnemyContentLoader.NurseGoblinEnemy(enemyContent);
                                EnemyContentLoader.SharedGoblinSounds(); break;
                            case "Commander Goblin":
                                EnemyContentLoader.CommanderGoblinEnemy(enemyContent);
                                EnemyContentLoader.SharedGoblinSounds();
                                // Commander Goblin also needs Locust assets. If a Locust key came
                                // earlier, this check skips the reload; if one comes later,
                                // recording Locust here makes the outer check skip it.
                                if (!enemiesLoaded.Contains("Locust"))
                                {
                                    EnemyContentLoader.LocustEnemy(enemyContent);
                                    enemiesLoaded.Add("Locust");
                                }
                                break;
                            case "Field Troll":
                                EnemyContentLoader.TrollEnemy(enemyContent, false);
                                // Field Troll also needs Goblin assets unless a hut or an earlier
                                // wave already loaded them. Goblin is recorded here so later
                                // Goblin keys are skipped.
                                if (!enemiesLoaded.Contains("Goblin"))
                                {
                                    EnemyContentLoader.GoblinEnemy(enemyContent);
                                    EnemyContentLoader.SharedGoblinSounds();
                                    enemiesLoaded.Add("Goblin");
                                }
                                break;
                            case "Scorpadillo":
                                EnemyContentLoader.ScorpadilloEnemy(enemyContent); break;
                            case "Burnie Buzzard":
                                EnemyContentLoader.BurnieBuzzardEnemy(enemyContent); break;
                            case "Tree Ent":
                                EnemyContentLoader.TreeEntEnemy(enemyContent); break;
                            case "Eerie Elf":
                                EnemyContentLoader.EerieElfEnemy(enemyContent); break;
                            case "Spooky Present":
                                EnemyContentLoader.SpookyPresentEnemy(enemyContent); break;
                            case "Haunted Nutcracker":
                                EnemyContentLoader.HauntedNutcrackerEnemy(enemyContent); break;
                            case "Sexy Saguaro":
                                EnemyContentLoader.SexySaguaroEnemy(enemyContent); break;
                            case "Tuba Ghost":
                                EnemyContentLoader.TubaGhostEnemy(enemyContent); break;
                            case "Scarecrow":
                                EnemyContentLoader.Scarecrow(enemyContent); break;
                            case "Crow":
                                EnemyContentLoader.Crow(enemyContent); break;
                            case "Mummy":
                                EnemyContentLoader.MummyEnemy(enemyContent); break;
                            case "Vile Mummy":
                                EnemyContentLoader.VileMummyEnemy(enemyContent); break;
                            case "Locust":
                                EnemyContentLoader.LocustEnemy(enemyContent); break;
                            case "Anubis Warrior":
                                EnemyContentLoader.SharedAnubisSounds(enemyContent);
                                EnemyContentLoader.AnubisWarriorEnemy(enemyContent); break;
                            case "Commander Anubis":
                                EnemyContentLoader.SharedAnubisSounds(enemyContent);
                                EnemyContentLoader.AnubisCommanderEnemy(enemyContent); break;
                            case "Pogo the Mouse":
                                EnemyContentLoader.PogoTheMouseEnemy(enemyContent); break;
                            case "Future Frog":
                                EnemyContentLoader.Frog(enemyContent); break;
                            case "Virus":
                                EnemyContentLoader.VirusEnemy(enemyContent); break;
                            case "Death Drive":
                                EnemyContentLoader.DeathDriveEnemy(enemyContent); break;
                            case "Pharaoh Bat":
                                EnemyContentLoader.PharaohBatEnemy(enemyContent); break;
                            case "Mike Chip":
                                EnemyContentLoader.MikeChipEnemy(enemyContent); break;
                            case "Castle Creep":
                                EnemyContentLoader.CitizenEnemy(enemyContent); break;
                            case "Frankenbat":
                                EnemyContentLoader.FrankenbatEnemy(enemyContent); break;
                            case "Furious Ferocactus":
                                EnemyContentLoader.FuriousFerocactusEnemy(enemyContent); break;
                            case "Ground Defense System":
                                EnemyContentLoader.MovingCannonEnemy(enemyContent); break;
                            case "Corrupted H.A.M. M.E.L.T":
                                EnemyContentLoader.HammeltEnemy(enemyContent); break;
                            case "Sky Patroll":
                                EnemyContentLoader.SkyPatrollEnemy(enemyContent); break;
                            case "Nega-Virus":
                                EnemyContentLoader.NegaVirusEnemy(enemyContent); break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Releases everything LoadEnemiesForRound loaded: it unloads, disposes and nulls the
        /// shared manager, then clears the current map's projectiles, the enemy sound banks and the
        /// game's enemy sprite list. The null check makes a repeat call, or a call before any load,
        /// skip only the dispose step; the later three calls still run.
        /// </summary>
        public void UnloadEnemies()
        {
            if (DDChallengeManager.enemyContent != null)
            {
                DDChallengeManager.enemyContent.Unload();
                DDChallengeManager.enemyContent.Dispose();
                DDChallengeManager.enemyContent = null;
            }

            Game1.currentChapter.CurrentMap.ClearProjectiles();

            EnemyContentLoader.UnloadEnemySoundBanks();

            Game1.g.ResetEnemySpriteList();    
        }

        /// <summary>
        /// Unlocks the quest named adv once: the Any check by name makes repeated calls do nothing.
        /// An unknown name throws KeyNotFoundException from the catalog indexer.
        /// </summary>
        public void UnlockAdventure(string adv)
        {
            if (!this.unlockedQuests.Any(x => x.name == adv))
            {
                this.unlockedQuests.Add(allQuests[adv] as QuestChallenge);
                // Sets the flag on the catalog entry, which is the same object just added to
                // unlockedQuests.
                allQuests[adv].unlocked = true;
            }
        }

        /// <summary>
        /// Same once-only pattern for battle training: the entry is added to the list by name and
        /// flagged as unlocked on the shared catalog object.
        /// </summary>
        public void UnlockTraining(string train)
        {
            if (!this.unlockedBattleTraining.Any(x => x.name == train))
            {
                this.unlockedBattleTraining.Add(allBattleTraining[train] as BattleTrainingChallenge);
                allBattleTraining[train].unlocked = true;
            }
        }

        public void Update()
        {
            currentChallenge.Update();
        }

        /// <summary>
        /// Only the challenge's own Quit runs here. currentChallenge is not cleared and enemy
        /// assets stay loaded until UnloadEnemies is called.
        /// </summary>
        public void ExitChallenge()
        {
            currentChallenge.Quit();
        }

        public void Draw(SpriteBatch s)
        {
            currentChallenge.Draw(s);
        }

        public void DrawForeground(SpriteBatch s)
        {
            currentChallenge.DrawForeground(s);
        }
    }
}
