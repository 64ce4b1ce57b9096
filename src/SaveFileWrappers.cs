/*
 * Plain serializable records that a save file stores for arena challenges, arena chests, bosses,
 * locker combinations, skills, bios and owned equipment. Each class pairs an empty constructor,
 * which leaves the fields at false, 0 or null, with one that fills every field; none holds any
 * logic.
 */
using System;

namespace CynoNix
{
    [Serializable]
    public class ArenaChallengeWrapper
    {
        public bool completed;
        public bool unlocked;
        public string challengeName;

        public ArenaChallengeWrapper()
        {

        }
        public ArenaChallengeWrapper(string name, bool completed, bool unlocked)
        {
            challengeName = name;
            this.completed = completed;
            this.unlocked = unlocked;
        }
    }

    [Serializable]
    public class ArenaChestWrapper
    {
        public string chestID;
        public bool empty;
        public ArenaChestWrapper()
        {
        }
        public ArenaChestWrapper(string chestID, bool empty)
        {
            this.chestID = chestID;
            this.empty = empty;
        }
    }

    [Serializable]
    public class BetaBossWrapper
    {
        /// <summary>
        /// Number of defeats recorded for the boss named in name.
        /// </summary>
        public int defeats;
        public string name;
        public BetaBossWrapper()
        {
        }
        public BetaBossWrapper(string name, int defeats)
        {
            this.defeats = defeats;
            this.name = name;
        }
    }
    [Serializable]
    public class LockerComboWrapper
    {
        public string combo;
        public string name;
        public LockerComboWrapper()
        {
        }
        public LockerComboWrapper(string name, string combo)
        {
            this.name = name;
            this.combo = combo;
        }
    }

    [Serializable]
    public class SkillWrapper
    {
        public int level;
        public int experience;
        public int experienceUntilLevel;
        public float damage;
        public int fullCooldown;
        public bool equipped;
        public SkillWrapper()
        {
        }
        /// <summary>
        /// The short parameters map in order: l to level, e to experience, el to
        /// experienceUntilLevel, d to damage and fc to fullCooldown. equipped defaults to false.
        /// </summary>
        public SkillWrapper(int l, int e, int el, float d, int fc, bool equip = false)
        {
            level = l;
            experience = e;
            experienceUntilLevel = el;
            damage = d;
            fullCooldown = fc;
            equipped = equip;
        }
    }

    [System.Serializable]
    public class BioWrapper
    {
        public string name;
        public bool unlocked;
        public BioWrapper()
        {

        }
        public BioWrapper(string name, bool unlocked)
        {
            this.name = name;
            this.unlocked = unlocked;
        }
    }
    [System.Serializable]
    public class EquipmentWrapper
    {
        public string name;
        /// <summary>
        /// How many of the named equipment piece are owned.
        /// </summary>
        public int numOwned;

        public EquipmentWrapper()
        {

        }
        public EquipmentWrapper(string name, int num)
        {
            this.name = name;
            this.numOwned = num;
        }
    }
}
