/*
 * Builds the room the fall lands in: a 4000×720 floor with two lamp platforms, blue torches,
 * floating TVs, enemy waves and a hidden chest holding an ElevatorKey. Update spawns enemies while
 * spawnEnemies is set until the map holds enemyAmount. Once they are all gone, it records
 * historysFloorCleared and reveals the chest with a smoke puff. When batteryPlaced is set, the
 * lamp platforms get waypoints and the gears turn, and every frame the ghost lights and lamp sound
 * emitters follow their platforms. Drawing flips background and foreground frames on one shared
 * timer.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Steamworks;

namespace CynoNix
{
    internal class HistorysFloor : MapClass
    {
        public HistorysFloor(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4000;
            mapName = "History's Floor";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;

            // AddPlatforms must run before SetPortals, which reads platforms[0] for two portals.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            targets2 = new List<Vector2>();

            // Starts at x 2315, y -2000, far above the 720-high room, with an empty waypoint list.
            // Waypoints are added in Update only once batteryPlaced is set.
            lightPlat = new MovingPlatform(Game1.platformTextures.ElementAt(0).Value,
                new Rectangle(2315, -2000, 300, 50),
                true, false, false, targets2, 4, 25,
                Platform.PlatformType.Room, true);
            platforms.Add(lightPlat);

            targets = new List<Vector2>();

            lightPlat2 = new MovingPlatform(Game1.platformTextures.ElementAt(0).Value,
                new Rectangle(515, -2000, 300, 50), true,
                false, false, targets, 4, 25, Platform.PlatformType.Room, true);
            platforms.Add(lightPlat2);

            // Built from lightPlat.RecX, so the platform has to exist first. Update later keeps
            // the light at the platform's x plus 221.
            light = new GhostLight(game, lightPlat.RecX, 102, false, false, false,
                false, true)
            {
                Foreground = true
            };
            interactiveObjects.Add("1", light);

            light2 = new GhostLight(game, lightPlat2.RecX, 102, false, false, false,
                false, true)
            {
                Foreground = true
            };
            interactiveObjects.Add("2", light2);

            // Per-type counters start at zero. The respawn methods cap them at 3, 2 and 1, which
            // together match enemyAmount of 6.
            enemyNamesAndNumberInMap.Add("Haunted Nutcracker", 0);
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);

            currentBackgroundMusic = Sound.MusicNames.pyramid;

            interactiveObjects.Add("3", new PyramidTorch(1596, 101, PyramidTorch.FireColor.blue, true, 1f));
            interactiveObjects.Add("4", new PyramidTorch(2428, 101, PyramidTorch.FireColor.blue, true, 1f));

            // Sits at y 393 + 190 = 583 and stays hidden until Update sees the room cleared. Its
            // ElevatorKey matches the "Elevator Key" name of lock1 on toFlagRoom.
            chest = new TreasureChest(1362, mapRec.Y + 393 + 190, player, 0,
                new ElevatorKey(0, 0), this, false)
            {
                isHidden = true
            };
            treasureChests.Add("1", chest);

            interactiveObjects.Add("5",
                new FloatingTV(game, 3148, mapRec.Y + 144, Game1.interactiveObjects["Barrel"], true, 2,
                    new[] {6, 5}, 1.36f, false) {facingRight = false});
            interactiveObjects.Add("6",
                new FloatingTV(game, 419, mapRec.Y + 274, Game1.interactiveObjects["Barrel"], true, 2, new[] {6, 5},
                    1.36f, true) {facingRight = true});
            interactiveObjects.Add("7",
                new FloatingTV(game, 930, mapRec.Y + 172, Game1.interactiveObjects["Barrel"], true, 2, new[] {6, 5},
                    1.36f, false) {facingRight = true});
        }

        public static Portal toFlagRoom;
        public static Portal toBattlefield;
        public static Portal fromTheNothing;

        private Texture2D gear1;
        private Texture2D gear2;
        private Texture2D bulb;

        private Texture2D back1;
        private Texture2D back2;
        private Texture2D fore1;
        private Texture2D fore2;
        private Texture2D lightTex;

        private Platform lightPlat;
        private Platform lightPlat2;

        private List<Vector2> targets;
        private List<Vector2> targets2;
        private GhostLight light;
        private GhostLight light2;

        private DoorLock lock1;

        private float gearRotation;

        private int backgroundTimer;

        SoundEmitter gearSound;
        SoundEmitter lampSound;
        SoundEmitter lampSound2;
        private bool playingLampSounds;

        TreasureChest chest;

        public override void LoadContent()
        {
            base.LoadContent();

            Sound.LoadZoneBank("literature.bnk");

            gear1 = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\gear");
            gear2 = content.Load<Texture2D>("Maps\\Literature\\ChristmasCarol\\HauntedBallroom\\gear2");
            bulb = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\bulb");

            back1 = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\background1");
            back2 = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\background2");
            fore1 = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\fore1");
            fore2 = content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\fore2");
            // Writes the light texture into the shared Game1.interactiveObjects table under "Ghost
            // Light", replacing any entry already stored there.
            Game1.interactiveObjects["Ghost Light"] =
                content.Load<Texture2D>("Maps\\History\\Glitches\\HistorysFloor\\light");

            // Emptied first so each load starts from just these three emitters. The two lamp
            // emitters' x is overwritten every Update to follow the platforms.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref gearSound, 3070, mapRec.Y + 650, false);
            SetUpSoundEmitter(ref lampSound, 2315, 420, false);
            SetUpSoundEmitter(ref lampSound2, 515, 420, false);

            // If the battery was already placed when the map loads, the lamp movement and gear
            // sounds start straight away.
            if (game.ChapterFour.ChapterBooleans["batteryPlaced"])
            {
                Sound.PlaySoundEvent(lampSound.soundObject, "scrooge_ghost_lamp_movement_start");
                Sound.PlaySoundEvent(gearSound.soundObject, "scrooge_ghost_lamp_gear_start");
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();

            // Pairs with LoadContent: resets playingLampSounds and releases the zone bank loaded
            // there.
            playingLampSounds = false;

            Sound.UnloadZoneBank("literature.bnk");
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // Each entry re-arms spawning; Update turns it off again once the wave reaches
            // enemyAmount.
            spawnEnemies = true;
        }

        public override void RespawnGroundEnemies()
        {
            // Each call adds at most one Castle Creep and one Haunted Nutcracker, so filling the
            // caps of 3 and 2 takes several Update calls.
            if (enemyNamesAndNumberInMap["Castle Creep"] < 3)
            {
                // pos, monsterX and platformNum are read as they stand; this method does not set
                // them.
                CastleCreep castleCreep =
                    new CastleCreep(pos, "Castle Creep", game, ref player, this, Enemy.EnemyLevel.ch4Tier2);
                // Places the enemy so its bottom is 10 pixels above the chosen platform's top. For
                // example, a platform top at 600 and an enemy 90 tall gives y 500.
                monsterY = platforms[platformNum].Rec.Y - castleCreep.Rec.Height - 10;
                castleCreep.Position = new Vector2(monsterX, monsterY);
                castleCreep.TimeBeforeSpawn = 60;
                castleCreep.UpdateRectangles();
                // The counter rises on each spawn; nothing in this class lowers it.
                enemyNamesAndNumberInMap["Castle Creep"]++;
                AddEnemyToEnemyList(castleCreep);
            }

            if (enemyNamesAndNumberInMap["Haunted Nutcracker"] < 2)
            {
                HauntedNutcracker nutcracker =
                    new HauntedNutcracker(pos, "Haunted Nutcracker", game, ref player, this, Enemy.EnemyLevel.ch4Tier2);
                monsterY = platforms[platformNum].Rec.Y - nutcracker.Rec.Height - 10;
                nutcracker.Position = new Vector2(monsterX, monsterY);
                nutcracker.TimeBeforeSpawn = 60;
                nutcracker.UpdateRectangles();
                enemyNamesAndNumberInMap["Haunted Nutcracker"]++;
                AddEnemyToEnemyList(nutcracker);
            }
        }

        public override void RespawnFlyingEnemies(Rectangle bounds)
        {
            // The base call runs first, then at most one Sky Patroll is added against a cap of 1.
            base.RespawnFlyingEnemies(bounds);

            if (enemyNamesAndNumberInMap["Sky Patroll"] < 1)
            {
                // bounds comes from Update as (200, 100, 3600, 300): a band from x 200 to 3800
                // across the 4000-wide room.
                JetpackTroll basicJetpackTroll = new JetpackTroll(pos, "Sky Patroll", game, ref player, this,
                    bounds, Enemy.EnemyLevel.basic);
                monsterY = platforms[platformNum].Rec.Y - basicJetpackTroll.Rec.Height - 10;
                basicJetpackTroll.Position = new Vector2(monsterX, monsterY);
                basicJetpackTroll.UpdateRectangles();
                basicJetpackTroll.TimeBeforeSpawn = 60;
                AddEnemyToEnemyList(basicJetpackTroll);
                enemyNamesAndNumberInMap["Sky Patroll"]++;
            }
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.SkyPatrollEnemy(content);
            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.HauntedNutcrackerEnemy(content);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack($"{currentBackgroundMusic}", false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_dark_room");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // Spawning happens only while the floor has never been cleared; once the flag is set,
            // entering again spawns nothing.
            if (spawnEnemies && !game.ChapterFour.ChapterBooleans["historysFloorCleared"])
            {
                RespawnGroundEnemies();
                RespawnFlyingEnemies(new Rectangle(200, 100, mapWidth - 400, 300));

                // With caps of 3 + 2 + 1, the count reaches 6 only after every type is filled.
                if (enemiesInMap.Count == enemyAmount)
                {
                    spawnEnemies = false;
                }
            }

            // Also requires spawnEnemies to be false, so an empty room before the first wave fills
            // does not count as cleared. Setting the flag makes this run once.
            if (enemiesInMap.Count == 0 && !spawnEnemies && !game.ChapterFour.ChapterBooleans["historysFloorCleared"])
            {
                game.ChapterFour.ChapterBooleans["historysFloorCleared"] = true;

                chest.isHidden = false;

                // A 300×300 puff whose left edge is 150 left of the chest's center and whose top
                // is 130 above it. Its own center therefore sits 20 pixels below the chest's.
                Chapter.effectsManager.AddSmokePoofSpecifySize(
                    new Rectangle(chest.Rec.Center.X - 150, chest.Rec.Center.Y - 130, 300, 300), 2, true,
                    chest.soundObject);
            }

            // An empty targets2 means the waypoints have not been added yet. This makes the block
            // run once per map instance, even though batteryPlaced stays true.
            if (game.ChapterFour.ChapterBooleans["batteryPlaced"] && targets2.Count == 0)
            {
                // lightPlat travels between x 1515 and 2315, and lightPlat2 (fed by targets)
                // between 1315 and 515, both staying at y -2000.
                targets2.Add(new Vector2(1515, -2000));
                targets2.Add(new Vector2(2315, -2000));
                light2.active = true;

                targets.Add(new Vector2(1315, -2000));
                targets.Add(new Vector2(515, -2000));
                light.active = true;
            }

            // Runs every frame, with or without the battery, so each light and lamp emitter stays
            // tied to its platform. The bulbs drawn later use the same +575 offset.
            light.RecX = lightPlat.RecX + 221;
            light.UpdatePosition();
            lampSound.RecX = lightPlat.RecX + 575;

            light2.RecX = lightPlat2.RecX + 221;
            light2.UpdatePosition();
            lampSound2.RecX = lightPlat2.RecX + 575;

            if (game.ChapterFour.ChapterBooleans["batteryPlaced"])
            {
                // SpriteBatch rotation is in radians, so the gears turn counter-clockwise by 0.025
                // radians per update.
                gearRotation -= 0.025f;
            }

            if (gearRotation <= -MathHelper.TwoPi)
            {
                gearRotation += MathHelper.TwoPi;
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Same 0–10 counter as the fall map: values 0–4 show the first frames and 5–10 the
            // second.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // lock1 must exist before toFlagRoom, since that portal takes it by reference.
            lock1 = new DoorLock("Elevator Key");
            doorLocks.Add("1", lock1);

            toFlagRoom = new Portal(1975, platforms[0], mapName, ref lock1, Portal.DoorType.none);
            toBattlefield = new Portal(2558, platforms[0], mapName, Portal.DoorType.Door);
            // Placed at y -200, above the room's top. It is not paired in SetDestinationPortals;
            // TheNothing reaches it through ForceToNewMap.
            fromTheNothing = new Portal(1450, -200, mapName, Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toFlagRoom, ShatteredStoneFort.toHistorysFloor);
            portals.Add(toBattlefield, NotABattlefield.fromHistorysFloor);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(transformMatrix: camera.Transform);

            // The destination rectangle is shifted by half the texture size and the origin is the
            // texture center. The gear therefore spins about its center while its unrotated
            // top-left stays at (2969, mapRec.Y + 551).
            s.Draw(gear2,
                new Rectangle(2969 + gear2.Width / 2, mapRec.Y + 551 + gear2.Height / 2, gear2.Width, gear2.Height),
                null,
                Color.White, gearRotation,
                new Vector2(gear2.Width / 2, gear2.Height / 2), SpriteEffects.None, 0);

            s.Draw(gear1,
                new Rectangle(2968 + gear1.Width / 2, mapRec.Y + 553 + gear2.Height / 2, gear1.Width, gear1.Height),
                null,
                Color.White, gearRotation,
                new Vector2(gear1.Width / 2, gear1.Height / 2), SpriteEffects.None, 0);

            s.Draw(bulb, new Vector2(lightPlat.RecX + 575, mapRec.Y + 391), Color.White);
            s.Draw(bulb, new Vector2(lightPlat2.RecX + 575, mapRec.Y + 391), Color.White);

            if (backgroundTimer < 5)
            {
                s.Draw(fore1, mapRec, Color.White);
            }
            else
            {
                s.Draw(fore2, mapRec, Color.White);
            }

            // Called inside this Begin/End so foreground objects share the camera transform and
            // draw over the foreground frame.
            DrawForegroundObjects(s);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(transformMatrix: camera.Transform);

            if (backgroundTimer < 5)
            {
                // The background fills mapRec, so it is stretched to 4000×720 whatever the
                // texture's size.
                s.Draw(back1, mapRec, Color.White);
            }
            else
            {
                s.Draw(back2, mapRec, Color.White);
            }

            s.End();
        }
    }
}
