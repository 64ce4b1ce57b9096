/*
 * Casts a ranged fire attack that drops one to three meteors in front of the player; each hits as
 * it falls, then hits again when it explodes, with a chance to burn. Use starts a 26-step
 * animation and picks the sound variant by rank. Update spawns meteors at fixed animation counts,
 * and higher ranks add more of them. It then advances every live meteor, runs its collision checks
 * and removes it once finished. The meteor list lives apart from the animation, so meteors keep
 * falling, hitting and drawing after the cast ends and through the second-set update and draw
 * paths. Only LeaveMap or StopSkill clears them. The meteor texture is static and shared by all
 * instances: it is loaded on demand and swapped for a placeholder on unload.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    class ChaoticConfutation : Skill
    {
        public ChaoticConfutation(Texture2D sheet, Player play, Texture2D ico):base(sheet, play, ico, true)
        {
            damage = 1.5f;
            experience = 0;
            skillRank = 1;
            name = "Chaotic Confutation";
            canUse = true;
            description = "Summon Hellfire from the sky and raze the fields of enemies before you!";

            fullCooldown = 240;
            hitPauseTime = 1;

            // Created once here. Meteors are added in Update and removed when finished, on
            // LeaveMap or on StopSkill.
            meteors = new List<SkillMeteor>();

            skillBarColor = new Color(255, 56, 36);
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillType = AttackType.AttackTypes.Fire;
            skillTier = SkillTier.Excellent;
            skillTags.Add(SkillTag.Range);
            skillTags.Add(SkillTag.Burn);

            // A burn lasts 400 updates, with 60 between each damage tick.
            statusEffectTime = 400;
            fireTickBetweenDamage = 60;
            statusEffectChance = 8;
            statusEffect = StatusEffect.Burn;

            // Ranks 3 and higher add a second meteor, and ranks 5 and higher add a third and use
            // the top sprite sheet.
            transformLevels = new int[2];
            transformLevels[0] = 3;
            transformLevels[1] = 5;

            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
            maxHit = 0;
            cancelEarlyTimer = 0;
        }

        /// <summary>
        /// Raises damage and burn chance for the new rank and clears experience before
        /// SetExperienceToLevel recomputes the goal. Some adjacent ranks share the same values, and
        /// ranks outside 2 to 7 leave the stats unchanged.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    damage = 1.75f;
                    experience = 0;
                    statusEffectChance = 10;
                    break;
                case 3:
                    damage = 1.75f;
                    experience = 0;
                    statusEffectChance = 10;
                    break;
                case 4:
                    damage = 1.9f;
                    experience = 0;
                    statusEffectChance = 12;
                    break;
                case 5:
                    damage = 1.9f;
                    experience = 0;
                    statusEffectChance = 12;
                    break;
                case 6:
                    damage = 2.0f;
                    experience = 0;
                    statusEffectChance = 14;
                    break;
                case 7:
                    damage = 2.15f;
                    experience = 0;
                    statusEffectChance = 16;
                    break;
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// Loads the shared meteor texture only when it is missing or still the placeholder, so
        /// several instances loading content do not reload it.
        /// </summary>
        public override void LoadContent(bool p1 = true)
        {
            base.LoadContent(p1);
            if (meteorSprite == null || meteorSprite == Game1.whiteFilter)
            {
                meteorSprite = content.Load<Texture2D>(@"SpriteSheets\Skills\MeteorSprite");
            }
        }

        /// <summary>
        /// Puts the placeholder back before base unloading, which makes the next LoadContent see it
        /// and load the real texture again.
        /// </summary>
        public override void UnloadContent(bool p1 = true)
        {
            if (meteorSprite != Game1.whiteFilter)
            {
                meteorSprite = Game1.whiteFilter;
            }
            base.UnloadContent(p1);
        }

        /// <summary>
        /// The justPressed guard keeps repeated calls during the cast from restarting it or
        /// resetting the cooldown.
        /// </summary>
        public override void Use(Game1 g, Microsoft.Xna.Framework.Input.Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                animationLength = 26;
                useKey = key;
                hitThisTime = 0;
                moveFrame = 0;
                ClearObjectsAndEnemiesHit();
                // Ranks 1 to 2 use sound variant lvl1, 3 to 4 use lvl2 and 5 or higher use lvl3,
                // the same bands as the sprite sheets.
                if (skillRank < transformLevels[0])
                    Sound.WwiseSetPlayerSwitch("chaotic_confutation", "lvl1");
                else if (skillRank < transformLevels[1])
                    Sound.WwiseSetPlayerSwitch("chaotic_confutation", "lvl2");
                else
                    Sound.WwiseSetPlayerSwitch("chaotic_confutation", "lvl3");
                PlayRandomUseSound();
            }
        }

        public override Rectangle GetSourceRec()
        {
            // The frames lie side by side in one row, each 530 by 398, so frame 3 starts at X
            // 1590.
            return new Rectangle(530 * moveFrame, 0, 530, 398);
        }

        public override void Update()
        {
            base.Update();
            if (animationLength >= 0)
            {
                // The first meteor always spawns at count 20. Facing right, its 180-pixel box
                // starts 150 pixels past the player's center, 130 above the player's top.
                if (animationLength == 20)
                {
                    game.Camera.ShakeCamera(6, 3f);
                    // Facing left, subtracting the 180-pixel width as well mirrors the box, so its
                    // right edge sits 150 pixels left of center.
                    if (player.FacingRight)
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X+150, player.RecY- 130, 180, 180), true));
                    else
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X - 150- 180, player.RecY - 130, 180, 180), false));
                }
                // The second meteor, at rank 3 or higher, lands farthest out: 367 pixels from
                // center and 89 above the player's top.
                if (animationLength == 14 && skillRank >= transformLevels[0])
                {
                    game.Camera.ShakeCamera(6, 3f);
                    if (player.FacingRight)
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X + 367, player.RecY - 89, 180, 180), true));
                    else
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X - 367 - 180, player.RecY - 89, 180, 180), false));
                }
                // The third meteor, at rank 5 or higher, falls between the other two: 243 pixels
                // out and 166 above.
                if (animationLength == 8 && skillRank >= transformLevels[1])
                {
                    game.Camera.ShakeCamera(6, 3f);
                    if (player.FacingRight)
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X + 243, player.RecY - 166, 180, 180), true));
                    else
                        meteors.Add(new SkillMeteor(game, new Rectangle(player.VitalRec.Center.X - 243 - 180, player.RecY - 166, 180, 180), false));
                }
                player.MoveDuringAttackJump();
            }

            // This runs even after the animation ends, so at zero or below the frame stays 4.
            // Counts 26 to 23 give frame 0, 22 to 19 frame 1, 18 to 15 frame 2 and 14 to 11 frame
            // 3.
            if (animationLength > 22)
                moveFrame = 0;
            else if (animationLength > 18)
                moveFrame = 1;
            else if (animationLength > 14)
                moveFrame = 2;
            else if (animationLength > 10)
                moveFrame = 3;
            else
                moveFrame = 4;

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }

            if (currentCooldown > 0)
                canUse = false;

            // While a meteor falls, it hits only when timeInAir is a multiple of 8, for 65 percent
            // damage with knockback (10, 15); at rank 1 that is 1.5 × 0.65 = 0.975. Its explosion
            // hits once, when frameState is 0 and frameTimer is 3, for full damage, with knockback
            // drawn from X 15 to 25 and Y -20 to -8.
            for (int i = 0; i < meteors.Count; i++)
            {
                meteors[i].Update();
                // Stepping i back after a removal keeps the loop from skipping the meteor that
                // shifted into slot i.
                if (meteors[i].finished)
                {
                    meteors.RemoveAt(i);
                    i--;
                }
                else if (!meteors[i].exploding && meteors[i].timeInAir % 8 == 0)
                    CheckCollisions(meteors[i].VitalRec, damage * 0.65f, new Vector2(10f, 15f), 1, 1, null, meteors[i].VitalRec);
                else if (meteors[i].exploding && meteors[i].frameState == 0 && meteors[i].frameTimer == 3)
                    CheckCollisions(meteors[i].explosionRec, damage, new Vector2(0f, 0f), 2, 2, new RandomizedKnockbackRange()
                    {
                        minX = 15,
                        maxX = 25,
                        minY = -20,
                        maxY = -8
                    }, meteors[i].explosionRec);
            }
        }

        /// <summary>
        /// The caster sprite only draws while the animation runs, but meteors draw every time, so
        /// ones still in flight stay visible.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (skillRank >= transformLevels[1])
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else if (skillRank >= transformLevels[0])
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                else
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
            foreach (SkillMeteor i in meteors)
            {
                i.Draw(s);
            }
        }

        /// <summary>
        /// Keeps drawing live meteors when this path is called in place of Draw.
        /// </summary>
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            foreach (SkillMeteor meteor in meteors)
            {
                meteor.Draw(s);
            }
        }

        /// <summary>
        /// Repeats the meteor loop from Update, so meteors launched before this path is used still
        /// fall, hit, explode and get removed.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int i = 0; i < meteors.Count; i++)
            {
                meteors[i].Update();
                if (meteors[i].finished)
                {
                    meteors.RemoveAt(i);
                    i--;
                }
                else if (!meteors[i].exploding && meteors[i].timeInAir % 8 == 0)
                    CheckCollisions(meteors[i].VitalRec, damage * 0.65f, new Vector2(10f, 15f), 1, 1, null, meteors[i].VitalRec);
                else if (meteors[i].exploding && meteors[i].frameState == 0 && meteors[i].frameTimer == 3)
                    CheckCollisions(meteors[i].explosionRec, damage, new Vector2(0f, 0f), 2, 2, new RandomizedKnockbackRange()
                    {
                        minX = 15,
                        maxX = 25,
                        minY = -20,
                        maxY = -8
                    }, meteors[i].explosionRec);
            }
        }

        /// <summary>
        /// Drops all meteors so none carry over into the next map.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();
            meteors.Clear();
        }

        /// <summary>
        /// Stopping the skill also removes meteors already in flight.
        /// </summary>
        public override void StopSkill()
        {
            base.StopSkill();
            meteors.Clear();
        }

        List<SkillMeteor> meteors;
        /// <summary>
        /// Static, so every instance shares it; UnloadContent sets it to Game1.whiteFilter, which
        /// LoadContent treats as not loaded.
        /// </summary>
        public static Texture2D meteorSprite;
    }
}
