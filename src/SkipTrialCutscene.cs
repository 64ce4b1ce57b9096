/*
 * Runs a skip scene in stages. Audio stops and a dark screen shows, then a title-card texture,
 * then play jumps to the final trial, where Deaf Beethoven gives a speech and vanishes in smoke.
 * States 0–2 only count ticks and Draw paints them in screen space, with no map. States 3–4 place
 * the characters, run the dialogue and hand control back. LoadContent and UnloadContent pair the
 * card texture with the "Beethoven" NPC resources. SkipCutscene ends in the same place as state 4.
 */
using System.Collections.Generic;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class SkipTrialCutscene : Cutscene
    {
        NPC beethoven;

        /// <summary>
        /// The card drawn full-screen in states 1 and 2, and over the opening ticks of state 3.
        /// </summary>
        Texture2D skipTrialTexture;

        public SkipTrialCutscene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Besides what state 4's ending does, this also resets state and timer to 0. In both paths
        /// enteringMap is cleared and Beethoven is taken off the map.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();
            UnloadContent();

            game.CurrentChapter.CurrentMap.enteringMap = false;

            state = 0;
            timer = 0;
            beethoven.Talking = false;
            beethoven.MapName = "None";
            player.playerState = Player.PlayerState.standing;
            game.CurrentChapter.state = Chapter.GameState.Game;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            skipTrialTexture = content.Load<Texture2D>(@"Maps\Music\663 Trials Later\background");

            // Only the "Horn" face is loaded; this scene never switches Beethoven's face.
            game.CurrentChapter.CurrentMap.LoadNPC("Beethoven", new List<string> { "Horn" }, "student_male", false);
            game.NPCSprites["Beethoven"] = content.Load<Texture2D>(@"NPC\BeethovenParty");
        }

        public override void UnloadContent()
        {
            base.UnloadContent();

            game.CurrentChapter.CurrentMap.UnloadNPC("Beethoven", new List<string> { "Horn" }, "student_male", false);

        }


        public override void Play()
        {
            base.Play();

            Chapter.effectsManager.Update();
            foreach (Platform p in game.CurrentChapter.CurrentMap.Platforms)
                p.Update();

            switch (state)
            {
                case 0:
                    // Music, effects and ambience are all stopped before anything loads, so the
                    // dark screen is silent; ambience only resumes in state 3.
                    if (firstFrameOfTheState)
                    {
                        Sound.StopAllMusic();
                        Sound.StopAllSoundEffects();
                        Sound.StopAllAmbience();
                        LoadContent();
                        beethoven = game.CurrentChapter.NPCs["Deaf Beethoven"];
                        beethoven.CurrentDialogueFace = "Horn";
                    }

                    // The dark screen lasts until the timer passes 80, then the card holds until
                    // it passes 200 in state 1.
                    if (timer > 80)
                    {
                        state++; timer = 0;
                    }

                    break;
                case 1:
                    if (timer > 200)
                    {
                        state++; timer = 0;
                    }
                    break;
                // State 2 passes straight to 3 on its only tick; Draw still gives it the card, so
                // the screen shows no gap.
                case 2:
                    state++; timer = 0;
                    break;
                case 3:
                    if (firstFrameOfTheState)
                    {
                        beethoven.ClearDialogue();
                        beethoven.Dialogue.Add("Wow, the last trial. I never thought we'd live to see this! You certainly have outdone yourself, servant boy. I can't believe you defeated that giant reptilian trombone! At his own card game, even.");
                        beethoven.Dialogue.Add("And what about Trial 214? I never thought we'd get out of that one! It's just such a shame about that the poor old custodian. May he forever rest in peace back in Trial 476. We owe our lives to that man.");
                        beethoven.Dialogue.Add("But, no use crying over spilt milk! There's a bathroom to be found! Onward, servant boy!");

                        // Beethoven is at x 200 and the player at x 400 facing left, so the two
                        // face each other before the speech begins.
                        beethoven.MapName = "Musical Trial 666";
                        beethoven.Position = new Vector2(200, 295);
                        beethoven.UpdateRecAndPosition();

                        player.PositionX = 400;
                        player.UpdatePosition();
                        player.playerState = Player.PlayerState.relaxedStanding;
                        player.FacingRight = false;

                        // Setting both centre and target snaps the camera onto the player, so it
                        // does not pan across the map once the card is lifted.
                        game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0);
                        game.Camera.center = game.Camera.centerTarget;
                    }

                    // Dialogue starts at timer 40, when Draw stops laying the card over the map,
                    // so the map is seen first.
                    if (timer == 40)
                    {
                        beethoven.Talking = true;
                    }

                    // PlayAmbience is called on every tick after 40, not once.
                    if (timer > 40)
                    {
                        game.CurrentChapter.CurrentMap.PlayAmbience();
                    }

                    if (beethoven.Talking)
                    {
                        beethoven.UpdateInteraction();
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    // The timer > 40 guard stops the state advancing while Talking is still false
                    // before the speech starts.
                    if (beethoven.Talking == false && timer > 40)
                    {
                        state++; timer = 0;
                    }

                    break;
                case 4:
                    if (firstFrameOfTheState)
                    {
                        Sound.PlayPlayerRandomRegularPoof();
                        // This poof is smaller than the one in ClearedTrialOneScene: 350 square,
                        // centred horizontally and 30 pixels low. With his centre at (250, 340)
                        // the box is (75, 195).
                        Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(beethoven.Rec.Center.X - 175, beethoven.Rec.Center.Y - 145, 350, 350), 2, true);
                    }


                    player.CutsceneUpdate();
                    if (timer == 15)
                    {
                        beethoven.MapName = "None";
                    }

                    // Control returns at timer 25, only ten ticks after he is removed, far sooner
                    // than in ClearedTrialOneScene.
                    if (timer == 25)
                    {
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        UnloadContent();
                        game.CurrentChapter.CurrentMap.enteringMap = false;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
            }

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                case 0:
                case 1:
                case 2:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if (state == 0)
                    {
                        // A near-black fill over a fixed 1280 by 720 screen area, drawn only in
                        // state 0.
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25));
                    }
                    else if (state == 1 || state == 2)
                    {
                        // The negative offset positions the card relative to the static screen
                        // transform, with no camera movement involved.
                        s.Draw(skipTrialTexture, new Vector2(-1060, -380), Color.White);
                    }
                   
                    s.End();
                    break;
                case 3:
                case 4:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);
                    game.CurrentChapter.CurrentMap.DrawInFrontOfNPC(s);
                    game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);
                    player.Draw(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    if (timer > 1 && beethoven.Talking)
                    {
                        beethoven.DrawDialogue(s);
                    }

                    // The card is drawn after the map and the dialogue box in the same batch, so
                    // for the first 40 ticks of state 3 it hides the newly placed scene.
                    if (state == 3 && timer < 40)
                    {
                        s.Draw(skipTrialTexture, new Vector2(-1060, -380), Color.White);
                    }

                    s.End();

                    break;
            }
        }

    }
}
