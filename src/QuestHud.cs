/*
 * Keeps a list of at most seven tracked quests and moves a selection index through it on each
 * Update, using the switch-quest key or the right stick. Draw then shows the quest icons and the
 * selected quest's progress rows. When the current map has a visible map-quest sign shown on the
 * HUD, stepping past either end of the list selects that map quest instead of wrapping around.
 * Update must run before Draw, because Draw reads selectedQuest and viewingMapQuest, which only
 * Update sets. Update and DrawIcons both call CheckIfMapHasMapQuest, which caches the sign in
 * mapQuest. Every text row is built in the shared HelperMethods.universalStringBuilder, which is
 * cleared before each line.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class QuestHud
    {
        /// <summary>
        /// Public list of tracked quests. AddQuestToHelper and RemoveQuestFromHelper keep each
        /// quest's inQuestHelper flag in step with this list, and changing the list directly skips
        /// that.
        /// </summary>
        public List<Quest> questHelperQuests;
        private Game1 game;
        /// <summary>
        /// Index into questHelperQuests. In the map-quest branch of Update it can be left at -1 or
        /// Count, and that out-of-range value is what marks the map quest as selected.
        /// </summary>
        private int questSelectedIndex;
        private List<int> gathered;
        private bool viewingMapQuest;

        /// <summary>
        /// Holds the first qualifying sign from the map. Each passing check sets it to the current
        /// map's sign, and a failed check resets it to null.
        /// </summary>
        private MapQuestSign mapQuest; 

        private Quest selectedQuest;
        /// <summary>
        /// Opacity of the completed-quest overlay. Update moves it by completedAlphaIncrement, 0.03
        /// per call, so one sweep between 0 and 1 takes about 34 updates.
        /// </summary>
        private float completedAlpha = 1f;
        private float completedAlphaIncrement = -0.03f;

        /// <summary>
        /// Left edge of the HUD column. Quest icon i is drawn at questNameX + i * 32, so index 2
        /// sits at 1009, and the map-quest sign sits 42 pixels to the left of the first slot.
        /// </summary>
        private int questNameX = 945;

        public QuestHud(Game1 g)
        {
            game = g;
            questHelperQuests = new List<Quest>();
            gathered = new List<int>();
        }
        public void AddQuestToHelper(Quest q)
        {
            // An eighth quest and any quest already in the list are ignored without notice.
            if (questHelperQuests.Count < 7)
            {
                if (!questHelperQuests.Contains(q))
                {
                    q.inQuestHelper = true;
                    questHelperQuests.Add(q);
                }
            }
        }
        public void RemoveQuestFromHelper(Quest q)
        {
            if (questHelperQuests.Contains(q))
            {
                q.inQuestHelper = false;
                questHelperQuests.Remove(q);
            }
        }
        public void Update()
        {
            completedAlpha += completedAlphaIncrement;
            // The value can pass the bounds by one step, for example to -0.02, before the
            // direction flips, so it always stays just outside 0 to 1 at most.
            if (completedAlpha > 1f) { completedAlphaIncrement = -0.03f; } else if (completedAlpha < 0f) { completedAlphaIncrement = 0.03f; }
            // With a map quest present, the list does not wrap: the map quest acts as an extra
            // slot placed both before the first quest and after the last.
            if (CheckIfMapHasMapQuest())
            {
                if (questHelperQuests.Count > 0)
                {
                    // The right stick is ignored while the chapter's quick map is showing, but the
                    // keyboard key is not.
                    if (HelperMethods.KeyPressed(Controls.switchQuest.key) || (MyGamePad.rightAnalog_RightPressed() && !game.CurrentChapter.showingQuickMap))
                    {
                        // Moving right from the map quest lands on the first tracked quest.
                        if (viewingMapQuest)
                        {
                            questSelectedIndex = 0;
                            viewingMapQuest = false;
                        }
                        else { questSelectedIndex++; }
                    }
                    if (MyGamePad.rightAnalog_LeftPressed() && !game.CurrentChapter.showingQuickMap)
                    {
                        // Moving left from the map quest lands on the last tracked quest.
                        if (viewingMapQuest && questHelperQuests.Count > 0)
                        {
                            viewingMapQuest = false;
                            questSelectedIndex = questHelperQuests.Count-1;
                        }
                        else { questSelectedIndex--;}
                    }
                }
                // With 3 quests, stepping right from index 2 gives 3, which selects the map quest.
                // With an empty list, index 0 is already greater than -1, so the map quest is
                // selected without any input.
                if (questSelectedIndex > questHelperQuests.Count - 1)
                {
                    viewingMapQuest = true;
                }
                if (questSelectedIndex < 0)
                {
                    viewingMapQuest = true;
                }
            }
            else
            {
                // When the map no longer has a map quest, a selected map quest falls back to the
                // first tracked quest.
                if (viewingMapQuest)
                {
                    viewingMapQuest = false;
                    questSelectedIndex = 0;
                }
                if (questHelperQuests.Count > 0)
                {
                    if (HelperMethods.KeyPressed(Controls.switchQuest.key) || (MyGamePad.rightAnalog_RightPressed() && !game.CurrentChapter.showingQuickMap))
                    {
                        questSelectedIndex++;
                    }
                    if (MyGamePad.rightAnalog_LeftPressed() && !game.CurrentChapter.showingQuickMap)
                    {
                        questSelectedIndex--;
                    }
                }
                // Normal wrap-around: with 3 quests, index 3 becomes 0 and -1 becomes 2. With an
                // empty list, the index resets to 0.
                if (questSelectedIndex > questHelperQuests.Count - 1)
                {
                    questSelectedIndex = 0;
                }
                if (questSelectedIndex < 0)
                {
                    questSelectedIndex = questHelperQuests.Count - 1;
                }
            }
            
            // selectedQuest is null when the map quest is being viewed or when the index is
            // outside the list. Draw uses that null to choose the map-quest panel.
            if (questHelperQuests.Count > questSelectedIndex && questHelperQuests.Count > 0 && !viewingMapQuest)
            {
                selectedQuest = questHelperQuests[questSelectedIndex];
            }
            else { selectedQuest = null; }
        }

        /// <summary>
        /// Returns true only when the map is flagged as having a map quest, has at least one sign,
        /// and its first sign (ElementAt(0)) is not hidden and is marked ShowOnHUD. Only that first
        /// entry is ever checked.
        /// </summary>
        public bool CheckIfMapHasMapQuest()
        {
            if (game.CurrentChapter.CurrentMap.mapWithMapQuest)
            {
                if (game.CurrentChapter.CurrentMap.MapQuestSigns.Count > 0)
                {
                    if (game.CurrentChapter.CurrentMap.MapQuestSigns.ElementAt(0).Value.hiddenSign == false)
                    {
                        if (game.CurrentChapter.CurrentMap.MapQuestSigns.ElementAt(0).Value.ShowOnHUD == true)
                        {
                            if (mapQuest != game.CurrentChapter.CurrentMap.MapQuestSigns.ElementAt(0).Value)
                            {
                                mapQuest = game.CurrentChapter.CurrentMap.MapQuestSigns.ElementAt(0).Value;
                            }
                            return true;
                        }
                    }
                }
            }
            // Clearing the cached sign on any failed check lets a later map cache its own sign.
            if (mapQuest != null)
            {
                mapQuest = null;
            }
            return false;
        }

        /// <summary>
        /// Draws the map-quest sign icon, one icon per tracked quest, and a selection arrow with
        /// the switch-quest button prompt over whichever slot is selected.
        /// </summary>
        public void DrawIcons(SpriteBatch s)
        {
            if (CheckIfMapHasMapQuest())
            {
                s.Draw(Game1.largeHUDIcons["questSign"], new Vector2((float)(questNameX + -32 - 10), 68), null, Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
            }
            // The prompt shows the keyboard key when no gamepad is connected, and otherwise the
            // console button looked up by the gamepad button's name.
            if (viewingMapQuest)
            {
                s.Draw(Game1.selectArrow, new Vector2((float)(questNameX + -32 + 12 - 10), 64), Color.White);
                if (!Game1.gamePadConnected)
                {
                    HelperMethods.DrawKeyboardButton(s, Controls.switchQuest.key, new Rectangle(questNameX + -32 + 17 - 13 - 10, 33, 36, 36), Color.White);
                }
                else
                {
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.switchQuest.gamePadButton.ToString()], new Rectangle(questNameX + -32 + 17 - 13 - 10, 27, 36, 36), Color.White, false);
                }
            }
            for (int i = 0; i < questHelperQuests.Count; i++)
            {
                // Unselected quest icons are drawn at 60% opacity.
                float alpha = 0.6f;
                if (i == questSelectedIndex)
                {
                    // Highlight background for the selected slot, drawn before the quest icon so
                    // the icon sits on top of it.
                    s.Draw(Game1.questSelectedIconHUD, new Vector2((float)(questNameX + i * 32 + 3), 68), Color.White);
                    alpha = 1f;
                }
                if (questHelperQuests[i].StoryQuest)
                {
                    s.Draw(questHelperQuests[i].CompletedQuest ? Game1.storyQuestCompletedIconHUD : Game1.storyQuestIconHUD, new Vector2((float)(questNameX + i * 32), 66), Color.White * alpha);
                }
                else
                {
                    s.Draw(questHelperQuests[i].CompletedQuest ? Game1.sideQuestCompletedIconHUD : Game1.sideQuestIconHUD, new Vector2((float)(questNameX + i * 32), 66), Color.White * alpha);
                }
                // The pulsing completed overlay uses the opacity that Update animates.
                if (questHelperQuests[i].CompletedQuest)
                {
                    s.Draw(Game1.questCompletedIconHUD, new Vector2((float)(questNameX + i * 32), 66), Color.White * completedAlpha);
                }

                // The arrow and prompt are skipped while the map quest is being viewed, because
                // DrawIcons has already drawn them over the sign.
                if (i == questSelectedIndex && !viewingMapQuest)
                {
                    s.Draw(Game1.selectArrow, new Vector2((float)(questNameX + i * 32 + 12), 64), Color.White);
                    if (!Game1.gamePadConnected)
                    {
                        HelperMethods.DrawKeyboardButton(s, Controls.switchQuest.key, new Rectangle(questNameX + i * 32 + 17 - 13, 33, 36, 36), Color.White);
                    }
                    else
                    {
                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.switchQuest.gamePadButton.ToString()], new Rectangle(questNameX + i * 32 + 17 - 13, 27, 36, 36), Color.White, false);
                    }
                }
            }
        }
        /// <summary>
        /// Draws one row per special condition, starting at y 140 with 20 pixels between rows. A
        /// condition whose value is true is drawn in light green.
        /// </summary>
        public void DrawSpecialQuestInfo(SpriteBatch s)
        {
            int tempCountSpecial = 0;
            foreach (KeyValuePair<string, bool> pair in selectedQuest.SpecialConditions)
            {
                // A condition with an empty key draws nothing but still uses up a row, because the
                // counter below is increased anyway.
                if (pair.Key != string.Empty)
                {
                    HelperMethods.universalStringBuilder.Length = 0;
                    HelperMethods.universalStringBuilder.Append("-");
                    HelperMethods.universalStringBuilder.Append(pair.Key);
                    if (pair.Value)
                    {
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + tempCountSpecial * 20), Color.Black, Color.LightGreen, 0.88f);
                    }
                    else
                    {
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + tempCountSpecial * 20), Color.Black, Color.White, 0.88f);
                    }
                }
                tempCountSpecial++;
            }
        }
        /// <summary>
        /// EnemyNames, EnemiesKilledForQuest and EnemiesToKill are read as parallel lists by index,
        /// so both count lists need at least as many entries as EnemyNames.
        /// </summary>
        public void DrawKillingQuestInfo(SpriteBatch s)
        {
            for (int i = 0; i < selectedQuest.EnemyNames.Count; i++)
            {
                HelperMethods.universalStringBuilder.Length = 0;
                // "Field Troll" is shortened to "Troll". The "s" appended next makes the plural,
                // giving rows like "Trolls killed: 2 / 5".
                HelperMethods.universalStringBuilder.Append(selectedQuest.EnemyNames[i] == "Field Troll" ? "Troll" : selectedQuest.EnemyNames[i]);
                HelperMethods.universalStringBuilder.Append("s killed: ");
                StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, selectedQuest.EnemiesKilledForQuest[i]);
                HelperMethods.universalStringBuilder.Append(" / ");
                StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, selectedQuest.EnemiesToKill[i]);
                // A row turns green only when the killed count equals the target exactly.
                if (selectedQuest.EnemiesKilledForQuest[i] == selectedQuest.EnemiesToKill[i])
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black, Color.LightGreen, 0.88f);
                }
                else
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black, Color.White, 0.88f);
                }
            }
        }
        public void DrawGatheringInfo(SpriteBatch s)
        {
            // gathered is rebuilt on every draw and stays index-aligned with ItemName, so
            // CreateGatherString can read gathered[i].
            gathered.Clear();
            for (int i = 0; i < selectedQuest.ItemName.Count; i++)
            {
                // The player's count comes from EnemyDrops first, then StoryItems, and is 0 when
                // the item is in neither.
                if (Game1.g.Player.EnemyDrops.ContainsKey(selectedQuest.ItemName[i]))
                {
                    gathered.Add(Game1.g.Player.EnemyDrops[selectedQuest.ItemName[i]]);
                }
                else if (Game1.g.Player.StoryItems.ContainsKey(selectedQuest.ItemName[i]))
                {
                    gathered.Add(Game1.g.Player.StoryItems[selectedQuest.ItemName[i]]);
                }
                else
                {
                    gathered.Add(0);
                }
                // Called only after gathered[i] has been added, because it reads that entry.
                CreateGatherString(i);
                if (gathered[i] >= selectedQuest.ItemsToGather[i])
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black, Color.LightGreen, 0.88f);
                }
                else
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black, Color.White, 0.88f);
                }

            }
            // The money row goes one row below the last item row. With 2 items, the icon is drawn
            // at y 140 + 60 - 8 = 192 and the amount at y 205.
            if (selectedQuest.moneyNeeded > 0f)
            {
                s.Draw(Game1.smallMoneyIcon, new Vector2((float)(questNameX + 5), (float)(140 + (selectedQuest.ItemName.Count + 1) * 20 - 8)), Color.White);
                HelperMethods.universalStringBuilder.Length = 0;
                StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, selectedQuest.moneyNeeded, 2u);
                // The amount is green once the player's money reaches the required sum.
                if (Game1.g.Player.Money >= selectedQuest.moneyNeeded)
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5 + Game1.smallMoneyIcon.Width), (float)(140 + ((selectedQuest.ItemName.Count + 1) * 20 + 5)), Color.Black, Color.LightGreen, 0.88f);
                }
                else
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5 + Game1.smallMoneyIcon.Width), (float)(140 + ((selectedQuest.ItemName.Count + 1) * 20 + 5)), Color.Black, Color.White, 0.88f);
                }
            }
        }
        /// <summary>
        /// Builds "-Name : have / need" for item i in the shared builder, replacing whatever it
        /// held.
        /// </summary>
        public void CreateGatherString(int i)
        {
            HelperMethods.universalStringBuilder.Length = 0;
            HelperMethods.universalStringBuilder.Append("-");
            HelperMethods.universalStringBuilder.Append(selectedQuest.ItemName[i]);
            HelperMethods.universalStringBuilder.Append(" : ");
            StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, gathered[i]);
            HelperMethods.universalStringBuilder.Append(" / ");
            StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, selectedQuest.ItemsToGather[i]);
        }

        public void Draw(SpriteBatch s)
        {
            // Icons are drawn every frame, even when there is no quest to describe.
            DrawIcons(s);
            if (questHelperQuests.Count > 0 && selectedQuest != null)
            {
                // Half the measured width of the quest name. If it is over 160, the text scale
                // shrinks in proportion: a half width of 200 gives 0.85 * 0.8 = 0.68.
                float scale = Game1.TWCondensedExtraBold_Small.MeasureString(selectedQuest.QuestName).X / 2;
                float textScale = 0.85f;
                if (scale > 160)
                {
                    textScale = textScale * (160 / scale);
                }

                float correctY = Game1.TWCondensedExtraBold_Small.MeasureString(selectedQuest.QuestName).Y / 2;
                // Shifts the name down by half its height times (1 - textScale) so smaller text
                // stays roughly centred. A height of 40 at scale 0.85 gives 3, so the name is
                // drawn at y 110, the same y as the "Map Quest" title.
                correctY -= (correctY * textScale);
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, selectedQuest.QuestName, 1, questNameX, 107 + correctY, Color.Black, Color.White, textScale);
                // Special conditions are drawn first, and the kill or gathering rows are then
                // drawn from the same starting y.
                if (selectedQuest.SpecialConditions.Count > 0)
                {
                    DrawSpecialQuestInfo(s);
                }
                // Kill progress takes priority. Item and money progress is drawn only for quests
                // with no enemy targets.
                if (selectedQuest.EnemyNames.Count > 0)
                {
                    DrawKillingQuestInfo(s);
                }
                else
                {
                    if (selectedQuest.ItemsToGather.Count > 0 || selectedQuest.moneyNeeded > 0)
                    {
                        DrawGatheringInfo(s);
                    }
                }
            }
            else
            {
                // The map-quest panel appears only when the map quest is selected and a sign is
                // cached.
                if (viewingMapQuest && mapQuest != null)
                {
                    Game1.OutlineFont(Game1.TWCondensedExtraBold_Small, s, "Map Quest", 1, questNameX, 110, Color.Black, Color.White, 0.85f);
                    // A map quest with no tasks shows its quest text wrapped to 400 pixels, in
                    // light green once completed.
                    if (mapQuest.mapQuestTasks.Count == 0)
                    {
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, Game1.WrapText(Game1.CalibriBold_Small, "- " + mapQuest.QuestString, 400, 0.88f), 1, questNameX+5, 140, Color.Black, mapQuest.CompletedQuest? Color.LightGreen : Color.White, 0.88f);
                    }
                    else
                    {
                        for (int i = 0; i < mapQuest.mapQuestTasks.Count; i++)
                        {
                            HelperMethods.universalStringBuilder.Length = 0;
                            // The same "Field Troll" shortening and plural "s" as the
                            // tracked-quest kill rows.
                            HelperMethods.universalStringBuilder.Append(mapQuest.mapQuestTasks[i].enemyName == "Field Troll" ? "Troll" : mapQuest.mapQuestTasks[i].enemyName);
                            HelperMethods.universalStringBuilder.Append("s killed: ");
                            StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, mapQuest.mapQuestTasks[i].enemiesKilledForQuest);
                            HelperMethods.universalStringBuilder.Append(" / ");
                            StringBuilderExtensions.Concat(HelperMethods.universalStringBuilder, mapQuest.mapQuestTasks[i].enemiesToKill);
                            // Unlike the tracked-quest kill rows, a task turns green once the
                            // killed count reaches or passes the target.
                            if (mapQuest.mapQuestTasks[i].enemiesKilledForQuest >= mapQuest.mapQuestTasks[i].enemiesToKill)
                            {
                                Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black, Color.LightGreen, 0.88f);
                            }
                            else
                            {
                                Game1.OutlineFont(Game1.CalibriBold_Small, s, HelperMethods.universalStringBuilder, 1, (float)(questNameX + 5), (float)(140 + i * 20), Color.Black,Color.White, 0.88f);
                            }
                        }
                    }
                }
            }
        }
    }
}
