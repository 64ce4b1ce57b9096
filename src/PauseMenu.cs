/*
 * Runs the in-game pause overlay as a three-state machine: a list of quit and options choices, a
 * yes/no confirmation, and an options screen that runs its own update and draw. LoadContent must
 * run on each entry, since it resets the state and adds an arena exit to the list when the chapter
 * was paused from an arena. UnloadContent must run on each exit, since it takes that entry back
 * out. Each frame, Update reads menu input and either returns to the chapter's previous state,
 * changes sub-state, or starts a fade to black. Draw renders the dimmed scene and the controls for
 * the current state, then the fade on top.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;


namespace CynoNix
{
    public class PauseMenu
    {
        Texture2D sceneTex;
        List<Button> buttons;
        Game1 game;
        Button mainMenu;
        Button endArenaButton;
        Button mainMenuButton;
        Button desktopButton;
        Button optionsButton;
        Button backspaceRec;
        Button confirm;
        Button cancel;
        /// <summary>
        /// Covers the full 1280x720 screen; it is used both for the 90% dim and for the
        /// fade-to-black layer.
        /// </summary>
        Rectangle backgroundRec = new Rectangle(0, 0, 1280, 720);
        bool playingVideo;
        Player player;
        /// <summary>
        /// Once set, Update does nothing but advance the fade, so all menu input is ignored until
        /// the game resets.
        /// </summary>
        bool exitingToMenu;
        float alpha;

        /// <summary>
        /// Index into availableOptions of the highlighted row; Update wraps it at both ends.
        /// </summary>
        int selectionState;

        /// <summary>
        /// 0 highlights "Yes" and 1 highlights "No" on the confirmation screen.
        /// </summary>
        int yesNoState;
        public Options currentOption;

        /// <summary>
        /// Because this is a struct, List.Contains and Remove match entries by their text and
        /// option values, not by reference.
        /// </summary>
        struct PauseOption
        {
            public string text;
            public Options option;
            public PauseOption(string text, Options option)
            {
                this.text = text;
                this.option = option;
            }
        }
        /// <summary>
        /// The list persists across pauses, so the arena entry inserted by LoadContent stays until
        /// UnloadContent removes it.
        /// </summary>
        List<PauseOption> availableOptions;
        PauseOption arenaOption;

        public State state;
        public ConfirmState confirmState;
        public enum State 
        {
            pause,
            confirmQuit,
            options
        }

        public enum Options
        {
            quitDesktop,
            quitMenu,
            options,
            endArena
        }

        public enum ConfirmState
        { 
            areYouSureDesktop,
            areYouSureMenu,
            areYouSureTraining,
            areYouSureQuest
        }

        public PauseMenu(Game1 g)
        {
            buttons = new List<Button>();
            game = g;
            player = Game1.g.Player;
            backspaceRec = new Button(new Rectangle(1166, 7, 110, 18));
            mainMenuButton = new Button(new Rectangle(459, 475, 362, 53));
            desktopButton = new Button(new Rectangle(459, 541, 362, 53));
            optionsButton = new Button(new Rectangle(459, 607, 362, 53));
            endArenaButton = new Button(new Rectangle(459, 409, 362, 53));
            confirm = new Button(new Rectangle(459, 532, 362, 53));
            cancel = new Button(new Rectangle(459, 598, 362, 53));
            arenaOption = new PauseOption("EXIT D&D ARENA", Options.endArena);
            availableOptions = new List<PauseOption>() { new PauseOption("QUIT TO MAIN MENU", Options.quitMenu), 
                                                         new PauseOption("QUIT TO DESKTOP", Options.quitDesktop), 
                                                         new PauseOption("OPTIONS", Options.options)};
        }

        /// <summary>
        /// Called on every pause. Without an UnloadContent call between two calls, the arena entry
        /// would be inserted twice.
        /// </summary>
        public void LoadContent()
        {
            BaseMenu.CreateContentManagerIfNull();
            state = State.pause;
            selectionState = 0;
            alpha = 0f;
            exitingToMenu = false;
            if (game.CurrentChapter.previousState == Chapter.GameState.arena)
            {
                // Inserted at index 0, so the arena exit is the top row and the default selection.
                availableOptions.Insert(0, arenaOption);
            }
            currentOption = availableOptions[0].option;
        }

        public void Update()
        {
            if (!playingVideo)
            {
                // The fade adds 0.02 per update, so it takes about 50 updates to go from 0 to 1
                // before the game resets to the main menu.
                if (exitingToMenu)
                {
                    if (alpha < 1f)
                    {
                        alpha += 0.02f;
                    }
                    else
                    {
                        game.ResetGameAndGoToMain();
                    }
                    return;
                }

                switch (state)
                {
                    case State.pause:
                        // Back or Start resumes play, except while the chapter is in its
                        // afterIntro state. Resuming restores the state saved before pausing and
                        // unloads the menu.
                        if (HelperMethods.Menu_BackPressed() || MyGamePad.StartPressed())
                        {
                            if (game.chapterState != Chapter.ChapterGameState.afterIntro)
                            {
                                MyGamePad.ResetStates();
                                Sound.ResumeAllSoundEffects();
                                game.CurrentChapter.state = game.CurrentChapter.previousState;
                                UnloadContent();
                            }
                        }

                        if (HelperMethods.Menu_DownPressed(20))
                        {
                            selectionState++;
                        }
                        if (HelperMethods.Menu_UpPressed(20))
                        {
                            selectionState--;
                        }
                        // Wraps the cursor. With four entries, pressing up at 0 gives -1, which
                        // becomes 3, and pressing down at 3 gives 4, which becomes 0.
                        if (selectionState < 0)
                        {
                            selectionState = availableOptions.Count - 1;
                        }
                        if (selectionState > availableOptions.Count - 1)
                        {
                            selectionState = 0;
                        }
                        // Only Options does something at once. The quit and arena choices just set
                        // confirmState and open the confirmation, and the action runs after the
                        // player chooses Yes.
                        if (HelperMethods.Menu_EnterPressed())
                        {
                            currentOption = availableOptions[selectionState].option;
                            switch (currentOption)
                            {
                                case Options.quitMenu:
                                    ClickExitToMenu();
                                    break;
                                case Options.quitDesktop:
                                    ClickExitToDesktop();
                                    break;
                                case Options.options:
                                    ClickOptions();
                                    break;
                                case Options.endArena:
                                    ClickEndArena();
                                    break;
                            }
                        }
                        break;
                    case State.confirmQuit:
                        // The cursor moves only downward from Yes and only upward from No, so it
                        // stays within the two rows without wrapping.
                        if (yesNoState == 0)
                        {
                            if (HelperMethods.Menu_DownPressed(20))
                            {
                                yesNoState++;
                            }
                        }
                        if (yesNoState == 1)
                        {
                            if (HelperMethods.Menu_UpPressed(20))
                            {
                                yesNoState--;
                            }
                        }
                        // Back or Start cancels the confirmation and returns to the option list.
                        if (HelperMethods.Menu_BackPressed() || MyGamePad.StartPressed())
                        {
                            state = State.pause;
                        }
                        if (HelperMethods.Menu_EnterPressed())
                        {
                            if (yesNoState == 1)
                            {
                                state = State.pause;
                            }
                            else
                            {
                                ConfirmQuit();
                            }
                        }
                        break;
                    case State.options:
                        // The options menu calls ExitOptionsMenu when it is done, which returns
                        // control to the pause list.
                        game.optionsMenu.Update(ExitOptionsMenu);
                        break;
                }
            }
        }

        public void ExitOptionsMenu()
        {
            state = State.pause;
        }

        /// <summary>
        /// Routes the confirmed action from the confirmState set by the Click method. The training
        /// and quest cases both leave the arena.
        /// </summary>
        public void ConfirmQuit()
        {
            switch (confirmState)
            {
                case ConfirmState.areYouSureDesktop:
                    ExitToDesktop();
                    break;
                case ConfirmState.areYouSureMenu:
                    ExitToMenu();
                    break;
                case ConfirmState.areYouSureTraining:
                case ConfirmState.areYouSureQuest:
                    ExitArena();
                    break;
            }
        }

        public void ExitToMenu()
        {
            // Only starts the fade. Update calls ResetGameAndGoToMain once alpha reaches 1.
            exitingToMenu = true;
        }

        public void ExitToDesktop()
        {
            game.ExitGame();
        }

        /// <summary>
        /// Resumes play the same way the Back button does, then ends the challenge after the menu
        /// has been unloaded.
        /// </summary>
        public void ExitArena()
        {
            MyGamePad.ResetStates();
            Sound.ResumeAllSoundEffects();
            game.CurrentChapter.state = game.CurrentChapter.previousState;
            UnloadContent();
            game.dwarvesDruidsChallengeManager.ExitChallenge();
        }

        public void ClickExitToMenu()
        {
            // yesNoState starts at 0, so "Yes" is highlighted when the confirmation opens.
            confirmState = ConfirmState.areYouSureMenu;
            state = State.confirmQuit;
            yesNoState = 0;
        }

        public void ClickExitToDesktop()
        {
            confirmState = ConfirmState.areYouSureDesktop;
            state = State.confirmQuit;
            yesNoState = 0;
        }

        public void ClickOptions()
        {
            // Initializes the options menu before the switch, so its first Update and Draw run
            // with values already set.
            game.optionsMenu.SetStartingValues();
            state = State.options;
        }

        public void ClickEndArena()
        {
            // The arena exit is always confirmed as areYouSureQuest; ConfirmQuit handles it the
            // same way as areYouSureTraining.
            confirmState = ConfirmState.areYouSureQuest;
            state = State.confirmQuit;
            yesNoState = 0;
        }

        public void UnloadContent()
        {
            // Removes the arena entry so the next LoadContent starts from the three base options.
            if (availableOptions.Contains(arenaOption))
            {
                availableOptions.Remove(arenaOption);
            }
            BaseMenu.UnloadBaseContent();
        }

        /// <summary>
        /// Draws a hollow white frame, 3 pixels thick, with a half-transparent orange fill. In
        /// pause state it uses the given position with a 375x57 size.
        /// </summary>
        public void DrawSelectionBox(SpriteBatch s, int boxX, int boxY)
        {
            int x = boxX;
            int y = boxY;
            int x2 = 375;
            int y2 = 57;

            switch (state)
            {
                // The confirmation overrides the passed position with a narrower 245-wide box. For
                // yesNoState 1, y = 483 + 68 = 551, just above the "No" text at 553, as 483 is
                // just above "Yes" at 485.
                case State.confirmQuit:
                    x = 521;
                    y = 483 + yesNoState * 68;
                    x2 = 245;
                    y2 = 57;
                    break;
            }

            s.Draw(Game1.whiteFilter, new Rectangle(x, y, x2, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(x, y + y2 - 3, x2, 3), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(x, y, 3, y2), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(x + x2 - 3, y, 3, y2), Color.White);
            s.Draw(Game1.whiteFilter, new Rectangle(x + 3, y + 3, x2 - 6, y2 - 6), new Color(251, 113, 39) * 0.5f);

        }

        public virtual void Draw(SpriteBatch s)
        {

            s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * 0.9f);
            // Centred on x 640 at a scale of 0.9, so the measured width is halved and scaled by
            // 0.9 to match what is drawn.
            s.DrawString(Game1.TWCondensedExtraBold_ExtraLarge, "YOU PAUSED DARYL", new Vector2(640 - Game1.TWCondensedExtraBold_ExtraLarge.MeasureString("YOU PAUSED DARYL").X / 2 * 0.9f, 240), Color.White, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0f);


            switch (state)
            {
                case State.pause:
                    // Rows are 68 pixels apart, and the box sits 6 pixels above each row's text.
                    // For row 2 the box is at 540 and the text at 546.
                    DrawSelectionBox(s, 453, 404 + selectionState * 68);
                    for (int i = 0; i < availableOptions.Count; i++)
                    {
                        // Each label is centred on x 640 using its measured width scaled by 0.7,
                        // the same scale it is drawn at.
                        s.DrawString(Game1.TWCondensedExtraBold_Large, availableOptions[i].text, new Vector2(640 - Game1.TWCondensedExtraBold_Large.MeasureString(availableOptions[i].text).X / 2 * 0.7f, 410 + i * 68), Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 0f);
                    }
                    break;
                case State.confirmQuit:
                    DrawSelectionBox(s, 453, 404 + yesNoState * 68);
                    Vector2 quitTextMeasure = Game1.CalibriBold_Medium.MeasureString("Are you sure you want to quit?");
                    // Centred on x 643 at a scale of 0.8, and placed one scaled line height below
                    // y 380.
                    s.DrawString(Game1.CalibriBold_Medium, "Are you sure you want to quit?", new Vector2(643 - quitTextMeasure.X * 0.8f / 2, 380 + quitTextMeasure.Y * 0.8f), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    s.DrawString(Game1.TWCondensedExtraBold_Large, "Yes", new Vector2(611, 485), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    s.DrawString(Game1.TWCondensedExtraBold_Large, "No", new Vector2(614, 553), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    break;
                case State.options:
                    game.optionsMenu.Draw(s);
                    break;
            }
            // Drawn last so that the fade covers the title and every menu state as alpha rises
            // toward 1.
            if (exitingToMenu)
            {
                s.Draw(Game1.whiteFilter, backgroundRec, Color.Black * alpha);
            }
        }
    }
}
