/*
 * Runs a launch attack that puts one wide, short knock-up zone under the player, centred on the
 * player's middle, and throws everything in it upward. Use picks the zone size and art tier from
 * the skill rank and adds a SomeKnockupObject to the shared shots list. UpdateWhileSecondSet steps
 * those objects each tick and drops the ones that report Dead. Draw and DrawWhileSecondSet paint
 * them, and LeaveMap empties the list. The same rank cut-offs in transformLevels (3, 5, 7) choose
 * the zone width, the sound switch, the camera shake and the texture, so all four always move up a
 * tier together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace CynoNix
{
    public class FauxPow : Skill
    {

        /// <summary>
        /// Starts at rank 1 with damage 1.8 and a 240-tick cooldown. It counts as Ranged with the
        /// Melee and Launch tags. nextRankOfSkill is cloned only after the experience and level
        /// requirements are set, so the copy carries those values.
        /// </summary>
        public FauxPow(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 1.8f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Faux Pow";
            canUse = true;
            description = "Instantly toss all enemies around you into the air.";
            fullCooldown = 240;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(178, 0, 105);
            canUseInAir = false;
            transformLevels = new int[3] { 3, 5, 7 };
            skillType = AttackType.AttackTypes.Blunt;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            parallelUse = true;
            skillTier = SkillTier.Good;
            skillTags.Add(SkillTag.Melee);
            skillTags.Add(SkillTag.Launch);

            SetExperienceToLevel();
            SetPlayerLevelRequirements();
            nextRankOfSkill = Clone();
        }


        /// <summary>
        /// Each rank from 2 to 7 adds 0.2 damage, reaching 3.0 at rank 7, and sets experience back
        /// to zero. From rank 5 on, the cooldown also drops from 240 to 180 ticks. Ranks outside
        /// 2–7 leave damage and cooldown as they were.
        /// </summary>
        public override void ApplyLevelUp(bool silent=false)
        {
            base.ApplyLevelUp(silent);

            switch (skillRank)
            {
                case 2:
                    damage = 2.0f;
                    experience = 0;
                    break;
                case 3:
                    damage = 2.2f;
                    experience = 0;
                    break;
                case 4:
                    damage = 2.4f;
                    experience = 0;
                    break;
                case 5:
                    damage = 2.6f;
                    experience = 0;
                    fullCooldown = 180;
                    break;
                case 6:
                    damage = 2.8f;
                    fullCooldown = 180;
                    experience = 0;
                    break;
                case 7:
                    damage = 3.0f;
                    experience = 0;
                    fullCooldown = 180;
                    break;
            }

            SetExperienceToLevel();
            description = "Instantly toss all enemies around you into the air.";
        }


        public override void LoadContent(bool p1 = true)
        {
            base.LoadContent(p1);
        }

        /// <summary>
        /// Clears the launch objects still in flight so they are not updated or drawn on the next
        /// map.
        /// </summary>
        public override void LeaveMap()
        {
            base.LeaveMap();
            shots.Clear();
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Everything below runs only while justPressed is false, so a call made while
            // justPressed is set adds no zone and starts no cooldown.
            if (!justPressed)
            {
                int animationFrameToUse;
                int rectDiameter;
                bool doesDamage = false;

                // Rank 1–2 gives diameter 475, rank 3–4 gives 550, rank 5–6 gives 625 and rank 7
                // and up gives 700. The animation frame index 0–3 follows the same tiers.
                if (skillRank < transformLevels[0])
                {
                    animationFrameToUse = 0;
                    rectDiameter = 475;
                }

                else if (skillRank < transformLevels[1])
                {
                    animationFrameToUse = 1;
                    rectDiameter = 550;
                }

                else if (skillRank < transformLevels[2])
                {
                    rectDiameter = 625;
                    animationFrameToUse = 2;
                }

                else
                {
                    animationFrameToUse = 3;
                    rectDiameter = 700;
                }

                // Chooses the sound switch with the same rank cut-offs as the zone size, so each
                // tier plays its matching sound.
                if (skillRank < transformLevels[0])
                {
                    Sound.WwiseSetPlayerSwitch("faux_pow", "lvl1");
                }
                else if (skillRank < transformLevels[1])
                {
                    Sound.WwiseSetPlayerSwitch("faux_pow", "lvl2");
                }
                else if (skillRank < transformLevels[2])
                {
                    Sound.WwiseSetPlayerSwitch("faux_pow", "lvl3");
                }
                else
                {
                    Sound.WwiseSetPlayerSwitch("faux_pow", "lvl4");
                }
                // The zone is centred on VitalRec's X, starts 50 px below VitalRecY and is 200 px
                // tall. For example, at diameter 475 and a centre X of 1000, it spans X 763 to
                // 1238, since 475 / 2 is 237 in integer division. Each object gets an upward
                // velocity of (0, -20).
                shots.Add(new SomeKnockupObject(GetTexture(), new Rectangle(player.VitalRec.Center.X - (rectDiameter / 2), player.VitalRecY + 50, rectDiameter, 200), damage, new Vector2(0f, -20f), bankName, damageToObjects, name, animationFrameToUse, player, this, doesDamage));

                currentCooldown = fullCooldown;
                
                // Integer division turns the diameter into the shake strength, so the tiers give
                // 4, 5, 6 and 7.
                game.Camera.ShakeCamera(rectDiameter / 100, rectDiameter / 100);

                PlayRandomUseSound();
            }
        }


        public void SetRectangles()
        {

        }

        /// <summary>
        /// Sets canUse to false while a cooldown is running. Nothing in this class sets it back to
        /// true.
        /// </summary>
        public override void Update()
        {
            base.Update();

            if (currentCooldown > 0)
            {
                canUse = false;
            }
        }

        /// <summary>
        /// Checks the highest tier first, so rank 7 and up returns rankFourSprite before the lower
        /// checks run. Ranks 1–2 fall back to the shared animation sheet stored under drawName.
        /// </summary>
        public Texture2D GetTexture()
        {
            if (skillRank >= transformLevels[2])
            {
                return rankFourSprite;
            }

            else if (skillRank >= transformLevels[1])
            {
                return rankThreeSprite;
            }

            else if (skillRank >= transformLevels[0])
            {
                return rankTwoSprite;
            }

            else
            {
                return Game1.skillAnimations[drawName];
            }
        }

        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);

            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();

           

            // RemoveAt moves the next object down into slot i, so i is stepped back to make sure
            // that object is still updated this tick.
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Update();

                if (shots[i].Dead)
                {
                    shots.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Draws the same shots as Draw, so launched zones stay visible while this skill is in the
        /// second set.
        /// </summary>
        public override void DrawWhileSecondSet(SpriteBatch s)
        {
            base.DrawWhileSecondSet(s);
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }
        }

    }
}
