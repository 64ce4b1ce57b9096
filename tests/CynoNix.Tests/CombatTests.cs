using System;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class CombatTests
    {
        readonly GameFixture f;

        public CombatTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }

        /// <summary>
        /// The loot roll Next(0, 101) always comes up 0, so an enemy that can drop loot does;
        /// every other roll stays random.
        /// </summary>
        class SureDropRandom : Random
        {
            public override int Next(int minValue, int maxValue)
            {
                return minValue == 0 && maxValue == 101 ? 0 : base.Next(minValue, maxValue);
            }
        }

        /// <summary>
        /// New Game, the opening daydream skipped with Back held, then play in the Dark Alleyway.
        /// </summary>
        void StartPlaying()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            for (int i = 0; i < 20 && Current.state != Chapter.GameState.Game; i++)
                f.Press(80, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            f.Frames(5);
        }

        /// <summary>
        /// Learns a skill and puts it on Q at Your Locker, as the locker's skill list does.
        /// </summary>
        Skill EquipOnQ(string name)
        {
            Skill skill = SkillManager.AllSkills[name];
            // First in the locker's list (the prologue has taught some skills already).
            P.LearnedSkills.Remove(skill);
            P.LearnedSkills.Insert(0, skill);
            f.Game.YourLocker.Open(P);
            f.Press(Keys.Enter);
            f.Press(Keys.Q);
            f.Press(Keys.Back);
            f.Press(Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Same(skill, P.EquippedSkills[0]);
            return skill;
        }

        /// <summary>
        /// A goblin standing on the floor just in front of the player, facing him.
        /// </summary>
        Goblin GoblinInFront(Enemy.EnemyLevel level, bool right = true)
        {
            MapClass map = Current.CurrentMap;
            EnemyContentLoader.GoblinEnemy(f.Game.Content);
            Player player = P;
            player.FacingRight = right;
            int x = right ? player.VitalRec.Right - 60 : player.VitalRec.Left - 170;
            Goblin g = new Goblin(new Vector2(x, map.Platforms[0].RecY - 215), "Goblin", f.Game, ref player, map, level);
            map.AddEnemyToEnemyList(g);
            Assert.True(f.RunUntil(() => !g.Respawning && g.CurrentPlat != null, 120));
            return g;
        }

        bool HitWithQUntil(Func<bool> done, int maxPresses, Enemy target = null)
        {
            for (int i = 0; i < maxPresses && !done(); i++)
            {
                // Walks after a target the hits have knocked away.
                for (int step = 0; target != null && step < 30 && target.VitalRec.Left - P.VitalRec.Right > 60; step++)
                    f.Press(2, Keys.Right);
                for (int step = 0; target != null && step < 30 && P.VitalRec.Left - target.VitalRec.Right > 60; step++)
                    f.Press(2, Keys.Left);
                f.Press(Keys.Q);
                f.Frames(3);
            }
            return done();
        }

        [Fact]
        public void SkillKeyKillsAnEnemyThatLeavesLootAndExperienceAndTheLootIsPickedUp()
        {
            StartPlaying();
            EquipOnQ("Discuss Differences");
            // Strong enough to outlast a level 5 goblin's blows.
            P.LevelUpToLevel(10);
            Random rng = Game1.randomNumberGen;
            Game1.randomNumberGen = new SureDropRandom();
            try
            {
                // Fought towards the alley's left end, where the knockback pins it to the wall.
                Goblin goblin = GoblinInFront(Enemy.EnemyLevel.five, false);
                int exp = P.Experience, level = P.Level, sxp = P.SkillExperience;

                Assert.True(HitWithQUntil(() => goblin.health < goblin.maxHealth, 5), "the skill never hit");
                Assert.True(HitWithQUntil(() => !Current.CurrentMap.EnemiesInMap.Contains(goblin), 300, goblin), "the goblin never died");

                Assert.True(P.Level > level || P.Experience > exp);
                Assert.True(P.SkillExperience > sxp);
                EnemyDrop loot = Assert.Single(Current.CurrentMap.Drops);
                Assert.Equal("Goblin Rubles", loot.Name);

                f.Frames(60);
                P.PositionX += loot.Rec.Center.X - P.VitalRec.Center.X;
                P.PositionY += loot.Rec.Center.Y - P.VitalRec.Center.Y;
                P.UpdatePosition();
                Assert.True(f.RunUntil(() => P.EnemyDrops.ContainsKey("Goblin Rubles"), 60));
                Assert.Equal(1, P.EnemyDrops["Goblin Rubles"]);
            }
            finally
            {
                Game1.randomNumberGen = rng;
            }
        }
    
        [Fact]
        public void AnEnemyHitLowersHealthAndDeathShowsTheDeathScreen()
        {
            StartPlaying();
            Goblin goblin = GoblinInFront(Enemy.EnemyLevel.five);
            goblin.Hostile = true;
            int health = P.Health;
            Assert.True(f.RunUntil(() => P.Health < health, 300), "the goblin never hit");
            Assert.True(P.KnockedBack);

            P.Health = 1;
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.dead, 900), "no death screen");
            Assert.Equal(Player.PlayerState.dead, P.playerState);
            Assert.Equal(0, P.Health);
            f.Frames(5);
        }

        [Fact]
        public void ANegaVirusZapsOnlyOnceProvoked()
        {
            StartPlaying();
            EnemyContentLoader.NegaVirusEnemy(f.Game.Content);
            MapClass map = Current.CurrentMap;
            Player player = P;
            // Its body box (rec.X + 250 to 340) about 100 pixels from the player's centre.
            NegaVirus virus = new NegaVirus(new Vector2(P.VitalRec.Center.X - 200, map.Platforms[0].RecY - 230), "Nega-Virus", f.Game, ref player, map, Enemy.EnemyLevel.ch4Tier1);
            map.AddEnemyToEnemyList(virus);
            Assert.True(f.RunUntil(() => !virus.Respawning && virus.CurrentPlat != null, 120));

            // Wandering within its zap range, it leaves the player alone until it is provoked.
            Assert.False(f.RunUntil(() => virus.zapping, 30));
            virus.Hostile = true;
            Assert.True(f.RunUntil(() => virus.zapping, 30));
        }

        [Fact]
        public void ATrollMissileThatFliesItsTimeOutDetonatesWithItsBlast()
        {
            StartPlaying();
            EnemyContentLoader.SkyPatrollEnemy(f.Game.Content);
            // Fired straight up from above the player, it meets no platform.
            TrollMissile missile = new TrollMissile(P.VitalRec.X, P.VitalRec.Y - 600, 0, new Vector2(0, -0.5f), 100, Vector2.Zero, 27, 30);
            Current.CurrentMap.Projectiles.Add(missile);
            Assert.True(f.RunUntil(() => missile.state == TrollMissile.State.exploding, 200));
            Assert.Equal(new Point(200, 200), missile.VitalRec.Size);
        }

        [Fact]
        public void SkillExperienceRanksASkillUpAtTheLockerOnceThePlayerLevelAllows()
        {
            StartPlaying();
            Skill skill = EquipOnQ("Discuss Differences");
            int needed = skill.experienceUntilLevel;
            float damage = skill.damage;
            P.SkillExperience = needed + 10;
            f.Game.YourLocker.Open(P);
            f.Press(Keys.Enter);
            // Rank 2 needs player level 2: the bar fills, the rank waits.
            f.Press(Keys.Enter);
            Assert.Equal(1, skill.SkillRank);
            Assert.Equal(needed, skill.experience);
            Assert.Equal(10, P.SkillExperience);

            P.LevelUpToLevel(2);
            f.Press(Keys.Enter);
            Assert.Equal(2, skill.SkillRank);
            Assert.Equal(0, skill.experience);
            Assert.True(skill.experienceUntilLevel > needed);
            Assert.True(skill.damage > damage);
            f.Press(Keys.Back);
            f.Press(Keys.Back);
        }

        [Fact]
        public void SocialRankPassivesApplyOnceEachTick()
        {
            StartPlaying();
            // Rank 11 of the social ladder brings the first eleven passives PassiveManager registered.
            P.Karma = 165;
            Assert.True(P.CheckHasPassive("Experience Boost"));
            Assert.True(P.CheckHasPassive("Gettin' Lucky"));
            Assert.True(P.CheckHasPassive("Second Skin"));
            f.Frames(10);
            Assert.Equal(0.1f, P.experienceModifier, 3);
            Assert.Equal(5, P.critChanceModifier);

            // Second Skin: 10% less damage taken.
            int before = P.Health;
            P.TakeDamage(100, P.Level);
            int expected = (int)Math.Round(100 * 250f / (250f + P.totalDefense) * .9f);
            Assert.Equal(expected, before - P.Health);

            // Double Jump: a second jump in the air.
            f.Press(Keys.Up);
            f.Frames(10);
            Assert.Null(P.CurrentPlat);
            float vy = P.VelocityY;
            f.Press(Keys.Up);
            Assert.True(P.VelocityY < vy - 5);
        }

        [Fact]
        public void DamageFollowsDefenceToleranceAndLevels()
        {
            StartPlaying();
            Goblin goblin = GoblinInFront(Enemy.EnemyLevel.five);
            goblin.tolerance = 250;
            Assert.Equal(50, goblin.CalculateDamage(100, AttackType.AttackTypes.Blunt, AttackType.RangedOrMelee.Melee, 250));
            goblin.immuneToFire = true;
            Assert.Equal(0, goblin.CalculateDamage(100, AttackType.AttackTypes.Fire, AttackType.RangedOrMelee.Melee, 250));

            P.totalDefense = 250;
            P.Health = 1000;
            int health = P.Health;
            P.TakeDamage(100, P.Level);
            Assert.Equal(50, health - P.Health);
            health = P.Health;
            P.TakeDamage(100, P.Level + 10);
            Assert.Equal(65, health - P.Health);
        }

        [Fact]
        public void KnockbackPushesAwayFromTheAttacker()
        {
            StartPlaying();
            EquipOnQ("Discuss Differences");
            Goblin goblin = GoblinInFront(Enemy.EnemyLevel.five);
            Assert.True(HitWithQUntil(() => goblin.knockedBack, 5));
            Assert.True(goblin.knockBackVec.X > 0);

            // Turned round, the player hits a goblin on his left towards the left.
            Current.CurrentMap.EnemiesInMap.Remove(goblin);
            f.Frames(30);
            Goblin left = GoblinInFront(Enemy.EnemyLevel.five, false);
            Assert.True(HitWithQUntil(() => left.knockedBack, 5));
            Assert.True(left.knockBackVec.X < 0);

            // A hostile goblin's hit throws the player away from it.
            left.Hostile = true;
            Assert.True(f.RunUntil(() => P.KnockedBack, 300));
            Assert.True(P.VelocityX > 0);
        }
        [Fact]
        public void TheJanitorBlocksUntilStunnedAndHisFightEndsWhenHeFalls()
        {
            StartPlaying();
            EquipOnQ("Discuss Differences");
            f.Game.ChapterOne.CurrentMap = Current.CurrentMap;
            f.Game.chapterState = Game1.ChapterState.chapterOne;
            f.Game.CurrentChapter = f.Game.ChapterOne;
            P.LevelUpToLevel(10);
            Current.CurrentMap.ForceToNewMap(DarkAlleyway.toOldWarehouse, BoxingRing.toPrincess);

            // The bell rings the first round in, and both fighters stand in their corners.
            Assert.True(f.RunUntil(() => Current.BossFight && Current.state == Chapter.GameState.Game && P.VitalRec.X > 800, 600));
            Boss janitor = Current.CurrentBoss;
            Assert.Equal("JanitorBoss", janitor.GetType().Name);
            int fullBar = janitor.healthBarRec.Width;
            Assert.True(fullBar > 0);
            for (int step = 0; step < 60 && P.VitalRec.Right < janitor.VitalRec.Left - 60; step++)
                f.Press(2, Keys.Right);

            // Outside a stun he takes every blow on his guard.
            Boss.damageNumbers.Clear();
            Assert.True(HitWithQUntil(() => Boss.damageNumbers.Count > 0, 5));
            Assert.Equal("0", Boss.damageNumbers[0].text);
            Assert.Equal(janitor.MaxHealth, janitor.Health);

            // A reflected glove stuns him as the collapse does, and then the blows land.
            janitor.canBeStunned = true;
            janitor.Stun(450);
            janitor.canBeStunned = false;
            janitor.Health = 30;
            Assert.True(HitWithQUntil(() => Current.state == Chapter.GameState.Cutscene, 10));
            Assert.True(janitor.IsDead());
            Assert.True(janitor.healthBarRec.Width < fullBar);
            Assert.True(Current.ChapterBooleans["janitorCutscenePlayed"]);
            Assert.Equal(ChapterOne.ChapterOneScenes.JanitorCutscene, f.Game.ChapterOne.chapterOneScenes);

            // His defeat scene, skipped, ends the fight and hands over the Book Spray.
            f.Press(80, Keys.Back);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 300));
            Assert.False(Current.BossFight);
            Assert.Null(Current.CurrentBoss);
            Assert.True(P.StoryItems.ContainsKey("Book Spray"));
        }
}
}
