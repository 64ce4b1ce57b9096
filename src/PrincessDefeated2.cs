/*
 * Follows the move into Library Four, and requires the current map to be a LibraryFour. The scene
 * fades in while the map's princess update runs, and the cutscene then waits for that update to
 * report it is done. Next, two broken radio lines play through the side-quest manager's random
 * NPC, renamed The Janitor. When the talk ends, the chapter returns to normal play and the
 * Things_Got_Weird achievement is checked. Draw keeps the low-health tint pulsing and shows the
 * dialogue box while the NPC talks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class PrincessDefeated2 : Cutscene
    {
        bool tintAlphaRising;
        float tintAlpha;
        /// <summary>
        /// Taken from SideQuestManager on the first tick and unset before that, which is why Draw
        /// checks it for null.
        /// </summary>
        NPC randomNPC;

        public PrincessDefeated2(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {

        }

        public override void Play()
        {
            base.Play();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.Name = "The Janitor";
                        randomNPC.displayName = "The Janitor";
                        randomNPC.CurrentDialogueFace = "Normal";
                        // The player's skills are unloaded on the first tick.
                        player.UnloadSkills();
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    FadeIn(120f);
                    player.CutsceneUpdate();

                    // UpdatePrincess starts once timer passes 80, while the fade-in is still
                    // running, and its result is ignored here. In state 1 the cutscene waits for
                    // it to return true.
                    if (timer > 80)
                    {
                        (game.CurrentChapter.CurrentMap as LibraryFour).UpdatePrincess();
                    }
                    break;
                case 1:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    if ((game.CurrentChapter.CurrentMap as LibraryFour).UpdatePrincess())
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 2:
                    player.CutsceneUpdate();
                    

                    if(firstFrameOfTheState)
                    {
                        // The dialogue list is cleared first so only the two radio lines play.
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("-- ... --aryl? *pzzZZTT* --ou ther--?");
                        randomNPC.Dialogue.Add("s-- *BZZzzt* ... -ng on?");
                    }

                    // Talking starts at timer 60. The end check below also needs timer past 60, so
                    // the ticks before the NPC starts talking do not end the state.
                    if(timer == 60)
                    {
                        randomNPC.Talking = true;
                    }

                    if(randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }

                    if(randomNPC.Talking == false && timer > 60)
                    {
                        // State and timer are reset to 0 on exit, and the fade timers are set the
                        // same way PrincessDefeated sets them.
                        state = 0;
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1; //hacky way to stop fade
                        game.CurrentChapter.CurrentMap.enteringMap = false; //hacky way to stop fade
                        game.CheckAchievementUnlock(AchievementManager.Achievement.Things_Got_Weird);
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
            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (tintAlphaRising)
            {
                tintAlpha += 0.025f;

                if (tintAlpha >= 1f)
                {
                    tintAlpha = 1f;
                    tintAlphaRising = false;
                }
            }
            else
            {
                tintAlpha -= 0.025f;

                if (tintAlpha <= 0.6f)
                {
                    tintAlpha = 0.6f;
                    tintAlphaRising = true;
                }
            }

            // Unlike PrincessDefeated, the tint here is not scaled by strangleHealth, so it always
            // pulses between 0.6 and full strength.
            s.Draw(Game1.lowHealthTint, new Rectangle(0, 0, 1280, 720), Color.White * (tintAlpha));

            if (randomNPC != null)
            {
                if (randomNPC.Talking)
                {
                    randomNPC.DrawDialogue(s, false);
                }
            }

            // The fade is drawn only in state 0, on top of the tint and any dialogue.
            if (state == 0)
            {
                DrawFade(s, 1f);
            }

            s.End();
        }
    }
}
