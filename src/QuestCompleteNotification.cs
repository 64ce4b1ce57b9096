/*
 * Shows a "QUEST COMPLETE" banner with the story or side quest icon and the quest's name, then
 * fades it out over its last 60 ticks and marks itself finished.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class QuestCompleteNotification : Notification
    {
        int timer = 200;
        string questName;
        bool story;

        public QuestCompleteNotification(Quest quest)
        {
            questName = quest.QuestName;
            story = quest.StoryQuest;
        }

        public override void Update()
        {
            if (timer > 0)
            {
                timer--;
                if (timer == 0)
                    finished = true;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (timer == 199)
                Sound.PlayGlobalSoundEvent("popup_enter");
            float alpha = timer / 60f;
            s.Draw(story ? Game1.storyQuestCompletedIconHUD : Game1.sideQuestCompletedIconHUD, new Vector2(42, 237), Color.White * alpha);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "QUEST COMPLETE", 1, 90, 245, Color.Black * (0.9f * alpha), Color.White * (0.9f * alpha), 0.63f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, questName, 1, 95, 270, Color.Black * (0.9f * alpha), Color.White * (0.9f * alpha), 0.78f);
        }
    }
}
