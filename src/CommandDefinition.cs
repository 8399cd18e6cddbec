/*
 * Defines integer codes for stage rules, menu navigation, tutorial progress, battle scenes and
 * client messages. Most members carry explicit values, so other code compares the numbers
 * themselves, not declaration order. TutorialProgress and BattleSceneList have no explicit values,
 * so inserting or moving an entry renumbers every entry after it.
 */
using UnityEngine; 

/// <summary>
/// Values run 0 to 11 with no gaps, and Noraml is 0, so a zero-initialized field reads as Noraml.
/// </summary>
public enum StagePlayKind
{
	Noraml = 0,/* normal */
	SuperArmor = 1,/*harm to prevent the balls*/
	HellFire = 2,/*dice rolling impossible*/
	Blind = 3,/*blind*/
	ExtremePower = 4,/*all attributes increased by 20%*/
	TimeLimit = 5,/*declared in Setting the time constraints*/
	SeeThrough = 6,/*perspective*/
	LowClass = 7,/*High-class characters ineffective*/
	Poison = 8,/*poison*/
	Disorder = 9,
	Bonus1 = 10,/*bonus 1*/
	Bonus2 = 11,/*bonus 2*/
};

/// <summary>
/// Tutorial steps take 1 to 18, and the Select entries use much larger, unevenly spaced codes. The
/// enum therefore can't be walked by incrementing. No member has value 0, which is what a
/// default-initialized field holds.
/// </summary>
public enum GameFlowEvent
{
	Tutorial_001 = 1,
	Tutorial_002 = 2,
	Tutorial_003 = 3,
	Tutorial_004 = 4,
	Tutorial_005 = 5,
	Tutorial_006 = 6,
	Tutorial_007 = 7,
	Tutorial_008 = 8,
	Tutorial_009 = 9,
	Tutorial_010 = 10,
	Tutorial_011 = 11,
	Tutorial_012 = 12,
	Tutorial_013 = 13,
	Tutorial_014 = 14,
	Tutorial_015 = 15,
	Tutorial_016 = 16,
	Tutorial_017 = 17,
	Tutorial_018 = 18,
	SelectSingleStage = 100000,
	SelectTeamEdit = 20000,
	SelectGetCha = 30000,
	SelectVersusStage = 40000,
	SelectPost = 50020,
	SelectFAQ = 50030,
	SelectShopHot = 62000,
	SelectShopGold = 63000,
	SelectShopPet = 64000,
	SelectShopItem = 65000,
	SelectShopDice = 66000,
	SelectFriend = 70000,
	SelectBook = 90000,
	SelectPlayerTask = 210000,
	SelectPlayerItemBag = 210020,
	SelectPlayerRecoed = 210030,
};

/// <summary>
/// Implicit values 0 to 5 follow declaration order, ending with TutorialProgressComplete at 5.
/// </summary>
public enum TutorialProgress
{
	TutorialProgressBattle,
	TutorialProgressGachaStart,
	TutorialProgressTeamEdit,
	TutorialProgressCoinTree,
	TutorialProgressVersus,
	TutorialProgressComplete,
};

/// <summary>
/// Scene03 is 0 and Scene13 is 10, so a member's value is its scene number minus 3. Scene_Max is
/// 11, the count of the scenes before it.
/// </summary>
public enum BattleSceneList
{
	Scene03,
	Scene04,
	Scene05,
	Scene06,
	Scene07,
	Scene08,
	Scene09,
	Scene10,
	Scene11,
	Scene12,
	Scene13,
	Scene_Max,
};

// the packet type which the system using.
// please refer the document.
/****************************************/
public enum PacketType{
	/// <summary>
	/// A request mostly has an odd code, answered by the next even code: for example, UserLogin
	/// 1001 is answered by UserLoginRes 1002. The thousands digit groups related traffic, such as
	/// account messages in 1000s and battle rooms in 2000s.
	/// </summary>
	None = 0,
	UserLogin = 1001,
	UserLoginRes = 1002,
	UserRegister = 1003,
	UserRegisterRes = 1004,
	UserAccessBind = 1005,
	UserAccessBindRes = 1006,
	AppendFriends = 1007,
	AppendFriendsRes = 1008,
	FriendList = 1009,
	FriendListRes = 1010,
	UpdateUserMapStage = 1011,
	UpdateUserMapStageRes = 1012,
	UpdateUserWorldScore = 1013,
	UpdateUserWorldScoreRes = 1014,
	UpdateSingleStageScore = 1015,
	UpdateSingleStageRes = 1016,
	UserAskFarmingReq = 1017,
	ReplyUserFarmingRes = 1018,
	AdvanceTutorialProgressReq = 1019,
	AdvanceTutorialProgressRes = 1020,
	UpdateAttributeUnit = 1101,
	/// <summary>
	/// UserAskGameData has no single paired reply; seven reply codes, 1202 to 1208, follow it.
	/// </summary>
	UserAskGameData = 1201,
	ReplyUserRoleData = 1202,
	ReplyUserPetData = 1203,
	ReplyUserItemData = 1204,
	ReplyUserMapStageData = 1205,
	ReplyUserFriendData = 1206,
	ReplyUserRankingData = 1207,
	ReplyUserAttributeUnit = 1208,
	
