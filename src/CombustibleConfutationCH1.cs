/*
 * Chapter-one form of the Combustible Confutation line: Chaotic Confutation's burning meteors at half
 * the damage, up to rank 5.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CombustibleConfutationCH1 : ChaoticConfutation
    {
        const float damageScale = 0.5f;

        public CombustibleConfutationCH1(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Combustible Confutation CH.1";
            description = "Rain a flaming meteor down on the enemies in front of you and set them alight.";
            skillTier = SkillTier.Ok;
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
