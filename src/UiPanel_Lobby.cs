/*
 * Lobby panel with four slots. The first slots take the room's connected players, sorted by
 * nickname in descending order. Each remaining slot shows the next name from the room properties
 * "B1" to "B4" in order. Only the master client sees the start button; other clients see a waiting
 * message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using QUALARA;

public class UiPanel_Lobby : QUALARA.MView<UiPanelType> {

	public override UiPanelType Type {
		get {
			return UiPanelType.Lobby;
		}
	}

	public GameState_Lobby sLobby;
	public Text infoLabel;
	public GameObject btnStart;
	public Text connectionsLabel;
	public List<UiLobby_PlayerListEntry> playerEntries = new List<UiLobby_PlayerListEntry>();

	public void UpdateUI() 
    {
		string[] strings = new string[4];
		strings[0] = PhotonNetwork.room.CustomProperties["B1"].ToString();
		strings[1] = PhotonNetwork.room.CustomProperties["B2"].ToString();
		strings[2] = PhotonNetwork.room.CustomProperties["B3"].ToString();
		strings[3] = PhotonNetwork.room.CustomProperties["B4"].ToString();
        int locals = 0;
		infoLabel.text = PhotonNetwork.isMasterClient ? string.Empty : "Waiting for master client to start...";
		btnStart.SetActive(PhotonNetwork.isMasterClient);
		connectionsLabel.text = "4 / 4";
		// Sorting by nickname gives every client the same order for the connected players.
		PhotonPlayer[] playerList = PhotonNetwork.playerList.OrderByDescending(o => o.NickName).ToArray();
		for(int i = 0; i < 4; i++) 
        {
			if(i < PhotonNetwork.room.PlayerCount) 
            {
				playerEntries[i].RefreshEntry(playerList[i].NickName, playerList[i].IsLocal);
			}
			else 
            {
				// locals counts only the empty slots: with two players, the third and fourth slots
				// show the "B1" and "B2" names.
				playerEntries[i].RefreshEntry(strings[locals], false);
				locals++;
			}
		}
	}

    public void OnButtonPlay() 
    {
		sLobby.StartGame();
	}

	public void OnButtonMenu() 
    {
		sLobby.BackToMenu();
	}

}
