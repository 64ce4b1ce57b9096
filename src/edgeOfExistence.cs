/*
 * Builds and runs a tall, vertically scrolling level whose constructor places the platforms,
 * portal, flag, rescuable character and fifteen floating objects, while LoadEnemyData spawns three
 * patrolling flyers. Each Update watches the enemy list: the first hostile enemy locks the exit
 * door, and an empty list unlocks it, with a sound and a camera shake each time. The static toCity
 * portal is made usable or not to match that lock, and the background draw shows the bars while
 * the lock holds. UpdateMapAnimations drives a shared timer that swaps between two background
 * image sets and eases the camera upward when the player nears the top.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using CynoNix;
using Microsoft.Xna.Framework;
namespace CynoNix
{
    class EdgeOfExistence : MapClass
    {
        /// <summary>
        /// Counts 0 to 10 and wraps; starting at 5 means the first frames draw the second
        /// background set.
        /// </summary>
        int backgroundTimer = 5;
        /// <summary>
        /// Static so the connected map can link back to it; it is created in SetPortals and its
        /// usability is rewritten on every Update.
        /// </summary>
        public static Portal toCity;
        Texture2D back1;
        Texture2D back2;

        Texture2D back12;
        Texture2D back22;
        Texture2D doorBars;

        Rectangle cameraRaiseRec;

        int rightGateY;
        int tenantGateY;

        JetpackTroll can1;
        JetpackTroll can2;
        JetpackTroll can3;

        /// <summary>
        /// True from the moment any enemy turns hostile until the enemy list is empty; blocks the
        /// toCity portal and shows the door bars.
        /// </summary>
        bool lockedDoor;

        public TimeKnightFlag flag;

        JarodKhan jarod;
        public EdgeOfExistence(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {

            // Totals 7610, so mapRec.Y becomes -7610 + 1080 = -6530 and the map's top edge sits
            // far above the origin.
            mapHeight = 1330 + 6280;
            mapWidth = 4000;

            mapName = "Edge of Existence";
            mapRec = new Rectangle(0, -mapHeight + 1080, mapWidth, 7210);

            enemyAmount = 7;
            zoomLevel = 0.85f;
            yScroll = true;


            // Platforms must exist before SetPortals, because the portal is attached to
            // platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();

            SetPortals();



            flag = new TimeKnightFlag(2961, -6050, player, false, true);


            // The keys "1" to "17" in interactiveObjects must stay distinct; adding a key that
            // already exists would throw.
            interactiveObjects.Add("16", flag);



            cameraRaiseRec = new Rectangle(857, mapRec.Y + 3042, 4050, 230);

            // With mapRec.Y at -6530, this y resolves to 53, near the bottom of the level.
            jarod = new JarodKhan(1656, mapRec.Y + 6583, player, false, "I never thought I'd see a real life Jarod Stone! Thanks, friend-o!", "I guess I'll die here.", true);

            // The same instance is also added to the jarods list of the "Forest of Ents" map, so
            // that map must already be in mapManager when this constructor runs.
            interactiveObjects.Add("17", jarod);

            (Game1.mapManager.maps["Forest of Ents"] as ForestOfEnts).jarods.Add(jarod);

            interactiveObjects.Add("1", new FloatingTV(game, 643, mapRec.Y + 5779, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("2", new FloatingTV(game, 2431, mapRec.Y + 4340, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("3", new FloatingTV(game, 2065, mapRec.Y + 2136, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("4", new FloatingTV(game, 3524, mapRec.Y + 573, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("5", new FloatingTV(game, 3226, mapRec.Y + 313, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("6", new FloatingTV(game, 1916, mapRec.Y + 4105, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = true });
            interactiveObjects.Add("7", new FloatingTV(game, 1403, mapRec.Y + 6615, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("8", new FloatingTV(game, 2431, mapRec.Y + 679, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("9", new FloatingTV(game, 2679, mapRec.Y + 313, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("10", new FloatingTV(game, 1179, mapRec.Y + 3140, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("11", new FloatingTV(game, 1459, mapRec.Y + 2348, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, false) { facingRight = false });
            interactiveObjects.Add("12", new FloatingTV(game, 1328, mapRec.Y + 5571, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("13", new FloatingTV(game, 1785, mapRec.Y + 3140, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("14", new FloatingTV(game, 1619, mapRec.Y + 1764, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
            interactiveObjects.Add("15", new FloatingTV(game, 807, mapRec.Y + 3900, Game1.interactiveObjects["Barrel"], true, 2, new int[] { 6, 5 }, 1.36f, true) { facingRight = false });
        }

        public override void LoadContent()
        {
            // Loads the zone sound bank and textures here; UnloadNPCContent releases the bank and
            // NPCs in a matching way.
            base.LoadContent();
            LoadNPC("Hologram", null, "student_male", false);
            LoadNPC("Jarod Khan", null, "student_male", false);
            Sound.LoadZoneBank("history.bnk");

            back1 = content.Load<Texture2D>("Maps/History/Glitches/EdgeOfExistence/background11");
            back2 = content.Load<Texture2D>("Maps/History/Glitches/EdgeOfExistence/background21");

            back12 = content.Load<Texture2D>("Maps/History/Glitches/EdgeOfExistence/background12");
            back22 = content.Load<Texture2D>("Maps/History/Glitches/EdgeOfExistence/background22");

            doorBars = content.Load<Texture2D>("Maps/Literature/TrollHall/Door Bars");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.SkyPatrollEnemy(content);
            // Any flyers left from an earlier load are reset before new ones replace the fields.
            if (can1 != null)
            {
                can1.ResetEnemy();
            }
            if (can2 != null)
            {
                can2.ResetEnemy();
            }
            if (can3 != null)
            {
                can3.ResetEnemy();
            }
            // All three share one patrol rectangle spanning x 1113 to 2413 and y -6351 to -1301,
            // and they start at different heights inside it.
            can1 = new JetpackTroll(new Vector2(1661, mapRec.Y + 3344), "Sky Patroll", game, ref player, this, new Rectangle(1113, mapRec.Y + 179, 1300, 5050), Enemy.EnemyLevel.ch4Tier1);
            can2 = new JetpackTroll(new Vector2(1140, mapRec.Y + 4740), "Sky Patroll", game, ref player, this, new Rectangle(1113, mapRec.Y + 179, 1300, 5050), Enemy.EnemyLevel.ch4Tier1);
            can3 = new JetpackTroll(new Vector2(873, mapRec.Y + 1963), "Sky Patroll", game, ref player, this, new Rectangle(1113, mapRec.Y + 179, 1300, 5050), Enemy.EnemyLevel.ch4Tier1);
            EnemiesInMap.Add(can1);
            EnemiesInMap.Add(can2);
            EnemiesInMap.Add(can3);
        }
        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Hologram", null, "student_male", false);
            UnloadNPC("Jarod Khan", null, "student_male", false);
            Sound.UnloadZoneBank("history.bnk");

        }
        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
        public override void PlayAmbience()
        {
            Sound.PlayAmbience("tear_ambience_wasteland");
            Sound.PlayAmbience("tear_ambience_cubism");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
            // Locks on the first hostile enemy found; the loop stops there, so only one hostile
            // enemy in that frame reaches this branch.
            if (!lockedDoor)
            {
                foreach (Enemy e in enemiesInMap)
                {
                    if (e.Hostile)
                    {
                        lockedDoor = true;
                        Sound.PlayGlobalSoundEvent("door_bars_close");
                        game.Camera.ShakeCamera(5, 15f, false);
                        break;
                    }
                }
            }
            else
            {
                // Unlocks only when the list is fully empty, so enemies that are not hostile but
                // still alive keep the door barred.
                if (enemiesInMap.Count == 0)
                {
                    lockedDoor = false;
                    Sound.PlayGlobalSoundEvent("door_bars_open");
                    game.Camera.ShakeCamera(5, 15f, false);
                }
            }

            // Runs every frame, so the portal's usability always mirrors lockedDoor no matter what
            // set it elsewhere.
            if (lockedDoor)
            {
                toCity.IsUseable = false;
            }
            else
            {
                toCity.IsUseable = true;
            }
        }
        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            // Frames 0 to 4 draw the first image set and frames 5 to 10 draw the second, so one
            // flicker cycle lasts 11 updates.
            backgroundTimer++;
            if (backgroundTimer > 10)
            {
                backgroundTimer = 0;
            }

            // Above y -5700 the offset drops 2 per update until it reaches -150, which takes 75
            // updates from 0; below that line it climbs back by 2 until it reaches 0.
            if (player.RecY < -5700)
            {
                if (cameraOffset.Y > -150)
                {
                    cameraOffset.Y -= 2;
                }
            }
            else
            {
                if (cameraOffset.Y < 0)
                {
                    cameraOffset.Y += 2;
                }
            }



        }
        public override void SetPortals()
        {
            base.SetPortals();
            // Creates the door at x 240 on the first platform; SetDestinationPortals later pairs
            // it with CityOfGhosts.toEdgeOfExistence.
            toCity = new Portal(240, platforms[0], "Edge of Existence", Portal.DoorType.Door);

        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();

            portals.Add(toCity, CityOfGhosts.toEdgeOfExistence);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // Uses camera.Transform here, while the background pass uses GetTransform(1, ...), so
            // foreground objects are placed with the plain camera transform.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            DrawForegroundObjects(s);
            s.End();
        }
        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1, this, game));
            // A white fill covers the full map height plus 200 pixels behind the background
            // images.
            s.Draw(Game1.whiteFilter, new Rectangle(0, mapRec.Y, MapWidth, mapHeight + 200), Color.White);


            if (backgroundTimer < 5)
            {
                // The upper image starts at the map top and the lower one starts 4000 pixels
                // further down, so together the two images span the tall level.
                s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back2, new Vector2(0, 4000 + mapRec.Y), Color.White);


            }
            else
            {
                s.Draw(back12, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(back22, new Vector2(0, 4000 + mapRec.Y), Color.White);
            }
            if (lockedDoor)
            {
                // Absolute y is 5922 - 6530 = -608, and the bars are drawn only while lockedDoor
                // is true.
                s.Draw(doorBars, new Vector2(269, 5922 + mapRec.Y), Color.White);
            }


            s.End();
        }
    }
}
