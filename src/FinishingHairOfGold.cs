/*
 * Runs a five-step scripted scene as a state machine: Play moves state from 0 to 4, and Draw
 * renders what the current state needs. Each state fills dialogue once in its first-frame block,
 * then updates the camera and the active speaker every frame. It moves on, resetting timer, once
 * nobody is talking or a wait has passed. Draw uses alan2 and paul, which are only assigned in
 * Play's state 0, so Play must run first. The last state hands out the reward, rewrites the
 * follow-up quest and returns the chapter to normal play.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class FinishingHairOfGold : Cutscene
    {
        /// <summary>
        /// alan and paul are the chapter's placed NPCs and are used for facing and later dialogue;
        /// alan2 is a second speaker named Alan, created here to carry most of the scene's lines
        /// and never added to the chapter's NPC table.
        /// </summary>
        NPC alan, alan2, paul;
        /// <summary>
        /// Counts finished exchanges in state 1 only: 1 queues alan2's reply, 2 queues Paul's three
        /// lines, 3 leaves the state.
        /// </summary>
        int talkingState;
        int specialTimer;
        /// <summary>
        /// The popup for the new skill, shown only while state is 3 and until it reports Finished.
        /// </summary>
        LearnedSkillNotification skillLearned;

        public FinishingHairOfGold(Game1 g, Camera cam, Player p) : base(g, cam, p) 
        { 
            skillLearned = new LearnedSkillNotification(false, "Quick Retort");
        }

        public override void Play()
        {
            base.Play();
            Sound.ChangeBackgroundMusicWithFade(Sound.MusicNames.paulandalantheme,25);
            switch (state)
            {
                case 0:
                    if(firstFrameOfTheState)
                    {
                        // These lookups throw if the chapter has no "Alan" or "Paul" entry, so the
                        // scene needs both NPCs loaded.
                        alan = game.CurrentChapter.NPCs["Alan"];
                        paul = game.CurrentChapter.NPCs["Paul"];
                        // Built with a zero-size rectangle and an empty dialogue list, so it acts
                        // only as a dialogue holder that Draw shows through DrawDialogue.
                        alan2 = new NPC(Game1.whiteFilter,new List<string>(),new Rectangle(0,0,0,0),player,game.Font,game,"North Hall","Alan",false,"student_male");
                        // Closes Paul's current quest without the usual completion flow, then
                        // empties his dialogue so his old lines don't leak into the scene.
                        paul.CompleteQuestSilently(paul.Quest);
                        paul.ClearDialogue();
                        alan2.CurrentDialogueFace = "Panic";
                        alan2.Dialogue.Add("Oh thank god! You've found some! Give it here!");
                        alan2.Talking = true;
                        // Holds the player in a relaxed pose while the scene runs; the last state
                        // restores standing.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        alan.FacePlayer();
                        paul.FacePlayer();
                        
                        // Set on the first frame, so the flag is already true even if the scene is
                        // left before its end.
                        game.ChapterOne.ChapterBooleans["finishedHairOfGoldQuest"] = true;

                    }
                    alan2.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Talking goes false once alan2 has gone through its lines, which is the only
                    // way this state ends.
                    if(!alan2.Talking)
                    {
                        alan.FacingRight = true;
                        state++;
                        timer = 0;
                    }
                    break;

                    case 1:
                    if(firstFrameOfTheState)
                    {
                        alan2.ClearDialogue();
                        paul.ClearDialogue();
                        paul.Dialogue.Add("Alright ma'am, I know this has been very traumatizing, but we've got you some new hair and Alan's got some glue in his locker...");
                        talkingState = 0;
                        paul.Talking = true;
                        paul.FacingRight = true;

                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Only one speaker advances per frame, and alan2 takes priority, so the two
                    // never read out at once.
                    if(alan2.Talking)
                    {
                        alan2.UpdateInteraction();
                    }
                    else if(paul.Talking)
                    {
                        paul.UpdateInteraction();
                    }

                    // Runs once per finished exchange. For example, after Paul's opening line
                    // talkingState goes from 0 to 1 and alan2 says "What glue?"; when that ends it
                    // becomes 2 and Paul gets three lines; the next pass makes it 3 and leaves for
                    // state 2.
                    if(!alan2.Talking && !paul.Talking)
                    {
                        // Both lists are emptied before the next lines are queued, so a speaker
                        // never repeats an earlier line.
                        alan2.Dialogue.Clear();
                        paul.Dialogue.Clear();
                        talkingState++;
                        if(talkingState == 1)
                        {
                            alan2.CurrentDialogueFace = "Normal";
                            alan2.Talking = true;
                            alan2.Dialogue.Add("What glue?");
                        }
                        if(talkingState == 2)
                        {
                            paul.Dialogue.Add("We've got glue somewhere! Just...uh, look, accidents happen in this business, and Tony is very sorry. Just look at him. He didn't mean it.");
                            paul.Dialogue.Add("I'm sure you understand, but we would be happy to give you a ten percent discount on your next textbook purchase to make up for your... uh, incident...");
                            paul.Dialogue.Add("...");
                            paul.Talking = true;
                        }
                        if(talkingState == 3)
                        {
                            state++;
                            timer = 0;
                            specialTimer = 0;
                        }

                    }
                    break;

                    case 2:
                    if(firstFrameOfTheState)
                    {
                        alan2.Dialogue.Clear();
                        alan2.Dialogue.Add("Phew. Alright, looks like things are wrapping up pretty smoothly around here. As a reward for your quick response in the line of duty I'll reward you with this shiny new self-help page.");
                        alan2.Dialogue.Add("If you tell anyone about any of this you're fired.");
                        alan2.Talking = true;
                        // The placed Alan turns back to the player here, after state 0 turned him
                        // right.
                        alan.FacePlayer();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    alan2.UpdateInteraction();
                    if(!alan2.Talking)
                    {
                        state++;
                        timer = 0;
                    }

                    break;

                    case 3:
                    if(firstFrameOfTheState)
                    {
                        // The skill flag is set as the pickup sound plays, while the actual grant
                        // of the skill is held back until state 4 ends.
                        game.ChapterOne.ChapterBooleans["quickRetortObtained"] = true;
                        Sound.PlayGlobalSoundEvent("object_pickup_misc");
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // This state has no dialogue to wait on, so it waits for timer to pass 180
                    // while Draw shows the skill popup.
                    if(timer > 180)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                    case 4:
                    if(firstFrameOfTheState)
                    {
                        alan2.Dialogue.Clear();
                        alan2.Dialogue.Add("Yeah, Tony's a bit overzealous at times, but he's got the sort of spunk we could use in all of our employees. He gets things done.");
                        alan2.Dialogue.Add("现 在 ， 呃 ， 那 个 {story}梳 子 {normal}找 回 来 了 。 不 要 再 让 这 里 的 情 况 更 复 杂 了 。 我 不 会 问 问 题 ， 但 是 那 东 西 是 可 以 追 踪 的 ， 所 以 你 应 该 把 它 放 回 原 处 … … 还 有 别 忘 了 那 个 书 喷 雾 。 ");
                        alan2.Talking = true;

                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    alan2.UpdateInteraction();

                    if(!alan2.Talking)
                    {
                        paul.CurrentDialogueFace = "Normal";
                        alan.CurrentDialogueFace = "Normal";
                        paul.Dialogue.Clear();
                        paul.Dialogue.Add("That was a close one. Job well done though, I always say.");

                        // Gives the placed Alan the lines he shows while the quest is accepted,
                        // pointing the player to the next tasks.
                        alan.ChangeQuestDialogueForAcceptedQuest("那 个 {story}书 喷 雾 {normal}在 哪 儿 ？ 另 外 ， 不 要 忘 记 完 成 你 的 柜 子 旁 边 的 职 员 任 务 表 上 的 所 有 任 务 。 就 算 是 像 巴 尔 托 这 种 学 校 里 最 无 可 救 药 的 人 。 每 天 也 要 完 成 几 个 任 务 。 ");

                        // Resetting state to 0 means another Play starts the scene from its
                        // opening again.
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        // Hands control back to normal gameplay; without it the chapter would keep
                        // running this cutscene.
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.ChapterOne.bookSprayQuest.SpecialConditions.Clear();
                        game.ChapterOne.bookSprayQuest.SpecialConditions.Add("",false);
                        game.ChapterOne.bookSprayQuest.SpecialConditions.Add("Return the hairbrush",false);
                        // ItemName and ItemsToGather are cleared together and refilled together,
                        // so entry 0 pairs "Book Spray" with a count of 1.
                        game.ChapterOne.bookSprayQuest.ItemName.Clear();
                        game.ChapterOne.bookSprayQuest.ItemsToGather.Clear();
                        game.ChapterOne.bookSprayQuest.ItemName.Add("Book Spray");
                        game.ChapterOne.bookSprayQuest.ItemsToGather.Add(1);
                        game.ChapterOne.NPCs["The Princess"].AddQuest(game.ChapterOne.DaddysLittlePrincess);
                        // Takes one Hair of Gold from the player's story items, the item handed
                        // over at the start of the scene.
                        player.RemoveStoryItem("Hair of Gold",1);
                        game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Sliding By"]);
                        game.YourLocker.specialsOnSale.Add(SkillManager.AllSkills["Drill Down"]);
                        player.learnedSpecials.Add(SkillManager.AllSkills["Quick Retort"]);
                        // Replaces whatever utility skill was set; LoadContent runs before
                        // Equipped is set, so the skill's content is loaded before it is marked in
                        // use.
                        player.utilitySkill = SkillManager.AllSkills["Quick Retort"];
                        player.utilitySkill.LoadContent(true);
                        player.utilitySkill.Equipped = true;
                        
                        // Switches from the scene's theme back to the map's own music.
                        game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {

                case 0:
                // The first pass draws the world through the moving camera transform; the second
                // uses the static transform and menu effect so dialogue boxes stay fixed on
                // screen.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,null,null,null,null,camera.Transform);
                game.CurrentChapter.CurrentMap.Draw(s);
                game.CurrentChapter.DrawNPC(s);
                player.Draw(s);
                s.End();
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                // Keeps alan2's box hidden until timer passes 1, giving the first-frame setup in
                // Play time to fill its dialogue.
                if(timer > 1)
                {
                    alan2.DrawDialogue(s,false);
                }
                s.End();
                break;

                case 1:
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                game.CurrentChapter.CurrentMap.Draw(s);
                game.CurrentChapter.DrawNPC(s);
                player.Draw(s);
                s.End();
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                // Mirrors the priority in Play, so the box drawn is the one for the speaker being
                // updated.
                if(alan2.Talking)
                {
                    alan2.DrawDialogue(s,false);
                }
                else if (paul.Talking)
                {
                    paul.DrawDialogue(s, false);
                }
                s.End();
                break;

                case 2:
                case 3:
                case 4:
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                game.CurrentChapter.CurrentMap.Draw(s);
                game.CurrentChapter.DrawNPC(s);
                player.Draw(s);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                // In states 2 to 4 alan2's box is always drawn; in state 3 it has no active
                // dialogue.
                alan2.DrawDialogue(s, false);

                if(state == 3)
                {
                    // The effects manager is updated and drawn here only during state 3, while the
                    // pickup text and skill popup show.
                    Chapter.effectsManager.Update();
                    Chapter.effectsManager.DrawActionText(s);
                    if (!skillLearned.Finished)
                    {
                        skillLearned.Update();
                        skillLearned.Draw(s);
                    }
                }
                s.End();
                break;
            }
        }
    }
}
