/*
 * Runs one room in two forms, chosen by JPCutsceneVersion. The first is a playable machine chamber
 * with layered scenery, animated machine eyes and electricity, and fading distortion overlays. The
 * second is a cutscene form whose scenery is swapped frame by frame as JP teleports in, the
 * machine vanishes and JP teleports out. LoadContent, UnloadNPCContent and the draw methods all
 * branch on that flag, so SwitchToCutscene must unload, flip it and reload in that order. In
 * chapter three, Update places Dr. Frankenstein in the room after a delay, then steps him through
 * teleporting, talking and transforming into a Literature Guardian that becomes the chapter's
 * second boss. UpdateMapAnimations advances the timers and alphas that the draw methods only read,
 * and each cutscene method returns true once its animation ends.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace CynoNix
{
    /// <summary>
    /// Every texture here is placed relative to mapRec.Y, the room's top edge, so all layers line
    /// up with the room rectangle.
    /// </summary>
    class AxisOfLiterature : MapClass
    {
        //portal
        public static Portal toFrankensteinsLab;

        //backgrounds/foregrounds
        Texture2D foreground;
        Texture2D farBack;
        Texture2D farback2;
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
        Texture2D backgroundDistort;
        Texture2D backgroundDistortZoom;
        Texture2D teleportDistort;
        Texture2D foregroundDistortZoom;
        Texture2D foregroundDistort;
        Texture2D robattoFog;

        Texture2D cutsceneBack;
        Texture2D cutsceneBack2;
        Texture2D cutsceneBack3;
        Texture2D monicaDown;
        Texture2D monicaUp;
        Texture2D robatto;

        /// <summary>
        /// Frame sets keyed by a name prefix plus a frame number, such as "Machine" + eyeFram; a
        /// counter value with no matching key makes the lookup throw KeyNotFoundException.
        /// </summary>
        Dictionary<string, Texture2D> eyes;
        Dictionary<string, Texture2D> electricity;
        Dictionary<string, Texture2D> disappearBack;
        Dictionary<string, Texture2D> disappearFore;

        Dictionary<string, Texture2D> jpIn;
        Dictionary<string, Texture2D> jpOut;


        /// <summary>
        /// Delay counters passed by ref to HelperMethods.UpdateAnimation together with their frame
        /// counters.
        /// </summary>
        int electricityDelay = 5;
        int electricityFrame = 0;
        int eyeDelay = 5;
        int eyeFram = 0;

        /// <summary>
        /// Counts the updates for which the distortion is held at full strength; it only counts
        /// down once distortAlpha has reached 1.
        /// </summary>
        int distortTimer = 0;
        int distortFrame = 0;
        int teleportDistortTimer = 0;

        /// <summary>
        /// Opacities of the distortion overlays, multiplied into Color.White when drawn; only
        /// UpdateMapAnimations and the two distort methods change them.
        /// </summary>
        float distortAlpha = 0;
        float distortZoomAlpha = 0;
        float teleportDistortAlpha = 0;


        /// <summary>
        /// A value of -1 means the animation has not started, and the overlay draws are skipped
        /// while the frame is below 0.
        /// </summary>
        public int jpInFrame = -1;
        public int jpOutFrame = -1;
        /// <summary>
        /// One delay counter shared by the teleport-in, teleport-out and machine-disappear
        /// animations, so those are played one after another rather than together.
        /// </summary>
        public int frameTimer = 5;
        public int disappearFrame = -1;
        /// <summary>
        /// Chooses which asset set is loaded, unloaded and drawn; it is set to true in
        /// SwitchToCutscene.
        /// </summary>
        public bool JPCutsceneVersion = false;

        DrFrankenstein frankenstein;
        SoundEmitter axisSound;

        /// <summary>
        /// Steps of the chapter-three sequence in Update: teleport, then talk until the dialogue
        /// queue empties, then transform into the second boss.
        /// </summary>
        enum FrankState
        {
            teleport,
            talk,
            transform
        }
        FrankState frankState;
        /// <summary>
        /// Counts updates during the chapter-three boss fight until Dr. Frankenstein is placed
        /// here; Update moves him in once it passes 600.
        /// </summary>
        int robattoBossTimer;

        public AxisOfLiterature(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1250;
            mapWidth = 2500;
            mapName = "Axis of Literature";
            // With mapHeight 1250 the top edge is -1250 + 1080 = -170, and the rectangle is 1100
            // tall.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1100);
            zoomLevel = 0.87f;
            enemyAmount = 1;
            yScroll = true;

            // Platforms are added before SetPortals, because the portal is anchored to
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
        }

        

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.MrRobattoBoss(content, 1);
            EnemyContentLoader.LitGuardian(content);
            EnemyContentLoader.DualBossHUD(content);
        }


        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }

        /// <summary>
        /// Rebuilds the room as the cutscene version in place.
        /// </summary>
        public void SwitchToCutscene()
        {
            // The flag is still false here and is flipped only between unloading and loading,
            // because both LoadContent and UnloadNPCContent choose their asset sets by it.
            UnloadContent();
            RecreateContentManager();
            JPCutsceneVersion = true;
            LoadContent();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            if (!JPCutsceneVersion)
            {
                background.Add(content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\farback3"));
                foreground = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\foreground");
                farBack = content.Load<Texture2D>(@"Maps\Literature\Axis\farBack");
                farback2 = content.Load<Texture2D>(@"Maps\Literature\Axis\farback 2");
                machine = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\machine");
                parallax1_1 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\parallax1-1");
                parallax1_2 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\parallax1-2");
                parallax2 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\parallax2");
                parallax2_2 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\parallax2-2");
                parallax3 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\parallax3");
                tube1 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\tube1");
                tube2 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\tube2");
                tube3 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\tube3");
                tube4 = content.Load<Texture2D>(@"Maps\History\AxisOfHistoricalReality\tube4");

                // Only in chapter three is the chapter's NPC fetched; Update touches frankenstein
                // only when the chapter state is chapter three.
                if(game.chapterState == Game1.ChapterState.chapterThree)
                {
                    frankenstein = game.CurrentChapter.NPCs["Dr. Frankenstein"] as DrFrankenstein;
                }

                LoadNPC("Mr. Robatto", new List<string>() { "Headless" }, "student_male", false);
                LoadNPC("The Princess");
                LoadNPC("Dr. Frankenstein", null, "student_male", false);

                backgroundDistort = content.Load<Texture2D>(@"Maps\Literature\Axis\background effect");
                backgroundDistortZoom = content.Load<Texture2D>(@"Maps\Literature\Axis\background effect2");
                foregroundDistort = content.Load<Texture2D>(@"Maps\Literature\Axis\foreground effect");
                foregroundDistortZoom = content.Load<Texture2D>(@"Maps\Literature\Axis\foreground effect2");
                // The teleport overlay reuses the zoom texture, so the two effects share one image
                // but fade by separate alphas.
                teleportDistort = backgroundDistortZoom;
            }
            else
            {
                LoadNPC("JP", null, "student_male", false);
                cutsceneBack = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\background");
                cutsceneBack2 = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\background2");
                cutsceneBack3 = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\background3");
                monicaDown = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\monica1");
                monicaUp = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\monica2");
                robatto = content.Load<Texture2D>(@"Maps\Literature\Axis\CutsceneVersion\robatto");
                disappearBack = ContentLoader.LoadContent(content, @"Maps\Literature\Axis\CutsceneVersion\DisappearBack");
                disappearFore = ContentLoader.LoadContent(content, @"Maps\Literature\Axis\CutsceneVersion\DisappearFore");
                jpIn = ContentLoader.LoadContent(content, @"Maps\Literature\Axis\CutsceneVersion\JP In");
                jpOut = ContentLoader.LoadContent(content, @"Maps\Literature\Axis\CutsceneVersion\JP Out");
            }

            // The eyes and electricity are loaded in both versions, because the cutscene's opening
            // scene draws them too.
            eyes = ContentLoader.LoadContent(content, @"Maps\Literature\Axis\eyes");
            electricity = ContentLoader.LoadContent(content, @"Maps\History\AxisOfHistoricalReality\electricity");

            LoadNPC("Literature Guardian", new List<string>() { "Worried" });
            LoadNPC("The Janitor");

            // These events are loaded before SetSoundEmittersOnEnter, which plays
            // "object_axis_play" on entry.
            Sound.LoadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Emitters are cleared after the base call; the axis emitter is then set up at the
            // point where the machine eyes are drawn, (1547, mapRec.Y + 510).
            soundEmitters.Clear();
            SetUpSoundEmitter(ref axisSound, 1547, mapRec.Y + 510);

            // The machine hum starts only while the chapter-four flag is unset; PlayJPTeleportIn
            // later sends "object_axis_stop" through the same emitter.
            if(!game.ChapterFour.ChapterBooleans["defeatedKarinScenePlayed"])
            {
                Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_play");
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            if (!JPCutsceneVersion)
            {
                UnloadNPC("Dr. Frankenstein", null, "student_male", false);
                UnloadNPC("Mr. Robatto", new List<string>() { "Headless" }, "student_male", false);
                UnloadNPC("The Princess");
            }
            else
            {
                UnloadNPC("JP", null, "student_male", false);
            }

            // Unloads the same two events that LoadContent loaded, in both versions.
            Sound.UnloadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
            UnloadNPC("Literature Guardian", new List<string>() { "Worried" });
            UnloadNPC("The Janitor");
        }

        /// <summary>
        /// Starts a full distortion pulse: it shakes the camera, holds the overlays for 25 updates
        /// once they have faded in, and cancels any running teleport distortion by zeroing its
        /// alpha and timer.
        /// </summary>
        public void DistortRoom()
        {
            game.Camera.ShakeCamera(10, 15f);
            distortTimer = 25;
            distortFrame = 0;
            teleportDistortAlpha = 0;
            teleportDistortTimer = 0;

            Sound.PlayGlobalSoundEvent("literature_axis_distort");
        }

        /// <summary>
        /// Requests a shorter pulse on the teleport overlay, held for 5 updates at full alpha once
        /// it has faded in.
        /// </summary>
        public void TeleportDistortRoom()
        {
            teleportDistortTimer = 5;
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // The exit to the lab is closed for the whole boss fight and reopens as soon as
            // BossFight is false.
            if(game.CurrentChapter.BossFight)
            {
                toFrankensteinsLab.IsUseable = false;
            }
            else
            {
                toFrankensteinsLab.IsUseable = true;
            }

            // Fires once: the flag is set before the line is queued, so later updates skip this
            // block.
            if(!game.ChapterThree.ChapterBooleans["janitorCommentsOnAxis"] && player.VitalRecX > 650)
            {
                game.ChapterThree.ChapterBooleans["janitorCommentsOnAxis"] = true;
                Chapter.effectsManager.AddInGameDialogue("Holy shit, kid. There it is!", "The Janitor", "Normal", 240);
            }

            // The arrival countdown runs only in a chapter-three boss fight before any second boss
            // exists and while Dr. Frankenstein is elsewhere.
            if(game.chapterState == Game1.ChapterState.chapterThree && game.CurrentChapter.BossFight && game.CurrentChapter.SecondBoss == null && frankenstein.MapName != mapName)
            {
                robattoBossTimer++;

                // Once placed at (1072, 199), his MapName matches this room on the next update,
                // which stops this counter and enters the state machine below at teleport.
                if(robattoBossTimer > 600)
                {
                    frankState = FrankState.teleport;
                    frankenstein.MapName = this.mapName;
                    frankenstein.PositionX = 1072;
                    frankenstein.PositionY = 199;
                }
            }

            // Ends the chapter once both boss flags are down; the played flag is set first, so the
            // cutscene is triggered only once.
            if(!game.ChapterThree.ChapterBooleans["chapterThreeEndPlayed"] && game.CurrentChapter.BossFight && game.ChapterThree.ChapterBooleans["robattoDown"] && game.ChapterThree.ChapterBooleans["monicaDown"])
            {
                game.ChapterThree.ChapterBooleans["chapterThreeEndPlayed"] = true;
                game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.chapterThreeEnd;
                game.CurrentChapter.state = Chapter.GameState.Cutscene;
            }

            // Advances one step per update and only while Dr. Frankenstein is in this room, so
            // clearing his MapName ends it.
            if(game.chapterState == Game1.ChapterState.chapterThree && frankenstein != null && frankenstein.MapName == MapName)
            {
                switch(frankState)
                {
                    case FrankState.teleport:
                        if(frankenstein.CutsceneTeleport())
                        {
                            frankState = FrankState.talk;
                            Chapter.effectsManager.AddInGameDialogue("What the hell? You're not supposed to be in here! You're ruining everything! AAHHHHHH--", "Dr. Frankenstein", "Normal", 180);
                        }
                        break;

                    case FrankState.talk:
                        // He turns to face the player only when their centres are more than 300
                        // units apart.
                        if (Vector2.Distance(player.VitalRec.Center.ToVector2(), frankenstein.Rec.Center.ToVector2()) > 300)
                        {
                            frankenstein.FacePlayer();
                        }
                        frankenstein.CutsceneFloat();

                        // The transformation waits until the queued dialogue, including his own
                        // line, has finished.
                        if(Chapter.effectsManager.IsInGameDialogueEmpty())
                        {
                            frankState = FrankState.transform;
                        }
                        break;

                    case FrankState.transform:
                        if (frankenstein.Transform())
                        {
                            // Clearing MapName stops this state machine, and because SecondBoss is
                            // set next, the arrival counter above also stays idle.
                            frankenstein.MapName = string.Empty;
                            // With the room top at -170, the guardian spawns at (902, 152), takes
                            // his facing, and starts with a full health bar in a taunt.
                            EnemyBoss second = new LiteratureGuardian(new Vector2(902, (mapRec.Y + 322)), "Literature Guardian", game,
                            ref player, this, 285, LiteratureGuardian.FightState.frankenstein);
                            (second as LiteratureGuardian).MakeSecondBoss();
                            (second as LiteratureGuardian).SetHealthBarAtMax();
                            (second as LiteratureGuardian).facingRight = frankenstein.FacingRight;
                            game.CurrentChapter.SecondBoss = second;
                            (second as LiteratureGuardian).StartInTaunt();
                        }
                        break;
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Eye and electricity frames advance in every chapter state, so the machine keeps
            // animating even outside Game and Cutscene.
            HelperMethods.UpdateAnimation(ref eyeDelay, 3, ref eyeFram, 19);
            HelperMethods.UpdateAnimation(ref electricityDelay, 4, ref electricityFrame, 19);

            // Distortion alphas change only in Game or Cutscene state, so an effect freezes
            // mid-fade in any other state.
            if (game.CurrentChapter.state == Chapter.GameState.Game || game.CurrentChapter.state == Chapter.GameState.Cutscene)
            {
                // Example: after DistortRoom, distortAlpha climbs 0.1 per update and reaches 1 in
                // about ten updates while zoom reaches about 0.2; then 25 held updates add 0.04
                // each until zoom reaches 1.
                if (distortTimer > 0)
                {
                    if (distortAlpha < 1)
                    {
                        distortAlpha += .1f;
                        distortZoomAlpha += .02f;
                    }
                    else
                    {
                        distortTimer--;

                        if (distortZoomAlpha < 1)
                        {
                            distortZoomAlpha += .04f;
                        }
                    }
                }
                else
                {
                    // Fade-out runs at different rates: the main overlay loses 0.1 per update,
                    // while zoom loses 0.035, taking about 29 updates from 1.
                    if (distortAlpha > 0)
                    {
                        distortAlpha -= .1f;
                    }

                    if (distortZoomAlpha > 0)
                    {
                        distortZoomAlpha -= .035f;
                    }

                    // The frame is reset while idle, so the next pulse starts from frame 0.
                    distortFrame = 0;
                }

                // The same pattern applies to the teleport overlay: fade in by 0.1, hold for
                // teleportDistortTimer updates, then fade out by 0.1.
                if(teleportDistortTimer > 0)
                {
                    if(teleportDistortAlpha < 1)
                    {
                        teleportDistortAlpha += .1f;
                    }
                    else
                    {
                        teleportDistortTimer--;
                        if (teleportDistortAlpha < 1)
                        {
                            teleportDistortAlpha += .04f;
                        }
                    }
                }
                else
                {
                    if(teleportDistortAlpha > 0)
                    {
                        teleportDistortAlpha -= .1f;
                    }
                }
            }
            
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The lab portal sits at x 50 on the first platform.
            toFrankensteinsLab = new Portal(50, platforms[0], this.mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs this exit with FrankensteinsLab.toAxis as its destination.
            portals.Add(toFrankensteinsLab, FrankensteinsLab.toAxis);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (!JPCutsceneVersion)
            {
                // In Deferred mode later draws land on top, so the tubes come first, the machine
                // covers them, and its eyes and electricity go over the machine.
                s.Draw(tube3, new Vector2(1285, mapRec.Y), Color.White);
                s.Draw(tube2, new Vector2(2189, mapRec.Y), Color.White);
                s.Draw(tube1, new Vector2(944, mapRec.Y), Color.White);
                s.Draw(machine, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(eyes["Machine" + eyeFram], new Vector2(1547, mapRec.Y + 510), Color.White);
                s.Draw(electricity["electricity" + electricityFrame], new Vector2(1132, mapRec.Y + 137), Color.White);
                
                // The distortion overlays are drawn last so they tint everything beneath them; at
                // alpha 0 they are invisible but still drawn.
                s.Draw(teleportDistort, new Vector2(0, mapRec.Y), Color.White * teleportDistortAlpha);
                s.Draw(backgroundDistort, new Vector2(0, mapRec.Y), Color.White * distortAlpha);
                s.Draw(backgroundDistortZoom, new Vector2(0, mapRec.Y), Color.White * distortZoomAlpha);
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Foreground objects get their own batch with the plain camera transform, before the
            // 1.08 foreground layer.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.End();

            // Foreground scenery uses factor 1.08, unlike the 1f and lower factors used for the
            // back layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.08f, this, game));

            if (!JPCutsceneVersion)
            {
                s.Draw(foreground, new Vector2(1949, mapRec.Y), Color.White);
                // The foreground teleport effect uses foregroundDistortZoom, the same texture as
                // the zoom layer, at a separate alpha.
                s.Draw(foregroundDistortZoom, new Vector2(0, mapRec.Y), Color.White * teleportDistortAlpha);
                s.Draw(foregroundDistort, new Vector2(0, mapRec.Y), Color.White * distortAlpha);
                s.Draw(foregroundDistortZoom, new Vector2(0, mapRec.Y), Color.White * distortZoomAlpha);
            }
            else
            {
                // The machine's foreground frames show only while it is switched off but not yet
                // gone, for disappearFrame values 0 through 10.
                if(!game.ChapterThree.ChapterBooleans["machineGone"] && game.ChapterThree.ChapterBooleans["machineOff"] && disappearFrame >= 0 && disappearFrame < 11)
                {
                    s.Draw(disappearFore["MachineForeground" + disappearFrame], new Vector2(0, mapRec.Y), Color.White);
                }
            }

            s.End();
        }

        /// <summary>
        /// Called once per update during the cutscene; it returns true once the teleport-in
        /// animation ends, after stopping the machine hum and setting machineOff.
        /// </summary>
        public bool PlayJPTeleportIn()
        {
            // Light shakes run on frames -1 to 5, and a heavy shake runs on every call while the
            // frame is 9, the frame at which the background swaps to the powered-down scene.
            if(jpInFrame < 6)
            {
                game.Camera.ShakeCamera(2, 2);
            }
            else if (jpInFrame == 9)
            {
                game.Camera.ShakeCamera(25, 15f);
            }

            // Setting machineOff switches DrawBackgroundAndParallax from the opening scene to the
            // machine-off scene.
            if(HelperMethods.UpdateAnimation(ref frameTimer, 5, ref jpInFrame, 13))
            {
                Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_stop");
                game.ChapterThree.ChapterBooleans["machineOff"] = true;
                return true;
            }

            return false;
        }

        public bool PlayJPTeleportOut()
        {
            // At frame 4, JP's MapName becomes "None", on the same frame that
            // DrawBackgroundAndParallax stops drawing the NPC while the out overlay continues.
            if(jpOutFrame == 4)
            {
                game.ChapterThree.NPCs["JP"].MapName = "None";
                game.Camera.ShakeCamera(15, 10);
            }

            if(HelperMethods.UpdateAnimation(ref frameTimer, 5, ref jpOutFrame, 12))
            {
                // The counter is reset so the jpOut overlay, which is drawn only for frames of 0
                // or more, disappears.
                jpOutFrame = -1;
                return true;
            }

            return false;
        }

        public bool PlayMachineDisappear()
        {
            // The delay depends on the frame: 5 below frame 11, 20 at frame 11, and 8 above it;
            // for example, frame 3 uses 5 and frame 12 uses 8.
            int delay = disappearFrame == 11 ? 20 : disappearFrame < 11 ? 5 : 8;

            // When UpdateAnimation returns true, machineGone is set, which moves both draw methods
            // to their final machine-less scenes.
            if(HelperMethods.UpdateAnimation(ref frameTimer, delay, ref disappearFrame, 19))
            {
                game.ChapterThree.ChapterBooleans["machineGone"] = true;
                return true;
            }

            return false;
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            if (!JPCutsceneVersion)
            {
                // Each parallax factor needs its own Begin/End pair, because a SpriteBatch's
                // transform is fixed for the whole batch.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
                s.Draw(farBack, new Vector2(0, mapRec.Y), Color.White);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.35f, this, game));
                s.Draw(parallax3, new Vector2(0, mapRec.Y), Color.White);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
                s.Draw(farback2, new Vector2(0, mapRec.Y), Color.White);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.7f, this, game));
                s.Draw(parallax2, new Vector2(150, mapRec.Y), Color.White);
                s.Draw(parallax2_2, new Vector2(-300, mapRec.Y), Color.White);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.9f, this, game));
                s.Draw(parallax1_1, new Vector2(852, mapRec.Y), Color.White);
                s.Draw(parallax1_2, new Vector2(1680, mapRec.Y), Color.White);
                s.End();

                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.95f, this, game));
                s.Draw(tube4, new Vector2(1100, mapRec.Y), Color.White);
                s.End();
            }
            else
            {
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

                // Picks one of three cutscene scenes by flag: machineGone is checked first, then
                // machineOff, otherwise the opening scene.
                if (game.ChapterThree.ChapterBooleans["machineGone"])
                {
                    s.Draw(cutsceneBack3, new Vector2(0, mapRec.Y), Color.White);
                    
                    // JP is drawn until his out animation reaches frame 4, the frame at which
                    // PlayJPTeleportOut clears his MapName.
                    if(jpOutFrame < 4 && game.ChapterThree.NPCs["JP"].MapName != "None")
                    {
                        game.ChapterThree.NPCs["JP"].Draw(s);
                    }

                    player.Draw(s);
                    
                    if(jpOutFrame >= 0)
                    {
                        s.Draw(jpOut["JPOut" + jpOutFrame], new Vector2(0, mapRec.Y), Color.White);
                    }
                }
                else if(game.ChapterThree.ChapterBooleans["machineOff"])
                {
                    // The background switches to the empty scene at disappearFrame 9, behind the
                    // still-running disappear overlay.
                    if (disappearFrame < 9)
                    {
                        s.Draw(cutsceneBack2, new Vector2(0, mapRec.Y), Color.White);
                        s.Draw(monicaUp, new Vector2(597, mapRec.Y + 796), Color.White); 
                    }
                    else
                    {
                        s.Draw(cutsceneBack3, new Vector2(0, mapRec.Y), Color.White);
                    }

                    game.ChapterThree.NPCs["JP"].Draw(s);
                    player.Draw(s);

                    // Background disappear frames are drawn from frame 1 upward, over JP and the
                    // player.
                    if(disappearFrame >= 1)
                    {
                        s.Draw(disappearBack["MachineBackground" + disappearFrame], new Vector2(0, mapRec.Y), Color.White);
                    }
                    
                }
                else
                {
                    // Before jpInFrame 9 the original scene shows Robatto, Monica down and the
                    // running machine; from frame 9 the powered-down scene and JP appear, in step
                    // with the heavy shake in PlayJPTeleportIn.
                    if (jpInFrame < 9)
                    {
                        s.Draw(cutsceneBack, new Vector2(0, mapRec.Y), Color.White);
                        s.Draw(robatto, new Vector2(1423, mapRec.Y + 861), Color.White);
                        s.Draw(monicaDown, new Vector2(597, mapRec.Y + 796), Color.White);
                        s.Draw(eyes["Machine" + eyeFram], new Vector2(1547, mapRec.Y + 510), Color.White);
                        s.Draw(electricity["electricity" + electricityFrame], new Vector2(1132, mapRec.Y + 137), Color.White);
                    }
                    else
                    {
                        s.Draw(cutsceneBack2, new Vector2(0, mapRec.Y), Color.White);
                        s.Draw(monicaUp, new Vector2(597, mapRec.Y + 796), Color.White);
                        game.ChapterThree.NPCs["JP"].Draw(s);
                    }

                    player.Draw(s);

                    // The teleport-in overlay is drawn last, so it covers the player and the
                    // scene.
                    if (jpInFrame >= 0)
                    {
                        s.Draw(jpIn["JPIn" + jpInFrame], new Vector2(0, mapRec.Y), Color.White);
                    }
                }

                s.End();
            }
        }

    }
}
