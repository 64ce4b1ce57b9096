/*
 * Plays a short impact sprite for a skill hit. The constructor looks up the texture in
 * Game1.g.skillImpactEffects by the effect type's name, sizes and places a destination rectangle
 * from it, and picks the frame count, frame delay and rotation for that type. Update steps the
 * frame until HelperMethods.UpdateAnimation reports the end, then sets finished, and the frame
 * stays where it is from then on. Draw takes the current frame from GetSourceRec and mirrors the
 * sprite when facingRight is false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SkillEffect
    {
        public Rectangle rec;
        public int frame;
        public int frameDelay = 5;
        public int maxFrame;
        public int maxFrameDelay;
        public float rotation;
        public bool finished;
        public bool facingRight;
        public string effectType;
        public Skill.SkillEffectType skillEffectType;

        public SkillEffect(Rectangle rec, bool facingRight, Skill.SkillEffectType type, float rotate = 0)
        {
            skillEffectType = type;
            this.rec = rec;
            this.facingRight = facingRight;
            rotation = rotate;

            // Lightning, LightningAlt and Fire keep these 1.5-scaled sizes and show the whole
            // texture as a single frame; Slash and Impact replace or divide them below.
            int width = (int)(Game1.g.skillImpactEffects[skillEffectType.ToString()].Width * 1.5f);
            int height = (int)(Game1.g.skillImpactEffects[skillEffectType.ToString()].Height * 1.5f);

            switch (skillEffectType)
            {
                case Skill.SkillEffectType.Lightning:
                case Skill.SkillEffectType.LightningAlt:
                case Skill.SkillEffectType.Fire:
                    maxFrame = 0;
                    maxFrameDelay = 10;
                    break;
                case Skill.SkillEffectType.Slash:
                    width = (int)(Game1.g.skillImpactEffects[skillEffectType.ToString()].Width * 1.0f);
                    height = (int)(Game1.g.skillImpactEffects[skillEffectType.ToString()].Height * 1.0f);
                    maxFrame = 3;
                    maxFrameDelay = 2;
                    // The Slash texture is drawn at its own size and holds four frames side by
                    // side (frames 0 to 3), so one frame is a quarter of its width; Next(-90, 90)
                    // gives a whole angle from -90 to 89 degrees.
                    width /= 4;
                    if (!facingRight)
                    {
                        rotation = Game1.randomNumberGen.Next(-90, 90);
                    }
                    else
                    {
                        rotation = Game1.randomNumberGen.Next(-90, 90);
                    }
                    break;
                case Skill.SkillEffectType.Impact:
                    maxFrame = 2;
                    maxFrameDelay = 3;
                    // Impact holds three frames in a row at 1.5 scale, so one frame is a third of
                    // the width; its angle is any whole degree from 0 to 359.
                    width /= 3;
                    rotation = Game1.randomNumberGen.Next(360);
                    break;
            }
            // Only the size comes from the texture. The position is the hit rectangle's centre
            // minus a quarter of its size, so a hit at (100, 200, 80, 40) has centre (140, 220)
            // and puts the effect at (120, 210).
            this.rec = new Rectangle((int)(rec.Center.X - rec.Width * 0.25f), (int)(rec.Center.Y - rec.Height * 0.25f), width, height);
        }

        public Rectangle? GetSourceRec()
        {
            switch(skillEffectType)
            {
                case Skill.SkillEffectType.Lightning:
                case Skill.SkillEffectType.LightningAlt:
                case Skill.SkillEffectType.Fire:
                    return null;
                case Skill.SkillEffectType.Slash:
                    return new Rectangle(455 * frame, 0, 455, 187);
                case Skill.SkillEffectType.Impact:
                    return new Rectangle(135 * frame, 0, 135, 357);
                default:
                    return new Rectangle();
            }
        }

        public void Update()
        {
            if(finished == false)
            {
                if(HelperMethods.UpdateAnimation(ref frameDelay, maxFrameDelay, ref frame, maxFrame))
                {
                    finished = true;
                }
            }
        }

        public void Draw(SpriteBatch s)
        {  
            SpriteEffects eff = facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
            // Rotation is kept in degrees and multiplied by pi/180 here, because SpriteBatch takes
            // radians.
            s.Draw(Game1.g.skillImpactEffects[skillEffectType.ToString()], rec, GetSourceRec(), Color.White, (float)((double) this.rotation * 0.017453292519943295), new Vector2(this.rec.Width * 1.5f * 0.25f, this.rec.Height * 1.5f * 0.25f), eff, 0.0f);
        }
    }
}
