/*
 * A slashing dash: Super Dash's charge that cuts the first enemy it meets.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class CuttingCorners : SuperDash
    {
        public CuttingCorners(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Cutting Corners";
            description = "Daryl dashes forward and slices the first enemy in his way.";
            skillTier = SkillTier.Ok;
            maxLevel = 6;
            skillTags.Add(SkillTag.Slash);
            skillType = AttackType.AttackTypes.Cut;
            skillEffectType = SkillEffectType.Slash;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
        }

        // Drawn from this skill's own sheet: the base Draw needs the Super Daryl frames that only
        // chapter five loads.
        public override void Draw(SpriteBatch s)
        {
            DrawOwnSheet(s);
        }
    }
}
