/*
 * The saved progress of every map, one MapDataWrapper per map, as a list that the serializer can
 * write into a save file.
 */
using System;
using System.Collections.Generic;

namespace CynoNix
{
    [Serializable]
    public class AllMapDataWrapper
    {
        public List<MapDataWrapper> allMapData;

        public AllMapDataWrapper() { }

        public AllMapDataWrapper(bool createList)
        {
            allMapData = new List<MapDataWrapper>();
        }
    }
}
