/*
 * Defines one desert map: the constructor sets its size, camera and enemy caps and builds
 * platforms, bounds and portals, and the load methods fetch its textures and enemy content. Ground
 * and flying respawn methods add enemies until their per-type counters reach set caps. A counter
 * advanced by each animation tick picks one of two frames for an animated sky strip and a portal
 * sprite, so both switch in step. Its portals are static so neighbouring maps can reference them,
 * and SetDestinationPortals pairs them with those maps' static portals.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class BossDesert1 : MapClass
    {
        /// <summary>
        /// Static so other maps can pair their own portals with these; replaced each time
        /// SetPortals runs.
        /// </summary>
        public static Portal toEgypt;
        public static Portal toBossDesert2;

        Texture2D leftSky;
        Texture2D rightSky;
        Texture2D sky11;
        Texture2D sky22;
        Texture2D sky21;
        Texture2D moon;
        Texture2D foreground;
        Texture2D back1;
        Texture2D back2;
        Texture2D parallax1;
        Texture2D parallax2;
        Texture2D parallax3;
        Texture2D portal1;
        Texture2D portal2;
        Texture2D shootingStar;

        /// <summary>
        /// Cycles 0 to 10: values 0–4 show the first frame and 5–10 the second, so the second frame
        /// shows for 6 of every 11 ticks.
        /// </summary>
        int backgroundTimer;

        ShootingStar star;
        public BossDesert1(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1500;
            mapWidth = 8000;
            mapName = "Boss Desert 1";
            displayName = "Endless Desert";
            zoomLevel = .9f;
            // With mapHeight 1500 the top is -1500 + 1080 = -420 and the rectangle spans y -420 to
            // 780; the draw passes place every layer relative to this Y.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1200);
            enemyAmount = 5;
            yScroll = true;

            // Platforms must exist before SetPortals, which places both portals on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Counters start at zero and are raised only by the respawn methods, which stop at 3
            // saguaros and 2 buzzards.
            enemyNamesAndNumberInMap.Add("Sexy Saguaro", 0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);

            interactiveObjects.Add("1", new LivingLocker(game, new Rectangle(500, 100, 500, 400)));
            currentBackgroundMusic = Sound.MusicNames.egypt;

            star = new ShootingStar(1000, 1600, -200);
        }
        public override void LoadContent()
        {
            base.LoadContent();
            leftSky = content.Load<Texture2D>("Maps\\History\\Boss Desert\\leftSky");
            rightSky = content.Load<Texture2D>("Maps\\History\\Boss Desert\\rightSky");
            sky11 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky11");
            sky22 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky22");
            sky21 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky21");
            moon = content.Load<Texture2D>("Maps\\History\\Boss Desert\\moon");
            foreground = content.Load<Texture2D>("Maps\\History\\Boss Desert\\foreground");
            back1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back1");
            back2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back2");
            parallax1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1");
            parallax2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2");
            parallax3 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3");
            portal1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\portal1");
            portal2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\portal2");
            shootingStar = content.Load<Texture2D>("Maps\\History\\Boss Desert\\ShootingStar");
        }
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SexySaguaroEnemy(content);
            EnemyContentLoader.BurnieBuzzardEnemy(content);
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
        }
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            //sexy saguaro
            if (enemyNamesAndNumberInMap["Sexy Saguaro"] < 3)
            {
                // pos, platformNum and monsterX are inherited values, read as they stand after
                // base.RespawnGroundEnemies runs.
                SexySaguaro newEnemy = new SexySaguaro(pos, "Sexy Saguaro", game, ref player, this, Enemy.EnemyLevel.basic);
                // Puts the enemy's bottom 10 pixels above the platform top, e.g. platform Y 600
                // and height 200 give 600 - 200 - 10 = 390.
                monsterY = platforms[platformNum].Rec.Y - newEnemy.Rec.Height - 10;
                // With mapWidth 8000 the range is 300 to 7500.
                monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500); //clamped so heavy enemies do not go off screen

                newEnemy.Position = new Vector2(monsterX, monsterY);
                newEnemy.TimeBeforeSpawn = 30;

                // Built from the new Y so the overlap test uses the spawn height rather than the
                // enemy's initial rectangle.
                Rectangle newEnemyRec = new Rectangle(newEnemy.RecX, monsterY, newEnemy.Rec.Width, newEnemy.Rec.Height);

                // On overlap with the player the enemy is discarded and the counter is left alone,
                // so a later call tries again.
                if (!newEnemyRec.Intersects(player.Rec))
                {
                    // Refreshes the enemy's rectangles after Position was changed.
                    newEnemy.UpdateRectangles();
                    enemyNamesAndNumberInMap["Sexy Saguaro"]++;
                    AddEnemyToEnemyList(newEnemy);
                }
            }
        }
        public override void RespawnFlyingEnemies(Rectangle mapRec)
        {
            base.RespawnFlyingEnemies(mapRec);
            //BURNIE BUZZARD
            if (enemyNamesAndNumberInMap["Burnie Buzzard"] < 2)
            {
                BurnieBuzzard newEnemy = new BurnieBuzzard(pos, "Burnie Buzzard", game, ref player, this, mapRec, Enemy.EnemyLevel.basic);
                // Same overlap rule as the ground enemy, but the buzzard's Position is not changed
                // here, so it keeps where its constructor placed it.
                Rectangle newEnemyRec = new Rectangle(newEnemy.RecX, monsterY, newEnemy.Rec.Width, newEnemy.Rec.Height);

                if (!newEnemyRec.Intersects(player.Rec))
                {
                    enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                    AddEnemyToEnemyList(newEnemy);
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
        public override void Update()
        {
            base.Update();
            // Music and ambience are requested on every Update, not once on entry.
            PlayBackgroundMusic();
            PlayAmbience();
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            backgroundTimer++;
            if (backgroundTimer > 10)
                backgroundTimer = 0;

            // Reapplied every animation tick.
            SetCameraLockY(350);

            star.Update();
        }
        public override void SetPortals()
        {
            base.SetPortals();
            // One portal sits near each end of the 8000-wide map, at x 7800 and x 50, both on the
            // first platform.
            toEgypt = new Portal(7800, platforms[0], "Boss Desert 1", Portal.DoorType.none);
            toBossDesert2 = new Portal(50, platforms[0], "Boss Desert 1", Portal.DoorType.none);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Relies on Egypt and BossDesert2 having created their static portals before this
            // runs.
            portals.Add(toEgypt, Egypt.toBossDesert);
            portals.Add(toBossDesert2, BossDesert2.toBossDesert1);
        }
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Drawn after the base pass so the foreground covers the play area; its top lands at
            // -420 + 1001 = 581.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.9f, this, game));
            s.Draw(foreground, new Vector2(0, mapRec.Y + 1001), Color.White);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Layers are drawn back to front, each in its own Begin/End so it can use its own
            // camera factor.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.2f, this, game));
            s.Draw(leftSky, new Vector2(-2000, mapRec.Y), Color.White);
            // The shooting star shares the left sky's camera factor.
            star.Draw(s, shootingStar);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            s.Draw(rightSky, new Vector2(mapWidth - rightSky.Width, mapRec.Y), Color.White);
            // Frame choice follows backgroundTimer, in step with the portal sprite below.
            if (backgroundTimer < 5)
                s.Draw(sky11, new Vector2(2814 - 6, mapRec.Y), Color.White);
            else
                s.Draw(sky21, new Vector2(2814 - 6, mapRec.Y), Color.White);
            s.End();


            // The moon uses separate horizontal and vertical factors, unlike the other layers.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(.21f, .98f,this, game));
            s.Draw(moon, new Vector2(250, mapRec.Y), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.31f, this, game));
            // The three parallax strips use rising factors (.31, .35, .4) and start lower on
            // screen in the same order (538, 677, 754).
            s.Draw(parallax3, new Vector2(-200, mapRec.Y + 538), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.35f, this, game));
            s.Draw(parallax2, new Vector2(-100, mapRec.Y + 677), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.4f, this, game));
            s.Draw(parallax1, new Vector2(0, mapRec.Y +754), Color.White);
            s.End();


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));
            // Each half is stretched to 4000×1200, so together they cover the full 8000-pixel
            // width from the map top.
            s.Draw(back1, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
            s.Draw(back2, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
            // Drawn at x 6644 with the same timer threshold as the sky strip, so both animations
            // change frame on the same tick.
            if (backgroundTimer < 5)
                s.Draw(portal1, new Vector2(6644, mapRec.Y), Color.White);
            else
                s.Draw(portal2, new Vector2(6644, mapRec.Y), Color.White);
            s.End();
        }
       
    }
}
