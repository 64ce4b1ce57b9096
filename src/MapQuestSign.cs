/*
 * A quest posted on a sign in a map: a short task text, optional kill tasks the map counts and a
 * list of rewards. Reading the sign (interact while touching it) puts the task on the quest HUD;
 * once the map marks it complete, reading it again pays the rewards once. The map calls Update and
 * Draw; completion and rewards are saved by MapManager under uniqueID.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MapQuestSign
    {
        public string uniqueID;
        public List<MapQuestTask> mapQuestTasks;
        public bool hiddenSign;

        Rectangle rec;
        Player player;
        string questString;
        List<object> rewards;
        bool completedQuest;
        bool givenRewards;
        bool showOnHUD;
        Texture2D texture;
        Rectangle frec;

        public bool CompletedQuest { get { return completedQuest; } set { completedQuest = value; } }
        public bool GivenRewards { get { return givenRewards; } set { givenRewards = value; } }
        public bool ShowOnHUD { get { return showOnHUD; } set { showOnHUD = value; } }
        public string QuestString { get { return questString; } }

        public MapQuestSign(int x, int y, string questString, List<MapQuestTask> tasks, Player player, List<object> rewards, bool hidden = false)
        {
            texture = Game1.g.Content.Load<Texture2D>("InteractiveObjects\\MapQuestSign");
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            this.questString = questString;
            mapQuestTasks = tasks;
            this.player = player;
            this.rewards = rewards;
            hiddenSign = hidden;
        }

        bool NearPlayer()
        {
            return !hiddenSign && player.VitalRec.Intersects(rec);
        }

        public void Update()
        {
            if (!NearPlayer() || !HelperMethods.InteractPressed() || givenRewards)
                return;

            if (completedQuest)
            {
                foreach (object reward in rewards)
                    Quest.GiveReward(reward);
                givenRewards = true;
                showOnHUD = false;
                Sound.PlayGlobalSoundEvent("ui_general_text_advance");
                Chapter.effectsManager.AddActionText("Map quest complete: " + questString, 180);
            }
            else
            {
                showOnHUD = true;
                Chapter.effectsManager.AddActionText(questString, 180);
            }
        }

        public void Draw(SpriteBatch s)
        {
            if (hiddenSign)
                return;
            s.Draw(texture, rec, givenRewards ? Color.Gray : Color.White);

            frec = new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y - 70, 43, 65);
            if (NearPlayer() && !givenRewards)
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                    Chapter.effectsManager.AddFButton(frec);
            }
            else if (Chapter.effectsManager.fButtonRecs.Contains(frec))
            {
                Chapter.effectsManager.fButtonRecs.Remove(frec);
            }
        }
    }
}
