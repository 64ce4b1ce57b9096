/*
 * Runs a nine-state rescue scene at sea, advanced once per call to Play. It borrows the shared
 * SideQuestManager.randomNPC as a speaker and places the NPC registered as "Count Roger" invisible
 * in the water. It then alternates fades, timed speech and dialogue: Roger becomes visible while
 * the screen is black, talks, and after the last fade is moved to "Outside the Castle" as the
 * player is forced onto that map. SkipCutscene jumps straight to the same ending, and Draw picks
 * its overlay from the same state numbers that Play uses for fades.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    class CountRogerDrowning : Cutscene {
        private NPC countRoger;
        private NPC chris;
        public CountRogerDrowning(Game1 g, Camera cam, Player p) : base(g, cam, p) {
            // With skipping allowed, SkipCutscene must leave the game exactly as case 8 does.
            allowedToSkip = true;
        }

        public override void SkipCutscene() {
            base.SkipCutscene();
            chris.ClearDialogue();
            countRoger.ClearDialogue();
            countRoger.Alpha = 1;
            countRoger.MapName = "Outside the Castle";
            state = 0;
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
            // Set here because a skip may come before case 4, which is where the flag is normally
            // set.
            game.ChapterThree.ChapterBooleans["pulledRogerFromWater"] = true;
            game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "The Sea", Portal.DoorType.none),
                OutsideTheCastle.fromTerrace);
            // The same two assignments follow ForceToNewMap in case 8, so skipping and finishing
            // end with identical map-transition values.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
        }

        public override void Play() {
            base.Play();

            // The as cast yields null unless the registered entry is a CountRoger, and this call
            // would then throw.
            if (countRoger != null) {
                (countRoger as CountRoger).CutsceneFloat();
            }
            switch (state) {
                case 0:
                    if (firstFrameOfTheState) {
                        LoadContent();
                        // randomNPC is a shared object, so the new name and dialogue stay on it
                        // after the scene ends.
                        chris = game.SideQuestManager.randomNPC;
                        chris.displayName = "Captain Cascioli";
                        chris.Name = "Captain Cascioli";
                        chris.ClearDialogue();
                        chris.Dialogue.Add("Ho! Looks like we have a bag of trash floating by.");
                        countRoger = game.SideQuestManager.nPCs["Count Roger"];
                        countRoger.MapName = "The Sea";
                        // Position and Rec are both set so the two agree at (1377, 134) from the
                        // first frame; Alpha 0 keeps the NPC unseen until case 4.
                        countRoger.PositionX = 1377;
                        countRoger.PositionY = 134;
                        countRoger.RecY = 134;
                        countRoger.RecX = 1377;
                        countRoger.Alpha = 0f;
                        countRoger.FacingRight = false;
                    }
                    // Case 0 holds for 120 ticks, two seconds at 60 ticks per second, while Draw
                    // covers the screen in black.
                    if (timer > 2 * 60) {
                        state++;
                        timer = 0;
                        player.dancing = true;
                        player.FacingRight = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                // Nothing in cases 1, 3, 5 or 7 changes state; each relies on its fade call alone
                // to move on.
                case 1:
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    //fade in
                    FadeIn(4f * 60);
                    break;
                case 2:
                    // The exact tick checks make each cue fire once: the first line shows from
                    // tick 60 to 240, the second from 600 to 780.
                    if (timer == 1 * 60) {
                        chris.Talking = true;
                    }
                    if (timer == 4 * 60) {
                        chris.Talking = false;
                    }
                    if (timer == 10 * 60) {
                        chris.ClearDialogue();
                        chris.Dialogue.Add("Can't have garbage floating around. Hold on, we'll hoist 'er up.");
                        chris.Talking = true;
                    }
                    if (timer == 13 * 60) {
                        chris.Talking = false;
                    }
                    // The scene leaves as soon as timer passes 250 and the map reports
                    // CountRogerFloats, so a float reported at tick 300 cuts the scene before the
                    // second line at 600. The current map must be TheSea, or the as cast yields
                    // null.
                    if (timer > 250 && (game.CurrentChapter.CurrentMap as TheSea).CountRogerFloats()) {
                        state++;
                        timer = 0;
                        chris.Talking = false;
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 3:
                    FadeOut(1 * 60);
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 4:
                    // After 15 ticks of black (.25 * 60), Roger is made visible and the rescue
                    // flag is set while nothing can be seen.
                    if (timer > .25 * 60) {
                        state++;
                        timer = 0;
                        countRoger.Alpha = 1;
                        game.ChapterThree.ChapterBooleans["pulledRogerFromWater"] = true;
                    }
                    break;
                case 5:
                    FadeIn(1 * 60);
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 6:
                    if (firstFrameOfTheState) {
                        countRoger.ClearDialogue();
                        countRoger.Dialogue.Add("Servant! You have saved me from the blasted watery hell!");
                        countRoger.Dialogue.Add(
                            "You've caught me relocating. It's time I escaped those miserable, jealous bats for good. An immortal being such as I should live in a castle.");
                        countRoger.Dialogue.Add("Onward, servant! To my new home!");
                        countRoger.Talking = true;
                    }
                    if (countRoger.Talking) {
                        countRoger.UpdateInteraction();
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The scene moves to the closing fade only once the last line has been
                    // dismissed through UpdateInteraction.
                    if (!countRoger.Talking) {
                        state++;
                        timer = 0;
                    }
                    break;
                case 7:
                    FadeOut(2 * 60);
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 8:
                    //THIS HAPPENS AFTER THE FADE
                    countRoger.MapName = "Outside the Castle";
                    state = 0;
                    timer = 0;
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    game.CurrentChapter.CurrentMap.ForceToNewMap(new Portal(0, 0, "The Sea", Portal.DoorType.none),
                        OutsideTheCastle.fromTerrace);
                    game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                    game.CurrentChapter.CurrentMap.enteringMap = false;
                    break;
            }
        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect,
                camera.StaticTransform);
            //dialogue
            if (countRoger != null && countRoger.Talking) {
                countRoger.DrawDialogue(s, false);
            }
            // chris's lines are drawn only in state 2, the only state that raises its Talking
            // flag.
            if (state == 2) {
                if (chris.Talking) {
                    chris.DrawDialogue(s, false);
                }
            }
            // Overlays pair with Play: DrawFade 1f for the fade-in states 1 and 5, 0f for the
            // fade-out states 3 and 7, and a solid black 1280 by 720 rectangle for states 0, 4 and
            // 8.
            if ((state == 1) || (state == 5)) {
                DrawFade(s, 1f);
            }
            else if ((state == 3) || (state == 7)) {
                DrawFade(s, 0f);
            }
            else if ((state == 8) || (state == 4) || (state == 0)) {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            }
            s.End();
        }
    }
}
