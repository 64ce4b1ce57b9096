/*
 * Base of every talking character. Update checks whether the player is in range and presses
 * interact (then the NPC turns to the player and opens its dialogue) and, while talking, runs the
 * dialogue: Enter or A advances a line, holding it speeds up the scrolling text. An NPC holding a
 * quest speaks the quest's lines instead; reaching the end of them accepts the quest, and once the
 * quest is complete its completed lines pay the rewards. Draw shows the sprite on the NPC's own
 * map with a name label, the F-button prompt and the quest marker above the head.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class NPC
    {
        public enum MoveState { standing, moving }

        protected Game1 game;
        protected Player player;
        protected Texture2D spriteSheet;
        protected SpriteFont font;
        protected Rectangle rec;
        protected Vector2 position;
        protected string name;
        public string displayName;
        /// <summary>
        /// The map the NPC stands on; it is only drawn and updated there, so "" or "None" hides it.
        /// </summary>
        protected string mapName;
        protected bool staticNPC;
        protected string barkBankName;
        protected int barkDelay;

        protected List<string> dialogue;
        protected List<string> questDialogue;
        /// <summary>
        /// Once the normal dialogue has been read through, one of these lists replaces it at random.
        /// </summary>
        public List<List<string>> randomDialogue = new List<List<string>>();
        protected int dialogueState;
        protected bool talking;
        protected string currentDialogueFace = "Normal";
        protected bool updatingInteraction;
        protected bool updateFaster;

        protected Quest quest;
        protected bool acceptedQuest;

        public bool canTalk = true;
        protected bool canTurn = true;
        protected bool facingRight = true;
        protected bool drawFButton;
        protected Rectangle frec;

        protected float notificationPos;
        protected float notificationVelocity;
        protected int notificationState;
        protected int notificationTimer;

        protected Vector2 velocity;
        protected int moveFrame;
        protected int frameDelay = 5;
        public MoveState moveState;
        protected float alpha = 1f;

        public WwiseSoundObject soundObject;

        public NPC(Texture2D sprite, List<string> d, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat, string barkBank = "student_male")
        {
            spriteSheet = sprite;
            dialogue = d;
            rec = r;
            position = new Vector2(r.X, r.Y);
            player = play;
            font = f;
            game = g;
            mapName = mName;
            this.name = name;
            displayName = name;
            staticNPC = stat;
            barkBankName = barkBank;
        }

        public NPC(Texture2D sprite, List<string> d, Quest q, Rectangle r, Player play, SpriteFont f, Game1 g, string mName, string name, bool stat, string barkBank = "student_male")
            : this(sprite, d, r, play, f, g, mName, name, stat, barkBank)
        {
            if (q != null)
                AddQuest(q);
        }

        public NPC(Texture2D sprite, Game1 g, string name)
        {
            spriteSheet = sprite;
            game = g;
            this.name = name;
            displayName = name;
            font = g.Font;
            player = g.Player;
            dialogue = new List<string>();
        }

        #region Properties
        public bool Talking { get { return talking; } set { talking = value; } }
        public List<string> Dialogue { get { return dialogue; } set { dialogue = value; } }
        public List<string> QuestDialogue { get { return questDialogue; } set { questDialogue = value; } }
        public int DialogueState { get { return dialogueState; } set { dialogueState = value; } }
        public string CurrentDialogueFace { get { return currentDialogueFace; } set { currentDialogueFace = value; } }
        public string Name { get { return name; } set { name = value; } }
        public string MapName { get { return mapName; } set { mapName = value; } }
        public bool FacingRight { get { return facingRight; } set { facingRight = value; } }
        public Quest Quest { get { return quest; } set { quest = value; } }
        public bool AcceptedQuest { get { return acceptedQuest; } set { acceptedQuest = value; } }
        public float Alpha { get { return alpha; } set { alpha = value; } }
        public float VelocityY { get { return velocity.Y; } set { velocity.Y = value; } }
        public Vector2 Position { get { return position; } set { position = value; } }
        public float PositionX { get { return position.X; } set { position.X = value; } }
        public float PositionY { get { return position.Y; } set { position.Y = value; } }
        public Rectangle Rec { get { return rec; } set { rec = value; } }
        public int RecX { get { return rec.X; } set { rec.X = value; } }
        public int RecY { get { return rec.Y; } set { rec.Y = value; } }
        #endregion

        public void UpdateRecAndPosition()
        {
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
        }

        /// <summary>
        /// Empties the lines and ends any conversation, as a skipped scene's clean-up relies on.
        /// </summary>
        public void ClearDialogue()
        {
            talking = false;
            dialogue.Clear();
            randomDialogue.Clear();
            dialogueState = 0;
        }

        #region Quests
        public void AddQuest(Quest q)
        {
            quest = q;
            questDialogue = q.QuestDialogue;
            acceptedQuest = false;
            dialogueState = 0;
        }

        public void RemoveQuest(Quest q)
        {
            if (quest != q)
                return;
            quest = null;
            questDialogue = null;
            acceptedQuest = false;
            dialogueState = 0;
        }

        void AcceptQuest()
        {
            acceptedQuest = true;
            if (!game.CurrentQuests.Contains(quest))
                game.CurrentQuests.Add(quest);
            if (!quest.StoryQuest && !game.CurrentSideQuests.Contains(quest))
                game.CurrentSideQuests.Add(quest);
        }

        /// <summary>
        /// Accepts the quest without the offering conversation, as if it had just been read through.
        /// </summary>
        public void AcceptQuestRemotely(Quest q)
        {
            if (quest != q)
                AddQuest(q);
            AcceptQuest();
        }

        /// <summary>
        /// Pays out and closes the quest without its completed-quest conversation.
        /// </summary>
        public void CompleteQuestSilently(Quest q)
        {
            if (q == null)
                return;
            q.CompletedQuest = true;
            FinishQuest(q);
        }

        void FinishQuest(Quest q)
        {
            if (!q.GivenRewards)
            {
                q.RewardPlayer();
                q.GivenRewards = true;
            }
            game.CurrentQuests.Remove(q);
            game.CurrentSideQuests.Remove(q);
            if (!q.StoryQuest && !game.CurrentChapter.CompletedSideQuests.ContainsKey(q.QuestName))
                game.CurrentChapter.CompletedSideQuests.Add(q.QuestName, q);
            RemoveQuest(q);
        }

        /// <summary>
        /// Replaces the line the NPC repeats while its accepted quest is unfinished: the last quest
        /// line.
        /// </summary>
        public void ChangeQuestDialogueForAcceptedQuest(string line)
        {
            if (questDialogue == null)
                return;
            if (questDialogue.Count == 0)
                questDialogue.Add(line);
            else
                questDialogue[questDialogue.Count - 1] = line;
        }

        /// <summary>
        /// The lines of the current conversation: the quest's while holding one, else the dialogue.
        /// The last quest line is the reminder: offering the quest speaks the lines before it, and
        /// an accepted, unfinished quest only repeats it.
        /// </summary>
        List<string> CurrentLines()
        {
            if (quest != null && questDialogue != null)
            {
                if (acceptedQuest && questDialogue != quest.CompletedDialogue && dialogueState < questDialogue.Count - 1)
                    dialogueState = questDialogue.Count - 1;
                return questDialogue;
            }
            return dialogue;
        }

        /// <summary>
        /// How many of the current lines the conversation runs through before it ends.
        /// </summary>
        int LinesToSpeak(List<string> lines)
        {
            if (lines == questDialogue && quest != null && !acceptedQuest && questDialogue != quest.CompletedDialogue && lines.Count > 1)
                return lines.Count - 1;
            return lines.Count;
        }
        #endregion

        #region Update
        public virtual void Update()
        {
            if (barkDelay > 0)
                barkDelay--;

            bool onMap = game.CurrentChapter.CurrentMap.MapName == mapName;
            if (onMap)
            {
                if (soundObject == null)
                    soundObject = Sound.AssignSoundObject(this);
                if (soundObject != null)
                    soundObject.UpdateObjectPosition(rec.Center.X, rec.Center.Y);
            }
            else
            {
                // The emitter is only held while on the NPC's map, so the shared pool never runs dry.
                Sound.UnassignSoundObject(soundObject);
            }

            // Outside normal play (cutscenes, the arena) the scene or challenge runs the dialogue.
            // A talk over the walkie-talkie runs even while the NPC is on another map.
            if (game.CurrentChapter.state != Chapter.GameState.Game)
                drawFButton = false;
            else if (talking)
                UpdateInteraction();
            else if (onMap && !game.CurrentChapter.TalkingToNPC && !game.CurrentChapter.MakingDecision)
                CheckInteraction();
            else
                drawFButton = false;
        }

        /// <summary>
        /// Opens the conversation when the player stands close, on a platform, and presses interact.
        /// </summary>
        public virtual void CheckInteraction()
        {
            Point distance = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
            if (distance.X < 120 && distance.Y < 150)
            {
                if (HelperMethods.InteractPressed() && !Game1.spokeThisFrame && player.CurrentPlat != null && canTalk)
                {
                    // The completed lines replace the quest lines once, starting from their first.
                    if (quest != null && quest.CompletedQuest && questDialogue != quest.CompletedDialogue)
                    {
                        HelperMethods.ResetScrollDialogue();
                        dialogueState = 0;
                        questDialogue = quest.CompletedDialogue;
                    }
                    MyGamePad.ResetStates();
                    game.CurrentChapter.TalkingToNPC = true;
                    talking = true;
                    player.Sprinting = false;
                    Sound.PlayGlobalSoundEvent("ui_general_text_scroll_play");
                    if (canTurn)
                        FacePlayer();
                    if (game.CurrentChapter.state == Chapter.GameState.Game && Sound.nPCBarksOn && barkDelay <= 0)
                        PlayBark("_greet");
                    Game1.spokeThisFrame = true;
                }
                drawFButton = true;
            }
            else
            {
                drawFButton = false;
            }
        }

        public virtual void UpdateInteraction()
        {
            updatingInteraction = true;
            List<string> lines = CurrentLines();

            if (HelperMethods.stringNum > 0 && HelperMethods.scrollDialogueNum >= HelperMethods.stringNum)
                Sound.PlayGlobalSoundEvent("ui_general_text_scroll_stop");

            int lineCount = LinesToSpeak(lines);
            if (dialogueState >= lineCount || (HelperMethods.Menu_EnterPressed() && HelperMethods.scrollDialogueNum >= HelperMethods.stringNum && !updateFaster))
            {
                Sound.PlayGlobalSoundEvent("ui_general_text_advance");
                HelperMethods.ResetScrollDialogue();
                dialogueState++;
                if (dialogueState >= lineCount)
                    EndConversation();
                else
                    Sound.PlayGlobalSoundEvent("ui_general_text_scroll_play");
                return;
            }

            if (!updateFaster && HelperMethods.scrollDialogueNum < HelperMethods.stringNum)
            {
                if (game.current.IsKeyDown(Keys.Enter) || MyGamePad.currentState.Buttons.A == ButtonState.Pressed)
                {
                    Sound.SetRTPC("Text_Scroll_Speed ", 1f);
                    updateFaster = true;
                }
            }
            else if (updateFaster && game.current.IsKeyUp(Keys.Enter) && MyGamePad.currentState.Buttons.A != ButtonState.Pressed)
            {
                Sound.SetRTPC("Text_Scroll_Speed ", 0f);
                updateFaster = false;
            }
        }

        void EndConversation()
        {
            talking = false;
            updatingInteraction = false;
            dialogueState = 0;
            game.CurrentChapter.TalkingToNPC = false;
            MyGamePad.ResetStates();
            Sound.PlayGlobalSoundEvent("ui_general_text_scroll_stop");

            if (quest != null && questDialogue != null)
            {
                if (questDialogue == quest.CompletedDialogue)
                    FinishQuest(quest);
                else if (!acceptedQuest)
                    AcceptQuest();
            }
            else if (randomDialogue.Count > 0)
            {
                dialogue = new List<string>(randomDialogue[Game1.randomNumberGen.Next(randomDialogue.Count)]);
            }
        }

        public void FacePlayer()
        {
            facingRight = player.VitalRec.Center.X > rec.Center.X;
        }

        /// <summary>
        /// Stops everything playing on the NPC's emitter and hands the emitter back.
        /// </summary>
        public void StopSound()
        {
            Sound.PlaySoundEvent(soundObject, "Stop_All");
            Sound.UnassignSoundObject(soundObject);
        }

        protected void PlayBark(string barkType)
        {
            Sound.PlaySoundEvent(soundObject, barkBankName + barkType);
            barkDelay = 300;
        }

        /// <summary>
        /// Walks by velocity for one frame, cycling the walking frames firstFrame to lastFrame and
        /// stepping on the given surface.
        /// </summary>
        public void Move(Vector2 velocity, Platform.PlatformType platformType, int firstFrame, int lastFrame)
        {
            moveState = MoveState.moving;
            if (velocity.X != 0)
                facingRight = velocity.X > 0;
            position += velocity;
            UpdateRecAndPosition();

            if (moveFrame < firstFrame || moveFrame > lastFrame)
                moveFrame = firstFrame;
            frameDelay--;
            if (frameDelay <= 0)
            {
                frameDelay = 5;
                moveFrame++;
                if (moveFrame > lastFrame)
                    moveFrame = firstFrame;
                if (moveFrame == firstFrame || moveFrame == (firstFrame + lastFrame) / 2)
                    Sound.PlayNPCSteppingSound(platformType, soundObject);
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Walking frames come from the row below the standing frame; standing is frame 0 of the
        /// top row.
        /// </summary>
        public virtual Rectangle GetSourceRectangle(int frame)
        {
            if (moveState == MoveState.moving)
                return new Rectangle(516 * frame, 388, 516, 388);
            return new Rectangle(0, 0, 516, 388);
        }

        public virtual void DrawNPC(SpriteBatch s, bool useAlpha)
        {
            if (spriteSheet == Game1.whiteFilter && game.NPCSprites.ContainsKey(name))
                spriteSheet = game.NPCSprites[name];

            Color color = useAlpha ? Color.White * alpha : Color.White;
            if (facingRight)
                s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), color);
            else
                s.Draw(spriteSheet, rec, GetSourceRectangle(moveFrame), color, 0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0f);
        }

        public virtual void Draw(SpriteBatch s)
        {
            if (game.CurrentChapter.CurrentMap.MapName != mapName)
                return;

            if (game.CurrentChapter.state == Chapter.GameState.Cutscene)
            {
                DrawNPC(s, true);
                return;
            }

            DrawNPC(s, false);
            int headY = rec.Y + Game1.npcHeightFromRecTop[name];

            if (canTalk && !game.CurrentChapter.MakingDecision)
            {
                Point distance = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));
                if (distance.X < 250 && distance.Y < 250 && game.CurrentChapter.state == Chapter.GameState.Game && !game.CurrentChapter.TalkingToNPC && !drawFButton)
                {
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, displayName, 1, (int)(rec.X + (rec.Width / 2 - Game1.CalibriBold_Small.MeasureString(displayName).X / 2f) - 2), headY - 40 - 2, Color.Black, Color.White, 1f);
                }
            }

            frec = new Rectangle(rec.X + rec.Width / 2 - 21 + 2, headY - 65 - 30, 43, 65);
            if (drawFButton && canTalk && !game.CurrentChapter.MakingDecision)
            {
                if (!Chapter.effectsManager.fButtonRecs.Contains(frec))
                    Chapter.effectsManager.AddFButton(frec);
                return;
            }
            if (Chapter.effectsManager.fButtonRecs.Contains(frec))
                Chapter.effectsManager.fButtonRecs.Remove(frec);

            if (quest != null && !game.CurrentChapter.TalkingToNPC)
                DrawQuestMarker(s, headY);
        }

        /// <summary>
        /// A story or side badge, then a bouncing "!" for an offered quest, a bouncing check for a
        /// completed one, or a still, cycling "..." while it is under way. Cells are 123x111 on
        /// notificationTextures, drawn at 1.2 scale.
        /// </summary>
        void DrawQuestMarker(SpriteBatch s, int headY)
        {
            int width = 123, height = 111;
            bool accepted = game.CurrentQuests.Contains(quest);
            if (accepted && !quest.CompletedQuest)
            {
                notificationPos = 0;
                if (notificationState < 1 || notificationState > 3)
                    notificationState = 1;
                if (notificationTimer <= 0)
                {
                    notificationTimer = 30;
                    notificationState++;
                    if (notificationState > 3)
                        notificationState = 1;
                }
                else
                {
                    notificationTimer--;
                }
            }
            else
            {
                if (notificationPos >= 0)
                {
                    notificationState++;
                    notificationPos = 0;
                    if (notificationState >= 5)
                        notificationState = 1;
                    if (notificationState == 1)
                        notificationVelocity = -8;
                    else if (notificationState == 2)
                        notificationVelocity = -4;
                    else if (notificationState == 3)
                        notificationVelocity = -2;
                }
                notificationPos += notificationVelocity;
                notificationVelocity += 0.26666668f;
            }

            Rectangle markerRec = new Rectangle(rec.X + rec.Width / 2 - width / 2 - 12, headY - height - 30 + (int)notificationPos, (int)(width * 1.2f), (int)(height * 1.2f));
            s.Draw(Game1.notificationTextures, markerRec, new Rectangle(quest.StoryQuest ? 738 : 615, 0, width, height), Color.White);
            int sourceX;
            if (!accepted)
                sourceX = 0;
            else if (quest.CompletedQuest)
                sourceX = 123;
            else
                sourceX = 246 * notificationState;
            s.Draw(Game1.notificationTextures, markerRec, new Rectangle(sourceX, 0, width, height), Color.White);
        }

        public virtual void DrawDialogue(SpriteBatch s, bool topOfScreen = false)
        {
            if (!talking)
                return;
            List<string> lines = CurrentLines();
            if (dialogueState >= LinesToSpeak(lines))
                return;

            HelperMethods.DrawDialogueBox(s);
            if (currentDialogueFace != null && Game1.npcFaces.ContainsKey(name) && Game1.npcFaces[name].faces.ContainsKey(currentDialogueFace))
                HelperMethods.DrawDialogueFace(s, Game1.npcFaces[name].faces[currentDialogueFace]);
            HelperMethods.DrawDialogueName(s, displayName);

            int drawSpeed = 1;
            if (updateFaster && HelperMethods.scrollDialogueNum + 3 <= HelperMethods.stringNum)
                drawSpeed = 3;

            if (updatingInteraction && HelperMethods.scrollDialogueNum == HelperMethods.stringNum)
            {
                if (!Game1.gamePadConnected)
                    HelperMethods.DrawKeyboardButton(s, Keys.Enter, new Vector2(1134, 243), Color.White, .5f);
                else
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(1130, 229, 30, 30), Color.White, true);
            }
            HelperMethods.DrawWrapTextWithScroll(font, lines[dialogueState], 860, s, HelperMethods.dialoguePosition, drawSpeed, Game1.dialogueFontBold, Game1.dialogueFontItalic);
        }
        #endregion
    }
}
