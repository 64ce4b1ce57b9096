/*
 * Runs a three-screen menu: a main screen with two buttons, and quest and training screens that
 * list the unlocked challenges held by game.dwarvesDruidsChallengeManager. LoadContent must run
 * before the first Update or Draw, because it loads every texture and resets the screen, selection
 * and fade fields. Each frame, Update reads keyboard, pad, mouse and scroll input and moves a
 * four-row window over the unlocked list. On Enter it charges the selected challenge's fee, and
 * from then on it ignores input while a black overlay fades in. When the fade ends, Update passes
 * the challenge and mode to the manager, starts it, unloads content and forces a move to the gym
 * lobby map;
 * Draw renders whichever screen state names from the same fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// Every screen position is a hard-coded pixel rectangle wrapped in a Button. The same Button
    /// is used for click and hover tests in Update and Draw and as the draw anchor for its texture
    /// or icon, so moving an element means changing one rectangle.
    /// </summary>
    public class DwarvesDruidsMenu : BaseMenu
    {
        //Textures
        Texture2D backgroundFirst;
        Texture2D backActive;
        Texture2D bottomArrowActive;
        Texture2D topArrowActive;
        /// <summary>
        /// completedBox and completedBoxActive replace the normal row box on both list screens once
        /// a challenge's completed flag is set; the Active version marks the highlighted row.
        /// </summary>
        Texture2D completedBox;
        Texture2D completedBoxActive;
        Texture2D questButtonActive;
        Texture2D trainingButtonActive;

        Texture2D backgroundTraining;
        Texture2D beginTrainingActive;
        Texture2D trainingBox;
        Texture2D trainingBoxActive;

        Texture2D questBeginActive;
        Texture2D questBackground;
        Texture2D questBox;
        Texture2D questBoxActive;

        Texture2D xReward;

        /// <summary>
        /// Overlays drawn on top of a row box when the player's money is below that row's fee; the
        /// Select variant is used for the highlighted row.
        /// </summary>
        Texture2D notEnoughMoneyBox;
        Texture2D notEnoughMoneySelectBox;

        /// <summary>
        /// Scratch field that Draw sets once per row just before drawing that row; nothing reads it
        /// between rows or frames.
        /// </summary>
        Texture2D boxToDraw;


        //Buttons
        Button trainingButton;
        Button questButton;
        Button exitButton;

        Button trainingUpArrow;
        Button trainingDownArrow;
        Button backButton;
        Button beginTraining;

        Button questUpArrow;
        Button questDownArrow;
        Button beginQuest;

        /// <summary>
        /// Highlighted button on the main screen: 0 is the quest button and 1 the training button.
        /// Update wraps it to stay within 0..1, and Draw uses it to pick which active texture to
        /// draw.
        /// </summary>
        int selectionState;

        /// <summary>
        /// Slot rectangles for the training detail panel: six equipment slots, six first-time
        /// reward slots, six possible reward slots and two rows of four skill slots. A challenge
        /// whose list is longer than its row would index past the end of these lists and throw.
        /// </summary>
        List<Button> requiredEquipment;
        List<Button> firstTimeRewards;
        List<Button> possibleRewards;
        List<Button> skillSetOne;
        List<Button> skillSetTwo;
        /// <summary>
        /// Four row rectangles per list screen. Their count fixes the visible window at four
        /// entries, which the literal 3 and 4 in Update and the i &lt; 4 click loops mirror.
        /// </summary>
        List<Button> trainingBoxes;
        List<Button> questBoxes;

        /// <summary>
        /// Ten quest reward slots in two rows of five, at y 445 and y 535.
        /// </summary>
        List<Button> questRewards;

        //local list for where we are
        List<DwarvesDruidsChallenge> currentChallengeList;
        /// <summary>
        /// Row of the highlighted entry inside the window, from 0 to 3.
        /// </summary>
        int currentChallengeListIndex;
        /// <summary>
        /// Index of the highlighted entry in the manager's full unlocked list. Example: with the
        /// window showing entries 2 to 5, row 1 means selectedChallengeIndex 3.
        /// </summary>
        int selectedChallengeIndex;

        /// <summary>
        /// Challenge whose details Draw shows and whose fee Enter charges. It is null when the
        /// screen's unlocked list is empty, and that blocks both the payment and the detail panel.
        /// </summary>
        DwarvesDruidsChallenge selectedChallenge;

        //States
        public enum State
        {
            main,
            quest,
            training
        }

        /// <summary>
        /// Public, so other code can tell which screen is showing. The fade branch in Update also
        /// reads it to tell the manager whether to start a quest or training.
        /// </summary>
        public State state;
        int leftMidRight = 1;


        //Fading
        public bool fadingOut;
        /// <summary>
        /// Overlay opacity. It starts at 0 and rises by 0.01 per Update, so it takes about a
        /// hundred updates to reach 1.
        /// </summary>
        float alpha;
        /// <summary>
        /// Counts updates after alpha reaches 1; at 60 the menu hands off to the manager and
        /// leaves.
        /// </summary>
        int postFadeTimer;

        /// <summary>
        /// Builds every button rectangle once. Textures come later from LoadContent, so the menu
        /// object can exist before any content is loaded.
        /// </summary>
        public DwarvesDruidsMenu() : base(Game1.whiteFilter, Game1.g)
        {
            // Main screen buttons: exit at the top right, with quest and training stacked 73
            // pixels apart.
            exitButton = new Button(new Rectangle(1166, 7, 110, 18));
            questButton = new Button(new Rectangle(524, 435, 207, 44));
            trainingButton = new Button(new Rectangle(524, 508, 207, 44));

            requiredEquipment = new List<Button>();
            firstTimeRewards = new List<Button>();
            possibleRewards = new List<Button>();
            skillSetOne = new List<Button>();
            skillSetTwo = new List<Button>();

            // Skill slots step 72 pixels apart, so each 70-pixel icon has a 2-pixel gap. The
            // second row repeats the same x positions 80 pixels lower.
            skillSetOne.Add(new Button(new Rectangle(922, 214, 70, 70)));
            skillSetOne.Add(new Button(new Rectangle(994, 214, 70, 70)));
            skillSetOne.Add(new Button(new Rectangle(1066, 214, 70, 70)));
            skillSetOne.Add(new Button(new Rectangle(1138, 214, 70, 70)));

            skillSetTwo.Add(new Button(new Rectangle(922, 294, 70, 70)));
            skillSetTwo.Add(new Button(new Rectangle(994, 294, 70, 70)));
            skillSetTwo.Add(new Button(new Rectangle(1066, 294, 70, 70)));
            skillSetTwo.Add(new Button(new Rectangle(1138, 294, 70, 70)));

            // Equipment and reward slots step 80 pixels, leaving a 10-pixel gap between icons.
            // Draw fixes the equipment slot order: weapon one, weapon two, hat, outfit, accessory
            // one, accessory two.
            requiredEquipment.Add(new Button(new Rectangle(730, 375, 70, 70)));
            requiredEquipment.Add(new Button(new Rectangle(810, 375, 70, 70)));
            requiredEquipment.Add(new Button(new Rectangle(890, 375, 70, 70)));
            requiredEquipment.Add(new Button(new Rectangle(970, 375, 70, 70)));
            requiredEquipment.Add(new Button(new Rectangle(1050, 375, 70, 70)));
            requiredEquipment.Add(new Button(new Rectangle(1130, 375, 70, 70)));

            firstTimeRewards.Add(new Button(new Rectangle(730, 458, 70, 70)));
            firstTimeRewards.Add(new Button(new Rectangle(810, 458, 70, 70)));
            firstTimeRewards.Add(new Button(new Rectangle(890, 458, 70, 70)));
            firstTimeRewards.Add(new Button(new Rectangle(970, 458, 70, 70)));
            firstTimeRewards.Add(new Button(new Rectangle(1050, 458, 70, 70)));
            firstTimeRewards.Add(new Button(new Rectangle(1130, 458, 70, 70)));

            possibleRewards.Add(new Button(new Rectangle(730, 542, 70, 70)));
            possibleRewards.Add(new Button(new Rectangle(810, 542, 70, 70)));
            possibleRewards.Add(new Button(new Rectangle(890, 542, 70, 70)));
            possibleRewards.Add(new Button(new Rectangle(970, 542, 70, 70)));
            possibleRewards.Add(new Button(new Rectangle(1050, 542, 70, 70)));
            possibleRewards.Add(new Button(new Rectangle(1130, 542, 70, 70)));

            // Training screen list controls: the arrows sit above and below four 428 by 73 boxes
            // at x 99.
            trainingUpArrow = new Button(new Rectangle(234, 137, 171, 34));
            trainingDownArrow = new Button(new Rectangle(234, 594, 171, 34));

            trainingBoxes = new List<Button>();
            trainingBoxes.Add(new Button(new Rectangle(99, 174, 428, 73)));
            trainingBoxes.Add(new Button(new Rectangle(99, 268, 428, 73)));
            trainingBoxes.Add(new Button(new Rectangle(99, 365, 428, 73)));
            trainingBoxes.Add(new Button(new Rectangle(99, 459, 428, 73)));

            beginTraining = new Button(new Rectangle(760, 629, 307, 46));

            questRewards = new List<Button>();
            // Quest reward slots step 73 pixels within a row, and the second row repeats the same
            // x positions 90 pixels lower.
            questRewards.Add(new Button(new Rectangle(725, 445, 70, 70)));
            questRewards.Add(new Button(new Rectangle(798, 445, 70, 70)));
            questRewards.Add(new Button(new Rectangle(871, 445, 70, 70)));
            questRewards.Add(new Button(new Rectangle(944, 445, 70, 70)));
            questRewards.Add(new Button(new Rectangle(1017, 445, 70, 70)));
            questRewards.Add(new Button(new Rectangle(725, 535, 70, 70)));
            questRewards.Add(new Button(new Rectangle(798, 535, 70, 70)));
            questRewards.Add(new Button(new Rectangle(871, 535, 70, 70)));
            questRewards.Add(new Button(new Rectangle(944, 535, 70, 70)));
            questRewards.Add(new Button(new Rectangle(1017, 535, 70, 70)));

            // The quest arrows and boxes sit 48 pixels right of the training ones, at box x 147
            // against 99.
            questUpArrow = new Button(new Rectangle(282, 138, 171, 34));
            questDownArrow = new Button(new Rectangle(282, 594, 171, 34));

            questBoxes = new List<Button>();
            questBoxes.Add(new Button(new Rectangle(147, 175, 428, 73)));
            questBoxes.Add(new Button(new Rectangle(147, 267, 428, 73)));
            questBoxes.Add(new Button(new Rectangle(147, 364, 428, 73)));
            questBoxes.Add(new Button(new Rectangle(147, 458, 428, 73)));

            beginQuest = new Button(new Rectangle(807, 630, 210, 45));

            backButton = new Button(new Rectangle(43, 603, 94, 94));

            // Created empty here and filled when a list screen opens. Draw loops over its Count on
            // both list screens, so it is created up front rather than left null.
            currentChallengeList = new List<DwarvesDruidsChallenge>();
            
        }

        /// <summary>
        /// Runs each time the menu opens. It loads the textures and resets the screen, selection
        /// and fade fields, so a menu reused after an earlier fade starts fresh on the main screen.
        /// </summary>
        public void LoadContent()
        { 
            // Must come first, because every content.Load below goes through the manager this
            // ensures exists.
            CreateContentManagerIfNull();

            // Pauses the current music and sets the map's background music field for the menu; the
            // back path in Update sets it again when the menu closes.
            Sound.PauseCurrentMusic();
            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.bloodonthecourt;

            backgroundFirst = content.Load<Texture2D>("Menus\\DD\\backgroundFirst");

            backgroundTraining = content.Load<Texture2D>("Menus\\DD\\Training\\backgroundTraining");
            beginTrainingActive = content.Load<Texture2D>("Menus\\DD\\Training\\beginTrainingActive");
            trainingBox = content.Load<Texture2D>("Menus\\DD\\Training\\trainingBox");
            trainingBoxActive = content.Load<Texture2D>("Menus\\DD\\Training\\trainingBoxActive");

            backActive = content.Load<Texture2D>("Menus\\DD\\backActive");
            bottomArrowActive = content.Load<Texture2D>("Menus\\DD\\bottomArrowActive");
            topArrowActive = content.Load<Texture2D>("Menus\\DD\\topArrowActive");
            completedBox = content.Load<Texture2D>("Menus\\DD\\completedBox"); completedBoxActive = content.Load<Texture2D>("Menus\\DD\\completedBoxActive");
            questButtonActive = content.Load<Texture2D>("Menus\\DD\\questsButtonActive");

            questBackground = content.Load<Texture2D>("Menus\\DD\\Quest\\questBackground");
            questBeginActive = content.Load<Texture2D>("Menus\\DD\\Quest\\beginQuestActive");
            questBox = content.Load<Texture2D>("Menus\\DD\\Quest\\questBox");
            questBoxActive = content.Load<Texture2D>("Menus\\DD\\Quest\\questBoxActive");

            trainingButtonActive = content.Load<Texture2D>("Menus\\DD\\trainingButtonActive");

            notEnoughMoneyBox = content.Load<Texture2D>("Menus\\DD\\notEnoughMoneyBox");
            notEnoughMoneySelectBox = content.Load<Texture2D>("Menus\\DD\\notEnoughMoneySelectBox");

            xReward = content.Load<Texture2D>("Menus\\DD\\X");

            // These resets matter because the fade branch in Update leaves fadingOut, alpha and
            // postFadeTimer at their end values.
            selectionState = 0;
            state = State.main;

            fadingOut = false;
            postFadeTimer = 0;
            alpha = 0f;
            leftMidRight = 1;

            // The sound bank is loaded before its open sound is played. The main-screen back path
            // in Update unloads it again.
            Sound.LoadSoundBank("d_and_d");
            Sound.PlayGlobalSoundEvent("ui_d_and_d_open");
        }

        /// <summary>
        /// Main-screen moves use the tab hover sound; both list screens use the arrow click sound.
        /// </summary>
        public void PlayChangeSelectionSound()
        { 
            if(state == State.main)
            {
                Sound.PlayGlobalSoundEvent("ui_main_tab_hover");
            }
            else
            {
                Sound.PlayGlobalSoundEvent("ui_d_and_d_arrow_click");
            }
        }

        public void PlayBackSound()
        { 
            Sound.PlayGlobalSoundEvent("ui_d_and_d_back");
        }

        /// <summary>
        /// Chooses by state at the moment of the call. On the main screen callers play it before
        /// switching state, so opening a list plays the menu click, while paying a fee on a list
        /// screen plays the accept sound.
        /// </summary>
        public void PlayEnterSound()
        {
            if(state == State.main)
            {
                Sound.PlayGlobalSoundEvent("ui_d_and_d_menu_click");
            }
            else
            {
                Sound.PlayGlobalSoundEvent("ui_d_and_d_quest_accept");
            }
        }

        /// <summary>
        /// Input handling runs only while not fading; once a fee is paid, the else branch drives
        /// the fade and the hand-off instead. The back check runs before the switch, so backing out
        /// of a list sets state to main, and the main case then handles input in that same update.
        /// </summary>
        public override void Update()
        {
            leftMidRight = 1;
            if (!fadingOut)
            {
                //back to main menu
                if (HelperMethods.Menu_BackPressed())
                {
                    PlayBackSound();
                    if (state == State.main)
                    {
                        // Closing resets pad states, resumes sound effects, puts the chapter back
                        // into gameplay, and unloads the sound bank and textures. It then picks
                        // the map's music: none in chapter five, otherwise noirhalls.
                        MyGamePad.ResetStates();
                        Sound.ResumeAllSoundEffects();
                        game.CurrentChapter.state = Chapter.GameState.Game;
                        Sound.UnloadSoundBank("d_and_d");

                        UnloadContent();
                        Sound.PauseCurrentMusic();
                        if (game.chapterState == Game1.ChapterState.chapterFive)
                        {
                            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.none;
                        }
                        else
                        {
                            game.CurrentChapter.CurrentMap.currentBackgroundMusic = Sound.MusicNames.noirhalls;
                        }
                    }
                    else
                        state = State.main;
                }

                switch (state)
                {
                    case State.main:
                        // Either a click or Enter with the quest button highlighted opens the
                        // quest list. Opening resets the window to the first unlocked quests with
                        // row 0 highlighted, so positions from an earlier visit do not carry over.
                        if (questButton.Clicked() || (HelperMethods.Menu_EnterPressed() && selectionState == 0))
                        {
                            PlayEnterSound();
                            state = State.quest;
                            //Setting the first index in the list as the selected challenge so the player's money doesn't change without them selecting a challenge first.
                            selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests.Count > 0 ? game.dwarvesDruidsChallengeManager.unlockedQuests[0] : null;
                            currentChallengeListIndex = 0;
                            selectedChallengeIndex = 0;
                            currentChallengeList.Clear();
                            leftMidRight = 1;
                            // Copies at most four entries. Example: a list of ten gives a window
                            // of entries 0 to 3; a list of two gives a window of two, and the two
                            // remaining rows are neither drawn nor clickable.
                            for (int i = 0; i < game.dwarvesDruidsChallengeManager.unlockedQuests.Count; i ++)
                            {
                                if (i < 4)
                                {
                                    // The cast stores the manager's entries as the common
                                    // challenge type the window holds.
                                    this.currentChallengeList.Add((DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedQuests[i]);
                                }
                            }
                        }
                        // The same reset as the quest branch, using unlockedBattleTraining
                        // instead, when the training button is clicked or chosen with Enter.
                        if (trainingButton.Clicked() || (HelperMethods.Menu_EnterPressed() && selectionState == 1))
                        {
                            PlayEnterSound();
                            state = State.training;

                            //Setting the first index in the list as the selected challenge so the player's money doesn't change without them selecting a challenge first.
                            selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining.Count > 0 ? game.dwarvesDruidsChallengeManager.unlockedBattleTraining[0] : null;
                            currentChallengeListIndex = 0;
                            selectedChallengeIndex = 0;
                            currentChallengeList.Clear();
                            leftMidRight = 1;
                            for (int i = 0; i < game.dwarvesDruidsChallengeManager.unlockedBattleTraining.Count; i++)
                            {
                                if (i < 4)
                                {
                                    this.currentChallengeList.Add((DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedBattleTraining[i]);
                                }
                            }
                        }

                        // Hovering with an active cursor moves the highlight. The != test keeps
                        // the sound from replaying on every frame the cursor rests there.
                        if (questButton.IsOver() && game.cursor.active && selectionState != 0)
                        {
                            selectionState = 0;
                            PlayChangeSelectionSound();
                        }

                        if (trainingButton.IsOver() && game.cursor.active && selectionState != 1)
                        {
                            PlayChangeSelectionSound();
                            selectionState = 1;
                        }

                        // Key or pad steps can leave selectionState at -1 or 2 for one moment, and
                        // the wrap below corrects it. Example: Up at 0 gives -1, which wraps to 1,
                        // and the change sound plays twice.
                        if (HelperMethods.Menu_DownPressed(20))
                        {
                            selectionState++;
                            PlayChangeSelectionSound();
                        }

                        if (HelperMethods.Menu_UpPressed(20))
                        {
                            selectionState--;
                            PlayChangeSelectionSound();
                        }

                        if (selectionState < 0)
                        {
                            selectionState = 1;
                            PlayChangeSelectionSound();
                        }

                        else if (selectionState > 1)
                        {
                            selectionState = 0;
                            PlayChangeSelectionSound();
                        }
                        break;
                    case State.training:
                        // A click on the back rectangle returns from training to the main screen,
                        // in addition to the back key handled above.
                        if (backButton.Clicked())
                        {
                            PlayBackSound();
                            state = State.main;
                        }
                        if (leftMidRight == 1)
                        {
                            // A downward mouse wheel movement (scroll value decreasing) counts as
                            // Down. The first branch moves the highlight inside the window; the
                            // second, reached at row 3, slides the window instead. Example with
                            // six entries, window 0 to 3, row 3, index 3: the row test fails, 3 <
                            // 5 passes, so the index becomes 4, entry 0 drops out and entry 4 is
                            // appended, while the row stays 3.
                            if (HelperMethods.Menu_DownPressed(20) || MouseManager.currentScrollValue < MouseManager.previousScrollValue)
                            {
                                // The Count test stops the highlight at the last entry when fewer
                                // than four exist. Example: with two entries, row 1 is as far down
                                // as it goes.
                                if (currentChallengeListIndex < 3 && game.dwarvesDruidsChallengeManager.unlockedBattleTraining.Count > selectedChallengeIndex + 1)
                                {
                                    this.currentChallengeListIndex++;
                                    this.selectedChallengeIndex++;
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                                else if (this.selectedChallengeIndex < game.dwarvesDruidsChallengeManager.unlockedBattleTraining.Count - 1)
                                {
                                    this.selectedChallengeIndex++;
                                    this.currentChallengeList.RemoveAt(0);
                                    this.currentChallengeList.Add((DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex]);
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                            }
                            // Mirror of Down. At row 0 with an index above 0, the window slides
                            // up: its last entry is removed and the previous list entry is
                            // inserted at the front. RemoveAt(3) relies on a full window, which
                            // holds here because the index can only exceed the row after the
                            // window has slid down over a list of more than four.
                            if (HelperMethods.Menu_UpPressed(20) || MouseManager.currentScrollValue > MouseManager.previousScrollValue)
                            {
                                if (this.currentChallengeListIndex > 0)
                                {
                                    this.currentChallengeListIndex--;
                                    this.selectedChallengeIndex--;
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                                else if (this.selectedChallengeIndex > 0)
                                {
                                    this.selectedChallengeIndex--;
                                    this.currentChallengeList.RemoveAt(3);
                                    this.currentChallengeList.Insert(0, (DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex]);
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                            }
                        }
                        // Enter pays and starts the fade only when something is selected and the
                        // player can afford it. The fee is taken now, before the fade begins.
                        // Example: money 50 and fee 30 leave 20; with money 20 and fee 30, Enter
                        // does nothing.
                        if (this.selectedChallenge != null && game.Player.Money >= this.selectedChallenge.fee && HelperMethods.Menu_EnterPressed())
                        {
                            game.Player.Money -= this.selectedChallenge.fee;
                            this.fadingOut = true;
                            this.PlayEnterSound();
                        }

                        // Clicking a row moves the highlight there. Rows at or beyond the window's
                        // Count are ignored, so clicks on empty boxes do nothing.
                        for (int i = 0; i < 4; i++)
                        {
                            if (this.trainingBoxes[i].Clicked() && currentChallengeList.Count > i)
                            {
                                this.PlayChangeSelectionSound();
                                this.currentChallengeListIndex = i;
                                // Recovers the absolute index by finding the row's challenge in
                                // the full list with IndexOf. The selection is then read back from
                                // that list, so the row, the index and selectedChallenge stay in
                                // step.
                                this.selectedChallengeIndex = game.dwarvesDruidsChallengeManager.unlockedBattleTraining.IndexOf(this.currentChallengeList[this.currentChallengeListIndex] as BattleTrainingChallenge);
                                this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedBattleTraining[this.selectedChallengeIndex];
                            }
                        }


                        break;
                    case State.quest:
                        // The same window logic as training, over unlockedQuests.
                        if (leftMidRight == 1)
                        {
                            if (HelperMethods.Menu_DownPressed(20) || MouseManager.currentScrollValue < MouseManager.previousScrollValue)
                            {
                                if (currentChallengeListIndex < 3 && game.dwarvesDruidsChallengeManager.unlockedQuests.Count > selectedChallengeIndex + 1)
                                {
                                    this.currentChallengeListIndex++;
                                    this.selectedChallengeIndex++;
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                                else if (this.selectedChallengeIndex < game.dwarvesDruidsChallengeManager.unlockedQuests.Count - 1)
                                {
                                    selectedChallengeIndex++;
                                    this.currentChallengeList.RemoveAt(0);
                                    this.currentChallengeList.Add((DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex]);
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                            }
                            if (HelperMethods.Menu_UpPressed(20) || MouseManager.currentScrollValue > MouseManager.previousScrollValue)
                            {
                                if (this.currentChallengeListIndex > 0)
                                {
                                    this.currentChallengeListIndex--;
                                    this.selectedChallengeIndex--;
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                                else if (this.selectedChallengeIndex > 0)
                                {
                                    this.selectedChallengeIndex--;
                                    this.currentChallengeList.RemoveAt(3);
                                    this.currentChallengeList.Insert(0, (DwarvesDruidsChallenge)game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex]);
                                    this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex];
                                    this.PlayChangeSelectionSound();
                                }
                            }
                        }

                        // The same payment rule as on the training screen. Once the fade ends, the
                        // fade branch reads state to tell a quest from training.
                        if (this.selectedChallenge != null && game.Player.Money >= this.selectedChallenge.fee && HelperMethods.Menu_EnterPressed())
                        {
                            game.Player.Money -= this.selectedChallenge.fee;
                            this.fadingOut = true;
                            this.PlayEnterSound();
                        }

                        for (int i = 0; i < 4; i++)
                        {
                            if (this.questBoxes[i].Clicked() && currentChallengeList.Count > i)
                            {
                                // Same row-click lookup as training, through unlockedQuests and
                                // the QuestChallenge cast.
                                this.PlayChangeSelectionSound();
                                this.currentChallengeListIndex = i;
                                this.selectedChallengeIndex = game.dwarvesDruidsChallengeManager.unlockedQuests.IndexOf(this.currentChallengeList[this.currentChallengeListIndex] as QuestChallenge);
                                this.selectedChallenge = game.dwarvesDruidsChallengeManager.unlockedQuests[this.selectedChallengeIndex];
                            }
                        }
                        break;
                }
            }
            else
            {
                // Fade phase: alpha climbs by 0.01 per update until it reaches 1, then
                // postFadeTimer counts 60 more updates, so the screen stays fully black for that
                // long before the hand-off.
                if(alpha < 1)
                {
                    alpha += 0.01f;
                }
                else
                {
                    postFadeTimer++;
                    if(postFadeTimer >= 60)
                    {
                        // The manager receives both the mode and the chosen challenge. State is
                        // still quest or training here, because all input, including back, is
                        // skipped while fading.
                        if (state == State.quest)
                        {
                            game.dwarvesDruidsChallengeManager.state = DDChallengeManager.State.quest;
                            game.dwarvesDruidsChallengeManager.currentChallenge = selectedChallenge;
                        }
                        else
                        {
                            game.dwarvesDruidsChallengeManager.state = DDChallengeManager.State.training;
                            game.dwarvesDruidsChallengeManager.currentChallenge = selectedChallenge;
                        }
                        selectedChallenge.StartChallenge();

                        // Content is unloaded before the forced move to the gym lobby. skipMapFade
                        // is set afterwards, while the screen is already black from this menu's
                        // own fade.
                        this.UnloadContent();
                        this.game.CurrentChapter.CurrentMap.ForceToNewMap(GymLobby.fromGym, Gym.toGymLobby);
                        Chapter.skipMapFade = true;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the content loaded through the base class's content manager.
        /// </summary>
        public void UnloadContent()
        {
            UnloadBaseContent();
        }

        /// <summary>
        /// Draws the screen that state names, then the control hint bar on list screens, and the
        /// fade overlay last.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            switch (state)
            {
                case State.main:
                    s.Draw(backgroundFirst, new Vector2(0, 0), Color.White);
                    // The highlight texture for whichever main button is selected is drawn over
                    // the background at one shared origin.
                    if (selectionState == 0)
                    {
                        s.Draw(questButtonActive, new Vector2(503, 433), Color.White);
                    }
                    else if (selectionState == 1)
                    {
                        s.Draw(trainingButtonActive, new Vector2(503, 433), Color.White);
                    }
                    break;
                case State.training:
                    s.Draw(backgroundTraining, new Vector2(0, 0), Color.White);

                    // Money is rounded to two places and formatted with N2. Example: 1234.5 shows
                    // as 1,234.50 under an English culture.
                    HelperMethods.DrawLargeHUDIcon(s, Game1.largeHUDIcons["money"], new Vector2(49, 33));
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, ((float)Math.Round(game.Player.Money, 2)).ToString("N2"), 1, 75, 27, Color.Black, Color.White, 1);

                    // One box per window entry. The highlighted row uses the active or
                    // completed-active texture and the others use the plain or completed texture;
                    // a row the player cannot afford also gets a not-enough-money overlay on top.
                    for(int i = 0; i < this.currentChallengeList.Count; i ++)
                    {
                        float boxAlpha = 1f;
                        if(i == this.currentChallengeListIndex)
                        {
                            if (leftMidRight != 1)
                            {
                                boxAlpha = 0.8f;
                            }
                            // The highlighted row checks selectedChallenge rather than its own
                            // entry; Update sets both from the same list position.
                            if (this.selectedChallenge.completed)
                            {
                                this.boxToDraw = completedBoxActive;
                            }
                            else
                            {
                                this.boxToDraw = this.trainingBoxActive;
                            }
                        }
                        else if (this.currentChallengeList[i].completed)
                        {
                            this.boxToDraw = completedBox;
                        }
                        else
                        {
                            this.boxToDraw = this.trainingBox;
                        }
                        s.Draw(this.boxToDraw, new Vector2(this.trainingBoxes[i].ButtonRec.X, this.trainingBoxes[i].ButtonRec.Y), Color.White * boxAlpha);

                        // Shrinks long names to fit. nameX is half the text width, truncated to an
                        // int. If that half width at scale 0.7 exceeds 120 pixels, the scale drops
                        // so the half width becomes exactly 120. Example: width 400 gives nameX
                        // 200 and maxSize 140, so the scale is 0.7 × 120/140 = 0.6 and the drawn
                        // width is 240.
                        int nameX = (int)Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).X / 2;
                        float txtScale = 0.7f;
                        float maxSize = nameX * txtScale;
                        if(maxSize > 120)
                        {
                            txtScale *= 120 / maxSize;
                        }
                        // nameY moves the name down: it is the half-height at 0.7 minus that value
                        // times txtScale. Example: height 40 at scale 0.6 gives 14 − 8.4 = 5.6
                        // pixels; at the unshrunk scale of 0.7 it gives 14 − 9.8 = 4.2.
                        float nameY = ((Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).Y / 2) * 0.7f) - (((Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).Y / 2) * 0.7f) * txtScale);

                        s.DrawString(Game1.ddFont_Medium, this.currentChallengeList[i].name, new Vector2(this.trainingBoxes[i].ButtonRec.X + 45, this.trainingBoxes[i].ButtonRec.Y + 20 + nameY), Color.White, 0f, Vector2.Zero, txtScale, SpriteEffects.None, 0f);

                        // Right-aligns the fee 35 pixels inside the box's right edge. Example: box
                        // x 99, width 428 and fee text 30 wide give feeX 462. The money icon,
                        // centred by its (35, 39) origin at half scale, sits 20 pixels left of
                        // that.
                        float feeX = this.trainingBoxes[i].ButtonRec.X + this.trainingBoxes[i].ButtonRec.Width - 35 - Game1.CalibriBold_Small.MeasureString(this.currentChallengeList[i].fee.ToString()).X;
                        if (!this.currentChallengeList[i].completed)
                        {
                            s.Draw(Game1.largeHUDIcons["money"], new Vector2(feeX - 20, this.trainingBoxes[i].ButtonRec.Y + 36), null, Color.White, 0f, new Vector2(35, 39), 0.5f, SpriteEffects.None, 0f);
                            Game1.OutlineFont(Game1.CalibriBold_Small, s, this.currentChallengeList[i].fee.ToString(), 1, feeX, this.trainingBoxes[i].ButtonRec.Y + 29, Color.Black, Color.White, 1);
                        }
                        else
                        {
                            // Completed rows draw the fee and its icon 10 pixels further left.
                            s.Draw(Game1.largeHUDIcons["money"], new Vector2(feeX - 30, this.trainingBoxes[i].ButtonRec.Y + 36), null, Color.White, 0f, new Vector2(35, 39), 0.5f, SpriteEffects.None, 0f);
                            Game1.OutlineFont(Game1.CalibriBold_Small, s, this.currentChallengeList[i].fee.ToString(), 1, feeX - 10, this.trainingBoxes[i].ButtonRec.Y + 29, Color.Black, Color.White, 1);
                        }
                        // Affordability is checked per row against the current money on every
                        // draw, so the overlays change as soon as money does.
                        if(game.Player.Money < this.currentChallengeList[i].fee)
                        {
                            if (i == this.currentChallengeListIndex)
                            {
                                s.Draw(this.notEnoughMoneySelectBox, new Vector2(this.trainingBoxes[i].ButtonRec.X, this.trainingBoxes[i].ButtonRec.Y), Color.White * boxAlpha);
                            }
                            else
                            {
                                s.Draw(this.notEnoughMoneyBox, new Vector2(this.trainingBoxes[i].ButtonRec.X, this.trainingBoxes[i].ButtonRec.Y), Color.White * boxAlpha);
                            }
                        }
                    }

                    // Detail panel for the selection; the as-cast treats the selection on this
                    // screen as a BattleTrainingChallenge.
                    if (this.selectedChallenge != null)
                    {
                        BattleTrainingChallenge temp = this.selectedChallenge as BattleTrainingChallenge;

                        float nameX = 0.8f;
                        // The int cast applies to the width before the division, so the division
                        // is done on an int. Example: width 301 gives 150, times 0.8 is 120, so
                        // the name starts at x 780 and is centred on x 900.
                        float challengeNameSize = (int)Game1.ddFont_Medium.MeasureString(temp.name).X / 2 * nameX;
                        s.DrawString(Game1.ddFont_Medium, temp.name, new Vector2(900 - challengeNameSize, 156), Color.White, 0f, Vector2.Zero, nameX, SpriteEffects.None, 0f);
                        s.DrawString(Game1.ddFont_Medium, Game1.WrapText(Game1.ddFont_Medium, temp.description, 310, 0.5f), new Vector2(617, 220), Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0f);
                        s.DrawString(Game1.ddFont_Medium, "Level: " + temp.requiredLevel, new Vector2(616, 315), Color.White, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0f);
                        s.DrawString(Game1.ddFont_Medium, "Rounds: " + temp.numberOfRounds, new Vector2(616, 340), Color.White, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0f);

                        // For a completed challenge, first-time rewards are dimmed to half opacity
                        // and each slot is crossed with the X texture.
                        float rewardAlpha = 1f;
                        if (temp.completed)
                        {
                            rewardAlpha = 0.5f;
                        }

                        // Reward icons are chosen by runtime type, one slot per list index. Amount
                        // labels are centred at slot x + 36 and drawn 55 pixels below the slot's
                        // top.
                        for (int i = 0; i < temp.firstTimeRewards.Count; i++)
                        {
                            object reward = temp.firstTimeRewards[i];
                            if (reward is Equipment)
                            {
                                s.Draw(Game1.equipmentTextures[(reward as Equipment).Name], this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                                if (reward is Money)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Money).Amount.ToString("N2"), 2, firstTimeRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Money).Amount.ToString("N2")).X / 2, firstTimeRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Experience)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Experience).Amount.ToString(), 2, firstTimeRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Experience).Amount.ToString()).X / 2, firstTimeRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Karma)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Karma).Amount.ToString(), 2, firstTimeRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Karma).Amount.ToString()).X / 2, firstTimeRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                            }
                            else if (reward is Collectible)
                            {
                                // Textbook rewards use the three-pack texture when threePack is
                                // set.
                                if (reward is Textbook)
                                {
                                    s.Draw((reward as Textbook).threePack ? Game1.equipmentTextures["Textbook Three Pack"] : Game1.equipmentTextures["Textbook"], this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                                }
                                else if (reward is LockerCombo)
                                {
                                    s.Draw(Game1.storyItemIcons["Piece of Paper"], this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                                }
                                else if (reward is SilverKey)
                                {
                                    s.Draw(Game1.storyItemIcons["Silver Key"], this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                                }
                            }
                            else if (reward is StoryItem)
                            {
                                s.Draw(Game1.storyItems[(reward as StoryItem).Name], this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                            }
                            else if (reward is EnemyDrop)
                            {
                                // Enemy drop textures come from the static allDrops table, keyed
                                // by the reward's Name.
                                s.Draw(EnemyDrop.allDrops[(reward as EnemyDrop).Name].texture, this.firstTimeRewards[i].ButtonRec, Color.White * rewardAlpha);
                            }
                            if (temp.completed)
                            {
                                s.Draw(this.xReward, this.firstTimeRewards[i].ButtonRec, Color.White);
                            }
                        }

                        // Possible rewards fill the third slot row with the same type dispatch;
                        // they are not crossed out for completed challenges.
                        for (int i = 0; i < temp.possibleRewards.Count; i++)
                        {
                            object reward = temp.possibleRewards[i];
                            if (reward is Equipment)
                            {
                                s.Draw(Game1.equipmentTextures[(reward as Equipment).Name], this.possibleRewards[i].ButtonRec, Color.White);
                                if (reward is Money)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Money).Amount.ToString("N2"), 2, possibleRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Money).Amount.ToString("N2")).X / 2, possibleRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Experience)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Experience).Amount.ToString(), 2, possibleRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Experience).Amount.ToString()).X / 2, possibleRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Karma)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Karma).Amount.ToString(), 2, possibleRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Karma).Amount.ToString()).X / 2, possibleRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                            }
                            else if (reward is Collectible)
                            {
                                if (reward is Textbook)
                                {
                                    s.Draw((reward as Textbook).threePack ? Game1.equipmentTextures["Textbook Three Pack"] : Game1.equipmentTextures["Textbook"], this.possibleRewards[i].ButtonRec, Color.White * rewardAlpha);
                                }
                                else if (reward is LockerCombo)
                                {
                                    s.Draw(Game1.storyItemIcons["Piece of Paper"], this.possibleRewards[i].ButtonRec, Color.White);
                                }
                                else if (reward is SilverKey)
                                {
                                    s.Draw(Game1.storyItemIcons["Silver Key"], this.possibleRewards[i].ButtonRec, Color.White);
                                }
                            }
                            else if (reward is StoryItem)
                            {
                                s.Draw(Game1.storyItemIcons[(reward as StoryItem).Name], this.possibleRewards[i].ButtonRec, Color.White);
                            }
                            else if (reward is EnemyDrop)
                            {
                                s.Draw(EnemyDrop.allDrops[(reward as EnemyDrop).Name].texture, this.possibleRewards[i].ButtonRec, Color.White);
                            }
                        }
                        // Six fixed equipment slots in order: weapon one, weapon two, hat, outfit,
                        // accessory one, accessory two. A filled slot shows the item's icon and,
                        // while hovered, its description box; an empty slot gets a 20% black tint.
                        if (temp.requiredWeaponOne != null)
                        {
                            s.Draw(temp.requiredWeaponOne.Icon, this.requiredEquipment[0].ButtonRec, Color.White);
                            if (requiredEquipment[0].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredWeaponOne, requiredEquipment[0].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[0].ButtonRec, Color.Black * 0.2f);
                        }

                        if (temp.requiredWeaponTwo != null)
                        {
                            s.Draw(temp.requiredWeaponTwo.Icon, this.requiredEquipment[1].ButtonRec, Color.White);
                            if (requiredEquipment[1].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredWeaponTwo, requiredEquipment[1].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[1].ButtonRec, Color.Black * 0.2f);
                        }

                        if (temp.requiredHat != null)
                        {
                            s.Draw(temp.requiredHat.Icon, this.requiredEquipment[2].ButtonRec, Color.White);
                            if (requiredEquipment[2].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredHat, requiredEquipment[2].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[2].ButtonRec, Color.Black * 0.2f);
                        }

                        if (temp.requiredOutfit != null)
                        {
                            s.Draw(temp.requiredOutfit.Icon, this.requiredEquipment[3].ButtonRec, Color.White);
                            if (requiredEquipment[3].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredOutfit, requiredEquipment[3].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[3].ButtonRec, Color.Black * 0.2f);
                        }

                        if (temp.requiredAccessoryOne != null)
                        {
                            s.Draw(temp.requiredAccessoryOne.Icon, this.requiredEquipment[4].ButtonRec, Color.White);
                            if (requiredEquipment[4].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredAccessoryOne, requiredEquipment[4].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[4].ButtonRec, Color.Black * 0.2f);
                        }

                        if (temp.requiredAccessoryTwo != null)
                        {
                            s.Draw(temp.requiredAccessoryTwo.Icon, this.requiredEquipment[5].ButtonRec, Color.White);
                            if (requiredEquipment[5].IsOver())
                            {
                                game.DescriptionBoxManager.DrawEquipDescriptions(temp.requiredAccessoryTwo, requiredEquipment[5].ButtonRec, false, false, true, true);
                            }
                        }
                        else
                        {
                            s.Draw(Game1.whiteFilter, this.requiredEquipment[5].ButtonRec, Color.Black * 0.2f);
                        }

                        // requiredSkills fills row one and is read without a null check;
                        // requiredSkillsTwo is optional and fills row two. Each row has four
                        // slots, and icons are looked up by skill Name in SkillManager.icons.
                        for (int i = 0; i < temp.requiredSkills.Count; i++)
                        {
                            s.Draw(game.SkillManager.icons[temp.requiredSkills[i].Name], this.skillSetOne[i].ButtonRec, Color.White);
                        }

                        if (temp.requiredSkillsTwo != null)
                        {
                            for (int i = 0; i < temp.requiredSkillsTwo.Count; i++)
                            {
                                s.Draw(game.SkillManager.icons[temp.requiredSkillsTwo[i].Name], this.skillSetTwo[i].ButtonRec, Color.White);
                            }
                        }

                    }
                    break;
                case State.quest:
                    // Quest list drawing mirrors the training list, using the questBoxes positions
                    // and the quest box textures.
                    s.Draw(questBackground, new Vector2(0, 0), Color.White);

                    HelperMethods.DrawLargeHUDIcon(s, Game1.largeHUDIcons["money"], new Vector2(49, 33));
                    Game1.OutlineFont(Game1.CalibriBold_Small, s, ((float)Math.Round(game.Player.Money, 2)).ToString("N2"), 1, 75, 27, Color.Black, Color.White, 1);

                    for (int i = 0; i < this.currentChallengeList.Count; i++)
                    {
                        float boxAlpha = 1f;
                        if (i == this.currentChallengeListIndex)
                        {
                            if (leftMidRight != 1)
                            {
                                boxAlpha = 0.8f;
                            }
                            if (this.selectedChallenge.completed)
                            {
                                this.boxToDraw = completedBoxActive;
                            }
                            else
                            {
                                this.boxToDraw = this.questBoxActive;
                            }
                        }
                        else if (this.currentChallengeList[i].completed)
                        {
                            this.boxToDraw = completedBox;
                        }
                        else
                        {
                            this.boxToDraw = this.questBox;
                        }
                        s.Draw(this.boxToDraw, new Vector2(this.questBoxes[i].ButtonRec.X, this.questBoxes[i].ButtonRec.Y), Color.White * boxAlpha);

                        int nameX = (int)Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).X / 2;
                        float txtScale = 0.7f;
                        float maxSize = nameX * txtScale;
                        if (maxSize > 120)
                        {
                            txtScale *= 120 / maxSize;
                        }
                        float nameY = ((Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).Y / 2) * 0.7f) - (((Game1.ddFont_Medium.MeasureString(this.currentChallengeList[i].name).Y / 2) * 0.7f) * txtScale);

                        s.DrawString(Game1.ddFont_Medium, this.currentChallengeList[i].name, new Vector2(this.questBoxes[i].ButtonRec.X + 45, this.questBoxes[i].ButtonRec.Y + 20 + nameY), Color.White, 0f, Vector2.Zero, txtScale, SpriteEffects.None, 0f);

                        float feeX = this.questBoxes[i].ButtonRec.X + this.questBoxes[i].ButtonRec.Width - 35 - Game1.CalibriBold_Small.MeasureString(this.currentChallengeList[i].fee.ToString()).X;
                        if (!this.currentChallengeList[i].completed)
                        {
                            s.Draw(Game1.largeHUDIcons["money"], new Vector2(feeX - 20, this.questBoxes[i].ButtonRec.Y + 36), null, Color.White, 0f, new Vector2(35, 39), 0.5f, SpriteEffects.None, 0f);
                            Game1.OutlineFont(Game1.CalibriBold_Small, s, this.currentChallengeList[i].fee.ToString(), 1, feeX, this.questBoxes[i].ButtonRec.Y + 29, Color.Black, Color.White, 1);
                        }
                        else
                        {
                            s.Draw(Game1.largeHUDIcons["money"], new Vector2(feeX - 30, this.questBoxes[i].ButtonRec.Y + 36), null, Color.White, 0f, new Vector2(35, 39), 0.5f, SpriteEffects.None, 0f);
                            Game1.OutlineFont(Game1.CalibriBold_Small, s, this.currentChallengeList[i].fee.ToString(), 1, feeX - 10, this.questBoxes[i].ButtonRec.Y + 29, Color.Black, Color.White, 1);
                        }

                        if (game.Player.Money < this.currentChallengeList[i].fee)
                        {
                            if (i == this.currentChallengeListIndex)
                            {
                                s.Draw(this.notEnoughMoneySelectBox, new Vector2(this.questBoxes[i].ButtonRec.X, this.questBoxes[i].ButtonRec.Y), Color.White * boxAlpha);
                            }
                            else
                            {
                                s.Draw(this.notEnoughMoneyBox, new Vector2(this.questBoxes[i].ButtonRec.X, this.questBoxes[i].ButtonRec.Y), Color.White * boxAlpha);
                            }
                        }
                    }
                    // Scroll hint arrows appear only when there are more unlocked quests than the
                    // window holds: the bottom one while the last quest is outside the window, the
                    // top one while the first quest is.
                    if (game.dwarvesDruidsChallengeManager.unlockedQuests.Count > this.currentChallengeList.Count)
                    {
                        if (!this.currentChallengeList.Contains(game.dwarvesDruidsChallengeManager.unlockedQuests.Last() as DwarvesDruidsChallenge))
                        {
                            s.Draw(bottomArrowActive, new Vector2(266, 550), Color.White);
                        }
                        if (!this.currentChallengeList.Contains(game.dwarvesDruidsChallengeManager.unlockedQuests.First() as DwarvesDruidsChallenge))
                        {
                            s.Draw(topArrowActive, new Vector2(266, 100), Color.White);
                        }
                    }
                    if (this.selectedChallenge != null)
                    {
                        // Quest details use their own layout: the name centred on x 900 at scale
                        // 0.9, the description wrapped to 462 pixels in black, the recommended
                        // level, and up to ten reward icons.
                        QuestChallenge temp = this.selectedChallenge as QuestChallenge;

                        float nameX = 0.9f;
                        // Here the cast wraps the whole product, unlike the training name.
                        // Example: width 300 gives 150 × 0.9 = 135, so the name starts at x 765.
                        int challengeNameSize = (int)(Game1.ddFont_Medium.MeasureString(temp.name).X / 2 * nameX);
                        s.DrawString(Game1.ddFont_Medium, temp.name, new Vector2(900 - challengeNameSize, 205), Color.White, 0f, Vector2.Zero, nameX, SpriteEffects.None, 0f);
                        s.DrawString(Game1.CalibriBold_Medium, Game1.WrapText(Game1.CalibriBold_Medium, temp.description, 462, 0.55f), new Vector2(694, 250), Color.Black, 0f, Vector2.Zero, 0.55f, SpriteEffects.None, 0f);
                        s.DrawString(Game1.CalibriBold_Medium, "Recommended Level: " + temp.recommendedLevel, new Vector2(694, 365), Color.White, 0f, Vector2.Zero, 0.59f, SpriteEffects.None, 0f);

                        for (int i = 0; i < temp.possibleRewards.Count; i++)
                        {
                            object reward = temp.possibleRewards[i];
                            if (reward is Equipment)
                            {
                                s.Draw(Game1.equipmentTextures[(reward as Equipment).Name], this.questRewards[i].ButtonRec, Color.White);
                                if (reward is Money)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Money).Amount.ToString("N2"), 2, questRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Money).Amount.ToString("N2")).X / 2, questRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Experience)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Experience).Amount.ToString(), 2, questRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Experience).Amount.ToString()).X / 2, questRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                                if (reward is Karma)
                                {
                                    Game1.OutlineFont(Game1.CalibriBold_Small, s, (reward as Karma).Amount.ToString(), 2, questRewards[i].ButtonRec.X + 36 - (int)Game1.CalibriBold_Small.MeasureString((reward as Karma).Amount.ToString()).X / 2, questRewards[i].ButtonRec.Y + 55, Color.Black, Color.White, 1);
                                }
                            }
                            else if (reward is Collectible)
                            {
                                if (reward is Textbook)
                                {
                                    s.Draw((reward as Textbook).threePack ? Game1.equipmentTextures["Textbook Three Pack"] : Game1.equipmentTextures["Textbook"], this.questRewards[i].ButtonRec, Color.White);
                                }
                                else if (reward is LockerCombo)
                                {
                                    s.Draw(Game1.storyItemIcons["Piece of Paper"], this.questRewards[i].ButtonRec, Color.White);
                                }
                                else if (reward is SilverKey)
                                {
                                    s.Draw(Game1.storyItemIcons["Silver Key"], this.questRewards[i].ButtonRec, Color.White);
                                }
                            }
                            else if (reward is StoryItem)
                            {
                                s.Draw(Game1.storyItemIcons[(reward as StoryItem).Name], this.questRewards[i].ButtonRec, Color.White);
                            }
                            else if (reward is EnemyDrop)
                            {
                                s.Draw(EnemyDrop.allDrops[(reward as EnemyDrop).Name].texture, this.questRewards[i].ButtonRec, Color.White);
                            }
                        }
                    }
                    // Hovering the quest arrow areas draws the highlighted arrow textures.
                    if (questUpArrow.IsOver())
                    {
                        s.Draw(topArrowActive, new Vector2(266, 115), Color.White);
                    }
                    if (questDownArrow.IsOver())
                    {
                        s.Draw(bottomArrowActive, new Vector2(266, 590), Color.White);
                    }
                    break;
            }

            // List screens get a black bar at 0.8 opacity from y 664 across the 1280-pixel width,
            // holding control hints. Gamepad hints are shown when a pad is connected, keyboard
            // hints otherwise.
            if(state != State.main)
            {
                s.Draw(Game1.whiteFilter, new Rectangle(0, 664, 1280, 80), Color.Black * 0.8f);
                
                if (Game1.gamePadConnected)
                {
                    int consoleYOffset = 15;
                    //move cursor
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["leftAnalog"], new Rectangle(57, 653 + consoleYOffset, 25, 25), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["rightAnalog"], new Rectangle(89, 653 + consoleYOffset, 25, 25), Color.White, false);
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["pad"], new Rectangle(121, 653 + consoleYOffset, 25, 25), Color.White, false);
                    s.DrawString(Game1.CalibriBold_Small, "(Change Selection)", new Vector2(163, 657 + consoleYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);

                    //select
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["a"], new Rectangle(338, 653 + consoleYOffset, 25, 25), Color.White, true);
                    // The select hint names the action for the current screen.
                    if (state == State.quest)
                    {
                        s.DrawString(Game1.CalibriBold_Small, "(Embark on Adventure)", new Vector2(373, 657 + consoleYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                    }
                    else
                    {                        
                        s.DrawString(Game1.CalibriBold_Small, "(Train with Weapons)", new Vector2(373, 657 + consoleYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                    }

                    //back
                    HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["b"], new Rectangle(600, 653 + consoleYOffset, 25, 25), Color.White, true);
                    s.DrawString(Game1.CalibriBold_Small, "(Back)", new Vector2(635, 657 + consoleYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                }
                else
                {
                    int keyboardYOffset = 15;
                    //move selection
                    HelperMethods.DrawKeyboardButton(s, Keys.Up, new Rectangle(57, 653 + keyboardYOffset, 25, 25), Color.White);
                    HelperMethods.DrawKeyboardButton(s, Keys.Down, new Rectangle(89, 653 + keyboardYOffset, 25, 25), Color.White);
                    s.DrawString(Game1.CalibriBold_Small, "(Changes Selection)", new Vector2(130, 657 + keyboardYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);

                    //select
                    HelperMethods.DrawKeyboardButton(s, Keys.Enter, new Vector2(338, (653 + keyboardYOffset) + 12), Color.White, 0.5f);
                    if (state == State.quest)
                    {
                        s.DrawString(Game1.CalibriBold_Small, "(Embark on Adventure)", new Vector2(373, 657 + keyboardYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                    }
                    else
                    {
                        s.DrawString(Game1.CalibriBold_Small, "(Train with Weapons)", new Vector2(373, 657 + keyboardYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                    }

                    //back
                    HelperMethods.DrawKeyboardButton(s, Keys.Back, new Vector2(590, (653 + keyboardYOffset) + 25), Color.White, 0.5f); 
                    s.DrawString(Game1.CalibriBold_Small, "(Back)", new Vector2(635, 657 + keyboardYOffset), Color.White, 0f, new Vector2(0, 0), 0.85f, SpriteEffects.None, 0);
                }
            }

            // Drawn last so the fade covers the screen and the hint bar; its opacity comes from
            // alpha in Update.
            if (fadingOut)
            {
                s.Draw(Game1.whiteFilter, backgroundRec, Game1.backgroundBlack* alpha);
            }
        }

        /// <summary>
        /// Opens the matching description box for a reward, chosen by runtime type; a reward of any
        /// other type draws nothing. Equipment is tested first, so a reward that is Equipment gets
        /// the equipment box even if it also matches a later type.
        /// </summary>
        public void DrawRewardDescriptions(object reward, Rectangle rec)
        {
            if (reward is Equipment)
            {
                game.DescriptionBoxManager.DrawEquipDescriptions(reward as Equipment, rec, false, false, true, true);
            }
            else if (reward is Collectible)
            {
                game.DescriptionBoxManager.DrawCollectibleDescriptions((reward as Collectible).collecName, (reward as Collectible).Description, rec);
            }
            else if (reward is StoryItem)
            {
                game.DescriptionBoxManager.DrawStoryItemDescriptions((reward as StoryItem).Name, rec, false);
            }
            else if (reward is EnemyDrop)
            {
                game.DescriptionBoxManager.DrawLootDescriptions((reward as EnemyDrop).Name, rec, false);
            }
        }
    }
}
