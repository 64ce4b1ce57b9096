/*
 * Daryl's own locker: here the player swaps the skills in the four slots, ranks skills up with
 * skill experience (SXP), buys the specials on sale with SXP, puts a learned special in the
 * utility slot and converts textbooks into SXP. It also draws the skill summary panel the
 * notebook's skill page shows.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// Holds a small menu state: which section is highlighted, whether the player is inside it, and
    /// the selected index; Open must run first because it sets the player that Update and Draw
    /// read.
    /// </summary>
    public class YourLocker
    {
        /// <summary>
        /// The order matters: Update steps through sections with ++ and -- between skills and
        /// textbooks, and Draw compares (int)section with the index into its label array.
        /// </summary>
        enum Section { skills, specials, textbooks }

        /// <summary>
        /// Buying moves a skill out of this list and into player.learnedSpecials.
        /// </summary>
        public List<Skill> specialsOnSale = new List<Skill>();
        /// <summary>
        /// Shown as "(NEW)" on the Specials label; this class only clears it, when the specials
        /// section is entered.
        /// </summary>
        public bool newSkillInShop;

        Game1 game;
        Player player;
        Section section;
        bool inSection;
        /// <summary>
        /// A linear index into CurrentList laid out eight to a row; it is reset to 0 on Open and on
        /// entering a section.
        /// </summary>
        int selected;

        public YourLocker(Game1 g)
        {
            game = g;
        }

        /// <summary>
        /// SXP for one textbook: worth more the higher the player's level.
        /// </summary>
        int TextbookValue()
        {
            // At level 4: 50 + 4 × 25 = 150 SXP, or 225 with Radical Reader; the int cast
            // truncates, so level 1 with the passive gives 75 × 1.5 = 112.5, which becomes 112.
            return (int)((50 + player.Level * 25) * (player.CheckHasPassive("Radical Reader") ? 1.5f : 1f));
        }

        public void Open(Player p)
        {
            player = p;
            section = Section.skills;
            inSection = false;
            selected = 0;
            // Switching the chapter state is what routes later frames to this menu; Back at the
            // top level sets it to Game again.
            game.CurrentChapter.state = Chapter.GameState.yourLocker;
            Sound.PlayGlobalSoundEvent("ui_inventory_open");
        }

        /// <summary>
        /// The skills section lists the learned skills; the specials section the specials on sale,
        /// then the learned ones.
        /// </summary>
        List<Skill> CurrentList()
        {
            // The skills section gets the player's own list, while specials gets a fresh copy each
            // call, so after a purchase the bought skill moves from the sale part to the end and
            // the same index points at the next one.
            return section == Section.skills ? player.LearnedSkills : new List<Skill>(specialsOnSale.Concat(player.learnedSpecials));
        }

        public void Update()
        {
            // At the top level the arrows only move between the three sections, clamped at both
            // ends, and the method returns so no key also acts inside a section.
            if (!inSection)
            {
                if (HelperMethods.Menu_UpPressed() && section > Section.skills)
                    section--;
                if (HelperMethods.Menu_DownPressed() && section < Section.textbooks)
                    section++;
                if (HelperMethods.Menu_EnterPressed() || HelperMethods.Menu_RightPressed())
                {
                    inSection = true;
                    selected = 0;
                    if (section == Section.specials)
                        newSkillInShop = false;
                }
                else if (HelperMethods.Menu_BackPressed())
                {
                    MyGamePad.ResetStates();
                    Sound.PlayGlobalSoundEvent("ui_general_back");
                    game.CurrentChapter.state = Chapter.GameState.Game;
                }
                return;
            }

            // Back inside a section only returns to the section list; the selection is reset the
            // next time a section is entered.
            if (HelperMethods.Menu_BackPressed())
            {
                inSection = false;
                return;
            }

            if (section == Section.textbooks)
            {
                // Each Enter converts one textbook at the value for the current level; with no
                // textbooks the press does nothing.
                if (HelperMethods.Menu_EnterPressed() && player.Textbooks > 0)
                {
                    player.Textbooks--;
                    player.SkillExperience += TextbookValue();
                    game.ChapterOne.ChapterBooleans["convertedTextbook"] = true;
                    Sound.PlayGlobalSoundEvent("object_pickup_textbook");
                }
                return;
            }

            List<Skill> list = CurrentList();
            // Left and Right step by one through the linear index, crossing row ends; Up and Down
            // step by 8 to match Draw's eight columns. From 10, Up gives 2, and Down gives 18 only
            // if the list holds more than 18.
            if (HelperMethods.Menu_LeftPressed() && selected > 0)
                selected--;
            if (HelperMethods.Menu_RightPressed() && selected < list.Count - 1)
                selected++;
            if (HelperMethods.Menu_UpPressed() && selected >= 8)
                selected -= 8;
            if (HelperMethods.Menu_DownPressed() && selected + 8 < list.Count)
                selected += 8;
            // Stops an empty or shrunken list from being indexed: with Count 0 the selection stays
            // at 0 and the method returns here.
            if (selected >= list.Count)
                return;

            Skill skill = list[selected];
            if (section == Section.specials)
            {
                // A skill can be bought only while still on sale and when SXP is at least its
                // cost, so an exact match leaves 0 SXP.
                if (HelperMethods.Menu_EnterPressed() && specialsOnSale.Contains(skill) && player.SkillExperience >= skill.costToBuy)
                {
                    player.SkillExperience -= skill.costToBuy;
                    player.learnedSpecials.Add(skill);
                    specialsOnSale.Remove(skill);
                    Sound.PlayGlobalSoundEvent("ui_trenchcoat_buy");
                }
                else if (HelperMethods.KeyPressed(Controls.sprint.key) && player.learnedSpecials.Contains(skill) && player.utilitySkill != skill)
                    EquipUtility(skill);
                // The else-if lets a buy take priority over the utility key in the same frame; the
                // check on utilitySkill keeps the skill already in that slot from being reloaded.
                return;
            }

            // Enter ranks up first; a slot key pressed in the same frame then also equips the
            // skill.
            if (HelperMethods.Menu_EnterPressed())
                RankUp(skill);

            // Index i of this array is slot i of EquippedSkills; Draw shows the slot number as i +
            // 1.
            Keys[] slotKeys = { Controls.firstSkill.key, Controls.secondSkill.key, Controls.thirdSkill.key, Controls.fourthSkill.key };
            for (int i = 0; i < 4; i++)
            {
                if (HelperMethods.KeyPressed(slotKeys[i]))
                    EquipSkill(skill, i);
            }
        }

        /// <summary>
        /// Puts SXP into the skill; a full bar ranks it up once the player's level allows.
        /// </summary>
        void RankUp(Skill skill)
        {
            // Max rank stops at once; with no SXP the method returns unless the bar is already
            // full, so a bar held back by level can still rank up later with 0 SXP.
            if (skill.SkillRank >= skill.maxLevel || (player.SkillExperience <= 0 && skill.experience < skill.experienceUntilLevel))
                return;
            int needed = skill.experienceUntilLevel - skill.experience;
            // Spends at most what the bar needs: with 100 of 300 and 150 SXP, the bar reaches 250
            // and SXP drops to 0; with 500 SXP it fills to 300 and 300 SXP stays.
            int spent = System.Math.Min(needed, player.SkillExperience);
            skill.experience += spent;
            player.SkillExperience -= spent;

            // Ranks past the end of the list reuse its last entry; with {1, 5, 10} rank 4 needs
            // level 10. An empty list gives index -1, so no level is needed.
            int rankIndex = System.Math.Min(skill.SkillRank, skill.playerLevelRequiredToLevel.Count - 1);
            bool levelAllows = rankIndex < 0 || player.Level >= skill.playerLevelRequiredToLevel[rankIndex];
            // When the level is too low the bar stays full and no rank is gained; each press ranks
            // up at most once.
            if (skill.experience >= skill.experienceUntilLevel && levelAllows)
            {
                skill.SkillRank++;
                // Spending is capped at what the bar needs, so there is no excess to carry over
                // and the next rank starts at 0.
                skill.experience = 0;
                skill.SetExperienceToLevel();
                skill.ApplyLevelUp();
            }
        }

        void EquipSkill(Skill skill, int slot)
        {
            // IndexOf gives -1 when the skill is in no slot; pressing the slot it already holds
            // does nothing.
            int current = player.EquippedSkills.IndexOf(skill);
            if (current == slot)
                return;

            Skill old = player.EquippedSkills[slot];
            // Already equipped elsewhere: the two slots swap and both stay loaded. With [A, B,
            // Blank, D], D to slot 0 gives [D, B, Blank, A].
            if (current >= 0)
            {
                player.EquippedSkills[current] = old;
            }
            else if (!(old is BlankSkill))
            {
                // Only a real skill pushed out of the slots is unloaded; a BlankSkill is simply
                // overwritten.
                old.UnloadContent(player is Player1);
                old.Equipped = false;
            }
            // Content is loaded only for a skill that was in no slot before, so a swap loads
            // nothing.
            if (current < 0)
            {
                skill.LoadContent(player is Player1);
                skill.Equipped = true;
            }
            player.EquippedSkills[slot] = skill;
            Sound.PlayGlobalSoundEvent("ui_equip_clothes");
        }

        /// <summary>
        /// Puts a learned special in the utility slot, which the sprint input uses in play.
        /// </summary>
        void EquipUtility(Skill skill)
        {
            // The previous utility skill is unloaded unless it is a BlankSkill; the caller has
            // already made sure the new skill differs from it.
            if (!(player.utilitySkill is BlankSkill))
            {
                player.utilitySkill.UnloadContent(player is Player1);
                player.utilitySkill.Equipped = false;
            }
            skill.LoadContent(player is Player1);
            skill.Equipped = true;
            player.utilitySkill = skill;
            Sound.PlayGlobalSoundEvent("ui_equip_clothes");
        }

        public void Draw(SpriteBatch s)
        {
            // Dims a 1280-wide strip the full virtual height at 85% black, behind everything drawn
            // after it.
            s.Draw(Game1.whiteFilter, new Rectangle(0, 0, 1280, (int)Game1.virtualResolution.Y), Game1.backgroundBlack * 0.85f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Large, s, "YOUR LOCKER", 2, 60, 30, Color.Black, Color.White, 0.8f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "SXP: " + player.SkillExperience + "   Textbooks: " + player.Textbooks, 2, 700, 45, Color.Black, Color.White);

            string[] names = { "Skills", "Specials" + (newSkillInShop ? " (NEW)" : ""), "Textbooks" };
            for (int i = 0; i < names.Length; i++)
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, names[i], 2, 60, 130 + i * 50, Color.Black, (int)section == i ? (inSection ? Color.Gold : Color.Yellow) : Color.Gray);

            if (section == Section.textbooks)
            {
                // Uses the same TextbookValue as the conversion, so the number shown is what Enter
                // gives at the current level.
                string text = "Convert a textbook into " + TextbookValue() + " SXP";
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, text, 2, 300, 140, Color.Black, inSection ? Color.White : Color.Gray);
                if (inSection)
                    s.Draw(Game1.enterButton, new Vector2(300, 190), Color.White);
                return;
            }

            List<Skill> list = CurrentList();
            for (int i = 0; i < list.Count; i++)
            {
                // Eight 80-pixel cells per row, 110 apart, with rows 100 apart: index 10 sits in
                // column 2, row 1, at x 520, y 230, matching the step of 8 in Update.
                Rectangle cell = new Rectangle(300 + (i % 8) * 110, 130 + (i / 8) * 100, 80, 80);
                // A skill with no icon entry is drawn with the empty box.
                Texture2D icon = game.SkillManager.icons.ContainsKey(list[i].Name) ? game.SkillManager.icons[list[i].Name] : Game1.emptyBox;
                s.Draw(icon, cell, Color.White);
                if (player.EquippedSkills.Contains(list[i]))
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (player.EquippedSkills.IndexOf(list[i]) + 1).ToString(), 1, cell.X + 2, cell.Y, Color.Black, Color.Gold);
                if (player.utilitySkill == list[i])
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, Controls.sprint.controlString, 1, cell.X + 2, cell.Y, Color.Black, Color.Gold);
                // The price turns red when SXP is below the cost, the same test the purchase
                // makes.
                if (specialsOnSale.Contains(list[i]))
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, list[i].costToBuy + " SXP", 1, cell.X, cell.Bottom, Color.Black, player.SkillExperience >= list[i].costToBuy ? Color.White : Color.Red);
                if (inSection && i == selected)
                    s.Draw(Game1.selectArrow, new Vector2(cell.Center.X - Game1.selectArrow.Width / 2, cell.Y - Game1.selectArrow.Height), Color.White);
            }

            // The summary and hints are drawn only for a valid selection, so an empty list shows
            // neither.
            if (inSection && selected < list.Count)
            {
                DrawSkillSummaryInLocker(s, list[selected]);
                if (section == Section.skills)
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, "Enter: put SXP into this skill.   " + Controls.firstSkill.controlString + "/" + Controls.secondSkill.controlString + "/" + Controls.thirdSkill.controlString + "/" + Controls.fourthSkill.controlString + ": equip to that slot.", 1, 300, 430, Color.Black, Color.White);
                else
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, "Enter: buy this special.   " + Controls.sprint.controlString + ": equip a learned special to the utility slot.", 1, 300, 430, Color.Black, Color.White);
            }
        }

        /// <summary>
        /// The summary of one skill: name, rank, description, damage and cooldown, and the
        /// experience bar toward the next rank with the player level that rank needs.
        /// </summary>
        public void DrawSkillSummaryInLocker(SpriteBatch s, Skill skill)
        {
            // Public so the same summary can be drawn outside the locker; it sits in a 940 by 230
            // box at 260, 460.
            Rectangle box = new Rectangle(260, 460, 940, 230);
            s.Draw(Game1.whiteFilter, box, Color.Black * 0.8f);
            if (game.SkillManager.icons.ContainsKey(skill.Name))
                s.Draw(game.SkillManager.icons[skill.Name], new Rectangle(box.X + 20, box.Y + 20, 90, 90), Color.White);

            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, skill.Name, 2, box.X + 130, box.Y + 15, Color.Black, Color.White);
            // The cooldown is divided by 60 and shown with one decimal: 90 gives "1.5s".
            string rank = "Rank " + skill.SkillRank + " / " + skill.maxLevel + "    Damage " + skill.damage + "    Cooldown " + (skill.FullCooldown / 60f).ToString("0.0") + "s";
            s.DrawString(Game1.CalibriBold_Small, rank, new Vector2(box.X + 130, box.Y + 55), Color.LightGray);
            if (skill.description != null)
                s.DrawString(Game1.CalibriBold_Small, Game1.WrapText(Game1.CalibriBold_Small, skill.description, box.Width - 150, 1), new Vector2(box.X + 130, box.Y + 85), Color.White);

            // The bar is drawn only below max rank and when the bar length is positive, which also
            // keeps the division below from dividing by zero.
            if (skill.SkillRank < skill.maxLevel && skill.experienceUntilLevel > 0)
            {
                Rectangle bar = new Rectangle(box.X + 20, box.Bottom - 35, 400, 16);
                s.Draw(Game1.whiteFilter, bar, Color.Gray * 0.5f);
                // The fill is clamped to 0–1, so 150 of 300 fills 200 of the 400 pixels, and an
                // overfull bar never passes the end.
                s.Draw(Game1.whiteFilter, new Rectangle(bar.X, bar.Y, (int)(bar.Width * MathHelper.Clamp((float)skill.experience / skill.experienceUntilLevel, 0, 1)), bar.Height), Color.Gold);
                string next = skill.experience + " / " + skill.experienceUntilLevel + " SXP";
                // Uses the same clamped index as RankUp, so the level shown is the one RankUp
                // checks; an empty list shows no requirement.
                int rankIndex = System.Math.Min(skill.SkillRank, skill.playerLevelRequiredToLevel.Count - 1);
                if (rankIndex >= 0)
                    next += "    Needs level " + skill.playerLevelRequiredToLevel[rankIndex];
                s.DrawString(Game1.CalibriBold_Small, next, new Vector2(bar.Right + 15, bar.Y - 3), Color.White);
            }
        }
    }
}
