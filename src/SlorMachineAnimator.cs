/*
 * Passes the slot item-randomized callback on to the in-game panel.
 */
using UnityEngine;

public class SlorMachineAnimator : MonoBehaviour {

	public UiPanel_InGame uiGame;

	public void OnItemRandomized(){
		uiGame.OnSlotAnimartionDone();
	}
}
