/*
 * Implements a melee skill that plays one of three punch animations on each use, chosen at random
 * but never the same one twice in a row, and deals damage once per punch. Use sets up an 18-step
 * animation. Each Update calls updateMoveFrameAndCheckCollisions, which picks the sprite frame and
 * hitbox for the current phase. When the animation reaches zero with a press buffered in
 * useNext[0], it calls Use again to chain the next punch. While a punch plays, the player floats
 * and is pushed forward, slowing against solid platforms, and Draw looks up the sprite from the
 * phase and frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class SuperCombo : Skill
    {
        private int defaultTimer = 90;
        private int lastCooldown = 45;
        Rectangle punch;
        Rectangle secondPunch;
        Rectangle thirdPunch;
        Rectangle checkPlatRec;

        /// <summary>
        /// phase 0 means no punch yet, so the first Use accepts any roll; phases 1 to 3 select the
        /// hitbox and sprite set.
        /// </summary>
        int phase, previousPhase = -1;

        /// <summary>
        /// Set to defaultTimer on each use and lowered by one every Update.
        /// </summary>
        int timer;

        public SuperCombo(Texture2D animSheet, Player play, Texture2D ico)
            : base(animSheet, play, ico, false)         //skillIcon
        {
            damage = .4f;
            experience = 0;
            experienceUntilLevel = 1;
            skillRank = 1;

            name = "Super Combo Deluxe";
            description = "A basic ability that offers a longer combo as its rank increases.";
            fullCooldown = 150;
            animationLength = 0;

            phase = 0;
            timer = -1;

            canUse = true;

            
            costToBuy = 1;

            levelToUse = 1;
            skillBarColor = new Color(238, 28, 36);

            maxLevel = 10;

            transformLevels = new int[] { 2, 3 };

            skillType = AttackType.AttackTypes.Blunt;

            rangedOrMelee = AttackType.RangedOrMelee.Melee;

            skillTier = SkillTier.Trash;

            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Combo);

            // maxLevel is assigned twice; this later value of 5 is the one that stays.
            maxLevel = 5;

            numberOfUses = 1;
            // Cloned last so the next rank copies all the values set above.
            nextRankOfSkill = Clone();
        }
        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Replaces the constructor's 0.4 on every use.
            damage = 2f; 

            // justPressed keeps a held key from restarting the punch; chaining clears it before
            // calling Use again.
            if (!justPressed)
            {
                justPressed = true;
                moveFrame = 0;
                previousPhase = phase;

                // Next(1, 4) yields 1 to 3, and rolling until the value changes forces a new
                // punch; after punch 2, only 1 or 3 can come out.
                while (phase == previousPhase)
                {
                    phase = Game1.randomNumberGen.Next(1, 4);
                }
                // Clearing the buffer here means only a press made during this punch can chain the
                // next one.
                useNext[0] = false;

                animationLength = 18;
                timer = defaultTimer;

                hitPauseTime = 1;

                // Fills in the sound bank only when none is set, before the use sound plays.
                if (bankName == string.Empty || bankName == null)
                {
                    bankName = "super_combo";
                }

                PlayRandomUseSound();
            }
        }
        

        public void updateMoveFrameAndCheckCollisions()
        {
            if (animationLength > 0)
            {
                // Right-facing boxes start at the player and reach 370 or 430 pixels ahead.
                // Left-facing boxes mirror this and end 60 pixels past the player's left edge;
                // e.g. with VitalRecX 1000, the first box spans 690 to 1060. checkPlatRec is a
                // 50-pixel strip just in front of the player that Update uses to stop at walls.
                if (player.FacingRight)
                {
                    punch = new Rectangle(player.VitalRec.Center.X, player.VitalRecY, 370, 80);
                    secondPunch = new Rectangle(player.VitalRecX, player.VitalRecY - 20, 370, 145);
                    thirdPunch = new Rectangle(player.VitalRecX, player.VitalRecY - 40, 430, 170);
                    checkPlatRec = new Rectangle(player.VitalRecX + player.VitalRecWidth, player.VitalRecY, 50, player.VitalRecHeight - 40);
                }
                else
                {
                    punch = new Rectangle(player.VitalRecX - 370 + 60, player.VitalRecY, 370, 80);
                    secondPunch = new Rectangle(player.VitalRecX - 370 + 60, player.VitalRecY - 20, 370, 145);
                    thirdPunch = new Rectangle(player.VitalRecX - 430 + 60, player.VitalRecY - 40, 430, 170);
                    checkPlatRec = new Rectangle(player.VitalRecX - 50, player.VitalRecY, 50, player.VitalRecHeight - 40);
                }

                // In every phase, animationLength 18–15 shows frame 0, 14–12 frame 1, 11–8 frame 2
                // and 7–1 frame 3, and the hit lands only when it equals 13.
                switch (phase)
                {
                    case 1:
                        if (animationLength > 14)
                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 11)
                        {
                            moveFrame = 1;
                        }
                        else if (animationLength > 7)
                        {
                            moveFrame = 2;
                        }
                        else
                        {
                            moveFrame = 3;
                        }
                        if (animationLength == 13)
                        {
                            game.Camera.ShakeCamera(3, 8f);

                            // The first two punches deal 0.05 less than damage (1.95 after Use)
                            // and shake less than the third.
                            CheckCollisions(punch, damage - .05f, new Vector2(20, -8), 5, 5);
                        }
                        break;
                    case 2:
                        if (animationLength > 14)
                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 11)
                        {
                            moveFrame = 1;
                        }
                        else if (animationLength > 7)
                        {
                            moveFrame = 2;
                        }
                        else
                        {
                            moveFrame = 3;
                        }
                        if (animationLength == 13)
                        {
                            game.Camera.ShakeCamera(3, 8f);

                            CheckCollisions(secondPunch, damage - .05f, new Vector2(20, -8), 5, 5);
                        }
                        break;
                    case 3:
                        if (animationLength > 14)

                        {
                            moveFrame = 0;
                        }
                        else if (animationLength > 11)
                        {
                            moveFrame = 1;
                        }
                        else if (animationLength > 7)
                        {
                            moveFrame = 2;
                        }
                        else
                        {
                            moveFrame = 3;
                        }
                        if (animationLength == 13)
                        {
                            game.Camera.ShakeCamera(3, 10f);

                            CheckCollisions(thirdPunch, damage, new Vector2(20, -8), 5, 5);
                        }
                        break;
                }
            }


            // At zero, a press buffered in useNext[0] starts the next punch; justPressed is
            // cleared first so that Use runs its setup again.
            if (animationLength == 0)
            {
                if (useNext[0])
                {
                    justPressed = false;
                    Use(game, useKey);
                }
            }
        }
        public override void Update()
        {
            base.Update();
            float speedDivisor = 1.8f;

            timer--;

            // Runs before the movement code, so checkPlatRec already matches the player's current
            // position and facing.
            updateMoveFrameAndCheckCollisions();

            if (animationLength > 0)
            {
                // 18 - 1.8 is 16.2, so turning is allowed only on steps 18 and 17.
                if (animationLength > 18 - 1.8f)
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

                // The forward push of MoveSpeed / 1.8 applies only when horizontal speed is under
                // 5 either way, so a faster existing speed is not overridden.
                if (animationLength > 0 && player.VelocityX > -1 * 5 && player.VelocityX < 1 * 5)
                {
                    //moves player forward
                    if (player.FacingRight)
                        player.VelocityX = player.MoveSpeed / speedDivisor;
                    else player.VelocityX = -player.MoveSpeed / speedDivisor;
                }

                // Holding VelocityY at zero with AttackFloating set keeps the player in the air
                // for the whole punch.
                player.AttackFloating = true;
                player.VelocityY = 0;

                for (int a = 0; a < Game1.currentChapter.CurrentMap.Platforms.Count; a++)
                {
                    // Against a solid platform, speeds under 6 stop at once, and faster ones lose
                    // MoveSpeed / 1.8 per frame for each platform touched.
                    if (checkPlatRec.Intersects(Game1.currentChapter.CurrentMap.Platforms[a].Rec) && Game1.currentChapter.CurrentMap.Platforms[a].Passable == false)
                    {
                        if (player.VelocityX <  6 && player.VelocityX >  -6)
                        {
                            player.VelocityX = 0;
                        }
                        else if (player.VelocityX > 0)
                        {
                            player.VelocityX -= player.MoveSpeed / speedDivisor;
                        }
                        else
                        {
                            player.VelocityX += player.MoveSpeed / speedDivisor;
                        }
                    }
                }
            }
            else
            {
                player.AttackFloating = false;
                if (animationLength == 0)
                {
                    // The same braking is applied once, when the punch ends at exactly zero.
                    if (player.VelocityX <  6 && player.VelocityX >  -6)
                    {
                        player.VelocityX = 0;
                    }
                    else if (player.VelocityX > 0)
                    {
                        player.VelocityX -= player.MoveSpeed / speedDivisor;
                    }
                    else
                    {
                        player.VelocityX += player.MoveSpeed / speedDivisor;
                    }
                }
            }
            // Below zero the skill is idle, so the press flags are cleared and the next press
            // starts fresh.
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
            
            if(animationLength > 0)
            {
                // The key joins phase and frame, e.g. phase 3 frame 2 gives "32", so
                // superDeluxeAnimations needs keys "10" through "33".
                string a = phase.ToString() + moveFrame.ToString();

                // The origin is the texture's horizontal centre, 10 pixels above its bottom,
                // placed 170 pixels below the player's centre and flipped when the player faces
                // left.
                s.Draw(player.superDeluxeAnimations[a], new Vector2(player.Rec.Center.X, player.Rec.Center.Y + 170), 
                    null, Color.White, 0, new Vector2(player.superDeluxeAnimations[a].Bounds.Center.X, player.superDeluxeAnimations[a].Bounds.Height - 10),
                    1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }
    }
}
