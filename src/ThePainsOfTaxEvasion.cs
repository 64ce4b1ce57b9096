/*
 * Sets up Agent Brova's side quest, with rewards of a textbook, 7 karma and 250 money and one
 * special condition. On each update it hands over the Notice of Repossession story item exactly
 * once, guarded by the givenHillNotice flag. It completes as soon as the hillTaken chapter flag
 * reads true. RewardPlayer queues the notification, grants the base rewards, sets
 * finishedTaxEvasion and replaces Brova's dialogue with a single thank-you line.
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
	public class ThePainsOfTaxEvasion : Quest
	{
		public ThePainsOfTaxEvasion (bool story) : base (story)
		{
			questDialogue.Add ("Halt! Who goes there?");
			questDialogue.Add ("回 来 ！ 我 能 听 到 你 ！ 我 是 国 税 局 的 人 ， 我 现 在 {italics}填 弹 锁 定 你 了 {normal}， 混 蛋 — — 别 想 跟 我 耍 花 样 ！ ");
			questDialogue.Add ("I'm only here in case some aliens pop out of this ship and owe some taxes.");
			questDialogue.Add ("Wait, is that you, Silent Steve? Breathe loudly if it's you...");
			questDialogue.Add ("... ... ...");
			questDialogue.Add ("Ha, it is you! I was afraid I'd have to shoot again.");
			questDialogue.Add ("Hey bro, I don't need any backup on this ship, but if you wanna do me a solid there's reports of some scumbag hill troll with overwhelming back taxes nearby.");
			questDialogue.Add ("If you're not too busy, would you go seize its hill for me? You know how the boss gets. I gotta couple side rifles back in the Cruiser if you need 'em.");
			questDialogue.Add ("That hill's gotta be repossessed, Steve. There are consequences for not paying your taxes.");

			completedDialogue.Add ("Thanks Steve, I owe you one. I hate dealing with trolls.");

			rewardObjects.Add (new Textbook (false));
			rewardObjects.Add (new Karma (7));
			rewardObjects.Add(new Money(250f));

			questName = "The Pains of Tax Evasion";

			specialConditions.Add ("Seize Mikrov's Hill", false);

			npcName = "Agent Brova";
			taskForQuestsPage = "Seize Mikrov's hill for unpaid taxes.";
			descriptionForJournal = "You encountered a blind IRS agent with a gun who thought you were his friend, Silent Steve. Since he was busy making sure dead aliens weren't not paying their taxes, he asked you to do him a solid and repossess a dirty hill goblin's home. You're the man, Silent Steve.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();

			// The guard flag lives in the chapter's dictionary, not in the quest. It is set in the
			// same step as the grant, so the item is added only on the first update that finds the
			// flag false.
			if (!Game1.g.ChapterFour.ChapterBooleans ["givenHillNotice"]) {
				Game1.g.ChapterFour.ChapterBooleans ["givenHillNotice"] = true;
				Game1.g.Player.AddStoryItem ("Notice of Repossession", "a Notice of Repossession", 1);
			}

			// This class only reads hillTaken and never sets it. Once it is true, every later
			// update re-marks the quest complete and ticks the condition.
			if (Game1.g.ChapterFour.ChapterBooleans ["hillTaken"]) {
				completedQuest = true;
				specialConditions ["Seize Mikrov's Hill"] = true;
			}
		}

		public override void RewardPlayer ()
		{
			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));

			base.RewardPlayer ();
			Game1.g.ChapterFour.ChapterBooleans ["finishedTaxEvasion"] = true;

			// The NPC is looked up by the same name as npcName. Clearing the dialogue first leaves
			// the thank-you line as Brova's only dialogue after the reward.
			Game1.g.SideQuestManager.nPCs ["Agent Brova"].ClearDialogue ();
			Game1.g.SideQuestManager.nPCs ["Agent Brova"].Dialogue.Add ("Thanks for the assist, bro.");
		}
	}
}
