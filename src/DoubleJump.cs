/*
 * A passive ability that, once loaded, marks double jumping as unlocked in chapter three's flags.
 */
namespace CynoNix
{
    public class DoubleJump : Passive
    {
        public DoubleJump(Game1 g) : base(g)
        {
            name = "Double Jump";
        }

        public override void LoadPassive()
        {
            base.LoadPassive();
            // The indexer adds the key if absent.
            game.ChapterThree.ChapterBooleans["unlockedDoubleJump"] = true;
        }

        public override void Update()
        {
            base.Update();
        }
    }
}
