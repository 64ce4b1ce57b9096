/*
 * Runs a desert boss arena with a two-phase fight, driven by chapter-four booleans that every
 * method reads. LoadEnemyData creates the chariot boss once and registers it as the chapter's
 * current boss. SpawnSecondBoss later moves the chariot and the player and adds a second boss. It
 * also sets the flag that makes UpdateMapAnimations raise a wall and shrink the playable width
 * until the knight is defeated. The same flags gate both portals, the camera offset and whether
 * the live or the wrecked chariot is drawn. SpawnEnemyWave tops enemies up around the current
 * boss, and GlitchMap starts a short timer during which every background layer is swapped for
 * glitched textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    class BossDesert3 : MapClass
    {
        /// <summary>
        /// Static, like BossDesert2.toBossDesert3 used in SetDestinationPortals, so portal linking
        /// can reach a map's portals through its type.
        /// </summary>
        public static Portal toBossDesert3;
        public static Portal toBossDesert2;

        //Backgrounds
        Texture2D leftSky, sky11, sky22, sky21;

        Texture2D moon;

        Texture2D back1, back2;

        Texture2D parallax1, parallax2, parallax3;

        Texture2D shootingStar;

        Texture2D backGlitch11, backGlitch12, backGlitch21, backGlitch22;

        Texture2D parallax1Glitch1, parallax1Glitch2, parallax2Glitch1, parallax2Glitch2, parallax3Glitch1, parallax3Glitch2;

        Texture2D skyGlitch1, skyGlitch2;

        public int bossPosX;
        /// <summary>
        /// Assigned only in LoadEnemyData on the first spawn, and SpawnSecondBoss dereferences it,
        /// so SpawnSecondBoss must run after that spawn.
        /// </summary>
        TimeKnightPhaseOne chariot;

        ShootingStar star;

        /// <summary>
        /// Frames of glitch left: GlitchMap sets it to 8, Update lowers it by one per frame, and
        /// DrawBackgroundAndParallax uses glitched textures while it is above zero.
        /// </summary>
        int glitchTimer;
        /// <summary>
        /// Either 0 or 1; picks which of the two glitched texture sets every layer uses.
        /// </summary>
        int glitchNum;

        /// <summary>
        /// Animation state for the border sprite, advanced in Update only after the chariot is
        /// destroyed and drawn as "border" + (borderFrame + 1).
        /// </summary>
        int borderFrame, borderDelay;

        /// <summary>
        /// Built once in the constructor, but put into platforms only during phase two by
        /// UpdateMapAnimations.
        /// </summary>
        Platform bossWall;
        public BossDesert3(List<Texture2D> bg, Game1 g, ref Player play) :
            base(bg, g, ref play)
        {
            mapHeight = 1500;
            mapWidth = 8000;
            mapName = "Boss Desert 3";
            displayName = "Endless Desert";

            // With mapHeight 1500 this gives Y = -1500 + 1080 = -420 and a height of 1200, so the
            // playfield lies above zero; most draw and spawn positions below are offsets from
            // mapRec.Y.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1200);

            //Amount of enemies that are active in the map at a time
            enemyAmount = 5;
            yScroll = true;
            zoomLevel = .78f;

            // SetPortals indexes platforms[0], so it has to run after AddPlatforms.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            //Names and amounts of each enemy in the map
            enemyNamesAndNumberInMap.Add("Goblin", 0);
            // The size of this dictionary, three names, is also the range of the random pick in
            // SpawnEnemyWave, so adding a name changes which spawn cases can come up.
            enemyNamesAndNumberInMap.Add("Corrupted H.A.M. M.E.L.T", 0);
            enemyNamesAndNumberInMap.Add("Burnie Buzzard", 0);


            // PlayBackgroundMusic passes this value's name to Sound.PlayTrack every frame.
            currentBackgroundMusic = Sound.MusicNames.none;

            star = new ShootingStar(100, 1600, -200);

            // Spans x 4600 to 5100, from 400 above mapRec.Y down MapHeight + 1000; its left edge
            // matches the 4600 width that UpdateMapAnimations sets in phase two.
            bossWall = new Platform(Game1.whiteFilter, new Rectangle(4600, mapRec.Y - 400, 500, MapHeight + 1000), false, false, false, Platform.PlatformType.Room, false);
        }

        public override void LoadContent()
        {
            // Base content is loaded before this map's own textures.
            base.LoadContent();
            //load backgrounds
            leftSky = content.Load<Texture2D>("Maps\\History\\Boss Desert\\leftSky");
            sky11 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky11");
            sky22 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky22");
            sky21 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\sky21");
            moon = content.Load<Texture2D>("Maps\\History\\Boss Desert\\moon");
            back1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back1");
            back2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\back2");
            parallax1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1");
            parallax2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2");
            parallax3 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3");
            shootingStar = content.Load<Texture2D>("Maps\\History\\Boss Desert\\ShootingStar");

            backGlitch11 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch11");
            backGlitch12 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch12");
            backGlitch21 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch21");
            backGlitch22 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\backGlitch22");
            parallax1Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1Glitch1");
            parallax1Glitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax1Glitch2");
            parallax2Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2Glitch1");
            parallax2Glitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax2Glitch2");
            parallax3Glitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3Glitch1");
            parallax3Glitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\parallax3Glitch2");
            skyGlitch1 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\skyGlitch1");
            skyGlitch2 = content.Load<Texture2D>("Maps\\History\\Boss Desert\\skyGlitch2");

            //npc animated sprites
            LoadNPC("Rogue H.A.M. M.E.L.T", null, "student_male", false);
            LoadNPC("Don Pecker", new List<string>() { "Hot" }, "student_male", false);
            LoadNPC("Time Knight", null, "student_male", false);

            LoadNPC("The Janitor", null, "", true);
            LoadNPC("The Princess", new List<string>() { "Crazed", "Crazed 2" }, "", true);

            // Loaded with the same names and count that UnloadNPCContent passes to
            // Sound.UnloadSoundEvents.
            Sound.LoadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.GoblinEnemy(content);
            EnemyContentLoader.HammeltEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
            EnemyContentLoader.TrollEnemy(content, true);
            EnemyContentLoader.BurnieBuzzardEnemy(content);
            EnemyContentLoader.TimeKnightBoss(content);
            EnemyContentLoader.DualBossHUD(content);

            //Boss
            if (!game.ChapterFour.ChapterBooleans["spawnedTimeKnight"])
            {
                // Runs only on the first entry, because the flag is set at the end of this block.
                // Re-entering the map keeps the existing boss instead of making a new one. The y
                // offset of mapRec.Y + 287 is the same base that Draw uses for the wrecked
                // chariot.
                chariot = new TimeKnightPhaseOne(new Vector2(6000, mapRec.Y + 287), "Time Knight's Chariot", game, ref player, this);
                chariot.SetHealthBarAtMax();
                chariot.facingRight = false;

                // Marks a boss fight, which Update, UpdateMapAnimations and both draw methods
                // test.
                game.CurrentChapter.BossFight = true;

                game.CurrentChapter.CurrentBoss = chariot;

                game.ChapterFour.ChapterBooleans["spawnedTimeKnight"] = true;
            }

        }

        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();

            // Same test as in Update. If the phase-one boss had gone off screen, entering the map
            // brings it back.
            if (game.ChapterFour.ChapterBooleans["spawnedTimeKnight"] && game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne && (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).offScreen)
            {
                (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).EnterMap();
            }

            //Stops enemies from making sounds before clearing them from the map
            foreach (Enemy e in enemiesInMap)
            {
                // Each enemy's sound object is freed before the list is cleared, so nothing keeps
                // playing from removed enemies.
                e.soundObject.FreeObject();
            }
            enemiesInMap.Clear();
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Rogue H.A.M. M.E.L.T", null, "student_male", false);
            UnloadNPC("Time Knight", null, "student_male", false);
            UnloadNPC("Don Pecker", new List<string>() { "Hot" }, "student_male", false);

            UnloadNPC("The Janitor", null, "", true);
            UnloadNPC("The Princess", new List<string>() { "Crazed", "Crazed 2" }, "", true);
            Sound.UnloadSoundEvents(new string[] { "object_axis_play", "object_axis_stop" }, 2);
        }

        public void SpawnSecondBoss()
        {
            // Keeps the player's offset from the chariot. For example, with the player at 6300 and
            // the chariot at 6000, deltaX is 300; once the chariot moves to 0, the player is
            // placed at 300.
            int deltaX = player.RecX - chariot.RecX;

            chariot.SetHealthBarAtMax();
            chariot.SetHealthBarAtMax_Dual();
            chariot.StopShakeHealthBar();
            chariot.trollFree = true;

            // Both the rectangle and the position are set, so the two agree after the move.
            chariot.RecX = 0;
            chariot.PositionX = 0;

            player.PositionX = chariot.RecX + deltaX;
            // Syncs the player's rectangle to the new position before the camera snaps to it.
            player.UpdatePosition();
            player.FacingRight = true;

            TimeKnight t3 = new TimeKnight(new Vector2(500, -451), "Time Knight", game, ref player, this, false);
            t3.UpdatePosition();
            t3.SetHealthBarAtMax();
            t3.SetHealthBarAtMax_Dual();
            
            t3.facingRight = false;
            // The knight becomes SecondBoss while CurrentBoss stays the chariot; the draw methods
            // look at both slots.
            t3.MakeSecondBoss();
            game.CurrentChapter.SecondBoss = t3;

            // UpdateMapAnimations reads this every frame to add bossWall and cap mapWidth at 4600.
            game.ChapterFour.ChapterBooleans["startedPhaseTwo"] = true;

            // The player was moved instantly, so the camera jumps with them instead of panning
            // across the map.
            game.Camera.SetCenterInstantly(player);
        }

        public void SpawnEnemyWave()
        {
            // Next(3, 6) yields 3, 4 or 5. The loop only fills up to that count, so enemies
            // already in the map count toward it and a wave can add nothing.
            enemyAmount = Game1.randomNumberGen.Next(3, 6);

            while (enemiesInMap.Count < enemyAmount)
            {
                //Add all enemies in the area
                Enemy e;
                // Picks 0 to 2 while the dictionary holds three names.
                int num = Game1.randomNumberGen.Next(enemyNamesAndNumberInMap.Count);

                switch (num)
                {
                    case 0:
                        // X is drawn from 100 left of the boss to 400 past its right edge; for a
                        // boss at RecX 6000 with width 1000, that is 5900 to 7399. Y is 100 to 299
                        // below mapRec.Y, and the rectangle passed in spans most of the map width.
                        e = new BurnieBuzzard(new Vector2(Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX - 100, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 400), Game1.randomNumberGen.Next(mapRec.Y + 100, mapRec.Y + 300)),
                            "Burnie Buzzard", game, ref player, this, new Rectangle(300, mapRec.Y + 300, mapWidth - 600, 500), Enemy.EnemyLevel.ch4Tier3);
                        e.Hostile = true;
                        // Staggers appearances by a random 0 to 159.
                        e.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        e.UpdateRectangles();
                        AddEnemyToEnemyList(e);
                        // The per-name counters only ever go up here.
                        enemyNamesAndNumberInMap["Burnie Buzzard"]++;
                        break;
                    case 1:
                        e = new Goblin(new Vector2(0, 0), "Goblin", game, ref player, this, Enemy.EnemyLevel.ch4Tier3);
                        // Places the enemy 200 to 800 past the boss's right edge, then clamps to
                        // 300..mapWidth - 500. With the boss at 6000 and width 1000, Next(7200,
                        // 7800) clamps down to at most 7500; in phase two, with mapWidth 4600, the
                        // cap is 4100.
                        monsterX = Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 200, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 800);
                        monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500);
                        // Puts its feet 10 above the chosen platform's top; this needs e.Rec, so
                        // the enemy is built before its position is known.
                        monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;

                        e.Position = new Vector2(monsterX, monsterY);
                        e.Hostile = true;
                        e.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        e.UpdateRectangles();
                        AddEnemyToEnemyList(e);
                        enemyNamesAndNumberInMap["Goblin"]++;
                        break;
                    case 3:
                    case 2:
                        // Placed exactly like the goblin, and told to stay on its platform.
                        e = new CorruptedHAMMELT(new Vector2(0, 0), "Corrupted H.A.M. M.E.L.T", game, ref player, this, 200, Enemy.EnemyLevel.ch4Tier3, CorruptedHAMMELT.RandomMoveType.stayOnPlat, null);
                        monsterX = Game1.randomNumberGen.Next(game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 200, game.CurrentChapter.CurrentBoss.RecX + game.CurrentChapter.CurrentBoss.Rec.Width + 800);
                        monsterX = HelperMethods.Clamp(monsterX, 300, mapWidth - 500);
                        monsterY = platforms[platformNum].Rec.Y - e.Rec.Height - 10;

                        e.Position = new Vector2(monsterX, monsterY);
                        e.Hostile = true;
                        e.TimeBeforeSpawn = Game1.randomNumberGen.Next(160);
                        e.UpdateRectangles();
                        AddEnemyToEnemyList(e);
                        enemyNamesAndNumberInMap["Corrupted H.A.M. M.E.L.T"]++;
                        break;
                }
            }
        }
        
        public override void PlayBackgroundMusic()
        {
            // Called every frame from Update with the map's current track name.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_desert");
        }
        
        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // The left portal can be used only while the phase-one boss is off screen; otherwise
            // it is disabled every frame.
            if (game.ChapterFour.ChapterBooleans["spawnedTimeKnight"] && game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne && (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).offScreen)
            {
                toBossDesert3.IsUseable = true;
            }
            else
            {
                toBossDesert3.IsUseable = false;
            }

            // Once the knight is defeated, the right portal opens; nothing in Update closes it
            // again.
            if (game.ChapterFour.ChapterBooleans["defeatedTimeKnight"])
                toBossDesert2.IsUseable = true;

            star.Update();

            if (game.ChapterFour.ChapterBooleans["chariotDestroyed"])
            {
                // The border animates only after the chariot is destroyed, matching the branch in
                // Draw that shows it.
                HelperMethods.UpdateAnimation(ref borderDelay, 5, ref borderFrame, 1);
            }

            // Counts down to zero and stops there, ending any glitch GlitchMap started.
            if (glitchTimer > 0)
            {
                glitchTimer--;
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            SetCameraLockY(290);

            // Holds the camera 50 to the left during phase one. Afterwards it eases back by 2 per
            // frame, so from -50 it reaches exactly 0 after 25 frames.
            if (game.ChapterFour.ChapterBooleans["spawnedTimeKnight"] && game.CurrentChapter.BossFight && game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne)
            {
                cameraOffset.X = -50;
            }
            else if (cameraOffset.X < 0)
            {
                cameraOffset.X += 2;
            }

            // Checked every frame, so the wall and width follow the flags. The Contains checks
            // keep bossWall from being added twice or removed when absent.
            if (game.ChapterFour.ChapterBooleans["startedPhaseTwo"])
            {
                if (!game.ChapterFour.ChapterBooleans["defeatedTimeKnight"])
                {
                    if (!platforms.Contains(bossWall))
                    {
                        platforms.Add(bossWall);
                    }
                    // Matches bossWall's left edge, keeping the arena to the left of the wall
                    // until the knight is defeated; 8000 restores the constructor's width.
                    mapWidth = 4600;

                }
                else
                {
                    if (platforms.Contains(bossWall))
                    {
                        platforms.Remove(bossWall);
                    }
                    mapWidth = 8000;

                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // Sits near the right edge of the 8000-wide map and starts disabled; Update enables it
            // after the knight is defeated.
            toBossDesert2 = new Portal(7800, platforms[0], "Boss Desert 3", Portal.DoorType.none);

            toBossDesert2.IsUseable = false;
            // Sits at the left edge; Update decides each frame whether it can be used.
            toBossDesert3 = new Portal(50, platforms[0], "Boss Desert 3", Portal.DoorType.none);
        }

        public override void Draw(SpriteBatch s)
        {
            // The base map is drawn first, so the chariot pieces appear over it.
            base.Draw(s);

            if (game.ChapterFour.ChapterBooleans["chariotDestroyed"])
            {
                // The wreck uses the same mapRec.Y + 287 base as the chariot's spawn. The wheels
                // are rotated by 1 and 130 degrees around their own centers.
                s.Draw(game.EnemySpriteSheets["machineDestroyed"], new Vector2(0, mapRec.Y + 287), null, Color.White);
                s.Draw(game.EnemySpriteSheets["wheel"], new Vector2(451, mapRec.Y + 287 + 742), null, Color.White, MathHelper.ToRadians(1), new Vector2(game.EnemySpriteSheets["wheel"].Width / 2, game.EnemySpriteSheets["wheel"].Height / 2), 1, SpriteEffects.None, 0.0f);
                s.Draw(game.EnemySpriteSheets["wheel"], new Vector2(716, mapRec.Y + 287 + 742), null, Color.White, MathHelper.ToRadians(130), new Vector2(game.EnemySpriteSheets["wheel"].Width / 2, game.EnemySpriteSheets["wheel"].Height / 2), 1, SpriteEffects.None, 0.0f);
                s.Draw(game.EnemySpriteSheets["wheelCenters"], new Vector2(441, mapRec.Y + 287 + 732), null, Color.White);

                s.Draw(Game1.whiteFilter, new Rectangle(-100, mapRec.Y - 100, -355, 2000), Color.Black);
                // The +1 means the border sheet names start at 1 while borderFrame starts at 0.
                s.Draw(game.EnemySpriteSheets["border" + (borderFrame + 1)], new Vector2(-460, mapRec.Y + 25), null, Color.White);
            }
            else if (game.CurrentChapter.BossFight)
            {
                // The live chariot is drawn by whichever boss slot holds the phase-one boss,
                // current first and then second.
                if (game.CurrentChapter.CurrentBoss != null && game.CurrentChapter.CurrentBoss is TimeKnightPhaseOne)
                {
                    (game.CurrentChapter.CurrentBoss as TimeKnightPhaseOne).DrawChariot(s);
                }
                else if (game.CurrentChapter.SecondBoss != null && game.CurrentChapter.SecondBoss is TimeKnightPhaseOne)
                {
                    (game.CurrentChapter.SecondBoss as TimeKnightPhaseOne).DrawChariot(s);
                }
            }
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Sets each portal's destination: the left portal leads to this map's right portal,
            // and the right portal leads to BossDesert2's toBossDesert3.
            portals.Add(toBossDesert3, toBossDesert2);
            portals.Add(toBossDesert2, BossDesert2.toBossDesert3);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.90f, this, game));
            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            // Layers are drawn back to front, each in its own Begin/End with its own camera
            // factor: 0.1 sky, 0.11 moon, 0.18 hover, 0.29, 0.32 and 0.35 parallax, and 1 for the
            // back layer.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.1f, this, game));

            if (glitchTimer > 0)
            {
                // Each glitched layer is drawn at 3.030303 scale, while its normal texture is
                // drawn at 1.
                if (glitchNum == 0)
                    s.Draw(skyGlitch1, new Vector2(-1800, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
                else
                    s.Draw(skyGlitch2, new Vector2(-1800, mapRec.Y), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.None, 0);
            }
            else
                s.Draw(leftSky, new Vector2(-1800, mapRec.Y), Color.White);

            // The shooting star shares the sky's slow transform, so it scrolls with the sky.
            star.Draw(s, shootingStar);
            s.End();

            //moon
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(.11f, 0.98f, this, game));
            s.Draw(moon, new Vector2(750, mapRec.Y), Color.White);
            s.End();


            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransformWithVertParallax(0.18f, 0.98f, this, game));

            // The knight's hover is drawn here only in phase two, when SecondBoss is a TimeKnight,
            // so it lands between the moon and the parallax hills.
            if (game.CurrentChapter.BossFight && game.CurrentChapter.SecondBoss != null && game.CurrentChapter.SecondBoss is TimeKnight)
            {
                (game.CurrentChapter.SecondBoss as TimeKnight).DrawHover(s);
            }

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.29f, this, game));
            
            if (glitchTimer > 0)
            {
                // Parallax layers are flipped horizontally in both their normal and glitched
                // forms.
                if (glitchNum == 0)
                    s.Draw(parallax3Glitch1, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(parallax3Glitch2, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
            }
            else
                s.Draw(parallax3, new Vector2(-200, mapRec.Y + 538), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0);

            s.End();
            
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.32f, this, game));

            if (glitchTimer > 0)
            {
                if (glitchNum == 0)
                    s.Draw(parallax2Glitch1, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(parallax2Glitch2, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
            }
            else
                s.Draw(parallax2, new Vector2(-100, mapRec.Y + 677), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(.35f, this, game));

            if (glitchTimer > 0)
            {
                if (glitchNum == 0)
                    s.Draw(parallax1Glitch1, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(parallax1Glitch2, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 3.030303f, SpriteEffects.FlipHorizontally, 0);
            }
            else
                s.Draw(parallax1, new Vector2(0, mapRec.Y + 754), null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1f, this, game));

            // At factor 1 this layer moves with the world; two 4000-wide halves cover the full
            // 8000 width.
            if (glitchTimer > 0)
            {
                if (glitchNum == 0)
                {
                    s.Draw(backGlitch11, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                    s.Draw(backGlitch12, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
                }
                else
                {
                    s.Draw(backGlitch21, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                    s.Draw(backGlitch22, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
                }
            }
            else
            {
                s.Draw(back1, new Rectangle(0, mapRec.Y, 4000, 1200), Color.White);
                s.Draw(back2, new Rectangle(4000, mapRec.Y, 4000, 1200), Color.White);
            }

            s.End();

        }

        public void GlitchMap()
        {
            // The variant is re-rolled only when the timer is below 6. Calls while it is still 8,
            // 7 or 6 keep the current look, and later calls may switch it.
            if (glitchTimer < 6)
            {
                glitchNum = Game1.randomNumberGen.Next(2);
            }
            // Always resets to 8, so a glitch lasts 8 Update frames after the latest call.
            glitchTimer = 8;
        }
    }
}
