/*
 * The princess's quest, handed to her by FinishingHairOfGold: give back the hairbrush the Hair of
 * Gold came from. ChapterOne ticks the condition when Daryl comes back to her room with the quest
 * accepted; RewardPlayer also ticks the matching condition on Alan's book spray quest.
 */
namespace CynoNix
{
    public class DaddysLittlePrincess : Quest
    {
        public DaddysLittlePrincess(bool story) : base(story)
        {
            questDialogue.Add("Daryl, have you seen my {story}hairbrush{normal}? Daddy gave it to me and it has all my hair in it!");
            questDialogue.Add("Bring it back to my room, pretty please?");
            completedDialogue.Add("My hairbrush! Oh, you're so sweet, Daryl.");

            specialConditions.Add("Return the hairbrush", false);
            rewardObjects.Add(new Experience(150));
            rewardObjects.Add(new Karma(2));

            taskForQuestsPage = "Return the hairbrush to The Princess.";
            questName = "Daddy's Little Princess";
            npcName = "The Princess";
            descriptionForJournal = "The Princess lost the hairbrush her daddy gave her. It is the one the Hair of Gold came from.";
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
            if (Game1.g.ChapterOne.bookSprayQuest.SpecialConditions.ContainsKey("Return the hairbrush"))
            {
                Game1.g.ChapterOne.bookSprayQuest.SpecialConditions["Return the hairbrush"] = true;
            }
        }
    }
}
