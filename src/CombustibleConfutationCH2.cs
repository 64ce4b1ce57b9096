/*
 * Chapter-two form of the Combustible Confutation line: Chaotic Confutation's burning meteors at 65
 * percent of the damage, up to rank 5.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CombustibleConfutationCH2 : ChaoticConfutation
    {
        const float damageScale = 0.65f;

        public CombustibleConfutationCH2(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Combustible Confutation CH.2";
            description = "Rain flaming meteors down on the enemies in front of you and set them alight.";
            skillTier = SkillTier.Good;
            maxLevel = 5;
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
