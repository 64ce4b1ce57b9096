/*
 * Chapter-three form of the Combustible Confutation line: Chaotic Confutation's burning meteors at 80
 * percent of the damage, up to rank 5.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CombustibleConfutationCH3 : ChaoticConfutation
    {
        const float damageScale = 0.8f;

        public CombustibleConfutationCH3(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Combustible Confutation CH.3";
            description = "Rain a storm of flaming meteors down on the enemies in front of you and set them alight.";
            skillTier = SkillTier.Great;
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
