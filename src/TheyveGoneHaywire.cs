/*
 * Runs Igor's quest to destroy the castle's sentries: 10 Ground Defense System kills and 10
 * Ceiling Defense System kills, held as two entries in the parallel kill lists. UpdateQuest
 * completes the quest once both counts reach their goals. RewardPlayer only sends the completion
 * notice and runs the base reward, without setting a chapter flag or unlocking a bio.
 */
namespace CynoNix
{
    public class TheyveGoneHaywire : Quest
    {
        public TheyveGoneHaywire(bool story)
            : base(story)
        {
            this.questDialogue.Add("Ah, mister \"guest\" again, heh heh.");
            this.questDialogue.Add("Still enjoying your stay? Igor thinks that might be difficult with all the... heh heh... sentries roaming Master's halls.");
            this.questDialogue.Add("他 们 肯 定 是 被 什 么 干 扰 了 。 也 许 他 们 嗅 到 了 城 堡 中 {italics}入 侵 者 {normal的 味 道 … … ");
            this.questDialogue.Add("Igor would hate to bother a \"guest\", but oof, ow, Igor's back - it pains him today.");
            this.questDialogue.Add("Maybe you could disable them for Igor? Heh heh, that would make Igor's back feel better.");
            this.questDialogue.Add("The sentries are still upset. Must be hard for Mister \"Guest\" to get comfortable with those around heh heh...");

            this.completedDialogue.Add("Oh-- Yes. Master's halls are peaceful now. Hm. Hopefully no more \"intruders\" come in.");
            this.completedDialogue.Add("Here, have a book. Should be nice and quiet now heh heh...");

            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Textbook(false));
            this.rewardObjects.Add(new Karma(3));
            this.rewardObjects.Add(new Experience(31250));

            // Index 0 holds the ground goal and index 1 the ceiling goal. UpdateQuest reads them
            // by position, so the order of these Adds matters.
            this.enemiesToKill.Add(10);
            this.enemiesKilledForQuest.Add(0);
            this.enemyNames.Add("Ground Defense System");
            this.enemiesToKill.Add(10);
            this.enemiesKilledForQuest.Add(0);
            this.enemyNames.Add("Ceiling Defense System");

            this.questName = "They've Gone Haywire";
            this.npcName = "Igor";
            this.taskForQuestsPage = "Disable the rogue security devices around Frankenstein's Castle.";
            this.descriptionForJournal = "Igor made his suspicions of your trespassing pretty clear when he drew your attention to all the angry sentries roaming the halls. Maybe. He might also have been talking about someone else's trespassing. On second thought, it really wasn't clear at all what Igor was trying to say, so you went ahead and destroyed the castle's security system to make him feel better.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Both goals must be met at the same time. For example, 12 ground and 9 ceiling kills
            // leaves the quest open, while 10 and 10 completes it.
            if (this.enemiesKilledForQuest[0] >= this.enemiesToKill[0] && this.enemiesKilledForQuest[1] >= this.enemiesToKill[1])
            {
                CompletedQuest = true;
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
        }
    }
}
