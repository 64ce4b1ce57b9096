/*
 * Drives a ground-ring attack that moves along its velocity, advances a frame counter on a tick
 * countdown, tests hits only in a short frame window and then marks itself dead. Draw reads the
 * same moveframe, so the ring strip picked by moleType only shows for the frames Update has
 * reached. The FauxPowMole list is updated and drawn alongside the ring on every call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace CynoNix
{
    public class SomeKnockupObject : SkillProjectile
    {
        private int moleType;

        private Rectangle ringRec;
        private List<FauxPowMole> moles;

        /// <summary>
        /// The ring fills r and launches with kb; it only hurts when doesDamage. Bigger rings
        /// (higher moleType) bring more moles.
        /// </summary>
        public SomeKnockupObject(Texture2D tex, Rectangle r, float dam, Vector2 kb, string bankName, int damageToObjects, string skillName, int moleType, Player player, Skill skill, bool doesDamage)
            : base(tex, r, 0, Vector2.Zero, 0, doesDamage ? dam : 0, kb, 1, 2, 2, 0, Game1.g, true, 1000, new Rectangle(), player.FacingRight,
                  AttackType.AttackTypes.Blunt, AttackType.RangedOrMelee.Ranged, bankName + "_hit", damageToObjects, skillName, player, skill)
        {
            this.moleType = moleType;
            ringRec = r;
            frameTimer = 2;
            moles = new List<FauxPowMole>();
            for (int i = 0; i < moleType + 2; i++)
            {
                moles.Add(new FauxPowMole(tex, new Vector2(r.X + (i + 1) * r.Width / (moleType + 3), r.Bottom - 40), i * 3));
            }
        }

        /// <summary>
        /// Each mole type is a vertical strip of rows, one row per frame; for type 1 at moveframe 2
        /// the source is y = 590 + 2*59 = 708, size 761x59. Any other type yields an empty
        /// rectangle, so the ring draws nothing.
        /// </summary>
        public Rectangle GetSourceRectangle()
        {
            switch (moleType)
            {
                case 0:
                    return new Rectangle(0, 227 + moveframe * 55, 693, 55);
                case 1:
                    return new Rectangle(0, 590 + moveframe * 59, 761, 59);
                case 2:
                    return new Rectangle(0, 688 + moveframe * 62, 728, 62);
                case 3:
                    return new Rectangle(2182, 1731 + moveframe * 79, 1029,79);
            }
            return new Rectangle();
        }

        public override void Update()
        {
            if (soundObject == null)
                soundObject = Sound.AssignSoundObject(this);
            else
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);

            //update targetable stuff
            enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
            interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            currentBoss = game.CurrentChapter.CurrentBoss;
            secondBoss = game.CurrentChapter.SecondBoss;

            // floatPosition holds the float position so fractional speed accumulates; rec is truncated to
            // whole pixels from it every tick.
            floatPosition += normalizedVelocity*speed;
            rec.X = (int)floatPosition.X;
            rec.Y = (int)floatPosition.Y;

            frameTimer--;

            foreach (FauxPowMole m in moles)
                m.Update();

            // Hits are tested only on moveframes 2 and 3, which last 5 ticks each, giving a
            // 10-tick window.
            if(moveframe==2||moveframe==3)
                CheckCollisions();

            // After a frame ends, frame 1 lasts 2 ticks and every later frame lasts 5; reaching
            // frame 20 ends the effect and releases its sound object.
            if (frameTimer <= 0)
            {
                frameTimer = 5;
                moveframe++;
                if (moveframe < 2)
                    frameTimer = 2;
                if (moveframe == 20)
                {
                    dead = true;
                    Sound.UnassignSoundObject(soundObject);
                }
            }
            
        }

        public override void Draw(SpriteBatch s)
        {
            if (moleType == 3)
                s.Draw(texture, new Rectangle(ringRec.X + 204, ringRec.Y-425, 612, 420), new Rectangle(387 + moveframe * 612, 1154, 612, 420), Color.White);
            
            if(moveframe > 0&&moveframe<5)
            s.Draw(texture, ringRec, GetSourceRectangle(), Color.White);

            foreach (FauxPowMole m in moles)
                m.Draw(s);
        }
    }
}
