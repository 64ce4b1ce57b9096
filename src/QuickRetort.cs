/*
 * The utility slot's quick dodge: Sliding By's launching slide, the skill given for the fifth slot.
 */
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class QuickRetort : SlidingBy
    {
        public QuickRetort(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico)
        {
            name = "Quick Retort";
            description = "Daryl slides out of trouble, knocking any enemies he touches into the air.";
            skillTier = SkillTier.Trash;
            maxLevel = 5;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
        }
    }
}
