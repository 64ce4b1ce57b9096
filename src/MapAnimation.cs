/*
 * A looping bit of battle scenery in the stone fort: soldiers fencing, shooting, strangling or
 * boxing, and the corpses lying about. Frames come from StoneFortCentral's soldier animation set,
 * keyed by the animation type and frame number (a corpse has the one frame 0).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class MapAnimation : InteractiveObject
    {
        public enum AnimationType
        {
            FrenchCorpse, RomanCorpse, RomanCorpseGoblin, EgyptianCorpse, EgyptianCorpseFish, MongolCorpse, BurntBomblin,
            fencing, shoot, strangle, boxing
        }

        AnimationType type;
        int frameCount;

        public MapAnimation(Game1 g, int x, int y, bool facingRight, AnimationType type, bool fore) : base(g, fore)
        {
            this.type = type;
            this.facingRight = facingRight;
            frameCount = type < AnimationType.fencing ? 1 : 4;
            position = new Vector2(x, y);
            canBeHit = false;
        }

        public override void Update()
        {
            frameTimer--;
            if (frameTimer <= 0)
            {
                frameTimer = 8;
                frameState = (frameState + 1) % frameCount;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            Texture2D frame = StoneFortCentral.soldierAnimations[type.ToString() + frameState];
            rec = new Rectangle((int)position.X, (int)position.Y, frame.Width, frame.Height);
            s.Draw(frame, rec, null, Color.White, 0, Vector2.Zero, facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }
    }
}
