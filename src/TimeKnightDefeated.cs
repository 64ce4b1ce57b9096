/*
 * Runs the end of the Time Knight boss fight as a state machine that Play advances once per frame,
 * using the inherited state, timer and firstFrameOfTheState fields. State 0 keeps the fight
 * running, with the camera shaking and the player under normal Update, until the TimeKnight held
 * in SecondBoss returns true from Die(). It then jumps to state 2, which tears down the boss fight
 * and holds a full-white screen. State 3 calls FadeIn(180), state 4 plays Don Pecker's lines and
 * sets defeatedTimeKnight, and state 5 plays the closing lines and hands control back. Draw
 * renders the world under the camera transform, then dialogue and the white overlays for states 1
 * to 3 in screen space.
 */
using Microsoft.Xna.Framework;

using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TimeKnightDefeated : Cutscene
    {
        /// <summary>
        /// The side-quest manager's shared NPC, renamed in place: it speaks as "Time Knight" in
        /// state 0, "The Janitor" in state 5 and "The Princess" in state 6, so its name is whatever
        /// the last state set.
        /// </summary>
        private NPC randomNPC;
        /// <summary>
        /// Null until state 0's first frame assigns it, which is why Draw checks it before drawing
        /// dialogue.
        /// </summary>
        private NPC don;

        public TimeKnightDefeated(Game1 g, Camera cam, Player player)
            : base(g, cam, player)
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

        /// <summary>
        /// base.Play runs first on every frame. The effects manager is updated on every frame too,
        /// whatever the state, so the poofs drawn in Draw keep animating.
        /// </summary>
        public override void Play()
        {
            base.Play();
            Chapter.effectsManager.Update();

            switch (state)
            {
                case 0: //Fight goes on until the Time Knight dies.
                    if (firstFrameOfTheState)
                    {
                        // Every reference the later states read is set up on state 0's first
                        // frame: the renamed NPC, Don, and the chapter text.
                        LoadContent();
                        randomNPC = game.SideQuestManager.randomNPC;
                        don = game.ChapterFour.NPCs["Don Pecker"];
                        randomNPC.Name = "Time Knight";
                        randomNPC.displayName = "Time Knight";
                        // Don's bio is unlocked before he appears on screen. The Janitor's quest
                        // reply is prepared here so it is already in place once the fight ends.
                        Game1.g.Player.UnlockCharacterBio("Don Pecker");
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("HhhhrrrraaAAHAHHHHHHHHHHHHH--");
                        game.ChapterFour.NPCs["The Janitor"].ChangeQuestDialogueForAcceptedQuest("You did it, Daryl! Awww yeah!");
                        // This is +=, so the passage is appended each time state 0's first frame
                        // runs, not assigned once.
                        game.ChapterFour.Synopsis += "Your first time conquering vast swaths of simulated land went admirably well. Although Time Knight was nowhere to be found, your habit of never " +
                            "leaving home without a few large banners proved useful once again, and you were able to claim territory after territory in the name of Daryl Whitelaw during your search. Eventually " +
                            "your maps were exhausted and it was beginning to look as though you would never find Time Knight, until a floating televsion nearby playing \"The Mongolian Legion of Bloodshed\" paused for " +
                            "a commercial break and advertised Time Knight's newest conquests out near fabulous Egypt. You dropped everything and booked the next flight bound for Cairo. \n\n" +
                            "Just as advertised, you spotted the evil warlord perched high atop the machine you despised so much making their way through the simulated sands of the Sahara. Wasting no time, you sprinted " +
                            "after him and murdered your way to the front of the parade that was celebrating in his wake. Noticing the commotion below, Time Knight stepped on the brakes and dismounted his chariot to see what " +
                            "all the bloodshed was about.\n\n" +
                            "At last your target was in sight, all that stood in your way was a gigantic Honor Student who hated your guts. " +
                            "He drew his mighty spear from its spear-holder and vowwed to strike you down once and for all. You had anticipated that this might happen, so you packed an extra can of whoop ass. To make " +
                            "a long battle short, you won after Time Knight exploded and took the machine with it. This was disappointing to you, as you had gone through all this trouble " +
                            "so that you could slap it around yourself. \"C'est la vie!\" you chuckled, and left.";
                    }

                    // The test is equality, so Talking is switched on exactly once, on the frame
                    // the timer reads 30.
                    if (timer == 30)
                    {
                        randomNPC.Talking = true;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.Update();

                    // The shake is requested on every frame of state 0, so the screen shakes for
                    // as long as the fight lasts.
                    game.Camera.ShakeCamera(2, 10, false);
                    // The cast assumes SecondBoss is a TimeKnight. Die() is polled on every frame,
                    // and the jump goes straight to state 2, bypassing state 1.
                    if (((TimeKnight)game.CurrentChapter.SecondBoss).Die())
                    {
                        state = 2;
                        timer = 0;
                    } 
                    break;

                // Play does nothing in this state; only Draw reacts to state 1.
                case 1:
                    break;

                case 2: //The blast wipes away the Time Knight and Don Pecker is left behind. 
                    // Both bosses stop their sounds before their references are nulled, because
                    // afterwards there is no way to reach them. Nulling them also makes Draw's
                    // null checks stop drawing them.
                    if (firstFrameOfTheState)
                    {
                        game.ChapterFour.ChapterBooleans["chariotDestroyed"] = true;
                        randomNPC.Talking = false;
                        game.CurrentChapter.CurrentBoss.StopSound();
                        game.CurrentChapter.SecondBoss.StopSound();
                        game.CurrentChapter.BossFight = false;
                        game.CurrentChapter.CurrentBoss = null;
                        game.CurrentChapter.SecondBoss = null;
                        don.MapName = "Boss Desert 3";
                        don.FacingRight = false;
                        // The player is placed at x 1192, faces right, and the camera snaps there.
                        // All of this happens behind the white screen Draw paints for state 2.
                        player.PositionX = 1192;
                        player.UpdatePosition();
                        player.FacingRight = true;
                        camera.SetCenterInstantly(player);
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        Sound.StopTrack("time_knight_march", true);
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    // From here on the player is advanced with CutsceneUpdate instead of the
                    // Update used during the fight.
                    player.CutsceneUpdate();

                    // The scene stays on the full-white frame until the timer exceeds 120, then
                    // moves to state 3 with the timer reset.
                    if (timer > 120)
                    {
                        state++;
                        timer = 0; 
                    }
                    break;

                case 3: //Fade in.
                    // Draw shows DrawFadeWhite(s, 1) during this state. Unlike the other cases,
                    // this one changes neither state nor timer itself.
                    FadeIn(180);

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();
                    break;

                case 4:
                    if (firstFrameOfTheState)
                    {
                        // The list is cleared first, so Don holds only these five lines.
                        don.ClearDialogue();
                        don.Dialogue.Add("You BASTARD! You.. you...! I'm gonna kick your ass for this!");
                        don.Dialogue.Add("You ruined my armor! I spent so much allowance on that, you motherf--");
                        don.Dialogue.Add("I... I-- ... it's so hot...");
                        don.Dialogue.Add("Gonna... kick your-- *gasp*");
                        don.Dialogue.Add("Need.... Mountain Durr.... hggghhh");
                        don.Talking = true;
                    }

                    // Once DialogueState exceeds 1, the face is forced to "Hot" on every frame, so
                    // it stays that way for the rest of his lines.
                    if (don.DialogueState > 1)
                        don.CurrentDialogueFace = "Hot";

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneUpdate();

                    // When Don's lines end, canTalk is cleared, the state advances and
                    // defeatedTimeKnight is set. Until then his dialogue keeps advancing through
                    // UpdateInteraction.
                    if (!don.Talking)
                    {
                        don.canTalk = false;
                        state++;
                        timer = 0;
                        game.ChapterFour.ChapterBooleans["defeatedTimeKnight"] = true;
                    }
                    else
                        don.UpdateInteraction();
                 break;

                case 5: 
                   if (firstFrameOfTheState)
                   {
                       // The same NPC object is renamed again, and its face is reset from whatever
                       // state 0 left.
                       randomNPC.Name = "The Janitor";
                       randomNPC.displayName = "The Janitor";
                       randomNPC.CurrentDialogueFace = "Normal";
                       randomNPC.ClearDialogue();
                       randomNPC.Dialogue.Add("太 棒 了 ， 达 里 尔 ！ 很 好 ！ 你 干 掉 他 了 ！ 哈 哈 ！ 没 准 他 真 的 死 了 ！ " +
                           "{italics}老 兄 {normal}！ 就 剩 下 一 个 了 ！ 哇 噢 ！ ");
                       randomNPC.Dialogue.Add("Freedom, here we come! Now to just figure out how to get in that book hole...");
                   }

                   if (timer == 30)
                   {
                       randomNPC.Talking = true;
                   }

                   if (randomNPC.Talking)
                   {
                       randomNPC.UpdateInteraction();
                   }

                   camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                   player.CutsceneUpdate();

                   // The timer > 30 guard stops the scene ending on the frames before Talking is
                   // switched on at 30, while Talking is still false.
                   if (!randomNPC.Talking && timer > 30)
                   {
                       // State and timer go back to 0 so a later Play starts from state 0's setup.
                       // The chapter returns to Game, the player stands, and content is unloaded.
                       state = 0;
                       timer = 0;
                       game.CurrentChapter.state = Chapter.GameState.Game;
                       player.playerState = Player.PlayerState.standing;
                       UnloadContent();
                   }
                   break;

                case 6:
                  if (firstFrameOfTheState)
                  {
                      // Talking is set on this state's first frame, so the end check below needs
                      // no timer guard.
                      randomNPC.Name = "The Princess";
                      randomNPC.displayName = "The Princess";
                      randomNPC.ClearDialogue();
                      randomNPC.Dialogue.Add("Well {italics}I {normal}just got off the phone, Daryl, and get this-- I scored us not one, but {italics}two {normal}one way all-access tickets to the sun!");
                      randomNPC.Dialogue.Add("Get back here with that spaceship as soon as possible, Daryl! It's time for our new life together on the SUUUNNNNNNN!!");
                      randomNPC.Talking = true;
                  }

                  // The face is set on every frame, overriding any face the dialogue itself
                  // applies.
                  randomNPC.CurrentDialogueFace = "Crazed";

                  if (randomNPC.Talking)
                  {
                      randomNPC.UpdateInteraction();
                  }

                  camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                  player.CutsceneUpdate();

                  if (!randomNPC.Talking) //Done
                  {
                      state = 0;
                      timer = 0;
                      game.CurrentChapter.state = Chapter.GameState.Game;
                      player.playerState = Player.PlayerState.standing;
                      UnloadContent();
                  }
                    break; 
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The drawing order sets the layering: background and parallax first, then world
            // sprites under camera.Transform, then foreground parallax, then the GUI with
            // StaticTransform.
            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            game.CurrentChapter.CurrentMap.Draw(s);
            game.CurrentChapter.DrawNPC(s);
            Chapter.effectsManager.DrawPoofs(s);

            // Both bosses are null from state 2 on, so these checks keep Draw from using them.
            if (game.CurrentChapter.CurrentBoss != null)
                game.CurrentChapter.CurrentBoss.Draw(s);

            if (game.CurrentChapter.SecondBoss != null)
                game.CurrentChapter.SecondBoss.Draw(s);

            player.Draw(s);

            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            // Draw GUI
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

            // The else means only one dialogue box shows at a time, and the reused NPC takes
            // precedence over Don.
            if (randomNPC != null && randomNPC.Talking)
                randomNPC.DrawDialogue(s, false);

            else if (don != null && don.Talking)
                don.DrawDialogue(s, false);

            // White overlays by state: state 1 calls DrawFadeWhite with 0, state 2 covers a fixed
            // 1280 by 720 rectangle in solid white, and state 3 calls DrawFadeWhite with 1.
            switch (state)
            {
                case 1: DrawFadeWhite(s, 0f); break;
                case 2: s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White); break;
                case 3: DrawFadeWhite(s, 1); break;
            }

            s.End();
        }
    }
}
