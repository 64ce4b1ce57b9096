/*
 * Runs the opening daydream as a tick-driven state machine. Play moves the integer state from
 * setup (0) to the save warning (-3), a blank pause (-2) and the fading title cards (-1). It then
 * plays gunshots and lightning, scripted dialogue, a second gunshot, the mobster vanishing and
 * Alan's dying lines, and hands control back to play. Draw reads the same fields (state, timer,
 * lightningAlpha, gunshotTimer, textAlpha, trenchcoatFrame) to decide what to render, and it also
 * sets alanShot, so both methods must run each frame. LoadContent fills shared NPC face entries,
 * and UnloadContent, run on finish or skip, sets them back to Game1.whiteFilter.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    class DaydreamStart : Cutscene
    {
        NPC trenchcoat;
        NPC detectiveAlan;
        NPC princess;

        /// <summary>
        /// Turn counter for the multi-speaker exchanges in states 4 and 6. It rises by one each
        /// time every speaker is silent, picks who talks next, and at 3 the state moves on.
        /// </summary>
        int talkingState;

        /// <summary>
        /// Counts down once per tick in state 5. Draw shows a full-screen white flash while it is
        /// above zero, so setting it to 5 gives a flash of about five ticks.
        /// </summary>
        int gunshotTimer;
        /// <summary>
        /// 0 during the first shot's countdown and 1 after the second shot; Draw uses 1 to mark
        /// Alan as shot.
        /// </summary>
        int gunshotState;

        /// <summary>
        /// Set only in Draw, during the second flash; it switches Alan's sprite to alanDying.
        /// </summary>
        bool alanShot;

        /// <summary>
        /// Invisible target the camera follows instead of Daryl. It starts at X 1000 and pans left
        /// in state 9.
        /// </summary>
        GameObject camFollow;

        /// <summary>
        /// Sub-step of the title sequence in state -1: 0 fades the first card in, 1 fades it out, 2
        /// fades the second card in, 3 fades it out, and 4 waits before state 1.
        /// </summary>
        int specialState;

        /// <summary>
        /// Frames of the mobster's disappearance, looked up by key in Draw.
        /// </summary>
        Dictionary<string, Texture2D> trenchcoatMob;
        Texture2D alan;
        Texture2D alanDying;

        /// <summary>
        /// Index into the disappearance frames, advanced in state 7 every trenchcoatDelay ticks.
        /// </summary>
        int trenchcoatFrame;
        /// <summary>
        /// Ticks left before the next disappearance frame; it is reloaded to 5 each time it runs
        /// out.
        /// </summary>
        int trenchcoatDelay = 5;

        /// <summary>
        /// Step of the lightning sequence in state 1; -1 means it has not started.
        /// </summary>
        int lightningState = -1;
        /// <summary>
        /// Strength of the dark full-screen overlay drawn in the default Draw path, clamped to 1
        /// when drawn. Starting at 1 keeps the scene hidden behind it until the lightning in state
        /// 1 sets it to 0.
        /// </summary>
        float lightningAlpha = 1f;

        Texture2D saveWarning;

        /// <summary>
        /// Opacity of the title text in state -1. It moves by 0.01 per tick, so a full fade takes
        /// 100 ticks.
        /// </summary>
        float textAlpha;

        public DaydreamStart(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {
            allowedToSkip = true;
        }

        /// <summary>
        /// Jumps straight to the end condition: frees the loaded art and returns the chapter to
        /// play with Daryl facing left. It also sets the intro music and its second layer, because
        /// a skip can come before state -1 has started that music.
        /// </summary>
        public override void SkipCutscene()
        {
            base.SkipCutscene();

            UnloadContent();
            timer = 0;
            game.CurrentChapter.state = Chapter.GameState.Game;
            player.playerState = Player.PlayerState.standing;
            player.FacingRight = false;
            game.CurrentChapter.CurrentMap.enteringMap = false;
            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.noir_intro;
            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_2");
        }

        /// <summary>
        /// Writes the scene's portraits into the global Game1.npcFaces table, so other code reading
        /// these entries sees them until UnloadContent runs. It is called from Play's state 0, not
        /// at construction.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            Game1.npcFaces["Detective Alan"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\Detective Alan");
            Game1.npcFaces["Detective Alan"].faces["Dying"] = content.Load<Texture2D>("NPCFaces\\Detective Alan Dying");

            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Trenchcoat Kid");

            Game1.npcFaces["The Princess"].faces["Normal"] = content.Load<Texture2D>("NPCFaces\\The Princess Noir");
            Game1.npcFaces["The Princess"].faces["Scared"] = content.Load<Texture2D>("NPCFaces\\The Princess Scared");

            alan = content.Load<Texture2D>("Maps\\Noir\\Alleyway\\alanalive");
            alanDying = content.Load<Texture2D>("Maps\\Noir\\Alleyway\\alanDying");

            saveWarning = content.Load<Texture2D>("Menus\\SaveWarning");

            // Dictionary of frames; Draw expects the keys "Flipped Trenchcoat" and "Dark
            // Alleyway20" followed by a frame number.
            trenchcoatMob = ContentLoader.LoadContent(content, "Maps/Noir/Alleyway/Mobster Disappear");
        }

        /// <summary>
        /// Resets the shared face entries set in LoadContent to Game1.whiteFilter.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            Game1.npcFaces["Detective Alan"].faces["Normal"] = Game1.whiteFilter;

            Game1.npcFaces["The Trenchcoat Kid"].faces["Normal"] = Game1.whiteFilter;

            Game1.npcFaces["The Princess"].faces["Normal"] = Game1.whiteFilter;
            Game1.npcFaces["The Princess"].faces["Scared"] = Game1.whiteFilter;
        }

        /// <summary>
        /// Advances the scene by one tick. Each case waits on timer, on dialogue or on a fade.
        /// Moving on sets state and usually resets timer to 0, so the next case counts from its own
        /// start.
        /// </summary>
        public override void Play()
        {
            base.Play();

            // Update effects manager.
            Chapter.effectsManager.Update();

            switch (state)
            {
                // Save warning screen, drawn by Draw only in this state and held for 325 ticks.
                case -3:
                    if (timer > 325)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                // Blank screen for 120 ticks: Draw begins and ends a batch for -2 but draws
                // nothing in it.
                case -2:
                    if (timer > 120)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Title cards are drawn over the dark overlay, because lightningAlpha is still 1
                // here.
                case -1:
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // Music starts 150 ticks into the first card, before its fade-in begins at
                    // 181.
                    if (timer == 150 && specialState == 0)
                    {
                        game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.noir_intro;
                        Sound.PlayTrack(game.CurrentChapter.CurrentMap.currentBackgroundMusic.ToString(), false, "_play");
                    }

                    if (timer == 120 && specialState == 2)
                    {
                        Sound.PlayGlobalSoundEvent("thunder_outside");
                    }

                    // Fade-in runs only in sub-steps 0 and 2. Once full, it restarts timer at 2,
                    // and the next sub-step waits until timer reaches 168 before fading out, so
                    // each card holds at full strength for about 166 ticks.
                    if (timer > 180 && textAlpha < 1f)
                    {
                        if (specialState == 0 || specialState == 2)
                        {
                            textAlpha += 0.01f;
                            if (textAlpha >= 1f)
                            {
                                textAlpha = 1f;
                                timer = 2;
                                specialState++;
                            }
                        }
                    }
                    // Fade-out runs in sub-steps 1 and 3. At zero it again sets timer to 2, so
                    // sub-step 2 hears its thunder at 120 and fades in after 180, and sub-step 4
                    // ends 18 ticks later at timer 20.
                    if (timer >= 168 && textAlpha > 0f)
                    {
                        if (specialState == 1 || specialState == 3)
                        {
                            textAlpha -= 0.01f;
                            if (textAlpha <= 0f)
                            {
                                textAlpha = 0f;
                                timer = 2;
                                specialState++;
                            }
                        }
                    }

                    if (timer == 20 && specialState == 4)
                    {
                        state = 1;
                        timer = 0;
                    }
                    break;
                // Setup, run once: places the camera target, Daryl and the three speaking NPCs,
                // loads the art and starts the first music layer. It then jumps back to -3, so the
                // negative states run after this one.
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // Camera follow object.
                        camFollow = new GameObject();
                        camFollow.PositionX = 1000;

                        player.CanJump = true;
                        player.PositionX = 650;
                        player.PositionY = 303;
                        player.UpdatePosition();
                        player.FacingRight = true;

                        game.Camera.centerTarget = new Vector2(player.PositionX + player.Rec.Width / 2, 0);
                        game.Camera.center = game.Camera.centerTarget;

                        LoadContent();

                        // The NPCs sit at -1000,-1000 with zero size, away from the map; they are
                        // used here for their dialogue boxes and portraits.
                        trenchcoat = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Dark Alleyway", "The Trenchcoat Kid", false, "student_male");
                        detectiveAlan = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Dark Alleyway", "Detective Alan", false, "student_male");
                        princess = new NPC(Game1.whiteFilter, new List<string>(), new Rectangle(-1000, -1000, 0, 0), player, game.Font, game, "Dark Alleyway", "The Princess", false, "student_male");

                        player.playerState = Player.PlayerState.relaxedStanding;

                        Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_1");
                        // The states then count upward through -2 and -1, and -1 jumps to 1, so
                        // setup never runs again.
                        state = -3;
                    }
                    break;
                // Three shots at ticks 120, 130 and 160 and thunder at 290 are heard over the
                // still-dark screen, then lightning begins after 300.
                case 1:
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    if (timer == 120 || timer == 130 || timer == 160)
                    {
                        Sound.PlayGlobalSoundEvent("object_gunshot");
                    }
                    if (timer == 290)
                    {
                        Sound.PlayGlobalSoundEvent("thunder_outside");
                    }
                    if (timer > 300)
                    {
                        // Lightning works by lifting the dark overlay. Step -1 drops it to 0 for a
                        // full reveal. Step 0 darkens by 0.08 a tick until past 1 (about 13 ticks)
                        // and then flashes back to 0. Step 1 darkens until past 0.75 (about 10
                        // ticks) and flashes again. Step 2 climbs by 0.1 until past 2 (about 21
                        // ticks), and since Draw clamps to 1, the screen is fully dark for the
                        // second half of that climb.
                        switch (lightningState)
                        {
                            case -1:
                                lightningAlpha = 0f;
                                lightningState++;
                                break;
                            case 0:
                                lightningAlpha += 0.08f;
                                if (lightningAlpha > 1f)
                                {
                                    lightningAlpha = 0f;
                                    lightningState++;
                                }
                                break;
                            case 1:
                                lightningAlpha += 0.08f;
                                if (lightningAlpha > 0.75f)
                                {
                                    lightningAlpha = 0f;
                                    lightningState++;
                                }
                                break;
                            case 2:
                                lightningAlpha += 0.1f;
                                if (lightningAlpha > 2f)
                                {
                                    state++;
                                    timer = 0;
                                }
                                break;
                        }
                    }
                    break;
                // The first line opens after 40 ticks, and the state ends when the box closes. The
                // screen stays dark throughout, because lightningAlpha is still above 1.
                case 2:
                    if (firstFrameOfTheState)
                    {
                        trenchcoat.ClearDialogue();
                        trenchcoat.Dialogue.Add("The jig is up, Detective Daryl!");
                    }

                    if (timer > 40)
                    {
                        trenchcoat.Talking = true;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    if (trenchcoat.Talking)
                    {
                        trenchcoat.UpdateInteraction();
                    }

                    if (timer > 40 && !trenchcoat.Talking)
                    {
                        timer = 0;
                        state++;
                    }
                    break;
                // After 80 ticks the overlay falls by 0.015 a tick from just over 2. It stays
                // fully dark until the value drops under 1 (about 70 ticks), then the scene fades
                // in. The state ends once the value is below -0.5, about 167 ticks after the fall
                // began.
                case 3:
                    if (timer > 80)
                    {
                        lightningAlpha -= 0.015f;
                        if (lightningAlpha < -0.5f)
                        {
                            timer = 0;
                            state++;
                        }
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    break;
                // Three-turn exchange driven by talkingState: the kid speaks, then Alan, then the
                // kid again, and at 3 the first shot fires and starts the flash countdown.
                case 4:
                    if (firstFrameOfTheState)
                    {
                        talkingState = 0;
                        trenchcoat.ClearDialogue();
                        trenchcoat.Dialogue.Add("We got your woman, we got your textbooks, it's all over for you!");
                        trenchcoat.Talking = true;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    // Alan's box updates only after timer passes 15, and Draw hides it until then
                    // as well. Since each turn restarts timer at 2, Alan's turn opens with a pause
                    // of about 13 ticks.
                    if (detectiveAlan.Talking && timer > 15)
                    {
                        detectiveAlan.UpdateInteraction();
                    }
                    else if (trenchcoat.Talking)
                    {
                        trenchcoat.UpdateInteraction();
                    }

                    // Runs only when nobody is speaking: the previous lines are cleared before the
                    // next speaker is given new ones.
                    if (!trenchcoat.Talking && !detectiveAlan.Talking)
                    {
                        trenchcoat.Dialogue.Clear();
                        detectiveAlan.Dialogue.Clear();
                        talkingState++;
                        timer = 2;

                        if (talkingState == 1)
                        {
                            detectiveAlan.Talking = true;
                            detectiveAlan.Dialogue.Add("并 没 有 很 快 ， 风 衣 ， 如 果 那 是 你 的 真 名 的 话 ！ 你 因 {italics}违 法 犯 罪 {normal}被 捕 了 ！ ");
                            detectiveAlan.Dialogue.Add("It's your jig that's about to be up!");
                        }
                        else if (talkingState == 2)
                        {
                            trenchcoat.Talking = true;
                            trenchcoat.Dialogue.Add("We'll see who's jig is up when you're busy dying!");
                        }
                        else if (talkingState == 3)
                        {
                            state++;
                            timer = 0;
                            // A gunshotTimer of 5 makes Draw flash white for the first shot's
                            // opening ticks.
                            gunshotTimer = 5;
                            Sound.PlayGlobalSoundEvent("object_gunshot");
                        }
                    }
                    break;
                // Two shots. The first countdown runs from 5 to -7 (12 ticks), then the second
                // shot sounds, gunshotTimer returns to 5 and gunshotState becomes 1, so Draw marks
                // Alan as shot during the second flash. The countdown then continues to -40, 45
                // ticks after the second shot, before state 6.
                case 5:
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);


                    if (gunshotTimer > -7 && gunshotState < 1)
                    {
                        gunshotTimer--;
                        if (gunshotTimer <= -7)
                        {
                            Sound.PlayGlobalSoundEvent("object_gunshot");
                            gunshotTimer = 5;
                            gunshotState++;
                        }
                    }
                    else if (gunshotState >= 1)
                    {
                        gunshotTimer--;

                        if (gunshotTimer <= -40)
                        {
                            state++;
                            timer = 0;
                        }
                    }

                    break;

                // Alan groans, then the princess speaks two lines, then the kid speaks two, and at
                // talkingState 3 a poof sound starts the disappearance.
                case 6:
                    if (firstFrameOfTheState)
                    {
                        talkingState = 0;
                        detectiveAlan.ClearDialogue();
                        detectiveAlan.Dialogue.Add("Urrrhhgg...");
                        detectiveAlan.Talking = true;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    // Only one speaker is updated per tick, checked in the order princess, kid,
                    // Alan. The princess's portrait is set to Scared for her first line and Normal
                    // after it.
                    if (princess.Talking)
                    {
                        if (princess.DialogueState == 0)
                        {
                            princess.CurrentDialogueFace = "Scared";
                        }
                        else
                        {
                            princess.CurrentDialogueFace = "Normal";
                        }
                        princess.UpdateInteraction();
                    }
                    else if (trenchcoat.Talking)
                    {
                        trenchcoat.UpdateInteraction();
                    }
                    else if (detectiveAlan.Talking)
                    {
                        detectiveAlan.UpdateInteraction();
                    }

                    if (!trenchcoat.Talking && !princess.Talking && !detectiveAlan.Talking)
                    {
                        trenchcoat.Dialogue.Clear();
                        princess.Dialogue.Clear();
                        detectiveAlan.Dialogue.Clear();
                        talkingState++;

                        if (talkingState == 1)
                        {
                            princess.ClearDialogue();
                            princess.Dialogue.Add("Oh my god!");
                            princess.Dialogue.Add("You won't get away with this! Detective Daryl is a big, strong man who isn't afraid of thugs like you!");
                            princess.Talking = true;
                        }
                        else if (talkingState == 2)
                        {
                            trenchcoat.Talking = true;
                            trenchcoat.Dialogue.Add("Keep it up and you'll be joining Detective Alan!");
                            trenchcoat.Dialogue.Add("See you in hell, Detective Daryl!");
                        }
                        else if (talkingState == 3)
                        {
                            state++;
                            timer = 0;
                            Sound.PlayGlobalRandomRegularPoof();
                        }
                    }
                    break;

                // Advances the disappearance by one frame every 5 ticks. Draw shows only frames 0
                // to 7, so the mobster is gone after 40 ticks. The state ends 25 ticks later, when
                // the frame passes 12, and Alan's portrait switches to Dying.
                case 7:
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    trenchcoatDelay--;
                    if (trenchcoatDelay <= 0)
                    {
                        trenchcoatDelay = 5;
                        trenchcoatFrame++;
                        if (trenchcoatFrame > 12)
                        {
                            state++;
                            timer = 0;
                            detectiveAlan.CurrentDialogueFace = "Dying";
                        }
                    }
                    break;

                case 8:
                    if (firstFrameOfTheState)
                    {
                        detectiveAlan.ClearDialogue();
                        detectiveAlan.Dialogue.Add("*cough*");
                        detectiveAlan.Talking = true;
                    }
                    // Talking is set every tick before UpdateInteraction, so only the update in
                    // this same tick can end the cough, and the check below then sees it finished.
                    detectiveAlan.Talking = true;
                    detectiveAlan.UpdateInteraction();

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    player.playerState = Player.PlayerState.relaxedStanding;

                    if (!detectiveAlan.Talking)
                    {
                        // Daryl faces left from here on, the same way he ends up after a skip.
                        player.FacingRight = false;
                        state++;
                        timer = 0;
                    }
                    break;

                // The lines are loaded on the first tick, but the box opens only after 120 ticks.
                // The third line includes today's dinner name from GetAlansDinner.
                case 9:
                    if (firstFrameOfTheState)
                    {
                        detectiveAlan.ClearDialogue();
                        detectiveAlan.Dialogue.Add("Looks like my jig is...-*cough*-- ...just about toast, buddy.");
                        detectiveAlan.Dialogue.Add("I really thought we had him this time. Hah ...no use standing around watching me bleed out in this cold, dark alleyway... *cough*-- go get your woman back!");
                        detectiveAlan.Dialogue.Add("Just promise me you'll tell mine-*cough*-- ... that I won't be home for-*cough*-- ..." + GetAlansDinner() + "...");
                        detectiveAlan.Dialogue.Add("Hrrrggg...");
                    }

                    if (timer > 120)
                    {
                        detectiveAlan.Talking = true;
                    }

                    // Meanwhile the camera target pans left 1 pixel per tick from X 1000 until it
                    // reaches Daryl's horizontal centre, 650 plus half his width.
                    if (camFollow.PositionX > player.PositionX + player.Rec.Width / 2)
                    {
                        camFollow.PositionX -= 1;
                    }

                    detectiveAlan.UpdateInteraction();

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    player.playerState = Player.PlayerState.relaxedStanding;

                    if (timer > 120 && !detectiveAlan.Talking)
                    {
                        state++;
                        timer = 0;
                    }
                    break;

                // After a 20-tick pause, hands control back to play and moves the intro music to
                // its second layer, as SkipCutscene does.
                case 10:
                    if (timer > 20)
                    {
                        UnloadContent();
                        timer = 0;
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        player.playerState = Player.PlayerState.standing;
                        game.CurrentChapter.CurrentMap.enteringMap = false;

                        Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_2");
                    }
                    break;
            }
        }

        /// <summary>
        /// Picks a dinner name from the weekday of the local date, so the line changes with the day
        /// the scene is played. The switch covers all seven named days, so the final return is
        /// reached only for a value outside them.
        /// </summary>
        public string GetAlansDinner()
        {
            DateTime thisDay = DateTime.Today;
            switch (thisDay.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    return "Taco Monday";
                case DayOfWeek.Tuesday:
                    return "Leftovers Tuesday";
                case DayOfWeek.Wednesday:
                    return "Chicken Wing Wednesday";
                case DayOfWeek.Thursday:
                    return "Casserole Thursday";
                case DayOfWeek.Friday:
                    return "Spaghetti Friday";
                case DayOfWeek.Saturday:
                    return "Lasagna Saturday";
                case DayOfWeek.Sunday:
                    return "Meatloaf Sunday";
            }

            return "Meatloaf Sunday";
        }

        /// <summary>
        /// States -4 to -2 draw only screen-space content, which is the save warning in -3. Every
        /// other state draws the map, NPCs, poofs, mobster, Daryl and Alan in world space, then the
        /// overlays, dialogue and title text in screen space.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            switch (state)
            {
                case -4:
                case -3:
                case -2:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    if (state == -3)
                    {
                        s.Draw(saveWarning, new Vector2(0, 0), Color.White);
                    }

                    s.End();
                    break;
                default:
                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentGameEffect, camera.Transform);

                    game.CurrentChapter.CurrentMap.Draw(s);
                    game.CurrentChapter.DrawNPC(s);

                    // Draw the poofs
                    Chapter.effectsManager.DrawPoofs(s);

                    // The mobster is drawn until frame 8. During the kid's first line in the third
                    // turn of state 6, a flipped pose is drawn instead.
                    if (trenchcoatMob != null && trenchcoatFrame < 8)
                    {
                        if (state == 6 && trenchcoat.DialogueState == 0 && talkingState == 2)
                        {
                            s.Draw(trenchcoatMob["Flipped Trenchcoat"], new Vector2(990, 300), Color.White);
                        }
                        else
                        {
                            // The key is built by appending the frame number; for example, frame 3
                            // gives "Dark Alleyway203".
                            s.Draw(trenchcoatMob["Dark Alleyway20" + trenchcoatFrame], new Vector2(990, 300), Color.White);
                        }
                    }

                    player.Draw(s);
                    // Alan's sprite is drawn only after LoadContent has set it.
                    if (alan != null)
                    {
                        if (alanShot)
                        {
                            s.Draw(alanDying, new Vector2(641, 457), Color.White);
                        }
                        else
                        {
                            s.Draw(alan, new Vector2(641, 457), Color.White);
                        }
                    }
                    s.End();

                    game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

                    // The map's own update runs from Draw, and only in state -1 and in states 1
                    // and above.
                    if (state >= -1 && state != 0)
                    {
                        game.CurrentChapter.CurrentMap.Update();
                    }

                    s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);

                    // Values above 1, as during lightning step 2 and state 2, are clamped so the
                    // overlay never goes past full strength.
                    float alpha2 = lightningAlpha;
                    if (alpha2 > 1f)
                    {
                        alpha2 = 1f;
                    }
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), new Color(25, 25, 25) * alpha2);
                    // While the shot countdown is above zero the whole screen is white; during the
                    // second shot, this is also where Alan becomes shot.
                    if (gunshotTimer > 0)
                    {
                        if (gunshotState == 1)
                        {
                            alanShot = true;
                        }
                        s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                    }

                    // Only one dialogue box is drawn, chosen in the order kid, Alan, princess. In
                    // state 4, Alan's box waits until timer passes 15, matching Play.
                    if (trenchcoat != null)
                    {
                        if (trenchcoat.Talking)
                        {
                            trenchcoat.DrawDialogue(s, false);
                        }
                        else if (detectiveAlan.Talking && (state != 4 || timer > 15))
                        {
                            detectiveAlan.DrawDialogue(s, false);
                        }
                        else if (princess.Talking)
                        {
                            princess.DrawDialogue(s, false);
                        }
                    }

                    // Title card: specialState 0 and 1 show the first line, and 2 and above show
                    // the second, scaled to 0.9. Each is centred on the 1280 by 720 screen using
                    // its measured size.
                    if (state == -1)
                    {
                        if (specialState < 2)
                        {
                            s.DrawString(Game1.arial, "Northwind Studio Presents", new Vector2(640 - Game1.arial.MeasureString("Northwind Studio Presents").X / 2, 360 - Game1.arial.MeasureString("Northwind Studio Presents").Y / 2), Color.White * textAlpha);
                        }
                        else
                        {
                            s.DrawString(Game1.arial, "a game they tried their very best on", new Vector2(640 - Game1.arial.MeasureString("a game they tried their very best on").X * 0.9f / 2, 360 - Game1.arial.MeasureString("a game they tried their very best on").Y * 0.9f / 2), Color.White * textAlpha, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0);
                        }
                    }

                    s.End();

                    break;
            }
        }
    }
}
