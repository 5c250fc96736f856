/*
 * One saved game's progress; a new instance holds the starting state used for empty or reset
 * slots: first level, starting lives, zero score, not completed.
 */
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
    public class CSaveSlot
    {
        public int Level = Constants.FirstLevel;
        public long Lives = Constants.StartingLives;
        public long Score = 0;
        public bool GameCompleted = false;
    }
}
