/*
 * Sets up Brova's gathering quest for one Casserole and 15 Rat Poison. On each update it
 * recomputes completion with a per-item test that accepts either enemy drops or story items.
 * RewardPlayer grants 35500 experience, removes the gathered items, sets finishedCasseroleQuest
 * and queues the completion notification.
 */
using System.Collections.Generic;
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
	public class BrovasRebuttal : Quest
	{
		public BrovasRebuttal (bool story) : base (story)
		{
			questDialogue.Add ("Silent Steve! That scumbag hill goblin put a bounty on our heads! Thank God this one smelled like a beached whale exploded in a sweaty trash factory, I woulda been dead otherwise. I was afraid he had already gotten to you.");
			questDialogue.Add ("Gotta tell ya Steve, you never really get used to the assassins, man. Think about how many low lifes are probably out there right now waiting to get their chance at us.");
			questDialogue.Add ("It's time to kick it up a notch - we're moving this hill case up to Threat Level: Capone. I'm gonna need you to fetch me a tasty Casserole and as much Rat Poison as you can find.");
			questDialogue.Add ("We'll teach that shithead to mess with the IRS!");
			questDialogue.Add ("Hurry up, Steve! There are IRS lives on the line!");

			completedDialogue.Add ("Good work, agent. My old man taught me this one. The classic poisoned casserole trick.");

			rewardObjects.Add (new Experience (35500));

			// Names are added before counts here, but pairing is by index: Casserole goes with 1
			// and Rat Poison with 15. Reordering either list breaks the pairing.
			itemNames.Add ("Casserole");
			itemNames.Add ("Rat Poison");
			itemsToGather.Add (1);
			itemsToGather.Add (15);

			questName = "Brova's Rebuttal";

			npcName = "Agent Brova";
			taskForQuestsPage = "Help Brova with his revenge against Mikrov.";
			descriptionForJournal = "The blind IRS agent who made you repossess the home of a dirty hill goblin, who you afterwards helped summon a skilled assassin for the purpose of killing the blind IRS agent, had just survived an attempt on his life at the hands of a skilled assassin. Vowing revenge on the only suspect he knew would organize such a thing, he asked you, his bro Silent Steve, to get him some poison so that he could murder the dirty hill goblin.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();
			//items - check if they have enough
			List<bool> enough = new List<bool> ();

			for (int i = 0; i < itemNames.Count; i++) {
				// For example, 15 Rat Poison among the enemy drops and one Casserole among the
				// story items each yield true. With 14 poison the first test fails, and it passes
				// only if StoryItems holds at least 15.
				if ((Game1.g.Player.EnemyDrops.ContainsKey (itemNames [i]) && Game1.g.Player.EnemyDrops [itemNames [i]] >= itemsToGather [i])
				    || (Game1.g.Player.StoryItems.ContainsKey (itemNames [i]) && Game1.g.Player.StoryItems [itemNames [i]] >= itemsToGather [i])) {
					enough.Add (true);
				} else {
					enough.Add (false);
				}
			}

			// A single short item keeps the quest incomplete. The quest is marked complete only
			// when the last entry is reached with every item satisfied.
			for (int i = 0; i < enough.Count; i++) {
				if (enough [i] == false) {
					completedQuest = false;
					break;
				} else if (i == enough.Count - 1) {
					completedQuest = true;
				}
			}
		}

		public override void RewardPlayer ()
		{
			base.RewardPlayer ();

			// Each item is removed from one specific store: Rat Poison through RemoveDrops and the
			// Casserole through RemoveStoryItem, using the same counts as the constructor.
			Game1.g.Player.RemoveDrops ("Rat Poison", 15);
			Game1.g.Player.RemoveStoryItem ("Casserole", 1);
			// The flag is set after the items are taken, and the notification is queued last.
			Game1.g.ChapterFour.ChapterBooleans ["finishedCasseroleQuest"] = true;

			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));
		}
	}
}
