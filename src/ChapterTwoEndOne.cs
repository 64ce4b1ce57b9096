/*
 * Ends chapter two once Mr. Robatto goes down. The fight is cleared, the screen fades to black and
 * Paul, Alan, Michelle and Chelsea are set up around Daryl for Chelsea's party; the chapter then
 * goes straight on to FindChelseaScene, which hands the game over to chapter three.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Two states run on Cutscene's state and timer. State 0 freezes the player and fades the
    /// screen out; state 1 ends the boss fight, places the party guests and holds a black screen
    /// before handing over to FindChelseaScene.
    /// </summary>
    class ChapterTwoEndOne : Cutscene
    {
        public ChapterTwoEndOne(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Done only on the first frame of the state, so leftover dialogue and
                        // queued notifications from the fight do not carry into the fade.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        Chapter.effectsManager.ClearDialogue();
                        Chapter.effectsManager.EmptyNotificationQueue();
                    }
                    // The player and camera keep updating during the fade, so the scene behind it
                    // stays live.
                    player.CutsceneUpdate();
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    FadeOut(150f);
                    break;

                case 1:
                    if (firstFrameOfTheState)
                    {
                        // Clearing CurrentBoss also makes Draw skip the boss from here on.
                        game.CurrentChapter.BossFight = false;
                        game.CurrentChapter.CurrentBoss = null;
                        Sound.StopAllMusic();

                        string map = game.CurrentChapter.CurrentMap.MapName;
                        // Each guest is looked up by name in SideQuestManager.nPCs, which throws
                        // if one is missing. They stand in a row to the player's right in 200 px
                        // steps, at 250, 450, 650 and 850 px past the player's X and at the
                        // player's Y, facing left toward the player.
                        string[] guests = { "Party Paul", "Party Alan", "Party Michelle", "Chelsea" };
                        for (int i = 0; i < guests.Length; i++)
                        {
                            NPC guest = game.SideQuestManager.nPCs[guests[i]];
                            guest.MapName = map;
                            guest.PositionX = player.PositionX + 250 + i * 200;
                            guest.PositionY = player.PositionY;
                            guest.UpdateRecAndPosition();
                            guest.FacingRight = false;
                        }
                    }
                    // After more than 60 ticks of black, state and timer go back to 0 so the
                    // reused scene would start from the top. Nulling currentScene, with
                    // FindChelseaScene now chosen, lets ChapterTwo's SetCurrentScene install
                    // findChelseaScene.
                    if (timer > 60)
                    {
                        state = 0;
                        timer = 0;
                        game.ChapterTwo.chapterTwoScenes = ChapterTwo.ChapterTwoScenes.FindChelseaScene;
                        game.CurrentChapter.currentScene = null;
                    }
                    break;
            }
        }

        /// <summary>
        /// The world is drawn with camera.Transform, between the background and foreground layers.
        /// The overlay then uses camera.StaticTransform, so the fade or the black 1280x720
        /// rectangle covers the screen wherever the camera is.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            if (game.CurrentChapter.CurrentBoss != null)
                game.CurrentChapter.CurrentBoss.Draw(s);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (state == 0)
                DrawFade(s, 0f);
            else if (state == 1)
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
            s.End();
        }
    }
}
