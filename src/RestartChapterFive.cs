/*
 * Restarts chapter five as a scripted sequence in two states. State 0 keeps the scene running
 * under a white fade. State 1 resets the chapter, five named maps, the player's library card and
 * all sound, then points the chapter at South Hall with a new opening scene. Draw follows the same
 * two states, showing the live scene and then a plain white screen while the reset runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class RestartChapterFive : Cutscene
    {
        public RestartChapterFive(Game1 g, Camera cam, Player player) : base(g, cam, player) { }

        public override void Play()
        {
            base.Play();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            switch (state)
            {
                case 0:
                    // Player and camera keep updating so the scene under the fade stays live;
                    // nothing in this case changes state itself.
                    player.CutsceneUpdate();
                    FadeOut(150f);
                    break;

                case 1:
                    //reset chapter five
                    game.ChapterFive.ResetChapter();
                    // The old map is unloaded before CurrentMap is swapped to South Hall, so the
                    // content released belongs to the map being left.
                    game.CurrentChapter.CurrentMap.UnloadContent();
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    game.CurrentChapter.currentScene = null;
                    // currentScene is nulled and the scene enum is set to CH5Opening2 while the
                    // chapter stays in Cutscene state, which makes the new opening the next scene.
                    game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.CH5Opening2;
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.StartingPortal = SouthHall.ToMainLobby;
                    game.CurrentChapter.CurrentMap = Game1.mapManager.maps["South Hall"];
                    // YScroll is copied after CurrentMap is reassigned, so it takes South Hall's
                    // value.
                    Game1.g.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;

                    Chapter.lastMap = "Main Lobby";
                    Game1.mapManager.maps["Main Lobby 2"].ResetMap();
                    Game1.mapManager.maps["Detention"].ResetMap();
                    Game1.mapManager.maps["Axis of Literature 2"].ResetMap();
                    Game1.mapManager.maps["The Far Side 2"].ResetMap();
                    Game1.mapManager.maps["South Hall 2"].ResetMap();

                    player.RemoveStoryItem("Library Card", 1);
                    Sound.StopAllAmbience();
                    Sound.StopAllMusic();
                    Sound.StopAllSoundEffects();
                    game.CurrentChapter.CurrentMap.CheckSongChangeOnEnter();
                    game.CurrentChapter.CurrentMap.LoadContent();
                    timer = 0;

                    player.ResetStatus();
                    // Both prompt lists are cleared so button prompts from the old map do not
                    // carry over.
                    Chapter.effectsManager.fButtonRecs.Clear();
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    timer = 0;
                    UnloadContent();
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    player.Draw(s);

                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    DrawFadeWhite(s, 0f);

                    s.End();

                    break;

                case 1:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // A full white cover, 1280 wide and as tall as the virtual resolution, hides
                    // the map while it is swapped and reloaded.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.White);

                    s.End();
                    break;
            }
        }
    }
}
