/*
 * Shows an animated bubble overlay in a fixed 378 by 1049 rectangle, stepping a frame counter each
 * update and drawing the matching texture from a dictionary the owner fills in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace CynoNix
{
    public class ForegroundBubbles : InteractiveObject
    {
        /// <summary>
        /// Must be set before the first Draw and hold a "foregroundbubbles" entry for every frame
        /// number the animation reaches.
        /// </summary>
        public Dictionary<string, Texture2D> textures;
        public ForegroundBubbles(int x, int y, Game1 g) : base(g, true) {
            this.rec = new Rectangle(x, y, 378, 1049);
        }
        public override void Update() {
            base.Update();
            HelperMethods.UpdateAnimation(ref frameTimer, 4, ref frameState, 17);
        }

        public override void Draw(SpriteBatch s) {
            s.Draw(textures["foregroundbubbles" + frameState], this.rec, Color.White);
        }
    }
}
