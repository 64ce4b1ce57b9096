/*
 * One kill goal of a map quest sign: how many of an enemy to defeat and how many have been. The
 * map counts kills into it; it is saved with the sign.
 */
using System;

namespace CynoNix
{
    [Serializable]
    public class MapQuestTask
    {
        public string enemyName;
        public int enemiesToKill;
        public int enemiesKilledForQuest;

        public MapQuestTask() { }

        public MapQuestTask(string enemyName, int enemiesToKill)
        {
            this.enemyName = enemyName;
            this.enemiesToKill = enemiesToKill;
        }
    }
}
