/*
 * Gives every test one shared game and a way to feed it pad input frame by frame. Run queues each
 * test body onto a single background thread, which builds the game on first use and records its
 * startup menu, menu texts and music state. Exceptions thrown there are captured and rethrown on
 * the test's own thread. Frame is the base step: Tap, Frames and FramesUntil repeat it, and Reset
 * puts the shared statics back to the main menu between tests. Parallel runs are turned off
 * because all tests share this state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;
using TorteRa;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorteRa.Tests
{
    // The real MyGame, started once for all the tests on a thread of its own (its GL context belongs to
    // that thread), with its save files in a folder of its own. Frame gives the pad state that
    // Input.Update would have read and runs the rest of MyGame.Update.
    static class TestGame
    {
        public static MyGame Game;
        public static CMenu MenuAtStart;
        public static string[] MenuItemsAtStart;
        public static MediaState MusicAtStart;
        /// <summary>
        /// A new temporary folder is made once per test run, and SavedSlots reads the save file
        /// from under it.
        /// </summary>
        public static readonly string SaveFolder = Directory.CreateTempSubdirectory("TorteRa.Tests").FullName;
        /// <summary>
        /// Initialising this field starts the game thread the first time TestGame is touched.
        /// </summary>
        static readonly BlockingCollection<Action> Work = StartGameThread();

        static BlockingCollection<Action> StartGameThread()
        {
            BlockingCollection<Action> work = new BlockingCollection<Action>();
            // CompleteAdding is never called, so this loop never ends; marking the thread as
            // background lets the test host exit anyway.
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            return work;
        }

        public static void Run(Action action)
        {
            // Assigned on the game thread and read only after done.Wait returns.
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Work.Add(() =>
                {
                    try
                    {
                        if (Game == null)
                        {
                            // Set before MyGame is built, so the save file ends up under
                            // SaveFolder, where SavedSlots looks for it.
                            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
                            Environment.CurrentDirectory = AppContext.BaseDirectory;
                            Game = new MyGame();
                            // One frame lets the game finish starting up before its first menu,
                            // menu texts and music state are recorded.
                            Game.RunOneFrame();
                            MenuAtStart = MenuManager.CurrentMenu;
                            MenuItemsAtStart = Globals.MenuMain.MenuItems.Select(item => item.Text).ToArray();
                            MusicAtStart = MediaPlayer.State;
                        }
                        action();
                    }
                    catch (Exception e)
                    {
                        // Capture keeps the original stack trace for the Throw below.
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    // Reached on success and after a caught exception, so the waiting test thread
                    // is released in both cases.
                    done.Set();
                });
                done.Wait();
            }
            error?.Throw();
        }

        // Back to the main menu with no game, in trial mode, default options, nothing pressed.
        public static void Reset()
        {
            Guide.SimulateTrialMode = true;
            Gameplay.GameplayState = EGameplayState.NoGame;
            MenuManager.WaitingSoundToExit = false;
            Globals.Options = new COptions();
            Input.PressedState = new SInputState();
            // A blank frame runs with nothing pressed before the main menu is shown.
            Frame(new SInputState());
            Globals.MenuMain.Show();
        }

        // A game started from a save slot, played on until the player controls it.
        public static void StartLevel(CSaveSlot saveSlot)
        {
            Reset();
            MenuManager.DisableMenu();
            Gameplay.StartNewGame(saveSlot);
            // The cap of 1000 frames turns a game that never reaches Playing into a failed assert
            // instead of an endless loop.
            FramesUntil(() => Gameplay.GameplayState == EGameplayState.Playing, 1000);
        }

        public static void FramesUntil(Func<bool> condition, int maxFrames, SInputState pressed = new SInputState())
        {
            // The condition is checked before each frame, so no frame runs if it already holds.
            for (int i = 0; i < maxFrames && !condition(); i++) Frame(pressed);
            Assert.True(condition());
        }

        public static void SelectMainMenuItem(string text)
        {
            // The text must match an item's text exactly.
            Globals.MenuMain.SelectedIndex = Globals.MenuMain.MenuItems.FindIndex(item => item.Text == text);
            Tap(A);
        }

        // MyGame.Draw, as the game loop calls it.
        public static void Draw()
        {
            // Draw is protected on Game, so reflection is used, with an empty GameTime.
            typeof(Game).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { new GameTime() });
        }

        public static string ConsoleOutput(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // The finally block restores the console even when the action throws.
            try { action(); } finally { Console.SetOut(console); }
            return output.ToString();
        }

        // The save slots as the game wrote them.
        public static List<CSaveSlot> SavedSlots()
        {
            using (Stream file = File.OpenRead(Path.Combine(SaveFolder, Texts.GameName, Constants.SaveSlotsFileName)))
                return (List<CSaveSlot>)new XmlSerializer(typeof(List<CSaveSlot>)).Deserialize(file);
        }

        // A ball lost below the play area.
        public static void LoseBall()
        {
            foreach (CBall ball in Gameplay.Balls) ball.Position.Y = 1000;
        }

        public static void Frame(SInputState pressed)
        {
            // Input.Update still runs, but its PressedState is then overwritten with the scripted
            // buttons before gameplay and the menus read it.
            Input.Update();
            Input.PressedState = pressed;
            Input.LastUsedPlayerIndexIsConnected = true;
            Gameplay.Update();
            MenuManager.Update();
            Input.UpdateWaitToRepeatCounters();
            Sounds.Update();
            Vibration.Update();
        }

        public static void Frames(int count, SInputState pressed = new SInputState())
        {
            for (int i = 0; i < count; i++) Frame(pressed);
        }

        // A press and a release, as a player taps a button.
        public static void Tap(SInputState pressed)
        {
            // The release frame means two Taps of the same button count as two presses rather than
            // one held press.
            Frame(pressed);
            Frame(new SInputState());
        }

        public static readonly SInputState A = new SInputState { ButtonA = true };
        public static readonly SInputState B = new SInputState { ButtonB = true };
        public static readonly SInputState X = new SInputState { ButtonX = true };
        public static readonly SInputState Start = new SInputState { ButtonStart = true };
        public static readonly SInputState Up = new SInputState { Up = true };
        public static readonly SInputState Down = new SInputState { Down = true };
        public static readonly SInputState Left = new SInputState { Left = true };
        public static readonly SInputState Right = new SInputState { Right = true };
    }
}
