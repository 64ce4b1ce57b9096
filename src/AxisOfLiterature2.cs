/*
 * Runs one scripted room. The first time the player passes x 1150, a machine powers down, and
 * every lit scenery layer cross-fades to its powered-off twin over about 250 updates. Update then
 * walks a chain of chapter flags and countdowns that queue helper dialogue, wait for an arrival
 * scene, and open a second rip that starts a cutscene. The public JPEnter, JPExit and JPFloat each
 * advance a teleport or hover animation by one step per call, and Draw shows it only during
 * cutscenes. Fade and frame state lives in fields shared by Update, UpdateMapAnimations and the
 * three draw passes, and ResetMap restores all of it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Drawing is split over three passes: background layers, the main Draw and the foreground. All
    /// three cross-fade on roomAlpha, so they stay in step.
    /// </summary>
    class AxisOfLiterature2 : MapClass
    {
        //Portals
        public static Portal fromDetention;
        public static Portal toFarSide;
        /// <summary>
        /// Hover state for JPFloat. Draw adds posYOffset to the JP sprite's Y, and it swings
        /// between 0 and about -16.
        /// </summary>
        int floatTimer = 0;
        public float posYOffset = 0;
        /// <summary>
        /// Lit textures. Each one has an ...Off twin below, drawn at the same position, so the pair
        /// can be cross-faded.
        /// </summary>
        Texture2D backgroundTex;
        Texture2D foreground;
        Texture2D farBack;
        Texture2D machine;
        Texture2D parallax1_1;
        Texture2D parallax1_2;
        Texture2D parallax2;
        Texture2D parallax3;
        Texture2D tube1;
        Texture2D tube2;
        Texture2D tube3;
        Texture2D tube4;
        Texture2D parallax2_2;

        Texture2D backgroundTexOff;
        Texture2D foregroundOff;
        Texture2D farBackOff;
        Texture2D machineOff;
        Texture2D parallax1_1Off;
        Texture2D parallax1_2Off;
        Texture2D parallax2Off;
        Texture2D parallax3Off;
        Texture2D tube1Off;
        Texture2D tube2Off;
        Texture2D tube3Off;
        Texture2D tube4Off;
        Texture2D parallax2_2Off;

        Texture2D glass;
        /// <summary>
        /// Still image of the second rip. It is drawn while titsPortalAlpha is under 1.5, before
        /// the animated portalScrooge frames take over.
        /// </summary>
        Texture2D titsRip;

        /// <summary>
        /// Frame dictionaries are looked up by a prefix plus a frame number, e.g. "Machine" +
        /// eyeFram in Draw. A key that isn't loaded throws KeyNotFoundException at draw time.
        /// </summary>
        Dictionary<string, Texture2D> eyes;
        Dictionary<string, Texture2D> electricity;
        Dictionary<string, Texture2D> portalScrooge;
        Dictionary<string, Texture2D> jpIn;
        Dictionary<string, Texture2D> scroogeDamage;
        int electricityDelay = 5;
        int electricityFrame = 0;
        int eyeDelay = 5;
        /// <summary>
        /// Shared by the machine eyes and the scroogePatch frames. UpdateTitsRip holds it at 0
        /// while the rip fades in.
        /// </summary>
        int eyeFram = 0;
        Dictionary<string, Texture2D> portal;
        /// <summary>
        /// teleportDelay and teleportFrame are shared by JPEnter, which counts up to 8, and JPExit,
        /// which counts back below 0. Draw picks the teleport and JP sprites from teleportFrame.
        /// </summary>
        int teleportDelay = 5;
        int teleportFrame;
        int jpDelay = 5;
        int jpFrame;
        int portalFrameDelay = 5;
        /// <summary>
        /// Cycles 0 to 19 and indexes both the arrival portal frames and the portalScrooge frames.
        /// </summary>
        int portalFrame;
        int portalAlphaDelay;
        /// <summary>
        /// Alpha of the arrival portal. Update fades it from 1 to 0, starting 61 updates after load
        /// or reset.
        /// </summary>
        float portalAlpha = 1.0f;
        /// <summary>
        /// Goes from 0 (lit) to 2 (off). On textures draw at 1 - roomAlpha/2 and off textures at
        /// roomAlpha, so at 1.0 the off layer is already full while the lit layer is at half.
        /// </summary>
        float roomAlpha = 0.0f;
        /// <summary>
        /// UpdateTitsRip raises this by 0.005 per update. Under 1.5 the still rip fades in, from
        /// 1.5 the animated portal is drawn, and above 2.0 the cutscene starts.
        /// </summary>
        float titsPortalAlpha = -0.1f;
        /// <summary>
        /// Countdowns in updates. jpArriveTimer runs after the fade completes, janitorTalkTimer
        /// once the arrival scene has played, and titsArriveTimer after that.
        /// </summary>
        public int jpArriveTimer = 800;
        public int titsArriveTimer = 600;
        public int janitorTalkTimer = 240;
        public bool floatingUp = true;
        /// <summary>
        /// Sits at the arrival portal's corner. Update stops its loop there, and UpdateTitsRip
        /// reuses it for the second rip's crack and open sounds.
        /// </summary>
        public SoundEmitter tearSound;
        SoundEmitter axisSound;
        /// <summary>
        /// jpTeleporting makes Draw use the teleport sprites instead of the idle one. jpOut swaps
        /// the entry frames for the exit frames.
        /// </summary>
        public bool jpTeleporting = false;
        public bool jpOut = false;
        /// <summary>
        /// One-shot guards so each rip sound plays only once until ResetMap clears them.
        /// </summary>
        bool scroogeTearStarted = false;
        bool scroogeTearOpened = false;

        public AxisOfLiterature2(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1250;
            mapWidth = 2500;
            mapName = "Axis of Literature 2";
            displayName = "Axis of Literature";

            // mapRec.Y = -1250 + 1080 = -170, so every draw and emitter position below is an
            // offset from y -170. The rectangle is 1100 tall, not mapHeight.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1100);
            zoomLevel = 0.8f;

            enemyAmount = 1;
            yScroll = true;

            // Order matters: SetPortals places both portals on platforms[0], so the platforms must
            // exist first.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

        }

        public override void ResetMap()
        {
            // Only this map's counters and flags are restored here. The ChapterFive flags keep
            // their values, and both portals go back to unusable.
            base.ResetMap();
            floatingUp = true;
            floatTimer = 0;
            posYOffset = 0;

            fromDetention.IsUseable = false;
            toFarSide.IsUseable = false;

            teleportDelay = 5;
            teleportFrame = 0;
            jpFrame = 0;
            jpDelay = 5;
            portalFrame = 0;
            portalFrameDelay = 5;
            portalAlphaDelay = 0;
            portalAlpha = 1.0f;

            roomAlpha = 0.0f;
            titsPortalAlpha = -0.1f;
            janitorTalkTimer = 240;

            jpTeleporting = false;
            jpOut = false;
            jpArriveTimer = 800;
            titsArriveTimer = 600;
            scroogeTearStarted = false;
            scroogeTearOpened = false;
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
        }

        /// <summary>
        /// Update calls this on every tick, so the track is requested every update.
        /// </summary>
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false);
        }

        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// LoadContent ends with SetSoundEmittersOnEnter, so the reload also rebuilds both emitters
        /// and plays their start events again.
        /// </summary>
        public void SwitchToCutscene()
        {
            UnloadContent();
            LoadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            backgroundTex = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\farback3");
            foreground = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\foreground");
            farBack = content.Load<Texture2D>("Maps\\Literature\\Axis3\\farBack");
            machine = content.Load<Texture2D>("Maps\\Literature\\Axis3\\machine");
            parallax1_1 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\parallax1-1");
            parallax1_2 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\parallax1-2");
            parallax2 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\parallax2");
            parallax2_2 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\parallax2-2");
            parallax3 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\parallax3");
            tube1 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\tube1");
            tube2 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\tube2");
            tube3 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\tube3");
            tube4 = content.Load<Texture2D>("Maps\\History\\AxisOfHistoricalReality\\tube4");

            backgroundTexOff = content.Load<Texture2D>("Maps\\Literature\\Axis3\\farBack3Off");
            foregroundOff = content.Load<Texture2D>("Maps\\Literature\\Axis3\\foregroundOff");
            farBackOff = content.Load<Texture2D>("Maps\\Literature\\Axis3\\farBackOff");
            machineOff = content.Load<Texture2D>("Maps\\Literature\\Axis3\\machineOff");
            parallax1_1Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\parallax1-1Off");
            parallax1_2Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\parallax1-2Off");
            parallax2Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\parallax2Off");
            parallax2_2Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\parallax2-2Off");
            parallax3Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\parallax3Off");
            tube1Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\tube1Off");
            tube2Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\tube2Off");
            tube3Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\tube3Off");
            tube4Off = content.Load<Texture2D>("Maps\\Literature\\Axis3\\tube4Off");

            // Each animation loads as a dictionary of frames. Draw builds the keys from the
            // current frame counters.
            eyes = ContentLoader.LoadContent(content, "Maps\\Literature\\Axis\\eyes");
            electricity = ContentLoader.LoadContent(content, "Maps\\History\\AxisOfHistoricalReality\\electricity");
            portal = ContentLoader.LoadContent(content, "Maps\\History\\InsideGreatWall\\PortalFrames");
            scroogeDamage = ContentLoader.LoadContent(content, "Maps\\Literature\\\\Axis3\\EyeDamage");
            portalScrooge = ContentLoader.LoadContent(content, "Maps\\Literature\\\\Axis3\\Portal");
            jpIn = ContentLoader.LoadContent(content, "Maps\\Literature\\\\Axis3\\JpIn");

            glass = content.Load<Texture2D>("Maps\\Literature\\Axis3\\glass");
            titsRip = content.Load<Texture2D>("Maps\\Literature\\Axis3\\titsRIP");

            // These events must be loaded before SetSoundEmittersOnEnter and Update trigger them.
            // UnloadNPCContent releases the same groups.
            Sound.LoadSoundEvents(new string[] { "machine_turn_off" }, 1);
            Sound.LoadSoundEvents(new string[] { "jp_teleport_in", "jp_teleport_out" }, 1);
            Sound.LoadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
            Sound.LoadSoundEvents(new string[] {
                "small_tear_loop_start",
                "small_tear_close",
                "small_tear_crack_start",
                "small_tear_open",
                "small_tear_loop_stop"}, 5);

            Sound.LoadZoneBank("science.bnk");

            LoadNPC("The Janitor", null, "student_male");
            LoadNPC("JP", null, "student_male");

            LoadNPC("The Princess", new List<string>() { "Hair" }, "", true);
            LoadNPC("Jason Mysterio", null, "student_male");
            LoadNPC("Claire Voyant", null, "student_male");
            LoadNPC("Ken Speercy", null, "student_male");
            LoadNPC("Ebenezer Scrooge", null, "student_male");
            LoadNPC("Steve Pantski", null, "student_male");

            // Called last, so the emitters are created after the sound events they play have been
            // loaded.
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Cleared after the base call, so only the two emitters set up below remain.
            soundEmitters.Clear();

            // Placed where the machine eyes are drawn (1547, mapRec.Y + 510). Update sends
            // object_axis_stop to it when the machine turns off.
            SetUpSoundEmitter(ref axisSound, 1547, mapRec.Y + 510);
            Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_play");

            // Placed at the arrival portal's top-left (255, mapRec.Y + 333), which is y 163 with
            // mapRec.Y at -170.
            SetUpSoundEmitter(ref tearSound, 255, mapRec.Y + 333);
            Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_loop_start");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("Jason Mysterio", null, "student_male");
            UnloadNPC("Claire Voyant", null, "student_male");
            UnloadNPC("Ebenezer Scrooge", null, "student_male");
            UnloadNPC("Ken Speercy", null, "student_male");
            UnloadNPC("Steve Pantski", null, "student_male");

            Sound.UnloadZoneBank("science.bnk");

            Sound.UnloadSoundEvents(new string[] { "jp_teleport_in", "jp_teleport_out" }, 1);
            Sound.UnloadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
            Sound.UnloadSoundEvents(new string[] { "machine_turn_off" }, 1);
            Sound.UnloadSoundEvents(new string[] {
                "small_tear_loop_start",
                "small_tear_close",
                "small_tear_crack_start",
                "small_tear_open",
                "small_tear_loop_stop" }, 5);

            UnloadNPC("JP", null, "student_male");
            UnloadNPC("The Janitor", null, "student_male");
            UnloadNPC("The Princess", new List<string>() { "Hair" }, "", true);
        }

        /// <summary>
        /// Call once per update and poll the result. HelperMethods.UpdateAnimation steps
        /// teleportFrame with a delay of 5. When it reports completion, the frame is pinned at 8 so
        /// Draw keeps showing JP, and true is returned once.
        /// </summary>
        public bool JPEnter()
        {
            jpTeleporting = true;
            if (HelperMethods.UpdateAnimation(ref teleportDelay, 5, ref teleportFrame, 8))
            {
                teleportFrame = 8;
                jpTeleporting = false;
                return true;
            }

            // The strong 12,12 shake fires only on the update in frame 6 when the delay counter
            // reads 4. Frames 4 and 5 get a light shake on every update.
            if (teleportFrame == 6 && teleportDelay == 4)
            {
                game.Camera.ShakeCamera(12, 12, false);
            }
            else if (teleportFrame < 6 && teleportFrame >= 4)
            {
                game.Camera.ShakeCamera(3, 1, false);
            }
            return false;
        }

        /// <summary>
        /// Plays the teleport backwards from whatever teleportFrame holds, normally 8 after
        /// JPEnter. Each frame lasts 5 updates, and the method returns true once the frame drops
        /// below 0. Starting at frame 8 with delay 5, that takes 45 updates.
        /// </summary>
        public bool JPExit()
        {
            jpTeleporting = true;
            jpOut = true;
            teleportDelay--;
            if (teleportDelay <= 0)
            {
                teleportFrame--;
                teleportDelay = 5;
                if (teleportFrame < 0)
                {
                    jpTeleporting = false;
                    return true;
                }
            }
            // Starting at frame 8 with delay 5, the first call brings the delay to 4, so the
            // strong shake lands at the very start of the exit.
            if (teleportFrame == 8 && teleportDelay == 4)
            {
                game.Camera.ShakeCamera(12, 12, false);
            }

            return false;
        }

        /// <summary>
        /// Moves 0.4 per call and flips direction every 40 calls, so the offset runs 0 to -16 and
        /// back over 80 calls. It also advances the idle jpFrame animation.
        /// </summary>
        public void JPFloat()
        {
            floatTimer++;
            if (floatingUp)
            {
                posYOffset -= 0.4f;
            }
            else { posYOffset += 0.4f; }
            // Snapping to 0 near the midpoint drops float error that the repeated 0.4 steps would
            // otherwise build up over many cycles.
            if (posYOffset < 0.3f && posYOffset > -0.3f) { posYOffset = 0f; }

            if (floatTimer >= 40)
            {
                floatingUp = !floatingUp;
                floatTimer = 0;
            }
            HelperMethods.UpdateAnimation(ref jpDelay, 5, ref jpFrame, 6);
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // One-shot trigger: the chapter flag stops it from repeating, and it plays a global
            // turn-off sound and stops the machine hum at its emitter.
            if (player.RecX > 1150 && !game.ChapterFive.ChapterBooleans["machineTurnedOff"])
            {
                game.ChapterFive.ChapterBooleans["machineTurnedOff"] = true;
                Sound.PlayGlobalSoundEvent("machine_turn_off");
                Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_stop");
            }

            // Adding 0.008 per update takes about 250 updates to go from 0 to 2. Once roomAlpha
            // reaches 2, this branch stops and the else-if chain moves on.
            if (game.ChapterFive.ChapterBooleans["machineTurnedOff"] && roomAlpha < 2.0f)
            {
                roomAlpha += 0.008f;
                // The camera shakes only during the first half of the fade, about 125 updates.
                if (roomAlpha < 1.0f)
                {
                    game.Camera.ShakeCamera(1, 1, false);
                }

                // This is checked inside the roomAlpha < 2 branch, so the line is queued once, on
                // the update that crosses 2.
                if (roomAlpha >= 2.0f)
                {
                    Chapter.effectsManager.AddInGameDialogue("Wait, what just happened? Did you do something?", "The Janitor", "Normal", 240);
                }
            }

            else if (roomAlpha >= 2.0f && !game.ChapterFive.ChapterBooleans["jpAppearsScenePlayed"])
            {
                // Counts down only between the end of the fade and the arrival scene being played.
                jpArriveTimer--;
            }

            else if (game.ChapterFive.ChapterBooleans["jpAppearsScenePlayed"] && !game.ChapterFive.ChapterBooleans["scroogeAppeared"] && janitorTalkTimer > 0)
            {
                janitorTalkTimer--;

                // At 30 updates before the dialogue, the rumble and a 60-update shake play, so the
                // lines below follow the quake.
                if (janitorTalkTimer == 30)
                {
                    Sound.PlayGlobalSoundEvent("cutscene_map_rumble");
                    game.Camera.ShakeCamera(60, 4);
                }
                if (janitorTalkTimer <= 0)
                {
                    Chapter.effectsManager.AddInGameDialogue("Woah! The hell was that? Did you feel that, Daryl?", "The Janitor", "Normal", 240);
                    Chapter.effectsManager.AddInGameDialogue("Felt like an earthquake... What's goin on out there?", "The Janitor", "Normal", 240);
                }
            }

            else if(game.ChapterFive.ChapterBooleans["jpAppearsScenePlayed"] && !game.ChapterFive.ChapterBooleans["scroogeAppeared"] && janitorTalkTimer <= 0 && titsArriveTimer > 0)
            {
                // Runs only after janitorTalkTimer has reached 0. When this reaches 0, the rip
                // check below starts.
                titsArriveTimer--;
            }

            else if(game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                // Set on every update once the cutscene has started. ResetMap clears it again.
                toFarSide.IsUseable = true;
            }

            //Portal
            if (titsArriveTimer <= 0 && (player.VitalRec.Center.X < 1600 && player.VitalRec.Center.X > 1150) || titsPortalAlpha > 0)
            {
                // && binds tighter than ||, so this runs once titsArriveTimer is spent while the
                // player is between x 1150 and 1600, and also on every update while
                // titsPortalAlpha is above zero.
                UpdateTitsRip();
            }

            if(portalAlpha > 0.0f)
            {
                // Counts updates since load or reset. The dialogue fires at 15 and the tear sounds
                // at 61.
                portalAlphaDelay++;
                if (portalAlphaDelay == 15)
                {
                    Chapter.effectsManager.AddInGameDialogue("Daryl! DARYL! YOU FOUND IT!", "The Janitor", "Normal", 180);
                }

                // Stops the tear loop and plays the close sound once, on the update the fade
                // begins.
                if (portalAlphaDelay == 61)
                {
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_loop_stop");
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_close");
                }
                if (portalAlphaDelay > 60)
                {
                    // Falls 0.005 per update, so the portal is gone about 200 updates later,
                    // roughly 261 after load.
                    portalAlpha -= 0.005f;
                }
            }
        }

        /// <summary>
        /// Under 1.5 it only fades the still rip in: 320 updates from -0.1. After that it drives
        /// the animated phase until 2.0, about 100 more updates, then hands off to the cutscene.
        /// </summary>
        public void UpdateTitsRip()
        {
            if (titsPortalAlpha < 1.5f)
            {
                // Keeps the eye and patch frame at 0 for the whole fade-in.
                eyeFram = 0;
                titsPortalAlpha += 0.005f;
                return;
            }
            if (!game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                titsPortalAlpha += 0.005f;

                // This point is reached only once alpha is at least 1.5, so on the first pass both
                // the crack and open sounds play in that order. The flags then keep each to a
                // single play.
                if(titsPortalAlpha >= 0f && !scroogeTearStarted)
                {
                    scroogeTearStarted = true;
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_crack_start");
                }

                if (titsPortalAlpha >= 1.5f && !scroogeTearOpened)
                {
                    scroogeTearOpened = true;
                    Sound.PlaySoundEvent(tearSound.soundObject, "small_tear_open");
                }

                if (titsPortalAlpha > 2.0f)
                {
                    game.ChapterFive.ChapterBooleans["scroogeAppeared"] = true;
                    game.ChapterFive.ChapterBooleans["scroogeAppeared"] = true;
                    // Pending dialogue and F-button prompts are cleared before the state switches
                    // to Cutscene.
                    Chapter.effectsManager.ClearDialogue();
                    Chapter.effectsManager.foregroundFButtonRecs.Clear();
                    Chapter.effectsManager.fButtonRecs.Clear();
                    game.ChapterFive.chapterFiveScenes = ChapterFive.ChapterFiveScenes.ScroogeAppears;
                    game.CurrentChapter.state = Chapter.GameState.Cutscene;
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // The delay resets to 4 and the frame advances when it drops below 0, so each of the
            // 20 portal frames lasts 5 updates.
            portalFrameDelay--;
            if (portalFrameDelay < 0)
            {
                portalFrame++;
                portalFrameDelay = 4;
                if (portalFrame > 19)
                {
                    portalFrame = 0;
                }
            }
            // The vertical camera lock is reapplied on every animation tick.
            SetCameraLockY(368);
            // Before the cutscene, the machine eyes and electricity animate. Afterwards, eyeFram
            // runs a slower 12-frame cycle that Draw uses for the scroogePatch sprites.
            if (!game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                HelperMethods.UpdateAnimation(ref eyeDelay, 3, ref eyeFram, 19);
                HelperMethods.UpdateAnimation(ref electricityDelay, 4, ref electricityFrame, 19);
            }
            else
            {
                HelperMethods.UpdateAnimation(ref eyeDelay, 5, ref eyeFram, 12);
            }
        }

        /// <summary>
        /// Both portals start unusable. Update enables only toFarSide, once the cutscene flag is
        /// set.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            fromDetention = new Portal(450, platforms[0], "Axis of Literature 2", Portal.DoorType.none);
            fromDetention.IsUseable = false;

            toFarSide = new Portal(938, platforms[0], "Axis of Literature 2", Portal.DoorType.Tear);
            toFarSide.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Only toFarSide is linked in this override. fromDetention has no destination added
            // here.
            portals.Add(toFarSide, CH5TheFarSide.fromAxis);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Lit props fade at 1 - roomAlpha/2: at roomAlpha 1 they draw at 0.5, at 2 they are
            // gone. Their Off twins below rise with roomAlpha.
            s.Draw(tube3, new Vector2(1285, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(tube2, new Vector2(2189, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(tube1, new Vector2(944, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(machine, new Vector2(0, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));

            // The eyes fade four times faster than the props and are gone at roomAlpha 0.5, about
            // 63 updates in. The electricity is gone at 1.0.
            s.Draw(eyes["Machine" + eyeFram], new Vector2(1547, mapRec.Y + 510), Color.White * (1.0f - (roomAlpha * 2)));
            s.Draw(electricity["electricity" + electricityFrame], new Vector2(1132, mapRec.Y + 137), Color.White * (1.0f - roomAlpha));

            s.Draw(tube3Off, new Vector2(1285, mapRec.Y), Color.White * (roomAlpha));
            s.Draw(tube2Off, new Vector2(2189, mapRec.Y), Color.White * (roomAlpha));
            s.Draw(tube1Off, new Vector2(944, mapRec.Y), Color.White * (roomAlpha));
            s.Draw(machineOff, new Vector2(0, mapRec.Y), Color.White * (roomAlpha));

            // Drawn into a fixed 546x518 rectangle, so every portal frame is scaled to the same
            // size.
            s.Draw(portal["Portal" + portalFrame], new Rectangle(255, mapRec.Y + 333, 546, 518), Color.White * portalAlpha);
            // At 1.5 the still rip gives way to the full-alpha animated portal, which is placed
            // 107 px further left.
            if(titsPortalAlpha < 1.5f)
            {
                s.Draw(titsRip, new Vector2(871, mapRec.Y + 431), Color.White * titsPortalAlpha);
            }
            else
            {
                s.Draw(portalScrooge["titsPortal" + portalFrame], new Rectangle(764, mapRec.Y + 431, 546, 518), Color.White);
            }


            // After the cutscene flag is set, broken glass and the damage patch stay drawn.
            if (game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                s.Draw(glass, new Vector2(1333, mapRec.Y + 905), Color.White);
                s.Draw(scroogeDamage["scroogePatch" + eyeFram], new Vector2(1629, mapRec.Y + 479), Color.White);
            }

            // JP is drawn only during a cutscene and before the second rip has opened.
            if (game.CurrentChapter.state == Chapter.GameState.Cutscene && !game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                // Frames 1 to 8 show the teleport effect. JP's own sprite appears only at frames 7
                // and 8.
                if (jpTeleporting && teleportFrame > 0)
                {
                    s.Draw(jpIn["teleportEffect" + teleportFrame], new Vector2(785, mapRec.Y + 69), Color.White);
                    if (teleportFrame > 6)
                    {
                        if (jpOut)
                        {
                            // The index is 8 - teleportFrame, so frame 8 uses key "jpOut0" and
                            // frame 7 uses "jpOut1"; the entry branch mirrors this with jpIn.
                            s.Draw(jpIn["jpOut" + (8 - teleportFrame)], new Vector2(1416, mapRec.Y + 519 + posYOffset), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        }
                        else
                        {
                            s.Draw(jpIn["jpIn" + (8 - teleportFrame)], new Vector2(1416, mapRec.Y + 519 + posYOffset), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                        }
                    }
                }
                else if(!jpTeleporting && teleportFrame > 3)
                {
                    // After JPEnter pins frame 8, JP idles here using the hover animation. Once
                    // JPExit drops the frame below 0, neither branch draws him.
                    s.Draw(jpIn["jp" + (jpFrame + 1)], new Vector2(1416, mapRec.Y + 519 + posYOffset), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera) //Moved foreground here because it has the same camera properties and will block player if not in this layer.
        {
            base.DrawParallaxAndForeground(s, camera);

            // The first batch uses the gameplay camera transform, for foreground objects and two
            // NPC sprites shown after the cutscene.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);

            if (game.ChapterFive.ChapterBooleans["scroogeAppeared"])
            {
                s.Draw(game.NPCSprites["Claire Voyant"], new Vector2(832, mapRec.Y + 618), Color.White);
                s.Draw(game.NPCSprites["Steve Pantski"], new Vector2(615, mapRec.Y + 612), Color.White);
            }

            s.End();


            // A separate batch with the 1.08 transform draws the foreground cross-fade pair.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.08f, this, game));

            s.Draw(foreground, new Vector2(1949, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(foregroundOff, new Vector2(1949, mapRec.Y), Color.White * (roomAlpha));
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            // The far back is always drawn at full alpha. Its Off twin is layered on top as
            // roomAlpha rises.
            s.Draw(farBack, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(farBackOff, new Vector2(0, mapRec.Y), Color.White * (roomAlpha));
            s.End();

            // Each parallax layer needs its own Begin/End because each one uses a different camera
            // transform. Batches are drawn in order, so later ones cover earlier ones.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.35f, this, game));
            s.Draw(parallax3, new Vector2(0, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(parallax3Off, new Vector2(0, mapRec.Y), Color.White * (roomAlpha));
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.7f, this, game));
            s.Draw(parallax2, new Vector2(150, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(parallax2_2, new Vector2(-300, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(parallax2Off, new Vector2(150, mapRec.Y), Color.White * (roomAlpha));
            s.Draw(parallax2_2Off, new Vector2(-300, mapRec.Y), Color.White * (roomAlpha));
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.9f, this, game));
            s.Draw(parallax1_1, new Vector2(852, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(parallax1_2, new Vector2(1680, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(parallax1_1Off, new Vector2(852, mapRec.Y), Color.White * (roomAlpha));
            s.Draw(parallax1_2Off, new Vector2(1680, mapRec.Y), Color.White * (roomAlpha));
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.95f, this, game));
            s.Draw(tube4, new Vector2(1100, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(tube4Off, new Vector2(1100, mapRec.Y), Color.White * (roomAlpha));
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(backgroundTex, new Vector2(0, mapRec.Y), Color.White * (1.0f - (roomAlpha / 2)));
            s.Draw(backgroundTexOff, new Vector2(0, mapRec.Y), Color.White * (roomAlpha));
            s.End();
        }
    }
}
