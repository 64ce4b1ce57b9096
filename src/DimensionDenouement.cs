/*
 * Sets up a side quest whose constructor fills the base Quest's dialogue, reward and condition
 * collections, and whose UpdateQuest derives completion from chapter-four story flags on each
 * update. When the current map is TowerOfHands and viewedGlitchedStatue is already set, it sets
 * finalRiftCompleted. That flag then ticks the single special condition and marks the quest
 * complete. RewardPlayer queues the completion notification, grants the base rewards and then
 * checks the achievement unlock.
 */
using System.Linq;
using System.Reflection.Emit;
using Steamworks;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace CynoNix 
{
	public class DimensionDenouement : Quest
	{
		/// <summary>
		/// The story argument goes straight to the base constructor, and every collection filled
		/// below belongs to Quest.
		/// </summary>
		public DimensionDenouement (bool story) : base (story)
		{
			questDialogue.Add ("我 明 白 了 ， 助 理 ！ 所 有 的 故 障 都 是 因 为 选 择 了 错 误 的 寄 主 。 主 要 寄 主 的 选 择 都 基 于 他 们 教 授 的 课 程 。 是 {italics}他 们 的 {normal}的 知 识 形 成 了 每 个 教 室 维 度 的 基 础 。 ");
			questDialogue.Add ("There's nothing wrong there. However! The secondary hosts - the students - act as additional catalysts to sustain these worlds. The problem is, some students have favorite subjects that are separate from the classroom they're helping sustain!");
			questDialogue.Add ("We've got kids in the Music room that don't know squat about music or art, so their knowledge and enthusiasm towards Science is filling the gap they're creating instead. Similar cases are happening in small doses in every classroom!");
			questDialogue.Add ("{italics}那 就 是 {normal}造 成 维 度 软 件 问 题 的 原 因 。 哟 ， 我 肯 定 会 认 为 是 我 几 周 前 洒 在 主 轴 机 器 上 的 咖 啡 。 ");
			questDialogue.Add ("Yep, at least that's solved. It's too bad I have no idea how to close this last one. That's up to you, assistant.");
			questDialogue.Add ("I've done the thinkin' and now you need to do the repairin'. In you go, and good luck!");
			questDialogue.Add ("It's possible the coffee just made things worse, now that I think about it. It's a good thing I crammed about forty napkins into all of the machine's openings or we might be in some serious shit right about now.");

			completedDialogue.Add ("Nicely done, assistant! You've truly been a miracle worker for myself and all of the other Portal Repair Specialists working around the Axis.");
			completedDialogue.Add ("Well, now that we've closed all of these rifts, on to world domination! I'm sure our overlord will be very happy with our progress in handling these glitches.");
			completedDialogue.Add ("See you in the new world, assistant!");

			rewardObjects.Add (new Textbook (true));
			rewardObjects.Add (new Karma (9));
			rewardObjects.Add (new Experience (53000));

			// This key, embedded newline included, must match the key written in UpdateQuest
			// character for character, or the condition shown here is never ticked.
			specialConditions.Add ("Close the final portal in The\nTower of Hands", false);

			npcName = "Portal Repair Specialist";
			questName = "Dimension Denouement";
			taskForQuestsPage = "Close the final portal in The Tower of Hands";
			descriptionForJournal = "You successfully closed the final dimensional rift inside the classrooms and secured your place among the elite in the new world order.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();

			// Completion is detected only while the player stands in TowerOfHands after the statue
			// flag has been set. Nothing in this class clears finalRiftCompleted again.
			if (Game1.g.CurrentChapter.CurrentMap is TowerOfHands
			    && Game1.g.ChapterFour.ChapterBooleans ["viewedGlitchedStatue"])
				Game1.g.ChapterFour.ChapterBooleans ["finalRiftCompleted"] = true;

			// This is tested apart from the map check above, so the quest still completes on any
			// map once the flag is set, for example after the player has left the tower.
			if (Game1.g.ChapterFour.ChapterBooleans ["finalRiftCompleted"]) {
				specialConditions ["Close the final portal in The\nTower of Hands"] = true;
				completedQuest = true;
			}
		}

		public override void RewardPlayer ()
		{
			// The notification is queued before the base rewards run, and the achievement check
			// comes only after they are granted.
			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));
			base.RewardPlayer ();

			Game1.g.CheckAchievementUnlock(AchievementManager.Achievement.The_Orange_Pantsed_Helper);
		}
	}
}
