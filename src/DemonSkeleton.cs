/*
 * Defines the Demon Skeleton story item and narrows the rule for when it counts as near the
 * player.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DemonSkeleton : StoryItem
    {
        public DemonSkeleton(int x, int y)
            : base(x, y)
        {
            name = "Demon Skeleton";
            pickUpName = "a demon skeleton";
            description = "One man's corpse is another man's treasure corpse.";
            rec = new Rectangle(x, y, 0, 0);
            icon = Game1.storyItemIcons["Demon Skeleton"];
        }

        /// <summary>
        /// Near only when the player's vital rectangle overlaps rec and the two centers are less
        /// than 60 px apart horizontally.
        /// </summary>
        public override bool NearPlayer()
        {
            if (player.VitalRec.Intersects(rec))
            {
                if (Math.Abs(player.VitalRec.Center.X - rec.Center.X) < 60)
                    return true;
            }

            return false;
        }
    }
}
