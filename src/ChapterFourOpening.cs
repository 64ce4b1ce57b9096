/*
 * Opening cutscene for chapter four that plays a video and then hands control back to the
 * chapter's scene sequence. On the first frame of state 0, Play adds the chapter recap to the
 * synopsis, refreshes side quest dialogue, loads the video and starts it. Draw moves to state 1
 * once DrawVideo returns true and the timer is past 600. State 1 in Play, and SkipCutscene at any
 * time, perform the same handoff: cutscene game state, no current scene,
 * CelebratingMusicDestruction as the next scene, player standing, timer zeroed and content
 * unloaded.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace CynoNix
{
    class ChapterFourOpening : Cutscene
    {
        /// <summary>
        /// Created only in LoadContent, so it is null until the cutscene first plays. SkipCutscene
        /// checks for null, but UnloadContent disposes it without a check and so needs LoadContent
        /// to have run first.
        /// </summary>
        private VideoPlayer_Daryl videoPlayer;
        public ChapterFourOpening(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
            // Allows skipping, in which case SkipCutscene performs the end-of-scene handoff
            // itself.
            this.allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();

            if (videoPlayer != null)
                videoPlayer.Stop();

            this.game.CurrentChapter.state = Chapter.GameState.Cutscene;
            this.game.CurrentChapter.currentScene = null;
            this.game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.CelebratingMusicDestruction;
            this.player.playerState = Player.PlayerState.standing;
            this.timer = 0;
            this.UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            this.videoPlayer = new VideoPlayer_Daryl(content, "Cutscenes\\ChapterFourOpening");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            this.videoPlayer.Dispose();
        }

        public override void Play()
        {
            base.Play();

            // The camera updates on every call, before the state switch, so it keeps working while
            // the video runs.
            this.camera.StartUpdate(this.player, this.game, this.game.CurrentChapter.CurrentMap);

            switch (this.state)
            {
                case 0:
                    // firstFrameOfTheState limits this block to one run per entry into state 0, so
                    // the synopsis is added and the video loaded only once.
                    if (this.firstFrameOfTheState)
                    {
                        this.game.ChapterFour.Synopsis += "\n\nIn a dark, secluded room that resembled the Science classroom if you looked closely enough, deep in the bowels of Water Falls High, the three remaining Honor Students were told by an intimidating adolescent, who you now know as JP, to either get their acts together and prevent a certain orange-pantsed person from interfering with their sinister plots, or face vaporization like their absent peer.\n\nThe Honor Student named Jonny, who bemoaned the idea that he'd have to actually fight someone himself, timidly volunteered to take the vaporizing some unknown time soon after that meeting once it was clear that his act was as hopeless as the machine he was meant to be guarding, which you had completely wrecked in a fit of conspiracy-fueled rage.\n\nDespite indirectly causing the untimely demise of yet another brainwashed high school student you maybe could have saved if the thought had ever occured to you, you joined the Janitor in his closet to celebrate you destroying your first giant skull machine, a right of passage for all young men. You were both very excited to find another skull machine and celebrate some more, but your plans were cut short by a phone call from The Princess, who requested to see you immediately. Deciding to put your path of destruction on hold, you left the closet to find your tutee.";

                        this.game.SideQuestManager.UpdateDialogueForCH4();

                        this.LoadContent();
                        // state and timer are passed by ref, so the video player can change them
                        // directly.
                        this.videoPlayer.StartVideo(ref this.state, ref this.timer, true);
                    }
                    break;
                case 1:
                        this.game.CurrentChapter.state = Chapter.GameState.Cutscene;
                        this.game.CurrentChapter.currentScene = null;
                        this.game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.CelebratingMusicDestruction;
                        this.player.playerState = Player.PlayerState.standing;
                        this.timer = 0;
                        // Disposes the video that state 0 loaded.
                        this.UnloadContent();
                    break;
                default: break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (this.state)
            {
                case 0:
                    if (this.videoPlayer != null)
                    {
                        // The timer check applies only while DrawVideo returns true. Past 600, the
                        // state moves to 1 and the timer restarts, which lets Play perform the
                        // handoff.
                        if (this.videoPlayer.DrawVideo(s, camera))
                        {
                            if (this.timer > 600)
                            {
                                this.state++;
                                this.timer = 0;
                            }
                        }
                    }
                    break;
                case 2:
                    // In state 2 the screen is covered by a black rectangle 1280 wide and as tall
                    // as the virtual resolution, drawn with the menu effect and the camera's
                    // static transform.
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, 
                        null, null, null, Game1.currentMenuEffect, this.camera.StaticTransform);
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Color.Black);
                    s.End();
                    break;
                default: break;
            }
        }
    }
}
