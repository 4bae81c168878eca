/*
 * Declares the enums the game shares: character movement states, the two play colors, several
 * groups of sound-effect identifiers, effect kinds and game state-machine transitions. Every
 * member has an explicit number, so any cast to or from int depends on those numbers and not on
 * declaration order.
 */
using UnityEngine;

public enum CharacterState{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4
}

public enum ColorType{
	Yellow = 0,
	Purple = 1
}

/// <summary>
/// The values are neither contiguous nor ascending, so casting an int yields a named member only
/// for 1 or 3.
/// </summary>
public enum E_SFX_Seqence{
	Scream = 3,
	Run = 1
}

public enum E_SFX_Single{
	BtnIn = 1,
	BtnOut = 2,
	CounterStart = 3,
	CounterEnd = 4,
	Shoot = 5,
	ReadySteadyGo = 6,
	EngineLoop = 7,
	SwitchColor = 8,
	Aplause = 9,
	MatchCollor = 10,
	WrongMove = 11,
	PowerupCollected = 12,
	SlotsLoop = 13,
	Explosion = 14,
	RocketLaunch = 15,
	Nitro = 16,
	Boost = 17,
	ActivatePowerup = 18,
	EyeBlink = 19,
	Winner = 20
}

public enum E_SfxRandomType{
	Eat = 1,
	Eat2 = 2
}

/// <summary>
/// Voice lines are numbered 0 to 55 with no gaps and grouped by topic with numbered variants, so
/// each int in that range maps to exactly one member.
/// </summary>
public enum E_SfxVoiceType{
	Magnet_1 = 0,
	Magnet_2 = 1,
	Magnet_3 = 2,
	DoubleScore_1 = 3,
	DoubleScore_2 = 4,
	DoubleScore_3 = 5,
	Laser_1 = 6,
	Laser_2 = 7,
	Laser_3 = 8,
	Laser_4 = 9,
	Rocket_1 = 10,
	Rocket_2 = 11,
	Rocket_3 = 12,
	Rocket_4 = 13,
	Shield_1 = 14,
	Shield_2 = 15,
	Shield_3 = 16,
	PurchaseDone_1 = 17,
	PurchaseDone_2 = 18,
	PurchaseDone_3 = 19,
	PurchaseDone_4 = 20,
	PurchaseFail_1 = 21,
	PurchaseFail_2 = 22,
	PurchaseFail_3 = 23,
	PurchaseFail_4 = 24,
	StartGame_1 = 25,
	StartGame_2 = 26,
	StartGame_3 = 27,
	StartGame_4 = 28,
	ShieldActivated = 29,
	Collect_Powerup_1 = 30,
	Collect_Powerup_2 = 31,
	Collect_Powerup_3 = 32,
	RandomMeat_1 = 33,
	RandomMeat_2 = 34,
	RandomMeat_3 = 35,
	HighScore_1 = 36,
	HighScore_2 = 37,
	HighScore_3 = 38,
	HighScore_4 = 39,
	GameOver_1 = 40,
	GameOver_2 = 41,
	GameOver_3 = 42,
	GameOver_4 = 43,
	Positive_1 = 44,
	Positive_2 = 45,
	Positive_3 = 46,
	Positive_4 = 47,
	Positive_5 = 48,
	Positive_6 = 49,
	GetHit_1 = 50,
	GetHit_2 = 51,
	GetHit_3 = 52,
	RoboRex_1 = 53,
	RoboRex_2 = 54,
	UnstoppableRex = 55
}

public enum FxType{
	Explosion = 0,
	Blast = 1
}

/// <summary>
/// Each member names the target of a game state-machine change.
/// </summary>
public enum GameFsmTransition{
	ToMainMenu = 0,
	ToSettings = 1,
	ToLobby = 2,
	ToGame = 3,
	ToResult = 4
}
