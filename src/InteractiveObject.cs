/*
 * Holds the shared state of a hittable world object: its rectangle, health, an optional skill gate
 * and a lazily attached Wwise emitter. TakeHit lowers health and uses hitType to choose between a
 * hit sound and a destroy sound, depending on whether health is still positive.
 * CheckSkillRequirements tests an attacking skill against the gate stored by SetSkillRequirements.
 * Update drives UpdateSoundObject each frame. Its first call assigns the emitter and may start a
 * looping event, and later calls keep the emitter on the rectangle's center. ClearSoundObject
 * frees that emitter, so it relies on Update having run at least once.
 */
namespace CynoNix {
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;

    public class InteractiveObject {
        public string uniqueID;
        public Skill.SkillTag skillTag;
        public Skill.SkillTier skillTier;
        /// <summary>
        /// With skillLevel at 0 and hasSkillRequirements false, CheckSkillRequirements accepts any
        /// skill until SetSkillRequirements is called.
        /// </summary>
        public int skillLevel = 0;
        public bool hasSkillRequirements = false;
        public int frameState = 0;
        public bool finished;
        protected Texture2D sprite;
        protected Rectangle rec;
        /// <summary>
        /// Only the later-update branch of UpdateSoundObject writes this, copying rec just before
        /// the emitter is moved.
        /// </summary>
        protected Rectangle previousRec;
        public Vector2 position;
        protected int health;
        protected int maxHealth;
        protected Game1 game;
        protected object drop;
        protected string enemyDrop;
        public bool passable;
        protected StoryItem storyItem;
        protected Rectangle vitalRec;
        protected bool foreground;
        protected bool isHidden;
        /// <summary>
        /// Stays null until the first UpdateSoundObject call, and ClearSoundObject dereferences it
        /// without a check.
        /// </summary>
        public WwiseSoundObject soundObject;
        /// <summary>
        /// Selects the sound pair TakeHit plays; none plays nothing, and cork plays one event
        /// whether or not the hit destroys.
        /// </summary>
        public enum HitType {
            none = 0,
            stoneLarge = 1,
            stoneSmall = 2,
            metal = 3,
            banana = 4,
            cork = 5
        }

        public HitType hitType = HitType.none;
        public int frameTimer = 5;
        public bool facingRight = true;
        public bool canBeHit = true;

        public bool Foreground {
            get {
                return this.foreground;
            }
            set {
                this.foreground = value;
            }
        }


        public bool IsHidden {
            get {
                return this.isHidden;
            }
            set {
                this.isHidden = value;
            }
        }

        public Rectangle Rec {
            get {
                return this.rec;
            }
            set {
                this.rec = value;
            }
        }

        /// <summary>
        /// Writes straight into the rec field, which works because rec is a field; a Rectangle read
        /// through the Rec property is a struct copy and could not be changed this way.
        /// </summary>
        public int RecX {
            get {
                return this.rec.X;
            }
            set {
                this.rec.X = value;
            }
        }

        public int RecY {
            get {
                return this.rec.Y;
            }
            set {
                this.rec.Y = value;
            }
        }

        public Rectangle VitalRec {
            get {
                return this.vitalRec;
            }
            set {
                this.vitalRec = value;
            }
        }

        public bool Finished {
            get {
                return this.finished;
            }
            set {
                this.finished = value;
            }
        }

        public int Health {
            get {
                return this.health;
            }
            set {
                this.health = value;
            }
        }

        public int MaxHealth {
            get {
                return this.maxHealth;
            }
            set {
                this.maxHealth = value;
            }
        }

        public int State {
            get {
                return this.frameState;
            }
            set {
                this.frameState = value;
            }
        }

        public Texture2D Sprite {
            get {
                return this.sprite;
            }
            set {
                this.sprite = value;
            }
        }

        /// <summary>
        /// Health and maxHealth stay 0 here, so TakeHit ignores every hit until a subclass or
        /// caller sets Health.
        /// </summary>
        public InteractiveObject(Game1 g, bool fore) {
            this.game = g;
            this.foreground = fore;
            this.vitalRec = default(Rectangle);
        }

        /// <summary>
        /// Nothing in this class clears hasSkillRequirements again once it is set.
        /// </summary>
        public void SetSkillRequirements(int skillLevel, Skill.SkillTag tag, Skill.SkillTier tier) {
            this.skillLevel = skillLevel;
            this.skillTag = tag;
            this.skillTier = tier;
            this.hasSkillRequirements = true;
        }

        /// <summary>
        /// Only the corner moves and the size is kept; the emitter catches up at the next
        /// UpdateSoundObject.
        /// </summary>
        public void NewPosition(int x, int y) {
            this.rec.X = x;
            this.rec.Y = y;
        }

