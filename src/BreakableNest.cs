/*
 * A breakable prop sized to its whole texture that, the first time its health reaches zero, puffs
 * smoke and drops health and money once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;


namespace CynoNix
{
    class BreakableNest : BreakableObject
    {
        public BreakableNest(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, StoryItem story, float mon, bool fore)
            : base(g, x, y, s, pass, hlth, story, mon, fore)
        {
            rec = new Rectangle(x, y, s.Width, s.Height);
            vitalRec = new Rectangle(rec.X, rec.Y, s.Width, s.Height);
        }

        public override Rectangle GetSourceRec()
        {
            return new Rectangle(0, 0, rec.Width, rec.Height);
        }

        public override void Update()
        {
            if (!finished)
            {
                if (health <= 0)
                {
                    Chapter.effectsManager.AddSmokePoof(rec, 2);
                    // Setting this first keeps later updates out of the block, so the poof and
                    // both drops happen only once.
                    finished = true;
                    DropHealth();
                    DropMoney();
                }
            }
            base.Update();
        }
    }
}
