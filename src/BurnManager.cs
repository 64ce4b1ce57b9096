/*
 * Runs one burning effect for a single GameObject: it deals periodic fire damage for a set
 * duration and draws a flickering flame on it. StartBurning sets the duration, the damage and the
 * flame position, scaled by the target's fire multipliers. Update must be called once per game
 * step: it advances the animation and alpha, counts timeLeft down, and applies damage on tick
 * boundaries. Draw reads the same state each step, and finished controls whether Update and Draw
 * do anything.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace CynoNix
{
    public class BurnManager
    {
        public int timeLeft; //how much time you have left to burn
        public int damagePerTick; //how much damage each tick does
        public int timeBetweenTicks;
        public int maxTime;
        public int levelOfAttacker;
        private GameObject thingOnFire = null;
        private int fireFrame;
        private int fireDelay = 3;
        /// <summary>
        /// Stays true until StartBurning begins a burn, and is set back by Update at expiry or by
        /// StopBurning.
        /// </summary>
        public bool finished = true;
        public bool alphaGoingDown = true;
        public float fireAlpha = .75f;
        public Color fireColor = Color.OrangeRed;
        /// <summary>
        /// A random offset relative to the target's vital rectangle, chosen once per StartBurning
        /// so the flame stays in one spot while it burns.
        /// </summary>
        private Vector2 firePos;

        public BurnManager(GameObject thingOnFire)
        {
            this.thingOnFire = thingOnFire;
        }

        public void StartBurning(int maxTime, int damage, int timeBetweenTicks, int levelOfAttacker)
        {
            if (!thingOnFire.immuneToFire)
            {
                // While a burn is active, a new call restarts it only if its damage is not weaker.
                // Once finished, damagePerTick has been reset to 0, and any call starts a new burn.
                if (finished || damagePerTick <= (int)(damage * thingOnFire.fireDamageMultiplier))
                {
                    timeLeft = maxTime;
                    finished = false;
                    this.maxTime = maxTime;
                    damagePerTick = (int)(damage * thingOnFire.fireDamageMultiplier);
                    this.timeBetweenTicks = (int)(timeBetweenTicks * thingOnFire.fireTickReduction);
                    this.levelOfAttacker = levelOfAttacker;
                    if (thingOnFire is Player)
                    {
                        firePos = new Vector2(Game1.randomNumberGen.Next(-20, 20), Game1.randomNumberGen.Next(-40, thingOnFire.VitalRec.Height / 2));
                    }
                    else
                    {
                        // Non-players get an X offset in [20, 0.75 × width): a width of 100 gives
                        // 20 to 74.
                        firePos = new Vector2(Game1.randomNumberGen.Next(20, (int)(thingOnFire.VitalRec.Width * .75f)), Game1.randomNumberGen.Next(-40, thingOnFire.VitalRec.Height / 2));
                    }
                }
            }
        }

        public void Update()
        {
            if (!finished)
            {
                HelperMethods.UpdateAnimation(ref fireDelay, 3, ref fireFrame, 2);
                if (alphaGoingDown)
                {
                    fireAlpha -= .03f;
                    if (fireAlpha <= 0)
                    {
                        alphaGoingDown = false;
                    }
                }
                else
                {
                    fireAlpha += .03f;
                    if (fireAlpha > .75f)
                    {
                        alphaGoingDown = true;
                    }
                }
                // The countdown comes before the damage check, so at expiry no tick is dealt. With
                // maxTime 60 and timeBetweenTicks 20, damage lands at timeLeft 40 and 20, which is
                // two ticks.
                timeLeft -= 1;
                if (timeLeft <= 0)
                {
                    finished = true;
                    damagePerTick = 0;
                    return;
                }
                // Ticks are counted from the remaining time, not the elapsed time, so the first
                // hit comes timeBetweenTicks steps after the start.
                if (timeLeft % timeBetweenTicks == 0)
                {
                    if (thingOnFire is Player)
                    {
                        (thingOnFire as Player).TakeDamage(damagePerTick, levelOfAttacker, GameObject.DamageType.fire);
                    }
                    else if (thingOnFire is Enemy)
                    {
                        (thingOnFire as Enemy).TakeOtherDamage(damagePerTick, GameObject.DamageType.fire);
                    }
                    else if (thingOnFire is Boss)
                    {
                        (thingOnFire as Boss).TakeOtherDamage(damagePerTick, GameObject.DamageType.fire);
                    }
                }
            }
        }

        public void StopBurning()
        {
            finished = true;
            timeLeft = 0;
            damagePerTick = 0;
        }

        public void Draw(SpriteBatch s)
        {
            if (!finished)
            {
                bool flip = false;
                if (thingOnFire is Enemy && !(thingOnFire as Enemy).FacingRight)
                {
                    flip = true;
                }
                // For a left-facing enemy the X offset is mirrored. The texture width is then
                // added so the sprite's left edge stays on the mirrored side. For example, an
                // offset of 30 with a width of 40 gives −30 + 40 = 10.
                Vector2 modifiedPos = (flip) ? -firePos : firePos;
                modifiedPos.Y = thingOnFire.VitalRecY + firePos.Y;
                if (flip)
                {
                    modifiedPos.X += Game1.g.fireTextures["fire" + fireFrame].Width;
                }
                if (thingOnFire is Player && (thingOnFire as Player).Ducking)
                {
                    // A ducking player ignores the random Y offset and uses a fixed height above
                    // the centre of the ducking rectangle.
                    modifiedPos.Y = (thingOnFire as Player).DuckingVitalRec.Center.Y - 60;
                }
                s.Draw(Game1.g.fireTextures["fire" + fireFrame], new Vector2(thingOnFire.VitalRecX + modifiedPos.X, modifiedPos.Y), Color.White);
            }
        }
    }
}
