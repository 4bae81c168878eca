/// <summary>
/// Names three popup kinds, implicitly numbered 0, 1 and 2 in order.
/// </summary>
public enum PopupType
{
    CancelGame,
    MoreGames,
    Tutorial
}
