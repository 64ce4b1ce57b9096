/*
 * Holds one map's checklist progress as dictionaries keyed by each entry's id, and converts it to
 * and from MapDataWrapper, which keeps the same entries as plain lists. Loading builds each
 * dictionary from the wrapper's matching list. Saving flattens each dictionary's values back into
 * a new list, so only the id inside each entry links it to its key.
 */
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class MapData
    {
        public string mapName;
        public bool discoveredMap;
        public Dictionary<string, StoryItemWrapper> storyItemData;
        public Dictionary<string, ChestWrapper> chestData;
        public Dictionary<string, SwitchWrapper> switchData;
        public Dictionary<string, CollectibleWrapper> collectibleData;
        public Dictionary<string, MapQuestWrapper> mapQuestData;
        public Dictionary<string, HazardWrapper> mapHazardData;
        public Dictionary<string, InteractiveWrapper> interactiveObjectData;
        public Dictionary<string, StudentLockerWrapper> studentLockerData;
        public Dictionary<string, DoorLock> doorLocks;

        /// <summary>
        /// Leaves every dictionary and mapName null, so the fields must be filled before
        /// ConvertToMapDataWrapper reads Values on each dictionary.
        /// </summary>
        public MapData()
        {
            
        }

        /// <summary>
        /// The bool argument is ignored. This gives an undiscovered map with empty dictionaries,
        /// and mapName stays null until it is set.
        /// </summary>
        public MapData(bool doYouLikePie)
        {
            discoveredMap = false;
            storyItemData = new Dictionary<string, StoryItemWrapper>();
            chestData = new Dictionary<string, ChestWrapper>();
            switchData = new Dictionary<string, SwitchWrapper>();
            mapQuestData = new Dictionary<string, MapQuestWrapper>();
            collectibleData = new Dictionary<string, CollectibleWrapper>();
            mapHazardData = new Dictionary<string, HazardWrapper>();
            interactiveObjectData = new Dictionary<string, InteractiveWrapper>();
            studentLockerData = new Dictionary<string, StudentLockerWrapper>();
            doorLocks = new Dictionary<string, DoorLock>();
        }
        /// <summary>
        /// Each list is keyed by its entries' id. A duplicate id makes ToDictionary throw
        /// ArgumentException, and a null list or id throws ArgumentNullException.
        /// </summary>
        public MapData(MapDataWrapper wrapper)
        {
            mapName = wrapper.mapName;
            chestData =wrapper.chestData.ToDictionary(x => x.id, x=>x);
            storyItemData = wrapper.storyItemData.ToDictionary(x =>x.id,x=>x);
            switchData = wrapper.switchData.ToDictionary(x => x.id, x => x);
            collectibleData = wrapper.collectibleData.ToDictionary(x => x.id, x => x);
            discoveredMap = wrapper.discoveredMap;
            mapQuestData = wrapper.mapQuestData.ToDictionary(x => x.id, x => x);
            mapHazardData = wrapper.mapHazardData.ToDictionary(x => x.id, x => x);
            interactiveObjectData = wrapper.interactiveObjectsData.ToDictionary(x => x.id, x => x);
            studentLockerData = wrapper.studentLockerData.ToDictionary(x => x.id, x => x);
            doorLocks = wrapper.doorLocks.ToDictionary(x => x.id, x => x);
        }

        /// <summary>
        /// The object initializer runs after the wrapper's bool constructor, so these new lists
        /// replace whatever it set. List order follows dictionary enumeration, which is not
        /// guaranteed.
        /// </summary>
        public MapDataWrapper ConvertToMapDataWrapper()
        {
            return new MapDataWrapper(true)
            {
                chestData = chestData.Values.ToList(),
                storyItemData = storyItemData.Values.ToList(),
                switchData = switchData.Values.ToList(),
                collectibleData = collectibleData.Values.ToList(),
                mapQuestData = mapQuestData.Values.ToList(),
                mapName = mapName,
                discoveredMap = discoveredMap,
                mapHazardData = mapHazardData.Values.ToList(),
                interactiveObjectsData = interactiveObjectData.Values.ToList(),
                studentLockerData = studentLockerData.Values.ToList(),
                doorLocks = doorLocks.Values.ToList()
            };
        }

    }
}
