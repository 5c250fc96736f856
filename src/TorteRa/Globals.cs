/*
 * Shared static state and services: the game instance, menu singletons, options, save slots and
 * high scores, and XML persistence of those three through the selected storage device. Load
 * methods fall back to defaults when reading fails, and Save methods ignore failures. High-score
 * entry runs from ShowHighScoreKeyboardInput to its callback, which filters the typed name,
 * inserts the score through CheckHighScore and shows the high-score menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;
using System.Linq.Expressions;

namespace TorteRa
{
    public static class Globals
    {
        public static MyGame GameInstance;
        public static string TestLevelFileName;
        public static int LastLevel;
        /// <summary>
        /// Read from Guide on every access, so it follows the current trial state.
        /// </summary>
        public static bool IsTrial { get { return Guide.IsTrialMode; } }

        public static Random RandomGenerator = new Random();
        public static CMenuMain MenuMain = new CMenuMain();
        public static CMenuOptions MenuOptions = new CMenuOptions();
        public static CMenuSaveSlotSelector MenuSaveSlotSelector = new CMenuSaveSlotSelector();

        public static COptions Options;
        public static List<CHighScore> HighScores;
        public static List<CSaveSlot> SaveSlots;

        /// <summary>
        /// The lock keeps two saves from writing at the same time.
        /// </summary>
        static object SerializeToFileLock = new object();
        public static void SerializeToFile(string fileName, Object objectToSerialize)
        {
            lock (SerializeToFileLock)
            {
                // Opening the container blocks the caller; resetting elapsed time keeps the next
                // frame from seeing that wait as one large time step.
                GameInstance.ResetElapsedTime();
                // Without a storage device the save is silently skipped.
                if (MyStorageDevice.Device == null) return;

                IAsyncResult containerResult = MyStorageDevice.Device.BeginOpenContainer(Texts.GameName, null, null);
                containerResult.AsyncWaitHandle.WaitOne();
                using (containerResult.AsyncWaitHandle)
                using (StorageContainer container = MyStorageDevice.Device.EndOpenContainer(containerResult))
                {
                    using (Stream stream = container.CreateFile(fileName))
                    {
                        XmlSerializer serializer = new XmlSerializer(objectToSerialize.GetType());
                        serializer.Serialize(stream, objectToSerialize);
                    }
                }
            }
        }

        public static void DeserializeFromFile<T>(string fileName, out T objectToDeserialize)
        {
            GameInstance.ResetElapsedTime();
            // Throws instead of returning, so each Load method's catch falls back to defaults.
            if (MyStorageDevice.Device == null) throw new Exception();
            
            IAsyncResult containerResult = MyStorageDevice.Device.BeginOpenContainer(Texts.GameName, null, null);
            containerResult.AsyncWaitHandle.WaitOne();
            using (containerResult.AsyncWaitHandle)
            using (StorageContainer container = MyStorageDevice.Device.EndOpenContainer(containerResult))
            {
                using (Stream stream = container.OpenFile(fileName, FileMode.Open, FileAccess.Read))
                {
                    // Uses typeof(T), which must match the runtime type SerializeToFile wrote for
                    // the same file.
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    objectToDeserialize = (T)serializer.Deserialize(stream);
                }
            }
        }

        /// <summary>
        /// The Save helpers swallow every exception, so a failed write never interrupts the game
        /// and the in-memory data stays as it is.
        /// </summary>
        public static void SaveOptions()
        {
            try
            {
                SerializeToFile(Constants.OptionsFileName, Options);
            }
            catch
            {
            }
        }

        public static void SaveSaveSlots()
        {
            try
            {
                SerializeToFile(Constants.SaveSlotsFileName, SaveSlots);
            }
            catch
            {
            }
        }

        public static void SaveHighScores()
        {
            try
            {
                SerializeToFile(Constants.HighScoresFileName, HighScores);
            }
            catch
            {
            }
        }

        public static void LoadOptions()
        {
            try
            {
                DeserializeFromFile(Constants.OptionsFileName, out Options);
            }
            catch
            {
                Options = new COptions();
            }

            // Volumes are applied in both cases, so defaults set sound and music to full bars.
            SoundEffect.MasterVolume = Options.SoundVolumeFactor;
            MediaPlayer.Volume = Options.MusicVolumeFactor;
        }

        public static void LoadSaveSlots()
        {
            try
            {
                DeserializeFromFile(Constants.SaveSlotsFileName, out SaveSlots);
            }
            catch
            {
                // The fallback builds exactly NumberOfSaveSlots (5) fresh slots; a file that does
                // load is used as read, whatever its count.
                SaveSlots = new List<CSaveSlot>();
                for (int i = 1; i <= Constants.NumberOfSaveSlots; i++) SaveSlots.Add(new CSaveSlot());
            }
        }

        public static void LoadHighScores()
        {
            try
            {
                DeserializeFromFile(Constants.HighScoresFileName, out HighScores);
            }
            catch
            {
                HighScores = new List<CHighScore>();
            }
        }

        /// <summary>
        /// Returns whether the score would enter the table; with addAndSave it also inserts the
        /// entry and saves. Scores of zero or below never qualify.
        /// </summary>
        public static bool CheckHighScore(bool addAndSave, int level, long lives, long score, bool gameCompleted, string name)
        {
            if (score <= 0) return false;
            
            if (name == null) name = "";
            CHighScore NewHighScore = new CHighScore(level, lives, score, gameCompleted, name);

            // Entries stay in descending order: the new score goes before the first entry it
            // strictly beats, so ties rank after existing ones. With 500, 300, 300 a new 400 goes
            // to index 1, while a new 300 beats none and falls through to the room check below.
            for(int n = 0; n < HighScores.Count; n++)
            {
                if (NewHighScore.Score > HighScores[n].Score)
                {
                    if (addAndSave)
                    {
                        HighScores.Insert(n, NewHighScore);
                        // Inserting into a full table of 10 makes 11, so the last, lowest entry is
                        // dropped.
                        if (HighScores.Count > Constants.MaxHighScoresCount) HighScores.RemoveAt(HighScores.Count-1);
                        SaveHighScores();
                    }
                    return true;
                }
            }
            // A score that beats no entry still qualifies while the table has room, and is
            // appended at the bottom.
            if (HighScores.Count < Constants.MaxHighScoresCount)
            {
                if (addAndSave)
                {
                    HighScores.Add(NewHighScore);
                    SaveHighScores();
                }
                return true;
            }
            return false;
        }

        public static string GetPlayerGamertag()
        {
            try
            {
                // Any failure reading the gamertag, such as no gamer signed in at that index,
                // falls back to the player label plus the index.
                return SignedInGamer.SignedInGamers[Input.LastUsedPlayerIndex].Gamertag;
            }
            catch
            {
                return Texts.Player + " " + Input.LastUsedPlayerIndex;
            }
        }
        public static IAsyncResult ShowKeyboardInputIAsyncResult;

        public static void ShowHighScoreKeyboardInput()
        {
            // Opens the system keyboard prefilled with the gamertag; ShowKeyboardInputCallBack
            // runs when the dialog closes.
            ShowKeyboardInputIAsyncResult = Guide.BeginShowKeyboardInput(Input.LastUsedPlayerIndex, Texts.KeyboardDialog_Title, Texts.KeyboardDialog_Description, GetPlayerGamertag(), ShowKeyboardInputCallBack, null);
        }

        public static void ShowKeyboardInputCallBack(IAsyncResult ar)
        {
            string text = Guide.EndShowKeyboardInput(ShowKeyboardInputIAsyncResult);

            if (text == null) text = GetPlayerGamertag();

            bool AllCharactersValid;
           
            // Removes one character the menu font cannot draw per pass and rescans from the start
            // until a full pass finds none, so the stored name can always be drawn in the
            // high-score table.
            do
            {            
                AllCharactersValid = true;
                for (int i = 0; i < text.Length; i++)
                {
                    if (!Textures.MenuSpriteFont.Characters.Contains(text[i]))
                    {
                        text = text.Remove(i, 1);
                        if (text == null) text = "";
                        AllCharactersValid = false;
                        break;
                    }
                }
            }
            while (!AllCharactersValid);

            // Only here is the entry inserted and saved, using the same game values
            // CMenuCongratulations checked.
            Globals.CheckHighScore(true, Gameplay.CurrentLevel, Gameplay.Lives, Gameplay.Score, Gameplay.SaveSlot.GameCompleted, text);
            Gameplay.GameplayState = EGameplayState.NoGame;
            (new CMenuHighScores()).Show(true);
        }
    }
}
