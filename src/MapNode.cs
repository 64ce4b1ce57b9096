/*
 * One room on the notebook's world map: where its box sits and how big it is, where its icon goes,
 * the region it belongs to, which services the room has, and the keyed doors that lead out of it.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class MapNode
    {
        /// <summary>
        /// A keyed door drawn on the world map: the key type ("Silver", "Gold", "Bronze", "Ghost"),
        /// its spot and the room behind it.
        /// </summary>
        public class Locks
        {
            public string type;
            public int x, y;
            public string destinationMapName;
        }

        public string name;
        public string parentName;
        public int xPos, yPos, iconPosX, iconPosY, width, height;
        public bool bathroom, locker, trenchcoat, blacksmith;
        public List<Locks> locks;
    }
}
