/*
 * The saved state of one NPC, keyed by the name its chapter (or the side-quest manager) files it
 * under. The chapters' AddNPC lays it back over a freshly built NPC: quest NPCs get their quest
 * back through AllQuests by questName, and trenchcoat sellers their shop flags.
 */
using System;
using System.Collections.Generic;

namespace CynoNix
{
    [Serializable]
    public class NPCWrapper
    {
        public string npcName;
        public List<string> dialogue;
        public List<string> questDialogue;
        public int dialogueState;
        public bool facingRight;
        public string questName;
        public bool acceptedQuest;
        public string mapName;
        public bool canTalk;
        public int positionX;
        public int positionY;
        public bool trenchCoat;
        public bool trenchcoatSoldOut;
        public bool canShop;

        public NPCWrapper() { }
    }
}
