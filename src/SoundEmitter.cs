/*
 * Marks a 1x1 point that asks Sound for a channel on each Update until one is given, then, unless
 * flagged multi-sound, moves that channel to its point on every Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SoundEmitter : GameObject
    {
        public WwiseSoundObject soundObject;

        private Rectangle previousRec;

        public bool isMuliSound;

        public SoundEmitter(int x, int y, bool multiSound = false)
        {
            isMuliSound = multiSound;
            rec = new Rectangle(x, y, 1, 1);
        }

        /// <summary>
        /// Only moves rec; the sound channel follows on the next Update.
        /// </summary>
        public void UpdatePosition(int x, int y)
        {
            rec.X = x;
            rec.Y = y;
        }

        public override void Update()
        {
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
                if (soundObject != null)
                    if (!isMuliSound)
                    {
                        Sound.UpdateSoundObjectPosition(soundObject, rec.X, rec.Y, 0);
                    }
            }
            else
            {
                if (!isMuliSound)
                {
                    // For the 1x1 rec, Center equals X and Y (X=10 gives 10+1/2=10), so this
                    // matches the first placement.
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);
                }
            }
        }
    }
}
