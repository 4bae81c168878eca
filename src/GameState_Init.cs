using UnityEngine;

/// <summary>
/// First state: restores the stored player name and opens the main menu.
/// </summary>
public class GameState_Init : GameFsmBaseState
{
    public override void OnEnterState(string fromState)
    {
        PhotonNetwork.playerName = PlayerPrefs.GetString(GameState_Settings.PlayerNameKey);
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToMainMenu);
    }

    public override void OnExitState(string toState)
    {
    }

    public override void OnUpdateState()
    {
    }

    public override void OnFixedUpdate()
    {
    }
}
