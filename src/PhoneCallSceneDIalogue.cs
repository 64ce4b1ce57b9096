/*
 * Holds one speaker's block of phone-call lines, with an emotion and a display name to go with the
 * speaker's name.
 */
using System.Collections.Generic;

namespace CynoNix
{
    public class PhoneCallSceneDIalogue
    {
        public List<string> dialogue;
        public string npcName;
        public string emotion;
        public string displayName;

        public PhoneCallSceneDIalogue(List<string> dialogue, string name, string emotion = "Normal", string displayName = "")
        {
            this.dialogue = dialogue;
            this.npcName = name;
            this.emotion = emotion;
            // Only an empty string falls back to the speaker name. An explicitly passed null stays
            // null.
            if (displayName == "")
            {
                this.displayName = name;
            }
            else this.displayName = displayName;
        }
    }
}
