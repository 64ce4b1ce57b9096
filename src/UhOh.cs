/*
 * Defines the "Uh-Oh" story quest: an announcement line, a single "Report to the Main Office"
 * condition, and the quests-page and journal text. UpdateQuest and RewardPlayer only call the base
 * Quest versions, so nothing in this class ever sets that condition to true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class UhOh : Quest
    {
        public UhOh(bool story) : base(story)
        {
            questDialogue.Add("注 意 ： 达 里 尔 · 怀 特 洛 ， 请 向 总 部 报 告 。 {italics}立 即 {normal}。 ");

            questDialogue.Add("None");

            npcName = "Announcement";

            specialConditions.Add("Report to the Main Office", false);

            questName = "Uh-Oh";
            taskForQuestsPage = "Report to the Main Office. You're in trouble.";
            descriptionForJournal = "Principal Hangerman called you into his office and presented you with cold, hard evidence of your first trip to the Far Side." +
                " Since not going into the Far Side is the Number One Rule of WFHS, you were sentenced to a week of detention in the school's doorless basement.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();
        }

    }
}
