/*
 * Runs Paul and Alan's split-up side quest, whose checklist is rebuilt from chapter flags as the
 * story branches. The first UpdateQuest call hands over the Legal Papers. After that, each call
 * replaces specialConditions with the list for the furthest stage reached, testing the latest
 * stage first. In the final stage the list becomes a live Super Virus count plus a Dart Gun check.
 * RewardPlayer takes back the virus drops, the dart gun and the papers, and gives each partner one
 * new dialogue line.
 */
namespace CynoNix
{
    public class IrreconcilableDifferences : Quest
    {
        /// <summary>
        /// Holds the latest Super Virus count read by UpdateQuest; it is refreshed only while the
        /// spokeWithAlanTwo branch runs.
        /// </summary>
        int numCollected;
        /// <summary>
        /// RewardPlayer removes exactly this many Super Virus drops, so the target shown in the
        /// checklist and the amount taken stay in step.
        /// </summary>
        public int numToGather = 10;
        
        public IrreconcilableDifferences(bool story) :
            base(story)
        {
            questDialogue.Add("I have something to tell you, Junior Baby Intern. You might want to take a seat for this.");
            questDialogue.Add("{italics}保 罗 &艾 伦 教 科 书 商 场 {normal}就 要 不 复 存 在 了 。 艾 伦 和 我 打 算 分 道 扬 镳 了 。 ");

            questDialogue.Add("I know this must be really hard for you to hear. You're probably confused, frightened, wondering what you could have possibly done wrong to make this happen.");
            questDialogue.Add("别 担 心 。 跟 你 没 关 系 。 只 是 … 唉 ！ 艾 伦 太 狭 隘 了 。 永 远 无 法 {italics}创 意 性 的 思 考 {normal}！ 只 要 我 们 继 续 保 持 老 样 子 ， {italics}教 科 书 商 场 {normal}就 永 远 不 会 有 成 长 的 空 间 。 ");
            questDialogue.Add("对 他 来 说 ， 总 是 局 限 于 \"捣 毁 他 们 的 货 摊 \"或 \"躲 在 通 风 管 道 里 刺 探 风 衣 会 议 \"！ 这 些 鬼 把 戏 对 于 胸 无 大 志 的 公 司 来 说 或 许 能 有 些 用 ， 但 我 明 白 咱 俩 的 野 心 肯 定 {italics}不 止 于 此 {normal}。 ");
            questDialogue.Add("But first things first, Donny boy. Take these papers to Alan and have him sign. They say that I get the company and half of what he owns. I find them to be quite reasonable, and I think he'll agree.");


            questDialogue.Add("他 现 在 又 去 \"思 考 空 间 \"了 。 就 是 {map}四 方 间 {normal}。 他 经 常 去 那 一 声 不 吭 ， 古 里 古 怪 的 。 ");
            questDialogue.Add("从 现 在 起 就 该 改 名 为 {italics}保 罗 教 科 书 商 场 {normal}了 。 ");

            completedDialogue.Add("Well howdy do");

            rewardObjects.Add(new Experience(45000));
            rewardObjects.Add(new Karma(10));

            npcName = "Paul";

            specialConditions.Add("Serve the legal papers to Alan", false);
            questName = "Irreconcilable Differences";
            taskForQuestsPage = "Help Paul and Alan divide the Textbook Emporium amicably and go their separate ways.";
            descriptionForJournal = "The Paul and Alan of Paul & Alan's Textbook Emporium unexpectedly split up due to irreconcilable differences. Caught in the middle, it was up to you, their faithful employee, to see out all aspects of the separation process - from delivering legal documents, to attempted murder.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            


            if (!Game1.g.ChapterFour.ChapterBooleans["acceptedDivorceQuest"])
            {
                Game1.g.ChapterFour.ChapterBooleans["acceptedDivorceQuest"] = true;
                Game1.g.Player.AddStoryItem("Legal Papers", "some legal papers", 1);
            }

            // The branches run latest stage first, so once spokeWithAlanTwo is set the earlier
            // flags no longer affect the list, even while they are still true.
            if (Game1.g.ChapterFour.ChapterBooleans["spokeWithAlanTwo"])
            {
                // The list is cleared and rebuilt on every call because the count is part of the
                // condition's key, and a stale key would otherwise stay in the list.
                specialConditions.Clear();

                // A player with no Super Virus entry reads as 0. With 7 drops the entry becomes
                // Super Virus: 7 / 10 and is false; with 10 or more it is true.
                numCollected = Game1.g.Player.EnemyDrops.ContainsKey("Super Virus") ? Game1.g.Player.EnemyDrops["Super Virus"] : 0;

                specialConditions.Add("Super Virus: " + numCollected + " / " + numToGather, numCollected >= numToGather);

                specialConditions.Add("Get the Dart Gun", Game1.g.Player.StoryItems.ContainsKey("Dart Gun"));
                specialConditions.Add("Kill Paul with the Super Virus", false);
            }
            else if (Game1.g.ChapterFour.ChapterBooleans["spokeWithPaulOne"])
            {
                specialConditions.Clear();
                specialConditions.Add("Kill Alan", false);
                specialConditions.Add("Bury his body", false);
            }
            else if (Game1.g.ChapterFour.ChapterBooleans["spokeWithAlanOne"])
            {
                specialConditions.Clear();
                specialConditions.Add("Kill Paul", false);
            }
        }
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();

            Game1.g.Player.RemoveDrops("Super Virus", numToGather);
            Game1.g.Player.RemoveStoryItem("Dart Gun", 1);

            Game1.g.Player.RemoveStoryItem("Legal Papers", 1);

            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("I'm glad Paul and I could settle our differences.");

            Game1.g.SideQuestManager.nPCs["Paul"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Paul"].Dialogue.Add("结 果 一 直 以 来 你 {italics}才 是 {normal}问 题 的 来 源 。 是 时 候 轮 到 你 出 场 了 。 ");
        }
    }
}
