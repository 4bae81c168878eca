/*
 * In-race HUD. While shown it listens for game start and powerup pickups, places the finish line
 * at the race distance, shows countdown sprites, and maps up to four leaderboard entries onto
 * indicators along a 260-unit track. A collected powerup plays a slot animation on a button that
 * stays unclickable until OnSlotAnimartionDone. Pressing the button sends ActivateCurrentPowerup
 * and hides it again. The quit button opens the cancel popup with the game state's CancelGame as
 * the quit action.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using QUALARA;
using System.Linq;

[System.Serializable]
public class PowerupIconData 
{
	public PowerupType type;
	public string clipName;
}

public class UiPanel_InGame : QUALARA.MView<UiPanelType> 
{
	public override UiPanelType Type {
		get {
			return UiPanelType.InGame;
		}
	}


	public Transform finishRaceLine;
	public Text positionLabel;
	public Text totalPlayersLabel;
	public GameState_InGame sInGame;
	public List<PowerupIconData> powerupBtnData = new List<PowerupIconData>();
	public Animator counterAnimator;
	public Image counterImage;
	public List<PlayerIndicator> playerIndicators = new List<PlayerIndicator>();
	public Sprite[] sprites;
	public Color localIndicator;
	public Color remoteIndicator;
	public GameObject subcomponents;
	public Button powerupButton;
	public Animator SlotAnimator;
	public Text timer;


	//View functions
	public override void Show() 
    {
		base.Show();
		timer.text = "0";
		// Listeners are added on every Show and removed in Hide, so they exist only while the
		// panel is on screen.
		QuickCall<OnGameStarted>.RegisterListener(OnGameStarted);

		QuickCall<OnPowerupCollected>.RegisterListener(OnPowerupCollected);
		DisablePowerupButton();
	}

	public override void Hide() 
    {
		base.Hide();
		subcomponents.SetActive(false);
		QuickCall<OnGameStarted>.RemoveListner(OnGameStarted);
		QuickCall<OnPowerupCollected>.RemoveListner(OnPowerupCollected);
	}

    void OnGameStarted(OnGameStarted o)
    {
		subcomponents.SetActive(true);
		// Only x moves, so the finish line keeps its placed height and depth.
		finishRaceLine.position = new Vector3(Fasade.Instance.gameData.raceDistance, finishRaceLine.position.y, finishRaceLine.position.z);
	}
	
	public void UpdateStartRaceCounter(int spriteIndex) 
    {
		counterAnimator.Play("Show", 0, 0f);
		counterImage.enabled = true;
		// spriteIndex must be a valid index into sprites.
		counterImage.sprite = sprites[spriteIndex];
	}

	public void DisableStartRaceCounter() 
    {
		counterImage.enabled = false;
	}

	public void UpdateInGameLeaderBoard() 
    {
		var list = PlayerManager.Instance.GetCurrentLeaderBoard();
		float finishRace = Fasade.Instance.gameData.raceDistance;
		totalPlayersLabel.text = "/" + list.Count.ToString();
		// There are exactly four indicator slots: playerIndicators needs at least four entries,
		// and players past the fourth are not drawn.
		for(int i = 0; i < 4; i++) 
        {
			if(i < list.Count) 
            {
				float raceProgress = list[i].controller.transform.position.x * 100 / finishRace; //%
				// Percent of the race scaled to 260: a player at x 50 in a 200 race is at 25
				// percent, which gives y 65.
				float indicatorPos = raceProgress * 260f / 100f;
				// The local entry is found by comparing the stored ID string with the network
				// player ID; only that entry updates the position label.
				if(list[i].photonPlayerID == PhotonNetwork.player.ID.ToString()) 
                {
					positionLabel.text = (i + 1).ToString();
					playerIndicators[i].UpdateIndicator(localIndicator, list[i].playerName, indicatorPos);
				}
				else 
                {
					playerIndicators[i].UpdateIndicator(remoteIndicator, list[i].playerName, indicatorPos);
				}
				
			}
			else 
            {
				playerIndicators[i].Hide();

			}
		}

	}

	void OnPowerupCollected(OnPowerupCollected obj) 
    {
		// Returns null when no entry has this type, and throws if two entries do.
		var data = powerupBtnData.SingleOrDefault(o => o.type == obj.type);
		powerupButton.gameObject.SetActive(true);
		// The button is shown but not clickable until the slot animation reports it is done.
		powerupButton.interactable = false;
		SlotAnimator.Play(data.clipName, 0, 0f);
		SoundManager.Instance.PlaySingleSfx(E_SFX_Single.SlotsLoop);
	}

	public void OnSlotAnimartionDone() 
    {
		SoundManager.Instance.PauseSingleFx(E_SFX_Single.SlotsLoop);
		powerupButton.interactable = true;
	}

	public void OnButtonActivatePowerup() 
    {
		QuickCall<ActivateCurrentPowerup>.Invoke(new ActivateCurrentPowerup());
		DisablePowerupButton();
	}

	public void DisablePowerupButton() 
    {
		powerupButton.gameObject.SetActive(false);
	}

	public void OnButtonQut() 
    {
		PopupManager.Instance.CreatePopup(PopupType.CancelGame, new CancelGamePopupData(sInGame.CancelGame));
	}


}
