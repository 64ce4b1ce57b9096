/*
 * Produces a vertical bob offset for an owner that calls Update once per frame and adds posYOffset
 * to its own position.
 */
namespace CynoNix
{
    public class FloatingThing
    {
        bool floatingUp = false;
        public float posYOffset = 0;
        float velocity = 0;
        float floatLgenthAddOn = 0;
        float floatLengthCap = 0;
        float floatSpeed = 0;

        /// <summary>
        /// With the defaults, velocity climbs by 0.018 per frame from 0 to the 0.5 cap in 28
        /// frames, while the offset grows by 11.2 px. Later runs reverse direction each time and
        /// take about 56 frames, covering about 22 px. Randomizing the start puts velocity in
        /// [-0.5, 0.5), so different owners bob out of step.
        /// </summary>
        public FloatingThing(bool randomizeStartVelocity = false, float floatLengthCap = 0.5f, float floatLgenthAddOn = 0.018f, float floatSpeed = 0.4f)
        {
            if (randomizeStartVelocity)
            {
                velocity = (float)Game1.randomNumberGen.NextDouble() - 0.5f;
            }

            this.floatLgenthAddOn = floatLgenthAddOn;
            this.floatSpeed = floatSpeed;
            this.floatLengthCap = floatLengthCap;
        }

        public void Update()
        {
            if (floatingUp == false)
            {
                velocity += floatLgenthAddOn;
                posYOffset += floatSpeed;
                if (velocity >= floatLengthCap)
                    floatingUp = true;
            }
            else
            {
                velocity -= floatLgenthAddOn;
                posYOffset += -floatSpeed;
                if (velocity <= -floatLengthCap)
                    floatingUp = false;
            }
        }
    }
}
