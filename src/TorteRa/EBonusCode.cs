namespace TorteRa
{
    /// <summary>
    /// Bonus code types
    /// </summary>
    internal enum EBonusCode
    {
        // Bonuses
        /// <summary>
        /// Adds/Subtracts points to the game
        /// </summary>
        Plus100Points,
        /// <summary>
        /// Members take implicit values in declaration order, so Plus100Points is 0 and
        /// Minus500Points is 9. Inserting a member shifts every later value.
        /// </summary>
        Plus200Points,
        Plus300Points,
        Plus400Points,
        Plus500Points,
        Minus100Points,
        Minus200Points,
        Minus300Points,
        Minus400Points,
        Minus500Points,
        /// <summary>
        /// Darkens game area
        /// </summary>
        Darkness,
        /// <summary>
        /// Expands paddle size
        /// </summary>
        ExpandPaddle,
        /// <summary>
        /// Shrinks paddle size
        /// </summary>
        ReducePaddle,
        /// <summary>
        /// Sticky paddle that makes the ball stick to the paddle
        /// </summary>
        StickyPaddle,
        Faster,
        Slower,
        /// <summary>
        /// Gives the paddle laser shooting ability
        /// </summary>
        Laser,
        /// <summary>
        /// Adds a life to the paddle
        /// </summary>
        Life,
        /// <summary>
        /// Creates more balls
        /// </summary>
        Multiball,
        RedBall,
        /// <summary>
        /// Wall is the last member with value 20, so the enum spans 21 values.
        /// </summary>
        Wall,
    }
};
