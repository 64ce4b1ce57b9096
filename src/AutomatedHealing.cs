/*
 * Equipment passive: the player regains 3% of max health every ten seconds.
 */
using System;

namespace CynoNix
{
    public class AutomatedHealing : Passive
    {
        public AutomatedHealing(Game1 g) : base(g)
        {
            name = "Automated Healing";
        }

        /// <summary>
        /// Counts calls to Update; a heal happens on every 600th call and the count then starts
        /// again from zero.
        /// </summary>
        int timer;

        public override void Update()
        {
            Player player = game.Player;
            timer++;
            if (timer >= 600)
            {
                timer = 0;
                // Three percent is worked out with integer maths, at least 1 and never above max:
                // a max of 250 heals 7, and a max of 20 gives 0, which is raised to 1.
                player.Health = Math.Min(player.totalMaxHealth, player.Health + Math.Max(1, player.totalMaxHealth * 3 / 100));
            }
        }
    }
}
