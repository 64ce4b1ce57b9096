/*
 * A way out of a map: a door, a science portal, a dimensional tear, or a plain edge or landing spot
 * (none). Its rectangle is portalSize big, with x its left edge and y its top edge; built on a
 * platform it stands on that platform's top. mapName is the map the portal is in. A portal given a
 * DoorLock stays shut while the lock still names an item; the map's CheckPortals opens it when the
 * player has that item. DrawLock shows the floating lock over a locked door.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class Portal
    {
        public enum DoorType { Door, Portal, Tear, none }

        /// <summary>
        /// Lock sheet shared with IndependentDoorLock: 95x172 frames in row 0, the glow at
        /// (0, 172, 219, 219). Loaded by MapClass.LoadContent.
        /// </summary>
        public static Texture2D bronze;

        Rectangle portalRec;
        string mapName;
        DoorType doorType;
        DoorLock doorLock;

        bool isUseable = true;
        public bool hideLock;
        int fButtonYOffset, portalNameYOffset;

        float glowAlpha;
        bool increaseGlow;
        int lockFrame, lockTimer = 5;

        public Portal(int x, Platform p, string mapName, DoorType type = DoorType.Door)
            : this(x, p.RecY - (int)Game1.g.portalSize.Y, mapName, type)
        {
        }

        public Portal(int x, int y, string mapName, DoorType type = DoorType.Door)
        {
            portalRec = new Rectangle(x, y, (int)Game1.g.portalSize.X, (int)Game1.g.portalSize.Y);
            this.mapName = mapName;
            doorType = type;
        }

        public Portal(int x, Platform p, string mapName, ref DoorLock doorLock, DoorType type = DoorType.Door)
            : this(x, p, mapName, type)
        {
            this.doorLock = doorLock;
        }

        public Portal(int x, int y, string mapName, ref DoorLock doorLock, DoorType type = DoorType.Door)
            : this(x, y, mapName, type)
        {
            this.doorLock = doorLock;
        }

        public string MapName { get { return mapName; } }
        public DoorType Type { get { return doorType; } }
        public DoorLock Lock { get { return doorLock; } }
        public bool IsUseable { get { return isUseable; } set { isUseable = value; } }
        public int FButtonYOffset { get { return fButtonYOffset; } set { fButtonYOffset = value; } }
        public int PortalNameYOffset { get { return portalNameYOffset; } set { portalNameYOffset = value; } }
        public Rectangle PortalRec { get { return portalRec; } set { portalRec = value; } }
        public int PortalRecX { get { return portalRec.X; } set { portalRec.X = value; } }
        public int PortalRecY { get { return portalRec.Y; } set { portalRec.Y = value; } }

        public bool IsUnlocked()
        {
            return doorLock == null || string.IsNullOrEmpty(doorLock.itemNameToUnlock);
        }

        /// <summary>
        /// Pulses the lock's glow and twitches it now and then, like IndependentDoorLock.
        /// </summary>
        public void DrawLock(SpriteBatch s)
        {
            if (IsUnlocked() || hideLock)
                return;

            glowAlpha += increaseGlow ? 0.02f : -0.02f;
            if (glowAlpha > 1)
                increaseGlow = false;
            if (glowAlpha < 0)
                increaseGlow = true;

            lockTimer--;
            if (lockTimer <= 0)
            {
                lockFrame = Game1.randomNumberGen.Next(0, 4);
                lockTimer = lockFrame == 1 ? 5 : Game1.randomNumberGen.Next(20, 120);
            }

            Rectangle lockRec = new Rectangle(portalRec.Center.X - 47, portalRec.Center.Y - 86, 95, 172);
            s.Draw(bronze, lockRec, new Rectangle(0, 172, 219, 219), Color.White * glowAlpha);
            s.Draw(bronze, lockRec, new Rectangle(95 * lockFrame, 0, 95, 172), Color.White);
        }
    }
}
