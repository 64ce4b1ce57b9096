using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class StartTests
    {
        readonly GameFixture f;

        public StartTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        [Fact]
        public void NewGameFromTheMainMenuStartsThePrologue()
        {
            Assert.Null(f.Game.CurrentChapter);
            f.Press(Keys.Enter);
            f.Frames(2);
            Assert.Same(f.Game.Prologue, f.Game.CurrentChapter);
            Assert.Equal(Game1.ChapterState.prologue, f.Game.chapterState);
        }
    }
}
