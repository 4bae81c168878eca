/*
 * Shows the race results. On entry it subscribes to leaderboard changes, shows and fills the
 * result panel, and compares RaceTime with the stored best time. The listener is removed on exit,
 * so late bot finishes refresh the board only while this state is active.
 */
using UnityEngine;

public class GameState_Result : GameFsmBaseState
{
    public override void OnEnterState(string fromState)
    {
        QuickCall<OnResultListChanged>.RegisterListener(OnResultListChanged);
        Fasade.Instance.uiManager.SwitchPanel(UiPanelType.Result);
        var panel = ResultPanel();
        panel.UpdateLeaderboard();

        // The best time so far is the lowest one stored.
        float raceTime = Fasade.Instance.inGameState.RaceTime;
        // With no stored key, any time counts as best. With 40.2 stored, 38.5 is saved and 40.2 is
        // not, because the comparison is strict.
        bool isHighScore = !PlayerPrefs.HasKey("bestTime") || raceTime < PlayerPrefs.GetFloat("bestTime");
        if (isHighScore)
        {
            PlayerPrefs.SetFloat("bestTime", raceTime);
        }
        panel.UpdateRaceTimeLabel(raceTime, isHighScore);
    }

    public override void OnExitState(string toState)
    {
        QuickCall<OnResultListChanged>.RemoveListner(OnResultListChanged);
    }

    public override void OnUpdateState()
    {
    }

    public override void OnFixedUpdate()
    {
    }

    UiPanel_Result ResultPanel()
    {
        return Fasade.Instance.uiManager.GetPanel<UiPanel_Result>(UiPanelType.Result);
    }

    void OnResultListChanged(OnResultListChanged o)
    {
        ResultPanel().UpdateLeaderboard();
    }

    public void OpenMainMenu()
    {
        // The interstitial is shown only when the provider reports one available.
        if (ChartboostProvider.Instance.HasInterstitial())
        {
            ChartboostProvider.Instance.ShowInterstitial();
        }
        // Leaving the room removes the race's objects.
        PhotonNetwork.LeaveRoom();
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToMainMenu);
    }
}
