/*
 * Names which side or corner a ball collision hit, or None.
 */
namespace TorteRa
{
    public enum EBallCollisionResult
    {
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        None
    }
}
