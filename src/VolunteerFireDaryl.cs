/*
 * Tracks the fire quest by counting put-out fires on the castle map on every update. UpdateQuest
 * reads the FrankensteinFire list from the map manager's "Frankenstein's Castle" entry, counts the
 * finished fires against the size of the list, and rewrites the single progress objective. The
 * quest completes once every fire is finished. RewardPlayer sends the completion notice, runs the
 * base reward and unlocks the bride's bio.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class VolunteerFireDaryl : Quest
    {
        /// <summary>
        /// Both counts are recomputed from the map on each UpdateQuest, so they only hold the
        /// result of the last call.
        /// </summary>
        private int totalNumberOfFires;
        private int fireExtinguished;

        public VolunteerFireDaryl(bool story)
            : base(story)
        {
            this.questDialogue.Add("Heya hon, that's a nice build ya got there.");
            this.questDialogue.Add("I wouldn't be against showin' you a real good time if you'd do a favor for me...");
            this.questDialogue.Add("*COUGH* *hack*");
            this.questDialogue.Add("I may have started a few large fires 'round the castle tryin' to light my smokes. Igor hates when I smoke.");
            this.questDialogue.Add("Put out those fires, hon, and I'll give you somethin' REAL special. *wink* *HACK*");
            this.questDialogue.Add("I think I still smell a burnin' pile somewhere...");

            this.CompletedDialogue.Add("Ooh, thanks babe. Whatta a good lil man you are. I don't gots time to pay you back, unfortunately. Igor could be back any moment. *COUGH* *cough*");

            this.rewardObjects.Add(new Karma(10));

            this.specialConditions.Add("Fires extinguished: 0 / 0", false);

            this.npcName = "Bride of Frankenstein";
            this.questName = "Volunteer Fire Daryl";
            this.taskForQuestsPage = "Extinguish the fires around Frankenstein's Castle";
            this.descriptionForJournal = "A hastily sewn together prostitute offered you something suggestive if you put out all the fires ahe started around the castle.";

            this.canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();

            fireExtinguished = 0;
            // The map entry is cast to FrankensteinsCastle, so that key must hold that type or the
            // cast throws InvalidCastException.
            totalNumberOfFires = ((FrankensteinsCastle)Game1.mapManager.maps["Frankenstein's Castle"]).fires.Count;
            for(int i = 0; i < ((FrankensteinsCastle)Game1.mapManager.maps["Frankenstein's Castle"]).fires.Count; i++)
            {
                FrankensteinFire fire = ((FrankensteinsCastle)Game1.mapManager.maps["Frankenstein's Castle"]).fires[i];
                // Null entries are skipped but still count toward totalNumberOfFires, so a list
                // that contains a null never reaches equality.
                if (fire != null)
                    if (fire.Finished)
                        fireExtinguished++;
            }

            specialConditions.Clear();
            // For example, 3 finished of 5 gives "Fires extinguished: 3/5" as pending. With an
            // empty fires list, 0 equals 0 and the quest completes at once. completedQuest is only
            // ever set to true here, never back to false.
            if (fireExtinguished == totalNumberOfFires)
            {
                this.completedQuest = true;

                this.specialConditions.Add("Fires extinguished: " + fireExtinguished.ToString() + "/" + totalNumberOfFires.ToString(), true);
            }
            else
            {
                this.specialConditions.Add("Fires extinguished: " + fireExtinguished.ToString() + "/" + totalNumberOfFires.ToString(), false);
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            if (!Game1.g.Player.AllCharacterBios["Bride of Frankenstein"])
            {
                Game1.g.Player.UnlockCharacterBio("Bride of Frankenstein");
            }
        }
    }
}
