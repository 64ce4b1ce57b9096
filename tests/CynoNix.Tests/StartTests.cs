/*
 * Drives the main menu and the pause menu with simulated key presses and frame steps on the game
 * held by the fixture. The tests check that New Game starts the prologue, that the menu background
 * cycles its four images, that options change the volume and key bindings, that Quit exits, and
 * that the pause menu leads back to the menu. Start gathers helpers that other test files reuse:
 * Playing gets into play, Quits detects an exit and cancels it, and Field reads private instance
 * fields by reflection. Tests that change static settings such as Controls and Sound restore them
 * in finally blocks, because that state outlives each test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, which these tests need because they
    /// all drive the same game and static state.
    /// </summary>
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture f;

        public StartTests(GameFixture fixture)
        {
            f = fixture;
            // xUnit builds a new instance of this class for every test, so each test starts from
            // the main menu whatever the previous one left.
            f.ToMainMenu();
        }

        [Fact]
        public void NewGameFromTheMainMenuStartsThePrologue()
        {
            Assert.Null(f.Game.CurrentChapter);
            // Enter on the menu's starting selection is New Game.
            f.Press(Keys.Enter);
            f.Frames(2);
            Assert.Same(f.Game.Prologue, f.Game.CurrentChapter);
            Assert.Equal(Game1.ChapterState.prologue, f.Game.chapterState);
        }

        /// <summary>
        /// Each image fades in and holds; when its hold runs out it fades out while the next one
        /// fades in over it, the fourth handing back to the first.
        /// </summary>
        [Fact]
        public void MainMenuCrossfadesItsFourImages()
        {
            // Neither the background video nor its section list is public, so both are read
            // through Start.Field.
            object video = Start.Field(f.Game.mainMenu, "backgroundVideo");
            var sections = (List<MainMenuBackgroundVideo.VideoSection>)Start.Field(video, "videoSections");
            // The loop below relies on this order: janitor, newspaper, daryl, book.
            Assert.Equal(new[] { f.Game.mainMenu.janitor, f.Game.mainMenu.newspaper, f.Game.mainMenu.daryl, f.Game.mainMenu.book },
                sections.ConvertAll(s => s.texture));

            for (int i = 0; i < 4; i++)
            {
                // The modulo makes next wrap, so when i is 3 the next section is sections[0],
                // which tests the hand-back from book to janitor.
                MainMenuBackgroundVideo.VideoSection current = sections[i], next = sections[(i + 1) % 4];
                f.Frames(20);
                Assert.True(current.active && current.alpha > 0);
                Assert.False(next.active);

                // Setting timeActive to maxTimeActive ends the hold at once instead of waiting it
                // out.
                current.timeActive = current.maxTimeActive;
                float alpha = current.alpha;
                f.Frames(2);
                Assert.True(current.active && current.alpha < alpha);
                Assert.True(next.active && next.alpha > 0);

                // Waits up to 200 frames for the fade-out to end, stopping as soon as current goes
                // inactive; the assert fails if 200 frames were not enough.
                for (int frame = 0; frame < 200 && current.active; frame++)
                    f.Frames(1);
                Assert.False(current.active);
            }
        }

        [Fact]
        public void OptionsChangeAVolumeAndRebindAKeyClearingItsOldHolder()
        {
            // The finally restores the bindings and the volume even when an assert fails, so later
            // tests in the shared game see the defaults.
            try
            {
                f.Press(Keys.Down);
                f.Press(Keys.Down);
                f.Press(Keys.Enter);
                // WwiseLog.During returns the lines logged while the action runs. A single Left
                // press takes the master volume from 100 to 95, and the sound engine must receive
                // that value as an RTPC set.
                List<string> log = WwiseLog.During(() => f.Press(Keys.Left));
                Assert.Equal(95, Sound.MasterVolume);
                Assert.Contains("SetRTPC Options_Master_Volume = 95", log);

                for (int i = 0; i < 4; i++)
                    f.Press(Keys.Down);
                f.Press(Keys.Enter);
                Assert.Equal(Keys.Q, Controls.firstSkill.key);
                f.Press(Keys.Enter);
                f.Press(Keys.W);
                Assert.Equal(Keys.W, Controls.firstSkill.key);
                // W belonged to the second skill, so binding it to the first skill leaves the
                // second with Keys.None.
                Assert.Equal(Keys.None, Controls.secondSkill.key);
            }
            finally
            {
                // The keys are reset first so that the string values built afterwards match the
                // restored keys.
                Controls.ResetToDefault();
                Controls.UpdateKeyBindingStringValues();
                Sound.MasterVolume = 100;
            }
        }

        [Fact]
        public void QuitOnTheMainMenuExitsTheGame()
        {
            // Up from the starting selection lands on Quit.
            f.Press(Keys.Up);
            Assert.True(Start.Quits(f.Game, () => f.Press(Keys.Enter)));
        }

        [Fact]
        public void EscapePausesPlayAndThePauseMenuQuitsToTheMainMenu()
        {
            Start.Playing(f);
            Chapter chapter = f.Game.CurrentChapter;

            f.Press(Keys.Escape);
            Assert.Equal(Chapter.GameState.paused, chapter.state);
            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, chapter.state);

            // QUIT TO MAIN MENU: No keeps the game paused, Yes fades out to the main menu.
            f.Press(Keys.Escape);
            f.Press(Keys.Enter);
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.paused, chapter.state);
            Assert.Same(chapter, f.Game.CurrentChapter);
            f.Press(Keys.Enter);
            f.Press(Keys.Up);
            f.Press(Keys.Enter);
            f.Frames(60);
            Assert.Null(f.Game.CurrentChapter);
        }
    }

    /// <summary>Ways into the game that several test files share.</summary>
    static class Start
    {
        /// <summary>New Game, the opening daydream skipped with Back held, then play in the first map.</summary>
        public static void Playing(GameFixture f)
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            // Repeats 80-frame holds of Back, up to 20 times, until play begins, so any run of
            // skippable scenes before play is passed.
            for (int i = 0; i < 20 && f.Game.CurrentChapter.state != Chapter.GameState.Game; i++)
                f.Press(80, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, f.Game.CurrentChapter.state);
            f.Frames(5);
        }

        /// <summary>
        /// Whether the action makes the game exit. The exit is cancelled, as a Game.Exiting handler
        /// may, so that the shared game keeps running for the other tests.
        /// </summary>
        public static bool Quits(Game game, Action action)
        {
            bool exiting = false;
            // The handler both records that Exiting fired and cancels the exit.
            EventHandler<ExitingEventArgs> cancel = (sender, e) =>
            {
                exiting = true;
                e.Cancel = true;
            };
            game.Exiting += cancel;
            try
            {
                action();
            }
            finally
            {
                // The handler is removed in finally, so an action that throws does not leave it
                // attached to the game other tests use.
                game.Exiting -= cancel;
            }
            return exiting;
        }

        public static object Field(object o, string name)
        {
            // Walks from the runtime type up through its base types, because GetField with
            // NonPublic and Instance does not return private fields declared on a base class. The
            // most-derived match wins, public fields are never found, and if no type declares the
            // name it throws with the runtime type's name.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null)
                    return field.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
    }
}
