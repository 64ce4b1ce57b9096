/*
 * Plays a short dialogue on a black screen, then fades in on the player and hands control back to
 * the chapter. Play runs a numbered state machine: state 0 places the player and steps one shared
 * NPC through alternating lines, state 1 fades in, and state 2 tears the scene down. Draw renders
 * the map, NPCs and player in every state, and adds a black screen-space overlay in state 0 and a
 * fade in state 1. LoadContent runs on the first frame of state 0 and is undone by UnloadContent
 * in state 2 or in SkipCutscene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;

namespace CynoNix
{
    class FellIntoCellarScene : Cutscene
    {
        /// <summary>
        /// Taken from the SideQuestManager and renamed before each line, so this one object voices
        /// both speakers; the renaming changes the shared instance itself.
        /// </summary>
        NPC randomNPC;
        /// <summary>
        /// Counts the dialogue steps finished in state 0; each new value picks the next line, a
        /// silent pause, or the move to state 1.
        /// </summary>
        int talkingState;
        /// <summary>
        /// Frames left before state 0 may advance. Its first value of 180 holds the opening line
        /// for at least 180 updates, and steps 3 and 6 reset it to 120 and 60 to make silent
        /// pauses.
        /// </summary>
        int specialTimer = 180;

        public FellIntoCellarScene(Game1 g, Camera cam, Player p) : base(g, cam, p)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Does the same teardown as case 2. It relies on randomNPC having been assigned on the
        /// first frame of state 0.
        /// </summary>
        public override void SkipCutscene()
        {
            randomNPC.ClearDialogue();
            state = 0;
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            // Setting the timer one past the chapter's maximum fade time (for example 61 when it
            // is 60) puts it beyond the fade range as soon as control returns.
            game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            UnloadContent();
        }

        /// <summary>
        /// Loads the two named NPCs onto the current map. Play calls this on the first frame of
        /// state 0, not the constructor, and UnloadContent removes the same two names.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            game.CurrentChapter.CurrentMap.LoadNPC("The Janitor", null, "", true);
            game.CurrentChapter.CurrentMap.LoadNPC("The Princess", null, "", true);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            game.CurrentChapter.CurrentMap.UnloadNPC("The Janitor", null, "", true);
            game.CurrentChapter.CurrentMap.UnloadNPC("The Princess", null, "", true);
        }

        public override void Play()
        {
            base.Play();

            Chapter.effectsManager.Update();

            camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
            // Interactive objects stay frozen while the dialogue plays on black and only update
            // once the fade-in starts.
            if (state >= 1)
            {
                foreach (KeyValuePair<string, InteractiveObject> io in game.CurrentChapter.CurrentMap.InteractiveObjects)
                {
                    io.Value.Update();
                }
            }
            switch (state)
            {
                case 0:
                    if (firstFrameOfTheState)
                    {
                        LoadContent();
                        // The NPC starts as the first speaker with one line already queued and
                        // Talking set, so the box appears on the first frame.
                        randomNPC = game.SideQuestManager.randomNPC;
                        randomNPC.Name = "The Princess";
                        randomNPC.displayName = "The Princess";
                        randomNPC.ClearDialogue();
                        randomNPC.Dialogue.Add("Oh my god! Is he dead?!");

                        player.ResetStatus();
                        player.PositionX = 1320;
                        player.PositionY = 224;
                        player.FacingRight = false;
                        player.UpdatePosition();
                        // The camera center is set equal to its target, so it snaps straight to
                        // the player's horizontal middle (1320 plus half the sprite width) instead
                        // of panning there.
                        game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0);
                        game.Camera.center = game.Camera.centerTarget;

                        player.FacingRight = false;
                        player.playerState = Player.PlayerState.relaxedStanding;
                        randomNPC.Talking = true;
                        // The player is stunned for 100 frames with animation frame 3 and a frame
                        // delay of 100, which holds that pose while the scene runs.
                        player.StunDaryl(100, true); player.stunTime = 100; player.FrameDelay = 100; player.MoveFrame = 3;
                        player.Alpha = 1f;
                    }

                    if (randomNPC.Talking)
                    {
                        randomNPC.UpdateInteraction();
                    }

                    if (specialTimer > 0)
                    {
                        specialTimer--;
                    }

                    // A step advances only when the current line has been dismissed and the wait
                    // has run out, so both the reading time and the minimum delay are respected.
                    if (!randomNPC.Talking && specialTimer <= 0)
                    {
                        // Dialogue is cleared before every step, so the steps that only set a
                        // timer (3 and 6) leave Talking false and create a silent pause.
                        randomNPC.ClearDialogue();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Name = "The Janitor";
                            randomNPC.displayName = "The Janitor";
                            randomNPC.Dialogue.Add("Naw, he ain't dead. I kicked his ass harder than this before and he was fine.");
                            randomNPC.Dialogue.Add("Get up, Daryl! Quit bein' a baby!");
                        }

                        if (talkingState == 2)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Name = "The Princess";
                            randomNPC.displayName = "The Princess";
                            randomNPC.Dialogue.Add("I still need a wrench, Daryl!");
                        }

                        // Timeline: step 2's line ends, step 3 sets 120, and after 120 frames of
                        // silence step 4 starts. Later, step 6 sets 60, and step 7 runs 60 frames
                        // after that.
                        if (talkingState == 3)
                        {
                            specialTimer = 120;
                        }

                        if (talkingState == 4)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Name = "The Princess";
                            randomNPC.displayName = "The Princess";
                            randomNPC.Dialogue.Add("...");
                            randomNPC.Dialogue.Add("I think he's dead.");
                        }

                        if (talkingState == 5)
                        {
                            randomNPC.Talking = true;
                            randomNPC.Name = "The Janitor";
                            randomNPC.displayName = "The Janitor";
                            randomNPC.Dialogue.Add("Woman, I am tellin' ya he ain't dead. I swear that kid is made of rubber or something.");
                            randomNPC.Dialogue.Add("See, he's gettin' up.");
                        }

                        if (talkingState == 6)
                        {
                            specialTimer = 60;
                        }

                        if (talkingState == 7)
                        {
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                // The player keeps updating in cutscene mode while the scene fades in from black
                // over 240.
                case 1:
                    FadeIn(240);
                    player.CutsceneUpdate();
                    break;
                // Control goes back to the chapter in Game state, and the two NPCs are unloaded.
                case 2:
                    player.CutsceneUpdate();
                    randomNPC.ClearDialogue();
                    state = 0;
                    timer = 0;
                    game.CurrentChapter.state = Chapter.GameState.Game;
                    game.CurrentChapter.CurrentMap.leavingMapTimer = game.CurrentChapter.maxMapFadeTime + 1;
                    game.CurrentChapter.CurrentMap.enteringMap = false;
                    UnloadContent();
                    break;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            switch (state)
            {
                default:
                    game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
                    // Map
                    game.CurrentChapter.CurrentMap.Draw(s);
                    // NPCs
                    game.CurrentChapter.DrawNPC(s);
                    game.CurrentChapter.CurrentMap.DrawInFrontOfNPC(s);

                    game.CurrentChapter.CurrentMap.DrawLivingLocker(s);
                    // Enemies and Hazards
                    game.CurrentChapter.CurrentMap.DrawEnemiesAndHazards(s, camera);

                    player.Draw(s);
                    Chapter.effectsManager.DrawPoofs(s);
                    s.End();
                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                    // The black fill is drawn in screen space before the dialogue, so the text
                    // stays readable over a fully black screen during state 0.
                    if (state == 0)
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);
                    if (randomNPC != null && randomNPC.Talking)
                    {
                        randomNPC.DrawDialogue(s, false);
                    }
                    // The fade overlay is drawn only during state 1, matching the FadeIn call in
                    // Play.
                    if (state == 1) DrawFade(s, 1);
                    s.End();
                    break;
            }
        }
    }
}
