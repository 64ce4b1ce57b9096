/*
 * A janitor's mop sweep on Super Knock Up's moves: an uppercut sweep that launches foes.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class MoppingUp : SuperKnockUp
    {
        public MoppingUp(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Mopping Up";
            description = "Channel your inner janitor and sweep your problems up into the sky.";
            skillTier = SkillTier.Ok;
            skillTags.Add(SkillTag.Slash);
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
