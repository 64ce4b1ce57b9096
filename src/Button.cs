/*
 * A clickable rectangle on the virtual canvas with an optional texture. IsOver tests the mouse
 * pointer against it, and Clicked is true on the frame the left button is released over it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Button
    {
        Rectangle buttonRec;
        Texture2D buttonTexture;

        public Button(Rectangle rec)
        {
            buttonRec = rec;
        }

        public Rectangle ButtonRec { get { return buttonRec; } set { buttonRec = value; } }
        public int ButtonRecX { get { return buttonRec.X; } set { buttonRec.X = value; } }
        public int ButtonRecY { get { return buttonRec.Y; } set { buttonRec.Y = value; } }
        public Texture2D ButtonTexture { set { buttonTexture = value; } }

        public void Draw(SpriteBatch s)
        {
            s.Draw(buttonTexture, buttonRec, Color.White);
        }

        public void Draw(SpriteBatch s, float alpha)
        {
            s.Draw(buttonTexture, buttonRec, Color.White * alpha);
        }

        public bool IsOver()
        {
            return buttonRec.Contains(MouseManager.virtualPosition);
        }

        public bool Clicked()
        {
            return IsOver() && MouseManager.currentState.LeftButton == ButtonState.Released && MouseManager.previousState.LeftButton == ButtonState.Pressed;
        }
    }
}
