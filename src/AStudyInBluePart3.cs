/*
 * Runs the third Watson side quest as a chain of one-shot stages, each keyed on flags in
 * ChapterThree.ChapterBooleans. The constructor sets up Watson's dialogue, rewards and first
 * objective. UpdateQuest is called again and again: it grants the keycard once, then moves through
 * spawning the specialist, starting the password quest, returning with the drives, two
 * password-recall scenes and the terminal visit. Each stage sets the flag that guards it, switches
 * the chapter to Cutscene state, picks a SideQuestManager scene and rebuilds specialConditions. It
 * is tied to RememberingThePassword through SideQuestManager.rememberingThePassword, whose
 * completion opens the return stage, and RewardPlayer ends the chain by setting finishedWatson.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class AStudyInBluePart3 : Quest
    {
        public AStudyInBluePart3(bool story)
            : base(story)
        {
            questDialogue.Add("Ah, my dear friend! I have not detected hide nor hair of my beloved Sherlock in the time since we last parted in that ghastly pyramid.");
            questDialogue.Add("Returning home to my lonely, despondent flat filled me with endless dread, so I embarked on a quiet tour of the countryside to deduct in peace.");
            questDialogue.Add("My meditation led me to a small pub where I overheard some disgruntled citizens growling about their local scientist and his slipshod work of late. Pining for a good group growl, I joined them to learn more.");
            questDialogue.Add("It was there in the mob that a local slurred into his pint that it was as if their trusty scientist had been stolen and replaced with some floating blue imposter!");
            questDialogue.Add("I was agog! What were the chances my retreat would lead me straight to my next clue? I bought the mob another round and proceeded immediately here to find that dastardly woman.");
            questDialogue.Add("你 不 知 道 吗 ？ 当 我 踏 进 这 个 可 疑 的 城 堡 时 ， 我 朝 {italics}另 一 条 {normal}线 索 又 迈 进 了 一 步 ！ 一 块 薄 塑 料 ！ 我 的 直 觉 告 诉 我 ， 有 人 在 带 走 我 亲 爱 的 夏 洛 克 的 时 候 掉 落 了 这 个 东 西 。 ");
            questDialogue.Add("I'm grateful you're here to assist me once more. As keen as I am to get my Sherlock back, my legs are quite sore from the trip. I require a brief respite.");
            questDialogue.Add("I trust you still have our communication device? Good, good. Here, I also have this newfangled device that will allow me to see what you're seeing. Just wear it on your head and it'll be as if I'm there investigating with you.");
            questDialogue.Add("Take this suspicious plastic device and follow its trail. God speed!");
            questDialogue.Add("I'll begin searching the immediate area for more clues!");

            completedDialogue.Add("没 有 地 方 显 示 福 尔 摩 斯 先 生 的 所 在 地 。 虽 然 这 台 机 器 是 卡 琳 小 姐 的 见 证 人 ， 但 是 我 不 认 为 它 对 我 的 搜 寻 有 什 么 帮 助 。 如 果 这 是 我 做 的 最 后 一 件 事 情 ， 我 就 会 {italics}亲 自 {normal} 跟 踪 这 个 恶 魔 般 的 女 人 ！ ");
            completedDialogue.Add("...But first, a break. All this deducing wears me out.");

            rewardObjects.Add(new DuffleBag());
            rewardObjects.Add(new Experience(37500));
            rewardObjects.Add(new Karma(10));
            rewardObjects.Add(new Money(250f));

            // The quest starts with one pending objective. Each stage below clears
            // specialConditions and rebuilds the whole list rather than editing entries, so a key
            // only needs to match within one stage.
            specialConditions.Add("Investigate Frankenstein's Castle for Clues", false);

            npcName = "Dr. Watson";
            questName = "A Study in Blue: Part III";
            taskForQuestsPage = "Investigate Frankenstein's Castle for Clues";
            canQuitQuest = false;
            descriptionForJournal = String.Empty;
        }

        /// <summary>
        /// Every branch is guarded by a flag that the branch sets itself, so progress only moves
        /// forward and each cutscene starts at most once however often this runs.
        /// </summary>
        public override void UpdateQuest()
        {
            base.UpdateQuest();

            // This fires only on the first call. Setting startedWatson makes the keycard grant
            // one-time, so the player receives exactly one Lab Keycard.
            if (!Game1.g.ChapterThree.ChapterBooleans["startedWatson"])
            {
                Game1.g.ChapterThree.ChapterBooleans["startedWatson"] = true;
                Game1.g.Player.AddStoryItem("Lab Keycard", "the Lab Keycard", 1);
            }

            // Stage one waits until both spokeWithTA and foundKarinJournal are set and no NPC
            // conversation or in-game dialogue is open, so the cutscene never starts over an open
            // dialogue. The three stages form an if/else-if chain, so at most one of them fires
            // per call.
            if (!Game1.g.ChapterThree.ChapterBooleans["mustacheManSpawned"] && Game1.g.ChapterThree.ChapterBooleans["spokeWithTA"]
                    && Game1.g.ChapterThree.ChapterBooleans["foundKarinJournal"]
                    && !Game1.g.CurrentChapter.TalkingToNPC && Chapter.effectsManager.IsInGameDialogueEmpty())
            {
                // The flag is set first, which makes this stage one-shot; later calls go on to
                // stage two's checks.
                Game1.g.ChapterThree.ChapterBooleans["mustacheManSpawned"] = true;
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.watsonFoundFrankensteinClues;
                Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest(
                    "We must discover the origin of this Karin person and discover what she knows about my dear, missing Sherlock!");
                // The castle step is now shown as done and the science room step as pending.
                specialConditions.Clear();
                specialConditions.Add("Investigate Frankenstein's Castle for Clues", true);
                specialConditions.Add("Investigate the Science Room for Clues", false);
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["mustacheManSpawned"] && !Game1.g.ChapterThree.ChapterBooleans["startedPasswordQuest"]
                    && Game1.g.SideQuestManager.nPCs.ContainsKey("Mustachioed Portal Repair Specialist") && Game1.g.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].Talking
                    && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this)
            {
                // Stage two fires when the specialist is talking while Watson still holds this
                // quest. ContainsKey is checked before indexing, so before the specialist is in
                // nPCs the condition is simply false instead of throwing.
                Game1.g.ChapterThree.ChapterBooleans["startedPasswordQuest"] = true;
                Game1.g.CurrentChapter.TalkingToNPC = false;
                // Resetting Talking means stage three, which also needs the specialist to be
                // talking, can only fire on a new conversation, not on the one that started this
                // stage.
                Game1.g.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].Talking = false;
                Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest("What a mystery we have on our hands! A missing password!");
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.mustacheQuest;

                specialConditions.Clear();
                specialConditions.Add("Investigate the Science Room for Clues", true);
                specialConditions.Add("Complete \"Remembering the Password\"", false);

                // Enqueued, so this notice shows after anything already waiting in
                // NotificationQueue.
                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                // The mustache scene is given the same RememberingThePassword instance whose
                // CompletedQuest guards stage three, along with the specialist passed by ref.
                Game1.g.SideQuestManager.mustacheQuestScene.SetQuest(Game1.g.SideQuestManager.rememberingThePassword, ref Game1.g.SideQuestManager.mustachioedSpecialist);
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["startedPasswordQuest"] && !Game1.g.ChapterThree.ChapterBooleans["returnWithHarddrives"]
                    && Game1.g.SideQuestManager.nPCs.ContainsKey("Mustachioed Portal Repair Specialist") && Game1.g.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].Talking
                    && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this && Game1.g.SideQuestManager.rememberingThePassword.CompletedQuest)
            {
                // Stage three needs the password quest to be complete. Setting
                // returnWithHarddrives also switches RememberingThePassword.UpdateQuest away from
                // counting kills.
                Game1.g.ChapterThree.ChapterBooleans["returnWithHarddrives"] = true;
                Game1.g.CurrentChapter.TalkingToNPC = false;
                Game1.g.SideQuestManager.nPCs["Mustachioed Portal Repair Specialist"].Talking = false;
                Chapter.effectsManager.foregroundFButtonRecs.Clear();
                Chapter.effectsManager.fButtonRecs.Clear();
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                // This branch leaves specialConditions as they are; the blocks further down
                // rebuild them once watsonMovedToScience is set.
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.returnToMustacheWithDrives;

                Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
            }

            // This is a separate if, outside the chain. Once the drives have been returned, the
            // first recall scene plays the first time the current map is IntermediateScience and
            // the player's VitalRecX is below 7800. rememberedPasswordOnePlayed keeps it to one
            // play.
            if (Game1.g.ChapterThree.ChapterBooleans["returnWithHarddrives"]
                    && !Game1.g.ChapterThree.ChapterBooleans["rememberedPasswordOnePlayed"]
                    && Game1.g.CurrentChapter.CurrentMap is IntermediateScience
                    && Game1.g.Player.VitalRecX < 7800)
            {
                Game1.g.ChapterThree.ChapterBooleans["rememberedPasswordOnePlayed"] = true;
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.mustacheRememberedPassword1;
            }

            // The second recall scene follows the same pattern, guarded by forgotPasswordAgain
            // with a limit of 8150. rememberedPasswordTwoPlayed is also the flag that
            // RememberingThePassword waits for before it completes.
            if (Game1.g.ChapterThree.ChapterBooleans["forgotPasswordAgain"]
                && !Game1.g.ChapterThree.ChapterBooleans["rememberedPasswordTwoPlayed"]
                && Game1.g.CurrentChapter.CurrentMap is IntermediateScience
                && Game1.g.Player.VitalRecX < 8150)
            {
                Game1.g.ChapterThree.ChapterBooleans["rememberedPasswordTwoPlayed"] = true;
                Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.mustacheRememberedPassword2;
            }

            

            // This final block runs on every call and checks the latest stage first. Once
            // karinInfoRead is set, the quest stays complete with both terminal objectives shown
            // done, replacing any list built above.
            if (Game1.g.ChapterThree.ChapterBooleans["karinInfoRead"])
            {
                CompletedQuest = true;
                specialConditions.Clear();
                specialConditions.Add("Meet Watson at the friendly terminal", true);
                specialConditions.Add("Read the printed information", true);
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["watsonMovedToScience"] && !Game1.g.ChapterThree.ChapterBooleans["karinInfoAvailable"])
            {
                // While waiting at the science room, talking to I-73 JR with this quest still on
                // Watson starts the document scene. Otherwise the objective list is rebuilt on
                // each call to point at the terminal.
                if (Game1.g.SideQuestManager.nPCs["I-73 JR"].Talking && Game1.g.SideQuestManager.nPCs["Dr. Watson"].Quest == this)
                {
                    Game1.g.SideQuestManager.nPCs["Dr. Watson"].FacingRight = false;
                    Game1.g.SideQuestManager.nPCs["Dr. Watson"].ChangeQuestDialogueForAcceptedQuest("Ah! Finally, a document. Documents cannot lie.");
                    // Setting karinInfoAvailable sends later calls into the last branch until
                    // karinInfoRead is set.
                    Game1.g.ChapterThree.ChapterBooleans["karinInfoAvailable"] = true;
                    Game1.g.CurrentChapter.TalkingToNPC = false;
                    Game1.g.SideQuestManager.nPCs["I-73 JR"].Talking = false;
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Game1.g.CurrentChapter.state = Chapter.GameState.Cutscene;
                    Game1.g.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.gettingKarinInfoScene;

                    Chapter.effectsManager.NotificationQueue.Enqueue(new QuestUpdatedNotification(false, questName));
                }
                else
                {
                    // This is rebuilt on every call while waiting, so once watsonMovedToScience is
                    // set it overrides the objectives from stage two.
                    specialConditions.Clear();
                    specialConditions.Add("Complete \"Remembering the Password\"", true);
                    specialConditions.Add("Meet Watson at the friendly terminal", false);
                }
            }
            else if (Game1.g.ChapterThree.ChapterBooleans["karinInfoAvailable"])
            {
                // Shown between the document scene and reading the document; completion then comes
                // from the karinInfoRead branch above.
                specialConditions.Clear();
                specialConditions.Add("Meet Watson at the friendly terminal", true);
                specialConditions.Add("Read the printed information", false);
            }
        }

        /// <summary>
        /// Queues the completion notice before base.RewardPlayer runs. It then clears Watson's
        /// dialogue, adds a single line and sets finishedWatson.
        /// </summary>
        public override void RewardPlayer()
        {
            Chapter.effectsManager.NotificationQueue.Enqueue(new QuestCompleteNotification(this));
            base.RewardPlayer();
            Game1.g.SideQuestManager.nPCs["Dr. Watson"].ClearDialogue();
            Game1.g.SideQuestManager.nPCs["Dr. Watson"].Dialogue.Add("Where are you, Sherlock?");
            Game1.g.ChapterThree.ChapterBooleans["finishedWatson"] = true;
        }
    }
}
