/*
 * A Time Knight gear passive; nothing checks it yet.
 */
namespace CynoNix
{
    public class HistorysBreath : Passive
    {
        public HistorysBreath(Game1 g) : base(g)
        {
            name = "History's Breath";
        }
    }
}
