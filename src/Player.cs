/*
 * Daryl: moves, jumps, ducks and sprints on the current map's platforms, uses the four equipped
 * skills and the utility skill, takes hits with knockback, stun, poison and burning, and dies.
 * It also keeps his progress (level, experience, karma and social rank, money, textbooks), his
 * skills, passives, story items, loot, equipment and bios. Input comes from the overridable
 * queries that Player1 (keyboard and first pad) and Player2 (second pad) answer; a bare Player
 * (the decoy dummy) gets no input. Cutscenes drive him through the Cutscene* methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// State is kept in playerState plus separate flags (KnockedBack, isStunned, knockedDown,
    /// heldByEnemy, Ducking, Sprinting, AttackFloating); Update, Animate, SourceRec and the damage
    /// methods each test these in their own order, so a new status has to be handled in all of
    /// them.
    /// </summary>
    public class Player : GameObject
    {
        /// <summary>
        /// standing must stay first (0): the namespace-level PlayerState.normalState equals it,
        /// and normal, ready, free, Active and alive are other names for it.
        /// </summary>
        public enum PlayerState
        {
            standing, relaxedStanding, running, jumping, attacking, attackJumping, dead, thrownIntoMap, superHealDeluxe,
            /// <summary>
            /// Since the aliases share the value 0, testing playerState against any of them is the
            /// same test as against standing.
            /// </summary>
            normal = standing, ready = standing, free = standing, Active = standing, alive = standing
        }

        /// <summary>
        /// One frame of every sheet row: the player's rectangle has this size.
        /// </summary>
        public const int playerWidth = 530;
        public const int playerHeight = 398;

        /// <summary>
        /// Per-update values: gravity is added to velocity.Y before each move while airborne, at
        /// half strength underwater, where the fall cap is cut to a third (20 / 3, about 6.7).
        /// </summary>
        const float gravity = .8f;
        const float maxFallSpeed = 20f;
        /// <summary>
        /// Example: a plain jump starts at -19 and, with .8 added before each move, rises for 23
        /// updates, about 216 pixels; jumpBonus from gear is added to the 19.
        /// </summary>
        const float jumpSpeed = 19f;

        /// <summary>
        /// Eighteen ranks; socialRankIndex starts at 0 and GainedKarma never raises it past the
        /// last index, so SocialRank stays in range.
        /// </summary>
        static readonly string[] socialRanks = { "Nobody", "New Kid", "Wallflower", "Lunch Table Regular", "Hall Monitor", "Class Clown",
            "Study Buddy", "Teacher's Pet", "Team Player", "Homecoming Hopeful", "Class Treasurer", "Prom Committee", "Class President",
            "Big Man on Campus", "Most Likely to Succeed", "School Legend", "Cool Cat", "The Fonz" };

        /// <summary>
        /// The constructor seeds every listed name as locked; unlocking a name not listed here adds
        /// it through the indexer rather than throwing.
        /// </summary>
        static readonly string[] characterBioNames = { "Agent Brova", "Albert Einstein", "Bride of Frankenstein", "Chelsea", "Don Pecker",
            "Flower", "Igor", "JP", "Jarod Khan", "Karin", "Lennie", "Mustachioed Portal Repair Specialist", "Principal Hangerman", "Wicked Witch" };

        static readonly string[] monsterBioNames = { "Antivirus Ultimate", "Anubis Warrior", "Asp", "Benny Beaker", "Bomblin", "Burnie Buzzard",
            "Captain Sax", "Castle Creep", "Ceiling Defense System", "Commander Anubis", "Commander Goblin", "Corrupted Coffin",
            "Corrupted H.A.M. M.E.L.T", "Crow", "Death Drive", "Eatball", "Eerie Elf", "Eli Bavarius", "Erl The Flask", "Field Goblin",
            "Field Troll", "Fluffles the Bandit", "Fluffles the Rat", "Frankenbat", "Furious Ferocactus", "Future Frog", "Goblin",
            "Goblin Soldier", "Ground Defense System", "Haunted Nutcracker", "JP", "Karin", "Literature Guardian", "Locust",
            "Lord Glockenspiel", "Maracas Hermanos", "Mike Chip", "Mimic", "Mr. Robatto", "Mummy", "Nega-Virus", "Nurse Goblin",
            "Pharaoh Bat", "Pogo the Mouse", "Scarecrow", "Scorpadillo", "Sergeant Cymbal", "Sexy Saguaro", "Sire Cymbal", "Sky Patroll",
            "Slay Dough", "Spooky Present", "Textbook Bat", "The Axis", "The Princess", "Time Knight", "Time Knight's Chariot",
            "Tree Ent", "Trenchcoat", "Trenchcoat Leader", "Troll", "Tuba Ghost", "Vent Bat", "Vile Mummy", "Virus" };

        /// <summary>
        /// An owned piece of equipment and how many copies of it are held.
        /// </summary>
        public class EquipmentStack
        {
            public Equipment equipment;
            /// <summary>
            /// RemoveEquipment drops the stack once this falls to zero or below.
            /// </summary>
            public int amount;

            public EquipmentStack(Equipment e, int amount)
            {
                equipment = e;
                this.amount = amount;
            }
        }

        class DamageNumber
        {
            public string text;
            public Vector2 position;
            public Color color;
            /// <summary>
            /// Each number rises 1.5 pixels per update, about 67 pixels over its 45 updates, and
            /// DrawDamage fades it over the last 15.
            /// </summary>
            public int timer = 45;
        }

        protected Game1 game;
        protected SpriteFont font;

        public PlayerState playerState;
        public Vector2 velocity;
        bool facingRight = true;
        Platform currentPlat;
        /// <summary>
        /// Platform X seen on the previous update; UpdatePhysics moves the player by the
        /// difference, carrying him along with a platform that moved. Setting CurrentPlat refreshes
        /// it, so the first update on a platform adds nothing.
        /// </summary>
        int lastPlatX;
        /// <summary>
        /// A passable ledge the player chose to drop through; landing ignores it until the top of
        /// vitalRec has passed below its bottom.
        /// </summary>
        Platform droppingThrough;

        public Texture2D PlayerSheet;
        public Dictionary<string, Texture2D> superDeluxeAnimations = new Dictionary<string, Texture2D>();
        /// <summary>
        /// One frame counter and one delay serve every animation; each animation mode resets or
        /// clamps them when it takes over.
        /// </summary>
        public int MoveFrame, FrameDelay = 5;
        public float Alpha = 1f;
        /// <summary>
        /// "darylWindup" or "darylCleaner" while the ending's special animation runs, else null.
        /// </summary>
        string specialAnimation;
        /// <summary>
        /// Set by CutsceneMove: cutsceneMoving keeps CutsceneUpdate from zeroing the x speed,
        /// cutsceneMovingFrame keeps Animate from advancing frames a second time. Both are cleared
        /// when next read, so in each frame a cutscene has to move him before calling
        /// CutsceneUpdate.
        /// </summary>
        bool cutsceneMoving, cutsceneMovingFrame;
        List<DoubleJumpEffect> doubleJumpEffects = new List<DoubleJumpEffect>();
        List<DamageNumber> damageNumbers = new List<DamageNumber>();

        /// <summary>
        /// True only during CutsceneUpdate; Update clears it at its start.
        /// </summary>
        public bool cutsceneUpdating;
        /// <summary>
        /// isDummy skips the death check in TakeDamage, karma notifications, the level-up popup and
        /// the set-bonus achievement. canAttack false makes UseSkill refuse every skill.
        /// </summary>
        public bool dancing, superDeluxe, underwater, isDummy, canAttack = true;
        bool trenchcoatMode;
        Hat hatBeforeTrenchcoat;
        /// <summary>
        /// The hat and outfit worn before the disguise, put back when trenchcoat mode is toggled
        /// off.
        /// </summary>
        Outfit hoodieBeforeTrenchcoat;

        // Movement
        public float MoveSpeed { get; set; }
        public float AirMoveSpeed { get; set; }
        public bool CanJump { get; set; }
        public bool Sprinting { get; set; }
        public bool Ducking { get; set; }
        public bool AttackFloating { get; set; }
        public bool AttackFalling { get; set; }
        public bool KnockedBack { get; set; }
        bool usedDoubleJump;
        /// <summary>
        /// Lets Jump react to the press rather than the hold: HandleInput compares this with the
        /// current input.
        /// </summary>
        bool jumpHeldLastFrame;
        /// <summary>
        /// Updates the sprint input has been held; a release after 1 to 11 of them counts as a tap
        /// and uses the utility skill.
        /// </summary>
        int sprintHeldFrames;
        float baseMoveSpeed = 7f;
        float baseAirMoveSpeed = 6f;
        /// <summary>
        /// Sum of the worn gear's JumpHeight, added to jumpSpeed by every kind of jump.
        /// </summary>
        float jumpBonus;

        // Combat and status
        int health;
        /// <summary>
        /// Recomputed from the Base stats and the gear by UpdateStats; values set directly are
        /// overwritten at its next call.
        /// </summary>
        public int totalMaxHealth, totalStrength, totalDefense;
        public int BaseMaxHealth { get; set; }
        public int BaseStrength { get; set; }
        public int BaseDefense { get; set; }
        public int InvincibleTime { get; set; }
        public int HitPauseTimer { get; set; }
        /// <summary>
        /// Updates to wait before HitPauseTimer starts counting; KnockPlayerBack sets 1, so the
        /// freeze begins one update after the hit.
        /// </summary>
        public int hitPauseTimerDelay;
        public int stunTime;
        public bool isStunned;
        bool knockedDown;
        /// <summary>
        /// Updates left before the holding enemy lets go on its own; Update releases him into
        /// standing at zero.
        /// </summary>
        int grabbedTime;
        /// <summary>
        /// True while an enemy holds the player (GetGrabbedByEnemy until ReleasedByEnemy).
        /// </summary>
        public bool heldByEnemy;
        /// <summary>
        /// poisonTime counts down each update and poisonDamage is dealt whenever it reaches a
        /// multiple of 60. Example: 180 hits at 120, 60 and 0, three times in all.
        /// </summary>
        int poisonTime, poisonDamage, poisonLevel;
        public BurnManager burnManager;
        public bool dead;
        public int deathTimer;
        public bool selfDestructed;
        public int selfDestructDeathTimer;
        public List<Enemy> Enemies { get; set; }
        /// <summary>
        /// The skill whose animation is running; UpdateAttackState clears it when its
        /// animationLength reaches 0 or the state leaves attacking.
        /// </summary>
        Skill currentSkill;

        /// <summary>
        /// Update resets experienceModifier, extraExperiencePerKill and critChanceModifier before
        /// the passives run; skillDamageModifier and damageReceivedModifier are not reset there.
        /// damageReceivedModifier is applied only when above 0, so 0 means no change.
        /// </summary>
        public float skillDamageModifier, damageReceivedModifier, experienceModifier, extraExperiencePerKill;
        public int critChanceModifier;

        // Skills and passives
        public List<Skill> EquippedSkills = new List<Skill>();
        /// <summary>
        /// SwitchSkillSets swaps this list with EquippedSkills; while resting, its skills get
        /// UpdateWhileSecondSet and DrawWhileSecondSet instead of Update and Draw.
        /// </summary>
        public List<Skill> secondEquippedSkills = new List<Skill>();
        public Skill utilitySkill;
        public List<Skill> LearnedSkills = new List<Skill>();
        public List<Skill> learnedSpecials = new List<Skill>();
        /// <summary>
        /// Every passive the player has: social-rank passives, those of the worn gear and a
        /// completed set's passive (UpdateStats adds and removes these two).
        /// </summary>
        public List<Passive> OwnedPassives = new List<Passive>();
        /// <summary>
        /// The gear passives UpdateStats added last time, so it removes only those no longer worn
        /// and leaves social-rank passives alone.
        /// </summary>
        List<Passive> gearPassivesOwned = new List<Passive>();

        // Progress
        int experience;
        int karma;
        int socialRankIndex;
        /// <summary>
        /// Counts the level-up popup down from 60; LevelingUp is true while it is above 0.
        /// </summary>
        int levelUpTimer;
        public int Level { get; set; }
        /// <summary>
        /// 4 at level 1, then 4 × Level³ after each LevelUp: 32 to leave level 2, 108 to leave
        /// level 3.
        /// </summary>
        public int ExperienceUntilLevel { get; set; }
        public int SkillExperience { get; set; }
        public float Money { get; set; }
        public int textbooks;
        public int totalTextbooksCollected;
        public int timesJumpedOnBed;

        // Inventory
        public Dictionary<string, int> StoryItems = new Dictionary<string, int>();
        public Dictionary<string, int> EnemyDrops = new Dictionary<string, int>();
        public List<KeyValuePair<string, EquipmentStack>> OwnedWeapons = new List<KeyValuePair<string, EquipmentStack>>();
        public List<KeyValuePair<string, EquipmentStack>> OwnedHats = new List<KeyValuePair<string, EquipmentStack>>();
        public List<KeyValuePair<string, EquipmentStack>> OwnedHoodies = new List<KeyValuePair<string, EquipmentStack>>();
        public List<KeyValuePair<string, EquipmentStack>> OwnedAccessories = new List<KeyValuePair<string, EquipmentStack>>();
        public Weapon EquippedWeapon { get; set; }
        public Weapon SecondWeapon { get; set; }
        public Hat EquippedHat { get; set; }
        public Outfit EquippedHoodie { get; set; }
        public Accessory EquippedAccessory { get; set; }
        public Accessory SecondAccessory { get; set; }
        public Dictionary<string, bool> AllCharacterBios = new Dictionary<string, bool>();
        public Dictionary<string, bool> AllMonsterBios = new Dictionary<string, bool>();

        public Player(Texture2D sprite, SpriteFont font, Game1 g)
        {
            PlayerSheet = sprite;
            this.font = font;
            game = g;
            burnManager = new BurnManager(this);
            rec = new Rectangle(0, 0, playerWidth, playerHeight);
            Enemies = new List<Enemy>();
            CanJump = true;

            // Four blank skills per set give every slot a non-null skill from the start, so
            // indexes 0 to 3 are valid and BlankSkill marks an empty slot.
            for (int i = 0; i < 4; i++)
            {
                EquippedSkills.Add(new BlankSkill());
                secondEquippedSkills.Add(new BlankSkill());
            }
            utilitySkill = new BlankSkill();

            foreach (string n in characterBioNames)
                AllCharacterBios[n] = false;
            foreach (string n in monsterBioNames)
                AllMonsterBios[n] = false;

            Level = 1;
            ExperienceUntilLevel = 4;
            BaseMaxHealth = 100;
            BaseStrength = 18;
            BaseDefense = 15;
            // UpdateStats runs before health is set, so health starts at the computed total;
            // UpdatePosition then builds vitalRec for position (0, 0).
            UpdateStats();
            health = totalMaxHealth;
            UpdatePosition();
        }

        #region Properties
        /// <summary>
        /// This setter neither clamps nor runs CheckIsDead; TakeDamage does call CheckIsDead.
        /// </summary>
        public int Health { get { return health; } set { health = value; } }
        public bool FacingRight { get { return facingRight; } set { facingRight = value; } }
        public Vector2 Velocity { get { return velocity; } set { velocity = value; } }
        public float VelocityX { get { return velocity.X; } set { velocity.X = value; } }
        public float VelocityY { get { return velocity.Y; } set { velocity.Y = value; } }
        /// <summary>
        /// Use this rather than the field when changing platforms: it records the platform's X, so
        /// riding starts without a jump.
        /// </summary>
        public Platform CurrentPlat { get { return currentPlat; } set { currentPlat = value; if (value != null) lastPlatX = value.RecX; } }
        public bool IsStunned { get { return isStunned; } set { isStunned = value; } }
        public bool LevelingUp { get { return levelUpTimer > 0; } }
        public bool TrenchcoatMode { get { return trenchcoatMode; } }
        public int Textbooks { get { return textbooks; } set { textbooks = value; } }
        public string SocialRank { get { return socialRanks[socialRankIndex]; } }

        /// <summary>
        /// Silver keys are the "Silver Key" story item, so door locks and the key counter agree.
        /// </summary>
        public int SilverKeys
        {
            get { return StoryItems.ContainsKey("Silver Key") ? StoryItems["Silver Key"] : 0; }
            set
            {
                // Zero or negative removes the entry, so the getter then reports 0 rather than a
                // stored negative count.
                if (value > 0)
                    StoryItems["Silver Key"] = value;
                else
                    StoryItems.Remove("Silver Key");
            }
        }

        /// <summary>
        /// Adding experience levels the player up as often as it covers ExperienceUntilLevel.
        /// </summary>
        public int Experience
        {
            get { return experience; }
            set
            {
                experience = value;
                // Example at level 1 (4 needed): setting 40 leaves 36 and levels to 2, which needs
                // 32, so he ends at level 3 with 4 left over (level 3 needs 108). The check
                // against 0 keeps a zero requirement from looping forever.
                while (experience >= ExperienceUntilLevel && ExperienceUntilLevel > 0)
                {
                    experience -= ExperienceUntilLevel;
                    // A dummy levels silently, without the popup or sound.
                    LevelUp(isDummy);
                }
            }
        }

        /// <summary>
        /// Gaining karma shows the popularity bar and raises the social rank at each threshold,
        /// which grants that rank's passive.
        /// </summary>
        public int Karma
        {
            get { return karma; }
            set
            {
                int old = karma;
                karma = value;
                // Only increases notify; lowering karma just stores the value and never lowers the
                // rank.
                if (karma > old && !isDummy)
                    GainedKarma(old);
            }
        }

        /// <summary>
        /// Ducking, the hittable box is 120 wide and 140 tall at the feet: 15 wider on each side
        /// than the 90-wide vitalRec.
        /// </summary>
        public Rectangle DuckingVitalRec { get { return new Rectangle(vitalRec.X - 15, vitalRec.Bottom - 140, 120, 140); } }
        /// <summary>
        /// In the air the box starts 10 higher and is 18 shorter, so its bottom sits 28 above the
        /// standing feet.
        /// </summary>
        public Rectangle JumpingVitalRec { get { return new Rectangle(vitalRec.X, vitalRec.Y - 10, vitalRec.Width, vitalRec.Height - 18); } }

        /// <summary>
        /// Hit tests use this shape; UpdatePhysics works with plain vitalRec.
        /// </summary>
        public Rectangle CurrentVitalRec()
        {
            if (Ducking)
                return DuckingVitalRec;
            if (currentPlat == null)
                return JumpingVitalRec;
            return vitalRec;
        }

        public override void UpdatePosition()
        {
            // The cast truncates toward zero, so rec and vitalRec sit on whole pixels while
            // position keeps the fraction.
            rec.X = (int)position.X;
            rec.Y = (int)position.Y;
            // The feet sit 320 below the frame's top: cutscenes stand Daryl at y ~300 on a floor at 630.
            vitalRec = new Rectangle(rec.X + 220, rec.Y + 72, 90, 248);
        }
        #endregion

        #region Input (answered by Player1 and Player2)
        /// <summary>
        /// A bare Player answers false to every query, so it never moves, jumps or uses skills on
        /// its own.
        /// </summary>
        protected virtual bool MoveLeftHeld() { return false; }
        protected virtual bool MoveRightHeld() { return false; }
        protected virtual bool JumpHeld() { return false; }
        protected virtual bool DuckHeld() { return false; }
        protected virtual bool SprintHeld() { return false; }
        protected virtual bool SkillPressed(int slot) { return false; }
        protected virtual bool SwitchSkillSetPressed() { return false; }
        #endregion

        #region Update
        public override void Update()
        {
            cutsceneUpdating = false;
            if (levelUpTimer > 0)
                levelUpTimer--;

            // A dead player skips everything else, timers, passives and skills included, leaving
            // UpdateDeath as the only thing that runs.
            if (playerState == PlayerState.dead)
            {
                UpdateDeath();
                return;
            }

            UpdateTimers();
            // Owned passives add their bonus every tick, so taking the gear off ends it.
            experienceModifier = 0;
            extraExperiencePerKill = 0;
            critChanceModifier = 0;
            immuneToFire = false;
            immuneToPoison = false;
            fireDamageMultiplier = 1;
            foreach (Passive p in OwnedPassives)
                p.Update();

            // A hit freezes the player and his skills for a moment, after a short delay.
            if (HitPauseTimer > 0)
            {
                // Timers and passives still run during the pause; skills, input, physics and
                // animation wait. With KnockPlayerBack's delay of 1, the first update spends the
                // delay and the following ones count HitPauseTimer down.
                if (hitPauseTimerDelay > 0)
                    hitPauseTimerDelay--;
                else
                {
                    HitPauseTimer--;
                    return;
                }
            }
            // Skills update before the grab check, so they keep running while he is held.
            UpdateSkills();

            if (heldByEnemy)
            {
                // The holder places the player each frame; his rectangles follow.
                velocity = Vector2.Zero;
                UpdatePosition();
                // A hold of 1 frame ends on the first update after the grab.
                if (--grabbedTime <= 0)
                    ReleasedByEnemy(PlayerState.standing);
                return;
            }

            // Input is shut off while stunned, knocked back, self-destructed or thrown; Sprinting
            // is cleared so the sprint speed and dust stop too.
            if (!isStunned && !KnockedBack && !selfDestructed && playerState != PlayerState.thrownIntoMap)
                HandleInput();
            else
                Sprinting = false;

            // Physics comes before UpdateAttackState and Animate so that a landing, which turns
            // attackJumping into attacking, is seen by both in the same update.
            UpdatePhysics();
            UpdateAttackState();
            Animate();
        }

        /// <summary>
        /// What keeps running while a cutscene moves the player: gravity, landing, timers and the
        /// current animation, but no input.
        /// </summary>
        public void CutsceneUpdate()
        {
            cutsceneUpdating = true;
            UpdateTimers();
            // On the ground, with no cutscene step this frame and no knockback, leftover x speed
            // is cleared so he does not slide; in the air the drift is kept.
            if (!cutsceneMoving && currentPlat != null && !KnockedBack)
                velocity.X = 0;
            cutsceneMoving = false;
            UpdatePhysics();
            Animate();
        }

        void UpdateTimers()
        {
            if (InvincibleTime > 0)
                InvincibleTime--;
            // Alpha climbs .05 per update, from 0 back to 1 in 20 updates.
            if (Alpha < 1f)
                Alpha = Math.Min(1f, Alpha + .05f);

            if (isStunned)
            {
                stunTime--;
                if (stunTime <= 0)
                {
                    isStunned = false;
                    knockedDown = false;
                    // dead and relaxedStanding are kept; otherwise the state follows whether he
                    // stands on a platform.
                    if (playerState != PlayerState.dead && playerState != PlayerState.relaxedStanding)
                        playerState = currentPlat != null ? PlayerState.standing : PlayerState.jumping;
                }
            }

            if (poisonTime > 0)
            {
                poisonTime--;
                if (poisonTime % 60 == 0)
                    TakeDamage(poisonDamage, poisonLevel);
            }
            burnManager.Update();

            // Walked backwards so RemoveAt does not skip the next entry.
            for (int i = doubleJumpEffects.Count - 1; i >= 0; i--)
            {
                doubleJumpEffects[i].Update();
                if (doubleJumpEffects[i].finished)
                    doubleJumpEffects.RemoveAt(i);
            }
            for (int i = damageNumbers.Count - 1; i >= 0; i--)
            {
                damageNumbers[i].position.Y -= 1.5f;
                if (--damageNumbers[i].timer <= 0)
                    damageNumbers.RemoveAt(i);
            }
        }

        void UpdateSkills()
        {
            foreach (Skill s in EquippedSkills)
                if (!(s is BlankSkill))
                    s.Update();
            foreach (Skill s in secondEquippedSkills)
                if (!(s is BlankSkill))
                    s.UpdateWhileSecondSet();
            if (utilitySkill != null && !(utilitySkill is BlankSkill))
                utilitySkill.Update();
        }

        void HandleInput()
        {
            // While a skill animates, movement, jumping and skill input are ignored.
            bool attacking = playerState == PlayerState.attacking || playerState == PlayerState.attackJumping;
            bool jumpHeld = JumpHeld();
            bool jumpPressed = jumpHeld && !jumpHeldLastFrame;
            // Stored on every update, attacking or not, so a jump held through an attack does not
            // fire as a press when the attack ends.
            jumpHeldLastFrame = jumpHeld;

            if (!attacking)
            {
                Ducking = currentPlat != null && DuckHeld();
                bool left = MoveLeftHeld(), right = MoveRightHeld();
                bool sprintHeld = SprintHeld();
                Sprinting = sprintHeld && currentPlat != null && (left || right);
                // Ground speed 7 becomes 10.5 while sprinting; in the air the base is 6 and sprint
                // has no effect. Gear MoveSpeed is added to both by UpdateStats.
                float speed = currentPlat != null ? MoveSpeed * (Sprinting ? 1.5f : 1f) : AirMoveSpeed;

                if (Ducking)
                {
                    velocity.X = 0;
                    if (left) facingRight = false;
                    else if (right) facingRight = true;
                }
                else if (left && !right)
                {
                    velocity.X = -speed;
                    facingRight = false;
                }
                else if (right && !left)
                {
                    velocity.X = speed;
                    facingRight = true;
                }
                else
                    velocity.X = currentPlat != null ? 0 : velocity.X * .8f;

                if (jumpPressed && CanJump)
                    Jump();

                // A short tap of the sprint input uses the utility skill (Quick Retort); holding
                // it sprints.
                if (sprintHeld)
                    sprintHeldFrames++;
                else
                {
                    // A release after 1 to 11 held updates is a tap and fires the utility skill;
                    // 12 or more was a sprint and fires nothing.
                    if (sprintHeldFrames > 0 && sprintHeldFrames < 12)
                        UseSkill(utilitySkill, Controls.sprint.key);
                    sprintHeldFrames = 0;
                }

                // The swap also needs the chapter three flag unlockedSecondSkillSet.
                if (SwitchSkillSetPressed() && game.ChapterThree.ChapterBooleans["unlockedSecondSkillSet"])
                    SwitchSkillSets();

                Keys[] keys = { Controls.firstSkill.key, Controls.secondSkill.key, Controls.thirdSkill.key, Controls.fourthSkill.key };
                // The first pressed slot in order wins; break keeps it to one skill per update.
                for (int i = 0; i < EquippedSkills.Count && i < 4; i++)
                {
                    if (SkillPressed(i))
                    {
                        UseSkill(EquippedSkills[i], keys[i]);
                        break;
                    }
                }
            }
            else
            {
                Ducking = false;
                Sprinting = false;
            }
        }

        void Jump()
        {
            if (currentPlat != null)
            {
                // Jumping while ducking on a passable ledge drops through it instead: no upward
                // speed, and the ledge is remembered in droppingThrough.
                if (Ducking && currentPlat.Passable)
                {
                    droppingThrough = currentPlat;
                    CurrentPlat = null;
                    Ducking = false;
                    return;
                }
                velocity.Y = -(jumpSpeed + jumpBonus);
                CurrentPlat = null;
                usedDoubleJump = false;
                playerState = PlayerState.jumping;
                Ducking = false;
            }
            else if (underwater)
            {
                // Underwater each press in the air swims up at 60% (11.4 for a plain jump), with
                // no limit on repeats.
                velocity.Y = -(jumpSpeed + jumpBonus) * .6f;
            }
            else if (!usedDoubleJump && CheckHasPassive("Double Jump"))
            {
                usedDoubleJump = true;
                // The double jump is 85% of a jump (about 16.2) and is allowed once until Land or
                // a ground jump clears usedDoubleJump.
                velocity.Y = -(jumpSpeed + jumpBonus) * .85f;
                doubleJumpEffects.Add(new DoubleJumpEffect(vitalRec.Center.X - 145, vitalRec.Bottom - 20));
            }
        }

        void UseSkill(Skill s, Keys key)
        {
            // Blank slots, canAttack false and a skill whose canUse is false are refused without
            // effect; a skill without canUseInAir is then refused in the air.
            if (s == null || s is BlankSkill || !canAttack || !s.canUse)
                return;
            if (currentPlat == null && !s.canUseInAir)
                return;
            s.Use(game, key);
            currentSkill = s;
            // On the ground the skill starts from a standstill; in the air the drift is kept
            // unless the skill calls MoveDuringAttackJump.
            if (currentPlat != null)
                velocity.X = 0;
            Ducking = false;
            Sprinting = false;
            playerState = currentPlat != null ? PlayerState.attacking : PlayerState.attackJumping;
        }

        void UpdateAttackState()
        {
            if (currentSkill == null)
                return;
            // When another method has moved the state off attacking, the reference is dropped
            // without touching the state.
            if (playerState != PlayerState.attacking && playerState != PlayerState.attackJumping)
            {
                currentSkill = null;
                return;
            }
            // Once the skill's animationLength is 0 or less, he returns to standing or jumping and
            // air floating ends.
            if (currentSkill.animationLength <= 0)
            {
                currentSkill = null;
                AttackFloating = false;
                playerState = currentPlat != null ? PlayerState.standing : PlayerState.jumping;
            }
        }

        /// <summary>
        /// Lets a ground skill move the player at the given speed while its input is held.
        /// </summary>
        public void MoveDuringAttack(float speed)
        {
            if (currentPlat != null)
                MoveWithInput(speed);
        }

        /// <summary>
        /// Air control during a skill; a negative speed means AirMoveSpeed and 0 stops the drift.
        /// </summary>
        public void MoveDuringAttackJump(float speed = -1)
        {
            if (currentPlat == null)
                MoveWithInput(speed < 0 ? AirMoveSpeed : speed);
        }

        void MoveWithInput(float speed)
        {
            // Knockback velocity is not overridden by held input.
            if (KnockedBack)
                return;
            if (MoveLeftHeld() && !MoveRightHeld())
                velocity.X = -speed;
            else if (MoveRightHeld() && !MoveLeftHeld())
                velocity.X = speed;
            else
                velocity.X = 0;
        }

        void UpdateDeath()
        {
            // Outside the arena the state stays dead and this keeps running every update, with
            // deathTimer growing.
            deathTimer++;
            // The body slides to a stop, losing 10% of its x speed per update, while gravity still
            // applies.
            velocity.X *= .9f;
            UpdatePhysics();
            FrameDelay--;
            // The death row plays frames 0 to 3, one every 10 updates, then holds frame 3.
            if (FrameDelay <= 0 && MoveFrame < 3)
            {
                MoveFrame++;
                FrameDelay = 10;
            }

            // In the arena the challenge shows its failure overlay; once it has faded in, the
            // player is put back on his feet and the challenge is left, as Self Destruct does.
            if (game.CurrentChapter.state == Chapter.GameState.arena && deathTimer > 250)
            {
                playerState = PlayerState.standing;
                dead = false;
                deathTimer = 0;
                health = totalMaxHealth;
                InvincibleTime = 0;
                Alpha = 1f;
                game.dwarvesDruidsChallengeManager.currentChallenge.ExitChallenge();
            }
        }
        #endregion

        #region Physics
        void UpdatePhysics()
        {
            // No gravity while a skill holds him in the air (AttackFloating) or an enemy holds
            // him.
            if (currentPlat == null && !AttackFloating && !heldByEnemy)
            {
                velocity.Y += underwater ? gravity / 2 : gravity;
                float cap = underwater ? maxFallSpeed / 3 : maxFallSpeed;
                if (velocity.Y > cap)
                    velocity.Y = cap;
            }

            List<Platform> platforms = game.CurrentChapter.CurrentMap.Platforms;
            // Where vitalRec was before this update's move; the collision tests compare against it
            // to tell which side a platform was entered from.
            Rectangle before = vitalRec;

            // Ride a moving platform.
            if (currentPlat != null)
            {
                // Horizontal riding only; a platform that moves vertically is followed by the snap
                // to its top below.
                position.X += currentPlat.RecX - lastPlatX;
                lastPlatX = currentPlat.RecX;
            }

            position.X += velocity.X;
            UpdatePosition();
            foreach (Platform p in platforms)
            {
                // Only solid platforms block sideways; passable ledges, platforms that no longer
                // exist and enemy-only ones are walked through.
                if (p.Passable || !p.Exists || p.enemyOnly || !vitalRec.Intersects(p.Rec))
                    continue;
                // Pushed back out by the overlap on the side he came from. If he already
                // overlapped before the move, neither case holds and the platform is left alone.
                if (before.Right <= p.Rec.Left)
                    position.X -= vitalRec.Right - p.Rec.Left;
                else if (before.Left >= p.Rec.Right)
                    position.X += p.Rec.Right - vitalRec.Left;
                else
                    continue;
                if (KnockedBack)
                    velocity.X = 0;
                UpdatePosition();
            }

            if (currentPlat != null)
            {
                // He leaves the platform when moving up, when it is no longer in the map's list or
                // no longer exists, or when vitalRec has moved fully past either end.
                if (velocity.Y < 0 || !platforms.Contains(currentPlat) || !currentPlat.Exists || vitalRec.Right <= currentPlat.Rec.Left || vitalRec.Left >= currentPlat.Rec.Right)
                    CurrentPlat = null;
                else
                {
                    velocity.Y = 0;
                    // Snaps the feet to the top: vitalRec's bottom is 320 below rec.Y, so a top at
                    // 630 gives position.Y 310. The return skips the vertical checks while he
                    // stands.
                    position.Y = currentPlat.Rec.Top - (vitalRec.Bottom - rec.Y);
                    UpdatePosition();
                    return;
                }
            }

            position.Y += velocity.Y;
            UpdatePosition();
            if (droppingThrough != null && vitalRec.Top > droppingThrough.Rec.Bottom)
                droppingThrough = null;

            foreach (Platform p in platforms)
            {
                if (!p.Exists || p.enemyOnly || p == droppingThrough)
                    continue;
                if (vitalRec.Right <= p.Rec.Left || vitalRec.Left >= p.Rec.Right)
                    continue;
                // Landing works on passable and solid platforms alike: he must be falling or
                // still, with feet above the top before the move and at or below it now. break
                // takes the first such platform in list order.
                if (velocity.Y >= 0 && before.Bottom <= p.Rec.Top && vitalRec.Bottom >= p.Rec.Top)
                {
                    Land(p);
                    break;
                }
                // Rising into a solid platform's underside pushes him down to its bottom and ends
                // the rise; passable ledges let him jump through.
                if (velocity.Y < 0 && !p.Passable && before.Top >= p.Rec.Bottom && vitalRec.Top < p.Rec.Bottom)
                {
                    position.Y += p.Rec.Bottom - vitalRec.Top;
                    velocity.Y = 0;
                    UpdatePosition();
                }
            }
        }

        void Land(Platform p)
        {
            // The landing sound plays only for falls faster than 10 per update.
            if (velocity.Y > 10)
                Sound.PlaySoundEventForPlayer("movement_land");
            CurrentPlat = p;
            position.Y = p.Rec.Top - (vitalRec.Bottom - rec.Y);
            velocity.Y = 0;
            usedDoubleJump = false;
            AttackFalling = false;
            UpdatePosition();

            // Touching ground ends a knockback and its x speed.
            if (KnockedBack)
            {
                KnockedBack = false;
                velocity.X = 0;
            }
            // An air attack continues as a ground attack; other states stay as they are.
            if (playerState == PlayerState.jumping || playerState == PlayerState.thrownIntoMap)
                playerState = PlayerState.standing;
            else if (playerState == PlayerState.attackJumping)
                playerState = PlayerState.attacking;
        }
        #endregion

        #region Animation and drawing
        void SetFrames(int count, int delay)
        {
            // Wraps the frame when switching from a longer cycle, e.g. from 8 run frames to 4 idle
            // frames.
            if (MoveFrame >= count)
                MoveFrame = 0;
            FrameDelay--;
            if (FrameDelay <= 0)
            {
                MoveFrame = (MoveFrame + 1) % count;
                FrameDelay = delay;
                // Footsteps fall on run frames 2 and 6, two per 8-frame cycle: every 16 updates
                // when walking (delay 4), every 12 when sprinting (delay 3).
                if (count == 8 && (MoveFrame == 2 || MoveFrame == 6))
                {
                    Sound.PlaySoundEventForPlayer("movement_footstep");
                    if (Sprinting)
                        Chapter.effectsManager.AddRunningDustPoof(rec, MoveFrame, facingRight, true);
                }
            }
        }

        void Animate()
        {
            // Read and cleared first, so the flag only covers the update in which CutsceneMove
            // ran.
            bool movedByCutscene = cutsceneMovingFrame;
            cutsceneMovingFrame = false;
            // Special animations and death advance MoveFrame in their own methods.
            if (specialAnimation != null || playerState == PlayerState.dead)
                return;
            if (isStunned && knockedDown)
            {
                // Knocked flat: the fall plays once and the last frame is held.
                if (--FrameDelay <= 0 && MoveFrame < 3)
                {
                    MoveFrame++;
                    FrameDelay = 6;
                }
                return;
            }
            // Frames stay put during attacks, knockback and standing stuns.
            if (playerState == PlayerState.attacking || playerState == PlayerState.attackJumping || isStunned || KnockedBack)
                return;

            if (currentPlat == null)
            {
                if (playerState == PlayerState.standing || playerState == PlayerState.running)
                    playerState = PlayerState.jumping;
                // Air frame from vertical speed: rising faster than 4 gives 0, between -4 and 4
                // gives 1, falling faster gives 2; e.g. -10 gives 0 and 8 gives 2.
                MoveFrame = velocity.Y < -4 ? 0 : velocity.Y < 4 ? 1 : 2;
            }
            else if (movedByCutscene)
            {
                // CutsceneWalk/CutsceneRun already advanced the frames.
            }
            else if (Ducking)
                MoveFrame = 0;
            else if (velocity.X != 0)
            {
                playerState = PlayerState.running;
                SetFrames(8, Sprinting ? 3 : 4);
            }
            else
            {
                // Running and jumping settle to standing; relaxedStanding keeps its own row.
                if (playerState == PlayerState.running || playerState == PlayerState.jumping)
                    playerState = PlayerState.standing;
                SetFrames(4, 8);
            }
        }

        Rectangle SourceRec()
        {
            // Rows by priority: dancing 8, knocked-down stun 4 and death 6 (both animated), duck
            // 5, air or thrown 2, run 1, relaxed 7, idle 0. Knockback, a standing stun and being
            // held all show the first frame of row 4.
            int row;
            if (dancing)
                row = 8;
            else if (isStunned && knockedDown || playerState == PlayerState.dead)
                row = playerState == PlayerState.dead ? 6 : 4;
            else if (KnockedBack || isStunned || heldByEnemy)
                return new Rectangle(0, 4 * playerHeight, playerWidth, playerHeight);
            else if (Ducking)
                row = 5;
            else if (currentPlat == null || playerState == PlayerState.thrownIntoMap)
                row = 2;
            else if (playerState == PlayerState.running)
                row = 1;
            else if (playerState == PlayerState.relaxedStanding)
                row = 7;
            else
                row = 0;
            return new Rectangle(MoveFrame * playerWidth, row * playerHeight, playerWidth, playerHeight);
        }

        /// <summary>
        /// Builds a key into superDeluxeAnimations; every key these branches can form (for example
        /// darylRun0 to darylRun7) must be in the dictionary, or the lookup in Draw throws.
        /// </summary>
        string SuperDeluxeKey()
        {
            if (specialAnimation != null)
                return specialAnimation + MoveFrame;
            if (KnockedBack || isStunned)
                return "darylFlinch1";
            if (currentPlat == null)
                return "darylJump" + Math.Min(MoveFrame, 2);
            if (playerState == PlayerState.running)
                return "darylRun" + MoveFrame;
            return "darylIdle" + (MoveFrame % 4);
        }

        public void Draw(SpriteBatch s)
        {
            foreach (DoubleJumpEffect d in doubleJumpEffects)
                d.Draw(s);
            foreach (Skill sk in secondEquippedSkills)
                if (!(sk is BlankSkill))
                    sk.DrawWhileSecondSet(s);
            foreach (Skill sk in EquippedSkills)
                if (!(sk is BlankSkill))
                    sk.DrawBehindPlayer(s);

            // While a skill animates it draws Daryl itself.
            bool skillDrawsPlayer = currentSkill != null && currentSkill.animationLength > 0;
            // Flicker while invincible after a hit.
            bool visible = InvincibleTime <= 0 || playerState == PlayerState.dead || InvincibleTime % 6 < 3 || isStunned;
            // Visible three updates in every six while InvincibleTime is above 0; death and stuns
            // always show him.
            if (!skillDrawsPlayer && visible)
            {
                // Poison tints him light green; Alpha fades everything drawn for him.
                Color tint = (poisonTime > 0 ? Color.LightGreen : Color.White) * Alpha;
                SpriteEffects flip = facingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
                if (superDeluxe || specialAnimation != null)
                {
                    Texture2D t = superDeluxeAnimations[SuperDeluxeKey()];
                    // Each frame is anchored by its own bottom centre, 10 pixels up, at 170 below
                    // rec's centre, so frames of any size stand on the same spot.
                    s.Draw(t, new Vector2(rec.Center.X, rec.Center.Y + 170), null, tint, 0,
                        new Vector2(t.Bounds.Center.X, t.Bounds.Height - 10), 1, flip, 0);
                }
                else
                {
                    s.Draw(PlayerSheet, rec, SourceRec(), tint, 0, Vector2.Zero, flip, 0);
                    // While burning, the same frame is drawn again over him in the fire colour at
                    // the fire alpha.
                    if (!burnManager.finished)
                        s.Draw(PlayerSheet, rec, SourceRec(), burnManager.fireColor * burnManager.fireAlpha * Alpha, 0, Vector2.Zero, flip, 0);
                }
            }

            foreach (Skill sk in EquippedSkills)
                if (!(sk is BlankSkill))
                    sk.Draw(s);
            if (utilitySkill != null && !(utilitySkill is BlankSkill))
                utilitySkill.Draw(s);

            burnManager.Draw(s);
            foreach (Passive p in OwnedPassives)
                p.Draw(s);
            if (isStunned && !knockedDown && playerState != PlayerState.dead)
            {
                // The stars change frame every 5 updates of stunTime, cycling through four frames.
                int starFrame = (stunTime / 5) % 4;
                s.Draw(PlayerSheet, new Vector2(rec.X, rec.Y - 80), new Rectangle(530 + 530 * starFrame, 3610, 530, 398), Color.White * Alpha);
            }

            if (LevelingUp)
            {
                // The update is frozen while levelling up, so the pop-up counts itself down here.
                levelUpTimer--;
                // Fades over the last 20 updates and rises: the offset (60 - levelUpTimer) / 2
                // goes from 0 to 30 pixels.
                float a = Math.Min(1f, levelUpTimer / 20f);
                string text = "LEVEL UP!  Lv." + Level;
                Game1.OutlineFont(Game1.TWCondensedExtraBold_Medium, s, text, 2, rec.Center.X - Game1.TWCondensedExtraBold_Medium.MeasureString(text).X / 2,
                    vitalRec.Y - 60 - (60 - levelUpTimer) / 2, Color.Black * a, Color.Gold * a);
            }
        }

        /// <summary>
        /// Numbers of the damage the player took, drawn in a world-space batch.
        /// </summary>
        public void DrawDamage(SpriteBatch s)
        {
            foreach (DamageNumber d in damageNumbers)
            {
                // Full strength until 15 updates are left, then fading to 0.
                float fade = Math.Min(1f, d.timer / 15f);
                Game1.OutlineFont(font, s, d.text, 1, d.position.X, d.position.Y, Color.Black * fade, d.color * fade);
            }
        }
        #endregion

        #region Damage and status
        public bool CheckIfHit(Rectangle r)
        {
            // Uses CurrentVitalRec, so ducking and jumping change what can be hit; a dead player
            // cannot be hit.
            return playerState != PlayerState.dead && CurrentVitalRec().Intersects(r);
        }

        public void TakeDamage(int damage, int attackerLevel, DamageType type = DamageType.normal)
        {
            // TakeDamage itself does not check InvincibleTime; it only refuses a dead player.
            if (playerState == PlayerState.dead)
                return;
            // Example: 100 damage against 15 defense gives 100 × 250 / 265 ≈ 94.3; an attacker 4
            // levels above multiplies it by 1.12 to ≈ 105.7. The level factor stays between .5 and
            // 2, reached 17 levels below and 34 above.
            float d = damage * 250f / (250f + totalDefense);
            d *= MathHelper.Clamp(1 + (attackerLevel - Level) * .03f, .5f, 2f);
            if (damageReceivedModifier > 0)
                d *= damageReceivedModifier;
            if (CheckHasPassive("Second Skin"))
                d *= .9f;
            if (CheckHasPassive("Rock Suit"))
                d *= .75f;
            if (CheckHasPassive("Shield of Time"))
                d *= .85f;
            // The factors multiply: all four passives together leave .9 × .75 × .85 × .5 ≈ 29% of
            // the damage; the last needs health at or below a quarter of the maximum, in integer
            // division.
            if (CheckHasPassive("Shield of Desperation") && health <= totalMaxHealth / 4)
                d *= .5f;
            // Every hit that gets through deals at least 1.
            int final = Math.Max(1, (int)Math.Round(d));
            health -= final;
            damageNumbers.Add(new DamageNumber()
            {
                text = final.ToString(),
                position = new Vector2(vitalRec.Center.X + Game1.randomNumberGen.Next(-30, 30), vitalRec.Y - 30),
                color = type == DamageType.fire ? Color.Orange : Color.Red
            });
            // A dummy's health can go below 0 without dying.
            if (!isDummy)
                CheckIsDead();
        }

        /// <summary>
        /// Starts the death once health is gone. Returns whether the player is dead.
        /// </summary>
        public bool CheckIsDead()
        {
            if (health <= 0 && playerState != PlayerState.dead)
            {
                // Runs once: a second call on a dead player changes nothing. StopSkills comes
                // before the state is set to dead because it may set standing or jumping itself.
                health = 0;
                StopSkills(false);
                playerState = PlayerState.dead;
                dead = true;
                deathTimer = 0;
                MoveFrame = 0;
                FrameDelay = 10;
                KnockedBack = false;
                isStunned = false;
                heldByEnemy = false;
                AttackFloating = false;
                Ducking = false;
                Sprinting = false;
            }
            return playerState == PlayerState.dead;
        }

        /// <summary>
        /// Knocks the player away; invincibleFrames keeps him from being hit again at once.
        /// </summary>
        public void KnockPlayerBack(Vector2 kb, int invincibleFrames = 45)
        {
            // Ignored while dead or held; a running skill is stopped outright.
            if (playerState == PlayerState.dead || heldByEnemy)
                return;
            if (currentSkill != null)
            {
                currentSkill.StopSkill();
                currentSkill = null;
            }
            AttackFloating = false;
            Ducking = false;
            velocity = kb;
            // Only an upward push lifts him off the platform; a sideways one leaves him standing
            // on it.
            if (kb.Y < 0)
                CurrentPlat = null;
            KnockedBack = true;
            InvincibleTime = invincibleFrames;
            hitPauseTimerDelay = 1;
            if (playerState == PlayerState.attacking || playerState == PlayerState.attackJumping || playerState == PlayerState.running)
                playerState = currentPlat != null ? PlayerState.standing : PlayerState.jumping;
        }

        /// <summary>
        /// Throws the player to the floor (a trap door); he lies flat until he lands.
        /// </summary>
        public void KnockPlayerDown(bool invincible)
        {
            knockedDown = true;
            isStunned = true;
            // Keeps a longer stun already running, and unlike StunDaryl does not stop the current
            // skill.
            stunTime = Math.Max(stunTime, 2);
            velocity.X = 0;
            if (invincible)
                InvincibleTime = Math.Max(InvincibleTime, 2);
        }

        public void Invincible(int frames)
        {
            InvincibleTime = frames;
        }

        public void UpdateInvincible()
        {
            if (InvincibleTime > 0)
                InvincibleTime--;
        }

        /// <summary>
        /// Stuns for the given frames. Knocked down, the player falls flat (holding the last frame)
        /// and cannot be hit meanwhile; otherwise he stands dazed with stars.
        /// </summary>
        public void StunDaryl(int time, bool knockDown)
        {
            if (playerState == PlayerState.dead)
                return;
            if (currentSkill != null)
            {
                currentSkill.StopSkill();
                currentSkill = null;
            }
            isStunned = true;
            stunTime = time;
            knockedDown = knockDown;
            velocity.X = 0;
            Sprinting = false;
            Ducking = false;
            if (playerState == PlayerState.attacking || playerState == PlayerState.attackJumping || playerState == PlayerState.running)
                playerState = PlayerState.standing;
            if (knockDown)
            {
                MoveFrame = 0;
                FrameDelay = 6;
                // Knocked down, he is invincible for at least the whole stun.
                InvincibleTime = Math.Max(InvincibleTime, time);
            }
        }

        public void Stun(int time)
        {
            StunDaryl(time, false);
        }

        public void PoisonPlayer(int time, int level, int damage)
        {
            // immuneToPoison is as the passives set it on the last update. A new poison replaces
            // the old one rather than stacking.
            if (immuneToPoison)
                return;
            poisonTime = time;
            poisonLevel = level;
            poisonDamage = damage;
        }

        public void GetGrabbedByEnemy(int frames)
        {
            // Skills stop without resetting cooldowns; the state is left for ReleasedByEnemy to
            // set.
            StopSkills(false);
            heldByEnemy = true;
            grabbedTime = frames;
            velocity = Vector2.Zero;
            KnockedBack = false;
            Ducking = false;
        }

        public void ReleasedByEnemy(PlayerState state)
        {
            heldByEnemy = false;
            grabbedTime = 0;
            // A death during the hold is kept.
            if (playerState != PlayerState.dead)
                playerState = state;
        }

        /// <summary>
        /// Eli hurls the player; he flies until he lands, also through a broken wall into the next
        /// room, which then knows how he arrived.
        /// </summary>
        public void ThrownByEli(Vector2 vel)
        {
            velocity = vel;
            CurrentPlat = null;
            KnockedBack = true;
            // thrownIntoMap blocks input until Land turns it into standing.
            playerState = PlayerState.thrownIntoMap;
        }

        /// <summary>
        /// Clears everything a forced map or chapter switch must not carry over.
        /// </summary>
        public void ResetStatus()
        {
            velocity = Vector2.Zero;
            KnockedBack = false;
            isStunned = false;
            knockedDown = false;
            stunTime = 0;
            heldByEnemy = false;
            poisonTime = 0;
            burnManager.StopBurning();
            HitPauseTimer = 0;
            hitPauseTimerDelay = 0;
            AttackFloating = false;
            AttackFalling = false;
            Ducking = false;
            Sprinting = false;
            dancing = false;
            specialAnimation = null;
            // With no platform, physics looks for ground again in the new map.
            CurrentPlat = null;
            droppingThrough = null;
            doubleJumpEffects.Clear();
            damageNumbers.Clear();
            if (currentSkill != null)
                currentSkill.StopSkill();
            currentSkill = null;
            // Every non-blank slot in both sets, and the utility skill, is told it left the map.
            foreach (Skill s in AllSlots())
                s.LeaveMap();
            // dead and relaxedStanding survive the reset.
            if (playerState == PlayerState.attacking || playerState == PlayerState.attackJumping || playerState == PlayerState.running || playerState == PlayerState.jumping)
                playerState = PlayerState.standing;
        }
        #endregion

        #region Cutscene control
        public void CutsceneStand()
        {
            velocity.X = 0;
            Ducking = false;
            Sprinting = false;
            specialAnimation = null;
            // relaxedStanding is not replaced.
            if (playerState != PlayerState.relaxedStanding)
                playerState = PlayerState.standing;
        }

        public void CutsceneWalk(Vector2 vel)
        {
            CutsceneMove(vel, 6);
        }

        public void CutsceneRun(Vector2 vel)
        {
            CutsceneMove(vel, 4);
        }

        void CutsceneMove(Vector2 vel, int frameDelay)
        {
            // A step with no x keeps the current facing.
            if (vel.X != 0)
                facingRight = vel.X > 0;
            specialAnimation = null;
            // Position moves directly, not through velocity; call this in each frame the cutscene
            // wants motion, before CutsceneUpdate.
            position += vel;
            UpdatePosition();
            cutsceneMoving = true;
            cutsceneMovingFrame = true;
            // In the air the step still moves him, but Animate picks the air frame.
            if (currentPlat != null)
            {
                playerState = PlayerState.running;
                SetFrames(8, frameDelay);
            }
        }

        /// <summary>
        /// The ending's wind-up before The Cleaner; a smaller delay spins it faster.
        /// </summary>
        public void CutsceneCleanerWindUp(int delay)
        {
            if (specialAnimation != "darylWindup")
            {
                specialAnimation = "darylWindup";
                MoveFrame = 0;
                FrameDelay = delay;
            }
            if (--FrameDelay <= 0)
            {
                // Frames 0 to 2 play once, then 3, 4, 5 loop: 0, 1, 2, 3, 4, 5, 3, 4, 5 and so on.
                MoveFrame = MoveFrame >= 5 ? 3 : MoveFrame + 1;
                FrameDelay = delay;
            }
        }

        public void TheCleaner()
        {
            // MoveFrame is not reset, so coming from the wind-up it carries on from frame 3, 4 or
            // 5 up to 5 at 3 updates each, then holds 5.
            if (specialAnimation != "darylCleaner")
            {
                specialAnimation = "darylCleaner";
                FrameDelay = 3;
            }
            if (--FrameDelay <= 0 && MoveFrame < 5)
            {
                MoveFrame++;
                FrameDelay = 3;
            }
        }

        public void FaceObject(Rectangle r)
        {
            facingRight = r.Center.X > vitalRec.Center.X;
        }

        public void ToggleTrenchcoatMode()
        {
            trenchcoatMode = !trenchcoatMode;
            // The disguise is worn over the own hat and outfit, which come back afterwards.
            OwnedPassives.Remove(EquipmentPassive(EquippedHat));
            OwnedPassives.Remove(EquipmentPassive(EquippedHoodie));
            if (trenchcoatMode)
            {
                hatBeforeTrenchcoat = EquippedHat;
                hoodieBeforeTrenchcoat = EquippedHoodie;
                // A fresh hood and coat each time; they are not added to the owned lists.
                EquippedHat = new TrenchcoatHood();
                EquippedHoodie = new Trenchcoat();
            }
            else
            {
                EquippedHat = hatBeforeTrenchcoat;
                EquippedHoodie = hoodieBeforeTrenchcoat;
            }
            foreach (Passive p in new[] { EquipmentPassive(EquippedHat), EquipmentPassive(EquippedHoodie) })
                if (p != null)
                    AddPassive(p);
            UpdateStats();
        }
        #endregion

        #region Skills
        IEnumerable<Skill> AllSlots()
        {
            // Both skill sets and the utility skill, skipping blanks; StopSkills, ResetStatus and
            // UnloadSkills all go through this.
            foreach (Skill s in EquippedSkills.Concat(secondEquippedSkills))
                if (!(s is BlankSkill))
                    yield return s;
            if (utilitySkill != null && !(utilitySkill is BlankSkill))
                yield return utilitySkill;
        }

        public void SwitchSkillSets()
        {
            if (currentSkill != null)
            {
                currentSkill.StopSkill();
                currentSkill = null;
                // Only a running skill is stopped; the state drops out of attacking so the other
                // set starts clean.
                playerState = currentPlat != null ? PlayerState.standing : PlayerState.jumping;
            }
            List<Skill> first = EquippedSkills;
            // The list objects are swapped, so slot indexes in HandleInput now reach the other
            // set.
            EquippedSkills = secondEquippedSkills;
            secondEquippedSkills = first;
        }

        /// <summary>
        /// Stops every running skill; with resetCooldowns they are also ready again at once.
        /// </summary>
        public void StopSkills(bool resetCooldowns)
        {
            foreach (Skill s in AllSlots())
            {
                s.StopSkill();
                if (resetCooldowns)
                {
                    s.currentCooldown = 0;
                    s.canUse = true;
                }
            }
            currentSkill = null;
            AttackFloating = false;
            // Attacking states give way to standing or jumping; other states are untouched.
            if (playerState == PlayerState.attacking || playerState == PlayerState.attackJumping)
                playerState = currentPlat != null ? PlayerState.standing : PlayerState.jumping;
        }

        public void UnloadSkills()
        {
            foreach (Skill s in AllSlots())
                s.UnloadContent(this is Player1);
        }

        public override void StopSound()
        {
            Sound.PlaySoundEventForPlayer("Stop_Object");
        }
        #endregion

        #region Stats, levels and social rank
        /// <summary>
        /// Totals are the base stats plus everything worn, plus a completed set's bonus, whose
        /// passive is owned while the set is worn.
        /// </summary>
        public void UpdateStats()
        {
            // Starting from the Base values on each call keeps repeated calls from stacking.
            totalMaxHealth = BaseMaxHealth;
            totalStrength = BaseStrength;
            totalDefense = BaseDefense;
            MoveSpeed = baseMoveSpeed;
            AirMoveSpeed = baseAirMoveSpeed;
            jumpBonus = 0;

            List<Equipment> worn = new List<Equipment>() { EquippedWeapon, SecondWeapon, EquippedHat, EquippedHoodie, EquippedAccessory, SecondAccessory };
            // A completed set's bonus counts as one more worn piece, so its stats and passive are
            // added like the gear's.
            Equipment set = Equipment.GetSetBonus(this);
            if (set != null)
            {
                worn.Add(set);
                if (!isDummy)
                    game.CheckAchievementUnlock(AchievementManager.Achievement.Enchanted_Garments);
            }
            foreach (Equipment e in worn)
            {
                if (e == null)
                    continue;
                totalMaxHealth += e.Health;
                totalStrength += e.Strength;
                totalDefense += e.Defense;
                MoveSpeed += e.MoveSpeed;
                // MoveSpeed from gear raises both ground and air speed.
                AirMoveSpeed += e.MoveSpeed;
                jumpBonus += e.JumpHeight;
            }

            // The worn pieces' passives and the set's are owned while worn.
            List<Passive> gearPassives = worn.Select(EquipmentPassive).Where(p => p != null).Distinct().ToList();
            // Only gear passives gone since the last call are removed; social-rank passives were
            // never in gearPassivesOwned.
            foreach (Passive p in gearPassivesOwned.Except(gearPassives))
                OwnedPassives.Remove(p);
            foreach (Passive p in gearPassives)
                AddPassive(p);
            gearPassivesOwned = gearPassives;

            // Health is only lowered to a new maximum, never raised to it.
            if (health > totalMaxHealth)
                health = totalMaxHealth;
        }

        static Passive EquipmentPassive(Equipment e)
        {
            // Returns the one shared instance stored under the piece's PassiveName, so
            // OwnedPassives.Remove and Contains match it by reference; a missing or unknown name
            // gives null.
            if (e != null && e.PassiveName != null && PassiveManager.equipmentPassives.ContainsKey(e.PassiveName))
                return PassiveManager.equipmentPassives[e.PassiveName];
            return null;
        }

        public void LevelUp(bool silent)
        {
            Level++;
            // Example, level 1 to 2: +70 health, +17 strength, +14 defense, and 32 experience
            // needed for the next level; health refills to the new total.
            BaseMaxHealth += 60 + 5 * Level;
            BaseStrength += 15 + Level;
            BaseDefense += 12 + Level;
            ExperienceUntilLevel = 4 * Level * Level * Level;
            UpdateStats();
            health = totalMaxHealth;
            if (!silent)
            {
                levelUpTimer = 60;
                Sound.PlayGlobalSoundEvent("popup_level_up");
            }
        }

        public void LevelUpToLevel(int level)
        {
            // Silent level-ups one at a time, so each level's gains apply; a target at or below
            // the current level does nothing.
            while (Level < level)
                LevelUp(true);
        }

        static int KarmaForRank(int rank)
        {
            int total = 0;
            // Rank r needs r × (r + 4) karma in total: 5 for rank 1, 12 for rank 2, 21 for rank 3,
            // each step 2 more than the last.
            for (int i = 0; i < rank; i++)
                total += 5 + 2 * i;
            return total;
        }

        void GainedKarma(int oldKarma)
        {
            int start = KarmaForRank(socialRankIndex);
            int goal = KarmaForRank(socialRankIndex + 1);
            // The popup shows progress within the current rank's band, from the old karma to the
            // new one capped at the goal; at the last rank no popup is queued. Example: rank 1 (5
            // to 12), karma 8 to 15 shows 3 to 7 of 7.
            if (socialRankIndex < socialRanks.Length - 1)
                Chapter.effectsManager.NotificationQueue.Enqueue(new PPIncreasedNotification(oldKarma - start, Math.Min(karma, goal) - start,
                    goal - start, socialRankIndex, start, goal));

            // A large gain can pass several thresholds; each rank up queues its own notification.
            while (socialRankIndex < socialRanks.Length - 1 && karma >= KarmaForRank(socialRankIndex + 1))
            {
                socialRankIndex++;
                // The passive for rank n is taken by position n - 1 from
                // socialRankPassives.Values; past its end p is null and the popup gets an empty
                // name.
                Passive p = PassiveManager.socialRankPassives.Values.ElementAtOrDefault(socialRankIndex - 1);
                if (p != null)
                    AddPassive(p);
                Chapter.effectsManager.NotificationQueue.Enqueue(new SocialRankUpNotification(SocialRank, p != null ? p.Name : "", socialRankIndex));
            }
        }

        public void AddPassive(Passive p)
        {
            // A passive already owned is neither added twice nor loaded again.
            if (!OwnedPassives.Contains(p))
            {
                OwnedPassives.Add(p);
                p.LoadPassive();
            }
        }

        public bool CheckHasPassive(string name)
        {
            // Matches by Name, so separate instances with one name count as the same passive.
            return OwnedPassives.Any(p => p.Name == name);
        }

        public Passive GetOwnedPassive(string name)
        {
            return OwnedPassives.FirstOrDefault(p => p.Name == name);
        }
        #endregion

        #region Items
        public void AddStoryItem(string name, string pickUpName, int amount = 1)
        {
            AddStoryItemWithoutPopup(name, amount);
            // Game1.storyItemIcons must hold an icon under name, or the indexer throws after the
            // item has already been added.
            Chapter.effectsManager.AddFoundItem(pickUpName, Game1.storyItemIcons[name], "");
        }

        public void AddStoryItemWithoutPopup(string name, int amount = 1)
        {
            if (StoryItems.ContainsKey(name))
                StoryItems[name] += amount;
            else
                StoryItems.Add(name, amount);
        }

        public void RemoveStoryItem(string name, int amount)
        {
            // Removing an item not held does nothing; a count that falls to 0 or below removes the
            // entry.
            if (!StoryItems.ContainsKey(name))
                return;
            StoryItems[name] -= amount;
            if (StoryItems[name] <= 0)
                StoryItems.Remove(name);
        }

        public void AddLoot(string name, int amount)
        {
            if (EnemyDrops.ContainsKey(name))
                EnemyDrops[name] += amount;
            else
                EnemyDrops.Add(name, amount);
        }

        public void RemoveDrops(string name, int amount)
        {
            if (!EnemyDrops.ContainsKey(name))
                return;
            EnemyDrops[name] -= amount;
            if (EnemyDrops[name] <= 0)
                EnemyDrops.Remove(name);
        }

        public void PickUpDrop(EnemyDrop drop)
        {
            // Equipment is added without its own sound but with the popup; loot only counts up.
            // Both play the loot sound.
            if (drop.equipment != null)
                AddEquipment(drop.equipment, true);
            else
                AddLoot(drop.Name, 1);
            Sound.PlaySoundEventForPlayer("object_pickup_loot");
        }

        List<KeyValuePair<string, EquipmentStack>> OwnedListFor(Equipment e)
        {
            if (e is Weapon) return OwnedWeapons;
            if (e is Hat) return OwnedHats;
            if (e is Outfit) return OwnedHoodies;
            if (e is Accessory) return OwnedAccessories;
            // Outfits are kept in OwnedHoodies; any other Equipment type has no list, and the
            // callers then do nothing.
            return null;
        }

        /// <summary>
        /// Adds amount copies. silent skips the pickup sound and noPopup the found-item box (the
        /// caller shows its own); a slot of 0 or more puts a new stack at that place in the list.
        /// </summary>
        public void AddEquipment(Equipment e, bool silent = false, bool noPopup = false, int amount = 1, int slot = -1)
        {
            List<KeyValuePair<string, EquipmentStack>> owned = OwnedListFor(e);
            if (owned == null)
                return;
            int i = owned.FindIndex(k => k.Key == e.Name);
            // Stacks go by Name: a piece already owned only raises the count and slot is ignored;
            // a slot past the end appends.
            if (i >= 0)
                owned[i].Value.amount += amount;
            else
            {
                KeyValuePair<string, EquipmentStack> stack = new KeyValuePair<string, EquipmentStack>(e.Name, new EquipmentStack(e, amount));
                if (slot >= 0 && slot <= owned.Count)
                    owned.Insert(slot, stack);
                else
                    owned.Add(stack);
            }
            if (!silent)
                Sound.PlaySoundEventForPlayer("object_pickup_outfit");
            if (!noPopup)
                Chapter.effectsManager.AddFoundItem(e.Name, e.Icon, "");
        }

        public void RemoveEquipment(Equipment e, int amount)
        {
            List<KeyValuePair<string, EquipmentStack>> owned = OwnedListFor(e);
            if (owned == null)
                return;
            int i = owned.FindIndex(k => k.Key == e.Name);
            if (i < 0)
                return;
            owned[i].Value.amount -= amount;
            // Removing more than is held removes the whole stack.
            if (owned[i].Value.amount <= 0)
                owned.RemoveAt(i);
        }

        int CountOwned(List<KeyValuePair<string, EquipmentStack>> owned, string name)
        {
            int i = owned.FindIndex(k => k.Key == name);
            // 0 for a name not owned.
            return i >= 0 ? owned[i].Value.amount : 0;
        }

        public int GetNumberWeaponsOwned(string name) { return CountOwned(OwnedWeapons, name); }
        public int GetNumberHatsOwned(string name) { return CountOwned(OwnedHats, name); }
        public int GetNumberOutfitsOwned(string name) { return CountOwned(OwnedHoodies, name); }
        public int GetNumberAccessoriesOwned(string name) { return CountOwned(OwnedAccessories, name); }

        public void UnlockCharacterBio(string name)
        {
            // The indexer adds a name that was not seeded in the constructor.
            AllCharacterBios[name] = true;
        }

        public void UnlockEnemyBio(string name, string displayName, bool silent)
        {
            AllMonsterBios[name] = true;
        }
        #endregion
    }
}
