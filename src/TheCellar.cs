/*
 * Builds and runs one long side-scrolling map. The constructor places saws, fire jets, spike
 * traps, a locker, a key and an NPC at fixed world coordinates, and LoadContent loads the
 * textures. LoadEnemyData and ExtraEnterMapLogic both call ResetGauntlet, which rebuilds the bats
 * and ceiling cannons and returns the moving platform to its start. Update drives that platform
 * once the player boards it after the igorGauntletScenePlayed flag is set; it picks a speed by how
 * far east the platform is and stops it at X 23880. UpdateMapAnimations lowers the camera inside
 * one zone and advances the lava frame that DrawBackgroundAndParallax then draws. Portals are
 * static fields rebuilt by SetPortals and paired with other maps' portals in
 * SetDestinationPortals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class TheCellar : MapClass
    {
        /// <summary>
        /// Every saw blade and fire jet built in the constructor uses these values, so changing one
        /// retunes that whole group.
        /// </summary>
        private int sawDamage = 300, fireDamage = 300;
        /// <summary>
        /// sectionThreeX anchors the first saw group: one2 and one3 sit at 7418 + 504 = 7922, and
        /// one4 and one5 at 7418 + 1098 = 8516.
        /// </summary>
        private int sectionOneX = 4280, sectionTwoX = 5870, sectionThreeX = 7418;
        /// <summary>
        /// Being static, these exist apart from any instance and are replaced each time SetPortals
        /// runs; SetDestinationPortals pairs them with other maps' static portals.
        /// </summary>
        public static Portal toRoom2, fromEndOfGauntlet, fromChapel, endOfGauntlet, toHallway, toBathroom;
        Frankenbat bat1, bat2, bat3, bat4, bat5, bat6, bat7;
        CeilingCannon cannon11, cannon12, cannon13, cannon21, cannon22, cannon31, cannon32, cannon33, cannon34;
        MapFire fireOne, fire21, fire22, fire23, fire24, fire25, fire26, fire31, fire32, fire41, fire42, fire43, fire44, fire45, fire46;
        SawBlade one1, one2, one3, one4, one5, two1, two2, two3, two4, two5, three1, three2, three3, three4, four1, four2;
        SpikeTrap spikeOne, spikeTwo, spikeThree, spikeFour;
        int sectionFourX, sectionFiveX;
        /// <summary>
        /// Stays false until the player stands on the platform after the Igor gauntlet scene has
        /// played; ResetGauntlet sets it back to false.
        /// </summary>
        bool platformActive;
        /// <summary>
        /// Created in the constructor but only put into platforms by ResetGauntlet, which also
        /// moves it back to its start.
        /// </summary>
        MovingPlatform platform;
        Texture2D back1, back2, back3, back4, back5, back6, back7, saw, boat, foreground, parallax, parallax2, outhouse, hiddenFore;
        /// <summary>
        /// Animation frames keyed by name. DrawBackgroundAndParallax looks them up as "lava" plus
        /// lavaFrame, so every frame number the animation can reach needs a matching key.
        /// </summary>
        Dictionary<string, Texture2D> lava;
        /// <summary>
        /// cameraLowerRec2 is the zone in which UpdateMapAnimations pulls the camera offset down.
        /// </summary>
        Rectangle cameraLowerRec, cameraLowerRec2;
        DoorLock cellarLock;
        /// <summary>
        /// Set in LoadContent from the hiddenFore texture's size, so it is empty until that method
        /// runs.
        /// </summary>
        Rectangle foreRec;
        JarodKhan jarod;
        /// <summary>
        /// mapRec is set before the Add calls, SetPortals and every hazard, because most positions
        /// are offsets from mapRec.Y, which is -1896 + 1080 = -816. A saw at mapRec.Y + 1106
        /// therefore sits at Y 290. The rectangle is 1536 tall.
        /// </summary>
        public TheCellar(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 1896;
            mapWidth = 25480;;
            mapName = "The Cellar";
            displayName = "Castle Depths";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 1536);

            enemyAmount = 0;
            yScroll = true;
            zoomLevel = 0.8f;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Placed with absolute coordinates rather than an offset from mapRec.Y, like the spike
            // traps, fire43, fire44 and the platform, so a change to mapRec does not move it.
            fireOne = new MapFire(1000, 0, 5270, -180, game, fireDamage, true, false, true);
            fireOne.upsideDown = true;
            mapHazards.Add("1", fireOne);

            one1 = new SawBlade(100, sectionThreeX, mapRec.Y + 1106, game, sawDamage, new List<Vector2>(), 3, 50);
            one2 = new SawBlade(100, sectionThreeX + 504, mapRec.Y + 884, game, sawDamage, new List<Vector2>(), 3, 50);
            one3 = new SawBlade(100, sectionThreeX + 504, mapRec.Y + 481, game, sawDamage, new List<Vector2>(), 3, 50);
            one4 = new SawBlade(100, sectionThreeX + 1098, mapRec.Y + 1119, game, sawDamage, new List<Vector2>(), 3, 50);
            one5 = new SawBlade(100, sectionThreeX + 1098, mapRec.Y + 716, game, sawDamage, new List<Vector2>(), 3, 50);
            // The string keys of interactiveObjects and mapHazards must stay unique. Each later
            // block continues the numbering where the previous one stopped.
            interactiveObjects.Add("1", one1);
            interactiveObjects.Add("2", one2);
            interactiveObjects.Add("3", one3);
            interactiveObjects.Add("4", one4);
            interactiveObjects.Add("5", one5);

            spikeOne = new SpikeTrap(180, 9160, 325, game, 180);
            spikeOne.upsideDown = true;
            mapHazards.Add("2", spikeOne);
            spikeTwo = new SpikeTrap(180, 9674, 300, game, 180);
            spikeTwo.upsideDown = true;
            mapHazards.Add("3", spikeTwo);
            spikeThree = new SpikeTrap(180, 10039, 300, game, 180);
            spikeThree.upsideDown = true;
            mapHazards.Add("4", spikeThree);
            spikeFour = new SpikeTrap(180, 10565, 325, game, 180);
            spikeFour.upsideDown = true;
            mapHazards.Add("5", spikeFour);

            two1 = new SawBlade(100, 10899, mapRec.Y + 578, game, sawDamage, new List<Vector2>(), 3, 50);
            two2 = new SawBlade(100, 11334, mapRec.Y + 615, game, sawDamage, new List<Vector2>(), 3, 50);
            two3 = new SawBlade(100, 11791, mapRec.Y + 578, game, sawDamage, new List<Vector2>(), 3, 50);
            two4 = new SawBlade(100, 12246, mapRec.Y + 615, game, sawDamage, new List<Vector2>(), 3, 50);
            two5 = new SawBlade(100, 12667, mapRec.Y + 633, game, sawDamage, new List<Vector2>(), 3, 50);
            interactiveObjects.Add("6", two1);
            interactiveObjects.Add("7", two2);
            interactiveObjects.Add("8", two3);
            interactiveObjects.Add("9", two4);
            interactiveObjects.Add("10", two5);

            fire21 = new MapFire(150, 60, 11262, mapRec.Y + 739, game, fireDamage, false, false, true);
            mapHazards.Add("6", fire21);
            fire22 = new MapFire(150, 60, 11689, mapRec.Y + 739, game, fireDamage, false, false, true);
            mapHazards.Add("7", fire22);
            fire23 = new MapFire(150, 60, 12116, mapRec.Y + 739, game, fireDamage, false, false, true);
            mapHazards.Add("8", fire23);
            fire24 = new MapFire(150, 60, 12543, mapRec.Y + 739, game, fireDamage, false, false, true);
            mapHazards.Add("9", fire24);
            // These four jets, and fire31 and fire32 below, are switched to random timers and a
            // lava base after being added. The other jets keep their constructed settings, apart
            // from the lava base set on fire42 to fire45.
            fire21.randomFireTimers = true;
            fire22.randomFireTimers = true;
            fire23.randomFireTimers = true;
            fire24.randomFireTimers = true;
            fire21.baseType = MapFire.BaseType.lava;
            fire22.baseType = MapFire.BaseType.lava;
            fire23.baseType = MapFire.BaseType.lava;
            fire24.baseType = MapFire.BaseType.lava;

            fire31 = new MapFire(240, 120, 13630, mapRec.Y + 260, game, fireDamage, false, false, true);
            mapHazards.Add("10", fire31);
            fire32 = new MapFire(240, 120, 14244, mapRec.Y + 260, game, fireDamage, false, false, true);
            mapHazards.Add("11", fire32);
            fire31.randomFireTimers = true;
            fire32.randomFireTimers = true;
            fire31.baseType = MapFire.BaseType.lava;
            fire32.baseType = MapFire.BaseType.lava;

            // Each of these four blades gets two points in its own column, at mapRec.Y + 1000 and
            // + 400, and starts at the second point. The starting end alternates from blade to
            // blade.
            three1 = new SawBlade(90, 15159, mapRec.Y + 400, game, sawDamage, new List<Vector2>() { new Vector2(15159, mapRec.Y + 1000), new Vector2(15159, mapRec.Y + 400) }, 20, 40);
            interactiveObjects.Add("11", three1);
            three2 = new SawBlade(90, 15586, mapRec.Y + 1000, game, sawDamage, new List<Vector2>() { new Vector2(15586, mapRec.Y + 400), new Vector2(15586, mapRec.Y + 1000) }, 20, 40);
            interactiveObjects.Add("12", three2);
            three3 = new SawBlade(90, 16043, mapRec.Y + 400, game, sawDamage, new List<Vector2>() { new Vector2(16043, mapRec.Y + 1000), new Vector2(16043, mapRec.Y + 400) }, 20, 40);
            interactiveObjects.Add("13", three3);
            three4 = new SawBlade(90, 16493, mapRec.Y + 1000, game, sawDamage, new List<Vector2>() { new Vector2(16493, mapRec.Y + 400), new Vector2(16493, mapRec.Y + 1000) }, 20, 40);
            interactiveObjects.Add("14", three4);

            four1 = new SawBlade(100, 19756, mapRec.Y + 896, game, sawDamage, new List<Vector2>(), 3, 50);
            interactiveObjects.Add("15", four1);
            four2 = new SawBlade(100, 20517, mapRec.Y + 896, game, sawDamage, new List<Vector2>(), 3, 50);
            interactiveObjects.Add("16", four2);

            fire41 = new MapFire(1000, 0, 22722, mapRec.Y + 308, game, fireDamage, true, false, true);
            fire41.upsideDown = true;
            mapHazards.Add("12", fire41);
            fire42 = new MapFire(1000, 0, 22722, mapRec.Y + 848, game, fireDamage, true, false, true);
            mapHazards.Add("13", fire42);
            fire42.baseType = MapFire.BaseType.lava;
            fire43 = new MapFire(1000, 0, 23400, -180, game, fireDamage, true, false, true);
            mapHazards.Add("14", fire43);
            fire43.baseType = MapFire.BaseType.lava;
            fire44 = new MapFire(1000, 0, 23620, -670, game, fireDamage, true, false, true);
            fire44.upsideDown = true;
            mapHazards.Add("15", fire44);
            fire44.baseType = MapFire.BaseType.lava;
            fire45 = new MapFire(1000, 0, 24228, mapRec.Y + 900, game, fireDamage, true, false, true);
            mapHazards.Add("16", fire45);
            fire45.baseType = MapFire.BaseType.lava;
            fire46 = new MapFire(1000, 0, 24228, mapRec.Y + 370, game, fireDamage, true, false, true);
            fire46.upsideDown = true;
            mapHazards.Add("17", fire46);

            // This goes into interactiveObjects but is not a SawBlade, so the loop below leaves
            // its position alone.
            interactiveObjects.Add("17", new LivingLocker(game, new Rectangle(941, mapRec.Y + 831, 800, 425)));

            // Not added to platforms here; ResetGauntlet adds it and sets its start position.
            platform = new MovingPlatform(Game1.whiteFilter, new Rectangle(2925, 569, 500, 50), false, false, false, new List<Vector2>(), 5, 100, Platform.PlatformType.Wood);

            // Runs after every saw has been added, shifting each one 7 pixels right and down and
            // giving all of them the same knockback. A saw added after this loop would get neither
            // change.
            foreach (KeyValuePair<string, InteractiveObject> entry in interactiveObjects)
            {
                if (entry.Value is SawBlade)
                {
                    entry.Value.RecY += 7;
                    entry.Value.RecX += 7;
                    (entry.Value as SawBlade).knockbackAmount = new Vector2(40, -10);
                }
            }

            // cameraLowerRec2 spans X 13210 to 16730 and mapRec.Y + 344 to + 1068.
            cameraLowerRec = new Rectangle(9428, mapRec.Y + 712, 1176, 400);
            cameraLowerRec2 = new Rectangle(13210, mapRec.Y + 344, 3520, 724);

            // The key sits at X 24945, just before the endOfGauntlet portal at 25222.
            collectibles.Add("1", new CellarKeyCollectible(24945, mapRec.Y + 1095));

            // This JarodKhan is also added to the Forest of Ents map. That map must already be in
            // Game1.mapManager.maps as a ForestOfEnts when this constructor runs; otherwise the
            // cast gives null and the Add call fails.
            jarod = new JarodKhan(9729, mapRec.Y + 680, player, false, "Finally, a Jarod Stone! I'm outta here.", "I'm very scared.", true);
            interactiveObjects.Add("18", jarod);
            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Sound.LoadZoneBank("frankenstein.bnk");
            outhouse = content.Load<Texture2D>("Maps\\Outhouse");
            back1 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background");
            back2 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background2");
            back3 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background3");
            back4 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background4");
            back5 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background5");
            back6 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background6");
            back7 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\background7");
            hiddenFore = content.Load<Texture2D>(@"Maps\Literature\TheCellar\hiddenFore");
            // Must come after hiddenFore is loaded, since the rectangle takes that texture's size.
            // Its corner matches where DrawParallaxAndForeground draws the overlay.
            foreRec = new Rectangle(9397, mapRec.Y + 706, hiddenFore.Width, hiddenFore.Height);
            lava = ContentLoader.LoadContent(content, @"Maps\Literature\TheCellar\lava");
            saw = content.Load<Texture2D>(@"Maps\Literature\TheCellar\blade");
            parallax = content.Load<Texture2D>(@"Maps\Literature\TheCellar\parallax");
            parallax2 = content.Load<Texture2D>(@"Maps\Literature\TheCellar\parallax2");
            boat = content.Load<Texture2D>(@"Maps\Literature\TheCellar\boat");
            // The saw and spike textures go into the game's shared hazard texture tables.
            // UnloadNPCContent puts Game1.whiteFilter back under the same keys.
            game.MapHazards["Saw Blade"] = saw;
            game.mapHazards["Spike Trap"] = content.Load<Texture2D>(@"Maps\Literature\TheCellar\spikes");
            foreground = content.Load<Texture2D>(@"Maps\Literature\TheCellar\foreground");
            // These use the same arguments that UnloadNPCContent later passes to UnloadNPC.
            LoadNPC("Igor", null, "student_male", false);
            LoadNPC("Jarod Khan", null, "student_male", false);
            // SetPortals marks fromChapel unusable, so a chapter that would start there is moved
            // to fromEndOfGauntlet instead.
            if (game.CurrentChapter.StartingPortal == fromChapel)
            {
                game.CurrentChapter.StartingPortal = fromEndOfGauntlet;
            }
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_castle_depths");
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Igor", null, "student_male", false);
            UnloadNPC("Jarod Khan", null, "student_male", false);
            game.mapHazards["Saw Blade"] = Game1.whiteFilter;
            game.mapHazards["Spike Trap"] = Game1.whiteFilter;
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.FrankenbatEnemy(content);
            EnemyContentLoader.MovingCannonEnemy(content);
            // ResetGauntlet runs after both enemy content loaders here, and it also runs on every
            // map entry through ExtraEnterMapLogic.
            ResetGauntlet();
        }

        public override void Update()
        {
            base.Update();
            PlayAmbience();
            PlayBackgroundMusic();
            // The flag is set on the first Update in this map and is never cleared in this class.
            if (!game.ChapterThree.ChapterBooleans["fellIntoCellar"])
            {
                game.ChapterThree.ChapterBooleans["fellIntoCellar"] = true;
            }

            // Speed depends on the platform's X, tested from the east end down. Above 23880 it is
            // clamped back to 23880 and stopped; above 20366 it moves 1, above 16445 it moves 2,
            // above 12740 it moves 5, and otherwise 3.5. At X 15000, for example, the first three
            // tests fail and the fourth gives 5.
            if (platformActive)
            {
                if (platform.RecX > 23880)
                {
                    platform.velocity.X = 0;
                    platform.RecX = 23880;
                    platform.position.X = 23880;
                    // A rider's own horizontal velocity is zeroed too, so the player halts
                    // together with the boat.
                    if (player.CurrentPlat == platform)
                    {
                        player.VelocityX = 0;
                    }
                }
                else if (platform.RecX > 20366)
                {
                    platform.velocity.X = 1;
                }
                else if (platform.RecX > 16445)
                {
                    platform.velocity.X = 2;
                }
                else if (platform.RecX > 12740)
                {
                    platform.velocity.X = 5;
                }
                else
                {
                    platform.velocity.X = 3.5f;
                }
            }
            else
            {
                // Held at 0 every frame while inactive. Once the player boards after
                // igorGauntletScenePlayed is set, platformActive flips, and the speed rules take
                // effect from the next Update.
                platform.velocity.X = 0;
                if (player.CurrentPlat == platform && game.ChapterThree.ChapterBooleans["igorGauntletScenePlayed"])
                {
                    platformActive = true;
                }
            }
        }

        public override void ExtraEnterMapLogic()
        {
            base.ExtraEnterMapLogic();
            // Rebuilds the enemies and the platform on every entry, so the gauntlet always starts
            // over.
            ResetGauntlet();
        }

        /// <summary>
        /// UpdateMapAnimations advances both through HelperMethods.UpdateAnimation; lavaFrame
        /// selects the lava texture that gets drawn.
        /// </summary>
        int lavaFrame, lavaDelay;

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Moves cameraOffset.Y by 3 per frame toward -100 inside cameraLowerRec2 and back
            // toward 0 outside it. From 0 it steps down to -99, passes the > -100 test once more
            // and stops at -102. After the player leaves, 34 steps of 3 bring it back exactly to
            // 0.
            if (player.VitalRec.Intersects(cameraLowerRec2))
            {
                if (cameraOffset.Y > -100)
                {
                    cameraOffset.Y -= 3;
                }
            }
            else
            {
                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y += 3;
                }
            }
            SetCameraLockY(250);

            HelperMethods.UpdateAnimation(ref lavaDelay, 3, ref lavaFrame, 31);
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The lock is created and registered in doorLocks before toRoom2 takes it by
            // reference.
            cellarLock = new DoorLock("Cellar Key");
            this.doorLocks.Add("1", cellarLock);
            toRoom2 = new Portal(2158, mapRec.Y + 1384, "The Cellar", ref cellarLock, Portal.DoorType.Door);
            fromEndOfGauntlet = new Portal(2570, mapRec.Y + 975, "The Cellar", Portal.DoorType.none);
            fromChapel = new Portal(1376, mapRec.Y, "The Cellar", Portal.DoorType.none);
            endOfGauntlet = new Portal(25222, mapRec.Y + 1300, "The Cellar", Portal.DoorType.none);
            toHallway= new Portal(40, mapRec.Y + 1150, "The Cellar", Portal.DoorType.none);
            toBathroom = new Portal(2415, mapRec.Y + 1384, "The Cellar", Portal.DoorType.none);
            // Replaces the Y derived from mapRec with the absolute value 271.
            endOfGauntlet.PortalRecY = 271;
            // These two serve only as arrival points: LoadContent swaps fromChapel for
            // fromEndOfGauntlet, and fromEndOfGauntlet is where endOfGauntlet leads.
            fromChapel.IsUseable = false;
            fromEndOfGauntlet.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Room2, NonDescriptHallOne and Bathroom must have set their static portals before
            // this runs, because their current values are stored here.
            portals.Add(toRoom2, Room2.toCellar);
            // endOfGauntlet leads back into this same map, landing at fromEndOfGauntlet near the
            // start at X 2570.
            portals.Add(endOfGauntlet, fromEndOfGauntlet);
            portals.Add(toHallway, NonDescriptHallOne.toCellar);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            // Positioned from toBathroom's rectangle, so the outhouse moves with that portal.
            s.Draw(outhouse, new Rectangle(toBathroom.PortalRecX - 110, toBathroom.PortalRecY - 35, outhouse.Width, outhouse.Height), Color.White);
            // The boat sprite is drawn 80 left of and 335 above the platform's current rectangle
            // each frame, so it rides along as Update moves the platform.
            s.Draw(boat, new Vector2(platform.RecX - 80, platform.RecY - 335), Color.White);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Only objects flagged Foreground are drawn in this pass, on top of the normal layer.
            foreach (KeyValuePair<string, InteractiveObject> entry in interactiveObjects)
            {
                if (entry.Value.Foreground)
                {
                    entry.Value.Draw(s);
                }
            }
            // The overlay fades by 0.05 per draw while the player is inside foreRec and comes back
            // at the same rate outside it, about 20 draws each way. Because this runs in drawing,
            // the fade follows the draw rate rather than Update.
            if (player.VitalRec.Intersects(foreRec))
            {
                if (foreAlpha > 0)
                {
                    foreAlpha -= .05f;
                }
            }
            else
            {
                if (foreAlpha < 1)
                {
                    foreAlpha += .05f;
                }
            }
            s.Draw(hiddenFore, new Vector2(9397, mapRec.Y + 706), Color.White * foreAlpha);
            s.End();
        }

        float foreAlpha = 1f;

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(Game1.whiteFilter, mapRec, Game1.backgroundBlack);
            s.End();

            // Each parallax pass uses its own camera factor (0.3, 0.4 and 0.5) and LinearWrap, so
            // a source rectangle MapWidth wide repeats the texture across the whole map.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.3f, this, game));
            s.Draw(parallax2, new Vector2(0, mapRec.Y), new Rectangle(0, 0, MapWidth, parallax2.Height - 1), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.4f, this, game));
            // The lava strip starts at mapRec.Y + 1209 and is 327 tall, so it ends at 1536, the
            // bottom of mapRec.
            s.Draw(lava["lava" + lavaFrame.ToString()], new Vector2(0, mapRec.Y + 1209), new Rectangle(0, 0, MapWidth, 327), Color.White);
            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearWrap, null, null, null, camera.GetTransform(.5f, this, game));
            s.Draw(parallax, new Vector2(0, mapRec.Y + 46), new Rectangle(0, 0, MapWidth, parallax.Height - 1), Color.White);
            s.End();

            // Background pieces are drawn at fixed X positions with the full camera transform;
            // back7 falls between back2 and back3.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(4096, mapRec.Y), Color.White);
            s.Draw(back7, new Vector2(8312, mapRec.Y), Color.White);
            s.Draw(back3, new Vector2(13191, mapRec.Y), Color.White);
            s.Draw(back4, new Vector2(17254, mapRec.Y), Color.White);
            s.Draw(back5, new Vector2(19414, mapRec.Y), Color.White);
            s.Draw(back6, new Vector2(22632, mapRec.Y), Color.White);
            s.End();
        }

        public void ResetGauntlet()
        {
            // Stops the platform and puts it back near its starting X of 2925.
            platformActive = false;
            platform.RecX = 2905;
            platform.SetPosition(2925, null);
            // Each projectile's sound object is cleared before the list itself is emptied.
            foreach (Projectile proj in projectiles)
            {
                proj.ClearSoundObject();
            }
            projectiles.Clear();
            // This check keeps repeated resets from adding the platform twice.
            if (!platforms.Contains(platform))
            {
                platforms.Add(platform);
            }
            // Every enemy follows the same pattern: call ResetEnemy on the old instance if there
            // is one, then create a new one at its fixed spot. cannon21 and cannon22 hang at
            // mapRec.Y itself; the other cannons are lower.
            if (bat1 != null)
            {
                bat1.ResetEnemy();
            }
            bat1 = new Frankenbat(new Vector2(3384, mapRec.Y + 949), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (bat2 != null)
            {
                bat2.ResetEnemy();
            }
            bat2 = new Frankenbat(new Vector2(5852, mapRec.Y + 907), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (bat3 != null)
            {
                bat3.ResetEnemy();
            }
            bat3 = new Frankenbat(new Vector2(6276, mapRec.Y + 1029), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (bat4 != null)
            {
                bat4.ResetEnemy();
            }
            bat4 = new Frankenbat(new Vector2(6704, mapRec.Y + 907), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);

            if (cannon11 != null)
            {
                cannon11.ResetEnemy();
            }
            cannon11 = new CeilingCannon(new Vector2(13266, mapRec.Y + 339), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (cannon12 != null)
            {
                cannon12.ResetEnemy();
            }
            cannon12 = new CeilingCannon(new Vector2(13882, mapRec.Y + 339), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.flash);
            if (cannon13 != null)
            {
                cannon13.ResetEnemy();
            }
            cannon13 = new CeilingCannon(new Vector2(14524, mapRec.Y + 339), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (bat5 != null)
            {
                bat5.ResetEnemy();
            }
            bat5 = new Frankenbat(new Vector2(17473, mapRec.Y + 867), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (bat6 != null)
            {
                bat6.ResetEnemy();
            }
            bat6 = new Frankenbat(new Vector2(17989, mapRec.Y + 1000), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (bat7 != null)
            {
                bat7.ResetEnemy();
            }
            bat7 = new Frankenbat(new Vector2(18697, mapRec.Y + 950), "Frankenbat", game, ref player, this, Enemy.EnemyLevel.basic, 100, 250);
            if (cannon21 != null)
            {
                cannon21.ResetEnemy();
            }
            cannon21 = new CeilingCannon(new Vector2(20135, mapRec.Y), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (cannon22 != null)
            {
                cannon22.ResetEnemy();
            }
            cannon22 = new CeilingCannon(new Vector2(20777, mapRec.Y), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (cannon31 != null)
            {
                cannon31.ResetEnemy();
            }
            cannon31 = new CeilingCannon(new Vector2(17264, mapRec.Y + 650), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.flash);
            if (cannon32 != null)
            {
                cannon32.ResetEnemy();
            }
            cannon32 = new CeilingCannon(new Vector2(17780, mapRec.Y + 650), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (cannon33 != null)
            {
                cannon33.ResetEnemy();
            }
            cannon33 = new CeilingCannon(new Vector2(18298, mapRec.Y + 650), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.exploding);
            if (cannon34 != null)
            {
                cannon34.ResetEnemy();
            }
            cannon34 = new CeilingCannon(new Vector2(18802, mapRec.Y + 650), "Ceiling Defense System", game, ref player, this, 800, Enemy.EnemyLevel.basic, CeilingCannon.ShotType.flash);
            // The enemy list is cleared and refilled so that it holds only the new instances; the
            // old ones were reset above but are no longer listed.
            ResetEnemyNamesAndNumberInMap();
            enemiesInMap.Clear();
            // Only bat2 to bat4 get stayStillIfNotHostile.
            bat2.stayStillIfNotHostile = true;
            bat3.stayStillIfNotHostile = true;
            bat4.stayStillIfNotHostile = true;

            AddEnemyToEnemyList(bat1);
            AddEnemyToEnemyList(bat2);
            AddEnemyToEnemyList(bat3);
            AddEnemyToEnemyList(bat4);
            AddEnemyToEnemyList(cannon11);
            AddEnemyToEnemyList(cannon12);
            AddEnemyToEnemyList(cannon13);
            AddEnemyToEnemyList(bat5);
            AddEnemyToEnemyList(bat6);
            AddEnemyToEnemyList(bat7);
            AddEnemyToEnemyList(cannon21);
            AddEnemyToEnemyList(cannon22);
            AddEnemyToEnemyList(cannon31);
            AddEnemyToEnemyList(cannon32);
            AddEnemyToEnemyList(cannon33);
            AddEnemyToEnemyList(cannon34);
        }
    }
}
