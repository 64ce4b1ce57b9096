/*
 * Builds and runs one lab map, from its layout and portals through its story-dependent fights and
 * its layered drawing. The constructor fixes the map size, platforms, portals, a locked key pickup
 * and a hidden breakable hitbox over the machine, and LoadContent loads art and, by chapter and
 * story flags, installs one or two bosses. Each Update reads the chapter booleans defeatedKarin,
 * startedWatson and watsonSciencePortalOpened to lock portals, widen the ground and run the wave
 * fight. Breaking the hitbox sets roomLocked, which spawns 25 enemies, and clearing them opens the
 * portal onward. The time-travel methods return true when finished, so a caller can step them once
 * per frame and draw them with DrawTimeTravel and DrawClock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    /// <summary>
    /// The two portals are static, so Update reaches them through the class name rather than
    /// through an instance.
    /// </summary>
    class AxisOfScience : MapClass
    {

        #region Variables
        /// <summary>
        /// Usable only while no boss fight is running and the room is not locked by the wave fight.
        /// </summary>
        public static Portal toBreakRoom;
        /// <summary>
        /// Starts unusable in SetPortals; Update makes it usable once watsonSciencePortalOpened is
        /// set, and no shown code locks it again.
        /// </summary>
        public static Portal toMonicasRoom;

        /// <summary>
        /// Opacity of the destroyed-machine overlay: random 0.05 to 0.59 while the room is locked,
        /// otherwise ramping from 0.05 up past 0.2 and wrapping back.
        /// </summary>
        float destroyedMachineAlpha;

        /// <summary>
        /// While locked it follows the wave's progress, e.g. 10 spawned gives 0.05 + 10/25 = 0.45;
        /// otherwise it is 0 before the portal opens and 1 after.
        /// </summary>
        float portalAlpha;
        /// <summary>
        /// Counts down to advance portalFrame; it restarts at 4, so the first frame lasts one call
        /// longer than the rest.
        /// </summary>
        int portalFrameDelay = 5;
        int portalFrame = 0;

        /// <summary>
        /// Total enemies spawned in the wave, never reset in this class; reaching 25 with none left
        /// alive ends the wave.
        /// </summary>
        int enemiesSpawned;

        Dictionary<string, Texture2D> portal;
        /// <summary>
        /// Hidden hitbox over the machine; its health reaching zero during the Watson phase starts
        /// the wave.
        /// </summary>
        BreakableObject machineVitalRec;

        /// <summary>
        /// True from the moment the machine breaks until the 25th enemy is cleared; drives
        /// spawning, the destroyed door and the break-room lock.
        /// </summary>
        bool roomLocked;

        Texture2D foreground;
        Texture2D farBack;
        Texture2D farback2;
        Texture2D machine;
        Texture2D parallax1_1;
        Texture2D parallax2;
        Texture2D parallax3;

        Texture2D tube1;
        Texture2D tube2;
        Texture2D tube3;
        Texture2D tube4;

        Texture2D parallax2_2;

        Texture2D door;
        Texture2D doorFront;

        Texture2D sky;

        Texture2D gearLarge;
        Texture2D gearSmall;

        //destroyed state
        Texture2D backgroundDestroyed;
        Texture2D destroyedMachine;
        Texture2D farback2Destroyed;
        Texture2D doorDestroyed;

        //time travel scene
        Texture2D clock;
        Texture2D minuteHand;
        Texture2D secondsHand;
        Texture2D timeTravelOrb;
        /// <summary>
        /// Index into the darylTimeTravel keys "timeTravel0" up to "timeTravel27";
        /// UpdateTimeTravelDaryl stops advancing it at 27.
        /// </summary>
        public int timeTravelDarylFrame = 0;
        public int timeTravelDarylFrameDelay = 5;
        /// <summary>
        /// Hand angles in degrees, advanced on every DrawClock call and never wrapped.
        /// </summary>
        float hourRot = 0;
        float minuteRot = 0;
        /// <summary>
        /// Climbs to 2 in UpdateTimeTravelAppear, twice full opacity, so the fade-out has to step
        /// back down through that whole range before it moves on to Daryl.
        /// </summary>
        float clockAlpha;
        float darylAlpha = 1.0f;
        float circleSize = 0.0f;
        float orbAlpha = 0.0f;

        /// <summary>
        /// Gear angles in degrees, wrapped to 0 on reaching 360.
        /// </summary>
        float gearRot1 = 0;
        float gearRot3 = 0;

        /// <summary>
        /// Delay and frame counters for HelperMethods.UpdateAnimation; the frame numbers become the
        /// suffixes of the "Machine" and "electricity" texture keys in Draw.
        /// </summary>
        int electricityDelay = 5;
        int eyeDelay = 5;
        int electricityFrame = 0;
        int eyeFram = 0;

        Dictionary<string, Texture2D> eyes;
        Dictionary<string, Texture2D> electricity;
        Dictionary<string, Texture2D> darylTimeTravel;

        //sound
        BreakRoomKeyCollectible breakRoomKey;
        /// <summary>
        /// Emitter placed at the machine, which plays and stops the axis hum.
        /// </summary>
        SoundEmitter axisSound;
        #endregion

        #region Constructor

        public AxisOfScience(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            //Data
            mapHeight = 1250;
            mapWidth = 2500;
            mapName = "Axis of Science";
            // Top edge is -1250 + 1080 = -170 and the height is 1100, so the map spans y -170 to
            // 930; most art and objects below are placed relative to mapRec.Y.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1100);
            zoomLevel = 0.87f;
            // Cap on enemies alive at once; Update raises it to 2, 3 or 4 during the wave fight.
            enemyAmount = 1;

            //Scroll Type
            yScroll = true;

            //Platforms
            AddPlatforms();

            //Bounds
            AddBounds();

            //NPCs
            AddNPCs();

            //Portals
            SetPortals();

            breakRoomKey = new BreakRoomKeyCollectible(639 + 141, mapRec.Y + 540 + 120);
            // Stays unpickable until UpdateMapAnimations sees defeatedKarin.
            breakRoomKey.AbleToPickUp = false;
            collectibles.Add("1", breakRoomKey);

            machineVitalRec = new BreakableObject(game, 1445 + 103, mapRec.Y + 338 + 78, Game1.whiteFilter, true, 1);
            // Hit area is a 400 by 440 box whose corner matches the object's position.
            machineVitalRec.VitalRec = new Rectangle(1445 + 103, mapRec.Y + 338 + 78, 400, 440);
            // Revealed only when Update sees startedWatson.
            machineVitalRec.IsHidden = true;
            interactiveObjects.Add("1", machineVitalRec);
        }

        #endregion

        #region Inherited

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            // Boss and enemy assets are skipped in the igf demo state, matching the guard around
            // the boss setup in LoadContent.
            if (game.demoState != Game1.DemoState.igf)
            {
                EnemyContentLoader.MrRobattoBoss(content, 0);
                EnemyContentLoader.ScienceGuard(content);
                EnemyContentLoader.DualBossHUD(content);
                EnemyContentLoader.HammeltEnemy(content);
            }
        }

        public override void CheckSongChangeOnEnter()
        {
            base.CheckSongChangeOnEnter();

        }

        public override void PlayBackgroundMusic()
        {
            // Called from Update on every frame, not just once when the map is entered.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
        }

        #endregion

        #region Spawning enemies

        /// <summary>
        /// Adds one wave enemy per call: flying enemies are respawned over a band of the map, then
        /// a hostile flying Corrupted H.A.M. M.E.L.T is created.
        /// </summary>
        public void SpawnWatsonEnemies()
        {
            RespawnFlyingEnemies(new Rectangle(200, mapRec.Y + 300, mapWidth - 200, 500));
            CorruptedHAMMELT en = new CorruptedHAMMELT(pos, "Corrupted H.A.M. M.E.L.T", game, ref player, this, 200, Enemy.EnemyLevel.ch4Tier2, CorruptedHAMMELT.RandomMoveType.fly, mapRec);
            // Places the enemy so its bottom sits 10 pixels above the top of the platform at
            // platformNum, at x monsterX.
            monsterY = platforms[platformNum].Rec.Y - en.Rec.Height - 10;
            en.Position = new Vector2(monsterX, monsterY);
            // Random.Next excludes its upper bound, so each enemy waits 60 to 299 before
            // appearing.
            en.TimeBeforeSpawn = Game1.randomNumberGen.Next(60, 300);
            en.Hostile = true;

            // Counts toward the 25-enemy total checked in Update.
            enemiesSpawned++;
            en.UpdateRectangles();
            AddEnemyToEnemyList(en);
        }
        #endregion

        #region Content
        public override void LoadContent()
        {
            base.LoadContent();
            sky = content.Load<Texture2D>(@"Maps\Science\Axis\sky");
            door = content.Load<Texture2D>(@"Maps\Science\Axis\door");
            foreground = content.Load<Texture2D>(@"Maps\Science\Axis\foreground");
            farBack = content.Load<Texture2D>(@"Maps\Science\Axis\farBack");
            farback2 = content.Load<Texture2D>(@"Maps\Science\Axis\farBack2");
            machine = content.Load<Texture2D>(@"Maps\Science\Axis\machine");
            parallax1_1 = content.Load<Texture2D>(@"Maps\Science\Axis\parallax1-1");
            parallax2 = content.Load<Texture2D>(@"Maps\Science\Axis\parallax2");
            parallax2_2 = content.Load<Texture2D>(@"Maps\Science\Axis\parallax2-2");
            parallax3 = content.Load<Texture2D>(@"Maps\Science\Axis\parallax3");
            tube1 = content.Load<Texture2D>(@"Maps\Science\Axis\tube1");
            tube2 = content.Load<Texture2D>(@"Maps\Science\Axis\tube2");
            tube3 = content.Load<Texture2D>(@"Maps\Science\Axis\tube3");
            tube4 = content.Load<Texture2D>(@"Maps\Science\Axis\tube4");
            backgroundDestroyed = content.Load<Texture2D>(@"Maps\Science\Axis\backgroundDestroyed");
            destroyedMachine = content.Load<Texture2D>(@"Maps\Science\Axis\destroyedMachine");
            farback2Destroyed = content.Load<Texture2D>(@"Maps\Science\Axis\farBack2Destroyed");
            doorDestroyed = content.Load<Texture2D>(@"Maps\Science\Axis\doorDestroyed");

            // Portal animation frames, keyed "Portal0" to "Portal19", come from another map's
            // folder.
            portal = ContentLoader.LoadContent(content, @"Maps\History\InsideGreatWall\PortalFrames");

            gearLarge = content.Load<Texture2D>(@"Maps\Science\CH3\IntermediateScience\gearLarge");
            gearSmall = content.Load<Texture2D>(@"Maps\Science\CH3\IntermediateScience\gearSmall");

            eyes = ContentLoader.LoadContent(content, @"Maps\Science\Axis\eyes");


            electricity = ContentLoader.LoadContent(content, @"Maps\Science\Axis\electricity");

            // Load the NPC data
            LoadNPC("Mr. Robatto", null, "", true);

            LoadNPC("Karin", null, "", true);

            Sound.LoadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" });

            // The clock, hands, orb and Daryl frames load only in chapter four, so DrawClock and
            // DrawTimeTravel rely on that chapter.
            if (game.chapterState == Game1.ChapterState.chapterFour)
            {
                //loads darlys time travel
                darylTimeTravel = ContentLoader.LoadContent(content, @"Maps\Science\Axis\Time Travel");
                clock = content.Load<Texture2D>(@"Maps\Science\Axis\clockFace");
                minuteHand = content.Load<Texture2D>(@"Maps\Science\Axis\hour");
                secondsHand = content.Load<Texture2D>(@"Maps\Science\Axis\minute");
                timeTravelOrb = content.Load<Texture2D>(@"Maps\Science\Axis\timeTravelOrb");
            }

            if (game.demoState != Game1.DemoState.igf)
            {
                //Set up the bosses
                if (!game.ChapterThree.ChapterBooleans["playedEnterAxisScene"] &&
                   game.chapterState == Game1.ChapterState.chapterThree)
                {
                    // Mr. Robatto
                    RobattoBoss enemy = new RobattoBoss(new Vector2(926, 469), "Mr. Robatto", game,
                        ref player, this, 0, RobattoBoss.FightState.science);

                    enemy.facingRight = false;
                    // Both bars start full before the boss is handed to the chapter.
                    enemy.SetHealthBarAtMax();
                    enemy.SetShieldAtMax();
                    enemy.staticNum = 1;
                    game.CurrentChapter.CurrentBoss = enemy;
                    game.CurrentChapter.BossFight = true;

                    // Karin
                    ScienceGuardian guard = new ScienceGuardian(new Vector2(695, (mapRec.Y + 175)), "Karin", game,
                        ref player, this);
                    guard.SetHealthBarAtMax();
                    guard.MakeSecondBoss();
                    guard.facingRight = false;

                    game.CurrentChapter.SecondBoss = guard;
                }

                // In chapter four Karin fights alone until defeatedKarin is set.
                if (game.chapterState == Game1.ChapterState.chapterFour && !game.ChapterFour.ChapterBooleans["defeatedKarin"])
                {
                    ScienceGuardian enemy = new ScienceGuardian(new Vector2(695, (mapRec.Y + 175)), "Karin", game, ref player, this);
                    enemy.SetHealthBarAtMax();
                    enemy.facingRight = false;
                    game.CurrentChapter.BossFight = true;
                    game.CurrentChapter.CurrentBoss = enemy;
                }
            }

            //Set the up the sound emitters
            SetSoundEmittersOnEnter();
        }

        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Clearing after the base call leaves axisSound as the only emitter set up here.
            soundEmitters.Clear();

            SetUpSoundEmitter(ref axisSound, 1547, mapRec.Y + 510);
            // The machine hum plays only while Karin is undefeated; StopAxis plays the matching
            // stop event.
            if (!game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_play");
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // Unload our NPC data
            UnloadNPC("Mr. Robatto", null, "", true);

            UnloadNPC("Karin", null, "", true);

            Sound.UnloadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" });
        }
        #endregion

        #region Update
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            //Door open closed
            if (game.CurrentChapter.BossFight)
            {
                AxisOfScience.toBreakRoom.IsUseable = false;
            }
            else
            {
                AxisOfScience.toBreakRoom.IsUseable = true;
            }

            //widen the ground once the boss is defeated
            if (game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                // The first platform becomes 1000 wide after Karin falls and 2500 once Watson
                // starts; the width checks keep it from being rewritten every frame.
                if (this.platforms[0].RecWidth != 1000 && !game.ChapterFour.ChapterBooleans["startedWatson"])
                {
                    this.platforms[0].RecWidth = 1000;

                }
                if (game.ChapterFour.ChapterBooleans["startedWatson"] && this.platforms[0].RecWidth != 2500)
                {
                    this.platforms[0].RecWidth = 2500;
                }
            }


            #region Watson Fight
            if (game.ChapterFour.ChapterBooleans["startedWatson"])
            {
                machineVitalRec.IsHidden = false;
                // Locked means the machine is broken and the wave is running.
                if (roomLocked)
                {
                    toBreakRoom.IsUseable = false;
                    // Spawns at most one enemy per frame, only while the live count is under
                    // enemyAmount.
                    if (enemiesSpawned < 25 && enemiesInMap.Count < enemyAmount)
                    {
                        SpawnWatsonEnemies();
                    }
                    else if (enemiesSpawned >= 25 && enemiesInMap.Count == 0)
                    {
                        // The wave ends only when all 25 have spawned and none are left alive;
                        // unlocking here stops any further spawning.
                        game.ChapterFour.ChapterBooleans["watsonSciencePortalOpened"] = true;
                        Sound.PlayGlobalSoundEvent("watson_science_portal_activate");
                        roomLocked = false;
                        game.Camera.ShakeCamera(60, 8.0f, false);
                    }

                    // Tiers by total spawned: up to 5 allows 2 alive, 6 to 15 allows 3, 16 or more
                    // allows 4; the value is set after spawning, so it takes effect on the next
                    // frame.
                    if (enemiesSpawned > 15)
                    {
                        enemyAmount = 4;
                    }
                    else if (enemiesSpawned > 5)
                    {
                        enemyAmount = 3;
                    }
                    else
                    {
                        enemyAmount = 2;
                    }

                    // Updates only when the truncated total milliseconds is even, so some frames
                    // keep the previous flicker values.
                    if ((int)Game1.gameTimeDataWithoutPause.TotalGameTime.TotalMilliseconds % 2 == 0)
                    {
                        destroyedMachineAlpha = Game1.randomNumberGen.Next(5, 60) / 100.0f;
                        // Portal opacity tracks progress: 25 spawned gives 0.05 + 1 = 1.05.
                        portalAlpha = 0.05f + enemiesSpawned / 25.0f;
                    }
                    
                }
                else
                {
                    toBreakRoom.IsUseable = true;
                    // A slow glow: from 0.05, about 31 frames of 0.005 pass 0.2 and it wraps back
                    // to 0.05.
                    destroyedMachineAlpha += 0.005f;
                    if (destroyedMachineAlpha > 0.2f)
                    {
                        destroyedMachineAlpha = 0.05f;
                    }
                    if (!game.ChapterFour.ChapterBooleans["watsonSciencePortalOpened"])
                    {
                        portalAlpha = 0;
                    }
                    else
                    {
                        portalAlpha = 1f;
                    }
                }

                // Runs once: only before the portal opens and while not already locked, so
                // breaking the machine again after the wave has no effect.
                if (!game.ChapterFour.ChapterBooleans["watsonSciencePortalOpened"] && machineVitalRec.Health <= 0 && !roomLocked)
                {
                    machineVitalRec.Finished = true;
                    roomLocked = true;
                    game.Camera.ShakeCamera(60, 8.0f, false);
                }
            }
            #endregion

            #region Portal
            if (game.ChapterFour.ChapterBooleans["watsonSciencePortalOpened"])
            {
                toMonicasRoom.IsUseable = true;
            }
            #endregion
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            //Lightning
            HelperMethods.UpdateAnimation(ref eyeDelay, 3, ref eyeFram, 19);
            HelperMethods.UpdateAnimation(ref electricityDelay, 4, ref electricityFrame, 19);
            //Gears
            gearRot1 += 0.25f;
            if (gearRot1 >= 360.0f)
            {
                gearRot1 = 0;
            }
            gearRot3 += 0.15f;
            if (gearRot3 >= 360.0f)
            {
                gearRot3 = 0;
            }

            // Unlocks the break-room key once Karin is beaten.
            if (game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                breakRoomKey.AbleToPickUp = true;
            }
            //Portal
            if (game.ChapterFour.ChapterBooleans["startedWatson"])
            {
                // Counting from 4 below zero takes 5 calls, so each portal frame shows for 5 calls
                // and the 20 frames loop.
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
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Both portals stand on the first platform, at x 50 and 2160.
            toBreakRoom = new Portal(50, platforms[0], mapName);
            toMonicasRoom = new Portal(2160, platforms[0], mapName, Portal.DoorType.Tear);
            toMonicasRoom.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Pairs each portal with its arrival portal in the other map.
            portals.Add(toBreakRoom, ScienceBreakRoom.toAxisOfScience);
            portals.Add(toMonicasRoom, MonicasRoom.toAxis);
        }

        #region darylTimeTravel
        /// <summary>
        /// Advances Daryl one frame every 5 calls and returns true once frame 27 is reached. From
        /// frame 18 on, the orb is fully shown and grows 0.16 per call. From the initial values,
        /// frame 18 arrives on call 90 and frame 27 on call 135, so the orb grows on 46 calls to
        /// 7.36, and call 136 returns true.
        /// </summary>
        public bool UpdateTimeTravelDaryl()
        {
            if (timeTravelDarylFrame < 27)
            {
                timeTravelDarylFrameDelay--;
                if (timeTravelDarylFrameDelay <= 0)
                {
                    timeTravelDarylFrameDelay = 5;
                    timeTravelDarylFrame++;
                }
            }
            else
            {
                return true;
            }
            if (timeTravelDarylFrame > 17)
            {
                orbAlpha = 1.0f;
                circleSize += 0.16f;
            }
            return false;
        }
        /// <summary>
        /// Fades the clock in by 0.008 per call, so reaching 2 takes about 250 calls, then it
        /// reports true.
        /// </summary>
        public bool UpdateTimeTravelAppear()
        {
            if (clockAlpha < 2f)
            {
                clockAlpha += 0.008f;
            }
            else
            {
                return true;
            }
            return false;
        }
        public void StopAxis()
        {
            Sound.PlaySoundEvent(axisSound.soundObject, "object_axis_stop");
        }
        /// <summary>
        /// Fades one layer per call in strict order, clock then Daryl then orb, returning true only
        /// when all three are at or below zero. From 2, 1 and 1 that is about 250, 125 and 40
        /// calls.
        /// </summary>
        public bool UpdateTimeTravelDisappear()
        {
            if (clockAlpha > 0f)
            {
                clockAlpha -= 0.008f;
            }
            else if (darylAlpha > 0f)
            {
                darylAlpha -= 0.008f;
            }
            else if (orbAlpha > 0.0f)
            {
                orbAlpha -= 0.025f;
            }
            else
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region Draw

        /// <summary>
        /// The intact tubes, machine, eyes and electricity are drawn only before Karin's defeat;
        /// afterwards the destroyed layers in DrawBackgroundAndParallax take their place.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (!game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                s.Draw(tube3, new Vector2(1348, mapRec.Y),
                        Color.White);
                s.Draw(tube2, new Vector2(mapWidth - 311, mapRec.Y),
                        Color.White);
                s.Draw(tube1, new Vector2(944, mapRec.Y),
                    Color.White);
                s.Draw(machine, new Vector2(0, mapRec.Y),
                    Color.White);

                s.Draw(eyes["Machine" + eyeFram], new Vector2(1555, mapRec.Y + 518), Color.White);
                s.Draw(electricity["electricity" + electricityFrame], new Vector2(1197, mapRec.Y + 178), Color.White);
            }
        }

        public void DrawTimeTravel(SpriteBatch s, Camera camera)
        {
            // Daryl's sprite is drawn from the player's top-left corner, shifted 10 left and 3
            // down.
            s.Draw(darylTimeTravel["timeTravel" + timeTravelDarylFrame], player.Rec.Location.ToVector2() + new Vector2(-10,3), Color.White * darylAlpha);
            // The orb is centred on the player with its origin at the texture centre, so scaling
            // by circleSize grows it evenly outward.
            s.Draw(timeTravelOrb, new Vector2(player.Rec.Center.X, player.Rec.Center.Y), null, Color.White * orbAlpha, 0f,
                         timeTravelOrb.Bounds.Size.ToVector2() / 2, circleSize, SpriteEffects.None, 0);
        }
        public void DrawClock(SpriteBatch s, Camera camera)
        {
            // Rotation advances inside drawing, so the hands turn 2 and 24 degrees per draw call,
            // tied to how often the caller draws.
            hourRot += 2f;
            minuteRot += (12f * 2);

            // Placed at 640, 360 in whatever transform the caller's batch was begun with.
            s.Draw(clock, new Vector2(640, 360), null, Color.White * clockAlpha, 0f,
                   clock.Bounds.Size.ToVector2() / 2, 1f, SpriteEffects.None, 0);
            s.Draw(minuteHand, new Vector2(640, 360), null, Color.White * clockAlpha, hourRot * HelperMethods.degreeToRadian, clock.Bounds.Size.ToVector2() / 2, 1f, SpriteEffects.None, 0);
            s.Draw(secondsHand, new Vector2(640, 360), null, Color.White * clockAlpha, minuteRot * HelperMethods.degreeToRadian, clock.Bounds.Size.ToVector2() / 2, 1f, SpriteEffects.None, 0);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            //Destructible object
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Only interactive objects flagged as foreground are drawn here, in world space
            // through camera.Transform.
            foreach (KeyValuePair<string, InteractiveObject> interactiveObject in interactiveObjects)
                if (interactiveObject.Value.Foreground)
                    interactiveObject.Value.Draw(s);
            s.End();

            //Parallax stuff, depth must match MapClass change
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(1.08f, this, game));
            // The foreground overlay belongs to the intact lab and disappears after Karin's
            // defeat.
            if (!game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                s.Draw(foreground, new Vector2(1989, mapRec.Y),
                    Color.White);
            }
            s.End();

        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            //Background stuff
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(1f, this, game));
            // The sky is stretched to cover the whole map rectangle.
            s.Draw(sky, mapRec,
                Color.White);
            s.End();
            //Gears depth .62
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(0.62f, this, game));
            // Each position adds half the texture size because the origin is the texture centre,
            // so the listed numbers are top-left corners; the middle gear uses 360 minus the angle
            // to turn the other way.
            s.Draw(gearLarge, new Vector2(-518+gearLarge.Width/2, mapRec.Y-753 + gearLarge.Height / 2), null,
                Color.White, gearRot1 * HelperMethods.degreeToRadian, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1f, SpriteEffects.None, 0);
            s.Draw(gearLarge, new Vector2(144 + gearLarge.Width / 2, mapRec.Y + 484 + gearLarge.Height / 2), null,
                Color.White, (360 - gearRot1) * HelperMethods.degreeToRadian, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1f, SpriteEffects.None, 0);
            s.Draw(gearLarge, new Vector2(1867 + gearLarge.Width / 2, mapRec.Y + 272 + gearLarge.Height / 2), null,
                Color.White, gearRot3 * HelperMethods.degreeToRadian, new Vector2(gearLarge.Width / 2, gearLarge.Height / 2), 1f, SpriteEffects.None, 0);
            s.End();
            //Tubes depth .55
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(0.55f, this, game));
            s.Draw(parallax3, new Vector2(160, mapRec.Y),
                Color.White);
            s.End();
            //Mid stuff, depth needs to match MapClass change
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(1f, this, game));
            s.Draw(farBack, new Vector2(0, mapRec.Y),
                Color.White);
            s.Draw(door, new Vector2(29, mapRec.Y),
                Color.White);
            s.Draw(farback2, new Vector2(0, mapRec.Y),
                Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(0.7f, this, game));
            s.Draw(parallax2, new Vector2(150, mapRec.Y),
                Color.White);
            s.Draw(parallax2_2, new Vector2(-300, mapRec.Y),
                Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(0.9f, this, game));
            s.Draw(parallax1_1, new Vector2(1136, mapRec.Y),
                Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(0.95f, this, game));
            s.Draw(tube4, new Vector2(1704, mapRec.Y),
                Color.White);
            s.End();
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
        camera.GetTransform(1f, this, game));
            // After Karin's defeat the destroyed background and back layer are drawn over the
            // intact ones drawn earlier in this method.
            if (game.ChapterFour.ChapterBooleans["defeatedKarin"])
            {
                s.Draw(backgroundDestroyed, new Vector2(0, mapRec.Y),
                    Color.White);
                //draws destroyed door while the room is locked
                if (roomLocked)
                {
                    // The wrecked door shows only while roomLocked holds during the wave.
                    s.Draw(doorDestroyed, new Vector2(0, mapRec.Y),
                    Color.White);
                }
                s.Draw(farback2Destroyed, new Vector2(0, mapRec.Y),
                    Color.White);

                if (game.ChapterFour.ChapterBooleans["startedWatson"])
                {
                    // The flickering machine wreck and the portal appear only in the Watson phase;
                    // the portal frame is stretched into a 546 by 518 box and faded by
                    // portalAlpha.
                    s.Draw(destroyedMachine, new Vector2(0, mapRec.Y),
                        Color.White * this.destroyedMachineAlpha);
                    s.Draw(portal["Portal" + portalFrame], new Rectangle(1974, mapRec.Y + 412, 546, 518), Color.White * portalAlpha);
                }
            }
            s.End();

        }

        #endregion
    }
}
