/*
 * Flower God quest that tracks how many captured specialists in the Backwards Intro to Science map
 * are finished. Every UpdateQuest counts them again from the map and rebuilds the single progress
 * condition, and the quest completes when all of them are finished. RewardPlayer then queues a
 * notification, sets completedFlowerQuest, adds to the chapter synopsis and unlocks Flower's bio.
 */
using System.Linq;

namespace CynoNix
{
    public class FlowerGodQuest : Quest
    {
        /// <summary>
        /// Both counts are recomputed from the map on every update, so no value carries over
        /// between calls.
        /// </summary>
        private int numRescued;
        private int totalSpecialists;

        public FlowerGodQuest(bool story) : base(story)
        {
            this.questDialogue.Add("LOOK AROUND YOU AND SEE THE CONSEQUENCES OF MAN'S FOLLY.");
            this.questDialogue.Add("IS THIS PROGRESS? THIS MADNESS THAT SPITS IN THE FACE OF CREATION AND DEVOURS REALITY LIKE A FEVERED NIGHTMARE PRECEDING DEATH?");
            this.questDialogue.Add("I WILL LET YOU PASS, HUMAN, BUT ONLY ONCE YOU COLLECT YOUR BROTHERS, FOR THEIR PRESENCE ONLY FANS THE FLAMES OF THIS HAVOC.");
            this.questDialogue.Add("COLLECT THEM AND BEGONE FROM HERE!");
            this.questDialogue.Add("PLEASE HURRY. THIS HURTS A LOT.");

            this.completedDialogue.Add("A COMMENDABLE START, BUT STILL THE STORM SWIRLS IN CHAOTIC FURY. THERE IS YET MORE TO BE DONE BEFORE WE CAN KNOW PEACE ONCE MORE.");

            // The first UpdateQuest replaces this entry with a label built from the map's real
            // count.
            this.specialConditions.Add("Specialists rescued: 0/10", false);
            this.rewardObjects.Add(new Experience(30000));

            this.taskForQuestsPage = "Rescue the captured Portal Repair Specialists.";
            this.questName = "Saving Science";
            this.npcName = "Flower";
            this.npcDisplayName = "Flower God";
            this.descriptionForJournal = "The composed, tranquil Science room you've grown fond of was unexpectedly cast into chaos today as tears in the very fabric of reality reared their ugly heads. Offended at this sick miscarriage of physics, you donned your lab coat and goggles and lept to science's rescue.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            this.numRescued = 0;
            // The as cast yields null if that map is of another type, and the capturedSpecialists
            // access then throws.
            this.totalSpecialists = (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Count;
            
            for (int i = 0; i < (Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists.Count; i++)
                if ((Game1.mapManager.maps["Backwards Intro to Science"] as BackwardsScienceIntroRoom).capturedSpecialists[i].Finished)
                    this.numRescued++;

            // The key text changes with the count, so the dictionary is cleared and refilled
            // instead of updated by key.
            this.specialConditions.Clear();
            // An empty specialist list gives 0 == 0, so the quest completes at once. For example,
            // 3 of 10 finished gives the entry "Specialists rescued: 3/10" set to false, and 10 of
            // 10 gives "10/10" set to true.
            if (this.numRescued == totalSpecialists)
            {
                this.completedQuest = true;
                this.specialConditions.Add("Specialists rescued: " + this.numRescued + "/" + this.totalSpecialists, true);
            }
            else
                this.specialConditions.Add("Specialists rescued: " + this.numRescued + "/" + this.totalSpecialists, false);
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this) as Notification);

            Game1.g.ChapterFour.ChapterBooleans["completedFlowerQuest"] = true;

            // Starts with two newlines, so the text begins a new paragraph after the existing
            // synopsis.
            Game1.g.ChapterFour.Synopsis += "\n\nTo your surprise, the usually calm and non-dimensionally torn Science Room was in a state of panic from the sudden and unwelcome apearance of a particularly aggressive dimensional tear that was threateneing to swallow the entire Science breakroom. A lone lab peon explained to you between frenzied sobs how the follies of man had led science astray, and that his cohorts, who had been swallowed by the violent vortex, were now paying the ultimate sacrifice for their hubris. "
                + "This seemed reasonable to you, and you offered to save his friends from the dimensional tear, as you were on your way there, anyway.\n\nOnce inside the tear, you realized that it wasn't so scary after all, just misunderstood. Unfortunately all of the scientists inside did not come to the same conclusion, and had already taken their own lives by the time you found them.";

            Game1.g.Player.UnlockCharacterBio("Flower");
        }
    }
}
