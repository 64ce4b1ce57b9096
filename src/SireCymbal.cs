/*
 * The commanding officer of the cymbals: a Sergeant Cymbal with more armour and heavier crashes
 * that conjures three magic cymbals at once.
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class SireCymbal : SergeantCymbal
    {
        public SireCymbal(Vector2 pos, string type, Game1 g, ref Player play, MapClass cur, EnemyLevel lv = EnemyLevel.basic)
            : base(pos, type, g, ref play, cur, lv)
        {
            SetNaturalLevel(26);
            ScaleStats(2.6f);
            tolerance += tolerance / 2;
            damage = LevelDamage(1.4f);
            cymbalsPerCast = 3;
            canBeStunned = false;
            rec = new Rectangle((int)position.X, (int)position.Y, 320, 340);
            vitalRec = new Rectangle(0, 0, 120, 240);
            rectanglePaddingLeftRight = 100;
            UpdateNameAndLevelString();
            UpdateRectangles();
        }
    }
}
