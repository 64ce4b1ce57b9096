/*
 * Alan's errand in chapter one: get a can of Book Spray. FinishingHairOfGold rewrites its
 * conditions once the Hair of Gold is delivered, adding the hairbrush that has to go back.
 * RewardPlayer takes the Book Spray.
 */
namespace CynoNix
{
    public class BookSprayQuest : Quest
    {
        public BookSprayQuest(bool story) : base(story)
        {
            questDialogue.Add("While you're out, pick up some {story}Book Spray{normal}. Our textbooks smell like feet.");
            questDialogue.Add("Book Spray. Any brand. Go.");
            completedDialogue.Add("Ahh, smells like success. Good work, Junior Baby Intern.");

            itemNames.Add("Book Spray");
            itemsToGather.Add(1);
            rewardObjects.Add(new Experience(150));

            taskForQuestsPage = "Get a can of Book Spray for Alan.";
            questName = "Book Spray";
            npcName = "Alan";
            descriptionForJournal = "Alan wants a can of Book Spray to freshen up the textbooks in the locker.";
        }

        public override void UpdateQuest()
        {
            // FinishingHairOfGold puts a blank entry first, which only spaces the list out.
            if (specialConditions.ContainsKey(""))
            {
                specialConditions[""] = true;
            }
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
            Game1.g.Player.RemoveStoryItem("Book Spray", 1);
        }
    }
}
