/*
 * Sets up a one-screen cave room with a single exit back to the isles and a Count Roger NPC. Bats
 * are added in LoadEnemyData, and only while the Roger quest flags are in a particular state.
 * UpdateMapAnimations advances the timer that DrawBackgroundAndParallax reads to pick one of two
 * background frames.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using static CynoNix.Enemy;

namespace CynoNix
{
    class InsideBatIsland : MapClass
    {
        public static Portal toIsles;
        private Texture2D back1, back2;
        /// <summary>
        /// Cycles 0 to 10. Values 0–4 show back1 and 5–10 show back2, so the room opens on back2.
        /// </summary>
        private int backgroundTimer = 5;

        public InsideBatIsland(List<Texture2D> bg, Game1 g, ref CynoNix.Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Inside Bat Island";
            // The map is exactly one 1280×720 screen at the origin, which is why yScroll is off.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            // Zero, so any enemies come only from the bats added in LoadEnemyData.
            enemyAmount = 0;
            yScroll = false;
            zoomLevel = 1f;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid_basement;
        }
        
        public override void LoadContent()
        {
            base.LoadContent();
            back1 = content.Load<Texture2D>("Maps/History/Glitches/InsideBatIsland/background1");
            back2 = content.Load<Texture2D>("Maps/History/Glitches/InsideBatIsland/background2");
            // Unloaded in UnloadNPCContent with the same name, list and texture arguments.
            LoadNPC("Count Roger", new List<string> { "Dead"}, "student_male");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Count Roger", new List<string> { "Dead"}, "student_male");
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("tear_ambience_cave");
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            // All four bat contents load before any bat below is created.
            EnemyContentLoader.BatEnemy(content);
            EnemyContentLoader.FrankenbatEnemy(content);
            EnemyContentLoader.TextbookBat(content);
            EnemyContentLoader.PharaohBatEnemy(content);
            // Bats appear only while Roger is dead and his quest is unfinished. The empty-list
            // check stops a repeated load from adding a second set.
            if (!Game1.g.ChapterFour.ChapterBooleans["finishedRogerQuest"] && Game1.g.ChapterFour.ChapterBooleans["countRogerDead"] && enemiesInMap.Count == 0)
            {
                // Three of the four bats are given the same 100,100,1180,450 rectangle.
                AddEnemyToEnemyList(new Bat(new Vector2(242, 178), "Vent Bat", game, ref player, this, new Rectangle(100, 100, 1180, 450), false, EnemyLevel.ch4Tier1){SpawnWithPoof = false});
                AddEnemyToEnemyList(new PharaohBat(new Vector2(646, 120), "Pharaoh Bat", game, ref player, this, new Rectangle(100, 100, 1180, 450), false, EnemyLevel.ch4Tier1){SpawnWithPoof = false});
                // Placed 273 pixels above the first platform, so AddPlatforms in the constructor
                // must already have run.
                AddEnemyToEnemyList(new Frankenbat(new Vector2(253, platforms[0].RecY - 273), "Frankenbat", game, ref player, this, EnemyLevel.ch4Tier1, 100, 250){SpawnWithPoof = false});
                AddEnemyToEnemyList(new TextbookBat(new Vector2( 874, 284), "Textbook Bat", game, ref player, this, new Rectangle(100,100, 1180, 450), false, EnemyLevel.ch4Tier1){SpawnWithPoof = false});
            }
        }
        
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // x 520 on the first platform, which AddPlatforms must have filled before SetPortals
            // runs.
            toIsles = new Portal(520, platforms[0], "Inside Bat Island");
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toIsles, TheIslesThatTimeForgot.toRoger);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.Transform);
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null,
                camera.GetTransform(1f, this, game));
            if (backgroundTimer < 5)
            {
                // Each frame is stretched to the full map rectangle, so it fills the screen.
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
