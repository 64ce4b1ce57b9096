/*
 * Runs one side-scrolling level: the constructor sets the level's size, platforms, portals,
 * barrels and huts, and LoadContent loads the art, resets destroyed huts, seeds the cannonball
 * timers and starts the positional ambience. Each Update plays ambience and music, steps the rain
 * cycle, keeps up to enemyAmount flying enemies alive, and runs a fixed pool of seven cannonball
 * slots whose timers trigger drops at set x positions. Drawing is layered:
 * DrawBackgroundAndParallax draws scrolling layers and the background panels, Draw adds
 * cannonballs, and DrawParallaxAndForeground draws foreground objects, foreground art and a
 * full-screen rain overlay. backgroundTimer, advanced in UpdateMapAnimations, picks which of two
 * frame sets the background and foreground use. Rain state is static, so the rain methods work
 * without an instance and every instance shares one weather cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using WwiseSharp;

namespace CynoNix
{
    class MostlyABattlefield : MapClass
    {
        /// <summary>
        /// Static so that other levels can pair their own portals with these, in the same way
        /// SetDestinationPortals reads NotABattlefield.toMostlyABattlefield.
        /// </summary>
        public static Portal toFort, toNotABattlefield;
        /// <summary>
        /// rainFrame only takes the values 0 to 2, so this list must hold at least three textures.
        /// </summary>
        static List<Texture2D> rain;
        static int rainFrame, rainFrameDelay=5;
        /// <summary>
        /// Opacity of the rain overlay; UpdateRain moves it by 0.005 per update toward 1 while
        /// raining and toward 0 otherwise.
        /// </summary>
        public static float rainAlpha = 0;
        public static bool raining = false;
        Texture2D foreground11, foreground12, foreground21, foreground22;
        Texture2D cannonballSprite, parallax, parallax2;
        Texture2D back11, back12, back21, back22, back31, back32;
        Texture2D hutSprite;

        /// <summary>
        /// Counts 0 to 10 and then wraps. Values 0 to 4 pick the "11/21/31" textures and 5 to 10
        /// pick the "12/22/32" textures, so the two frame sets swap every 5 or 6 updates.
        /// </summary>
        int backgroundTimer = 0;

        /// <summary>
        /// Both countdowns are in updates and are drawn from Next(7000, 30000), which gives 7000 to
        /// 29999.
        /// </summary>
        public static int timeUntilRain;
        public static int timeUntilRainEnds;

        Dictionary<string, Texture2D> lava;
        /// <summary>
        /// One slot per drop point. An empty slot waits on its timer; a live slot holds its timer
        /// at int.MaxValue, so it cannot fire again until the ball finishes.
        /// </summary>
        Cannonball[] cannonballs;
        int[] cannonballTimers;
        int cannonballAmount = 7;
        int lavaFrame, lavaDelay = 3;

        SoundEmitter amb1;
        public MostlyABattlefield(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {
            // mapRec starts at y 0, so every "mapRec.Y + n" position below is n pixels from the
            // top of the level.
            mapHeight = 720;
            mapWidth = 9744;
            mapName = "Mostly a Battlefield";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            // Upper limit for the flying enemies kept alive by RespawnFlyingEnemies and checked in
            // Update.
            enemyAmount = 2;

            yScroll = false;

            // AddPlatforms must run before SetPortals, because both portals are placed on
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            cannonballs = new Cannonball[cannonballAmount];
            cannonballTimers = new int[cannonballAmount];

            // The key matches the name that RespawnFlyingEnemies gives every JetpackTroll.
            enemyNamesAndNumberInMap.Add("Sky Patroll", 0);

            // timeUntilRain is static, so building the level restarts the dry spell for the shared
            // rain cycle.
            timeUntilRain = Game1.randomNumberGen.Next(7000, 30000);

            // Ten barrels at fixed x positions. Only the last three pass true as the final
            // constructor argument.
            interactiveObjects.Add("1", new FloatingTV(game, 9158, mapRec.Y + 238, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("2", new FloatingTV(game, 6306, mapRec.Y + 187, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("3", new FloatingTV(game, 2986, mapRec.Y + 187, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("4", new FloatingTV(game, 4672, mapRec.Y + 166, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("5", new FloatingTV(game, 8467, mapRec.Y + 278, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("6", new FloatingTV(game, 5454, mapRec.Y + 158, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("7", new FloatingTV(game, 2602, mapRec.Y + 256, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("8", new FloatingTV(game, 5042, mapRec.Y + 293, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("9", new FloatingTV(game, 278, mapRec.Y + 293, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("10", new FloatingTV(game, 646, mapRec.Y + 362, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });

            // The huts are built with Game1.whiteFilter as their sprite. LoadContent swaps in
            // hutSprite and resets any hut already marked finished.
            interactiveObjects.Add("11", new GoblinHut(game, 1377, mapRec.Y + 40 + 610, Game1.whiteFilter, 0, 0.0f, true, Enemy.EnemyLevel.basic, false) { facingRight = false });
            interactiveObjects.Add("12", new GoblinHut(game, 2044, mapRec.Y + 40 + 610, Game1.whiteFilter, 0, 0.0f, true, Enemy.EnemyLevel.basic, false) { facingRight = true });
            interactiveObjects.Add("13", new GoblinHut(game, 3325, mapRec.Y + 40 + 610, Game1.whiteFilter, 0, 0.0f, true, Enemy.EnemyLevel.basic, false) { facingRight = true });
            interactiveObjects.Add("14", new GoblinHut(game, 6569, mapRec.Y + 40 + 610, Game1.whiteFilter, 0, 0.0f, true, Enemy.EnemyLevel.basic, false) { facingRight = false });
            interactiveObjects.Add("15", new GoblinHut(game, 7943, mapRec.Y + 40 + 610, Game1.whiteFilter, 0, 0.0f, true, Enemy.EnemyLevel.basic, false) { facingRight = true });

            currentBackgroundMusic = Sound.MusicNames.battlefield_phase_2;
        }
        public override void LoadContent()
        {
            base.LoadContent();
            back11 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background11");
            back21 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background21");
            back31 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background31");
            back12 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background12");
            back22 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background22");
            back32 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\background32");
            foreground11 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\fore11");
            foreground12 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\fore12");
            foreground21 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\fore21");
            foreground22 = content.Load<Texture2D>("Maps\\History\\Glitches\\MostlyABattlefield\\fore22");

            hutSprite = content.Load<Texture2D>("Maps\\History\\OutsideFort\\GoblinHut");

            foreach (var obj in interactiveObjects)
            {
                // A hut finished on an earlier visit is reset here, so it is intact again each
                // time content loads.
                if (obj.Value is GoblinHut)
                {
                    if (obj.Value.finished)
                        (obj.Value as GoblinHut).Reset();
                    obj.Value.Sprite = hutSprite;
                }
            }
            LoadRain(content);
            cannonballSprite = content.Load<Texture2D>("Maps\\History\\Battlefield\\CannonballSheet");

            lava = ContentLoader.LoadContent(content, "Maps\\Literature\\TheCellar\\lava");
            parallax = content.Load<Texture2D>("Maps\\Literature\\TheCellar\\parallax");
            parallax2 = content.Load<Texture2D>("Maps\\Literature\\TheCellar\\parallax2");

            // Each slot's first drop is staggered to a random 180 to 359 updates.
            for (int i = 0; i < cannonballAmount; i++)
            {
                cannonballTimers[i] = Game1.randomNumberGen.Next(180, 360);
            }

            Sound.LoadSoundEvents(new string[] { "object_repair_start", "object_repair_stop" }, 2);

            // Starts the positional ambience as soon as content is loaded.
            SetSoundEmittersOnEnter();

            LoadNPC("Hologram", null, "student_male", false);
            LoadNPC("Portal Repair Specialist", null, "student_male", false);
        }
        public override void SetSoundEmittersOnEnter()
        {
            base.SetSoundEmittersOnEnter();
            // Clearing first keeps repeated entries from piling up emitters.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref amb1, 3931, 24, true);
            amb1.Update();
            // One sound object is heard from five points spaced about 433 px apart along x 4252 to
            // 5985. This spreads a single ambience event over the middle of the level.
            List<WwiseSharpTransform> positions= new List<WwiseSharpTransform>() { new WwiseSharpTransform(4252, mapRec.Y + 345, 0), new WwiseSharpTransform(4685, mapRec.Y + 345, 0), new WwiseSharpTransform(5119, mapRec.Y + 345, 0), new WwiseSharpTransform(5552, mapRec.Y + 345, 0), new WwiseSharpTransform(5985, mapRec.Y + 345, 0) };
            Sound.SetMultiplePositions(amb1.soundObject,positions.ToArray(), (ushort)positions.Count);
            Sound.PlaySoundEvent(amb1.soundObject, "tear_ambience_castle_depths_play");
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Hologram", null,"student_male",false);
            UnloadNPC("Portal Repair Specialist", null, "student_male", false);
        }
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SkyPatrollEnemy(content);
            EnemyContentLoader.NurseGoblinEnemy(content);
            EnemyContentLoader.BomblinEnemy(content);
            EnemyContentLoader.GoblinMortarEnemy(content);
            EnemyContentLoader.SharedGoblinSounds();
            EnemyContentLoader.GoblinEnemy(content); 
        }
        public override void RespawnFlyingEnemies(Rectangle bounds)
        {
            base.RespawnFlyingEnemies(bounds);
            // With no enemies left, two are placed at x 1000 and x 6500, one near each end of the
            // play area. Each sits 10 px above the top of platforms[platformNum].
            if (enemiesInMap.Count == 0)
            {
                JetpackTroll m = new JetpackTroll(pos, "Sky Patroll", game, ref player, this, bounds, Enemy.EnemyLevel.ch4Tier2);

                monsterY = platforms[platformNum].Rec.Y - m.Rec.Height - 10;
                m.Position = new Vector2(1000, monsterY);
                m.UpdateRectangles();
                m.SpawnWithPoof = false;
                AddEnemyToEnemyList(m);
                JetpackTroll m2 = new JetpackTroll(pos, "Sky Patroll", game, ref player, this, bounds, Enemy.EnemyLevel.ch4Tier2);

                monsterY = platforms[platformNum].Rec.Y - m2.Rec.Height - 10;
                m2.Position = new Vector2(6500, monsterY);
                m2.UpdateRectangles();
                m2.SpawnWithPoof = false;
                AddEnemyToEnemyList(m2);
            }
            else if (enemiesInMap.Count < enemyAmount)
            {
                JetpackTroll m = new JetpackTroll(pos, "Sky Patroll", game, ref player, this, bounds, Enemy.EnemyLevel.ch4Tier2);

                monsterY = platforms[platformNum].Rec.Y - m.Rec.Height - 10;
                m.Position = new Vector2(monsterX, monsterY);
                m.UpdateRectangles();
                m.SpawnWithPoof = false;
                AddEnemyToEnemyList(m);
            }
        }
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            // Lets Update spawn flying enemies again until the count reaches enemyAmount.
            spawnEnemies = true;
            // Each live cannonball is marked finished and removed. i-- makes the loop check the
            // same slot again; it is now null, so the loop moves on.
            for (int i = 0; i < cannonballs.Length; i++)
            {
                if (cannonballs[i] != null)
                {
                    cannonballs[i].finished = true;
                    cannonballs[i] = null;
                    i--;
                }
            }
            // A fresh array is all zeros, so on the next Update every timer drops to -1 and all
            // seven cannonballs fall at once.
            cannonballTimers = new int[cannonballAmount];
        }
        public override void PlayAmbience()
        {
            base.PlayAmbience();
            // Feeds the player's x (0 to 9744) to the blend parameter, so the lava ambience
            // changes as the player crosses the level.
            Sound.SetRTPC("ambience_lava_field_blend", player.PositionX);
            Sound.PlayAmbience("ambience_lava_field");
            // The rain loop starts only once the overlay is past 0.15. During a fade-in from 0
            // that takes about 30 updates (0.15 / 0.005).
            if (raining && rainAlpha> 0.15f)
            {
                Sound.PlayAmbience("ambience_rain_outdoors");
            }
            else
            {
                Sound.StopAmbience("ambience_rain_outdoors");
            }
        }
        public override void PlayBackgroundMusic()
        {
            // The track name is the enum member's name, with "_play" passed as the suffix.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false,"_play");
        }
        public override void Update()
        {

            // Runs once per frame, in order: sound, weather, ground enemies, flying enemies, then
            // the cannonball slots.
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();
            UpdateRain();
            RespawnGroundEnemies();
            if (spawnEnemies == true)
                RespawnFlyingEnemies(new Rectangle(300, 100, MapWidth - 400, 300));

            // Spawning stays off until ResetMapAssetsOnEnter turns it on again.
            if (enemiesInMap.Count >= enemyAmount)
                spawnEnemies = false;

            for (int i = 0; i < cannonballAmount; i++)
            {
                if (cannonballs[i] != null)
                {
                    cannonballs[i].Update();
                    if (cannonballs[i].finished)
                    {
                        // A finished ball frees its slot, and the slot gets a new random 180 to
                        // 359 update wait. i-- checks the now-empty slot once more, and the loop
                        // then moves on.
                        cannonballs[i] = null;
                        cannonballTimers[i] = Game1.randomNumberGen.Next(180, 360);
                        i--;
                        continue;
                    }
                }
            }
            for (int i = 0; i < cannonballAmount; i++)
            {
                // Live slots count down from int.MaxValue, so in practice they never reach zero.
                // Only empty slots can fire.
                cannonballTimers[i]--;

                if (cannonballTimers[i] <= 0)
                {
                    // The slot index picks a fixed drop point. Every start height is 145 px above
                    // its listed figure: slot 0 starts at y 155 - 145 = 10. Any slot past 6 would
                    // reach default and never drop.
                    switch (i)
                    {
                        case 0:
                            cannonballs[i] = new Cannonball(625, mapRec.Y + 155 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 1:
                            cannonballs[i] = new Cannonball(1918, mapRec.Y + 137 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 2:
                            cannonballs[i] = new Cannonball(2530, mapRec.Y + 138 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 3:
                            cannonballs[i] = new Cannonball(3673, mapRec.Y + 144 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 4:
                            cannonballs[i] = new Cannonball(6901, mapRec.Y + 144 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 5:
                            cannonballs[i] = new Cannonball(8203, mapRec.Y + 155 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        case 6:
                            cannonballs[i] = new Cannonball(8602, mapRec.Y + 137 - 145, cannonballSprite, 1250, true, false);
                            cannonballTimers[i] = int.MaxValue;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // The lava dictionary is looked up by "lava" + lavaFrame, so every frame this can
            // produce must exist as a key.
            HelperMethods.UpdateAnimation(ref lavaDelay, 3, ref lavaFrame, 31);

            // With the > 10 check, the cycle has 11 steps (0 to 10). The draw methods switch frame
            // sets at 5.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }
        }
        public override void SetPortals()
        {
            base.SetPortals();
            // The exit to the fort is near the right end of the 9744 px level, and the other exit
            // is at x 50 on the left. Both stand on platforms[0].
            toFort = new Portal(9550, platforms[0], mapName, Portal.DoorType.none);
            toNotABattlefield = new Portal(50, platforms[0], this.mapName, Portal.DoorType.none);
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Cannonballs are drawn after the base map content, so they appear on top of it.
            for (int i = 0; i < cannonballAmount; i++)
            {
                if (cannonballs[i] != null)
                {
                    cannonballs[i].Draw(s);
                }
            }
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            // Each pair links this level's exit to the arriving portal on the neighbouring level.
            // Those static portals must already exist when this runs.
            portals.Add(toNotABattlefield, NotABattlefield.toMostlyABattlefield);
            portals.Add(toFort, StoneFortCentral.toGlitchMap);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {


            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            // Only objects flagged Foreground are drawn here, in front of the player layer.
            foreach (var obj in interactiveObjects)
            {
                if (obj.Value.Foreground == true)
                {
                    obj.Value.Draw(s);
                }
            }


            // Uses the same backgroundTimer split as the background, so foreground and background
            // flicker together.
            if (backgroundTimer < 5)
            {
                s.Draw(foreground11, new Vector2(0, mapRec.Y + 534), Color.White);
                s.Draw(foreground21, new Vector2(7530, mapRec.Y + 595), Color.White);
            }
            else
            {
                s.Draw(foreground12, new Vector2(0, mapRec.Y + 534), Color.White);
                s.Draw(foreground22, new Vector2(7530, mapRec.Y + 595), Color.White);
            }
            s.End();

            // Rain is drawn last and in its own batch, so it covers everything else.
            DrawRain(s);
        }

        public static void DrawRain(SpriteBatch s)
        {
            if (rainAlpha > 0)
            {
                // In co-op the screen is split into viewports. Switching to the default viewport
                // makes the rain cover the whole window, and the split viewport is restored
                // afterwards.
                if (Game1.g.coOpMode)
                {
                    Game1.g.previousViewport = Game1.g.GraphicsDevice.Viewport;
                    Game1.g.GraphicsDevice.Viewport = Game1.g.defaultViewport;
                }
                // The static transform keeps the overlay fixed to the screen instead of the world.
                s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game1.currentMenuEffect, Game1.g.Camera.StaticTransform);
                // A black wash darkens the scene by up to 15%: at rainAlpha 1 the tint is 0.15,
                // and at 0.5 it is 0.075.
                s.Draw(Game1.whiteFilter, new Rectangle(-200, 0, 1477, 720), Color.Black * 0.15f * rainAlpha);
                s.Draw(rain[rainFrame], new Rectangle(-200, 0, 1477, 720), Color.White * rainAlpha);
                s.End();
                if (Game1.g.coOpMode)
                {
                    Game1.g.GraphicsDevice.Viewport = Game1.g.previousViewport;
                }
            }
        }
        public static void LoadRain(ContentManager content)
        {
            // Only the dictionary's textures are kept. rainFrame indexes them in the order the
            // dictionary lists them.
            rain = ContentLoader.LoadContent(content, "Maps\\Noir\\Alleyway\\Rain").Values.ToList();

        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.8f, this, game));
            s.End();

            // Each layer gets its own batch and its own scroll factor, from 0.3 for the farthest
            // to 1 for the layer that moves with the world. The higher the factor, the faster the
            // layer moves past.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.3f, this, game));
            // LinearWrap with a source rectangle MapWidth wide repeats the texture across the
            // whole level. Height - 1 leaves out the texture's last row.
            s.Draw(parallax2, new Vector2(0, mapRec.Y - 802), new Rectangle(0, 0, MapWidth, parallax2.Height - 1), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.4f, this, game));
            // The lava strip is 327 px tall and starts at y 393, so it reaches the bottom of the
            // 720 px level.
            s.Draw(lava["lava" + lavaFrame], new Vector2(0, mapRec.Y + 393), new Rectangle(0, 0, MapWidth, 327), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(0.5f, this, game));
            s.Draw(parallax, new Vector2(0, mapRec.Y - 765), new Rectangle(0, 0, MapWidth, parallax.Height - 1), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));

            // The background is three panels placed at x 0, 4096 and 8192, and each panel has two
            // frames picked by backgroundTimer.
            if (backgroundTimer < 5)
            {
                s.Draw(back11, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back21, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back31, new Vector2(8192, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(4096, mapRec.Y), Color.White);
                s.Draw(back32, new Vector2(8192, mapRec.Y), Color.White);
            }
            s.End();
        }

        public static void UpdateRain()
        {
            // Animation only runs while the overlay is visible. It advances one frame every 4
            // updates (5 on the first pass, from the field's starting value) and cycles 0, 1, 2.
            if (rainAlpha > 0)
            {
                rainFrameDelay--;
                if (rainFrameDelay <= 0)
                {
                    rainFrameDelay = 4;
                    rainFrame++;
                    if (rainFrame > 2)
                        rainFrame = 0;
                }
            }

            // A dry spell fades the overlay out at 0.005 per update. That takes 200 updates from
            // full strength, and the countdown to the next rain runs at the same time.
            if (!raining)
            {
                if (rainAlpha > 0)
                {
                    rainAlpha -= 0.005f;
                }

                timeUntilRain--;
                if (timeUntilRain <= 0)
                {
                    // When rain starts, the overlay fades in over up to 200 updates, and a new
                    // rain length of 7000 to 29999 updates is drawn.
                    raining = true;
                    timeUntilRainEnds = Game1.randomNumberGen.Next(7000, 30000);
                }
            }
            else
            {
                if (rainAlpha < 1f)
                {
                    rainAlpha += 0.005f;
                }

                timeUntilRainEnds--;
                if (timeUntilRainEnds <= 0)
                {
                    // When rain ends, a new dry spell length is drawn, and the overlay begins
                    // fading out on the next update.
                    raining = false;
                    timeUntilRain = Game1.randomNumberGen.Next(7000, 30000);
                }
            }
        }
    }
}
