using System;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Xunit.Abstractions;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class PrologueTests
    {
        readonly GameFixture f;
        readonly ITestOutputHelper log;

        public PrologueTests(GameFixture fixture, ITestOutputHelper output)
        {
            f = fixture;
            log = output;
            f.ToMainMenu();
        }

        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }

        /// <summary>
        /// Plays by keys as a person would until done holds: reads dialogue on with Enter, walks up
        /// to the nearest enemy it can reach and attacks it with the skill keys, and with no enemy
        /// in reach walks into the door and presses Interact.
        /// </summary>
        bool PlayUntil(Func<bool> done, int maxSteps, Func<Rectangle> door = null)
        {
            Keys[] skills = { Keys.W };
            int lastHp = P.Health;
            for (int step = 0; step < maxSteps; step++)
            {
                if (done())
                    return true;
                if (P.playerState == Player.PlayerState.dead)
                    return false;
                if (P.Health != lastHp) { log.WriteLine("  step " + step + " hp " + lastHp + "->" + P.Health + " enemies " + string.Join(",", Current.CurrentMap.EnemiesInMap.Select(e => e.health + "@" + (e.VitalRec.Center.X - P.VitalRec.Center.X) + "/" + e.enemyState))); lastHp = P.Health; }
                if (false && Current.CurrentMap.EnemiesInMap.Count > 0) log.WriteLine("  s" + step + " " + string.Join(",", Current.CurrentMap.EnemiesInMap.Select(e => e.health + "@" + (e.VitalRec.Center.X - P.VitalRec.Center.X) + "/" + e.enemyState)) + " pstate " + P.playerState + " facing " + P.FacingRight);
                if (step % 100 == 0)
                    log.WriteLine(step + ": " + Current.CurrentMap.MapName + " " + Current.state + " hp " + P.Health + " x " + P.VitalRec.Center.X + " y " + P.VitalRec.Bottom + " enemies " + Current.CurrentMap.EnemiesInMap.Count);
                if (Current.state != Chapter.GameState.Game)
                {
                    f.Press(Keys.Enter);
                    f.Frames(4);
                    continue;
                }
                Enemy target = Current.CurrentMap.EnemiesInMap.Where(e => !e.Respawning && Math.Abs(e.VitalRec.Bottom - P.VitalRec.Bottom) < 150)
                    .OrderBy(e => Math.Abs(e.VitalRec.Center.X - P.VitalRec.Center.X)).FirstOrDefault();
                Rectangle goal = target != null ? target.VitalRec : door != null ? door() : P.VitalRec;
                int dx = goal.Center.X - P.VitalRec.Center.X;
                Keys toward = dx < 0 ? Keys.Left : Keys.Right;
                if (target != null && Math.Abs(dx) < 280)
                {
                    if (P.FacingRight != dx > 0)
                        f.Press(1, toward);
                    f.Press(1, skills[step % skills.Length], toward);
                    f.Press(2, toward);
                }
                else if (target == null && door != null && P.VitalRec.Intersects(goal))
                {
                    f.Press(Controls.interact.key);
                    f.Frames(2);
                }
                else
                    f.Press(3, toward);
            }
            return done();
        }

        [Fact]
        public void NewGameIsPlayedByKeysThroughThePrologueIntoChapterOne()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            f.Press(70, Keys.Back);
            Assert.True(PlayUntil(() => Current.state == Chapter.GameState.Game, 3000));
            Assert.IsType<DarkAlleyway>(Current.CurrentMap);
            Assert.Equal(new[] { "Shocking Statements CH.2", "Discuss Differences", "Cutting Corners", "Fowl Mouth" }, P.EquippedSkills.Select(s => s.Name));

            Assert.True(PlayUntil(() => Current.CurrentMap is OldWarehouse, 3000, () => DarkAlleyway.toOldWarehouse.PortalRec));
            // Octopaul speaks up once Daryl has passed him and walks back.
            Assert.True(PlayUntil(() => P.Rec.Center.X > 2460, 500, () => new Rectangle(2600, 0, 10, 720)));
            Assert.True(PlayUntil(() => f.Game.Prologue.ChapterBooleans["octopaulScenePlayed"], 500, () => new Rectangle(1450, 0, 10, 720)));
            Assert.True(PlayUntil(() => Current.CurrentMap is DetectiveDocks, 6000, () => OldWarehouse.toDocks.PortalRec));
        }
    }
}
