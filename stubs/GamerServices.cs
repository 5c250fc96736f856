// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox guide, sign-in and marketplace), which
// MonoGame does not have. Those services are not rebuilt: nobody is signed in, nothing can be bought,
// the game stays in trial mode (only a test may set Guide.SimulateTrialMode), message boxes are
// written to standard output and the keyboard dialog returns its default text.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Error
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }

        // Finishes a pending keyboard-input request on the game thread.
        public override void Update(GameTime gameTime)
        {
            Guide.CompleteKeyboardInput();
        }
    }

    public static class Guide
    {
        // No marketplace answers here: the game is unpaid.
        public static bool SimulateTrialMode = true;
        public static bool IsTrialMode { get { return SimulateTrialMode; } }

        static TaskCompletionSource<string> KeyboardInput;
        static string KeyboardInputText;
        static AsyncCallback KeyboardInputCallback;

        public static bool IsVisible { get { return KeyboardInput != null; } }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            KeyboardInput = new TaskCompletionSource<string>(state);
            KeyboardInputText = defaultText;
            KeyboardInputCallback = callback;
            return KeyboardInput.Task;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return ((Task<string>)result).Result;
        }

        internal static void CompleteKeyboardInput()
        {
            if (KeyboardInput == null) return;
            Task<string> result = KeyboardInput.Task;
            KeyboardInput.SetResult(KeyboardInputText);
            KeyboardInput = null;
            if (KeyboardInputCallback != null) KeyboardInputCallback(result);
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            Task<int?> result = Task.FromResult<int?>(focusButton);
            if (callback != null) callback(result);
            return result;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class Gamer
    {
        public string Gamertag { get; }

        // No sign-in service: no player has a signed-in gamer.
        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }
}
