/*
 * Ends a chapter with a scripted sequence, then switches the game to the next chapter's opening
 * scene. Play steps through states 0 to 10: fade out of the fight, reposition the player on black,
 * queued dialogue between three NPCs, map animations that each return true when finished, a white
 * flash that decays, a timed black card with an image, and finally the chapter handover. Draw
 * renders full gameplay in state 0 and only the map, dialogue boxes and overlays afterward.
 * LoadContent runs on the last frame of state 1, and UnloadContent must run while the current map
 * is still an AxisOfLiterature.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Linq;

namespace CynoNix
{
    class ChapterThreeEnd : Cutscene
    {
        NPC janitor;
        NPC randomNPC;
        /// <summary>
        /// Taken from the chapter's NPC table under the key "JP" and cast to JP.
        /// </summary>
        JP jp;
        /// <summary>
        /// Counts dialogue steps inside a state. States 2 and 8 reset it, and state 4 resets it
        /// when it finishes.
        /// </summary>
        int talkingState;
        /// <summary>
        /// Opacity of a full-screen white overlay drawn in every state after 0. It stays 0 until
        /// state 5 sets it to 1, and state 6 lowers it again.
        /// </summary>
        float whiteAlpha;

        /// <summary>
        /// Guards the teleport-out sound, because state 7 re-runs its branch every frame until the
        /// animation ends.
        /// </summary>
        bool playedTeleOut;

        // Freebie
        bool fadedIn;
        /// <summary>
        /// Full-screen image drawn during part of state 9. It is loaded in LoadContent, so it
        /// exists only after state 1.
        /// </summary>
        Texture2D fewdays;

        public ChapterThreeEnd(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the chapter handover, repeating case 10. UnloadContent comes first
        /// because it casts CurrentMap to AxisOfLiterature, and that map is replaced a few lines
        /// later.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            timer = 0;
            UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadContent();
            game.chapterState = Game1.ChapterState.chapterFour;
            game.CurrentChapter = game.ChapterFour;
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            // Clearing currentScene while ChapterFourOpeningOne is set gives the new chapter that
            // scene to start in its Cutscene state.
            game.CurrentChapter.currentScene = null;
            (game.CurrentChapter as ChapterFour).chapterFourScenes = ChapterFour.ChapterFourScenes.ChapterFourOpeningOne;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.StartingPortal = JanitorCloset.ToArtHall;

            game.CurrentChapter.CurrentMap = Game1.mapManager.maps["Janitor's Closet"];
            Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
            Chapter.lastMap = "East Hall";
            Sound.StopTrack("jp_theme");
            Sound.StopAllAmbience();
            Sound.StopAllMusic();
            Sound.StopAllSoundEffects();
            game.CurrentChapter.CurrentMap.LoadContent();
            timer = 0;
            player.ResetStatus();
            Chapter.effectsManager.fButtonRecs.Clear();
            Chapter.effectsManager.foregroundFButtonRecs.Clear();
        }

        /// <summary>
        /// Called from Play at the end of state 1, not at the start. It clears CurrentBoss and
        /// SecondBoss, which Draw case 0 still draws, so calling it earlier would make that draw
        /// dereference null.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            (game.CurrentChapter.CurrentMap as AxisOfLiterature).SwitchToCutscene();
            game.CurrentChapter.BossFight = false;
            game.CurrentChapter.CurrentBoss = null;
            game.CurrentChapter.SecondBoss = null;

            fewdays = Cutscene.content.Load<Texture2D>("Cutscenes\\fewdays");
            // This list must match the one passed to UnloadSoundEvents.
            Sound.LoadSoundEvents(new string[] { "popup_prologue_end", "jp_teleport_in", "jp_teleport_out", "axis_disappear" }, 1);

        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            (game.CurrentChapter.CurrentMap as AxisOfLiterature).UnloadContent();
            (game.CurrentChapter.CurrentMap as AxisOfLiterature).JPCutsceneVersion = false;

            Sound.UnloadSoundEvents(new string[] { "popup_prologue_end", "jp_teleport_in", "jp_teleport_out", "axis_disappear" }, 1);

        }

        public override void Play()
        {
            base.Play();

            Chapter.effectsManager.Update();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Fetches the NPCs every later state uses; states 1 to 8 need janitor and
                        // jp to be non-null.
                        if (!fadedIn)
                        {
                            janitor = game.ChapterThree.NPCs["The Janitor"];
                            jp = game.ChapterThree.NPCs["JP"] as JP;
                            jp.hasRobatto = true;
                            Chapter.effectsManager.EmptyNotificationQueue();
                            Game1.g.Player.UnlockCharacterBio("JP");
                            randomNPC = game.SideQuestManager.randomNPC;
                            randomNPC.Name = "Literature Guardian";
                            randomNPC.displayName = "Literature Guardian";

                            game.ChapterThree.Synopsis += "\n\nYou uncovered many secrets within the labrynthine halls of Dr. Frankenstein's humble abode, such as the fact that the castle belonged to Dr. Frankenstein. While you were there you also borrowed some lab supplies for The Princess and finally found her a suitable wrench, just before finding the Literature Axis, meeting Mr. Robbato /again/ AND learning another secret of Dr. Frankenstein's castle: that Dr. Frankenstein wasn't Dr. Frankenstein at all, but an imposter!\n\nIt was that Literature Honor Student up to her old tricks again! A legendary two-on-one battle between you, the Honor Student and the Vice Principal ensued. You deftly managed to gain the upper hand in the fight and subdued your powerful opponents. It was looking as if you were finally about to get some answers when a blinding flash of blue knocked you back.\n\nOut of thin air appeared that very special person from the end of the previous synposis! You did not actually recognize him, of course - you instead stared in shock and horror as he snatched up the broken Vice Principal, zapped away the entire machine, and vaporized the Honor Student. Before disappearing as fast as he arrived, he let you know that he could have vaporized you also, but he did not have the proper notarized documentation allowing him to do so.\n\nWhat a relief that was!";

                            fadedIn = true;
                        }
                    }

                    // State 0 keeps the player on the full update rather than the cutscene update
                    // while the screen fades out over 120.
                    player.Update();
                    FadeOut(120);
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        Sound.StopTrack(game.CurrentChapter.CurrentMap.currentBackgroundMusic.ToString(), true);
                        Sound.StopAllSoundEffects();
                        Sound.StopAllAmbience();
                        // A pending quest held by the janitor is completed without notifications
                        // before the scene continues.
                        if (janitor.Quest != null)
                        {
                            janitor.CompleteQuestSilently(janitor.Quest);
                        }
                        // The player is placed at x 791, 550 below the map rectangle's top, behind
                        // the black overlay that Draw adds in state 1.
                        player.Position = new Vector2(791, game.CurrentChapter.CurrentMap.mapRec.Y + 550);
                        player.UpdatePosition();
                        player.FacingRight = true;
                        game.Camera.SetCenterInstantly(player);
                    }
                    player.CutsceneUpdate();
                    // The state waits more than 60 ticks and until the player has landed on a
                    // platform before loading content and moving on.
                    if (timer > 60 && player.CurrentPlat != null)
                    {
                        LoadContent();
                        state++;
                        timer = 0;
                        Sound.PlayGlobalSoundEvent("popup_prologue_end");
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("Jesus Daryl... You did it. That book ain't meant for mortal hands.");
                        janitor.Dialogue.Add("Uh. Why don't you go give that big machine a few whacks and see what happens?");
                        // jp is assigned to this map now, before state 3 starts the teleport-in
                        // animation.
                        jp.MapName = "Axis of Literature";
                        talkingState = 0;
                    }
                    player.CutsceneUpdate();
                    if (janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    // The janitor's box opens exactly when timer reaches 120. The timer > 120 test
                    // below stops the state from ending during that delay, while Talking is still
                    // false.
                    if (timer == 120)
                    {
                        janitor.Talking = true;
                    }
                    if (!janitor.Talking && timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("jp_teleport_in");
                    }

                    // The theme starts 55 ticks after the teleport-in sound, while the map
                    // animation is still running.
                    if (timer == 55)
                    {
                        Sound.PlayTrack("jp_theme", false, "_play");
                    }
                    // PlayJPTeleportIn is polled every frame, and the state ends on the first
                    // frame it returns true.
                    if ((game.CurrentChapter.CurrentMap as AxisOfLiterature).PlayJPTeleportIn())
                    {
                        state++;
                        timer = 0;
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    player.CutsceneUpdate();
                    break;
                case 4:
                    if (firstFrameOfTheState)
                    {
                        jp.ClearDialogue();
                        // jp speaks first; the following steps begin only after this line is
                        // dismissed.
                        jp.Dialogue.Add("{bold}这 里 到 底 发 生 了 什 么 。 {normal}");
                        jp.Talking = true;
                        randomNPC.Name = "Literature Guardian";
                        randomNPC.displayName = "Literature Guardian";
                        randomNPC.CurrentDialogueFace = "Worried";
                    }
                    jp.CutsceneFloat();
                    // Only one NPC updates per frame, in priority order, so only one conversation
                    // advances at a time.
                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    else
                    if (janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    else if (jp.Talking)
                    {
                        jp.UpdateInteraction();
                    }
                    // When all three are silent, every queue is cleared and talkingState picks the
                    // next speaker: 1 randomNPC, 2 jp, 3 randomNPC, 4 end the state. jp's first
                    // line is what moves the count from 0 to 1.
                    if (!randomNPC.Talking && !janitor.Talking && !jp.Talking)
                    {
                        randomNPC.ClearDialogue();
                        janitor.ClearDialogue();
                        jp.ClearDialogue();
                        talkingState++;
                        if (talkingState == 1)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Dialogue.Add("..Juh--- JP... we have it under control, I swea--");
                        }
                        if (talkingState == 2)
                        {
                            jp.Talking = true;
                            jp.Dialogue.Add("Don't bullshit me, Monica! Look at Robatto! You got your ass handed to you! You're done!");
                        }
                        if (talkingState == 3)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Dialogue.Add("No! Wait, just hold o-- !!");
                        }
                        if (talkingState == 4)
                        {
                            state++;
                            timer = 0;
                            talkingState = 0;
                        }
                    }

                    break;
                case 5:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayGlobalSoundEvent("axis_disappear");
                    }

                    // When the machine animation reports done, whiteAlpha is set to 1, so the next
                    // frame is drawn fully white.
                    if ((game.CurrentChapter.CurrentMap as AxisOfLiterature).PlayMachineDisappear())
                    {
                        Sound.PlayGlobalSoundEvent("object_axis_stop");
                        state++;
                        timer = 0;
                        whiteAlpha = 1;
                    }
                    jp.CutsceneFloat();
                    break;
                case 6:
                    if (firstFrameOfTheState)
                    {
                        // jp's queue is empty here, because the last dialogue step in state 4
                        // cleared it.
                        jp.Dialogue.Add("I'm not done with you yet, Daryl.");
                        jp.Dialogue.Add("You're lucky I don't have the proper clearance to kill you yet, but you can bet your ass I'm gonna file a request to destroy you as soon as I'm gone!");
                        jp.Dialogue.Add("Don't move!");
                    }

                    jp.CutsceneFloat();

                    // The 0.0083333335 step is about 1/120, so fading from 1 starts at timer 100
                    // and reaches 0 around timer 220. jp starts talking only after timer passes
                    // 300.
                    if (timer > 300)
                    {
                        jp.Talking = true;
                    }
                    else if (timer >= 100)
                    {
                        whiteAlpha -= 0.0083333335f;
                    }

                    if (jp.Talking)
                    {
                        jp.UpdateInteraction();
                    }
                    // The timer > 300 check keeps the state from ending before jp's box has
                    // opened.
                    if (!jp.Talking && timer > 300)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 7:
                    // jp.CutsceneFloat runs until posYOffset is exactly 0; only then does the
                    // teleport-out start.
                    if (jp.posYOffset == 0)
                    {
                        if (!playedTeleOut)
                        {
                            playedTeleOut = true;
                            Sound.PlayGlobalSoundEvent("jp_teleport_out");
                        }

                        // jp_theme stops on the frame the teleport-out animation reports
                        // completion.
                        if ((game.CurrentChapter.CurrentMap as AxisOfLiterature).PlayJPTeleportOut())
                        {
                            state++;
                            timer = 0;
                            Sound.StopTrack("jp_theme");
                        }
                    }
                    else
                    {
                        jp.CutsceneFloat();
                    }
                    break;
                case 8:
                    if (firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("...");
                        janitor.Dialogue.Add("Well ya better get outta here, Daryl! What are you just standin' around for?");
                        talkingState = 0;
                        // Records the encounter in the chapter flags and checks the achievement
                        // before the final line plays.
                        game.ChapterThree.ChapterBooleans["encounteredJP"] = true;
                        game.CheckAchievementUnlock(AchievementManager.Achievement.Pff_Whos_This_Guy);
                    }
                    if (janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    // The janitor's line uses the same 120-tick delay pattern as state 2.
                    if (timer == 120)
                    {
                        janitor.Talking = true;
                    }
                    if (!janitor.Talking && timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                case 9:
                    // Freebie
                    if (timer == 179)
                    {
                        Sound.PlayGlobalSoundEvent("ambience_ethereal_stop");
                        Sound.StopAllAmbience();
                        Sound.StopAllMusic();
                        Sound.StopAllSoundEffects();
                    }
                    if (timer == 180)
                    {
                        Sound.PlayGlobalSoundEvent("popup_prologue_end");
                    }
                    if (timer > 560)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Hands control to the next chapter. UnloadContent and the map unload run first,
                // while CurrentMap is still the AxisOfLiterature.
                case 10:
                    {
                        UnloadContent();
                        game.CurrentChapter.CurrentMap.UnloadContent();

                        game.chapterState = Game1.ChapterState.chapterFour;
                        game.CurrentChapter = game.ChapterFour;
                        game.CurrentChapter.state = Chapter.GameState.Cutscene;
                        game.CurrentChapter.currentScene = null;
                        (game.CurrentChapter as ChapterFour).chapterFourScenes = ChapterFour.ChapterFourScenes.ChapterFourOpeningOne;

                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.StartingPortal = JanitorCloset.ToArtHall;

                        // The new map's content is loaded only after it is assigned and after all
                        // sound is stopped, and the player's YScroll is taken from the new map.
                        game.CurrentChapter.CurrentMap = Game1.mapManager.maps["Janitor's Closet"];
                        Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
                        Chapter.lastMap = "East Hall";
                        Sound.PlayGlobalSoundEvent("ambience_ethereal_stop");
                        Sound.StopAllAmbience();
                        Sound.StopAllMusic();
                        Sound.StopAllSoundEffects();
                        game.CurrentChapter.CurrentMap.LoadContent();
                        timer = 0;
                        player.ResetStatus();
                        // The button prompt rectangles are cleared, so none from this chapter are
                        // drawn in the next.
                        Chapter.effectsManager.fButtonRecs.Clear();
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                // State 0 draws the full gameplay frame (bosses, HUD, damage numbers) under the
                // fade-out. It needs CurrentBoss and SecondBoss to be non-null until LoadContent
                // clears them.
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    // Map
                    game.CurrentChapter.CurrentMap.Draw(s);
                    // NPCs
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    // Enemies and Hazards
                    game.CurrentChapter.CurrentBoss.Draw(s);
                    game.CurrentChapter.SecondBoss.Draw(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
                    s.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    Chapter.effectsManager.DrawSkillEffects(s);
                    game.CurrentChapter.CurrentMap.DrawEnemyDamage(s);
                    player.DrawDamage(s);
                    game.CurrentChapter.CurrentMap.DrawPortalInfo(s);
                    s.End();

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    game.CurrentChapter.HUD.Draw(s);
                    // The low-health tint shows below a quarter of maximum health; with a maximum
                    // of 100, that is 24 or less.
                    if (player.Health < player.totalMaxHealth / 4)
                    {
                        s.Draw(Game1.lowHealthTint, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.White * game.CurrentChapter.tintAlpha);
                    }
                    DrawFade(s, 0);
                    s.End();
                    break;
                // After state 0 only the map layers are drawn in world space, with dialogue and
                // overlays on top in screen space.
                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    // Map
                    game.CurrentChapter.CurrentMap.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // Each box is drawn only while its NPC talks. The null checks cover frames
                    // before state 0 has assigned the fields.
                    if (janitor != null && janitor.Talking)
                    {
                        janitor.DrawDialogue(s, false);
                    }
                    if (randomNPC != null && randomNPC.Talking)
                    {
                        randomNPC.DrawDialogue(s, false);
                    }
                    if (jp != null && jp.Talking)
                    {
                        jp.DrawDialogue(s, false);
                    }
                    // Drawn every frame after state 0. It is invisible while whiteAlpha is 0 and
                    // gives the full flash when state 5 sets it to 1.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White * whiteAlpha);
                    if (state == 1)
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    // Freebie
                    else if (state == 9)
                    {
                        // The black fill begins at 180, the same tick the jingle plays in Play.
                        if (timer >= 180)
                        {
                            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                        }
                        if (timer > 360 && timer < 540)
                        {
                            s.Draw(fewdays, new Rectangle(0, 0, 1280, 720), Color.White);
                        }

                    }
                    // Freebie
                    else if (state == 10)
                    {
                        // State 10 is fully black, so the frame of the chapter switch shows
                        // nothing.
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                    }
                    s.End();
                    break;
            }
        }
    }
}
