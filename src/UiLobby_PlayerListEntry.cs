/*
 * Shows one lobby name. A null or empty name becomes "?" in the remote colour, and a name gets the
 * local colour only when isLocalPlayer is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLobby_PlayerListEntry : MonoBehaviour {

	public Color localPlayerColor;
	public Color remotePlayerColor;
	public Text playerNameLabel;

	public void RefreshEntry(string playerName, bool isLocalPlayer) {
		if(string.IsNullOrEmpty(playerName)) {
			playerNameLabel.text = "?";
			playerNameLabel.color = remotePlayerColor;
		}
		else if(isLocalPlayer) {
			playerNameLabel.text = playerName;
			playerNameLabel.color = localPlayerColor;
		}
		else {
			playerNameLabel.text = playerName;
			playerNameLabel.color = remotePlayerColor;
		}
    }
}
