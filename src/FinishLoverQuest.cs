/*
 * Plays the short scene where the flowers reach the French Soldier NPC, using a single state. On
 * its first frame it loads content, gives the NPC one thank-you line and starts the conversation.
 * Each Play call then advances the dialogue and the camera. When Talking turns false, it completes
 * the quest through the French Specialist NPC, restores normal play and leaves the NPC a closing
 * line. Draw renders the map, NPCs and player through the camera, then draws the dialogue box in
 * screen space.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class FinishLoverQuest : Cutscene
    {
        /// <summary>
        /// Set on the first frame of Play, so it is null until then; Draw checks for that.
        /// </summary>
        NPC frenchLover;

        public FinishLoverQuest(Game1 g, Camera cam, Player p) : base(g,cam,p)
        {
        }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    {
                        if (firstFrameOfTheState)
                        {
                            LoadContent();
                            frenchLover = game.SideQuestManager.nPCs["French Soldier"];
                            frenchLover.ClearDialogue();
                            frenchLover.Dialogue.Add("Oh, Flowers! And they're the exact ones Fabio used to give me... How heavenly! What a fool I have been. Thank you, delivery boy. My heart is whole once more.");
                            frenchLover.Talking = true;
                        }
                        player.CutsceneUpdate();
                        
                        if (frenchLover.Talking)
                        {
                            frenchLover.UpdateInteraction();
                        }

                        camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                        if (!frenchLover.Talking)
                        {
                            // The quest is credited only here, after the conversation has been
                            // read through to the end.
                            game.SideQuestManager.nPCs["French Specialist"].CompleteQuestSilently(game.SideQuestManager.aSecondChanceAtLove);
                            
                            // Resetting state and timer lets this instance start over from its
                            // first frame. Setting GameState.Game and clearing sideQuestScenes
                            // returns the chapter to normal play.
                            state = 0;
                            timer = 0;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                            frenchLover.ClearDialogue();
                            frenchLover.Dialogue.Add("Like an un-blown-to-pieces marble sculpture, my heart is whole once again!");
                        }

                        break;
                    }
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

            // The second batch uses StaticTransform, so the dialogue box stays fixed on screen
            // while the camera moves.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (frenchLover != null && frenchLover.Talking) frenchLover.DrawDialogue(s, false);

            s.End();
        }
    }
}
