/*
 * Handles the main menu. On entry it shows the main screen panel, shows the preview avatar with
 * the current skin and plays the menu music; OpenLobby and OpenSettings only request the matching
 * FSM transitions.
 */
using UnityEngine;

public class GameState_MainMenu : GameFsmBaseState
{
    public override void OnEnterState(string fromState)
    {
        Fasade.Instance.uiManager.SwitchPanel(UiPanelType.MainScreen);
        Fasade.Instance.gameplayManager.UpdateFakeAvatar(true, Fasade.Instance.skinManager.currentSkin);
        SoundManager.Instance.PlayMusic(MusicClipType.Menu);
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

    public void OpenLobby()
    {
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToLobby);
    }

    public void OpenSettings()
    {
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToSettings);
    }
}
