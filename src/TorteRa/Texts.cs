/*
 * Holds all player-visible text as public static string fields, which other code reads directly
 * when building menus, the scoreboard and dialogs. The fields are set by their initializers when
 * the class is first used, in the order they are written. Menu items copy a field's value when
 * they are created, and the main menu finds its unlock item by comparing text, so some values also
 * act as identifiers.
 */
using System;
using Microsoft.Xna.Framework;

namespace TorteRa
{
    // LANGUAGE INTERFACE
    public static class Texts
    {
        public static string Copyright = "©2011  Jordan Example";
        public static string GameName = "Block Destruction";
        /// <summary>
        /// Built once from the version constants when the class is initialized; for example, major
        /// 1 and minor 2 give "Version 1.2".
        /// </summary>
        public static string Version = string.Format("Version {0}.{1}", Constants.GameVersionMajor, Constants.GameVersionMinor);

        public static string MenuMain_ContinueGame = "Continue Game";
        public static string MenuMain_NewGame = "New Game";
        /// <summary>
        /// The main menu removes its unlock item by comparing each item's text with this field, so
        /// the item is found only while this field still holds the value it had when Show built the
        /// list. UnlockFullGame below has the same text, so either one matches.
        /// </summary>
        public static string MenuMain_UnlockFullGame = "Unlock Full Game";
        public static string MenuMain_HighScores = "High Scores";
        public static string MenuMain_Help = "Help";
        public static string MenuMain_Options = "Options";
        public static string MenuMain_Credits = "Credits";
        /// <summary>
        /// Used for the last main menu item, despite its MainMenu_ prefix.
        /// </summary>
        public static string MainMenu_Exit = "Exit";

        public static string MenuOptions_SoundVolume = "Sound Volume:";
        public static string MenuOptions_MusicVolume = "Music Volume:";
        public static string MenuOptions_Vibration = "Vibration:";
        public static string MenuOptions_Back = "Back";
        public static string MenuOptions_Enabled = "Enabled";
        public static string MenuOptions_Disabled = "Disabled";

        public static string MenuCongratulations_TextWithHighScore = "You have completed the game and you have a new high score!";
        public static string MenuCongratulations_TextWithoutHighScore = "You have completed the game!";

        public static string MenuGameOver_ButtonAText = "Reset Score and Continue Playing";
        public static string MenuGameOver_ButtonBTextWithHighScore = "End Game and Get High Score";
        public static string MenuGameOver_ButtonBTextWithoutHighScore = "End Game";

        public static string MenuResetSaveSlot_Question = "Are you sure you want to reset";

        public static string MenuSavingGame = "Saving game...";

        public static string MenuLevelSelector_Message1 = "Congratulations! You have completed the game!";
        public static string MenuLevelSelector_Message2 = "You can now choose which level you want to play.";
        /// <summary>
        /// This and Scoreboard_Level end in spaces, which carry into any text built by appending to
        /// them.
        /// </summary>
        public static string MenuLevelSelector_Level = "Level:  ";

        public static string Scoreboard_Level = "Level ";
        public static string Scoreboard_ActiveItems = "Active Items:";
        public static string Scoreboard_Score = "Score:";
        public static string Scoreboard_Lives = "Lives:";

        public static string QuitGameQuestion = "Are you sure you want to quit the current game?";

        public static string KeyboardDialog_Title = "New High Score";
        public static string KeyboardDialog_Description = "You have a new high score! Enter your name:";

        public static string Yes = "Yes";
        public static string No = "No";
        public static string Continue = "Continue";
        public static string Play = "Play";
        public static string Select = "Select";
        public static string ResetSelected = "Reset Selected";
        public static string Back = "Back";
        public static string MainMenu = "Main Menu";
        public static string ReturnToMainMenu = "Return to Main Menu";
        public static string NextPage = "Next Page";
        public static string PreviousPage = "Previous Page";
        public static string Name = "Name";
        public static string Level = "Level";
        public static string Lives = "Lives";
        public static string Score = "Score";
        public static string Seconds = "Seconds";
        public static string SaveSlot = "Save Slot";
        public static string Loading = "Loading...";
        public static string Player = "Player";

        public static string TrialNotice1 = "This is a trial version.";
        public static string TrialNotice2 = "You need to unlock the full game to continue playing.";
        public static string UnlockFullGame = "Unlock Full Game";

        public static string HighScoresTrialNotice1 = "Feature not available on the trial version.";

        public static string DeviceMessageBox_Title = "Device selection";
        public static string DeviceMessageBox_Text = "Select a device for settings and saved games to continue.";
        public static string DeviceRemovedMessageBox_Title = "Device removed";
        /// <summary>
        /// The two literals are joined with + into one message string.
        /// </summary>
        public static string DeviceRemovedMessageBox_Text = "Please, insert the device again. If only one device is connected and you continue, that device will be used and " +
                                                            "its saved games will be overwritten with the current ones.";
        public static string CantBuyMessageBox_Title = "Marketplace";
        public static string CantBuyMessageBox_Text = "Please, use a controller signed in with an account that can buy games in order to unlock the full game.";
        public static string OKMessageBox_Button = "OK";

        public static string Credits_CreditAZS = "Jordan Example";
        public static string Credits_TitleGeneral = "Game Programming and Design:";
        /// <summary>
        /// Copies Credits_CreditAZS. This works only because that field is declared above it:
        /// static initializers run in textual order, so a field declared later would still be null
        /// here.
        /// </summary>
        public static string Credits_CreditGeneral1 = Credits_CreditAZS;
        public static string Credits_TitleSounds = "Music and Sounds:";
        public static string Credits_CreditSounds1 = "www.pacdv.com/sounds/";
        public static string Credits_CreditSounds2 = "www.freesound.org contributors: soundfan, noisemaker";

        public static string HelpItems_Title = "GAME ITEMS";

        /// <summary>
        /// Thirteen lines, each describing one game item.
        /// </summary>
        public static string[] HelpItemsLines =
        {
            "Adds to the score the number of points inside the item.",
            "Subtracts to the score the number of points inside the item.",
            "Gives the player an extra life.",
            "Expands the paddle.",
            "Shrinks the paddle.",
            "Reduces the speed of the balls.",
            "Increases the speed of the balls.",
            "Splits each ball into three balls.",
            "Temporarily obscures the level.",
            "Temporarily the balls do not bounce when destroying blocks.",
            "Temporarily creates a wall of indestructible blocks at the bottom.",
            "Temporarily sticks the balls to the paddle until the player presses A.",
            "Temporarily the paddle shoots two lasers when the player presses A."
        };

        // Load english.
        public static void LoadEnglish()
        {
        }
    }
}
