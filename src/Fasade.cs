using UnityEngine;

/// <summary>
/// Decouples main access for all components
/// </summary>
public class Fasade : MSingleton<Fasade>
{
    public GamePlayManager gameplayManager;
    public UIManager uiManager;
    public GameState_InGame inGameState;
    public CameraController cameraController;
    public SkinManager skinManager;
    public GameData gameData;
}
