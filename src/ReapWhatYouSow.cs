/*
 * Runs a melee slash whose strength depends on a fatigue counter. Each Use raises tiredLevel,
 * picks the other of two swing animations and sets a swing of 30, 35 or 40 ticks. Update then
 * calls updateMoveFrameAndCheckCollisions every tick, which maps the remaining animation onto five
 * frames, lunges the player and hits enemies only during frame 1. Crossing the two tiredLevels
 * thresholds cuts damage, knockback, hit invincibility frames and lunge speed, while idling lowers
 * tiredLevel by one every 30 ticks. Rank picks the sprite sheet, hitbox size and sound switch, and
 * Draw adds a stamina bar that eases toward the fatigue headroom left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class ReapWhatYouSow : Skill
    {
        /// <summary>
        /// Hitbox rebuilt by SetAttackRec on every animating tick; it deals damage only while
        /// moveFrame is 1.
        /// </summary>
        Rectangle punch;
        /// <summary>
        /// Which swing animation is playing, 1 or 2; it stays 0 until the first use, and
        /// GetSourceRec returns an empty rectangle then.
        /// </summary>
        int phase;
        int timer;
        /// <summary>
        /// Phase of the previous swing; Use rerolls until the new phase differs, so with only two
        /// values consecutive swings always alternate.
        /// </summary>
        int previousPhase;
        /// <summary>
        /// Fatigue counter: raised by one per use outside the prologue, capped just above
        /// tiredLevels[1] * 1.5, and lowered by one per 30 idle ticks.
        /// </summary>
        int tiredLevel;
        /// <summary>
        /// Idle ticks left before tiredLevel drops by one; every use resets it to 30.
        /// </summary>
        int tiredTimer;
        /// <summary>
        /// Length of the current swing; the frame, turning and lunge windows are fractions of it,
        /// so a longer, tired swing stretches every part.
        /// </summary>
        int maxAnimationLength;
        /// <summary>
        /// Two fatigue thresholds: above [0] the swing is weakened, above [1] weakened further;
        /// raised from 10 and 15 to 12 and 17 once rank reaches transformLevels[0].
        /// </summary>
        int[] tiredLevels;
        /// <summary>
        /// Drawn width of the stamina fill, moved a step toward its target on each Draw rather than
        /// set directly.
        /// </summary>
        float staminaWidth;
        /// <summary>
        /// Counts 15 down to 1 while the bar blinks; values above 7 give the dim half of the blink.
        /// </summary>
        int staminaBlinkTimer;
        float tiredAlpha;
        Vector2 knockback;
        int defaultTimer = 90;
        public ReapWhatYouSow(Texture2D animSheet, Player play, Texture2D ico)
            : base(animSheet, play, ico, false)
        {
            damage = 1.5F;
            experience = 0;
            experienceUntilLevel = 10000;
            skillRank = 1;
            name = "Reap What You Sow";
            description = "Slow, devastatingly powerful attacks that become weaker as you use them.";
            fullCooldown = 0;
            animationLength = 0;
            phase = 0;
            timer = -1;
            canUse = true;
            skillBarColor = new Microsoft.Xna.Framework.Color(0, 166, 0);
            // Ranks at which the sheet, hitbox and sound switch change: 3 and 5.
            transformLevels = new int[] { 3, 5 };
            tiredLevels = new int[] { 10, 15 };
            skillType = AttackType.AttackTypes.Cut;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Slash);
            skillTags.Add(SkillTag.Strategic);
            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            damageToObjects = 2;
            nextRankOfSkill = Clone();
        }
        public override void ApplyLevelUp(bool silent = false)
        {
            // The base call raises the rank first, so the switch sees the new rank; ranks outside
            // 2 to 7 keep their current damage.
            base.ApplyLevelUp(silent);
            switch (skillRank)
            {
                case 2:
                    damage = 1.6f;
                    experience = 0;
                    break;
                case 3:
                    damage = 1.7f;
                    experience = 0;
                    damageToObjects = 3;
                    break;
                case 4:
                    damage = 1.9f;
                    experience = 0;
                    break;
                case 5:
                    damage = 2.1f;
                    experience = 0;
                    damageToObjects = 4;
                    break;
                case 6:
                    damage = 2.3f;
                    experience = 0;
                    break;
                case 7:
                    damage = 2.5f;
                    experience = 0;
                    break;
            }
            // From rank 3 on, the thresholds rise to 12 and 17, allowing two more full-strength
            // swings before weakening.
            if (skillRank >= transformLevels[0])
            {
                tiredLevels = new int[] { 12, 17 };
            }
            SetExperienceToLevel();
        }

        /// <summary>
        /// Frames are stacked vertically on the rank's sheet, and phase 2 starts five rows down.
        /// For example, below rank 3, phase 2 frame 3 gives y = 1990 + 398 * 3 = 3184.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            int y = 0;
            if (skillRank >= transformLevels[1])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(0, 442 * moveFrame, 1121, 442);
                    case 2:
                        // At rank 5 and up, the last frame of phase 2 comes from the second column
                        // instead of the stacked strip.
                        if (moveFrame == 4)
                        {
                            return new Rectangle(1121, 3536, 1121, 442);
                        }
                        return new Rectangle(0, 2210 + 442 * moveFrame, 1121, 442);
                }
            }
            else if (skillRank >= transformLevels[0])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(0, 398 * moveFrame, 991, 398);
                    case 2:
                        return new Rectangle(0, 1990 + 398 * moveFrame, 991, 398);
                }
            }
            switch (phase)
            {
                case 1:
                    return new Rectangle(y, 398 * moveFrame, 838, 398);
                case 2:
                    return new Rectangle(y, 1990 + 398 * moveFrame, 838, 398);
            }
            // Reached only when phase is neither 1 nor 2, as before the first use.
            return new Rectangle();
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);
            // justPressed stops a running swing from restarting; it is cleared when the animation
            // ends or when a queued follow-up is taken.
            if (justPressed == false)
            {
                justPressed = true;
                moveFrame = 0;
                previousPhase = phase;
                tiredTimer = 30;
                // Fatigue never builds in the prologue. With thresholds 10 and 15 the cap check
                // against 22.5 lets the counter reach 23; with 12 and 17 it reaches 26.
                if (game.chapterState != Game1.ChapterState.prologue)
                {
                    if (tiredLevel < tiredLevels[1] * 1.5f)
                    {
                        tiredLevel++;
                    }
                }
                // Next(1, 3) yields 1 or 2, so each roll has an even chance of ending the loop,
                // and the result is always the other swing.
                do
                {
                    phase = Game1.randomNumberGen.Next(1, 3);
                } while (phase == previousPhase);
                // Drops any queued follow-up, so it must be pressed again during this swing.
                useNext[0] = false;
                // Comparisons are strict: with thresholds 10 and 15, counter values 1 to 10 give
                // 30 ticks, 11 to 15 give 35, and 16 onward give 40.
                if (tiredLevel > tiredLevels[1])
                {
                    maxAnimationLength = 40;
                }
                else if (tiredLevel > tiredLevels[0])
                {
                    maxAnimationLength = 35;
                }
                else
                {
                    maxAnimationLength = 30;
                }

                animationLength = maxAnimationLength;
                timer = defaultTimer;
                hitPauseTime = 0;
                // Only rank 4 adds hit pause; every other rank swings with none.
                if (skillRank == 4)
                {
                    hitPauseTime = 2;
                }
                // Clears the hit lists so each swing can strike the same enemies and objects
                // again.
                ClearObjectsAndEnemiesHit();
                // The switch is set before PlayRandomUseSound, so the use sound matches the rank
                // tier.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("reap_what_you_sow", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("reap_what_you_sow", "lvl2");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("reap_what_you_sow", "lvl3");
                }
                PlayRandomUseSound();
            }

        }

        /// <summary>
        /// Called every Update tick. While animating, it derives damage, knockback and hit iframes
        /// from fatigue, maps animationLength to frames 0 to 4 and checks hits on frame 1. When
        /// animationLength is exactly 0 and a follow-up is queued, it starts the next swing through
        /// Use.
        /// </summary>
        public void updateMoveFrameAndCheckCollisions()
        {
            if (animationLength > 0)
            {
                knockback = new Vector2(24, -6);
                float curDmg = damage;
                int hitIframes = 2;
                // Past tiredLevels[1], damage is quartered, iframes are removed and forward
                // knockback falls from 24 to 6. Past tiredLevels[0], damage is halved, with 1
                // iframe and knockback 15.
                if (tiredLevel>tiredLevels[1])
                {
                    overrideHitSoundName = "reap_what_you_sow_hit_weak";
                    curDmg *= 0.25f;
                    hitIframes = 0;
                    knockback = new Vector2(6, -6);
                }
                else if (tiredLevel > tiredLevels[0])
                {
                    overrideHitSoundName = "reap_what_you_sow_hit_weak";
                    curDmg *= 0.5f;
                    hitIframes = 1;
                    knockback = new Vector2(15, -6);
                }
                else
                {
                    overrideHitSoundName = "reap_what_you_sow_hit_strong";
                }
                // With a 30-tick swing: ticks 23 to 30 show frame 0, 18 to 22 frame 1, 13 to 17
                // frame 2, 8 to 12 frame 3, and below 8 frame 4.
                if (animationLength > maxAnimationLength * 0.75f)
                {
                    moveFrame = 0;
                }
                else if (animationLength > maxAnimationLength * 0.59f)
                {
                    // Shakes the camera once on entering frame 1, except at the highest fatigue.
                    if (moveFrame != 1)
                    {
                        if (tiredLevel <= tiredLevels[1])
                        {
                            game.Camera.ShakeCamera(5, 10, false);
                        }
                    }
                    moveFrame = 1;
                }
                else if (animationLength > maxAnimationLength * 0.42f)
                {
                    moveFrame = 2;
                }
                else if (animationLength > maxAnimationLength * 0.25f)
                {
                    moveFrame = 3;
                }
                else
                {
                    moveFrame = 4;
                }
                punch = SetAttackRec();
                // Damage lands only in frame 1, a window of about a sixth of the swing, e.g. 5 of
                // 30 ticks.
                if (moveFrame == 1)
                {
                    CheckFiniteCollisions(punch, curDmg, knockback, hitIframes, hitIframes, true);
                }
            }
            // The chain triggers only on the tick the counter is exactly 0; justPressed is cleared
            // first so Use accepts the new swing.
            if (animationLength == 0 && useNext[0])
            {
                justPressed = false;
                Use(game, useKey);
            }
        }
        /// <summary>
        /// The box starts at the centre of VitalRec and extends forward; facing left, it is shifted
        /// back by its own width. Tiers grow it and raise its top: 400 by 190, 475 by 240, then 550
        /// by 290.
        /// </summary>
        public Rectangle SetAttackRec()
        {
            if (player.FacingRight)
            {
                if (skillRank < transformLevels[0])
                {
                    return new Rectangle(player.VitalRec.Center.X, player.Rec.Y + 150, 400, 190);
                }
                if (skillRank < transformLevels[1])
                {
                    return new Rectangle(player.VitalRec.Center.X, player.Rec.Y + 100, 475, 240);
                }
                return new Rectangle(player.VitalRec.Center.X, player.Rec.Y + 50, 550, 290);
            }
            else
            {
                if (skillRank < transformLevels[0])
                {
                    return new Rectangle(player.VitalRec.Center.X - 400, player.Rec.Y + 150, 400, 190);
                }
                if (skillRank < transformLevels[1])
                {
                    return new Rectangle(player.VitalRec.Center.X - 475, player.Rec.Y + 100, 475, 240);
                }
                return new Rectangle(player.VitalRec.Center.X - 550, player.Rec.Y + 50, 550, 290);
            }
        }
        /// <summary>
        /// Counts timer down, runs the frame and collision step, then handles turning, lunging,
        /// fatigue recovery and the end-of-swing reset, in that order.
        /// </summary>
        public override void Update()
        {
            base.Update();
            timer--;
            updateMoveFrameAndCheckCollisions();
            if (animationLength > 0)
            {
                // Turning is allowed only in the first tenth of the swing, e.g. ticks 28 to 30 of
                // 30, and not while knocked back.
                if (animationLength > maxAnimationLength * 0.9f)
                {
                    if (MoveRightPressed() && !player.KnockedBack)
                    {
                        player.FacingRight = true;
                    }
                    if (MoveLeftPressed() && !player.KnockedBack)
                    {
                        player.FacingRight = false;
                    }
                }
                // Until the last tenth, the player lunges at speed 10 during frames 1 and 2 and
                // stands still otherwise; fatigue scales the lunge to 6.6 or 3.3.
                if (animationLength > maxAnimationLength*0.1f)
                { 
                    float speed = 10;
                    if (tiredLevel > tiredLevels[1])
                    {
                        speed *= 0.33f;
                    }
                    else if (tiredLevel > tiredLevels[0])
                    {
                        speed *= 0.66f;
                    }
                    if (moveFrame < 3 && moveFrame > 0)
                    {
                        if (player.FacingRight)
                        {
                            player.VelocityX = speed;
                        }
                        else
                        {
                            player.VelocityX = -speed;
                        }
                    }
                    else
                    {
                        player.VelocityX = 0;
                    }
                }
            }
            else if (tiredLevel > 0)
            {
                // Recovery runs only between swings, one point per 30 ticks, so dropping from 20
                // to 0 takes 600 ticks.
                tiredTimer--;
                if (tiredTimer<=0)
                {
                    tiredTimer = 30;
                    tiredLevel--;
                }
            }
            // tiredLevel * 19 is integer math before the float division, giving tiredLevel / 25,
            // e.g. 0.4 at 10.
            if (tiredLevel >= tiredLevels[0])
            {
                tiredAlpha = tiredLevel * 19 / 475f;
            }
            else
            {
                tiredAlpha = 0;
            }
            // A negative counter means the swing is over, so the press lock and both queued inputs
            // are cleared.
            if (animationLength < 0)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
            }
        }
        /// <summary>
        /// Draws the swing frame centred on the player from the rank's sheet, mirrored when facing
        /// left, then the stamina bar while fatigue is above 1.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                Rectangle sourceRec = GetSourceRec();
                Texture2D drawTexture = Game1.skillAnimations[drawName];
                Vector2 offset = Vector2.Zero;
                // Rank 5 frames are drawn 34 pixels higher.
                if (skillRank >= transformLevels[1])
                {
                    offset.Y = -34;
                }
                if (skillRank >= transformLevels[1])
                {
                    s.Draw(rankThreeSprite, player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, new Vector2(sourceRec.Width / 2, sourceRec.Height / 2), 1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else if(skillRank>=transformLevels[0])
                {
                    s.Draw(rankTwoSprite, player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, new Vector2(sourceRec.Width / 2, sourceRec.Height / 2), 1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec.Center.ToVector2() + offset, sourceRec, Color.White, 0, new Vector2(sourceRec.Width / 2, sourceRec.Height / 2), 1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
                }
            }
            // The bar is hidden in cutscenes and while the player cannot attack.
            if (tiredLevel > 1 && player.canAttack)
            {
                if (game.CurrentChapter.state != Chapter.GameState.Cutscene)
                {
                    // The target fill is the share of headroom left out of 136 pixels: with
                    // maxLevel 22.5, tiredLevel 10 gives (22.5 - 10) / 22.5 * 136 ≈ 75.6. Each
                    // frame closes 6% of the gap.
                    float maxLevel = tiredLevels[1]*1.5f;
                    float staminaWidthCap = (maxLevel - tiredLevel) / maxLevel * 136;
                    staminaWidth += (staminaWidthCap - staminaWidth) * 0.06f;
                    Vector2 pos = new Vector2(player.RecX + 149, player.RecY + 40);
                    Color barColor = Color.White;
                    // The colour checks use >=, while the damage checks use >, so the bar turns
                    // orange or blinks red at the threshold itself, one point before the weakening
                    // applies.
                    if (tiredLevel >= tiredLevels[1])
                    {
                        staminaBlinkTimer--;
                        if (staminaBlinkTimer <= 0)
                        {
                            staminaBlinkTimer = 15;
                        }
                        if (staminaBlinkTimer > 7)
                        {
                            barColor = Color.Red * 0.75f;
                        }
                        else
                        {
                            barColor = Color.Red * 5f;
                        }
                    }
                    else if (tiredLevel >= tiredLevels[0])
                    {
                        barColor = Color.Orange * 0.75f;
                    }

                    int yOffset = 0;
                    int xOffset = -2;
                    // In co-op, the bar is lifted 35 pixels.
                    if (game.coOpMode == true)
                    {
                        yOffset = -35;
                    }
                    // Each tier draws three layers from its own sheet: an untinted frame, a
                    // backing tinted with barColor shifted 5 pixels right, and the 136-pixel fill
                    // strip scaled to staminaWidth, 69 pixels in.
                    if (skillRank >= transformLevels[1])
                    {

                        s.Draw(rankThreeSprite, new Rectangle((int)pos.X + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(1668, 1194, 207, 60), Color.White);
                        s.Draw(rankThreeSprite, new Rectangle((int)pos.X + 5 + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(1461, 1194, 207, 60), barColor);
                        s.Draw(rankThreeSprite, new Rectangle((int)pos.X + 69 + xOffset, (int)pos.Y + yOffset, (int)staminaWidth, 60), new Rectangle(1875, 1194, 136, 60), barColor);
                    }
                    else if (skillRank >= transformLevels[0])
                    {

                        s.Draw(rankTwoSprite, new Rectangle((int)pos.X + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(1359, 1194, 207, 60), Color.White);
                        s.Draw(rankTwoSprite, new Rectangle((int)pos.X + 5 + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(1152, 1194, 207, 60), barColor);
                        s.Draw(rankTwoSprite, new Rectangle((int)pos.X + 69 + xOffset, (int)pos.Y + yOffset, (int)staminaWidth, 60), new Rectangle(1566, 1194, 136, 60), barColor);
                    }
                    else
                    {
                        s.Draw(Game1.skillAnimations[drawName], new Rectangle((int)pos.X + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(1045, 1194, 207, 60), Color.White);
                        s.Draw(Game1.skillAnimations[drawName], new Rectangle((int)pos.X + 5 + xOffset, (int)pos.Y + yOffset, 207, 60), new Rectangle(838, 1194, 207, 60), barColor);
                        s.Draw(Game1.skillAnimations[drawName], new Rectangle((int)pos.X + 69 + xOffset, (int)pos.Y + yOffset, (int)staminaWidth, 60), new Rectangle(1252, 1194, 136, 60), barColor);
                    }
                }
            }
        }
    }
}
