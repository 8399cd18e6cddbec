/*
 * An opponent AI driven by Unity's per-frame Update. Start loads per-stage memory and forgetting
 * settings and per-round turn-end rates. Each frame, Update ages the orbs the AI remembers. On the
 * enemy's turn it then uses an item, flips a covered orb, or ends the turn. Remembered orbs live
 * in two lists: m_SaveOrbList, filled by AddSaveOrb, and m_PerspectiveOrbList, filled by
 * SetPerspectiveOrb. Decisions leave only through events, and callers report the other side's
 * actions through the Request* methods, which raise the success events. Each action waits for a
 * random 1.00–1.50 s delay, so the first and second orb of a turn are picked on separate ticks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 自分ターン中の相手AIの処理をまとめクラス
/// </summary>
public class AIProcess : MonoBehaviour {

	/// <summary>
	/// Cached in Start; Update reads turn, round and mode state through its m_StageData.
	/// </summary>
	StageManager m_StageManager;
	AISetting m_AISetting;
	/// <summary>
	/// Round settings: the covered-orb counts in m_RemainOrbs and the turn-end rates copied into
	/// m_ChangeRate.
	/// </summary>
	AIRoundSetting m_AIRoundSetting;
	
	/// <summary>
	/// Seen orbs, newest at index 0. An entry with validTime -1 has no countdown. Entries pushed
	/// past m_SaveOrbsCnt get a countdown and are dropped when it reaches 0.
	/// </summary>
	public List<CAISaveOrbs> m_SaveOrbList = new List<CAISaveOrbs>();
	/// <summary>
	/// Orbs shown by the Perspective item, each with rate 100 and validTime -1; Update does not age
	/// them. ClearPerspectiveOrb moves them into m_SaveOrbList.
	/// </summary>
	public List<CAISaveOrbs> m_PerspectiveOrbList = new List<CAISaveOrbs>();
	/// <summary>
	/// Number of newest entries kept without a countdown; Start overwrites it with the stage's
	/// OrbAmount.
	/// </summary>
	int m_SaveOrbsCnt = 3;
	/// <summary>
	/// Factor applied to the remaining time of older entries each time AddSaveOrb overflows the
	/// list.
	/// </summary>
	float m_ForgetMultiple = 0.5f;
	/// <summary>
	/// Percent chance, tested as a 0–100 roll &lt;= rate, that the second pick uses the real pair
	/// of the first orb even when the AI does not remember it.
	/// </summary>
	int m_CheatRate = 30;
	/// <summary>
	/// Recall chance by remaining time: above m_RememberTime[1] uses [0], above m_RememberTime[2]
	/// uses [1], above 0 uses [2]. With the defaults, 12 s left gives 70, 7 s gives 50 and 3 s
	/// gives 10.
	/// </summary>
	int[] m_RememberRate = new int[3] { 70, 50, 10 };
	/// <summary>
	/// Index 0 is the countdown start given by AddSaveOrb; indexes 1 and 2 are the tier limits used
	/// in Update.
	/// </summary>
	int[] m_RememberTime = new int[3] { 15, 10, 5 };
	/// <summary>
	/// One covered-orb count per round setting. When the board's covered count equals one of these,
	/// that setting's rates are loaded.
	/// </summary>
	int[] m_RemainOrbs;
	/// <summary>
	/// Turn-end chances, indexed by (covered orbs − AP − 2).
	/// </summary>
	int[] m_ChangeRate;
	/// <summary>
	/// Set in versus when total_timers is below 5. It turns off items, Perspective memory and
	/// first-pick pair lookups.
	/// </summary>
	bool m_isVeryEasy = false;
	/// <summary>
	/// Pair found by GetSavePairOrbs: [0] is flipped first, [1] on the next tick, and each is reset
	/// to -1 once used.
	/// </summary>
	int[] m_PairOrbs = new int[2] {-1, -1};
	/// <summary>
	/// IDs of the first and second picks. The first is -1 when it came from a remembered pair,
	/// because orb is not set on that path.
	/// </summary>
	int[] m_LastTurnOrbs = new int[2] { -1, -1 };
	/// <summary>
	/// While this is not -1, Update makes no pick; RequestDiscoverOrb resets it when the matching
	/// orb is reported.
	/// </summary>
	int m_SelectOrb = -1;
	bool m_canTurnOrb = false;
	bool m_isTurnPair = false;
	/// <summary>
	/// Set by AITurnOverOrb. Until something has been flipped this turn, no rate-based turn end is
	/// allowed.
	/// </summary>
	bool m_hasTurnOrb = false;
	/// <summary>
	/// Item use is pending. Update only counts down the delay, then calls SendUseItem.
	/// </summary>
	bool m_isUseItem = false;
	/// <summary>
	/// Set after a second pick. It permits a turn end in the ExtremePower and very-easy rules.
	/// </summary>
	bool m_isTurnEnd = false;
	/// <summary>
	/// Delay in seconds before the next action; 0 means no delay is armed yet.
	/// </summary>
	float m_WaitTurnOverTime = 0f;

	/// <summary>
	/// Each event is raised only after a null check, so having no subscriber is allowed.
	/// </summary>
	public event EventHandler<OnGetRatioResponseArgs> OnGetRatioResponse;
	public event EventHandler<OnGetEnemyDiscoverOrbArgs> OnGetEnemyDiscoverOrb;
	public event EventHandler<OnGetEnemyPhaseIndexArgs> OnGetEnemyPhaseIndex;
	public event EventHandler<OnGetEnemyUseItemArgs> OnGetEnemyUseItem;
	public event EventHandler<OnGetDiceArgs> OnGetDice;
	/// <summary>
	/// The *Success events below are raised by the Request* methods when the other side's actions
	/// are reported.
	/// </summary>
	public event EventHandler OnRequestDiscoverOrbSuccess;
	public event EventHandler OnRequestSendPhaseSuccess;
	public event EventHandler OnRequestEndRoundSuccess;
	public event EventHandler OnRequestAttackSuccess;
	public event EventHandler OnRequestUseItemSuccess;
	/// <summary>
	/// Raised by SendEndRound when the AI decides to end its turn.
	/// </summary>
	public event EventHandler OnGetEnemyEndRound;

	void Start()
	{
		m_StageManager = MonoSingleton<StageManager>.Instance;
		m_AIRoundSetting = AIRoundSetting.Load();

		// Outside versus, the stage index is the stage string mod 100, so "1203" gives 3.
		// int.Parse throws if the string is not numeric.
		int stage = int.Parse(MonoSingleton<Player>.Instance.m_CurrentPlayingStage) % 100;
		if ( m_StageManager.m_isVersus )
		{
			m_AISetting = AISetting.VersusLoad();
			// In versus, the remote account level is used directly as the StageAIList index, so it
			// must be in range.
			stage = MonoSingleton<Player>.Instance.m_RemoteData.account_level;

			// TotalTimersが5未満の場合は超ビギナー
			m_isVeryEasy = false;
			if ( MonoSingleton<Player>.Instance.m_RemoteData.standing_data.total_timers < 5 )
			{
				m_isVeryEasy = true;
			}
		}
		else
		{
			m_AISetting = AISetting.SingleLoad();
		}

		m_SaveOrbsCnt = (int)m_AISetting.StageAIList[stage].OrbAmount;
		m_ForgetMultiple = m_AISetting.StageAIList[stage].ForgetMultiple;
		m_CheatRate = (int)m_AISetting.StageAIList[stage].CheatRate;
		// Only three values are copied, which is the default array length, so each stage entry
		// needs at least three.
		for ( int i = 0; i < m_RememberRate.Length; i++ )
			m_RememberRate[i] = (int)m_AISetting.StageAIList[stage].RememberRate[i];
		for ( int i = 0; i < m_RememberTime.Length; i++ )
			m_RememberTime[i] = (int)m_AISetting.StageAIList[stage].RememberTime[i];

		int roundCnt = m_AIRoundSetting.RoundSettingList.Count;
		m_RemainOrbs = new int[roundCnt];
		for ( int i = 0; i < roundCnt; i++ )
			m_RemainOrbs[i] = (int)m_AIRoundSetting.RoundSettingList[i].RemainOrb;

		// 1Roundの変更率の配列を確保
		if ( roundCnt > 0 )
		{
			// m_ChangeRate is sized from the first round. Update later copies other rounds' Rate
			// arrays into it by index, so those must not be longer. With no rounds it stays null.
			int rateCnt = m_AIRoundSetting.RoundSettingList[0].Rate.Length;
			m_ChangeRate = new int[rateCnt];
			for ( int i = 0; i < rateCnt; i++ )
				m_ChangeRate[i] = (int)m_AIRoundSetting.RoundSettingList[0].Rate[i];
		}
	}

	void Update()
	{
		// 覚えているオーブ更新、記憶時間超えると忘れ記憶率変更
		if ( m_SaveOrbList.Count > 0 )
		{
			// Only entries with a running countdown are aged; their recall tier is recomputed from
			// the time left.
			for ( int i = 0; i < m_SaveOrbList.Count; i++ )
			{
				if ( m_SaveOrbList[i].validTime != -1f && m_SaveOrbList[i].validTime > 0f )
				{
					m_SaveOrbList[i].validTime -= Time.deltaTime;
					if ( m_SaveOrbList[i].validTime <= 0f )
						m_SaveOrbList[i].validTime = 0f;

					if ( m_SaveOrbList[i].validTime > m_RememberTime[1] )
						m_SaveOrbList[i].rate = m_RememberRate[0];
					else if ( m_SaveOrbList[i].validTime > m_RememberTime[2] )
						m_SaveOrbList[i].rate = m_RememberRate[1];
					else if ( m_SaveOrbList[i].validTime > 0f )
						m_SaveOrbList[i].rate = m_RememberRate[2];
				}
			}
			// 記憶タイムが0なら掛ちていたことを忘れる
			for ( int i = 0; i < m_SaveOrbList.Count; i++ )
			{
				// Entries whose countdown reached 0 are forgotten.
				if ( m_SaveOrbList[i].validTime == 0f )
					m_SaveOrbList.Remove ( m_SaveOrbList[i] );
			}
		}

		// 通信対戦で接続中かつネットワーク使用中は行わない。
		if ( m_StageManager.m_isVersus && !m_StageManager.IsLostConnect() && MonoSingleton<StageManager>.Instance.m_BattleEventProc.IsUseNetwork())
			return;

		// AIのサイコロのフラグも一緒で！★
		if ( m_StageManager.m_StageData.CanEnemyShakeDiceFlag() )
		{
			// The flag is cleared before SendPhase, so phase 18 is sent once each time the flag is
			// raised.
			m_StageManager.m_StageData.SetEnemyShakeDiceFlag( false );
			SendPhase( 18 );  // トレーニングのAIに元から宣言されてたStageDataのサイコロの処理★
		}

		// 自分のターンではない
		if ( !m_StageManager.m_StageData.IsEnemyTurn() )
		{
			// hasTurnOrbをfalseにしないと、次void Upadteに入った際に落とさなかったことで問題が起こる★
			if ( m_hasTurnOrb ) m_hasTurnOrb = false;
			return;
		}

		if ( !m_StageManager.m_StageData.CanTurnOrbFlag() )
			return;

		// The character this AI plays; its AP, item, HP and held orbs drive every choice below.
		PlayerCharacter player_1p = m_StageManager.m_StageData.GetEnemy();
		int enemyAP = player_1p.m_CurrentActionPoint;
		int coverCnt = GetCoverOrbsCount();

		// ターンオーバーの時間を設定★
		if ( m_WaitTurnOverTime == 0f )
		{
			// Each random draw reseeds from a new Guid hash. Range(100, 151) yields 100–150, so
			// the delay is 1.00–1.50 s.
			Guid guid = Guid.NewGuid();
			UnityEngine.Random.seed = guid.GetHashCode();
			m_WaitTurnOverTime = UnityEngine.Random.Range( 100, 151 ) / 100f;
		}

		// Only Perspective and AddHP arm m_isUseItem here; Dice rolls at once and then arms it.
		switch ( player_1p.m_ItemKind )
		{
		case ItemKind.None:
			break;
		case ItemKind.Smoke:
			break;
		case ItemKind.Perspective:
			int pAmount = player_1p.m_Item.GetComponent<ItemPerspective>().m_Amount;
			int saveCnt = m_SaveOrbList.Count + m_PerspectiveOrbList.Count;
			if ( saveCnt > m_SaveOrbsCnt ) saveCnt = m_SaveOrbsCnt;
			// Perspective is used when AP is above 4, fewer than 4 orbs are remembered (capped at
			// m_SaveOrbsCnt), and at least the item's amount of orbs are covered.
			if ( !player_1p.m_isItemUsed && enemyAP > 4 && saveCnt < 4 && coverCnt >= pAmount && !m_isUseItem )
			{
				// APに余裕があり覚えているオーブが少ない時に使用する★
				m_isUseItem = true;
			}
			break;
		case ItemKind.LastAttack:
			break;
		case ItemKind.Dice:
			// Dice rolls when the covered orbs outnumber AP by 1 to 4 and fewer than 8 are
			// covered. With 7 covered and AP 4 the gap is 3, so it rolls. With 5 covered and AP 5
			// it does not.
			if ( !player_1p.m_isItemUsed && coverCnt < 8 && coverCnt > enemyAP && (coverCnt - enemyAP) <= 4 && !m_isUseItem
				 && !( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower
					 || (m_StageManager.m_isVersus && m_StageManager.IsLostConnect() && !MonoSingleton<SocketNetManager>.Instance.m_EnemyIsAI)
					 || m_isVeryEasy ) )
			{
				// 残りオーブとAPの差が小さい時にサイコロを使う★
				RequestDice();
				m_isUseItem = true;
			}
			break;
		case ItemKind.AddHP:
			// AddHP is used at 60% HP or less; with a maximum of 100, that means 60 or below.
			if ( !player_1p.m_isItemUsed && player_1p.m_CurrentHealthPoint <= player_1p.m_GamePlayerInfo.maxHealthPoint * 0.6f && !m_isUseItem )
			{
				// 体力が6割以下になったら使用する★
				m_isUseItem = true;
			}
			break;
		case ItemKind.SubAP:
			break;
		case ItemKind.Vintage:
			break;
		}

		// 一部のモード（闇の力、設定画面の初心者マーク有り）や後半通信マッチングしていないかつ相手AIが無効の場合はアイテムを使わない
		if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower
			 || (m_StageManager.m_isVersus && m_StageManager.IsLostConnect() && !MonoSingleton<SocketNetManager>.Instance.m_EnemyIsAI)
			 || m_isVeryEasy )
		{
			m_isUseItem = false;
		}

		// まずはアイテムを使う★
		if ( m_isUseItem )
		{
			// Item use consumes the delay. Once sent, m_WaitTurnOverTime is 0, so the next frame
			// arms a fresh delay for a flip.
			if ( m_WaitTurnOverTime > 0f )
			{
				m_WaitTurnOverTime -= Time.deltaTime;
				if ( m_WaitTurnOverTime <= 0f )
				{
					m_WaitTurnOverTime = 0f;
					m_isUseItem = false;
					SendUseItem();
				}
			}
			return;
		}

		if ( m_SelectOrb != -1 )
			return;

		// オーブをターンオーバーする★
		if ( m_WaitTurnOverTime > 0f )
		{
			m_WaitTurnOverTime -= Time.deltaTime;

			if ( m_WaitTurnOverTime <= 0f )
			{
				m_WaitTurnOverTime = 0f;
				m_canTurnOrb = true;
			}
		}

		if ( !m_canTurnOrb )
			return;

		m_canTurnOrb = false;
		bool findFlag = false;

		bool isEnemyTurnEnd = false;
		// Finds the round whose covered count matches and loads its rates. If none matches,
		// findFlag stays false and no rate-based end happens.
		for ( int i = 0; i < m_RemainOrbs.Length; i++ )
		{
			if ( coverCnt == m_RemainOrbs[i] )
			{
				for ( int j = 0; j < m_AIRoundSetting.RoundSettingList[i].Rate.Length; j++ )
				{
					m_ChangeRate[j] = (int)m_AIRoundSetting.RoundSettingList[i].Rate[j];
				}
				findFlag = true;
				break;
			}
		}
		// With 10 covered and AP 6, num is 4, so m_ChangeRate[2] is used. The roll is 0–100 and
		// ends the turn when roll <= rate, so rate 100 always ends it and rate 0 still ends it 1
		// time in 101.
		if ( findFlag && coverCnt > enemyAP )
		{
			int num = coverCnt - enemyAP;
			if ( num >= 2 && num < m_ChangeRate.Length + 2 )
			{
				Guid guid = Guid.NewGuid();
				UnityEngine.Random.seed = guid.GetHashCode();
				int rand = UnityEngine.Random.Range( 0, 100 + 1 );
				int nowRate = m_ChangeRate[num - 2];
				if ( rand <= nowRate )
				{
					isEnemyTurnEnd = true;
				}
			}
		}
		// まだオーブをめくっていない場合は、ターンエンドしない
		if ( !m_hasTurnOrb )
		{
			// The turn never ends before the first flip of this turn.
			isEnemyTurnEnd = false;
		}
		else
		{
			// 闇の力モードでアイテム未使用で出る場合にターンチェンジ
			if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower )
			{
				float round = m_StageManager.m_StageData.GetNowRound();
				// In ExtremePower rounds 0.5 and 2.5, the turn ends only after a second pick. From
				// 5.5 on, this rule never ends it. In other rounds it ends once anything is
				// flipped.
				if ( round == 0.5f || round == 2.5f || round >= 5.5f )
				{
					if ( round <= 2.5f && m_isTurnEnd )
					{
						m_isTurnEnd = false;
						isEnemyTurnEnd = true;
					}
					else
						isEnemyTurnEnd = false;
				}
				else
					isEnemyTurnEnd = true;
			}

			// 超ビギナーモード
			if ( m_isVeryEasy )
			{
				float round = m_StageManager.m_StageData.GetNowRound();
				// Very easy drops the rate result. After a second pick, round 0.5 ends the turn.
				// Other rounds end it about half the time, and only when AP is 5 or less and more
				// than 2 orbs are covered.
				isEnemyTurnEnd = false;
				if ( m_isTurnEnd )
				{
					if ( round == 0.5f )
					{
						m_isTurnEnd = false;
						isEnemyTurnEnd = true;
					}
					else
					{
						Guid guid = Guid.NewGuid();
						UnityEngine.Random.seed = guid.GetHashCode();
						int rand = UnityEngine.Random.Range( 0, 100 + 1 );
						if ( player_1p.m_CurrentActionPoint <= 5 && rand <= 50 && GetCoverOrbsCount() > 2 )
						{
							m_isTurnEnd = false;
							isEnemyTurnEnd = true;
						}
					}
				}

			}
		}
		//EnemyTutorial用
		if ( m_StageManager.IsHow2Play() )
		{
			// The tutorial overrides the rules above: it ends only after a flip, with at most 2
			// enabled orbs left.
			if ( m_hasTurnOrb && ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() <= 2 )
				isEnemyTurnEnd = true;
			else
				isEnemyTurnEnd = false;
		}
		// 操作中のオーブがなくAPが1以下ならターンエンド★
		if ( player_1p.m_PlayerCurrentSelectOrb.Count == 0 && enemyAP <= 1 )
		{
			isEnemyTurnEnd = true;
		}

		// ターンエンドメッセージを送る
		if ( isEnemyTurnEnd )
		{
			SendEndRound();
		}
		else
		{
			if ( player_1p.m_PlayerCurrentSelectOrb.Count == 0 )
			{
				// AIターン１つ目のみペアオーブを考慮する
				Guid guid = Guid.NewGuid();
				UnityEngine.Random.seed = guid.GetHashCode();
				int rand = UnityEngine.Random.Range( 0, 100 + 1 );
				// First pick: tries a remembered pair on a roll of 0–50 (51 in 101), or always
				// when AP is 3 or less.
				if ( rand <= 50 || player_1p.m_CurrentActionPoint <= 3 )
				{
					m_isTurnPair = true;
				}

				// 闇の力モードでアイテム未使用で出る場合に完全に読みに着たモードなので、プレイヤーが打ち消すためにめくるようになる為
				if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower )
				{
					m_isTurnPair = false;
				}

				// 1.捲り：2.う捲り：3.地上戦最初のターン→ペアをめくる
				// 4.地上戦2Rレベル8以上→ペアをめくる／4.地上戦2Rレベル7以下→1番左から捲る
				if ( m_StageManager.IsHow2Play() )
				{
					if ( m_StageManager.m_StageData.GetNowRound() == 1f )
						m_isTurnPair = false;
					else if ( m_StageManager.m_StageData.GetNowRound() == 2f )
					{
						//EnemyTutorial用
						if ( ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() >= 8 )
							m_isTurnPair = true;
						else
							m_isTurnPair = false;
					}
				}

				if ( m_isVeryEasy )
				{
					m_isTurnPair = false;
				}
				int orb = -1;
				// 最初のオーブを決める
				if ( m_isTurnPair && GetSavePairOrbs( ref m_PairOrbs ) != -1 )
				{
					AITurnOverOrb( m_PairOrbs[0] );
					m_PairOrbs[0] = -1;
				}
				else
				{
					m_isTurnPair = false;
					// Very easy prefers remembered orbs and falls back to unknown ones; other
					// modes do the reverse. A -1 result is ignored by AITurnOverOrb.
					if ( m_isVeryEasy )
					{
						orb = GetSaveOrbs();
						if ( orb == -1 )
							orb = GetCoverOrb();
					}
					else
					{
						orb = GetCoverOrb();
						if ( orb == -1 )
							orb = GetSaveOrbs();
					}
					AITurnOverOrb( orb );
				}
				m_LastTurnOrbs[0] = orb;
			}
			// ０２．１つ目のオーブを開いている場合はペアオーブを選択する
			else
			{
				// ペアオーブは１つ目扱いにする
				if ( m_isTurnPair )
				{
					m_isTurnPair = false;
					AITurnOverOrb( m_PairOrbs[1] );
					m_PairOrbs[1] = -1;
				}
				else
				{
					int nonePairOrb = -1;
					// 闇の力モードの場合はペア以外をめくる

					if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.ExtremePower )
					{
						// 捲ったオーブと違うオーブを選ぶ
						nonePairOrb = GetNonePairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
					}

					// 1.捲り：2.う捲り：3.地上戦最初のターン→ペアをめくる
					// 4.地上戦2Rレベル8以上→ペアをめくる／4.地上戦2Rレベル7以下→1番左から捲る
					else if ( m_StageManager.IsHow2Play() )
					{
						if ( m_StageManager.m_StageData.GetNowRound() == 1f )
						{
							nonePairOrb = GetNonePairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
						}
						else if ( m_StageManager.m_StageData.GetNowRound() == 2f )
						{
							//EnemyTutorial用
							if ( ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.CheckEnableOrbCount() >= 8 )
								nonePairOrb = GetPairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
							else
								nonePairOrb = GetNonePairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
						}
					}
					else if ( m_isVeryEasy )
					{
						// In round 0.5 the real pair is taken on a roll of 0–10. Otherwise -1 is
						// passed, nothing is flipped, and m_isTurnEnd is still set.
						if ( m_StageManager.m_StageData.GetNowRound() == 0.5f )
						{
							Guid guid = Guid.NewGuid();
							UnityEngine.Random.seed = guid.GetHashCode();
							int rand = UnityEngine.Random.Range( 0, 100 + 1 );
							if ( rand <= 10 )
							{
								nonePairOrb = GetPairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
							}
						}
						else
						{
							nonePairOrb = GetCoverOrb();
							if ( nonePairOrb == -1 )
							{
								nonePairOrb = GetSaveOrbs();
							}
						}
					}
					else
					{
						// Order of choice: a remembered pair, then the real pair at m_CheatRate,
						// then a random covered orb.
						nonePairOrb = GetSavePairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
						if ( nonePairOrb == -1 )
						{
							// 乱数でPlayerの表示オーブかもしくは完全にランダムに選択する
							UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
							int rand = UnityEngine.Random.Range( 0, 100 + 1 );
							if ( rand <= m_CheatRate )
							{
								nonePairOrb = GetPairOrb( player_1p.m_PlayerCurrentSelectOrb[0].m_OrbID );
							}
							else
							{
								nonePairOrb = GetCoverOrb();
							}
						}
					}
					AITurnOverOrb( nonePairOrb );
					m_LastTurnOrbs[1] = nonePairOrb;
					// Marks that a second pick was made, for the turn-end rules on a later tick.
					m_isTurnEnd = true;
				}
			}
		}
	}

	// 透視で覚えたオーブを削除する
	private void RemovePerspectiveOrb( int id )
	{
		// Removes entries whose ID matches from the Perspective list.
		for ( int i = 0; i < m_PerspectiveOrbList.Count; i++ )
		{
			if ( id == m_PerspectiveOrbList[i].orbID )
			{
				m_PerspectiveOrbList.Remove( m_PerspectiveOrbList[i] );
			}
		}
	}

	/// <summary>
	/// 記憶からオーブを選ぶ
	/// </summary>
	private int GetSaveOrbs()
	{
		// Forgets vanished orbs first, then returns a uniformly random m_SaveOrbList entry, or -1
		// if the list is empty. Perspective entries are not considered.
		ClearDisableOrb();

		int num = m_SaveOrbList.Count;
		if ( num <= 0 )
		{
			return -1;
		}
		else
		{
			UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
			int rand = UnityEngine.Random.Range( 0, num );
			return m_SaveOrbList[rand].orbID;
		}
	}

	/// <summary>
	/// 裏返っているオーブを選ぶ
	/// </summary>
	private int GetCoverOrb()
	{
		// Candidates are the covered orbs. When more orbs are covered than remembered, the newest
		// min(count, m_SaveOrbsCnt) remembered ones are left out. With 8 covered and 3 remembered,
		// 5 candidates remain. Returns -1 when nothing is covered.
		List<OrbSE> CoverOrbs = new List<OrbSE>();	// めくられていないオーブ
		CoverOrbs.Clear();
		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;	// オーブ達

		int saveCount = m_SaveOrbList.Count;	// 掛かっているオーブ
		if ( saveCount > m_SaveOrbsCnt )
			saveCount = m_SaveOrbsCnt;

		int coverCount = 0;			// めくられていないオーブの数

		if ( saveCount > 0 )
		{
			// めくられていないオーブの数を調べる
			for ( int i = 0; i < OrbAry.Length; i++ )
			{
				if ( OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered )
					coverCount++;
			}
			// (めくられていないオーブ - 掛かっているオーブ)の数だけめくられていないオーブをリストアップする
			bool addFlag = false;
			for ( int i = 0; i < OrbAry.Length; i++ )
			{
				addFlag = true;
				// Orbs that are not covered keep addFlag true and are never added.
				if ( OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered )
				{
					addFlag = false;
					// めくられていないオーブが掛かっているオーブより多い場合
					if ( coverCount > saveCount )
					{
						for ( int j = 0; j < saveCount; j++ )
						{
							if ( OrbAry[i].m_OrbID == m_SaveOrbList[j].orbID )
							{
								addFlag = true;
								break;
							}
						}
					}
				}
				// CoverOrbsにオーブ追加
				if ( !addFlag )
				{
					// 均等に，めくられていないオーブを選択するためにリスト順を交互にする
					if ( CoverOrbs.Count % 2 == 0 )
					{
						CoverOrbs.Add( OrbAry[i] );
					}
					else
					{
						CoverOrbs.Insert( 0,OrbAry[i] );
					}
				}
			}
		}
		else
		{
			// 掛かっているオーブが０の場合、めくられていないオーブをリストアップ
			for ( int i = 0; i < OrbAry.Length; i++ )
			{
				if ( OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered )
				{
					CoverOrbs.Add( OrbAry[i] );
				}
			}
		}
		// リストアップしたオーブからランダムにオーブをめくる
		if ( CoverOrbs.Count > 0 )
		{
			UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
			int ran = UnityEngine.Random.Range( 0, CoverOrbs.Count );
			return CoverOrbs[ran].m_OrbID;
		}

		return -1;
	}

	/// <summary>
	/// 指定したオーブのペア（同色）オーブを選ぶ
	/// </summary>
	private int GetPairOrb( int orbID )
	{
		// Treats the orb ID as an index into m_OrbAry, as the other lookups here do. Returns the
		// first covered orb of the same type in array order, or -1.
		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;

		TypeList pairType = OrbAry[orbID].OrbType;
		for ( int i = 0; i < OrbAry.Length; i++ )
		{
			if ( OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered && OrbAry[i].m_OrbID != orbID && OrbAry[i].OrbType == pairType )
			{
				return OrbAry[i].m_OrbID;
			}
		}
		return -1;
	}

	/// <summary>
	/// 指定したオーブのペア（同色）オーブを覚えているならペアオーブを返す
	/// </summary>
	private int GetSavePairOrb( int orbID )
	{
		ClearDisableOrb();

		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		TypeList pairType = OrbAry[orbID].OrbType;

		// One roll serves every entry. The entry with rate 50 is skipped on a roll of 60. Seen
		// orbs are searched before Perspective orbs, newest first.
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		int rand = UnityEngine.Random.Range( 0, 100 + 1 );
		for ( int i = 0; i < m_SaveOrbList.Count; i++ )
		{
			if ( m_SaveOrbList[i].orbID != orbID && m_SaveOrbList[i].type == pairType && rand <= m_SaveOrbList[i].rate )
				return m_SaveOrbList[i].orbID;
		}
		for ( int i = 0; i < m_PerspectiveOrbList.Count; i++ )
		{
			if ( m_PerspectiveOrbList[i].orbID != orbID && m_PerspectiveOrbList[i].type == pairType && rand <= m_PerspectiveOrbList[i].rate )
				return m_PerspectiveOrbList[i].orbID;
		}
		return -1;
	}

	/// <summary>
	/// 指定したオーブのペア（同色）オーブを以外を選ぶ
	/// </summary>
	private int GetNonePairOrb( int orbID )
	{
		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		TypeList pairType = OrbAry[orbID].OrbType;

		// Returns the first covered orb of a different type. Without one, GetCoverOrb may return
		// an orb of the same type.
		for ( int i = 0; i < OrbAry.Length; i++ )
		{
			if ( OrbAry[i].CurrentState == OrbSE.OrbStateList.Covered && OrbAry[i].m_OrbID != orbID && OrbAry[i].OrbType != pairType )
			{
				return OrbAry[i].m_OrbID;
			}
		}

		return GetCoverOrb();
	}

	// 覚えてるオーブで消えているオーブを忘れる
	private void ClearDisableOrb()
	{
		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
		// The i-- after a removal keeps the shifted next entry from being skipped.
		for ( int i = 0; i < m_SaveOrbList.Count; i++ )
		{
			if ( OrbAry[m_SaveOrbList[i].orbID].CurrentState == OrbSE.OrbStateList.Disabled )
			{
				m_SaveOrbList.Remove( m_SaveOrbList[i] );
				i--;
			}
		}

		for ( int i = 0; i < m_PerspectiveOrbList.Count; i++ )
		{
			if ( OrbAry[m_PerspectiveOrbList[i].orbID].CurrentState == OrbSE.OrbStateList.Disabled )
			{
				m_PerspectiveOrbList.Remove( m_PerspectiveOrbList[i] );
				i--;
			}
		}
	}

	/// <summary>
	/// 記憶から同色オーブ２つを返す
	/// </summary>
	private int GetSavePairOrbs( ref int[] orbs )
	{
		// A single roll is shared by every pair. With rates 70 and 50, a roll of 40 accepts the
		// pair and a roll of 60 rejects it.
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		int rand = UnityEngine.Random.Range( 0, 100 + 1 );

		List<CAISaveOrbs> sav = new List<CAISaveOrbs>();
		sav.Clear();
		ClearDisableOrb();

		for ( int i = 0; i < m_SaveOrbList.Count; i++ )
		{
			sav.Add( m_SaveOrbList[i] );
		}
		bool isAdd = false;
		// Merges the Perspective entries without duplicates; when both lists hold an ID, the
		// m_SaveOrbList entry and its rate are the ones used.
		for ( int i = 0; i < m_PerspectiveOrbList.Count; i++ )
		{
			isAdd = false;
			for ( int j = 0; j < sav.Count; j++ )
			{
				if ( m_PerspectiveOrbList[i].orbID == sav[j].orbID )
				{
					isAdd = true;
					break;
				}
			}
			if ( !isAdd )
				sav.Add( m_PerspectiveOrbList[i] );
		}


		// 両方とも忘れてないなら同じオーブを返す。
		for ( int i = 0; i < sav.Count; i++ )
		{
			for ( int j = sav.Count - 1; j > i; j-- )
			{
				// Returns the first same-type pair whose two rates both reach the roll, writing
				// both IDs into orbs.
				if ( sav[i].type == sav[j].type && rand <= sav[i].rate && rand <= sav[j].rate )
				{
					orbs[0] = sav[i].orbID;
					orbs[1] = sav[j].orbID;
					return sav[i].orbID;
				}
			}
		}
		// 掛けているオーブがなければ-1を返す
		return -1;
	}

	/// <summary>
	/// 裏返っているオーブの数を返す
	/// </summary>
	private int GetCoverOrbsCount()
	{
		// Counts covered orbs only; disabled and open orbs are left out.
		int cnt = 0;
		foreach ( OrbSE each in ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry )
		{
			if ( each.CurrentState == OrbSE.OrbStateList.Covered )
			{
				cnt++;
			}
		}
		return cnt;
	}

	/// <summary>
	/// フェーズを送る
	/// </summary>
	private void SendPhase( int phase )
	{
		OnGetEnemyPhaseIndexArgs args = new OnGetEnemyPhaseIndexArgs();
		args.PhaseIndex = phase;
		if ( OnGetEnemyPhaseIndex != null )
			OnGetEnemyPhaseIndex( this, args );
	}

	/// <summary>
	/// ターン終了を送る
	/// </summary>
	private void SendEndRound()
	{
		if ( OnGetEnemyEndRound != null )
			OnGetEnemyEndRound( this, EventArgs.Empty );
	}

	/// <summary>
	/// アイテム使用を送る
	/// </summary>
	private void SendUseItem()
	{
		// No fields are set on the args; subscribers get only the notice.
		OnGetEnemyUseItemArgs args = new OnGetEnemyUseItemArgs();
		if ( OnGetEnemyUseItem != null )
			OnGetEnemyUseItem( this, args );
	}

	// 記憶増加
	public CAISaveOrbs AddSaveOrb( OrbSE orbSE )
	{
		// A new memory starts at rate 100 with no countdown. An existing entry for the same orb is
		// removed, so the orb moves to the front.
		CAISaveOrbs saveOrb = new CAISaveOrbs();
		saveOrb.orbID = orbSE.m_OrbID;
		saveOrb.type = orbSE.OrbType;
		saveOrb.validTime = -1f;
		saveOrb.rate = 100;

		for ( int i = 0; i < m_SaveOrbList.Count; i++ )
		{
			if ( orbSE.m_OrbID == m_SaveOrbList[i].orbID )
			{
				m_SaveOrbList.Remove( m_SaveOrbList[i] );
				break;
			}
		}
		m_SaveOrbList.Insert( 0, saveOrb );

		// On overflow, the entry pushed to index m_SaveOrbsCnt starts at m_RememberTime[0], and
		// every older entry's time is scaled. With cap 3 and multiple 0.5, an entry with 12 s left
		// drops to 6.
		if ( m_SaveOrbList.Count > m_SaveOrbsCnt )
		{
			if ( m_SaveOrbList[m_SaveOrbsCnt].validTime == -1f )
				m_SaveOrbList[m_SaveOrbsCnt].validTime = m_RememberTime[0];
			for ( int i = m_SaveOrbsCnt + 1; i < m_SaveOrbList.Count; i++ )
			{
				m_SaveOrbList[i].validTime *= m_ForgetMultiple;
			}
		}
		return saveOrb;
	}

	// 記憶０
	public void ClearSaveOrb()
	{
		m_SaveOrbList.Clear();
	}

	public void SetPerspectiveOrb( OrbSE orbSE )
	{
		// A new Perspective entry is inserted without a duplicate check; GetSavePairOrbs removes
		// repeats when it merges.
		if ( m_isVeryEasy ) return;//超ビギナーは透視記憶しない★

		CAISaveOrbs saveOrb = new CAISaveOrbs();
		saveOrb.orbID = orbSE.m_OrbID;
		saveOrb.type = orbSE.OrbType;
		saveOrb.validTime = -1f;
		saveOrb.rate = 100;
		m_PerspectiveOrbList.Insert( 0, saveOrb );
	}

	public void ClearPerspectiveOrb()
	{
		// Each Perspective orb goes through AddSaveOrb, which can start or shorten countdowns on
		// older memories, and then the list is emptied.
		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;

		for ( int i = 0; i < m_PerspectiveOrbList.Count; i++ )
		{
			AddSaveOrb(OrbAry[m_PerspectiveOrbList[i].orbID]);
		}
		m_PerspectiveOrbList.Clear();
	}

	/// <summary>
	/// AIがめくるオーブを決めるメソッド
	/// </summary>
	public void AITurnOverOrb(int orbID, bool isVersus = false)
	{
		// -1 means no pick, so nothing happens and m_hasTurnOrb is unchanged.
		if ( orbID == -1 )
			return;

		OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;	// オーブ達

		// ブラインドモードの場合は発見した時点でめくる
		if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Blind )
		{
			// In Blind mode, the orb's mesh is changed when it is picked.
			m_StageManager.m_StageData.GetOrbManager().OrbChangeMesh( orbID, true );
		}

		// めくったオーブの情報を送る
		if ( !isVersus )
		{
			OnGetEnemyDiscoverOrbArgs args = new OnGetEnemyDiscoverOrbArgs();
			args.m_OrbID = orbID;
			if ( OnGetEnemyDiscoverOrb != null )
				OnGetEnemyDiscoverOrb( this, args );
		}
		m_hasTurnOrb = true;
	}

	/// <summary>
	/// AIがサイコロを決めるメソッド
	/// </summary>
	public void RequestDice()
	{
		int seed = 2;

		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		// Range(1, 7) gives a die value from 1 to 6 inclusive.
		seed = UnityEngine.Random.Range( 1, 6 + 1 );

		OnGetDiceArgs args = new OnGetDiceArgs();
		args.m_DiceNum = seed;
		args.m_DiceType = 0;
		if ( OnGetDice != null )
			OnGetDice( this, args );
	}

	/// <summary>
	/// AIがルーレットを回す
	/// </summary>
	public void RequestUseRatio( int min, int max )
	{
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();

		OnGetRatioResponseArgs args = new OnGetRatioResponseArgs();
		args.UserID = 0;
		// Integer Range excludes its upper bound, so +1 makes max reachable: min 1 and max 3 give
		// 1, 2 or 3.
		args.RatioNum = UnityEngine.Random.Range( min, max + 1 );

		if ( OnGetRatioResponse != null )
			OnGetRatioResponse( this, args );
	}

	// 記憶からオーブを削除する
	public void RemoveSaveOrb( int orbID )
	{
		if ( orbID == -1 )
		{
			return;
		}
		// Clears the orb from both memories; only the first matching entry in m_SaveOrbList is
		// removed.
		RemovePerspectiveOrb( orbID );
		for ( int i = 0; i < m_SaveOrbList.Count; i++ )
		{
			if ( orbID == m_SaveOrbList[i].orbID )
			{
				m_SaveOrbList.Remove( m_SaveOrbList[i] );
				break;
			}
		}
	}

	/// <summary>
	/// 相手があるオーブをめくった時の通知
	/// </summary>
	public void RequestDiscoverOrb( int orbID, bool isVersus = false )
	{
		// 現在操作中の相手ならそのままめくる
		if ( m_StageManager.m_StageData.IsPlayerTurn() )
		{
			OrbSE[] OrbAry = ((SceneBase)MonoSingleton<SceneManager>.Instance).GetComponentInChildren<SceneRoot>().m_OrbManager.m_OrbAry;
			// めくったオーブの情報を送る
			if ( !isVersus )
			{
				OnGetEnemyDiscoverOrbArgs args = new OnGetEnemyDiscoverOrbArgs();
				args.m_OrbID = orbID;
				if ( OnGetEnemyDiscoverOrb != null )
					OnGetEnemyDiscoverOrb( this, args );
			}
		}
		else
		{
			if ( orbID == m_SelectOrb ) m_SelectOrb = -1;
		}
		// The success event is raised in every case.
		if ( OnRequestDiscoverOrbSuccess != null )
			OnRequestDiscoverOrbSuccess( this, EventArgs.Empty );
	}

	/// <summary>
	/// 相手がフェーズ変更した時の通知
	/// </summary>
	public void RequestSendPhase( int phase )
	{
		// The success event is raised before the phase is forwarded through OnGetEnemyPhaseIndex.
		if ( OnRequestSendPhaseSuccess != null )
			OnRequestSendPhaseSuccess( this, EventArgs.Empty );

		OnGetEnemyPhaseIndexArgs args = new OnGetEnemyPhaseIndexArgs();
		args.PhaseIndex = phase;
		if ( OnGetEnemyPhaseIndex != null )
			OnGetEnemyPhaseIndex( this, args );
	}

	/// <summary>
	/// 相手がターン終了した時の通知
	/// </summary>
	public void RequestEndRound()
	{
		if ( OnRequestEndRoundSuccess != null )
			OnRequestEndRoundSuccess( this, EventArgs.Empty );
	}

	/// <summary>
	/// 相手が攻撃した時の通知
	/// </summary>
	public void RequestAttackEnemy( int hp )
	{
		if ( OnRequestAttackSuccess != null )
			OnRequestAttackSuccess( this, EventArgs.Empty );
	}

	/// <summary>
	/// 相手がアイテム発動した時の通知
	/// </summary>
	public void RequestUseItem()
	{
		if ( OnRequestUseItemSuccess != null )
			OnRequestUseItemSuccess( this, EventArgs.Empty );

		// After the success event, the stage data records the item use through
		// SetDisconnectUseItem.
		MonoSingleton<StageManager>.Instance.m_StageData.SetDisconnectUseItem();
	}


}
