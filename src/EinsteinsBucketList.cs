/*
 * Runs an escort quest in which the player carries Einstein, held as an enemy drop, through a
 * fixed list of maps. Each list entry pairs a map with the condition to show and the line Einstein
 * speaks. The shared counter einsteinMapState on ChapterThree records how far along the tour the
 * player is. UpdateQuest hands Einstein over once and treats his later absence as a sale. It
 * advances the counter whenever the current map matches the next target, and completes the quest
 * when the counter reaches the final entry. RewardPlayer queues the completion notice and unlocks
 * his character bio.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class EinsteinsBucketList : Quest
    {
        /// <summary>
        /// One stop on the tour. Its dialogue is spoken on arrival at the previous entry's map, not
        /// this one, because UpdateQuest increments the index before it reads the line.
        /// </summary>
        struct MapGoal
        {
            public string mapName;
            public string dialogue;
            public string condition;
        }

        /// <summary>
        /// Indexed by Game1.g.ChapterThree.einsteinMapState, so the order of the entries is the
        /// order in which the player must visit the maps.
        /// </summary>
        private List<MapGoal> mapsToVisit;
        /// <summary>
        /// Set when a stop is reached and cleared once the quest-updated notice has been queued, so
        /// the notice waits until Einstein's line has finished.
        /// </summary>
        private bool updateQuest;

        public EinsteinsBucketList(bool story) : base(story)
        {
            this.questDialogue.Add("HELLO FELLOW HUMAN SPECIMEN. I AM GENIUS PHYSICIST ALBERT EINSTEIN. LOVELY DAY WE ARE HAVING, YES? HA HA HA.");
            this.questDialogue.Add("INCOMING REQUEST: MY DESIRE SENSORS ARE INDICATING THAT MY BRAIN PARTS YEARN TO TAKE A BREAK FROM SCIENCE THEORIZING AND TO SEE THE WORLD INSTEAD. MY HUMAN DATABANKS SUGGEST THAT EGYPT IS AN OPTIMAL LOCATION FOR VACATIONING.");
            this.questDialogue.Add("I HAVE COLLECTED A HANDY SELECTION OF TRINKETS THAT ARE RATED \"ADEQUATELY VALUABLE\" BY MY CALCULATIONS. I WILL TRANSFER POSSESSION OF THEM TO YOU IF YOU WOULD ASSIST ME IN TRAVELING THE GLOBE.");
            this.questDialogue.Add("AS A HUMAN GERMAN SCIENTIST I WOULD APPRECIATE A TRAVELING COMPANION ON MY JOURNEY. DOES THIS APPEAL TO YOU? PLEASE SPEAK YOUR RESPONSE INTO MY AUDITORY RECEPTORS. (HA HA - THIS IS A JOKE. I AM REFERING TO MY EAR CANALS.)");
            this.questDialogue.Add("I AM EXCITED FOR OUR JOURNEY TOGETHER.");
            this.completedDialogue.Add("THAT WAS THE MOST LOVELY VACATION I HAVE EVER TAKEN. MY WORLD OUTLOOK HAS BEEN EXPANDED AND I AM BETTER THAN OTHER HUMANS NOW BECAUSE I WENT TO MORE PLACES. PLEASE ACCEPT THESE GRATITUDE WAVES THAT I'M CURRENTLY BEAMING INTO YOUR FRONTAL LOBE.");
            this.completedDialogue.Add("THESE ADEQUATELY VALUABLE GIFTS ARE NOW YOURS AS WELL. YOU HAVE MADE THIS OLD PHYSICIST A HAPPY ONE. I WILL DIE CONTENT.");
            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Experience(15500));
            this.rewardObjects.Add(new Money(100));
            this.specialConditions.Add("Visit Egypt with Einstein", false);
            this.npcName = "H.A.M. M.E.L.T";
            this.npcDisplayName = "Albert Einstein";
            this.questName = "Einstein's Bucket List";
            this.taskForQuestsPage = "Explore the world with Albert Einstein.";
            this.descriptionForJournal = "You brought Einstein all over the world! He was very grateful and filled your skull with countless gratitude waves.";
            // Example: with the counter at 0 the condition reads "Visit Egypt with Einstein".
            // Entering Egypt raises the counter to 1 and plays entry 1's line, which praises Egypt
            // and asks for Venice.
            mapsToVisit = new List<MapGoal>()
            {
                new MapGoal()
                {
                    mapName = "Egypt",
                    dialogue = "MY HUMAN DATABANKS SUGGEST THAT EGYPT IS AN OPTIMAL LOCATION FOR VACATIONING,",
                    condition = "Visit Egypt with Einstein"
                },
                new MapGoal()
                {
                    mapName = "The Grand Canal",
                    dialogue = "EGYPT IS WONDERFUL, TRULY A MARVEL OF HUMAN CIVILIZATION AND INGENUITY. THERE ARE NO GONDOLAS HERE. TAKE ME TO VENICE.",
                    condition = "Visit The Grand Canal with Einstein"
                },
                new MapGoal()
                {
                    mapName = "The Haunted Ballroom",
                    dialogue = "VENICE IS BREATHTAKING. INSTEAD OF ROADS THERE ARE DITCHES. I AM OVERWHELMED WITH CULTURE. I AM READY FOR A HAUNTED BALLROOM NOW.",
                    condition = "Visit The Haunted Ballroom with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Kitchen",
                    dialogue = "I'M SCARED! TAKE ME TO A HIGH SCHOOL KITCHEN WHERE I MAY EAT.",
                    condition = "Visit the Kitchen with Einstein"
                },
                new MapGoal()
                {
                    mapName = "The Quad",
                    dialogue = "WHAT A KITCHEN. IF ONLY I HAD A DIGESTIVE SYSTEM SO THAT I MAY ENJOY IT BUT I DO NOT. I MUST PONDER MY EXISTENCE NOW, TAKE ME TO A QUAD SO I CAN SIT ON A BENCH AND CRY.",
                    condition = "Visit The Quad with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Mozart's Room",
                    dialogue = "WHAT A LOVELY DAY. I NO LONGER FEEL LIKE CRYING BECAUSE THE WEATHER IS NICE AND I CANNOT CRY. TAKE ME TO MOZART'S ROOM NOW, I MUST SEE WHERE HE SLEEPS.",
                    condition = "Visit Mozart's Room with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Torture Chamber",
                    dialogue = "BREATHTAKING. THIS REALLY MAKES YOU THINK. NOW I MUST SEE WHERE MOZART WOULD BE TORTURED IF HE WAS IN A PYRAMID.",
                    condition = "Visit the Torture Chamber with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Forest of Ents",
                    dialogue = "WAIT A MINUTE THIS IS JUST EGYPT AGAIN. I HAVE ALREADY BEEN HERE. TAKE ME TO AN ENCHANTED FOREST.",
                    condition = "Visit Forest of Ents with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Furnace Room",
                    dialogue = "THIS MEETS THE BENCHMARK FOR A FOREST THAT IS ENCHANTED. A TRIP TO A FOREST IS NOT COMPLETE UNTIL I SEE A FURNACE. TIME TO GO TO A FURNACE.",
                    condition = "Visit the Furnace Room with Einstein"
                },
                new MapGoal()
                {
                    mapName = "Intermediate Science",
                    dialogue = "FINALLY, A FURNACE. THE PERFECT BOOKEND TO A PERFECT TRIP. HOWEVER I HAVE LEARNED THAT NO MATTER WHERE I GO, I WILL ALWAYS TAKE A PIECE OF HOME WITH ME IN MY CIRCULATORY SYSTEM. TAKE ME HOME I DO NOT LIKE THE FURANCE.",
                }
            };
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // The flag makes this branch run only once, on the first update after acceptance: it
            // gives the player one Einstein and shows the found-item pop-up.
            if (!Game1.g.ChapterThree.ChapterBooleans["startedEinstein"])
            {
                Game1.g.ChapterThree.ChapterBooleans["startedEinstein"] = true;
                Game1.g.Player.AddLoot("Einstein", 1);
                Chapter.effectsManager.AddFoundItem("Einstein", EnemyDrop.allDrops["Einstein"].texture, "", 180);
            }
            else if (!Game1.g.Player.EnemyDrops.ContainsKey("Einstein"))
            {
                Game1.g.ChapterThree.ChapterBooleans["finishedEinsteinQuest"] = true;
                Game1.g.ChapterThree.ChapterBooleans["soldEinstein"] = true;
                this.descriptionForJournal = "Instead of fulfilling his dream, you sold Einstein for less than $100.";
                this.rewardObjects.Clear();
                Game1.g.SideQuestManager.nPCs["Albert Einstein"].CompleteQuestSilently(this);
            }
            else if (mapsToVisit[Game1.g.ChapterThree.einsteinMapState].mapName == "Intermediate Science")
            {
                this.CompletedQuest = true;
                // Replaces the per-stop condition with a single ticked condition for the journal.
                this.specialConditions.Clear();
                this.specialConditions.Add("Travel the world with Einstein", true);
                // The finish flag makes the removal of Einstein happen only once, even though this
                // branch runs on every later update.
                if (!Game1.g.ChapterThree.ChapterBooleans["finishedEinsteinQuest"])
                {
                    Game1.g.ChapterThree.ChapterBooleans["finishedEinsteinQuest"] = true;
                    Game1.g.Player.RemoveDrops("Einstein", 1);
                }
            }
            else
            {
                // Each update rebuilds the conditions with only the current stop, so the displayed
                // condition follows einsteinMapState.
                this.specialConditions.Clear();
                this.specialConditions.Add(mapsToVisit[Game1.g.ChapterThree.einsteinMapState].condition, false);
                // The match is exact string equality between the current map's MapName and the
                // entry's mapName.
                if (Game1.g.CurrentChapter.CurrentMap.MapName == mapsToVisit[Game1.g.ChapterThree.einsteinMapState].mapName)
                {
                    // The counter moves before the dialogue lookup, so the line shown belongs to
                    // the next entry. Example: arriving at the Furnace Room (index 8) moves the
                    // counter to 9 and plays the "take me home" line; the next update then takes
                    // the completion branch.
                    Game1.g.ChapterThree.einsteinMapState++;
                    this.updateQuest = true;
                    Chapter.effectsManager.AddInGameDialogue(mapsToVisit[Game1.g.ChapterThree.einsteinMapState].dialogue, "Albert Einstein", "Normal", 360);
                }
            }

            // Checked after the branching on every update, so the notice is queued only once the
            // in-game dialogue queue is empty.
            if (this.updateQuest && Chapter.effectsManager.IsInGameDialogueEmpty())
            {
                this.updateQuest = false;
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, this.questName));
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            // The bio is unlocked only if it is not already unlocked.
            if (!Game1.g.Player.AllCharacterBios["Albert Einstein"])
            {
                Game1.g.Player.UnlockCharacterBio("Albert Einstein");
            }
        }
    }
}
