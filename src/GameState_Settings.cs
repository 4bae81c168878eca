/*
 * A game state that shows the settings panel on entry and, while current, leads back to the main
 * menu, previews a skin through UpdateFakeAvatar with the change-character effect, and sets the
 * player's name.
 */
using UnityEngine;

public class GameState_Settings : GameFsmBaseState
{
    // Read by GameState_Init on the next start.
    public const string PlayerNameKey = "playerName";

    public override void OnEnterState(string fromState)
    {
        Fasade.Instance.uiManager.SwitchPanel(UiPanelType.Settings);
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

    public void BackToMenu()
    {
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToMainMenu);
    }

    public void CreateSkinPreview(Skin skin)
    {
        Fasade.Instance.gameplayManager.UpdateFakeAvatar(true, skin);
        Fasade.Instance.gameplayManager.changeCharacterFx.Play();
    }

    public void SetPlayerName(string playerName)
    {
        // The Photon name only lasts for this session; the PlayerPrefs copy under PlayerNameKey is
        // what is there after a restart.
        PhotonNetwork.playerName = playerName;
        PlayerPrefs.SetString(PlayerNameKey, playerName);
    }
}
