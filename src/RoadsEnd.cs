/*
 * Builds and runs a fixed 2500-wide map. The constructor lays out platforms, bounds, NPCs,
 * portals, torches, an armor barrel and a key chest, and starts each enemy type's counter at zero.
 * RespawnGroundEnemies tops those counters up toward three Castle Creeps, two Frankenbats and two
 * Ground Defense Systems, adding at most one of each per call. Each animation update advances a
 * shared 0–10 timer that switches the torches, foreground and back layer between two frames
 * together. The same update lifts the camera once the player passes x 756. The ghost-door portal
 * takes the DoorLock made in SetPortals, and SetDestinationPortals pairs each local portal with a
 * neighbor map's static portal.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.ComponentModel.Design;
using static CynoNix.Enemy;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Steamworks;

namespace CynoNix
{
    class RoadsEnd : MapClass
    {
        //portals

        public static Portal toPillars, toLostHallway;

        //texture elems
        Texture2D back1, back2, foreground, foreground2, torch, torch2, ghostDoor;

        TreasureChest chest;

        //map niceties vars
        int backgroundTimer; //0-10
        List<Vector2> torchPositions;

        /// <summary>
        /// Passed by ref to the toLostHallway portal and also stored in doorLocks under key "1".
        /// </summary>
        DoorLock doorLock;


        /// <summary>
        /// Order matters: AddPlatforms runs before SetPortals because toPillars is placed on
        /// platforms[0], and the enemy counters are added before any respawn call reads them by
        /// key.
        /// </summary>
        public RoadsEnd(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1230;
            mapWidth = 2500;

            mapName = "Road's End";

            // mapRec covers only the top 885 of the 1230-pixel height. Hand-placed y values are
            // offsets from mapRec.Y (0 here), and the foreground and back layers are stretched to
            // this rectangle.
            mapRec = new Rectangle(0, 0, mapWidth, 885);

            zoomLevel = .95f;
            enemyAmount = 11;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();

            SetPortals();

            // These keys must match the strings RespawnGroundEnemies indexes. Starting at 0 lets
            // the first respawn call try one of each type.
            enemyNamesAndNumberInMap.Add("Castle Creep", 0);
            enemyNamesAndNumberInMap.Add("Ground Defense System", 0);
            enemyNamesAndNumberInMap.Add("Frankenbat", 0);



            interactiveObjects.Add("1", new PyramidTorch(373, (mapRec.Y + 475), PyramidTorch.FireColor.blue, true, .7f));
            interactiveObjects.Add("2", new PyramidTorch(896,(mapRec.Y + 311), PyramidTorch.FireColor.blue, true, .7f));
            interactiveObjects.Add("3", new PyramidTorch(1761, (mapRec.Y + 292), PyramidTorch.FireColor.blue, true, .7f));
            interactiveObjects.Add("5", new Barrel(game, 1175, (mapRec.Y + 296), Game1.interactiveObjects["Barrel"], true, 2, new int[] { 3, 2 }, 2.46f, false, Barrel.BarrelType.armor, true));

      

            torchPositions = new List<Vector2>()
            {

                new Vector2(3049, (mapRec.Y + 561)),
                new Vector2(2404, (mapRec.Y + 397)),
                new Vector2(1336, (mapRec.Y + 378)),
                
                new Vector2(1001, (mapRec.Y + 375))

            };

            // With mapRec.Y at 0 the chest sits at y 0 + 454 + 190 = 644, and it holds a TowerKey
            // built at 0,0.
            chest = new TreasureChest(1435, mapRec.Y + 454 + 190, player, 0, new TowerKey(0, 0), this, false);
            treasureChests.Add("1", chest);

            currentBackgroundMusic = Sound.MusicNames.frankenstein;

        }


        public override void LoadContent()
        {
            base.LoadContent();

            ghostDoor = content.Load<Texture2D>("GhostDoor");

            //animation elems

            torch = content.Load<Texture2D>(@"Maps\History\Glitches\TowerOfHands\torch1");
            torch2 = content.Load<Texture2D>(@"Maps\History\Glitches\TowerOfHands\orch2");
            foreground = content.Load<Texture2D>(@"Maps\History\Glitches\RoadsEnd\fore1");
            foreground2 = content.Load<Texture2D>(@"Maps\History\Glitches\RoadsEnd\fore2");
            back1 = content.Load<Texture2D>(@"Maps\History\Glitches\RoadsEnd\background1");
            back2 = content.Load<Texture2D>(@"Maps\History\Glitches\RoadsEnd\background2");


            LoadNPC("Portal Repair Specialist", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Portal Repair Specialist", null, "student_male", false);

        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();

            EnemyContentLoader.CitizenEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
            EnemyContentLoader.FrankenbatEnemy(content);

        }

        public override void RespawnGroundEnemies()
        {
            //pillars of creation EM used as template
            base.RespawnGroundEnemies();
            //monsters
            if (enemyNamesAndNumberInMap["Castle Creep"] < 3)
            {
                // pos, monsterX and platformNum are inherited fields, read after
                // base.RespawnGroundEnemies. The creep's bottom is set 10 px above the chosen
                // platform's top: a platform top of 700 and a height of 90 give monsterY 600.
                CastleCreep a = new CastleCreep(pos, "Castle Creep", game, ref player, this, EnemyLevel.basic);
                monsterY = platforms[(int)platformNum].Rec.Y - a.Rec.Height - 10;
                a.Position = new Vector2(monsterX, monsterY);
                a.SpawnWithPoof = true;
                // Staggers appearance by how many enemies are already listed: with 3 in the list,
                // this one gets 180.
                a.TimeBeforeSpawn = enemiesInMap.Count * 60;
                Rectangle enemyRec = new Rectangle(a.RecX, monsterY, a.Rec.Width, a.Rec.Height);
                // If the spawn box overlaps the player, the enemy is dropped and the counter is
                // left unchanged, so a later call tries again.
                if (!enemyRec.Intersects(player.Rec))
                {
                    a.UpdateRectangles();
                    enemyNamesAndNumberInMap["Castle Creep"]++;
                    AddEnemyToEnemyList(a);

                }
            }
            if (enemyNamesAndNumberInMap["Frankenbat"] < 2)
            {


                // Placed and checked the same way as the creep; the extra 100 and 250 go to the
                // Frankenbat constructor.
                Frankenbat a = new Frankenbat(pos, "Frankenbat", game, ref player, this, EnemyLevel.basic, 100, 250);
                monsterY = platforms[(int)platformNum].Rec.Y - a.Rec.Height - 10;
                a.Position = new Vector2(monsterX, monsterY);
                a.SpawnWithPoof = true;
                a.TimeBeforeSpawn = enemiesInMap.Count * 60;
                Rectangle enemyRec = new Rectangle(a.RecX, monsterY, a.Rec.Width, a.Rec.Height);
                if (!enemyRec.Intersects(player.Rec))
                {
                    a.UpdateRectangles();
                    enemyNamesAndNumberInMap["Frankenbat"]++;
                    AddEnemyToEnemyList(a);

                }
            }
            if (enemyNamesAndNumberInMap["Ground Defense System"] < 2)
            {
                // Same placement and player-overlap check, with a random shot type.
                MovingCannon a = new MovingCannon(pos, "Ground Defense System", game, ref player, this, EnemyLevel.basic, MovingCannon.ShotType.random);
                monsterY = platforms[(int)platformNum].Rec.Y - a.Rec.Height - 10;
                a.Position = new Vector2(monsterX, monsterY);
                a.SpawnWithPoof = true;
                a.TimeBeforeSpawn = enemiesInMap.Count * 60;
                Rectangle enemyRec = new Rectangle(a.RecX, monsterY, a.Rec.Width, a.Rec.Height);
                if (!enemyRec.Intersects(player.Rec))
                {
                    a.UpdateRectangles();
                    enemyNamesAndNumberInMap["Ground Defense System"]++;
                    AddEnemyToEnemyList(a);

                }



            }

        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Set after the base reset, so entering this map leaves spawnEnemies false whatever
            // the base call assigns.
            spawnEnemies = false;


        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("frankenstein_tear_play");

        }
        public override void Update()
        {
            base.Update();
            // Both are called on every update, not only on entry.
            PlayBackgroundMusic();
            PlayAmbience();

        }

        public override void UpdateMapAnimations()
        {

            base.UpdateMapAnimations();

            // Counts 1 to 10 and wraps to 0 on the next step, giving an 11-update cycle. The draw
            // methods show frame one for 0–4 and frame two for 5–10.
            backgroundTimer++;

            if (backgroundTimer > 10)
                backgroundTimer = 0;

            // Past x 756 the camera offset drops 2 per update until it reaches -150, which takes
            // 75 updates from 0. At or left of 756 it climbs 2 per update back to 0. Moving in
            // steps of 2 from 0, it lands exactly on both limits.
            if (player.VitalRec.X > 756) 
            {
                if (cameraOffset.Y > -150)
                    cameraOffset.Y -= 2f;

            }
            else if (cameraOffset.Y < 0)
                cameraOffset.Y += 2f;




        }


        public override void SetPortals()
        {
            base.SetPortals();
            // Created before toLostHallway because that portal receives it by ref; the lock is
            // given the item name "Portable Ghost Sucker".
            doorLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", doorLock);

            toPillars = new Portal(94, platforms[0], "Road's End", Portal.DoorType.Door);
            // y = mapRec.Y + 353 + 50 + portalSize.Y, so the door shifts down with the configured
            // portal height; with mapRec.Y at 0 that is 403 plus the height.
            toLostHallway = new Portal(2209, mapRec.Y + 353 + 50 + (int)game.portalSize.Y, "Road's End", ref doorLock, Portal.DoorType.Door); 


        }

        //sets the azteca controller to the actual placed portal (next map)
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Reads the neighbor maps' static portal fields, so their SetPortals must already have
            // run for these pairs to hold real portals.
            portals.Add(toPillars, PillarsOfCreation.toRoadsEnd);
            portals.Add(toLostHallway, GhostHallway.toRoadsEnd);

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Torches use the same timer test as the foreground and back layer, so all of them
            // flip on the same tick. They are drawn at fixed world positions after base.Draw, over
            // the map, and the ghost door is drawn after them.
            if (backgroundTimer < 5)
            {
                s.Draw(torch, new Vector2(390, 560), Color.White);
                s.Draw(torch, new Vector2(912, 378), Color.White);
                s.Draw(torch, new Vector2(1777, 378), Color.White);
            }
            else
            {
                s.Draw(torch2, new Vector2(390, 560), Color.White);
                s.Draw(torch2, new Vector2(912, 378), Color.White);
                s.Draw(torch2, new Vector2(1777, 378), Color.White);
            }

            //draw ghost door
            DrawGhostPortal(s, ghostDoor, toLostHallway);
            
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            // Opens its own batch with the plain camera transform after the base call. Foreground
            // objects and the timer-chosen foreground texture therefore land over everything drawn
            // before, and this Begin must stay paired with the End below.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);


            //foreground drawing

            if (backgroundTimer < 5)
                s.Draw(foreground, mapRec, Color.White);
            else
                s.Draw(foreground2, mapRec, Color.White);
            
            s.End();

            
        }

        /// <summary>
        /// Does not call the base version. It draws only the timer-chosen back layer, stretched to
        /// mapRec, through camera.GetTransform(1, this, game).
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            //second parallax layer
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
          
            if (backgroundTimer < 5)
                s.Draw(back1, mapRec, Color.White);
            else
                s.Draw(back2, mapRec, Color.White);


            //back background draw
            s.End();



        }






    }



}
