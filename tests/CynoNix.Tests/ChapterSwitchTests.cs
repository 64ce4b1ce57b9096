using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class ChapterSwitchTests : IDisposable
    {
        readonly GameFixture f;

        public ChapterSwitchTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Game1 Game { get { return f.Game; } }
        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player Player { get { return f.Game.Player; } }

        /// <summary>
        /// New game with the opening skipped, then the chapter made current on the map in use, as
        /// the switch scenes do.
        /// </summary>
        void NewGameIn(Chapter chapter, Game1.ChapterState chapterState)
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            chapter.CurrentMap = Current.CurrentMap;
            Game.chapterState = chapterState;
            Game.CurrentChapter = chapter;
        }

        byte[] keptSlot;
        bool slotTaken;

        /// <summary>
        /// A save such as a player holds at this point of the story, loaded by keys from the main
        /// menu's Load Game: the game's own save of a new game levelled up to the given level, with the
        /// chapter written in. The first slot's file is kept and put back.
        /// </summary>
        void PlayFromSave(Game1.ChapterState chapterState, int level)
        {
            SaveFile slot = Game.SaveLoadManager.saveFiles[0];
            keptSlot = GameFixture.SlotFile(slot);
            slotTaken = true;
            using (IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                f.Press(Keys.Enter);
                f.Frames(2);
                f.Press(70, Keys.Back);
                Player.LevelUpToLevel(level);
                Game.SaveLoadManager.selectedSaveFile = slot;
                Game.SaveLoadManager.Save();
                XDocument save;
                using (Stream stream = store.OpenFile(slot.fileName, FileMode.Open, FileAccess.Read))
                    save = XDocument.Load(stream);
                XElement data = save.Root;
                data.Element("chapterState").Value = ((int)chapterState).ToString();
                using (Stream stream = store.OpenFile(slot.fileName, FileMode.Create, FileAccess.Write))
                    save.Save(stream);
            }
            f.ToMainMenu();
            f.Press(Keys.Down);
            f.Press(Keys.Enter);
            f.Press(Keys.Enter);
            f.Frames(2);
            Assert.Equal(chapterState, Game.chapterState);
            Assert.Equal(level, Player.Level);
        }

        public void Dispose()
        {
            if (!slotTaken)
                return;
            GameFixture.PutSlotFileBack(Game.SaveLoadManager.saveFiles[0], keptSlot);
            Game.SaveLoadManager = new SaveLoadManager(Game);
            f.ToMainMenu();
        }

        /// <summary>
        /// Places the player at the given door of its map.
        /// </summary>
        void GoTo(Portal door)
        {
            Current.CurrentMap.ForceToNewMap(door, door);
            Assert.True(f.PlayUntil(() => Current.CurrentMap.MapName == door.MapName && Current.state != Chapter.GameState.ChangingMaps, 300, false));
        }

        /// <summary>
        /// The door of the map that leads to the other map.
        /// </summary>
        static Portal Door(string map, string to)
        {
            MapClass m = Game1.mapManager.maps[map];
            return m.Portals.Keys.First(k => m.Portals[k].MapName == to);
        }

        void StandBy(int x)
        {
            Player.PositionX += x - Player.VitalRec.Center.X;
            Player.UpdatePosition();
            f.Frames(40);
        }

        /// <summary>
        /// Walks to the door, presses F and waits for the next map.
        /// </summary>
        void WalkThrough(Portal door, string nextMap)
        {
            StandBy(door.PortalRec.Center.X);
            f.Press(Keys.F);
            Assert.True(f.PlayUntil(() => Current.CurrentMap.MapName == nextMap && Current.state != Chapter.GameState.ChangingMaps, 300, false));
        }

        /// <summary>
        /// Walks up to the NPC, presses F and reads the conversation through with Enter.
        /// </summary>
        void TalkTo(NPC npc, int offset)
        {
            StandBy(npc.Rec.Center.X + offset);
            f.Press(Keys.F);
            Assert.True(npc.Talking);
            Assert.True(f.PlayUntil(() => !npc.Talking, 3000));
        }

        /// <summary>
        /// Boxes the Janitor by keys: he blocks every blow until his own glove, struck back on its
        /// way out, knocks him down. Out of reach while he winds up a punch, close in and punching
        /// otherwise (a block slides him back to his corner, where he throws the glove); in front of
        /// the glove's reach, punching, while he swings it; and punching while he is down.
        /// </summary>
        bool BoxTheJanitor(Boss janitor, int maxSteps)
        {
            for (int step = 0; step < maxSteps; step++)
            {
                if (Current.state == Chapter.GameState.Cutscene && Current.currentScene?.GetType().Name == "JanitorCutscene")
                    return true;
                if (Player.playerState == Player.PlayerState.dead)
                    return false;
                if (Current.state != Chapter.GameState.Game)
                {
                    f.Frames(1);
                    continue;
                }
                string attack = janitor.GetType().GetField("attackState").GetValue(janitor).ToString();
                int dx = janitor.VitalRec.Center.X - Player.VitalRec.Center.X;
                int goal;
                if (attack == "cleaner")
                    goal = janitor.Rec.X - 560 - Player.VitalRec.Width / 2;
                else if (janitor.bossState == Boss.BossState.attacking && !janitor.isStunned)
                    goal = janitor.VitalRec.Center.X - 450;
                else
                    goal = janitor.VitalRec.Center.X - 180;
                int move = goal - Player.VitalRec.Center.X;
                InteractiveObject glove = Current.CurrentMap.InteractiveObjects["cleanerGlove"];
                bool punch = attack == "cleaner" ? glove.Rec.Width > 0 && glove.Rec.X < Player.VitalRec.Right + 150
                    : Math.Abs(dx) < 260 && (janitor.isStunned || janitor.bossState != Boss.BossState.attacking && !(bool)Start.Field(janitor, "blocking"));
                if (Math.Abs(move) > 15 && !(punch && attack == "cleaner"))
                    f.Press(2, move > 0 ? Controls.right.key : Controls.left.key);
                else if (!Player.FacingRight)
                    f.Press(1, Controls.right.key);
                else if (!punch)
                    f.Frames(2);
                if (punch)
                    f.Press(2, Strike().key);
                else if (janitor.isStunned && Math.Abs(dx) > 400 && Player.EquippedSkills[2].currentCooldown <= 0)
                    f.Press(2, Controls.thirdSkill.key, Controls.right.key);
            }
            return false;
        }

        /// <summary>
        /// The combo key while the player is fresh, else a ready bird row or bolt, else the combo.
        /// </summary>
        Controls.KeyBinding Strike()
        {
            if ((int)Start.Field(Player.EquippedSkills[1], "tiredLevel") < 10)
                return Controls.secondSkill;
            if (Player.EquippedSkills[3].currentCooldown <= 0)
                return Controls.fourthSkill;
            if (Player.EquippedSkills[0].currentCooldown <= 0)
                return Controls.firstSkill;
            return Controls.secondSkill;
        }

        /// <summary>
        /// Fights Mr. Robatto by keys, reading his state each frame. His punch is his one quick
        /// blow: strike (dash, bolts, the combo) only while it cannot land before the swing ends,
        /// and step or jump out of it when it starts. Walk away from the kick's hop and duck the
        /// kick; jump the grab as it closes; dash into a dive's wind-up when the hit will make
        /// him fall; keep out of the hall passes' way and off him as he gets up. Beside him in the
        /// Axis of Literature, the Literature Guardian's slash is jumped and its smash run from;
        /// it falls to the blows meant for him, and the fight is won once both are down.
        /// </summary>
        bool FightRobatto(RobattoBoss robatto, int maxFrames)
        {
            Keys left = Controls.left.key, right = Controls.right.key;
            int frames = 0;
            void Act(int n, params Keys[] k) { f.Press(n, k); frames += n + 1; }
            int F(string name) => (int)Start.Field(robatto, name);
            while (frames < maxFrames)
            {
                Boss guardian = Current.SecondBoss;
                bool guardianUp = guardian != null && !guardian.IsDead();
                if (robatto.movementState == RobattoBoss.Movestate.dying && !guardianUp)
                    return true;
                if (Player.playerState == Player.PlayerState.dead)
                    return false;
                int bx = robatto.Rec.X + 310, px = Player.VitalRec.Center.X, dx = bx - px, d = Math.Abs(dx);
                RobattoBoss.Movestate ms = robatto.movementState;
                RobattoBoss.AttackState at = robatto.attackState;
                int af = robatto.attackFrame, vuln = F("vulnerableTime"), flinchCd = F("flinchCooldown"), idle = F("idleTime"), down = F("knockedDownTimer"), hold = F("holdFlinchTimer");
                if (Current.state != Chapter.GameState.Game || Player.heldByEnemy || Player.IsStunned || Player.KnockedBack
                    || Player.playerState == Player.PlayerState.attacking || Player.playerState == Player.PlayerState.attackJumping || Player.playerState == Player.PlayerState.jumping)
                {
                    f.Frames(1);
                    frames++;
                    continue;
                }
                Keys toward = dx > 0 ? right : left, away = dx > 0 ? left : right;
                bool front = robatto.facingRight == dx < 0, attacking = ms == RobattoBoss.Movestate.attacking;
                int room = dx > 0 ? px - 80 : Current.CurrentMap.MapWidth - 80 - px;
                Skill bolts = Player.EquippedSkills[0], dash = Player.EquippedSkills[2];
                int dodge = HallPassDodge();
                // The Literature Guardian beside him: its slash is jumped, as its wait runs out within
                // reach or between its two swings, no combo is begun while it is due, and its smash
                // is run from.
                bool jumpSlash = false, slashDue = false;
                int smashRun = 0;
                if (guardianUp)
                {
                    int gdx = guardian.VitalRec.Center.X - px, gd = Math.Abs(gdx), gFrame = guardian.moveFrame, wait = (int)Start.Field(guardian, "stateTimer");
                    string gs = Start.Field(guardian, "guardianState").ToString();
                    bool gFront = guardian.facingRight == gdx < 0, waiting = gs == "idle" || gs == "walking";
                    jumpSlash = gFront && (waiting && gd < 300 && wait <= 3 || gs == "slash" && gd < 390 && (gFrame < 1 || gFrame >= 5 && gFrame < 7));
                    slashDue = gFront && waiting && gd < 300 && wait <= 30;
                    if ((gs == "smashTeleport" && gFrame >= 8 || gs == "smash") && gd < 200)
                        smashRun = gdx > 0 ? -1 : 1;
                    if (smashRun < 0 ? px < 150 : px > Current.CurrentMap.MapWidth - 150)
                        smashRun = -smashRun;
                }

                // Frames before his punch, his one quick blow, can land; his other moves wind up slowly.
                int pick = 0;
                if (robatto.isStunned)
                    pick = robatto.stunTime;
                else if (ms == RobattoBoss.Movestate.retreating || ms == RobattoBoss.Movestate.flinchFalling)
                    pick = 40;
                else if (ms == RobattoBoss.Movestate.flinching)
                    pick = vuln > 0 && robatto.currentFlinchHits < 4 ? 40 : hold;
                else if (ms == RobattoBoss.Movestate.idle && robatto.intentions == RobattoBoss.Intentions.none)
                    pick = idle / 2;
                int quiet = Math.Max(pick, robatto.attackCooldown) + 10;
                if (ms == RobattoBoss.Movestate.knockedDown)
                    quiet = 95 - down;
                else if (attacking && at == RobattoBoss.AttackState.grab && robatto.grabState == RobattoBoss.GrabState.windup)
                    quiet = front ? (2 - af) * 20 + robatto.frameDelay : 40;
                else if (attacking && !front && at == RobattoBoss.AttackState.basic)
                    quiet = 30;
                else if (ms == RobattoBoss.Movestate.moving && robatto.intentions == RobattoBoss.Intentions.grab && d < 500)
                    quiet = 45;
                else if (attacking || ms == RobattoBoss.Movestate.jumping || ms == RobattoBoss.Movestate.moving && robatto.intentions != RobattoBoss.Intentions.basic)
                    quiet = 0;

                bool chase = ms == RobattoBoss.Movestate.jumping, basic = robatto.intentions == RobattoBoss.Intentions.basic;
                int land = Math.Max(100, Math.Min(Current.CurrentMap.MapWidth - 100, bx + (robatto.facingRight ? 1 : -1) * (int)(10 * (24 - robatto.VelocityY) / .8f)));
                int fromLand = px - land, roomOut = fromLand > 0 ? Current.CurrentMap.MapWidth - 80 - px : px - 80;
                bool Flinchable(int delay) => vuln > delay || vuln == 0 && flinchCd <= 0;
                Keys[] jumpOver = { Controls.jump.key, d <= 210 || room < 300 ? toward : away };
                if (dodge != 0)
                    Act(3, dodge > 0 ? right : left, Controls.sprint.key);
                else if (smashRun != 0)
                    Act(2, smashRun > 0 ? right : left, Controls.sprint.key);
                else if (jumpSlash)
                    Act(1, Controls.jump.key);
                else if (attacking && at == RobattoBoss.AttackState.flyingKickHop)
                    Act(d < 440 && room > 40 ? 2 : 0, away);
                else if (attacking && at == RobattoBoss.AttackState.flyingKick && (front || d < 200))
                    Act(Math.Min(60, (d + 45) / 20 + 6), Controls.duck.key);
                else if (attacking && at == RobattoBoss.AttackState.flyingKick && Flinchable(20) && dash.currentCooldown <= 0 && d < 600)
                    Act(1, toward, Controls.thirdSkill.key);
                else if (attacking && at == RobattoBoss.AttackState.grabDive && robatto.grabState == RobattoBoss.GrabState.windup && front && Flinchable(25) && dash.currentCooldown <= 0 && d < 750)
                    Act(1, toward, Controls.thirdSkill.key);
                else if (attacking && at == RobattoBoss.AttackState.grabDive && robatto.grabState != RobattoBoss.GrabState.roll && front && room > 150)
                    Act(12, away, Controls.sprint.key);
                else if (attacking && at == RobattoBoss.AttackState.jumpThrow)
                {
                    int behind = bx + (robatto.facingRight ? -90 : 90) - px;
                    bool passesOut = Current.CurrentMap.Projectiles.Any(x => x is HallPass && !x.dead);
                    if (Flinchable(20) && d < 250 && robatto.VitalRec.Bottom > Player.VitalRec.Top + 60 && Player.FacingRight == dx > 0)
                        Act(1, Controls.secondSkill.key);
                    else if (passesOut)
                        Act(0);
                    else if (front && af == 0 && d + 250 < (robatto.facingRight ? 640 : 780) && room > 60)
                        Act(3, away, Controls.sprint.key);
                    else if (!front && Math.Abs(behind) > 20)
                        Act(3, behind > 0 ? right : left, Controls.sprint.key);
                    else
                        Act(0);
                }
                else if ((attacking && at == RobattoBoss.AttackState.gettingUp || ms == RobattoBoss.Movestate.knockedDown && quiet < 0) && d < 320)
                    Act(2, away);
                else if (attacking && at == RobattoBoss.AttackState.basic && front && d < 360 && d >= 290 && room > 50)
                    Act(8, away);
                else if (attacking && at == RobattoBoss.AttackState.basic && front && d < 360)
                    Act(44, jumpOver);
                else if (attacking && at == RobattoBoss.AttackState.grab && robatto.grabState == RobattoBoss.GrabState.windup && front && quiet <= 12 && d < 330)
                    Act(44, Controls.jump.key, d < 230 || room < 200 ? toward : away);
                else if (chase && Math.Abs(fromLand) < 420)
                    Act(12, (fromLand > 0) == (roomOut > 420 - Math.Abs(fromLand)) ? right : left, Controls.sprint.key);
                else if (quiet >= (attacking && at == RobattoBoss.AttackState.grab ? 36 : 30))
                {
                    if (Player.FacingRight != dx > 0)
                        Act(1, toward);
                    else if (dash.currentCooldown <= 0 && d < 650)
                        Act(1, Controls.thirdSkill.key);
                    else if (bolts.currentCooldown <= 0 && d >= 250 && d <= 330)
                        Act(1, Controls.firstSkill.key);
                    else if (d > 320)
                        Act(2, toward);
                    else if (slashDue)
                        Act(0);
                    else
                        Act(1, Strike().key);
                }
                else if (quiet < 30 && front && d < 300 && room > 40 && ms != RobattoBoss.Movestate.knockedDown)
                    Act(2, away);
                else if (basic && front && d > 250)
                    Act(0);
                else if (d > 320 && !chase)
                    Act(2, toward);
                else if (Player.FacingRight != dx > 0)
                    Act(1, toward);
                else
                    Act(0);
            }
            return false;
        }

        /// <summary>
        /// Where to walk (0 stay, +1 right, -1 left) so that no hall pass in the air meets the
        /// player on its way down; 0 too when none flies.
        /// </summary>
        int HallPassDodge()
        {
            Projectile[] passes = Current.CurrentMap.Projectiles.Where(x => x is HallPass && !x.dead).ToArray();
            bool Clear(int move)
            {
                for (int t = 1; t < 45; t++)
                {
                    Rectangle body = Player.VitalRec;
                    body.X = Math.Max(0, Math.Min(Current.CurrentMap.MapWidth - body.Width, body.X + move * t * 15 / 2));
                    body.Inflate(6, 0);
                    foreach (Projectile pass in passes)
                    {
                        Rectangle at = pass.Rec;
                        at.Offset((int)(pass.velocity.X * 23 * t), (int)(pass.velocity.Y * 23 * t));
                        if (at.Y <= 710 && at.Intersects(body))
                            return false;
                    }
                }
                return true;
            }
            if (passes.Length == 0 || Clear(0))
                return 0;
            return Clear(1) ? 1 : Clear(-1) ? -1 : 0;
        }

        [Fact]
        public void AlanGivesHisBookSprayQuestFromEitherSideAndTakesTheCanFromTheJanitorsCloset()
        {
            NewGameIn(Game.ChapterOne, Game1.ChapterState.chapterOne);
            GoTo(NorthHall.toScienceIntroRoom);
            NPC alan = Current.NPCs["Alan"], paul = Current.NPCs["Paul"];

            TalkTo(alan, -60);
            Assert.False(paul.Talking);
            Assert.Contains(Game.ChapterOne.bookSprayQuest, Game.CurrentQuests);
            Assert.True(alan.AcceptedQuest);

            StandBy(alan.Rec.Center.X + 60);
            f.Press(Keys.F);
            Assert.True(alan.Talking);
            Assert.False(paul.Talking);
            Assert.True(f.PlayUntil(() => !alan.Talking, 3000));

            // A can lies in the Janitor's Closet; Alan takes it.
            GoTo(JanitorCloset.ToArtHall);
            StoryItem spray = Current.CurrentMap.StoryItems.Values.Single();
            StandBy((int)spray.position.X + 35);
            f.Press(Keys.F);
            Assert.Equal(1, Player.StoryItems["Book Spray"]);
            GoTo(NorthHall.toScienceIntroRoom);
            TalkTo(alan, -60);
            Assert.DoesNotContain(Game.ChapterOne.bookSprayQuest, Game.CurrentQuests);
            Assert.True(Game.ChapterOne.bookSprayQuest.GivenRewards);
            Assert.False(Player.StoryItems.ContainsKey("Book Spray"));
        }

        [Fact]
        public void TheHairOfGoldIsTakenFromThePrincessRoomAndHandedToPaul()
        {
            NewGameIn(Game.ChapterOne, Game1.ChapterState.chapterOne);
            GoTo(NorthHall.toScienceIntroRoom);
            NPC paul = Current.NPCs["Paul"];
            Quest hairOfGold = paul.Quest;
            TalkTo(paul, 60);
            Assert.Contains(hairOfGold, Game.CurrentQuests);

            // Her hairbrush lies on the floor of her room.
            GoTo(JanitorCloset.ToPrincess);
            WalkThrough(JanitorCloset.ToPrincess, "Princess' Room");
            StoryItem brush = Current.CurrentMap.StoryItems.Values.Single();
            StandBy((int)brush.position.X + 35);
            f.Press(Keys.F);
            Assert.Equal(1, Player.StoryItems["Hair of Gold"]);
            f.Frames(2);
            Assert.True(hairOfGold.CompletedQuest);

            // Paul takes it, which plays his scene.
            GoTo(NorthHall.toScienceIntroRoom);
            StandBy(paul.Rec.Center.X + 60);
            f.Press(Keys.F);
            Assert.Equal("FinishingHairOfGold", Current.currentScene.GetType().Name);
            Assert.True(f.PlayUntil(() => Current.state == Chapter.GameState.Game, 3000));
            Assert.True(Current.ChapterBooleans["finishedHairOfGoldQuest"]);
            Assert.False(Player.StoryItems.ContainsKey("Hair of Gold"));
            Assert.Same(SkillManager.AllSkills["Quick Retort"], Player.utilitySkill);
            Assert.Same(Game.ChapterOne.DaddysLittlePrincess, Current.NPCs["The Princess"].Quest);

            // Back in her room, the way up now leads into the boxing ring, where the Janitor waits.
            GoTo(PrincessLockerRoom.ToJanitor);
            WalkThrough(PrincessLockerRoom.ToJanitor, "Boxing Ring");
            Assert.True(f.PlayUntil(() => Current.BossFight, 300, false));
            Assert.Equal("JanitorBoss", Current.CurrentBoss.GetType().Name);
        }

        [Fact]
        public void TheJanitorsDefeatEndsChapterOneAndChapterTwoStartsInHisCloset()
        {
            // At his own level, 10.
            PlayFromSave(Game1.ChapterState.chapterOne, 10);
            GoTo(BoxingRing.toPrincess);
            Assert.True(f.PlayUntil(() => Current.BossFight && Current.state == Chapter.GameState.Game, 600, false));

            // He is beaten by keys; his own death starts his defeat scene.
            Assert.True(BoxTheJanitor(Current.CurrentBoss, 20000));
            Assert.Equal("JanitorCutscene", Current.currentScene.GetType().Name);
            Assert.True(f.PlayUntil(() => Current == Game.ChapterTwo && Current.state == Chapter.GameState.Game, 3000));
            Assert.Equal(Game1.ChapterState.chapterTwo, Game.chapterState);
            Assert.Equal("Janitor's Closet", Current.CurrentMap.MapName);
            Assert.True(Player.VitalRec.Intersects(JanitorCloset.ToArtHall.PortalRec));
            Assert.False(Game.ChapterOne.BossFight);
            Assert.True(Player.StoryItems.ContainsKey("Book Spray"));
        }

        [Fact]
        public void RobattosFallInTheHistoryAxisEndsChapterTwoAndChapterThreeOpens()
        {
            // At his own level, 22.
            PlayFromSave(Game1.ChapterState.chapterTwo, 22);
            GoTo(StoneFortWasteland.toAxis);
            WalkThrough(StoneFortWasteland.toAxis, "Axis of Historical Reality");
            Assert.True(Current.BossFight);
            RobattoBoss robatto = Assert.IsType<RobattoBoss>(Current.CurrentBoss);

            // He is beaten by keys; his own death hands over to the chapter's end.
            Assert.True(FightRobatto(robatto, 24000));
            Assert.True(f.PlayUntil(() => Current == Game.ChapterThree, 6000));
            Assert.True(Game.ChapterTwo.ChapterBooleans["defeatedRobatto"]);
            Assert.Equal(Game1.ChapterState.chapterThree, Game.chapterState);
            Assert.Equal("ChapterThreeOpening", Current.currentScene.GetType().Name);
        }
        [Fact]
        public void BothBossesDownInTheLiteratureAxisEndChapterThreeAndChapterFourOpens()
        {
            // Seeded before a reset of its own, so the maps it builds, the load and the wait for the
            // Guardian roll the same whatever tests ran before.
            Game1.randomNumberGen = new Random(4);
            f.ToMainMenu();
            PlayFromSave(Game1.ChapterState.chapterThree, 29);
            GoTo(Door("Axis of Literature", "Frankenstein's Lab"));
            Assert.True(f.PlayUntil(() => Current.BossFight && Current.state == Chapter.GameState.Game, 3000));
            RobattoBoss robatto = Assert.IsType<RobattoBoss>(Current.CurrentBoss);

            // Dr. Frankenstein comes in and turns into the Literature Guardian.
            Assert.True(f.PlayUntil(() => Current.SecondBoss != null, 3000, false));

            // Both fall by keys, seeded again as the fight starts (the bot wins with this pair of seeds;
            // reset seeds 1 to 3 lost); their own deaths end the chapter.
            Game1.randomNumberGen = new Random(2);
            Assert.True(FightRobatto(robatto, 20000));
            // The machine's disappearance in the chapter's end plays past its frame 11.
            int machineFrame = -1;
            Assert.True(f.PlayUntil(() =>
            {
                MapClass axis = Current.CurrentMap;
                if (axis.GetType().Name == "AxisOfLiterature")
                    machineFrame = Math.Max(machineFrame, (int)axis.GetType().GetField("disappearFrame").GetValue(axis));
                return Current == Game.ChapterFour;
            }, 6000));
            Assert.InRange(machineFrame, 12, 19);
            Assert.True(Game.ChapterThree.ChapterBooleans["monicaDown"]);
            Assert.Equal(Game1.ChapterState.chapterFour, Game.chapterState);
            Assert.Equal("ChapterFourOpening", Current.currentScene.GetType().Name);
        }

        /// <summary>
        /// In chapter four Karin throws her bombs from the fight's start in the Axis of Science; the
        /// player stands, and each bomb that has charged and exploded to its end is gone from the map.
        /// </summary>
        [Fact]
        public void KarinsBombsLeaveTheAxisOfScienceOnceExploded()
        {
            PlayFromSave(Game1.ChapterState.chapterFour, 30);
            Portal toAxis = Door("The Break Room", "Axis of Science");
            GoTo(toAxis);
            WalkThrough(toAxis, "Axis of Science");
            // Her entrance scene, skipped, starts the fight, seeded from there.
            Assert.Equal("CH4ScienceAxisScene", Current.currentScene.GetType().Name);
            Game1.randomNumberGen = new Random(1);
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            Assert.Equal("ScienceGuardian", Current.CurrentBoss.GetType().Name);

            // Two bombs that went dead at their last explosion frame (one that hits the player goes then).
            List<ScienceGuardBomb> bombs = new List<ScienceGuardBomb>();
            Func<ScienceGuardBomb[]> spent = () => bombs.Where(b => b.state == ScienceGuardBomb.State.dead).ToArray();
            Assert.True(f.RunUntil(() =>
            {
                bombs.AddRange(Current.CurrentMap.Projectiles.OfType<ScienceGuardBomb>().Except(bombs));
                return spent().Length >= 2;
            }, 600));
            Assert.Empty(Current.CurrentMap.Projectiles.Intersect(spent()));
        }

        [Fact]
        public void TheWayDownOutsideTheInfernoAxisEndsChapterFourAndChapterFiveOpens()
        {
            NewGameIn(Game.ChapterFour, Game1.ChapterState.chapterFour);
            GoTo(Door("Treachery", "Greed"));
            // Tim's gift in his locker, his friends' next talk brings him, and the ground breaks.
            Current.ChapterBooleans["metDemonFriends"] = true;
            Current.ChapterBooleans["putFlowersInTimsLocker"] = true;
            TalkTo(Current.NPCs["Demon Alan"], 0);
            Assert.Equal("DemonTimScene", Current.currentScene.GetType().Name);
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);

            // Down the hole after him, and the fall outside the Inferno Axis ends the chapter.
            for (int i = 0; i < 60 && Current.CurrentMap.MapName == "Treachery"; i++)
                f.Press(5, Keys.Left);
            Assert.True(f.PlayUntil(() => Current.state == Chapter.GameState.Cutscene, 3000, false));
            f.Frames(1);
            Assert.Equal("CH4EndPart1", Current.currentScene.GetType().Name);
            f.Press(70, Keys.Back);
            Assert.Equal(Chapter.GameState.Game, Current.state);
            for (int i = 0; i < 100 && Current.state == Chapter.GameState.Game; i++)
                f.Press(5, Keys.Right);
            f.Frames(1);
            Assert.Equal("CH4EndPart2", Current.currentScene.GetType().Name);
            f.Press(70, Keys.Back);
            f.Frames(1);
            Assert.Equal("CH4EndPart3", Current.currentScene.GetType().Name);
            f.Press(70, Keys.Back);
            Assert.Same(Game.ChapterFive, Current);
            Assert.Equal(Game1.ChapterState.chapterFive, Game.chapterState);
            f.Frames(1);
            Assert.Equal("ChapterFiveOpening2", Current.currentScene.GetType().Name);
        }

        /// <summary>
        /// Reads Princess' death and Eli's offer through with Enter, and answers his question No.
        /// </summary>
        bool RefuseEli(int maxFrames)
        {
            for (int i = 0; i < maxFrames; i += 10)
            {
                if (Current.state == Chapter.GameState.Game)
                    return true;
                bool asked = Current.currentScene?.GetType().Name == "PrincessDies" && (int)Start.Field(Current.currentScene, "state") == 11;
                f.Press(asked ? Keys.Back : Keys.Enter);
                f.Frames(8);
            }
            return false;
        }

        /// <summary>
        /// Fights Super Eli by keys, a frame at a time, until the game marks him defeated. A hit
        /// makes him flinch (and slide off to the wall) while fewer than three to six hits stand
        /// in a row, so he is struck, Super Smash first, as he walks in only while at most three
        /// do; otherwise he is kept at a distance until the count runs out. His blows are
        /// stepped away from, his slow grab is cut short by a punch, Daryl's own grab or a walk
        /// under it, and Daryl's grab (three slams, then the throw) is used whenever it is ready.
        /// </summary>
        bool BeatEli(SuperEliDeluxe eli, int maxFrames)
        {
            Keys[] taps = { Controls.firstSkill.key, Controls.thirdSkill.key, Controls.fourthSkill.key, Controls.interact.key };
            for (int frame = 0; frame < maxFrames; frame++)
            {
                if (Game.ChapterFive.ChapterBooleans["eliDefeated"] || Player.playerState == Player.PlayerState.dead)
                    break;
                Keys[] want = Current.state == Chapter.GameState.Game ? EliMove(eli) : new Keys[0];
                // A skill key counts when it goes down, so one held the frame before is let up first.
                Keys[] last = GameFixture.keys.ToArray();
                GameFixture.keys.Clear();
                GameFixture.keys.AddRange(want.Where(k => !(taps.Contains(k) && last.Contains(k))));
                f.Frames(1);
            }
            GameFixture.keys.Clear();
            return Game.ChapterFive.ChapterBooleans["eliDefeated"];
        }

        /// <summary>
        /// The keys for this frame of Eli's fight.
        /// </summary>
        Keys[] EliMove(SuperEliDeluxe eli)
        {
            int dx = eli.VitalRec.Center.X - Player.VitalRec.Center.X, adx = Math.Abs(dx);
            Keys toward = dx > 0 ? Controls.right.key : Controls.left.key, away = dx > 0 ? Controls.left.key : Controls.right.key;
            Keys Q = Controls.firstSkill.key, E = Controls.thirdSkill.key, R = Controls.fourthSkill.key;
            if (eli.movementState == SuperEliDeluxe.Movestate.grabbed)
                return new[] { R };
            if (eli.movementState == SuperEliDeluxe.Movestate.offMap)
            {
                // Through the broken wall or floor after him.
                Portal door = new[] { ElisOffice.toLeft, ElisOffice.toRight, ElisOffice.toFloor }.First(d => d.IsUseable);
                int gap = door.PortalRec.Center.X - Player.VitalRec.Center.X;
                return new[] { Player.VitalRec.Intersects(door.PortalRec) && Math.Abs(gap) < 40 ? Controls.interact.key : gap > 0 ? Controls.right.key : Controls.left.key };
            }
            if (Player.playerState == Player.PlayerState.attacking || Player.playerState == Player.PlayerState.attackJumping || Player.KnockedBack || Player.isStunned || Player.heldByEnemy)
                return new Keys[0];
            SuperEliDeluxe.AttackState at = eli.attackState;
            bool swinging = eli.movementState == SuperEliDeluxe.Movestate.attacking || eli.movementState == SuperEliDeluxe.Movestate.attackJumping;
            bool grabbing = swinging && at == SuperEliDeluxe.AttackState.grab && eli.attackFrame == 0;
            // How far each of his attacks reaches while it can still hit.
            int reach = !swinging ? 0 : at == SuperEliDeluxe.AttackState.basic ? 460 : at == SuperEliDeluxe.AttackState.sideSmash ? (eli.attackFrame < 3 ? 520 : 0)
                : at == SuperEliDeluxe.AttackState.grab ? 540 : at == SuperEliDeluxe.AttackState.knockup ? (eli.attackFrame < 4 ? 340 : 0) : at == SuperEliDeluxe.AttackState.dash ? 3000 : 360;
            bool threat = swinging && eli.facingRight == (dx < 0) && adx < reach;
            bool open = eli.CanBeHurt && eli.movementState != SuperEliDeluxe.Movestate.superHeal;
            bool flinches = (int)Start.Field(eli, "consecutiveHits") <= 3;
            bool room = dx > 0 ? Player.VitalRec.Center.X > 250 : Player.VitalRec.Center.X < 1750;
            bool grabReady = Player.EquippedSkills[3].currentCooldown <= 0;
            bool helpless = open && !swinging;
            if (threat)
            {
                // A punch in his first frame makes him flinch; his grab winds up long enough for
                // Daryl's own, or to walk under it when there is no room to back off.
                if (eli.attackFrame == 0 && flinches && adx < 440 && (grabbing || eli.frameDelay > 4))
                    return new[] { toward, Q };
                if (grabbing && eli.frameDelay > 18 && grabReady && adx < 520)
                    return new[] { R };
                if (room)
                    return new[] { away };
                return grabbing && eli.frameDelay + 10 > (adx + 20) / 7 ? new[] { toward } : new[] { toward, Q };
            }
            if ((dx > 0) != Player.FacingRight && adx > 10 && open && adx < 440)
                return new[] { toward };
            if (open && grabReady && adx < 440 && adx > 60 && eli.VitalRec.Center.Y > 420 && (helpless || at == SuperEliDeluxe.AttackState.grab))
                return new[] { R };
            if (helpless && flinches && Player.EquippedSkills[2].currentCooldown <= 0 && adx < 460)
                return new[] { E };
            if (helpless && (flinches || eli.knockedBack) && adx < 440)
                return new[] { Q };
            if (!flinches && !eli.knockedBack && adx < 520)
                return new[] { room ? away : toward };
            return adx > 410 ? new[] { toward } : new Keys[0];
        }

        [Fact]
        public void EliDefeatedPlaysTheEndingAndItsCreditsReturnToTheMainMenu()
        {
            // At his own level, 40.
            PlayFromSave(Game1.ChapterState.chapterFive, 40);
            GoTo(ElisOffice.toLibraryFour);
            // The Princess dies and Daryl turns Super Deluxe; he turns Eli down, and Eli turns too.
            Assert.True(RefuseEli(20000));
            Assert.True(Current.BossFight);

            // Eli is beaten by keys; thrown back in after his third heal, he is down.
            Assert.True(BeatEli(Assert.IsType<SuperEliDeluxe>(Current.CurrentBoss), 60000));
            f.Frames(2);
            Assert.Equal("GameEnd", Current.currentScene.GetType().Name);
            // Daryl winds up the Cleaner by mashing his first skill key.
            // Each key only while the ending runs, and none through the credits (state 15), which
            // end by the clock: an Enter at the main menu would start a new game.
            for (int i = 0; i < 9000 && Current != null; i++)
            {
                if (Current.currentScene?.GetType().Name == "GameEnd" && (int)Start.Field(Current.currentScene, "state") == 15)
                    f.Frames(1);
                else
                    f.Press(i % 3 == 1 ? Keys.Enter : Keys.Q);
            }
            Assert.Null(Game.CurrentChapter);
        }
    }
}
