/*
 * A heavy punch on Super Smash's moves, without the fire: it crushes and launches instead of
 * burning.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class CrushingRealization : SuperSmash
    {
        public CrushingRealization(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Crushing Realization";
            description = "Daryl brings his fist down with the full weight of the truth, launching anything it crushes.";
            skillTier = SkillTier.Good;
            skillTags.Clear();
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Launch);
            // A plain fist: no fire.
            statusEffect = StatusEffect.Stun;
            statusEffectChance = 0;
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
