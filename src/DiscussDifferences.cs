/*
 * The lesser form of Debate Dissimilarities: the same tiring endless combo at three quarters of the
 * damage.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DiscussDifferences : DebateDissimilarities
    {
        const float damageScale = 0.75f;

        public DiscussDifferences(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Discuss Differences";
            description = "A gentler endless combo that decreases in power and speed the more you use it.";
            skillTier = SkillTier.Ok;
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
