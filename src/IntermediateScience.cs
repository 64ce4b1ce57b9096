/*
 * Runs one hallway level: the constructor lays out the map and its objects, LoadContent pulls in
 * textures, NPCs and sound banks, and Update and UpdateMapAnimations read the ChapterThree story
 * flags every frame to unlock portals, start or stop screams and advance timers. Those timers and
 * flags then drive the three draw passes, which pick glows, gears, screen frames and door lights.
 * Flarby's scream state is shared by Update, the draw pass that animates it, UnloadContent and
 * ResetMapAssetsOnEnter, and is always reset before the map is re-entered. After the I-73 shutdown
 * flag is set, a random flicker decides whether the lit layers are drawn at all.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class IntermediateScience : MapClass
    {
        #region Private
        Texture2D outhouse, advancedLight, altLight1, altLight2, axisLight, bioLight, blinkLight,
            bridgeForeground, foreground, foregroundGlow, fringeLight, gearLarge, gearSmall,
            glow1, glow2, glow3, parallaxLeft, parallaxRight, shockedDoor,
            sky, staticLight;

        Texture2D ghostDoor;

        /// <summary>
        /// Breaking this object is what sets the lightningRodActivated flag in Update, which in
        /// turn starts the shocked-door flash in Draw.
        /// </summary>
        BreakableObject lightningRodObject;

        /// <summary>
        /// Created in SetPortals and passed by ref into the lost-hallway portal, so it must exist
        /// before that portal is built.
        /// </summary>
        DoorLock ghostLock;

        /// <summary>
        /// flarbyFrame alternates between 0 and 1 while Flarby screams; flarbyTimer counts draw
        /// calls down to the next frame change, starting at 5 and reset to 4 after each change.
        /// </summary>
        int flarbyFrame, flarbyTimer = 5;

        /// <summary>
        /// v1 and y1 are the outhouse bob's speed and offset. doorZapAlpha is the opacity of the
        /// shocked-door overlay: it starts at 1 when the rod breaks and then pulses low.
        /// </summary>
        float v1, doorZapAlpha, y1;

        /// <summary>
        /// up1 picks the outhouse's speed direction. doorZapGoingDown says whether the door overlay
        /// is fading out or back in.
        /// </summary>
        bool up1, doorZapGoingDown = true;

        SoundEmitter flarbySoundEmitter, smallScreen1, smallScreen2, smallScreen3, smallScreen4,
            smallScreen5, machine1, machine2, machine3, machine4, machine5, machine6, machine7, i73Sound;

        /// <summary>
        /// These guard the sound events, so that each play or stop event is sent once per state
        /// change and not on every frame.
        /// </summary>
        bool flarbyScreaming, i73Screaming;

        Vector2 flarbyPos;

        /// <summary>
        /// Gear angles are stored in degrees and converted to radians when drawn. Only gearRot1,
        /// gearRot3 and gearRot4 are advanced.
        /// </summary>
        float gearRot1, gearRot2, gearRot3, gearRot4, gearRot5;

        /// <summary>
        /// Frame counters that wrap at 130 and 60; Draw compares them against half their range to
        /// swap and blink door-panel lights.
        /// </summary>
        int lightBlinkTimer, altLightTimer;

        /// <summary>
        /// I-73 screen textures, keyed by state name plus screen number plus frame, for example
        /// "normal1" followed by i73Frame.
        /// </summary>
        Dictionary<string, Texture2D> i73;
        int i73Frame;

        /// <summary>
        /// Flicker state used only after I-73 is shut down: lightTime counts frames to the next
        /// toggle, and flickAmount counts toggles until it reaches maxFlick, which ends a burst
        /// with a longer dark pause.
        /// </summary>
        int lightTime, flickAmount, maxFlick;
        bool lightOn;

        Textbook deathDriveBook;

        /// <summary>
        /// Opacity of the demo hint text. It starts at 0 and is moved by textIncrement on every
        /// Draw.
        /// </summary>
        float textAlpha;

        int i73Delay = 5;

        float textIncrement = 0.001f; 

        /// <summary>
        /// Static, so other maps can link back through the read-only properties below. Every new
        /// IntermediateScience reassigns these in SetPortals.
        /// </summary>
        static Portal toInsideI73, toScience103;

        #endregion

        #region Private Properties
        #endregion

        #region Public
        /// <summary>
        /// Static so other maps' SetDestinationPortals can pair with them. Update flips IsUseable
        /// on four of them as story flags turn on.
        /// </summary>
        public static Portal toBiology101, toAdvancedComputerScience, toFringeScience, toPreAxisRoom, toBathroom, toLostHallway;
        #endregion

        #region Public Properties
        public static Portal ToInsideI73 { get { return toInsideI73; } }
        public static Portal ToScience103 { get { return toScience103; } }
        #endregion

        /// <summary>
        /// Sets the map size, then builds platforms, bounds, NPCs and portals before the
        /// interactive objects. Portals come after platforms because most of them are positioned on
        /// platforms[0].
        /// </summary>
        public IntermediateScience(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1280;
            mapWidth = 9176;
            mapName = "Intermediate Science";
            // mapRec is 1000 tall while mapHeight is 1280. With Y at 0, every "mapRec.Y + n"
            // position in this class is simply n as built here.
            mapRec = new Rectangle(0, 0, mapWidth, 1000);
            zoomLevel = 0.9f;

            enemyAmount = 0;

            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // The rod's hit area is a 60 by 340 VitalRec at the same origin, and it is tied to
            // Stun-tagged skills at Ok tier. Its key "1" must stay unique, because Dictionary.Add
            // throws on a duplicate key.
            lightningRodObject = new BreakableObject(game, 5405, 160, Game1.whiteFilter, true, 1, false, false);
            lightningRodObject.VitalRec = new Rectangle(5405, 160, 60, 340);
            lightningRodObject.SetSkillRequirements(5, Skill.SkillTag.Stun, Skill.SkillTier.Ok);
            interactiveObjects.Add("1", lightningRodObject);


            interactiveObjects.Add("2", new LivingLocker(game,
                new Rectangle(2890, mapRec.Y + 443, 620, 500)));

            flarbyPos = new Vector2(3863, mapRec.Y + 380 + 400);

            // Random.Next excludes its upper bound, so the first flicker burst lasts 2 to 7
            // toggles. Later bursts use 2 to 5.
            maxFlick = Game1.randomNumberGen.Next(2, 8);

            // Handed to the Death Drive enemy in SpawnDeathDrive. Pickup is switched off here.
            deathDriveBook = new Textbook(0, 0, 2, true);
            deathDriveBook.AbleToPickUp = false;

        }

        /// <summary>
        /// Loads both enemy types' content first, so a respawned Death Drive can be drawn. It
        /// respawns only if it was spawned before, no enemy is on the map yet, and its book has not
        /// been collected. Leaving mid-fight and coming back therefore restores the fight, and the
        /// empty-list check keeps it from being added twice.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.DeathDriveEnemy(content);
            EnemyContentLoader.MikeChipEnemy(content);


            if (game.ChapterThree.ChapterBooleans["deathDriveSpawned"] && enemiesInMap.Count == 0 && 
                !game.ChapterThree.ChapterBooleans["deathDriveBookCollected"])
            {
                SpawnDeathDrive();
            }
        }

        /// <summary>
        /// The three background layers are appended after the base load. The sound events and
        /// science zone bank are loaded before SetSoundEmittersOnEnter, which plays events from
        /// that bank.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/background"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/background2"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/background3"));

            outhouse = content.Load<Texture2D>("Maps/Outhouse");

            ghostDoor = content.Load<Texture2D>("GhostDoor");

            // Loads a whole folder into a name-keyed dictionary; Draw builds the keys at run time.
            i73 = ContentLoader.LoadContent(content, "Maps/Science/CH3/IntermediateScience/i73");

            advancedLight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/advancedLight"); 
            altLight1 = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/altLight1");
            altLight2 = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/altLight2");
            axisLight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/axisLight");
            bioLight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/bioLight");
            blinkLight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/blinkLight");
            bridgeForeground = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/bridgeForeground");
            foreground = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/foreground");
            foregroundGlow = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/foregroundGlow");
            fringeLight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/fringeLight");
            gearLarge = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/gearLarge");
            gearSmall = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/gearSmall");
            glow1 = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/glow1");
            glow2 = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/glow2");
            glow3 = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/glow3");
            parallaxLeft = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/parallaxLeft");
            parallaxRight = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/parallaxRight");
            shockedDoor = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/shockedDoor");
            sky = content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/sky"); 
            staticLight =  content.Load<Texture2D>("Maps/Science/CH3/IntermediateScience/staticLight");


            LoadNPC("Dr. Watson", null, "student_male", false);

            LoadNPC("Mustachioed Portal Repair Specialist", null, "student_male", false);

            // I-73 is loaded with an extra "Screaming" asset set, and its sound object is later
            // used by UpdateMapAnimations for the scream events.
            LoadNPC("I-73", new List<string> { "Screaming" }, "", true);

            LoadNPC("Einstein", null, "student_male", false);
            LoadNPC("Charles Babbage", null, "student_male", false);
            LoadNPC("Marie Curie", null, "student_male", false);
            LoadNPC("Pierre Curie", null, "student_male", false);
            LoadNPC("Nikola Tesla", null, "student_male", false);
            LoadNPC("Isaac Newton", null, "student_male", false);
            LoadNPC("Babe Ruth", null, "student_male", false);



            Sound.LoadSoundEvents(new string[] { "flarby_scream_play", "flarby_scream_stop" }, 2);
            Sound.LoadZoneBank("science.bnk");

            SetSoundEmittersOnEnter();
        }

        /// <summary>
        /// Rebuilds every emitter from scratch after clearing the list. Screens, consoles and the
        /// Flarby emitter exist only while I-73 is on and not yet shut down. Each screen and
        /// console is placed at its map position and starts a looping event at once.
        /// </summary>
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            soundEmitters.Clear();

            //I-73
            if (game.ChapterThree.ChapterBooleans["turnedI73On"] && !game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                //Flarby
                SetUpSoundEmitter(ref flarbySoundEmitter, 0, 0, false);

                //Small Screens
                SetUpSoundEmitter(ref smallScreen1, 1870, mapRec.Y + 620, false);
                SetUpSoundEmitter(ref smallScreen2, 2960, mapRec.Y + 562, false);
                SetUpSoundEmitter(ref smallScreen3, 3490, mapRec.Y + 425, false);
                SetUpSoundEmitter(ref smallScreen4, 5650, mapRec.Y + 500, false);
                SetUpSoundEmitter(ref smallScreen5, 8765, mapRec.Y + 517, false);

                Sound.PlaySoundEvent(smallScreen1.soundObject, "i73_screen_hum_small");
                Sound.PlaySoundEvent(smallScreen2.soundObject, "i73_screen_hum_small");
                Sound.PlaySoundEvent(smallScreen3.soundObject, "i73_screen_hum_small");
                Sound.PlaySoundEvent(smallScreen4.soundObject, "i73_screen_hum_small");
                Sound.PlaySoundEvent(smallScreen5.soundObject, "i73_screen_hum_small");

                //Machines
                SetUpSoundEmitter(ref machine1, 5900, mapRec.Y + 640, false);
                SetUpSoundEmitter(ref machine2, 4610, mapRec.Y + 760, false);
                SetUpSoundEmitter(ref machine3, 3170, mapRec.Y + 790, false);
                SetUpSoundEmitter(ref machine4, 2900, mapRec.Y + 640, false);
                SetUpSoundEmitter(ref machine5, 2400, mapRec.Y + 650, false);
                SetUpSoundEmitter(ref machine6, 2100, mapRec.Y + 650, false);
                SetUpSoundEmitter(ref machine7, 1920, mapRec.Y + 650, false);

                //I-73
                SetUpSoundEmitter(ref i73Sound, 4064, mapRec.Y + 482, false);

                Sound.PlaySoundEvent(machine1.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine2.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine3.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine4.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine5.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine6.soundObject, "i73_console_beep");
                Sound.PlaySoundEvent(machine7.soundObject, "i73_console_beep");

            }

            // Sends the stop event only if a scream is playing, so a shutdown that happens while
            // the map is loaded silences Flarby once.
            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                if (flarbyScreaming)
                {
                    flarbyScreaming = false;
                    Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_stop");
                }
            }

            // The main I-73 hum uses the same condition as the first block, so it only ever plays
            // on an emitter that block just created.
            if (game.ChapterThree.ChapterBooleans["turnedI73On"] && !game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                Sound.PlaySoundEvent(i73Sound.soundObject, "i73_screen_hum_main");
            }



        }

        /// <summary>
        /// Sets the spawn flag before adding the enemy, so LoadEnemyData can respawn it on later
        /// visits. The enemy goes into whatever map Game1.g reports as current, at x 1550, carrying
        /// deathDriveBook.
        /// </summary>
        public void SpawnDeathDrive()
        {
            Game1.g.ChapterThree.ChapterBooleans["deathDriveSpawned"] = true;

            Game1.g.CurrentChapter.CurrentMap.AddEnemyToEnemyList(new DeathDrive(
                new Vector2(1550, Game1.g.CurrentChapter.CurrentMap.mapRec.Y + 554), "Death Drive", Game1.g,
                ref player, Game1.g.CurrentChapter.CurrentMap, Enemy.EnemyLevel.basic, 5, deathDriveBook));
        }

        /// <summary>
        /// Only three NPCs are unloaded here. A live Flarby scream is stopped before its events are
        /// unloaded, and the flag is cleared either way so the next visit starts silent.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            if (i73Screaming)
            {
                Sound.PlaySoundEvent(game.ChapterThree.NPCs["I-73"].soundObject, "i73_scream_stop");
            }
            i73Screaming = false;

            UnloadNPC("Mustachioed Portal Repair Specialist", null, "student_male", false);
            UnloadNPC("Dr. Watson", null, "student_male", false);
            UnloadNPC("I-73", new List<string> { "Screaming" }, "", true);


            if (flarbyScreaming)
            {
            Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_stop");
            }
            flarbyScreaming = false;

            Sound.UnloadSoundEvents(new string[] { "flarby_scream_play", "flarby_scream_stop" }, 2);

            // The science bank stays loaded when leaving for any other neighbour and is freed only
            // on the way to Science 103.
            if (nextMapName == "Science 103")
            {
                Sound.UnloadZoneBank("science.bnk");
            }
        }

        /// <summary>
        /// Called every frame from Update. It uses "off" ambience before I-73 is turned on and
        /// again after it is shut down, and "on" ambience only in between, stopping the other track
        /// each time.
        /// </summary>
        public override void PlayAmbience()
        {
            if (game.ChapterThree.ChapterBooleans["shutI73Down"] || !game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                Sound.StopAmbience("ambience_intermediate_science_on");
                Sound.PlayAmbience("ambience_intermediate_science_off");
            }
            else
            {
                Sound.StopAmbience("ambience_intermediate_science_off");
                Sound.PlayAmbience("ambience_intermediate_science_on");
            }


        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");

        }


        /// <summary>
        /// Each frame it refreshes ambience and music, then turns story flags into map changes.
        /// Portal unlocks and the lightning-rod trigger only ever go from off to on here, so once a
        /// flag is set they stay.
        /// </summary>
        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

            // Four portals start unusable in SetPortals. Each unlocks the first frame its flag is
            // true and is never locked again here.
            if (!toBiology101.IsUseable && Game1.g.ChapterThree.ChapterBooleans["acceptedFirstI73Quest"])
            {
                toBiology101.IsUseable = true;
            }
            if (!toFringeScience.IsUseable && Game1.g.ChapterThree.ChapterBooleans["fringeScienceOpen"])
            {
                toFringeScience.IsUseable = true;
            }

            if (!toAdvancedComputerScience.IsUseable && game.ChapterThree.ChapterBooleans["playedI73AnswerScene"])
            {
                toAdvancedComputerScience.IsUseable = true;
            }

            if (!toPreAxisRoom.IsUseable && game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                toPreAxisRoom.IsUseable = true;
            }

            // The flag doubles as a once-only latch: the flash, the flag write and the global
            // sound happen on the single frame the rod's health first drops to 0 or below.
            if (lightningRodObject.Health <= 0 && !game.ChapterThree.ChapterBooleans["lightningRodActivated"])
            {
                doorZapAlpha = 1f;
                game.ChapterThree.ChapterBooleans["lightningRodActivated"] = true;
                Sound.PlayGlobalSoundEvent("object_activate_lightning_rod");
            }

            if (game.ChapterThree.ChapterBooleans["shutI73Down"] && flarbyScreaming)
            {
                flarbyScreaming = false;
                Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_stop");
            }


            // Before the Flarby scene, while the player carries Flarby, the scream follows the
            // player's centre. It plays within 2500 units of I-73's centre and stops beyond that,
            // and flarbyScreaming keeps each event to one call per crossing.
            if (player.StoryItems.ContainsKey("Flarby") && !Game1.g.ChapterThree.ChapterBooleans["playedFlarbyScene"] &&
                !game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                flarbySoundEmitter.UpdatePosition(player.VitalRec.Center.X, player.VitalRec.Center.Y);
                if (Vector2.Distance(game.ChapterThree.NPCs["I-73"].Rec.Center.ToVector2(), player.VitalRec.Center.ToVector2()) < 2500)
                {
                    if (!flarbyScreaming)
                    {
                        flarbyScreaming = true;
                        Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_play");
                    }
                }
                else
                {
                    if (flarbyScreaming)
                    {
                        Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_stop");
                        flarbyScreaming = false;
                    }
                }
            }

            // After the scene the scream is anchored at Flarby's drawn position. flarbyScreaming
            // then stays true, so this block runs once per visit until it is reset on entry or
            // stopped by the shutdown check above.
            if (game.ChapterThree.ChapterBooleans["playedFlarbyScene"] && !flarbyScreaming && !Game1.g.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                flarbySoundEmitter.UpdatePosition((int)flarbyPos.X, (int)flarbyPos.Y);

                flarbyScreaming = true;
                Sound.PlaySoundEvent(flarbySoundEmitter.soundObject, "flarby_scream_play");
            }
        }

        /// <summary>
        /// Clears the scream latch so the post-scene block in Update can start the scream again on
        /// re-entry, since UnloadContent stopped it on the way out.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            flarbyScreaming = false;

        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            #region Outhouse Up & Down
            // The bob accelerates v1 by 0.008 per frame up to 0.45 (about 57 frames) and then back
            // down to -0.45. Each full swing of v1 adds up to about zero, so y1 moves back and
            // forth within a bounded range.
            if (!up1)
            {
                v1 += 0.008f;
                y1 += v1;

                if (v1 >= 0.45)
                {
                    up1 = true;
                }
            }
            else
            {
                v1 -= 0.008f;
                y1 += v1;

                if (v1 <= -0.45)
                {
                    up1 = false;
                }
            }
            #endregion

            // The scream starts once after the answer is read and before its scene plays. It stops
            // once when i73StoppedScreaming is set. i73Screaming also picks the scream frames in
            // Draw.
            if (game.ChapterThree.ChapterBooleans["answerRead"] && !game.ChapterThree.ChapterBooleans["playedI73AnswerScene"] && !i73Screaming)
            {
                i73Screaming = true;
                Sound.PlaySoundEvent(game.ChapterThree.NPCs["I-73"].soundObject, "i73_scream_play");
            }
            if (game.ChapterThree.ChapterBooleans["i73StoppedScreaming"] && i73Screaming)
            {
                i73Screaming = false;
                Sound.PlaySoundEvent(game.ChapterThree.NPCs["I-73"].soundObject, "i73_scream_stop");
            }

            // Degrees per frame: gearRot1 turns fully in 360 / 0.25 = 1440 frames, gearRot3 in
            // 2400 and gearRot4 in 1800, then resets to 0.
            gearRot1 += 0.25f;
            if (gearRot1 >= 360)
            {
                gearRot1 = 0;
            }
            gearRot3 += 0.15f;
            if (gearRot3 >= 360)
            {
                gearRot3 = 0;
            }
            gearRot4 += 0.2f;
            if (gearRot4 >= 360)
            {
                gearRot4 = 0;
            }

            // altLightTimer runs 0 to 130 (131 frames) and lightBlinkTimer 0 to 60 (61 frames).
            // Draw splits each near its midpoint.
            altLightTimer++;
            if (altLightTimer > 130)
            {
                altLightTimer = 0;
            }
            lightBlinkTimer++;
            if (lightBlinkTimer > 60)
            {
                lightBlinkTimer = 0;
            }

            // The screens only animate once I-73 is on. Frame timing is handed to HelperMethods
            // with a delay of 5.
            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            HelperMethods.UpdateAnimation(ref i73Delay, 5, ref i73Frame, 3);

            // After the first flash at 1, alpha drops by 0.0075 per frame to 0.15 (about 114
            // frames), then by 0.0015 to 0 (about 100 frames). It then rises by 0.0015 to 0.12 (80
            // frames). Because 0.12 is under 0.15, every later fade uses the slow rate, giving a
            // steady faint pulse.
            if (game.ChapterThree.ChapterBooleans["lightningRodActivated"])
            {
                if (doorZapGoingDown)
                {
                    if (doorZapAlpha > 0.15)
                    {
                        doorZapAlpha -= 0.0075f;
                    }
                    else
                    {
                        doorZapAlpha -= 0.0015f;
                    }

                    if (doorZapAlpha <= 0)
                    {
                        doorZapGoingDown = false;
                    }
                }
                else
                {
                    doorZapAlpha += 0.0015f;

                    if (doorZapAlpha >= 0.12f)
                    {
                        doorZapGoingDown = true;
                    }
                }
            }

            // lightTime starts at 0, so the first shutdown frame toggles at once. Each toggle
            // lasts 4 to 6 frames. When flickAmount reaches maxFlick, the light is forced off for
            // 60 to 299 frames and a new burst of 2 to 5 toggles begins.
            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                lightTime--;
                if (lightTime <= 0)
                {
                    lightOn = !lightOn;
                    lightTime = Game1.randomNumberGen.Next(4, 7);
                    flickAmount++;
                    if (flickAmount == maxFlick)
                    {
                        lightOn = false;
                        flickAmount = 0;
                        maxFlick = Game1.randomNumberGen.Next(2, 6);
                        lightTime = Game1.randomNumberGen.Next(60, 300);
                        
                    }
                }

            }
        }


        /// <summary>
        /// Draws four passes at different camera transforms: sky at full camera scroll, glows and
        /// gears at parallax 0.62, side panels at 0.7, then the bobbing outhouse back at full
        /// scroll. Each pass opens and closes its own SpriteBatch.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(sky, new Vector2(0, 0), Color.White);
            s.End();


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.62f, this, game));

            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                // The lit layers appear while I-73 runs. After shutdown they appear only during
                // the flicker's on phase.
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"] || lightOn)
                {
                    s.Draw(glow1, new Vector2(0, mapRec.Y), Color.White);
                    s.Draw(glow2, new Vector2(4000, mapRec.Y), Color.White);
                    s.Draw(glow3, new Vector2(8000, mapRec.Y), Color.White);
                    // Multiplying degrees by 0.0174533 (pi / 180) gives radians. With the origin
                    // at the texture centre, each gear spins in place. Using 360 minus the angle
                    // turns the paired gear the other way.
                    s.Draw(gearSmall, new Vector2((1323 + gearSmall.Width / 2) - 1000, mapRec.Y + 463 + gearSmall.Height / 2), null, Color.White, gearRot1 * 0.0174533f, new Vector2(gearSmall.Width / 2, gearSmall.Height / 2), 1.0f, SpriteEffects.None, 0);
                    s.Draw(gearSmall, new Vector2((1877 + gearSmall.Width / 2) - 1000, (mapRec.Y - 571) + gearSmall.Height / 2), null, Color.White, (360 - gearRot1) * 0.0174533f, new Vector2(gearSmall.Width / 2, gearSmall.Height / 2), 1.0f, SpriteEffects.None, 0);
                    s.Draw(gearLarge, new Vector2((3820 + gearLarge.Width / 2) - 1000, mapRec.Y + 157 + gearLarge.Height / 2), null, Color.White, gearRot3 * 0.0174533f, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1.0f, SpriteEffects.None, 0);
                    s.Draw(gearLarge, new Vector2((5273 + gearLarge.Width / 2) - 1000, mapRec.Y + 459 + gearLarge.Height / 2), null, Color.White, gearRot4 * 0.0174533f, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1.0f, SpriteEffects.None, 0);
                    s.Draw(gearLarge, new Vector2((5935 + gearLarge.Width / 2) - 1000, (mapRec.Y - 778) + gearLarge.Height / 2), null, Color.White, (360 - gearRot4) * 0.0174533f, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1.0f, SpriteEffects.None, 0);
                }
            }
            s.End();


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.7f, this, game));

            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"] || lightOn)
                {
                    s.Draw(parallaxLeft, new Vector2(1833, mapRec.Y), Color.White);
                    s.Draw(parallaxRight, new Vector2(5475, mapRec.Y), Color.White);
                }
            }
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The destination rectangle places the texture centre, as set by the origin, at that
            // point, tilted by a fixed 0.52 radians. y1 adds the bob offset from
            // UpdateMapAnimations.
            s.Draw(outhouse, new Rectangle(2948, mapRec.Y + 277 + (int)y1, outhouse.Width, outhouse.Height), null, Color.White, 0.52f,
                new Vector2(outhouse.Width / 2, outhouse.Height / 2), SpriteEffects.None, 0f);
            s.End();
        }

        /// <summary>
        /// Foreground layers drawn over the level at full camera scroll. The glow overlay covers
        /// the whole mapRec and obeys the same running-or-flicker rule.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);


            s.Draw(foreground, new Vector2(2702, mapRec.Y + 714), Color.White);
            s.Draw(bridgeForeground, new Vector2(6773, mapRec.Y + 868), Color.White);

            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"] || lightOn)
                {
                    s.Draw(foregroundGlow, mapRec, Color.White);
                }
            }
            s.End();
        }

        /// <summary>
        /// Draws inside the SpriteBatch that base.Draw leaves open. It chooses overlays and door
        /// lights from story flags and portal state, and it also advances Flarby's frame and the
        /// hint text fade, so those run at draw rate.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (game.ChapterThree.ChapterBooleans["lightningRodActivated"])
            {
                // The shocked door is drawn with Color.White scaled by doorZapAlpha, so its
                // opacity follows the pulse from UpdateMapAnimations.
                s.Draw(shockedDoor, new Vector2(5290, mapRec.Y + 65), Color.White * doorZapAlpha);
            }
            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                if (game.ChapterThree.ChapterBooleans["turnedI73On"])
                {
                    if (!game.ChapterThree.ChapterBooleans["shutI73Down"] || lightOn)
                    {
                        s.Draw(staticLight, new Vector2(1913, mapRec.Y + 671), Color.White);
                        // With a 131-frame cycle, altLight1 shows for frames 0 to 64 and altLight2
                        // for 65 to 130, so exactly one of them is always drawn.
                        if (altLightTimer < 65)
                        {
                            s.Draw(altLight1, new Vector2(2045, mapRec.Y + 587), Color.White);
                        }
                        if (altLightTimer >= 65)
                        {
                            s.Draw(altLight2, new Vector2(2045, mapRec.Y + 586), Color.White);
                        }
                        // Shown for frames 31 to 60, or 30 of every 61 frames.
                        if (lightBlinkTimer > 30)
                        {
                            s.Draw(blinkLight, new Vector2(2116, mapRec.Y + 596), Color.White);
                        }
                    }
                }
                // Door lights follow portal state or story flags and do not depend on the I-73
                // flicker.
                if (toPreAxisRoom.IsUseable)
                {
                    s.Draw(axisLight, new Vector2(9013, mapRec.Y + 478), Color.White);
                }
                if (Game1.g.ChapterThree.ChapterBooleans["bioOpen"])
                {
                    s.Draw(bioLight, new Vector2(5396, mapRec.Y + 490), Color.White);
                }
                if (toAdvancedComputerScience.IsUseable)
                {
                    s.Draw(advancedLight, new Vector2(3734, mapRec.Y + 481), Color.White);
                }
                if (game.ChapterThree.ChapterBooleans["fringeScienceOpen"])
                {
                    s.Draw(fringeLight, new Vector2(5856, mapRec.Y + 177), Color.White);
                }

                // Both screens, at x 1838 and x 8620, share i73Frame. They swap between normal and
                // scream frames while running and show static frames after shutdown.
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"])
                {
                    if (!i73Screaming)
                    {
                    s.Draw(i73["normal1" + i73Frame], new Vector2(1838, mapRec.Y  + 272), Color.White);
                    s.Draw(i73["normal2" + i73Frame], new Vector2(8620, mapRec.Y + 352), Color.White);

                    }
                    else
                    {
                    s.Draw(i73["scream1" + i73Frame], new Vector2(1838, mapRec.Y  + 272), Color.White);
                    s.Draw(i73["scream2" + i73Frame], new Vector2(8620, mapRec.Y + 352), Color.White);

                    }
                }
                else
                {
                    s.Draw(i73["static1" + i73Frame], new Vector2(1838, mapRec.Y + 272), Color.White);
                    s.Draw(i73["static2" + i73Frame], new Vector2(8620, mapRec.Y + 352), Color.White);
                }
            }
            // The Flarby sheet is 122-pixel cells: cell 0 is idle, and cells 1 and 2 alternate
            // while screaming. For example, flarbyFrame 1 gives a source x of 122 * 2 = 244.
            if (game.ChapterThree.ChapterBooleans["playedFlarbyScene"])
            {
                if (flarbyScreaming)
                {
                    flarbyTimer--;

                    if (flarbyTimer <= 0)
                    {
                        flarbyFrame++;
                        flarbyTimer = 4;

                        if (flarbyFrame == 2)
                        {
                            flarbyFrame = 0;
                        }
                    }


                    s.Draw(Game1.storyItems["Flarby"], flarbyPos, new Rectangle(122 * (flarbyFrame + 1), 0, 122, 122), Color.White);
                }
                else
                {
                    s.Draw(Game1.storyItems["Flarby"], flarbyPos, new Rectangle(0, 0, 122, 122), Color.White);

                }

            }
            DrawGhostPortal(s, ghostDoor, toLostHallway);

            // Only in the igf demo state. The first call adds 0.001, then textAlpha is below 0.6,
            // so the step becomes 0.0035 and it rises from 0 in about 171 calls. From then on it
            // bounces between about 0.6 and 0.8.
            if (game.demoState == Game1.DemoState.igf)
            {
                textAlpha += textIncrement;

                if (textAlpha > 0.8f)
                {
                    textIncrement = -0.0035f;
                }
                if (textAlpha < 0.6f)
                {
                    textIncrement = 0.0035f;
                }

                s.DrawString(Game1.TWCondensedExtraBold_Large, Game1.gamePadConnected ? "Press Options/Select to open your Notebook." : "Press 'i' to open your Notebook.", new Vector2(500, 457), Color.White * textAlpha, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                s.DrawString(Game1.TWCondensedExtraBold_Large, Game1.gamePadConnected ? "Hold 'D-Pad Up' to view the Quick Map." : "Hold 'Space' to view the Quick Map.", new Vector2(500, 535), Color.White * textAlpha, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                s.DrawString(Game1.TWCondensedExtraBold_Large, "Use the outhouse to save your game.", new Vector2(2300, 265), Color.White * textAlpha, 0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// ghostLock is created and registered before toLostHallway takes it by ref. Most portals
        /// sit on platforms[0]; the bathroom door uses a fixed 530. Four portals are made unusable
        /// at the end, for Update to reopen.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            ghostLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);


            toInsideI73 = new Portal(4225, platforms[0], "Intermediate Science", Portal.DoorType.none);
            toScience103 = new Portal(30, platforms[0], "Intermediate Science", Portal.DoorType.Portal);
            toBiology101 = new Portal(5370, platforms[0], "Intermediate Science", Portal.DoorType.Portal);
            toFringeScience = new Portal(5865, platforms[0], "Intermediate Science", Portal.DoorType.Portal);
            toBathroom = new Portal(2898, 530, "Intermediate Science", Portal.DoorType.Door);
            toPreAxisRoom = new Portal(8975, platforms[0], "Intermediate Science", Portal.DoorType.Portal);
            toAdvancedComputerScience = new Portal(3710, platforms[0], "Intermediate Science", Portal.DoorType.Portal);
            toLostHallway = new Portal(7284, platforms[0], "Intermediate Science", ref ghostLock, Portal.DoorType.Door);

            //Y offsets below
            toFringeScience.PortalRecY = 459;
            toBathroom.PortalRecY = 165;

            toFringeScience.FButtonYOffset = -70;
            toFringeScience.PortalNameYOffset = -70;
            toScience103.FButtonYOffset = -30;
            toScience103.PortalNameYOffset = -30;
            toInsideI73.FButtonYOffset = 10;
            toInsideI73.PortalNameYOffset = 10;
            toBiology101.FButtonYOffset = -30;
            toBiology101.PortalNameYOffset = -30;
            toPreAxisRoom.FButtonYOffset = -30;
            toPreAxisRoom.PortalNameYOffset = -30;


            toBiology101.IsUseable = false;
            toFringeScience.IsUseable = false;
            toPreAxisRoom.IsUseable = false;
            toAdvancedComputerScience.IsUseable = false;


        }

        /// <summary>
        /// Pairs each outgoing portal with the matching static portal on the neighbouring map.
        /// Those maps' statics must already exist, and each key may appear only once, since
        /// Dictionary.Add throws on duplicates.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toInsideI73, ComputerScience101.toIntermediateScience);
            portals.Add(toScience103, Science103.toIntermediateScience);
            portals.Add(toBiology101, Biology101.toIntermediateScience);
            portals.Add(toFringeScience, FringeScience101.toIntermediateScience);
            portals.Add(toBathroom, Bathroom.ToLastMap);
            portals.Add(toAdvancedComputerScience, AdvancedComputerScience.toIntermediateScience);
            portals.Add(toPreAxisRoom, ScienceBreakRoom.toIntermediateScience);
            portals.Add(toLostHallway, GhostHallway.toIntermediateScience);

        }
    }
}
