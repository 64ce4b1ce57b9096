/*
 * Plays a short phone call from Dr. Watson asking whether the player has found the Altar, then
 * returns control. Its single state loads the Dr. Watson NPC and renames the side-quest randomNPC
 * for the call. It steps the player and camera while the two lines play and tears down once the
 * talk ends. The NPC is unloaded with the same arguments it was loaded with.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CynoNix
{
    class WatsonAltarScene : Cutscene
    {
        private NPC watson;
        public WatsonAltarScene(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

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
			// Stepped every frame so the effect poofs drawn in Draw keep animating during the
			// call.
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

                        // Clearing first makes the call exactly these two lines.
                        watson.ClearDialogue();
                        watson.Dialogue.Add("Ring ring!");
                        watson.Dialogue.Add("Did you find it? Did you find the Altar? My cluing sense says you must be close!");
                        watson.Talking = true;
                    }

                    player.CutsceneUpdate();
                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // This is checked after the interaction update, so the frame that closes the
                    // last line also ends the scene.
                    if (!watson.Talking)
                    {
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
						// Clearing enteringMap on the current map is part of handing control back.
						game.CurrentChapter.CurrentMap.enteringMap = false;
                    }

                    break;
            }
        }

        /// <summary>
        /// Draw uses the same layering as the other scenes, with only Watson's box in screen space.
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
