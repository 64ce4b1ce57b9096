/*
 * Plays the end of the background-check quest as five states. State 0 runs a short scripted talk
 * through the side-quest manager's spare NPC, which is renamed to Mikrov. States 1 to 3 fade to
 * black, move Mikrov and Agent Brova to new positions and load Brova's new lines while the screen
 * is covered, then fade back in. State 4 returns the player and chapter to normal play. Draw
 * follows the same state number, so each screen overlay matches the step Play is on.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class FinishBackgroundCheckQuest : Cutscene
    {
        private NPC mikrov;
        private NPC brova;
        /// <summary>
        /// This is a spare NPC used for the state 0 talk. Its name, display name and dialogue are
        /// overwritten, so whatever it held before is lost.
        /// </summary>
        private NPC randomNPC;
        public FinishBackgroundCheckQuest(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
        }

        public override void Play()
        {
            base.Play();
            game.Camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            switch(state)
            {
                case 0:
                    // The real Mikrov's dialogue is left untouched. The scripted lines go onto
                    // randomNPC, which is given Mikrov's name for this talk.
                    if (firstFrameOfTheState)
                    {
                        mikrov = game.SideQuestManager.nPCs["Mikrov"];
                        brova = game.SideQuestManager.nPCs["Agent Brova"];
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.Name = "Mikrov";
                        randomNPC.displayName = "Mikrov";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Human back with files?");
                        randomNPC.Dialogue.Add("... ... ...");
                        randomNPC.Dialogue.Add("... Hmmm. Mikrov have plan. Mikrov have plan. Must visit flower store and phone friend.");
                        randomNPC.Talking = true;
                    }
                    if(randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // Ending the talk moves to state 1 and zeroes the timer, so the next state
                    // counts from the start.
                    if(!randomNPC.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    // Only FadeOut is called here, so nothing in this case changes state. Draw
                    // pairs this state with DrawFade(s, 0f).
                    FadeOut(30f);
                    break;
                
                case 2:
                    // This runs only on the frame where timer equals 1, while Draw covers the
                    // screen with black, so the moves are never seen. Each UpdateRecAndPosition
                    // follows a Position change so the NPC's rectangle matches its new spot. With
                    // Brova at x 253 facing right and Mikrov at x 493 facing left, the two face
                    // each other. Brova's old lines are cleared before his six new lines are
                    // queued.
                    if(timer == 1)
                    {
                        mikrov.MapName = "Crash Site";
                        mikrov.Position = new Vector2(493, 311);
                        mikrov.FacingRight = false;
                        mikrov.UpdateRecAndPosition();

                        brova.Position = new Vector2(253, 301);
                        brova.FacingRight = true;
                        brova.UpdateRecAndPosition();
                        brova.ClearDialogue();
                        brova.Dialogue.Add("Silent Steve! I'm glad you could make it, bro! I'm finally gettin' married! Can you believe it?");
                        brova.Dialogue.Add("I finally caught those scumbag aliens sneaking out of their ship and trying to evade their taxes, so I went to the bar to celebrate a job well done. Those dirtbags won't be evading taxes ever again, I'll tell you that.");
                        brova.Dialogue.Add("And wouldn't you know it, I ran into that hill goblin from before! Gotta tell ya, Steve, I was blind in my ways. I didn't realize that dirty hill goblins weren't all bad. Her and I, well, we really hit it off, and I've never been happier.");
                        brova.Dialogue.Add("And now I'm tyin' the knot!");
                        brova.Dialogue.Add("显 示 ， 我 对 这 场 典 礼 已 经 等 不 及 了 。 我 要 回 去 把 这 桩 婚 姻 搞 得 {italics}一 团 糟 {normal}。 ");
                        brova.Dialogue.Add("Tell me, Steve... is she hot? She sounds hot.");
                    }
                    // The black screen is held until timer passes 15, then the fade-in starts with
                    // the timer reset.
                    if(timer > 15)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    // As in state 1, this case does not change state itself. Draw pairs it with
                    // DrawFade(s, 1f).
                    FadeIn(30f);
                    break;

                case 4:
                    // Clearing both F-button rectangle lists drops any interaction prompts
                    // gathered during the scene before the player and chapter go back to normal
                    // play. This runs on every frame that state 4 is reached.
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    player.playerState = Player.PlayerState.standing;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Every state draws the same world layers. They differ only in the screen-space
            // overlay: dialogue in state 0, DrawFade with 0f in state 1, a solid black rectangle
            // in state 2, DrawFade with 1f in state 3, and nothing in state 4.
            switch(state)
            {
                case 0:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);
                    }
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        // The null check covers a Draw that runs before Play's first frame has
                        // fetched randomNPC.
                        if(randomNPC != null && randomNPC.Talking)
                        {
                            randomNPC.DrawDialogue(s);
                        }
                    }
                    s.End();
                    break;
                case 1:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);
                    }
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        DrawFade(s, 0f);
                    }
                    s.End();
                    break;
                case 2:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);
                    }
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        // A full black cover hides the NPCs while Play's state 2 moves them.
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    }
                    s.End();
                    break;
                case 3:
                case 4:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    {
                        game.CurrentChapter.CurrentMap.Draw(s);
                        game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                        game.CurrentChapter.DrawNPC(s);
                        player.Draw(s);
                    }
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    {
                        // States 3 and 4 share the world drawing. Only state 3 adds the fade, so
                        // state 4 shows the scene uncovered.
                        if (state == 3)
                        {
                            DrawFade(s, 1f);
                        }
                    }
                    s.End();
                    break;
            }
        }
    }
}
