/*
 * Base for menu screens. It holds a background texture, a button list and the game, and shares one
 * static ContentManager rooted at Content across all menus. The manager is created on first
 * construction or by CreateContentManagerIfNull, and torn down by UnloadBaseContent, after which
 * the next creation builds a fresh one.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class BaseMenu
    {
        protected List<Button> buttons;
        protected Texture2D background;
        protected Game1 game;
		/// <summary>
		/// Covers a full 1280 by 720 screen by default.
		/// </summary>
		protected Rectangle backgroundRec = new Rectangle(0, 0, 1280, 720);

        public static Microsoft.Xna.Framework.Content.ContentManager content;

        

        public BaseMenu(Texture2D tex, Game1 g)
		{
			background = tex;
			buttons = new List<Button>();
            
            game = g;
                // Only the first menu built creates the shared manager. Later ones reuse it, so
                // content loaded through it outlives any single menu.
                if (content == null)
                {
                    content = new Microsoft.Xna.Framework.Content.ContentManager(g.Services);
                    content.RootDirectory = "Content";
                }
        }


		public virtual void Update()
		{
		}

        public static void CreateContentManagerIfNull()
        {
            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(Game1.g.Services);
                content.RootDirectory = "Content";
            }
        }

        /// <summary>
        /// Unload releases everything loaded through the shared manager, for every menu. Setting it
        /// to null lets the next menu or CreateContentManagerIfNull build a new one.
        /// </summary>
        public static void UnloadBaseContent()
        {
            if (content != null)
            {
                content.Unload();
                content.Dispose();
                content = null;
            }

            System.GC.Collect();
        }


		


		public bool KeyPressed(Keys k)
		{
			if (HelperMethods.KeyPressed(k))
			{
				return true;
			}
			return false;
		}

		public virtual void Draw(SpriteBatch s)
		{
		   
		}

        /// <summary>
        /// Shows the Back key icon when no gamepad is connected and the b console glyph otherwise.
        /// The text sits at the same position either way.
        /// </summary>
        public static void DrawExitPrompt(SpriteBatch s)
        {
            if (!Game1.gamePadConnected)
            {
                HelperMethods.DrawKeyboardButton(s, Keys.Back, new Vector2(1160, 53), Color.White, 0.6f);
                Game1.OutlineFont(Game1.CalibriBold_Small, s, "to Exit", 1, 1215, 30, Color.Black, Color.White, 0.8f);
            }
            else
            {
                HelperMethods.DrawConsoleButton(s, Game1.consoleButtons["b"], new Rectangle(1180, 23, 30, 30), Color.White, true);
                Game1.OutlineFont(Game1.CalibriBold_Small, s, "to Exit", 1, 1215, 30, Color.Black, Color.White, 0.8f);
            }
        }

    }
}
