/*
 * Tracks optional boss progress in two name-keyed tables: on/off flags for quest state and for
 * each boss's four reward slots, unlock and destruction, plus a defeat count per boss. The
 * constructor builds every per-boss key from the four names, so a flag is read by name plus
 * suffix; for example, "Asp" + "Hat" gives "AspHat".
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using System.Timers;

namespace CynoNix
{
    public class BetaBossManager
    {
        public Dictionary<string, bool> betaBossBooleans;
        public Dictionary<string, int> betaBossDefeats;
        public BetaBossTalismanMenu betaBossTalismanMenu;
        public List<string> betaBossNames;

        public BetaBossManager()
        {
            this.betaBossBooleans = new Dictionary<string, bool>();
            this.betaBossDefeats = new Dictionary<string, int>();
            this.betaBossNames = new List<string>() { "Glockenspiel", "Asp", "Antivirus", "Time Knight" };

            betaBossBooleans.Add("betaBossEngineQuestUnlocked", false);
            betaBossBooleans.Add("openedRealmMap", false);
            betaBossBooleans.Add("betaBossEngineQuestCompleted", false);

            betaBossTalismanMenu = new BetaBossTalismanMenu();

            for (int i = 0; i < betaBossNames.Count; i++)
            {
                betaBossBooleans.Add(betaBossNames[i] + "Weapon", false);
                betaBossBooleans.Add(betaBossNames[i] + "Outfit", false);
                betaBossBooleans.Add(betaBossNames[i] + "Hat", false);
                betaBossBooleans.Add(betaBossNames[i] + "Accessory", false);

                betaBossBooleans.Add(betaBossNames[i] + "Unlocked", false);
                betaBossBooleans.Add(betaBossNames[i] + "Destroyed", false);
                betaBossDefeats.Add(betaBossNames[i], 0);
            }
        }

        /// <summary>
        /// Leaves both tables empty, without the keys the constructor added, so reading one through
        /// the indexer throws KeyNotFoundException until it is added again. betaBossNames and the
        /// talisman menu are left unchanged.
        /// </summary>
        public void Reset()
        {
            this.betaBossBooleans = new Dictionary<string, bool>();
            this.betaBossDefeats = new Dictionary<string, int>();
        }
    }
}
