/*
 * Spawns a row of up to eight hands that rise one after another along the facing direction, each
 * with its own 15-frame animation that hits targets on frames 5 to 8. UpdateHands advances every
 * hand and also grows the list, because each hand that reaches frame 2 appends the next one a
 * fixed step further on. Hit bookkeeping lives on each Hand, not on the projectile: currentHand is
 * pointed at the hand being tested before CheckCollisions, and the overridden hit checks and
 * CheckPierce read and fill that hand's lists. The effect dies once the last of the eight hands
 * goes inactive.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class HellHand : SkillProjectile
    {
        List<Hand> hands;
        int handNumber = 8;
        /// <summary>
        /// The initial spacing and background scale set here are always replaced in the
        /// constructor.
        /// </summary>
        int horizontalDistanceBetweenHands = 193;
        float backgroundHandSize = 0.93f;
        bool largeHands;

        public override void Update()
        {
            UpdateSoundObjects();
            UpdateTargetLists();

            UpdateHands();
        }

        public void UpdateHands()
        {
            // The loop re-reads hands.Count, so a hand appended in this pass is also ticked in
            // this same pass.
            for (int i = 0; i < hands.Count; i++)
            {
                Hand addHand = hands[i];
                hands[i].frameDelay--;
                if (hands[i].frameDelay <= 0)
                {
                    addHand = hands[i];

                    addHand.frame++;
                    addHand.frameDelay = 3;

                    // Hands past frame 14 go inactive; only the last hand's flag decides when the
                    // whole effect ends.
                    if (addHand.frame > 14)
                        addHand.active = false;

                    // Each hand reaches frame 2 only once, so each one appends at most one
                    // successor, positioned relative to itself and not to the first hand.
                    if (addHand.frame == 2 && hands.Count != handNumber)
                    {
                        Hand newHand = new Hand();

                        // An even count means the new hand gets an even index and is a foreground
                        // hand; odd indexes are background hands, scaled down and raised 3 pixels.
                        // Example, large and facing right with the first hand at x=100: the hands
                        // sit at 100, 210, 320 and so on up to 870. Their Y values drift from y to
                        // y-3, then y-3, y-6, and so on, ending at y-12 for index 7.
                        if (hands.Count % 2 == 0)
                        {
                            float scale = 1f;
                            if (!largeHands)
                                scale = 0.8f;
                            if (facingRight)
                                newHand.rec = new Rectangle(hands[i].rec.X + horizontalDistanceBetweenHands, hands[i].rec.Y, (int)(246 * scale), (int)(245 * scale));
                            else
                                newHand.rec = new Rectangle(hands[i].rec.X - horizontalDistanceBetweenHands, hands[i].rec.Y, (int)(246 * scale), (int)(245 * scale));
                        }
                        else
                        {
                            if (facingRight)
                                newHand.rec = new Rectangle(hands[i].rec.X + horizontalDistanceBetweenHands, hands[i].rec.Y - 3, (int)(246 * backgroundHandSize), (int)(245 * backgroundHandSize));
                            else
                                newHand.rec = new Rectangle(hands[i].rec.X - horizontalDistanceBetweenHands, hands[i].rec.Y - 3, (int)(246 * backgroundHandSize), (int)(245 * backgroundHandSize));
                        }

                        newHand.active = true;
                        newHand.frameDelay = 5;
                        hands.Add(newHand);
                    }
                }
                hands[i] = addHand;

                // currentHand must be set before CheckCollisions, because the hit checks below
                // read its rec and lists instead of their r argument.
                currentHand = hands[i];
                // Frames 5 to 8 last 3 ticks each, so each hand can hit for 12 ticks.
                if (hands[i].frame > 4 && hands[i].frame < 9)
                    CheckCollisions(hands[i].rec);
            }

            // Only the eighth hand is checked, since it is the last to be spawned and the last to
            // expire.
            if (hands.Count == handNumber)
                if (!hands[handNumber - 1].active)
                {
                    dead = true;
                    Sound.UnassignSoundObject(soundObject);
                }
        }

        public override void Draw(SpriteBatch s)
        {
            // Background hands at odd indexes are drawn first at 60% opacity so that the
            // foreground hands overlap them. The source column is 246 * frame, so frame 6 reads x
            // = 1476.
            for (int i = 0; i < hands.Count; i++)
            {
                if (i % 2 != 0 && hands[i].active)
                {
                    if (facingRight)
                        s.Draw(texture, hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White* 0.6f);
                    else
                        s.Draw(texture, hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White * 0.6f, 0, Vector2.Zero, SpriteEffects.FlipHorizontally,0);
                }
            }

            for (int i = 0; i < hands.Count; i++)
            {
                if (i % 2 == 0 && hands[i].active)
                {
                    if (facingRight)
                        s.Draw(texture, hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White);
                    else
                        s.Draw(texture, hands[i].rec, new Rectangle(246 * hands[i].frame, 0, 246, 245), Color.White, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                }
            }
        }

        //check collisions stuff
        Hand currentHand;

        public class Hand
        {
            //frame, delay, rec, active
            public int frame;
            public int frameDelay;
            public bool active;

            public Rectangle rec;

            /// <summary>
            /// Each hand keeps its own hit lists, so a target is hit at most once per hand but can
            /// be hit again by a later hand.
            /// </summary>
            public List<Enemy> enemiesHitThisAttack;
            public List<Boss> bossesHitThisAttack;
            public List<InteractiveObject> interactiveObjectsThisAttack;

            public Hand()
            {
                enemiesHitThisAttack = new List<Enemy>();
                bossesHitThisAttack = new List<Boss>();
                interactiveObjectsThisAttack = new List<InteractiveObject>();
            }

        }

        /// <summary>
        /// Only the first hand is created here; its size, the spacing and the background scale
        /// depend on the large flag. Large: 246x245, 110 apart, background 0.9. Small: 196x196, 90
        /// apart, background 0.7. Small foreground hands later use 0.8 scale, giving the same
        /// 196x196.
        /// </summary>
        public HellHand(Texture2D tex, int x, int y, float dam, Vector2 kb, int hitPause, int shake, int shakeTim, Game1 g, bool facingRite, string hitSoundName, int damageToObjects, string skillName, Player player, Skill skill, bool large)
            : base(tex, new Rectangle(), 1, Vector2.Zero, 0, dam, kb, hitPause, shake, shakeTim, 0, g, true, 1000, new Rectangle(), facingRite, AttackType.AttackTypes.none, AttackType.RangedOrMelee.Ranged, hitSoundName, damageToObjects, skillName, player, skill)
        {
            largeHands = large;
            hands = new List<Hand>();
            Hand origHand = new Hand();
            origHand.active = true; origHand.frameDelay = 3;
            facingRight = facingRight;
            if (!large)
            {
                origHand.rec = new Rectangle(x, y, 196, 196);
                horizontalDistanceBetweenHands = 90;
                backgroundHandSize = 0.7f;
            }
            else
            {
                origHand.rec = new Rectangle(x, y, 246, 245);
                horizontalDistanceBetweenHands = 110;
                backgroundHandSize = 0.9f;
            }
            hands.Add(origHand);
        }

        public override bool CheckIfCanHitEnemy(Enemy en, Rectangle r)
        {
            if (en.CanBeHit && !en.Respawning && !currentHand.enemiesHitThisAttack.Contains(en) && currentHand.rec.Intersects(en.VitalRec))
                return true;
            return false;
        }
        public override bool CheckIfCanHitObject(InteractiveObject intObj, Rectangle r)
        {
            // Objects are hit only if damageToObjects is positive and the owning skill meets the
            // object's requirements.
            if (!intObj.Finished && !intObj.IsHidden && intObj.canBeHit && !currentHand.interactiveObjectsThisAttack.Contains(intObj) && damageToObjects > 0 && intObj.CheckSkillRequirements(ownerSkill) && currentHand.rec.Intersects(intObj.VitalRec))
                return true;
            return false;
        }
        public override bool CheckIfCanHitBoss(Boss currentBoss, Rectangle r)
        {
            // Bosses are hittable only while the chapter is in a boss fight.
            if (game.CurrentChapter.BossFight && currentBoss.CanBeHurt && !currentHand.bossesHitThisAttack.Contains(currentBoss) && currentHand.rec.Intersects(currentBoss.VitalRec))
                return true;
            return false;
        }

        /// <summary>
        /// Records the struck target in the current hand's list, so the same hand will not hit it
        /// again.
        /// </summary>
        public override void CheckPierce(object obj)
        {
            if (obj is Enemy)
                currentHand.enemiesHitThisAttack.Add(obj as Enemy);
            else
            {
                if (obj is InteractiveObject)
                    currentHand.interactiveObjectsThisAttack.Add(obj as InteractiveObject);
                else if (obj is Boss)
                    currentHand.bossesHitThisAttack.Add(obj as Boss);
            }
        }

        /// <summary>
        /// The horizontal knockback is returned for every target, whatever its type.
        /// </summary>
        public override float SetKnockback(object en)
        {
            return knockback.X;
        }
    }
}
