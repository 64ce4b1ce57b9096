/*
 * Plays a video clip over a black screen, then hands over to the CelebratingScienceDestruction
 * scene. Play loads the clip on its first frame and starts it when timer reaches 120. Draw paints
 * black behind the clip and moves state on once DrawVideo returns true after timer passes 600. In
 * state 1, Play sets the next chapter scene, clears currentScene and unloads the clip;
 * SkipCutscene does the same after stopping it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class HesGoneSuper : Cutscene
    {
        VideoPlayer_Daryl videoPlayer;
        public HesGoneSuper(Game1 g, Camera cam, Player player) : base(g, cam, player) 
        {
            allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();

            if(videoPlayer != null)
            {
                videoPlayer.Stop();
            }

            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            game.CurrentChapter.currentScene = null;
            game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.CelebratingScienceDestruction;
            player.playerState = Player.PlayerState.standing;
            timer = 0;
            UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\HesGoneSuper");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
           
            // This assumes LoadContent has run, since videoPlayer is only created there.
            videoPlayer.Dispose();
        }

        public override void Play()
        {
            base.Play();
            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

            switch(state)
            {
                case 0:
                    if(firstFrameOfTheState)
                    {
                        Sound.StopAllAmbience();
                        Sound.StopAllSoundEffects();
                        LoadContent();
                    }
                    if(timer == 120)
                    {
                        // state and timer are passed by reference, so StartVideo can change them
                        // directly.
                        videoPlayer.StartVideo(ref state, ref timer);
                    }
                    break;

                case 1:
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                    game.CurrentChapter.currentScene = null;
                    game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.CelebratingScienceDestruction;
                    player.playerState = Player.PlayerState.standing;
                    timer = 0;
                    UnloadContent();
                    break;
            }
            
        }


        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch(state)
            {
                case 0:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Game1.backgroundBlack);
                    s.End();

                    // The state change is made from Draw, so Play sees state 1 on its next call.
                    if(videoPlayer != null && videoPlayer.DrawVideo(s, camera))
                    {
                        if(timer > 600)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                case 2:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.Black);
                    s.End();
                    break;
            }
        }
    }
}
