/*
 * A locked door that loops its idle frames until Open is called, then plays a short unlock
 * animation in place of the idle sprite and stops drawing when that animation ends. Both sprite
 * sets are shared static dictionaries keyed by a prefix plus the frame number. Open also sets
 * finished, which hides the idle sprite for good.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    public class LockedDoor : InteractiveObject
    {
        bool opening;
        int openDelay = 60;

        public static Dictionary<string, Texture2D> sprites;
        public static Dictionary<string, Texture2D> unlock;

        public LockedDoor(int x, int y, Game1 g):base(g, false)
        {
            position = new Vector2(x, y);
        }

        public override void Update()
        {
            base.Update();
            if (!opening)
            {
                HelperMethods.UpdateAnimation(ref frameTimer, 5, ref frameState, 7);
            }
            else
            {
                
                // The unlock layer stays up only until the helper reports that its frames up to 3
                // have played through.
                if(HelperMethods.UpdateAnimation(ref frameTimer, 5, ref frameState, 3))
                {
                    opening = false;
                }
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if (!finished)
            {
                // Both layers use the same offset above and to the left of position, so the unlock
                // frames line up with the idle ones.
                s.Draw(sprites["lockedDoor" + frameState], position + new Vector2(-38, -176), Color.White);
            }
            if (opening)
            {
                s.Draw(unlock["doorUnlocked" + frameState], position + new Vector2(-38, -176), Color.White);
            }
        }

        public void Open()
        {
            frameState = 0;
            frameTimer = 5;
            opening = true;
            finished = true;
            Sound.PlaySoundEvent(soundObject, "ghost_door_unlock");
        }
    }
}
