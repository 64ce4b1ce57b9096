/*
 * Drives a falling cymbal hazard through three states. It fades in and shakes ever harder for 120
 * frames, then drops with growing speed for 20 frames while it can hit the player, then keeps
 * falling as it fades out. Move is the only place where position, rec and the 30-px hit strip
 * along the rectangle's bottom are updated.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace CynoNix
{
    public class CymbalShot : Projectile
    {
        int maxBuildUpTime = 120;
        int buildUpTime;
        float xOffset, yOffset;
        float alpha;

        public State state;

        public enum State
        {
            spawn,
            attacking,
            dead
        }

        public CymbalShot(int x, int y, int damage, int level = 30) : base(x, y, 10000, Vector2.Zero, 0, damage, new Vector2(5,20), 5, 5, 0, ProjType.arrow, level, true)
        {
            this.damage = damage;
            rec = new Rectangle(x, y, 522, 131);
            vitalRec = new Rectangle(rec.X, rec.Y + rec.Height - 30, rec.Width, 30);
        }

        public override void Update()
        {
            UpdateSoundObject();
            switch(state)
            {
                case State.spawn:
                    // Fades in over 30 frames, starting from the default alpha of 0.
                    if (alpha < 1)
                        alpha += 1 / 30f;
                    buildUpTime++;
                    // Shake grows from 0.5 toward 2.5 by frame 120. Next(-3, 3) yields -3 to 2, so
                    // offsets reach roughly -7 to 5 pixels.
                    float intensity = .5f + (float)buildUpTime / 60;
                    // The last five frames of build-up hold still, just before the drop.
                    if (buildUpTime <= maxBuildUpTime - 5)
                    {
                        xOffset = Game1.randomNumberGen.Next(-3, 3) * intensity;
                        yOffset = Game1.randomNumberGen.Next(-3, 3) * intensity;
                    }
                    else
                    {
                        xOffset = 0;
                        yOffset = 0;
                    }
                    if (buildUpTime >= maxBuildUpTime)
                    {
                        state = State.attacking;
                        Sound.PlaySoundEvent(soundObject, "magic_cymbal_drop");
                        // Move adds 2 before each step, so the fall is 37, 39, 41 and so on pixels
                        // per frame.
                        this.velocity.Y = 35;
                        buildUpTime = 0;
                    }
                    break;

                case State.attacking:
                    Move();
                    buildUpTime++;
                    // Knocks the player up when they stand on a platform and down otherwise.
                    if (Game1.g.Player.CurrentPlat != null)
                        knockback.Y = -20;
                    else
                        knockback.Y = 20;
                    CheckPlayerCollisions();
                    if (buildUpTime >= 20)
                    {
                        state = State.dead;
                    }
                    break;

                case State.dead:
                    Move();
                    // Alpha drops by 1/15 per frame, so the fade takes about 15 frames before the
                    // sound object is cleared.
                    if(alpha > 0)
                        alpha -= .2f / 3f;
                    else
                        ClearSoundObject();
                    break;
            }
        }

        public void Move()
        {
            velocity.Y += 2;
            position += velocity;
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            vitalRec.Y = rec.Y + rec.Height - 30;
        }

        public override void Draw(SpriteBatch s)
        {
            s.Draw(Game1.g.EnemySpriteSheets["Magic Cymbal"], new Rectangle((int)(rec.X + xOffset), (int)(rec.Y + yOffset), rec.Width, rec.Height), Color.White * alpha);
        }
    }
}
