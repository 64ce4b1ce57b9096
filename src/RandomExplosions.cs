/*
 * A timed area effect. After Activate it runs for length updates and shakes the camera on each
 * one. Every frequency-th update it places a smoke poof of random size somewhere in radius, with a
 * sound chosen by type unless silent is set. It starts finished, and Activate restarts the count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    class RandomExplosions : InteractiveObject
    {
        Rectangle radius;
        int length;
        int currentLength;
        int type;
        int maxWidth, minWidth;
        int camShake;
        int frequency;
        bool silent;

        public RandomExplosions(int length, int type, Rectangle radius, Game1 g, int maxWidth = 350, int minWidth = 100, int frequency = 3, int camShake = 0, bool silent = false) : base (g, false)
        {
            this.length = length;
            this.type = type;
            this.radius = radius;
            finished = true;
            rec = new Rectangle(radius.Center.X, radius.Center.Y, 1, 1);
            this.maxWidth = maxWidth;
            this.minWidth = minWidth;
            this.camShake = camShake;
            this.silent = silent;
            this.frequency = frequency;
        }

        public void Activate()
        {
            finished = false;
            currentLength = length;
        }

        public override void Update()
        {
            base.Update();
            if(!finished)
            { 
                game.Camera.ShakeCamera(2, camShake, false);
                currentLength--;
                // Finishing doesn't end this update, so the update at 0 still passes the modulo
                // test. With length 9 and frequency 3, poofs come at 6, 3 and 0.
                if (currentLength <= 0)
                    finished = true;

                if (currentLength % frequency == 0)
                {
                    // Next excludes its upper bound, so r runs from minWidth to maxWidth − 1.
                    // Subtracting r/2 keeps the square's centre, not its corner, inside radius.
                    int r = Game1.randomNumberGen.Next(minWidth, maxWidth);
                    Chapter.effectsManager.AddSmokePoofSpecifySize(new Rectangle(Game1.randomNumberGen.Next(radius.X - r/2, radius.X + radius.Width - r/2), 
                        Game1.randomNumberGen.Next(radius.Y - r/2, radius.Y + radius.Height - r/2),
                        r, r), type, true, null);
                    if (!silent)
                    {
                        // Types 1 and 3 share the explosion sound, type 2 plays a random poof, and
                        // any other type plays nothing.
                        switch (type)
                        {
                            case 1:
                            case 3:
                                Sound.PlaySoundEvent(soundObject, "object_explode");
                                break;
                            case 2:
                                Sound.PlayRandomRegularPoof(soundObject);
                                break;
                        }
                    }
                }
            }
        }
    }
}
