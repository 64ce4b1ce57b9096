/*
 * Shows a fading "Journal Updated" notice for a fixed number of Update ticks, then flags itself
 * finished so its owner can drop it. The alpha factor is timer / 60, so it stays at 1 or more
 * until the last 60 ticks and then falls linearly to 0. The quest variant keeps the quest and
 * lasts longer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class JournalUpdateNotification: Notification
    {
        int timer;
        public int typeOfEntryAdded;
        public Quest quest;

        public JournalUpdateNotification(int entryType)
        {
            // 240 ticks; the quest constructor uses 300.
            timer = 240;
            typeOfEntryAdded = entryType;
        }

        public JournalUpdateNotification(int entryType, Quest q)
        {
            timer = 300;
            typeOfEntryAdded = entryType;
            quest = q;
        }

        public override void Update()
        {
            // The guard stops the countdown at zero, so finished is set once and the timer never
            // goes negative.
            if (timer > 0)
            {
                timer--;

                if(timer == 0)
                {
                    finished = true;
                }
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if(typeOfEntryAdded == 1)
            {
                s.Draw(Game1.journalUpdatedIcon, new Vector2(42, 237), Color.White * (timer / 60f));
            }
            else
            {
                s.Draw(Game1.journalUpdatedIcon, new Vector2(42, 237), Color.White * (timer / 60f));
            }

            // The text and its outline share the icon's fade, scaled by 0.9.
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "Journal Updated", 1, 90, 245, Color.Black * (0.9f * (timer / 60f)), Color.White * (0.9f * (timer / 60f)), 0.63f);
        }
    }
}
