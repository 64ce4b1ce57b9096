/*
 * Lets the player hold interact near a spot to build an ad booth from wood. Later, once the
 * chapter flag canTearBoothsDown is set, the same hold tears the built booth down. Update checks
 * quest, item and distance, and each held frame calls BuildBooth to count down 150 ticks while the
 * progress bar widens; releasing resets the countdown. When the countdown reaches zero, BuildBooth
 * marks the booth built, spends wood or not, and triggers dialogue; the next Update closes out
 * with finished and a smoke poof. GetSourceRec and Draw choose sprite, layer and prompt from
 * finished and the flag, and SetToBeDestroyed rearms the whole cycle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#region XNA Framework
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace CynoNix
{
    public class TextbookBooth : InteractiveObject
    {
        /// <summary>
        /// Ticks left to hold: 150 at rest, and reset to 150 on release.
        /// </summary>
        int timeToBuild;
        bool built;
        bool building;

        public bool showFButton = true;
        Player player;
       
        /// <summary>
        /// Progress bar rectangle; its width follows openBarWidth.
        /// </summary>
        Rectangle openBar;
        public Rectangle OpenBar
        {
            get { return openBar; }
            set { openBar = value; }
        }
        /// <summary>
        /// Float accumulator, so per-frame steps under one pixel add up before being truncated into
        /// openBar.Width.
        /// </summary>
        float openBarWidth;

        /// <summary>
        /// Layer to use once a built frame shows; the base constructor always gets false, so the
        /// booth starts behind.
        /// </summary>
        bool foreGroundAfterBuild;
        public TextbookBooth(int x, int y, Player p, bool foreground, bool faceRight = true) : base(Game1.g, false)
        {
           
            rec = new Rectangle(x, y, 228, 347);
            timeToBuild = 150;
            player = p;
            // Zero width keeps the bar invisible until building begins.
            openBar = new Rectangle(rec.X + rec.Width / 2 - 50, rec.Y, 0, 13);
            facingRight = faceRight;
            foreGroundAfterBuild = foreground;
        }

        public override void Update()
        {
            base.Update();
            // Enabled in build mode with wood and the second advertising quest, or in tear-down
            // mode with the restructuring quest and the flag; both branches require the booth not
            // yet built.
            if (!built && (player.StoryItems.ContainsKey("Wood") && game.CurrentSideQuests.Contains(game.SideQuestManager.localAdvertisingAgain)) || (!built && game.CurrentSideQuests.Contains(game.SideQuestManager.financialRestructuring) && game.ChapterThree.ChapterBooleans["canTearBoothsDown"]))
            {
                if (HelperMethods.InteractHeld() && nearPlayer() && player.playerState == Player.PlayerState.alive)
                {
                    if (!building)
                    {
                        Sound.PlaySoundEvent(soundObject, "object_repair_start");
                    }
                    // The bar is re-placed on every held frame, 227 pixels below the booth top.
                    openBar.Height = game.EnemySpriteSheets["HealthBar"].Height;
                    openBar.Y = rec.Y + 227;
                    openBar.X = rec.X + rec.Width / 2 - 48;
                    building = true;
                    BuildBooth();
                    // A step of 118/150 per tick fills the 118-pixel bar in the 150 ticks
                    // BuildBooth counts down: after 75 held frames the width is (int)59.0 = 59.
                    openBarWidth += 118 / 150.0f;
                    openBar.Width = (int)openBarWidth;
                }
                else
                {
                    // Letting go discards progress, so the full 150 frames must be held in one go.
                    if (timeToBuild != 150 && !built)
                    {
                        timeToBuild = 150;
                    }
                    openBarWidth = 0;
                    openBar.Width = 0;
                    building = false;
                    Sound.PlaySoundEvent(soundObject, "object_repair_stop");
                }
            }
            
            else if (built && !finished)
            {
                Sound.PlaySoundEvent(soundObject, "object_repair_stop");
                building = false;
                finished = true;
                Chapter.effectsManager.AddSmokePoof(new Rectangle(rec.Center.X - 125, rec.Center.Y - 75, 250, 250), 2, soundObject);
            }
            // Keeps built in step if finished was set while built was still false.
            if (finished && !built)
            {
                built = true;
            }
        }

        public bool nearPlayer()
        {
            // Near means within 75 pixels horizontally and 100 vertically of the booth center.
            Point distance = new Point(Math.Abs(this.player.VitalRec.Center.X - rec.Center.X), Math.Abs(this.player.VitalRec.Center.Y - rec.Center.Y));
            if (distance.X < 75 && distance.Y < 100)
            {
                return true;
            }
            return false;
        }

     
        public void BuildBooth()
        {
            // The countdown floors at zero, so extra calls after completion cannot push it
            // negative.
            if (timeToBuild > 0)
            {
                timeToBuild--;
            }
            if (timeToBuild <= 0)
            {
                built = true;
   
                // Wood is spent only when building; tearing down uses none. Both Chef Flex lines
                // fire only in the Kitchen map, and the tear-down line also requires that NPC to
                // be in the Kitchen.
                if (!game.ChapterThree.ChapterBooleans["canTearBoothsDown"])
                {
                    player.RemoveStoryItem("Wood", 1);
                    if (game.CurrentChapter.CurrentMap.MapName == "Kitchen")
                    {
                        Chapter.effectsManager.AddInGameDialogue("What the hell is that? Take that shit down!", "Chef Flex", "Normal", 250);
                    }
                }
                else
                {
                    if (game.CurrentChapter.CurrentMap.MapName == "Kitchen" && game.SideQuestManager.nPCs["Chef Flex"].MapName == "Kitchen")
                    {
                        Chapter.effectsManager.AddInGameDialogue("'Bout time. That thing was an eyesore.", "Chef Flex", "Normal", 250);
                    }
                }

               
            }
        }
        /// <summary>
        /// Clears finished, built and building and refills the countdown and bar, so Update accepts
        /// the hold again; under the tear-down flag, that hold removes the booth.
        /// </summary>
        public void SetToBeDestroyed()
        {
            finished = false;
            built = false;
            building = false;
            timeToBuild = 150;

            openBarWidth = 0;
            openBar.Width = 0;
            building = false;
        }

        /// <summary>
        /// The sheet holds three 228 by 347 frames: x 0 is unbuilt, x 228 is built facing right,
        /// and x 456 is built facing left. Choosing a built frame also sets foreground, which moves
        /// the booth's layer.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (!game.ChapterThree.ChapterBooleans["canTearBoothsDown"])
            {
                if (!finished)
                {
                    return new Rectangle(0, 0, 228, 347);
                }
                this.foreground = foreGroundAfterBuild;
                if (facingRight)
                {
                    return new Rectangle(228, 0, 228, 347);
                }
                return new Rectangle(456, 0, 228, 347);

                
            }
            else {
                // In tear-down mode the built frame shows until finished, and after that an empty
                // rectangle is returned.
                if (!finished)
                {

                    foreground = foreGroundAfterBuild;
                    if (facingRight)
                    {
                        return new Rectangle(228, 0, 228, 347);
                    }
                    return new Rectangle(456, 0, 228, 347);
                }
            }

            return new Rectangle(0, 0, 0, 0);

        }
        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                // In tear-down mode a finished booth is skipped entirely, including prompt
                // cleanup.
                if (!finished || !game.ChapterThree.ChapterBooleans["canTearBoothsDown"])
                {
                    Rectangle drawRec = rec;

                    // Built frames draw 30 pixels higher than the unbuilt one.
                    if (finished || (game.ChapterThree.ChapterBooleans["canTearBoothsDown"] && !finished))
                    {
                        drawRec.Y = rec.Y - 30;
                    }
                    s.Draw(sprite, drawRec, GetSourceRec(), Color.White);

                    Rectangle fButtonRec;
                    // The prompt sits low on the booth in build mode and above it in tear-down
                    // mode; it is removed by value, so it must match what was added.
                    if (!game.ChapterThree.ChapterBooleans["canTearBoothsDown"])
                    {
                        fButtonRec = new Rectangle(rec.X + rec.Width / 2 - (43 / 2) + 10, rec.Y + 200, 43, 65);

                    }
                    else
                    {
                        fButtonRec = new Rectangle(rec.X + rec.Width / 2 - (43 / 2), rec.Y - 90, 43, 65);

                    }

                    if (building)
                    {

                        // Spawns a randomly placed smoke puff whenever the countdown is a multiple
                        // of 5, roughly every fifth held tick.
                        if (timeToBuild % 5 == 0)
                        {
                            int x = Game1.randomNumberGen.Next(rec.X - 60, rec.X + rec.Width - 165);
                            int y = Game1.randomNumberGen.Next(rec.Y + 100, rec.Y + rec.Height - 150);
                            int size = Game1.randomNumberGen.Next(160, 300);
                            Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(x, y, size, size), 2, true, null);

                        }
                        float R = 0;
                        float G = 0;
                        // Shifts the bar from red through yellow to green over its 118 pixels. new
                        // Color receives (G, R, 0), so the value named G drives red. At width 30:
                        // G=1 and R≈0.51, giving full red with half green; at width 118, red is 0
                        // and green is 1.
                        if (openBar.Width > 59)
                        {
                            R = 1;
                            G = 1 - (((float)openBar.Width) / 118.0f);
                        }
                        else
                        {
                            G = 1;
                            R = (float)openBar.Width / 59.0f;
                        }
                        // While held, the bar follows the player's height rather than the booth.
                        openBar.Y = player.Rec.Y + 57;
                        s.Draw(game.EnemySpriteSheets["HealthBox"], new Rectangle(rec.X + rec.Width / 2 - 50, player.Rec.Y + 80 - 25, game.EnemySpriteSheets["HealthBox"].Width, game.EnemySpriteSheets["HealthBox"].Height), Color.White);
                        s.Draw(game.EnemySpriteSheets["HealthBar"], openBar, new Rectangle(0, 0, openBar.Width, openBar.Height), new Color(G, R, 0));
                        // A second pass draws the same bar tinted gray at 40 percent over the
                        // colored one.
                        s.Draw(game.EnemySpriteSheets["HealthBar"], openBar, new Rectangle(0, 0, openBar.Width, openBar.Height), Color.Gray * 0.4f);

                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonRec);
                        }


                    }
                    else if (built)
                    {
                        if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonRec);
                        }
                    }
                    else
                    {
                        if (nearPlayer() && ((player.StoryItems.ContainsKey("Wood") && game.CurrentSideQuests.Contains(game.SideQuestManager.localAdvertisingAgain))
                            || (game.CurrentSideQuests.Contains(game.SideQuestManager.financialRestructuring) && game.ChapterThree.ChapterBooleans["canTearBoothsDown"])))
                        {
                            if (showFButton && !Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                            {
                                Chapter.effectsManager.AddForeroundFButton(fButtonRec);
                            }
                        }
                        else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fButtonRec))
                        {
                            Chapter.effectsManager.foregroundFButtonRecs.Remove(fButtonRec);
                        }
                    }

                }
            }
        }
    }
}
