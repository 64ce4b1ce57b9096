/*
 * Plays the chapter three opening video as a skippable cutscene, then hands off to the next
 * opening scene. On its first frame, state 0 in Play updates side quest dialogue, loads the video
 * and starts it. Draw polls the video, and once it reports done and timer passes 600, it moves to
 * state 1. State 1 shows a black screen until Play sees timer reach 120. Both the normal end and
 * SkipCutscene set the chapter to the ChapterThreeOpeningTwo scene, clear currentScene, reset
 * timer and unload the video.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Steamworks;

namespace CynoNix
{
    class ChapterThreeOpening : Cutscene
    {
        /// <summary>
        /// Created in LoadContent on the first frame of state 0 and disposed in UnloadContent. It
        /// is null before then, which is why Draw and SkipCutscene check it.
        /// </summary>
        VideoPlayer_Daryl videoPlayer;

        public ChapterThreeOpening(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Repeats the hand-off at the end of state 1 in Play, so skipping leaves the chapter in
        /// the same state and next scene as watching to the end. A change to one must be made to
        /// the other.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            if (videoPlayer != null) //stop the video early if it is currently playing
            {
                videoPlayer.Stop();
            }

            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            game.CurrentChapter.currentScene = null;
            game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.ChapterThreeOpeningTwo;
            timer = 0;
            UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\ChapterThreeOpening");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            videoPlayer.Dispose();
        }

        public override void Play()
        {
            base.Play();

            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        game.SideQuestManager.UpdateDialogueForCH3();

                        LoadContent();

                        // state and timer are passed by reference, so the video player can change
                        // them directly.
                        videoPlayer.StartVideo(ref state, ref timer, true);

                        // Stops the player's skills and sound before the video plays.
                        player.StopSkills(true);
                        player.StopSound();
                    }
                    break;
                case 1:
                    // Draw resets timer to 0 when state becomes 1, and the hand-off happens only
                    // on the update where timer equals 120 exactly.
                    if (timer == 120)
                    {
                        game.CurrentChapter.state = Chapter.GameState.Cutscene;
                        game.CurrentChapter.currentScene = null;
                        game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.ChapterThreeOpeningTwo;
                        timer = 0;
                        UnloadContent();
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
                    if (videoPlayer != null) //only begin timer after video has ended being played.
                    {
                        if (videoPlayer.DrawVideo(s, camera) == true)
                        {
                            // The 600 count only matters once DrawVideo returns true. Resetting
                            // timer here makes state 1's count of 120 start from zero.
                            if (timer > 600)
                            {
                                state += 1;
                                timer = 0;
                            }
                        }
                    }
                    break;
                case 1:
                    // Fills an area 1280 wide and the full virtual height with black under the
                    // static camera transform, covering the screen between the video and the next
                    // scene.
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.Black);
                    s.End();

                    break;
            }

            
        }
    }
}
