/*
 * Names for chapter states compared with game.chapterState; ChapterFiveStart is the fifth chapter.
 */
namespace CynoNix
{
    public static class Globals
    {
        public static class ChapterStates
        {
            public const Game1.ChapterState ChapterFiveStart = Game1.ChapterState.chapterFive;
        }
    }
}
