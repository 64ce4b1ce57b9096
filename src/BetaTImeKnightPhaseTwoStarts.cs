/*
 * Runs the scripted start of the second phase of a two-boss fight, one step per Play call, driven
 * by the state and timer counters. State 0 places the player, spawns the second boss, records the
 * phase-one win and starts the march music, all behind a full-screen white cover. State 1 fades
 * that cover. State 2 drops the second boss into the arena. State 3 shields the first boss and,
 * after its wait, hands control back to normal play. Play and Draw both branch on the same state
 * value, so the overlay in Draw must stay in step with the cases here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class BetaTImeKnightPhaseTwoStarts : Cutscene
    {
        public BetaTImeKnightPhaseTwoStarts(Game1 g, Camera cam, Player player) : base(g, cam, player)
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

            // The casts in this method need the current boss to be a TimeKnightPhaseOne, the map
            // an EndlessDesertBeta and the second boss a TimeKnight. With any other type the as
            // cast yields null and the call throws.
            Chapter.effectsManager.Update();
            (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).Updateanimations();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        player.FacingRight = true;
                        (game.CurrentChapter.CurrentMap as EndlessDesertBeta).SpawnSecondBoss();

                        game.ChapterFour.ChapterBooleans["beatPhaseOne"] = true;

                        player.PositionX = 500;

                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.time_knight_march;
                        game.CurrentChapter.CurrentMap.PlayBackgroundMusic();

                        player.UpdatePosition();

                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    player.CutsceneUpdate();

                    if (timer > 90)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                case 1:
                    // This case never changes state or timer itself.
                    FadeIn(45);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    break;
                case 2:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    // Timer 31 is the first value at which the drop check below can run, so the
                    // landing sound starts together with the drop.
                    if (timer == 31)
                        Sound.PlayGlobalSoundEvent("tk_land");

                    // The && short-circuits, so CutsceneDropIntoMap is not called at all until
                    // timer passes 30. The state advances on the first frame it returns true.
                    if (timer > 30 && (game.CurrentChapter.SecondBoss as TimeKnight).CutsceneDropIntoMap())
                    {
                        state++;
                        timer = 0;
                        (game.CurrentChapter.SecondBoss as TimeKnight).cutsceneJustLanded = true;

                    }
                    break;
                case 3:

                    // cutsceneJustLanded stays true only from the landing frame until this first
                    // frame of state 3, where it is cleared again.
                    if(firstFrameOfTheState)
                    {
                        (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).ActivatePhaseTwoShield();
                        (game.CurrentChapter.SecondBoss as TimeKnight).cutsceneJustLanded = false;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    (game.CurrentChapter.SecondBoss as TimeKnight).CutsceneStand();

                    
                    if (timer > 90)
                    {
                        UnloadContent();
                        state = 0;
                        timer = 0;
                        // Setting the chapter back to GameState.Game ends the cutscene. Resetting
                        // state and timer to 0 lets the same object play again from the start.
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        UnloadContent();
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                    }
                    break;
                default:
                    break;
            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);


            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
            // This pass uses camera.Transform, so the map, NPCs, poofs, both bosses and the player
            // scroll with the camera. The player is drawn last and so sits on top.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);

            Chapter.effectsManager.DrawPoofs(s);

            if (game.CurrentChapter.CurrentBoss != null)
                game.CurrentChapter.CurrentBoss.Draw(s);

            if (game.CurrentChapter.SecondBoss != null)
                game.CurrentChapter.SecondBoss.Draw(s);


            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            // The overlay pass uses the static transform, so it stays fixed to the screen instead
            // of scrolling.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            switch (state)
            {
                case 0:
                    // In state 0 a solid 1280 by 720 white rectangle hides the scene while the
                    // player, boss and music are rearranged underneath. In state 1 a fade is drawn
                    // instead.
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    break;
                case 1:

                    this.DrawFadeWhite(s, 1);

                break;
            }
            s.End();
        }
    }

}
