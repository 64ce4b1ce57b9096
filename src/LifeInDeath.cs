/*
 * Equipment passive: every defeated enemy heals the player by 2% of max health (the enemy calls ActivateHeal).
 */
using System;

namespace CynoNix
{
    public class LifeInDeath : Passive
    {
        public LifeInDeath(Game1 g) : base(g)
        {
            name = "Life in Death";
        }

        protected int healPercent = 2;

        public void ActivateHeal()
        {
            Player player = game.Player;
            player.Health = Math.Min(player.totalMaxHealth, player.Health + Math.Max(1, player.totalMaxHealth * healPercent / 100));
        }
    }
}
