/*
 * Plays the warehouse reveal before the Octopaul fight. It shows a short line from the cutscene
 * itself, three timed light switches on the OldWarehouse map and Octopaul's dialogue, then starts
 * his attack and returns to play. Play and SkipCutscene leave the same end condition: the attack
 * started with 300, the light at frame 3, Game1.currentGameEffect cleared and the intro music on
 * layer 4. The current map must be an OldWarehouse, since its lights and boss are reached through
 * that cast.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace CynoNix
{
    class DaydreamOctopaul : Cutscene
    {
        NPC octopaul;

        int lightTimer;

        public DaydreamOctopaul(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Ends the scene from any point: stops Octopaul's speech and sound, then applies the end
        /// condition the last state reaches, so the fight starts with all lights on and no game
        /// effect.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            UnloadContent();
            octopaul.Talking = false;
            octopaul.ClearDialogue();
            octopaul.StopSound();
            timer = 0;
           (game.CurrentChapter.CurrentMap as OldWarehouse).octoPaul.StartAttack(300);
            UnloadContent();
            (game.CurrentChapter.CurrentMap as OldWarehouse).lightFrame = 3;
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            player.FacingRight = false;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            Game1.currentGameEffect = null;
            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_4");
        }

        public override void Play()
        {
            base.Play();

            // Update effects manager.
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Turns Daryl toward X 1625: left if his centre is past it, right
                        // otherwise.
                        if(player.Rec.Center.X > 1625)
                        {
                            player.FacingRight = false;
                        }
                        else
                        {
                            player.FacingRight = true;
                        }
                        octopaul = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Old Warehouse", "Octopaul", false, "student_male");
                        // This line belongs to the cutscene's own dialogue. Draw shows it after
                        // timer passes 2 in state 0, and it is cleared when the state ends after
                        // 180 ticks.
                        dialogue.Add("Heya best buddy!");
                        DialogueState = 0;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    if (timer > 180)
                    {
                        timer = 0;
                        state++;
                        dialogue.Clear();
                    }

                    break;

                case 1:
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    // The lights come on in three steps 120 ticks apart, each with the switch
                    // sound, setting the warehouse's lightFrame to 1, 2 and then 3.
                    if (timer == 60)
                    {
                        Sound.PlayGlobalSoundEvent("objet_warehouse_light_on");
                        (game.CurrentChapter.CurrentMap as OldWarehouse).lightFrame = 1;
                    }
                    else if(timer == 180)
                    {
                        (game.CurrentChapter.CurrentMap as OldWarehouse).lightFrame = 2;
                        Sound.PlayGlobalSoundEvent("objet_warehouse_light_on");
                    }
                    else if(timer == 300)
                    {
                        Sound.PlayGlobalSoundEvent("objet_warehouse_light_on");
                        Sound.PlaySoundEvent((game.CurrentChapter.CurrentMap as OldWarehouse).octoPaul.paulSound.soundObject, "octopaul_water_bubble_play");
                        (game.CurrentChapter.CurrentMap as OldWarehouse).lightFrame = 3;
                        // The game effect is dropped with the last light, so the scene draws
                        // without it from here on.
                        Game1.currentGameEffect = null;
                        state++;
                        timer = 0;
                    }
                    break;

                case 2:
                    if (firstFrameOfTheState)
                    {
                            octopaul.Dialogue.Add("How're you doing? No need to be so gray!");
                            octopaul.Dialogue.Add("Don't you worry about what happened to Detective Alan, you were always my favorite.");
                            octopaul.Dialogue.Add("I know! How about some textbooks to get your mind off of it?");
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    // Octopaul speaks after 60 ticks. Talking is set every tick, so the talk ends
                    // only when UpdateInteraction clears it in the same tick; then the attack
                    // starts and control returns to play.
                    if (timer > 60)
                    {
                        octopaul.Talking = true;
                        octopaul.UpdateInteraction();

                        if (!octopaul.Talking)
                        {
                            (game.CurrentChapter.CurrentMap as OldWarehouse).octoPaul.StartAttack(300);
                            UnloadContent();
                            timer = 0;
                            game.CurrentChapter.state = Chapter.GameState.Game;
                            player.playerState = Player.PlayerState.standing;
                            game.CurrentChapter.CurrentMap.enteringMap = false;

                            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_4");
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Draws all map layers, including the foreground in front of flying enemies, and runs the
        /// map's own update every frame. The cutscene's or Octopaul's dialogue goes on top in
        /// screen space.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);

            // Draw the poofs
            Chapter.effectsManager.DrawPoofs(s);

            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
            game.CurrentChapter.CurrentMap.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, game.Camera);
            game.CurrentChapter.CurrentMap.Update();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            if (timer > 2 && state == 0)
            {
                DrawDialogue(s, true);
            }

            if (octopaul != null && octopaul.Talking)
            {
                octopaul.DrawDialogue(s, false);
            }

            s.End();
        }
    }
}
