using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class SoundTests
    {
        readonly GameFixture f;

        public SoundTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        static void InOrder(List<string> log, params string[] lines)
        {
            int at = -1;
            foreach (string line in lines)
            {
                int next = log.FindIndex(at + 1, l => l.StartsWith(line));
                Assert.True(next > at, "\"" + line + "\" not found in order in:\n" + string.Join("\n", log));
                at = next;
            }
        }

        /// <summary>
        /// The Dark Alleyway loads its zone bank, plays its music and a sound effect; pausing and
        /// resuming reach the engine as Pause_All and Resume_All.
        /// </summary>
        [Fact]
        public void PlayPostsTheMapsBankMusicAndEffectsAndPauseAndResume()
        {
            List<string> log = WwiseLog.During(() =>
            {
                Start.Playing(f);
                f.Press(Keys.Escape);
                f.Press(Keys.Back);
            });
            InOrder(log, "LoadBank Sound Banks\\noir.bnk", "PostEvent noir_intro_play", "PostEvent object_noir_controls_drop",
                "PostEvent Pause_All", "PostEvent Resume_All");
        }

        [Fact]
        public void AmbienceIsStartedAndStoppedOnlyOnce()
        {
            List<string> log = WwiseLog.During(() =>
            {
                Sound.PlayAmbience("ambience_test");
                Sound.PlayAmbience("ambience_test");
                Sound.StopAmbience("ambience_test");
                Sound.StopAmbience("ambience_test");
                Sound.StopAmbience("ambience_never_started");
            });
            Assert.Single(log, l => l.StartsWith("PostEvent ambience_test_play "));
            Assert.Single(log, l => l.StartsWith("PostEvent ambience_test_stop "));
            Assert.DoesNotContain(log, l => l.Contains("ambience_never_started"));
            Assert.DoesNotContain("ambience_test", Sound.ambiencePlaying);
        }

        /// <summary>
        /// A track is played, paused, resumed and stopped once each; a repeated pause or stop posts
        /// nothing, and after the stop it plays from the start again.
        /// </summary>
        [Fact]
        public void MusicPlayingTracksPauseResumeAndStop()
        {
            List<string> log = WwiseLog.During(() =>
            {
                Sound.PlayTrack("Legend");
                Assert.Equal(Sound.PlayState.playing, Sound.musicPlaying["legend"]);
                Sound.PlayTrack("Legend");
                Sound.PauseTrack("Legend");
                Sound.PauseTrack("Legend");
                Assert.Equal(Sound.PlayState.paused, Sound.musicPlaying["legend"]);
                Sound.PlayTrack("Legend");
                Assert.Equal(Sound.PlayState.playing, Sound.musicPlaying["legend"]);
                Sound.StopTrack("Legend");
                Sound.StopTrack("Legend");
                Assert.False(Sound.musicPlaying.ContainsKey("legend"));
                Sound.PlayTrack("Legend");
                Sound.StopAllMusic();
                Assert.Empty(Sound.musicPlaying);
            });
            Assert.Equal(new[] { "legend_play", "legend_pause", "legend_resume", "legend_stop", "legend_play", "Stop_Music" },
                log.Where(l => l.StartsWith("PostEvent ")).Select(l => l.Split(' ')[1]));
        }

        /// <summary>
        /// The pool hands each user its own free emitter, takes back a freed one, and frees them
        /// all with Stop_All, starting its search from the first again.
        /// </summary>
        [Fact]
        public void TheEmitterPoolHandsOutAndFreesObjects()
        {
            object a = new object(), b = new object();
            WwiseSoundObject first = Sound.AssignSoundObject(a);
            WwiseSoundObject second = Sound.AssignSoundObject(b);
            Assert.NotSame(first, second);
            Assert.False(first.free);
            Assert.Same(a, first.currentUser);
            Assert.Same(b, second.currentUser);

            Sound.UnassignSoundObject(first);
            Assert.True(first.free);

            List<string> log = WwiseLog.During(Sound.UnassignAllSoundObjects);
            Assert.Contains(log, l => l.StartsWith("PostEvent Stop_All "));
            Assert.All(Sound.soundObjects.Values, o => Assert.True(o.free));
            Assert.Same(Sound.soundObjects[0], Sound.AssignSoundObject(a));
            Sound.UnassignAllSoundObjects();
        }

        /// <summary>
        /// With every emitter held by a live user the pool has none to give: the search ends with
        /// null instead of going round for ever.
        /// </summary>
        [Fact]
        public void AFullEmitterPoolGivesNull()
        {
            foreach (WwiseSoundObject o in Sound.soundObjects.Values)
                o.SetObject(new object());
            try
            {
                WwiseSoundObject given = Sound.soundObjects[0];
                var search = new System.Threading.Thread(() => given = Sound.AssignSoundObject(new object())) { IsBackground = true };
                search.Start();
                Assert.True(search.Join(5000), "AssignSoundObject did not return");
                Assert.Null(given);
            }
            finally
            {
                Sound.UnassignAllSoundObjects();
            }
        }
    }

    /// <summary>
    /// Collects the lines the sound engine stand-in (stubs/WwiseC) writes to standard error while
    /// an action runs, without the "[WwiseC] " prefix.
    /// </summary>
    static class WwiseLog
    {
        [DllImport("libc")] static extern int dup(int fd);
        [DllImport("libc")] static extern int dup2(int fd, int fd2);
        [DllImport("libc")] static extern int close(int fd);

        public static List<string> During(Action action)
        {
            string path = Path.GetTempFileName();
            int saved = dup(2);
            try
            {
                using (FileStream file = new FileStream(path, FileMode.Create))
                {
                    dup2((int)file.SafeFileHandle.DangerousGetHandle(), 2);
                    try
                    {
                        action();
                    }
                    finally
                    {
                        dup2(saved, 2);
                    }
                }
                return File.ReadAllLines(path).Where(l => l.StartsWith("[WwiseC] ")).Select(l => l.Substring(9)).ToList();
            }
            finally
            {
                close(saved);
                File.Delete(path);
            }
        }
    }
}
