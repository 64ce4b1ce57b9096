/*
 * Builds and runs one tall pyramid tunnel map: the constructor lays out geometry, portals,
 * torches, flowers and a collectible, and the load and unload overrides handle its textures, zone
 * sound bank, stone sounds and enemy content. Each Update tops the map up toward its enemy cap
 * with a random ground enemy and a capped number of bats. Update also ties a hidden portal to the
 * chapter flag "countRogerHoleRevealed". Destroying the flower held in the flower field sets that
 * flag, which unlocks the portal, moves the flower and stops the background patch from covering
 * the hole. A lock named "Portable Ghost Sucker" guards the ghost door portal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class ServantsTunnel : MapClass
    {
        /// <summary>
        /// Static, so destination pairings can name these portals through the type, the same way
        /// SetDestinationPortals names other maps' portals.
        /// </summary>
        public static Portal toPrisonChamber, toTunnelOfCertainDeath, toCountRoger, toLostHallway;
        Texture2D foreground, patch, farBack, ghostDoor;
        /// <summary>
        /// Kept in its own field as well as in interactiveObjects so Update can watch its state and
        /// move it.
        /// </summary>
        ExplodingFlower flower;
        DoorLock ghostLock;

        public ServantsTunnel(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            mapHeight = 1750;
            mapWidth = 3000;
            mapName = "Servant's Tunnel";
            // With a height of 1750, mapRec.Y is 1080 - 1750 = -670, so the map rises above the
            // screen bottom and the Y offsets below are added to that negative top.
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight);
            enemyAmount = 12;
            yScroll = true;
           
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Its Y of 86 is absolute, while the other flowers add their Y offsets to mapRec.Y.
            flower = new ExplodingFlower(game, 2000, 86, false, 300);
            interactiveObjects.Add("1", flower);

            // Counts start at zero; in this map only the "Pharaoh Bat" count is raised, by
            // RespawnFlyingEnemies, where it caps bats at five.
            enemyNamesAndNumberInMap.Add("Pharaoh Bat", 0);
            enemyNamesAndNumberInMap.Add("Anubis Warrior", 0);
            enemyNamesAndNumberInMap.Add("Scorpadillo", 0);
            enemyNamesAndNumberInMap.Add("Mummy", 0);
            enemyNamesAndNumberInMap.Add("Vile Mummy", 0);

            interactiveObjects.Add("2", new PyramidTorch(476, mapRec.Y + 953, PyramidTorch.FireColor.purple, false, 1));
            // Y here works out to -670 + 400 - 317 = -587.
            interactiveObjects.Add("3", new PyramidTorch(2306, mapRec.Y + 400 - 317, PyramidTorch.FireColor.purple, false, 1));
            interactiveObjects.Add("4", new PyramidTorch(1382, mapRec.Y + 400 - 323, PyramidTorch.FireColor.purple, false, 1));
            interactiveObjects.Add("5", new PyramidTorch(355, mapRec.Y + 400 - 317, PyramidTorch.FireColor.purple, false, 1));
            interactiveObjects.Add("6", new PyramidTorch(2232, mapRec.Y + 953, PyramidTorch.FireColor.purple, false, 1));

            interactiveObjects.Add("7", new ExplodingFlower(game, 1372, mapRec.Y + 1193, false, 300));
            interactiveObjects.Add("8", new ExplodingFlower(game, 536, mapRec.Y + 761, false, 300));
            interactiveObjects.Add("9", new ExplodingFlower(game, 916, mapRec.Y + 275, false, 300));
            interactiveObjects.Add("10", new ExplodingFlower(game, 1918, mapRec.Y + 275, false, 300));
            interactiveObjects.Add("11", new ExplodingFlower(game, 2616, mapRec.Y + 761, false, 300));
            currentBackgroundMusic = Sound.MusicNames.pyramid_basement;

            // Placed at X 2762 and Y -670 + 539 = -131.
            collectibles.Add("1", new StoneScaleCollectible(2662 + 100, mapRec.Y + 539));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("pyramid.bnk");
            farBack = content.Load<Texture2D>(@"Maps\History\Pyramid\ServantsTunnel\background");
            patch = content.Load<Texture2D>(@"Maps\History\Pyramid\ServantsTunnel\patch");
            foreground = content.Load<Texture2D>(@"Maps\History\Pyramid\ServantsTunnel\foreground");
            // Loaded with the same names and count that UnloadNPCContent releases; Update plays
            // the destroy sound when the hidden-passage flower dies.
            Sound.LoadSoundEvents(new string[] { "object_breakable_stone_large_destroy", "object_breakable_stone_large_hit" }, 2);
            ghostDoor = content.Load<Texture2D>("GhostDoor");
            
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            Sound.UnloadSoundEvents(new string[] { "object_breakable_stone_large_destroy", "object_breakable_stone_large_hit" }, 2);

        }
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.ScorpadilloEnemy(content);
            EnemyContentLoader.AnubisWarriorEnemy(content);
            EnemyContentLoader.SharedAnubisSounds(content);
            EnemyContentLoader.PharaohBatEnemy(content);
            EnemyContentLoader.MummyEnemy(content);
            EnemyContentLoader.VileMummyEnemy(content);
        }
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // Next(0, 4) returns 0 to 3, so each branch has an equal chance, and each call tries
            // to spawn at most one ground enemy at platformNum and monsterX as they stand after
            // the base call.
            int carlosRandom = Game1.randomNumberGen.Next(0, 4);
            Enemy e;
            if (carlosRandom == 0)
            {
                e = new VileMummy(pos, "Vile Mummy", game, ref player, this, Enemy.EnemyLevel.basic);
                // Lifts the enemy 10 pixels above the platform top: a platform at Y 500 and an
                // enemy 120 tall give 500 - 120 - 10 = 370.
                monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                e.Position = new Vector2(monsterX, monsterY);
                e.SpawnWithPoof = true;
                e.TimeBeforeSpawn = 60;
                Rectangle enemyposRecX = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
                // A spawn that would overlap the player is dropped, not moved; Update tries again
                // on a later frame while the map is still under its cap.
                if (!enemyposRecX.Intersects(player.Rec))
                {
                    e.UpdateRectangles();
                    AddEnemyToEnemyList(e);
                }
            }
            else if (carlosRandom == 1)
            {
                e = new Mummy(pos, "Mummy", game, ref player, this, false, Enemy.EnemyLevel.basic);
                monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                e.Position = new Vector2(monsterX, monsterY);
                e.SpawnWithPoof = true;
                e.TimeBeforeSpawn = 60;
                Rectangle enemyposRecX = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
                if (!enemyposRecX.Intersects(player.Rec))
                {
                    e.UpdateRectangles();
                    AddEnemyToEnemyList(e);
                }
            }
            else if (carlosRandom == 2)
            {

                e = new Scorpadillo(pos, "Scorpadillo", game, ref player, this, Enemy.EnemyLevel.basic);
                monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                e.Position = new Vector2(monsterX, monsterY);
                e.SpawnWithPoof = true;
                e.TimeBeforeSpawn = 60;
                Rectangle ememyPosRecX = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
                if (!ememyPosRecX.Intersects(player.Rec))
                {
                    e.UpdateRectangles();
                    AddEnemyToEnemyList(e);
                }

            }
            else if (carlosRandom == 3)
            {
                // Unlike the other three types, this one spawns at level seventeen.
                e = new AnubisWarrior(pos, "Anubis Warrior", game, ref player, this, Enemy.EnemyLevel.seventeen);
                monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;
                e.Position = new Vector2(monsterX, monsterY);
                e.SpawnWithPoof = true;
                e.TimeBeforeSpawn = 60;
                Rectangle enemyposRecX = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
                if (!enemyposRecX.Intersects(player.Rec))
                {
                    e.UpdateRectangles();
                    AddEnemyToEnemyList(e);
                }
            }
        }
        public override void RespawnFlyingEnemies(Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);
            
            // Bats are capped at five by the name count, independent of the overall enemyAmount
            // check in Update.
            if (enemyNamesAndNumberInMap["Pharaoh Bat"] < 5)
            {
                PharaohBat e = new PharaohBat(pos, "Pharaoh Bat", game, ref player, this, mapRec, false, Enemy.EnemyLevel.basic);
                e.SpawnWithPoof = true;
                e.TimeBeforeSpawn = 60;
                Rectangle enemyposRecX = new Rectangle(e.RecX, monsterY, e.Rec.Width, e.Rec.Height);
                if (!enemyposRecX.Intersects(player.Rec))
                {
                    // The count rises only when the bat is really added, so a skipped spawn does
                    // not use up a slot.
                    enemyNamesAndNumberInMap["Pharaoh Bat"]++;
                    AddEnemyToEnemyList(e);
                }
            }
        }
        public override void PlayBackgroundMusic()
        {
            // Called every frame from Update.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_general");
        }
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Runs at most once per frame, so the map refills gradually: each pass adds up to one
            // ground enemy and one bat.
            if (enemiesInMap.Count < enemyAmount)
            {
                RespawnGroundEnemies();
                // The bat area starts at X 300 and Y -670 + 400 = -270, and is 2700 wide and 1750
                // - 1200 = 550 tall.
                RespawnFlyingEnemies(new Rectangle(300, mapRec.Y + 400, mapWidth - 300, mapHeight - 1200));

            }

            // Checked every frame, so the portal's usability always follows the chapter flag,
            // including when the flag is already set on entry.
            if (toCountRoger.IsUseable && !game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"])
            {
                toCountRoger.IsUseable = false;
            }
            else if (game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"] && !toCountRoger.IsUseable)
            {
                toCountRoger.IsUseable = true;
            }
            
            if (game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"])
            {
                // After the reveal the flower is moved to X 2305 on every frame, away from the
                // spot where it stood.
                flower.RecX = 2305;   
            }

            // Setting the flag makes this block run once: the sound and the camera shake play only
            // on the frame the flower is first seen dead.
            if (!game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"] && flower.flowerState == ExplodingFlower.FlowerState.dead)
            {
                Sound.PlayGlobalSoundEvent("object_breakable_stone_large_destroy");
                game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"] = true;
                game.Camera.ShakeCamera(10, 25f, false);
            }
            
        }
        public override void SetPortals()
        {
            base.SetPortals();

            // The same lock object is passed by ref to the toLostHallway portal and registered in
            // doorLocks, so both refer to one lock.
            ghostLock = new DoorLock(@"Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);
            toTunnelOfCertainDeath = new Portal(2720, platforms[0], "Servant's Tunnel", Portal.DoorType.none);
            toPrisonChamber = new Portal(158, platforms[0], "Servant's Tunnel", Portal.DoorType.none);
            // The Y given here is replaced straight after by PortalRecY = 30.
            toCountRoger = new Portal(1950, 316, "Servant's Tunnel", Portal.DoorType.none);
            // Placed at Y -670 + 185 plus the portal height taken from Game1.g.portalSize.
            toLostHallway = new Portal(550, mapRec.Y + 185 + (int)Game1.g.portalSize.Y, "Servant's Tunnel", ref ghostLock, Portal.DoorType.Door);
            toCountRoger.PortalRecY = 30;
        }
        
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // The ghost door sprite is drawn 13 pixels left of and 35 pixels above the portal
            // rectangle, and the lock is drawn on top of it.
            s.Draw(ghostDoor, new Vector2(toLostHallway.PortalRecX - 13, toLostHallway.PortalRecY - 35), Color.White);
            toLostHallway.DrawLock(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each entry pairs this map's portal with the matching static portal of the
            // neighbouring map.
            portals.Add(toTunnelOfCertainDeath, TunnelOfCertainDeath.ToServantsTunnel);
            portals.Add(toPrisonChamber, PrisonChamber.ToServantsTunnel);
            portals.Add(toCountRoger, CountRogersLair.toServantsTunnel);
            portals.Add(toLostHallway, GhostHallway.toServantsTunnel);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Drawn at half opacity so the player and enemies stay visible behind the foreground.
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White * .5f);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Does not call the base method; it draws its own background stretched over the whole
            // mapRec.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(farBack, mapRec, Color.White);
            // The patch is drawn at X 1608 - 163 = 1445 and hides the hole until the flag is set,
            // after which the unpatched background shows the passage.
            if (!game.ChapterTwo.ChapterBooleans["countRogerHoleRevealed"])
            {
                s.Draw(patch, new Vector2(1608 - 163, mapRec.Y + 329), Color.White);
            }
            s.End();
        }
    }
}
