/*
 * Two linked levels and a story item. OutsideInfernoAxis is a tall shaft the player enters from
 * above. While the player falls, it forces downward speed and snaps the camera; on first landing
 * it may start dialogue and then eases the zoom in. Its exit back is enabled only by a chapter
 * flag. Treachery is a wide fire-lit level. A floor rectangle there forces the move into the
 * shaft's top portal. Chapter flags reveal a hidden locker, remove a temporary floor and swap
 * ground art. PlayGroundBreak, called from outside each frame, drops a floor chunk. Both maps
 * expose static portals, which each side's SetDestinationPortals pairs with the other's, so both
 * maps must have run SetPortals first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class OutsideInfernoAxis : MapClass
    {
        Texture2D backgroundTex;
        Texture2D fore;
        Texture2D ladder;
        /// <summary>
        /// Static, so Treachery can name these as the destination and arrival of its own exits.
        /// </summary>
        public static Portal fromTreachery;
        public static Portal toTreachery;
        Dictionary<string, Texture2D> axis;
        /// <summary>
        /// Advanced by HelperMethods.UpdateAnimation and used to build the "Axis" + frame key, so
        /// every frame value reached needs a texture under that name.
        /// </summary>
        int axisDelay;
        int axisFrame;
        /// <summary>
        /// True from LoadContent until the player first stands on a platform. It drives the forced
        /// fall, the one-time landing dialogue and the zoom mode.
        /// </summary>
        bool fallingIntoMap;

        public OutsideInfernoAxis(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {//Base constructor 
            //Map values
            mapHeight = 12698;
            mapWidth = 3360;
            mapName = "Outside Inferno Axis";
            displayName = "Axis of Literature";
            zoomLevel = 1f; //Default: 1f

            //Default to bottom left of the map
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, 12468);

            enemyAmount = 0;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
        }

        public override void LoadContent()
        {//Load content

            //Content load
            base.LoadContent();
            backgroundTex = content.Load<Texture2D>("Maps\\Literature\\Axis2\\background");
            ladder = content.Load<Texture2D>("Maps\\Literature\\Axis2\\ladder");
            fore = content.Load<Texture2D>("Maps\\Literature\\Axis2\\fore");
            axis = ContentLoader.LoadContent(content, "Maps\\Literature\\Axis2\\MachineRoom");

            // Reset on every load, so each entry into the map starts with a fall at full zoom.
            fallingIntoMap = true;
            zoomLevel = 1f;
            game.Camera.zoom = zoomLevel;

            LoadNPC("The Princess", new List<string>() {"Crazed", "Crazed 2" }, "student_male");
            LoadNPC("The Janitor", null, "student_male");
        }

        public override void UnloadNPCContent()
        {//Unload NPC content
            base.UnloadNPCContent();
            UnloadNPC("The Janitor", null, "student_male");
            UnloadNPC("The Princess", new List<string>() { "Crazed", "Crazed 2" }, "student_male");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_pyramid_pit_falling");
        }

        public override void Update()
        {//Update
            base.Update();

            PlayAmbience();
            if (fallingIntoMap)
            {//Fall from Treachery
                // Set every frame while falling, so gravity or input cannot change the descent
                // speed. The camera is pinned to its target so it does not trail the player.
                player.VelocityY = 25;
                game.Camera.Center = game.Camera.centerTarget;
            }

            // Landing is detected by the player having a current platform. Clearing the flag
            // straight away keeps the dialogue to a single showing.
            if (player.CurrentPlat != null && fallingIntoMap)
            {
                // The line is skipped once playedChEnd2 is set.
                if (!game.ChapterFour.ChapterBooleans["playedChEnd2"])
                {
                    Chapter.effectsManager.AddInGameDialogue("天 呐 ， 达 里 尔 。 快 看 {italics}那 里 {normal}。 ",
                        "The Janitor", "Normal", 200);
                }
                fallingIntoMap = false;
            }

            //Portals
            if (game.ChapterFour.ChapterBooleans["playedChEnd2"])
            {
                toTreachery.IsUseable = true;
            }
            else
            {
                toTreachery.IsUseable = false;
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();
            if (!fallingIntoMap)
            {//Zoom in as we move
                // After landing, zoom drops by 0.003 per tick. From 1 it reaches 0.8 in about 67
                // ticks ((1 - 0.8) / 0.003).
                if (game.CurrentChapter.CurrentMap.ZoomLevel > 0.8f)
                {
                    zoomLevel -= 0.003f;
                    game.Camera.zoom = zoomLevel;
                }
                // Clamps the last step so the zoom never goes below 0.8.
                if (game.CurrentChapter.CurrentMap.ZoomLevel < 0.8f)
                {
                    zoomLevel = 0.8f;
                    game.Camera.zoom = zoomLevel;
                }
            }
            else
            {//Zoom out
                // While falling, the zoom climbs back toward 1. The cap keeps steps like 0.998 +
                // 0.003 from passing 1.
                if (zoomLevel < 1f)
                {
                    zoomLevel += 0.003f;
                    if (zoomLevel > 1) zoomLevel = 1;
                }

            }

            HelperMethods.UpdateAnimation(ref axisDelay, 3, ref axisFrame, 19);
            SetCameraLockY(300f); 
        }

        public override void SetPortals()
        {//Set portals list
            base.SetPortals();

            // toTreachery sits on the first platform from AddPlatforms. fromTreachery is at the
            // map's top edge (mapRec.Y), so arrivals begin the fall from there.
            toTreachery = new Portal(376, platforms[0], "Outside Inferno Axis", Portal.DoorType.none);
            fromTreachery = new Portal(590, mapRec.Y, "Outside Inferno Axis", Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {//Set destination portals
            base.SetDestinationPortals();

            // Uses whatever Treachery.toAxis holds at this moment, so Treachery's SetPortals must
            // already have run.
            portals.Add(toTreachery, Treachery.toAxis); //To treachery
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);

            //Foreground
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);
            s.Draw(fore, new Vector2(0, mapRec.Y + 5892), Color.White);

            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            //Background
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.65f, this, game));

            // Drawn with a 0.65 parallax factor, behind the full-speed background, at Y = -11618 +
            // 11559 = -59.
            s.Draw(axis["Axis" + axisFrame], new Vector2(1217, mapRec.Y + 11559), Color.White);

            s.End();

            //Background 2
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(backgroundTex, new Vector2(0, mapRec.Y + 10997), Color.White);

            // Relies on the enum order, so the ladder shows for the party state and every later
            // state.
            if (game.chapterState >= ChapterState.party)
            {
                s.Draw(ladder, new Vector2(203, mapRec.Y + 9772), Color.White);
            }

            s.End();
        }

    }

    class Treachery : MapClass
    {
        Texture2D back1;
        Texture2D back2;
        Texture2D parallax;
        Texture2D fire;
        Texture2D foreground1;
        Texture2D foreRight;
        Texture2D hole;
        Texture2D holeChunk;
        Texture2D holeBorder;
        Texture2D foreParallax;
        public Texture2D impact;
        /// <summary>
        /// fireFrame1 picks the fire cell through GetFireSource. fireDelay is the countdown that
        /// UpdateAnimation uses between frames.
        /// </summary>
        int fireFrame1 = 0;
        int fireFrame2 = 3;
        int fireDelay = 5;
        Texture2D outhouseTexture;
        Texture2D timMap;
        Texture2D timForeground;
        Texture2D timForeParallax;
        /// <summary>
        /// Public and not set inside this class. While groundDestroyed is false, it swaps the
        /// normal ground art for the timMap set.
        /// </summary>
        public bool drawTimMap = false;
        /// <summary>
        /// Extra walkable floor, removed from platforms for good once playedDemonTimScene is set.
        /// Its rectangle uses fixed coordinates rather than an offset from mapRec.Y.
        /// </summary>
        Platform floor;
        public static Portal toGreed;
        public static Portal fromGreed;
        public static Portal toBathroom;

        public Dictionary<string, Texture2D> demonTim;

        /// <summary>
        /// chunkY is the falling hole chunk's offset below its resting spot; it stops advancing
        /// once it reaches 730. chunkVelY starts at 20, but PlayGroundBreak raises it to at least
        /// 25 before the first move.
        /// </summary>
        public float chunkY = 0;
        public float chunkVelY = 20;

        DemonSkeleton skeleton1;
        DemonSkeleton skeleton2;
        DemonSkeleton skeleton3;
        DemonSkeleton skeleton4;
        DemonSkeleton skeleton5;

        Texture2D skel1;
        Texture2D skel2;
        Texture2D skel3;
        Texture2D skel4;
        Texture2D skel5;


        //Locker stuff
        public StudentLocker demonTimsLocker;
        Dandelion d1;
        Dandelion d2;
        Dandelion d3;
        LockerCombo demonTimsCombo;

        /// <summary>
        /// Touching this rectangle leaves for the Axis. With mapRec.Y = 1080 - 1716 = -636, its top
        /// is at -636 + 1456 + 210 = 1030.
        /// </summary>
        Rectangle toAxisRec;
        public static Portal toAxis;

        public Treachery(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play)
        {//Base constructor 
            //Map values
            mapHeight = 1716;
            mapWidth = 4480;
            mapName = "Treachery";
            displayName = "Fraud";
            zoomLevel = 0.85f; //Default: 1f

            //Default to bottom left of the map
            mapRec = new Rectangle(0, 1080 - mapHeight, mapWidth, mapHeight);

            enemyAmount = 0;
            yScroll = true;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            toAxisRec = new Rectangle(2996, mapRec.Y + 1456 + 210, 440, 50); //To Axis

            cameraOffset.Y = -100;

            // Added after SetPortals ran, so the portals' platforms[0] is not this floor.
            floor = new Platform(Game1.whiteFilter, new Rectangle(2850, 273, 650, 50), false, false, false, Platform.PlatformType.Room);
            platforms.Add(floor);

            //Locker
            demonTimsLocker = new StudentLocker(player, game, new Rectangle(2292, mapRec.Y + 651, 100, 200), new List<object>() { new Money(5) }, "Timrog'nadauth's Locker", null);
            // Lockers, storyItems and collectibles are keyed by strings, so each key must be
            // unique within its own collection.
            lockers.Add("1", demonTimsLocker);

            //Dandelions
            d1 = new Dandelion(167, mapRec.Y + 925, true);
            d2 = new Dandelion(313, mapRec.Y + 925 + 10, true);
            d3 = new Dandelion(485, mapRec.Y + 925 + 5, true);
            storyItems.Add("1", d1);
            storyItems.Add("2", d2);
            storyItems.Add("3", d3);
            //Combo
            demonTimsCombo = new LockerCombo(56, mapRec.Y + 925 + 5, "Timrog'nadauth", game, true);
            collectibles.Add("1", demonTimsCombo);
            //Hide locker until got
            demonTimsLocker.isHidden = true;

            //Skeletons
            skeleton1 = new DemonSkeleton(554, mapRec.Y + 711 + 105);
            skeleton2 = new DemonSkeleton(1887, mapRec.Y + 973 - 375);
            skeleton3 = new DemonSkeleton(2330, mapRec.Y + 1110 - 276);
            skeleton4 = new DemonSkeleton(2687, mapRec.Y + 996 - 195);
            skeleton5 = new DemonSkeleton(3341, mapRec.Y + 1329 - 695);
            // Keys 4–8 follow the dandelions' 1–3 in the same storyItems collection.
            storyItems.Add("4", skeleton1);
            storyItems.Add("5", skeleton2);
            storyItems.Add("6", skeleton3);
            storyItems.Add("7", skeleton4);
            storyItems.Add("8", skeleton5);

        }

        public override void LoadContent()
        {//Load content
            //Content load
            base.LoadContent();
            back1 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\background1");
            back2 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\background2");
            parallax = content.Load<Texture2D>("Maps\\Literature\\Treachery\\parallax");
            fire = content.Load<Texture2D>("Maps\\Literature\\Treachery\\Fire");
            foreground1 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\foreground1");
            foreRight = content.Load<Texture2D>("Maps\\Literature\\Treachery\\foreRight");
            impact = content.Load<Texture2D>("Maps\\Literature\\Treachery\\Impact");

            hole = content.Load<Texture2D>("Maps\\Literature\\Treachery\\hole");
            holeChunk = content.Load<Texture2D>("Maps\\Literature\\Treachery\\hole chunk");
            holeBorder = content.Load<Texture2D>("Maps\\Literature\\Treachery\\hole border");

            foreParallax = content.Load<Texture2D>("Maps\\Literature\\Treachery\\foreParallax");

            timMap = content.Load<Texture2D>("Maps\\Literature\\Treachery\\timMap");
            timForeground = content.Load<Texture2D>("Maps\\Literature\\Treachery\\timForeground");
            timForeParallax = content.Load<Texture2D>("Maps\\Literature\\Treachery\\timForeParallax");
            demonTim = ContentLoader.LoadContent(content, "Maps\\Literature\\Treachery\\Tim");

            outhouseTexture = content.Load<Texture2D>("Maps\\Outhouse");

            skel1 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\skeleton-1");
            skel2 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\skeleton-2");
            skel3 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\skeleton-3");
            skel4 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\skeleton-4");
            skel5 = content.Load<Texture2D>("Maps\\Literature\\Treachery\\skeleton-5");
            // Has to follow the texture loads above, since the skeleton's rectangle is sized from
            // the texture.
            skeleton1.SetTextureAndRecSize(skel1);
            skeleton2.SetTextureAndRecSize(skel2);
            skeleton3.SetTextureAndRecSize(skel3);
            skeleton4.SetTextureAndRecSize(skel4);
            skeleton5.SetTextureAndRecSize(skel5);

            LoadNPC("Demon Paul", new List<string>() { "Arrogant" }, "student_male");
            LoadNPC("Demon Alan", new List<string>() { "Arrogant" }, "student_male");
            LoadNPC("Demon Tim", null, "student_male");

            // If the scene has already played, the chunk starts at its resting offset, so a reload
            // shows it already fallen.
            if (game.ChapterFour.ChapterBooleans["playedDemonTimScene"])
            {
                chunkY = 730;
            }

        }

        public override void UnloadNPCContent()
        {//Unload NPC content
            base.UnloadNPCContent();
            UnloadNPC("Demon Paul", new List<string>() { "Arrogant" }, "student_male");
            UnloadNPC("Demon Alan", new List<string>() { "Arrogant" }, "student_male");
            UnloadNPC("Demon Tim", null, "student_male");
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            EnemyContentLoader.GorillaTimBoss(content);
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_fraud_loop");
        }

        public override void Update()
        {//Update
            base.Update();

            PlayAmbience();

            //Exit to Axis
            if (player.VitalRec.Intersects(toAxisRec))
            {
                ForceToNewMap(toAxis, OutsideInfernoAxis.fromTreachery);
            }

            //Unhide locker
            if (game.ChapterFour.ChapterBooleans["returnedWithDemonFlowers"])
            {
                demonTimsLocker.isHidden = false;
            }

            //Remove floor after boss
            if (game.ChapterFour.ChapterBooleans["playedDemonTimScene"] && platforms.Contains(floor))
            {
                platforms.Remove(floor);
            }
        }

        /// <summary>
        /// Meant to be called once per frame while the ground breaks. Speed is 25.8 on the first
        /// call and gains 0.8 each call. Positions run 25.8, 52.4, … 709.8 after 21 calls and 752.4
        /// after 22, so the chunk stops a little past 730. Each moving frame also shakes the
        /// camera.
        /// </summary>
        public void PlayGroundBreak()
        {
            if (chunkY < 730)
            {
                if (chunkVelY < 25) chunkVelY = 25;
                chunkVelY += 0.8f;
                chunkY += chunkVelY;
                game.Camera.ShakeCamera(2, 2f);
            }
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // fireFrame1 is handed to GetFireSource, which treats 0–5 as the first column and
            // higher values as the second.
            HelperMethods.UpdateAnimation(ref fireDelay, 5, ref fireFrame1, 7);
        }

        public override void SetPortals()
        {//Set portals list
            base.SetPortals();

            toGreed = new Portal(1370, platforms[0], "Treachery");
            fromGreed = new Portal(1370, mapRec.Y, "Treachery");
            toBathroom = new Portal(1670, platforms[0], "Treachery");
            toAxis = new Portal(2644, platforms[0], "Treachery");

            // Disabled so the player cannot walk through it; the toAxisRec check in Update handles
            // the exit.
            toAxis.IsUseable = false;
        }

        public override void SetDestinationPortals()
        {//Set destination portals
            base.SetDestinationPortals();

            // Each value is another map's static portal, so those maps must have set their portals
            // before this pairing.
            portals.Add(toAxis, OutsideInfernoAxis.toTreachery); //To Axis
            portals.Add(toGreed, Greed.toTreachery); //To Greed
            portals.Add(toBathroom, Bathroom.ToLastMap); //Bathroom
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // Placed relative to the bathroom portal's rectangle, so moving the portal moves the
            // outhouse with it.
            s.Draw(outhouseTexture, new Vector2(toBathroom.PortalRecX - 110, toBathroom.PortalRecY - 20), Color.White); //Bathroom

            //Ground
            if (!game.ChapterFour.ChapterBooleans["groundDestroyed"]) //Draw hole filled in 
            {
                if (drawTimMap)
                {
                    s.Draw(timMap, new Vector2(2106, mapRec.Y), Color.White);
                }
            }
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            //Foreground
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            DrawForegroundObjects(s);

            //Ground
            if (drawTimMap && !game.ChapterFour.ChapterBooleans["groundDestroyed"])
            {
                s.Draw(timForeground, new Vector2(2106, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(foreground1, new Vector2(0, mapRec.Y), Color.White);
                s.Draw(foreRight, new Vector2(mapWidth - foreRight.Width, mapRec.Y), Color.White);
            }

            s.End();

            // A factor above 1 moves this layer faster than the camera, so it reads as being in
            // front of the play area.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(1.15f, this, game));

            if (drawTimMap && !game.ChapterFour.ChapterBooleans["groundDestroyed"])
            {
                s.Draw(timForeParallax, new Vector2(450, mapRec.Y), Color.White);
            }
            else
            {
                s.Draw(foreParallax, new Vector2(450, mapRec.Y), Color.White);
            }


            s.End();
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            //Background
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.5f, this, game));

            s.Draw(parallax, new Vector2(0, mapRec.Y), Color.White);

            s.End();

            //Background 2
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.GetTransform(0.75f, this, game));

            // All four fires share one frame, so they flicker in step.
            s.Draw(fire, new Vector2(165, mapRec.Y + 591), GetFireSource(fireFrame1), Color.White);
            s.Draw(fire, new Vector2(852, mapRec.Y + 390), GetFireSource(fireFrame1), Color.White);
            s.Draw(fire, new Vector2(1591, mapRec.Y + 382), GetFireSource(fireFrame1), Color.White);
            s.Draw(fire, new Vector2(2555, mapRec.Y + 390), GetFireSource(fireFrame1), Color.White);

            s.End();

            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);

            s.Draw(back1, new Vector2(0, mapRec.Y), Color.White);
            s.Draw(back2, new Vector2(back1.Width, mapRec.Y), Color.White);

            //Ground
            if (game.ChapterFour.ChapterBooleans["groundDestroyed"])
            {
                s.Draw(hole, new Vector2(2722, mapRec.Y + 817), Color.White);
                s.Draw(holeChunk, new Vector2(2798, mapRec.Y + 806 + chunkY), Color.White);
                s.Draw(holeBorder, new Vector2(2798, mapRec.Y + 806), Color.White);
            }

            s.End();
        }

        /// <summary>
        /// The sprite sheet is two columns of 1119 × 613 cells. Frame 3 gives (0, 1839); frame 7
        /// gives (1119, 613).
        /// </summary>
        public Rectangle GetFireSource(int frame)
        {
            if (frame < 6)
            {
                return new Rectangle(0, 613 * frame, 1119, 613);
            }
            else
            {
                return new Rectangle(1119, 613 * (frame - 6), 1119, 613);
            }
        }
    }

    /// <summary>
    /// A pickup that uses a placeholder texture, with its hit box sized to that texture.
    /// </summary>
    class GasAndMatches : StoryItem
    {
        public GasAndMatches(int x, int y) : base(x, y)
        {
            name = "Matches & Gasoline";
            pickUpName = "gas and matches";
            description = "Burns down lockers with the greatest of ease.";
            texture = Game1.emptyBox;
            rec = new Rectangle(x, y, texture.Width, texture.Height);
            // The icon is looked up by the display name, so name must match a key in
            // storyItemIcons.
            icon = Game1.storyItemIcons[name];
        }
    }
}
