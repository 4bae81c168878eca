/*
 * Result screen: shows the finishing time and high-score badge, fills a four-row leaderboard with
 * names and skinned avatars from PlayerManager, and plays sounds when shown. Hiding clears the
 * time and avatars; the menu button defers to the result game state.
 */
using System.Collections.Generic;
using App.Bootstrap;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class UiPanel_Result :MView<UiPanelType>
{
    public override UiPanelType Type
    {
        get { return UiPanelType.Result; }
    }

    public Text timeLabel;
    public GameObject highscoreObject;

    public GameState_Result sResult;

    public void UpdateRaceTimeLabel(float raceTime, bool isHighScore)
    {
        // Uses the float's default text, e.g. 12.5 becomes "12.5s".
        timeLabel.text = raceTime + "s";
        highscoreObject.SetActive(isHighScore);
    }

    public override void OnHided()
    {
        timeLabel.text = string.Empty;
        // Hidden avatars are re-skinned and re-animated by the next UpdateLeaderboard.
        leaderboardAvatars.ForEach(o => o.gameObject.SetActive(false));
        base.OnHided();
    }

    public override void OnShowed()
    {
        base.OnShowed();

        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Shoot);
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.Aplause);
    }

    public List<Text> leaderboard = new List<Text>();
    public List<SkinHellper> leaderboardAvatars = new List<SkinHellper>();
    public Color enemyColor;
    public Color meColor;

    public void UpdateLeaderboard()
    {
        var boardInfo = PlayerManager.Instance.GetCurrentResultBoard();

        // Always four rows, so leaderboard and leaderboardAvatars need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            if (i < boardInfo.Count)
            {
                // The local player's row is found by comparing photonPlayerID with the Photon
                // player's ID as a string.
                leaderboard[i].color = boardInfo[i].photonPlayerID == PhotonNetwork.player.ID.ToString() ? meColor : enemyColor;
                leaderboard[i].text = boardInfo[i].name;

                // Only avatars not yet shown get a skin and animation, so repeated calls don't
                // restart them.
                if (!leaderboardAvatars[i].gameObject.activeSelf)
                {
                    var data = boardInfo[i];
                    leaderboardAvatars[i].ApplySkin(data.skinHeadID, data.skinBodyID, data.skinRocketID, true);
                    leaderboardAvatars[i].gameObject.SetActive(true);
                    // Plays the animator state named by the 1-based rank, "1" to "4", on layer 0
                    // from its start.
                    leaderboardAvatars[i].GetComponent<Animator>().Play((i+1).ToString(),0,0);
                }
            }
            else
            {
                leaderboard[i].text = "-";
                leaderboardAvatars[i].gameObject.SetActive(false);
            }
        }
    }

    public void OnButtonGoToMenu()
    {
        sResult.OpenMainMenu();
    }
}
