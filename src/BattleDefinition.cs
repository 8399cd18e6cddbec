using UnityEngine;

//Used for logic and display same cell of information.
/*attribute series*/
public enum TypeList
{
	/// <summary>
	/// Values run 0 to 3 in declaration order; reordering changes which colour each number means.
	/// </summary>
	Fire,/*red, Specific - fire*/
	Wood,/*green, Specific -wood*/
	Soil,/*yellow, Specific -earth*/
	Aqua,/*blue, Specific -water*/
};

public enum Race
{
	Human,/*Human person*/
	Demon,/*Demon attribute*/
	Robot,/*Machine attribute*/
	God,/*Divine attribute*/
	Ninja,/*Ninja attribute*/
	Angel,/*Angel attribute*/
};

public enum Rarity
{
	/// <summary>
	/// One is 0, so each value is one less than the rarity in the name; Eight is 7.
	/// </summary>
	One,/** level*/
	Two,/*** level*/
	Three,/***** level*/
	Four,/****** level*/
	Five,/******* level*/
	Six,/********* level*/
	Seven,/********** level*/
	Eight,/************ level*/
};

public enum CharacterType
{
	Power,/*Police type*/
	Witchery,/*Magic attribute*/
	Abnormal,/*Unusual attribute*/
	Recover,/*Recovery Properties*/
	Defense,/*Defensive attribute*/
	Balance,/*Physical attribute*/
	Speed,/*Speed attribute*/
	Chance,/*God of luck attribute*/
};

//hero's ID
public enum HeroList
{
	Common,/*Common character*/
	H00011001,/*Ming Xiao Qing*/
	H00021001,/*Cloud devil*/
	H00031001,/*Mu Qiao*/
	H00041001,/*Qi Anne*/
	H00051001,/*Dune*/
	H00061001,/*Fang Chun Wei*/
	H00071001,/*Zhuo Min*/
	H00081001,/*Dragon Knight*/
	H00111001,/*Axe cleave Robin*/
	H00131001,/*angel*/
};

public enum CharacterLevel
{
	/// <summary>
	/// Level_N equals N here, since Level_0 is 0.
	/// </summary>
	Level_0,
	Level_1,
	Level_2,
	Level_3,
	Level_4,
	Level_5,
};

public enum MonsterAttackLevel
{
	/// <summary>
	/// Attack_S1 is 0, so each value is one less than the number in its name.
	/// </summary>
	Attack_S1,/* Normal attack */
	Attack_S2,/* Skill attack 1 */
	Attack_S3 /* Skill attack 2 */
}

//value order amount of balls
public enum OrbAmountList
{
	/// <summary>
	/// Each name gives a count of 1 or 2 per colour; the 16 entries cover every mix, grouped by
	/// total: 4, then 5, 6, 7, 8. B2_G1_R2_Y1 is 6 and totals 6 orbs.
	/// </summary>
	B1_G1_R1_Y1,
	B2_G1_R1_Y1,
	B1_G2_R1_Y1,
	B1_G1_R2_Y1,
	B1_G1_R1_Y2,
	B2_G2_R1_Y1,
	B2_G1_R2_Y1,
	B2_G1_R1_Y2,
	B1_G2_R2_Y1,
	B1_G2_R1_Y2,
	B1_G1_R2_Y2,
	B2_G2_R2_Y1,
	B1_G2_R2_Y2,
	B2_G1_R2_Y2,
	B2_G2_R1_Y2,
	B2_G2_R2_Y2,
};

public enum EffKind
{
	HeroIn_Player = 0,/* to hero appears */
	HeroIn_Enemy = 1,/* boss appears */
	MonsterIn = 2,/* monster appears */
	MonsterOut = 3,/* monster disappears */
	/// <summary>
	/// Attack continues after MonsterOut, so it is 4, Hit 5 and Assign 6; None stays -1 although it
	/// is written last.
	/// </summary>
	Attack,/* Attack monsters */
	Hit,/* effect to role，like burn */
	Assign,/* assigned to the state of monsters */
	None = -1,
};

public enum EffActiveTiming
{
	Attack = 0,/* before skill attack */
	Hit,/* after skill attack */
	Assign,/* buff during battle */
};

public enum EffTarget
{
	Hero,/* impact to hero */
	Enemy,/* impact to boss */
	Monster,/* affected by monsters */
};
/*----------------------------------------------------------*/

/*state series*/
public enum ResourceType
{
	Hero,
	Monster,
	Dice,
	Item,
	Orb,
	Avater
};
/*----------------------------------------------------------*/

