/*
 * Counts photographs handed to the princess and grants rewards at nine. CanPlayCutscene sets a
 * flag that DrawBubble reads and then clears, so the bubble appears only on frames where the check
 * succeeded beforehand.
 */
namespace CynoNix
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class PhotoManager
    {
        /// <summary>
        /// Starts at zero and is raised here only by TakePhoto.
        /// </summary>
        public int photosTurnedIn;
        private Game1 game;
        private Player player;
        private bool drawBubble;

        public PhotoManager(Game1 g)
        {
            this.game = g;
        }

        public bool CanPlayCutscene()
        {
            if (this.game.Player.StoryItems.ContainsKey("Photograph") && this.game.CurrentChapter.NPCs["The Princess"].MapName == "Princess' Room")
            {
                this.drawBubble = true;
                return true;
            }
            return false;
        }

        public void TakePhoto()
        {
            this.game.Player.RemoveStoryItem("Photograph", 1);
            this.photosTurnedIn++;
            // The ninth handover raises the count from 8 to 9 and enters this block.
            if (this.photosTurnedIn >= 9)
            {
                this.game.ChapterThree.ChapterBooleans["gatheredAllPrincessPhotos"] = true;
                Chapter.effectsManager.notificationQueue.Enqueue(new LearnedSkillNotification(false, "Love at First Sight"));
                this.game.Player.LearnedSkills.Add(SkillManager.AllSkills["Love at First Sight"]);
                this.game.CheckAchievementUnlock(AchievementManager.Achievement.Locked_And_Loaded);
                this.game.CheckAchievementUnlock(AchievementManager.Achievement.Growing_Pains);
            }
        }

        public void DrawBubble(SpriteBatch s, Rectangle rec)
        {
            if (this.drawBubble)
            {
                // Draws the 518 by 388 region at x 518 of the princess sprite sheet, scaled into
                // rec.
                s.Draw(this.game.NPCSprites["The Princess"], rec, new Rectangle?(new Rectangle(518, 0, 518, 388)), Color.White);
            }
            // Cleared on every call, so the bubble needs a fresh successful check each frame.
            this.drawBubble = false;
        }
    }
}
