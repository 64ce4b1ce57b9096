/*
 * Plays a rank-up pop-up that steps through texture frames keyed "socialRank0" to "socialRank11",
 * then shows the new rank and its passive. Update alone drives the animation and lifetime. Draw
 * only reads moveFrame, so the text appears once frame 4 is reached.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
	public class SocialRankUpNotification : Notification
	{
		private float alpha;
		int timer;
		string rank;
		string passive;
		int socialLevel;
		int moveFrame;
		int frameDelay = 5;
		public SocialRankUpNotification (string r, string p, int lv)
		{
			rank = r;
			passive = p;
			socialLevel = lv;
		}
		public override void Update ()
		{
			// timer is still zero only on the first Update, so the sound plays once.
			if (timer == 0) {
				Sound.PlayGlobalSoundEvent ("popup_social_rank_up");
			}
			frameDelay--;
			timer++;
			// The first frame advance happens on update 5 and then every 4th update, so frame 11
			// arrives on update 45 and is held there.
			if (frameDelay <= 0 && moveFrame < 11) {
				frameDelay = 4;
				moveFrame++;
				if (moveFrame > 11) {
					moveFrame = 11;
				}
			}
			// The pop-up finishes after 251 updates.
			if (timer > 250) {
				finished = true;
			}
		}
		public override void Draw (Microsoft.Xna.Framework.Graphics.SpriteBatch s)
		{
			s.Draw (Game1.socialRankUpTexture ["socialRank" + moveFrame], new Vector2 (359, 0), Color.White);	
			if (moveFrame >= 4) {
				// Centres the line on x 640 by subtracting half its width at the 0.7 draw scale.
				s.DrawString (Game1.CalibriItalics_Medium, "Rank " + socialLevel + ": " + rank, new Vector2 (640 - Game1.CalibriItalics_Medium.MeasureString ("Rank " + socialLevel + ": " + rank).X * 0.7f / 2, 94), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0);
				Game1.OutlineFont (Game1.CalibriBold_Medium, s, "PASSIVE UNLOCKED:", 1, 640 - Game1.CalibriBold_Medium.MeasureString ("PASSIVE UNLOCKED").X * 0.6f / 2, 145, Color.Black, Color.White, 0.6f);
				Game1.OutlineFont (Game1.CalibriBold_Medium, s, passive, 1, 640 - Game1.CalibriBold_Medium.MeasureString (passive).X * 0.56f / 2, 172, Color.Black, Color.White, 0.56f);
			}
		}

	}
}
