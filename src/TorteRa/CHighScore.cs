/*
 * Extends a save slot's level, lives, score and completion flag with a player name, making one
 * entry of the high-score table that Globals.CheckHighScore builds and stores.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace TorteRa
{
    public class CHighScore : CSaveSlot
    {
        public String Name = "";

        /// <summary>
        /// Parameterless constructor, which XmlSerializer needs when LoadHighScores reads the list
        /// back.
        /// </summary>
        public CHighScore()
        {
        }

        public CHighScore(int level, long lives, long score, bool gameCompleted, string name)
        {
            Level = level;
            Lives = lives;
            Score = score;
            GameCompleted = gameCompleted;
            Name = name;
        }
    }
}
