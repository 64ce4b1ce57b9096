/*
 * Runs a kill quest in which the player must defeat Antivirus Ultimate once. The constructor seeds
 * three parallel lists at index 0: the kills so far, the kills needed and the enemy's name.
 * UpdateQuest compares the first two. RewardPlayer queues the completion notice and then grants
 * the textbook, experience and karma through the base class.
 */
namespace CynoNix
{
    class EliminateAntivirusUltimate : Quest
    {
        public EliminateAntivirusUltimate(bool story) : base(story)
        {
            this.questDialogue.Add("Aaaaaaaahhhh I can't wait to read this adventure book! Quick cutie, sit tight and let's learn about the \"Origin of the Beta Bosses\"!");
            this.questDialogue.Add("*Ahem*");
            this.questDialogue.Add("\"德 鲁 伊 ， 你 在 这 些 年 的 冒 险 中 表 现 出 色 ， 但 是 直 到 现 在 ， 你 还 会 遇 到 像 我 所 谓 的 可 怕 ， {italics}真 实 {normal}的 “ 二 级 怪 ” 。 虽 然 我 亲 眼 目 睹 了 你 的 成 长 ， 我 必 须 承 认 ， 看 到 你 有 打 击 这 些 卑 鄙 敌 人 的 能 力 ， 我 很 吃 惊 。 \"");
            this.questDialogue.Add("\"Do not feel remorse for reconstructing these creatures only to destroy them. Their original purpose is one borne of weakness and negligence - thus you should have no respect for their existence. They are artificial creatures created by the hands of those Guarding the Realms - they are not born of the Axis naturally, unlike most creatures you may find roaming the classrooms.\"");
            this.questDialogue.Add("\"Only the weak must create minions to do their bidding for them. Strong leaders have no need for something like the Beta Bosses. Remember this as you take on your next foe, Druids, for it is only the strength earned through these Adventures that can protect you in the coming storm.\"");
            this.questDialogue.Add("...");
            this.questDialogue.Add("I have NO idea what any of that meant! This is total nerd speak. Did you understand any of that, Daryl?");
            this.questDialogue.Add("Ah, of course you did. I doubt anything gets by my smart man *wink*. The writing is kind of familiar, the more I stare at it, though...");
            this.questDialogue.Add("Well anyway, I'm going to try to decipher this nerd text some more while you hop into our Reconstruction Engine and practice your skills.");
            this.questDialogue.Add("也 许 之 后 {italics}你 {normal}就 能 教 {italics}我 {normal}一 些 新 技 能 了 ！ 嘻 嘻 ~");
            this.questDialogue.Add("… … 我 发 誓 我 之 间 见 过 这 种 写 作 风 格 。 就 像 是 ， 公 会 大 厅 有 魔 法 {italics}之 前 {normal}， 开 始 给 我 们 奇 怪 的 冒 险 。 ");
            this.completedDialogue.Add("Welp, I have no idea why I thought this all looked familiar! It's no surprise my big strong man could take down this silly Beta Boss though.");
            this.completedDialogue.Add("嘿 ， 听 着 ， 魔 法 公 会 大 厅 ！ 我 们 强 壮 的 德 鲁 伊 已 经 在 这 方 面 很 熟 练 了 ！ 下 一 次 来 个 {italics}真 正 的 {normal}挑 战 吧 ！ ");
            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Experience(25000));
            this.rewardObjects.Add(new Karma(7));
            // These three adds form one entry across parallel lists: a kill count starting at 0, a
            // target of 1 and the name "Antivirus Ultimate". All three must stay aligned by index.
            this.enemiesKilledForQuest.Add(0);
            this.enemiesToKill.Add(1);
            this.enemyNames.Add("Antivirus Ultimate");
            this.npcName = "Skill Sorceress";
            this.questName = "Eliminate Antivirus Ultimate";
            this.taskForQuestsPage = "Reconstruct and destroy Antivirus Ultimate.";
            this.descriptionForJournal = "It's becoming apparent that an outside force is behind the Reconstruction Engine, as there's no way this group of nerds had a chance at coming up with something so technologically advanced. Does it really matter though, when all you're there for is the love and affection and smooches of the Skill Sorceress?";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // Only index 0 is checked, so any further enemy added to the lists would not affect
            // completion. Once the count reaches the target the quest is marked complete, and
            // nothing here sets it back to false.
            if (this.enemiesKilledForQuest[0] >= this.enemiesToKill[0])
            {
                this.CompletedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            // The notice is queued before base.RewardPlayer runs.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
