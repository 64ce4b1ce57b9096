/*
 * The Backwards Science 103 level: a floor across the room and the way to Backwards Science 102.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// A room with one NPC and one door back to 102.
    /// </summary>
    public class BackwardsScience103 : MapClass
    {
        public static Portal toScience102;

        public BackwardsScience103(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Backwards Science 103";
            // mapRec starts at y -767 here, not 0 as in most maps.
            mapRec = new Rectangle(0, -767, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals comes after AddPlatforms, since the door is placed on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.doingsciencemed;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\Science\Backwards Science 103\background"));
            // The NPC is loaded with the same arguments that UnloadNPCContent passes to UnloadNPC,
            // and the two calls must stay matched.
            LoadNPC("Flower", null, "student_male", false);
        }

        public override void UnloadNPCContent()
        {
            base.UnloadNPCContent();
            // base.UnloadNPCContent runs first, then this map's own NPC is released.
            UnloadNPC("Flower", null, "student_male", false);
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
            // The door stands 150 pixels along the first platform.
            toScience102 = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // This map's toScience102 pairs with 102's toScience103, so SetPortals must already
            // have run on both maps.
            portals.Add(toScience102, BackwardsScience102.toScience103);
        }
    }
}
