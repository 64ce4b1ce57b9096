/*
 * Plays a scripted wake-up scene in which three NPCs take turns speaking to the player, and then
 * hands control back to the map. Play runs a state machine driven by the base Cutscene's state,
 * timer and firstFrameOfTheState. State 0 sets up the music, the NPCs, the player and the camera,
 * then fades in. State 2 steps through dialogue beats with talkingState until the scene ends.
 * SkipCutscene and the final beat run the same teardown: set the post-scene lines, return the
 * chapter to Game and unload the janitor NPC. Draw renders the world through the camera, then the
 * active dialogue boxes and the fade in screen space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    class WakeUpInTITS : Cutscene
    {
        /// <summary>
        /// The speaking NPCs stay null until the first frame of state 0 fetches them from the
        /// SideQuestManager, which is why Draw null-checks them.
        /// </summary>
        NPC jason;
        NPC scrooge;
        NPC janitor;

        List<NPC> npcs;

        /// <summary>
        /// Counts finished dialogue beats in state 2; each time all three NPCs go quiet it advances
        /// by one and picks the next speaker.
        /// </summary>
        int talkingState;

        public WakeUpInTITS(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            // The scene can be skipped, and SkipCutscene then does the same teardown as the final
            // dialogue beat.
            allowedToSkip = true;
            npcs = new List<NPC>()
            {
                jason, scrooge, janitor
            };
        }

        public override void SkipCutscene()
        {
            // Clearing first means each NPC keeps only the single line added here, the same one
            // the natural ending leaves behind.
            jason.ClearDialogue();
            scrooge.ClearDialogue();
            janitor.ClearDialogue();
            jason.Dialogue.Add("You'll see us again. I'm sure of it.");
            scrooge.Dialogue.Add("I trust you didn't spend all of that reward money I gave you. Only a fool would part with such a sum . An even bigger fool would hand it away to a politician...");
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            // Puts the map's leaving timer one past the chapter's maximum fade time and clears
            // enteringMap, as the natural ending also does, before play resumes in Game state.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            // Removes the janitor NPC that LoadContent added to the current map.
            UnloadContent();
            player.playerState = Player.PlayerState.standing;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // Adds the janitor NPC to the current map. State 0 calls this on its first frame, and
            // UnloadContent removes it again at either ending.
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "", true);
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "", true);
        }

        public override void Play()
        {
            base.Play();

            // The effects manager is updated every frame, so the poofs drawn in Draw keep
            // animating.
            Chapter.effectsManager.Update();
            if (scrooge != null)
            {
                // Scrooge is turned to face left on every frame once he exists, so nothing else
                // can turn him around during the scene.
                scrooge.FacingRight = false;
            }
            
            switch (state)
            {
                case 0:
                    {
                        if (firstFrameOfTheState)
                        {
                            // Setup happens only once, on the state's first frame: music and
                            // ambience, then loading the janitor, then fetching the NPC references
                            // that the later states depend on.
                            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.phantomblasters;
                            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                            game.CurrentChapter.CurrentMap.PlayAmbience();
                            LoadContent();
                            game.SideQuestManager.UpdateDialogueForParanormalChange();
                            scrooge = game.SideQuestManager.nPCs["Ebenezer Scrooge"];
                            jason = game.SideQuestManager.nPCs["Jason Mysterio"];
                            // The janitor is whatever NPC the SideQuestManager holds as randomNPC,
                            // renamed here so its Name and displayName match what LoadContent and
                            // UnloadContent use.
                            janitor = game.SideQuestManager.randomNPC;
                            janitor.Name = "The Janitor";
                            janitor.displayName = "The Janitor";
                            player.ResetStatus();
                            player.PositionX = 1461;
                            player.FacingRight = false;
                            player.UpdatePosition();
                            scrooge.FacingRight = false;
                            // The camera is centred on the player's horizontal midpoint at height
                            // 0, and center is copied from centerTarget so the view starts there
                            // with no pan.
                            game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0);
                            game.Camera.center = game.Camera.centerTarget;

                            player.FacingRight = false;
                            player.playerState = Player.PlayerState.relaxedStanding;
                            jason.ClearDialogue();
                            jason.Dialogue.Add("You're awake. That's good; you took quite the beating back there.");
                        }
                        // Jason starts talking when the timer reaches 180, which is before the 240
                        // passed to FadeIn, so his first line can appear while the fade is still
                        // under way.
                        FadeIn(4 * 60);
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        if (timer == 3 * 60)
                        {
                            jason.Talking = true;
                        }
                        if (jason.Talking)
                        {
                            jason.UpdateInteraction();
                        }
                        break;
                    }
                case 1:
                    {
                        // When Jason's opening line ends, the scene moves to state 2 with the
                        // timer reset.
                        if (!jason.Talking)
                        {
                            state++;
                            timer = 0;
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        jason.UpdateInteraction();

                        break;
                    }
                case 2:
                    {
                        if (firstFrameOfTheState)
                        {
                            scrooge.ClearDialogue();
                            scrooge.Dialogue.Add("You're lucky we were on the hunt for ghosts in your vicinity, boy. Otherwise you might not have made it out of there without becoming a ghost yourself.");
                            scrooge.Talking = true;
                            talkingState = 0;
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        // Only one speaker is updated per frame, in the priority order Scrooge,
                        // janitor, Jason. Only one is set talking per beat anyway.
                        if (scrooge.Talking)
                        {
                            scrooge.UpdateInteraction();
                        }
                        else if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }
                        else if (jason.Talking)
                        {
                            jason.UpdateInteraction();
                        }
                        // A beat ends when nobody is talking. All dialogue is then cleared so the
                        // next speaker gets only the new lines. For example, when Scrooge's
                        // opening line finishes, talkingState goes from 0 to 1 and Jason gets two
                        // lines.
                        if (!jason.Talking && !janitor.Talking && !scrooge.Talking)
                        {
                            jason.ClearDialogue();
                            scrooge.ClearDialogue();
                            janitor.ClearDialogue();


                            talkingState++;
                            if (talkingState == 1)
                            {
                                jason.Talking = true;
                                jason.Dialogue.Add("I said we owed you one for saving us back in the Music room, so we can call it even now.");
                                jason.Dialogue.Add("埃 比 尼 泽 是 我 们 的 投 资 人 ； 我 们 对 幽 灵 有 多 感 兴 趣 ， 他 就 有 多 讨 厌 幽 灵 。 我 发 现 组 队 之 后 我 们 都 能 得 到 自 己 想 要 的 东 西 。 他 可 以 干 掉 所 有 的 幽 灵 ， 我 可 以 寻 求 {italics}真 相 {normal}。 ");

                            }
                            if (talkingState == 2)
                            {
                                janitor.Dialogue.Add("{bold}*噼 啪 *{normal}-ryl!你 在 吗 ？ 该 死 的 ， 快 回 答 我 ！ ");
                                janitor.Dialogue.Add("Daryl!");
                                janitor.Talking = true;

                            }
                            if (talkingState == 3)
                            {
                                scrooge.Dialogue.Add("What the blasted hell is that? Boy your pocket appears to be talking! Is there a ghost in there?");
                                scrooge.Talking = true;
                            }
                            if (talkingState == 4)
                            {
                                janitor.Dialogue.Add("Oh thank god, kid! You're alright! Wait, where the hell are ya? And who are these other people?");
                                janitor.Talking = true;
                            }
                            if (talkingState == 5)
                            {
                                jason.Talking = true;
                                jason.Dialogue.Add("我 们 是 反 超 自 然 调 查 小 队 。 你 怎 么 会 没 有 听 说 过 我 们 ？ 我 们 是 地 球 的 真 正 拯 救 者 ， {italics}真 相 的 探 寻 者 {normal}， 让 这 个 世 界 没 有 被 幽 灵 化 。 ");

                            }
                            if (talkingState == 6)
                            {
                                janitor.Dialogue.Add("Well you just keep on doin' that. Daryl, you need to get back here. We gotta lot to talk about.");
                                janitor.Talking = true;
                            }
                            // The seventh beat ends the scene with the same teardown as
                            // SkipCutscene, leaving each NPC a single line for later and state and
                            // timer back at 0.
                            if (talkingState == 7)
                            {

                                jason.ClearDialogue();
                                scrooge.ClearDialogue();
                                janitor.ClearDialogue();
                                jason.Dialogue.Add("You'll see us again. I'm sure of it.");
                                scrooge.Dialogue.Add("I trust you didn't spend all of that reward money I gave you. Only a fool would part with such a sum . An even bigger fool would hand it away to a politician...");
                                state = 0;
                                timer = 0;
                                game.CurrentChapter.state = Chapter.GameState.Game;
                                game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                                game.CurrentChapter.CurrentMap.enteringMap = false;
                                UnloadContent();
                                player.playerState = Player.PlayerState.standing;

                            }
                        }
                        break;
                    }
            }


        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The background and parallax are drawn first, then the map, NPCs, player and poofs
            // inside one batch under the camera transform, then the parallax and foreground on
            // top.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);

            game.CurrentChapter.DrawNPC(s);
            player.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            // This second batch uses the static transform and the current menu effect, so the
            // dialogue boxes and the fade stay fixed on screen however the camera moves.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (scrooge != null && scrooge.Talking)
            {
                scrooge.DrawDialogue(s, false);
            }
            if (janitor != null && janitor.Talking)
            {
                janitor.DrawDialogue(s, false);
            }
            if (jason != null && jason.Talking)
            {
                jason.DrawDialogue(s, false);
            }
            // The fade overlay is drawn only in state 0, where FadeIn runs.
            if (state == 0)
            {
                base.DrawFade(s);
            }
            s.End();
        }
    }
}
