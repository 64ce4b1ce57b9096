/*
 * Equipment passive of psychic saws; nothing checks it yet.
 */
namespace CynoNix
{
    public class PsychicSaws : Passive
    {
        public PsychicSaws(Game1 g) : base(g)
        {
            name = "Psychic Saws";
        }
    }
}
