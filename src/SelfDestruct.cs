/*
 * Runs a one-use self-destruct that ends the run. Use locks the player into a 350-tick animation,
 * sets a chapter flag and the player's selfDestructed state, and makes the player invincible.
 * Update then holds the player still, steps the frame, hits enemies early in the animation and
 * counts up the player's selfDestructDeathTimer. On the tick when animationLength equals 1, Update
 * either drops the player out of the arena challenge with the player's state restored or switches
 * the chapter to its death state. Draw layers an optional feet strip under the body strip, both
 * taken from one sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace CynoNix
{
    public class SelfDestruct : Skill
    {
        private Rectangle attackRec;

        /// <summary>
        /// Needs player level 15. With maxLevel 1, an experience goal of 100000000 and no
        /// transformLevels entries, this skill stays at rank 1 and never changes its art tier.
        /// </summary>
        public SelfDestruct(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, true)
        {
            damage = 20.0f;
            experience = 0;
            experienceUntilLevel = 100000000;
            skillRank = 1;
            levelToUse = 15;
            name = "Self Destruct";
            canUse = true;
            description = "Don't ever use this.";
            fullCooldown = 180;
            animationLength = 0;
            hitPauseTime = 0;
            skillBarColor = new Color(255, 30, 0);
            costToBuy = 7;
            transformLevels = new int[0] { };
            maxLevel = 1;
            skillType = AttackType.AttackTypes.Fire;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Utility);
        }

        public override void ApplyLevelUp(bool silent=false)
        {
            base.ApplyLevelUp(silent);
            description = "Don't ever use this.";
        }

        /// <summary>
        /// Body frames sit side by side in the sheet's top row, each 531 by 398 px, so moveFrame 3
        /// starts at X 1593.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            return new Rectangle(moveFrame * 531, 0, 531, 398);
        }

        /// <summary>
        /// Feet frames use the second row, starting at Y 398, and are one column behind the body
        /// frames. From moveFrame 7 on, they stay on the column at X 3186, which is 6 × 531.
        /// </summary>
        public Rectangle GetFeetSourceRec()
        {
            if (moveFrame < 8)
            {
                return new Rectangle((moveFrame - 1) * 531, 398, 531, 398);
            }
            else
            {
                return new Rectangle(3186, 398, 531, 398);
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Setting justPressed at once means a second press during the animation does not start
            // it again. The flag is cleared in Update once animationLength drops below zero.
            if (!justPressed)
            {
                justPressed = true;
                game.Prologue.ChapterBooleans["usedSelfDestruct"] = true;
                PlayRandomUseSound();
                currentCooldown = fullCooldown;
                hitThisTime = 0;
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();
                animationLength = 350;
                hitPauseTime = 0;
                moveFrame = 0;
                useKey = key;
                SetRectangles();

                // 500 ticks of invincibility outlasts the 350-tick animation, so the player cannot
                // be killed in some other way before the ending runs.
                player.InvincibleTime = 500;

                game.Camera.ShakeCamera(10, 10.0f);


                player.selfDestructDeathTimer = 0;

                player.selfDestructed = true;
            }
        }


        /// <summary>
        /// When facing right, the box starts 223 px right of Rec.X, which is -35 + 258. When facing
        /// left, it starts 58 px right, which is -35 + 93. The two -32 and +32 terms cancel, so the
        /// top is always at RecY.
        /// </summary>
        public void SetRectangles()
        {
            if (player.FacingRight)
            {
                attackRec = new Rectangle(player.Rec.X - 35 + 258, player.RecY - 32 + 32, 299, 323);
            }
            else
            {
                attackRec = new Rectangle(player.Rec.X - 35 + (531 - 438), player.RecY - 32 + 32, 299, 323);
            }
        }

        public override void Update()
        {
            base.Update();

            
            // While the animation runs, the player's velocity is zeroed every tick, so the player
            // cannot move or fall.
            if (animationLength > 0)
            {
                player.Velocity = Vector2.Zero;

                // The frame advances only on ticks where animationLength is a multiple of 4.
                if (animationLength % 4 == 0)
                {
                    moveFrame++;
                }

                player.selfDestructDeathTimer++;
            }
            

            // Hits land only while moveFrame is 1 or 2. The box used is the player's own Rec, and
            // the knockback is (8, -5).
            if (moveFrame > 0 && moveFrame < 3)
            {
                CheckFiniteCollisions(player.Rec, damage, new Vector2(8f, -5f));
            }

            if (animationLength > 0)
            {
                SetRectangles();
            }

            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
            }

            // 1 is the last positive animation value, so this branch runs once, at the very end of
            // the animation.
            if (animationLength == 1)
            {
                // In the arena the run is not ended. Instead, the player's state, alpha,
                // invincibility and self-destruct fields are put back, and the current challenge
                // is exited. Anywhere else, the achievement is checked, the death screen is
                // loaded, the chapter is set to its dead state and all sound is stopped.
                if (game.CurrentChapter.state == Chapter.GameState.arena)
                {
                    player.playerState = Player.PlayerState.standing;
                    player.InvincibleTime = 0;
                    player.Alpha = 1f;
                    player.dead = false;
                    player.selfDestructDeathTimer = 0;
                    player.selfDestructed = false;
                    game.dwarvesDruidsChallengeManager.currentChallenge.ExitChallenge();
                }
                else
                {
                    game.CheckAchievementUnlock(AchievementManager.Achievement.What_Did_You_Expect);
                    Game1.deathScreen.LoadContent();
                    game.CurrentChapter.state = Chapter.GameState.dead;
                    Sound.StopAllSoundEffects();
                    Sound.StopAllAmbience();
                    Sound.StopAllMusic();
                }
            }

            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            // The feet strip is drawn only when the player stands on a platform, and it goes first
            // so the body is drawn over it. When the player faces left, both strips are flipped
            // horizontally.
            if (animationLength > 0)
            {
                if (player.FacingRight)
                {
                    if (player.CurrentPlat != null)
                    {
                        s.Draw(Game1.skillAnimations[drawName], player.Rec, GetFeetSourceRec(), Color.White);
                    }
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White);
                }

                else
                {
                    if (player.CurrentPlat != null)
                    {
                        s.Draw(Game1.skillAnimations[drawName], player.Rec, GetFeetSourceRec(), Color.White, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                    }
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0.0f, Vector2.Zero, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }
        }

    }
}
