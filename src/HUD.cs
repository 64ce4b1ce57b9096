/*
 * The in-game heads-up display: health, level and experience, money, the four equipped skills
 * and the utility skill with their cooldowns and the keys (or pad buttons) that use them, and the
 * quest helper, which follows the quests the player currently has, and the quick map while it
 * is held.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// StartUpdate runs each frame. It keeps the quest helper in step with the current quests and
    /// eases the health bar. Draw then paints the bars, money, skill slots, quest helper and quick
    /// map from the player's state.
    /// </summary>
    public class HUD
    {
        Game1 game;
        public QuestHud questHud;
        /// <summary>
        /// This list mirrors game.CurrentQuests, so the helper is only told about quests that were
        /// added or removed.
        /// </summary>
        List<Quest> knownQuests = new List<Quest>();
        /// <summary>
        /// The health value the bar shows. Each StartUpdate moves it 15% of the way toward the real
        /// health: going from 0 to 100 it reads 15, then 27.75, and it is within 1 of the target
        /// after 29 calls.
        /// </summary>
        float shownHealth;

        public HUD(Game1 g)
        {
            game = g;
            questHud = new QuestHud(g);
        }

        Player Player { get { return game.Player; } }

        public void StartUpdate()
        {
            // Newly accepted quests join the helper; quests that left the list leave it.
            foreach (Quest q in game.CurrentQuests)
            {
                if (!knownQuests.Contains(q))
                {
                    knownQuests.Add(q);
                    questHud.AddQuestToHelper(q);
                }
            }
            // The loop walks backwards so that RemoveAt does not skip the entry that shifts into
            // the removed slot.
            for (int i = knownQuests.Count - 1; i >= 0; i--)
            {
                if (!game.CurrentQuests.Contains(knownQuests[i]))
                {
                    questHud.RemoveQuestFromHelper(knownQuests[i]);
                    knownQuests.RemoveAt(i);
                }
            }
            // The helper is updated after the list has been brought up to date for this frame.
            questHud.Update();

            // The bar eases toward the real health.
            shownHealth += (Player.Health - shownHealth) * 0.15f;
        }

        /// <summary>
        /// Draws a black border 2 px wide, a grey track and a fill whose width is clamped to 0
        /// through 1. For example, a width of 300 with a fill of 0.5 draws 150 px.
        /// </summary>
        void DrawBar(SpriteBatch s, Rectangle rec, float fill, Color color)
        {
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X - 2, rec.Y - 2, rec.Width + 4, rec.Height + 4), Color.Black * 0.8f);
            s.Draw(Game1.whiteFilter, rec, Color.Gray * 0.4f);
            s.Draw(Game1.whiteFilter, new Rectangle(rec.X, rec.Y, (int)(rec.Width * MathHelper.Clamp(fill, 0, 1)), rec.Height), color);
        }

        /// <summary>
        /// The icon is drawn only for a real skill that has a loaded icon; an empty slot shows just
        /// the dark box and the key. The key label is a pad button when a gamepad is connected,
        /// otherwise the key text centred under the slot using the measurement passed in.
        /// </summary>
        void DrawSkillSlot(SpriteBatch s, Skill skill, Vector2 pos, Controls.KeyBinding binding, Vector2 measurement)
        {
            Rectangle slot = new Rectangle((int)pos.X, (int)pos.Y, 66, 66);
            s.Draw(Game1.whiteFilter, new Rectangle(slot.X - 3, slot.Y - 3, 72, 72), Color.Black * 0.7f);
            if (skill != null && !(skill is BlankSkill) && game.SkillManager.icons.ContainsKey(skill.Name))
            {
                s.Draw(game.SkillManager.icons[skill.Name], slot, Color.White);
                if (skill.currentCooldown > 0 && skill.FullCooldown > 0)
                {
                    // The cooldown shade rises from the bottom in proportion to the time left. A
                    // cooldown of 30 out of 60 shades 33 of the 66 px.
                    int h = (int)(slot.Height * (float)skill.currentCooldown / skill.FullCooldown);
                    s.Draw(Game1.whiteFilter, new Rectangle(slot.X, slot.Bottom - h, slot.Width, h), Color.Black * 0.6f);
                }
            }

            if (Game1.gamePadConnected)
                HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[binding.gamePadButton.ToString()], new Rectangle(slot.Center.X - 16, slot.Bottom + 2, 32, 32), Color.White, false);
            else
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, binding.controlString, 2, slot.Center.X - measurement.X / 2, slot.Bottom, Color.Black, Color.White);
        }

        public void Draw(SpriteBatch s)
        {
            Player p = Player;

            // Health
            DrawBar(s, new Rectangle(30, 25, 300, 22), p.totalMaxHealth > 0 ? shownHealth / p.totalMaxHealth : 0, Color.Red);
            // The text is centred on x 180, which is the middle of the health bar (30 + 300 / 2).
            string health = p.Health + " / " + p.totalMaxHealth;
            Game1.OutlineFont(Game1.CalibriBold_Small, s, health, 1, 180 - Game1.CalibriBold_Small.MeasureString(health).X / 2, 26, Color.Black, Color.White);

            // Level and experience
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, "LV " + p.Level, 1, 30, 52, Color.Black, Color.White);
            // The experience bar guards against dividing by a zero requirement.
            DrawBar(s, new Rectangle(90, 58, 240, 10), p.ExperienceUntilLevel > 0 ? (float)p.Experience / p.ExperienceUntilLevel : 0, Color.Gold);

            // Money
            HelperMethods.DrawLargeHUDIcon(s, Game1.largeHUDIcons["money"], new Vector2(30, 80));
            // Money is rounded to 2 decimals and then formatted with "N2", which adds group
            // separators.
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "$" + System.Math.Round(p.Money, 2).ToString("N2"), 2, 100, 88, Color.Black, Color.White);

            // Skills
            Controls.KeyBinding[] keys = { Controls.firstSkill, Controls.secondSkill, Controls.thirdSkill, Controls.fourthSkill };
            // Each measurement lines up by index with the key in keys and is used to centre that
            // key's label.
            Vector2[] sizes = { Controls.skillHUDMeasurement_1, Controls.skillHUDMeasurement_2, Controls.skillHUDMeasurement_3, Controls.skillHUDMeasurement_4 };
            // The four slots sit 87 px apart starting at x 30. If fewer than four skills are
            // equipped, the extra slots are passed null.
            for (int i = 0; i < 4; i++)
                DrawSkillSlot(s, i < p.EquippedSkills.Count ? p.EquippedSkills[i] : null, new Vector2(30 + i * 87, 600), keys[i], sizes[i]);
            // The utility slot appears only once quickRetortObtained is set in chapter one. It
            // sits 20 px beyond the fourth slot (x 398) and is labelled with the sprint binding.
            if (game.ChapterOne.ChapterBooleans["quickRetortObtained"])
                DrawSkillSlot(s, p.utilitySkill, new Vector2(30 + 4 * 87 + 20, 600), Controls.sprint, Controls.skillHUDMeasurement_Special);

            // Quest helper
            questHud.Draw(s);
            // The quick map is drawn after the quest helper, so it lies on top of it.
            if (game.CurrentChapter.showingQuickMap)
                game.Notebook.DrawQuickMap(s);
            // The switch-quest hint shows only when the helper follows more than one quest and no
            // gamepad is connected. Its right edge is placed at x 935.
            if (questHud.questHelperQuests.Count > 1 && !Game1.gamePadConnected)
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, Controls.switchQuest.controlString.ToUpper(), 1, 935 - Controls.switchMapHudMeasurement.X, 68, Color.Black, Color.White);
        }
    }
}
