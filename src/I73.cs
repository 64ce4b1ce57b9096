/*
 * Draws an NPC's overhead cues, outside cutscenes and only on its own map. Its name appears when
 * the player is within 250 px on both axes and no button prompt is showing. While it can be talked
 * to, an interaction button rectangle is registered with the shared effects manager; otherwise
 * quest markers are picked from a row of notification sprite cells.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace CynoNix
{
    class I73 : NPC
    {
        public I73(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public I73(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat)
            : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {

        }

        public override void Update()
        {
            base.Update();
        }

        public override void Draw(SpriteBatch s)
        {
            if (game.CurrentChapter.state != Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (canTalk)
                {
                    // Distance is measured per axis, so a player 200 px to the side but 300 px
                    // above does not see the name.
                    Point dist = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));

                    if (dist.X < 250 && dist.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && game.CurrentChapter.TalkingToNPC == false && !drawFButton)
                    {
                        // The name is centered over rec by subtracting half its measured width,
                        // shifted 2 px up and left, and outlined in black.
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, name, 1, (int)(rec.X + (rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(name).X / 2) - 2), rec.Y + Game1.npcHeightFromRecTop[name] - 40 - 2, Color.Black, Color.White, 1);
                    }
                }

                #region F Button
                int horizontalOffset = 2;
                // frec is rebuilt at the same spot every frame. Rectangle equality is by value, so
                // the Contains checks keep it from being added twice and let it be found for
                // removal.
                frec = new Rectangle(rec.X + rec.Width / 2 - 43 / 2 + horizontalOffset, rec.Y - 65 + Game1.npcHeightFromRecTop[name] - 30, 43, 65);
                if (drawFButton && canTalk)
                {
                    if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.AddFButton(frec);
                    }
                }
                else
                {
                    // Markers are drawn only in this branch, so they vanish while the button
                    // prompt is up.
                    if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(frec);
                    }
                #endregion

                    // Marker cells are 123x111, drawn at 1.2 scale, which is about 147x133.
                    float scale = 1.2f;
                    float notifRecWidth = 123;
                    float notifRecHeight = 111;

                    if (!game.CurrentChapter.TalkingToNPC)
                    {
                        #region NPC Indicator
                        // A first marker shows the quest kind: cell 737 for story quests and 615
                        // for others. A second marker on top shows progress.
                        if (quest != null && quest.StoryQuest)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notifRecWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notifRecHeight - 30 + (int)notificationPos, (int)(notifRecWidth * scale), (int)(notifRecHeight * scale)), new Rectangle(737, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && !quest.StoryQuest)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notifRecWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notifRecHeight - 30 + (int)notificationPos, (int)(notifRecWidth * scale), (int)(notifRecHeight * scale)), new Rectangle(615, 0, 123, 111), Color.White);
                        }

                        // Progress markers: not yet accepted uses cell 0, accepted and complete
                        // uses 123.
                        if (quest != null && game.CurrentQuests.Contains(quest) == false)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notifRecWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notifRecHeight - 30 + (int)notificationPos, (int)(notifRecWidth * scale), (int)(notifRecHeight * scale)), new Rectangle(0, 0, 123, 111), Color.White);
                        }
                        else if (quest != null && game.CurrentQuests.Contains(quest) && quest.CompletedQuest)
                        {
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notifRecWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notifRecHeight - 30 + (int)notificationPos, (int)(notifRecWidth * scale), (int)(notifRecHeight * scale)), new Rectangle(123, 0, 123, 111), Color.White);
                        }

                        else if (quest != null && game.CurrentQuests.Contains(quest) && quest.CompletedQuest == false)
                        {
                            // An accepted but unfinished quest picks a cell from
                            // notificationState, for example state 2 gives 246 + 123 = 369. This
                            // one skips the notificationPos vertical offset the other markers add.
                            int x = 246 + 123 * (notificationState - 1);
                            s.Draw(Game1.notificationTextures, new Rectangle(rec.X + rec.Width / 2 - (int)notifRecWidth / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notifRecHeight - 30, (int)(notifRecWidth * scale), (int)(notifRecHeight * scale)), new Rectangle(x, 0, 123, 111), Color.White);
                        }
                    }
                        #endregion
                    }
            }
        }
    }
}
