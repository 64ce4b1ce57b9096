/*
 * Runs a single-state cutscene in which Agent Brova's current quest is closed through
 * CompleteQuestSilently and Mikrov offers the background-check quest through his dialogue. Play
 * drives that conversation each frame and hands control back to normal play once it closes. Draw
 * renders the map, enemies, NPCs, effect poofs and player through the camera, then draws the
 * dialogue in screen space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DeliverCasserole : Cutscene
    {
        /// <summary>
        /// Both NPCs are looked up by name in the side-quest manager's NPC table on the first frame
        /// of state 0, so they stay null until Play has run once.
        /// </summary>
        private NPC mikrov;
        private NPC brova;
        public DeliverCasserole(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            // Updating the effects manager here keeps the poofs drawn in Draw moving while the
            // cutscene holds the frame.
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    // Setup runs once: Mikrov's old lines are cleared so only the new quest's talk
                    // remains, and Talking is set here so the check below starts the conversation
                    // on this same frame.
                    if(firstFrameOfTheState)
                    {
                        mikrov = game.SideQuestManager.nPCs["Mikrov"];
                        brova = game.SideQuestManager.nPCs["Agent Brova"];
                        brova.CompleteQuestSilently(brova.Quest);
                        mikrov.ClearDialogue();
                        mikrov.AddQuest(game.SideQuestManager.backgroundCheck);
                        mikrov.Talking = true;
                    }
                    if(mikrov.Talking)
                    {
                        mikrov.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // When the talk ends, everything is reset in one frame: state and timer go
                    // back to 0, the player stands, the chapter returns to Game and
                    // sideQuestScenes is cleared.
                    if(!mikrov.Talking)
                    {
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                    }
                    break;
            }
        }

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
            // The static transform and menu effect keep the dialogue box fixed on screen above the
            // foreground instead of moving with the camera.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            {
                if (mikrov != null && mikrov.Talking)
                {
                    mikrov.DrawDialogue(s);
                }
            }
            s.End();
        }
    }
}
