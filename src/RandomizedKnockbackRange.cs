/*
 * A knockback range for skills: each target hit gets a random horizontal push between minX and
 * maxX in the attack's direction and a random vertical one between minY and maxY.
 */
namespace CynoNix
{
    public struct RandomizedKnockbackRange
    {
        public int minX, maxX, minY, maxY;
    }
}
