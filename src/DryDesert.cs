/*
 * Defines the desert map: its size, scenery textures, two exit portals, and spawning of cactus and
 * buzzard enemies. The constructor builds platforms, bounds, NPCs and portals, then seeds a
 * per-name enemy count dictionary. Each Update plays music and ambience and tops up enemies. The
 * respawn methods read and increment those counts so that no more than two of each kind are added.
 * The portals are static, so SetDestinationPortals can pair them with other maps' static portals
 * and those maps can point back here.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// A scrolling map that is 4000 by 720 pixels and never scrolls vertically, because yScroll is
    /// false.
    /// </summary>
    class DryDesert : MapClass
    {
        /// <summary>
        /// Static, so every DryDesert instance and other maps share the portal objects that
        /// SetPortals most recently created.
        /// </summary>
        private static Portal toMongols;
        private static Portal toRoadToEgypt;
        private Texture2D foreground;
        private Texture2D sky;
        private Texture2D parallax;
        private Texture2D sun;

        public static Portal ToRoadToEgypt
        {
            get { return toRoadToEgypt; }
        }

        public static Portal ToMongols
        {
            get { return toMongols; }
        }


        public DryDesert(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 4000;
            mapName = "Dry Desert";
            mapRec = new Rectangle(0,0,mapWidth, mapHeight);
            enemyAmount = 7;
            yScroll = false;
            // SetPortals reads platforms[0], so AddPlatforms must run before it.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // Each count starts at zero and is only raised when a spawn is accepted.
            // Dictionary.Add would throw if a name were added twice.
            enemyNamesAndNumberInMap.Add("Furious Ferocactus",0);
            enemyNamesAndNumberInMap.Add("Sexy Saguaro",0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard",0);
            currentBackgroundMusic = Sound.MusicNames.egypt;
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\History\\DryDesert\\background"));
            foreground = content.Load<Texture2D>("Maps\\History\\DryDesert\\foreground");
            sky = content.Load<Texture2D>("Maps\\History\\DryDesert\\sky");
            parallax = content.Load<Texture2D>("Maps\\History\\DryDesert\\parallax");
            sun = content.Load<Texture2D>("Maps\\History\\DryDesert\\sun");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SexySaguaroEnemy(content);
            EnemyContentLoader.FuriousFerocactusEnemy(content);
            EnemyContentLoader.BurnieBuzzardEnemy(content);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }

        /// <summary>
        /// Adds at most one Ferocactus and one Saguaro per call, and each kind stops once its count
        /// reaches 2. A spawn that overlaps the player is dropped without incrementing the count,
        /// so it is simply retried on a later call.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            // Ferocactus only spawns when the chapter state's integer value is above 4.
            if ((int)game.chapterState > 4)
            {
                if (enemyNamesAndNumberInMap["Furious Ferocactus"] < 2)
                {
                    // The base call runs first; the new enemy is then placed from the pos,
                    // platformNum and monsterX values as they stand after it.
                    base.RespawnGroundEnemies();
                    FuriousFerocactus FuriousFerocactusObj = new FuriousFerocactus(pos, "Furious Ferocactus", game, ref player, this, Enemy.EnemyLevel.basic);
                    // Sets the enemy's bottom 10 pixels above the platform top. For example, with
                    // a platform top of 630 and an enemy height of 100, monsterY is 520 and the
                    // bottom edge is 620.
                    monsterY = platforms[platformNum].Rec.Y - FuriousFerocactusObj.Rec.Height - 10;
                    monsterX = HelperMethods.Clamp<int>(monsterX, 300, mapWidth - 500);
                    FuriousFerocactusObj.Position = new Vector2(monsterX, monsterY);
                    FuriousFerocactusObj.TimeBeforeSpawn = 30;
                    Rectangle checkRec = new Rectangle(monsterX, monsterY, FuriousFerocactusObj.Rec.Width, FuriousFerocactusObj.Rec.Height); //used to stop enemies from spawning on top of the player
                    if (checkRec.Intersects(player.Rec) == false)
                    {
                        // The rectangles are refreshed only for an accepted enemy, so its
                        // collision box matches the position that was just set.
                        FuriousFerocactusObj.UpdateRectangles();
                        enemyNamesAndNumberInMap["Furious Ferocactus"]++;
                        AddEnemyToEnemyList(FuriousFerocactusObj);
                    }
                }
            }
            if (enemyNamesAndNumberInMap["Sexy Saguaro"] < 2)
            {
                base.RespawnGroundEnemies();
                SexySaguaro SexySaguaroObj = new SexySaguaro(pos, "Sexy Saguaro", game, ref player, this, Enemy.EnemyLevel.basic);
                monsterY = platforms[platformNum].Rec.Y - SexySaguaroObj.Rec.Height - 10;
                monsterX = HelperMethods.Clamp<int>(monsterX, 300, mapWidth - 500);
                SexySaguaroObj.Position = new Vector2(monsterX, monsterY);
                SexySaguaroObj.TimeBeforeSpawn = 30;
                Rectangle checkRec = new Rectangle(monsterX, monsterY, SexySaguaroObj.Rec.Width, SexySaguaroObj.Rec.Height); //used to stop enemies from spawning on top of the player
                if (checkRec.Intersects(player.Rec) == false)
                {
                    SexySaguaroObj.UpdateRectangles();
                    enemyNamesAndNumberInMap["Sexy Saguaro"]++;
                    AddEnemyToEnemyList(SexySaguaroObj);
                }

            }
        }
        public override void RespawnFlyingEnemies(Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);
            // Buzzards are capped at two, the same way as the ground enemies.
            if (enemyNamesAndNumberInMap["Burnie Buzzard"] < 2)
            {
                BurnieBuzzard BurnieBuzzardObj = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player, this, mapRec, Enemy.EnemyLevel.basic);
                Rectangle checkRec = new Rectangle(BurnieBuzzardObj.RecX, monsterY, BurnieBuzzardObj.Rec.Width, BurnieBuzzardObj.Rec.Height); //used to stop enemies from spawning on top of the player
                if (checkRec.Intersects(player.Rec) == false)
                {
                    enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                    AddEnemyToEnemyList(BurnieBuzzardObj);
                }

            }
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }

        /// <summary>
        /// Runs every frame, so respawns are attempted continuously and stop only because the
        /// counts reach their caps.
        /// </summary>
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            if((int)game.chapterState > 4)
            RespawnFlyingEnemies(new Rectangle(100, 100, mapWidth - 100, 350));
            RespawnGroundEnemies();

        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Both exits sit on the first platform, one at x 50 near the left edge and one at x
            // 3800 near the right edge.
            toMongols = new Portal(50, platforms[0], "Dry Desert", Portal.DoorType.none);
            toRoadToEgypt = new Portal(3800, platforms[0], "Dry Desert", Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The other maps' static portals are read at the moment this runs, so they must
            // already have been created by then.
            portals.Add(toMongols, MongolCamp.ToDesert);
            portals.Add(toRoadToEgypt, RoadToEgypt.toDryDesert);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            
            base.DrawParallaxAndForeground(s, camera);
            // Uses the plain camera transform, so the foreground scrolls with the world and is
            // drawn over whatever the base method draws.
            s.Begin(transformMatrix: camera.Transform);
            s.Draw(foreground, new Vector2(0, 0), Color.White);
            s.End();
        }

        /// <summary>
        /// Each layer gets its own Begin/End pair because a SpriteBatch takes one transform per
        /// batch. The layers are drawn sky, sun, then parallax, so each later layer covers the
        /// earlier ones.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // sky
            s.Begin(transformMatrix: camera.GetTransform(1.0f,this,game));
            s.Draw(sky, new Vector2(0, 0), Color.White);
            s.End();
            //sun
            s.Begin(transformMatrix: camera.GetTransform(0.1f, this, game));
            // The sun is drawn at x -200, so its left part starts off the left edge at zero camera
            // offset.
            s.Draw(sun, new Vector2(-200, 0), Color.White);
            s.End();
            //parallax
            s.Begin(transformMatrix: camera.GetTransform(0.2f, this, game));
            s.Draw(parallax, new Vector2(0, 0), Color.White);
            s.End();

        }
    }
}
