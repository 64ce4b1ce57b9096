/*
 * Places a note stand that the player reads by standing close, in the normal state, and pressing
 * interact. Update loads this note's type, text and optional text pages into the shared
 * holding-something screen. It then switches the chapter into the darylHoldingSomething state and
 * marks the note as read. nearPlayer sets the reach for both reading and the F-button prompt, and
 * Draw adds that prompt to the shared foreground list or removes it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class NoteStand : InteractiveObject
    {
        Player player;
        int cooldown = 0;
        string noteText;
        public bool invisible = false;
        /// <summary>
        /// Which held object the reading screen shows. It is Paper unless the constructor passes
        /// another value.
        /// </summary>
        DarylHoldingSomethingMenu.HoldingThing noteType;
        public bool elisJournal = false;
        /// <summary>
        /// Optional text pages, supplied through SetTextToDraw after construction.
        /// </summary>
        List<Texture2D> textToDraw;
        public bool hasBeenRead;
        public bool showFButton = true;
        /// <summary>
        /// Passed unchanged to the reading screen along with the text or the text pages.
        /// </summary>
        int textAppearDelay = 60;
        float textAlphaIncreaseAmount = 0.025f;

        public NoteStand(int x, int y, Player p, bool foreground, string noteText, bool faceRight = true, bool invisible = false, DarylHoldingSomethingMenu.HoldingThing noteType = DarylHoldingSomethingMenu.HoldingThing.Paper,
            int textAppearDelay = 60, float textAlphaIncreaseAmount = 0.025f)
            : base(Game1.g, false)
        {
            rec = new Rectangle(x, y, 109, 192);
            player = p;
            this.noteText = noteText;
            this.invisible = invisible;
            this.noteType = noteType;
            this.textAppearDelay = textAppearDelay;
            this.textAlphaIncreaseAmount = textAlphaIncreaseAmount;
        }

        public void SetTextToDraw(List<Texture2D> textToDraw)
        {
            this.textToDraw = textToDraw;
        }

        public override void Update()
        {
            UpdateSoundObject();
            if (!isHidden && !finished)
            {
                // Reading needs cooldown at zero or below and the player in reach. Otherwise the
                // prompt flag is cleared.
                if (cooldown <= 0 && nearPlayer())
                {
                    showFButton = true;
                    if (HelperMethods.InteractPressed())
                    {
                        if ((int)player.playerState == (int)PlayerState.normalState)
                        {
                            // The screen is shared, so each setting is overwritten here before the
                            // chapter switches to it, including the exit action, which is set to
                            // null.
                            Game1.darylHoldingSomethingScreen.currentPlayer = player;
                            Game1.darylHoldingSomethingScreen.SetNoteType(noteType);
                            Game1.darylHoldingSomethingScreen.LoadContent();

                            Game1.darylHoldingSomethingScreen.SetMenuExitAction(null);

                            // Plain text and text pages are sent independently, so both go out
                            // when both exist. A null or empty string is skipped.
                            if (noteText != null && noteText != "")
                                Game1.darylHoldingSomethingScreen.SetMenuText(noteText, textAppearDelay, textAlphaIncreaseAmount, elisJournal);
                            if (textToDraw != null && textToDraw.Count > 0)
                                Game1.darylHoldingSomethingScreen.SetTextToDraw(textToDraw, textAppearDelay, textAlphaIncreaseAmount);

                            game.CurrentChapter.state = Chapter.GameState.darylHoldingSomething;
                            hasBeenRead = true;
                        }
                    }
                }

                else
                {
                    showFButton = false;
                }
            }
        }

        public bool nearPlayer()
        {
            Point point = new Point(Math.Abs(player.VitalRec.Center.X - rec.Center.X), Math.Abs(player.VitalRec.Center.Y - rec.Center.Y));

            // In reach means less than 75 px horizontally and less than 100 px vertically between
            // centers, and never once the stand is finished.
            if (point.X < 75 && point.Y < 100 && !finished)
                return true;

            return false;
        }

        public override void Draw(SpriteBatch s)
        {
            if (!isHidden)
            {
                // invisible hides only the stand sprite. The F-button prompt above the stand still
                // appears.
                if (!invisible)
                    s.Draw(Game1.interactiveObjects["Note Stand"], rec, Color.White);

                Rectangle fBtnRec = new Rectangle(rec.X + rec.Width / 2 - 21, rec.Y - 65, 43, 65);
                if (nearPlayer() && showFButton)
                {
                    if (!Chapter.effectsManager.foregroundFButtonRecs.Contains(fBtnRec))
                        Chapter.effectsManager.AddForeroundFButton(fBtnRec);
                }
                else if (Chapter.effectsManager.foregroundFButtonRecs.Contains(fBtnRec))
                {
                    Chapter.effectsManager.foregroundFButtonRecs.Remove(fBtnRec);
                }
            }
        }
    }
}
