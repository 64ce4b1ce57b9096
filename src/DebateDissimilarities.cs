/*
 * Runs an endless melee combo whose strength and speed fall off with a fatigue counter. Each Use
 * picks a random punch phase from 1 to 4 that differs from the last one and raises tiredLevel. It
 * also sets the swing length from how tired the player is. Update calls
 * updateMoveFrameAndCheckCollisions, which turns the time left into a frame index, lands the hit
 * on one set tick and starts the next swing at once if useNext[0] is set. When no swing is
 * running, tiredLevel falls by one every 30 ticks. The skill rank, checked against transformLevels
 * (3, 5, 7), picks the sprite sheet, the frame layout, the hit boxes and the sound. Draw paints
 * the swing and, once the player is tired, a stamina bar.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace CynoNix
{
    public class DebateDissimilarities : Skill
    {
        /// <summary>
        /// Hit box for the current phase. It is worked out again each active tick by SetAttackRec.
        /// </summary>
        private Rectangle punch;

        /// <summary>
        /// 0 only before the first use. After that it is always 1–4 and picks both the frame layout
        /// and the hit box.
        /// </summary>
        private int phase;
        private int previousPhase;

        /// <summary>
        /// Fatigue counter. Each use outside the prologue adds one, up to 23. It drains by one
        /// every tiredTimer period of 30 ticks while no swing is running.
        /// </summary>
        private int tiredLevel;
        private int tiredTimer;

        /// <summary>
        /// Length the current swing started with. Frame steps, the turn window and the movement
        /// window are all measured as fractions of it.
        /// </summary>
        private int maxAnimationLength;

        /// <summary>
        /// Fatigue cut-offs, 10 and 15. Above the first the swing is weakened, and above the second
        /// it is weakened further.
        /// </summary>
        private int[] tiredLevels;

        public Texture2D levelFourSprite;

        public Texture2D staminaBarSprite;
        /// <summary>
        /// Drawn width of the stamina bar fill. It eases toward its target instead of jumping, and
        /// it starts at the full 136 px.
        /// </summary>
        private float staminaWidth;
        private int staminaBlinkTimer;

        public Texture2D levelThreeSprite;

        private float tiredAlpha;

        /// <summary>
        /// timer is set to defaultTimer on each use and counted down every Update.
        /// </summary>
        private int defaultTimer = 90;
        private int timer = -1;


        public DebateDissimilarities(Texture2D animSheet, Player play, Texture2D ico) : base(animSheet, play, ico, false)
        {
            // Starts at rank 1 with damage 0.8 and no cooldown, so the only limit on how often it
            // fires is the swing length.
            damage = 0.8f;
            experience = 0;
            experienceUntilLevel = 10000;
            skillRank = 1;
            name = "Debate Dissimilarities";
            description = "An endless comboing ability that decreases in power and speed the more you use it.";
            fullCooldown = 0;
            animationLength = 0;
            phase = 0;
            timer = -1;
            canUse = true;
            skillBarColor = new Color(255, 0, 0);
            transformLevels = new int[3] { 3, 5, 7 };
            tiredLevels = new int[2] { 10, 15 };
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Slash);
            skillTags.Add(SkillTag.Strategic);

            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            nextRankOfSkill = Clone();
        }


        /// <summary>
        /// Each rank from 2 to 7 adds 0.1 damage, up to 1.4 at rank 7, and sets experience back to
        /// zero. From rank 3 on, tiredLevels is set to the same 10 and 15 cut-offs the constructor
        /// uses.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);

            switch (skillRank)
            {
                case 2:
                    damage = 0.9f;
                    experience = 0;
                    break;
                case 3:
                    damage = 1.0f;
                    experience = 0;
                    break;
                case 4:
                    damage = 1.1f;
                    experience = 0;
                    break;
                case 5:
                    damage = 1.2f;
                    experience = 0;
                    break;
                case 6:
                    damage = 1.3f;
                    experience = 0;
                    break;
                case 7:
                    damage = 1.4f;
                    experience = 0;
                    break;
            }

            if (skillRank >= transformLevels[0])
            {
                tiredLevels = new int[2] { 10, 15 };
            }



            SetExperienceToLevel();
        }

        /// <summary>
        /// Picks the frame for the current phase and moveFrame, from 0 to 4, checking the highest
        /// rank tier first. Phase 0 or any other unmatched case drops through to an empty
        /// rectangle.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            // At rank 7 and up, frames are 1019 by 516 px, four to a row, and the four five-frame
            // phases follow one another. For example, phase 2 starts on row 1 at column 1 and goes
            // on into row 2. Phase 4 starts on row 3 at column 3.
            if (skillRank >= transformLevels[2])
            {
                switch (phase)
                {
                    case 1:
                        if (moveFrame < 4)
                        {
                            return new Rectangle(1019 * moveFrame, 0, 1019, 516);
                        }
                        else
                        {
                            return new Rectangle(0, 516, 1019, 516);
                        }
                        
                    case 2:
                        if (moveFrame < 3)
                        {
                            return new Rectangle(1019 * moveFrame + (1019 * 1), 516, 1019, 516);
                        }
                        else
                        {
                            return new Rectangle(1019 * (moveFrame - 3), 1032, 1019, 516);
                        }
                        
                    case 3:
                        if (moveFrame < 2)
                        {
                            return new Rectangle((1019 * 2) + (moveFrame * 1019), 1032, 1019, 516);
                        }
                        else
                        {
                            return new Rectangle(1019 * (moveFrame - 2), 1548, 1019, 516);
                        }
                    case 4:
                        if (moveFrame == 0)
                        {
                            return new Rectangle((1019 * 3), 1548, 1019, 516);
                        }
                        else
                        {
                            return new Rectangle(1019 * (moveFrame - 1), 2064, 1019, 516);
                        }
                        
                }
            }

            // At ranks 5–6, each phase has its own row of 822 by 480 frames, with phase 1 at Y 0
            // and phase 4 at Y 1440.
            if (skillRank >= transformLevels[1])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(822 * moveFrame, 0, 822, 480);
                    case 2:
                        return new Rectangle(822 * moveFrame, 480, 822, 480);
                    case 3:
                        return new Rectangle(822 * moveFrame, 960, 822, 480);
                    case 4:
                        return new Rectangle(822 * moveFrame, 1440, 822, 480);
                }
            }

            // At ranks 3–4, each phase has its own row of 732 by 440 frames, starting at Y 1592.
            // That is just below the four 398-px rows used by ranks 1–2, so both tiers share the
            // default sheet.
            if (skillRank >= transformLevels[0])
            {
                switch (phase)
                {
                    case 1:
                        return new Rectangle(732 * moveFrame, 1592, 732, 440);
                    case 2:
                        return new Rectangle(732 * moveFrame, 2032, 732, 440);
                    case 3:
                        return new Rectangle(732 * moveFrame, 2472, 732, 440);
                    case 4:
                        return new Rectangle(732 * moveFrame, 2912, 732, 440);
                }
            }


            // At ranks 1–2, frames are 645 by 398 px, six to a row, and the five-frame phases
            // follow one another. Phase 1 is row 0, columns 0–4. Phase 2 starts at row 0, column
            // 5. Phase 3 starts at row 1, column 4. Phase 4 starts at row 2, column 3.
            switch (phase)
            {
                case 1:
                    return new Rectangle(645 * moveFrame, 0, 645, 398);
                case 2:
                    if (moveFrame == 0)
                    {
                        return new Rectangle(645 * 5, 0, 645, 398);
                    }
                    else
                    {
                        return new Rectangle(645 * (moveFrame - 1), 398, 645, 398);
                    }

                case 3:
                    if (moveFrame < 2)
                    {
                        return new Rectangle((645 * 4) + (moveFrame * 645), 398, 645, 398);
                    }
                    else
                    {
                        return new Rectangle(645 * (moveFrame - 2), 796, 645, 398);
                    }
                case 4:
                    if (moveFrame < 3)
                    {
                        return new Rectangle((645 * 3) + (moveFrame * 645), 796, 645, 398);
                    }
                    else
                    {
                        return new Rectangle(645 * (moveFrame - 3), 1194, 645, 398);
                    }
            }
            return new Rectangle();
        }

        public override void LoadContent(bool p1 = true)
        {
            base.LoadContent(p1);
            levelThreeSprite = rankThreeSprite;
            levelFourSprite = rankFourSprite;

            // The stamina bar sheet holds three 207-px-wide pieces side by side, which Draw uses
            // as background, frame and fill.
            staminaBarSprite = content.Load<Texture2D>("SpriteSheets\\Skills\\debateStam");
            staminaWidth = 136;
        }

        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            // Once the skill manager reports the P1 content as not loaded, the three extra sprites
            // point at Game1.whiteFilter. CheckLoadLevelFour relies on that to see that a reload
            // is needed.
            if (!game.SkillManager.contentLoaded[name]["P1Loaded"])
            {
                levelThreeSprite = Game1.whiteFilter;
                levelFourSprite = Game1.whiteFilter;
                staminaBarSprite = Game1.whiteFilter;
            }
        }

        /// <summary>
        /// Reloads the content when the rank calls for a higher-tier sprite that is still null or
        /// whiteFilter. The return after the rank-7 reload keeps the rank-5 check from unloading
        /// and loading a second time.
        /// </summary>
        public void CheckLoadLevelFour()
        {
            if (SkillRank >= transformLevels[2])
            {
                if (levelFourSprite == null || levelFourSprite == Game1.whiteFilter)
                {
                    UnloadContent(true);
                    LoadContent();
                    return;
                }
            }
            if (SkillRank >= transformLevels[1])
            {
                if (levelThreeSprite == null || levelThreeSprite == Game1.whiteFilter)
                {
                    UnloadContent(true);
                    LoadContent();
                }
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Everything below runs only while justPressed is false. The chained call in
            // updateMoveFrameAndCheckCollisions clears the flag first, so a buffered follow-up can
            // get through.
            if (!justPressed)
            {
                justPressed = true;
                moveFrame = 0;
                previousPhase = phase;

                // Every use resets the 30-tick drain timer, so fatigue only starts falling a full
                // 30 ticks after the last swing.
                tiredTimer = 30;
                // Increments are allowed only while tiredLevel is below 15 × 1.5 = 22.5, so it
                // stops at 23. In the prologue, fatigue never goes up.
                if (game.chapterState != Game1.ChapterState.prologue && tiredLevel < tiredLevels[1] * 1.5f)
                {
                    tiredLevel++;
                }
                
                // Random.Next(1, 5) returns 1 to 4, so this loop always picks a phase that differs
                // from the last one. The first use, when previousPhase is 0, is accepted straight
                // away.
                while (true)
                {
                    phase = Game1.randomNumberGen.Next(1, 5);
                    if (phase != previousPhase)
                    {
                        break;
                    }
                }

                useNext[0] = false;

                // Fatigue slows the swing. Above 15 it lasts 30 ticks, above 10 it lasts 25 ticks,
                // and otherwise it lasts 21 ticks.
                if (tiredLevel > tiredLevels[1])
                {
                    maxAnimationLength = 30;
                }
                else if (tiredLevel > tiredLevels[0])
                {
                    maxAnimationLength = 25;
                }
                else
                {
                    maxAnimationLength = 21;
                }
                animationLength = maxAnimationLength;
                timer = defaultTimer;

                hitPauseTime = 0;
                // Only rank 4 adds a 2-tick hit pause. Every other rank leaves it at 0.
                if (skillRank == 4)
                {
                    hitPauseTime = 2;
                }

                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("debate_dissimilarities", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("debate_dissimilarities", "lvl2");
                }
                else if (skillRank < transformLevels[2])
                {
                    Sound.WwiseSetPlayerSwitch("debate_dissimilarities", "lvl3");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("debate_dissimilarities", "lvl4");
                }

                Sound.PlaySoundEventForPlayer(bankName + "_use");
            }
        }

        /// <summary>
        /// Works out the hit for this tick from fatigue. Above 15, damage is ×0.25 with knockback
        /// 0. Above 10, damage is ×0.5 with knockback 1. Otherwise damage is full with knockback 2,
        /// and the hit sound is switched between weak and strong to match.
        /// </summary>
        public void updateMoveFrameAndCheckCollisions()
        {
            if (animationLength > 0)
            {
                float damageToDo = damage;
                int knockback = 2;

                if (tiredLevel > tiredLevels[1])
                {
                    overrideHitSoundName = "debate_dissimilarities_hit_weak";
                    damageToDo *= 0.25f;
                    knockback = 0;
                }
                else if (tiredLevel > tiredLevels[0])
                {
                    overrideHitSoundName = "debate_dissimilarities_hit_weak";
                    damageToDo *= 0.5f;
                    knockback = 1;
                }
                else
                {
                    overrideHitSoundName = "debate_dissimilarities_hit_strong";
                }

                // Splits the swing into five equal parts by time left. For a 21-tick swing, frame
                // 0 is ticks 21–17, frame 1 is 16–13, frame 2 is 12–9, frame 3 is 8–5 and frame 4
                // is 4–1.
                if (animationLength > maxAnimationLength * 0.8f)
                {
                    moveFrame = 0;
                }

                else if (animationLength > maxAnimationLength * 0.6f)
                {
                    moveFrame = 1;
                }

                else if (animationLength > maxAnimationLength * 0.4f)
                {
                    moveFrame = 2;
                }

                else if (animationLength > maxAnimationLength * 0.2f)
                {
                    moveFrame = 3;
                }

                else
                {
                    moveFrame = 4;
                }

                // Phase 4 launches higher than the others, with knockback (18, -10) instead of
                // (18, -6).
                Vector2 v = new Vector2(18f, -6f);

                if (phase == 4)
                {
                    v = new Vector2(18f, -10f);
                }

                punch = SetAttackRec();

                // Collision is checked on one tick only, when animationLength is 8. That falls in
                // frame 3 for all three swing lengths, since 0.2 × 30 = 6 < 8 ≤ 12 = 0.4 × 30. So
                // each swing can hit only once.
                if (animationLength == 8)
                {
                    CheckCollisions(punch, damageToDo, v, knockback, knockback);
                }
            }

            // A buffered press chains into the next swing on the tick the current one ends.
            // Clearing justPressed is what lets Use run again.
            if (animationLength == 0 && useNext[0])
            {
                justPressed = false;
                Use(game, useKey);
            }
        }

        /// <summary>
        /// Returns the hit box for the rank tier, the phase and the facing, measured from VitalRec.
        /// Left-facing boxes are mirror images of the right-facing ones. For example, at rank 1,
        /// phase 1 covers VitalRecX+50 to +330 when facing right and VitalRecX-270 to +10 when
        /// facing left. Phase 0 returns an empty rectangle.
        /// </summary>
        public Rectangle SetAttackRec()
        {
            if (skillRank >= transformLevels[2])
            {
                if (player.FacingRight)
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX + 50, player.VitalRecY - 60, 380, 280);

                        case 2:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 120, 369, 340);

                        case 3:
                            return new Rectangle(player.VitalRecX + 20, player.VitalRecY, 448, 200);

                        case 4:  
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 150, 340, 370);
                    }
                }
                else
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX - 370, player.VitalRecY - 60, 380, 280);

                        case 2:
                            return new Rectangle(player.VitalRecX - 404, player.VitalRecY - 120, 369, 340);

                        case 3:
                            return new Rectangle(player.VitalRecX - 408, player.VitalRecY, 448, 200);

                        case 4:
                            return new Rectangle(player.VitalRecX - 370, player.VitalRecY - 150, 340, 370);
                    }
                }
            }
            
            else if (skillRank >= transformLevels[1])
            {
                if (player.FacingRight)
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX + 50, player.VitalRecY - 35, 340, 220);

                        case 2:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 130, 320, 340);

                        case 3:
                            return new Rectangle(player.VitalRecX + 20, player.VitalRecY - 30, 388, 240);

                        case 4:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 150, 300, 340);
                    }
                }
                else
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX - 330, player.VitalRecY - 35, 340, 220);

                        case 2:
                            return new Rectangle(player.VitalRecX - 345, player.VitalRecY - 130, 320, 340);

                        case 3:
                            return new Rectangle(player.VitalRecX - 358, player.VitalRecY - 30, 388, 240);

                        case 4:
                            return new Rectangle(player.VitalRecX - 330, player.VitalRecY - 150, 300, 340);
                    }
                }
            }
            
            else if (skillRank >= transformLevels[0])
            {
                if (player.FacingRight)
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX + 50, player.VitalRecY, 310, 180);

                        case 2:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 70, 270, 280);

                        case 3:
                            return new Rectangle(player.VitalRecX + 20, player.VitalRecY, 358, 200);

                        case 4:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 130, 269, 320);
                    }
                }
                else
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX - 300, player.VitalRecY, 310, 180);

                        case 2:
                            return new Rectangle(player.VitalRecX - 295, player.VitalRecY - 70, 270, 280);

                        case 3:
                            return new Rectangle(player.VitalRecX - 328, player.VitalRecY, 358, 200);

                        case 4:
                            return new Rectangle(player.VitalRecX - 299, player.VitalRecY - 130, 269, 320);
                    }
                }
            }
            
            else
            {
                if (player.FacingRight)
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX + 50, player.VitalRecY, 280, 150);

                        case 2:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY, 229, 200);

                        case 3:
                            return new Rectangle(player.VitalRecX + 20, player.VitalRecY, 318, 200);

                        case 4:
                            return new Rectangle(player.VitalRecX + 90, player.VitalRecY - 90, 229, 290);
                    }
                }
                else
                {
                    switch (phase)
                    {
                        case 1:
                            return new Rectangle(player.VitalRecX - 270, player.VitalRecY, 280, 150);

                        case 2:
                            return new Rectangle(player.VitalRecX - 264, player.VitalRecY, 229, 200);

                        case 3:
                            return new Rectangle(player.VitalRecX - 278, player.VitalRecY, 318, 200);

                        case 4:
                            return new Rectangle(player.VitalRecX - 259, player.VitalRecY - 90, 229, 290);
                    }
                }
            }

            return new Rectangle();
        }

        public override void Update()
        {
            base.Update();

            // timer counts down every tick, even when no swing is running, so it goes below zero
            // between uses.
            timer--;

          

            updateMoveFrameAndCheckCollisions();

            if (animationLength > 0)
            {
                // The player can turn only in the first 10% of a swing, which for a 21-tick swing
                // is ticks 21–19, and not while knocked back.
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
                
                // Forward movement continues until the last 10% of the swing. Its speed drops from
                // 6 to 3 above fatigue 10, and to 2 above fatigue 15.
                if (animationLength > maxAnimationLength * 0.1f)
                {
                    float move = 6;
                    if (tiredLevel > tiredLevels[1])
                    {
                        move = 2;
                    }
                    else if (tiredLevel > tiredLevels[0])
                    {
                        move = 3;
                    }
                    player.MoveDuringAttack(move);
                    player.MoveDuringAttackJump(player.AirMoveSpeed);
                }
            }

            else
            {
                // Fatigue drains only between swings. When chaining without a break, the player
                // only gets more tired.
                if (tiredLevel > 0)
                {
                    tiredTimer--;
                    if (tiredTimer <= 0)
                    {
                        tiredTimer = 30;
                        tiredLevel--;
                    }
                }
            }


            if (tiredLevel >= tiredLevels[0])
            {
                // tiredLevel × 4 is worked out in integers before dividing, so fatigue 10 gives
                // 0.4 and fatigue 23 gives 0.92.
                tiredAlpha = tiredLevel * 4 / 100f;
            }
            else
            {
                tiredAlpha = 0f;
            }




            // A negative animationLength means the swing has fully ended. All input flags are
            // cleared so a new press starts fresh.
            if (animationLength < 0)
            {
                justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            if (animationLength > 0)
            {
                Rectangle sourceRec = GetSourceRec();

                Texture2D texToUse = Game1.skillAnimations[drawName];

                int yOffset = 0;

                // yOffset raises frames that are taller than the player so that their bottom edges
                // line up with the player. Each tier has its own extra lift: 25 px at rank 7 and
                // up, none at ranks 5–6, 5 px at ranks 3–4, and at ranks 1–2 the offset stays 0.
                if (skillRank >= transformLevels[2])
                {
                    texToUse = levelFourSprite;
                    yOffset = sourceRec.Height - player.Rec.Height - 25;
                }
                
                else if (skillRank >= transformLevels[1])
                {
                    texToUse = levelThreeSprite;
                    yOffset = sourceRec.Height - player.Rec.Height;
                }

                else if (skillRank >= transformLevels[0])
                {
                    yOffset = sourceRec.Height - player.Rec.Height - 5;
                }

                if (player.FacingRight)
                {
                    // The frame is centred on the player horizontally by moving it left by half of
                    // how much wider it is than Rec. For facing left, the same box is drawn
                    // flipped.
                    s.Draw(texToUse, new Rectangle(player.RecX - (sourceRec.Width - player.Rec.Width) / 2, player.RecY - yOffset, sourceRec.Width, sourceRec.Height),
                        sourceRec, Color.White);
                }
                else
                {
                    s.Draw(texToUse, new Rectangle(player.RecX - (sourceRec.Width  - player.Rec.Width) / 2, player.RecY - yOffset, sourceRec.Width, sourceRec.Height),
                        sourceRec, Color.White, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }

            // The bar shows only once fatigue is above 1, the player can attack and no cutscene is
            // running.
            if (tiredLevel > 1 && player.canAttack && game.CurrentChapter.state != Chapter.GameState.Cutscene)
            {
                float levelToUse = tiredLevels[1] * 1.5f;
                // The target fill shrinks in proportion to fatigue out of 22.5. For example,
                // fatigue 12 gives (22.5 − 12) / 22.5 × 136 ≈ 63 px.
                float sourceWidth = (((levelToUse) - tiredLevel) / (levelToUse)) * 136f;
                // Each draw moves the shown width 6% of the way toward the target, so the bar
                // slides instead of jumping.
                staminaWidth = staminaWidth + ((sourceWidth - staminaWidth) * 0.06f);

                Vector2 barPos = new Vector2(player.RecX + 149, player.RecY + 40);
                Color color = Color.White;

                // At fatigue 15 or more, the colour blinks on a 15-tick cycle, with ticks above 7
                // dim red and the rest bright red. From 10 to 14 it is a steady dimmed orange.
                if (tiredLevel >= tiredLevels[1])
                {
                    staminaBlinkTimer--;

                    if (staminaBlinkTimer <= 0)
                    {
                        staminaBlinkTimer = 15;
                    }

                    if (staminaBlinkTimer > 7)
                    {
                        color = Color.Red * 0.75f;
                    }
                    else
                    {
                        color = Color.Red * 5.0f;
                    }
                }
                else if (tiredLevel >= tiredLevels[0])
                {
                    color = Color.Orange * 0.75f;
                }

                int offsetY = 0;
                int offsetX = -2;

                if (game.coOpMode)
                {
                    offsetY = -35;
                }

                // Three layers are drawn from the one sheet: the background piece at source X 207,
                // the frame piece at X 0 shifted 5 px right, and the fill piece at X 414 starting
                // 69 px in. The fill is stretched to staminaWidth from a 136-px source. In co-op
                // mode the whole bar moves up 35 px.
                s.Draw(staminaBarSprite, new Rectangle((int)barPos.X + offsetX, (int)barPos.Y + offsetY, 207, 60), new Rectangle(207, 0, 207, 60), Color.White);
                s.Draw(staminaBarSprite, new Rectangle((int)barPos.X + 5 + offsetX, (int)barPos.Y + offsetY, 207, 60), new Rectangle(0, 0, 207, 60), color);
                s.Draw(staminaBarSprite, new Rectangle((int)barPos.X + 69 + offsetX, (int)barPos.Y + offsetY, (int)staminaWidth, 60), new Rectangle((207 * 2), 0, 136, 60), color);
            }
        }

    }
}
