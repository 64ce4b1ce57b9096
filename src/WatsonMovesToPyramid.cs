/*
 * Plays Dr. Watson's radio call saying he has reached the pyramid, moves his side-quest NPC to the
 * Main Chamber map, and returns control to the player. The scene has one state. It loads the Dr.
 * Watson NPC and speaks through the renamed randomNPC. On the frame the talk ends, it relocates
 * the separate nPCs["Dr. Watson"] entry before tearing down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CynoNix
{
    class WatsonMovesToPyramid : Cutscene
    {
        private NPC watson;
        public WatsonMovesToPyramid(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("Dr. Watson", null, "student_male", false);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("Dr. Watson", null, "student_male", false);
        }

        public override void Play()
        {
			base.Play();
			// Stepped every frame ahead of the switch so the effect poofs drawn in Draw keep
			// advancing during the scene.
			Chapter.effectsManager.Update();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        watson = game.SideQuestManager.randomNPC;
                        watson.Name = "Dr. Watson";
                        watson.displayName = "Dr. Watson";

                        watson.ClearDialogue();
                        watson.Dialogue.Add("Daryl! Come in, Daryl! Blast this contraption!");
                        watson.Dialogue.Add("Ah, there we go.");
                        watson.Dialogue.Add("Daryl! You've done it! The path through these treacherous desert sands is clear as a summer sky. In fact, I've already arrived at the Pyramid of Bavarius. I'll be waiting for you there to continue our investigation!");
                        watson.Talking = true;
                    }

                    player.CutsceneUpdate();
                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (!watson.Talking)
                    {
                        // This moves the NPC stored under "Dr. Watson" in the side-quest table,
                        // which is a separate lookup from the randomNPC that just spoke.
                        game.SideQuestManager.nPCs["Dr. Watson"].MapName = "Main Chamber";
                        // X = 20 * 17.5 = 350.
                        game.SideQuestManager.nPCs["Dr. Watson"].PositionX = (20 * 17.5f);
                        // Y = (240 - 5) + 2 * 17.5 = 235 + 35 = 270.
                        game.SideQuestManager.nPCs["Dr. Watson"].PositionY = (240 - 5) + 2 * 17.5f;
                        // Called after both coordinates are set so the NPC's rectangle follows the
                        // new position.
                        game.SideQuestManager.nPCs["Dr. Watson"].UpdateRecAndPosition();

                        // Teardown: release the NPC, rewind state and timer, restore the standing
                        // pose, return to Game mode, clear the scene selector and clear
                        // enteringMap.
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
						game.CurrentChapter.CurrentMap.enteringMap = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// The camera-space batch draws the world, and the screen-space batch holds only Watson's
        /// dialogue box.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);

            game.CurrentChapter.DrawNPC(s);
			Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (watson != null && watson.Talking)
            {
                watson.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
