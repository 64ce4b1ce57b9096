/*
 * Runs a thrown bomb through its states: it is armed by Throw, then spins along an arc for a fixed
 * number of frames and explodes with burning damage, before reloading back to ready. Update
 * advances flight, the explosion and the cooldown, and only simulates while the current map is the
 * one it was thrown on. The transform level passed to Throw chooses the explosion size, the sound
 * variant and the sprite row. Draw picks the texture from the owning skill's rank instead.
 */
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace CynoNix
{
    /// <summary>
    /// Skill projectile whose state decides what Update does; of its states, only flying,
    /// exploding, reloading and ready are entered by this code.
    /// </summary>
    public class Grenade : SkillProjectile
    {
        public enum State { ready, flying, opening, open, triggered, exploding, reloading, waiting = ready};
        private string mapName;

        public int timeActive;
        public int maxTimeActive;
        public int moveFrame;
        public int timeTriggered;
        public int reloadTimer;
        public Vector2 position;
        public Vector2 velocity;
        public Vector2 acceleration;
        private Rectangle rectangle;
        private Rectangle vitalRec;
        private Rectangle explosioNRec; 
        public int transformLevel;
        private Texture2D tex;
        private RandomizedKnockbackRange knockbackRanges;

        public State state;
        public int frameDelay = 5;
        public int maxCooldown = 300;
        public int explosionSize = 250;

        public Grenade(Texture2D tex, string bankName, string skillName, Player player, Skill skill) : 
            base(tex, new Rectangle(0, 0, 0, 0), 0, Vector2.Zero, 0f, 0f, Vector2.Zero, 0, 0, 0, 0, Game1.g, true, 1000, new Rectangle(), true, AttackType.AttackTypes.Blunt, AttackType.RangedOrMelee.Melee, "what_goes_around_hit", 0, skillName, player, skill)
        {
            this.tex = tex;
        }

        public Rectangle GetSourceRec()
        {
            switch (state)
            {
                case State.flying:
                    // Frames are 75 by 131. The column starts at x 2120 and shifts by moveframe;
                    // the row is chosen by transformLevel, so level 2 starts at y 262.
                    return new Rectangle((2120 + (moveframe * 75)), (transformLevel * 131), 75, 131);
                default:
                    return new Rectangle();
            }
        }

        public void Throw(Rectangle rec, int damage, Vector2 vel, int pierceAmount, string mapname, int transformLevel, float burnChance, int burnTime, float fireTickBetweenDamage)
        {
            state = State.flying;
            timeActive = 0;
            timeTriggered = 0;
            this.rec = rec;
            position.X = rec.X;
            position.Y = rec.Y;
            this.damage = damage;
            this.velocity = vel;
            frameDelay = 5;
            moveframe = 0;
            // The hit box is 40 pixels taller than rec and is kept 40 above it, which moves the
            // explosion centre upward.
            vitalRec = new Rectangle(rec.X, rec.Y, rec.Width, rec.Height + 40);
            this.mapName = mapname;
            // A random starting angle in degrees, so each bomb spins from a different orientation.
            rotation = Game1.randomNumberGen.Next(360);
            // Flight length in frames; the bomb explodes on the 21st flying Update.
            maxTimeActive = 20;
            // Burn settings from the caller are applied to whatever the explosion hits through
            // CheckCollisions.
            statusEffect = Skill.StatusEffect.Burn;
            statusEffectChance = burnChance;
            statusEffectTime = burnTime;
            this.fireTickBetweenDamage = fireTickBetweenDamage;

            knockbackRanges = new RandomizedKnockbackRange { minX = 5, maxX = 15, minY = -15, maxY = -8 };
            this.transformLevel = transformLevel;
            // Levels 0 and 1 explode at 400, and levels 2 and 3 at 450. Other levels keep the size
            // from the last throw.
            switch(transformLevel)
            {
                case 0:
                    explosionSize = 400;
                    break;
                case 1:
                    explosionSize = 400;

                    break;
                case 2:
                    explosionSize = 450;
                    break;
                case 3:
                    explosionSize = 450;
                    break;
            }

            damageToObjects = 2;
            hitSoundsLeftThisAttack = 2;
            enemiesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
            bossesHitThisAttack.Clear();
            hasHitEnemy = false;
        }

        public void ClearShot()
        {
            state = State.reloading;
            reloadTimer = maxCooldown;
      
            if (soundObject != null)
            {
                Sound.UnassignSoundObject(soundObject);
                soundObject = null;
            }
        }

        public override void Update()
        {
            if (state == State.reloading)
            {
                reloadTimer--;
                if (reloadTimer <= 0)
                    state = State.ready;
            }
            else if (state != State.ready && Game1.g.CurrentChapter.CurrentMap.MapName == mapName)
            {

                if (soundObject == null)
                {
                    soundObject = Sound.AssignSoundObject(this);
            
                    // Chooses the explosion sound variant once, when the sound object is first
                    // assigned. Levels 0 to 2 map to lvl1 to lvl3, and any other level to lvl4.
                    if (transformLevel == 0)
                    {
                        Sound.WwiseSetSwitch(soundObject, "droppin_bombs", "lvl1");
                    }
                    else if(transformLevel == 1)
                    {
                        Sound.WwiseSetSwitch(soundObject, "droppin_bombs", "lvl2");
                    }
                    else if (transformLevel == 2)
                    {
                        Sound.WwiseSetSwitch(soundObject, "droppin_bombs", "lvl3");
                    }
                    else
                    {
                        Sound.WwiseSetSwitch(soundObject, "droppin_bombs", "lvl4");

                    }
                }
                else
                {
                    Sound.UpdateSoundObjectPosition(soundObject, rec.Center.X, rec.Center.Y);
                }

                enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
                interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
                currentBoss = game.CurrentChapter.CurrentBoss;
                secondBoss = game.CurrentChapter.SecondBoss;
                switch (state)
                {
                    case State.flying:
                        // Level 1 is held on its first frame; the other levels animate with a
                        // delay of 3.
                        if (transformLevel != 1)
                        {
                            HelperMethods.UpdateAnimation(ref frameDelay, 3, ref moveframe, 1);
                        }
                        else
                            moveframe = 0;

                        // Spin of one degree per frame, wrapping after 360.
                        rotation++;
                        if (rotation > 360)
                            rotation = 0;
                        timeActive++;
                        // Gravity and movement are applied twice per Update, so velocity grows by
                        // about 0.53 per frame. Because each step is truncated to whole pixels, a
                        // speed below 1 does not move the bomb.
                        velocity.Y += 80.0f / 300.0f;
                        position.X += (int)velocity.X;
                        position.Y += (int)velocity.Y;
                        velocity.Y += 80.0f / 300.0f;
                        position.X += (int)velocity.X;
                        position.Y += (int)velocity.Y;
                        if (timeActive > maxTimeActive)
                        {
                            // Same explosion shape as the decoy's. Size 450 gives a 450 by 337 box
                            // from (centreX − 225, centreY − 157).
                            explosioNRec = new Rectangle(vitalRec.Center.X - explosionSize / 2, vitalRec.Center.Y - (int)(explosionSize * 0.35f), explosionSize, (int)(explosionSize * 0.75f));
                            state = State.exploding;
                            game.Camera.ShakeCamera(8, 8);
                            Sound.PlaySoundEvent(soundObject, "droppin_bombs_explode");
                        }
                        break;
                    case State.exploding:
                        // Hits land only during the first three explosion frames.
                        if (moveframe < 3)
                            CheckCollisions(explosioNRec, explosioNRec, knockbackRanges);

                        // When the explosion animation reports completion, ClearShot starts the
                        // cooldown.
                        if (HelperMethods.UpdateAnimation(ref frameDelay, 5, ref moveframe, 6))
                        {
                            ClearShot();
                        }
                        break;
                }


                rec.X = (int)position.X;
                rec.Y = (int)position.Y;

                vitalRec.X = rec.X;
                vitalRec.Y = rec.Y - 40;
            }
        }
     
        public override void Draw(SpriteBatch s)
        {
            if (Game1.g.CurrentChapter.CurrentMap.MapName == mapName)
            {
                if (state == State.exploding)
                {
                    s.Draw(EffectsManager.deathSpriteSheet, explosioNRec, new Rectangle((int)moveframe * 400, 1216, 400, 300), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                }
                else
                {
                    // The texture goes by the owner's skill rank against its transform thresholds,
                    // checked from highest to lowest; the source frame still comes from
                    // transformLevel. The origin of (37.5, 65.5) is the middle of the 75 by 131
                    // frame, so the bomb rotates about rec's top-left point.
                    if (ownerSkill.SkillRank >= ownerSkill.transformLevels[2])
                        s.Draw((ownerSkill as DroppinBombs).rankFourSprite, rec.Location.ToVector2(), GetSourceRec(), Color.White, MathHelper.ToRadians(rotation), new Vector2(37.5f, 65.5f), 1, SpriteEffects.None, 0);
                    else if (ownerSkill.SkillRank >= ownerSkill.transformLevels[1])
                        s.Draw((ownerSkill as DroppinBombs).rankThreeSprite, rec.Location.ToVector2(), GetSourceRec(), Color.White, MathHelper.ToRadians(rotation), new Vector2(37.5f, 65.5f), 1, SpriteEffects.None, 0);
                    else if (ownerSkill.SkillRank >= ownerSkill.transformLevels[0])
                        s.Draw((ownerSkill as DroppinBombs).rankTwoSprite, rec.Location.ToVector2(), GetSourceRec(), Color.White, MathHelper.ToRadians(rotation), new Vector2(37.5f, 65.5f), 1, SpriteEffects.None, 0);
                    else
                        s.Draw(Game1.skillAnimations["Droppin' Bombs"], rec.Location.ToVector2(), GetSourceRec(), Color.White, MathHelper.ToRadians(rotation), new Vector2(37.5f, 65.5f), 1, SpriteEffects.None, 0);
                }
            }

        }
    }
}