/*Skill series*/
public enum SkillID
{
	/// <summary>
	/// Values up to 44 are explicit; AddAtkAtLowHP takes 45, AnimalTrap 46, DefenceShield 47.
	/// </summary>
	None = 0,
	Poision = 1,/*poison*/
	Mist = 2,/*group*/
	Landmine = 3,/*blast*/
	AddAction = 4,/*additional action*/
	AddHP = 5,/*recover*/
	Burn = 6,/*burn*/
	BigBurn = 7,/*burn*/
	Confusion = 8,/*confusion*/
	BounseCoin = 9,/*replay*/
	Perspective = 10,/*perspective*/
	Revive = 11,/*repeat life*/
	ResistAbnormal = 12,/*抵抗状態*/
	Avoid = 13,/*avoid*/
	Restart = 14,/*restart*/
	ShakeUpOrbs = 15,/*change the order*/
	RemoveBuff = 16,/*Remove buff status*/
	AttackUpSmall = 17,/*transfix*/
	AttackUpMedium = 18,/*transfix*/
	AttackUpLarge = 19,/*transfix*/
	AttackDownSmall = 20,/*reduction of the strength*/
	AttackDownMedium = 21,/*reduction of the strength*/
	AttackDownLarge = 22,/*reduction of the strength*/
	DefenceUpSmall = 23,/*enhance defences*/
	DefenceUpMedium = 24,/*enhance defences*/
	DefenceUpLarge = 25,/*enhance defences*/
	DefenceDownSmall = 26,/*defense breach*/
	DefenceDownMedium = 27,/*defense breach*/
	DefenceDownLarge = 28,/*defense breach*/
	Reflection = 29,/*Rebound*/
	PoisonDice = 30,/*poisoned dice*/
	MarkOrb = 31,/*Tag balls - cold*/
	ChargeAtk = 32,/*charge*/
	Sleeping = 33,/*coma*/
	ChainHit = 34,/*chain behavior*/
	Blind = 35,/*Blind*/
	SealPetSkill = 36,/*seal all pets*/
	NormalAttack = 37,/*normal attack*/
	AdjustHP = 38,/*adjust HP*/
	AdjustAtk = 39,/*adjust attack power*/
	AdjustPoisionAtk = 40,
	AdjustBurnAtk = 41,
	AdjustChargeAtk = 42,
	AdjustHPRecoverUp = 43,
	AdjustReviveHPRecoverAmount = 44,
	AddAtkAtLowHP,
	AnimalTrap,
	DefenceShield,/* Shield of skill */
	/// <summary>
	/// AllSkill is set far outside the 0 to 47 range, so it never collides with a single skill
	/// value.
	/// </summary>
	AllSkill = 99999,
};


public enum SkillTriggerTiming
{
	BattleStart,
	Attacking,		// monster attack
	PlayerActive,	// skill active
};

//skill active timing
public enum SkillActiveTiming
{
	BattleStart,/*start*/
	RoundStart,/*start of game round*/
	Attacking,/*monster attack*/
	AttackEnd,/*after monster attack*/
	RoundEnd,/*when game round end*/
	TurnOne,/*changed order during the game round (1 time)*/
	TurnTwo,/*changed order during the game round (2 time)*/
	TurnPair,/*changed triple orb - more than 2 time*/
	SelectOrb,/*after role moves balls*/
	Damaged,/*after damaged by monster*/
	SetOrb,/*set given balls during assigning*/
	Death,/*died already*/
	SkillDamage,/*damaged by skill*/
	ActiveSkill,/*activity skill*/
	AttackMiss,/*failed to attack*/
}

public enum SKillValidRound
{
	/// <summary>
	/// Every is -1 and None 0; each other value is twice the rounds in its name, so Round_3_5 is 7
	/// and Round_Max is 32.
	/// </summary>
	Round_Every = -1,
	Round_None = 0,
	Round_0_5,
	Round_1_0,
	Round_1_5,
	Round_2_0,
	Round_2_5,
	Round_3_0,
	Round_3_5,
	Round_4_0,
	Round_4_5,
	Round_5_0,
	Round_5_5,
	Round_6_0,
	Round_6_5,
	Round_7_0,
	Round_7_5,
	Round_8_0,
	Round_8_5,
	Round_9_0,
	Round_9_5,
	Round_10_0,
	Round_10_5,
	Round_11_0,
	Round_11_5,
	Round_12_0,
	Round_12_5,
	Round_13_0,
	Round_13_5,
	Round_14_0,
	Round_14_5,
	Round_15_0,
	Round_15_5,
	Round_Max,
};

// skill active count
public enum SkillActiveCount
{
	/// <summary>
	/// The two negative values are special cases; Count_N equals N and Count_Max is 15.
	/// </summary>
	Count_EveryTime = -2,
	Count_Unlimit = -1,
	Count_None = 0,
	Count_1,
	Count_2,
	Count_3,
	Count_4,
	Count_5,
	Count_6,
	Count_7,
	Count_8,
	Count_9,
	Count_10,
	Count_11,
	Count_12,
	Count_13,
	Count_14,
	Count_Max,
}

public enum SkillActiveRoundTime
{
	Current,		// this turn
	NextEnemy,		// next enemy player
	Next,			// next player
	AfterNextEnemy, // next enemy player after next
	AfterNext,		// next player after next
}


public enum SkillSuperpositionKind
{
	None,	// not superposition
	Yes,	// superposition
	Reset,	// superposition with reset
}
/*----------------------------------------------------------*/
