/*
 * Runs a kill-count quest. The constructor loads dialogue, rewards and the parallel enemyNames,
 * enemiesToKill and enemiesKilledForQuest lists, with Pharaoh Bats at index 0. UpdateQuest
 * compares the kill counter against the target of 25 and marks the quest complete. RewardPlayer
 * queues a completion notification before the base reward.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class FreeingCountRoger : Quest
    {
        public FreeingCountRoger(bool story) : base(story)
        {
            questDialogue.Add("*Hisssssss* Who disturb-- Ah, Count Roger's servant has found him at last. After fleeing that damned fortress of ventilation I sought a new fortress, one to protect me from those lowly, back-stabbing bats.");
            questDialogue.Add("Ay, I discovered this new fortress of stone, a place where no mere mortal could possibly tread! However, it seems those conspiring demons have followed me here as well.");
            questDialogue.Add("Servant! You have accepted an eternity of slavery beneath Count Roger. Yes-- it is your duty to see your master protected from these vile creatures. They deal in wicked, jealous ways. ");
            questDialogue.Add("Slaughtering 25 of those pathetic bats will surely ruin their morale and teach them to never again appear in the presence of the magnificent Count Roger! AHAHAHAHA!");
            questDialogue.Add("So, feeble mortal-- Will you continue serving Count Roger, or will you force Count Roger to bestow upon you a fate worse than death?");
            questDialogue.Add("Why does the air still tremble with the hatred and jealousy of those weak, inferior conspirators? Are you not pledged to protect Count Roger?");
            completedDialogue.Add("Count Roger is pleased with your loyalty, mortal. He can now flee this vile temple and seek shelter elsewhere. Prepare for a handsome reward courtesy of...");
            completedDialogue.Add("Count Roger! AHAHAHAHA!");
            // Unlike the elf quest, this reward list includes an item, CrestOfCountRoger,
            // alongside karma and experience.
            rewardObjects.Add(new CrestOfCountRoger());
            rewardObjects.Add(new Karma(3));
            rewardObjects.Add(new Experience(5500));
            // These three adds must stay aligned by index, because UpdateQuest reads
            // enemiesKilledForQuest[0] against enemiesToKill[0]. The counter starts at 0 of 25.
            enemiesToKill.Add(25);
            enemiesKilledForQuest.Add(0);
            enemyNames.Add("Pharaoh Bat");
            questName = "Freeing Count Roger";
            npcName = "Count Roger";
            taskForQuestsPage = "Exterminate 25 Pharaoh Bats that are out to get Count Roger.";
            descriptionForJournal =
                "You found your eternal master tucked away inside of a dark, wet crevice in the walls of the Pyramid basement. " +
                "Once again he was terrified of the nearby bat population, convinced that they were out to get him and that they " +
                "would stop at nothing to do so. Despite the lack of any supporting evidence you slew dozens of the creatures, " +
                "hoping for another useful reward from the mighty Count Roger.";
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // The check uses >=, so a counter that overshoots, say 27 of 25, still completes.
            // Nothing in this method sets CompletedQuest back to false, so once it is set it stays
            // set.
            if (enemiesKilledForQuest[0] >= enemiesToKill[0])
            {
                CompletedQuest = true;

            }

        }

        public override void RewardPlayer()
        {
            // The notification is queued before base.RewardPlayer runs, and no kill counts or
            // items are removed afterwards, unlike the gathering quest.
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();

        }
    }
}
