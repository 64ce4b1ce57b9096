/*
 * The Time Knight hourglass's passive: cooldowns of the equipped skills run a quarter faster.
 */
namespace CynoNix
{
    public class HourglassOfTime : Passive
    {
        public HourglassOfTime(Game1 g) : base(g)
        {
            name = "Hourglass of Time";
        }

        int timer;

        public override void Update()
        {
            timer++;
            if (timer % 4 != 0)
                return;
            foreach (Skill skill in game.Player.EquippedSkills)
            {
                if (skill.currentCooldown > 0)
                    skill.currentCooldown--;
            }
        }
    }
}
