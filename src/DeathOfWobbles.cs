/*
 * Plays the death of Wobbles the weasel in Napoleon's Camp as four states. In state 0 the weasel
 * walks with the camera following it. State 1 plays the death sound, a camera shake and the death
 * animation. State 2 starts the funeral music and pans back to the player, and state 3 lets the
 * Gardener speak before control returns. camFollow is the camera target throughout. SkipCutscene
 * jumps straight to the same end state, including the Gardener's placement, the flowersForWobbles
 * quest and the unloaded sound.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DeathOfWobbles : Cutscene
    {
        /// <summary>
        /// Looked up on the first frame of Play, so it stays null until then, which Draw guards
        /// against.
        /// </summary>
        NPC gardener;
        /// <summary>
        /// A bare GameObject used as the camera target, so the camera can track the weasel and then
        /// pan on its own toward the player.
        /// </summary>
        GameObject camFollow;

        public DeathOfWobbles(Game1 g, Camera cam, Player p) : base(g,cam,p)
        {
            this.camFollow = new GameObject();
            // Marks the scene as skippable, so SkipCutscene below has to leave the game in the
            // same state the full scene would.
            this.allowedToSkip = true;
        }

        public override void SkipCutscene()
        {
            base.SkipCutscene();
            // Skipping still starts the funeral music and sets wobblesDead, because the full scene
            // does both before it ends.
            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.furryfuneral;
            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
            gardener.ClearDialogue();
            
            game.ChapterFour.ChapterBooleans["wobblesDead"] = true;
            gardener.MapName = "Napoleon's Camp";
            gardener.Position = new Vector2(player.PositionX + 150, 320);
            gardener.UpdateRecAndPosition();
            gardener.FacingRight = false;
            (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesDying = false;
            game.Camera.SetCenterInstantly(player);

            state = 0;
            timer = 0;
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
            gardener.ClearDialogue();
            // Gives the Gardener the follow-up quest after clearing dialogue, the same order the
            // natural ending uses in state 3.
            gardener.AddQuest(game.SideQuestManager.flowersForWobbles);

            UnloadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadSoundEvents(new string[] { "weasel_death" }, 1);
        }
        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new string[] { "weasel_death" }, 1);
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
                            gardener = game.SideQuestManager.nPCs["The Gardener"];
                            gardener.ClearDialogue();

                            camFollow.PositionX = (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesTheWeasel.Rec.Center.X;
                        }
                        player.CutsceneUpdate();

                        if (timer == 30)
                        {
                            player.FacingRight = false;
                        }
                        // Move is called with -4 on every frame, and its true result ends the
                        // walk, moving on to the death state and setting wobblesDying on the map.
                        if ((game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesTheWeasel.Move(-4))
                        {
                            state++;
                            timer = 0;
                            (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesDying = true;
                        }
                        camFollow.PositionX = (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesTheWeasel.Rec.Center.X;
                        camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                        break;
                    }
                case 1:
                    {

                        if (firstFrameOfTheState)
                        {
                            Sound.PlayGlobalSoundEvent("weasel_death");
                            game.Camera.ShakeCamera(70, 1f, false);
                        }
                        // The weasel keeps moving for the first 75 timer values of this state.
                        // Draw uses the same 75 limit, so the weasel stops being drawn when it
                        // stops moving.
                        if (timer < 75)
                        {
                            (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesTheWeasel.Move(-4);
                        }
                        // PlayWoobleDeath returns true once it has finished. Only then is
                        // wobblesDead set and the Gardener placed 150 units right of the player,
                        // facing left, so it appears in the next states.
                        if ((game.CurrentChapter.CurrentMap as NapoleonsCamp).PlayWoobleDeath())
                        {
                            state++;
                            timer = 0;
                            game.ChapterFour.ChapterBooleans["wobblesDead"] = true;
                            gardener.MapName = "Napoleon's Camp";
                            gardener.Position = new Vector2(player.PositionX + 150, 320);
                            gardener.UpdateRecAndPosition();
                            gardener.FacingRight = false;
                            player.playerState = Player.PlayerState.relaxedStanding;

                            (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesDying = false;
                        }
                        camFollow.PositionX = (game.CurrentChapter.CurrentMap as NapoleonsCamp).wobblesTheWeasel.Rec.Center.X;
                        camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                        break;
                    }
                case 2:
                    {
                        // Music starts at timer 60, and the pan waits until timer passes 200,
                        // which leaves a pause between them.
                        if (timer == 60)
                        {
                            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.furryfuneral;
                            game.CurrentChapter.CurrentMap.PlayBackgroundMusic();
                        }
                        else if (timer > 200)
                        {
                            // Pans 4 units per Play call until the player's center X is reached.
                            // For example, starting at 300 with a center of 340 takes 10 steps,
                            // and the next call moves on to state 3. The final position can pass
                            // the center by up to 3.
                            if (camFollow.PositionX < player.Rec.Center.X)
                            {
                                camFollow.PositionX += 4;
                            }
                            else
                            {
                                state++;
                                timer = 0;
                            }
                        }
                        
                        camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                        break;
                    }
                case 3:
                    {
                        if (firstFrameOfTheState)
                        {
                            // The Gardener's dialogue was cleared in state 0, so this is the only
                            // line spoken.
                            gardener.Dialogue.Add("...");
                        }
                        if (timer == 120)
                        {
                            // Talking starts at timer 120. The end check below also needs timer
                            // above 120, so the scene can't end during the wait before the
                            // dialogue begins.
                            gardener.Talking = true;
                        }
                        if (gardener.Talking)
                        {
                            gardener.UpdateInteraction();
                        }

                        
                        camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                        if (timer > 120 && !gardener.Talking)
                        {
                            state = 0;
                            timer = 0;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            game.SideQuestManager.sideQuestScenes = SideQuestManager.SideQuestScenes.none;
                            gardener.ClearDialogue();
                            gardener.AddQuest(game.SideQuestManager.flowersForWobbles);

                            UnloadContent();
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
            // Wobbles is drawn throughout state 0 and in state 1 only while it still moves; states
            // 2 and 3 don't draw it here.
            if (state == 1)
            {
                if (timer < 75)
                {
                    (game.CurrentChapter.CurrentMap as NapoleonsCamp).DrawWobbles(s);
                }
            }else if (state == 0)
            {
                (game.CurrentChapter.CurrentMap as NapoleonsCamp).DrawWobbles(s);
            }

            // The Gardener is drawn only once its map name is Napoleon's Camp, which is set when
            // the death animation finishes or on skip.
            if (gardener != null)
                if (gardener.MapName == "Napoleon's Camp") gardener.DrawNPC(s, false);
            Chapter.effectsManager.DrawPoofs(s);
            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (gardener != null && gardener.Talking) gardener.DrawDialogue(s, false);

            s.End();
        }
    }
}
