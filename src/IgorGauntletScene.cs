/*
 * Runs a three-step scripted scene one frame at a time: a servant's dialogue, a camera pan far
 * along the map and back, then a parting line that returns control to normal play. Play is called
 * each frame and switches on the inherited state counter. Each case advances state and zeroes
 * timer when its condition is met, and firstFrameOfTheState gates one-time setup. A one-pixel
 * camFollow object is the movable target the camera tracks during the pan. Draw renders the map,
 * the actors and the servant's dialogue box in three passes.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class IgorGauntletScene : Cutscene
    {
        /// <summary>
        /// Invisible 1x1 camera target for the pan. It is seeded at the player's centre so the pan
        /// starts where the view already is.
        /// </summary>
        GameObject camFollow;
        NPC igor;
        /// <summary>
        /// Counts frames the camera holds at the far end of the pan. It is zeroed when the pan ends
        /// so a replay starts fresh.
        /// </summary>
        int specialTimer;
        public IgorGauntletScene(Game1 g, Camera cam, Player p)
            : base(g, cam, p)
        {
            camFollow = new GameObject();
            camFollow.Rec = new Rectangle(0, 0, 1, 1);
        }


        public override void Play()
        {
            base.Play();

            // These run before the state switch, so the frozen enemies, objects and hazards keep
            // their cutscene behaviour in every state.
            foreach (Enemy enemy in game.CurrentChapter.CurrentMap.EnemiesInMap)
            {
                if (enemy is Frankenbat)
                    enemy.CutsceneStand();
            }
            foreach (KeyValuePair<string, InteractiveObject> object1 in game.CurrentChapter.CurrentMap.InteractiveObjects)
                object1.Value.Update();
            foreach (KeyValuePair<string, MapHazard> object2 in game.CurrentChapter.CurrentMap.mapHazards)
                object2.Value.Update();

            switch (state)
            {
                default:
                    break;
                case 0:
                    if (firstFrameOfTheState)
                    {
                        igor = game.ChapterThree.NPCs["Igor"];
                        igor.ClearDialogue();
                        igor.Dialogue.Add("Heheheh fallen down here, yes? Yes, guests should be very careful making themselves at home in Master's castle. One wrong step and woop! Dead \"guest\" heheheh.");
                        igor.Dialogue.Add("Do not worry, there is a key out of here. Hmmm... Igor does not seem to have it...");
                        igor.Dialogue.Add("Oh, I seemed to have dropped it.");
                        igor.Dialogue.Add("Over there...");
                        igor.Talking = true;
                        camFollow.PositionX = player.VitalRec.Center.X;
                        camFollow.PositionY = player.VitalRec.Center.Y;
                        camFollow.YScroll = true;

                    }

                    if (igor.Talking)
                        igor.UpdateInteraction();

                    // During the dialogue the camera still tracks the player; it switches to
                    // camFollow only in state 1.
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (!igor.Talking)
                    {
                        player.playerState = Player.PlayerState.relaxedStanding;
                        state++;
                        timer = 0;
                    }

                    break;
                case 1:
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    if(timer > 30)
                    {
                        // Once timer passes 30, the target moves right 50 units per frame until X
                        // reaches 24700. It then stays put while specialTimer counts, and after
                        // 180 held frames the camera jumps back to the player.
                        if (camFollow.PositionX < 24700)
                            camFollow.PositionX += 50;
                        else
                            specialTimer++;

                        if(specialTimer >= 180)
                        {
                            // Snaps rather than pans back, so state 2 begins with the view already
                            // on the player.
                            camera.SetCenterInstantly(player);
                            state++;
                            timer = 0;
                            specialTimer = 0;
                        }
                    }
                    else
                    {
                        // This is the accelerating start of the pan, with a step of 20 + timer.
                        // Timer 0 moves 20 units, timer 10 moves 30 and timer 30 moves 50, which
                        // matches the fixed step used afterwards.
                        camFollow.PositionX += 20 + timer;
                    }
                    break;
                case 2:
                    if (firstFrameOfTheState)
                    {
                        igor.Dialogue.Clear();
                        igor.Dialogue.Add("I'll see you when you finish, yes?");
                        igor.Talking = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if(igor.Talking)
                        igor.UpdateInteraction();

                    if (!igor.Talking)
                    {
                        // The scene's lines are replaced with one idle line for later
                        // conversations with the servant.
                        igor.ClearDialogue();
                        igor.Dialogue.Add("Clumsy me... always dropping important things...");
                        state++;
                        timer = 0;
                        player.playerState = Player.PlayerState.standing;
                        // Hands control back to regular gameplay. State 3 falls to the default
                        // case, so Play does nothing more if it is still called.
                        game.CurrentChapter.state = Chapter.GameState.Game;
                    }
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Draws in three passes: the world-space map, actors and player with camera.Transform,
            // then the foreground, then the dialogue box in screen space with StaticTransform so
            // the box does not scroll.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            //Main Drawing layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);

            player.Draw(s);
            s.End();

            //Foreground Drawing layer
            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            //Overlay layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            // igor is assigned only on the first frame of state 0, so Draw can run while it is
            // still null.
            if (igor != null)
            {
                if (igor.Talking)
                    igor.DrawDialogue(s, false);
            }
            s.End();
        }
    }
}
