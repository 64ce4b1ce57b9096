/*
 * Tracks a poster-hanging task by counting finished posters on the North Hall map on every update.
 * It rebuilds the condition list from that count and a chapter flag. The constructor sets up the
 * dialogue, the rewards and placeholder conditions. UpdateQuest marks the chapter's acceptance
 * flag, counts again and sets completedQuest at 16. RewardPlayer queues a completion notification
 * before the base reward.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CynoNix
{
    public class LocalAdvertising : Quest
    {
        public LocalAdvertising(bool story) : base(story)
        {
            questDialogue.Add("\"Local Advertising\"");
            questDialogue.Add("你 一 个 劲 儿 地 偷 懒 的 时 候 ， 风 衣 企 业 正 在 忙 着 在 满 学 校 推 广 自 己 。 让 {italics}你 {normal}贴 的 海 报 呢 ？ ");
            questDialogue.Add("Whatever. We've hired a graphic designer fresh out of art school to create a hip new poster design for us. You'll need to go pick them up and post them up all over school. Make sure to cover up the Trenchcoat ones as best as you can.");
            questDialogue.Add("Since our guy is like 30 years old he's not allowed in school during class hours, so we told him to wait for you in the Far Side. Don't keep him waiting.");
            questDialogue.Add("P.S: We didn't pay him, so you'll have to use your company credit card to get the posters. Don't worry, business expenses are tax deductible.");
            completedDialogue.Add("Task complete.");
            rewardObjects.Add(new Experience(1000));
            rewardObjects.Add(new Karma(3));


            npcName = "Employee Task List";
            specialConditions.Add("Retrieve posters", false);
            // Placeholder entries only; UpdateQuest replaces them, because the count is part of
            // the key.
            specialConditions.Add("Posters hung: 0/16", false);
            questName = "Local Advertising";
            taskForQuestsPage = "Retrieve and hang up all of the Textbook Emporium advertisements around the school.";
            descriptionForJournal = "Trenchcoat Kid has been upping his marketing game recently and it's time that the Textbook Emporium crew followed suit. To start, you purchased a stack of posters with a sleek, modern design from a recent grad student and covered the school in them. Now there's no question who the real WFHS textbook entrepreneurs are.";
            canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            int postersComplete = 0;
            // The first update sets the chapter flag, recording that the quest has been taken.
            if (Game1.g.ChapterTwo.ChapterBooleans["posterQuestAccepted"] == false)
            {
                Game1.g.ChapterTwo.ChapterBooleans["posterQuestAccepted"] = true;
            }

            // Each poster is cast with as to TrenchcoatPoster. An entry of any other type would
            // become null and throw when Finished is read.
            for (int i = 0; i < (Game1.mapManager.maps["North Hall"] as NorthHall).posters.Count; i++)
            {
                if ((((Game1.mapManager.maps["North Hall"] as NorthHall).posters[i] as TrenchcoatPoster).Finished))
                {
                    postersComplete++;
                }

                
            }
            // Cleared and rebuilt on every update because the label holds the count. For example,
            // 5 finished posters gives "Posters hung: 5/16" marked false.
            specialConditions.Clear();
            specialConditions.Add("Retrieve posters", false);

            // Exactly 16 is needed; the total is fixed here and in the labels.
            if (postersComplete == 16)
            {
                completedQuest = true;
                specialConditions.Add("Posters hung: 16/16", true);

            }

            else
            {
                specialConditions.Add("Posters hung: " + postersComplete + "/16", false);

            }

            // "Retrieve posters" is added back as false on each update, so it is set to true again
            // here whenever the chapter's postersGiven flag is set.
            if (Game1.g.ChapterTwo.ChapterBooleans["postersGiven"] && specialConditions["Retrieve posters"] == false)
            {
                specialConditions["Retrieve posters"] = true;
            }

        }

        public override void RewardPlayer()
        {
            // The notification is queued before the base class gives out the rewards.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
