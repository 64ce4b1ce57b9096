/*
 * Sets up Mikrov's gathering quest for 5 Ass Feathers and 25 Goblin Rubles, held in the parallel
 * lists itemNames and itemsToGather. On every update UpdateQuest recomputes completedQuest from
 * the player's inventory. Each item must reach its count in either enemy drops or story items.
 * RewardPlayer grants the base rewards, replaces Mikrov's dialogue, removes the gathered drops,
 * sets finishedHitTrollQuest and queues the notification last.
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
	public class BestHitTroll : Quest
	{
		public BestHitTroll (bool story) : base (story)
		{
			questDialogue.Add ("Mikrov's hill was seized by government for unpaid taxes! Mikrov HATE taxes! Mikrov hate government! Mikrov libertarian! Believes taxes should be abolished and public services be privatized!");
			questDialogue.Add ("IRS will pay for seizing Mikrov's hill. Mikrov summon best Hit Troll in town to kill IRS agent. Mikrov need you to collect Ass Feathers and Rubles to summon Hit Troll.");
			questDialogue.Add ("Mikrov can only summon Hit Troll with Ass Feathers and Rubles!");
			questDialogue.Add ("Hit Troll only enticed out of retirement with pile of Ass Feathers and Rubles.");

			completedDialogue.Add ("Watch - Mikrov summon talented Hit Troll to take care of IRS!");
			completedDialogue.Add ("Hit Troll finds no joy in his job, but pile of Ass Feathers and Rubles cannot be ignored.");

			rewardObjects.Add (new Textbook (true));
			rewardObjects.Add (new Experience (50000));

			npcName = "Mikrov";

			// The two lists are paired by index, so each name and its count must be added in the
			// same order: index 0 pairs Ass Feathers with 5, index 1 pairs Goblin Rubles with 25.
			itemNames.Add ("Ass Feathers");
			itemsToGather.Add (5);
			itemNames.Add ("Goblin Rubles");
			itemsToGather.Add (25);

			questName = "Best Hit Troll";
			taskForQuestsPage = "Collect materials needed for Mikrov to summon a Hit Troll.";
			descriptionForJournal = "Mikrov, whose home you repossessed on behalf of the blind IRS agent, was pissed. He asked you to being him some enchanted items so that he could summon an assassin and get revenge.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();
			//items - check if they have enough
			List<bool> enough = new List<bool> ();

			for (int i = 0; i < itemNames.Count; i++) {
				// The two stores are tested separately and never summed. For example, 3 feathers
				// in EnemyDrops and 2 in StoryItems gives false against the 5 needed. ContainsKey
				// guards each indexer from a missing key.
				if ((Game1.g.Player.EnemyDrops.ContainsKey (itemNames [i]) && Game1.g.Player.EnemyDrops [itemNames [i]] >= itemsToGather [i])
				    || (Game1.g.Player.StoryItems.ContainsKey (itemNames [i]) && Game1.g.Player.StoryItems [itemNames [i]] >= itemsToGather [i])) {
					enough.Add (true);
				} else {
					enough.Add (false);
				}
			}

			// The first false entry sets completedQuest false and stops the loop. It becomes true
			// only on reaching the last entry with all of them true. If the list is empty the loop
			// never runs and completedQuest keeps its previous value.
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

			Game1.g.SideQuestManager.nPCs ["Mikrov"].ClearDialogue ();
			Game1.g.SideQuestManager.nPCs ["Mikrov"].Dialogue.Add ("Now you leave. Hit Troll take care of rest. Soon Mikrov's hill will be back where it belong.");

			// These amounts repeat the 5 and 25 given in the constructor, so changing a required
			// count means changing it here too.
			Game1.g.Player.RemoveDrops ("Ass Feathers", 5);
			Game1.g.Player.RemoveDrops ("Goblin Rubles", 25);
			Game1.g.ChapterFour.ChapterBooleans ["finishedHitTrollQuest"] = true;

			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));
		}
	}
}
