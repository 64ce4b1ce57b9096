/*
 * Defines a blacksmith NPC who talks through a list of dialogue lines and can then open the
 * crafting menu. UpdateInteraction moves through the lines using the shared scroll counters in
 * HelperMethods, and DrawDialogue draws the current line with those same counters. Both methods
 * share the updateFaster and updatingInteraction flags, so holding Enter or the A button speeds up
 * the text. Once the last line is confirmed outside a cutscene, the chapter state switches to
 * crafting. Draw renders the sprite only on the NPC's own map, and outside cutscenes it adds a
 * name label, the F-button prompt, and quest markers that are timed by the notification fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Blacksmith : NPC
    {
        /// <summary>
        /// When false, finishing the dialogue only ends the conversation and does not open the
        /// crafting menu.
        /// </summary>
        public bool canShop = true;

        /// <summary>
        /// The sprite goes to the base constructor, and the name is fixed to "Brawley the
        /// Blacksmith" no matter which caller builds it; the mName map is the one on which Draw
        /// will show him.
        /// </summary>
        public Blacksmith(Texture2D sprite, List<string> d, int x, int y, Player play, Game1 g, string mName, string barkBank = "student_male")
            : base(sprite, g, "Brawley the Blacksmith")
        {

            this.dialogue     = d;
            dialogueState = 0;
            this.player   = play;
            talking       = false;
            this.game     = g;
            this.mapName  = mName;
            name      = "Brawley the Blacksmith";
            displayName  = this.name;
            rec       = new Rectangle();
            // The 516x388 rectangle is both the draw destination and the area whose centre is used
            // for the distance test and label placement.
            this.rec.Width  = 516;
            this.rec.Height = 388;
            rec.X     = x;
            rec.Y     = y;
            // Position starts at the same point as rec.X and rec.Y.
            position  = new Vector2(x, y);
            currentDialogueFace = "Normal";
            staticNPC = false;
            barkBankName = barkBank;
        }

        public override void Update()
        {
            base.Update();
        }

        public override void UpdateInteraction()
        {
            this.updatingInteraction = true;
            // The stop event fires on every frame in which the current line is fully shown; the
            // stringNum > 0 check skips this when no line has been measured yet.
            if (HelperMethods.stringNum > 0 && HelperMethods.scrollDialogueNum >= HelperMethods.stringNum)
                Sound.PlayGlobalSoundEvent("ui_general_text_scroll_stop");

            // A confirm only counts once the whole line has scrolled out and fast mode has been
            // cleared, so the Enter or A that sped up the scroll must be released before it can
            // advance the line.
            if (HelperMethods.Menu_EnterPressed() && HelperMethods.scrollDialogueNum >= HelperMethods.stringNum && !this.updateFaster)
            {
                Sound.PlayGlobalSoundEvent("ui_general_text_advance");
                HelperMethods.ResetScrollDialogue();
                dialogueState++;
                // With three lines, the third confirm moves dialogueState to 3 and ends the talk;
                // the index is reset to 0 so the next conversation starts from the first line.
                if (this.dialogueState == this.dialogue.Count)
                {
                    this.game.CurrentChapter.TalkingToNPC = false;
                    this.talking        = false;
                    MyGamePad.ResetStates();
                    this.dialogueState  = 0;
                    this.updatingInteraction = false;
                    // Crafting opens only during normal play; a conversation that ends inside a
                    // cutscene leaves the chapter state alone.
                    if (game.CurrentChapter.state != Chapter.GameState.Cutscene && this.canShop)
                    {
                        Sound.PlayGlobalSoundEvent("ui_general_text_scroll_stop");
                        // Menu content is loaded before the state change, so it is ready on the
                        // first crafting frame.
                        game.craftingMenu.LoadContent();
                        game.CurrentChapter.state = Chapter.GameState.crafting;
                    }
                }
                else
                {
                    Sound.PlayGlobalSoundEvent("ui_general_text_scroll_play");
                }
            }
            // Holding the confirm input while a line is still scrolling turns on fast mode, and
            // DrawDialogue reads updateFaster to pick its step size.
            if (!this.updateFaster && HelperMethods.scrollDialogueNum < HelperMethods.stringNum)
            {
                if (this.game.current.IsKeyDown(Keys.Enter) || MyGamePad.currentState.Buttons.A == ButtonState.Pressed)
                {
                    Sound.SetRTPC("Text_Scroll_Speed ", 1f);
                    this.updateFaster = true;
                    return;
                }
            }
            else if (this.updateFaster && this.game.current.IsKeyUp(Keys.Enter) && MyGamePad.currentState.Buttons.A != ButtonState.Pressed)
            {
                Sound.SetRTPC("Text_Scroll_Speed ", 0f);
                this.updateFaster = false;
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if (game.CurrentChapter.state != Chapter.GameState.Cutscene && game.CurrentChapter.CurrentMap.MapName == this.mapName)
            {
                // A sprite sheet that was swapped for the white filter is put back to this NPC's
                // entry in NPCSprites before drawing.
                if (this.spriteSheet == Game1.whiteFilter)
                    spriteSheet = game.NPCSprites[this.name];

                if (this.facingRight)
                {
                    s.Draw(this.spriteSheet, this.rec, new Nullable<Rectangle>(this.GetSourceRectangle(this.moveFrame)), Color.White);
                }
                else
                {
                    s.Draw(this.spriteSheet, this.rec, new Nullable<Rectangle>(this.GetSourceRectangle(this.moveFrame)), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                }
                if (this.canTalk && !this.game.CurrentChapter.MakingDecision)
                {
                    // The distance is measured per axis between the centres of the player's
                    // VitalRec and rec, so the label shows inside a 500x500 box around the NPC.
                    Point point = new Point(Math.Abs(this.player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(this.player.VitalRec.Center.Y - this.rec.Center.Y));
                    if (point.X < 250 && point.Y < 250 && this.game.CurrentChapter.state == Chapter.GameState.Game && !this.game.CurrentChapter.TalkingToNPC && !this.drawFButton)
                    {
                        // The name is centred over rec by subtracting half its measured width; its
                        // height uses the "Trenchcoat Employee" entry of npcHeightFromRecTop.
                        Game1.OutlineFont(Game1.CalibriBold_Small, s, this.displayName, 1, (float)(int)(this.rec.X + (this.rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(this.displayName).X / 2f) - 2f), (float)((int)this.rec.Y + Game1.npcHeightFromRecTop["Trenchcoat Employee"] - 40 - 2), Color.Black, Color.White, 1f);
                    }
                }
                int num = 2;
                // The 43x65 button rectangle sits 2 pixels right of centre (Width/2 - 21 + 2);
                // with rec 516 wide, it starts 237 pixels in from rec.X.
                this.frec = new Rectangle(this.rec.X + this.rec.Width / 2 - 21 + num, this.rec.Y - 55 + Game1.npcHeightFromRecTop["Paul"] - 30, 43, 65);
                if (this.drawFButton && this.canTalk && !this.game.CurrentChapter.MakingDecision)
                {
                    // The rectangle is added only once, since it is checked first; returning right
                    // after adding skips quest markers for that frame.
                    if (!Chapter.effectsManager.fButtonRecs.Contains(this.frec))
                    {
                        Chapter.effectsManager.AddFButton(this.frec);
                        return;
                    }
                }
                else
                {
                    // While no prompt is wanted, this NPC's rectangle is removed so the effects
                    // manager stops drawing it.
                    if (Chapter.effectsManager.fButtonRecs.Contains(this.frec))
                    {
                        Chapter.effectsManager.fButtonRecs.Remove(this.frec);
                    }
                    // Each marker cell is 123x111 on notificationTextures and is drawn scaled by
                    // 1.2 to 147x133.
                    float num2 = 123f;
                    float num3 =111f;
                    // A base marker is picked by quest type (cell at x 738 for story quests, 615
                    // otherwise), and one of the status markers below may be drawn over it.
                    if (this.quest != null && this.quest.StoryQuest)
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(this.rec.X + this.rec.Width / 2 - (int)num2 / 2 - 12, this.rec.Y + (int)Game1.npcHeightFromRecTop[this.name] - (int)num3 - 30 + (int)this.notificationPos, (int)(num2 * 1.2f), (int)(num3 * 1.2f)), new Nullable<Rectangle>(new Rectangle(738, 0, 123, 111)), Color.White);
                    }
                    else if (this.quest != null && !this.quest.StoryQuest)
                    {
                        s.Draw(Game1.notificationTextures, new Rectangle(this.rec.X + this.rec.Width / 2 - (int)num2 / 2 - 12, this.rec.Y + (int)Game1.npcHeightFromRecTop[this.name] - (int)num3 - 30 + (int)this.notificationPos, (int)(num2 * 1.2f), (int)(num3 * 1.2f)), new Nullable<Rectangle>(new Rectangle(615, 0, 123, 111)), Color.White);
                    }
                    // For a quest not yet in CurrentQuests, the marker bounces. Each time
                    // notificationPos gets back to 0 or below it, a new hop starts. States 1 to 3
                    // set start speeds of -8, -4 and -2, while states 4 and 5 keep the current
                    // velocity.
                    if (this.quest != null && !this.game.CurrentQuests.Contains(this.quest))
                    {
                        if (this.notificationPos >= 0f)
                        {
                            this.notificationState++;
                            this.notificationPos = 0f;
                            if (this.notificationState == 5)
                            {
                                this.notificationState = 1;
                            }
                            else if (this.notificationState == 1)
                            {
                                this.notificationVelocity = -8f;
                            }
                            else if (this.notificationState == 2)
                            {
                                this.notificationVelocity = -4f;
                            }
                            else if (this.notificationState == 3)
                            {
                                this.notificationVelocity = -2f;
                            }
                        }
                        this.notificationPos += this.notificationVelocity;
                        // The constant gravity of 0.26666668 per frame means a -8 hop rises for 30
                        // frames, peaks about 124 pixels up (-240 + 0.2667 * 435), and lands after
                        // about 60 frames.
                        this.notificationVelocity += 0.26666668f;
                        s.Draw(Game1.notificationTextures, new Rectangle(this.rec.X + this.rec.Width / 2 - (int)num2 / 2 - 12, this.rec.Y + (int)Game1.npcHeightFromRecTop[this.name] - (int)num3 - 30 + (int)this.notificationPos, (int)(num2 * 1.2f), (int)(num3 * 1.2f)), new Nullable<Rectangle>(new Rectangle(0, 0, 123, 111)), Color.White);
                        return;
                    }
                    // A quest that is accepted and completed uses the same bounce cycle, drawn
                    // from the cell at x 123.
                    if (this.quest != null && this.game.CurrentQuests.Contains(this.quest) && this.quest.CompletedQuest)
                    {
                        if (this.notificationPos >= 0f)
                        {
                            this.notificationState++;
                            this.notificationPos = 0f;
                            if (this.notificationState == 5)
                            {
                                this.notificationState = 1;
                            }
                            else if (this.notificationState == 1)
                            {
                                this.notificationVelocity = -8f;
                            }
                            else if (this.notificationState == 2)
                            {
                                this.notificationVelocity = -4f;
                            }
                            else if (this.notificationState == 3)
                            {
                                this.notificationVelocity = -2f;
                            }
                        }
                        this.notificationPos += this.notificationVelocity;
                        this.notificationVelocity += 0.26666668f;
                        s.Draw(Game1.notificationTextures, new Rectangle(this.rec.X + this.rec.Width / 2 - (int)num2 / 2 - 12, this.rec.Y + (int)Game1.npcHeightFromRecTop[this.name] - (int)num3 - 30 + (int)this.notificationPos, (int)(num2 * 1.2f), (int)(num3 * 1.2f)), new Nullable<Rectangle>(new Rectangle(123, 0, 123, 111)), Color.White);
                        return;
                    }
                    // For a quest that is accepted but not finished, the marker stays still and
                    // cycles through three cells instead of bouncing; notificationPos is held at
                    // 0.
                    if (this.quest != null && this.game.CurrentQuests.Contains(this.quest) && !this.quest.CompletedQuest)
                    {
                        if (this.notificationState > 3)
                        {
                            this.notificationState = 1;
                        }
                        // The timer counts down from 30, so the cell changes every 31 frames.
                        if (this.notificationTimer <= 0)
                        {
                            this.notificationTimer = 30;
                            this.notificationState++;
                            if (this.notificationState > 3)
                            {
                                this.notificationState = 1;
                            }
                        }
                        else
                        {
                            this.notificationTimer--;
                        }
                        this.notificationPos = 0f;
                        // States 1, 2 and 3 give source x values of 246, 492 and 738.
                        int sourceX = 246 * this.notificationState;
                        s.Draw(Game1.notificationTextures, new Rectangle(this.rec.X + this.rec.Width / 2 - (int)num2 / 2 - 12, this.rec.Y + (int)Game1.npcHeightFromRecTop[this.name] - (int)num3 - 30, (int)(num2 * 1.2f), (int)(num3 * 1.2f)), new Nullable<Rectangle>(new Rectangle(sourceX, 0, 123, 111)), Color.White);
                        return;
                    }
                }
            }
            else if (game.CurrentChapter.state == Chapter.GameState.Cutscene && this.game.CurrentChapter.CurrentMap.MapName == this.mapName)
            {
                if (this.spriteSheet == Game1.whiteFilter)
                    spriteSheet = game.NPCSprites[this.name];

                if (this.facingRight)
                {
                    s.Draw(this.spriteSheet, this.rec, new Nullable<Rectangle>(this.GetSourceRectangle(this.moveFrame)), Color.White * this.alpha);
                    return;
                }
                s.Draw(this.spriteSheet, this.rec, new Nullable<Rectangle>(this.GetSourceRectangle(this.moveFrame)), Color.White * this.alpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
            }
        }
        public override void DrawDialogue(SpriteBatch s, bool topOfScreen = false)
        {
            if (talking)
            {
                // The face comes from npcFaces under this NPC's name, and currentDialogueFace
                // selects the expression, which starts as "Normal".
                HelperMethods.DrawDialogueBox(s);
                HelperMethods.DrawDialogueFace(s, Game1.npcFaces[this.name].faces[currentDialogueFace]);
                HelperMethods.DrawDialogueName(s, this.displayName);
                int drawSpeed = 1;

                // The faster step of 3 is used only while at least 3 characters remain, so the
                // last few characters always scroll at speed 1.
                if (this.updateFaster && HelperMethods.scrollDialogueNum + 3 <= HelperMethods.stringNum)
                    drawSpeed = 3;

                // The continue prompt shows only after UpdateInteraction has run for this
                // conversation and the whole line has scrolled out; a gamepad connection picks the
                // A icon over the Enter key.
                if (this.updatingInteraction && HelperMethods.scrollDialogueNum == HelperMethods.stringNum)
                {
                    if (!Game1.gamePadConnected)
                    {
                        HelperMethods.DrawKeyboardButton(s, Keys.Enter, new Vector2(1134, 243), Color.White, .5f);
                    }
                    else
                        HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(1130, 229, 30, 30), Color.White, true);
                }
                // Lines are wrapped at a width of 860, and dialogueState picks the line, so the
                // index must stay below dialogue.Count while talking is true.
                HelperMethods.DrawWrapTextWithScroll(this.font, this.dialogue[this.dialogueState], 860, s, HelperMethods.dialoguePosition, drawSpeed, Game1.dialogueFontBold, Game1.dialogueFontItalic);
            }
        }
    }
}
