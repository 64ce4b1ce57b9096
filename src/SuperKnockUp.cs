/*
 * Performs a grounded uppercut that launches the player upward and knocks nearby foes into the
 * air. Use starts the move once per press: it sets a 30-tick animationLength and the cooldown,
 * stops horizontal motion and clears the per-attack hit lists that CheckFiniteCollisions counts
 * against. Update reads that one counter to pick the sprite frame, rebuild two hit boxes beside
 * the player, time the camera shake and the upward velocity, and strike on ticks 15 to 10. It
 * returns the player in the jumping state once the counter drops below zero. Draw renders the
 * frame Update chose, mirrored to the player's facing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    class SuperKnockUp : Skill
    {
        /// <summary>
        /// attackRec is a tall box rising 200 pixels above the player's vital area. launchRec is a
        /// 100-pixel strip directly beneath it. Both are rebuilt on every animated tick, so they
        /// follow the player during the launch.
        /// </summary>
        Rectangle attackRec;
        Rectangle launchRec;
        Rectangle topRec;
        Rectangle groundRec;

        public SuperKnockUp(Texture2D sheet, Player play, Texture2D ico)
            : base(sheet, play, ico, true)
        {
            damage = 0.5f;
            experience = 0;
            experienceUntilLevel = 650;
            skillRank = 1;
            name = "Super Knock Up";
            canUse = true;
            description = "Harness the essence of your inner janitor and launch your problems into the sky.";
            fullCooldown = 180;
            hitPauseTime = 2;
            maxHit = 3;
            canUseInAir = false;
            costToBuy = 1;
            skillBarColor = new Color(150, 224, 00);
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Melee;
            transformLevels = new int[] { };
            skillTier = SkillTier.Trash;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Launch);
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            nextRankOfSkill = Clone();
        }

        public override void Use(Game1 g, Keys key)
        {
            // base.Use runs on every press, but the block below runs only while justPressed is
            // clear, and Update clears it only after the animation ends.
            base.Use(g, key);
            damage = 2.65f;
            if (!justPressed)
            {
                justPressed = true;
                currentCooldown = fullCooldown;
                
                animationLength = 30;
                useKey = key;
                hitThisTime = 0;
                // Emptying these lists lets CheckFiniteCollisions count hits from zero for this
                // swing.
                enemiesHitThisAttack.Clear();
                bossesHitThisAttack.Clear();
                interactiveObjectsThisAttack.Clear();
                // Zeroing horizontal speed makes the launch go straight up from where the move
                // began.
                player.VelocityX = 0;
                groundRec = player.Rec;
                skillBarColor = new Color(150, 224, 00);
                if (bankName == string.Empty || bankName == null)
                {
                    bankName = "super_knock_up";
                }
                PlayRandomUseSound();
            }
        }

        public override void Update()
        {
            base.Update();
            last = current;
            current = Keyboard.GetState();

            if (animationLength > 0)
            {
                if (player.FacingRight)
                {
                    // Facing right with a vital centre X of 500, both boxes span x 470 to 740.
                    // launchRec's top is attackRec's bottom, at VitalRecY + VitalRecHeight - 100,
                    // so the strip ends at the vital area's bottom edge.
                    attackRec = new Rectangle(player.VitalRec.Center.X - 30, player.VitalRecY - 200, 270, player.VitalRecHeight + 100);
                    launchRec = new Rectangle(player.VitalRec.Center.X - 30, attackRec.Y + attackRec.Height, 270, 100);
                }
                else
                {
                    // This mirrors the right-facing case. With a centre X of 500 the boxes span x
                    // 260 to 530, reaching 30 pixels behind the player.
                    attackRec = new Rectangle(player.VitalRec.Center.X - 270 + 30, player.VitalRecY - 200, 270, player.VitalRecHeight + 100);
                    launchRec = new Rectangle(player.VitalRec.Center.X - 270 + 30, attackRec.Y + attackRec.Height, 270, 100);
                }
                // The countdown maps to frames as follows: 30–26 is frame 0, 25–21 frame 1, 20–16
                // frame 2, 15–14 frame 3, 13–11 frame 4, 10–8 frame 5, and below 8 frame 6.
                if (animationLength > 25)
                {
                    moveFrame = 0;
                }
                else if (animationLength > 20)
                {
                    moveFrame = 1;
                }
                else if (animationLength > 15)
                {
                    moveFrame = 2;
                }
                else if (animationLength > 13)
                {
                    moveFrame = 3;
                }
                else if (animationLength > 10)
                {
                    moveFrame = 4;
                }
                else if (animationLength > 7)
                {
                    moveFrame = 5;
                }
                else
                {
                    moveFrame = 6;
                }
                // Tick 15 is also the first launch-hit tick, so the shake, the -33 upward velocity
                // and the strike happen together.
                if (animationLength == 15)
                {
                    game.Camera.ShakeCamera(5, 9, false);
                    player.VelocityY = -33;
                }
                if (animationLength > 0)
                {
                    // Frames 3 to 5 cover ticks 15 to 8. Adding 2 on each of those eight ticks
                    // puts 16 back onto VelocityY, on top of whatever the player's own physics
                    // adds, which brakes the -33 jump.
                    if (moveFrame > 2 && moveFrame < 6)
                    {
                        player.VelocityY += 2;
                    }
                }
                hitPauseTime = 2;
                // On ticks 15 and 14, foes in the strip near the feet get an upward knockback of
                // 23 and those in the tall box get 10. Ticks 13 to 10 test only the tall box.
                if (animationLength == 15 || animationLength == 14)
                {
                    CheckFiniteCollisions(launchRec, damage, new Vector2(0, -23), 2, 2);
                    CheckFiniteCollisions(attackRec, damage , new Vector2(0, -10), 2, 2);
                }
                else if (animationLength < 14 && animationLength > 9)
                {
                    CheckFiniteCollisions(attackRec, damage, new Vector2(0, -10), 2, 2);
                }
                // Tick 1 falls after the last collision tick (10), so clearing here cannot cut a
                // hit short.
                if (animationLength == 1)
                {
                    hitThisTime = 0;
                    enemiesHitThisAttack.Clear();
                    bossesHitThisAttack.Clear();
                    interactiveObjectsThisAttack.Clear();
                }
            }
            // The launch leaves the player airborne, so control is handed back as falling rather
            // than standing.
            if (animationLength < 0 && justPressed)
            {
                justPressed = false;
                player.AttackFalling = true;
                player.playerState = Player.PlayerState.jumping;
            }
            if (currentCooldown > 0)
                canUse = false;
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                string temp = "darylKnockUp" + moveFrame;
                // The sprite's origin is its bottom centre raised 10 pixels, placed 170 below the
                // player's centre, so the art sits at the feet whichever way it is flipped.
                s.Draw(player.superDeluxeAnimations[temp], new Vector2(player.Rec.Center.X, player.Rec.Center.Y + 170), null,
                    Color.White, 0, new Vector2(player.superDeluxeAnimations[temp].Bounds.Center.X, player.superDeluxeAnimations[temp].Bounds.Height - 10),
                    1, player.FacingRight ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);
            }
        }

    }
}
