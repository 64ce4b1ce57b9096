/*
 * A bolt of the Startling Statements storm: a one-shot lightning strike that can stun, drawn from
 * that skill's sheet (see SS1LightningBolt).
 */
using Microsoft.Xna.Framework;

namespace CynoNix
{
    public class SS4LightningBolt : SS1LightningBolt
    {
        public SS4LightningBolt(Rectangle r, float dam, Vector2 kb, int hitPause, int shake, int shakeTim, Game1 g, string hitSoundName, int damageToObjects, string skillName, Player player,
            int stunTime, int stunChance, Skill skill)
            : base(r, dam, kb, hitPause, shake, shakeTim, g, hitSoundName, damageToObjects, skillName, player, stunTime, stunChance, skill)
        {
        }
    }
}
