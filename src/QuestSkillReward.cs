/*
 * A quest reward that teaches the player a skill by its SkillManager name, as a regular skill or a
 * special, with a learned-skill pop-up.
 */
namespace CynoNix
{
    public class QuestSkillReward
    {
        string skillName;
        bool special;

        public QuestSkillReward(string skillName, bool special)
        {
            this.skillName = skillName;
            this.special = special;
        }

        public void GiveSkill(Player player)
        {
            Skill skill = SkillManager.AllSkills[skillName];
            if (special)
            {
                if (!player.learnedSpecials.Contains(skill))
                    player.learnedSpecials.Add(skill);
            }
            else if (!player.LearnedSkills.Contains(skill))
            {
                player.LearnedSkills.Add(skill);
            }
            Chapter.effectsManager.NotificationQueue.Enqueue(new LearnedSkillNotification(special, skillName));
        }
    }
}
