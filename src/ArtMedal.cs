/// <summary>
/// Six notification anchor positions on screen, numbered zero to five.
/// </summary>
public enum GJHNotificationAnchor : int
{
    TopLeft = 0,
    TopCenter = 1,
    TopRight = 2,
    BottomLeft = 3,
    BottomCenter = 4,
    BottomRight = 5
}
public enum GJHNotificationType : int
{
    Simple,
    WithIcon
};
