/*
 * Runs Jarod's cousin-hunting quest. The constructor loads the dialogue, rewards and a starting
 * progress line. Each UpdateQuest call hands over the Jarod Stone once, counts the finished
 * entries in the Forest of Ents map's jarods list and rebuilds the progress line from that count.
 * The quest completes when every entry in that list is finished. RewardPlayer then queues the
 * completion notice, pays the base rewards and unlocks Jarod's bio.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace CynoNix
{
    public class TheJarodDynasty : Quest
    {
        public TheJarodDynasty(bool story)
            : base(story)
        {
            questDialogue.Add("Oh. Uh, hi there. You don't look Mongolian. Or like a walking tree. Huh.");
            questDialogue.Add("Oh! Yeah, my name's Jarod. Uh, Khan. Jarod Khan, I mean. Sorry, I'm a little distracted right now. I just found out my uncle isn't going to be leaving any inheritance to his nephews, which put my cousins and I in a tough spot.");
            questDialogue.Add("You put your whole life on the line fighting in some stupid war and then what do you get? Ah, I don't really know to be honest. No inheritance, though.");
            questDialogue.Add("When this war with Caesar is over my cousins and I will be on our own, so we decided to start looking for a future home. I dunno... I kind of like the look of this place, whaddya think?");
            questDialogue.Add("It's a bit of a fixer-upper I guess, but that little village on the other side of this, uh, cave thing?, is pretty quaint. And the randomly generated falling leaves on this side are really peaceful.");
            questDialogue.Add("Yeah! I think this is the place for me and my cousins! I wish I could get out of here and let them all know that I've found a good place for us. Uncle Genghis would definitely catch me though...");
            questDialogue.Add("Hey, uh, if you don't mind, could you do me a favor? If you run into any of my cousins out there in the world, just let them know that Jarod has found a good home, yeah? Oh! Uh, here, take this --");
            questDialogue.Add("这 是 {story}贾 罗 德 之 石 {normal}。 这 样 其 他 人 就 能 立 刻 传 送 到 我 身 边 了 。 而 且 其 中 蕴 含 着 邪 恶 的 魔 力 。 {italics}真 的 {normal}非 常 邪 恶 。 一 定 只 能 交 给 我 的 表 亲 。 之 后 的 事 情 交 给 他 们 就 好 了 。 ");
            questDialogue.Add("Don't sweat it too much, just, you know, if you find any of my cousins, uh, let 'em know. I'll owe you one for sure!");
            questDialogue.Add("I wish I could fit inside those tiny homes over there...");

            completedDialogue.Add("虽 然 并 不 是 我 的 {italics}全 部 {normal}表 亲 ， 但 应 该 也 行 了 。 谢 谢 。 真 心 的 。 ");
            completedDialogue.Add("I found some stuff while cleaning out one of these little homes... maybe they'll be of use to you?");

            rewardObjects.Add(new QuestSkillReward("Copycat", false));
            rewardObjects.Add(new Textbook(false));
            rewardObjects.Add(new Experience(20500));
            rewardObjects.Add(new Karma(10));

            npcName = "Jarod Khan";

            // This is only the starting text. UpdateQuest clears it and writes the real count,
            // taking the total from the jarods list's Count rather than the 14 written here.
            specialConditions.Add("Cousins of Jarod Found: 0/14", false);



            questName = "The Jarod Dynasty";
            taskForQuestsPage = "Find all of Jarod's cousins.";
            descriptionForJournal = "What started as a good hearted attempt to reunite a few family members quickly turned into you causing the Mongol Invasion of Middle Earth. It's the thought that counts.";
            canQuitQuest = false;
        }
        public override void UpdateQuest()
        {
            base.UpdateQuest();

            int thisJarods = 0;
            // The chapter flag makes this a one-time gift: the first update sets the flag and adds
            // the stone, and later updates skip it.
            if (!Game1.g.ChapterTwo.ChapterBooleans["jarodStoneGiven"])
            {
                Game1.g.ChapterTwo.ChapterBooleans["jarodStoneGiven"] = true;
                Game1.g.Player.AddStoryItem("The Jarod Stone", "The Jarod Stone", 1);
            }
            // Cousins are counted by asking each entry of the map's jarods list whether it is
            // Finished. The map is looked up and cast again on every use.
            for (int i = 0; i < (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Count; i++)
            {
                if ((Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods[i].Finished)
                    thisJarods++;
            }
            // Once more than five cousins are found (six or more), the jarodMoved flag is set, and
            // nothing here ever clears it.
            if (thisJarods > 5 && !Game1.g.ChapterTwo.ChapterBooleans["jarodMoved"])
                Game1.g.ChapterTwo.ChapterBooleans["jarodMoved"] = true;
            // The list is cleared so the single progress entry is rebuilt rather than duplicated
            // on every update.
            specialConditions.Clear();
            // Completion is checked before the entry is re-added so that the line is marked done
            // with the same value. For example, 14 of 14 gives "Cousins of Jarod Found: 14/14"
            // marked true. An empty list would also match, since 0 equals 0, and completedQuest is
            // never reset here.
            if (thisJarods == (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Count)
                completedQuest = true;

            specialConditions.Add("Cousins of Jarod Found: " + thisJarods + "/" + (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Count,completedQuest);
            
        }
        public override void RewardPlayer()
        {
            // The completion notice is queued before the base reward runs, and the bio is unlocked
            // after it.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.Player.UnlockCharacterBio("Jarod Khan");
        }
    }
}
