/*
 * Runs a gathering quest that asks for one Super Fluid Conductor and fifteen Microchips. itemNames
 * and itemsToGather are parallel lists matched by index. UpdateQuest turns them into a per-item
 * pass-or-fail list and then decides completion from that list. RewardPlayer queues the completion
 * notice, takes the items away and sets the beta-boss flag "AntivirusUnlocked".
 */
using System.Collections.Generic;

namespace CynoNix
{
    class ReconstructionAntivirus : Quest
    {
        public ReconstructionAntivirus(bool story) : base(story)
        {
            this.questDialogue.Add("Hey there you big sexy man. You're just in time for the newest Beta Boss Adventure! Teehee~ ...it's like you always know right when to show up. Have you been apprenticing under The Keeper of the Quests or something?");
            this.questDialogue.Add("Oh I'm just kidding! I know that I'm the only instructor you need~ *wink*. Our enchanted Guild Hall seems really impressed by your progress so far, handsome. And it should be! You've been just slaughtering all of these big, dumb, ugly Beta Bosses like they're nothing! It seems our private skill lessons have really paid off.");
            this.questDialogue.Add("How about we see what our Guild Hall has to say about the next Adventure? Ahem--");
            this.questDialogue.Add("\"Congratulations on making it this far, Druids. Your tenacity has proven you are worthy of the secrets surrounding the Beta Boss Reconstruction Engine. First, however, you must begin to assemble the materials needed to reconstruct your next target.\"");
            this.questDialogue.Add("Finally! I knew my big, strong Daryl would uncover the secrets of this mysterious Adventure series! I just didn't think it would be so soon~ *smooch*");
            this.questDialogue.Add("\"You will be reconstructing a formidable digital gate keeper that guards the Science Classroom. Utilize caution in both the gathering of the reconstruction materials as well as in combat with this technological demon, lest you be utterly destroyed by it.\"");
            this.questDialogue.Add("\"Once the materials have been gathered you may begin the next step, and with it, learn more about these beasts that you're dabbling with.\"");
            this.questDialogue.Add("咦 咦 咦 咦 ！ 我 都 要 控 制 不 住 自 己 了 ！ 好 了 帅 哥 ， 这 就 是 这 个 超 级 可 怕 \"反 病 毒 终 极 \"怪 所 需 要 的 材 料 表 了 。 如 果 你 都 已 经 准 备 好 了 ， 我 也 不 会 吃 惊 ， 毕 竟 想 到 你 对 {bold}首 要 规 则 {normal}的 擅 长 。 ");
            this.questDialogue.Add("Go fetch all of these ingredients so we can learn more about these big bad Beta Bosses that my big bad Hunky Hunk has been destroying, teehee~");
            this.questDialogue.Add("你 还 没 有 收 集 到 足 够 的 材 料 吗 ？ 我 觉 得 即 使 是 可 爱 的 男 孩 子 {italics}有 时 候 {normal}也 是 不 可 靠 的 呢 。 *眨 眼 *");
            this.completedDialogue.Add("Oh oh oh! Here he iiiis! My savior in orange bell-bottoms! *swoon*");
            this.completedDialogue.Add("The Purveyor of Splendid Goods will be thrilled to keep another Summoning Talisman in stock for you, handsome. Just ask him whenever you need more. Remember, they're provided free of charge by the Guild!");
            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new SummoningToken(0, 0, SummoningToken.TokenType.Antivirus));
            this.rewardObjects.Add(new Experience(14550));
            this.rewardObjects.Add(new Karma(7));
            // Each name must stay at the same index as its count in itemsToGather, because the
            // loop pairs them by position.
            this.itemNames.Add("Super Fluid Conductor");
            this.itemsToGather.Add(1);
            this.itemNames.Add("Microchip");
            this.itemsToGather.Add(15);
            this.npcName = "Skill Sorceress";
            this.questName = "Reconstruction: Antivirus Ultimate";
            this.taskForQuestsPage = "Collect the items needed to reconstruct the Antivirus Ultimate.";
            this.descriptionForJournal = "Your third Beta Boss adventure was to reconstruct the recently slain Antivirus Ultimate. The Guild Hall teased you with some background lore as well, should you move on to the next step.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // Holds one entry per required item: true when that item's count is met.
            List<bool> hasItems = new List<bool>();
            for (int i = 0; i < this.itemNames.Count; i++)
            {
                // An item counts only if the enemy-drop store or the story-item store holds enough
                // of it on its own. The two counts are not added, so 10 Microchips in one store
                // and 5 in the other do not meet 15.
                if ((Game1.g.Player.EnemyDrops.ContainsKey(this.itemNames[i]) && Game1.g.Player.EnemyDrops[this.itemNames[i]] >= this.itemsToGather[i]) || (Game1.g.Player.StoryItems.ContainsKey(this.itemNames[i]) && Game1.g.Player.StoryItems[this.itemNames[i]] >= this.itemsToGather[i]))
                {
                    hasItems.Add(true);
                }
                else
                {
                    hasItems.Add(false);
                }
            }
            // Sets completedQuest to false at the first unmet item, and to true only on reaching
            // the last entry with none unmet. Example: [true, false] passes index 0, fails at
            // index 1 and leaves completedQuest false. With an empty item list neither happens and
            // the flag keeps its previous value.
            for (int i = 0; i < hasItems.Count; i++)
            {
                if (hasItems[i] == false)
                {
                    this.completedQuest = false;
                    break;
                }
                if (i == hasItems.Count - 1)
                {
                    this.completedQuest = true;
                }
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // These amounts repeat the counts from the constructor, so any change to itemsToGather
            // needs the same change here. The Conductor is taken with RemoveStoryItem and the
            // Microchips, an enemy drop, with RemoveDrops.
            Game1.g.Player.RemoveStoryItem("Super Fluid Conductor", 1);
            Game1.g.Player.RemoveDrops("Microchip", 15);
            // Sets the "AntivirusUnlocked" entry in betaBossManager's flags.
            Game1.g.betaBossManager.betaBossBooleans["AntivirusUnlocked"] = true;
        }
    }
}
