/*
 * A looping bubble animation starts on a random frame and advances through
 * HelperMethods.UpdateAnimation, drawing the matching texture each update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
	public class Bubbles : InteractiveObject
	{
		/// <summary>
		/// Must be filled before Draw runs.
		/// </summary>
		public Dictionary<string, Texture2D> textures;

		public Bubbles (int x, int y, Game1 g) : base(g, false)
		{
            rec = new Rectangle(x, y, 180, 665);
            frameState = Game1.randomNumberGen.Next(16);
		}

		public override void Update (){
			base.Update ();
			HelperMethods.UpdateAnimation (ref frameTimer, 4, ref frameState, 17);
		}

        public override void Draw(SpriteBatch s){
			s.Draw (textures ["bubbles" + frameState], rec, Color.White);
		}
	}
}
