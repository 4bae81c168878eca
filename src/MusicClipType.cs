/*
 * Names the gameplay and menu music clip kinds by explicit value.
 */
using UnityEngine;

public enum MusicClipType{
	GamePlay = 1,
	Menu = 2
}
