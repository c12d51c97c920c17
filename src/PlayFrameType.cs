/// <summary>
/// Two playback orders: Forward is 0 and the default, and PingPong is 1.
/// </summary>
public enum PlayFrameType
{
    Forward,
    PingPong,
}
