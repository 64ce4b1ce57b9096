/*
 * Central Sands - Rift, the tear off the Road to Egypt. Until the rift is repaired, cacti pour out
 * of it whenever the player comes in; killing every one of them repairs it for good.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A 2000 by 720 room where, until the chapter flag is set, cacti of two kinds are spawned up
    /// to six at a time.
    /// </summary>
    public class CentralSandsRift : MapClass
    {
        /// <summary>
        /// A private static field behind a read-only property, so Road to Egypt can link back here
        /// while only SetPortals replaces it.
        /// </summary>
        static Portal toCentralSands;
        public static Portal ToCentralSands { get { return toCentralSands; } }

        public CentralSandsRift(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2000;
            mapName = "Central Sands - Rift";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 6;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // RespawnGroundEnemies increments the entry for each spawned cactus's name, so every
            // name it can produce needs an entry here first.
            enemyNamesAndNumberInMap.Add("Sexy Saguaro", 0);
            enemyNamesAndNumberInMap.Add("Furious Ferocactus", 0);

            currentBackgroundMusic = Sound.MusicNames.none;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Central Sands - Rift\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Once this ChapterTwo flag is true, the whole block is skipped from then on: no more
            // spawning and no further completion checks.
            if (!game.ChapterTwo.ChapterBooleans["centralSandsRiftCompleted"])
            {
                // While spawnEnemies is set, each frame makes one spawn attempt until the count
                // reaches enemyAmount. From an empty room that takes at least six frames. After
                // that spawnEnemies is cleared, so killed cacti are not replaced.
                if (spawnEnemies && enemiesInMap.Count < enemyAmount)
                    RespawnGroundEnemies();
                else
                    spawnEnemies = false;

                // Completion needs spawning to be over and the enemy list empty. For example, once
                // all six spawned cacti are dead the count is 0, the flag is set and the camera
                // shakes once.
                if (!spawnEnemies && enemiesInMap.Count == 0)
                {
                    game.ChapterTwo.ChapterBooleans["centralSandsRiftCompleted"] = true;
                    game.Camera.ShakeCamera(5, 15);
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toCentralSands = new Portal(150, platforms[0], mapName, Portal.DoorType.Tear);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toCentralSands, RoadToEgypt.toRift);
        }

        /// <summary>
        /// Content for both kinds is loaded because RespawnGroundEnemies may create either one.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SexySaguaroEnemy(content);
            EnemyContentLoader.FuriousFerocactusEnemy(content);
        }

        /// <summary>
        /// Adds one cactus, of either kind, on the floor away from the player.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            Enemy cactus;
            // Next(2) returns 0 or 1, so each attempt picks either kind with equal odds.
            if (Game1.randomNumberGen.Next(2) == 0)
                cactus = new SexySaguaro(pos, "Sexy Saguaro", game, ref player, this, Enemy.EnemyLevel.basic);
            else
                cactus = new FuriousFerocactus(pos, "Furious Ferocactus", game, ref player, this, Enemy.EnemyLevel.basic);

            // This stands the cactus on its platform, with its bottom 10 above the platform's
            // RecY. For example, a RecY of 600 and a height of 200 give a monsterY of 390.
            monsterY = platforms[platformNum].RecY - cactus.Rec.Height - 10;
            cactus.Position = new Vector2(monsterX, monsterY);
            cactus.TimeBeforeSpawn = 30;
            // A cactus that would overlap the player is dropped and not counted. Because the count
            // stays below enemyAmount, Update simply tries again next frame.
            if (!new Rectangle(monsterX, monsterY, cactus.Rec.Width, cactus.Rec.Height).Intersects(player.Rec))
            {
                // The rectangles are refreshed from the new Position before the cactus is counted
                // and listed.
                cactus.UpdateRectangles();
                enemyNamesAndNumberInMap[cactus.name]++;
                AddEnemyToEnemyList(cactus);
            }
        }
    }
}
