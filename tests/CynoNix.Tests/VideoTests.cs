/*
 * Tests video playback in two ways. One test checks VideoPlayer_Daryl's DrawVideo against a real
 * content video. The others check chapter three's opening cutscene, which wraps a video player,
 * either playing through or being skipped with Back. EnterChapterThreeOpening sets up the switch
 * into chapter three by hand. VideoOf reaches the MonoGame VideoPlayer inside the scene through
 * two private fields, so the tests can read its MediaState.
 */
using System;
using System.Threading;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class VideoTests
    {
        readonly GameFixture f;

        public VideoTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        /// <summary>DrawVideo reports done only once a started video has ended or been stopped.</summary>
        [Fact]
        public void DrawVideoIsDoneOnlyAfterStartAndTheEndOfPlayback()
        {
            const string path = "Cutscenes\\Credits";
            // The clip's own Duration sets the wait below, so the wait follows the asset.
            TimeSpan duration = f.Game.Content.Load<Video>(path).Duration;
            // StartVideo takes state and timer by ref; this test does not check them.
            int state = 0, timer = 0;

            VideoPlayer_Daryl video = new VideoPlayer_Daryl(f.Game.Content, path);
            Assert.False(video.DrawVideo(f.Game.spriteBatch, f.Game.Camera));
            video.StartVideo(ref state, ref timer);
            Assert.False(video.DrawVideo(f.Game.spriteBatch, f.Game.Camera));
            // Video plays in real time rather than in game frames, so the test sleeps for the
            // clip's length plus 100 ms before expecting done.
            Thread.Sleep(duration + TimeSpan.FromMilliseconds(100));
            Assert.True(video.DrawVideo(f.Game.spriteBatch, f.Game.Camera));
            video.Dispose();

            VideoPlayer_Daryl stopped = new VideoPlayer_Daryl(f.Game.Content, path);
            stopped.StartVideo(ref state, ref timer);
            // Stopping a started video counts as done without waiting for its end.
            stopped.Stop();
            Assert.True(stopped.DrawVideo(f.Game.spriteBatch, f.Game.Camera));
        }

        /// <summary>Chapter three begins with its opening video, as the end of chapter two hands over.</summary>
        void EnterChapterThreeOpening()
        {
            Start.Playing(f);
            Game1 game = f.Game;
            // Chapter two's Update adds the side-quest NPCs every frame before it hands over.
            game.SideQuestManager.AddNPCs();
            // The current map is unloaded before the chapter and map are swapped and the closet is
            // loaded.
            game.CurrentChapter.CurrentMap.UnloadContent();
            game.chapterState = Game1.ChapterState.chapterThree;
            game.CurrentChapter = game.ChapterThree;
            game.CurrentChapter.state = Chapter.GameState.Cutscene;
            // With currentScene cleared, the next frame builds the scene named by
            // chapterThreeScenes.
            game.CurrentChapter.currentScene = null;
            game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.ChapterThreeOpening;
            game.CurrentChapter.StartingPortal = JanitorCloset.ToArtHall;
            game.CurrentChapter.CurrentMap = Game1.mapManager.maps["Janitor's Closet"];
            // YScroll comes from the new map before its content loads, keeping the player's scroll
            // in step with the closet.
            game.Player.YScroll = game.CurrentChapter.CurrentMap.yScroll;
            game.CurrentChapter.CurrentMap.LoadContent();
            f.Frames(2);
            Assert.Equal("ChapterThreeOpening", game.CurrentChapter.currentScene.GetType().Name);
        }

        VideoPlayer VideoOf(Cutscene scene)
        {
            // The scene's videoPlayer field holds a wrapper, and the wrapper's own videoPlayer
            // field holds the MonoGame VideoPlayer.
            return (VideoPlayer)Start.Field(Start.Field(scene, "videoPlayer"), "videoPlayer");
        }

        /// <summary>
        /// The video plays to its end, the scene holds on until its own count has run, then hands
        /// over to the next opening scene.
        /// </summary>
        [Fact]
        public void ChapterThreeOpeningPlaysItsVideoThenMovesOn()
        {
            EnterChapterThreeOpening();
            Cutscene scene = f.Game.CurrentChapter.currentScene;
            Assert.Equal(MediaState.Playing, VideoOf(scene).State);

            // Waits up to 900 frames, stopping once the enum moves on.
            for (int i = 0; i < 900 && f.Game.ChapterThree.chapterThreeScenes == ChapterThree.ChapterThreeScenes.ChapterThreeOpening; i++)
                f.Frames(1);
            Assert.Equal(ChapterThree.ChapterThreeScenes.ChapterThreeOpeningTwo, f.Game.ChapterThree.chapterThreeScenes);
            // The enum changes first and the scene object is replaced on the next frame, hence
            // this extra frame.
            f.Frames(1);
            Assert.NotSame(scene, f.Game.CurrentChapter.currentScene);
        }

        [Fact]
        public void HoldingBackSkipsTheVideo()
        {
            EnterChapterThreeOpening();
            Cutscene scene = f.Game.CurrentChapter.currentScene;
            VideoPlayer player = VideoOf(scene);
            // Five frames in, the video is already playing when Back is held.
            f.Frames(5);
            f.Press(65, Keys.Back);
            Assert.Equal(MediaState.Stopped, player.State);
            Assert.Equal(ChapterThree.ChapterThreeScenes.ChapterThreeOpeningTwo, f.Game.ChapterThree.chapterThreeScenes);
            Assert.NotSame(scene, f.Game.CurrentChapter.currentScene);
        }
    }
}
