/*
 * Builds one fixed-size, non-vertically-scrolling map with one boss spawn, four breakable barrels
 * and two collectibles that start locked. Each frame, Update reads quest and chapter flags to
 * unlock the key collectible, the textbook and the exit portal. Drawing is split over three
 * passes: sky and a quest-dependent balcony scene behind, then the bookcase, bobbing lanterns and
 * fog, then foreground objects and an overlay. Raising or lowering the bookcase is driven from
 * outside by calling RaiseBookshelf or LowerBookshelf once per frame until it returns true; Draw
 * then picks the sprite for the current bookshelfFrame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class AxisOfCreativityOutskirts : MapClass
    {
        Texture2D foreground;
        Texture2D smallBeethoven;
        Texture2D smallManager;
        Texture2D sky;
        Texture2D fog;
        Texture2D lantern;
        Texture2D balconyBack;
        Texture2D balconyFront;

        /// <summary>
        /// Static, so every instance shares one portal; SetPortals replaces it, and other maps
        /// reach it through ToManagersOffice.
        /// </summary>
        private static Portal toManagersOffice;

        Textbook text;

        GlockenspielKeyCollectible glockKey;

        /// <summary>
        /// Per-call countdown and current bookcase sprite index; Draw builds the key "bookcase N"
        /// from the frame, so it must stay within the loaded sprite names except for the -1 case
        /// Draw handles.
        /// </summary>
        public int bookshelfDelay;
        public int bookshelfFrame;
        public Dictionary<string, Texture2D> bookshelf;

        /// <summary>
        /// Velocities (v), vertical offsets (y) and direction flags (up) for the two lanterns; y1,
        /// y2 and up2 start at their default zero and false.
        /// </summary>
        float v1;
        float v2;
        float y1;
        float y2;
        bool up1;
        bool up2;

        public static Portal ToManagersOffice
        {
            get { return toManagersOffice; }
        }

        Barrel bar;
        Barrel bar3;
        Barrel bar1;
        Barrel bar2;

        /// <summary>
        /// SetPortals runs here before the collectibles are added, so the static portal exists
        /// before SetDestinationPortals or Update can touch it.
        /// </summary>
        public AxisOfCreativityOutskirts(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2000;
            mapName = "Axis of Creativity - Outskirts";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            this.enemyAmount = 1;
            this.yScroll = false;


            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            text = new Textbook(955, 371, 0, false);
            // The textbook stays locked until Update sees the xylophone destroyed; foreground
            // makes DrawParallaxAndForeground draw it over the map.
            text.AbleToPickUp = false;
            text.foreground = true;
            collectibles.Add("1", text);

            bar = new Barrel(game, 286, 510, Game1.interactiveObjects["Barrel"], true, 2, 10, 0f, true, Barrel.BarrelType.note2);
            interactiveObjects.Add("1", bar);

            bar3 = new Barrel(game, 697, 495, Game1.interactiveObjects["Barrel"], true, 2, 5, 0f, true, Barrel.BarrelType.note1);
            interactiveObjects.Add("2", bar3);

            bar1 = new Barrel(game, 1328, 420, Game1.interactiveObjects["Barrel"], true, 2, 4, 0f, true, Barrel.BarrelType.note3);
            interactiveObjects.Add("3", bar1);


            bar2 = new Barrel(game, 1708, 530, Game1.interactiveObjects["Barrel"], true, 2, 6, 0f, true, Barrel.BarrelType.note2);
            interactiveObjects.Add("4", bar2);

            glockKey = new GlockenspielKeyCollectible(145, 450); 
            // Locked until the beta boss engine quest flag is set in Update.
            glockKey.AbleToPickUp = false;
            collectibles.Add("2", glockKey);

            // Lantern 1 starts moving up at 0.1 per frame and speeding downward; lantern 2 starts
            // moving down at 0.15 and speeding up further.
            v1 = -0.1f;
            up1 = false;
            v2 = 0.15f;
        }

        public override void RespawnGroundEnemies()
        {
            base.RespawnGroundEnemies();
            // The position is set again below once the platform height is known.
            LordXylophone mon = new LordXylophone(pos, "Lord Glockenspiel", game, ref player, this, false, Enemy.EnemyLevel.basic);

            // Places the boss 10 pixels above the top of the chosen platform, so its bottom edge
            // starts clear of the surface.
            monsterY = (platforms[platformNum].Rec.Y - mon.Rec.Height) - 10;

            mon.Position = new Vector2(monsterX, monsterY);
            mon.TimeBeforeSpawn = 5;
            mon.Hostile = true;

            // Rectangles are refreshed after the move so VitalRecX matches the new position before
            // the overlap test.
            mon.UpdateRectangles();
            Rectangle temp = new Rectangle(mon.VitalRecX, monsterY, mon.VitalRec.Width, mon.VitalRec.Height);
            // The boss is dropped for this respawn if it would appear overlapping the player.
            if (!temp.Intersects(player.VitalRec))
            {
                mon.UpdateRectangles();
                AddEnemyToEnemyList(mon);
            }

        }

        public override void LeaveMap()
        {
            base.LeaveMap();
        }

        public override void LoadEnemyData()
        {
            base.LoadEnemyData();
            // Loads the content the LordXylophone spawned in RespawnGroundEnemies needs.
            EnemyContentLoader.XylophoneEnemy(content);
        }

        public override void LoadContent()
        {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\backgroundMid"));
            bookshelf = ContentLoader.LoadContent(content, "Maps\\Music\\Axis of Musical Reality\\Bookshelf");

            Sound.LoadZoneBank("music_wing.bnk");
            sky = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\background");
            balconyBack = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\balconyback");
            balconyFront = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\balconyfront");
            fog = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\fog");
            lantern = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\lantern");
            foreground = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\foreground");
            smallBeethoven = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\beethoven");
            smallManager = content.Load<Texture2D>("Maps\\Music\\Axis of Musical Reality\\manager");

            this.LoadNPC("Theater Manager", new List<string>() { "Sneer" }, "student_male", false);
            // Each load resets the bookcase to frame 12, the last frame RaiseBookshelf stops at.
            bookshelfFrame = 12;

            LoadNPC("Beethoven", new List<string>() { "Horn", "Crazy" }, "student_male", false);

            // The same three events and count are released in UnloadNPCContent, keeping load and
            // unload paired.
            Sound.LoadSoundEvents(new string[] { "cutscene_music_wing_bookcase_door", "cutscene_theater_manager_teleport_out", 
            "cutscene_theater_manager_teleport_in" }, 3);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            this.UnloadNPC("Theater Manager", new List<string>() { "Sneer" }, "student_male", false);
            UnloadNPC("Beethoven", new List<string>() { "Horn", "Crazy" }, "student_male", false);
            Sound.UnloadSoundEvents(new string[] { "cutscene_music_wing_bookcase_door", "cutscene_theater_manager_teleport_out", 
            "cutscene_theater_manager_teleport_in" }, 3);
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {
            Sound.PlayAmbience("ambience_ethereal");
        }

        public override void Update()
        {
            base.Update();

            PlayBackgroundMusic();
            PlayAmbience();

            // The PickedUp test keeps an already collected key from being made pickable again.
            if (game.betaBossManager.betaBossBooleans["betaBossEngineQuestUnlocked"] &&
                !glockKey.AbleToPickUp && !glockKey.PickedUp)
            {
                glockKey.AbleToPickUp = true;
            }

            // Checking IsUseable makes this run once; it also undoes the lock that
            // SetDestinationPortals applies.
            if (game.ChapterOne.ChapterBooleans["xylophoneDestroyed"] && !toManagersOffice.IsUseable)
            {
                toManagersOffice.IsUseable = true;
                text.AbleToPickUp = true;
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();

            // Sits at x 909 on the first platform; the -50 offsets lift the button prompt and name
            // label.
            toManagersOffice = new Portal(909, platforms[0], "Axis of Creativity - Outskirts", Portal.DoorType.none);
            toManagersOffice.FButtonYOffset = -50; 
            toManagersOffice.PortalNameYOffset = -50; 
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toManagersOffice, ManagersOffice.ToAxisOfMusic);
            // Every destination setup locks the portal again; only Update reopens it.
            toManagersOffice.IsUseable = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            string s1 = "bookcase " + bookshelfFrame;

            // After the xylophone is destroyed the open sprite always wins over the animation
            // frame.
            if (game.ChapterOne.ChapterBooleans["xylophoneDestroyed"])
            {
                s1 = "open bookcase";
            }

            // LowerBookshelf ends at frame -1, which has no sprite, so that state draws frame 0
            // instead.
            if (bookshelfFrame >= 0 || game.ChapterOne.ChapterBooleans["xylophoneDestroyed"])
            {
                s.Draw(bookshelf[s1], new Vector2(662, 295), Color.White);
            }
            else
            { 
                s.Draw(bookshelf["bookcase 0"], new Vector2(662, 295), Color.White);
            }

            // y1 and y2 come from UpdateMapAnimations and give each lantern its bobbing offset.
            s.Draw(lantern, new Vector2(402, 284 + y1), Color.White);
            s.Draw(lantern, new Vector2(1505, 338 + y2), Color.White);

            s.Draw(fog, new Vector2(0, 493), Color.White);
        }

        public override void DrawBackgroundAndParallax(SpriteBatch s, Camera camera)
        {
            base.DrawBackgroundAndParallax(s, camera);

            // Uses its own batch with the camera transform, after base's drawing, so these layers
            // share the world's scrolling.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            s.Draw(sky, new Vector2(0, 0), Color.White);

            // The balcony scene shows only while the dealingWithManagement quest is active; the
            // front is drawn last so it overlaps the figures.
            if (game.CurrentQuests.Contains(game.ChapterOne.dealingWithManagement))
            {
                s.Draw(balconyBack, new Vector2(1126, 0), Color.White);
                s.Draw(smallBeethoven, new Vector2(1126, 0), Color.White);

                // The manager appears only between summoning the xylophone and leaving.
                if (game.ChapterOne.ChapterBooleans["summonedXylophone"] && !game.ChapterOne.ChapterBooleans["managerGone"])
                {
                    s.Draw(smallManager, new Vector2(1126, 0), Color.White);
                }

                s.Draw(balconyFront, new Vector2(1126, 0), Color.White);
            }
            
            s.End();
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // Only objects and collectibles flagged foreground are drawn here, before the overlay
            // texture that covers everything else.
            foreach (KeyValuePair<string, InteractiveObject> pair in interactiveObjects)
            {
                if (pair.Value.Foreground)
                {
                    pair.Value.Draw(s);
                }
            }
            for (int i = 0; i < collectibles.Count; i++)
            {
                if (collectibles.ElementAt(i).Value.foreground)
                {
                    collectibles.ElementAt(i).Value.Draw(s);
                }
            }
            s.Draw(foreground, new Vector2(0, 0), Color.White);
            s.End();
        }

        public override void UpdateMapAnimations()
        {
            base.UpdateMapAnimations();

            // Each lantern's velocity swings back and forth between two limits and is added to its
            // offset every frame, so it drifts up and down. Lantern 2 accelerates by 0.006 from
            // 0.15 until it reaches 0.5, about 59 frames, then reverses toward -0.5.
            if (!up2)
            {
                v2 += 0.006f;
                y2 += v2;
                if (v2 >= 0.5)
                    up2 = true;
            }
            else 
            {
                v2 -= 0.006f;
                y2 += v2;
                if (v2 <= -0.5)
                    up2 = false;
            }

            // Lantern 1 uses a faster rate and smaller limits: from -0.1, adding 0.008 reaches
            // 0.45 after about 69 frames.
            if (!up1)
            {
                v1 += 0.008f;
                y1 += v1;
                if (v1 >= 0.45)
                    up1 = true;
            }
            else
            {
                v1 -= 0.008f;
                y1 += v1;
                if (v1 <= -0.45)
                    up1 = false;
            }
        }

        /// <summary>
        /// Advances one frame every five calls and returns true on the call that reaches frame 12.
        /// From -1 with the delay at 0, the first call moves to frame 0, and 12 more steps take
        /// about 60 further calls.
        /// </summary>
        public bool RaiseBookshelf()
        {
            bookshelfDelay--;
            if (bookshelfDelay <= 0)
            {
                bookshelfDelay = 5;
                bookshelfFrame++;

                if (bookshelfFrame == 12)
                {
                    return true;
                }
            }

            // The camera shakes on every call made while the frame is 0, so roughly five calls at
            // the start of the motion.
            if (bookshelfFrame == 0)
            {
                game.Camera.ShakeCamera(5, 2, false);
            }

            return false;
        }

        /// <summary>
        /// Mirror of RaiseBookshelf: steps down every five calls and returns true when the frame
        /// reaches -1, which is 13 steps from 12.
        /// </summary>
        public bool LowerBookshelf()
        {
            bookshelfDelay--;
            if (bookshelfDelay <= 0)
            {
                bookshelfDelay = 5;
                bookshelfFrame--;

                if (bookshelfFrame == -1)
                {
                    return true;
                }
            }

            // Shakes during the five or so calls spent at frame 0, just before it finishes.
            if (bookshelfFrame == 0)
            {
                game.Camera.ShakeCamera(5, 2, false);
            }

            return false;
        }
    }
}
