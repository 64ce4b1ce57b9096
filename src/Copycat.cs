/*
 * Places an exploding decoy from a pool of two, with one charge below rank 5 and two from rank 5
 * on. Use picks the decoy look, with more choices at ranks 3 and 5, and starts a 40-tick
 * animation. Update steps the frames, sends a decoy out through SetRectangles at tick 30, and
 * rebuilds ammo, cooldown and canUse from the decoys' states each frame. The draw methods show the
 * animation and every decoy in the pool.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;

namespace CynoNix
{
    public class Copycat : Skill
    {
        /// <summary>
        /// Two reused decoys; the loops run over shots.Count, so the pool size caps usable charges
        /// at two.
        /// </summary>
        List<DarylDummy> shots;
        /// <summary>
        /// Decoy look chosen in Use: 0 below rank 3, 0–1 at ranks 3–4, 0–2 from rank 5.
        /// GetSourceRec uses it for the opening frames, and Throw passes it to the decoy.
        /// </summary>
        int dummyNum;
        public Copycat(Texture2D sheet, Player play, Texture2D ico) : base(sheet, play, ico, false)
        {
            damage = 2.0f;
            experience = 0;
            experienceUntilLevel = 100;
            skillRank = 1;
            name = "Copycat";
            canUse = true;
            description = "Confuse your enemies with this high quality Daryl Dummy! (There's a bomb inside.)";
            // Each decoy's reload is 900 ticks; only the rank 7 case lowers it to 800.
            fullCooldown = 900;
            animationLength = 0;
            hitPauseTime = 1;
            skillBarColor = new Color(91, 91, 91);
            transformLevels = new int[] { 3, 5 };
            this.cancelEarlyTimer = 1;
            maxAmmo = 1;
            shots = new List<DarylDummy>(){new DarylDummy(Game1.skillAnimations[name],bankName, name, play,this),
                                           new DarylDummy(Game1.skillAnimations[name],bankName, name, play, this),
            };
            skillType = AttackType.AttackTypes.Fire;
            rangedOrMelee = AttackType.RangedOrMelee.Ranged;
            skillTier = SkillTier.Great;
            skillTags.Add(SkillTag.Strategic);
            numberOfUses = maxAmmo;
            SetPlayerLevelRequirements();
            SetExperienceToLevel();
            this.maxLevel = 5;
            this.nextRankOfSkill = Clone();
        }

        /// <summary>
        /// Damage rises from 2.0 to 3.5 by rank 4; rank 5 keeps 3.5 and adds the second charge.
        /// </summary>
        public override void ApplyLevelUp(bool silent = false)
        {
            base.ApplyLevelUp(silent);
            switch (this.skillRank)
            {
                case 2:
                    damage = 2.5f;
                    experience = 0;
                    break;
                case 3:
                    damage = 3f;
                    experience = 0;
                    break;
                case 4:
                    damage = 3.5f;
                    experience = 0;
                    break;
                case 5:
                    damage = 3.5f;
                    experience = 0;
                    this.maxAmmo = 2;
                    break;
                case 6:
                    damage = 4f;
                    experience = 0;
                    this.maxAmmo = 2;
                    break;
                case 7:
                    damage = 4.5f;
                    experience = 0;
                    this.maxAmmo = 2;
                    fullCooldown = 800;
                    break;
            }
            SetExperienceToLevel();
        }

        public override void LeaveMap()
        {
            base.LeaveMap();
            // Decoys that are neither waiting nor reloading are cleared on a map change, so
            // charges and reloads carry over.
            foreach(DarylDummy shot in shots)
            {
                if (shot.state != DarylDummy.State.waiting && shot.state != DarylDummy.State.reloading)
                    shot.ClearShot();
            }
        }

        /// <summary>
        /// The first two frames come from the row that dummyNum picks, so the wind-up matches the
        /// decoy look. dummyNum 2 with moveFrame 1 reads (playerWidth, playerHeight * 2). Later
        /// frames, and dummyNum 0, use row 0.
        /// </summary>
        public override Rectangle GetSourceRec()
        {
            if (this.moveFrame < 2 && this.dummyNum > 0)
            {
                if (this.dummyNum == 1)
                    return new Rectangle(playerWidth * moveFrame, playerHeight, playerWidth, playerHeight);
                else
                    return new Rectangle(playerWidth * moveFrame, playerHeight*2, playerWidth, playerHeight);
            }
            else
                return new Rectangle(playerWidth * moveFrame, 0, playerWidth, playerHeight);
        }

        public override void UnloadContent(bool p1)
        {
            base.UnloadContent(p1);
            // Clears every decoy whatever its state.
            foreach (DarylDummy shot in shots)
            {
                shot.ClearShot();
            }
        }

        public override void Use(Game1 g, Keys key)
        {
            base.Use(g, key);

            // Starts the animation only when a waiting decoy exists within maxAmmo; justPressed
            // allows one start per press.
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == DarylDummy.State.waiting)
                    {
                        if (!justPressed)
                        {
                            justPressed = true;
                            animationLength = 40;
                            moveFrame = 0;
                            useKey = key;
                            if(this.skillRank<this.transformLevels[0])
                            {
                                dummyNum = 0;
                            }
                            else if(this.skillRank<this.transformLevels[1])
                            {
                                // Next(2) returns 0 or 1, and Next(3) returns 0, 1 or 2.
                                dummyNum = Game1.randomNumberGen.Next(2);
                            }
                            else
                            {
                                dummyNum = Game1.randomNumberGen.Next(3);
                            }
                            PlayRandomUseSound();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends out the first waiting decoy within maxAmmo and breaks, so each cast uses one
        /// charge. The 60 x 220 box has its top 200 pixels above VitalRecY. It starts 35 past the
        /// right edge when facing right, or at X - 225 when facing left, and moves at (±10, 2).
        /// Damage is damage * totalStrength truncated, so 2.5 * 30 = 75.
        /// </summary>
        public void SetRectangles()
        {
            // transformLevel is 0 below rank 3, 1 at ranks 3–4 and 2 from rank 5; it is set on the
            // decoy before Throw.
            int transformLevel = 0;
            if (this.skillRank >= transformLevels[1])
                transformLevel = 2;
            else if (this.skillRank >= transformLevels[0])
                transformLevel = 1;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == DarylDummy.State.waiting)
                    {
                        int angle = -200;
                        Rectangle shotRec;
                        if (player.FacingRight)
                        {
                            shotRec = new Rectangle(player.VitalRecX + player.VitalRecWidth + 35, player.VitalRecY + angle, 60, 220);
                            shots[i].transformLevel = transformLevel;
                            shots[i].maxCooldown = this.fullCooldown;
                            shots[i].Throw(shotRec, (int)(damage * player.totalStrength), new Vector2(10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, dummyNum);

                        }
                        else
                        {
                            shotRec = new Rectangle(player.VitalRecX - 225, player.VitalRecY + angle, 60, 220);
                            shots[i].transformLevel = transformLevel;
                            shots[i].maxCooldown = this.fullCooldown;
                            shots[i].Throw(shotRec, (int)(damage * player.totalStrength), new Vector2(-10, 2), 1000, game.CurrentChapter.CurrentMap.MapName, dummyNum);

                        }
                        break;
                    }
                }
            }
        }

        public override void Update()
        {
            base.Update();
            StayInAir();
            int ammoCount = 0;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == DarylDummy.State.waiting)
                        ammoCount++;

                }
            }
            this.ammo = ammoCount;
            if (animationLength > 0)
            {
                this.player.MoveDuringAttackJump(0f);


                // Six frames over 40 ticks: 36 and up is frame 0, 31–35 frame 1, 26–30 frame 2,
                // 20–25 frame 3, 14–19 frame 4 and 8–13 frame 5. From tick 7 down the frame stays
                // at 5.
                if (animationLength > 35)
                    this.moveFrame = 0;
                else if (animationLength > 30)
                    this.moveFrame = 1;
                else if (animationLength > 25)
                    this.moveFrame = 2;
                else if (animationLength > 19)
                    this.moveFrame = 3;
                else if (animationLength > 13)
                    this.moveFrame = 4;
                else if (animationLength > 7)
                    this.moveFrame = 5;

                // The release happens on tick 30, the first tick of frame 2.
                if (animationLength == 30)
                {
                    this.SetRectangles();
                }
            }

            // Once the animation has run out, justPressed and all three useNext flags are cleared
            // together.
            if (animationLength < 0 && justPressed)
            {
                this.justPressed = false;
                useNext[0] = false;
                useNext[1] = false;
                useNext[2] = false;
            }
            // The shown cooldown is the smallest reloadTimer among reloading decoys, or 0 when
            // none is reloading.
            int maxReload = 0;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    if (shots[i].state == DarylDummy.State.reloading)
                    {
                        if (maxReload == 0 || shots[i].reloadTimer < maxReload)
                            maxReload = shots[i].reloadTimer;
                    }
                }
            }
            this.currentCooldown = maxReload;
            // canUse stays true while any decoy within maxAmmo is waiting.
            bool somethingCanBeUsed = false;
            for (int i = 0; i < shots.Count; i++)
            {
                if (maxAmmo > i)
                {
                    shots[i].Update();
                    if (shots[i].state == DarylDummy.State.waiting)
                        somethingCanBeUsed = true;
                }
            }
            this.canUse = somethingCanBeUsed;

        }

        /// <summary>
        /// Always draws from the base sheet whatever the rank, mirrored when facing left, then
        /// draws every decoy in the pool.
        /// </summary>
        public override void Draw(SpriteBatch s)
        {
            base.Draw(s);
            if (animationLength > 0)
            {
                if (player.FacingRight)
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White);
                }
                else
                {
                    s.Draw(Game1.skillAnimations[drawName], player.Rec, GetSourceRec(), Color.White, 0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0f);
                }
            }
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Draw(s);
            }


        }

        /// <summary>
        /// Updates both decoys regardless of maxAmmo, with no throw or ammo bookkeeping.
        /// </summary>
        public override void UpdateWhileSecondSet()
        {
            base.UpdateWhileSecondSet();
            for (int i = 0; i < shots.Count; i++)
            {
                shots[i].Update();
            }
        }

        /// <summary>
        /// Keeps placed decoys visible when this path replaces Draw.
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
