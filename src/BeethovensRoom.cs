/*
 * The Beethoven's Room level: a floor across the room and the way to Tenant Hallway West.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class BeethovensRoom : MapClass
    {
        /// <summary>
        /// The portal is static so TenantHallwayWest can name it. The two rooms point at each
        /// other's portals.
        /// </summary>
        public static Portal toTenantHallway;

        public BeethovensRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 2200;
            mapName = "Beethoven's Room";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // AddPlatforms must run before SetPortals, because the door is placed on platforms[0].
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.artroom;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The background is added after the base load, from the Music folder.
            background.Add(content.Load<Texture2D>(@"Maps\Music\Beethoven's Room\background"));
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
            // The door stands 150 px along the floor.
            toTenantHallway = new Portal(150, platforms[0], mapName, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Entering this door sends the player to TenantHallwayWest.toBeethovensRoom.
            portals.Add(toTenantHallway, TenantHallwayWest.toBeethovensRoom);
        }
    }
}
