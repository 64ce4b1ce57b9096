/*
 * Closes Napoleon's quest with a conversation between napoleon and a borrowed NPC renamed "The
 * Janitor", walks the player to x 2126, and ends by opening the notebook on its maps page. State 0
 * completes napoleon's quest silently and plays his lines followed by one janitor turn. State 1
 * walks the player right until PositionX reaches 2126. State 2 trades four more turns. In both
 * talking states the two NPCs take turns through talkingState: whenever neither one is talking,
 * both are cleared and the speaker for the next step is filled and set talking. A skip jumps to
 * the same end, including the player's final position and facing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishingJuliusQuest : Cutscene
    {
        /// <summary>
        /// Counts turns within one state; it is reset to 0 whenever the state changes, so each
        /// state starts counting from 1.
        /// </summary>
        int talkingState;
        NPC napoleon;
        NPC janitor;
        int specialTimer;

        /// <summary>
        /// This cutscene can always be skipped.
        /// </summary>
        public FinishingJuliusQuest(Game1 g, Camera cam, Player player)
            :base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Repeats the end of state 2 and also places the player at 2126 facing left, because a
        /// skip can happen before state 1 has walked them there.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            talkingState = 0;
            state = 0;
            timer = 0;
            janitor.ClearDialogue();
            player.playerState = Player.PlayerState.standing;
            player.PositionX = 2126;
            player.FacingRight = false;
            player.UpdatePosition();
            UnloadContent();

            game.Notebook.playerWhoOpened = Game1.g.Player;
            napoleon.ClearDialogue();
            // After the scene, napoleon is left with this single line.
            napoleon.Dialogue.Add("I am sad.");

            // Notebook Updates
            game.CurrentChapter.previousState = Chapter.GameState.Game;
            game.CurrentChapter.state = Chapter.GameState.noteBook;
            game.Notebook.LoadContent();
            game.Notebook.state = DarylsNotebook.State.maps;
            Chapter.effectsManager.RemoveToolTip();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            // The Janitor is loaded with the "student_male" argument and unloaded with the same
            // one.
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male");
        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        // The player stands relaxed through the whole scene until the end resets
                        // them to standing.
                        player.playerState = Player.PlayerState.relaxedStanding;

                        // janitor is the side quest manager's randomNPC renamed, not an NPC of its
                        // own.
                        janitor = game.SideQuestManager.randomNPC;
                        janitor.Name =  "The Janitor";
                        janitor.displayName = "The Janitor";

                        napoleon = game.CurrentChapter.NPCs["Napoleon"];

                        // The quest is completed silently before napoleon's lines begin.
                        napoleon.CompleteQuestSilently(napoleon.Quest);
                        napoleon.ClearDialogue();
                        napoleon.Dialogue.Add("He is dead.");
                        napoleon.Dialogue.Add("Okay, a change of plans. I give up.");
                        napoleon.Dialogue.Add("Ze whole leadership thing is not very fulfilling if God is not on your side, and clearly I have been forsaken. This should have been clear to me after ze smouldering hole swallowed up my tent.");
                        napoleon.Dialogue.Add("If ze doorway to Dante's Inferno opening up under your bed is not a sign of whose side God stands, then I do not know what is.");
                        napoleon.Talking = true;

                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                   
                    // Both NPCs are updated each frame, but the turn logic below only sets one of
                    // them talking at a time.
                    if(janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }
                    if (napoleon.Talking == true)
                    {
                        napoleon.UpdateInteraction();
                    }

                    if(specialTimer > 0)
                    {
                        specialTimer--;
                    }

                    // A turn advances only once neither NPC has a dialogue box open.
                    if(!napoleon.Talking && !janitor.Talking && specialTimer <= 0)
                    {
                        janitor.ClearDialogue();
                        napoleon.ClearDialogue();

                        talkingState++;

                        // Turn 1 starts the janitor's two lines after napoleon's opening lines
                        // close.
                        if(talkingState == 1)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("Wait a min-- Dante's Inferno... Dante's Inferno!");
                            janitor.Dialogue.Add("书 ！ 书 ！ 书 ！ 那 是 一 本 书 啊 ， 达 里 尔 ！ 书 意 味 着 {map}文 学 {normal}！ 你 要 进 到 书 上 的 那 个 洞 里 去 ！ ");
                           
                        }
                        // Turn 2 comes when the janitor has finished; the scene moves on to the
                        // walk in state 1.
                        if(talkingState == 2)
                        {
                            talkingState = 0;
                            state++;
                            timer = 0;
                        }
                    }

                    break;

                case 1:

                    // The walk ends at x 2126, the same position a skip sets. If each call moves
                    // the player 3 units, a start at 2000 needs 42 frames.
                    if(player.PositionX >= 2126)
                    {
                        player.playerState = Player.PlayerState.relaxedStanding;
                        state++;
                        timer = 0;
                    }
                    else
                    {
                        player.CutsceneWalk(new Vector2(3, 0));
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    break;

                case 2:

                    if(firstFrameOfTheState)
                    {
                        // talkingState is already 0 from the end of state 0, so the janitor's
                        // opening line here comes before turn 1.
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Goddamn, it must be at least a hundred degrees in there, I'm sweating through the walkie talkie. Maybe you ain't goin' down there just yet, Daryl...");
                        janitor.Talking = true;
                    }
                    if(janitor.Talking == true)
                    {
                        janitor.UpdateInteraction();
                    }
                    if(napoleon.Talking == true)
                    {
                        napoleon.UpdateInteraction();
                    }
                    if (specialTimer > 0)
                    {
                        specialTimer--;
                    }

                    if (!napoleon.Talking && !janitor.Talking && specialTimer <= 0)
                    {
                        janitor.ClearDialogue();
                        napoleon.ClearDialogue();

                        talkingState++;

                        // Turn order in state 2: 1 napoleon, 2 janitor with the player turned
                        // left, 3 napoleon's two lines, 4 the end.
                        if(talkingState == 1)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("He might as well. We will all be in Hell sooner rather than later.");
                        }
                        if(talkingState == 2)
                        {
                            player.FacingRight = false;
                            janitor.Talking = true;
                            janitor.Dialogue.Add("I gotta say, I ain't too impressed with you, Napoleon. Here you are, the first real History person I got to meet and all you did was bitch an' moan.");
                        }
                        if(talkingState == 3)
                        {
                            napoleon.Talking = true;
                            napoleon.Dialogue.Add("我 这 样 也 是 不 得 已 。 这 么 跟 你 说 吧 ： 如 果 你 想 亲 自 来 解 决 这 件 事 ， 我 愿 意 把 我 最 新 的 地 图 交 给 你 ， 然 后 让 你 去 对 付 这 个 时 间 混 蛋 。 那 样 一 来 ， 或 许 你 就 会 觉 得 我 是 一 个 爱 发 牢 骚 且 {italics}慷 慨 {normal}的 历 史 人 物 了 。 ");
                            napoleon.Dialogue.Add("There. Have fun playing conqueror, Monsieur Product Manager. I pray that God will be more merciful to you than he has been to moi.");
                        }
                        // Same ending as SkipCutscene, except that the player is already at 2126
                        // from state 1.
                        if(talkingState == 4)
                        {
                            talkingState = 0;
                            state = 0;
                            timer = 0;
                            janitor.ClearDialogue();
                            player.playerState = Player.PlayerState.standing;
                            UnloadContent();

                            game.Notebook.playerWhoOpened = Game1.g.Player;
                            napoleon.ClearDialogue();
                            napoleon.Dialogue.Add("I am sad.");

                            // Notebook Updates
                            game.CurrentChapter.previousState = Chapter.GameState.Game;
                            game.CurrentChapter.state = Chapter.GameState.noteBook;
                            // The notebook's content is loaded before its state is set to maps.
                            game.Notebook.LoadContent();
                            game.Notebook.state = DarylsNotebook.State.maps;
                            Chapter.effectsManager.RemoveToolTip();


                        }
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transformMatrix: camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);

            game.CurrentChapter.DrawNPC(s);

            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);

            // Each NPC's box is drawn only while it is talking; the janitor's comes second and so
            // would lie on top.
            if (napoleon != null && napoleon.Talking == true)
            {
                napoleon.DrawDialogue(s, false);
            }
            if (janitor != null && janitor.Talking == true)
            {
                janitor.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
