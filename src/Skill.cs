/*
 * Base class of every skill the player can equip: rank, experience and level requirements,
 * cooldown and animation counters, the lazily loaded animation sheets, sounds, and the collision
 * helpers that hit enemies, bosses and interactive objects and roll the skill's status effect.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    /// <summary>
    /// Holds the state that every equippable skill shares, plus the helpers its subclasses call
    /// while a skill runs. SetExperienceToLevel and SetPlayerLevelRequirements work out rank
    /// progress, and both scale it by skillTier. LoadContent loads the animation sheet and the
    /// sound bank once for each player slot, tracked through SkillManager.contentLoaded, and
    /// UnloadContent undoes that. Each Update saves the keyboard, counts down animationLength and
    /// the cooldown, and refreshes the enemy, object and boss references from the current map. The
    /// collision helpers then test attack rectangles against those references. CheckCollisions hits
    /// on every call, while CheckFiniteCollisions keeps per-attack lists that
    /// ClearObjectsAndEnemiesHit empties.
    /// </summary>
    public class Skill
    {
        /// <summary>
        /// The order matters. The rank formulas scale by the tier's integer value, from Trash 0 to
        /// Excellent 4, and CalculateBoostDamage compares tiers with &lt;=.
        /// </summary>
        public enum SkillTier { Trash, Ok, Good, Great, Excellent }
        public enum SkillTag { Melee, Range, Slash, Dash, Launch, Combo, Stun, Poison, Burn, Water, Utility, Strategic }
        public enum SkillEffectType { Impact, Slash, Lightning, LightningAlt, Fire }
        /// <summary>
        /// ApplyStatusEffect acts on Stun, Poison and Burn; any other value passes through its
        /// switch without doing anything.
        /// </summary>
        public enum StatusEffect { Stun, Poison, Burn, DamageReceived, Invinciblity, TimeStop }

        /// <summary>
        /// statusEffectChance is a percentage checked against a roll of 0 to 99.
        /// poisonDamageMultiplier turns the damage a hit dealt into poison damage.
        /// </summary>
        public float damage, healAmount, statusEffectChance, poisonDamageMultiplier;
        /// <summary>
        /// skillRank indexes experienceForRank, and levelToUse is the player level needed for rank
        /// 1.
        /// </summary>
        public int experience, experienceUntilLevel, skillRank = 1, levelToUse = 1, maxLevel = 7;
        /// <summary>
        /// currentCooldown drops by one in Update and in UpdateWhileSecondSet. animationLength
        /// counts down in Update and stops at -1, and moveFrame picks the column in GetSourceRec.
        /// </summary>
        public int fullCooldown, currentCooldown, animationLength, moveFrame, frameDelay, hitPauseTime, costToBuy;
        /// <summary>
        /// A maxHit above zero caps the hits CheckFiniteCollisions lands, counted in hitThisTime
        /// until ClearObjectsAndEnemiesHit resets it. A maxHit of zero means there is no cap.
        /// </summary>
        public int cancelEarlyTimer, maxHit, hitThisTime, numberOfHits, numberOfUses, ammo, maxAmmo, chargeTime;
        /// <summary>
        /// When damageToObjects is zero or less, ObjectsThatCanBeHit returns nothing.
        /// fireTickBetweenDamage is passed on to a target's burn manager.
        /// </summary>
        public int damageToObjects = 1, statusEffectTime, fireTickBetweenDamage = 60;
        /// <summary>
        /// These are the size of one frame on a skill sheet; GetSourceRec steps across a single
        /// row.
        /// </summary>
        public int playerWidth = 530, playerHeight = 398;
        /// <summary>
        /// canUse comes back on once the cooldown reaches zero. With statusEffectOnly set, hits
        /// deal 0 damage but still apply their effects.
        /// </summary>
        public bool canUse = true, canUseInAir = true, justPressed, parallelUse, released, statusEffectOnly;
        public bool[] useNext = new bool[3];
        /// <summary>
        /// LoadContent derives bankName from name when it is empty. The override names replace the
        /// bankName-based event names.
        /// </summary>
        public string name, description, bankName, overrideUseSoundName, overrideHitSoundName;
        public Color skillBarColor = Color.White;
        public AttackType.AttackTypes skillType;
        public AttackType.RangedOrMelee rangedOrMelee;
        public SkillTier skillTier;
        public List<SkillTag> skillTags = new List<SkillTag>();
        public SkillEffectType skillEffectType;
        public StatusEffect statusEffect;
        /// <summary>
        /// Its length decides how many extra rank sheets LoadContent loads, up to three.
        /// </summary>
        public int[] transformLevels = new int[0];
        /// <summary>
        /// SetPlayerLevelRequirements fills this list with nine entries, one per rank.
        /// </summary>
        public List<int> playerLevelRequiredToLevel = new List<int>();
        public Skill nextRankOfSkill;
        public Texture2D rankTwoSprite, rankThreeSprite, rankFourSprite;
        /// <summary>
        /// UseKeyPressedForController compares useKey against the four skill keys in Controls.
        /// </summary>
        public Keys useKey;
        public KeyboardState current, last;
        /// <summary>
        /// The keys this tick and the tick before, for the helpers below; current and last are the
        /// subclasses' own, which read the keyboard again after base.Update.
        /// </summary>
        KeyboardState keysNow, keysBefore;
        /// <summary>
        /// content stays null for a skill made with the parameterless constructor, and loading and
        /// unloading then do nothing.
        /// </summary>
        public ContentManager content;
        public Game1 game;
        public Player player;

        /// <summary>
        /// These references are replaced every tick from the current map and chapter by
        /// UpdateTargetLists.
        /// </summary>
        public List<Enemy> enemies = new List<Enemy>();
        public Dictionary<string, InteractiveObject> interactiveObjectsInMap = new Dictionary<string, InteractiveObject>();
        public Boss currentBoss, secondBoss;
        /// <summary>
        /// These hold the targets the current attack has already touched in CheckFiniteCollisions.
        /// </summary>
        public List<Enemy> enemiesHitThisAttack = new List<Enemy>();
        public List<Boss> bossesHitThisAttack = new List<Boss>();
        public List<InteractiveObject> interactiveObjectsThisAttack = new List<InteractiveObject>();
        /// <summary>
        /// StopMovementAtNonpassableObjects rebuilds this list on each call.
        /// </summary>
        public List<Rectangle> checkObjectRecs = new List<Rectangle>();
        public List<SkillProjectile> shots = new List<SkillProjectile>();

        // Key of the sheet in Game1.skillAnimations that the last LoadContent filled.
        string loadedAnimationKey;

        // Experience needed to reach the next rank, by current rank, for an Ok skill.
        static readonly int[] experienceForRank = { 0, 860, 1950, 3800, 6050, 9000, 12500, 16500, 21000, 26000 };

        public Skill()
        {
            game = Game1.g;
        }

        public Skill(Texture2D sheet, Player play, Texture2D ico, bool ownSheet)
        {
            game = Game1.g;
            player = play;
            // The skill owns this ContentManager, so content.Unload frees only assets that were
            // loaded through it.
            content = new ContentManager(game.Services, "Content");
        }

        public string Name { get { return name; } }
        public int SkillRank { get { return skillRank; } set { skillRank = value; } }
        public int FullCooldown { get { return fullCooldown; } set { fullCooldown = value; } }
        public AttackType.AttackTypes SkillType { get { return skillType; } }
        public AttackType.RangedOrMelee RangedOrMelee { get { return rangedOrMelee; } }
        public bool Equipped { get; set; }
        public bool[] UseNext { get { return useNext; } }

        /// <summary>
        /// Before any LoadContent this falls back to name. After a player-two load it reads name +
        /// " P2".
        /// </summary>
        protected string drawName { get { return loadedAnimationKey ?? name; } }


        public Skill Clone()
        {
            // MemberwiseClone is shallow: the clone shares the lists, the useNext array and the
            // loaded textures with the original.
            return (Skill)MemberwiseClone();
        }

        #region Ranks and experience
        public void SetExperienceToLevel()
        {
            // Tier scale example: Good (2) gives 0.75 + 0.5 = 1.25, so rank 2 needs 1950 * 1.25 =
            // 2437 experience after truncation.
            float tierScale = 0.75f + 0.25f * (int)skillTier;
            // Ranks past the table's end are clamped to its last entry, 26000 before scaling.
            experienceUntilLevel = (int)(experienceForRank[Math.Min(skillRank, experienceForRank.Length - 1)] * tierScale);
        }

        /// <summary>
        /// Entry r-1 is the player level needed for rank r: rank 1 needs levelToUse, and better
        /// tiers need more levels between ranks.
        /// </summary>
        public void SetPlayerLevelRequirements()
        {
            playerLevelRequiredToLevel.Clear();
            // Example for a Great skill (3) with levelToUse 5: the step is 2.25, so ranks 1, 2 and
            // 3 need levels 5, 7 and 9, because 4.5 truncates to 4.
            float levelsPerRank = 1.5f + 0.25f * (int)skillTier;
            for (int rank = 1; rank <= 9; rank++)
            {
                playerLevelRequiredToLevel.Add(levelToUse + (int)((rank - 1) * levelsPerRank));
            }
        }

        /// <summary>
        /// Called after skillRank has been set; subclasses then apply the values of that rank.
        /// Silent calls (loaners, previews) make no sound.
        /// </summary>
        public virtual void ApplyLevelUp(bool silent = false)
        {
            if (!silent)
            {
                Sound.PlayGlobalSoundEvent("ui_skill_rank_up");
            }
        }
        #endregion

        #region Content
        public virtual void LoadContent(bool p1 = true)
        {
            if (content == null)
                return;

            // Each player slot has its own flag and its own sheet key, so both players can hold
            // the same skill loaded at once.
            string loadedKey = p1 ? "P1Loaded" : "P2Loaded";
            string sheetPath = SkillManager.SheetPath(name);
            loadedAnimationKey = p1 ? name : name + " P2";

            // The Wwise bank of a skill that names none is its name in lower case with
            // underscores, e.g. "ride_the_tide".
            if (string.IsNullOrEmpty(bankName))
                bankName = name.ToLower().Replace("'", "").Replace(".", "").Replace(' ', '_');

            // Once the flag is set, later calls for that slot skip the sheet and the bank and only
            // check the rank sprites.
            if (!game.SkillManager.contentLoaded[name][loadedKey])
            {
                Game1.skillAnimations[loadedAnimationKey] = content.Load<Texture2D>(sheetPath);
                Sound.LoadSoundBank(bankName);
                game.SkillManager.contentLoaded[name][loadedKey] = true;
            }

            // Each entry of transformLevels is one more art tier with its own sheet.
            if (transformLevels.Length > 0 && (rankTwoSprite == null || rankTwoSprite == Game1.whiteFilter))
                rankTwoSprite = content.Load<Texture2D>(sheetPath + " 2");
            // whiteFilter marks a sprite that UnloadContent released, so it counts as not loaded.
            if (transformLevels.Length > 1 && (rankThreeSprite == null || rankThreeSprite == Game1.whiteFilter))
                rankThreeSprite = content.Load<Texture2D>(sheetPath + " 3");
            if (transformLevels.Length > 2 && (rankFourSprite == null || rankFourSprite == Game1.whiteFilter))
                rankFourSprite = content.Load<Texture2D>(sheetPath + " 4");
        }

        public virtual void UnloadContent(bool p1 = true)
        {
            if (content == null)
                return;

            // The slot is set to whiteFilter instead of being removed, so a draw through drawName
            // still finds a texture.
            Game1.skillAnimations[p1 ? name : name + " P2"] = Game1.whiteFilter;
            rankTwoSprite = rankThreeSprite = rankFourSprite = Game1.whiteFilter;
            // This frees everything this skill's manager loaded, including the rank sprites.
            content.Unload();
            Sound.UnloadSoundBank(bankName);
            // Clearing the flag makes the next LoadContent for this slot load again.
            game.SkillManager.contentLoaded[name][p1 ? "P1Loaded" : "P2Loaded"] = false;
        }

        /// <summary>
        /// Unloads only when the skill is no longer equipped, unless forced.
        /// </summary>
        public void UnloadContent(bool p1, bool force)
        {
            if (force || !Equipped)
            {
                UnloadContent(p1);
            }
        }
        #endregion

        #region Use, Update, Draw
        public virtual void Use(Game1 g, Keys key)
        {
            game = g;
            // The target lists are refreshed here so a skill used before its first Update of the
            // tick sees the current map.
            UpdateTargetLists();
        }

        public virtual void Update()
        {
            // The old state has to be copied before the new read, or UseKeyPressed could never see
            // a key's first tick down.
            keysBefore = keysNow;
            keysNow = Keyboard.GetState();

            // The count stops at -1, the same value StopSkill sets. DrawOwnSheet draws only while
            // the count is above zero.
            if (animationLength >= 0)
                animationLength--;

            UpdateCooldown();
            UpdateTargetLists();
        }

        /// <summary>
        /// Runs instead of Update while this skill sits in the set that is not active, so the
        /// cooldown keeps running.
        /// </summary>
        public virtual void UpdateWhileSecondSet()
        {
            UpdateCooldown();
            UpdateTargetLists();
        }

        void UpdateCooldown()
        {
            // A cooldown set to 60 makes canUse true again 60 calls later. Setting canUse false is
            // left to the subclasses.
            if (currentCooldown > 0)
                currentCooldown--;
            if (currentCooldown <= 0)
                canUse = true;
        }

        void UpdateTargetLists()
        {
            // Without a chapter or a map, the previous references are kept.
            if (game.CurrentChapter == null || game.CurrentChapter.CurrentMap == null)
                return;

            enemies = game.CurrentChapter.CurrentMap.EnemiesInMap;
            interactiveObjectsInMap = game.CurrentChapter.CurrentMap.InteractiveObjects;
            currentBoss = game.CurrentChapter.CurrentBoss;
            secondBoss = game.CurrentChapter.SecondBoss;
        }

        public virtual void Draw(SpriteBatch s) { }

        public virtual void DrawWhileSecondSet(SpriteBatch s) { }

        public virtual void DrawBehindPlayer(SpriteBatch s) { }

        /// <summary>Draws the skill's own sheet over the player while it runs, flipped to his facing.</summary>
        protected void DrawOwnSheet(SpriteBatch s)
        {
            if (animationLength > 0)
                s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
        }

        public virtual Rectangle GetSourceRec()
        {
            // Example: moveFrame 3 reads the frame starting at x = 1590.
            return new Rectangle(playerWidth * moveFrame, 0, playerWidth, playerHeight);
        }

        public virtual void StopSkill()
        {
            // Setting -1 stops the countdown in Update, and DrawOwnSheet draws nothing.
            animationLength = -1;
            justPressed = false;
            moveFrame = 0;
            for (int i = 0; i < useNext.Length; i++)
                useNext[i] = false;
        }

        public virtual void LeaveMap()
        {
            ClearObjectsAndEnemiesHit();
        }
        #endregion

        #region Sounds
        public void PlayRandomUseSound()
        {
            // + binds tighter than ??, so with no override this plays bankName + "_use", for
            // example "ride_the_tide_use".
            Sound.PlaySoundEventForPlayer(overrideUseSoundName ?? bankName + "_use");
        }

        public void PlayRandomHitSound()
        {
            Sound.PlaySoundEventForPlayer(overrideHitSoundName ?? bankName + "_hit");
        }
        #endregion

        #region Collisions
        public void ClearObjectsAndEnemiesHit()
        {
            // hitThisTime is reset here too, so maxHit counts afresh from the next attack.
            hitThisTime = 0;
            enemiesHitThisAttack.Clear();
            bossesHitThisAttack.Clear();
            interactiveObjectsThisAttack.Clear();
        }

        /// <summary>
        /// Damage bonuses from the passives that favour certain skills or a desperate player.
        /// </summary>
        public void CalculateBoostDamage(ref float damage)
        {
            // A skill built without a player falls back to the game's player.
            Player p = player ?? game.Player;
            float boost = 1;
            // Example: with a totalMaxHealth of 400, health at 100 or below counts as low.
            bool lowHealth = p.Health <= p.totalMaxHealth / 4;

            if (lowHealth && p.CheckHasPassive("Nerd Rage"))
                boost += 0.25f;
            if (lowHealth && p.CheckHasPassive("Sword of Desperation"))
                boost += 0.25f;
            // This passive only applies to Trash and Ok skills.
            if (skillTier <= SkillTier.Ok && p.CheckHasPassive("Back to Basics"))
                boost += 0.15f;
            if (skillType == AttackType.AttackTypes.Fire && p.CheckHasPassive("EZ Baker"))
                boost += 0.15f;
            if (p.CheckHasPassive("Hell's Strength"))
                boost += 0.1f;
            if (p.CheckHasPassive("Sword of Legend"))
                boost += 0.1f;
            if (p.CheckHasPassive("Time Might"))
                boost += 0.1f;
            if (p.CheckHasPassive("Wrath of Count Roger"))
                boost += 0.1f;
            if (p.CheckHasPassive("Mecha Daryl"))
                boost += 0.1f;
            if (p.CheckHasPassive("Legacy of Count Roger"))
                boost += 0.15f;

            // The bonuses add before they multiply. For example, low health with Nerd Rage and
            // Hell's Strength gives 1.35.
            damage *= boost;
        }

        /// <summary>
        /// Knockback pointing away from the player, or from attackRec when given.
        /// </summary>
        public virtual Vector2 SetKnockback(Vector2 knockback, Rectangle enemyVitalRec, Rectangle? attackRec = null)
        {
            // The push is measured from the attack's centre when one is given, otherwise from the
            // player's vital centre.
            int fromX = attackRec.HasValue ? attackRec.Value.Center.X : player.VitalRec.Center.X;
            Vector2 kb = knockback;

            // When the centres line up, the knockback keeps the sign it came with.
            if (fromX < enemyVitalRec.Center.X)
                kb.X = Math.Abs(knockback.X);
            else if (fromX > enemyVitalRec.Center.X)
                kb.X = -Math.Abs(knockback.X);

            return kb;
        }

        Vector2 GetKnockback(Vector2 kbvel, Rectangle targetRec, Rectangle? fromRec, RandomizedKnockbackRange? randomizedKnockback, bool useSetKnockback)
        {
            if (randomizedKnockback.HasValue)
            {
                RandomizedKnockbackRange r = randomizedKnockback.Value;
                // Random.Next excludes its upper bound, so the +1 makes maxX and maxY reachable.
                kbvel = new Vector2(Game1.randomNumberGen.Next(r.minX, r.maxX + 1), Game1.randomNumberGen.Next(r.minY, r.maxY + 1));
            }

            if (useSetKnockback)
                return SetKnockback(kbvel, targetRec, fromRec);

            // Without SetKnockback, only the horizontal sign changes, to match the player's
            // facing.
            return new Vector2(player.FacingRight ? Math.Abs(kbvel.X) : -Math.Abs(kbvel.X), kbvel.Y);
        }

        void ShakeOnHit(int shakeTime, int shakeMag)
        {
            if (shakeTime > 0)
            {
                Game1.camera.ShakeCamera(shakeTime, shakeMag);
                // The rumble is shakeMag / 10, so a shake magnitude of 5 rumbles at 0.5.
                MyGamePad.SetRumble(shakeTime, ((float)shakeMag / 100) * 10);
            }
        }

        /// <summary>
        /// Crit and skill damage modifier, each truncated to int like the rest of the damage
        /// steps.
        /// </summary>
        float FinalDamage(float damage, out bool criticalHit)
        {
            criticalHit = false;
            // Next(100) returns 0 to 99, so a critChanceModifier of 20 crits one roll in five.
            if (player.critChanceModifier > 0 && Game1.randomNumberGen.Next(100) < player.critChanceModifier)
            {
                criticalHit = true;
                // Example: 97 damage crits to 145, and a skillDamageModifier of 1.2 then gives
                // 174.
                damage = (int)(damage * 1.5f);
            }
            if (player.skillDamageModifier > 0)
            {
                damage = (int)(damage * player.skillDamageModifier);
            }
            return damage;
        }

        void HitEnemy(Enemy enemy, Rectangle attackRec, float damage, Vector2 kb, int shakeTime, int shakeMag)
        {
            ShakeOnHit(shakeTime, shakeMag);
            Rectangle collision = Rectangle.Intersect(attackRec, enemy.VitalRec);
            Chapter.effectsManager.AddDamageFX(collision, player.FacingRight, skillEffectType);
            PlayRandomHitSound();

            float finalDamage = damage;
            // This bonus is applied only to flying enemies, before the crit roll.
            if (game.Player.CheckHasPassive("Avian Aggression") && enemy.enemyTags.Contains(Enemy.EnemyTag.flying))
            {
                finalDamage = (int)(finalDamage * 1.25f);
            }
            bool criticalHit;
            finalDamage = FinalDamage(finalDamage, out criticalHit);

            // With statusEffectOnly the target takes 0 damage, but ApplyHitEffects still receives
            // finalDamage for poison and life steal.
            enemy.TakeHit(statusEffectOnly ? 0 : (int)finalDamage, kb, collision, SkillType, RangedOrMelee, criticalHit);
            // The enemy and the player pause for the same time.
            enemy.HitPauseTimer = hitPauseTime;
            player.HitPauseTimer = hitPauseTime;
            ApplyHitEffects(enemy, player, finalDamage, statusEffect, statusEffectChance, statusEffectTime, poisonDamageMultiplier, fireTickBetweenDamage);
            // This count is what CheckFiniteCollisions compares with maxHit.
            hitThisTime++;
        }

        public void HitBoss(Rectangle attackRec, float damage, Vector2 kbvel, int shakeTime, int shakeMag, Boss boss)
        {
            ShakeOnHit(shakeTime, shakeMag);
            Rectangle collision = Rectangle.Intersect(attackRec, boss.VitalRec);
            Chapter.effectsManager.AddDamageFX(collision, player.FacingRight, skillEffectType);
            PlayRandomHitSound();

            bool criticalHit;
            float finalDamage = FinalDamage(damage, out criticalHit);

            boss.TakeHit(statusEffectOnly ? 0 : (int)finalDamage, kbvel, collision, criticalHit);
            boss.HitPauseTimer = hitPauseTime;
            player.HitPauseTimer = hitPauseTime;
            ApplyHitEffects(boss, player, finalDamage, statusEffect, statusEffectChance, statusEffectTime, poisonDamageMultiplier, fireTickBetweenDamage);
            hitThisTime++;
        }

        void HitObject(InteractiveObject obj, Rectangle attackRec, int shakeTime, int shakeMag)
        {
            ShakeOnHit(shakeTime, shakeMag);
            Chapter.effectsManager.AddDamageFX(Rectangle.Intersect(attackRec, obj.VitalRec), player.FacingRight, skillEffectType);
            PlayRandomHitSound();
            // Objects always take damageToObjects, whatever the skill's damage.
            obj.TakeHit(damageToObjects);
        }

        /// <summary>
        /// What happens to a target a skill or skill projectile has just hit, besides the damage:
        /// the skill's status effect when its chance (a percentage) rolls, and the attacker's
        /// on-hit passives (life steal, Scorpadillo poison, Spinal Shock stun).
        /// </summary>
        public static void ApplyHitEffects(GameObject target, Player attacker, float damageDealt, StatusEffect effect, float chance, int time, float poisonDamageMultiplier, int fireTickBetweenDamage)
        {
            // Poison and burn damage never drop below 1. For example, 40 damage with a multiplier
            // of 0.1 poisons for 4, and burn gets 20 percent, which is 8.
            if (chance > 0 && Game1.randomNumberGen.Next(100) < chance)
                ApplyStatusEffect(target, attacker, effect, time, Math.Max(1, (int)(damageDealt * poisonDamageMultiplier)), Math.Max(1, (int)(damageDealt * 0.2f)), fireTickBetweenDamage);

            // These passives roll separately from the skill's own chance, so a single hit can
            // apply more than one effect.
            if (attacker.CheckHasPassive("Spirit of the Scorpadillo") && Game1.randomNumberGen.Next(100) < 10)
                ApplyStatusEffect(target, attacker, StatusEffect.Poison, 300, Math.Max(1, (int)(damageDealt * 0.1f)), 0, 0);
            if (attacker.CheckHasPassive("Spinal Shock") && Game1.randomNumberGen.Next(100) < 5)
                ApplyStatusEffect(target, attacker, StatusEffect.Stun, 60, 0, 0, 0);

            // Each passive truncates on its own. For example, 50 damage steals 2 + 1 = 3, and the
            // total is capped at max health.
            int lifeSteal = 0;
            if (attacker.CheckHasPassive("Blood Sucker"))
                lifeSteal += (int)(damageDealt * 0.05f);
            if (attacker.CheckHasPassive("Curse of Count Roger"))
                lifeSteal += (int)(damageDealt * 0.03f);
            if (lifeSteal > 0)
                attacker.Health = Math.Min(attacker.totalMaxHealth, attacker.Health + lifeSteal);
        }

        static void ApplyStatusEffect(GameObject target, Player attacker, StatusEffect effect, int time, int poisonDamage, int burnDamage, int fireTickBetweenDamage)
        {
            Enemy enemy = target as Enemy;
            Boss boss = target as Boss;
            switch (effect)
            {
                case StatusEffect.Stun:
                    if (enemy != null) enemy.Stun(time);
                    else boss.Stun(time);
                    break;
                case StatusEffect.Poison:
                    if (enemy != null) enemy.Poison(time, poisonDamage);
                    else boss.Poison(time, poisonDamage);
                    break;
                case StatusEffect.Burn:
                    (enemy != null ? enemy.burnManager : boss.burnManager).StartBurning(time, burnDamage, fireTickBetweenDamage, attacker.Level);
                    break;
            }
        }

        /// <summary>
        /// The Suspicious Salesman, an ent, feels skill hits; a burning skill sets him on fire.
        /// </summary>
        public static void HitSuspiciousSalesman(Game1 game, Rectangle attackRec, StatusEffect effect)
        {
            foreach (NPC npc in game.CurrentChapter.NPCs.Values)
            {
                SuspiciousSalesman salesman = npc as SuspiciousSalesman;
                // Only a salesman on the current map who can be hit and whose rectangle overlaps
                // the attack is struck.
                if (salesman != null && salesman.MapName == game.CurrentChapter.CurrentMap.MapName && salesman.CanBeHit() && attackRec.Intersects(salesman.Rec))
                    salesman.TakeHit(effect);
            }
        }

        List<InteractiveObject> ObjectsThatCanBeHit()
        {
            List<InteractiveObject> objects = new List<InteractiveObject>(interactiveObjectsInMap.Values);
            // In an arena, the current challenge round's objects can be hit as well.
            if (game.CurrentChapter.state == Chapter.GameState.arena)
            {
                objects.AddRange(game.dwarvesDruidsChallengeManager.currentChallenge.currentRound.interactiveObjects);
            }
            // The skill itself is checked against each object's requirements, and a
            // damageToObjects of zero or less empties the list.
            objects.RemoveAll(o => o.Finished || o.IsHidden || !o.canBeHit || damageToObjects <= 0 || !o.CheckSkillRequirements(this));
            return objects;
        }

        bool CanHitBoss(Boss boss, Rectangle attackRec)
        {
            // Bosses can only be hit during a boss fight and on the map the player is on.
            return game.CurrentChapter.BossFight && boss != null && boss.CanBeHurt && boss.CurrentMap == game.CurrentChapter.CurrentMap && attackRec.Intersects(boss.VitalRec);
        }

        /// <summary>
        /// Hits every target overlapping attackRec on every call. Damage is scaled by the player's
        /// strength and boosts; knockback points away from the player (or velocityCheckRec).
        /// </summary>
        public virtual void CheckCollisions(Rectangle attackRec, float damage, Vector2 kbvel, int shakeTime = 0, int shakeMag = 0, RandomizedKnockbackRange? randomizedKnockback = null, Rectangle? velocityCheckRec = null)
        {
            // Strength multiplies before the boosts. For example, 10 damage with strength 3 and a
            // boost of 1.25 gives 37.5, which is truncated when the hit lands.
            damage *= player.totalStrength;
            CalculateBoostDamage(ref damage);

            // Nothing records the targets here, so a box checked on every tick hits the same enemy
            // on every tick.
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i].CanBeHit && !enemies[i].Respawning && attackRec.Intersects(enemies[i].VitalRec))
                {
                    HitEnemy(enemies[i], attackRec, damage, GetKnockback(kbvel, enemies[i].VitalRec, velocityCheckRec, randomizedKnockback, true), shakeTime, shakeMag);
                }
            }

            foreach (InteractiveObject obj in ObjectsThatCanBeHit())
            {
                if (attackRec.Intersects(obj.VitalRec))
                    HitObject(obj, attackRec, shakeTime, shakeMag);
            }

            // The salesman is tested on every call, with no list of his own.
            HitSuspiciousSalesman(game, attackRec, statusEffect);

            // Both boss slots are tried, and CanHitBoss skips an empty one.
            foreach (Boss boss in new Boss[] { currentBoss, secondBoss })
            {
                if (CanHitBoss(boss, attackRec))
                    HitBoss(attackRec, damage, GetKnockback(kbvel, boss.VitalRec, velocityCheckRec, randomizedKnockback, true), shakeTime, shakeMag, boss);
            }
        }

        /// <summary>
        /// Like CheckCollisions, but each target is hit at most once per attack (the
        /// ...ThisAttack lists), and no more than maxHit targets when maxHit is set. With
        /// useSetKnockback the knockback goes through SetKnockback, otherwise it follows the
        /// player's facing. A call with neither damage nor knockback only records what the box
        /// touches in those lists (Multifaceted Approach looks for targets that way).
        /// </summary>
        public void CheckFiniteCollisions(Rectangle attackRec, float damage, Vector2 kbvel, int shakeTime = 0, int shakeMag = 0, bool useSetKnockback = false, RandomizedKnockbackRange? randomizedKnockback = null)
        {
            // The test uses the raw arguments, before strength and the boosts change them.
            bool searchOnly = damage <= 0 && kbvel == Vector2.Zero;
            damage *= player.totalStrength;
            CalculateBoostDamage(ref damage);

            for (int i = 0; i < enemies.Count; i++)
            {
                // Once the cap is reached the method returns, so objects, the salesman and bosses
                // in the same call are skipped. The cap is only checked inside the enemy loop.
                if (maxHit > 0 && hitThisTime >= maxHit)
                    return;

                if (enemies[i].CanBeHit && !enemies[i].Respawning && !enemiesHitThisAttack.Contains(enemies[i]) && attackRec.Intersects(enemies[i].VitalRec))
                {
                    // Targets are recorded even in search mode, so the same attack cannot strike
                    // them later until the lists are cleared.
                    enemiesHitThisAttack.Add(enemies[i]);
                    if (!searchOnly)
                        HitEnemy(enemies[i], attackRec, damage, GetKnockback(kbvel, enemies[i].VitalRec, null, randomizedKnockback, useSetKnockback), shakeTime, shakeMag);
                }
            }

            foreach (InteractiveObject obj in ObjectsThatCanBeHit())
            {
                if (!interactiveObjectsThisAttack.Contains(obj) && attackRec.Intersects(obj.VitalRec))
                {
                    interactiveObjectsThisAttack.Add(obj);
                    if (!searchOnly)
                        HitObject(obj, attackRec, shakeTime, shakeMag);
                }
            }

            if (!searchOnly)
                HitSuspiciousSalesman(game, attackRec, statusEffect);

            foreach (Boss boss in new Boss[] { currentBoss, secondBoss })
            {
                // Boss hits add to hitThisTime but are not checked against maxHit here.
                if (CanHitBoss(boss, attackRec) && !bossesHitThisAttack.Contains(boss))
                {
                    bossesHitThisAttack.Add(boss);
                    if (!searchOnly)
                        HitBoss(attackRec, damage, GetKnockback(kbvel, boss.VitalRec, null, randomizedKnockback, useSetKnockback), shakeTime, shakeMag, boss);
                }
            }
        }
        #endregion

        #region Movement and input helpers
        /// <summary>
        /// Holds an airborne player in place while the skill animates.
        /// </summary>
        public void StayInAir()
        {
            // CurrentPlat is null while the player is airborne, and only the vertical velocity is
            // held.
            if (animationLength > 0 && player.CurrentPlat == null)
            {
                player.VelocityY = 0;
            }
        }

        /// <summary>
        /// Fills checkObjectRecs with the solid platforms overlapping checkRec and stops the
        /// player's horizontal movement when there are any. The skills' boxes reach a little below
        /// the feet, so a platform whose top is not above the feet is floor, not a wall.
        /// </summary>
        public void StopMovementAtNonpassableObjects(Rectangle checkRec)
        {
            checkObjectRecs.Clear();
            foreach (Platform p in game.CurrentChapter.CurrentMap.Platforms)
            {
                // Example: with the feet at y = 500, a platform whose top is at 500 is floor,
                // while one whose top is at 480 is a wall.
                if (!p.Passable && !p.enemyOnly && checkRec.Intersects(p.Rec) && p.Rec.Top < player.VitalRec.Bottom)
                {
                    checkObjectRecs.Add(p.Rec);
                }
            }
            if (checkObjectRecs.Count > 0)
            {
                // Only horizontal movement stops; vertical velocity is left as it is.
                player.VelocityX = 0;
            }
        }

        public bool IsPlayerOne()
        {
            return player is Player1;
        }

        public bool MoveLeftPressed()
        {
            // Player one can use the keyboard or the first pad, and player two only the second
            // pad.
            if (IsPlayerOne())
                return keysNow.IsKeyDown(Controls.left.key) || MyGamePad.MoveLeftPressed();
            return Player2MyGamePad.MoveLeftPressed();
        }

        public bool MoveRightPressed()
        {
            if (IsPlayerOne())
                return keysNow.IsKeyDown(Controls.right.key) || MyGamePad.MoveRightPressed();
            return Player2MyGamePad.MoveRightPressed();
        }

        /// <summary>
        /// True on the tick the key goes down (only the keyboard of player one).
        /// </summary>
        public bool UseKeyPressed(Keys key)
        {
            // keysNow and keysBefore only move on in Update, so this reads whatever the last
            // Update saw.
            return IsPlayerOne() && keysNow.IsKeyDown(key) && keysBefore.IsKeyUp(key);
        }

        /// <summary>
        /// True when the pad button bound to the slot this skill was used from is pressed.
        /// </summary>
        public bool UseKeyPressedForController()
        {
            bool p1 = IsPlayerOne();
            if (useKey == Controls.firstSkill.key)
                return p1 ? MyGamePad.FirstSkillPressed() : Player2MyGamePad.FirstSkillPressed();
            if (useKey == Controls.secondSkill.key)
                return p1 ? MyGamePad.SecondSkillPressed() : Player2MyGamePad.SecondSkillPressed();
            if (useKey == Controls.thirdSkill.key)
                return p1 ? MyGamePad.ThirdSkillPressed() : Player2MyGamePad.ThirdSkillPressed();
            if (useKey == Controls.fourthSkill.key)
                return p1 ? MyGamePad.FourthSkillPressed() : Player2MyGamePad.FourthSkillPressed();
            // Any useKey that is not one of the four skill slots reads the quick-retort button.
            return p1 ? MyGamePad.QuickRetortPressed() : Player2MyGamePad.QuickRetortPressed();
        }
        #endregion
    }
}
