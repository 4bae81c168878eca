/*
 * Runs the race. On entry it resets the player manager, listens for InGamePlayer messages and
 * creates the local racer through PhotonNetwork. On the master client only, it also creates one
 * bot for each free seat, then starts a four-step countdown coroutine. After the countdown the
 * master sends StartRaceRemotely to all clients via the server, and each client sets its own start
 * time when that call arrives. OnUpdateState then refreshes the leaderboard and the timer.
 * Finishes are broadcast the same way. Each client records an id only once, and only the local
 * human finish stores RaceTime and switches to the Result state. _isCurrent makes calls that
 * arrive outside this state do nothing.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Spawns the racers, counts down, starts the race on every client at once and collects the
/// finishers.
/// </summary>
public class GameState_InGame : GameFsmBaseState
{
    // Rivals' lanes above the terrain, handed out in turn.
    private static readonly float[] RivalLaneOffsets = { 0.5f, 1f, 1.5f };
    /// <summary>
    /// Reset on each entry and advanced once per rival, so the lanes cycle. The first rival gets
    /// 0.5, the second 1, the third 1.5, and a fourth would wrap back to 0.5.
    /// </summary>
    private static int _nextRivalLane;

    public float RaceTime { get; private set; }

    private bool _isCurrent;
    private bool _isRunning;
    private float _startTime;

    /// <summary>
    /// The local player flies on the terrain, where the gates spawn.
    /// </summary>
    public static CurveOffset GetOffset(bool isLocal)
    {
        if (isLocal)
        {
            return new CurveOffset(0, 1);
        }
        float offset = RivalLaneOffsets[_nextRivalLane % RivalLaneOffsets.Length];
        _nextRivalLane++;
        return new CurveOffset(offset, 1);
    }

    public override void OnEnterState(string fromState)
    {
        _isCurrent = true;
        _nextRivalLane = 0;
        PlayerManager.Instance.ResetPlayerManager();
        QuickCall<InGamePlayer>.RegisterListener(PlayerManager.Instance.AddNewInGamePlayer);
        Fasade.Instance.uiManager.SwitchPanel(UiPanelType.InGame);
        SoundManager.Instance.PlayMusic(MusicClipType.GamePlay);

        // The local racer is initialised with isBoot false, an empty key and the Photon player
        // name.
        CreatePlayer().NetworkInit(false, string.Empty, PhotonNetwork.playerName);
        if (PhotonNetwork.isMasterClient)
        {
            // Bots take the empty seats in order, as the lobby shows them.
            for (int k = 0; k < 4 - PhotonNetwork.room.PlayerCount; k++)
            {
                string key = "B" + (k + 1);
                // Each bot's name comes from the room property set when GameState_Lobby created
                // the room.
                CreatePlayer().NetworkInit(true, key, PhotonNetwork.room.CustomProperties[key].ToString());
            }
        }
        // Starting the coroutine by its name lets OnExitState stop it by the same name.
        StartCoroutine("StartRaceCounter");
    }

    public override void OnExitState(string toState)
    {
        _isCurrent = false;
        _isRunning = false;
        StopCoroutine("StartRaceCounter");
        // Clearing the counter here covers leaving partway through the countdown.
        InGamePanel().DisableStartRaceCounter();
        QuickCall<InGamePlayer>.RemoveListner(PlayerManager.Instance.AddNewInGamePlayer);
    }

    public override void OnUpdateState()
    {
        if (_isRunning)
        {
            var panel = InGamePanel();
            panel.UpdateInGameLeaderBoard();
            // The cast truncates, so 12.9 seconds shows as "12".
            panel.timer.text = ((int)(Time.time - _startTime)).ToString();
        }
    }

    public override void OnFixedUpdate()
    {
    }

    PlayerController CreatePlayer()
    {
        return PhotonNetwork.Instantiate("Player", Vector3.zero, Quaternion.identity, 0).GetComponent<PlayerController>();
    }

    UiPanel_InGame InGamePanel()
    {
        return Fasade.Instance.uiManager.GetPanel<UiPanel_InGame>(UiPanelType.InGame);
    }

    IEnumerator StartRaceCounter()
    {
        // Sprites 0 to 3 read 3, 2, 1, go.
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(1f);
            InGamePanel().UpdateStartRaceCounter(i);
            // Steps 0 to 2 play CounterStart and step 3 plays CounterEnd. Each sprite appears only
            // after a one-second wait.
            SoundManager.Instance.PlaySingleSfx(i < 3 ? E_SFX_Single.CounterStart : E_SFX_Single.CounterEnd);
        }
        if (PhotonNetwork.isMasterClient)
        {
            // AllViaServer sends the call back to the master too, so every client, the master
            // included, starts on the same server message.
            GetComponent<PhotonView>().RPC("StartRaceRemotely", PhotonTargets.AllViaServer);
        }
        // The "Go" sprite stays up for one more second.
        yield return new WaitForSeconds(1f);
        InGamePanel().DisableStartRaceCounter();
    }

    [PunRPC]
    public void StartRaceRemotely()
    {
        if (!_isCurrent)
        {
            return;
        }
        _startTime = Time.time;
        _isRunning = true;
        QuickCall<OnGameStarted>.Invoke(new OnGameStarted());
    }

    /// <summary>
    /// Also called for bots that finish after the local player, while the result shows.
    /// </summary>
    public void FinishGameForCurrentPlayer(string id, bool isBoot)
    {
        GetComponent<PhotonView>().RPC("FinishGameRemotely", PhotonTargets.AllViaServer, id, isBoot);
    }

    [PunRPC]
    public void FinishGameRemotely(string id, bool isBoot)
    {
        // The same id can be reported more than once, for example by repeated broadcasts, and only
        // its first arrival is recorded.
        if (PlayerManager.Instance.GetCurrentResultBoard().Any(o => o.photonPlayerID == id))
        {
            return;
        }
        PlayerManager.Instance.AddWinnner(id);
        // Bots can finish too; only the local human's own id stores the time and leaves for the
        // result screen.
        if (!isBoot && id == PhotonNetwork.player.ID.ToString())
        {
            RaceTime = Time.time - _startTime;
            QuickCall<OnRunDone>.Invoke(new OnRunDone());
            Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToResult);
        }
    }

    public void CancelGame()
    {
        // The run is ended and the room is left before returning to the menu.
        QuickCall<OnRunDone>.Invoke(new OnRunDone());
        PhotonNetwork.LeaveRoom();
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToMainMenu);
    }
}
