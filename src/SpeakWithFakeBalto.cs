/*
 * Plays a scripted scene that Play drives with the state counter. fakeBalto greets the player,
 * then messengerBoy poofs in beside him, reads a letter and poofs out. fakeBalto agrees to leave,
 * the screen fades to black, he is moved to North Hall, and the screen fades back in. Each state
 * waits on a speaker's Talking flag or on timer values, and every state change sets timer back to
 * 0, so timed steps count from the start of their own state. SkipCutscene writes the same final
 * placement that states 4 and 6 reach.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;

namespace CynoNix
{
    class SpeakWithFakeBalto : Cutscene
    {
        /// <summary>
        /// Both fields stay null until state 0's set-up looks them up in SideQuestManager.nPCs,
        /// which is why Draw checks them for null before drawing dialogue.
        /// </summary>
        NPC messengerBoy;
        NPC fakeBalto;
        public SpeakWithFakeBalto(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;

        }

        /// <summary>
        /// Writes the end result of states 4 and 6 directly: fakeBalto in North Hall at (3012, 283)
        /// facing left, messengerBoy sent off the map, and control handed back to the game. It
        /// dereferences both NPC fields, so it depends on state 0's set-up having already run.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            fakeBalto.ClearDialogue();
            fakeBalto.MapName = "North Hall";
            fakeBalto.Position = new Vector2(3012, 283);
            fakeBalto.UpdateRecAndPosition();
            fakeBalto.FacingRight = false;

            messengerBoy.ClearDialogue();
            // Moving messengerBoy to a map name the scene never uses removes him from view, the
            // same way state 2 dismisses him.
            messengerBoy.MapName = "Not a real map";

            UnloadContent();
            // state and timer go back to 0 so a later run of this cutscene starts again at the
            // greeting.
            state = 0;
            timer = 0;

            Chapter.effectsManager.foregroundFButtonRecs.Clear();
            Chapter.effectsManager.fButtonRecs.Clear();
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;

        }

        public override void Play()
        {
            base.Play();

            // The effects manager is updated on every frame of every state, so smoke poofs added
            // in states 1 and 2 keep animating while the dialogue runs.
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        messengerBoy = game.SideQuestManager.nPCs["Messenger Boy"];
                        fakeBalto = game.SideQuestManager.nPCs["Fake Balto"];
                        // The player stays in relaxedStanding for the whole scene, and only state
                        // 6 or SkipCutscene sets standing again.
                        player.playerState = Player.PlayerState.relaxedStanding;


                        fakeBalto.ClearDialogue();
                        fakeBalto.Dialogue.Add("Oh great, it's you.");
                        fakeBalto.Talking = true;
                    }

                    fakeBalto.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The greeting state ends only when fakeBalto's single line has been
                    // dismissed.
                    if (!fakeBalto.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        messengerBoy.ClearDialogue();
                        messengerBoy.Dialogue.Add("We got a Junior Baby Intern here?");
                        messengerBoy.Dialogue.Add("Ah yeah I remember ya. Well kid, this the guy? Must be.");
                        messengerBoy.Dialogue.Add("*Ahem* Well buddy, you gots a message from Paul Palte and Alan Orpter:");
                        messengerBoy.Dialogue.Add("“ 亲 爱 的 巴 尔 托 ， 你 突 然 离 开 {italics}保 罗 &艾 伦 教 科 书 商 场 {normal}使 我 们 深 感 悲 痛 。 当 我 们 对 你 的 职 业 选 择 感 到 非 常 生 气 的 时 候 ， 我 们 会 保 持 专 业 的 态 度 ， 并 且 会 安 排 一 个 会 议 来 讨 论 把 你 带 回 来 的 问 题 。 “ ");
                        messengerBoy.Dialogue.Add("...\"Clearly things weren't good enough for you here, so we've prepared a generous signing bonus and 'Welcome Back Package' should you decide to accept. While we can't go into detail via this message, as it would put our business secrets at risk, we assure you it's a deal worth hearing.\"");
                        messengerBoy.Dialogue.Add("...\"In case you're on the fence, we'll leave you with this: Expect higher pay, knowledge transfer of our business' best kept secrets and inner-workings, stock options, and to walk away a good deal richer - both in monetary and physical assets. All available immediately upon signing, of course.\"");
                        messengerBoy.Dialogue.Add("...\"We hope to see you soon.\"");
                        messengerBoy.Dialogue.Add("...\"Love, Paul and Alan.\"");
                        messengerBoy.Dialogue.Add("*Ahem* Yep, that's it.");
                    }

                    // At timer 15 messengerBoy is placed on the side fakeBalto is facing. If
                    // fakeBalto faces right, messengerBoy goes to x 1170 and faces right.
                    // Otherwise he goes to x 1466 and faces left. In both cases y is 252.
                    if (timer == 15)
                    {
                        if (fakeBalto.FacingRight)
                        {
                            messengerBoy.PositionX = 1170;
                            messengerBoy.FacingRight = true;
                        }
                        else
                        {
                            messengerBoy.PositionX = 1466;
                            messengerBoy.FacingRight = false;
                        }

                        messengerBoy.PositionY = 252;
                        // The rectangle is refreshed from the new position before the poof reads
                        // RecX and RecY below.
                        messengerBoy.UpdateRecAndPosition();

                        // The poof is offset from messengerBoy's rectangle. For example, with RecX
                        // 1000 and RecY 100 it covers x 1150 to 1350 and y 270 to 470.
                        Chapter.effectsManager.AddSmokePoof(new Rectangle(messengerBoy.RecX + 150, messengerBoy.RecY + 170, 200, 200), 2);
                        Sound.PlayPlayerRandomRegularPoof();
                    }
                    // messengerBoy is given the Main Lobby map name only at timer 30, after the
                    // poof at 15, and his dialogue starts at the same moment.
                    if (timer == 30)
                    {
                        messengerBoy.MapName = "Main Lobby";
                        messengerBoy.Talking = true;
                    }

                    // fakeBalto turns around once, at timer 90, part way through the letter.
                    if (timer == 90)
                        fakeBalto.FacingRight = !fakeBalto.FacingRight;

                    messengerBoy.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Before timer 30 messengerBoy is not yet talking, so !Talking is already
                    // true. The timer > 60 check stops the state from ending before he has spoken.
                    if (!messengerBoy.Talking && timer > 60)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        fakeBalto.ClearDialogue();
                        fakeBalto.Dialogue.Add("Well, I like the sound of that a lot! I guess I should go talk to those guys.");

                        // This poof is drawn at messengerBoy's current rectangle, where he was
                        // placed in state 1, so it marks his exit at the same spot as his
                        // entrance.
                        Chapter.effectsManager.AddSmokePoof(new Rectangle(messengerBoy.RecX + 150, messengerBoy.RecY + 170, 200, 200), 2);
                        Sound.PlayPlayerRandomRegularPoof();
                        fakeBalto.Talking = true;
                    }
                    if (timer == 15)
                    {
                        // At timer 15 he is taken off the map, after the exit poof has had time to
                        // start.
                        messengerBoy.MapName = "Not a real map";
                        messengerBoy.UpdateRecAndPosition();
                    }
                    fakeBalto.UpdateInteraction();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The timer > 15 check makes sure messengerBoy has been removed before the
                    // fade begins, even if fakeBalto's line is dismissed quickly.
                    if (!fakeBalto.Talking && timer > 15)
                    {
                        state++;
                        timer = 0;
                    }
                   
                    break;
                case 3:
                    // Nothing in this case changes state, so moving on to state 4 is left to
                    // FadeOut.
                    FadeOut(30);
                    break;
                case 4:
                    // fakeBalto is moved at timer 1 of state 4, while Draw covers the whole
                    // 1280x720 screen in black, so the jump to North Hall is never visible.
                    if (timer == 1)
                    {
                        fakeBalto.MapName = "North Hall";
                        fakeBalto.Position = new Vector2(3012, 283);
                        fakeBalto.UpdateRecAndPosition();
                        fakeBalto.FacingRight = false;

     
                    }

                    if (timer > 15)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 5:
                    // As with state 3, moving past state 5 is left to FadeIn.
                    FadeIn(30);
                    break;
                case 6:
                    // Clears pending F-button prompts, puts the player back to standing and
                    // returns the chapter to normal play. These are the same steps SkipCutscene
                    // ends with.
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    break;

            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The world is drawn in three passes: background and parallax, then the camera-space
            // batch (map, NPCs, poofs, player, boss), then parallax and foreground on top.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                null, null, null, null,
                camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);

            player.Draw(s);
            if (game.CurrentChapter.CurrentBoss != null)
                game.CurrentChapter.CurrentBoss.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            // Dialogue and fades use StaticTransform, so they stay fixed on screen while the
            // camera follows the player.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend,
                null, null, null, Game1.currentMenuEffect,
                camera.StaticTransform);

            // Only one dialogue box is drawn per frame, and messengerBoy's takes priority over
            // fakeBalto's.
            if (messengerBoy != null && messengerBoy.Talking)
                messengerBoy.DrawDialogue(s);
            else if (fakeBalto != null && fakeBalto.Talking)
                fakeBalto.DrawDialogue(s);

            // The overlay matches the fade states in Play. State 3 draws DrawFade with 0, state 4
            // draws solid black over the whole screen, and state 5 draws DrawFade with 1.
            if (state == 3)
            {
                DrawFade(s, 0);
            }
            if (state == 4)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            }
            if (state == 5)
            {
                DrawFade(s, 1);
            }

            s.End();
        }
    }
}
