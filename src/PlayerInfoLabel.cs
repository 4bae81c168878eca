/*
 * Sets a player's name on a text mesh and hides the whole label for the local player.
 */
using UnityEngine;

public class PlayerInfoLabel : MonoBehaviour 
{
    public string playerName;
    public TextMesh playerNameLabel;

    public void Init(string name, bool isLocal)
    {
        playerName = name;
        playerNameLabel.text = name;

        if (isLocal)
        {
            gameObject.SetActive(false);
        }
    }
}
