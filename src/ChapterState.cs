/*
 * Names for chapter states compared with game.chapterState outside Game1; the party ends chapter
 * two, so party is the third chapter.
 */
namespace CynoNix
{
    public static class ChapterState
    {
        public const Game1.ChapterState party = Game1.ChapterState.chapterThree;
    }
}
