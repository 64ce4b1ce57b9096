/*
 * Plays four full-screen main-menu images as a looping crossfade slideshow. Each VideoSection
 * fades in while active, holds until its timer reaches maxTimeActive, then fades out with ending
 * set. While a section is ending, the owner activates the next one, wrapping from the fourth back
 * to the first, so the two sections overlap during the crossfade. The janitor section adds a
 * randomly pulsing glow patch, and the book section plays an eight-frame glow strip. Update must
 * run each frame for the fades and timers to advance; Draw only reads the state Update leaves
 * behind.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class MainMenuBackgroundVideo
    {
        /// <summary>
        /// List order is playback order, and the wrap test in Update assumes exactly four entries.
        /// </summary>
        private List<VideoSection> videoSections;

        public MainMenuBackgroundVideo(MainMenu menu)
        {
            videoSections = new List<VideoSection>()
            {
                new VideoSection(ref menu.janitor, menu) { type = VideoSection.Type.janitor },
                new VideoSection(ref menu.newspaper, menu),
                new VideoSection(ref menu.daryl, menu),
                new VideoSection(ref menu.book, menu) { type = VideoSection.Type.book }
            };

            // Only the first section starts active; every later one is switched on by its
            // predecessor's fade-out.
            videoSections[0].active = true;
        }

        public void Update()
        {
            for (int i = 0; i < videoSections.Count; i++)
            {
                videoSections[i].Update();

                // ending stays true for every update of a fade-out, so the next section's active
                // flag is set again each frame; setting it again has no further effect.
                if (videoSections[i].ending == true)
                {
                    // Index 3 is hard-coded as the last section, so section 3 hands back to
                    // section 0.
                    if(i < 3)
                        videoSections[i + 1].active = true;
                    else
                        videoSections[0].active = true;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            foreach (var section in videoSections)
            {
                section.Draw(s);
            }
        }

        public class VideoSection
        {
            public enum Type { still, janitor, book}

            public Texture2D texture;
            public float alpha;
            /// <summary>
            /// Counted in Update calls: the section holds for 1320 updates before its fade-out
            /// begins.
            /// </summary>
            public int maxTimeActive = 1320;
            public int timeActive;
            public bool active;
            public bool ending;
            private MainMenu menu;
            public float targetGlowAlpha = 0.8f;
            public float glowAlpha = 1f;
            private bool pulseGoingUp;
            public int bookFrame;
            public int bookFrameDelay = 5;
            public Type type;

            public VideoSection(ref Texture2D tex, MainMenu menu)
            {
                this.menu = menu;
                texture = tex;
            }

            public void Update()
            {
                if(active)
                {
                    timeActive++;

                    if (timeActive >= maxTimeActive)
                    {
                        ending = true;
                        // The step is about 1/180, so fading from full alpha to zero takes roughly
                        // 180 updates, the same as the fade-in.
                        alpha -= 0.0055555557f;

                        // Fully faded: the section resets so it can play again on the next loop.
                        // The 720-update book delay makes the page glow wait before it animates
                        // again.
                        if (alpha <= 0)
                        {
                            active = false;
                            ending = false;
                            timeActive = 0;
                            bookFrame = 0;
                            bookFrameDelay = 720;
                        }
                    }
                    else
                    {
                        // The fade-in uses the same 1/180 step and is clamped so alpha never
                        // exceeds 1.
                        if (alpha < 1)
                        {
                            alpha += 0.0055555557f;

                            if (alpha > 1)
                                alpha = 1;
                        }
                    }

                    if(type == Type.janitor)
                    {
                        // The glow rises by 0.09 per update to a random target, then falls to
                        // zero, then picks a new target. For a target of 0.5 starting from 0, the
                        // rise takes six steps and ends at 0.54. glowAlpha starts at 1 with
                        // pulseGoingUp false, so the first pulse falls.
                        if(pulseGoingUp)
                        {
                            if (glowAlpha < targetGlowAlpha)
                                glowAlpha += 0.09f;

                            if(glowAlpha >= targetGlowAlpha)
                            {
                                pulseGoingUp = false;
                            }
                        }
                        else
                        {
                            if (glowAlpha > 0)
                                glowAlpha -= 0.09f;

                            if (glowAlpha <= 0)
                            {
                                // Next(0, 11) yields 0..10, so the target is a tenth from 0.0 to
                                // 1.0.
                                targetGlowAlpha = Game1.randomNumberGen.Next(0, 11) / 10f;
                                pulseGoingUp = true;
                            }
                        }
                    }
                    else if(type == Type.book)
                    {
                        // The first cycle starts after 5 updates. After that, the frame advances
                        // every 5 updates through frames 0..7, then the cycle pauses for 720
                        // updates.
                        bookFrameDelay--;

                        if(bookFrameDelay <= 0)
                        {
                            bookFrameDelay = 5;
                            bookFrame++;

                            if(bookFrame > 7)
                            {
                                bookFrame = 0;
                                bookFrameDelay = 720;
                            }
                        }
                    }
                }
            }

            public void Draw(SpriteBatch s)
            {
                if (active)
                {
                    s.Draw(texture, new Vector2(0, 0), Color.White * alpha);

                    // The glow patch appears only once the section has fully faded in.
                    if(type == Type.janitor && alpha >= 1)
                    {
                        s.Draw(menu.janitorPatch, new Vector2(250, 193), Color.White * alpha * glowAlpha);
                    }
                    else if(type == Type.book)
                    {
                        // Picks one 234x317 cell from a horizontal strip; frame 3 starts at x 702.
                        s.Draw(menu.bookGlow, new Vector2(284, 191), new Rectangle(bookFrame * 234, 0, 234, 317), Color.White * alpha);
                    }
                }
            }
        }
    }
}
