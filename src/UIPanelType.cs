/// <summary>
/// Lists UI panel kinds implicitly numbered 0 to 5, ending with Empty.
/// </summary>
public enum UiPanelType
{
    MainScreen,
    Lobby,
    InGame,
    Settings,
    Result,
    Empty
}
