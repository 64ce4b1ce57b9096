/*
 * Holds the short-lived effects and prompts every chapter shares (Chapter.effectsManager): F-button
 * prompts, smoke and dust poofs, skill hit effects, floating experience numbers, in-game dialogue
 * lines that close by themselves, yes/no decisions, action text, the locked-door message, the
 * countdown timer, the tool tip and the notification queue. Update ages everything once per
 * update; the Draw methods are called inside batches the chapter or cutscene has begun.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Every list, timer and text here lives only on this instance, while deathSpriteSheet is
    /// static and so shared by all instances. Update must run once per tick for any effect to age
    /// or expire. The Add methods only store data and the Draw methods only read it, except
    /// DrawDecision, which shows whatever UpdateDecision last stored.
    /// </summary>
    public class EffectsManager
    {
        /// <summary>
        /// Smoke and explosion frames, 400x300 each; row 0 is the regular poof, row 300 the
        /// specified-size poof and row 1216 the explosion.
        /// </summary>
        public static Texture2D deathSpriteSheet;

        /// <summary>
        /// Update never touches these two lists, so prompts stay until the code that adds them
        /// clears the public lists. DrawWorld draws both lists the same way, through DrawFButton.
        /// </summary>
        public List<Rectangle> fButtonRecs = new List<Rectangle>();
        public List<Rectangle> foregroundFButtonRecs = new List<Rectangle>();

        /// <summary>
        /// FoundItemNotification entries are queued here by AddFoundItem. The property below hands
        /// out this same queue instance, not a copy.
        /// </summary>
        public Queue<Notification> notificationQueue = new Queue<Notification>();
        public Queue<Notification> NotificationQueue { get { return notificationQueue; } }

        /// <summary>
        /// A frame of the death sprite sheet, drawn stretched over rec. The row picks the strip and
        /// the frame picks the column, 400 pixels apart.
        /// </summary>
        class Poof
        {
            public Rectangle rec;
            public int row;
            public int frame;
            /// <summary>
            /// This counter is passed by ref to HelperMethods.UpdateAnimation together with the
            /// delay of 3. Update drops the poof when that call returns true.
            /// </summary>
            public int frameDelay = 3;
        }
        List<Poof> poofs = new List<Poof>();
        List<DustPoof> dustPoofs = new List<DustPoof>();
        List<SkillEffect> skillEffects = new List<SkillEffect>();

        /// <summary>
        /// A floating "+N EXP" label. It lives 90 ticks and rises half a pixel per tick, so it
        /// climbs 45 pixels in all.
        /// </summary>
        class ExpNum
        {
            public string text;
            public Vector2 position;
            public int timer = 90;
        }
        List<ExpNum> expNums = new List<ExpNum>();

        /// <summary>
        /// Only the first entry of the list is shown and counted down. The entries behind it wait
        /// their turn unchanged.
        /// </summary>
        class InGameDialogue
        {
            public string text, speaker, face;
            public int frames;
        }
        List<InGameDialogue> inGameDialogue = new List<InGameDialogue>();

        /// <summary>
        /// A null decisionText means no question is open. DrawDecision draws nothing then, and
        /// UpdateDecision treats the next text it gets as a new question.
        /// </summary>
        string decisionText, decisionSpeaker, decisionFace;
        bool decisionYesSelected = true;

        string actionText;
        int actionTextTimer;

        int lockedDoorTimer;

        /// <summary>
        /// timerSeconds counts down whole seconds, and timerFrames counts ticks within the current
        /// second. Update drops one second every 60 ticks.
        /// </summary>
        double timerSeconds;
        int timerFrames;
        public bool timerCleared = true;

        string toolTip;

        public EffectsManager(Game1 game)
        {
            // The field is static, so each new EffectsManager loads the sheet again into the one
            // field that all instances share.
            deathSpriteSheet = game.Content.Load<Texture2D>("SpriteSheets\\deathSpriteSheet");
        }

        #region Adding effects
        public void AddFButton(Rectangle rec)
        {
            fButtonRecs.Add(rec);
        }

        public void AddForeroundFButton(Rectangle rec)
        {
            foregroundFButtonRecs.Add(rec);
        }

        /// <summary>
        /// A 400x300 poof centred on rec.
        /// </summary>
        public void AddSmokePoof(Rectangle rec, int kind = 1, WwiseSoundObject soundObject = null)
        {
            // The rectangle is 400x300, the same size as one sheet cell, centred on rec's centre.
            // For example, a rec centred at (1000, 500) draws at (800, 350). The default kind of 1
            // maps to row 0 in PoofRow.
            poofs.Add(new Poof() { rec = new Rectangle(rec.Center.X - 200, rec.Center.Y - 150, 400, 300), row = PoofRow(kind) });
            PlayPoofSound(soundObject);
        }

        /// <summary>
        /// A poof drawn exactly over rec.
        /// </summary>
        public void AddSmokePoofSpecifySize(Rectangle rec, int kind = 2, bool playSound = true, WwiseSoundObject soundObject = null)
        {
            // The rectangle is used exactly as given, so the 400x300 cell is scaled to rec's size.
            // Enemy.UpdateRespawn uses the AddSmokePoof overload instead, with a 150x150 rec and
            // kind 2.
            poofs.Add(new Poof() { rec = rec, row = PoofRow(kind) });
            if (playSound)
                PlayPoofSound(soundObject);
        }

        /// <summary>
        /// Maps a kind to the y offset of its strip on the sheet: 3 gives 1216 and 2 gives 300. Any
        /// other value, including the default 1, gives row 0.
        /// </summary>
        int PoofRow(int kind)
        {
            if (kind == 3)
                return 1216;
            return kind == 2 ? 300 : 0;
        }

        /// <summary>
        /// With a sound object the poof sound plays through it. Without one, the global random poof
        /// plays instead.
        /// </summary>
        void PlayPoofSound(WwiseSoundObject soundObject)
        {
            if (soundObject != null)
                Sound.PlayRandomRegularPoof(soundObject);
            else
                Sound.PlayGlobalRandomRegularPoof();
        }

        public void AddRunningDustPoof(Rectangle rec, int frame, bool facingRight, bool sprinting)
        {
            dustPoofs.Add(new DustPoof(frame, rec, facingRight, sprinting));
        }

        public void ClearDustPoofs()
        {
            dustPoofs.Clear();
        }

        public void AddDamageFX(Rectangle rec, bool facingRight, Skill.SkillEffectType type, float rotation = 0)
        {
            skillEffects.Add(new SkillEffect(rec, facingRight, type, rotation));
        }

        public void AddExpNums(int experience, Rectangle rec, int y)
        {
            string text = "+" + experience + " EXP";
            // The label is centred on rec's centre by its measured width in the same font that
            // DrawWorld uses. It starts 40 pixels above the y value passed in, which
            // Enemy.GrantExperience sets to the top of the vital rectangle.
            expNums.Add(new ExpNum() { text = text, position = new Vector2(rec.Center.X - Game1.CalibriBold_Medium.MeasureString(text).X / 2, y - 40) });
        }

        public void AddFoundItem(string itemName, Texture2D icon, string description, int frames = 180)
        {
            notificationQueue.Enqueue(new FoundItemNotification(itemName, icon, frames));
        }

        public void AddActionText(string text, int frames)
        {
            // A new call overwrites any action text still showing and restarts its timer, so only
            // one action text exists at a time.
            actionText = text;
            actionTextTimer = frames;
        }

        public void AddLockedDoorMessage()
        {
            // The message shows for 120 ticks. DrawHUD fades it over the last 30 of them.
            lockedDoorTimer = 120;
        }

        /// <summary>
        /// Starts the countdown shown at the top of the screen; it shows until it runs out or
        /// timerCleared is set, and a time of 0 ends it.
        /// </summary>
        public void AddTimer(double seconds)
        {
            // Setting the count resets the partial second. A count of 0 or less marks the timer
            // cleared at once, so DrawHUD shows nothing and Update does not count.
            timerSeconds = seconds;
            timerFrames = 0;
            timerCleared = seconds <= 0;
        }

        public void RemoveToolTip()
        {
            toolTip = null;
        }

        public void EmptyNotificationQueue()
        {
            notificationQueue.Clear();
        }
        #endregion

        #region Dialogue and decisions
        /// <summary>
        /// Queues a line spoken during play; each line closes by itself after its frames.
        /// </summary>
        public void AddInGameDialogue(string text, string speaker, string face, int frames)
        {
            // The scroll is reset only when the list is empty, because only then does the new line
            // go straight to the front and start showing. A line queued behind others has its
            // scroll reset by Update when the line before it is removed.
            if (inGameDialogue.Count == 0)
                HelperMethods.ResetScrollDialogue();
            inGameDialogue.Add(new InGameDialogue() { text = text, speaker = speaker, face = face, frames = frames });
        }

        public bool IsInGameDialogueEmpty()
        {
            return inGameDialogue.Count == 0;
        }

        public void ClearDialogue()
        {
            inGameDialogue.Clear();
        }

        /// <summary>
        /// Asks a yes/no question: 0 while it is still open, 1 for yes, 2 for no.
        /// </summary>
        public int UpdateDecision(string text, string speaker = null, string face = null)
        {
            // Speaker and face are refreshed on every call, so they follow the latest caller even
            // while the same question stays open.
            decisionSpeaker = speaker;
            decisionFace = face;
            // A new question only opens this frame, so the press that led to it cannot answer it.
            if (decisionText != text)
            {
                decisionText = text;
                decisionYesSelected = true;
                HelperMethods.ResetScrollDialogue();
                return 0;
            }

            // With only two choices, any of the four directions flips the selection and plays the
            // tab sound.
            if (HelperMethods.Menu_LeftPressed() || HelperMethods.Menu_RightPressed() || HelperMethods.Menu_UpPressed() || HelperMethods.Menu_DownPressed())
            {
                decisionYesSelected = !decisionYesSelected;
                Sound.PlayGlobalSoundEvent("ui_general_tab");
            }
            // Clearing decisionText closes the question. The caller must stop calling with that
            // text, or the next call opens it again and returns 0.
            if (HelperMethods.Menu_EnterPressed())
            {
                int answer = decisionYesSelected ? 1 : 2;
                decisionText = null;
                MyGamePad.ResetStates();
                Sound.PlayGlobalSoundEvent("ui_general_text_advance");
                return answer;
            }
            // Backing out counts as "no" (2) and plays no confirm sound.
            if (HelperMethods.Menu_BackPressed())
            {
                decisionText = null;
                MyGamePad.ResetStates();
                return 2;
            }
            return 0;
        }

        public void DrawDecision(SpriteBatch s)
        {
            if (decisionText == null)
                return;
            HelperMethods.DrawDialogueBox(s);
            if (decisionSpeaker != null)
            {
                // The face is drawn only when a face name is given and both the speaker and that
                // face exist in Game1.npcFaces. Otherwise only the name is drawn.
                if (decisionFace != null && Game1.npcFaces.ContainsKey(decisionSpeaker) && Game1.npcFaces[decisionSpeaker].faces.ContainsKey(decisionFace))
                    HelperMethods.DrawDialogueFace(s, Game1.npcFaces[decisionSpeaker].faces[decisionFace]);
                HelperMethods.DrawDialogueName(s, decisionSpeaker);
            }
            HelperMethods.DrawWrapTextWithScroll(Game1.dialogueFont, decisionText, 860, s, HelperMethods.dialoguePosition, 3, Game1.dialogueFontBold, Game1.dialogueFontItalic);
            // Whichever option is selected is drawn in yellow and the other in white, at fixed
            // screen positions 900 and 1000 on y 230.
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "YES", 1, 900, 230, Color.Black, decisionYesSelected ? Color.Yellow : Color.White, 0.8f);
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "NO", 1, 1000, 230, Color.Black, decisionYesSelected ? Color.White : Color.Yellow, 0.8f);
        }

        public void DrawDialogue(SpriteBatch s)
        {
            if (inGameDialogue.Count == 0)
                return;
            // Only the head of the queue is drawn, and it is the same line whose frames Update
            // counts down.
            InGameDialogue line = inGameDialogue[0];
            HelperMethods.DrawDialogueBox(s);
            if (line.speaker != null)
            {
                if (line.face != null && Game1.npcFaces.ContainsKey(line.speaker) && Game1.npcFaces[line.speaker].faces.ContainsKey(line.face))
                    HelperMethods.DrawDialogueFace(s, Game1.npcFaces[line.speaker].faces[line.face]);
                HelperMethods.DrawDialogueName(s, line.speaker);
            }
            HelperMethods.DrawWrapTextWithScroll(Game1.dialogueFont, line.text, 860, s, HelperMethods.dialoguePosition, 1, Game1.dialogueFontBold, Game1.dialogueFontItalic);
        }
        #endregion

        public void Update()
        {
            // Each of the four loops runs backward, so RemoveAt(i) does not shift entries that
            // have not been visited yet.
            for (int i = poofs.Count - 1; i >= 0; i--)
            {
                if (HelperMethods.UpdateAnimation(ref poofs[i].frameDelay, 3, ref poofs[i].frame, 7))
                    poofs.RemoveAt(i);
            }
            for (int i = dustPoofs.Count - 1; i >= 0; i--)
            {
                dustPoofs[i].Update();
                if (dustPoofs[i].Finished)
                    dustPoofs.RemoveAt(i);
            }
            for (int i = skillEffects.Count - 1; i >= 0; i--)
            {
                skillEffects[i].Update();
                if (skillEffects[i].finished)
                    skillEffects.RemoveAt(i);
            }
            for (int i = expNums.Count - 1; i >= 0; i--)
            {
                // ExpNum has a timer of 90 and rises 0.5 pixels per tick. DrawWorld scales its
                // colours by timer / 30, and that factor drops below 1 only in the last 30 ticks.
                expNums[i].timer--;
                expNums[i].position.Y -= 0.5f;
                if (expNums[i].timer <= 0)
                    expNums.RemoveAt(i);
            }

            if (inGameDialogue.Count > 0)
            {
                // The head line counts down only while it is at the front. When it reaches 0 it is
                // removed and the scroll is reset, so the next line starts scrolling from its
                // beginning.
                inGameDialogue[0].frames--;
                if (inGameDialogue[0].frames <= 0)
                {
                    inGameDialogue.RemoveAt(0);
                    HelperMethods.ResetScrollDialogue();
                }
            }

            if (actionTextTimer > 0)
                actionTextTimer--;
            if (lockedDoorTimer > 0)
                lockedDoorTimer--;

            // Example: AddTimer(2.5) shows 3. After 60 ticks it holds 1.5 and shows 2, after 120
            // it holds 0.5 and shows 1, and after 180 it reaches -0.5 and is cleared.
            if (!timerCleared)
            {
                timerFrames++;
                if (timerFrames >= 60)
                {
                    timerFrames = 0;
                    timerSeconds--;
                    if (timerSeconds <= 0)
                        timerCleared = true;
                }
            }
        }

        #region Drawing
        public void DrawPoofs(SpriteBatch s)
        {
            // The source is column p.frame of the strip at y = p.row, 400x300, drawn into p.rec.
            // For example, frame 3 of row 300 reads (1200, 300).
            foreach (Poof p in poofs)
                s.Draw(deathSpriteSheet, p.rec, new Rectangle(400 * p.frame, p.row, 400, 300), Color.White);
            foreach (DustPoof d in dustPoofs)
                d.Draw(s);
        }

        public void DrawSkillEffects(SpriteBatch s)
        {
            foreach (SkillEffect e in skillEffects)
                e.Draw(s);
        }

        /// <summary>
        /// World-space prompts and numbers: the F buttons and the experience numbers.
        /// </summary>
        public void DrawWorld(SpriteBatch s)
        {
            foreach (Rectangle rec in fButtonRecs)
                DrawFButton(s, rec);
            foreach (Rectangle rec in foregroundFButtonRecs)
                DrawFButton(s, rec);
            // The colours are multiplied by timer / 30, so the fade happens over the number's last
            // 30 ticks.
            foreach (ExpNum e in expNums)
                Game1.OutlineFont(Game1.CalibriBold_Medium, s, e.text, 1, e.position.X, e.position.Y, Color.Black * (e.timer / 30f), Color.Gold * (e.timer / 30f), 1f);
        }

        void DrawFButton(SpriteBatch s, Rectangle rec)
        {
            // When a gamepad is connected, the console button is looked up by the name of the
            // interact button. Otherwise the interact key is drawn.
            if (Game1.gamePadConnected)
                HelperMethods.DrawConsoleButton(s, Game1.consoleButtons[Controls.interact.gamePadButton.ToString()], rec, Color.White, false);
            else
                HelperMethods.DrawKeyboardButton(s, Controls.interact.key, rec, Color.White);
        }

        public void DrawActionText(SpriteBatch s)
        {
            if (actionTextTimer <= 0 || actionText == null)
                return;
            // The alpha stays at 1 until 30 ticks remain, then falls to 0. For example, with 15
            // ticks left it is 0.5.
            float alpha = Math.Min(1f, actionTextTimer / 30f);
            // The measured size is scaled by the same 0.8 used to draw the text, so subtracting
            // half its width centres the text on x 640.
            Vector2 size = Game1.TWCondensedExtraBold_Medium.MeasureString(actionText) * 0.8f;
            Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, actionText, 1, 640 - size.X / 2, 120, Color.Black * alpha, Color.White * alpha, 0.8f);
        }

        public void DrawToolTip(SpriteBatch s)
        {
            if (toolTip == null)
                return;
            // The tool tip is centred on x 640 at y 600. It stays until RemoveToolTip sets it to
            // null.
            Game1.OutlineFont(Game1.CalibriBold_Medium, s, toolTip, 1, 640 - Game1.CalibriBold_Medium.MeasureString(toolTip).X / 2, 600, Color.Black, Color.White, 1f);
        }

        /// <summary>
        /// Screen-space pop-ups: the locked-door message and the countdown timer.
        /// </summary>
        public void DrawHUD(SpriteBatch s)
        {
            if (lockedDoorTimer > 0)
            {
                // The same fade as the action text, over the last 30 of the 120 ticks that
                // AddLockedDoorMessage sets.
                float alpha = Math.Min(1f, lockedDoorTimer / 30f);
                Vector2 size = Game1.TWCondensedExtraBold_Medium.MeasureString("LOCKED") * 0.8f;
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, "LOCKED", 1, 640 - size.X / 2, 300, Color.Black * alpha, Color.White * alpha, 0.8f);
            }
            // In the arena the challenge draws its own round timer.
            if (!timerCleared && Game1.g.CurrentChapter.state != Chapter.GameState.arena)
            {
                s.Draw(Game1.timerBox, new Vector2(640 - Game1.timerBox.Width / 2, 10), Color.White);
                // Rounding up keeps a partial second on the display. Minutes and zero-padded
                // seconds follow, so 65 shows as "1:05" and 90 as "1:30".
                int seconds = (int)Math.Ceiling(timerSeconds);
                string time = (seconds / 60) + ":" + (seconds % 60).ToString("00");
                Vector2 size = Game1.scoreboardFont.MeasureString(time);
                // The text is centred horizontally on x 640 and vertically inside the timer box,
                // which is drawn 10 pixels from the top.
                s.DrawString(Game1.scoreboardFont, time, new Vector2(640 - size.X / 2, 10 + Game1.timerBox.Height / 2 - size.Y / 2), Color.White);
            }
        }
        #endregion
    }
}
