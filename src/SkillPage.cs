/*
 * Runs a notebook page with a tab column (equipped or collection), a personal view for stepping
 * through the equipped skill slots and swapping skill sets, and an encyclopedia grid over
 * SkillManager.AllSkills. OpenMenu must run before Update or Draw, because it sets player and
 * collectionMenu and computes the two percentages. Update is a state machine over state and
 * tabState that sets currentSkill, and Draw hands that skill to the locker's summary panel. Every
 * frame the passive overlay from Notebook.Inventory is updated first, and while it is showing it
 * blocks all page input. It is drawn last, over the page.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class SkillPage
    {
        Game1 game;
        Player player;
        /// <summary>
        /// Draw looks up the keys background, skillSlots, select, utilitySlot, collectionSlots,
        /// master and collectionSelect here, and the Dictionary indexer throws if any of them is
        /// missing.
        /// </summary>
        public Dictionary<string, Texture2D> textures;        
        /// <summary>
        /// 0 to 3 pick equipped slots and 4 picks the utility slot, which is reachable only once
        /// quickRetortObtained is set.
        /// </summary>
        int skillIndex;
        Skill currentSkill;
        /// <summary>
        /// OpenMenu uses this field as a raw counter of mastered skills before it turns it into a
        /// percentage.
        /// </summary>
        int masteredPercent;
        int collectedPercent;
        Vector2 skillPos;
        Vector2 utilitySkillPos;
        Vector2 secondSkillPos;
        int space = 110;
        int numPerLine = 10;

        ScrollingMenu collectionMenu;

        public State state;
        public TabState tabState;
        public enum State
        {
            tabs,
            personal,
            encyclopedia
        }
        public enum TabState
        {
            equipped,
            collection
        }

        /// <summary>
        /// Opening always starts on the tabs column with the equipped tab highlighted, and it
        /// builds a fresh scrolling menu. Both percentages are recomputed only here, so they do not
        /// change while the page stays open.
        /// </summary>
        public void OpenMenu()
        {
            state = State.tabs;
            tabState = TabState.equipped;
            player = game.Notebook.playerWhoOpened;
            collectionMenu = new ScrollingMenu(4, 12, true);
            collectionMenu.SetMaxRow(46, false);
            // The float division is truncated by the cast, so 13 collected skills out of 48 gives
            // 27.08 and shows as 27.
            collectedPercent = (int)((((float)player.LearnedSkills.Count + player.learnedSpecials.Count) / (float)SkillManager.AllSkills.Count) * 100);
            masteredPercent = 0;
            foreach (Skill s in player.LearnedSkills)
            {
                if (s.SkillRank >= s.maxLevel)
                {
                    masteredPercent++;
                }
            }

            foreach (Skill s in player.learnedSpecials)
            {
                if (s.SkillRank >= s.maxLevel)
                {
                    masteredPercent++;
                }
            }

            // The mastered count is measured against every skill, not only the learned ones: 6
            // mastered out of 48 gives 12.5, which becomes 12.
            masteredPercent = (int)((((float)masteredPercent) / (float)SkillManager.AllSkills.Count) * 100);
        }

        public SkillPage(Game1 g)
        {
            game = g;
            skillPos = new Vector2(392, 256);
            utilitySkillPos = new Vector2(815, 256);
            secondSkillPos = new Vector2(367, 53);
            textures = new Dictionary<string, Texture2D>();
        }

        /// <summary>
        /// Leaves tabState and the collection menu selection as they were, so only the slot cursor
        /// and the shown skill are cleared.
        /// </summary>
        public void ResetMenu()
        {
            skillIndex = 0;
            state = State.tabs;
            currentSkill = null;
        }

        /// <summary>
        /// Uses a type test, so a subclass of Player1 also counts as player one, and a null player
        /// returns false.
        /// </summary>
        public bool CheckPlayerOne()
        {
            if (player is Player1)
            {
                return true;
            }

            return false;
        }

        public void Update()
        {
            // Runs even while the passive overlay is hidden, so it can open the overlay; once the
            // overlay shows, the switch below is skipped entirely.
            game.Notebook.Inventory.UpdatePassive();

            if (!game.Notebook.Inventory.showingPassives)
            {
                switch (state)
                {
                    case State.tabs:
                        // With only two tabs, either direction simply toggles between them.
                        if (HelperMethods.Menu_DownPressed() || HelperMethods.Menu_UpPressed())
                        {
                            if (tabState == TabState.equipped)
                            {
                                tabState = TabState.collection;
                            }
                            else
                            {
                                tabState = TabState.equipped;
                            }
                        }

                        if (HelperMethods.Menu_EnterPressed() || HelperMethods.Menu_RightPressed())
                        {
                            if (tabState == TabState.equipped)
                            {
                                state = State.personal;
                            }
                            else
                            {
                                // The encyclopedia opens with this entry preselected, and the
                                // indexer throws if the key is absent from AllSkills.
                                currentSkill = SkillManager.AllSkills["Discuss Differences"];
                                state = State.encyclopedia;
                            }
                        }

                        break;
                    case State.personal:
                        // The swap fires only when the second set is unlocked, and then either when
                        // player one presses the keyboard key or MyGamePad reports the swap button,
                        // or when the page belongs to a player who is not Player1 and
                        // Player2MyGamePad reports it.
                        if (game.ChapterThree.ChapterBooleans["unlockedSecondSkillSet"] && ((CheckPlayerOne() && (HelperMethods.KeyPressed(Controls.swapSkillSet.key) || MyGamePad.SwitchSkillSetPressed())) || (!CheckPlayerOne() && Player2MyGamePad.SwitchSkillSetPressed())))
                        {
                            Sound.PlayGlobalSoundEvent("ui_page_arrow_click");
                            player.SwitchSkillSets();
                        }

                        // currentSkill is reloaded every frame, so after a set swap the summary
                        // shows the skill now sitting in the selected slot.
                        if (skillIndex == 4)
                        {
                            currentSkill = player.utilitySkill;
                        }
                        else
                        {
                            currentSkill = player.EquippedSkills[skillIndex];
                        }

                        if (HelperMethods.Menu_RightPressed())
                        {
                            skillIndex++;

                            // Without quickRetortObtained the cursor wraps after slot 3: 3 goes to
                            // 4, which is above 3, so it becomes 0. With the flag it wraps after
                            // 4.
                            if (skillIndex > 4 || (skillIndex > 3 && !Game1.g.ChapterOne.ChapterBooleans["quickRetortObtained"]))
                            {
                                skillIndex = 0;
                            }
                        }
                        else if (HelperMethods.Menu_LeftPressed())
                        {
                            skillIndex--;

                            // Moving left from slot 0 wraps to the last slot that is reachable: 4
                            // if the utility slot is unlocked, otherwise 3.
                            if (skillIndex < 0)
                            {
                                if (Game1.g.ChapterOne.ChapterBooleans["quickRetortObtained"])
                                {
                                    skillIndex = 4;
                                }
                                else
                                {
                                    skillIndex = 3;
                                }
                            }
                        }

                        if (HelperMethods.Menu_BackPressed())
                        {
                            skillIndex = 0;
                            currentSkill = null;
                            state = State.tabs;
                        }
                        break;
                    case State.encyclopedia:
                        // Going back is checked before the menu update, and the selection reset
                        // makes the next visit start from the first cell.
                        if (HelperMethods.Menu_BackPressed())
                        {
                            skillIndex = 0;
                            currentSkill = null;
                            state = State.tabs;
                            collectionMenu.ResetSelection();
                        }

                        collectionMenu.Update();

                        // The skill is re-read only when the selection moves. The flat selection
                        // index maps onto the dictionary's enumeration order through ElementAt.
                        // Cells past the last skill show nothing.
                        if (collectionMenu.totalSelectionIndex != collectionMenu.previousTotalSelectionIndex)
                        {
                            if (collectionMenu.totalSelectionIndex < SkillManager.AllSkills.Count)
                            {
                                currentSkill = SkillManager.AllSkills.ElementAt(collectionMenu.totalSelectionIndex).Value;
                            }
                            else
                            {
                                currentSkill = null;
                            }
                        }

                        break;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {
            s.Draw(textures["background"], new Vector2(0, 0), Color.White);
            // Tab rows are 40 px apart, so the bar sits at y 199 for equipped and y 239 for
            // collection. It is solid black while the tabs have focus and faded to a quarter
            // otherwise.
            s.Draw(Game1.whiteFilter, new Rectangle(63, 199 + ((int)tabState) * 40, 178, 41), Color.Black * (state == State.tabs ? 1 : 0.25f));
            s.DrawString(Game1.MoireBold_Medium, "EQUIPPED", new Vector2(75, 208), (tabState == TabState.equipped ? Color.White : Color.Black), 0, Vector2.Zero, 0.55f, SpriteEffects.None, 0);
            s.DrawString(Game1.MoireBold_Medium, "COLLECTION", new Vector2(75, 248), (tabState == TabState.collection ? Color.White : Color.Black), 0, Vector2.Zero, 0.55f, SpriteEffects.None, 0);
            
            if (Game1.gamePadConnected)
            {
                HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["y"], new Rectangle(68, 290, 30, 30), Color.White, false);
                s.DrawString(Game1.CalibriBold_Small, "to View Passives", new Vector2(101, 298), Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            }
            else
            {
                HelperMethods.DrawKeyboardButton(s, Keys.Space, new Vector2(83, 315), Color.White, 0.4f);
                s.DrawString(Game1.CalibriBold_Small, "to View Passives", new Vector2(122, 298), Color.Black, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
            }

            // In the personal state tabState is still equipped, so this section is drawn whenever
            // the equipped tab is highlighted, whether or not it has focus.
            if (state == State.personal || tabState == TabState.equipped)
            {
                if (game.ChapterThree.ChapterBooleans["unlockedSecondSkillSet"])
                {
                    for (int j = 0; j < player.secondEquippedSkills.Count; j++)
                    {
                        if (!(player.secondEquippedSkills[j] is BlankSkill))
                        {
                            // The inactive second set is drawn greyed, 45 px above the main slots.
                            // Each slot shares the same 87 px spacing, starting at x 367.
                            s.Draw(game.SkillManager.icons[player.secondEquippedSkills[j].Name], new Vector2(secondSkillPos.X + (j * 87), skillPos.Y - 45), Color.Gray * 0.75f);
                        }
                    }

                    // The Y position is rewritten each frame before the slot frame and cursor are
                    // placed.
                    skillPos.Y = 256;
                    s.Draw(textures["skillSlots"], new Vector2(skillPos.X - 3, skillPos.Y - 4), Color.White);
                    if (state == State.personal)
                    {
                        if (skillIndex != 4)
                        {
                            // The cursor frame is offset 18 px up and to the left of the slot.
                            // Slot 2 starts at x 392 + 2*87 = 566, so the frame is drawn at 548.
                            s.Draw(textures["select"], new Vector2(skillPos.X + (skillIndex * 87) - 18, skillPos.Y - 18), Color.White);
                        }
                        else
                        {
                            s.Draw(textures["select"], new Vector2(utilitySkillPos.X - 18, utilitySkillPos.Y - 18), Color.White);
                        }
                    }

                    s.Draw(Game1.keySkillToggle, new Vector2(720, 239), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

                    // Player two's page always shows the gamepad glyph, because that player
                    // switches sets only through Player2MyGamePad.
                    if (Game1.gamePadConnected || !CheckPlayerOne())
                    {
                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.swapSkillSet.gamePadButton.ToString()], new Rectangle(755, 269, 32, 32), Color.White, false);
                    }
                    else
                    {
                        HelperMethods.DrawKeyboardButton(s, Controls.swapSkillSet.key, new Rectangle(755, 269, 32, 32), Color.White);
                    }
                }
                else
                {
                    skillPos.Y = 256;
                    s.Draw(textures["skillSlots"], new Vector2(skillPos.X - 3, skillPos.Y - 4), Color.White);
                    if (state == State.personal)
                    {
                        if (skillIndex != 4)
                        {
                            s.Draw(textures["select"], new Vector2(skillPos.X + (skillIndex * 87) - 18, skillPos.Y - 18), Color.White);
                        }
                        else
                        {
                            s.Draw(textures["select"], new Vector2(utilitySkillPos.X - 18, utilitySkillPos.Y - 18), Color.White);
                        }
                    }
                }

                // Blank slots draw nothing over the frame, and icons are keyed by skill name.
                for (int i = 0; i < player.EquippedSkills.Count; i++)
                {
                    if (!(player.EquippedSkills[i] is BlankSkill))
                    {
                        s.Draw(game.SkillManager.icons[player.EquippedSkills[i].Name], new Vector2(skillPos.X + (i * 87), skillPos.Y), Color.White);
                    }
                }

                if (game.ChapterOne.ChapterBooleans["quickRetortObtained"])
                {
                    s.Draw(textures["utilitySlot"], new Vector2(utilitySkillPos.X - 3, utilitySkillPos.Y - 4), Color.White);
                    if (player.utilitySkill != null && !(player.utilitySkill is BlankSkill))
                    {
                        s.Draw(game.SkillManager.icons[player.utilitySkill.Name], utilitySkillPos, Color.White);
                    }
                }

                // The button hints sit 67 px below the slots, one hint per slot at the same 87 px
                // pitch. The utility slot's hint shows the sprint binding.
                if (Game1.gamePadConnected && CheckPlayerOne())
                {
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.firstSkill.gamePadButton.ToString()], new Rectangle((int)skillPos.X + 18, (int)skillPos.Y + 67, 40, 40), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.secondSkill.gamePadButton.ToString()], new Rectangle((int)skillPos.X + 87 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.thirdSkill.gamePadButton.ToString()], new Rectangle((int)skillPos.X + 174 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.fourthSkill.gamePadButton.ToString()], new Rectangle((int)skillPos.X + 261 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White, false);

                    if (game.ChapterOne.ChapterBooleans["quickRetortObtained"])
                    {
                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.sprint.gamePadButton.ToString()], new Rectangle((int)utilitySkillPos.X + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White, false);
                    }
                }
                else
                {
                    HelperMethods.DrawKeyboardButton(s, Controls.firstSkill.key, new Rectangle((int)skillPos.X + 18, (int)skillPos.Y + 67, 40, 40), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Controls.secondSkill.key, new Rectangle((int)skillPos.X + 87 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Controls.thirdSkill.key, new Rectangle((int)skillPos.X + 174 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Controls.fourthSkill.key, new Rectangle((int)skillPos.X + 261 + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White);

                    if (game.ChapterOne.ChapterBooleans["quickRetortObtained"])
                    {
                        HelperMethods.DrawKeyboardButton(s, Controls.sprint.key, new Rectangle((int)utilitySkillPos.X + 18 - 1, (int)skillPos.Y + 67, 40, 40), Color.White);
                    }
                }

                // In the personal view this is the skill under the cursor, so the summary follows
                // the slot selection.
                if (currentSkill != null && !(currentSkill is BlankSkill))
                {
                    game.YourLocker.DrawSkillSummaryInLocker(s, currentSkill);
                }
            }

            if (state == State.encyclopedia || tabState == TabState.collection)
            {
                s.DrawString(Game1.MoireBold_Medium, "COLLECTION: " + collectedPercent + "%", new Vector2(75, 390), Color.Black, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                s.DrawString(Game1.MoireBold_Medium, "MASTERED: " + masteredPercent + "%", new Vector2(75, 423), Color.Black, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                s.Draw(textures["collectionSlots"], new Vector2(264, 148), Color.White);

                // Cells are laid out from j alone: column j % 12 at 78 px steps and row j / 12 at
                // 73 px steps. For example, j = 13 lands in column 1, row 1, at (342, 221).
                for (int j = 0; j < collectionMenu.GetVisibleElementIndices().Count; j++)
                {
                    if (SkillManager.AllSkills.Count > j)
                    {
                        // This local shadows the field of the same name; the field is used again
                        // after the loop for the summary.
                        Skill currentSkill = SkillManager.AllSkills.ElementAt(j).Value;
                        // The master badge needs an exact rank match with maxLevel and a learned
                        // skill, while OpenMenu counts any rank at or above maxLevel.
                        if (currentSkill.SkillRank == currentSkill.maxLevel)
                        {
                            if (player.LearnedSkills.Contains(currentSkill) || player.learnedSpecials.Contains(currentSkill))
                            {
                                s.Draw(textures["master"], new Vector2(262 + ((j % 12) * 78), 145 + ((j / 12) * 73)), Color.White);
                            }
                        }

                        // Skills the player has not learned are drawn as a generic icon tinted
                        // dark at 55 percent, which hides which skill fills that cell.
                        s.Draw(player.LearnedSkills.Contains(currentSkill) || player.learnedSpecials.Contains(currentSkill) ? game.SkillManager.icons[currentSkill.Name] : Game1.interactingWithOthersIcon, new Rectangle(264 + ((j % 12) * 78), 148 + ((j / 12) * 73), 66, 66), player.LearnedSkills.Contains(currentSkill) || player.learnedSpecials.Contains(currentSkill) ? Color.White : Game1.backgroundBlack * 0.55f);
                    }
                }

                if (state == State.encyclopedia)
                {
                    // The selection frame uses the same 12-column grid, shifted 17 px up and to
                    // the left of the cell.
                    s.Draw(textures["collectionSelect"], new Vector2(247 + ((collectionMenu.totalSelectionIndex % 12) * 78), 131 + ((collectionMenu.totalSelectionIndex / 12) * 73)), Color.White);
                }
    
                // Only learned skills get a summary, so selecting an unlearned or empty cell shows
                // the grid without details.
                if (player.LearnedSkills.Contains(currentSkill) || player.learnedSpecials.Contains(currentSkill))
                {
                    game.YourLocker.DrawSkillSummaryInLocker(s, currentSkill);
                }
            }

            // Drawn after everything else so the passive overlay covers the page when shown.
            game.Notebook.Inventory.DrawPassives(s);
        }
    }
}
