/*
 * Names the kinds of brick: border, unbreakable, then ten colors.
 */
namespace TorteRa
{
    /// <summary>
    /// Brick types enum
    /// </summary>
    public enum EBrickCode
    {
        /// <summary>
        /// Members number from zero in order, so reordering changes their values.
        /// </summary>
        Border,
        Unbreakable,
        White,
        Black,
        LightPurple,
        DarkPurple,
        DarkBlue,
        LightBlue,
        Green,
        Yellow,
        Orange,
        Red
    }
};
