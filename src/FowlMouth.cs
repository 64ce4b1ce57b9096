/*
 * A beginner's ranged attack on Reaching Out's moves: a row of pecking birds rises along the ground
 * in front of the player, at 60 percent of the damage.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class FowlMouth : ReachingOut
    {
        const float damageScale = 0.6f;

        public FowlMouth(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Fowl Mouth";
            description = "Let loose a flock of foul words that peck at everything in front of you.";
            skillTier = SkillTier.Trash;
            damage *= damageScale;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            // Back to the parent's value first, so ranks the parent leaves alone are not scaled twice.
            damage /= damageScale;
            base.ApplyLevelUp(silent);
            damage *= damageScale;
        }
    }
}
