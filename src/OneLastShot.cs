/*
 * Napoleon's quest that completes when the chapter flag spokeWithJulius is set, and at that point
 * marks its single recruitment condition done.
 */
namespace CynoNix
{
    public class OneLastShot : Quest
    {
        public OneLastShot(bool story) : base(story)
        {
            this.questDialogue.Add("Ho! Giving up? ...Excuse moi?");
            this.questDialogue.Add("Napoleon does not give up, monsieur!");
            this.questDialogue.Add("Napoleon bides his time until ze opportunity is prime to strike! You know nothing of strategy! You don't even have a body!");
            this.questDialogue.Add("Did Napoleon give up when he was exiled to Elba?! Non! He returned with ze fire and fury to claim what was rightfully his! Just like he will do now!");
            this.questDialogue.Add("Monsieur Product Manager, Bring me Caesar! The two of us must unite what is left of ze Mongolian-- I mean ze Napoleon Freedom Legion once more. Ze time to strike is now!");
            this.questDialogue.Add("We shall see who is giving up!");

            this.npcName = "Napoleon";
            this.questName = "One Last Shot";

            this.specialConditions.Add("Find and recruit Caesar one last time", false);
            this.taskForQuestsPage = "Find and recruit Caesar one last time";
            this.descriptionForJournal = "While checking out all the new happenings around History, you encountered a down-on-his-luck Napoleon, who was upset that he was losing to Time Knight. With a little bit of your motivational magic, however, you managed to reinvigorate Napoleon's fighting spirit. Incomplete without his dream team, Napoleon asked you go find Caesar for him. Unfortunately for all parties involved, Caesar was murdered at an unfortunate party shortly before you arrived.";

            // Added after the other fields, so this becomes the seventh and last entry in
            // questDialogue.
            this.questDialogue.Add("Last I heard, Caesar was attending a party with his fellow senators.");
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // There is no item check here. The flag alone completes the quest, and nothing here
            // clears it again.
            if(Game1.g.ChapterFour.ChapterBooleans["spokeWithJulius"])
            {
                this.specialConditions["Find and recruit Caesar one last time"] = true;
                this.completedQuest = true;
            }
        }

        /// <summary>
        /// Does nothing beyond the base RewardPlayer; the constructor adds no reward objects.
        /// </summary>
        public override void RewardPlayer()
        {
            base.RewardPlayer();

        }
    }
}
