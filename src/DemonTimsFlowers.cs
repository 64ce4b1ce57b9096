/*
 * Demon Paul's quest whose objective list follows two chapter four flags. Once the player returns
 * with the flowers, the locker step shows as open. Once the flowers are in Tim's locker, that step
 * is marked done and the quest completes. The first update also raises acceptedDemonTimQuest.
 */
namespace CynoNix
{
    public class DemonTimsFlowers : Quest
    {
        public DemonTimsFlowers(bool story) : base(story)
        {
            this.questDialogue.Add("Hi there. You must be new. My name's Paulaixoch, and this is Alanvuzhar. It's a pleasure meeting you and whatever, but we're pretty busy at the moment.");
            this.questDialogue.Add("Tell you what though, Alanvuzhar here dropped an important piece of paper in the far side of Fraud, earlier. If you go get it back for us I'll let you stand here and breathe our air some more.");
            this.questDialogue.Add("Where's our piece of paper? Maybe you don't want to be friends.");

            // Gather list: 3 Demon Dandelion.
            this.itemNames.Add("Demon Dandelion");
            this.itemsToGather.Add(3);

            this.taskForQuestsPage = "Find the piece of paper that Alanvuzahr lost in Fraud. While you're there, pick some flowers.";
            this.questName = "Daryl's New Demon Friends";
            this.npcName = "Demon Paul";
            this.npcDisplayName = "Paulaixoch";
            this.descriptionForJournal = "Paulaixoch and Alanvuzahr lost an important piece of paper in Fraud earlier today. They need you to find it and pick a bouquet of demon dandelions in return for their friendship. Friends love flowers!!";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Raised on the first update only; later updates see it already set and skip the
            // write.
            if(!Game1.g.ChapterFour.ChapterBooleans["acceptedDemonTimQuest"])
            {
                Game1.g.ChapterFour.ChapterBooleans["acceptedDemonTimQuest"] = true;
            }

            // Each branch clears and re-adds both entries on every update so the list matches the
            // flags. The locker flag takes priority, because the first branch requires it to be
            // false.
            if(Game1.g.ChapterFour.ChapterBooleans["returnedWithDemonFlowers"] && !Game1.g.ChapterFour.ChapterBooleans["putFlowersInTimsLocker"])
            {
                this.specialConditions.Clear();
                this.specialConditions.Add("", false);
                this.specialConditions.Add("Put the flowers in Timrog'nadauth's locker", false);
            }

            else if(Game1.g.ChapterFour.ChapterBooleans["putFlowersInTimsLocker"])
            {
                this.specialConditions.Clear();
                this.specialConditions.Add("", false);
                this.specialConditions.Add("Put the flowers in Timrog'nadauth's locker", true);
                this.completedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
        }
    }
}
