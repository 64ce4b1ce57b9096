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
                    && (x.Rec.Center.X < P.VitalRec.Center.X) == (x.velocity.X > 0));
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
        /// The Quest Hall's first challenge that the speaker runs (the Keeper's Adventures, the
        /// Weapons Master's Battle Training a row below), paid and entered, up to the first round's
        /// fight; rounds after the first are left out of the chain to keep the run short.
        /// </summary>
        T StartChallenge<T>(string speaker, List<Skill> ownSkills = null, int level = 1) where T : DwarvesDruidsChallenge
        {
            // A chapter-one save made at the Gym Lobby's outhouse, with the money picked up so far,
            // levelled as the game levels a player when a challenge asks for more than level 1.
            LoadSave("GymLobbyChapterOne.xml");
            P.LevelUpToLevel(level);
            GoThrough(Bathroom.ToLastMap, "Gym Lobby");
            ownSkills?.AddRange(P.EquippedSkills);
            float money = P.Money;
            OpenQuestHall();
            if (speaker == "Weapons Master")
                f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.arena, 400));
            T c = Assert.IsType<T>(Game.dwarvesDruidsChallengeManager.currentChallenge);
            Assert.Equal("Gymnasium", Current.CurrentMap.MapName);
            Assert.Equal(money - c.fee, P.Money);
            c.startingRound.nextRound = null;
            Assert.True(f.RunUntil(() =>
            {
                if (NPCs[speaker].Talking)
                    f.Press(Keys.Enter);
                return c.state == DwarvesDruidsChallenge.State.game;
            }, 1500));
            f.Frames(2);
            return c;
        }

        /// <summary>
        /// Clears the challenge's first round by fighting, reads the speaker's closing lines, claims
        /// the roulette's reward and waits back in the Gym Lobby.
        /// </summary>
        void ClearFirstRound(DwarvesDruidsChallenge c, string speaker)
        {
            FightRound(c);
            Assert.True(f.RunUntil(() =>
            {
                if (NPCs[speaker].Talking)
                    f.Press(Keys.Enter);
                return c.state == DwarvesDruidsChallenge.State.roulette;
            }, 1500));
            Assert.True(c.completed);
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return c.rewardOne != null; }, 400));
            Assert.True(f.RunUntil(() => { f.Press(Keys.Enter); return Current.state != Chapter.GameState.arena; }, 400));
            Assert.True(f.RunUntil(() => Current.state == Chapter.GameState.Game, 300));
            Assert.Equal("Gym Lobby", Current.CurrentMap.MapName);
        }

        /// <summary>
        /// The saw's hit square t frames on, as SawProjectile moves it: the slide in and the wait
        /// while preparing, straight or along its wave while moving, slowing while ending (where
        /// it hurts only in the first half); null where it does no harm.
        /// </summary>
        static Rectangle? SawAt(SawProjectile x, int t)
        {
            Vector2 pos = x.Position;
            float slid = (float)Start.Field(x, "xOffset"), wait = (float)Start.Field(x, "preparingTimer"), end = (float)Start.Field(x, "endingTimer");
            SawProjectile.SawState state = x.sawState;
            for (int i = 0; i < t; i++)
            {
                float spd = 0;
                if (state == SawProjectile.SawState.preparing)
                {
                    if (slid < 70) { spd = 5; slid += 5; }
                    else if (++wait >= 40) state = SawProjectile.SawState.moving;
                }
                else if (state == SawProjectile.SawState.moving)
                    spd = x.speed;
                else
                {
                    if (--end <= 30) return null;
                    spd = end / 60 * x.speed / 2;
                }
                pos.X += x.velocity.X * spd;
                if (x.sawPath == SawProjectile.SawPathType.sine && spd > 0 && state != SawProjectile.SawState.preparing)
                    pos.Y = (int)Start.Field(x, "startPositionY") - (float)Math.Cos(pos.X / 200f) * 300f + 360f;
                else if (x.sawPath == SawProjectile.SawPathType.cosine && spd > 0 && state != SawProjectile.SawState.preparing)
                    pos.Y = (int)Start.Field(x, "startPositionY") - (float)Math.Sin(pos.X / 200f) * 300f - 360f;
                else
                    pos.Y += x.velocity.Y * spd;
            }
            if (state == SawProjectile.SawState.ending && end < 31)
                return null;
            int w = x.VitalRec.Width + 16;
            return new Rectangle((int)pos.X + 182 - w / 2, (int)pos.Y + 182 - w / 2, w, w);
        }

        /// <summary>
        /// Where the player's body is t frames on when he holds keys for n frames and then lets
        /// go: walking at 7 a frame, 6 in the air, ducking where he stands, a jump's arc of 19 up
        /// and .8 of gravity a frame, stopped by the walls.
        /// </summary>
        Rectangle BodyAt(int move, bool duck, bool jump, int n, int t, List<Rectangle> walls, bool sprint = false, int floatAt = 0, Rectangle? stop = null, int jumpAt = 0)
        {
            Rectangle v = P.VitalRec;
            float x = v.X, y = v.Y, vx = P.VelocityX, vy = P.VelocityY;
            bool air = P.CurrentPlat == null, ducking = false;
            int floor = Current.CurrentMap.Platforms[0].Rec.Top;
            for (int i = 1; i <= t; i++)
            {
                bool held = i <= n;
                ducking = !air && held && duck;
                if (!air && jump && i == Math.Max(1, jumpAt)) { vy = -19; air = true; }
                vx = held && move != 0 ? move * (air ? 6 : sprint ? 10.5f : 7) : (air ? vx * .8f : 0);
                if (ducking) vx = 0;
                int fl = i - floatAt;
                if (floatAt > 0 && fl > 0 && fl <= 26)
                {
                    // Cutting Corners holds him where he is, then charges 50 a frame from its third frame.
                    vx = fl > 12 ? (move != 0 ? move : P.FacingRight ? 1 : -1) * 50 : 0;
                    if (stop.HasValue && fl > 12 && new Rectangle((int)x + (vx > 0 ? v.Width - 20 : -85), (int)y, 105, v.Height + 20).Intersects(stop.Value))
                        floatAt = i - 22;
                    float nx2 = Math.Max(0, Math.Min(2048 - v.Width, x + vx));
                    if (!walls.Any(w => w.Intersects(new Rectangle((int)nx2, (int)y, v.Width, v.Height))))
                        x = nx2;
                    continue;
                }
                float nx = Math.Max(0, Math.Min(2048 - v.Width, x + vx));
                if (!walls.Any(w => w.Intersects(new Rectangle((int)nx, (int)y, v.Width, v.Height))))
                    x = nx;
                if (air)
                {
                    vy += .8f;
                    y += vy;
                    if (y + v.Height >= floor) { y = floor - v.Height; air = false; vy = 0; }
                }
            }
            if (ducking)
                return new Rectangle((int)x - 15, (int)y + v.Height - 140, 120, 140);
            if (air)
                return new Rectangle((int)x, (int)y - 10, v.Width, v.Height - 18);
            return new Rectangle((int)x, (int)y, v.Width, v.Height);
        }

        /// <summary>
        /// Against the Antivirus: every few frames the player's next moves are tried against where
        /// each saw will be. He strikes the monitor the face is on (Shocking Statements, Discuss
        /// Differences while not tired, Cutting Corners) only when standing through the swing is
        /// safe, and casts Shocking Statements in a jump too when its arc stays clear; else he
        /// takes the move that keeps him clear longest, toward the face's monitor.
        /// </summary>
        void FightAntivirus(Enemy boss)
        {
            Skill shock = P.EquippedSkills[0], discuss = P.EquippedSkills[1], dash = P.EquippedSkills[2];
            const int H = 70;
            bool done = f.RunUntil(() =>
            {
                if (boss.Health <= 0 || P.playerState == Player.PlayerState.dead)
                    return true;
                if (P.playerState == Player.PlayerState.attacking || P.playerState == Player.PlayerState.attackJumping)
                    return false;
                List<SawProjectile> saws = Current.CurrentMap.Projectiles.OfType<SawProjectile>().Where(x => !x.dead).ToList();
                List<Rectangle> walls = Current.CurrentMap.Platforms.Skip(1).Select(p => p.Rec).ToList();
                List<Rectangle?>[] ahead = Enumerable.Range(0, H + 1).Select(t => saws.Select(x => SawAt(x, t)).ToList()).ToArray();
                Func<int, bool, bool, int, bool, int, int, int> clear = (move, duck, jump, n, sprint, floatAt, jumpAt) =>
                {
                    for (int t = 1; t <= H; t++)
                    {
                        Rectangle b = BodyAt(move, duck, jump, n, t, walls, sprint, floatAt, boss.VitalRec, jumpAt);
                        if (t >= P.InvincibleTime && ahead[t].Concat(ahead[t - 1]).Any(r => r.HasValue && r.Value.Intersects(b)))
                            return t;
                    }
                    return H + 1;
                };
                Rectangle mon = boss.VitalRec;
                bool faceRight = mon.Center.X < 700 ? false : mon.Center.X > 1300 ? true : mon.Center.X > P.VitalRec.Center.X;
                int goal = faceRight ? mon.Left - 90 - P.VitalRec.Width / 2 - 30 : mon.Right + 90 + P.VitalRec.Width / 2 + 30;
                int off = goal - P.VitalRec.Center.X;
                bool air = P.CurrentPlat == null;
                if (boss.CanBeHit && Math.Abs(off) < 60 && P.FacingRight == faceRight && (!air || shock.currentCooldown <= 0))
                {
                    int tired = (int)Start.Field(discuss, "tiredLevel");
                    Skill use = shock.currentCooldown <= 0 ? shock : tired < 10 ? discuss : dash.currentCooldown <= 0 ? dash : null;
                    if (use != null && clear(0, false, false, 0, false, use == dash ? 1 : 0, 0) > (air ? 40 : 32))
                    {
                        f.Press(1, use == shock ? Controls.firstSkill.key : use == discuss ? Controls.secondSkill.key : Controls.thirdSkill.key);
                        return false;
                    }
                }
                int best = -1, bestScore = int.MinValue;
                int[] lengths = { 2, 6, 14, 26, 40 };
                bool canDash = dash.currentCooldown <= 0;
                int rise = Current.CurrentMap.Platforms[0].Rec.Top - P.VitalRec.Bottom;
                var moves = new List<(int move, bool duck, bool jump, int n, bool sprint, int floatAt, int jumpAt)>();
                foreach (int n in lengths)
                    for (int m = -1; m <= 1; m++)
                    {
                        moves.Add((m, false, false, n, false, 0, 0));
                        if (P.CurrentPlat != null)
                        {
                            moves.Add((m, false, true, n, false, 0, 0));
                            if (m == 0) moves.Add((0, true, false, n, false, 0, 0));
                            else if (n >= 14) moves.Add((m, false, false, n, true, 0, 0));
                            if (canDash && n == 6 && m == 0) moves.Add((0, false, true, 1, false, 12, 0));
                            // Walking or waiting a while, then jumping: he takes the first steps and thinks again.
                            if (n < 40) moves.Add((m, false, true, n, false, 0, n + 3));
                            if (canDash && n == 2 && m == 0) moves.Add((0, false, false, 0, false, 1, 0));
                        }
                        else if (canDash && n == 2 && m == 0 && P.VelocityY < 0 && rise > 140)
                            moves.Add((m, false, false, 0, false, 1, 0));
                    }
                for (int i = 0; i < moves.Count; i++)
                {
                    var c = moves[i];
                    int until = clear(c.move, c.duck, c.jump, c.n, c.sprint, c.floatAt, c.jumpAt);
                    // A jump is his till he lands, a charge in the air till it ends and he lands.
                    int held = c.floatAt > 1 ? 60 : c.floatAt == 1 ? (P.CurrentPlat != null ? 28 : 48) : c.jump ? Math.Max(1, c.jumpAt) + 46 : c.n + 2;
                    int score = (until > held ? Math.Min(until, H) : until - H) * 1000;
                    int end = BodyAt(c.move, c.duck, c.jump, c.n, c.n, walls, c.sprint).Center.X;
                    score -= Math.Abs(goal - end) + (c.jump ? 50 : 0) + (c.duck ? 5 : 0) + c.n + (c.floatAt > 0 ? 300 : 0);
                    if (score > bestScore) { bestScore = score; best = i; }
                }
                var b0 = moves[best];
                var keys = new List<Keys>();
                if (b0.move != 0) keys.Add(b0.move > 0 ? Controls.right.key : Controls.left.key);
                if (b0.duck) keys.Add(Controls.duck.key);
                if (b0.jump && b0.jumpAt == 0) keys.Add(Controls.jump.key);
                if (b0.sprint) keys.Add(Controls.sprint.key);
                if (b0.floatAt == 1)
                    keys = new List<Keys> { Controls.thirdSkill.key };
                if (keys.Count == 0 && Math.Abs(off) < 60 && P.FacingRight != faceRight && P.CurrentPlat != null)
                    keys.Add(faceRight ? Controls.right.key : Controls.left.key);
                f.Press(keys.Count == 0 || b0.floatAt > 0 ? 1 : b0.n, keys.ToArray());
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
            BeginnersTraining c = StartChallenge<BeginnersTraining>("Weapons Master", ownSkills);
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
            BeginnersTraining c = StartChallenge<BeginnersTraining>("Weapons Master");
            int textbooks = P.Textbooks;
            float money = P.Money;
            ClearFirstRound(c, "Weapons Master");
            Assert.Equal(textbooks + 1, P.Textbooks);
            Assert.Equal(money + (c.rewardOne.GetType().Name == "Money" ? 15 : 0), P.Money);
        }

        /// <summary>
        /// The Keeper's first introduction, skipped with Back, leaves nobody talking, so The Evil
        /// Druid's first round cleared by fighting ends with the Keeper's closing lines, the
        /// roulette and its reward.
        /// </summary>
        [Fact]
        public void TheEvilDruidsFirstRoundAfterTheSkippedIntroPaysOutInTheGymLobby()
        {
            // At the challenge's recommended level, 5.
            TheEvilDruid c = StartChallenge<TheEvilDruid>("Keeper of the Quests", level: 5);
            ClearFirstRound(c, "Keeper of the Quests");
            Assert.Contains(c.rewardOne, c.possibleRewards);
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

        /// <summary>
        /// The Antivirus Ultimate's reconstruction, finished with the fifteen Microchips the save
        /// holds as enemy drops, takes them with the Super Fluid Conductor.
        /// </summary>
        [Fact]
        public void TheAntivirusReconstructionTakesItsMicrochips()
        {
            LoadSave("SouthHallChapterFour.xml");
            GoThrough(SouthHall.toDDRoom, "Dwarves & Druids Club");
            GoThrough(DwarvesAndDruidsRoom.toBetaBoss, "Realm of the Beta Boss");
            NPC sorceress = NPCs["Skill Sorceress"];
            Assert.Equal(15, P.EnemyDrops["Microchip"]);

            TalkTo(sorceress);
            f.Frames(2);
            TalkTo(sorceress);
            Assert.True(Game.betaBossManager.betaBossBooleans["AntivirusUnlocked"]);
            Assert.False(P.EnemyDrops.ContainsKey("Microchip"));
            Assert.False(P.StoryItems.ContainsKey("Super Fluid Conductor"));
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
        [Fact]
        public void TheBetaBossBeatenByKeysGivesTheKeyThatOpensARewardLock()
        {
            // Seeded before a reset of its own too, so the maps it builds roll the same whatever ran before.
            Game1.randomNumberGen = new Random(5);
            f.ToMainMenu();
            Enemy boss = ReconstructAndEnterTheAntivirusFight();
            // And again at the fight's start: the bot wins the saws of these two seeds (reset seeds 1 to 4 lost).
            Game1.randomNumberGen = new Random(2);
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
