/*
 * Runs a side quest in which the player carries a dead rabbit to the Far Side, with progress held
 * in chapter-three story flags. The constructor sets up the dialogue, the rewards and one special
 * condition. UpdateQuest records that the quest was accepted, hands out the rabbit and watches the
 * "buriedPunkin" flag, which is set outside this class. Once that flag is true the quest
 * completes. RewardPlayer then marks it finished and replaces the Gardener's dialogue.
 */
namespace CynoNix
{
    public class FlowersForPunkin : Quest
    {
        public FlowersForPunkin(bool story) : base(story)
        {
            this.questDialogue.Add("How much heartache must one poor gardener endure in a lifetime? Do you know?");
            this.questDialogue.Add("Well I do *sob*");
            this.questDialogue.Add("答 案 就 是 无 穷 无 尽 。 我 可 怜 ， 可 爱 ， 善 良 ， 体 贴 的 小 南 瓜 离 开 了 这 个 世 界 ！ 我 将 承 受 无 穷 无 尽 的 心 痛 {italics}和 {normal}绝 望 ！ *哭 泣 *");
            this.questDialogue.Add("And murdered, no less! *sniff* Punkin wasn't without her enemies... Who is?! I just... I don't know how they could've found her! *sniffle*");
            this.questDialogue.Add("The Witness Protection Agency promised us she'd be safe! I never thought she would be... would be... Awwwwwwww! *sob*");
            this.questDialogue.Add("Well *sniff* no one can smash her anymore. She's at peace.");
            this.questDialogue.Add("Please, take her for me. Bury her among the flowers in the Far Side she would have loved if she had ever... *sniff* ever met them.");
            this.questDialogue.Add("Leave the grave unmarked.");
            this.questDialogue.Add("Leave the grave unmarked.");
            this.completedDialogue.Add("Oh is poor little Punkin at rest? *sniff* This was her favorite portable flower patch. She would have wanted a kind stranger to have it.");
            this.rewardObjects.Add(new Karma(6));
            this.rewardObjects.Add(new Experience(20000));
            this.rewardObjects.Add(new PunkinsFlowerPatch());
            this.npcName = "The Gardener";
            // UpdateQuest ticks this condition by looking up the same string, line break included,
            // so the two strings must stay identical.
            this.specialConditions.Add("Go to the Far Side and bury Punkin \nthe Bunny.", false);
            this.questName = "Flowers for Punkin";
            this.taskForQuestsPage = "Go to the Far Side and bury Punkin the Bunny.";
            this.descriptionForJournal = "In your ever expansive ignorance of literary trivia, you decided to not only steal a nice old gardener's friend, but to also give it to one of the most infamous small animal killers in novella history. Luckily for you she's convinced Punkin's fate was a result of her questionable past rather than your stupidity, the common thread in all her misfortunes.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            Game1.g.ChapterThree.ChapterBooleans["acceptedPunkinQuest"] = true;
            // This runs on every update. The rabbit is re-added whenever the player lacks it and
            // the burial has not happened, so a rabbit lost before the burial comes back. After
            // the burial it is never given again.
            if (!Game1.g.Player.StoryItems.ContainsKey("Dead Rabbit") && !Game1.g.ChapterThree.ChapterBooleans["buriedPunkin"])
            {
                Game1.g.Player.AddStoryItem("Dead Rabbit", "a Dead Rabbit", 1);
            }

            // Completion depends only on the burial flag; whether the player still holds the
            // rabbit does not matter here.
            if (Game1.g.ChapterThree.ChapterBooleans["buriedPunkin"])
            {
                this.completedQuest = true;
                this.specialConditions["Go to the Far Side and bury Punkin \nthe Bunny."] = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.ChapterThree.ChapterBooleans["finishedPunkinQuest"] = true;
            // Clears the Gardener's dialogue so that only the line added next remains.
            Game1.g.SideQuestManager.nPCs["The Gardener"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["The Gardener"].Dialogue.Add("I will never love again.");
        }
    }
}
