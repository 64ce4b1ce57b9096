/*
 * Runs an elevator room: a wall switch sends the car up or down, two door platforms seal it while
 * it moves, and a starfield texture scrolls behind it. Each Update reads the switch and then does
 * one of two things. On the first ride up, while clearedFringeScience104 is false, it runs the
 * wave fight; otherwise it runs a plain 300-update timer. On arrival it reopens one door and
 * rearms the switch. LoadContent picks the starting floor from the previous map and sets the doors
 * to match, and DrawBackgroundAndParallax reads the spaceY that Update moves during a ride.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FringeScience102 : MapClass
    {
        public static Portal toFringeScience103;
        public static Portal toFringeScience101;

        /// <summary>
        /// Ride state: the switch sets one of the going flags and arrival clears it.
        /// elevatorAtBottom decides which way the next press sends the car.
        /// </summary>
        bool elevatorGoingUp;
        bool elevatorGoingDown;
        bool elevatorAtBottom;
        /// <summary>
        /// Counts Update calls during a ride; the car arrives when it equals exactly 300, then it
        /// resets to 0. In the wave fight it only counts once wave 2 is reached.
        /// </summary>
        int elevatorTimer;

        /// <summary>
        /// Wall segments at x 605 and x 1930, spanning y -200 to 700; a door is solid only while it
        /// is in platforms. At the bottom only door2 is present, so the left side toward the x 50
        /// portal is open. At the top only door1 is present, so the right side toward the x 2400
        /// portal is open.
        /// </summary>
        Platform door1;
        Platform door2;

        WallSwitch button;

        /// <summary>
        /// Wave index for the first ride up: 0 and 1 spawn enemies, and 2 starts the arrival timer.
        /// </summary>
        int enemyWave;

        /// <summary>
        /// Y of the source window into the space texture; the wrapping sampler turns any value into
        /// a tiled offset.
        /// </summary>
        int spaceY;
        int slowDown;
        Texture2D space;

        public FringeScience102(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 2600;
            mapHeight = 1500;
            mapName = "Fringe Science 102";
            // Y is -mapHeight + 1080 = -420, so the view spans y -420 to 780.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1200);
            enemyAmount = 4;
            yScroll = true;
            zoomLevel = 0.94f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            
            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;

            enemyNamesAndNumberInMap.Add("Erl The Flask", 0);

            // Doors are built here but not added to platforms; LoadContent and Update decide which
            // one is present.
            door1 = new Platform(Game1.whiteFilter, new Rectangle(605, -200, 50, 900), false, false, false, Platform.PlatformType.Science, false);
            door2 = new Platform(Game1.whiteFilter, new Rectangle(1930, -200, 50, 900), false, false, false, Platform.PlatformType.Science, false);

            // The 335-pixel switch sits with its bottom on the top of platforms[0].
            button = new WallSwitch(Game1.switchTexture, new Rectangle(1133, platforms[0].RecY - 335, 335, 335), false);
            switches.Add("1", button);
        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.ErlTheFlask(content);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(Game1.whiteFilter);
            background.Add(Game1.whiteFilter);

            space = content.Load<Texture2D>(@"Maps\Science\CH3\FringeScience103\space");

            Sound.LoadZoneBank("science.bnk");

            // Arriving from the floor below starts the car at the bottom, with door2 closed and
            // door1 open; any other entry does the opposite. The Contains checks keep repeated
            // visits from adding a door twice or removing an absent one.
            if(Chapter.lastMap == "Fringe Science 101")
            {
                elevatorAtBottom = true;
                if (!platforms.Contains(door2))
                {
                    platforms.Add(door2);
                }
                if (platforms.Contains(door1))
                {
                    platforms.Remove(door1);
                }
            }
            else
            {
                elevatorAtBottom = false;
                if (!platforms.Contains(door1))
                {
                    platforms.Add(door1);
                }
                if (platforms.Contains(door2))
                {
                    platforms.Remove(door2);
                }
            }
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Spawns one Erl only when none is counted, on the inherited platformNum platform at
        /// monsterX. Its bottom sits one pixel above the platform top: a top at 600 and a height of
        /// 100 give a Y of 499.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            if (enemyNamesAndNumberInMap["Erl The Flask"] < 1)
            {
                ErlTheFlask erl = new ErlTheFlask(pos, "Erl The Flask", game, ref player, this, Enemy.EnemyLevel.basic);

                monsterY = platforms[platformNum].Rec.Y - erl.Rec.Height - 1;
                erl.Position = new Vector2(monsterX, monsterY);

                // If the spawn rectangle overlaps the player, the enemy is dropped and the count
                // is left unchanged.
                Rectangle playerRec = new Rectangle(erl.RecX, monsterY, erl.Rec.Width, erl.Rec.Height);

                if (!playerRec.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(erl);
                    enemyNamesAndNumberInMap["Erl The Flask"]++;
                }
            }
        }

        /// <summary>
        /// Adds at most one enemy per call, up to the wave size: 4 for wave 0 and 8 for wave 1.
        /// enemyAmount is set here because Update compares enemiesInMap against it. Any other wave
        /// matches no case, so only the base call runs.
        /// </summary>
        public void RespawnEnemyWaves()
        {
            base.RespawnGroundEnemies();

            switch (enemyWave)
            {
                case 0:
                    enemyAmount = 4;
                    if (enemyNamesAndNumberInMap["Erl The Flask"] < 4)
                    {
                        ErlTheFlask erl = new ErlTheFlask(pos, "Erl The Flask", game, ref player, this, Enemy.EnemyLevel.basic);

                        monsterY = platforms[platformNum].Rec.Y - erl.Rec.Height - 1;
                        erl.Position = new Vector2(monsterX, monsterY);

                        AddEnemyToEnemyList(erl);
                        enemyNamesAndNumberInMap["Erl The Flask"]++;
                    }
                    break;
                case 1:
                    enemyAmount = 8;
                    if (enemyNamesAndNumberInMap["Erl The Flask"] < 8)
                    {
                        ErlTheFlask erl = new ErlTheFlask(pos, "Erl The Flask", game, ref player, this, Enemy.EnemyLevel.basic);

                        monsterY = platforms[platformNum].Rec.Y - erl.Rec.Height - 1;
                        erl.Position = new Vector2(monsterX, monsterY);

                        AddEnemyToEnemyList(erl);
                        enemyNamesAndNumberInMap["Erl The Flask"]++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Empty overrides, so Update's calls to them do nothing in this room.
        /// </summary>
        public override void PlayAmbience()
        {
        }

        public override void PlayBackgroundMusic()
        {
        }

        public override void Update()
        {
            base.Update();

            PlayAmbience();
            PlayBackgroundMusic();

            if(elevatorGoingUp || elevatorGoingDown)
            {
                game.Camera.ShakeCamera(1, 1f, false);
            }

            // A press only counts while the switch is inactive, and Active goes false again only
            // on arrival.
            if (!button.Active && CheckSwitch(button))
            {
                if (elevatorAtBottom)
                {
                    // spawnEnemies is raised at once, so the emptiness check below does not move
                    // enemyWave past 0 before wave 0 has spawned.
                    if (!game.ChapterThree.ChapterBooleans["clearedFringeScience104"])
                    {
                        spawnEnemies = true;
                    }
                    elevatorGoingUp = true;
                    if (!platforms.Contains(door1))
                    {
                        platforms.Add(door1);
                    }
                    if (!platforms.Contains(door2))
                    {
                        platforms.Add(door2);
                    }
                }
                else
                {
                    elevatorGoingDown = true;
                    if (!platforms.Contains(door1))
                    {
                        platforms.Add(door1);
                    }
                    if (!platforms.Contains(door2))
                    {
                        platforms.Add(door2);
                    }
                }
            }

            if (!game.ChapterThree.ChapterBooleans["clearedFringeScience104"])
            {
                if (elevatorGoingUp)
                {
                    // An empty map with spawning already off means the wave was spawned and
                    // beaten. Clearing wave 0 gives wave 1, and clearing wave 1 gives wave 2.
                    if (enemiesInMap.Count == 0 && !spawnEnemies)
                    {
                        enemyWave++;
                        spawnEnemies = true;
                    }
                    // Adds one enemy per update until enemiesInMap reaches enemyAmount, then stops
                    // spawning so the check above can see the wave's defeat.
                    if (enemiesInMap.Count < enemyAmount && spawnEnemies)
                    {
                        RespawnEnemyWaves();
                    }
                    else if (spawnEnemies && enemiesInMap.Count == enemyAmount)
                    {
                        spawnEnemies = false;
                    }

                    // After the second wave, 300 more updates pass before arrival. Arrival sets
                    // the flag, so later rides take the plain timer branch.
                    if (enemyWave == 2)
                    {
                        elevatorTimer++;
                        if (elevatorTimer == 300)
                        {
                            elevatorTimer = 0;
                            game.ChapterThree.ChapterBooleans["clearedFringeScience104"] = true;
                            elevatorGoingUp = false;
                            elevatorAtBottom = false;
                            platforms.Remove(door2);
                            button.Active = false;
                        }
                    }
                }
            }
            else if (elevatorGoingUp || elevatorGoingDown)
            {
                elevatorTimer++;
                if (elevatorTimer == 300)
                {
                    elevatorTimer = 0;
                    // Going up ends at the top with door2 removed; going down ends at the bottom
                    // with door1 removed.
                    if (elevatorGoingUp)
                    {
                        elevatorGoingUp = false;
                        elevatorAtBottom = false;
                        platforms.Remove(door2);
                        button.Active = false;
                    }
                    else
                    {
                        elevatorGoingDown = false;
                        elevatorAtBottom = true;
                        platforms.Remove(door1);
                        button.Active = false;
                    }
                }
            }

            // Speed is 40 pixels per update and eases down over the last 80 updates. slowDown is
            // (timer - 220) / 2: timer 260 gives a speed of 20, and timer 299 gives 39 by integer
            // division, so a speed of 1.
            slowDown = 0;
            if (elevatorTimer - 220 > 0)
            {
                slowDown = (elevatorTimer - 220) / 2;
            }
            // Going down moves the source window down the texture; going up moves it up.
            if (elevatorGoingDown)
            {
                spaceY += 40 - slowDown;
            }
            else if (elevatorGoingUp)
            {
                spaceY -= 40 - slowDown;
            }
            
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Right exit at x 2400 and left exit at x 50, both on platforms[0], each given this
            // room's mapName.
            toFringeScience103 = new Portal(2400, platforms[0], "Fringe Science 102", Portal.DoorType.Door);
            toFringeScience101 = new Portal(50, platforms[0], "Fringe Science 102", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each local portal is the key, and the neighbouring room's static portal is its
            // destination.
            portals.Add(toFringeScience101, FringeScience101.toFringeScience102);
            portals.Add(toFringeScience103, FringeScience103.toFringeScience102);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // After the base pass, only interactive objects flagged Foreground are drawn on top.
            s.Begin(transformMatrix: camera.Transform, blendState: BlendState.AlphaBlend);
            foreach (KeyValuePair<string, InteractiveObject> io in interactiveObjects)
            {
                if (io.Value.Foreground)
                {
                    io.Value.Draw(s);
                }
            }
            s.End();

        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            s.Begin(transformMatrix: camera.Transform, blendState: BlendState.AlphaBlend);
            s.End();

            // LinearWrap repeats the texture for source coordinates outside it, so any spaceY
            // fills the area. The area starts at the top of mapRec and has the texture's own size.
            s.Begin(transformMatrix: camera.Transform, blendState: BlendState.AlphaBlend, samplerState: SamplerState.LinearWrap);
            s.Draw(space, new Rectangle(0, mapRec.Y, space.Width, space.Height), new Rectangle(0, spaceY, space.Width, space.Height), Color.White);
            s.End();
        }
    }
}
