/*
 * Three ball speed levels: slow, normal and fast.
 */
namespace TorteRa
{
    internal enum EBallsSpeedState
    {
        Slow,
        Normal,
        Fast
    }
}
