using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CynoNix;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class ContentTests
    {
        readonly GameFixture f;

        public ContentTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
        }

        Game1 Game { get { return f.Game; } }

        /// <summary>
        /// The chapter whose name the map's own code names most (the one whose state it reads), else
        /// chapter one.
        /// </summary>
        Chapter ChapterOf(MapClass map)
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "src", "MapManager.cs")))
                dir = Path.GetDirectoryName(dir);
            string file = Directory.GetFiles(Path.Combine(dir, "src"), map.GetType().Name + ".cs", SearchOption.AllDirectories).FirstOrDefault();
            string code = file == null ? "" : File.ReadAllText(file);
            string[] names = { "Prologue", "ChapterOne", "ChapterTwo", "ChapterThree", "ChapterFour", "ChapterFive" };
            int[] counts = names.Select(n => Regex.Matches(code, n + @"\b", RegexOptions.IgnoreCase).Count).ToArray();
            int best = Array.IndexOf(counts, counts.Max());
            Chapter[] chapters = { Game.Prologue, Game.ChapterOne, Game.ChapterTwo, Game.ChapterThree, Game.ChapterFour, Game.ChapterFive };
            return counts.Max() == 0 ? Game.ChapterOne : chapters[best];
        }

        /// <summary>
        /// The chapter's own map change (leave, unload, load, place the player at a door) into the
        /// map, as the current chapter.
        /// </summary>
        void Enter(Chapter chapter, string name)
        {
            MapClass map = Game1.mapManager.maps[name];
            chapter.CurrentMap = Game.CurrentChapter.CurrentMap;
            Game.CurrentChapter = chapter;
            Game.chapterState = (Game1.ChapterState)Array.IndexOf(new Chapter[] { Game.Prologue, Game.ChapterOne, Game.ChapterTwo, Game.ChapterThree, Game.ChapterFour, Game.ChapterFive }, chapter);
            chapter.currentScene = null;
            // A boss fight left unfinished in the last map ends with it.
            chapter.BossFight = false;
            chapter.CurrentBoss = chapter.SecondBoss = null;
            if (map.Portals.Count > 0)
                chapter.StartingPortal = map.Portals.Keys.First();
            chapter.NextMap = name;
            Chapter.skipMapFade = true;
            chapter.state = Chapter.GameState.ChangingMaps;
            f.Frames(1);
            Assert.Same(map, chapter.CurrentMap);
        }

        /// <summary>
        /// Every map of MapManager, made current in turn in a chapter that uses it, loads its content
        /// and runs an Update and a Draw.
        /// </summary>
        [Fact]
        public void EveryMapLoadsUpdatesAndDrawsInItsChapter()
        {
            Start.Playing(f);
            List<string> failures = new List<string>();
            foreach (string name in Game1.mapManager.maps.Keys.ToList())
            {
                try
                {
                    Enter(ChapterOf(Game1.mapManager.maps[name]), name);
                    Game.CurrentChapter.state = Chapter.GameState.Game;
                    f.Frames(2);
                }
                catch (Exception e)
                {
                    failures.Add(name + ": " + e.GetType().Name + ": " + e.Message + " " + string.Join(" < ", e.StackTrace.Split('\n').Where(l => l.Contains("CynoNix.")).Take(2).Select(l => l.Trim())));
                    // A throw inside Draw leaves the batch begun; end it so the next map starts clean.
                    try { Game.spriteBatch.End(); } catch (InvalidOperationException) { }
                }
            }
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }
    
        /// <summary>
        /// A bomb the Science Guardian drops in the Axis of Science, and the bot bomb of the
        /// corrupted H.A.M.M.E.L.T., charge, explode and go dead, each frame drawn on the way
        /// (in chapter two, where no boss there can end the player's run first).
        /// </summary>
        [Fact]
        public void ScienceGuardBombsExplodeToTheirEnd()
        {
            Start.Playing(f);
            Enter(Game.ChapterTwo, "Axis of Science");
            Game.CurrentChapter.state = Chapter.GameState.Game;
            MapClass map = Game.CurrentChapter.CurrentMap;
            ScienceGuardBomb karin = new ScienceGuardBomb(map.mapRec.X + 50, map.mapRec.Y + 150, 1, 300, 300, 30, ScienceGuardBomb.Type.karin);
            ScienceGuardBomb bot = new ScienceGuardBomb(map.mapRec.X + 400, map.mapRec.Y + 150, 1, 150, 150, 30, ScienceGuardBomb.Type.bot);
            map.Projectiles.Add(karin);
            map.Projectiles.Add(bot);
            for (int i = 0; i < 400 && bot.state != ScienceGuardBomb.State.dead; i++)
                f.Frames(1);
            f.Frames(2);
            Assert.Equal(ScienceGuardBomb.State.dead, karin.state);
            Assert.Equal(ScienceGuardBomb.State.dead, bot.state);
        }
    }
}
