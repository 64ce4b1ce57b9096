/*
 * Plays the scene shown when Dominique's side quest is finished. In state 0 he reacts to the
 * delivery until his dialogue runs out. In state 1 a smoke puff covers him while he changes back
 * to normal form, and after a delay he speaks again. When he finishes, the scene resets itself,
 * sets the chapter flag and returns control to the player. The effects manager is updated every
 * frame, and its poofs are drawn between the NPCs and the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class DominiqueCured : Cutscene
    {
        DrDominique dominique;
        public DominiqueCured(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();
            // Runs before the state switch, so the smoke started in state 1 animates on every
            // frame regardless of state.
            Chapter.effectsManager.Update();
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // The quest is completed before the dialogue starts, so it is finished as
                        // soon as the scene begins.
                        dominique = game.SideQuestManager.nPCs["Dr. Dominique Jean Larrey"] as DrDominique;
                        dominique.CompleteQuestSilently(dominique.Quest);
                        dominique.ClearDialogue();
                        dominique.Dialogue.Add("Ooohoho, what is zis? You have done it?");
                        dominique.Dialogue.Add("Oh I am zo happy! What wonderful corpses and medicines you have brought me! I have not felt zis happy since I was stationed in Borodino.");
                        dominique.Dialogue.Add("I could just-- eeeaaaauuuggGGGHHHH!!!");
                        dominique.Talking = true;
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    dominique.UpdateInteraction();
                    // Resetting timer to 0 lets state 1 measure its delays from the moment
                    // Dominique stops talking.
                    if (!dominique.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // These lines are queued now, but Talking stays false until timer reaches
                        // 100, so they wait while the smoke plays.
                        dominique.ClearDialogue();
                        dominique.Dialogue.Add(".......");
                        dominique.Dialogue.Add("Zis made me zo happy zat I turned back into my normal zelf! What a joyous day! Time to spit in ze face of God.");
                        // The puff is 150 by 150, shifted left of his centre and starting at his
                        // centre height; with a centre at (400, 300) it covers x 310 to 460 and y
                        // 300 to 450.
                        Chapter.effectsManager.AddSmokePoof(new Rectangle(dominique.Rec.Center.X - 90, dominique.Rec.Center.Y, 150, 150),2,null);
                        Sound.PlayPlayerRandomRegularPoof();
                    }
                    // The change of form happens at 12, while the puff is already covering him.
                    if (timer == 12)
                    {
                        dominique.goblinified = false;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    if (timer == 100)
                    {
                        dominique.Talking = true;
                    }
                    // From 100 on, his dialogue is advanced each frame until he has finished
                    // speaking.
                    if (timer >= 100)
                    {
                        dominique.UpdateInteraction();
                        if (!dominique.Talking)
                        {
                            // Leaves him one line for later. Resetting state and timer to 0 puts
                            // the scene back at its start, and clearing sideQuestScenes and
                            // setting the dominiqueCured flag record that the cure has happened.
                            dominique.ClearDialogue();
                            dominique.Dialogue.Add("I have forgotten how good eet feels to have zuch long, delicate limbs.");
                            state = 0;
                            timer = 0;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                            game.ChapterFour.ChapterBooleans["dominiqueCured"] = true;
                        }
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    
                    break;
            }
        }
        /// <summary>
        /// Poofs are drawn after the NPCs and before the player, so the smoke covers Dominique but
        /// never the player. The dialogue box is drawn last in screen space.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
				#region State 0
				default:
					game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    player.Draw(s);
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (dominique != null && dominique.Talking)
                    {
                        dominique.DrawDialogue(s, false);
                    }
                    s.End();
                    break;
				#endregion State 0
			}
        }

    }
}
