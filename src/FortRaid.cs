/*
 * Napoleon's chapter-two quest to raid the Stone Fort. The fort maps rewrite its objective as the
 * raid goes on; it completes once the bomb has gone off and the wasteland it left is reached.
 */
namespace CynoNix
{
    public class FortRaid : Quest
    {
        public FortRaid(bool story) : base(story)
        {
            questDialogue.Add("Ze Stone Fort is full of goblins and trolls, Monsieur Product Manager. Napoleon wants it razed!");
            questDialogue.Add("Go! Lay waste to ze fort!");
            completedDialogue.Add("Magnifique! Ze fort is no more!");

            specialConditions.Add("Raid the Stone Fort", false);
            rewardObjects.Add(new Experience(2000));

            taskForQuestsPage = "Raid the Stone Fort for Napoleon.";
            questName = "Fort Raid";
            npcName = "Napoleon";
            descriptionForJournal = "Napoleon wants the Stone Fort and everything in it destroyed.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            if (Game1.g.ChapterTwo.ChapterBooleans["bombExploded"] && Game1.g.CurrentChapter.CurrentMap.MapName == "Stone Fort Wasteland")
            {
                specialConditions.Clear();
                specialConditions.Add("Investigate the aftermath", true);
                completedQuest = true;
            }
        }
    }
}
