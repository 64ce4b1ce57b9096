/*
 * Pans the camera from the player to the boss and plays the troll breaking free from
 * TimeKnightPhaseOne, with two shouted lines from a borrowed NPC renamed "Time Knight". A separate
 * camFollow object is the camera target. It moves left 10 units a frame until it sits 360 past the
 * boss's RecX, and the troll only animates once the target is within 1530 of RecX. When the
 * break-free animation reports done, timed states show the two lines. The scene then sets
 * beatPhaseOne and either starts TImeKnightPhaseTwoStarts, when the boss is under 350 from the
 * player, or returns to play. CurrentBoss must be a TimeKnightPhaseOne, or the casts throw
 * InvalidCastException.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TrollBreaksFreeScene : Cutscene
    {
       
        NPC randomNPC;
        /// <summary>
        /// Target the camera follows in place of the player, so it can pan while the player stays
        /// put.
        /// </summary>
        GameObject camFollow;

        public TrollBreaksFreeScene(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
        {
          
            camFollow = new GameObject();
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

            Chapter.effectsManager.Update();
            ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).Updateanimations();
         
            switch (state)
            {
                case 0:


                    if (firstFrameOfTheState)
                    {
                        LoadContent();

                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.Name = "Time Knight";
                        randomNPC.displayName = "Time Knight";
                        // The pan starts at the player's centre x, with y fixed at 321 and YScroll
                        // on.
                        camFollow.PositionX = player.VitalRec.Center.X ;
                        camFollow.PositionY = 321;
                        camFollow.YScroll = true;
                    }

                    player.CutsceneUpdate();

                    // The troll is only updated once the pan comes within 1530 of the boss's RecX.
                    if(camFollow.PositionX <= game.CurrentChapter.CurrentBoss.RecX+1530)
                    {
                        ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdateTroll();
                        ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdatePosition();
                    }
                    
                    // Example: starting at RecX+1360, the target needs 100 frames at 10 per frame
                    // to reach RecX+360.
                    if(camFollow.PositionX > game.CurrentChapter.CurrentBoss.RecX + 360)
                    {
                        camFollow.PositionX -= 10;
                    }
                    else
                    {
                        state++;
                        timer = 0;
                    }



                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    break;

                case 1:

                    if (firstFrameOfTheState)
                    {
                        game.CurrentChapter.CurrentBoss.PlaySound("tk_troll_break_free");
                    }

                    player.CutsceneUpdate();
                    ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdateTroll();
                    ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdatePosition();
                    // The camera target is pinned at RecX+360 while the troll breaks free.
                    camFollow.PositionX = game.CurrentChapter.CurrentBoss.RecX + 360;

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // After a 30-frame pause, TrollBreaksFreeAnimation is polled every frame, and
                    // its true result advances the scene.
                    if(timer > 30)
                    {
                        if (((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).TrollBreaksFreeAnimation())
                        {
                            state++;
                            timer = 0;
                        }
                    }
                   
                    break;

                case 2:

                    if(firstFrameOfTheState)
                    {
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Wha--! Hey! No! Get back here!");
                    }

                    // The shout appears at frame 120, and the state ends once timer passes 360.
                    if(timer == 120)
                    {
                        randomNPC.Talking = true;
                    }

                    


                    if (timer > 360)
                    {
                        state++;
                        timer = 0;
                    }
                    ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdateTroll();
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    break;

                    
                case 3:

                    if (firstFrameOfTheState)
                    {
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("... Goddamn it!");
                    }

                    // The second line appears at frame 90, and the scene ends once timer passes
                    // 310.
                    if (timer == 90)
                    {
                        randomNPC.Talking = true;
                    }

                    ((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).UpdateTroll();
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    if(timer > 310)
                    {
                        state = 0;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        UnloadContent();

                        // Phase one is marked beaten before either branch, so it is set in both
                        // outcomes.
                        game.ChapterFour.ChapterBooleans["beatPhaseOne"] = true;

                        // Close to the boss, the scene chains straight into the phase-two
                        // cutscene; otherwise play resumes.
                        if(((TimeKnightPhaseOne)game.CurrentChapter.CurrentBoss).horizontalDistanceToPlayer < 350)
                        {
                            game.CurrentChapter.state = Chapter.GameState.Cutscene;
                            game.ChapterFour.chapterFourScenes = ChapterFour.ChapterFourScenes.TImeKnightPhaseTwoStarts;
                            game.ChapterFour.SetCurrentScene();
                        }
                        else
                        {
                            game.CurrentChapter.state = Chapter.GameState.Game;
                        }
                    }

                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, transformMatrix: camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);

            game.CurrentChapter.DrawNPC(s);

            Chapter.effectsManager.DrawPoofs(s);

            // The boss is drawn after the NPCs and before the player, so the player stays on top.
            if (game.CurrentChapter.CurrentBoss != null)
            {
                game.CurrentChapter.CurrentBoss.Draw(s);
            }

            player.Draw(s);


            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, transformMatrix: camera.StaticTransform);

            if (randomNPC != null && randomNPC.Talking == true)
            {
                randomNPC.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
