/*
 * Stages a short disguise scene in nine states advanced by Play. One borrowed NPC,
 * SideQuestManager.randomNPC, plays both speakers by having its names swapped between states.
 * After the talk, the screen fades out and the player's trenchcoat mode is switched on in the
 * dark. The scene then fades back for a last line, fades out again, sets the chapter flag and
 * forces the player onto the vents map. SkipCutscene reaches the same ending from any state, and
 * Draw's overlays follow the same state numbers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix {
    class BecomingTrenchcoat : Cutscene {
        /// <summary>
        /// Null until the first frame of state 0; its name fields are rewritten per state, and the
        /// changes stay on the shared object after the scene.
        /// </summary>
        private NPC randomNPC;

        public BecomingTrenchcoat(Game1 g, Camera cam, Player p) : base(g, cam, p) {
            allowedToSkip = true;
        }

        public override void SkipCutscene() {
            base.SkipCutscene();
            randomNPC.ClearDialogue();
            state = 0;
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
            game.ChapterThree.ChapterBooleans["movedToSideVents"] = true;
            // Checked rather than toggled blindly: a skip before case 4 finds the mode off, a skip
            // after it finds it on, and a second toggle would switch it back off.
            if (!player.TrenchcoatMode) {
                player.ToggleTrenchcoatMode();
            }
            // Same destination, facing and transition values as case 8.
            game.CurrentChapter.CurrentMap.ForceToNewMap(NorthHall.ToUpstairsRight, UpperVentsV.fromTrenchcoatQuest);
            player.FacingRight = false;
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
        }

        public override void LoadContent() {
            base.LoadContent();
            // Loaded on the first frame of state 0, well before case 4 toggles trenchcoat mode.
            EnemyContentLoader.Trenchcoat(MapClass.content);
        }

        public override void Play() {
            base.Play();
            switch (state) {
                case 0:
                    if (firstFrameOfTheState) {
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.displayName = "Alan";
                        randomNPC.Name = "Alan";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("...");
                    }
                    player.CutsceneUpdate();
                    // The line is raised at tick 120; before then Talking is false, so the timer >
                    // 2 * 60 test below keeps the scene from leaving on its first frame.
                    if (timer == 2 * 60) {
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking) {
                        randomNPC.UpdateInteraction();
                    }
                    if ((timer > 2 * 60) && (!randomNPC.Talking)) {
                        state++;
                        timer = 0;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 1:
                    if (firstFrameOfTheState) {
                        // Each speaking state renames the NPC on its first frame, replaces its
                        // dialogue, and advances only once UpdateInteraction has closed it.
                        randomNPC.displayName = "Paul";
                        randomNPC.Name = "Paul";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Are you wearing that UNDER your clothes? What's wrong with you?");
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking) {
                        randomNPC.UpdateInteraction();
                    }
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!randomNPC.Talking) {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState) {
                        randomNPC.displayName = "Alan";
                        randomNPC.Name = "Alan";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add(
                            "Put them on like a normal human! On TOP of your other clothes. Is this how you always wear new stuff? My god.");
                        randomNPC.Talking = true;
                    }
                    player.CutsceneUpdate();
                    if (randomNPC.Talking) {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!randomNPC.Talking) {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    // Cases 3, 5 and 7 never change state themselves; they rely on the fade call
                    // alone to move on.
                    FadeOut(1 * 60);
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 4:
                    // After 15 ticks of black the mode is toggled, so the costume change happens
                    // while Draw covers the screen.
                    if (timer > .25 * 60) {
                        state++;
                        timer = 0;
                        player.ToggleTrenchcoatMode();
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    break;
                // Cases 5 to 7 skip player.CutsceneUpdate, so the player stays in relaxedStanding
                // until case 8 sets standing.
                case 5:
                    FadeIn(1 * 60);

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 6:
                    if (firstFrameOfTheState) {
                        randomNPC.displayName = "Paul";
                        randomNPC.Name = "Paul";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Alright, you look good. As good as one of those slimy bastards can look, at least.");
                        randomNPC.Dialogue.Add("Let's go.");
                        randomNPC.Talking = true;
                    }
                    if (randomNPC.Talking) {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!randomNPC.Talking) {
                        state++;
                        timer = 0;
                    }
                    break;
                case 7:
                    FadeOut(2 * 60);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                case 8:
                    //THIS HAPPENS AFTER THE FADE
                    state = 0;
                    timer = 0;
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    game.ChapterThree.ChapterBooleans["movedToSideVents"] = true;
                    game.CurrentChapter.CurrentMap.ForceToNewMap(NorthHall.ToUpstairsRight, UpperVentsV.fromTrenchcoatQuest);
                    player.FacingRight = false;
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
            if (randomNPC != null && randomNPC.Talking) {
                randomNPC.DrawDialogue(s, false);
            }
            // Unlike the sea scene, there is no overlay in state 0, so this scene opens already
            // visible; states 4 and 8 get the solid black rectangle, and states 3, 5 and 7 get the
            // fades.
            if (state == 5) {
                DrawFade(s, 1f);
            }
            else if ((state == 3) || (state == 7)) {
                DrawFade(s, 0f);
            }
            else if ((state == 8) || (state == 4)) {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
            }
            s.End();
        }
    }
}
