/*
 * Runs the scripted ending that follows the Time Knight fight, then resets the game and returns to
 * the main menu. Play advances an integer state (0, 2, 3, 4) whose first frame does one-time
 * setup, while Draw reads that same state to choose the screen overlay. State 0 keeps the shaking
 * fight scene running until the boss reports death. State 2 clears the boss fight and holds on a
 * white screen, and state 3 fades. State 4 waits on a black screen before the reset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class IGFDemoTimeKnightDefeated : Cutscene
    {
        /// <summary>
        /// Borrowed from the side-quest manager and renamed in state 0 so the dialogue box speaks
        /// as the Time Knight.
        /// </summary>
        NPC randomNPC;
        NPC don;
        public IGFDemoTimeKnightDefeated(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {

        }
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
            // The effects manager is updated here so the poofs drawn in Draw keep animating during
            // the cutscene.
            Chapter.effectsManager.Update();
            switch (state)
            {

                // State 1 is never used; state 0 jumps straight to 2.
                case 0:
                    if(firstFrameOfTheState)
                    {
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        don = game.ChapterFour.NPCs["Don Pecker"];
                        randomNPC.Name = "Time Knight";
                        randomNPC.displayName = "Time Knight";
                        randomNPC.ClearDialogue();
                        // Old lines are cleared first so this scream is the only dialogue line
                        // shown.
                        randomNPC.Dialogue.Add("HhhhrrrraaAAHAHHHHHHHHHHHHH--");
                    }
                    // The scream starts 30 ticks into the state rather than on its first frame.
                    if(timer == 30)
                    {
                        randomNPC.Talking = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.Update();
                    // The shake is requested on every frame of state 0, so the screen keeps
                    // shaking until the boss dies.
                    game.Camera.ShakeCamera(2, 10, false);

                    // The second boss is cast to TimeKnight on every frame, so this state needs
                    // that boss to be set and to be a TimeKnight.
                    if ((game.CurrentChapter.SecondBoss as TimeKnight).Die())
                    {
                        state = 2;
                        timer = 0;
                    }
                    break;
                case 2:
                    if(firstFrameOfTheState)
                    {
                        // Both bosses have their sound stopped before the references are cleared,
                        // because calling StopSound afterwards would hit null. Draw null-checks
                        // the bosses, so they stop being drawn from here on.
                        game.ChapterFour.ChapterBooleans["chariotDestroyed"] = true;
                        randomNPC.Talking = false;
                        game.CurrentChapter.CurrentBoss.StopSound();
                        game.CurrentChapter.SecondBoss.StopSound();
                        game.CurrentChapter.BossFight = false;
                        game.CurrentChapter.CurrentBoss = null;
                        game.CurrentChapter.SecondBoss = null;
                        don.MapName = "Boss Desert 3";
                        don.FacingRight = false;
                        player.PositionX = 1192;
                        player.UpdatePosition();
                        player.FacingRight = true;
                        // The player is moved and the camera snapped at once, so the hidden setup
                        // happens behind the full-screen white overlay that Draw shows in this
                        // state.
                        camera.SetCenterInstantly(player);
                        Sound.StopTrack("time_knight_march", true);
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    // The white screen holds until the timer passes 180, then the state moves to
                    // the fade.
                    if(timer > 180)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 3:
                    // This case does not change the state itself; leaving the fade depends on
                    // FadeOut.
                    FadeOut(180);
                    break;
                case 4:
                    // After 60 ticks of black, content is unloaded before the game resets, so
                    // nothing from the cutscene stays loaded.
                    if(timer >= 60)
                    {
                        UnloadContent();
                        game.ResetGameAndGoToMain();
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
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);
            if (game.CurrentChapter.CurrentBoss != null)
            {
                game.CurrentChapter.CurrentBoss.Draw(s);
            }
            if(game.CurrentChapter.SecondBoss != null)
            {
                game.CurrentChapter.SecondBoss.Draw(s);
            }
            player.Draw(s);
            s.End();
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // At most one dialogue box is drawn, and the renamed Time Knight takes priority over
            // Don.
            if (randomNPC != null && randomNPC.Talking)
            {
                randomNPC.DrawDialogue(s, false);
            }
            else if(don != null && don.Talking)
            {
                don.DrawDialogue(s, false);
            }

            switch(state)
            {
                case 2:
                    // This overlay is drawn with the static transform, so it covers the whole 1280
                    // by 720 screen whatever the camera position is.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    break;
                case 3:
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    DrawFade(s, 0);
                    break;
                case 4:
                    // The same full-screen texture is tinted black here, so the reset happens
                    // behind a solid screen.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    break;
            }
            s.End();
        }
    }
}
