/*
 * A reusable meteor projectile. It is built dead, and SetUp brings it to life with a start point,
 * velocity, damage and ground platform, then starts its sound. Each Update keeps a smaller hitbox
 * centred on it, points it along its velocity and clears its sound once the hitbox touches the
 * ground. Draw shows the current animation frame at that angle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
namespace CynoNix
{
    public class Meteor : Projectile
    {
        Platform groundPlat;
        float rotationAmount;
        public Meteor(Game1 g) : base(0, 0, 120, Vector2.Zero, 0, 0, new Vector2(10, -8), 1, 1, 0, Projectile.ProjType.meteor, 0, false)
        {
            vitalRec = new Rectangle(0, 0, 75, 75);
            rotationAmount = Game1.randomNumberGen.Next(-10, 10);
            // It stays dead, doing nothing, until SetUp is called.
            dead = true;
            if (rotationAmount == 0f)
                rotationAmount = 1f;
        }

        public void SetUp(int x, int y, Vector2 vel, int speed, int level, float rot, int damage, Platform ground)
        {
            position.X = x;
            position.Y = y;
            rec.X = x;
            rec.Y = y;
            rotation = rot;
            velocity = vel;
            if (rotationAmount == 0f)
                rotationAmount = 1f;
            this.speed = speed;
            this.level = level;
            dead = false;
            this.damage = damage;
            groundPlat = ground;
            timeInAir = 0;
            maxTimeInAir = 1000;
            vitalRec.X = rec.X + rec.Width / 2 - 37;
            vitalRec.Y = rec.Y + rec.Height / 2 - 37;
            vitalRec = new Rectangle(0, 0, 52, 52);
            UpdateSoundObject();
            Sound.PlaySoundEvent(soundObject, "object_meteor_play");
        }

        public override void Update()
        {
            base.Update();
            // Centres the hitbox on rec: with rec at X 100 and width 120, a 52-wide box gets X =
            // 100 + 60 − 26 = 134.
            vitalRec.X = rec.X + rec.Width / 2 - vitalRec.Width / 2;
            vitalRec.Y = rec.Y + rec.Height / 2 - vitalRec.Height / 2;
            // Atan2 gives −π to π. Negative angles get 2π added, and the result becomes degrees,
            // so velocity (0, −10) gives −π/2, then 3π/2, then 270.
            rotation = (float)Math.Atan2((double)velocity.Y, (double)velocity.X);
            rotation = (float)((rotation > 0f ? rotation : 6.283185307179586 + (double)rotation) * 360.0 / 6.283185307179586);
            HelperMethods.UpdateAnimation(ref frameTimer, 5, ref moveframe, 5);
            if (vitalRec.Intersects(groundPlat.Rec))
            {
                ClearSoundObject();
            }
        }

        public override void Draw(SpriteBatch s)
        {
            // The degree angle goes back to radians, and the frame spins about half of rec at 0.8
            // scale.
            s.Draw(FringeScience103.comet["warning" + moveframe], new Vector2(position.X + rec.Width / 2, position.Y + rec.Height / 2), null, Color.White, rotation * ((float)Math.PI / 180f), new Vector2((float)(rec.Width / 2), (float)(rec.Height / 2)), 0.8f, SpriteEffects.None, 0);
        }    
    }
}
