/*
 * The theater manager's DJ booth. While it plays, its record spins and its lights blink.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class DJBooth : InteractiveObject
    {
        /// <summary>
        /// Fixed when the booth is built; nothing here switches it later.
        /// </summary>
        bool playing;
        Texture2D booth, record, lights;
        /// <summary>
        /// In degrees, growing 4 per update while playing and converted to radians only when drawn.
        /// </summary>
        float recordRotation;
        int lightTimer;

        public DJBooth(int x, int y, bool playing) : base(Game1.g, false)
        {
            this.playing = playing;
            rec = new Rectangle(x, y, 350, 200);
            // The booth can't be hit.
            canBeHit = false;
        }

        /// <summary>
        /// Must run before Draw, which uses all three textures.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            booth = content.Load<Texture2D>(@"Maps\Music\Tenant Bedroom\djBooth");
            record = content.Load<Texture2D>(@"Maps\Music\Tenant Bedroom\djRecord");
            lights = content.Load<Texture2D>(@"Maps\Music\Tenant Bedroom\djLights");
        }

        public override void Update()
        {
            base.Update();
            if (playing)
            {
                recordRotation += 4;
                // Cycles 0 to 39, and lights show only below 20, so they blink 20 frames on and 20
                // off.
                lightTimer = (lightTimer + 1) % 40;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            s.Draw(booth, rec, Color.White);
            // The origin is the texture's centre, so the record turns about its own middle, placed
            // at (rec.X + 90, rec.Y + 30) and drawn 80 by 80.
            s.Draw(record, new Rectangle(rec.X + 90, rec.Y + 30, 80, 80), null, Color.White, MathHelper.ToRadians(recordRotation),
                new Vector2(record.Width / 2f, record.Height / 2f), SpriteEffects.None, 0);
            if (playing && lightTimer < 20)
                s.Draw(lights, rec, Color.White);
        }
    }
}
