/*
 * Plain data record for a group of maps: its names, size, nodes keyed by string, and entrance map.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class MapGroup
    {
        public string name;
        public string parentName;
        // Associated data.
        public int width;
        public int height;
        public Dictionary<string, MapNode> mapNodes;
        
        public string entranceMap;

        public MapGroup()
        {
        }
    }
}
