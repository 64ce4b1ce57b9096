/*
 * Defines plain serializable records for the per-map state that player actions change. Each small
 * wrapper pairs a string id with the fields that can change, and MapDataWrapper gathers one list
 * of each kind for a single map name. Every type has a public parameterless constructor, which
 * serializers such as XmlSerializer need in order to rebuild objects when loading. The
 * constructors that take values store them as given: list arguments are kept by reference, not
 * copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    #region Class Description
    //The Map Data Wrapper serializes all of the important data that can be changed from player interaction (i.e. chests being opened, story items picked up,
    //map quests taken, etc.). When the game is loaded, we load this data.
    #endregion

    [Serializable]
    public class ChestWrapper
    {
        public string id;
        public bool isOpened;

        /// <summary>
        /// Leaves id null and isOpened false. Serialized values are filled in after construction.
        /// </summary>
        public ChestWrapper() { }

        public ChestWrapper(string id, bool isOpened)
        {
            this.id = id;
            this.isOpened = isOpened;
        }
    }

    [Serializable]
    public class StoryItemWrapper
    {
        public string id;
        public bool pickedUp;

        public StoryItemWrapper() { }

        public StoryItemWrapper(string id, bool pickedUp)
        {
            this.id = id;
            this.pickedUp = pickedUp;
        }
    }

    [Serializable]
    public class SwitchWrapper
    {
        public string id;
        public bool active;

        public SwitchWrapper() { }

        public SwitchWrapper(string id, bool active)
        {
            this.id = id;
            this.active = active;
        }
    }

    [Serializable]
    public class CollectibleWrapper
    {
        public string id;
        public bool pickedUp;
        /// <summary>
        /// A collectible's state uses three independent flags; the constructor sets no rule linking
        /// them.
        /// </summary>
        public bool ableToBePickedUp;
        public bool unableToPickUpButVisible;

        public CollectibleWrapper() { }

        public CollectibleWrapper(string id, bool pickedUp, bool ableToBePickedUp, bool unableToPickUpButVisible)
        {
            this.id = id;
            this.pickedUp = pickedUp;
            this.ableToBePickedUp = ableToBePickedUp;
            this.unableToPickUpButVisible = unableToPickUpButVisible;
        }
    }

    [Serializable]
    public class MapQuestWrapper
    {
        public string id;
        public bool completed;
        public bool rewardsTaken;
        /// <summary>
        /// The list reference is stored as is, so later changes to the caller's list also show up
        /// in this wrapper.
        /// </summary>
        public List<MapQuestTask> mapQuestTasks;

        public MapQuestWrapper() { }

        public MapQuestWrapper(string id, bool completed, bool rewardsTaken, List<MapQuestTask> mapQuestTasks)
        {
            this.id = id;
            this.completed = completed;
            this.rewardsTaken = rewardsTaken;
            this.mapQuestTasks = mapQuestTasks;
        }
    }

    [Serializable]
    public class HazardWrapper
    {
        public int timer;
        public bool active;
        public string id;

        public HazardWrapper() { }

        /// <summary>
        /// The parameter order (id, timer, active) differs from the field order. Positional callers
        /// must pass the id first.
        /// </summary>
        public HazardWrapper(string id, int timer, bool active)
        {
            this.id = id;
            this.timer = timer;
            this.active = active;
        }
    }

    [Serializable]
    public class InteractiveWrapper
    {
        public string id;
        public int state;
        public bool finished;
        public int health;
        public bool hidden;
        public bool previouslyDestroyed;

        public InteractiveWrapper() { }

        /// <summary>
        /// The short parameter names map to state, finished, health and hidden. Leaving out
        /// prevDestroyed stores false.
        /// </summary>
        public InteractiveWrapper(string id, int sta, bool fin, int hel, bool hide, bool prevDestroyed = false)
        {
            this.id = id;
            state = sta;
            finished = fin;
            health = hel;
            hidden = hide;
            previouslyDestroyed = prevDestroyed;
        }
    }

    [Serializable]
    public class StudentLockerWrapper
    {
        public string id;
        /// <summary>
        /// Kept by reference, with one bool per index position.
        /// </summary>
        public List<bool> takenContents;

        public StudentLockerWrapper() { }

        public StudentLockerWrapper(string id, List<bool> takenContents)
        {
            this.id = id;
            this.takenContents = takenContents;
        }
    }

    #region Map Data Wrapper
    [Serializable]
    public class MapDataWrapper
    {

        public string mapName;
        public bool discoveredMap;

        public List<StoryItemWrapper> storyItemData;
        public List<ChestWrapper> chestData;
        public List<SwitchWrapper> switchData;
        public List<CollectibleWrapper> collectibleData;
        public List<MapQuestWrapper> mapQuestData;
        public List<HazardWrapper> mapHazardData;
        public List<InteractiveWrapper> interactiveObjectsData;
        public List<StudentLockerWrapper> studentLockerData;
        /// <summary>
        /// Holds DoorLock objects directly rather than a wrapper, so the whole DoorLock object goes
        /// through the serializer.
        /// </summary>
        public List<DoorLock> doorLocks;

        /// <summary>
        /// MapDataWrapper Default Constructor
        /// </summary>
        public MapDataWrapper() { }

        /// <summary>
        /// MapDataWrapper Constructor
        /// </summary>
        public MapDataWrapper(bool doYouLikePie)
        {
            // The bool argument is never read. This overload exists to create empty lists, whereas
            // the parameterless constructor leaves every list null. mapName is not set by either
            // constructor.
            discoveredMap = false;

            storyItemData = new List<StoryItemWrapper>();
            chestData = new List<ChestWrapper>();
            switchData = new List<SwitchWrapper>();
            collectibleData = new List<CollectibleWrapper>();
            mapQuestData = new List<MapQuestWrapper>();
            mapHazardData = new List<HazardWrapper>();
            interactiveObjectsData = new List<InteractiveWrapper>();
            studentLockerData = new List<StudentLockerWrapper>();
            doorLocks = new List<DoorLock>();
        }
    }
    #endregion
}