        /// <summary>
        /// Hits are ignored once health is 0 or below. With health 3 and damage 1, health becomes 2
        /// and the hit sound plays. With health 1 and damage 5, health becomes -4 and the destroy
        /// sound plays.
        /// </summary>
        public virtual void TakeHit(int damage = 1) {
            if (this.health > 0) {
                this.health -= damage;
                if (this.hitType == HitType.stoneLarge) {
                    if (this.health > 0) {
                        Sound.PlaySoundEvent(this.soundObject, "object_breakable_stone_large_hit");
                    } else {
                        Sound.PlaySoundEvent(this.soundObject, "object_breakable_stone_large_destroy");
                    }
                }

                if (this.hitType == HitType.stoneSmall) {
                    if (this.health > 0) {
                        Sound.PlaySoundEvent(this.soundObject, "object_breakable_stone_small_hit");
                    } else {
                        Sound.PlaySoundEvent(this.soundObject, "object_breakable_stone_small_destroy");
                    }
                }

                if (this.hitType == HitType.metal) {
                    if (this.health > 0) {
                        Sound.PlaySoundEvent(this.soundObject, "object_barrel_metal_hit");
                    } else {
                        Sound.PlaySoundEvent(this.soundObject, "object_barrel_metal_destroy");
                    }
                }

                if (this.hitType == HitType.banana) {
                    if (this.health > 0) {
                        Sound.PlaySoundEvent(this.soundObject, "object_barrel_banana_hit");
                    } else {
                        Sound.PlaySoundEvent(this.soundObject, "object_barrel_banana_destroy");
                    }
                }

                if (this.hitType == HitType.cork) {
                    Sound.PlaySoundEvent(this.soundObject, "bottle_classroom_cork_hit");
                }
            }
        }

        /// <summary>
        /// Every condition must hold together, and a null skill fails whenever requirements exist.
        /// For example, with a requirement of level 2, a rank 3 skill that carries the tag and has
        /// a tier value of at least the required one passes, while rank 1 fails.
        /// </summary>
        public bool CheckSkillRequirements(Skill attackingSkill) {
            if (!this.hasSkillRequirements) {
                return true;
            }
            if (attackingSkill != null && 
                attackingSkill.SkillRank >= this.skillLevel &&
                attackingSkill.skillTags.Contains((Skill.SkillTag)this.skillTag) &&
                (int)attackingSkill.skillTier >= (int)this.skillTier) {
                return true;
            }
            return false;
        }

        public virtual void StopSound() {
        }

        /// <summary>
        /// Loops start only in the branch where the emitter is first assigned. A GoblinHut that
        /// becomes finished after its first update gets no fire loop from this method. Only the
        /// first matching type in the chain plays.
        /// </summary>
        public void UpdateSoundObject() {
            if (this.soundObject == null) {
                this.soundObject = Sound.AssignSoundObject(this);
                if (this is GoblinHut && (this as GoblinHut).finished && !this.isHidden) {
                    Sound.PlaySoundEvent(this.soundObject, "object_goblin_hut_fire_loop_start");
                } else if (this is Coffin && !this.finished) {
                    Sound.PlaySoundEvent(this.soundObject, "sarcophagus_loop_play");
                } else if (this is SawBlade) {
                    Sound.PlaySoundEvent(this.soundObject, "object_saw_play");
                } else if (this is Bubbles || this is ForegroundBubbles) {
                    Sound.PlaySoundEvent(this.soundObject, "object_bubble_play");
                } else if (this is CallynRock) {
                    Sound.PlaySoundEvent(this.soundObject, "object_comet_burn_loop_play");
                } else if (this is LivingLocker) {
                    Sound.PlaySoundEvent(this.soundObject, "object_locker_shimmer_play");
                } else if (this is SkillMeteor) {
                    Sound.PlaySoundEvent(this.soundObject, "chaotic_confutation_meteor_spawn");
                }
                // This check is separate from the chain above and tests the newly assigned emitter
                // for null. It then records each torch's emitter position once in the shared
                // static list.
                if (this is PyramidTorch && this.soundObject != null) {
                    Sound.UpdateSoundObjectPosition(this.soundObject, this.rec.Center.X, this.rec.Center.Y, 0);
                    if (!PyramidTorch.allPyramidTorches.Contains(this.soundObject.objectPosition)) {
                        PyramidTorch.allPyramidTorches.Add(this.soundObject.objectPosition);
                    }
                }
            } else {
                // For a rec of (100, 50, 40, 20), the emitter is placed at its center, (120, 60).
                this.previousRec = this.rec;
                Sound.UpdateSoundObjectPosition(this.soundObject, this.rec.Center.X, this.rec.Center.Y, 0);
            }
        }

        /// <summary>
        /// The base version only maintains the emitter, so an override that skips the base call
        /// stops both emitter assignment and position tracking.
        /// </summary>
        public virtual void Update() {
            this.UpdateSoundObject();
        }

        /// <summary>
        /// Sets finished before freeing the emitter, and it throws if no emitter was ever assigned.
        /// </summary>
        public virtual void ClearSoundObject() {
            this.finished = true;
            this.soundObject.FreeObject();
        }

        public virtual void Draw(SpriteBatch s) {
        }

        /// <summary>
        /// The default empty rectangle serves as the result for objects that have no sprite region.
        /// </summary>
        public virtual Rectangle GetSourceRec() {
            return default(Rectangle);
        }
    }
}
