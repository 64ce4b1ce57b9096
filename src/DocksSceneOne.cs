/*
 * Shows the kid's taunt at the docks within a single state. On the first tick it fixes the camera
 * on a point of the map, loads content and creates the speaking NPCs. A dark screen then fades out
 * while the kid's line plays, and control returns to play when his dialogue closes. Draw layers
 * the map, Daryl and foreground in world space, then the dialogue box and the fade overlay in
 * screen space.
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
    class DocksSceneOne : Cutscene
    {
        NPC trenchcoat;
        NPC princess;

        int talkingState;
        int specialTimer;

        GameObject camFollow;

        /// <summary>
        /// Strength of the near-black full-screen overlay; it starts at 1, so the first ticks show
        /// a dark screen.
        /// </summary>
        float fadeAlpha = 1f;

        public DocksSceneOne(Game1 g, Camera cam, Player player) : base(g, cam, player)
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
                        camFollow = new GameObject();
                        // The camera target sits at X 3236 and 508 below the map's top edge, with
                        // vertical scrolling on. The camera is updated and its centre set to the
                        // target at once, so the view starts there without a pan.
                        camFollow.YScroll = true;
                        camFollow.PositionX = 3236;
                        camFollow.PositionY = game.CurrentChapter.CurrentMap.mapRec.Y + 508;

                        camera.Update(camFollow, game, game.CurrentChapter.CurrentMap);

                        game.Camera.centerTarget = new Vector2(camFollow.PositionX, camFollow.PositionY);
                        game.Camera.Center = game.Camera.centerTarget;

                        player.FacingRight = true;

                        LoadContent();

                        trenchcoat = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Detective Docks", "The Trenchcoat Kid", false, "student_male");
                        princess = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Detective Docks", "The Princess", false, "student_male");

                        trenchcoat.Dialogue.Add("You want your woman back, Detective Daryl? Well she's mine until my jig is up, and right now my jig is all the way up here!");
                        princess.CurrentDialogueFace = "Scared";
                    }

                    // The fade drops by 0.2 a tick once timer passes 40, so it clears in about
                    // five ticks, after the kid's box has opened at 21.
                    if (timer > 40 && fadeAlpha > 0f)
                    {
                        fadeAlpha -= 0.2f;
                    }

                    if (timer > 20)
                    {
                        trenchcoat.Talking = true;
                    }

                    camera.Update(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    trenchcoat.UpdateInteraction();

                    // UpdateInteraction runs every tick, but the scene can end only once timer
                    // passes 20, so it does not close before the kid has started talking.
                    if (!trenchcoat.Talking && timer > 20)
                    {
                        UnloadContent();
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                    }

                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);

            // Draw the poofs
            Chapter.effectsManager.DrawPoofs(s);

            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, camera);
            game.CurrentChapter.CurrentMap.DrawParallaxAndForegroundInFrontOfFlyingEnemies(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // Dialogue is drawn only once the NPCs exist, and the kid's box takes priority over
            // the princess's.
            if (trenchcoat != null)
            {
                if (trenchcoat.Talking)
                {
                    trenchcoat.DrawDialogue(s, false);
                }
                else if (princess.Talking)
                {
                    princess.DrawDialogue(s, false);
                }
            }

            // The fade is drawn last, so it covers the dialogue box too.
            if (fadeAlpha > 0f)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25) * fadeAlpha);
            }

            s.End();
        }
    }
}
