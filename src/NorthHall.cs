/*
 * The North Hall of the school: a floor across the hall, the Textbook Emporium booths and the
 * Trenchcoat posters that the advertising quests build and tear down, Tim's new locker, and the
 * locker combinations that quests hand out. Doors lead Upstairs and to Intro to Science.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Builds the 5200-pixel school hall and places three textbook booths, three posters and a
    /// locker on its floor. It also holds the quest locker combinations and the hall doors, which
    /// other code reaches through its fields. Objects are placed against the first platform, so
    /// they are built only after AddPlatforms, and their sprites arrive later in LoadContent. The
    /// static door portals are made in SetPortals and paired with the other maps' statics in
    /// SetDestinationPortals.
    /// </summary>
    public class NorthHall : MapClass
    {
        public static Portal toScienceIntroRoom, toBathroom;
        static Portal toUpstairsRight;
        /// <summary>
        /// Only the property is public, so other maps can read this door but not replace it;
        /// SetPortals overwrites it each time it runs.
        /// </summary>
        public static Portal ToUpstairsRight { get { return toUpstairsRight; } }
        public List<InteractiveObject> booths;
        public List<InteractiveObject> posters;
        public LockerCombo storageLockerCombo, timLockerCombo, trenchcoatCombo;
        public StudentLocker timsNewLocker;

        public NorthHall(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 5200;
            mapName = "North Hall";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            // Heights are measured up from the top of the first platform: each booth's top sits
            // 347 pixels above it and each poster's 300.
            booths = new List<InteractiveObject>()
            {
                new TextbookBooth(900, platforms[0].RecY - 347, player, false),
                new TextbookBooth(2100, platforms[0].RecY - 347, player, false, false),
                new TextbookBooth(3300, platforms[0].RecY - 347, player, false)
            };
            posters = new List<InteractiveObject>()
            {
                new TrenchcoatPoster(1500, platforms[0].RecY - 300, player, false),
                new TrenchcoatPoster(2700, platforms[0].RecY - 300, player, false),
                new TrenchcoatPoster(3900, platforms[0].RecY - 300, player, false)
            };
            for (int i = 0; i < booths.Count; i++)
                interactiveObjects.Add((i + 1).ToString(), booths[i]);
            // Poster keys continue after the booths, so with three booths the posters get keys 4,
            // 5 and 6 and never share one with booths 1 to 3.
            for (int i = 0; i < posters.Count; i++)
                interactiveObjects.Add((booths.Count + i + 1).ToString(), posters[i]);

            // Handed to the player by quests, never placed on the floor.
            storageLockerCombo = new LockerCombo(0, 0, "Storage", game, true);
            timLockerCombo = new LockerCombo(0, 0, "Tim", game, true);
            trenchcoatCombo = new LockerCombo(0, 0, "Trenchcoat", game, true);

            // The locker is 200 tall and placed 200 above the floor top, so its bottom rests
            // exactly on the floor at x 4400.
            timsNewLocker = new StudentLocker(player, game, new Rectangle(4400, platforms[0].RecY - 200, 100, 200), new List<object>(), "Tim's Locker", Game1.studentLockerTex);
            lockers.Add("1", timsNewLocker);

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\North Hall\background"));
            Texture2D boothSprite = content.Load<Texture2D>(@"InteractiveObjects\Textbook Booth");
            Texture2D posterSprite = content.Load<Texture2D>(@"InteractiveObjects\Trenchcoat Poster");
            // Every booth shares one loaded texture and every poster another; neither list has a
            // sprite assigned here until this runs.
            foreach (InteractiveObject booth in booths)
                booth.Sprite = boothSprite;
            foreach (InteractiveObject poster in posters)
                poster.Sprite = posterSprite;
            LoadNPC("Alan", null, "student_male", false);
            LoadNPC("Paul", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            UnloadNPC("Alan", null, "student_male", false);
            UnloadNPC("Paul", null, "student_male", false);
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
            toUpstairsRight = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
            toScienceIntroRoom = new Portal(2525, platforms[0], mapName, Portal.DoorType.Door);
            // Doors sit at x 150, 2525 and 4900: near the left end, near the middle and near the
            // right end of the hall.
            toBathroom = new Portal(4900, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Each pair reads the other map's static portal at call time, so that map's SetPortals
            // must already have run for the link to hold its current door.
            portals.Add(toUpstairsRight, Upstairs.toNorthHall);
            portals.Add(toScienceIntroRoom, ScienceIntroRoom.toNorthHall);
            portals.Add(toBathroom, Bathroom.ToLastMap);
        }

        /// <summary>
        /// Rearms every booth so that the restructuring quest can tear them down.
        /// </summary>
        public void SetBoothsToBeDestroyed()
        {
            // The cast holds because the constructor fills this list only with TextbookBooth
            // objects.
            foreach (InteractiveObject booth in booths)
                (booth as TextbookBooth).SetToBeDestroyed();
        }
    }
}
