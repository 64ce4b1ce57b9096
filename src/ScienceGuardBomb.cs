/*
 * Runs a bomb that charges, explodes and then goes dead. Update drives a state machine on
 * moveframe: frame 32 starts the explosion, with a sound and a camera shake scaled by the player's
 * distance. From that point players are checked for hits until frame 35, and frame 37 marks the
 * bomb dead. On one map the explosion can also free a captured ally once. Draw picks a sprite
 * sheet by type and moveframe.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace CynoNix
{
    public class ScienceGuardBomb : Projectile
    {
        int maxBuildUpTime = 300;
        int buildUpTime = 0;


        /// <summary>
        /// Never set in the constructor, so every bomb starts in buildingUp, the enum's first
        /// value.
        /// </summary>
        public State state;

        public Type type;

        public ScienceGuardBomb(int x, int y, int damage, int size = 300, int maxBuildUpTime = 300, int level = 30, Type t = Type.karin) : base(x, y, 10000, Vector2.Zero, 0, damage, new Vector2(size/15, -10),5,5,0, ProjType.arrow, level, true)
        {
            this.damage = damage;
            rec = new Rectangle(x, y, size, (int)(size*0.625f));
            // The offsets here are replaced just below. The hit square is 0.4 of size and centred
            // on rec; for size 300, rec is 300x187 and the square is 120x120.
            vitalRec = new Rectangle(rec.X + 256, rec.Y + 114, (int)(size * 0.4f), (int)(size * 0.4f));
            vitalRec.X = rec.Center.X - vitalRec.Width / 2;
            vitalRec.Y = rec.Center.Y - vitalRec.Height / 2;
            this.maxBuildUpTime = maxBuildUpTime;
            type = t;
        }
        public override void Update()
        {
            UpdateSoundObject();
            switch (state)
            {
                case State.buildingUp:
                    // Plays the start sound only on the first build-up step, while moveframe is
                    // still 0.
                    if (frameTimer == 5 && moveframe == 0)
                    {
                        Sound.PlaySoundEvent(soundObject, "karin_bomb_start");
                    }
                    frameTimer--;
                    if (frameTimer <= 0)
                    {
                        moveframe++;
                        frameTimer = 5;
                        if(moveframe == 32)
                        {
                            state = State.exploding;
                            Sound.PlaySoundEvent(soundObject, "karin_bomb_explode");

                            // Same distance scaling as the laser but from 1500 px and times 2.5,
                            // so the shake is 0 beyond 1500 px and at most 10.
                            float shakeamount = 1500f / Vector2.Distance(new Vector2(rec.Center.X, rec.Center.Y), new Vector2(Game1.g.Player.Rec.Center.X, Game1.g.Player.Rec.Center.Y));
                            if (shakeamount < 1)
                            {
                                shakeamount = 0f;
                            }
                            if (shakeamount > 4)
                            {
                                shakeamount = 4;
                            }
                            shakeamount *= 2.5f;
                            Game1.g.Camera.ShakeCamera(3, shakeamount, false);
                        }
                    }
                    break;
                case State.exploding:
                    frameTimer--;
                    if(frameTimer <= 0)
                    {
                        moveframe++;
                        frameTimer = 5;
                        if(moveframe == 37)
                        {
                            state = State.dead;
                            dead = true;
                            ClearSoundObject();
                        }
                    }

                    // Hits count only on the early explosion frames; frames 35 and 36 are fade-out
                    // only.
                    if(moveframe < 35)
                    {
                        CheckPlayerCollisions();
                    }

                    if(Game1.g.CurrentChapter.CurrentMap is BackwardsScience102 && Game1.g.ChapterFour.ChapterBooleans["freedRangedSpecialist"] == false)
                    {
                        if(vitalRec.Intersects((Game1.g.CurrentChapter.CurrentMap as BackwardsScience102).rangedSpecialist.VitalRec))
                        {
                            // The flag is set before the rescue runs, so the outer check blocks
                            // any later bomb from freeing the ally again.
                            Game1.g.ChapterFour.ChapterBooleans["freedRangedSpecialist"] = true;
                            (Game1.g.CurrentChapter.CurrentMap as BackwardsScience102).rangedSpecialist.Rescue(true);
                        }
                    }

                    break;
            }
        }
        public override void Draw(SpriteBatch s)
        {
            if(type == Type.karin)
            {
                // The sprite key is built from moveframe, so each frame number needs a matching
                // entry in EnemySpriteSheets.
                s.Draw(Game1.g.EnemySpriteSheets["bomb" + moveframe], rec, Color.White);
            }
            else
            {
                s.Draw(Game1.g.EnemySpriteSheets["bot_bomb" + moveframe], rec, Color.White);
            }
        }

        public enum State
        {
            buildingUp,
            exploding,
            dead
        }
        public enum Type
        {
            karin,
            bot
        }
    }
}
