/*
 * Sets up Brova's delivery quest, with one special condition and rewards of 1 karma and 5000
 * experience. Its UpdateQuest only hands the Poisoned Casserole story item to the player once,
 * guarded by the givenPoisonCasserole chapter flag. Nothing in this class sets completedQuest or
 * ticks the delivery condition. RewardPlayer adds just the notification to the base rewards.
 */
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
	public class BrovasRebuttalPart2 : Quest
	{
		public BrovasRebuttalPart2 (bool story) : base (story)
		{
			questDialogue.Add ("Alright Steve, check this sucker out. A perfectly poisoned casserole. There's no way to tell by looking at it, but a teaspoon of this would knock an Australian Sand Rhino dead in two seconds flat.");
			questDialogue.Add ("{italics}这 个 {normal}将 教 会 那 个 丘 陵 哥 布 林 不 要 惹 他 妈 的 国 税 局 ！ 他 不 必 为 此 送 命 ， 哑 巴 史 蒂 夫 。 我 们 可 以 在 收 回 他 的 丘 陵 之 后 将 这 锅 菜 留 在 这 里 。 ");
			questDialogue.Add ("但 是 你 却 派 杀 手 追 杀 布 拉 瓦 ， 国 税 局 的 高 级 税 务 稽 查 员 ？ 就 为 了 这 个 ， 你 将 付 出 巨 大 的 代 价 。 唯 一 的 安 慰 就 是 {italics}这 个 {normal}价 格 … … 是 免 税 的 。 ");
			questDialogue.Add ("Go deliver it and tell him it's an \"apology casserole\". Stupid-ass hill goblins won't be able to tell the difference.");

			completedDialogue.Add ("Deliver the casserole, Steve. It ain't gonna taste good cold.");

			rewardObjects.Add (new Karma (1));
			rewardObjects.Add (new Experience (5000));

			// The condition starts false, and no code in this class changes it.
			specialConditions.Add ("Deliver the casserole to Mikrov", false);

			questName = "Brova's Rebuttal: Part II ";

			npcName = "Agent Brova";
			taskForQuestsPage = "Deliver the poisoned casserole to Mikrov.";
			descriptionForJournal = "The blind IRS agent who made you repossess the home of a dirty hill goblin, who you afterwards helped summon a skilled assassin for the purpose of killing the blind IRS agent, who ulimately survived the attempt on his life at the hands of the skilled assassin, had baked a poison casserole meant to kill the dirty hill goblin. He needed you, his bro Silent Steve, to deliver it for him, lest some aliens escape Earth without paying their taxes.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();

			// The flag is set together with the grant, so later updates skip this block and the
			// player receives exactly one casserole.
			if (!Game1.g.ChapterFour.ChapterBooleans ["givenPoisonCasserole"]) {
				Game1.g.ChapterFour.ChapterBooleans ["givenPoisonCasserole"] = true;
				Game1.g.Player.AddStoryItem ("Poisoned Casserole", "a poisoned casserole", 1);
			}
				
		}

		public override void RewardPlayer ()
		{
			// The notification is queued before the base rewards. This override sets no flags and
			// changes no NPC dialogue.
			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));
			base.RewardPlayer ();	
		}
	}
}
