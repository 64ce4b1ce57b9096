/*
 * Builds a fixed one-screen room whose two door portals share the floor platform: one back to the
 * tenant hallway and one to the ghost hallway, gated by a lock that needs the Portable Ghost
 * Sucker. The constructor lays out geometry before portals because each portal is placed on
 * platforms[0]. SetDestinationPortals then pairs each local portal with a static portal of a
 * neighbouring map. Draw layers the ghost door art and its lock over the base scene.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix {
    class TrenchcoatTenantRoom : MapClass {
        private static Portal toTenantHallway;
        public static Portal toLostHallway;

        private Texture2D ghostDoor;
        private DoorLock ghostLock;

        public static Portal ToTenantHallway {
            get { return TrenchcoatTenantRoom.toTenantHallway; }
        }

        public TrenchcoatTenantRoom(List<Texture2D> bg, Game1 g, ref Player play)
            : base(bg, g, ref play) {

            mapHeight = 720;
            mapWidth = 1280;
            mapName = "Tenant Room 4";
            // The map rectangle covers exactly one 1280x720 screen, and yScroll is off, so the
            // view never pans vertically.
            mapRec = new Rectangle(0, 0, mapWidth, mapHeight);
            enemyAmount = 0;

            this.yScroll = false;

            AddPlatforms();
            AddBounds();
            AddNPCs();
            // SetPortals must run after AddPlatforms, since both portals read platforms[0].
            SetPortals();

            currentBackgroundMusic = Sound.MusicNames.beethoven_nonsense;
        }

        public override void PlayBackgroundMusic() {
            Sound.PlayTrack(currentBackgroundMusic.ToString(), false, "_play");
        }

        public override void PlayAmbience() {
        }

        public override void LoadContent() {
            base.LoadContent();

            background.Add(content.Load<Texture2D>("Maps\\Music\\Tenant Bedroom\\background"));
            ghostDoor = content.Load<Texture2D>("GhostDoor");
        }

        public override void UnloadNPCContent() {
            base.UnloadNPCContent();
        }

        public override void Update() {
            base.Update();

            // This runs every frame, so Sound.PlayTrack is left to decide whether the track is
            // already playing.
            PlayBackgroundMusic();
            PlayAmbience();
        }

        public override void Draw(SpriteBatch s) {
            base.Draw(s);

            // The door art sits 13 pixels left of the portal's X at a fixed height of 355, so it
            // follows the portal if its X changes.
            s.Draw(ghostDoor, new Vector2(toLostHallway.PortalRecX - 13, 355), Color.White);
            toLostHallway.DrawLock(s);
        }

        public override void SetPortals() {
            base.SetPortals();

            // The lock stays shut until the player owns the named item, and it is registered under
            // key "1" in doorLocks.
            ghostLock = new DoorLock("Portable Ghost Sucker");
            doorLocks.Add("1", ghostLock);

            toTenantHallway = new Portal(50, platforms[0], "Tenant Room 4", Portal.DoorType.Door);
            // Passing ghostLock by ref ties this portal to the same lock object that doorLocks
            // holds.
            toLostHallway = new Portal(450, platforms[0], "Tenant Room 4", ref ghostLock, Portal.DoorType.Door);
        }

        public override void SetDestinationPortals() {
            base.SetDestinationPortals();
            // The destination portals are static fields of other maps, so those maps must have
            // built their portals before this runs.
            portals.Add(toTenantHallway, TenantHallwayEast.ToTrenchcoatRoom);
            portals.Add(toLostHallway, GhostHallway.toTenantRoom4);
        }
    }
}
