/*
 * The Janitor's cleaner glove during his boss fight. The boss moves and draws it; while it may be
 * hit, a skill that strikes it marks it hit, which the boss reads to stagger.
 */
namespace CynoNix
{
    public class JanitorGlove : InteractiveObject
    {
        public bool hit;

        public JanitorGlove() : base(Game1.g, false)
        {
            canBeHit = false;
        }

        public override void TakeHit(int damage = 1)
        {
            if (canBeHit)
                hit = true;
        }
    }
}
