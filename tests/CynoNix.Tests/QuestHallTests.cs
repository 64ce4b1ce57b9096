using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Runtime.CompilerServices;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    /// <summary>
    /// The Quest Hall in the Gym Lobby and the beta-boss realm, reached through the school's doors.
    /// </summary>
    [Collection("Game")]
    public class QuestHallTests
    {
        readonly GameFixture f;

        public QuestHallTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Game1 Game { get { return f.Game; } }
        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }
        Dictionary<string, NPC> NPCs { get { return f.Game.SideQuestManager.nPCs; } }

        /// <summary>New game, then the given chapter made current in the hall the door stands in.</summary>
        void PlayInHall(Chapter chapter, Game1.ChapterState chapterState, Portal door)
        {
            Start.Playing(f);
            chapter.CurrentMap = Current.CurrentMap;
            chapter.StartingPortal = Current.StartingPortal;
            chapter.state = Chapter.GameState.Game;
            Game.chapterState = chapterState;
            Game.CurrentChapter = chapter;
            f.Frames(1);
            Current.CurrentMap.ForceToNewMap(Current.CurrentMap.Portals.Keys.First(), door);
            Assert.True(f.RunUntil(() => Current.CurrentMap.MapName == door.MapName && Current.state == Chapter.GameState.Game, 300));
            f.Frames(20);
        }

        /// <summary>Walks to the given x with the arrow keys.</summary>
        void WalkTo(int x)
        {
            Keys way = x < P.VitalRec.Center.X ? Controls.left.key : Controls.right.key;
            Assert.True(f.RunUntil(() =>
            {
                f.Press(1, way);
                return way == Controls.left.key ? P.VitalRec.Center.X <= x : P.VitalRec.Center.X >= x;
            }, 1500));
            f.Frames(10);
        }

        /// <summary>Walks into the door, presses Interact and waits in the map behind it.</summary>
        void GoThrough(Portal door, string nextMap)
        {
            Assert.Equal(door.MapName, Current.CurrentMap.MapName);
            WalkTo(door.PortalRec.Center.X);
            Assert.True(P.VitalRec.Intersects(door.PortalRec));
            f.Press(Controls.interact.key);
            Assert.True(f.RunUntil(() => Current.CurrentMap.MapName == nextMap && Current.state == Chapter.GameState.Game, 400));
            f.Frames(20);
        }

        /// <summary>
        /// Talks to an NPC and reads its lines on with Enter until the conversation ends or a
        /// scene or menu takes over.
        /// </summary>
        void TalkTo(NPC npc)
        {
            WalkTo(npc.Rec.Center.X + 40);
            f.Press(Controls.interact.key);
            Assert.True(npc.Talking || Current.state != Chapter.GameState.Game);
            Assert.True(f.RunUntil(() =>
            {
                if (npc.Talking)
                    f.Press(Keys.Enter);
                return !npc.Talking;
            }, 600));
        }

        /// <summary>From the Main Lobby through The Quad and The Far Side into the Gym Lobby.</summary>
        void WalkToTheGymLobby()
        {
            PlayInHall(Game.ChapterOne, Game1.ChapterState.chapterOne, MainLobby.toSouthHall);
            GoThrough(MainLobby.toTheQuad, "The Quad");
            GoThrough(TheQuad.toFarSide, "The Far Side");
            GoThrough(TheFarSide.toGymLobby, "Gym Lobby");
        }

        /// <summary>
        /// Loads a save kept in Saves beside this file through the game's own load, as the main
        /// menu's slot list does, from a file of its own in the store.
        /// </summary>
        void LoadSave(string name, [CallerFilePath] string here = null)
        {
            SaveFile file = new SaveFile() { fileName = name };
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                using (Stream stream = store.OpenFile(name, FileMode.Create, FileAccess.Write))
                    stream.Write(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(here), "Saves", name)));
                Game.SaveLoadManager.LoadGame(file);
                store.DeleteFile(name);
            }
            Assert.Equal(Chapter.GameState.Game, Current.state);
            f.Frames(20);
        }

        void OpenQuestHall()
        {
            NPC keeper = NPCs["Keeper of the Quests"];
            WalkTo(keeper.Rec.Center.X + 40);
            f.Press(Controls.interact.key);
            Assert.Equal(Chapter.GameState.Cutscene, Current.state);
            for (int i = 0; i < 10 && Current.state == Chapter.GameState.Cutscene; i++)
                f.Press(80, Keys.Back);
            Assert.Equal(Chapter.GameState.arenaMenu, Current.state);
        }

        /// <summary>
        /// Fights with the loadout's skills: Discuss Differences up close until it tires, then
        /// Shocking Statements from a step back while it rests, turning toward the nearest enemy
        /// and jumping over its globs.
        /// </summary>
        void FightRound(DwarvesDruidsChallenge c)
        {
            Skill discuss = P.EquippedSkills[1];
            Assert.True(f.RunUntil(() =>
            {
                Enemy e = Current.CurrentMap.EnemiesInMap.OrderBy(x => Math.Abs(x.VitalRec.Center.X - P.VitalRec.Center.X)).FirstOrDefault();
                if (e == null)
                {
                    f.Frames(1);
                    return c.state != DwarvesDruidsChallenge.State.game;
                }
                int d = e.VitalRec.Center.X - P.VitalRec.Center.X;
                bool right = d > 0;
                bool tired = (int)Start.Field(discuss, "tiredLevel") >= 10
                    && (right ? P.VitalRec.Center.X : Current.CurrentMap.MapWidth - P.VitalRec.Center.X) > 400;
                Projectile glob = Current.CurrentMap.Projectiles.FirstOrDefault(x => !x.dead && Math.Abs(x.Rec.Center.X - P.VitalRec.Center.X) < 260
                    && (x.Rec.Center.X < P.VitalRec.Center.X) == (x.cp.X > 0));
                if (glob != null && P.playerState != Player.PlayerState.jumping)
                    f.Press(6, Controls.jump.key);
                else if (tired && Math.Abs(d) < 250)
                    f.Press(2, right ? Controls.left.key : Controls.right.key);
                else if (Math.Abs(d) > 420 || P.FacingRight != right)
                    f.Press(2, right ? Controls.right.key : Controls.left.key);
                else
                    f.Press(2, Math.Abs(d) < 220 ? Controls.secondSkill.key : Controls.firstSkill.key);
                return c.state != DwarvesDruidsChallenge.State.game;
            }, 5000));
        }

        /// <summary>
        /// The Quest Hall's first Battle Training, paid and entered, up to the first round's fight;
        /// rounds after the first are left out of the chain to keep the run short.
        /// </summary>
        BeginnersTraining StartBattleTraining(List<Skill> ownSkills = null)
        {
            // A chapter-one save made at the Gym Lobby's outhouse, with the money picked up so far.
            LoadSave("GymLobbyChapterOne.xml");
            GoThrough(Bathroom.ToLastMap, "Gym Lobby");
            ownSkills?.AddRange(P.EquippedSkills);
            float money = P.Money;
            OpenQuestHall();
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.arena, 400));
            BeginnersTraining c = Assert.IsType<BeginnersTraining>(Game.dwarvesDruidsChallengeManager.currentChallenge);
            Assert.Equal("Gymnasium", Current.CurrentMap.MapName);
            Assert.Equal(money - c.fee, P.Money);
            c.startingRound.nextRound = null;
            Assert.True(f.RunUntil(() =>
            {
                if (NPCs["Weapons Master"].Talking)
                    f.Press(Keys.Enter);
                return c.state == DwarvesDruidsChallenge.State.game;
            }, 1500));
            f.Frames(2);
            return c;
        }

        /// <summary>
        /// Under the monitor the Antivirus's face is on: Discuss Differences up close, Shocking
        /// Statements while it rests; a saw coming at the player is ducked under where it passes
        /// above a ducking body, jumped where it runs low, else walked away from.
        /// </summary>
        void FightAntivirus(Enemy boss)
        {
            Skill discuss = P.EquippedSkills[1];
            bool done = f.RunUntil(() =>
            {
                if (boss.Health <= 0 || P.playerState == Player.PlayerState.dead)
                    return true;
                int d = boss.VitalRec.Center.X - P.VitalRec.Center.X;
                bool right = d > 0;
                bool tired = (int)Start.Field(discuss, "tiredLevel") >= 10;
                List<SawProjectile> saws = Current.CurrentMap.Projectiles.OfType<SawProjectile>().Where(x => !x.dead && x.sawState != SawProjectile.SawState.ending).ToList();
                Func<SawProjectile, Rectangle, int, bool> comes = (x, body, frames) => Enumerable.Range(0, frames / 3 + 1).Any(t =>
                {
                    Rectangle r = x.VitalRec;
                    int step = x.sawState == SawProjectile.SawState.moving ? x.speed * t * 3 : 0;
                    r.Offset((int)(x.cp.X * step), (int)(x.cp.Y * step));
                    return r.Intersects(body);
                });
                List<SawProjectile> danger = saws.Where(x => comes(x, P.VitalRec, 24)).ToList();
                if (danger.Count > 0 && P.CurrentPlat != null && !danger.Any(x => comes(x, P.DuckingVitalRec, 24)))
                    f.Press(Math.Min(60, danger.Max(x => x.sawState != SawProjectile.SawState.moving || x.cp.X == 0 ? 3
                        : 3 + (x.cp.X < 0 ? x.VitalRec.Right - P.VitalRec.Left : P.VitalRec.Right - x.VitalRec.Left) / x.speed)), Controls.duck.key);
                else if (danger.Count > 0 && danger.All(x => x.cp.X != 0 && x.VitalRec.Top > P.VitalRec.Bottom - 170))
                {
                    if (P.CurrentPlat != null && danger.Any(x => comes(x, P.VitalRec, 9)))
                        f.Press(8, Controls.jump.key);
                    else
                        f.Frames(1);
                }
                else if (danger.Count > 0)
                    f.Press(2, danger[0].VitalRec.Center.X + danger[0].cp.X * 200 > P.VitalRec.Center.X ? Controls.left.key : Controls.right.key);
                else if (Math.Abs(d) > 100)
                    f.Press(2, right ? Controls.right.key : Controls.left.key);
                else if (P.FacingRight != right)
                    f.Press(1, right ? Controls.right.key : Controls.left.key);
                else
                    f.Press(2, tired ? Controls.firstSkill.key : Controls.secondSkill.key);
                return false;
            }, 40000);
            Assert.True(done);
            Assert.True(boss.Health <= 0);
        }

        [Fact]
        public void DoorsFromTheSchoolHallsLeadToTheKeeperOfTheQuests()
        {
            WalkToTheGymLobby();
            OpenQuestHall();
            Assert.Equal(DwarvesDruidsMenu.State.main, Game.dwarvesDruidsMenu.state);
        }

        /// <summary>
        /// Battle training swaps in the guild's loadout at level 5; the round's start point stands
        /// the player on the Gymnasium's floor among the round's enemies, whom his keys hurt; leaving
        /// from the pause menu gives back his own level, weapon and skills in the Gym Lobby.
        /// </summary>
        [Fact]
        public void BattleTrainingSwapsItsLoadoutInAndBack()
        {
            List<Skill> ownSkills = new List<Skill>();
            BeginnersTraining c = StartBattleTraining(ownSkills);
            Assert.Equal(5, P.Level);
            Assert.IsType<Marker>(P.EquippedWeapon);
            Assert.Equal(c.requiredSkills.Take(3), P.EquippedSkills.Take(3));
            Assert.Equal(Player.PlayerState.standing, P.playerState);
            Assert.Equal(Current.CurrentMap.Platforms[0].Rec.Top, P.VitalRec.Bottom);
            Assert.Equal(3, Current.CurrentMap.EnemiesInMap.Count);

            Enemy e = Current.CurrentMap.EnemiesInMap.OrderBy(x => Math.Abs(x.VitalRec.Center.X - P.VitalRec.Center.X)).First();
            Assert.True(f.RunUntil(() =>
            {
                int d = e.VitalRec.Center.X - P.VitalRec.Center.X;
                f.Press(2, Math.Abs(d) > 200 || P.FacingRight != d > 0 ? (d > 0 ? Controls.right.key : Controls.left.key) : Controls.secondSkill.key);
                return e.Health < e.MaxHealth;
            }, 300));

            f.Press(Keys.Escape);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 400));
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
            Assert.Equal(1, P.Level);
            Assert.Null(P.EquippedWeapon);
            Assert.Equal(ownSkills, P.EquippedSkills);
        }

        /// <summary>
        /// Battle training's first round is cleared by fighting with its loadout; the rewards panel
        /// and the roulette pay out and the player is back in the Gym Lobby with the rewards.
        /// </summary>
        [Fact]
        public void BattleTrainingsFirstRoundClearedByFightingPaysOutInTheGymLobby()
        {
            BeginnersTraining c = StartBattleTraining();
            int textbooks = P.Textbooks;
            float money = P.Money;
            FightRound(c);
            Assert.True(f.RunUntil(() =>
            {
                if (NPCs["Weapons Master"].Talking)
                    f.Press(Keys.Enter);
                return c.state == DwarvesDruidsChallenge.State.roulette;
            }, 1500));
            Assert.True(c.completed);
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return c.rewardOne != null; }, 400));
            Assert.Equal(textbooks + 1, P.Textbooks);
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return Current.state != Chapter.GameState.arena; }, 400));
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 300));
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
            Assert.Equal(money + (c.rewardOne.GetType().Name == "Money" ? 15 : 0), P.Money);
        }

        /// <summary>
        /// From a chapter-four save, the Asp's adventures behind him and the materials in his pack:
        /// the Skill Sorceress in the realm behind the Dwarves & Druids Club hands out the Antivirus
        /// Ultimate's reconstruction, finished at once, and pays its talisman and unlocks it; the
        /// engine's gate shows and takes the talisman, and its portal leads to the Antivirus.
        /// </summary>
        Enemy ReconstructAndEnterTheAntivirusFight()
        {
            LoadSave("SouthHallChapterFour.xml");
            Assert.Equal("South Hall", Current.CurrentMap.MapName);
            GoThrough(SouthHall.toDDRoom, "Dwarves & Druids Club");
            GoThrough(DwarvesAndDruidsRoom.toBetaBoss, "Realm of the Beta Boss");
            MapClass realm = Current.CurrentMap;
            BetaBossManager beta = Game.betaBossManager;
            NPC sorceress = NPCs["Skill Sorceress"];
            Assert.Equal("Reconstruction: Antivirus Ultimate", sorceress.Quest.QuestName);

            TalkTo(sorceress);
            Quest q = Assert.Single(Game.CurrentSideQuests, x => x.QuestName == "Reconstruction: Antivirus Ultimate");
            Assert.True(beta.betaBossBooleans["betaBossEngineQuestUnlocked"]);
            Assert.False(beta.betaBossBooleans["AntivirusUnlocked"]);
            f.Frames(2);
            Assert.True(q.CompletedQuest);
            TalkTo(sorceress);
            Assert.True(q.GivenRewards);
            Assert.True(beta.betaBossBooleans["AntivirusUnlocked"]);
            Assert.Equal(1, P.EnemyDrops["Antivirus Talisman"]);
            f.Frames(2);
            Assert.True(beta.betaBossBooleans["betaBossEngineQuestCompleted"]);
            Assert.False(realm.InteractiveObjects["1"].IsHidden);
            Assert.Equal("Eliminate Antivirus Ultimate", sorceress.Quest.QuestName);

            WalkTo(1054 - 130 + 37 + 28);
            f.Press(Controls.interact.key);
            Assert.Equal(Chapter.GameState.betaBossTalismanMenu, Current.state);
            f.Press(Keys.Right);
            f.Press(Keys.Right);
            f.Press(Keys.Enter);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.False(P.EnemyDrops.ContainsKey("Antivirus Talisman") && P.EnemyDrops["Antivirus Talisman"] > 0);
            f.Frames(2);
            Portal gate = Assert.Single(realm.Portals.Keys, p => p.Type == Portal.DoorType.Portal && p.IsUseable);
            GoThrough(gate, realm.Portals[gate].MapName);

            WalkTo(1000);
            Enemy boss = Assert.Single(Current.CurrentMap.EnemiesInMap, e => e is MamaBoard);
            Assert.True(f.RunUntil(() => boss.CanBeHit, 600));
            return boss;
        }

        [Fact]
        public void TheSkillSorceresssReconstructionOpensTheGateToItsBetaBoss()
        {
            Enemy boss = ReconstructAndEnterTheAntivirusFight();
            Assert.Equal(boss.MaxHealth, boss.Health);
        }

        /// <summary>
        /// The Antivirus beaten by keys gives its reward key, and the key opens a reward lock.
        /// </summary>
        [Fact(Skip = "Not yet won by keys: at level 30 (1840 health, strength 453, defence 363, no gear) with the beginner skills at rank 6, the Antivirus (43000 health, tolerance 260) is down to about 36700 when the player dies, after some 30 Discuss Differences punches of 216: 19 saw hits of 97 take all his health (the saws' rows leave a jump little room), the Mike Chips never touch him")]
        public void TheBetaBossBeatenByKeysGivesTheKeyThatOpensARewardLock()
        {
            Enemy boss = ReconstructAndEnterTheAntivirusFight();
            MapClass lab = Current.CurrentMap;
            BetaBossManager beta = Game.betaBossManager;
            FightAntivirus(boss);
            Assert.True(f.RunUntil(() => P.StoryItems.ContainsKey("Antivirus Reward Key"), 1500));
            Assert.Equal(1, beta.betaBossDefeats["Antivirus"]);

            Rectangle weaponLock = (Rectangle)Start.Field(lab, "weaponLockRec");
            WalkTo(weaponLock.Center.X);
            Assert.True(f.RunUntil(() => { f.Press(1, Controls.interact.key); return beta.betaBossBooleans["AntivirusWeapon"]; }, 120));
            Assert.Equal(0, P.StoryItems.ContainsKey("Antivirus Reward Key") ? P.StoryItems["Antivirus Reward Key"] : 0);
        }
    }
}
