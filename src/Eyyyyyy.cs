/*
 * A passive ability that sets its name and otherwise only runs the base load.
 */
namespace CynoNix
{
    public class Eyyyyyy : Passive
    {
        public Eyyyyyy(Game1 g) : base(g)
        {
            name = "Eyyyyy";
        }

        public override void LoadPassive()
        {
            base.LoadPassive();

        }
    }
}
