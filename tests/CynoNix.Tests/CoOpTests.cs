/*
 * Co-op: a second gamepad joins during play. No pad can be plugged in here, so the tests attach
 * SDL's virtual gamepads to the SDL that MonoGame loaded and let the game's own platform loop pump
 * SDL's events, as the real run loop does between frames: MonoGame sees a pad connect and reads its
 * buttons and sticks through GamePad.GetState like any other.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using CynoNix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CynoNix.Tests
{
    [Collection("Game")]
    public class CoOpTests : IDisposable
    {
        const string Sdl = "libSDL2-2.0.so.0";
        const int GameControllerType = 1, Start = 6, LeftStickX = 0;
        [DllImport(Sdl)] static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)] static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        readonly GameFixture f;
        readonly object platform;
        readonly MethodInfo pumpEvents;
        IntPtr firstPad, secondPad;

        public CoOpTests(GameFixture fixture)
        {
            f = fixture;
            f.ToMainMenu();
            platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f.Game);
            pumpEvents = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        Player Player { get { return f.Game.Player; } }
        Player Player2 { get { return f.Game.Player2; } }
        Chapter Chapter { get { return f.Game.CurrentChapter; } }

        /// <summary>Frames with SDL's events pumped before each, so pads connect and report.</summary>
        void PadFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                pumpEvents.Invoke(platform, null);
                f.Game.RunOneFrame();
            }
        }

        /// <summary>Plugs in the first player's pad and then a second one, which MonoGame numbers Two.</summary>
        void PlugInTwoPads()
        {
            firstPad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0));
            secondPad = SDL_JoystickOpen(SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0));
            PadFrames(1);
            Assert.True(GamePad.GetState(PlayerIndex.Two).IsConnected);
        }

        /// <summary>Moves to another map the way the scenes do (ForceToNewMap with the fade skipped).</summary>
        void GoTo(Portal from, Portal to)
        {
            Chapter.CurrentMap.ForceToNewMap(from, to);
            Chapter.CurrentMap.leavingMapTimer = Chapter.maxMapFadeTime + 1;
            PadFrames(40);
        }

        void PressOnPad(IntPtr pad, int button)
        {
            SDL_JoystickSetVirtualButton(pad, button, 1);
            PadFrames(1);
            SDL_JoystickSetVirtualButton(pad, button, 0);
            PadFrames(1);
        }

        [Fact]
        public void StartOnASecondPadJoinsPlayerTwoWhoMovesTakesAHitAndArrivesWithPlayerOne()
        {
            Tests.Start.Playing(f);
            PlugInTwoPads();
            PadFrames(5);
            Assert.False(f.Game.coOpMode);
            Assert.Equal(Vector2.Zero, Player2.Position);

            PressOnPad(secondPad, Start);
            PadFrames(20);
            Assert.True(f.Game.coOpMode);
            Assert.Equal(Chapter.GameState.Game, Chapter.state);
            Assert.Equal(100, Player2.VitalRec.Center.X - Player.VitalRec.Center.X);
            Assert.Same(Chapter.CurrentMap.Platforms[0], Player2.CurrentPlat);

            // The second pad's stick walks him toward the guards, who turn on him and hit him.
            float x = Player2.PositionX, x1 = Player.PositionX;
            int health = Player2.Health;
            SDL_JoystickSetVirtualAxis(secondPad, LeftStickX, short.MaxValue);
            PadFrames(20);
            Assert.True(Player2.PositionX > x + 50);
            Assert.Equal(x1, Player.PositionX);
            for (int i = 0; i < 600 && Player2.Health == health; i++)
                PadFrames(1);
            SDL_JoystickSetVirtualAxis(secondPad, LeftStickX, 0);
            Assert.True(Player2.Health < health);
            Assert.Equal(100, Player.Health);

            GoTo(DarkAlleyway.toOldWarehouse, OldWarehouse.toAlleyway);
            Assert.IsType<OldWarehouse>(Chapter.CurrentMap);
            Assert.True(Player.VitalRec.Intersects(OldWarehouse.toAlleyway.PortalRec));
            Assert.Equal(100, Player2.VitalRec.Center.X - Player.VitalRec.Center.X);
            Assert.Same(Chapter.CurrentMap.Platforms[0], Player2.CurrentPlat);

            // Back at the main menu a new game starts without him.
            f.ToMainMenu();
            Assert.False(f.Game.coOpMode);
        }

        [Fact]
        public void StartOnTheFirstPlayersPadPausesAndJoinsNoOne()
        {
            Tests.Start.Playing(f);
            PlugInTwoPads();
            PressOnPad(firstPad, Start);
            Assert.Equal(Chapter.GameState.paused, Chapter.state);
            Assert.False(f.Game.coOpMode);
        }

        /// <summary>Unplugs both pads and goes back to the main menu, so no other test sees them.</summary>
        public void Dispose()
        {
            if (firstPad != IntPtr.Zero)
            {
                SDL_JoystickClose(secondPad);
                SDL_JoystickClose(firstPad);
                SDL_JoystickDetachVirtual(1);
                SDL_JoystickDetachVirtual(0);
                PadFrames(1);
            }
            f.ToMainMenu();
        }
    }
}
