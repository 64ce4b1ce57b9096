/*
 * A social-rank perk: with no enemies on the map the player regains 2% of max health every five seconds.
 */
using System;

namespace CynoNix
{
    public class IntrovertsPreservation : Passive
    {
        public IntrovertsPreservation(Game1 g) : base(g)
        {
            name = "Introvert's Preservation";
        }

        int timer;

        public override void Update()
        {
            Player player = game.Player;
            if (game.CurrentChapter.CurrentMap.EnemiesInMap.Count > 0 || player.Health >= player.totalMaxHealth)
            {
                timer = 0;
                return;
            }
            timer++;
            if (timer >= 300)
            {
                timer = 0;
                player.Health = Math.Min(player.totalMaxHealth, player.Health + Math.Max(1, player.totalMaxHealth / 50));
            }
        }
    }
}
