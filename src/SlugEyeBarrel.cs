/*
 * A barrel variant that animates from a three-row sprite sheet, choosing the row by its Type, and
 * adds a chance of dropping a slug hat on top of the normal barrel drops.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SlugEyeBarrel : Barrel
    {
        public Type type;

        public SlugEyeBarrel(Game1 g, int x, int y, Texture2D s, bool pass, int hlth, string content, float mon, bool fore, Type type)
           : base(g, x, y, s, pass, hlth, content, mon, fore, BarrelType.slug)
        {
            this.type = type;
            rec = new Rectangle(x, y, 133, 112);
            // A random start frame from 0 to 4 keeps neighbouring barrels out of step.
            frameState = Game1.randomNumberGen.Next(5);
        }

        public override Rectangle GetSourceRec()
        {
            // Each frame is 133 x 112. Type chooses the row at y 0, 112 or 224, and frameState
            // chooses the column. Any other value yields an empty rectangle.
            switch (type)
            {
                case (SlugEyeBarrel.Type.one):
                    return new Rectangle(133 * frameState, 0, 133, 112);
                case (Type.two):
                    return new Rectangle(133 * frameState, 112, 133, 112);
                case (Type.three):
                    return new Rectangle(133 * frameState, 224, 133, 112);
            }

            return new Rectangle();
        }

        public override void Update()
        {
            base.Update();
            HelperMethods.UpdateAnimation(ref frameTimer, 6, ref frameState, 6);
        }

        public override void DropStuff()
        {
            base.DropStuff();

            // Next(101) returns 0 to 100, so 10 of the 101 values, about 9.9%, drop a 70 x 70 slug
            // hat at the barrel's center into the current map's drops.
            if (Game1.randomNumberGen.Next(101) < 10)
            {
                EnemyDrop drop = new EnemyDrop(new SlugHat(), new Rectangle(rec.Center.X, rec.Center.Y, 70, 70));
                game.CurrentChapter.CurrentMap.Drops.Add(drop);
            }
        }

        public override void Draw(SpriteBatch s)
        {              
            base.Draw(s);
        }

        public enum Type { one, two, three }
    }
}
