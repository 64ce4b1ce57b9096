/*
 * Names for chapter states compared with game.chapterState; Day5 is the fifth chapter.
 */
namespace CynoNix
{
    public static class ChapterStateManager
    {
        public static class ChapterState
        {
            public const Game1.ChapterState Day5 = Game1.ChapterState.chapterFive;
        }
    }
}
