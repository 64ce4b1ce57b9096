/*
 * Stand-in for MonoGame's Video, whose DesktopGL build has no decoder (it throws NotImplementedException).
 * Declared in the game's namespace so that VideoPlayer_Daryl.cs binds to it ahead of the MonoGame type.
 * A video asset here is a placeholder .xnb holding only the clip's duration and frame size, read by
 * VideoStandInReader; the frames are blank.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Video
    {
        public TimeSpan Duration { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        internal GraphicsDevice GraphicsDevice { get; private set; }

        internal Video(TimeSpan duration, int width, int height, GraphicsDevice device)
        {
            Duration = duration;
            Width = width;
            Height = height;
            GraphicsDevice = device;
        }
    }

    /// <summary>Reads the placeholder video asset: duration in milliseconds, width, height.</summary>
    public class VideoStandInReader : ContentTypeReader<Video>
    {
        protected override Video Read(ContentReader input, Video existingInstance)
        {
            TimeSpan duration = TimeSpan.FromMilliseconds(input.ReadInt32());
            int width = input.ReadInt32();
            int height = input.ReadInt32();
            IGraphicsDeviceService graphics = (IGraphicsDeviceService)input.ContentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
            return new Video(duration, width, height, graphics == null ? null : graphics.GraphicsDevice);
        }
    }
}
