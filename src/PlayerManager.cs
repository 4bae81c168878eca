/*
 * Keeps the in-race player list and the finish-order result board as a singleton. Players are
 * matched by their Photon player id string; the local player is the entry whose id equals
 * PhotonNetwork.player.ID as text. Ranking and neighbour lookups sort by the x position of each
 * controller's transform, so larger x means further ahead. AddWinnner appends in call order and
 * raises OnResultListChanged; ResetPlayerManager clears both lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

//Own class data strucure - Player reperesentation in runner game
public class PlayerManager : MSingleton<PlayerManager> {
	public List<InGamePlayer> _inGamePlayers = new List<InGamePlayer>();
	public List<WinnerData> _resultBoard = new List<WinnerData>();

	public void ResetPlayerManager(){
		_resultBoard.Clear();
		_inGamePlayers.Clear();
	}
	
	//Adding new player - one can create new player and add him here
	public void AddNewInGamePlayer(InGamePlayer player){
		_inGamePlayers.Add(player);
	}
	
	//Simple check if player exite before remove him
	public void RemoveInGamePlayer(string photonPlayerID){
		// SingleOrDefault throws if two entries share an id, so ids must be unique in the list.
		InGamePlayer playerToRemove = _inGamePlayers.SingleOrDefault(o => o.photonPlayerID == photonPlayerID);
		if (playerToRemove != null){
			_inGamePlayers.Remove(playerToRemove);
		}
	}
	
	//Get player data representation
	public InGamePlayer GePlayer(string photonPlayerID){
		return _inGamePlayers.SingleOrDefault(o => o.photonPlayerID == photonPlayerID);
	}

	public List<InGamePlayer> GetCurrentLeaderBoard(){
		// Builds a new list each call; index 0 is the player with the largest x.
		return _inGamePlayers.OrderByDescending(o => o.controller.transform.position.x).ToList();
	}

	public PlayerRankStats GetRankStats(){

		int rank = 0;
		int playersInFront = 0;
		int playersBehind = 0;

		int playersCount = _inGamePlayers.Count;
		InGamePlayer player = _inGamePlayers.SingleOrDefault(o => o.photonPlayerID == PhotonNetwork.player.ID.ToString());
		if (player != null){
			// Example: four players with the local one third by x gives rank 3, playersBehind 4 -
			// 3 = 1 and playersInFront 4 - 1 - 1 = 2. Alone, the local player gets rank 1 with
			// both counts 0; if not found, rank stays 0.
			rank = GetCurrentLeaderBoard().IndexOf (player) + 1;
			if (playersCount > 1){
				playersBehind = playersCount - rank;
				playersInFront = playersCount - playersBehind - 1;
			}
		}

		return new PlayerRankStats(rank, playersInFront, playersBehind);
	}
	
	//Get list of all players
	public List<InGamePlayer> GetCurrentInGamePlayers(){
		// Returns the live list, so changes made by callers change the manager's state.
		return _inGamePlayers;
	}
	
	//Get player which is next to local player
	public InGamePlayer GetNextPlayer(float minimumDistacneFromLocalPlayer){
		// The local player must be in the list, otherwise GePlayer returns null and reading
		// controller throws.
		Vector3 localPlayerPosition = GePlayer(PhotonNetwork.player.ID.ToString()).controller.transform.position;
		
		List<InGamePlayer> AvailblePlayersAhead = _inGamePlayers
			.Where(o => o.photonPlayerID != PhotonNetwork.player.ID.ToString()) 		//not local user
			.Where(o => o.controller.transform.position.x > localPlayerPosition.x)  	//in front of local user
				.Where(o => Vector3.Distance(o.controller.transform.position, localPlayerPosition) > minimumDistacneFromLocalPlayer) //min distance to local to user
					.ToList();
		
		if (AvailblePlayersAhead == null || AvailblePlayersAhead.Count == 0)
			return null;
		
		// Among players ahead and farther than the minimum 3D distance, the smallest x is the
		// nearest one ahead.
		return AvailblePlayersAhead.OrderBy(o => o.controller.transform.position.x).First();
	}
	
	//Determine him by distance to local player, his distance in absloute value have to bee larger than minimumDistacneFromLocalPlayer
	public InGamePlayer GetPreviousPlayer(float minimumDistacneFromLocalPlayer){
		Vector3 localPlayerPosition = GePlayer(PhotonNetwork.player.ID.ToString()).controller.transform.position;
		
		List<InGamePlayer> AvailblePlayersBehind = _inGamePlayers
			.Where(o => o.photonPlayerID != PhotonNetwork.player.ID.ToString()) 		//not local user
				.Where(o => o.controller.transform.position.x < localPlayerPosition.x)  	//behind local user
					.Where(o => Vector3.Distance(o.controller.transform.position, localPlayerPosition) > minimumDistacneFromLocalPlayer) //min distance to local to user
						.ToList();
		
		if (AvailblePlayersBehind == null || AvailblePlayersBehind.Count == 0)
			return null;
		
		// Largest x among qualifying players behind is the nearest one behind.
		return AvailblePlayersBehind.OrderByDescending(o => o.controller.transform.position.x).First();
	}
	
	/// <summary>
	/// Includes only others strictly closer than area; throws if userID is not in the list.
	/// </summary>
	public List<InGamePlayer> GetPlayersInAreaOfUser(string userID, float area){
		Vector3 userPosition = GePlayer(userID).controller.transform.position;
		
		return _inGamePlayers
			.Where(o => o.photonPlayerID != userID)
				.Where(o => Vector3.Distance(o.controller.transform.position, userPosition) < area)
					.ToList();
	}
	
	public List<WinnerData> GetCurrentResultBoard(){
		return _resultBoard;
	}
	

	/// <summary>
	/// Only ids still in the in-game list are recorded, and the player stays in that list; calling
	/// twice adds two entries.
	/// </summary>
	public void AddWinnner(string photonPlayerID){
		InGamePlayer playerToRemove = _inGamePlayers.SingleOrDefault(o => o.photonPlayerID == photonPlayerID);
		if (playerToRemove != null){
			_resultBoard.Add(new WinnerData( photonPlayerID, 
			                                playerToRemove.playerName, 
			                                playerToRemove.controller.skinHeadID,
			                                playerToRemove.controller.skinBodyID,
			                                playerToRemove.controller.skinRocketID	
			                                ));

			QuickCall<OnResultListChanged>.Invoke(new OnResultListChanged());
		}
	}
	
}

/// <summary>
/// Rank is 1-based; 0 means the local player was not found.
/// </summary>
public class PlayerRankStats{
	public int rank;
	public int playersInFront;
	public int playersBehind;
	
	public PlayerRankStats(int rank, int playersInFront, int playersBehind){
		this.rank = rank;
		this.playersInFront = playersInFront;
		this.playersBehind = playersBehind;
	}
}


/// <summary>
/// Copies name and skin ids at the moment of finishing, so later changes to the player do not alter
/// the board.
/// </summary>
[Serializable]	
public class WinnerData{
	public string photonPlayerID;
	public string name;
	
	public int skinHeadID;
	public int skinBodyID;
	public int skinRocketID;
	
	public WinnerData(string photonPlayerID, string name, int skinHeadID, int skinBodyID, int skinRocketID){
		this.photonPlayerID = photonPlayerID;
		this.name = name;
		
		this.skinHeadID = skinHeadID;
	    this.skinBodyID = skinBodyID;
		this.skinRocketID = skinRocketID;
	}
}
