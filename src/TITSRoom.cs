/*
 * The Paranormal Club level: a floor across the room. ToUpstairs is a spot other code moves the
 * player to.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Static, so every TITSRoom shares one upstairs portal. Each construction replaces it, and it
    /// stays null until a TITSRoom has been built once.
    /// </summary>
    public class TITSRoom : MapClass
    {
        static Portal toUpstairs;
        public static Portal ToUpstairs { get { return toUpstairs; } }

        public TITSRoom(List<Texture2D> bg, Game1 g, ref Player play) : base(bg, g, ref play)
        {
            mapHeight = 720;
            mapWidth = 1900;
            mapName = "Paranormal Club";
            // Rectangle is a value type, so mapRec copies 1900 by 720 now and would not follow
            // later changes to mapWidth or mapHeight.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;
            yScroll = false;

            // SetPortals reads platforms[0], so it must run after AddPlatforms, and the platform
            // list must hold at least one entry by then.
            AddPlatforms();
            AddBounds();
            AddNPCs();
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.noirhalls;
        }

        public override void LoadContent()
        {
            base.LoadContent();
            background.Add(content.Load<Texture2D>(@"Maps\School\Paranormal Club\background"));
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
            // The portal sits at x 150 on the first platform and has no door.
            // SetDestinationPortals pairs nothing, so other code reaches it only through
            // ToUpstairs.
            toUpstairs = new Portal(150, platforms[0], mapName, Portal.DoorType.none);
        }

        public override void SetDestinationPortals()
        {
            base.SetDestinationPortals();
        }
    }
}
