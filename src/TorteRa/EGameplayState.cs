using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TorteRa
{
    /// <summary>
    /// Enumerated types of game states
    /// </summary>
    internal enum EGameplayState
    {
        /// <summary>
        /// Not currently playing a game
        /// </summary>
        NoGame,
        /// <summary>
        /// Playing level
        /// </summary>
        Playing,
        /// <summary>
        /// Fading out
        /// </summary>
        BackgroundFadeOut,
        /// <summary>
        /// Fading in level text
        /// </summary>
        LevelTextFadeIn,
        /// <summary>
        /// Fading out level text
        /// </summary>
        LevelTextFadeOut,
        /// <summary>
        /// Game area moving up
        /// </summary>
        GameplayAreaUp,
        /// <summary>
        /// Game area moving down
        /// </summary>
        GameplayAreaDown,
        /// <summary>
        /// Fading out game elements to restart level
        /// </summary>
        FadingOutGameElementsAfterLosingLive,
        /// <summary>
        /// Fading out game elements to transition to a new level
        /// </summary>
        FadingOutGameElementsAfterCompletingLevel,
        /// <summary>
        /// Fading in game elements when level starts
        /// </summary>
        FadingInGameElements
    }
}
