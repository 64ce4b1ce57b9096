/*
 * Shows a short "QUEST UPDATED" banner with an icon and the quest's name, then fades it out and
 * marks itself finished. The constructor starts one of two countdowns, depending on whether the
 * quest is a story quest or a side quest. Update ticks that countdown down to zero, and Draw turns
 * the remaining ticks into opacity, so the icon and text vanish together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// A notification upon the initial completion of a quest or upon updating it
    /// </summary>
    public class QuestUpdatedNotification : Notification
    {
        //Timer to hold for notification
        private int questUpdatedTimer;
        /// <summary>
        /// Exactly one timer is non-zero after construction; the other stays 0, so its branches in
        /// Update and Draw never run.
        /// </summary>
        private int sideQuestUpdatedTimer;
        private string questName;

        public QuestUpdatedNotification(bool story, string questName)
        {//If its a story, set timer at 160, otherwise set side quest at 160
            sideQuestUpdatedTimer = 0;
            questUpdatedTimer = 0;
            this.questName = questName;
            // 160 ticks sets how long the banner is shown.
            if (story) questUpdatedTimer = 160;
            else sideQuestUpdatedTimer = 160;

        }

        public override void Update()
        {//Decrease the appropriate notification timer, and finish it if its zero
            if (questUpdatedTimer > 0)
            {
                questUpdatedTimer--;
                // The > 0 guard stops the count at zero, so finished is set once and a timer never
                // goes negative.
                if (questUpdatedTimer == 0) finished = true;

            }
            if (sideQuestUpdatedTimer > 0)
            {
                sideQuestUpdatedTimer--;
                if (sideQuestUpdatedTimer == 0) finished = true;
            }

        }

        public override void Draw(SpriteBatch s)
        {//Draw the appropriate icon and text with timer for opacity
            // If both timers were running, the side-quest branch would win because it is checked
            // first.
            if (sideQuestUpdatedTimer > 0)
            {
                // The opacity is the remaining ticks / 60, so from 160 down to 60 the factor is
                // above 1. MonoGame clamps it, so it is fully opaque. At 30 ticks the icon is 0.5
                // and the text is 0.9 × 0.5 = 0.45.
                s.Draw(Game1.sideQuestIconHUD, new Vector2(42, 237), Color.White * ((float)sideQuestUpdatedTimer / 60));
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "QUEST UPDATED", 1, 90, 245, Color.Black * (0.9f * (float)sideQuestUpdatedTimer / 60), Color.White * (0.9f * (float)sideQuestUpdatedTimer / 60), 0.63f);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, questName, 1, 95, 270, Color.Black * (0.9f * (float)sideQuestUpdatedTimer / 60), Color.White * (0.9f * (float)sideQuestUpdatedTimer / 60), 0.78f);
            }
            else if (questUpdatedTimer > 0)
            {
                s.Draw(Game1.storyQuestIconHUD, new Vector2(42, 237), Color.White * ((float)questUpdatedTimer / 60));
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "QUEST UPDATED", 1, 90, 245, Color.Black * (0.9f * (float)questUpdatedTimer / 60), Color.White * (0.9f * (float)questUpdatedTimer / 60), 0.63f);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, questName, 1, 95, 270, Color.Black * (0.9f * (float)questUpdatedTimer / 60), Color.White * (0.9f * (float)questUpdatedTimer / 60), 0.78f);
            }
        }
    }
}
