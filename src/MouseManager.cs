/*
 * Reads the mouse once per frame: the scroll wheel (current above previous means scrolled up), the
 * button states of this and the last frame, and the pointer position on the 1280x720 virtual canvas.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public static class MouseManager
    {
        public static int currentScrollValue, previousScrollValue;
        public static MouseState currentState, previousState;
        public static Point virtualPosition;

        public static void Update()
        {
            previousState = currentState;
            currentState = Mouse.GetState();
            previousScrollValue = currentScrollValue;
            currentScrollValue = currentState.ScrollWheelValue;

            // The window shows the virtual canvas scaled to its full size.
            Viewport v = Game1.g.defaultViewport;
            virtualPosition = new Point((int)(currentState.X * Game1.virtualResolution.X / v.Width), (int)(currentState.Y * Game1.virtualResolution.Y / v.Height));
        }
    }
}
