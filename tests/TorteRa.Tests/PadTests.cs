/*
 * The test loads SDL2 from the file the process has already mapped, so its virtual joystick calls
 * reach the same SDL library that MonoGame reads input from. The static constructor routes every
 * DllImport of "SDL2" to that file, found by LoadedSdl in Linux's /proc/self/maps. The test's own
 * Frames reads MonoGame's private Platform field and SdlRunLoop method by reflection and runs that
 * loop before each RunOneFrame, so a button or axis change set through SDL is seen by the game's
 * input on the frame that follows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Xunit;
using static TorteRa.Tests.TestGame;

namespace TorteRa.Tests
{
    // A virtual SDL game controller played through the whole MyGame.Update, each frame as Game.Run
    // makes it: the platform's SDL event loop, then a tick.
    public class PadTests
    {
        [DllImport("SDL2")] static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);
        [DllImport("SDL2")] static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport("SDL2")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("SDL2")] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("SDL2")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// Button and axis indexes follow SDL's game controller numbering; type 1 asks SDL for a
        /// virtual game controller and not a plain joystick.
        /// </summary>
        const int GameController = 1, ButtonA = 0, ButtonRightShoulder = 10, ButtonDPadLeft = 13, AxisLeftX = 0;

        static PadTests()
        {
            // Returning IntPtr.Zero for any other name leaves those imports to the default
            // resolution.
            NativeLibrary.SetDllImportResolver(typeof(PadTests).Assembly, (name, assembly, searchPath) => name == "SDL2" ? NativeLibrary.Load(LoadedSdl()) : IntPtr.Zero);
        }

        // The SDL library that MonoGame has loaded.
        static string LoadedSdl()
        {
            // Each maps line that names a file ends with its path, which starts at the first '/';
            // lines with no '/' are skipped, and First throws if no libSDL2 file is mapped.
            return File.ReadLines("/proc/self/maps").Where(line => line.Contains('/')).Select(line => line.Substring(line.IndexOf('/')))
                .First(path => Path.GetFileName(path).StartsWith("libSDL2"));
        }

        static void Frames(int count)
        {
            // GetField and GetMethod return null if the private member is absent, and the next
            // call then throws NullReferenceException.
            object platform = typeof(Game).GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TestGame.Game);
            MethodInfo eventLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < count; i++)
            {
                eventLoop.Invoke(platform, null);
                TestGame.Game.RunOneFrame();
            }
        }

        [Fact]
        public void TheDPadShouldersAndLeftStickMoveThePaddleAndALaunchesTheBall()
        {
            Run(() =>
            {
                StartLevel(new CSaveSlot());
                // Six axes and 21 buttons cover the indexes above.
                int device = SDL_JoystickAttachVirtual(GameController, 6, 21, 0);
                IntPtr pad = SDL_JoystickOpen(device);
                try
                {
                    // Two frames let SDL report the new device before it is checked as connected.
                    Frames(2);
                    Assert.True(Input.LastUsedPlayerIndexIsConnected);
                    Assert.Equal(EGameplayState.Playing, Gameplay.GameplayState);
                    float paddleX = Gameplay.PaddlePosition.X;

                    SDL_JoystickSetVirtualButton(pad, ButtonDPadLeft, 1);
                    Frames(5);
                    SDL_JoystickSetVirtualButton(pad, ButtonDPadLeft, 0);
                    Frames(1);
                    // Five frames of D-pad Left must move the paddle more than 40 pixels;
                    // PlayTests measures 60 for five frames of the left button.
                    Assert.True(Gameplay.PaddlePosition.X < paddleX - 40);

                    paddleX = Gameplay.PaddlePosition.X;
                    SDL_JoystickSetVirtualButton(pad, ButtonRightShoulder, 1);
                    Frames(5);
                    SDL_JoystickSetVirtualButton(pad, ButtonRightShoulder, 0);
                    Frames(1);
                    Assert.True(Gameplay.PaddlePosition.X > paddleX + 40);

                    paddleX = Gameplay.PaddlePosition.X;
                    SDL_JoystickSetVirtualAxis(pad, AxisLeftX, short.MaxValue);
                    Frames(5);
                    SDL_JoystickSetVirtualAxis(pad, AxisLeftX, 0);
                    Frames(1);
                    Assert.True(Gameplay.PaddlePosition.X > paddleX + 40);

                    // No player index locked, as on the first frame after a menu: the idle indexes two to four leave player one's stick alone.
                    SDL_JoystickSetVirtualAxis(pad, AxisLeftX, short.MinValue);
                    // One frame with the stick fully left and player index still locked records
                    // the starting X.
                    Frames(1);
                    paddleX = Gameplay.PaddlePosition.X;
                    Input.UnLockPlayerIndex();
                    Frames(1);
                    // After unlocking, one frame must move the paddle more than 6 pixels, the
                    // distance PlayTests measures per frame at half stick.
                    Assert.True(Gameplay.PaddlePosition.X < paddleX - 6);
                    SDL_JoystickSetVirtualAxis(pad, AxisLeftX, 0);
                    Frames(1);

                    Assert.True(Gameplay.Balls.Single().IsStuckToPaddle);
                    SDL_JoystickSetVirtualButton(pad, ButtonA, 1);
                    // A is held for two frames, then the ball must have left the paddle.
                    Frames(2);
                    SDL_JoystickSetVirtualButton(pad, ButtonA, 0);
                    Assert.False(Gameplay.Balls.Single().IsStuckToPaddle);
                }
                finally
                {
                    // Detaching in finally removes the virtual pad even when an assertion fails,
                    // and one more frame lets the game see it gone.
                    SDL_JoystickDetachVirtual(device);
                    Frames(1);
                }
            });
        }
    }
}
