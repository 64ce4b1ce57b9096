/*
 * One real Game1 for the whole test run (the game keeps its state in statics), started under the X
 * display that .ci/run provides and stepped a frame at a time. Keys are pressed by setting the
 * keyboard state MonoGame's SDL backend keeps, since no one types into the window.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CynoNix;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CynoNix.Tests
{
    public class GameFixture : IDisposable
    {
        internal static readonly List<Keys> keys = (List<Keys>)typeof(Keyboard)
            .GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        public Game1 Game { get; }

        readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public GameFixture()
        {
            Game = new Game1();
            // Seeded, so that every run rolls the same spawns, attacks and drops.
            Game1.randomNumberGen = new Random(1);
            // One Update per frame stepped, however slow the machine: a fixed time step would run
            // extra Updates to catch up with the clock, and a key held for n frames would then
            // count more than n times. Frames paces the steps instead.
            Game.IsFixedTimeStep = false;
            Game.RunOneFrame();
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // At the game's 60 a second, for the videos that play by the clock.
                while (clock.Elapsed < Game.TargetElapsedTime)
                    System.Threading.Thread.Sleep(1);
                clock.Restart();
                Game.RunOneFrame();
            }
        }

        /// <summary>The save slot's file as it stands in the store, or null when it has none.</summary>
        public static byte[] SlotFile(SaveFile slot)
        {
            using (System.IO.IsolatedStorage.IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                if (!store.FileExists(slot.fileName))
                    return null;
                using (System.IO.Stream stream = store.OpenFile(slot.fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (System.IO.MemoryStream copy = new System.IO.MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }

        /// <summary>Writes the slot's file back as SlotFile read it: none when it was null.</summary>
        public static void PutSlotFileBack(SaveFile slot, byte[] kept)
        {
            using (System.IO.IsolatedStorage.IsolatedStorageFile store = Global.FileManager.GetDefaultIsolatedStorageFileStore())
            {
                if (store.FileExists(slot.fileName))
                    store.DeleteFile(slot.fileName);
                if (kept != null)
                {
                    using (System.IO.Stream stream = store.OpenFile(slot.fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                        stream.Write(kept);
                }
            }
        }

        /// <summary>Runs frames until the condition holds or maxFrames have run.</summary>
        public bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++)
                Frames(1);
            return done();
        }

        /// <summary>
        /// Runs frames, tapping Enter now and then to read dialogue on, until the condition holds.
        /// </summary>
        public bool PlayUntil(Func<bool> done, int maxFrames, bool tapEnter = true)
        {
            for (int i = 0; i < maxFrames; i += 10)
            {
                if (done())
                    return true;
                if (tapEnter)
                    Press(Keys.Enter);
                Frames(8);
            }
            return done();
        }

        /// <summary>Holds the keys down for the given frames, then releases them for one frame.</summary>
        public void Press(int frames, params Keys[] pressed)
        {
            keys.Clear();
            keys.AddRange(pressed);
            Frames(frames);
            keys.Clear();
            Frames(1);
        }

        public void Press(params Keys[] pressed)
        {
            Press(1, pressed);
        }

        /// <summary>Back to the main menu with a fresh game, as the pause menu's quit does.</summary>
        public void ToMainMenu()
        {
            keys.Clear();
            Game.ResetGameAndGoToMain();
            Frames(2);
        }

        public void Dispose()
        {
            keys.Clear();
            Game.Dispose();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
