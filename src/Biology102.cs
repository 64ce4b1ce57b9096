/*
 * Runs one underwater level from setup to drawing. The constructor places platforms, portals, note
 * stands, bananas, barrels, chests, a quest sign and a character, and LoadContent later attaches
 * textures to those objects, so the constructor must run first. Each Update tests the player
 * against the water rectangle to switch swimming on or off and spawn splashes. It also unlocks
 * portals from banana and quest state and respawns mice and frogs until enemyAmount is reached.
 * The quest sign then completes once the map is emptied. The draw passes layer far background,
 * parallax, grades, bubbles, the tear animation, cave walls that fade out, and the water surface,
 * each under its own camera transform.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Linq;

namespace CynoNix
{
    public class Biology102 : MapClass
    {
        /// <summary>
        /// Static so other maps can pair with these portals, in the same way SetDestinationPortals
        /// here reads TerrysToys.toBiology102 and Biology101.toBiology102.
        /// </summary>
        public static Portal toTerrysToys;
        public static Portal toRift;
        public static Portal toBiology101;

        #region variables

        #region rec
        /// <summary>
        /// Area in which the player counts as underwater; its top sits 620 pixels below the top of
        /// the map.
        /// </summary>
        Rectangle waterRec;
        #endregion

        #region static
        /// <summary>
        /// Opacity of the left cave overlay, moved by 0.05 per foreground draw toward 0 or 1
        /// depending on where the player stands; wallAlpha2 does the same for the right overlay.
        /// </summary>
        float wallAlpha = 1;
        float wallAlpha2 = 1;
        #endregion

        #region Textures
        Texture2D cave;
        Texture2D caveRight;
        Texture2D foreground;
        Texture2D water1;
        Texture2D water2;
        Texture2D bananas;
        Texture2D parallaxBack;
        Texture2D parallax1;
        Texture2D parallax2;
        Texture2D grade;
        Texture2D grade2;
        Texture2D farBack;
        List<SplashEffect> splashes;
        #endregion

        #region NPCs
        NoteStand standOne;
        NoteStand standTwo;
        NoteStand standThree;
        Banana banana;
        Banana banana2;
        Banana banana3;
        Banana banana4;
        MapQuestSign sign;
        #endregion

        #region rip
        /// <summary>
        /// ripDelay and ripFrame are advanced by HelperMethods.UpdateAnimation; ripFrame picks a
        /// tear texture by its position in the rip dictionary.
        /// </summary>
        int ripDelay = 5;
        int ripFrame;
        SoundEmitter tear;
        Dictionary<string, Texture2D> rip;
        #endregion

        #region Splash
        Dictionary<string, Texture2D> splash;
        #endregion

        #region Bubbles
        Dictionary<string, Texture2D> bubbles;
        Dictionary<string, Texture2D> foregroundBubbles;
        Bubbles b1;
        Bubbles b2;
        Bubbles b3;
        ForegroundBubbles foreBubbles;
        #endregion

        #region Jarod
        JarodKhan jarod;
        #endregion
        #endregion

        public Biology102(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapWidth = 7600;
            mapHeight = 1900;
            mapName = "Biology 102";
            // With mapHeight 1900 the map's top is at Y = -1900 + 1080 = -820, and most positions
            // below are given as offsets from that Y.
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1800);
            enemyAmount = 14;
            yScroll = true;
            zoomLevel = 0.95F;

            // Platforms are added before SetPortals because the portals are built on platforms[0]
            // and platforms[2].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            mapWithMapQuest = true;

            // Only one sign is registered, so the ElementAt(0) lookup in Update always reaches it;
            // its rewards are the textbook, helmet and experience listed here.
            sign = new MapQuestSign(3720, mapRec.Y + 135, "Clear the area of enemies", new List<MapQuestTask>(), player, new List<object>() { new Textbook(quest: true), new SpaceHelmet(), new Experience(23000) });
            mapQuestSigns.Add("1", sign);
            currentBackgroundMusic = Sound.MusicNames.none;
            // With mapRec.Y = -820 the water starts at Y = -200 and reaches 1900 pixels further
            // down, past the bottom of the map.
            waterRec = new Rectangle(0, mapRec.Y + 620, mapWidth, mapHeight);
            splashes = new List<SplashEffect>();

            standOne = new NoteStand(948, mapRec.Y + 373, player, false, "PLEASE DO NOT STRIKE THE BANANAS", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025F);
            standTwo = new NoteStand(1948, 450, player, false, "...PLEASE DO NOT STRIKE THE BANANAS", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025F);
            standThree = new NoteStand(2206, mapRec.Y + 1234, player, false, "You will pay for this.", true, false, DarylHoldingSomethingMenu.HoldingThing.Paper, 60, 0.025F);
            // The third stand stays hidden until the first banana reports Finished in Update.
            standThree.IsHidden = true;
            interactiveObjects.Add("1", standOne);
            interactiveObjects.Add("2", standTwo);
            interactiveObjects.Add("3", standThree);

            banana = new Banana(game, 1899, mapRec.Y + 1052);
            interactiveObjects.Add("4", banana);

            banana2 = new Banana(game, 4042, mapRec.Y + 1069, false, true);
            interactiveObjects.Add("5", banana2);

            banana3 = new Banana(game, 3991, mapRec.Y + 1103);
            interactiveObjects.Add("6", banana3);

            banana4 = new Banana(game, 6092, mapRec.Y + 1069);
            banana4.facingRight = false;
            interactiveObjects.Add("7", banana4);

            b1 = new Bubbles(2025, mapRec.Y + 731, game);
            b2 = new Bubbles(4281, mapRec.Y + 613, game);
            b3 = new Bubbles(5500, mapRec.Y + 635, game);

            foreBubbles = new ForegroundBubbles(2127, mapRec.Y + 751, game);


            // Both counters must exist before the first respawn, because RespawnGroundEnemies
            // reads them with the dictionary indexer, which throws on a missing key.
            enemyNamesAndNumberInMap.Add("Future Frog", 0);
            enemyNamesAndNumberInMap.Add("Pogo the Mouse", 0);

            // Red and green bacteria barrels share every setting except their type and position.
            interactiveObjects.Add("8", new Barrel(game, 3415, mapRec.Y + 929, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("9", new Barrel(game, 4591, mapRec.Y + 930, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("10", new Barrel(game, 1059, mapRec.Y + 1068, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("11", new Barrel(game, 6134, mapRec.Y + 1120, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("12", new Barrel(game, 5613, mapRec.Y + 842, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("13", new Barrel(game, 7084, mapRec.Y + 1092, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("14", new Barrel(game, 6601, mapRec.Y + 998, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));
            interactiveObjects.Add("15", new Barrel(game, 6383, mapRec.Y + 1231, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.redBacteria));

            interactiveObjects.Add("16", new Barrel(game, 3220, mapRec.Y + 1094, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("17", new Barrel(game, 1332, mapRec.Y + 1258, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("18", new Barrel(game, 576, mapRec.Y + 1111, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("19", new Barrel(game, 764, mapRec.Y + 981, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("20", new Barrel(game, 4503, mapRec.Y + 1016, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("21", new Barrel(game, 4313, mapRec.Y + 865, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("22", new Barrel(game, 6457, mapRec.Y + 890, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));

            interactiveObjects.Add("23", new Barrel(game, 1940, mapRec.Y + 842, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("24", new Barrel(game, 5080, mapRec.Y + 1231, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));
            interactiveObjects.Add("25", new Barrel(game, 6996, mapRec.Y + 838, Game1.interactiveObjects["Barrel"], true, 1, new int[] { 3, 1 }, 1.36F, false, Barrel.BarrelType.greenBacteria));

            // Both chests sit at Y = -820 + 1282 + 188 = 650, one near each end of the map.
            treasureChests.Add("1", new TreasureChest(40, mapRec.Y + 1282 + 188, player, 67.22F, new LootForStudentLocker("Frog Legs", 10), this));
            treasureChests.Add("2", new TreasureChest(7337, mapRec.Y + 1282 + 188, player, 22.98F, new RobotSuit(), this));

            // The same JarodKhan instance is also added to the jarods list of the Forest of Ents
            // map, so both maps hold one shared object.
            jarod = new JarodKhan(6970, mapRec.Y + 1077, player, false, "Gurgle glub glub Jarod Stone? Gurgle!", "Glub... gurgle gurgle.", false);
            interactiveObjects.Add("26", jarod);
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);

        }

        /// <summary>
        /// Spawning is switched back on every time the map is entered, so Update refills enemies
        /// until the count again reaches enemyAmount.
        /// </summary>
        public override void ResetMapAssetsOnEnter()
        {
            base.ResetMapAssetsOnEnter();
            spawnEnemies = true;
        }
        /// <summary>
        /// Loads the mouse and frog content that RespawnGroundEnemies needs to build new enemies.
        /// </summary>
        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.PogoTheMouseEnemy(content);
            EnemyContentLoader.Frog(content);
        }
        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps/Science/CH3/Biology104/background"));
            background.Add(content.Load<Texture2D>("Maps/Science/CH3/Biology104/background2"));
            foreground = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foreground");
            water1 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foregroundWater");
            water2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/foregroundWater2");
            cave = content.Load<Texture2D>("Maps/Science/CH3/Biology104/cave");
            bananas = content.Load<Texture2D>("Maps/Science/CH3/Biology104/bananas");
            Sound.LoadZoneBank("science.bnk");
            splash = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/splash");
            bubbles = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/bubbles");
            foregroundBubbles = ContentLoader.LoadContent(content, "Maps/Science/CH3/Biology104/foreground bubbles");
            parallaxBack = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallaxBack");
            parallax1 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallax1");
            parallax2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/parallax2");
            grade = content.Load<Texture2D>("Maps/Science/CH3/Biology104/grade");
            grade2 = content.Load<Texture2D>("Maps/Science/CH3/Biology104/grade2");
            farBack = content.Load<Texture2D>("Maps/Science/CH3/Biology104/farBack");
            caveRight = content.Load<Texture2D>("Maps/Science/CH3/Biology104/caveRight");

            // The bubble emitters and bananas were built in the constructor without textures; they
            // receive them here once the content is loaded.
            b1.textures = bubbles;
            b2.textures = bubbles;
            b3.textures = bubbles;
            foreBubbles.textures = foregroundBubbles;

            banana.Sprite = bananas;
            banana2.Sprite = bananas;
            banana3.Sprite = bananas;
            banana4.Sprite = bananas;

            rip = ContentLoader.LoadContent(content, @"Maps\Music\Bridge of Armanhand\rip");

            // Clearing the list first makes the tear emitter index 0, which the next lines address
            // directly.
            soundEmitters.Clear();
            SetUpSoundEmitter(ref tear, 6869, mapRec.Y + 296);
            // The tear hum loops only while the rift side quest is not yet completed.
            if (!game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
            {
                soundEmitters[0].Update();
                Sound.PlaySoundEvent(soundEmitters[0].soundObject, "object_tear_hum_loop");
            }
            LoadNPC("Portal Repair Specialist");
            LoadNPC("Jarod Khan");
        }
        /// <summary>
        /// Leaving the map clears the underwater flag and the pool blend, so swimming state and
        /// muffled sound do not follow the player elsewhere.
        /// </summary>
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Jarod Khan");
            UnloadNPC("Portal Repair Specialist");
            player.underwater = false;
            Sound.SetRTPC("Science_Pool_Blend", -1000);
        }

        /// <summary>
        /// Adds at most one mouse and one frog per call. It uses pos, platformNum and monsterX
        /// without setting them, taking whatever the base call or earlier calls left there.
        /// </summary>
        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();

            // Counters go up only when a spawn succeeds, so a spawn skipped for overlapping the
            // player is simply retried on a later call.
            if (enemyNamesAndNumberInMap["Pogo the Mouse"] < 5)
            {
                PogoTheMouse newMouse = new PogoTheMouse(pos, "Pogo the Mouse", game, ref player, this, Enemy.EnemyLevel.basic);

                // Places the enemy one pixel above the platform top; for a platform at Y 400 and
                // an enemy 100 tall, monsterY is 299.
                monsterY = platforms[platformNum].Rec.Y - newMouse.Rec.Height - 1;
                newMouse.Position = new Vector2(monsterX, monsterY);
                Rectangle monsterRecHere = new Rectangle(newMouse.RecX, monsterY, newMouse.Rec.Width, newMouse.Rec.Height);
                if (!monsterRecHere.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newMouse);
                    enemyNamesAndNumberInMap["Pogo the Mouse"]++;
                }
            }

            // The first five frogs take the shared spawn point with 200 as their value, and frogs
            // six to nine use 150 on platforms[1]. The cap is therefore 9 frogs plus 5 mice, which
            // equals enemyAmount of 14.
            if (enemyNamesAndNumberInMap["Future Frog"] < 5)
            {
                FutureFrog newFrog = new FutureFrog(pos, "Future Frog", game, ref player, this, 200, Enemy.EnemyLevel.basic);

                monsterY = platforms[platformNum].Rec.Y - newFrog.Rec.Height - 1;
                newFrog.Position = new Vector2(monsterX, monsterY);
                Rectangle monsterRecHere = new Rectangle(newFrog.RecX, monsterY, newFrog.Rec.Width, newFrog.Rec.Height);
                if (!monsterRecHere.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newFrog);
                    enemyNamesAndNumberInMap["Future Frog"]++;
                }

            }
            else if (enemyNamesAndNumberInMap["Future Frog"] < 9)
            {
                FutureFrog newFrog = new FutureFrog(pos, "Future Frog", game, ref player, this, 150, Enemy.EnemyLevel.basic);

                // Random.Next excludes its upper bound, so for a platform at X 1000 with width
                // 2000 the frog spawns at an X from 1000 to 2699.
                monsterX = Game1.randomNumberGen.Next(platforms[1].Rec.X, (platforms[1].Rec.X + platforms[1].Rec.Width) - 300);
                monsterY = platforms[1].Rec.Y - newFrog.Rec.Height - 1;
                newFrog.Position = new Vector2(monsterX, monsterY);

                Rectangle monsterRecHere = new Rectangle(newFrog.RecX, monsterY, newFrog.Rec.Width, newFrog.Rec.Height);
                if (!monsterRecHere.Intersects(player.Rec))
                {
                    AddEnemyToEnemyList(newFrog);
                    enemyNamesAndNumberInMap["Future Frog"]++;
                }
            }
        }

        /// <summary>
        /// Feeding the player's Y into the pool blend every frame lets the ambience follow the
        /// player's depth.
        /// </summary>
        public override void PlayAmbience()
        {
            Sound.SetRTPC("Science_Pool_Blend", player.PositionY);
            Sound.PlayAmbience("ambience_science_pool");
        }
        public override void PlayBackgroundMusic()
        {
            Sound.WwiseSetMusicState("Noir_Intro_Music", "layer_3");
            Sound.PlayTrack(currentBackgroundMusic.ToString());
        }
        /// <summary>
        /// Runs once per frame: water state, audio, banana unlocks, quest and portal checks, splash
        /// cleanup and respawning, in that order.
        /// </summary>
        public override void Update()
        {
            base.Update();
            // VitalRec, not the full player rectangle, decides whether the player is in the water.
            if (player.VitalRec.Intersects(waterRec))
            {
                // On the frame the player jumps into the water, AttackFalling is set.
                if (!player.underwater && player.playerState == Player.PlayerState.jumping)
                    player.AttackFalling = true;

                // A splash is made only on the entering frame and only when VitalRec.Y is under
                // 200; with the water top at -200, that means entering within 400 pixels below the
                // surface.
                if (!player.underwater && player.VitalRec.Y < 200)
                {
                    Sound.PlaySoundEventForPlayer("enter_water");
                    // The splash is 601 wide and starts 300 left of the player's center, so it is
                    // centered on the player.
                    splashes.Add(new SplashEffect()
                    {
                        splashRec = new Rectangle((player.VitalRec.Center.X - 300), player.VitalRecY - 30, 601, 126),
                        splashTimer = 5
                    });
                }
                // Set after the checks above so the sound and splash fire only on the frame the
                // state changes.
                player.underwater = true;
            }
            else
            {
                // The exit splash fires once, on the frame the player leaves the water while still
                // flagged underwater.
                if (player.underwater)
                {
                    Sound.PlaySoundEventForPlayer("leave_water");
                    // Its Y is shifted by the negated vertical velocity as well as by 30 pixels.
                    splashes.Add(new SplashEffect()
                    {
                        splashRec = new Rectangle((player.VitalRec.Center.X - 300), player.VitalRecY - (int)player.VelocityY - 30, 601, 126),
                        splashTimer = 5
                    });
                }

                player.underwater = false;
            }

            PlayAmbience();
            PlayBackgroundMusic();

            // Finishing the first banana reveals the third note stand.
            if (banana.Finished)
            {
                standThree.IsHidden = false;
            }
            // Both the second and third bananas must be finished before the portal to Terry's Toys
            // opens.
            if (banana2.Finished && banana3.Finished)
            {
                toTerrysToys.IsUseable = true;
            }
            // Once the enemy list is full, spawning stops, so no new enemies appear while the
            // player clears the area.
            if (enemiesInMap.Count == enemyAmount)
                spawnEnemies = false;

            // The quest completes only when the map is empty and spawning has been stopped; an
            // empty map at entry does not count, because spawning is still on then.
            if (enemiesInMap.Count == 0 && !spawnEnemies)
                mapQuestSigns.ElementAt(0).Value.CompletedQuest = true;

            // The tear portal is usable only while the bioTear quest is active and the rift is not
            // yet completed; this is rechecked every frame.
            if (game.CurrentQuests.Contains(game.SideQuestManager.bioTear) && !game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
                toRift.IsUseable = true;
            else toRift.IsUseable = false;

            

            // Stepping i back after RemoveAt keeps the loop from skipping the splash that moves
            // into the freed index.
            for (int i = 0; i < splashes.Count; i++)
            {
                splashes[i].Update();
                if (splashes[i].finished)
                {
                    splashes.RemoveAt(i);
                    i--;
                }
            }

            // Each frame below the cap adds at most one mouse and one frog, so the map fills over
            // several frames.
            if (enemiesInMap.Count < enemyAmount && spawnEnemies)
                RespawnGroundEnemies();
            if (enemiesInMap.Count == enemyAmount)
                spawnEnemies = false;
        }
        /// <summary>
        /// Advances the tear frame and the three background bubble emitters along with the
        /// foreground bubbles.
        /// </summary>
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            HelperMethods.UpdateAnimation(ref ripDelay, 1, ref ripFrame, 31);

            b1.Update();
            b2.Update();
            b3.Update();
            foreBubbles.Update();
        }
        /// <summary>
        /// The tear portal starts unusable, and Update decides each frame whether it opens.
        /// </summary>
        public override void SetPortals()
        {
            base.SetPortals();

            toTerrysToys = new Portal(4390 - 230, platforms[0], "Biology 102");
            toBiology101 = new Portal(50, platforms[2], "Biology 102");
            toRift = new Portal(6690, platforms[2], "Biology 102", Portal.DoorType.Tear);
            toRift.IsUseable = false;


        }
        /// <summary>
        /// The Terry's Toys portal is closed after pairing; Update opens it once both bananas are
        /// finished.
        /// </summary>
        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toTerrysToys, TerrysToys.toBiology102);
            portals.Add(toBiology101, Biology101.toBiology102);
            portals.Add(toRift, Biology102Tear.toBiology102);

            toTerrysToys.IsUseable = false;

        }

        /// <summary>
        /// Draws the animated tear while the rift is open, or the healed texture at the same spot
        /// once it is completed.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if(!game.ChapterThree.ChapterBooleans["bio104RiftCompleted"])
                s.Draw(rip.ElementAt(ripFrame).Value, new Vector2(6357, mapRec.Y + 49), Color.White);
            else s.Draw(rip["dimensional rip healed"], new Vector2(6357, mapRec.Y + 49), Color.White);

        }
        /// <summary>
        /// Draws foreground interactive objects, the fading cave walls, splashes, foreground
        /// bubbles and the water surface in one batch over the scene.
        /// </summary>
        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(transformMatrix: camera.Transform);
            foreach (KeyValuePair<string, InteractiveObject> io in interactiveObjects)
            {
                if(io.Value.Foreground)
                {
                    io.Value.Draw(s);
                }
            }

            // The left wall fades out while the player is within 565 pixels of the left edge. It
            // fades back in elsewhere, taking 20 draws to go fully from 1 to 0.
            if (player.VitalRec.X < 565)
            {
                if (wallAlpha > 0)
                    wallAlpha -= 0.05F;
            }
            else
            {
                if (wallAlpha < 1)
                    wallAlpha += 0.05F;
            }

            s.Draw(cave, new Vector2(0, mapRec.Y + 717), Color.White * wallAlpha);


            // Mirrors the left wall: with mapWidth 7600 the right wall fades once VitalRec.X
            // passes 7035.
            if (player.VitalRec.X > mapWidth - 565)
            {
                if (wallAlpha2 > 0)
                    wallAlpha2 -= 0.05F;
            }
            else
            {
                if (wallAlpha2 < 1)
                    wallAlpha2 += 0.05F;
            }
            s.Draw(caveRight, new Vector2(4987, mapRec.Y + 717), null, Color.White * wallAlpha2, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

            // Each splash picks its texture by building the key from "splash" and its current
            // frame number.
            for (int i = 0; i < splashes.Count; i++)
                splashes[i].Draw(s, splash["splash" + splashes[i].splashFrame]);

            foreBubbles.Draw(s);
            s.Draw(foreground, new Vector2(4390, mapRec.Y + 1223), Color.White);

            s.Draw(water1, new Vector2(0, mapRec.Y), Color.White);
            // The second water strip starts where the first one ends, so the two textures form one
            // continuous surface.
            s.Draw(water2, new Vector2(water1.Width, mapRec.Y), Color.White);
            s.End();
        }
        /// <summary>
        /// The far background is drawn at full camera speed, and the parallax back layer scrolls at
        /// 0.3 of it. The grades follow at full speed and the two parallax plants at 0.8 both ways,
        /// with the background bubbles drawn last.
        /// </summary>
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);
            s.Begin(transformMatrix: camera.Transform);
            s.Draw(farBack, mapRec, Color.White);
            s.End();

            s.Begin(transformMatrix: camera.GetTransform(0.3f, this, game));
            s.Draw(parallaxBack, new Vector2(916, mapRec.Y + 817), Color.White);
            s.End();

            s.Begin(transformMatrix: camera.Transform);
            s.Draw(grade, new Vector2(0, mapRec.Y + 444), Color.White);
            s.Draw(grade2, new Vector2(grade.Width, mapRec.Y + 444), Color.White);
            s.End();
            s.Begin(transformMatrix: camera.GetTransformWithVertParallax(0.8F, 0.8F, this, game));
            s.Draw(parallax1, new Vector2(1324, mapRec.Y + 1046), Color.White);
            s.Draw(parallax2, new Vector2(3741, mapRec.Y + 1105), Color.White);
            s.End();
            s.Begin(transformMatrix: camera.Transform);

            b1.Draw(s);
            b2.Draw(s);
            b3.Draw(s);
            s.End();
        }

    }
}
