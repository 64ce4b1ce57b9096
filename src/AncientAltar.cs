/*
 * The Ancient Altar level: a floor across the room and the way to The Scribe's Room (locked:
 * Scribe's Key).
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class AncientAltar : MapClass
    {
        /// <summary>
        /// Static so ScribesCrevice can name this door as the far end of its own door; each
        /// SetPortals call replaces it.
        /// </summary>
        public static Portal toScribesCrevice;
        DoorLock scribeLock;

        public AncientAltar(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            // Sizes are set first because mapRec below is built from them.
            mapHeight = 720;
            mapWidth = 2400;
            mapName = "Ancient Altar";
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals runs after AddPlatforms because the door below is placed on platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.pyramid;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\History\Pyramid\Ancient Altar\background"));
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
            // The lock is created before the portal because it is passed to the portal by ref, and
            // it is also stored in doorLocks under "1".
            scribeLock = new DoorLock("Scribe's Key");
            doorLocks.Add("1", scribeLock);
            // The door stands 150 pixels along the first platform.
            toScribesCrevice = new Portal(150, platforms[0], mapName, ref scribeLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
            // Both ends are static fields, so this pairing only works once SetPortals has run on
            // this map and on ScribesCrevice.
            portals.Add(toScribesCrevice, ScribesCrevice.toAncientAltar);
        }
    }
}
