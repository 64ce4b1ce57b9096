/*
 * Side quest for The Princess that completes once the player holds a Time Travel Orb story item.
 * UpdateQuest sets the condition and completedQuest from that lookup, and RewardPlayer runs the
 * base reward and then takes one orb back.
 */
namespace CynoNix
{
    public class ErasingThePast : Quest
    {
        public ErasingThePast(bool story) : base(story)
        {
            this.questDialogue.Add("The past is the source of all suffering, Daryl. The past is the meager, meandering stream that carves the canyons of our lives, blindly guiding us through the virgin plains of the nonexistent present, and forward to our certain, yet unknowable ends.");
            this.questDialogue.Add("But make no mistake, there is nothing grand about these canyons. They are monuments to suffering. Ask any Buddhist, Daryl. To be alive is to suffer, to feel pain and wallow in misery.");
            this.questDialogue.Add("达 里 尔 ， 这 就 是 源 头 ！ 是 你 一 切 问 题 的 源 头 ！ 也 是 {italics}我 的 {normal}问 题 的 源 头 ！ 你 这 个 蠢 货 ， 给 点 反 应 ！ 你 的 后 悔 ， 痛 苦 ， 悲 伤 的 谎 言 都 来 自 哪 里 ？ ");
            this.questDialogue.Add("Last time we spoke I was thinking much too small. Yes, now with this mighty weapon in my possession it's all perfectly clear what I must do...");
            this.questDialogue.Add("The past is the enemy, Daryl. Without what comes before us, we would be endlessly happy. I must blow up the past. Only then can we be truly free.");
            this.questDialogue.Add("And to achieve this, I need your help. You must find me the ability to travel through time. I know you can do it, Daryl.");
            this.questDialogue.Add("There's probably something in the Science room. You gotta go there anyway, right? I assume you're still doing your stupid classroom stuff with the custodian.");
            this.questDialogue.Add("Hurry with the time travel stuff!");

            this.completedDialogue.Add("hurr");

            // UpdateQuest writes to this entry by the same exact string, so the two keys must stay
            // identical.
            this.specialConditions.Add("Obtain time travel materials", false);

            // 30000 experience is the only reward object this quest adds.
            this.rewardObjects.Add(new Experience(30000));

            this.taskForQuestsPage = "Obtain the ability to time travel for The Princess.";
            this.questName = "Erasing the Past";
            this.npcName = "The Princess";
            this.descriptionForJournal = "The Princess called upon you to find her some means of travelling through time so that she can send the hydrogen bomb she built into the past (the source of all our suffering) and blow it up. Relieved that she had given up on the idea of using it on the school, you happily obliged her.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Completion depends only on owning the orb. Nothing here sets completedQuest back to
            // false, so losing the orb later does not undo it.
            if(Game1.g.Player.StoryItems.ContainsKey("Time Travel Orb"))
            {
                this.specialConditions["Obtain time travel materials"] = true;
                this.completedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            base.RewardPlayer();

            // Runs after the base reward and removes exactly one orb.
            Game1.g.Player.RemoveStoryItem("Time Travel Orb", 1);
        }
    }
}
