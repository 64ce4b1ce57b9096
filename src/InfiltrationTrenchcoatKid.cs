/*
 * Tracks a multi-stage infiltration quest whose current stage is read from chapter-three story
 * flags set elsewhere. UpdateQuest tests the flags from the latest stage back to the earliest, so
 * the furthest stage reached decides which conditions the journal shows and whether the quest
 * counts as completed. Each stage clears and rebuilds the conditions. The quest cannot be quit.
 * RewardPlayer removes the business-plans story item and gives Alan a single new line.
 */
namespace CynoNix
{
    public class InfiltrationTrenchcoatKid : Quest
    {
        public InfiltrationTrenchcoatKid(bool story) : base(story)
        {
            this.questDialogue.Add("We gotta highly delicate, top secret assignment for you. The Trenchcoats have called for an emergency meeting and we need a mole in there to find their secrets.");
            this.questDialogue.Add("根 据 我 们 得 到 的 情 报 ， 他 们 的 会 社 在 {map}学 校 通 风 管 {normal}里 头 ， 而 你 的 任 务 就 是 查 明 具 体 的 位 置 。 ");
            this.questDialogue.Add("Time is of the essence! Fly, mole! Fly!");
            this.questDialogue.Add("找 到 风 衣 小 子 的 会 议 室 在 某 处 的 {map}通 风 管 {normal}内 。 ");
            this.completedDialogue.Add("Well howdy do");
            this.rewardObjects.Add(new QuestSkillReward("Reckless Abandon", false));
            this.rewardObjects.Add(new Experience(19500));
            this.rewardObjects.Add(new Karma(6));
            this.npcName = "Alan";
            // Shown until one of the stage flags is set; no branch in UpdateQuest matches before
            // then, so this text stays.
            this.specialConditions.Add("Infiltrate the Trenchcoat meeting", false);
            this.questName = "Infiltration - The Trenchcoat Kid";
            this.taskForQuestsPage = "Infiltrate the Trenchcoat Kid meeting and discover their secrets.";
            this.descriptionForJournal = "There are few problems that can't be solved with a little corporate espionage. Knowing this, Paul and Alan lent you a very convincing Trenchcoat outfit for the purpose of planting you in one of their top secret meetings to steal Trenchcoat secrets. What you learned is that the Trenchcoats work in a much healthier environment than you do.";
            this.canQuitQuest = false;
        }

        public override void UpdateQuest()
        {
            base.UpdateQuest();
            // Final stage: completion follows the "finishedTrenchcoatMeetingQuest" flag and is
            // reset to false while that flag is unset. This reset undoes any completion carried
            // over from an earlier stage.
            if (Game1.g.ChapterThree.ChapterBooleans["movedToSideVents"])
            {
                this.specialConditions.Clear();
                if (Game1.g.ChapterThree.ChapterBooleans["finishedTrenchcoatMeetingQuest"])
                {
                    this.completedQuest = true;
                    this.specialConditions.Add("Discover Trenchcoat Kid's secret", true);
                }
                else
                {
                    this.completedQuest = false;
                    this.specialConditions.Add("Discover Trenchcoat Kid's secret", false);
                }
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["givenEquipment"])
            {
                // Disguise stage: both conditions are recomputed from the equipped hoodie and hat
                // on every update, so taking off either piece unticks it and clears completion.
                this.specialConditions.Clear();
                this.specialConditions.Add("Equip the Trenchcoat disguise", false);
                this.specialConditions.Add("Equip the Trenchcoat hood", false);
                if (Game1.g.Player.EquippedHoodie is Trenchcoat)
                {
                    this.specialConditions["Equip the Trenchcoat disguise"] = true;
                }
                else
                {
                    this.specialConditions["Equip the Trenchcoat disguise"] = false;
                }
                if (Game1.g.Player.EquippedHat is TrenchcoatHood)
                {
                    this.specialConditions["Equip the Trenchcoat hood"] = true;
                }
                else
                {
                    this.specialConditions["Equip the Trenchcoat hood"] = false;
                }
                // Complete only while both pieces are worn. Example: a Trenchcoat hoodie with some
                // other hat gives true and false, so completedQuest is false.
                if (specialConditions["Equip the Trenchcoat disguise"] && specialConditions["Equip the Trenchcoat hood"])
                {
                    this.completedQuest = true;
                }
                else
                {
                    this.completedQuest = false;
                }
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["playedGivenStorageComboScene"])
            {
                // Package stage: both conditions tick together once "The Package" is among the
                // story items. This branch only ever sets completion to true, never back to false.
                this.specialConditions.Clear();
                if (Game1.g.Player.StoryItems.ContainsKey("The Package"))
                {
                    this.specialConditions.Add("Find the Textbook Emporium Storage", true);
                    this.specialConditions.Add("Retrieve The Package", true);
                    this.completedQuest = true;
                }
                else
                {
                    this.specialConditions.Add("Find the Textbook Emporium Storage", false);
                    this.specialConditions.Add("Retrieve The Package", false);
                }
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["turnedAwayByDoorman"])
            {
                // Earliest tracked stage: after the doorman turns the player away, the only
                // condition is to return to Paul and Alan, and completion is left unchanged.
                this.specialConditions.Clear();
                this.specialConditions.Add("Return to Paul and Alan", false);
            }
        }

        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            // Takes one "Top Secret Business Plans" story item; this class never adds that item
            // itself.
            Game1.g.Player.RemoveStoryItem("Top Secret Business Plans", 1);
            Game1.g.SideQuestManager.nPCs["Alan"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Alan"].Dialogue.Add("You really screwed us this time, Junior Baby Intern. We needed those trenchcoat secrets.");
        }
    }
}