	RoomList = 2001,
	RoomListRes = 2002,
	RoomOpen = 2003,
	RoomOpenRes = 2004,
	RoomJoin = 2005,
	RoomJoinRes = 2006,
	RoomLeave = 2007,
	RoomLeaveRes = 2008,
	RoommateData = 2009,
	RoommateDataRes = 2010,
	FightingValue = 2011,
	FightingValueRes = 2012,
	CheckConnect = 2013,
	CheckConnectRes = 2014,
	GameStart = 2015,
	GameStartRes = 2016,
	BeadTurn = 2017,
	BeadTurnRes = 2018,
	Attack = 2019,
	AttackRes = 2020,
	StepNumber = 2021,
	StepNumberRes = 2022,
	SendStepNumber = 2023,
	SendStepNumberRes = 2024,
	RoundEnd = 2025,
	RoundEndRes = 2026,
	UseItem = 2027,
	UseItemRes = 2028,
	UseDice = 2029,
	UseDiceRes = 2030,
	LaunchSkill = 2031,
	LaunchSkillRes = 2032,
	UseRatio = 2033,
	UseRatioRes = 2034,
	DiceStep = 2035,
	DiceStepRes = 2036,
	CloseBattleRoom = 2037,
	CloseBattleRoomRes = 2038,
	QuickBattle = 2101,
	QuickBattleRes = 2102,
	/// <summary>
	/// QuickBattleStart 2103 and AskQuickBattleTeam 2104 break the odd-request, even-reply pairing,
	/// so parity alone does not show a message's direction.
	/// </summary>
	QuickBattleStart = 2103,
	AskQuickBattleTeam = 2104,

	SinglePlayerStage = 2201,
	SinglePlayerStageRes = 2202,
	CheckSingleStageReq = 2203,
	CheckSingleStageRes = 2204,
	AskSingleStageListReq = 2205,
	ReplySingleStageList = 2206,
	AskQuickRankTariffListReq = 2207,
	ReplyQuickRankTariffList = 2208,
	AskSingleStageRewardList = 2209,
	ReplySingleStageRewardList = 2210,
	AskSingleStageRewardClearance = 2211,
	ReplySingleStageRewardClearance = 2212,
	
	StartBonusStage = 2301,
	StartBonusStageRes = 2302,
	ClearBonusStage = 2303,
	ClearBonusStageRes = 2304,
	
	AskLeaderboardPrizeReq = 2501,
	AskLeaderboardPrizeRes = 2502,
	
	AskLeaderboardRankingReq = 2503,
	AskLeaderboardRankingRes = 2504,

	MessageList = 3001,
	MessageListRes = 3002,
	MessageSend = 3003,
	MessageSendRes = 3004,
	MessageAction = 3005,
	MessageActionRes = 3006,

	ShoppingMallVersion = 3011,
	ShoppingMallVersionRes = 3012,
	ProductList = 3013,
	ProductListRes = 3014,
	ProductPurchase = 3015,
	ProductPurchaseRes = 3016,
	MissionList = 3017,
	MissionListRes = 3018,
	MissionExecution = 3019,
	MissionExecutionRes = 3020,
	
	GashaponRequest = 4001,
	GashaponResponses = 4002,
	GashaponMachineListReq = 4003,
	GashaponMachineListRes = 4004,

	FarmingHarvestRequest = 4101,
	FarmingHarvestResponses = 4102,
	FarmingFieldUnlockRequest = 4103,
	FarmingFieldUnlockResponses = 4104,

	FriendInvitedClaimRewardRequest = 4201,
	FriendInvitedClaimRewardResponses = 4202,
	TakeFriendClaimRewardRequest = 4203,
	TakeFriendClaimRewardResponses = 4204,

	UsePropsRequest = 5001,
	UsePropsResponses = 5002,

	/// <summary>
	/// Separate role, pet and item messages, 5103 to 5105, answer one synchronize request, and 5102
	/// is unused.
	/// </summary>
	SynchronizeRequest = 5101,
	SynchronizeUserRoleRes = 5103,
	SynchronizeUserPetRes = 5104,
	SynchronizeUserItemRes = 5105,

	EchoRequest = 8001,
	EchoRespons = 8002,
	ProgressLogReq = 8003,
	ProgressLogRes = 8004,

	ClientErrorMessage = 9000,
	CheckHashCodeReq = 9101,
	CheckHashCodeRes = 9102,

	AskServerPathRequest = 10001,
	AskServerPathRespons = 10002,
	AskServerMaintenanceRequest = 10003,
	AskServerMaintenanceRespons = 10004,
}
/****************************************/
