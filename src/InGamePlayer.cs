/// <summary>
/// A racer as PlayerManager keeps it: bots carry their bootID, humans their Photon player ID.
/// </summary>
public class InGamePlayer
{
    public string playerName;
    public PlayerController controller;
    public string photonPlayerID;

    public InGamePlayer(string playerName, PlayerController controller, string photonPlayerID)
    {
        this.playerName = playerName;
        this.controller = controller;
        this.photonPlayerID = photonPlayerID;
    }
}
