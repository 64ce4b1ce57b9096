/*
 * Cast Your Doubts' volleys of thrown knives, without the poison.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SharpComments : CastYourDoubts
    {
        public SharpComments(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Sharp Comments";
            description = "Toss sharp knives in multiple directions.";
            skillTier = SkillTier.Good;
            // The tags inherited from CastYourDoubts are cleared first, so only Range and Slash
            // remain.
            skillTags.Clear();
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Slash);
            skillType = AttackType.AttackTypes.Cut;
            skillEffectType = SkillEffectType.Slash;
            // A zero status chance means the parent's poison never lands.
            statusEffectChance = 0;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            // Clone runs after every field above is set, so the next rank starts from these
            // values.
            nextRankOfSkill = Clone();
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // The base level-up may raise the status chance, so it is set back to zero after every
            // level.
            statusEffectChance = 0;
        }
    }
}
