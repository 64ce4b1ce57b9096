/*
 * Runs the reward talk for the locker-burning quest. On its first frame it calls
 * CompleteQuestSilently on the quest giver's own quest and loads the crony's two lines. Each frame
 * it then updates the camera and the crony's dialogue. Once the crony stops talking, it hands
 * control back to the game and sets the player to standing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishedBurnLockerQuest : Cutscene
    {
        NPC cronie;
        NPC questHolder;

        public FinishedBurnLockerQuest(Game1 g, Camera cam, Player player) : base(g, cam, player) { }

        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();

            switch (state)
            {
                default:
                    break;
                case 0:
                    if (firstFrameOfTheState)
                    {
                        cronie = game.CurrentChapter.NPCs["TrenchcoatCrony"];
                        questHolder = game.CurrentChapter.NPCs["Trenchcoat Quest Holder"];
                        // The quest is completed before the talk starts, not when it ends.
                        questHolder.CompleteQuestSilently(questHolder.Quest);
                        cronie.ClearDialogue();
                        cronie.Dialogue.Add("You're in over your eyeballs now, kid. There ain't no goin' back now that you're an arsonist.");
                        cronie.Dialogue.Add("A deal's a deal, though. Let's talk time travel...");
                        cronie.Talking = true;
                        player.playerState = Player.PlayerState.relaxedStanding;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    cronie.UpdateInteraction();
                    // State stays 0 throughout, so the end only resets timer and returns control.
                    if (!cronie.Talking)
                    {
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                default:
                    break;
                case 0:

                    break;
            }
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            // Unlike the other scenes, poofs are drawn before the player here, so effects appear
            // behind the player sprite.
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            if (cronie != null && cronie.Talking)
                cronie.DrawDialogue(s, false);
            s.End();
        }
    }
}
