using System;
using System.Linq;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class PrologueTests
    {
        readonly GameFixture f;

        public PrologueTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Chapter Current { get { return f.Game.CurrentChapter; } }
        Player P { get { return f.Game.Player; } }

        /// <summary>
        /// Plays by keys as a person would until done holds: reads dialogue on with Enter, walks up
        /// to the nearest enemy it can reach and chains the combo key on it, and with no enemy
        /// in reach walks into the door and presses Interact.
        /// </summary>
        bool PlayUntil(Func<bool> done, int maxSteps, Func<Rectangle> door = null)
        {
            for (int step = 0; step < maxSteps; step++)
            {
                if (done())
                    return true;
                if (P.playerState == Player.PlayerState.dead)
                    return false;
                if (Current.state != Chapter.GameState.Game)
                {
                    f.Press(Keys.Enter);
                    f.Frames(4);
                    continue;
                }
                Enemy target = Current.CurrentMap.EnemiesInMap.Where(e => !e.Respawning && Math.Abs(e.VitalRec.Bottom - P.VitalRec.Bottom) < 150)
                    .OrderBy(e => Math.Abs(e.VitalRec.Center.X - P.VitalRec.Center.X)).FirstOrDefault(e => door == null || Math.Abs(e.VitalRec.Center.X - P.VitalRec.Center.X) < 700);
                Rectangle goal = target != null ? target.VitalRec : door != null ? door() : P.VitalRec;
                int dx = goal.Center.X - P.VitalRec.Center.X;
                Keys toward = dx < 0 ? Keys.Left : Keys.Right;
                if (target != null && Math.Abs(dx) < 280)
                {
                    if (P.FacingRight != dx > 0)
                        f.Press(1, toward);
                    f.Press(1, Controls.secondSkill.key, toward);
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
        public void NewGameEquipsTheBeginnerSkillsAndTheAlleysGuardsAreBeatenByKeys()
        {
            f.Press(Keys.Enter);
            f.Frames(2);
            f.Press(70, Keys.Back);
            Assert.True(PlayUntil(() => Current.state == Chapter.GameState.Game, 3000));
            Assert.IsType<DarkAlleyway>(Current.CurrentMap);
            Assert.Equal(new[] { "Shocking Statements CH.2", "Discuss Differences", "Cutting Corners", "Fowl Mouth" }, P.EquippedSkills.Select(s => s.Name));

            // Both pairs of guards beaten with the combo key alone, and the door opens.
            Assert.True(PlayUntil(() => Current.CurrentMap is OldWarehouse, 3000, () => DarkAlleyway.toOldWarehouse.PortalRec));
            Assert.True(P.Health > 0);
        }
    }
}
