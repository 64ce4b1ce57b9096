/*
 * Drives a talkable tree-merchant NPC that can be set on fire, burn down and later be raised
 * again. TakeHit starts the burn, Update then animates flames and smoke, pulses a red tint and
 * kills the NPC when the burn runs too long or the player strays too far, recording that in
 * chapter-two flags. Respawn is called repeatedly from outside to play the rise animation until it
 * reports completion. GetSourceRectangle maps the dead, respawning and idle states to sprite sheet
 * cells for Draw, which also manages the interact button, the name label and the quest icon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace CynoNix
{
    /// <summary>
    /// Shares the NPC base's dialogue and quest handling; the burning, dead and respawning flags
    /// pick which sprite cells and effects are drawn, and dead takes priority over respawning in
    /// GetSourceRectangle.
    /// </summary>
    class SuspiciousSalesman : NPC
    {
        public bool burning = false;
        /// <summary>
        /// Opacity of the orange-red overlay while burning, pulsed by Update between 0 and just
        /// over 0.75.
        /// </summary>
        float burnAlpha = 0;
        public bool alphaGoingDown = false;
        public bool dead = false;
        /// <summary>
        /// Vertical offset added to the upper flames so they follow the 8-frame idle bob: frames 0
        /// to 7 give 0, 3, 6, 9, 9, 6, 3, 0.
        /// </summary>
        int bobPosY;
        /// <summary>
        /// Fire and smoke frames advance every 5 updates through HelperMethods.UpdateAnimation,
        /// both while burning and after death.
        /// </summary>
        int fireFrame = 0;
        int smokeFrame = 0;
        int fireDelay = 5;
        int smokeDelay = 5;
        /// <summary>
        /// Smoke frames keyed as "smoke" plus the frame number; must be filled before Draw runs
        /// while burning or dead, since Draw reads the key directly.
        /// </summary>
        public Dictionary<string, Texture2D> smoke;
        /// <summary>
        /// Counts updates spent burning, paused while the player is talking to the NPC; past 450
        /// the NPC dies.
        /// </summary>
        int timeBurning = 0;
        /// <summary>
        /// Set to 30 by TakeHit and counted down once per update only while alive; CanBeHit reports
        /// true once it reaches 0.
        /// </summary>
        int hitCooldown = 0;
        public bool respawning = false;
        public SuspiciousSalesman(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, q, r, play, f, g, mName, name, stat, "student_male")
        {
            displayName = "Tree Ent-repreneur";
        }

        public SuspiciousSalesman(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat) : base(sprite, d, r, play, f, g, mName, name, stat, "student_male")
        {
            displayName = "Tree Ent-repreneur";
        }

        /// <summary>
        /// Cells are 358 by 527 and the column comes from moveFrame. Dead uses the fixed cell at x
        /// 2864, which is 8 × 358, just past the eight idle frames of the top row. Respawning
        /// spreads its frames over two rows: frames 0 to 10 on the row at y 613, later frames
        /// restart at column 0 on the row at y 1140, so frame 13 maps to x 716 there.
        /// </summary>
        public override Rectangle GetSourceRectangle(int frame)
        {
            if (dead)
            {
                return new Rectangle(2864, 0, 358, 527);
            }
            else if (respawning)
            {
                if (moveFrame < 11)
                {
                    return new Rectangle(moveFrame * 358, 613, 358, 527);
                }
                return new Rectangle((moveFrame - 11) * 358, 1140, 358, 527);
            }
            return new Rectangle(moveFrame * 358, 0, 358, 527);
        }

        public override void Update()
        {
            // Base update runs first so movement and talking state are current before the burn
            // checks below.
            base.Update();

            // Idle loop: a new frame every 5 updates, wrapping after frame 7.
            if (!dead)
            {
                frameDelay--;
                if (frameDelay <= 0)
                {
                    frameDelay = 5;
                    moveFrame++;
                    if (moveFrame > 7)
                    {
                        moveFrame = 0;
                    }
                }
                if (hitCooldown > 0)
                {
                    hitCooldown--;
                }
            }
            if (burning)
            {
                HelperMethods.UpdateAnimation(ref fireDelay, 5, ref fireFrame, 4);
                HelperMethods.UpdateAnimation(ref smokeDelay, 5, ref smokeFrame, 10);
                // Horizontal and vertical distance from the player's centre to a point 250 pixels
                // below this NPC's centre, the same measure CheckInteraction and Draw use.
                Point point = new Point(Math.Abs(player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(player.VitalRec.Center.Y - this.rec.Center.Y - 250));
                if (!talking)
                {
                    timeBurning++;
                }

                // Death comes after 450 burning updates or when the player is more than 650 pixels
                // sideways or 500 vertically from that point; the entDead flag makes the death
                // steps run only once.
                if (timeBurning > 450 || point.X > 650 || point.Y > 500)
                {
                    if (!game.ChapterTwo.ChapterBooleans["entDead"])
                    {
                        // Clearing both button lists removes the interact prompt at once; from
                        // here the NPC only says "..." with the burned face.
                        Chapter.effectsManager.fButtonRecs.Clear();
                        Chapter.effectsManager.foregroundFButtonRecs.Clear();
                        game.ChapterTwo.ChapterBooleans["entDead"] = true;
                        dead = true;
                        burning = false;
                        ClearDialogue();
                        dialogue.Add("...");
                        currentDialogueFace = "Burned";
                    }
                }
                if (moveFrame < 4)
                {
                    bobPosY = moveFrame * 3;
                }
                else
                {
                        bobPosY = 9 - (moveFrame - 4) * 3;
                }
                // Tint pulse of 0.03 per update, rising until it passes 0.75 (26 steps reach
                // 0.78), then falling to 0 or below, so one full pulse takes about 52 updates.
                if (alphaGoingDown)
                {
                    burnAlpha -= 0.03f;
                    if (burnAlpha <= 0)
                    {
                        alphaGoingDown = false;
                    }
                }
                else
                {
                    burnAlpha += 0.03f;
                    if (burnAlpha > 0.75f)
                    {
                        alphaGoingDown = true;
                    }
                }
            }
            else if (dead)
            {
                // After death the body frame is fixed but flames and smoke keep animating for
                // Draw.
                HelperMethods.UpdateAnimation(ref fireDelay, 5, ref fireFrame, 4);
                HelperMethods.UpdateAnimation(ref smokeDelay, 5, ref smokeFrame, 10);
            }
        }

        /// <summary>
        /// Must be called every update until it returns true. The first call switches to the rise
        /// animation from frame 0, clears dead, plays the rise sound and holds the first frame for
        /// 8 updates instead of 5; each call then steps the animation, and once
        /// HelperMethods.UpdateAnimation returns true, respawning is cleared and true is returned.
        /// </summary>
        public bool Respawn()
        {
            if (!respawning)
            {
                respawning = true;
                moveFrame = 0;
                frameDelay = 8;
                dead = false;
                Sound.PlaySoundEventForPlayer("ent_rise");
            }
            if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveFrame, 16))
            {
                respawning = false;
                return true;
            }
            else
            {
                return false;
            }
        }

        public override void CheckInteraction()
        {
            // Interaction zone: within 120 pixels sideways and 130 vertically of the point 250
            // pixels below the centre.
            Point point = new Point(Math.Abs(player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(player.VitalRec.Center.Y - this.rec.Center.Y - 250));
            if (point.X < 120 && point.Y < 130)
            {
                // Also requires the player to stand on a platform, canTalk to be set and no
                // conversation to have been opened this frame.
                if (HelperMethods.InteractPressed() && !Game1.spokeThisFrame && player.CurrentPlat != null && canTalk)
                {
                    if (quest != null)
                    {
                        // Switches to the completed-quest dialogue from its start, only once,
                        // because the second test fails after the swap.
                        if (quest.CompletedQuest && questDialogue != quest.CompletedDialogue)
                        {
                            dialogueState = 0;
                            questDialogue = quest.CompletedDialogue;
                        }
                    }
                    MyGamePad.ResetStates();
                    game.CurrentChapter.TalkingToNPC = true;
                    talking = true;
                    player.Sprinting = false;
                    Sound.PlayGlobalSoundEvent("ui_general_text_scroll_play");
                    FacePlayer();
                    if (game.CurrentChapter.state == Chapter.GameState.Game)
                    {
                        if (Sound.nPCBarksOn && barkDelay <= 0)
                        {
                            PlayBark("_greet");
                        }
                    }
                    // Marks the frame so later interaction checks reading this flag in the same
                    // frame do not open a second conversation.
                    Game1.spokeThisFrame = true;
                }
                // The button shows whenever the player is in the zone, whether or not interact was
                // pressed.
                drawFButton = true;
            }
            else
            {
                drawFButton = false;
            }
        }

        /// <summary>
        /// Every hit restarts the 30-update cooldown. Only a burn effect changes anything, and only
        /// while the burnedEnt flag is unset: the first burn sets it, starts the fire, unlocks the
        /// achievement and replaces the dialogue with a plea for water, and later burns, even after
        /// respawn, do nothing more.
        /// </summary>
        public void TakeHit(Skill.StatusEffect statusEffect)
        {
            hitCooldown = 30;
            if (statusEffect == Skill.StatusEffect.Burn)
            {
                if (!game.ChapterTwo.ChapterBooleans["burnedEnt"])
                {
                    burning = true;
                    game.ChapterTwo.ChapterBooleans["burnedEnt"] = true;
                    game.CheckAchievementUnlock(AchievementManager.Achievement.That_Was_Rude);
                    ClearDialogue();
                    dialogue.Add("Oh my! This is rather painful! I'll trade all the wood I have if you find me a bucket of water.");
                }
            }
        }

        public bool CanBeHit()
        {
            return hitCooldown <= 0;
        }

        public override void Draw(SpriteBatch s)
        {
            // Drawn only when the current map is this NPC's map.
            if (game.CurrentChapter.CurrentMap.MapName == mapName)
            {
                // While the sheet is still Game1.whiteFilter it is replaced by this NPC's entry in
                // game.NPCSprites before drawing.
                if (spriteSheet == Game1.whiteFilter)
                {
                    spriteSheet = game.NPCSprites[name];
                }

                // The dead frame is always drawn unflipped.
                if (facingRight || dead)
                {
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White);
                }
                else
                {
                    s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.White, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                }
                // While burning, the same frame is drawn again tinted orange-red at burnAlpha,
                // then four flames and the smoke cloud are layered on top.
                if (burning)
                {
                    if (facingRight)
                    {
                        s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.OrangeRed * burnAlpha);
                    }
                    else
                    {
                        s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), Color.OrangeRed * burnAlpha, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
                    }
                    // Flames are 83 by 85 cells from the row at y 528, each rotated about its
                    // centre (41, 42); the upper flames and the side flame move with bobPosY, the
                    // low one at 475 does not.
                    s.Draw(spriteSheet, new Rectangle(rec.X + 156, rec.Y + 130 + bobPosY, 83, 85), new Rectangle(83 * fireFrame, 528, 83, 85), Color.White, 0.6632251f, new Vector2(41, 42), SpriteEffects.None, 0);
                    s.Draw(spriteSheet, new Rectangle(rec.X + 234, rec.Y + 175 + bobPosY, 83, 85), new Rectangle(83 * fireFrame, 528, 83, 85), Color.White, 2.3736477f, new Vector2(41, 42), SpriteEffects.None, 0);
                    s.Draw(spriteSheet, new Rectangle(rec.X + 178, rec.Y + 475, 83, 85), new Rectangle(83 * fireFrame, 528, 83, 85), Color.White, 0.15707964f, new Vector2(41, 42), SpriteEffects.None, 0);
                    // The side flame sits 120 pixels in when facing right and 145 when flipped.
                    if (facingRight)
                    {
                        s.Draw(spriteSheet, new Rectangle(rec.X + 120, rec.Y + 340 + bobPosY, 83, 85), new Rectangle(83 * fireFrame, 528, 83, 85), Color.White, -1.5707964f, new Vector2(41, 42), SpriteEffects.None, 0);
                    }
                    else
                    {
                        s.Draw(spriteSheet, new Rectangle(rec.X + 145, rec.Y + 340 + bobPosY , 83, 85), new Rectangle(83 * fireFrame, 528, 83, 85), Color.White, -1.5707964f, new Vector2(41, 42), SpriteEffects.None, 0);
                    }    
                    s.Draw(smoke["smoke" + smokeFrame], new Vector2(rec.X - 199, rec.Y - 127), Color.White);
                }
                else if (dead)
                {
                    s.Draw(smoke["smoke" + smokeFrame], new Vector2(rec.X - 199, rec.Y - 127), Color.White);
                }
                if (game.CurrentChapter.state != Chapter.GameState.Cutscene)
                {
                    // While dead, the name label and button are placed 250 pixels lower.
                    int yadd = 0;
                    if (dead)
                    {
                        yadd = 250;
                    }
                    if (canTalk)
                    {
                        Point point = new Point(Math.Abs(player.VitalRec.Center.X - this.rec.Center.X), Math.Abs(player.VitalRec.Center.Y - this.rec.Center.Y - 250));
                        // The name label appears within 250 pixels during play when no
                        // conversation is open, and gives way to the button once the player is
                        // close enough to talk.
                        if (point.X < 250 && point.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && !game.CurrentChapter.TalkingToNPC)
                        {
                            if (!drawFButton)
                            {
                                Game1.OutlineFont(Game1.CalibriBold_Small, s, displayName, 1, (int)(rec.X + (rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(displayName).X / 2f) - 2), rec.Y + 100 + yadd - 2, Color.Black, Color.White, 1f);
                            }
                        }
                    }
                    int offset = 2;
                    // Button rectangle, 43 by 65, centred on the sprite with its bottom edge 110
                    // pixels (plus yadd) below the sprite's top.
                    frec = new Rectangle(rec.X + rec.Width / 2 - 21 + offset, rec.Y + 110 + yadd - 65, 43, 65);
                    if (drawFButton && canTalk)
                    {
                        // Rectangles compare by value, so this check stops the same button from
                        // being added every frame.
                        if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                        {
                            Chapter.effectsManager.AddFButton(frec);
                        }
                    }
                    else
                    {
                        if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                        {
                            Chapter.effectsManager.fButtonRecs.Remove(frec);
                        }
                        // Notification cells are 123 by 111 and drawn at 1.2 scale.
                        float notW = 123f;
                        float notH = 111f;

                        if (!game.CurrentChapter.TalkingToNPC)
                        {
                            // No quest icons while dead.
                            if (!dead)
                            {
                                //Draw Notification/NotificationAvailable
                                if (quest != null)
                                {
                                    // Background badge: the cell at x 737 for story quests, 615
                                    // otherwise; the animated icon below is drawn over it.
                                    if (quest.StoryQuest)
                                    {
                                        s.Draw(Game1.notificationTextures,
                                           new Rectangle(rec.X + rec.Width / 2 - (int)notW / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notH - 30 + (int)notificationPos, (int)(notW * 1.2f), (int)(notH * 1.2f)),
                                           new Rectangle(737, 0, 123, 111), Color.White);
                                    }
                                    else if (!quest.StoryQuest)
                                    {
                                        s.Draw(Game1.notificationTextures,
                                        new Rectangle(rec.X + rec.Width / 2 - (int)notW / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notH - 30 + (int)notificationPos, (int)(notW * 1.2f), (int)(notH * 1.2f)),
                                        new Rectangle(615, 0, 123, 111), Color.White);
                                    }
                                }
                                if (quest != null)
                                {
                                    // Not yet accepted: bouncing icon from cell x 0. Each time the
                                    // icon lands (notificationPos at or above 0) the state
                                    // advances and a hop starts with upward speed 8, 4, then 2
                                    // pixels per update under gravity of 0.2667 per update, so a
                                    // speed-8 hop takes 30 updates to peak. States with no hop
                                    // keep the current velocity, and state 5 wraps to 1.
                                    if (!game.CurrentQuests.Contains(quest))
                                    {
                                        if (notificationPos >= 0f)
                                        {
                                            notificationState++;
                                            notificationPos = 0f;
                                            if (notificationState == 5)
                                            {
                                                notificationState = 1;
                                            }
                                            else if (notificationState == 1)
                                            {
                                                notificationVelocity = -8;
                                            }
                                            else if (notificationState == 2)
                                            {
                                                notificationVelocity = -4;
                                            }
                                            else if (notificationState == 3)
                                            {
                                                notificationVelocity = -2;
                                            }
                                        }
                                        notificationPos += notificationVelocity;
                                        notificationVelocity += 0.26666668f;
                                        s.Draw(Game1.notificationTextures,
                                        new Rectangle(rec.X + rec.Width / 2 - (int)notW / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notH - 30 + (int)notificationPos, (int)(notW * 1.2f), (int)(notH * 1.2f)),
                                        new Rectangle(0, 0, 123, 111), Color.White);
                                    }
                                    else if (game.CurrentQuests.Contains(quest) && quest.CompletedQuest)
                                    {
                                        if (notificationPos >= 0f)
                                        {
                                            notificationState++;
                                            notificationPos = 0f;
                                            if (notificationState == 5)
                                            {
                                                notificationState = 1;
                                            }
                                            else if (notificationState == 1)
                                            {
                                                notificationVelocity = -8;
                                            }
                                            else if (notificationState == 2)
                                            {
                                                notificationVelocity = -4;
                                            }
                                            else if (notificationState == 3)
                                            {
                                                notificationVelocity = -2;
                                            }
                                        }
                                        notificationPos += notificationVelocity;
                                        notificationVelocity += 0.26666668f;
                                        s.Draw(Game1.notificationTextures,
                                        new Rectangle(rec.X + rec.Width / 2 - (int)notW / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notH - 30 + (int)notificationPos, (int)(notW * 1.2f), (int)(notH * 1.2f)),
                                        new Rectangle(123, 0, 123, 111), Color.White);
                                    }
                                    else if (game.CurrentQuests.Contains(quest) && !quest.CompletedQuest)
                                    {
                                        // Accepted but unfinished: no bounce; the icon steps
                                        // through three cells, one step every 31 draws, at x 246 +
                                        // 123 × (state − 1), so state 2 uses x 369.
                                        if (notificationState > 3)
                                        {
                                            notificationState = 1;
                                        }
                                        if (notificationTimer <= 0)
                                        {
                                            notificationTimer = 30;
                                            notificationState++;
                                            if (notificationState > 3)
                                            {
                                                notificationState = 1;
                                            }
                                        }
                                        else
                                        {
                                            notificationTimer--;
                                        }
                                        notificationPos = 0;
                                        int xplus = 246 + 123 * (notificationState - 1);
                                        s.Draw(Game1.notificationTextures,
                                        new Rectangle(rec.X + rec.Width / 2 - (int)notW / 2 - 12, rec.Y + Game1.npcHeightFromRecTop[name] - (int)notH - 30, (int)(notW * 1.2f), (int)(notH * 1.2f)),
                                        new Rectangle(xplus, 0, 123, 111), Color.White);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
