/*
 * The Reconstruction Talismans the beta-boss gate accepts, in the order the talisman menu lays out
 * its four slots.
 */
namespace CynoNix
{
    public static class BetaBossTalisman
    {
        public enum TalismanType
        {
            Glockenspiel,
            Asp,
            Antivirus,
            TimeKnight
        }
    }
}
