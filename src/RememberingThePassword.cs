/*
 * Runs the password side quest handed out by the specialist within the Watson chain: kill Death
 * Drives, bring them back and hear the password. enemyNames, enemiesToKill and
 * enemiesKilledForQuest are parallel lists, and all of them are read at index 0. UpdateQuest
 * completes on kills until AStudyInBluePart3 sets returnWithHarddrives; after that, completion
 * waits for rememberedPasswordTwoPlayed. KillFive and ReturnAndTalk rewrite the goal in between,
 * and RewardPlayer sets finishedPasswordQuest and unlocks the specialist's bio.
 */
namespace CynoNix
{
    public class RememberingThePassword : Quest
    {
        public RememberingThePassword(bool story)
            : base(story)
        {
            this.questDialogue.Add("Haha, yeah. Anyway, what you need to do is check out one of the nearby terminals. I tell ya what, it's got all sorts of information that I don't have.");
            this.questDialogue.Add("It's a friendly little thing, too, so no need to be shy. Course, you're gonna need security clearance to access any info about the Honor Students. I have the password of course, but damn if I didn't forget it.");
            this.questDialogue.Add("Luckily I never keep a password without writing it down and taping it to something. I think I taped it to the back of one of the old hard drives lying around here. Now that ain't such a bad space to hide a password, but Karin went and used those hard drives to make her killer death machines.");
            this.questDialogue.Add("Howdy did she make a lot of those killer death machines. I watched the entire process, heheheh. Real interesting stuff, I'm considerin' making a few of my own. Anyway, you go collect some of those drives and I bet you'll find the password. Just bring 'em on back to me.");
            this.questDialogue.Add("You find that password yet? This whole situation reminds me of a time...");
           
            this.CompletedDialogue.Add("I got it this time. The password is \"Hotdog Spaghetti Woes\"");
            this.CompletedDialogue.Add("It's voice activated so you gotta say it just right. Remember that.");

            this.rewardObjects.Add(new SummoningToken(0, 0, SummoningToken.TokenType.Antivirus));

            this.enemyNames.Add("Death Drive");
            this.enemiesToKill.Add(10);
            this.enemiesKilledForQuest.Add(0);

            // npcName matches the nPCs key that AStudyInBluePart3 indexes, while npcDisplayName
            // holds the shorter name.
            this.npcName = "Mustachioed Portal Repair Specialist";
            this.npcDisplayName = "Portal Repair Specialist";
            this.questName = "Remembering the Password";
            this.taskForQuestsPage = "Exterminate 10 Death Drives and bring their hard drives back to the Portal Repair Specialist";
            this.descriptionForJournal = "You collected hard drives for a talkative Portal Repair Specialist in return for some really great stories.";

            this.canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // Once the drives are returned, the kill lists are no longer read. The quest completes
            // only after the second password scene has played, and the talk step is then shown as
            // done.
            if (Game1.g.ChapterThree.ChapterBooleans["returnWithHarddrives"])
            {
                if (Game1.g.ChapterThree.ChapterBooleans["rememberedPasswordTwoPlayed"])
                {
                    this.completedQuest = true;
                    specialConditions.Clear();
                    specialConditions.Add("Talk to the Portal Repair Specialist", true);
                }
            }
            else if (this.enemiesKilledForQuest[0] >= this.enemiesToKill[0])
            {
                // Before the drives are returned, completion needs the kill count at or above the
                // goal, for example 10 of 10. This reads index 0, so it depends on the kill lists
                // still holding an entry.
                CompletedQuest = true;
            }
        }

        /// <summary>
        /// Reopens the quest with a fresh goal of 5 kills counted from 0. enemyNames is kept, so
        /// the target stays Death Drive. For example, a quest at 10/10 and complete is left at 0/5
        /// and incomplete.
        /// </summary>
        public void KillFive()
        {
            this.completedQuest = false;
            
            this.enemiesToKill.Clear();
            this.enemiesKilledForQuest.Clear();
            this.enemiesToKill.Add(5);
            this.enemiesKilledForQuest.Add(0);
        }

        /// <summary>
        /// Removes every kill goal and target name and leaves a single pending talk objective.
        /// After this, the kill-count branch of UpdateQuest must not run, because it indexes the
        /// now-empty lists.
        /// </summary>
        public void ReturnAndTalk()
        {
            this.enemiesToKill.Clear();
            this.enemiesKilledForQuest.Clear();
            this.enemyNames.Clear();
            specialConditions.Clear();
            specialConditions.Add("Talk to the Portal Repair Specialist", false);
        }

        /// <summary>
        /// Unlike the other quests here, base.RewardPlayer runs before the completion notice is
        /// queued. The bio is unlocked only when AllCharacterBios shows it as still locked.
        /// </summary>
        public override void RewardPlayer()
        {
            base.RewardPlayer();
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            Game1.g.ChapterThree.ChapterBooleans["finishedPasswordQuest"] = true;
            if (!Game1.g.Player.AllCharacterBios["Mustachioed Portal Repair Specialist"])
            {
                Game1.g.Player.UnlockCharacterBio("Mustachioed Portal Repair Specialist");
            }
        }
    }
}
