/*
 * Runs a stage in which the player takes lab equipment while the Princess talks. Activate queues
 * her opening lines, each shown for 240. Update reveals the equipment once the dialogue queue is
 * empty and repeats an annoyed line on a random timer. Finished reports completion and records it
 * in a chapter three boolean.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class StealLabEquipmentStage
    {
        string boolName;
        List<string> princessDialogue;
        string annoyedDialogue;

        List<LabEquipment> labEquipment;
        int timeUntilAnnoyed = 0;

        public StealLabEquipmentStage(string boolName, List<string> princessDialogue, string annoyedDialogue)
        {
            this.boolName = boolName;
            labEquipment = new List<LabEquipment>();
            this.princessDialogue = princessDialogue;
            this.annoyedDialogue = annoyedDialogue;
        }

        public void AddLabEquipment(ref LabEquipment eq)
        {
            labEquipment.Add(eq);
            // Each added item restarts the timer at 1200 to 1999 updates, because Next excludes
            // its upper bound. Before any item is added the timer is zero, so the first Update
            // queues the annoyed line at once.
            timeUntilAnnoyed = Game1.randomNumberGen.Next(1200, 2000);
        }

        public void Activate()
        {
            for (int i = 0; i < princessDialogue.Count; i++)
            {
                Chapter.effectsManager.AddInGameDialogue(princessDialogue[i], "The Princess", "Normal", 240);
            }
        }

        public void Update()
        {
            // This runs on every update while the queue is empty, so equipment hidden elsewhere is
            // shown again on the next update.
            if (Chapter.effectsManager.IsInGameDialogueEmpty())
            {
                foreach (LabEquipment eq in labEquipment)
                {
                    eq.IsHidden = false;
                }
            }

            timeUntilAnnoyed--;

            if (timeUntilAnnoyed <= 0)
            {
                timeUntilAnnoyed = Game1.randomNumberGen.Next(1200, 2000);
                Chapter.effectsManager.AddInGameDialogue(annoyedDialogue, "The Princess", "Normal", 240);
            }
        }

        /// <summary>
        /// True only when every item is finished, which is also the case for an empty list. Every
        /// true result sets the chapter boolean again.
        /// </summary>
        public bool Finished()
        {
            foreach (LabEquipment lEq in labEquipment)
            {
                if (lEq.Finished == false)
                    return false;
            }

            Game1.g.ChapterThree.ChapterBooleans[boolName] = true;
            return true;
        }
    }
}
