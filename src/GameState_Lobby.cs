/*
 * Handles the lobby screen. On entry it shows the lobby panel and a waiting popup, then either
 * joins a random room or connects first. The OnConnectedToMaster, OnPhotonRandomJoinFailed and
 * OnJoinedRoom callbacks carry the flow on: connect, then join, and if no room is found, create
 * one. _isCurrent makes these callbacks do nothing once another state is active. The waiting
 * popup's remover is called once, either on joining or on exit. Only the master client can start
 * the race, which moves every client to the game state.
 */
using System;
using UnityEngine;

/// <summary>
/// Connects, joins a random room or creates one whose B1 to B4 properties name the bots, and
/// starts the race for every client.
/// </summary>
public class GameState_Lobby : GameFsmBaseState
{
    private bool _isCurrent;
    /// <summary>
    /// Holds the remover returned by CreateWaitingPopup, and is set back to null after use so it is
    /// never called twice.
    /// </summary>
    private Action _removeWaitingPopup;

    public override void OnEnterState(string fromState)
    {
        _isCurrent = true;
        Fasade.Instance.uiManager.SwitchPanel(UiPanelType.Lobby);
        _removeWaitingPopup = PopupManager.Instance.CreateWaitingPopup("Connecting...");
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.JoinRandomRoom();
        }
        else
        {
            // Passes "1" as the game version when connecting.
            PhotonNetwork.ConnectUsingSettings("1");
        }
    }

    public override void OnExitState(string toState)
    {
        _isCurrent = false;
        RemoveWaitingPopup();
    }

    public override void OnUpdateState()
    {
    }

    public override void OnFixedUpdate()
    {
    }

    void RemoveWaitingPopup()
    {
        if (_removeWaitingPopup != null)
        {
            _removeWaitingPopup();
            _removeWaitingPopup = null;
        }
    }

    void OnConnectedToMaster()
    {
        if (_isCurrent)
        {
            PhotonNetwork.JoinRandomRoom();
        }
    }

    void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        if (!_isCurrent)
        {
            return;
        }
        var properties = new ExitGames.Client.Photon.Hashtable();
        for (int i = 1; i <= 4; i++)
        {
            // The host fills all four bot names up front. GameState_InGame later reads B1 onward
            // for however many seats stay empty.
            properties.Add("B" + i, NameRandomizer.Instance.GetRandomName());
        }
        // A null room name lets the server choose one.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 4, CustomRoomProperties = properties }, TypedLobby.Default);
    }

    void OnJoinedRoom()
    {
        if (_isCurrent)
        {
            RemoveWaitingPopup();
            UpdateLobbyPanel();
        }
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        // UpdateLobbyPanel does the _isCurrent and room checks itself.
        UpdateLobbyPanel();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        UpdateLobbyPanel();
    }

    void UpdateLobbyPanel()
    {
        if (_isCurrent && PhotonNetwork.inRoom)
        {
            Fasade.Instance.uiManager.GetPanel<UiPanel_Lobby>(UiPanelType.Lobby).UpdateUI();
        }
    }

    public void StartGame()
    {
        if (PhotonNetwork.isMasterClient)
        {
            // Other clients return without sending anything; the RPC reaches every client, the
            // master included, through the server.
            GetComponent<PhotonView>().RPC("StartGameRemotely", PhotonTargets.AllViaServer);
        }
    }

    [PunRPC]
    public void StartGameRemotely()
    {
        if (_isCurrent)
        {
            Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToGame);
        }
    }

    public void BackToMenu()
    {
        if (PhotonNetwork.inRoom)
        {
            PhotonNetwork.LeaveRoom();
        }
        Fasade.Instance.gameplayManager.FsmTransition(GameFsmTransition.ToMainMenu);
    }
}
