/*
 * A social-rank perk: money and health drops within 600 pixels fly to the player.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class MagicMagnet : Passive
    {
        public MagicMagnet(Game1 g) : base(g)
        {
            name = "Magic Magnet";
        }

        /// <summary>
        /// Measured center to center from the player's vital rectangle with a strict less-than, so
        /// a drop exactly 600 pixels away is not pulled.
        /// </summary>
        const int range = 600;

        public override void Update()
        {
            Point center = game.Player.VitalRec.Center;
            foreach (MoneyDrop drop in game.CurrentChapter.CurrentMap.MoneyDrops)
            {
                // This class only ever sets ChasePlayer to true; it never clears it when a drop
                // falls back out of range.
                if (Vector2.Distance(drop.rec.Center.ToVector2(), center.ToVector2()) < range)
                    drop.ChasePlayer = true;
            }
            foreach (HealthDrop drop in game.CurrentChapter.CurrentMap.HealthDrops)
            {
                if (Vector2.Distance(drop.rec.Center.ToVector2(), center.ToVector2()) < range)
                    drop.ChasePlayer = true;
            }
        }
    }
}
