/*
 * Wraps MonoGame's VideoPlayer around one loaded video. Construct it with a content path, call
 * StartVideo to play at the game's master volume, then call DrawVideo every frame; it draws the
 * current frame full-screen and returns true once playback has finished. Stop and Dispose end
 * playback and release the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using System;

namespace CynoNix
{
    public class VideoPlayer_Daryl
    {
        VideoPlayer videoPlayer;
        Video video;
        /// <summary>
        /// Lets DrawVideo report completion only after StartVideo has been called.
        /// </summary>
        bool started;
        public TimeSpan PlayPosition
        {
            get { return videoPlayer.PlayPosition; }
        }
        public VideoPlayer_Daryl(ContentManager content, string path)
        {
            this.path = path;
            videoPlayer = new VideoPlayer();
            this.video = content.Load<Video>(path);
        }
        /// <summary>
        /// Acts only while the player is not already stopped, and it also disposes the player.
        /// </summary>
        public void Stop()
        {
            if (videoPlayer.State != MediaState.Stopped)
            {
                videoPlayer.Stop();
                if (!videoPlayer.IsDisposed)
                { videoPlayer.Dispose(); }
            }

        }
        /// <summary>
        /// The IsDisposed guard means calling this after Stop does not dispose twice.
        /// </summary>
        public void Dispose() { if (!videoPlayer.IsDisposed) { videoPlayer.Dispose(); } }
        public bool Stopped() { return videoPlayer.State == MediaState.Stopped; }


        string path;
        Texture2D sceneTex;

        public void StartVideo(ref int state, ref int timer, bool advanceState = true)
        {
            // masterVolume is divided by 100, so a setting of 80 gives a player volume of 0.8.
            videoPlayer.Volume = Sound.masterVolume / 100f;
            videoPlayer.Play(video);
            started = true;
        }

        /// <summary>
        /// Stretches each frame to 1280 by 720 under the camera's static transform and the current
        /// menu effect. Once the video has stopped after starting, every call returns true.
        /// </summary>
        public bool DrawVideo(SpriteBatch s, Camera camera)
        {
            if (videoPlayer != null)
            {
                if (videoPlayer.State == MediaState.Playing && videoPlayer.Video != null)
                {
                    sceneTex = videoPlayer.GetTexture();
                    if (sceneTex != null)
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                        s.Draw(sceneTex, new Rectangle(0, 0, 1280, 720), Color.White);
                        s.End();
                    }
                }
                if (videoPlayer.State == MediaState.Stopped && started)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same as the other overload, but the frame's top edge is placed at videoPosY so the
        /// caller can slide the video vertically.
        /// </summary>
        public bool DrawVideo(SpriteBatch s, Camera camera, int videoPosY)
        {
            if (videoPlayer != null)
            {
                if (videoPlayer.State == MediaState.Playing && videoPlayer.Video != null)
                {
                    sceneTex = videoPlayer.GetTexture();
                    if (sceneTex != null)
                    {
                        s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                        s.Draw(sceneTex, new Rectangle(0, videoPosY, 1280, 720), Color.White);
                        s.End();
                    }
                }
                if (videoPlayer.State == MediaState.Stopped && started)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
