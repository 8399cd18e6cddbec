using UnityEngine;
using System;

//Stage phase of the current status
public enum StagePhaseList
{
	/// <summary>
	/// Each comment in this list describes the entry just above it, not the one below.
	/// </summary>
	Idle,
	//Free state for waiting game start events.
	Load,
	//Loading resource state (internal class has STEP) - Initialize rival target (Enemy generation has one step)
	Initial,
	//Waiting after target initialization ( Send the game start message to server )
	Sync,
	//Wait to receive the decision time to exercise ( Receive game start or Session Postpone )
	WaitFadeOut,
	//Fade out wait ( Initial load event show camera at first turn )
	CameraZoomIn,
	//lens focus ( At first turn or rotational camera zoom )
	SetOrbs,
	//Insert balls at given number ( Spawn balls at first time or continue Change balls )
	WaitDecideTurn,
	//Wait for the judge in cross touch balls
	WaitChangeTurn,
	//In ball changing action
	PlayerTurnStart,
	//Player action pick ball is on going
	PlayerTurnEnd,
	//Player action pick ball is end
	GameOver,
	//cancel the game logic process ( Trigger after game result effect is done )*/
	WaitShowBonus,
	//wait to show reward*/
	Release,
	//unload status
	Wait,
	/// <summary>
	/// These last entries have no description; their values come from position after Release.
	/// </summary>
	WaitEffect,
	WaitServerResponse,
	WaitItemEffect,
	PlayerShakeDice,
	EnemyShakeDice,
};
/*----------------------------------------------------------*/

/*State of the current system*/
public enum PartyTrackEvent
{
	/// <summary>
	/// Values are explicit and start at 2; LevelUp_NN equals NN, and nothing uses 0 or 1.
	/// </summary>
	LevelUp_02 = 2,
	LevelUp_03 = 3,
	LevelUp_04 = 4,
	LevelUp_05 = 5,
	LevelUp_06 = 6,
	LevelUp_07 = 7,
	LevelUp_08 = 8,
	LevelUp_09 = 9,
	LevelUp_10 = 10,
	LevelUp_11 = 11,
	LevelUp_12 = 12,
	LevelUp_13 = 13,
	LevelUp_14 = 14,
	LevelUp_15 = 15,
	BuyEmerald_001 = 16,
	BuyEmerald_006 = 17,
	BuyEmerald_014 = 18,
	BuyEmerald_030 = 19,
	BuyEmerald_050 = 20,
	BuyEmerald_120 = 21,
	BuyEmerald_180 = 22,
	BuyJuniorPackage_01 = 23,
	BuyJuniorPackage_02 = 24,
	TutorialComplete = 25,
	RegisterIDComplete = 26,
	FBBindingComplete = 27,
	/* Not set timepoint */
	NextDayLogin = 28,
	BuyJuniorPackageGold = 29,
	BuyOrbPackage = 30,
	BuyClothesPackage = 31,
	BuyJuniorPackage5Star = 32,
};

public enum ResultStarLevel
{
	/// <summary>
	/// StarLevel_1 is 0, so each value is one less than its star count.
	/// </summary>
	StarLevel_1,
	StarLevel_2,
	StarLevel_3
};
/*----------------------------------------------------------*/


[Serializable]
public enum ItemKind
{
	/// <summary>
	/// Values are explicit, so reordering the entries keeps each kind's number.
	/// </summary>
	None = 0,
	Smoke = 1,
	Perspective = 2,
	LastAttack = 3,
	Dice = 4,
	AddHP = 5,
	SubAP = 6,
	Vintage = 7,
	Reset = 8,
};

public enum BonusType
{
	MoneyBig,
	Diamond,
	Item,
	Dead,
	/// <summary>
	/// TypeLength is 4, the count of the bonus kinds above it; the TYPE_ values below are the
	/// server's reward_type codes.
	/// </summary>
	TypeLength,
	TYPE_ITEM = 1,
	TYPE_MONEY = 2,
	TYPE_CHARA = 3,
	TYPE_PROPERTY = 16,
};

public enum NodeType : byte
{
	/// <summary>
	/// Backed by byte, so values must stay within 0 to 255.
	/// </summary>
	Develop = 0,
	Regist = 1,
};
