/*
 * A one-shot lightning strike that shows a four-frame bolt for 15 updates and can stun what it
 * hits. Each update it refreshes the enemy, object and boss lists from the current map and counts
 * down. It picks the animation frame from the remaining time and runs one widened collision check
 * at time 7. At time 0 it marks itself dead and releases its sound object, and Draw stops
 * rendering it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    public class SS1LightningBolt : SkillProjectile
    {
        /// <summary>
        /// The strike area passed at construction; both the drawn bolt and the collision box are
        /// placed from it.
        /// </summary>
        Rectangle lightningRec;
        int lightningTime;
        int lightningFrame;
        int lightningNum = 1;
        public SS1LightningBolt(Rectangle r, float dam, Vector2 kb, int hitPause, int shake, int shakeTim, Game1 g, string hitSoundName, int damageToObjects, string skillName, Player player,
            int stunTime, int stunChance, Skill skill) :
        base(Game1.whiteFilter, r, 0, Vector2.Zero, 0f, dam, kb, hitPause, shake, shakeTim, 0, g, true, 100, new Rectangle(), true, AttackType.AttackTypes.Lightning, AttackType.RangedOrMelee.Ranged, hitSoundName, damageToObjects, skillName, player, skill)
        {
            lightningTime = 15;
            lightningRec = r;

            // Next(1, 5) yields 1 to 4, choosing one of the sheet's bolt strips; 3 falls to the
            // final else branch.
            lightningNum = Game1.randomNumberGen.Next(1, 5);
            statusEffect = Skill.StatusEffect.Stun;
            this.statusEffectChance = stunChance;
            this.statusEffectTime = stunTime;
        }

        /// <summary>
        /// Each frame is 240x323, and lightningFrame 0-3 steps across a strip in 240-pixel columns.
        /// </summary>
        public Rectangle GetLightningSourceRec()
        {
            if (lightningNum == 1)
                return new Rectangle(lightningFrame * 240, 796, 240, 323);
            else if (lightningNum == 2)
                return new Rectangle(lightningFrame * 240, 1120, 240, 323);
            else if (lightningNum == 4)
                return new Rectangle(960 + lightningFrame * 240, 796, 240, 323);
            else
                return new Rectangle(lightningFrame * 240, 1444, 240, 323);
        }

        public override void Update()
        {
            if (soundObject == null)
            {
                soundObject = Sound.AssignSoundObject(this);
            }
            else
            {
                Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y, 0);
            }

            // These lists are reread every update, so CheckCollisions sees the enemies and bosses
            // present at the moment of the strike.
            this.enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
            this.interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            this.currentBoss = game.CurrentChapter.CurrentBoss;
            this.secondBoss = game.CurrentChapter.SecondBoss;
            // The decrement comes first, so the first update sees 14. Frame 0 covers 14-10, frame
            // 1 covers 9-7, frame 2 covers 6-4 and frame 3 covers 3-0.
            lightningTime--;

            if (lightningTime > 9)
                lightningFrame = 0;
            else if (lightningTime > 6)
                lightningFrame = 1;
            else if (lightningTime > 3)
                lightningFrame = 2;
            else
                lightningFrame = 3;

            if (lightningTime <= 0)
            {
                dead = true;
                Sound.UnassignSoundObject(soundObject);
            }

            // The check runs only at the single value 7, the eighth update, so each bolt hits at
            // most once. The box is widened by 25 pixels on each side.
            if (lightningTime == 7)
            {
                this.CheckCollisions(new Rectangle(this.lightningRec.X - 25, this.lightningRec.Y, this.lightningRec.Width + 50, this.lightningRec.Height));
            }
        }

        public override void Draw(SpriteBatch s)
        {
            if (dead == false)
            {
                s.Draw(Game1.skillAnimations[this.skillName], new Rectangle(lightningRec.X - 60, lightningRec.Y, 240, 323), GetLightningSourceRec(), Color.White);
            }
        }
    }
}
