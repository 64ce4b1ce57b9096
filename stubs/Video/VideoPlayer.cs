/*
 * Stand-in for MonoGame's VideoPlayer (not implemented on DesktopGL): only the members VideoPlayer_Daryl
 * uses. It reports Playing from Play until the video's duration has passed in real time, then Stopped,
 * and hands out one blank frame texture of the video's size.
 */
using System;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class VideoPlayer : IDisposable
    {
        readonly Stopwatch clock = new Stopwatch();
        Texture2D frame;
        bool stopped = true;

        public Video Video { get; private set; }
        public float Volume { get; set; }
        public bool IsDisposed { get; private set; }

        public TimeSpan PlayPosition
        {
            get { return Video == null || clock.Elapsed < Video.Duration ? clock.Elapsed : Video.Duration; }
        }

        public MediaState State
        {
            get { return stopped || Video == null || clock.Elapsed >= Video.Duration ? MediaState.Stopped : MediaState.Playing; }
        }

        public void Play(Video video)
        {
            Video = video;
            stopped = false;
            clock.Restart();
        }

        public void Stop()
        {
            stopped = true;
            clock.Reset();
        }

        public Texture2D GetTexture()
        {
            if (frame == null && Video != null && Video.GraphicsDevice != null)
            {
                frame = new Texture2D(Video.GraphicsDevice, Math.Max(1, Video.Width), Math.Max(1, Video.Height));
                Color[] black = new Color[frame.Width * frame.Height];
                Array.Fill(black, Color.Black);
                frame.SetData(black);
            }
            return frame;
        }

        public void Dispose()
        {
            if (frame != null)
                frame.Dispose();
            frame = null;
            stopped = true;
            IsDisposed = true;
        }
    }
}
