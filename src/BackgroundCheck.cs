/*
 * Sets up Mikrov's background-check quest, whose UpdateQuest does three jobs on every update. It
 * grants Agent Brova's Fingerprint once. Before the info is read, it may cut an ongoing talk with
 * I-73 JR short and start gettingBovaInfoScene. Once bovaInfoRead is set, it rebuilds the
 * special-condition list and completion from whether Mikrov has left the hill and whether the
 * current map is CrashSite. RewardPlayer queues the notification, grants the rewards, sets
 * finishedBackgroundCheckQuest, resets Mikrov's dialogue and unlocks Brova's bio.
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
	public class BackgroundCheck : Quest
	{
		public BackgroundCheck (bool story) : base (story)
		{
			questDialogue.Add ("What this? Casserole?");
			questDialogue.Add ("Mikrov know this poison casserole.");
			questDialogue.Add ("You think Mikrov never deal with IRS before? Mikrov know every trick in book.");
			questDialogue.Add ("Time for Mikrov to get personal. Here, skinny human need to take stupid agent fingerprint to computer and run background check, now. Mikrov have side job as junior CSI investigator.");
			questDialogue.Add ("Mikrov stay here and make sure no more hill gets stolen.");

			completedDialogue.Add ("Mikrov marry agent, then divorce and take dumb man to the cleaners. Get hill back and much more.");

			rewardObjects.Add (new TimeKnightsHourglass ());
			rewardObjects.Add (new Experience (15000));
			rewardObjects.Add (new Karma (10));

			npcName = "Mikrov";

			specialConditions.Add ("Run a background check on Agent Brova\nusing the Friendly Terminal", false);

			questName = "Background Check";

			taskForQuestsPage = "Run a background check on Agent Brova for Mikrov.";
			descriptionForJournal = "Mikrov saw the poison casserole coming a mile away and used the glass dish to swipe the blind IRS agent's fingerprint. He needed you, his bro Skinny Human, to run a background check for him.";
		}

		public override void UpdateQuest ()
		{
			base.UpdateQuest ();

			// In every branch the condition list is cleared before it is refilled, so rows never
			// pile up across updates. If mikrovLeftHill is still false, reading the info is enough
			// and the quest completes with a single ticked row.
			if (Game1.g.ChapterFour.ChapterBooleans ["bovaInfoRead"]) {
				if (!Game1.g.ChapterFour.ChapterBooleans ["mikrovLeftHill"]) {
					CompletedQuest = true;
					specialConditions.Clear ();
					specialConditions.Add ("Run a background check on Agent Brova\nusing the Friendly Terminal", true);
				} else if (Game1.g.CurrentChapter.CurrentMap is CrashSite) {
					CompletedQuest = true;
					specialConditions.Clear ();
					specialConditions.Add ("Run a background check on Agent Brova\nusing the Friendly Terminal", true);
					specialConditions.Add ("", true);
					specialConditions.Add ("Return to Agent Brova", true);
				} else {
					// Here completion is set back to false on any other map, so the quest can
					// switch between complete and incomplete as the player moves between maps.
					CompletedQuest = false;
					specialConditions.Clear ();
					specialConditions.Add ("Run a background check on Agent Brova\nusing the Friendly Terminal", true);
					specialConditions.Add ("", true);
					specialConditions.Add ("Return to Agent Brova", false);
				}
			} else if (!Game1.g.ChapterFour.ChapterBooleans ["bovaInfoAvailable"]
			           && Game1.g.SideQuestManager.nPCs ["I-73 JR"].Talking) {
				if (Game1.g.SideQuestManager.nPCs ["Dr. Watson"].MapName != "Center of the Universe"
				    || Game1.g.ChapterThree.ChapterBooleans ["karinInfoAvailable"]) {
					
					Game1.g.ChapterFour.ChapterBooleans ["bovaInfoAvailable"] = true;
					// The talking state is ended on both the chapter and the NPC, and both
					// F-button lists are cleared, before the state switches to Cutscene. This way
					// no conversation or prompt stays active during the scene.
					Game1.g.CurrentChapter.TalkingToNPC = false;
					Game1.g.SideQuestManager.nPCs ["I-73 JR"].Talking = false;
					Chapter.effectsManager.foregroundFButtonRecs.Clear ();
					Chapter.effectsManager.fButtonRecs.Clear ();
					Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
					Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.gettingBovaInfoScene;
				}
			}

			// This sits outside the branches above, so the fingerprint is granted on the first
			// update no matter which branch ran, and never again once the flag is set.
			if (!Game1.g.ChapterFour.ChapterBooleans ["givenFingerprint"]) {
				Game1.g.ChapterFour.ChapterBooleans ["givenFingerprint"] = true;
				Game1.g.Player.AddStoryItem ("Agent Brova's Fingerprint", "a fingerprint", 1);
			}

		}

		public override void RewardPlayer ()
		{
			Chapter.effectsManager.NotificationQueue.Enqueue (new QuestCompleteNotification (this));

			base.RewardPlayer ();
			Game1.g.ChapterFour.ChapterBooleans ["finishedBackgroundCheckQuest"] = true;

			Game1.g.SideQuestManager.nPCs ["Mikrov"].ClearDialogue ();
			// This repeats the completed-dialogue line, so after the reward Mikrov says only this.
			Game1.g.SideQuestManager.nPCs ["Mikrov"].Dialogue.Add ("Mikrov marry agent, then divorce and take dumb man to the cleaners. Get hill back and much more.");

			// The bio is unlocked by the same name string used for Brova elsewhere in these
			// quests.
			Game1.g.Player.UnlockCharacterBio ("Agent Brova");
		}
	}
}
