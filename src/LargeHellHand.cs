/*
 * Spawns a row of up to eight hands that rise from the ground one after another, and each hand
 * hurts players only in the middle of its own animation. The projectile starts with a single hand.
 * When a hand reaches frame 2 it appends the next hand one fixed step further in the facing
 * direction, so the row grows outward as a chain. Each update walks the list once to advance
 * frames, spawn new hands and test hits. The projectile dies when the eighth hand has played out,
 * and drawing puts the odd-indexed hands behind the even ones.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class LargeHellHand : Projectile
    {
        /// <summary>
        /// Hand is a value type, and the List indexer returns a copy. Update therefore copies an
        /// element out, changes the copy and writes it back.
        /// </summary>
        public struct Hand
        {
            public int frame;
            public int frameDelay;
            public bool active;
            public Rectangle rec;
        }
        /// <summary>
        /// Index parity matters here: even entries are full-size front hands and odd entries are
        /// the smaller, translucent back row.
        /// </summary>
        List<Hand> hands;
        /// <summary>
        /// Caps the list length. Reaching this count both stops spawning and enables the death
        /// check at the end of Update.
        /// </summary>
        int handNumber = 8;
        int horizontalDistanceBetweenHands = 193;
        float backgroundHandSize = 0.93f;
        public LargeHellHand(int x, int y, Vector2 vel, int dam, Vector2 kb, bool facingRight, int level)
            :base(x,y,-1,vel,0,dam,kb,2,3,-1, ProjType.hellHandSmall, level, false)
        {
            hands = new List<Hand>();
            Hand h = new Hand();
            h.active = true;
            h.frameDelay = 3;
            h.rec = new Rectangle(x, y, 246, 245);
            hands.Add(h);
            this.facingRight = facingRight;
            // These values replace the field initializers, so each hand steps 110 pixels from the
            // last and back hands are 90 percent size, for example 221 by 220.
            horizontalDistanceBetweenHands = 110;
            backgroundHandSize = 0.9f;
        }

        public override void Update()
        {
            // Count is read again on every pass, so a hand appended during this loop is also
            // updated in the same call.
            for(int i = 0; i < hands.Count; i++)
            {
                if (!hands[i].active)
                    continue;
                Hand temp = hands[i];
                temp.frameDelay--;
                // This tests the stored delay, which still holds its value from before this
                // update's decrement. With a reset of 3, a hand advances one frame every fourth
                // update.
                if(hands[i].frameDelay <= 0)
                {
                    temp.frame++;
                    temp.frameDelay = 3;
                    // Hands past frame 14 are only flagged, never removed, so indices stay stable
                    // and the count comparison with handNumber still holds.
                    if(temp.frame > 14)
                    {
                        temp.active = false;
                    }
                    // This fires only on the update where the frame turns to 2, so each hand
                    // spawns at most one successor, placed relative to itself, until the list
                    // holds handNumber hands.
                    if(temp.frame == 2 && hands.Count != handNumber)
                    {
                        Hand h = new Hand();
                        // The current count is the index the new hand will get. Example facing
                        // right with the first hand at X 500: hand 1 lands at 610 as a scaled back
                        // hand 3 pixels higher, and hand 2 lands at 720 at full size.
                        if (hands.Count % 2 == 0)
                        {
                            if (facingRight)
                            {
                                h.rec = new Rectangle(hands[i].rec.X + horizontalDistanceBetweenHands, hands[i].rec.Y, 246, 245);
                            }
                            else
                            {
                                h.rec = new Rectangle(hands[i].rec.X - horizontalDistanceBetweenHands, hands[i].rec.Y, 246, 245);
                            }
                        }
                        else
                        {
                            if (facingRight)
                            {
                                h.rec = new Rectangle(hands[i].rec.X + horizontalDistanceBetweenHands, hands[i].rec.Y - 3, (int)(246 * backgroundHandSize), (int)(245 * backgroundHandSize));
                            }
                            else
                            {
                                h.rec = new Rectangle(hands[i].rec.X - horizontalDistanceBetweenHands, hands[i].rec.Y - 3, (int)(246 * backgroundHandSize), (int)(245 * backgroundHandSize));
                            }
                        }
                        h.active = true;
                        // A first delay of 5, longer than the later reset of 3, holds each new
                        // hand on frame 0 a little longer.
                        h.frameDelay = 5;
                        hands.Add(h);
                    }
                }
                // Writes the changed copy back into the list; without this, the frame, delay and
                // active changes would be lost.
                hands[i] = temp;
                // Damage applies only on frames 5 to 8 and only while the player has no
                // invincibility time left, so one hand cannot hit on every update.
                if(Game1.g.Player.CheckIfHit(hands[i].rec) && Game1.g.Player.InvincibleTime <= 0 && hands[i].frame > 4
                    && hands[i].frame < 9)
                {
                    Game1.g.Player.TakeDamage(damage,level, GameObject.DamageType.normal);
                    Hand h = hands[i];
                    // Knocks the player away from the hand's center: rightward when the hand is to
                    // the player's left, leftward otherwise.
                    if (h.rec.Center.X < Game1.g.Player.VitalRec.Center.X)
                    {
                        Game1.g.Player.KnockPlayerBack(new Vector2(3, -3), 45);
                    }
                    else
                    {
                        Game1.g.Player.KnockPlayerBack(new Vector2(-3, -3), 45);
                    }
                    Game1.g.Player.HitPauseTimer = 1;
                    Game1.camera.ShakeCamera(3, 1, false);
                    MyGamePad.SetRumble(3, (float)((float)(cameraShake / 100.0f) * 10.0f));
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(hands[i].rec,Game1.g.Player.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0.0f);
                }
                if (Game1.g.coOpMode && Game1.g.Player2.CheckIfHit(hands[i].rec) && Game1.g.Player2.InvincibleTime <= 0 && hands[i].frame > 4
                    && hands[i].frame < 9)
                {
                    Game1.g.Player2.TakeDamage(damage, level, GameObject.DamageType.normal);
                    Hand h = hands[i];
                    if (h.rec.Center.X < Game1.g.Player2.VitalRec.Center.X)
                    {
                        Game1.g.Player2.KnockPlayerBack(new Vector2(3, -3), 45);
                    }
                    else
                    {
                        Game1.g.Player2.KnockPlayerBack(new Vector2(-3, -3), 45);
                    }
                    Game1.g.Player2.HitPauseTimer = 1;
                    Game1.camera.ShakeCamera(3, 1, false);
                    MyGamePad.SetRumble(3, (float)((float)(cameraShake / 100.0f) * 10.0f));
                    Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(hands[i].rec, Game1.g.Player2.VitalRec), facingRight, Skill.SkillEffectType.Impact, 0.0f);
                }
            }
            // The last hand spawned is also the last to finish, so its inactive flag marks the end
            // of the whole row.
            if(hands.Count == handNumber && !hands[handNumber-1].active)
            {
                dead = true;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            for(int i = 0; i < hands.Count; i++)
            {
                // Back hands are drawn first at 60 percent opacity, so the full-size front hands
                // drawn next overlap them.
                if(i % 2 != 0 && hands[i].active)
                {
                    if (facingRight)
                    {
                        // Frames sit side by side in one row of 246 by 245 cells, so the frame
                        // number selects the column.
                        s.Draw(Game1.g.EnemySpriteSheets["Commander Anubis"], hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White * 0.6f, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);

                    }
                    else
                    {
                        s.Draw(Game1.g.EnemySpriteSheets["Commander Anubis"], hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White * 0.6f, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                    }
                }
            }
            for (int i = 0; i < hands.Count; i++)
            {
                if (i % 2 == 0 && hands[i].active)
                {
                    if (facingRight)
                    {
                        s.Draw(Game1.g.EnemySpriteSheets["Commander Anubis"], hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White, 0.0f, Vector2.Zero, SpriteEffects.None, 0.0f);

                    }
                    else
                    {
                        s.Draw(Game1.g.EnemySpriteSheets["Commander Anubis"], hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                    }
                }
            }
        }
    }
}
