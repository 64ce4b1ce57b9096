/*
 * Plays the chapter-four scene in which the princess sends a bomb through a portal from her locker
 * room. The scene cuts to the battlefield map as the bomb lands, then returns to the room to grant
 * a quest. Play is a state machine driven by the base class's state and timer. States 0 to 5 run
 * in the locker room with the camera pinned to the fixed point camFollow. State 6 switches both
 * the camera and Draw to the Battlefield Outskirts map and steps through the bomb frames, and
 * states 7 and 8 return to the room for the closing talk. Most steps cast the current map to
 * PrincessLockerRoom, so the scene must only run while that map is current.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class BombIntoPastScene : Cutscene
    {
        /// <summary>
        /// Fixed camera target placed once in state 0. Nothing here moves it, so while it is
        /// followed the camera holds still over the room, and state 7 recentres on it after the
        /// battlefield cut.
        /// </summary>
        GameObject camFollow;
        
        NPC princess;
        NPC janitor;
        NPC randomNPC;
        /// <summary>
        /// Counts the exchanges in states 5 and 8. State 7 zeroes it so state 8 starts counting
        /// again from 0.
        /// </summary>
        int talkingState;

        Texture2D outskirts, parallax, sky, soldier, army, trojanHorse, outhouse, foreground;
        /// <summary>
        /// Set once when the bomb frames begin, so the arrival sound plays a single time and Draw
        /// starts overlaying frames.
        /// </summary>
        bool drawingBomb;
        /// <summary>
        /// Current bomb frame. State 6 advances it and ends at 40, and Draw uses it to pick the
        /// image.
        /// </summary>
        int cutseneFrame;
        /// <summary>
        /// Counts down Play calls until the next bomb frame.
        /// </summary>
        int cutsceneTimer = 5;

        /// <summary>
        /// Guards state 0's setup so it runs only once per instance, even after state 8 sets state
        /// back to 0.
        /// </summary>
        bool fadedIn;      

        /// <summary>
        /// Bomb-arrival frames, picked by their position in the dictionary's enumeration. Draw
        /// reads indices 0 to 22, so at least 23 entries are needed.
        /// </summary>
        Dictionary<string, Texture2D> bombArrives;

        public BombIntoPastScene(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            // Jumps to the same end as state 8: player pose, bomb flag, quest grant, janitor line
            // and return to gameplay. It reads princess, janitor and randomNPC, which are only
            // assigned on state 0's first frame, so a skip must come after that frame.
            base.SkipCutscene();
            princess.FacingRight = false;
            player.FacingRight = true;
            player.Position = new Vector2(287, -35);
            player.UpdatePosition();
            player.playerState = Player.PlayerState.standing;
            princess.ClearDialogue();
            randomNPC.ClearDialogue();
            // Set here as well as in state 5, so skipping still records the bomb as sent.
            game.ChapterFour.ChapterBooleans["sentBombIntoPast"] = true;

            princess.AddQuest(game.ChapterFour.wheresMySpaceship);
            // The remote accept grants the quest that states 7 and 8 would otherwise have reached
            // through dialogue.
            princess.AcceptQuestRemotely(game.ChapterFour.wheresMySpaceship);

            janitor.ClearDialogue();
            janitor.Dialogue.Add("Surprise!");

            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            // Releases the battlefield assets and NPCs loaded on state 0's first frame.
            UnloadContent();

            (game.CurrentChapter.CurrentMap as PrincessLockerRoom).ResetAnimationStates();
            if((game.CurrentChapter.CurrentMap as PrincessLockerRoom).beltActive)
            {
                (game.CurrentChapter.CurrentMap as PrincessLockerRoom).TurnBeltOnOff(false);
            }

        }

        public override void LoadContent()
        {
            base.LoadContent();

            (Game1.mapManager.maps["Battlefield Outskirts"] as BattlefieldOutskirts).LoadAssets();
            game.CurrentChapter.CurrentMap.LoadNPC("Napoleon", null, "student_male", false);
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male", false);
            game.CurrentChapter.CurrentMap.LoadNPC("Cleopatra", null, "student_male", false);
            game.CurrentChapter.CurrentMap.LoadNPC("Genghis", null, "student_male", false);
            game.CurrentChapter.CurrentMap.LoadNPC("Julius Caesar", new List<string> { "Helmet" }, "student_male", false);
            bombArrives = ContentLoader.LoadContent(content, "Maps\\History\\Outskirts\\BombCutscene");
            Sound.LoadSoundEvents(new string[] { "cutscene_tsar_bomb_appear" });
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // Each call mirrors LoadContent with the same arguments, so the two lists must be
            // changed together.
            game.CurrentChapter.CurrentMap.UnloadNPC("Napoleon", null, "student_male", false);
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male", false);
            game.CurrentChapter.CurrentMap.UnloadNPC("Cleopatra", null, "student_male", false);
            game.CurrentChapter.CurrentMap.UnloadNPC("Genghis", null, "student_male", false);
            game.CurrentChapter.CurrentMap.UnloadNPC("Julius Caesar", new List<string> { "Helmet" }, "student_male", false);
            (Game1.mapManager.maps["Battlefield Outskirts"] as BattlefieldOutskirts).UnloadAssets();
            Sound.UnloadSoundEvents(new string[] { "cutscene_tsar_bomb_appear" });
        }

        public override void Play()
        {
            base.Play();
            switch(state)
            {
                case 0:
                    // The princess, player and camera are set up on the first frame only, while
                    // FadeIn runs on every frame of state 0.
                    if (firstFrameOfTheState && !fadedIn)
                    {
                        fadedIn = true;
                        princess = game.ChapterFour.NPCs["The Princess"];
                        janitor = game.ChapterFour.NPCs["The Janitor"];
                        randomNPC = game.SideQuestManager.randomNPC;
                        // Closes the princess's current quest without notice before she is given
                        // new lines.
                        princess.CompleteQuestSilently(princess.Quest);
                        LoadContent();
                        princess.ClearDialogue();
                        princess.Dialogue.Add("Finally, you're here! Quick, give me the orb!");
                        princess.Dialogue.Add("...");
                        princess.FacingRight = false;
                        player.FacingRight = true;
                        player.Position = new Vector2(287, -35);
                        player.UpdatePosition();
                        player.playerState = Player.PlayerState.relaxedStanding;

                        camFollow = new GameObject();
                        // The rectangle and the position both sit at x 1000 and at the height of
                        // the centre of the player's vital rectangle. SetCenterInstantly then
                        // snaps the camera there with no pan.
                        camFollow.Rec = new Rectangle(1000, player.VitalRec.Center.Y, 1, 1);
                        camFollow.PositionX = 1000;
                        camFollow.PositionY = player.VitalRec.Center.Y;
                        camFollow.YScroll = true;
                        camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                    }
                    FadeIn(120);
                    break;

                case 1:
                    // Talking starts once timer reaches 60. The timer > 60 check below stops the
                    // state from advancing during those first ticks, when Talking is still false.
                    if (timer == 60)
                    {
                        princess.Talking = true;
                    }
                    if (princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }
                    if (!princess.Talking && timer > 60)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    // The scene waits here, polling PullLever every frame, until it returns true.
                    if((game.CurrentChapter.CurrentMap as PrincessLockerRoom).PullLever(PrincessLockerRoom.LeverType.portal))
                    {
                        state++;
                        timer = 0;
                        princess.FacingRight = true;
                    }
                    break;
                case 3:
                    // Unlike state 1 there is no delay: the princess starts talking on the first
                    // frame.
                    if(firstFrameOfTheState)
                    {
                        princess.ClearDialogue();
                        princess.Dialogue.Add("Ah-hahaha! It works! My time belt works!");
                        princess.Talking = true;
                    }
                    if(princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }
                    if(!princess.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 4:
                    // Same wait as state 2, this time for the belt lever.
                    if((game.CurrentChapter.CurrentMap as PrincessLockerRoom).PullLever(PrincessLockerRoom.LeverType.belt))
                    {
                        state++;
                        timer = 0;
                        princess.FacingRight = false;
                    }
                    break;

                case 5:
                    if(firstFrameOfTheState)
                    {
                        princess.ClearDialogue();
                        princess.Dialogue.Add("我 迫 不 及 待 想 要 重 新 开 始 ， 达 里 尔 ！ 一 旦 这 颗 炸 弹 进 入 传 送 门 ， 我 们 所 知 道 的 在 这 一 点 之 前 的 所 有 时 间 都 将 不 复 存 在 ！ 没 有 过 去 的 束 缚 ， 我 们 不 会 知 道 如 何 行 动 。 忘 掉 天 空 吧 ， {italics}星 星 {normal}将 成 为 极 限 ！ 不 — — 创 造 的 最 外 层 区 域 {italics}！ ");
                        
                        princess.Talking = true;
                    }
                    // UpdateInteraction is never called in state 5, so the player cannot page
                    // these lines; each one is replaced on a timer. Every switch sets timer to 5,
                    // so the thresholds count from 5. The first line shows for 350 ticks, then the
                    // others for 185, 245, 260, 295 and 305. talkingState 6 has no case, so the
                    // last line stays up until the bomb check below.
                    switch(talkingState)
                    {
                        case 0:
                            if (timer == 350)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("No! We can't afford to limit ourselves. Our freedom will be limitless, Daryl! Stop being stupid with your talk of limits!");
                                princess.Talking = true;
                                talkingState = 1;
                                timer = 5;
                            }
                            break;
                        case 1:
                            if(timer == 190)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("你 的 近 视 是 我 有 一 个 时 间 带 而 你 没 有 的 原 因 ！ 你 知 道 还 有 谁 {italics}{normal}没 有 时 间 带 吗 ？ 你 ！ ");
                                princess.Talking = true;
                                talkingState = 2;
                                timer = 5;
                            }
                            break;
                        case 2:
                            if (timer == 250)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("But that doesn't matter, we've worked too hard to fight now. Once history is gone, you and me and my time belt will go through the portal and together the three of us will have the emptiness of eternity all to ourselves.");
                                princess.Talking = true;
                                talkingState = 3;
                                timer = 5;
                            }
                            break;
                        case 3:
                            if (timer == 265)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("Won't that be neat? We'll have room for a breakfast nook and you can build that time belt you've always wanted! Then you can finally blow up the past and you won't have to worry about being locked in a bedroom all by yourself for six years being experimented on by all your mothers!");
                                princess.Talking = true;
                                talkingState = 4;
                                timer = 5;
                            }
                            break;
                        case 4:
                            if (timer == 300)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("Oh! And I bet Daddy will finally let me run away like he let my brothers and sisters do forever ago! He won't have any reason to keep me here if there's no past from where he would have done that in the first place!");
                                princess.Talking = true;
                                talkingState = 5;
                                timer = 5;
                            }
                            break;
                        case 5:
                            if (timer == 310)
                            {
                                princess.ClearDialogue();
                                princess.Dialogue.Add("Duh! Hahaha - I can't wait for you to meet my family, time belt. Maybe they can even move into our bedroom with us! We can lock them in there and they can never escape! I'm not sure where they all are but it shouldn't be too hard finding all 999 of them!");
                                princess.Talking = true;
                                talkingState = 6;
                                timer = 5;
                            }
                            break;
                    }
                    // This is checked every frame of state 5 whatever the dialogue is doing, so
                    // the bomb keeps moving while the princess talks and can cut her off at any
                    // talkingState. Because of the &&, PortalActivated is only asked once
                    // MoveBomb's returned value exceeds 1294.
                    if ((game.CurrentChapter.CurrentMap as PrincessLockerRoom).MoveBomb() > (1295 - 1) && (game.CurrentChapter.CurrentMap as PrincessLockerRoom).PortalActivated())
                    {
                        (game.CurrentChapter.CurrentMap as PrincessLockerRoom).TurnBeltOnOff(false);
                        state++;
                        timer = 0;
                        // Music is paused rather than stopped, so state 7 can resume it.
                        Sound.PauseCurrentMusic();
                        Sound.StopAllAmbience();
                        Sound.StopAllSoundEffects();
                        game.ChapterFour.ChapterBooleans["sentBombIntoPast"] = true;
                        // The player is placed on the battlefield map at x 1100, 891 below the
                        // map's top edge.
                        player.PositionX = 1100;
                        player.PositionY = (Game1.mapManager.maps["Battlefield Outskirts"].mapRec.Y + 891);
                        player.FacingRight = true;
                        player.UpdatePosition();
                        player.playerState = Player.PlayerState.relaxedStanding;
                        camera.SetCenterInstantly(player);
                        // The camera and the battlefield map are both set to a zoom of 0.75, so
                        // they agree.
                        camera.SetZoomInstantly(.75f);
                        Game1.mapManager.maps["Battlefield Outskirts"].ZoomLevel = .75f;

                        randomNPC.ClearDialogue();
                        // The side-quest NPC is renamed and reused as Napoleon for the battlefield
                        // line that opens state 6.
                        randomNPC.Name = "Napoleon";
                        randomNPC.displayName = "Napoleon";
                        randomNPC.Dialogue.Add("{italics}炸 弹 ！ {normal}噢 噢 ！ 多 么 好 的 建 议 ！ 现 在 我 不 认 为 你 们 中 的 任 何 一 个 人 能 够 无 中 生 有 的 构 建 出 一 个 ？ ");
                        randomNPC.Talking = true;
                        
                        camera.StartUpdate(player, game, Game1.mapManager.maps["Battlefield Outskirts"]);
                        // After StartUpdate the camera centre height is pinned at 225, and state 6
                        // keeps it there.
                        game.Camera.center.Y = 225;
                    }
                    break;

                case 6:
                    // The bomb frames only start once Napoleon's line has finished.
                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    else
                    {
                        if (!drawingBomb)
                        {
                            Sound.PlayGlobalSoundEvent("cutscene_tsar_bomb_appear");
                            drawingBomb = true;
                        }
                        // Worked example: starting at 5, frames 1 to 4 each arrive after 5 calls.
                        // Reaching frame 4 sets a 10-call wait for frame 5. Frames 6 to 40 then
                        // come every 5 calls, so frame 40 arrives after 20 + 10 + 175 = 205 calls.
                        cutsceneTimer--;
                        if (cutsceneTimer <= 0)
                        {
                            cutseneFrame++;
                            cutsceneTimer = 5;
                            if (cutseneFrame == 4)
                            {
                                cutsceneTimer = 10;
                            }
                            if(cutsceneTimer < 4)
                            {
                                cutsceneTimer = 6;
                            }
                            // Frame 40 ends the clip. Draw stops changing the image after frame
                            // 22, so the later frames hold the last image.
                            if (cutseneFrame == 40)
                            {
                                state++;
                                timer = 0;
                            }
                        }
                    }
                    // On the battlefield the camera follows the player instead of camFollow. Its
                    // centre height is clamped back to 225 whenever it goes above 226.
                    camera.StartUpdate(player, game, Game1.mapManager.maps["Battlefield Outskirts"]);
                    if(game.Camera.center.Y > 226)
                    {
                        game.Camera.center.Y = 225;
                    }
                    break;

                case 7:
                    //this is the same as the case 0 state, with a few differences
                    if (firstFrameOfTheState)
                    {
                        // The same pose as state 0 but without the fade, and music and ambience
                        // come back.
                        princess.FacingRight = false;
                        player.FacingRight = true;
                        player.Position = new Vector2(287, -35);
                        player.UpdatePosition();
                        player.playerState = Player.PlayerState.relaxedStanding;
                        camera.SetCenterInstantly(camFollow.PositionX, camFollow.PositionY);
                        Sound.ResumeCurrentMusic();
                        game.CurrentChapter.CurrentMap.PlayAmbience();

                        princess.ClearDialogue();
                        // GetRange copies every entry of the quest's dialogue except the last into
                        // a new list. The quest dialogue needs at least one entry, or the count of
                        // -1 makes GetRange throw.
                        princess.Dialogue = game.ChapterFour.wheresMySpaceship.QuestDialogue.GetRange(0, game.ChapterFour.wheresMySpaceship.QuestDialogue.Count - 1);
                        princess.Talking = true;
                    }
                    if (princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }
                    if (!princess.Talking)
                    {
                        state++;
                        timer = 0;
                        // Reset so state 8 counts its exchanges from 0.
                        talkingState = 0;
                    }
                    break;

                case 8:
                    if (firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("{bold}*爆 裂 声 * {normal} — — 在 哪 里 ？ {bold}*爆 裂 声 * {normal}你 能 听 到 我 吗 达 里 尔 ？ 喂 ？ 我 不 得 不 为 这 个 该 死 的 东 西 找 到 新 电 池 。 ");
                        janitor.Talking = true;
                    }
                    if(janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }

                    if(princess.Talking)
                    {
                        princess.UpdateInteraction();
                    }

                    // A new exchange starts only when both speakers are silent. talkingState then
                    // picks who speaks next: 1 the princess, 2 the janitor, 3 the princess, 4 the
                    // janitor, and 5 ends the scene.
                    if(!princess.Talking && !janitor.Talking)
                    {
                        janitor.ClearDialogue();
                        princess.ClearDialogue();

                        talkingState++;

                        if(talkingState == 1)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("We can all hear you fine! Daryl was just about to run off and get me a spaceship!");
                        }

                        if(talkingState == 2)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("...");
                            janitor.Dialogue.Add("I can't say I'm surprised.");
                        }

                        if(talkingState == 3)
                        {
                            princess.Talking = true;
                            princess.Dialogue.Add("Well you're going to be!");
                        }

                        if(talkingState == 4)
                        {
                            janitor.Talking = true;
                            janitor.Dialogue.Add("I hope you get the help you need, kid. I really do.");
                            janitor.Dialogue.Add("Hey Daryl, since it sounds like you're wrappin' up over there, how bout swingin' by my closet quick? I got somethin' for ya.");
                        }

                        if(talkingState == 5)
                        {
                            // This ends the scene the same way SkipCutscene does, apart from the
                            // room reset. fadedIn stays true, so state 0's setup would not run
                            // again.
                            talkingState = 0;
                            state = 0;
                            timer = 0;
                            player.playerState = Player.PlayerState.standing;
                            princess.ClearDialogue();

                            princess.AddQuest(game.ChapterFour.wheresMySpaceship);
                            princess.AcceptQuestRemotely(game.ChapterFour.wheresMySpaceship);

                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Surprise!");

                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                            UnloadContent();
                        }
                    }

                    break;
            }

            

            // Outside state 6 the camera tracks camFollow on the current map. The check runs after
            // the switch, so on the frame state 5 moves to 6 this update is also skipped, leaving
            // the battlefield camera set above.
            if(state != 6)
            {
                camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
            }
                        
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch(state)
            {
                case 6:
                    Game1.mapManager.maps["Battlefield Outskirts"].DrawBackgroundAndParallax(s, game.Camera);
                    // State 6 draws the Battlefield Outskirts map instead of the current one,
                    // using the transform GetTransform builds for that map.
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, Game1.mapManager.maps["Battlefield Outskirts"], game));
                    Game1.mapManager.maps["Battlefield Outskirts"].Draw(s);

                    // Four figures at fixed map positions. Caesar and Napoleon are cut from their
                    // sheets by source rectangles, and Napoleon flips once the bomb passes frame
                    // 1.
                    s.Draw(game.NPCSprites["Julius Caesar"], new Vector2(1752, 238), new Rectangle(1036, 0, 518, 398), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    s.Draw(game.NPCSprites["Napoleon"], new Vector2(1513, 245), new Rectangle(0, 0, 516, 388), Color.White, 0, Vector2.Zero, 1, (cutseneFrame > 1) ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0);
                    s.Draw(game.NPCSprites["Genghis"], new Vector2(1273, 241), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                    s.Draw(game.NPCSprites["Cleopatra"], new Vector2(2059, 258), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);

                    player.Draw(s);

                    if(drawingBomb)
                    {
                        // Frames 0 to 22 are drawn in turn at the map's left edge and top; from
                        // frame 23 on, frame 22 stays up.
                        if (cutseneFrame < 23)
                        {
                            s.Draw(bombArrives.ElementAt(cutseneFrame).Value, new Vector2(0, Game1.mapManager.maps["Battlefield Outskirts"].mapRec.Y), Color.White);
                        }
                        if (cutseneFrame > 22)
                        {
                            s.Draw(bombArrives.ElementAt(22).Value, new Vector2(0, Game1.mapManager.maps["Battlefield Outskirts"].mapRec.Y), Color.White);
                        }
                    }

                    s.End();
                    // The parallax and foreground layers go over the figures and the bomb. The
                    // dialogue then uses the static transform so it stays fixed on screen.
                    Game1.mapManager.maps["Battlefield Outskirts"].DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if (randomNPC != null && randomNPC.Talking)
                    {
                        randomNPC.DrawDialogue(s, false);
                    }

                    s.End();
                    break;

                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if (princess != null && princess.Talking)
                    {
                        princess.DrawDialogue(s, false);
                    }

                    if (janitor != null && janitor.Talking)
                    {
                        janitor.DrawDialogue(s, false);
                    }

                    // Only state 0 draws the fade over the room.
                    if (state == 0)
                    {
                        DrawFade(s, 1);
                    }

                    s.End();
                    break;
            }



        }


    }
}
