/*
 * Plays a short radio call from the janitor, then sets him back to a single idle line and returns
 * control. Play has one state. Its setup loads the janitor's lines and registers him with the map.
 * Each frame it updates the player, the dialogue and the camera until he stops talking, then does
 * the wrap-up. SkipCutscene does the same wrap-up directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    internal class JanitorChecksUpAfterPrincess : Cutscene
    {
        private NPC janitor;

        public JanitorChecksUpAfterPrincess(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// It writes to janitor, which is assigned in state 0's setup, so that setup must already
        /// have run. It then mirrors the end of Play.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            janitor.ClearDialogue();
            // The idle line replaces the call's dialogue, so later talks with the janitor show
            // only this line.
            janitor.Dialogue.Add("Come on, kid. Get to it. Go do whatever it is you do inside those old classrooms.");
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;

            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "student_male", false);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "student_male", false);
        }

        public override void Play()
        {
            base.Play();
            switch (state)
            {
                case 0:
                    {
                        // The setup runs on entry. The dialogue is filled in before LoadContent
                        // registers the janitor with the map, and Talking is set afterwards.
                        if (firstFrameOfTheState)
                        {
                            janitor = game.ChapterThree.NPCs["The Janitor"];
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Hey, kid, come in. You there?");
                            janitor.Dialogue.Add("Look, Daryl, I-- I know what it's like to be young an' think you gotta do whatever a girl tells ya to do.");
                            janitor.Dialogue.Add("I remember when I was your age and my first girlfriend told me to lift a car over my head an' you know, and I thought, well - well I did it, and you know my back has been messed up ever since and don't - don't get her the bomb parts, Daryl. You don't gotta get her the bomb parts...");
                            LoadContent();
                            janitor.Talking = true;
                        }
                        // Unlike the other chapter-three scenes shown here, this one updates the
                        // player every frame while the dialogue runs.
                        player.CutsceneUpdate();
                        if (janitor.Talking)
                        {
                            janitor.UpdateInteraction();
                        }
                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                        // Ending the dialogue is the only way out. Play and the skip both finish
                        // in the same condition.
                        if (!janitor.Talking)
                        {
                            janitor.ClearDialogue();
                            janitor.Dialogue.Add("Come on, kid. Get to it. Go do whatever it is you do inside those old classrooms.");
                            state = 0;
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;

                            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                            // The map's entering flag is cleared and leavingMapTimer is pushed
                            // past maxMapFadeTime before control returns.
                            game.CurrentChapter.CurrentMap.enteringMap = false;
                            UnloadContent();
                        }
                        break;
                    }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (janitor != null && janitor.Talking)
                        janitor.DrawDialogue(s, false);

                    s.End();
                    break;
            }
        }
    }
}
