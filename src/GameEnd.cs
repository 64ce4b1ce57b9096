/*
 * Runs the final boss ending as a frame-by-frame state machine. Play runs one case of a switch on
 * state per update, and Draw renders the matching frame. For the three video states, Draw also
 * moves state forward once the video reports it has finished. The sequence is: Daryl walks in, Eli
 * gives his voiced dialogue, the janitor video plays, the player mashes a button to charge, a
 * final press triggers the strike, the Cleaner video plays, the screen fades through white, the
 * janitor and the two salesmen talk, and the credits video plays. The states share timer,
 * firstFrameOfTheState and the fields below. LoadContent is called from state 0 and UnloadContent
 * at the end of the credits, so the videos and the hawk sound are loaded only while the ending
 * runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class GameEnd : Cutscene
    {
        /// <summary>
        /// Created in LoadContent. The janitor and Cleaner players are disposed at the start of the
        /// state that follows their video, and all three are disposed in UnloadContent.
        /// </summary>
        private VideoPlayer_Daryl videoPlayerJanitorAppears;
        private VideoPlayer_Daryl videoPlayerCleaner;
        private VideoPlayer_Daryl videoPlayerCredits;

        /// <summary>
        /// Number of Eli's voiced paragraph now playing. It builds the event name eli_end_N, so it
        /// starts at 1 to match the eli_end_1 event played first.
        /// </summary>
        private int currentEliDialogue = 1;
        /// <summary>
        /// Eli's DialogueState from before the latest UpdateInteraction call, compared with the new
        /// value to detect that a paragraph just changed.
        /// </summary>
        private int previousDialogueState;

        private ElisOffice currentMap;
        private EliNPC eli;
        private NPC janitor;
        private NPC paul;
        private NPC alan;

        /// <summary>
        /// Opacity of the state-4 prompt. Starting at 1 makes the first state-4 frame drop it to
        /// 0.2 and begin the pulse.
        /// </summary>
        private float promptAlpha = 1f;

        /// <summary>
        /// Charge built by mashing in state 4, kept between 1 and 45 while mashing. Reaching 45
        /// ends the state and resets it to 0.
        /// </summary>
        private int cleanerLevel;
        /// <summary>
        /// Frames since the last press in state 4, used to drain cleanerLevel once the player stops
        /// pressing.
        /// </summary>
        private int timeBetweenPresses;

        /// <summary>
        /// Opacity and screen position of the large Daryl and janitor overlay, which Draw shows
        /// only in state 5.
        /// </summary>
        private float darylAlpha;
        private float janitorAlpha;
        private Vector2 darylPos;
        private Vector2 janitorPos;

        /// <summary>
        /// Step in the state-13 conversation: 1 is Alan, 2 is Paul, 3 is Alan again, and 4 ends the
        /// conversation and returns it to 0.
        /// </summary>
        private int talkingState;

        /// <summary>
        /// Object the camera follows instead of the player from state 1 through state 8, so the
        /// view is panned just by changing its X.
        /// </summary>
        private GameObject camFollow;

        public GameEnd(Game1 g, Camera cam, Player player) : base(g, cam, player)
        {

        }

        public override void SkipCutscene()
        {
        }

        /// <summary>
        /// Called from the first frame of state 0, so the video and sound content is loaded only
        /// when the ending starts.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            videoPlayerCleaner = new VideoPlayer_Daryl(content, "Cutscenes\\The Cleaner");
            videoPlayerJanitorAppears = new VideoPlayer_Daryl(content, "Cutscenes\\Use the Cleaner");
            videoPlayerCredits = new VideoPlayer_Daryl(content, "Cutscenes\\Credits");

            Sound.LoadSoundEvents(new string[] { Sound.SoundNames.cutscene_hawk_cry.ToString() }, Sound.SoundType.Cutscene);
        }

        /// <summary>
        /// Called from Draw once the credits video finishes, just before the game is reset.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();
            Sound.UnloadSoundEvents(new string[] { Sound.SoundNames.cutscene_hawk_cry.ToString() }, Sound.SoundType.Cutscene);
            videoPlayerJanitorAppears.Dispose();
            videoPlayerCleaner.Dispose();
            videoPlayerCredits.Dispose();
        }

        /// <summary>
        /// Stop_Object is sent to Eli's map sound object before the new event, so each voice line
        /// cuts off the one before it instead of overlapping. Needs currentMap, which state 0 sets.
        /// </summary>
        public void PlayEliDialogue(string soundEvent)
        {
            StopEliDialogue();

            Sound.PlaySoundEvent(currentMap.eliSound.soundObject, soundEvent);
        }

        public void StopEliDialogue()
        {
            Sound.PlaySoundEvent(currentMap.eliSound.soundObject, Sound.SoundNames.Stop_Object.ToString());
        }

        public override void Play()
        {
            base.Play();

            // Each case is one step. A step ends by incrementing state and zeroing timer, so the
            // next case counts its timer from 0 and does its one-time setup in its
            // firstFrameOfTheState block.
            switch (state)
            {
                // Setup Scene
                case 0:
                    if (firstFrameOfTheState)
                    {
                        // camFollow starts at X 900 and becomes the camera target from state 1 on.
                        camFollow = new GameObject();
                        camFollow.PositionX = 900;
                        LoadContent();
                        currentMap = game.CurrentChapter.CurrentMap as ElisOffice;
                        currentMap.SwitchToSuperDeluxe();
                        // Eli, the two salesmen and the janitor are looked up once here and reused
                        // by later states and by Draw.
                        eli = game.ChapterFive.NPCs["Eli Bavarius"] as EliNPC;
                        paul = game.ChapterFive.NPCs["Fake Paul"];
                        alan = game.ChapterFive.NPCs["Fake Alan"];
                        janitor = game.ChapterFive.NPCs["The Janitor"];

                        camera.SetCenterInstantly(player);

                        // Daryl starts off screen at X -100. Each frame below he runs right at his
                        // own MoveSpeed until X reaches 417, where he stops and state 1 begins.
                        player.PositionX = -100;
                        player.PositionY = 280;
                        player.UpdatePosition();
                        player.FacingRight = true;
                        player.MoveFrame = 0;

                        // Centering again after the move snaps the view to Daryl's new spot
                        // instead of panning to it.
                        game.Camera.SetCenterInstantly(player);
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);

                    if (player.PositionX < 417)
                    {
                        player.CutsceneRun(new Vector2(player.MoveSpeed, 0));
                    }
                    else
                    {
                        player.CutsceneStand();
                        timer = 0;
                        state++;
                    }
                    break;
                // Eli BS
                case 1:
                    if (firstFrameOfTheState)
                    {
                        // Resetting to 1 keeps the eli_end_N numbering in line with the paragraphs
                        // added just below.
                        currentEliDialogue = 1;
                        eli.ClearDialogue();
                        eli.Dialogue.Add("HahahahahhHHAHAHAHHAAAA!");
                        eli.Dialogue.Add("You can't win, Daryl! We are too evenly matched!");
                        eli.Dialogue.Add("All the blows we've exchanged, yet between the two of us there is not a scratch or bruise to spare.");
                        eli.Dialogue.Add("你 已 经 狠 狠 的 摧 毁 了 我 的 轴 ， 摧 毁 了 我 的 荣 誉 护 卫 队 ， 谋 杀 了 我 的 女 儿 … … 但 面 对 现 实 吧 ， 你 阻 止 不 了 {italics}我 {normal}。 ");
                        eli.Dialogue.Add("Your only option is to join me, Daryl! There's no end to this battle!");
                        eli.CurrentDialogueFace = "Super Deluxe";
                    }

                    // At frame 45 the first voice line plays and the dialogue box opens.
                    if (timer == 45)
                    {
                        PlayEliDialogue(Sound.SoundNames.eli_end_1.ToString());
                        eli.Talking = true;
                    }
                        
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneStand();


                    if (eli.Talking)
                    {
                        // Captured before UpdateInteraction, so the comparison below sees whether
                        // this frame advanced the dialogue. The Talking check skips a sound when
                        // the last paragraph closes the box. After the first paragraph,
                        // currentEliDialogue goes from 1 to 2 and eli_end_2 plays; the fifth
                        // paragraph plays eli_end_5.
                        previousDialogueState = eli.DialogueState;
                        eli.UpdateInteraction();

                        if (eli.DialogueState != previousDialogueState && eli.Talking) // Play next sound effect when eli finishes a dialogue paragraph
                        {   
                            currentEliDialogue += 1;
                            PlayEliDialogue("eli_end_" + currentEliDialogue.ToString());
                        }
                    }
                    else
                    {
                        // The timer > 45 guard stops this branch from firing in the frames before
                        // frame 45, when Talking is still false because the dialogue has not
                        // opened yet.
                        if (timer > 45)
                        {
                            StopEliDialogue();
                            state++;
                            timer = 0;
                        }
                    }
                    break;
                // Appearance of Janitor
                case 2:
                    if (firstFrameOfTheState)
                    {
                        currentMap.JanitorAppears();
                        Sound.PlayGlobalSoundEvent(Sound.SoundNames.janitor_door_open.ToString());
                        game.Camera.ShakeCamera(5, 15, false);
                    }

                    // At frame 20 the camera target pans left to 400, then returns to 900 at frame
                    // 25 when the video starts. This state ends in Draw, once the video reports
                    // done after frame 25.
                    if (timer == 20)
                    {
                        camFollow.PositionX = 400;
                    }

                    if (timer == 25)
                    {
                        // state and timer are passed by reference, so StartVideo can change them.
                        videoPlayerJanitorAppears.StartVideo(ref state, ref timer, true);
                        camFollow.PositionX = 900;
                    }

                    player.CutsceneStand();
                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    break;
                // Cutscene Playing
                case 3:
                    if (firstFrameOfTheState)
                    {
                        // The janitor video is over, so its player is disposed. The camera target
                        // goes back to 900 and the map zoom to 1.
                        videoPlayerJanitorAppears.Dispose();
                        camFollow.PositionX = 900;
                        currentMap.ZoomLevel = 1;
                    }
                    
                    if (timer == 20)
                    {
                        Sound.PlayGlobalSoundEvent("eli_the_cleaner");
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneStand();

                    // Advances at frame 100, which is 80 frames after the eli_the_cleaner event at
                    // frame 20.
                    if (timer == 100)
                    {
                        state++;
                        timer = 0;
                    }
                        
                    break;
                // Use The cleaner
                case 4:
                    // Pulsing prompt: the value drops to 0.2 on reaching 1, then climbs 0.05 a
                    // frame, so one cycle takes about 16 frames.
                    if (promptAlpha < 1.0f)
                        promptAlpha += 0.05f;
                    else
                        promptAlpha = 0.2f;

                    // Each press adds 1 to cleanerLevel, capped at 45. Reaching level 3 starts the
                    // charge loop sound.
                    if (HelperMethods.KeyPressed(Controls.firstSkill.key) || MyGamePad.APressed())
                    {
                        timeBetweenPresses = 0;
                        cleanerLevel += 1;

                        if (cleanerLevel == 3)
			    Sound.PlaySoundEventForPlayer(Sound.SoundNames.daryl_cleaner_loop_start.ToString());
                        if (cleanerLevel > 45)
                            cleanerLevel = 45;
                    }
                    else
                    {
                        // Without a press, the first drain comes after 30 idle frames. Resetting
                        // the counter to 25 makes each later drain come 5 frames after the last.
                        // Example: idle from level 10, the level reads 9 after 30 frames, 8 after
                        // 35 and 7 after 40. It never drops below 1, and falling to 2 stops the
                        // charge loop.
                        timeBetweenPresses += 1;
                        if (timeBetweenPresses >= 30)
                        {
                            timeBetweenPresses = 25;
                            cleanerLevel -= 1;
                            if (cleanerLevel == 2)
                                Sound.PlaySoundEventForPlayer(Sound.SoundNames.daryl_cleaner_loop_stop.ToString());
                        }
                        if (cleanerLevel < 1)
                            cleanerLevel = 1;
                    }
                    // The level picks the wind-up argument: above 17 gives 2, above 8 gives 3,
                    // above 5 gives 4, above 2 gives 5, and anything lower makes Daryl stand. For
                    // example, level 10 calls CutsceneCleanerWindUp(3).
                    if (cleanerLevel > 17)
                    {
                        player.CutsceneCleanerWindUp(2);
                    }
                    else if (cleanerLevel > 12)
                    {
                        player.CutsceneCleanerWindUp(3);
                    }
                    else if (cleanerLevel > 8)
                    {
                        player.CutsceneCleanerWindUp(3);
                    }
                    else if (cleanerLevel > 5)
                    {
                        player.CutsceneCleanerWindUp(4);
                    }
                    else if (cleanerLevel > 2)
                    {
                        player.CutsceneCleanerWindUp(5);
                    }
                    else
                        player.CutsceneStand();

                    // Once the level passes 5, the janitor turns excited and stays so for the rest
                    // of the state. The excited sound plays only on the frame janitorExcited first
                    // becomes true.
                    if (cleanerLevel > 5 || currentMap.janitorExcited)
                    {
                        if (!currentMap.janitorExcited)
                            Sound.PlayGlobalSoundEvent(Sound.SoundNames.janitor_excited_play.ToString());

                        currentMap.JanitorExcited();
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    // Level 45 ends the mash: both counters reset and state 5 begins. From the
                    // floor of 1 this takes at least 44 presses.
                    if (cleanerLevel >= 45)
                    {
                        cleanerLevel = 0;
                        timeBetweenPresses = 0;
                        state++;
                        timer = 0;
                    }
                    break;
                // Throw Daryl off of top screen
                case 5:
                    if (firstFrameOfTheState)
                    {
                        // The overlay starts with Daryl at (-840, -317) and drifts 5 right and 5
                        // up each frame.
                        darylPos = new Vector2(-840f, -317f);
                        darylAlpha = 0;
                        janitorPos = new Vector2(650, 50);
                        janitorAlpha = 0f;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);

                    darylPos += new Vector2(5, -5);

                    // Timeline: during the first 90 frames, Daryl fades in by 0.01 a frame up to
                    // 0.33, then fades out. From frame 91 the janitor slides 4 left and 2 down
                    // each frame and fades in to about 0.33, reached near frame 124. He holds
                    // until frame 180, then fades by 0.01 a frame, so the state ends about 33
                    // frames later, near frame 213.
                    if (timer > 90)
                    {
                        darylAlpha -= 0.01f;

                        if (timer > 180)
                        {
                            janitorAlpha -= 0.01f;
                            if (janitorAlpha <= 0)
                            {
                                state++;
                                timer = 0;
                            }
                        }
                        else if (janitorAlpha < 0.33f)
                        {
                            janitorAlpha += 0.01f;
                        }

                        janitorPos += new Vector2(-4, 2);
                    }
                    else if (darylAlpha < 0.33f)
                    {
                        darylAlpha += 0.01f;
                    }

                    // Shake, wind-up and the excited janitor are reapplied every frame so the
                    // scene behind the overlay keeps moving.
                    game.Camera.ShakeCamera(2, 1, false);
                    player.CutsceneCleanerWindUp(2);
                    currentMap.JanitorExcited();
                    break;
                // Dissapear screen and get ready for last input
                case 6:
                    if (firstFrameOfTheState)
                    {
                        // Sets the overlay values back to their state-5 starting values, though
                        // Draw shows the overlay only in state 5.
                        darylPos = new Vector2(-840f, -317f);
                        darylAlpha = 0;
                        janitorPos = new Vector2(650, 50);
                        janitorAlpha = 0f;
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.CutsceneCleanerWindUp(2);
                    currentMap.JanitorExcited();
                    game.Camera.ShakeCamera(2, 1, false);

                    // A single key press or A button press ends the wait, plays the punch and
                    // starts the strike.
                    if (HelperMethods.KeyPressed(Controls.firstSkill.key) || MyGamePad.APressed())
                    {
                        Sound.PlaySoundEventForPlayer(Sound.SoundNames.daryl_cleaner_punch.ToString());

                        state++;
                        timer = 0;
                    }
                    break;
                // Use The Cleaner
                case 7:
                    if (firstFrameOfTheState)
                    {
                        // MoveFrame is reset so TheCleaner animates from its first frame, with a
                        // stronger shake than the earlier states.
                        player.MoveFrame = 0;
                        game.Camera.ShakeCamera(10, 15, false);
                    }

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    player.TheCleaner();

                    // Only about two frames of the strike show before the video state.
                    if (timer >= 2)
                    {
                        state++;
                        timer = 0;
                    }
                        
                    break;
                // Play The Cleaner
                case 8:
                    if (firstFrameOfTheState)
                    {
                        // All ambience and effects stop before the Cleaner video starts. This
                        // state ends in Draw, moving to state 9 once the video reports done after
                        // frame 3.
                        Sound.StopAllAmbience();
                        Sound.StopAllSoundEffects();
                        videoPlayerCleaner.StartVideo(ref state, ref timer, true);
                    }

                    // PlayPosition.Seconds is only the seconds part of the position, so StopTrack
                    // is requested on every update while that part reads 16.
                    if (videoPlayerCleaner.PlayPosition.Seconds == 16)
			Sound.StopTrack(Sound.MusicNames.daryltheme_instrumental.ToString(), true);

                    camera.StartUpdate(camFollow, game, game.CurrentChapter.CurrentMap);
                    break;
                // Fade to White
                case 9:
                    if (firstFrameOfTheState)
                    {
                        // The Cleaner player is disposed, the map switches to the destroyed school
                        // and the camera snaps to Daryl, all hidden behind the full white screen
                        // Draw shows in this state.
                        videoPlayerCleaner.Dispose();
                        currentMap.DestroySchool();
                        camera.SetCenterInstantly(player);
                    }

                    // The screen holds white for 120 frames before state 10 starts fading back.
                    if (timer > 120)
                    {
                        state++;
                        timer = 0;
                    }

                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                // Fade From White
                case 10:
                    if (firstFrameOfTheState)
                    {
                        // Daryl is set to relaxed standing and the quad ambience starts as the
                        // white fades away.
                        player.playerState = Player.PlayerState.relaxedStanding;
                        Sound.PlayAmbience(Sound.AmbienceNames.ambience_quad.ToString());
                    }

                    // FadeIn is called every frame with 120, and this case has no transition of
                    // its own.
                    FadeIn(120);
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                // Janitor Chatter
                case 11:
                    if (firstFrameOfTheState)
                    {
                        janitor.ClearDialogue();
                        janitor.Dialogue.Add("{bold}*爆 裂 声 * {normal} — — 该 死 的 ！ {bold}*嗞 嗞 * {normal} — — 达 里 尔 ！ {bold}*嗞 * {normal} — — 你 在 那 里 吗 ， 孩 子 ？ 喔 — — 喔 天 ！ 那 是 {bold}*嗞 * {normal} — — 难 以 置 信 ！ 你 一 拳 把 我 扔 到 斯 托 尼 布 鲁 — — {bold}*爆 裂 声 * *嗞 嗞 *");
                        janitor.Dialogue.Add("喔 喔 — — {bold}*爆 裂 声 * {normal} — — 喔 ！ ！ 现 在 那 是 一 个 {bold}*嗞 * {normal} — — 清 洁 器 ！ ");
                    }

                    // The janitor starts talking at frame 60. The state ends on the first later
                    // frame where he is no longer talking.
                    if (timer == 60)
                        janitor.Talking = true;

                    if (janitor.Talking)
                    {
                        janitor.UpdateInteraction();
                    }
                    else if (timer > 60)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Paul + Alan Walk
                case 12:
                    if (firstFrameOfTheState)
                    {
                        // Both salesmen are moved onto this map and placed off screen to the left,
                        // with Alan 160 further back than Paul.
                        paul.MapName = "Eli's Office";
                        alan.MapName = "Eli's Office";
                        player.FacingRight = true;
                        paul.PositionX = -440;
                        alan.PositionX = -600;
                        alan.UpdateRecAndPosition();
                        paul.UpdateRecAndPosition();
                    }

                    // All walk timings are offset by this 200. The salesmen start walking after
                    // frame 440, Daryl turns to face them at frame 600, and the state ends after
                    // frame 650. Each salesman moves 3 a frame; Paul stops once RecX reaches 143
                    // and Alan once it reaches 23.
                    int paulWaitTime = 200;

                    if (timer > 240 + paulWaitTime)
                    {
                        if (paul.RecX < 143)
                        {
                            paul.Move(new Vector2(3, 0), Platform.PlatformType.Stone, 1, 6);
                        }
                        else
                        {
                            paul.moveState = NPC.MoveState.standing;
                        }
                            
                        if (alan.RecX < 23)
                        {
                            alan.Move(new Vector2(3, 0), Platform.PlatformType.Stone, 1, 6);
                        }
                        else
                            alan.moveState = NPC.MoveState.standing;
                    }

                    if (timer == 400 + paulWaitTime)
                    {
                        player.playerState = Player.PlayerState.relaxedStanding;
                        player.FacingRight = false;
                    }

                    if (timer > 450 + paulWaitTime)
                    {
                        state++;
                        timer = 0;
                    }
                    camera.StartUpdate(player, game, game.CurrentChapter.CurrentMap);
                    break;
                // Paul + Alan Dialogue
                case 13:
                    if (firstFrameOfTheState)
                    {
                        paul.ClearDialogue();
                        alan.ClearDialogue();
                        janitor.ClearDialogue();

                        paul.Dialogue.Add("There you are. We've been looking all over for you.");
                        paul.Dialogue.Add("Yep, what a surprise. No paint!");

                        paul.Talking = true;
                    }

                    // Only one speaker updates per frame, and the break leaves Play until that
                    // speaker is done. The code below therefore runs only on frames where nobody
                    // is talking.
                    if (alan.Talking)
                    {
                        alan.UpdateInteraction();
                        break;
                    }

                    if (paul.Talking)
                    {
                        paul.UpdateInteraction();
                        break;
                    }

                    // When a speaker finishes, both dialogue lists are cleared and talkingState
                    // picks the next speaker and lines. After Paul's opening lines it becomes 1,
                    // which hands over to Alan.
                    paul.ClearDialogue();
                    alan.ClearDialogue();
                    talkingState++;

                    switch (talkingState)
                    {
                        case 1:
                            alan.Talking = true;
                            alan.Dialogue.Add("Listen Dylan, Paul and I have been talking and, well, it's just not working out.");
                            alan.Dialogue.Add("Despite all our efforts to work with you, you're just not pulling your weight around here.");
                            alan.Dialogue.Add("Hell, the school's been destroyed for minutes now and you haven't even picked up a single textbook out of the rubble yet. Balto has an entire pile started!");
                            break;
                        case 2:
                            paul.Talking = true;
                            paul.Dialogue.Add("Alan's right! We can't go on like this, Dylan - constantly picking up after you following each and every disaster.");
                            paul.Dialogue.Add("We can't fathom what you could possibly be doing on company time, or what could ever be more important than helping us sell textbooks, but it's gone too far.");
                            paul.Dialogue.Add("Believe me, this is going to hurt us a lot more than it's going to hurt you, but... *sigh*");
                            paul.Dialogue.Add("You're fired.");
                            break;
                        case 3:
                            alan.Talking = true;
                            alan.Dialogue.Add("The Textbook Emporium wishes you the best in all your future career endeavors.");
                            alan.Dialogue.Add("Don't be afraid to contact us for any letters of recommedation you might need.");
                            break;
                        // A value of 4 ends the conversation and resets talkingState to 0.
                        case 4:
                            state++;
                            timer = 0;
                            talkingState = 0;
                            break;
                    }

                    break;
                // Paul + Alan Retreat
                case 14:
                    // Alan starts back after frame 100 and Paul after frame 120, each moving 3
                    // left a frame until reaching -660 and -600. The hawk cry plays at frame 600
                    // and the state ends after frame 700.
                    if (paul.RecX > -600 && timer > 120)
                        paul.Move(new Vector2(-3, 0), Platform.PlatformType.Stone, 1, 6);
                    else
                        paul.moveState = NPC.MoveState.standing;
                    if (alan.RecX > -660 && timer > 100)
                        alan.Move(new Vector2(-3, 0), Platform.PlatformType.Stone, 1, 6);
                    else
                        alan.moveState = NPC.MoveState.standing;

                    if (timer == 600)
						Sound.PlayGlobalSoundEvent(Sound.SoundNames.cutscene_hawk_cry.ToString());

                    if (timer > 700)
                    {
                        state++;
                        timer = 0;
                    }
                    break;
                // Thank you! aka credits
                case 15:
                    if (firstFrameOfTheState)
                    {
                        // Play does nothing more in this state. Draw ends the game when the
                        // credits finish.
                        Sound.StopAllAmbience();
                        videoPlayerCredits.StartVideo(ref state, ref timer, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws the map through camera.Transform, then screen-space overlays through
        /// StaticTransform, then any playing video on top. For states 2, 8 and 15 it also advances
        /// state or ends the game when the video reports done, so Play alone never leaves those
        /// states.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            game.CurrentChapter.CurrentMap.DrawBackgroundAndParallax(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            {
                game.CurrentChapter.CurrentMap.Draw(s);

                // NPCs are drawn only from state 11 on, once the janitor and salesmen scenes
                // begin.
                if (state >= 11)
                {
                    game.CurrentChapter.DrawNPC(s);
                }

                // Eli's crouching sprite is drawn flipped at a fixed world spot until state 9,
                // when the school is destroyed.
                if (state < 9)
                    s.Draw(game.EnemySpriteSheets["eliCrouch"], new Vector2(1040, 388), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);

                player.Draw(s);
            }
            s.End();

            game.CurrentChapter.CurrentMap.DrawParallaxAndForeground(s, game.Camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
            {
                // The NPC fields stay null until the first frame of state 0 fills them, hence the
                // checks.
                if (eli != null && eli.Talking)
                {
                    eli.DrawDialogue(s, false);
                }
                if (paul != null && paul.Talking)
                {
                    paul.DrawDialogue(s, false);
                }
                if (alan != null && alan.Talking)
                {
                    alan.DrawDialogue(s, false);
                }
                if (janitor != null && janitor.Talking)
                {
                    janitor.DrawDialogue(s, false);
                }

                // A black cover over the first frames of state 0 hides the camera jump while Daryl
                // is moved off screen.
                if (state == 0 && timer < 3)
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Game1.backgroundBlack);

                // The prompt shows the keyboard key or the pad's A button, depending on whether a
                // gamepad is connected.
                if (state == 4)
                {
                    if (!Game1.gamePadConnected)
                    {
                        HelperMethods.DrawKeyboardButton(s, Controls.firstSkill.key, new Rectangle(495, 547, 40, 40), HelperMethods.keyboardColor * promptAlpha);
                        Game1.OutlineFont(Game1.CalibriBold_Medium, s, "Use The Cleaner!", 2, 550, 554, Color.Black * promptAlpha, Color.White * promptAlpha, 0.8f);
                    }
                    else
                    {
                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(495, 547, 40, 40), HelperMethods.buttonColor * promptAlpha, false);
                        Game1.OutlineFont(Game1.CalibriBold_Medium, s, "Use The Cleaner!", 2, 550, 554, Color.Black * promptAlpha, Color.White * promptAlpha, 0.8f);
                    }
                }

                if (state == 5)
                {
                    s.Draw(player.superDeluxeAnimations["darylWindup" + player.MoveFrame], darylPos, null, Color.White * darylAlpha, 0, Vector2.Zero, 2.93f, SpriteEffects.None, 0);

                    if (currentMap.janitorFrame == 0)
                        s.Draw(currentMap.janitorExcite1, janitorPos, null, Color.White * janitorAlpha, 0, Vector2.Zero, 3.4f, SpriteEffects.FlipHorizontally, 0);
                    else
                        s.Draw(currentMap.janitorExcite2, janitorPos, null, Color.White * janitorAlpha, 0, Vector2.Zero, 3.4f, SpriteEffects.FlipHorizontally, 0);
                }

                if (state == 6)
                {
                    if (!Game1.gamePadConnected)
                    {
                        // Next(-2, 2) returns -2 to 1, so the prompt jitters by up to two pixels
                        // each frame.
                        int shakeX = Game1.randomNumberGen.Next(-2, 2), shakeY = Game1.randomNumberGen.Next(-2, 2);

                        HelperMethods.DrawKeyboardButton(s, Controls.firstSkill.key, new Rectangle(455 + shakeX, 547 + shakeY, 50, 50), Color.White);
                        Game1.OutlineFont(Game1.CalibriBold_Medium, s, "USE THE CLEANER!", 2, 510 + shakeX, 554 + shakeY, Color.Black, Color.White, 1f);
                    }
                    else
                    {
                        int shakeX = Game1.randomNumberGen.Next(-2, 2), shakeY = Game1.randomNumberGen.Next(-2, 2);

                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(455 + shakeX, 547 + shakeY, 50, 50), Color.White, false);
                        Game1.OutlineFont(Game1.CalibriBold_Medium, s, "USE THE CLEANER!", 2, 510 + shakeX, 554 + shakeY, Color.Black, Color.White, 1f);
                    }
                }

                // A white screen from frame 21 of state 8 sits under the video and carries on
                // through state 9's hold. State 10 then fades it out.
                if (state == 9 || (state == 8 && timer > 20))
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.White);
                if (state == 10)
                    DrawFadeWhite(s, 1f);
            }
            s.End();

            if (state == 2)
            {
                if (videoPlayerJanitorAppears != null && videoPlayerJanitorAppears.DrawVideo(s, camera))
                {
                    // The timer > 25 check keeps a done report from counting before frame 25, when
                    // the janitor video is started.
                    if (timer > 25)
                    {
                        state++;
                        timer = 0;
                    }
                }
            }

            if (state == 8)
            {
                if (videoPlayerCleaner != null && videoPlayerCleaner.DrawVideo(s, camera))
                {
                    // Once the Cleaner video reports done after frame 3, state 9 begins.
                    if (timer > 3)
                    {
                        state++;
                        timer = 0;
                    }
                }
            }

            // A black backdrop sits behind the credits. When they end after frame 3, the
            // achievement is checked, content is unloaded and the game resets to the main menu.
            if (state == 15)
            {
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, camera.StaticTransform);
                {
                    s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, 720), Color.Black);
                }
                s.End();

                if (videoPlayerCredits != null && videoPlayerCredits.DrawVideo(s, camera))
                {
                    if (timer > 3)
                    {
                        game.CheckAchievementUnlock(AchievementManager.Achievement.Use_The_Cleaner);

                        UnloadContent();
                        game.ResetGameAndGoToMain();
                    }
                }
            }
        }
    }
}
