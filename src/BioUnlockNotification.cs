/*
 * Shows a "NEW BIO" note with the entry name beside an icon for 150 updates. Update counts timer
 * down and sets finished at zero. Draw derives every alpha from that same timer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	public class BioUnlockNotification : Notification
	{
		int timer;
		public int typeOfEntryAdded;
		string entryName;
		public BioUnlockNotification (int entryType, string entryName)
		{
			timer = 150;
			typeOfEntryAdded = entryType;
			this.entryName = entryName;
		}
		public override void Update ()
		{
			if (timer > 0) {
				timer--;
				if (timer == 0) {
					finished = true;
				}
			}
		}
		public override void Draw (Microsoft.Xna.Framework.Graphics.SpriteBatch s)
		{
			// Only type 1 uses bioFoundIcon; every other value uses the enemy icon.
			if (typeOfEntryAdded == 1) {
				// timer/60 stays above 1 until the last 60 updates, so the note is fully opaque at
				// first and then fades; for example, timer 30 gives half alpha.
				s.Draw (Game1.bioFoundIcon, new Vector2 (42, 237), Color.White*(timer / 60f));
			} else {
				s.Draw (Game1.bioFoundIconEnemy, new Vector2 (42, 237), Color.White * (timer / 60f));
			}
			Game1.OutlineFont (Game1.TWCondensedExtraBold_Small, s, "NEW BIO", 1, 90, 235, Color.Black*(0.9f*(timer/60f)), Color.White*(0.9f*(timer/60f)), 0.75f);
			Game1.OutlineFont (Game1.TWCondensedExtraBold_Medium, s, entryName, 1, 95, 254, Color.Black*(0.9f*(timer/60f)), Color.White*(0.9f*(timer/60f)), 0.64f);
		}
	}
}
