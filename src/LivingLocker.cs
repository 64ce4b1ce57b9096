/*
 * Daryl's own locker, which turns up on many maps. It shimmers where it stands; pressing interact
 * in front of it opens the locker screen (skills, specials, textbooks).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LivingLocker : InteractiveObject
    {
        /// <summary>
        /// alpha and alphaStep drive the shimmer: each update alpha moves by 0.01, and the step
        /// flips sign once alpha leaves the 0.6 to 1 band.
        /// </summary>
        float alpha = 1f, alphaStep = -0.01f;

        public LivingLocker(Game1 g, Rectangle r) : base(g, false)
        {
            rec = r;
            vitalRec = r;
            canBeHit = false;
        }

        /// <summary>
        /// The prompt box is 43 by 65, centered on the locker and ending 5 pixels above its top
        /// edge (rec.Y - 70 + 65). It is rebuilt with the same values on each call, so Contains and
        /// Remove match it by value.
        /// </summary>
        Rectangle FButtonRec()
        {
            return new Rectangle(rec.Center.X - 21, rec.Y - 70, 43, 65);
        }

        public override void Update()
        {
            base.Update();

            alpha += alphaStep;
            // Example: alpha falls from 1 by 0.01 per update; after it dips below 0.6 the step
            // becomes +0.01 and it climbs until it passes 1. The sign flips only after the
            // overshoot, so alpha briefly goes one step past either bound.
            if (alpha < 0.6f || alpha > 1f)
                alphaStep = -alphaStep;

            Player player = game.Player;
            if (player.VitalRec.Intersects(rec))
            {
                // The Contains check keeps one prompt in the list while the player overlaps the
                // locker, instead of adding a copy every update.
                if (!Chapter.effectsManager.fButtonRecs.Contains(FButtonRec()))
                    Chapter.effectsManager.AddFButton(FButtonRec());

                // Opening needs the chapter to be in its Game state. The prompt is removed before
                // Open so it is gone when the locker screen comes up.
                if (HelperMethods.InteractPressed() && game.CurrentChapter.state == Chapter.GameState.Game)
                {
                    Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
                    game.YourLocker.Open(player);
                }
            }
            else
                Chapter.effectsManager.fButtonRecs.Remove(FButtonRec());
        }

        public override void Draw(SpriteBatch s)
        {
            s.Draw(MapClass.content.Load<Texture2D>(@"InteractiveObjects\Living Locker"), rec, Color.White * alpha);
        }
    }
}
