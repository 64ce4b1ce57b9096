/*
 * Shows a "NEW SKILL LEARNED" banner with the skill's icon and name, then fades it out over its
 * last 60 ticks and marks itself finished. Special skills (the utility slot) are labelled as such.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LearnedSkillNotification : Notification
    {
        int timer = 200;
        string skillName;
        bool special;

        public LearnedSkillNotification(bool special, string skillName)
        {
            this.special = special;
            this.skillName = skillName;
        }

        public override void Update()
        {
            if (timer > 0)
            {
                timer--;
                if (timer == 0)
                    finished = true;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (timer == 199)
                Sound.PlayGlobalSoundEvent("popup_enter");
            float alpha = timer / 60f;
            if (Game1.g.SkillManager.icons.ContainsKey(skillName))
                s.Draw(Game1.g.SkillManager.icons[skillName], new Rectangle(42, 237, 40, 40), Color.White * alpha);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, special ? "NEW SPECIAL LEARNED" : "NEW SKILL LEARNED", 1, 90, 245, Color.Black * (0.9f * alpha), Color.White * (0.9f * alpha), 0.63f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, skillName, 1, 95, 270, Color.Black * (0.9f * alpha), Color.White * (0.9f * alpha), 0.78f);
        }
    }
}
