/*
 * Launches a hand projectile on a fixed cooldown. Use starts a 40-step animation and sets the
 * sound switch for the current rank. Update spawns the hands through SetRectangles when
 * animationLength equals 10, and from rank 3 it also shakes the camera at 20. From rank 6 one hand
 * goes each way instead of one in the facing direction, and spawned hands live in the inherited
 * shots list until they are dead.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CynoNix
{
    public class ReachingOut : Skill
    {
        public ReachingOut(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = .55f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Reaching Out";
            canUse = true;
            description = "You've learned a thing or two from Anubis, but don't forget to add a touch of orange.";
            fullCooldown = 180;
            animationLength = 0;
            hitPauseTime = 1;
            shots = new List<SkillProjectile>();
            skillBarColor = new Color(255, 95, 20);
            transformLevels = new int[] { 3, 6 };
            damageToObjects = 0;
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Range);
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = (Skill)Clone();
            numberOfHits = 8;
        }

        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            // Each rank raises damage, and ranks 6 and 7 also cut the cooldown from 180 to 120.
            // Ranks beyond 7 keep the last values set.
            switch (skillRank)
            {
                case 2: damage = .65f; experience = 0;break;
                case 3: damage = .75f; experience = 0; break;
                case 4: damage = .85f; experience = 0; break;
                case 5: damage = .95f; experience = 0; break;
                case 6: damage = 1f; experience = 0; fullCooldown = 120; break;
                case 7: damage = 1.1f; experience = 0; fullCooldown = 120; break;

                default:
                    break;
            }
            SetExperienceToLevel();
        }
        public override Rectangle GetSourceRec()
        {
            // Frames 0–6 are 530×398 cells along the row at y = 250, so frame 3 reads x = 1590.
            // Frame 7 is the single cell at the start of the row at y = 648.
            if(moveFrame < 7)
            return new Rectangle(moveFrame * 530, 250, 530, 398);
            else
                return new Rectangle(0, 648, 530, 398);
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            if (!justPressed)
            {
                justPressed = true;
                // The cooldown starts at the press, not when the hands fire at animationLength 10.
                currentCooldown = fullCooldown;
                animationLength = 40;
                moveFrame = 0;
                useKey = key;
                // The switch is set before PlayRandomUseSound so the sound plays in the variant
                // for the current rank: lvl1 below rank 3, lvl2 for ranks 3–5 and lvl3 from rank
                // 6.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("reaching_out", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("reaching_out", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("reaching_out", "lvl3");
                }
                PlayRandomUseSound();
            }
        }

        public void SetRectangles()
        {
            // The base spawn height is 190 px above the bottom of the player rectangle; from rank
            // 3 the hands spawn 30 px higher.
            int addedHeight = (skillRank >= transformLevels[0]) ? -30 : 0;
            if (skillRank < transformLevels[1])
            {
                // Facing right, a hand starts 20 px past the vital area's right edge and moves at
                // (10, -4). Facing left, it starts 216 px left of the vital area's X and moves at
                // (-10, -4). The last argument is true from rank 3.
                if (player.FacingRight)
                {
                    shots.Add(new HellHand(GetTexture(), player.VitalRec.X + player.VitalRec.Width + 20, player.RecY + player.Rec.Height - 190 + addedHeight, damage, new Vector2(10, -4), 0, 0, 0, game, true, bankName + "_hit", 1, name, player, this, (skillRank >= transformLevels[0])));
                }
                else
                {
                    shots.Add(new HellHand(GetTexture(), player.VitalRec.X - 20 - 196, player.RecY + player.Rec.Height - 190 + addedHeight, damage, new Vector2(-10, -4), 0, 0, 0, game, false, bankName + "_hit", 1, name, player, this, (skillRank >= transformLevels[0])));
                }
            }
            else
            {
                // From rank 6 both hands spawn together, whatever the facing.
                shots.Add(new HellHand(GetTexture(), player.VitalRec.X + player.VitalRec.Width + 20, player.RecY + player.Rec.Height - 190 + addedHeight, damage, new Vector2(10, -4), 0, 0, 0, game, true, bankName + "_hit", 1, name, player, this, (skillRank >= transformLevels[0])));
                   
                shots.Add(new HellHand(GetTexture(), player.VitalRec.X - 20 - 196, player.RecY + player.Rec.Height - 190 + addedHeight, damage, new Vector2(-10, -4), 0, 0, 0, game, false, bankName + "_hit", 1, name, player, this, (skillRank >= transformLevels[0])));
            }

        }
        public Texture2D GetTexture()
        {
            if (skillRank >= transformLevels[1])
            {
                return rankThreeSprite;
            }
            else if (skillRank >= transformLevels[0])
            {
                return rankTwoSprite;
            }
            return Game1.skillAnimations[drawName];
        }

        public override void Update()
        {

            base.Update();
            StayInAir();

            if (animationLength > 0)
            {
                // Frames follow animationLength in bands of five: 36–40 gives 0, down to 6–10
                // giving 6. At 5 or less the frame is 7, which is read from the second row.
                if (animationLength > 35)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 30)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 25)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 20)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 15)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 10)
                {
                    moveFrame = 5;
                }
                else if(animationLength > 5)
                {
                    moveFrame = 6;
                }
                else
                {
                    moveFrame = 7;
                }
                // At 20 frame 4 begins; the shake happens only on the upgraded sheets.
                if(animationLength == 20)
                {
                    if(skillRank >= transformLevels[0])
                    {
                        game.Camera.ShakeCamera(5, 5);
                    }
                }
                // The hands spawn at 10, when frame 6 begins.
                if (animationLength == 10)
                {
                    SetRectangles();
                }
            }
            // At the end of the animation horizontal speed is zeroed, so movement left over from
            // the attack stops.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                player.VelocityX = 0;
            }
            // This only clears canUse; nothing in this class sets it back to true.
            if (currentCooldown > 0)
            {
                canUse = false;
            }
            // After RemoveAt shifts the list, i -= 1 makes the loop recheck the index the next
            // hand moved into.
            for (int i = 0; i < shots.Count; i++)
            {
                if (shots[i].Dead)
                {
                    shots.RemoveAt(i);
                    i -= 1;
                }
            }
        }

        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            // On this path each hand is updated and then removed once dead, in a single pass.
            for(int i = 0; i < shots.Count; i++)
            {
                shots[i].Update();
                if (shots[i].Dead)
                {
                    shots.RemoveAt(i);
                    i -= 1;
                }
            }
        }

        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                // This uses the same rank split as GetTexture: the rank-three sheet from rank 6,
                // the rank-two sheet from rank 3, and the base sheet below that. The sprite is
                // mirrored when facing left.
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else if (skillRank >= transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0f, Vector2.Zero, (player.FacingRight) ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0f);
                }
            }

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }
    }
}
