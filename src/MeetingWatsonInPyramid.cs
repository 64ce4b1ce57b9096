/*
 * Plays Dr. Watson's greeting when the player meets him inside the pyramid, then returns control
 * to the player. Its one state speaks through the side-quest randomNPC renamed to Dr. Watson while
 * the player holds a relaxed pose. When the talk ends, it rewinds state and timer, restores the
 * standing pose and puts the chapter back in Game mode. LoadContent and UnloadContent only defer
 * to the base class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CynoNix
{
    class MeetingWatsonInPyramid : Cutscene
    {
        /// <summary>
        /// Assigned on the scene's first frame; Draw skips the dialogue box while it is null.
        /// </summary>
        private NPC watson;
        public MeetingWatsonInPyramid(Game1 g, Camera cam, Player p) : base(g, cam, p) { }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
        }

        public override void Play()
		{
			base.Play();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        watson = game.SideQuestManager.randomNPC;
						watson.displayName = "Dr. Watson";
						watson.Name = "Dr. Watson";
                        // Relaxed pose for the conversation, reset to standing when it ends.
                        player.playerState = Player.PlayerState.relaxedStanding;

                        watson.ClearDialogue();
                        watson.Dialogue.Add("Here we are, Daryl! We've come so far and I can practically taste the evil of that blue she-devil!");
                        watson.Dialogue.Add("We must find the pyramid's Altar and ambush her when she least expects it! Only then will we rescue Sherlock!");
                        watson.Dialogue.Add("Let's split up. I'll stay here and search for clues, you go dig deeper into this big scary pyramid and see what you can find. Don't worry, I'll always be a quick phone call away!");
                        watson.Talking = true;
                    }

                    // The camera keeps following the player every frame while Watson talks.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // Teardown happens on the first frame after Watson's last line closes.
                    if (watson.Talking)
                    {
                        watson.UpdateInteraction();
                    }
                    else
                    {
                        // Rewinding state and timer to 0 lets the scene start from its setup again
                        // if triggered later. Clearing the selector stops the side-quest manager
                        // pointing at this scene.
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    }
                    break;
            }
        }

        /// <summary>
        /// World layers are drawn in camera space, with Watson's dialogue in a screen-space batch
        /// on top.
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
