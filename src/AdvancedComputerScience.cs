/*
 * Runs the computer lab through a fixed sequence driven by the shared chapter-three flags. Before
 * the boss is beaten, walking left of x 1300 spawns it once, locks the exit portal and switches to
 * the boss music. After the win, the camera eases out of its zoom, the I-73 screen slides down,
 * the chest appears and the wall switch becomes usable. Flipping the switch starts a cutscene, and
 * once "shutI73Down" is set the fan and vent sound stop, the locker appears and the exit reopens
 * after the chest is opened. DimMap, ResetI73 and KillI73 are public and advance one step per
 * call, so a caller must call them once per frame until they return true.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class AdvancedComputerScience : MapClass
    {
        /// <summary>
        /// Static and shared: Update locks it during the fight and reopens it only after shutdown
        /// with the chest opened, and the door sprite is drawn only while it is unusable.
        /// </summary>
        public static Portal toIntermediateScience;
        /// <summary>
        /// Target count of Mike Chips; RespawnGroundEnemies keeps spawning until the map's counter
        /// reaches it.
        /// </summary>
        int mikeNum;
        int deathDriveNum;
        /// <summary>
        /// Fan angle in degrees, advanced 12 per frame, so one full turn takes 30 frames.
        /// </summary>
        float fanRotation;
        /// <summary>
        /// Camera lock offset passed negated to SetCameraLockY; it runs between 150 during the
        /// fight and 0 after it, one unit per frame.
        /// </summary>
        float target = 150;

        WallSwitch power;
        TreasureChest chest;
        StudentLocker antivirusLocker;
        SoundEmitter fanLeft;
        /// <summary>
        /// Animation counters shared by the loop and death animations, so ResetI73 must run before
        /// switching between them.
        /// </summary>
        int i73Delay = 5;
        int i73Frame;
        /// <summary>
        /// Y of the I-73 screen in world space; it grows by 3 per frame until it reaches its
        /// resting height.
        /// </summary>
        int i73Position;
        /// <summary>
        /// Tint multiplier for the "on" art layers; DimMap pulses it so the "off" art beneath shows
        /// through.
        /// </summary>
        public float mapOnAlpha = 1f;

        Texture2D fan;
        Texture2D fanOn;
        Texture2D fanBoss;

        Texture2D farBackOn;
        Texture2D farBackBoss;
        Texture2D farBackOff;

        Texture2D blade;

        Texture2D wall;

        Texture2D doorOff;
        Texture2D doorOn;

        Texture2D backgroundOn;
        Texture2D backgroundBoss;
        Texture2D backgroundOff;
        Dictionary<string, Texture2D> i73;

        /// <summary>
        /// Direction of the DimMap pulse: true while fading down, false while fading back up.
        /// </summary>
        bool alphaGoingDown = true;
        bool i73Dying = false;
        /// <summary>
        /// Makes sure the vent stop event is sent only once after shutdown.
        /// </summary>
        bool ventSoundPlaying;
        bool playingi73EnterSound;

        /// <summary>
        /// True for the length of one dim pulse, so the dim sound plays once per pulse and not
        /// every frame.
        /// </summary>
        bool dimmingMap;

        public AdvancedComputerScience(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1250;
            mapWidth = 2048;

            mapName = "Advanced Computer Science";

            // With height 1250, mapRec.Y is -1250 + 1080 = -170, and every sprite and object below
            // is placed relative to it.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 900);
            enemyAmount = 0;
            yScroll = false;
            zoomLevel = 0.74f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            enemyNamesAndNumberInMap.Add("Mike Chip", 0);
            enemyNamesAndNumberInMap.Add("Death Drive", 0);

            // The switch stays disabled until the boss is beaten and the screen or camera has
            // settled.
            power = new WallSwitch(Game1.switchTexture, new Rectangle(849, 308, 333, 335), true);
            //Power
            power.canUse = false;
            switches.Add("1", power);

            // Chest sits at y -170 + 829 = 659 and stays hidden until the boss is defeated.
            chest = new TreasureChest(31, mapRec.Y + 829, player, 0f, new SuperFluidConductor(0, 0), this);
            chest.isHidden = true;
            treasureChests.Add("1", chest);

            // Locker top is at -170 + 828 - 240 = 418; it stays hidden until I-73 is shut down.
            antivirusLocker = new StudentLocker(player, game, new Rectangle(335, mapRec.Y + 828 - 240, 100, 200),
                new List<object>() { new SuperFluidConductor(0, 0), new Money(10)}, "I-73's Locker", Game1.studentLockerTex);
            antivirusLocker.isHidden = true;
            lockers.Add("1", antivirusLocker);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            fan = content.Load<Texture2D>("Maps\\Science\\CH3\\ProbabilitySimulationLab\\fan");
            fanOn = content.Load<Texture2D>("Maps\\Science\\CH3\\ProbabilitySimulationLab\\fanActivated");
            fanBoss = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/fanBoss");

            farBackOn = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/farbackOn");
            farBackBoss = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/farBackBoss");
            farBackOff = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/farBackOff");

            wall = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/wall");

            doorOff = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/doorOff");
            doorOn = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/doorOn");

            backgroundOn = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/backgroundOn");
            backgroundBoss = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/backgroundBoss");
            backgroundOff = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/backgroundOff");

            power.texture = content.Load<Texture2D>("Maps\\Science\\CH3\\ComputerScience104\\switch");

            i73 = ContentLoader.LoadContent(content, "Maps/Science/CH3/MiniBossMap/i73");

            Sound.LoadZoneBank("science.bnk");

            LoadNPC("I-73");
            LoadNPC("The Janitor");

            game.mapHazards["Saw Blade"] = content.Load<Texture2D>("Maps/Science/CH3/MiniBossMap/blade");

            // Before the win the enemy list is emptied, so the boss only comes from the spawn in
            // Update.
            if (!game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
            {
                enemiesInMap.Clear();
            }

            // After the win, zoom and camera offset start at their final values, so re-entering
            // the room does not replay the camera transition.
            if (game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
            {
                zoomLevel = 1f;
                target = 0;
            }

            // Starts the screen 328 above the map top (-498), off view; after shutdown it is
            // placed straight at its rest height of 23.
            i73Position = mapRec.Y - 328;

            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                i73Position = mapRec.Y + 193;
            }

            soundEmitters.Clear();
            // Emitter sits at the fan's centre, the same point the fan sprite rotates around.
            SetUpSoundEmitter(ref fanLeft, 1433 + (fan.Width / 2), mapRec.Y + 520 + (fan.Height / 2), false);

            // The vent loop starts on entry only if I-73 was turned on; if it is also shut down,
            // Update sends the stop event on its first frame.
            if (game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                ventSoundPlaying = true;
                Sound.PlaySoundEvent(fanLeft.soundObject, "object_vent_fan_play");
            }
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
        }

        /// <summary>
        /// Fades mapOnAlpha by (1 - minAlpha) / time per call, down to minAlpha and back up to 1,
        /// shaking the camera on every call. It returns true only on the call that finishes the
        /// pulse. Example: minAlpha 0.2 and time 40 give a step of 0.02, so about 40 calls down and
        /// 40 up.
        /// </summary>
        public bool DimMap(float minAlpha, float time)
        {

            if (!dimmingMap)
            {
                dimmingMap = true;
                Sound.PlayGlobalSoundEvent("science_room_dim");
            }

            game.Camera.ShakeCamera(5, 1.5f);

            float flip = 1.0f - minAlpha;
            flip /= time;

            if (alphaGoingDown)
            {
                mapOnAlpha -= flip;
                if (mapOnAlpha <= minAlpha)
                {
                    alphaGoingDown = false;
                }
            }
            else
            {
                mapOnAlpha += flip;
                if (mapOnAlpha >= 1f)
                {
                    mapOnAlpha = 1f;
                    alphaGoingDown = true;
                    dimmingMap = false;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Rewinds the shared counters so the next animation starts at its first frame.
        /// </summary>
        public void ResetI73()
        {
            i73Frame = 0;
            i73Delay = 5;
        }

        /// <summary>
        /// Switches drawing to the "death" frames and advances a 13-frame run; the return value is
        /// the helper's result for that run.
        /// </summary>
        public bool KillI73()
        {
            i73Dying = true;

            return HelperMethods.UpdateAnimation(ref i73Delay, 5, ref i73Frame, 13);
        }

        public void UpdateI73()
        {
            HelperMethods.UpdateAnimation(ref i73Delay, 5, ref i73Frame, 3);
        }

        /// <summary>
        /// Called every frame; stopping the other track first means only one ambience plays. The
        /// room counts as off if it was never turned on or has been shut down.
        /// </summary>
        public override void PlayAmbience()
        {
            if (game.ChapterThree.ChapterBooleans["shutI73Down"] || !game.ChapterThree.ChapterBooleans["turnedI73On"])
            {
                Sound.StopAmbience("ambience_comp_sci_on_001");
                Sound.PlayAmbience("ambience_comp_sci_off");
            }
            else
            {
                Sound.StopAmbience("ambience_comp_sci_off");
                Sound.PlayAmbience("ambience_comp_sci_on_001");
            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString());
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            UnloadNPC("I-73");
            // Swaps the saw blade hazard back to the white filter texture, because this map
            // replaced it on load.
            game.mapHazards["Saw Blade"] = Game1.whiteFilter;
            UnloadNPC("The Janitor");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.MamaBoard(content);
            EnemyContentLoader.MikeChipEnemy(content);

            EnemyContentLoader.VirusEnemy(content);
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            ventSoundPlaying = false;
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // Tops up Mike Chips to mikeNum, placing each one 1 pixel above the top of the first
            // platform.
            while (enemyNamesAndNumberInMap["Mike Chip"] < mikeNum)
            {
                MikeChip temp = new MikeChip(pos, "Mike Chip", game, ref player, this);
                monsterY = platforms[0].Rec.Y - temp.Rec.Height - 1;
                AddEnemyToEnemyList(temp);
                enemyNamesAndNumberInMap["Mike Chip"]++;
            }
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();

            // The "spawnedAntiVirus" flag makes this run once, even across re-entries, until the
            // fight ends.
            if (!game.ChapterThree.ChapterBooleans["defeatedAntiVirus"] && !game.ChapterThree.ChapterBooleans["spawnedAntiVirus"]
                && player.VitalRecX < 1300)
            {
                game.ChapterThree.ChapterBooleans["spawnedAntiVirus"] = true;

                MamaBoard temp = new MamaBoard(new Vector2(), "Antivirus Ultimate",
                    game, ref player, this, Enemy.EnemyLevel.basic, false);
                temp.SpawnWithPoof = false;

                AddEnemyToEnemyList(temp);
                // Locks the exit for the length of the fight.
                toIntermediateScience.IsUseable = false;

                currentBackgroundMusic = Sound.MusicNames.antivirus;
            }

            if (game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
            {
                // Runs every frame after the win, which also advances the shared counters while
                // KillI73 is in use.
                UpdateI73();

                // Rest height is -170 + 193 = 23. From -498 at 3 per frame that takes 174 frames
                // and ends at 24, which is why the test is >= and not ==.
                if (i73Position >= mapRec.Y + 193)
                {
                    if (!game.ChapterThree.ChapterBooleans["shutI73Down"])
                    {
                        power.canUse = true;
                    }
                }
                else
                {
                    if (!playingi73EnterSound)
                    {
                        playingi73EnterSound = true;
                        Sound.PlayGlobalSoundEvent("i73_slide_down");
                    }
                    i73Position += 3;
                }

                if (chest.isHidden)
                {
                    chest.isHidden = false;
                }

                // CheckSwitch is only consulted while the switch is off. Clearing canUse stops a
                // second use, and the scene flag keeps the cutscene from replaying.
                if (!power.Active && CheckSwitch(power))
                {
                    power.canUse = false;

                    if (!game.ChapterThree.ChapterBooleans["shutI73DownScenePlayed"])
                    {
                        Chapter.effectsManager.ClearDialogue();
                        game.ChapterThree.ChapterBooleans["shutI73DownScenePlayed"] = true;
                        game.ChapterThree.state = Chapter.GameState.Cutscene;
                        game.ChapterThree.chapterThreeScenes = ChapterThree.ChapterThreeScenes.i73ShutsOff;
                    }
                }
            }
            else
            {
                // Before the win the switch is forced off every frame.
                power.canUse = false;
            }

            if (game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                if (ventSoundPlaying)
                {
                    ventSoundPlaying = false;
                    Sound.PlaySoundEvent(fanLeft.soundObject, "object_vent_fan_stop");
                }

                // Cleared every frame after shutdown, overriding the camera check in
                // UpdateMapAnimations that could enable it again.
                power.canUse = false;

                if (antivirusLocker.isHidden)
                {
                    antivirusLocker.isHidden = false;
                }

                if (chest.Opened)
                {
                    toIntermediateScience.IsUseable = true;
                }
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            if (game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
            {
                // Zoom goes from 0.74 to 1 at 0.002 per frame, about 130 frames, while target
                // counts 150 down to 0 in 150 frames.
                zoomLevel += 0.002f;

                if (zoomLevel > 1f)
                {
                    zoomLevel = 1f;
                }

                if (target > 0)
                {
                    target--;
                }

                // This is a second route to enabling the switch, once the camera has fully
                // settled, independent of the screen's slide.
                if (zoomLevel == 1f && target <= 0 && !power.canUse && !power.Active)
                {
                    power.canUse = true;
                }
            }
            else if (zoomLevel > 0.74f)
            {
                zoomLevel -= 0.002f;

                if (zoomLevel < 0.74f)
                {
                    zoomLevel = 0.74f;
                }

                if (target < 150f)
                {
                    target++;
                }
            }

            SetCameraLockY(0 - target);

            if (!game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                fanRotation += 360f / (30f);

                if (fanRotation >= 360f)
                {
                    fanRotation = 0f;
                }
            }
        }

        public void SetMikeNum(int num)
        {
            mikeNum = num;
        }

        public void SetDeathDriveNum(int num)
        {
            deathDriveNum = num;
        }

        /// <summary>
        /// Draws the "off" art every frame as the base layer. While I-73 is on (before the fight or
        /// after the win), the "on" art is drawn over it tinted by mapOnAlpha. During the fight the
        /// boss art is drawn opaque instead. After shutdown only the off art remains, and the fan
        /// angle stays frozen because UpdateMapAnimations stops turning it.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(farBackOff, new Vector2(0, mapRec.Y), Color.White);

            if (!toIntermediateScience.IsUseable)
            {
                s.Draw(doorOff, new Vector2(1872, mapRec.Y + 549), Color.White);
            }

            s.Draw(backgroundOff, new Vector2(0, mapRec.Y), Color.White);
            // Rotates about the sprite's centre, converting the angle from degrees to radians.
            s.Draw(fan, new Vector2(1433 + (fan.Width / 2), mapRec.Y + 520 + (fan.Height / 2)), null,
                Color.White, fanRotation * ((float)Math.PI / 180), new Vector2(fan.Width / 2, fan.Height / 2), 1f, SpriteEffects.None, 0);

            if (!game.ChapterThree.ChapterBooleans["shutI73Down"])
            {
                // Equivalent to "not spawned, or defeated".
                if (!game.ChapterThree.ChapterBooleans["spawnedAntiVirus"] ||
                    (game.ChapterThree.ChapterBooleans["spawnedAntiVirus"] && game.ChapterThree.ChapterBooleans["defeatedAntiVirus"]))
                {
                    s.Draw(farBackOn, new Vector2(0, mapRec.Y), Color.White * mapOnAlpha);

                    if (!toIntermediateScience.IsUseable)
                    {
                        s.Draw(doorOn, new Vector2(1872, mapRec.Y + 549), Color.White * mapOnAlpha);
                    }


                    s.Draw(backgroundOn, new Vector2(0, mapRec.Y), Color.White * mapOnAlpha);
                    s.Draw(fanOn, new Vector2(1433 + (fan.Width / 2), mapRec.Y + 520 + (fan.Height / 2)), null,
                        Color.White * mapOnAlpha, fanRotation * ((float)Math.PI / 180), new Vector2(fan.Width / 2, fan.Height / 2),
                        1f, SpriteEffects.None, 0);
                }
                else if (game.ChapterThree.ChapterBooleans["spawnedAntiVirus"] && !game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
                {
                    s.Draw(farBackBoss, new Vector2(0, mapRec.Y), Color.White);

                    s.Draw(backgroundBoss, new Vector2(0, mapRec.Y), Color.White);
                    // The boss fan uses a fixed pivot of (79, 67), with its position offset by the
                    // same 67 so that the pivot lands on the fan's centre.
                    s.Draw(fanBoss, new Vector2(1508, mapRec.Y + 529 + 67), null,
                        Color.White, fanRotation * ((float)Math.PI / 180), new Vector2(79, 67),
                        1f, SpriteEffects.None, 0);
                }
            }

            if (game.ChapterThree.ChapterBooleans["defeatedAntiVirus"])
            {
                if (!game.ChapterThree.ChapterBooleans["shutI73Down"])
                {
                    // Frame keys are the prefix plus the current frame index, such as "loop2" or
                    // "death12".
                    if (i73Dying)
                    {
                        s.Draw(i73["death" + i73Frame], new Vector2(811, i73Position), Color.White);
                    }
                    else
                    {
                        s.Draw(i73["loop" + i73Frame], new Vector2(811, i73Position), Color.White);
                    }
                }
                else
                {
                    s.Draw(i73["screen off"], new Vector2(811, i73Position), Color.White);
                }
            }

            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.End();
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Placed at x 1860 on the first platform, which AddPlatforms must have created before
            // this runs.
            toIntermediateScience = new Portal(1860, platforms[0], "Advanced Computer Science", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toIntermediateScience, IntermediateScience.toAdvancedComputerScience);
        }
    }
}
