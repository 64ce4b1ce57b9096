/*
 * Chapter-three form of the Shocking Statements line: the same stunning bolts as CH.1 with much more
 * damage.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class ShockingStatementsCh3 : ShockingStatement
    {
        const float damageScale = 1.7f;

        public ShockingStatementsCh3(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Shocking Statements CH.3";
            description = "Call death down from above, in the form of proper lightning bolts.";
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
            description = "Call death down from above, in the form of proper lightning bolts.";
        }
    }
}
