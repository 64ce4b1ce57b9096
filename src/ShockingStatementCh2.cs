/*
 * Chapter-two form of the Shocking Statements line: the same stunning bolts as CH.1 with more damage.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ShockingStatementCh2 : ShockingStatement
    {
        const float damageScale = 1.35f;

        public ShockingStatementCh2(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Shocking Statements CH.2";
            description = "Call death down from above, in the form of slightly less puny lightning bolts.";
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
            description = "Call death down from above, in the form of slightly less puny lightning bolts.";
        }
    }
}
