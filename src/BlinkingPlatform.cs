/*
 * Makes a platform flicker in and out in short bursts, then settle at random into being present or
 * absent for a longer stretch before flickering again. Each Update counts down activeTime, flips
 * exists when it runs out, and counts the flips. When the count reaches maxFlick, Update picks the
 * long state and plays an appear or disappear sound for science platforms. It then resets the
 * count and rolls a new maxFlick.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.Xml.Linq;
using Steamworks;

namespace CynoNix
{
    public class BlinkingPlatform : Platform
    {
        /// <summary>
        /// Ticks until the next toggle; starting at 0 makes the first Update toggle at once.
        /// </summary>
        public int activeTime = 0;

        public int flickAmount = 0;
        /// <summary>
        /// Drawn from 2 to 7, because Next excludes its upper bound; rerolled after each long
        /// state.
        /// </summary>
        public int maxFlick;

        public enum SoundType { none, science}
        public SoundType soundType = SoundType.none;

        public BlinkingPlatform(Texture2D t, Rectangle r, bool pass, bool spawn, bool invis, 
            int hel, int respawnTime, Platform.PlatformType platType = PlatformType.Room)
            : base(t, r, pass, spawn, invis, platType)
        {
            texture = t;
            rec = r;
            passable = pass;
            spawnOnTop = spawn;
            invisible = invis;

            //Make time to flicker random.
            maxFlick = Game1.randomNumberGen.Next(2, 8);
        }

        public override void Update()
        {
            base.Update();


            // The sound object is created on the first Update and only moved to the platform's
            // center on later ones.
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            else
            {
                previousRec = rec;
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
            }

            activeTime--;
            if (activeTime <= 0)
            {
                exists = !exists;

                // Short flicker states last 2 to 4 ticks.
                activeTime = Game1.randomNumberGen.Next(2, 5);
                //Count number of flickers
                flickAmount++;

                //If max is reached, make boolean either true or false. 
                if (flickAmount == maxFlick)
                {
                    //Randomly adjust time that bool will be active/unactive. Randomly chooses whether or not to appear or stay away.. 50% chance each
                    if (Game1.randomNumberGen.Next(2) == 0)
                    {
                        // Overrides the toggle made above: the long state lasts 60 to 199 ticks,
                        // whatever exists was just set to.
                        activeTime = Game1.randomNumberGen.Next(60, 200);
                        exists = true;

                        if (type == PlatformType.Science)
                        {
                            Sound.PlaySoundEvent(soundObject, "science_platform_appear");
                        }
                    }
                    else
                    {
                        activeTime = Game1.randomNumberGen.Next(60, 200);
                        exists = false;

                        
                        if (type == PlatformType.Science)
                        {
                            Sound.PlaySoundEvent(soundObject, "science_platform_disappear");
                        }
                    }
                    flickAmount = 0;
                    maxFlick = Game1.randomNumberGen.Next(2, 8);
                }
            }
        }
    }
}
