/*
 * Four 1280x720 room maps, each a MapClass subclass with no vertical scroll, one music track and a
 * single door portal set on its first platform. Each constructor sets the size and map rectangle,
 * then calls AddPlatforms, AddBounds, AddNPCs and SetPortals in that order, so the platform list
 * is filled before the door is placed on platforms[0]. SetDestinationPortals pairs each room's
 * static door with a static portal read from a hallway class at call time, so that hallway portal
 * must already exist. Update asks for the music every frame. The manager room also polls an
 * interact prompt and a wall switch that sets a chapter flag only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    class XylophonePlayersRoom : MapClass
    {
        /// <summary>
        /// The field is static so hallway code can reach this door through ToTenantHallway. Each
        /// call to SetPortals replaces it, and the constructor makes that call.
        /// </summary>
        private static Portal toTenantHallway;
        public static Portal ToTenantHallway { get { return toTenantHallway; } }

        public XylophonePlayersRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Xylophone Player's Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            // Platforms must be added before SetPortals, which indexes platforms[0]. Moving this
            // call later would index an empty list.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            storyItems.Add("1", new FamedXylophoneMallets(626, 442));
            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
            
        }

        public override void PlayBackgroundMusic()
        {
            // Update calls this every frame, so PlayTrack receives the same track name over and
            // over. Whether the track restarts is left to Sound.
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }
		
        public override void PlayAmbience()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();
            // This runs after base.LoadContent, so the room art is appended to whatever the base
            // already placed in background.
            background.Add(content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\xylophone"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            // The door sits at 50 on the first platform and carries the map's name string as its
            // label.
            toTenantHallway = new Portal(50, platforms[0], "Xylophone Player's Room", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // The hallway's portal is read at this moment, so a null there would be stored as the
            // destination.
            portals.Add(toTenantHallway, TenantHallwayEast.ToXylophonePlayersRoom);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
        }
    }

    class LockerTenantRoom : MapClass
    {
        private static Portal toTenantHallway;
        public static Portal ToTenantHallway { get { return toTenantHallway; } }

        private LivingLocker locker;

        public LockerTenantRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Locker Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            // The locker covers 750x400 starting at (350, 200) and shares its instance with the
            // interactive object stored under "1".
            locker = new LivingLocker(game, new Rectangle(350, 200, 750, 400));
            interactiveObjects.Add("1", locker);
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
            
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\background"));
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toTenantHallway = new Portal(50, platforms[0], "Locker Room", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTenantHallway, TenantHallwayWest.ToVacantRoom);
        }
    }

    class TheaterManagersRoom : MapClass
    {
        private static Portal toTenantHallway;
        public static Portal ToTenantHallway { get { return toTenantHallway; } }

        private WallSwitch button;
        private DJBooth booth;
        /// <summary>
        /// epRec is assigned only in Draw. Until the first Draw it is an empty rectangle at (0,0),
        /// so Update's distance test measures against x = 0.
        /// </summary>
        Rectangle epRec;

        public TheaterManagersRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Theater Manager's Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            
            // The switch starts inactive (false). The switches, interactive objects and
            // collectibles are separate collections, so each can use the key "1".
            button = new WallSwitch(Game1.switchTexture, new Rectangle(617, 295, 333, 335), false);
            switches.Add("1", button);
            booth = new DJBooth(193, 439, false);
            interactiveObjects.Add("1", booth);
            // This is a LockerCombo pickup labelled "Manager" at (1050, 400).
            collectibles.Add("1", new LockerCombo(1050, 400, "Manager", game, true));

            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
            
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\manager"));
            // The booth's content is loaded here with the map's content manager, so this must run
            // before the booth is drawn.
            booth.LoadContent(content);
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();

            // Once Draw has run, epRec's center x is 978 + 25 = 1003. Pressing interact with the
            // player's center x strictly between 903 and 1103 opens the holding menu for the EP.
            if(Math.Abs( player.VitalRec.Center.X - epRec.Center.X) < 100 && HelperMethods.InteractPressed())
            {
                game.CurrentChapter.SwitchToDarylHoldingSomething(DarylHoldingSomethingMenu.HoldingThing.EP, game.Player);
            }

            // The chapter flag makes this a one-time event. While the flag is unset, CheckSwitch
            // polls the button. Once the button is active, the next Update shakes the camera and
            // sets the flag, so the shake happens once and later visits skip the check entirely.
            if (!game.ChapterOne.ChapterBooleans["managerButtonPressed"])
            {
                if (!button.Active) CheckSwitch(button);
                else
                {
                    game.Camera.ShakeCamera(2, 4, false);
                    game.ChapterOne.ChapterBooleans["managerButtonPressed"] = true;
                }
            }
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toTenantHallway = new Portal(50, platforms[0], "Theater Manager's Room", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTenantHallway, TenantHallwayWest.ToRoomFive);
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // This is rebuilt every Draw with fixed values, giving a 50x50 square centered at
            // (1003, 500).
            epRec = new Rectangle(978, 475, 50, 50);
            // The prompt sits above the record: x = 978 + 25 - 20 = 983, y = 475 - 40 = 435, size
            // 43x65.
            Rectangle buttonRec = new Rectangle(epRec.X + epRec.Width / 2 - 20, epRec.Y - 40, 43, 65);
            if (Math.Abs(player.VitalRec.Center.X - epRec.Center.X) < 100)
            {
                // The Contains check stops the same prompt being added every frame. Rectangle
                // compares by value, so a freshly built rectangle matches the stored one.
                if (!Chapter.effectsManager.fButtonRecs.Contains(buttonRec))
                {
                    Chapter.effectsManager.AddFButton(buttonRec);
                }
            }
            else
            {
                // Moving 100 or more pixels away removes the prompt added above, using the same
                // value match.
                if(Chapter.effectsManager.fButtonRecs.Contains(buttonRec))
                {
                    Chapter.effectsManager.fButtonRecs.Remove(buttonRec);
                }
            }
        }
    }

    class StorageTenantRoom : MapClass
    {
        private static Portal toTenantHallway;
        public static Portal ToTenantHallway { get { return toTenantHallway; } }

        Textbook text;
        Texture2D foreground;
        public StorageTenantRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Vienna Storage Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();
            // The textbook sits at (1000, 410); the 2 and false arguments are passed through
            // unchanged.
            text = new Textbook(1000, 410, 2, false);
            collectibles.Add("1", text);
            // The chest at (650, 670) drops a "Glockenspiel Talisman", built with an empty
            // rectangle.
            treasureChests.Add("1", new TreasureChest(650, 670, player, 0, new EnemyDrop("Glockenspiel Talisman", new Rectangle()), this, false));
            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
            
        }

        public override void PlayBackgroundMusic()
        {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience()
        {

        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\storage"));
            // The foreground is kept out of the background list and drawn on its own in
            // DrawParallaxAndForeground, so it layers over the room.
            foreground = content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\storageForeground");
        }

        public override void Update()
        {
            base.Update();
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void SetPortals()
        {
            base.SetPortals();
            toTenantHallway = new Portal(50, platforms[0], "Vienna Storage Room", Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            portals.Add(toTenantHallway, TenantHallwayEast.ToStorageRoom);
        }

        public override void DrawParallaxAndForeground(SpriteBatch s, Camera camera)
        {
            base.DrawParallaxAndForeground(s, camera);
            // A separate Begin/End pass with the camera transform makes the foreground move with
            // the world. It runs after base, so it draws on top of whatever the base drew there.
            s.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.Transform);
            // The texture is anchored at x 0 and the map's top edge (mapRec.Y, which is 0 here).
            s.Draw(foreground, new Vector2(0, mapRec.Y), Color.White);
            s.End();
        }
    }
}
