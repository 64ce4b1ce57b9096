/*
 * The mouse pointer. It becomes active when the mouse moves or clicks and inactive when a key or
 * pad button is used instead; only an active cursor is drawn and lets menus follow hovering.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Cursor
    {
        Texture2D texture;
        Vector2 position;
        public bool active;

        public Cursor(Game1 g)
        {
            texture = g.Content.Load<Texture2D>("Menus\\Cursor");
        }

        public void Update()
        {
            MouseState mouse = MouseManager.currentState;
            MouseState lastMouse = MouseManager.previousState;
            // On the first frame there is no earlier reading to compare with.
            bool mouseUsed = lastMouse != default(MouseState)
                && (mouse.X != lastMouse.X || mouse.Y != lastMouse.Y || mouse.LeftButton == ButtonState.Pressed || mouse.ScrollWheelValue != lastMouse.ScrollWheelValue);
            if (mouseUsed)
            {
                active = true;
            }
            else if (Game1.g.current.GetPressedKeys().Length > 0 || MyGamePad.currentState.Buttons != MyGamePad.previousState.Buttons || MyGamePad.currentState.DPad != MyGamePad.previousState.DPad)
            {
                active = false;
            }
            position = new Vector2(MouseManager.virtualPosition.X, MouseManager.virtualPosition.Y);
        }

        public void Draw(SpriteBatch s)
        {
            if (active)
            {
                s.Draw(texture, position, Color.White);
            }
        }
    }
}
