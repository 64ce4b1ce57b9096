/*
 * A special for the utility slot: Sinking Feeling's plunge from the air as a drill, at three
 * quarters of the damage.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class DrillDown : SinkingFeeling
    {
        const float damageScale = 0.75f;

        public DrillDown(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Drill Down";
            description = "Drill straight down into the ground and everything standing on it. Can only be used while airborne.";
            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Utility);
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
