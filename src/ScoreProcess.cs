/*
 * Keeps a battle's running score together with its ranking points and coin reward. Battle code
 * calls the Add methods as events happen, and each one adds a fixed base times a multiplier to
 * m_Score. Update copies any change to the battle score UI outside versus play. At the end,
 * GetAddHPScore and GetAddAPScore fold the HP and AP bonuses into m_Score, or GetFinalScore
 * computes the same total without changing it. ClacVersusBonus and AddLastAttackEndGamePoint
 * accumulate m_Point and m_Money, and no method here resets any of the totals.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 分數計算。
/// </summary>
public class ScoreProcess : MonoBehaviour {

	//=============== 分數計算參數 =================
	/// <summary>
	/// 依一回合內得到的球的數量，為基數。
	/// </summary>
	private float m_BaseScore = 500f;
	/// <summary>
	/// 每一次觸發攻擊的基礎分數。
	/// (會使用此基礎分數x該角色傷害%數x隨角色的倍率)。
	/// </summary>
	private float m_BaseAtkScore = 100f;
	/// <summary>
	/// 每次發動技能的基礎分數。
	/// (會使用此基礎分數x該技能效果%數)。
	/// </summary>
	private float m_BaseSkillScore = 50f;
	/// <summary>
	/// 最後一發攻擊的倍率。
	/// (最後一發攻擊會使用一回合的球數的基礎分數x此倍率)。
	/// </summary>
	private float m_LastAttackMultiple = 10f;

	//==============================================

#region Version1.3

	/// <summary>
	/// 快速遊戲勝利時的積分。
	/// </summary>
	private int[] m_FastWinPoint = new int[] { 5, 5};
	/// <summary>
	/// 快速遊戲失敗時的積分。
	/// </summary>
	private int[] m_FastLosePoint = new int[] { -1, -3 };
	/// <summary>
	/// 攻擊到最後獲得的積分。
	/// </summary>
	private int[] m_LastAttackPoint = new int[] { 5, 5 };
	/// <summary>
	/// 快速遊戲勝利與失敗時的報酬。
	/// </summary>
	private int[] m_FastMoney = new int[] { 130, 70 };
	/// <summary>
	/// 好友遊戲的報酬。
	/// </summary>
	private int[] m_FriendMoney = new int[] { 200, 100 };
	/// <summary>
	/// 剩餘體力換算分數的基礎。
	/// </summary>
	private int m_BaseHPScore = 5000;
	/// <summary>
	/// 每點剩餘行動力的分數。
	/// </summary>
	private int m_BaseAPScore = 1000;
	/// <summary>
	/// 行動力的基準次數。
	/// </summary>
	private int m_BaseAP = 25;
	/// <summary>
	/// 使用道具的分數。
	/// </summary>
	private int m_ItemScore = 2000;
	/// <summary>
	/// 擲骰子時 骰出3個相同點數的分數。
	/// </summary>
	private int m_DiceScore = 7777;
	/// <summary>
	/// 判斷積分強度(一般)與 判斷懲罰增加的界線。
	/// </summary>
	private int m_PointRange = 300;
	/// <summary>
	/// 判斷積分強度與報酬的界線。
	/// </summary>
	private int[] m_PointStep = new int[] { 50 , 100 , 300 , 500};

    /// <summary>
    /// 不同會提升的報酬比。
    /// </summary>
    private int[] m_PointMultiple = new int[] { 120, 130, 140, 150 };
	/// <summary>
	/// 消2寶珠得到的倍率。(2個寶珠只有手動能產生)。
	/// </summary>
	private float m_Pair2Multiple = 2f;
	/// <summary>
	/// 消3寶珠得到的倍率。
	/// </summary>
	private float m_Pair3Multiple = 3f;
	/// <summary>
	/// 消4寶珠得到的倍率。
	/// </summary>
	private float m_Pair4Multiple = 4f;
	/// <summary>
	/// 消5寶珠以上得到的倍率。
	/// </summary>
	private float m_Pair5UpMultiple = 5f;
	/// <summary>
	/// 寵物星級提升分數的倍率。
	/// </summary>
	private float[] m_RoleMultiple = new float[] { 0 , 0.8f , 0.9f , 1f , 1.1f, 1.2f};
	/// <summary>
	/// 主要的寵物, 角色ID
	/// </summary>
	private Dictionary<string, float> m_MainMultiple = new Dictionary<string, float> ();
    
    
	#endregion


	//=== Flag ===
	/// <summary>
	/// 是否有最後一次攻擊的旗標。
	/// </summary>
	private bool m_isLastAttackEnd = false;

	//=== 總分數 ===
	/// <summary>
	/// 目前的分數。
	/// </summary>
	private int m_Point = 0;
	/// <summary>
	/// 玩家獲得的報酬。
	/// </summary>
	private int m_Money = 0;
	/// <summary>
	/// 分數。
	/// </summary>
	private int m_Score = 0;
	/// <summary>
	/// 尋找導往共有寶珠數。
	/// </summary>
	private int m_PairCount = 0;
	//=== 使用行動力 ===
	/// <summary>
	/// 使用行動力。
	/// </summary>
	private int m_UsedAP = 0;
	//=== 骰子次數 ===
	/// <summary>
	/// 骰子一樣點數的次數。
	/// </summary>
	private int m_DiceSamePointCnt = 0;
	/// <summary>
	/// 骰子點數。
	/// </summary>
	private int m_DiceValue = 0;
	/// <summary>
	/// 現在目前的分數。
	/// </summary>
	private int m_NowScore = 0;

	#region Unity functions
	/// <summary>
	/// Multipliers for the first owned character, keyed by nine-character ids. AddAttackScore reads
	/// them, so an attack scored before Start, or for an unlisted id, throws KeyNotFoundException.
	/// </summary>
	void Start () {
        m_MainMultiple.Add("H00011001", 0.3f);
        m_MainMultiple.Add("H00021001", 0.3f);
        m_MainMultiple.Add("H00031001", 0.4f);
        m_MainMultiple.Add("H00041001", 0.4f);
        m_MainMultiple.Add("H00051001", 0.4f);
        m_MainMultiple.Add("H00061001", 0.4f);
        m_MainMultiple.Add("H00071001", 0.3f);
        m_MainMultiple.Add("H00081001", 0.5f);
    }

	/// <summary>
	/// Pushes the score to the UI only when it has changed. During versus play the UI is never
	/// updated, and m_NowScore keeps its old value.
	/// </summary>
	void Update () {
		// 對戰時不顯示分數。
		if (!MonoSingleton<StageManager>.Instance.m_isVersus && m_NowScore != m_Score) {
			m_NowScore = m_Score;
			MonoSingleton<UIManager>.Instance.m_UIBattle.PlayScoreUI(m_NowScore);
        }
    }
	#endregion

    #region 分數增加
    /// <summary>
    /// 增加一般回合消去寶珠得分。
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public void AddTurnOrbScore () {
        // Adds 500 per call, with the float base truncated to int.
        m_Score += (int)m_BaseScore;
    }

	/// <summary>
	/// 增加僅最後攻擊得分。
	/// </summary>
	public void AddLastAtkScore () {
		// 500 × 10 gives 5000 per call.
		int score = (int)(m_BaseScore * m_LastAttackMultiple);
		m_Score += score;
	}

	/// <summary>
	/// 重置寶珠計算數量。
	/// </summary>
	public void ResetPairCount () {
		// This must be called when a chain ends, or the next chain keeps the higher multipliers of
		// the previous one.
		m_PairCount = 0;
	}

    /// <summary>
    /// 增加砸寶珠或手動消除得分
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public void AddPairScore () {
        //決定寶珠全連後 寶珠的累積次數。
        m_PairCount += 1;
        int score = 0;
        // Counts 1 and 2 add 1000, count 3 adds 1500, count 4 adds 2000, and each later call adds
        // 2500 until ResetPairCount. A five-pair chain therefore totals 8000.
        if (m_PairCount <= 2) {
            score = (int)(m_BaseScore * m_Pair2Multiple);
        } else if (m_PairCount == 3) {
            score = (int)(m_BaseScore * m_Pair3Multiple);
        } else if (m_PairCount == 4) {
            score = (int)(m_BaseScore * m_Pair4Multiple);
        } else {
            score = (int)(m_BaseScore * m_Pair5UpMultiple);
        }
        m_Score += score;
    }

    /// <summary>
    /// 增加觸發攻擊得分。
    /// atkPoint:傷害大小。
    /// role:來自角色。
    /// </summary>
    public void AddAttackScore (int atkPoint, Character role) {
		int score = 0;
		float multiple = 1;

		// The first nine characters of the object name form the lookup id, so a name shorter than
		// nine characters throws ArgumentOutOfRangeException.
		System.String id = role.name.Substring (0, 9);
		// Only the player's first owned character uses the per-id table. Others use m_RoleMultiple
		// indexed by star level, where 0 stars gives 0 and levels above 5 throw
		// IndexOutOfRangeException.
		if (role == MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer ().m_OwnedCharacter [0]) {
			multiple = m_MainMultiple[id];
        } else {
			multiple = m_RoleMultiple[(int)role.m_StarLevel];
        }

		// Example: 3 damage from a 3-star ally gives 3 × 100 × 1 = 300, while the same hit from
		// the first character with id H00081001 gives 150.
		score = (int)(atkPoint * m_BaseAtkScore * multiple);
		m_Score += score;
    }

    /// <summary>
    /// 增加技能得分。
    /// </summary>
    public void AddSkillScore (int atkPoint) {
        // For example, 4 skill damage adds 4 × 50 = 200.
        int score = (int)(atkPoint * m_BaseSkillScore);
        m_Score += score;
    }

    /// <summary>
    /// 增加使用AP次數(判斷是否需扣分)
    /// </summary>
    public void AddUsedActionPoint () {
        // The count is only recorded here. GetAddAPScore and GetFinalScore turn the unused part of
        // the 25-action base into score.
        m_UsedAP += 1;
    }

    /// <summary>
    /// 增加使用道具分數
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public void AddUseItemScore () {
		m_Score += m_ItemScore;
	}

    /// <summary>
    /// 增加骰子得分
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public void AddShakeSameDiceCount (int point) {
        // Three equal values in a row add 7777 and restart the count. The sequence 4, 4, 4 scores,
        // while 4, 4, 5 restarts at count 1 with 5 as the tracked value.
        if (m_DiceValue == point) {
            m_DiceSamePointCnt += 1;
            if (m_DiceSamePointCnt == 3) {
				m_Score += m_DiceScore;
                m_DiceSamePointCnt = 0;
            }
        } else {
            m_DiceValue = point;
            m_DiceSamePointCnt = 1;
        }
    }
	#endregion

    /// <summary>
    /// 取得現在的分數。
    /// </summary>
    public int GetNowScore () {
        return m_Score;
    }

    /// <summary>
    /// 增加HP%
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public int GetAddHPScore () {
        // Scores remaining HP as a share of 5000, so 600 of 800 HP gives 3750, and a zero max HP
        // is treated as 1. The bonus is added to m_Score on every call, so call this once.
        int hp = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentHealthPoint;
        int maxHp = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
        if (maxHp == 0) {
            maxHp = 1;
        }

        int score = (int)((float)hp / (float)maxHp * m_BaseHPScore);
        m_Score += score;
        return score;
    }


    /// <summary>
    /// 增加AP
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public int GetAddAPScore () {
		int score = 0;
        // The bonus is 25 minus the actions used, times 1000. Using 20 gives 5000, and using 25 or
        // more gives 0.
        if (m_BaseAP > m_UsedAP) {
            score = (m_BaseAP - m_UsedAP) * m_BaseAPScore;
        }
        m_Score += score;
        return score;
    }

    /// <summary>
    /// 取得加上HP與AP分數後的最終分數(不改變目前分數)。
    /// </summary>
    public int GetFinalScore () {
       

        // Uses the same HP and AP formulas as the GetAdd methods but leaves m_Score unchanged.
        // Call it instead of them, not after them, or the bonuses are counted twice.
        int totalScore = 0;

        int score = 0;
        int hp = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentHealthPoint;
        int maxHp = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
        if (maxHp == 0) {
            maxHp = 1;
        }
         score = (int)((float)hp / (float)maxHp * m_BaseHPScore);

		int score2 = 0;
        if (m_BaseAP > m_UsedAP) {
			score2 = (m_BaseAP - m_UsedAP) * m_BaseAPScore;
        }
		totalScore = m_Score + score + score2;
        return totalScore;
    }

    /// <summary>
    /// 判斷是否有最後攻擊。
    /// </summary>
    public void SetLastAttackFlag (bool isLastAttack) {
        // AddLastAttackEndGamePoint reads this flag, so set it before that call.
        m_isLastAttackEnd = isLastAttack;
    }

    #region 積分
    /// <summary>
    /// 攻略本次關卡結束後，計算額外的積分獎勵。
    /// 所有的增加分數機能都已無倍率的方式處理。
    /// </summary>
    public void AddLastAttackEndGamePoint () {
        // Adds nothing unless the flag is set. Both table entries are 5, so the 300-point
        // threshold does not change the amount.
        if (m_isLastAttackEnd) {

            int gamePoint = MonoSingleton<Player>.Instance.GetPlayerWorldBattleScore();
            if (gamePoint <= m_PointRange) {
                m_Point += m_LastAttackPoint[0];
            } else {
                m_Point += m_LastAttackPoint[1];
            }
        }
    }

    /// <summary>
    /// 友誼戰和快速遊戲做出積分的變化
    /// </summary>
    public void ClacVersusBonus (bool isWin) {

        int gamePoint = MonoSingleton<Player>.Instance.GetPlayerWorldBattleScore();
        bool isQuickBattle = MonoSingleton<SocketNetManager>.Instance.IsQuickBattle;

        if (isQuickBattle) {

            // Sets the reward rate in percent from the current world battle score. Up to 50 gives
            // 100, 51–100 gives 120, 101–300 gives 130, 301–500 gives 140, and above 500 gives
            // 150.
            int rate = 100;
            if (gamePoint > m_PointStep[0] && gamePoint <= m_PointStep[1]) {
                rate = m_PointMultiple[0];
            } else if (gamePoint > m_PointStep[1] && gamePoint <= m_PointStep[2]) {
                rate = m_PointMultiple[1];
            } else if (gamePoint > m_PointStep[2] && gamePoint <= m_PointStep[3]) {
                rate = m_PointMultiple[2];
            } else if (gamePoint > m_PointStep[3]) {
                rate = m_PointMultiple[3];

            }


            if (isWin) {
				// A win adds 5 points either way. At score 200 the coin reward is 130 × 130 / 100
				// = 169, with integer division truncating.
				if (gamePoint <= m_PointRange) {
                    m_Point += m_FastWinPoint[0];
                } else {
                    m_Point += m_FastWinPoint[1];
                }
				m_Money += m_FastMoney[0] * rate / 100;
            } else {
				// A loss costs 1 point at a score of 300 or below and 3 points above it. At score
				// 200 the coins are 70 × 130 / 100 = 91.
				if (gamePoint <= m_PointRange) {
                    m_Point += m_FastLosePoint[0];
                } else {
                    m_Point += m_FastLosePoint[1];
                }
				m_Money += m_FastMoney[1] * rate / 100;
            }
        } else {
			// Friend games ignore the rate and the points: a win gives 200 × 1.2 = 240 coins, and
			// a loss gives 100.
			if (isWin) {
				m_Money += (int)(m_FriendMoney [0] * 1.2f);
            } else {
				m_Money += m_FriendMoney [1];
            }
        }
    }

    /// <summary>
    /// 取得最終積分。
    /// </summary>
    public int GetFinalPoint () {
        return m_Point;
    }

    /// <summary>
    /// 取得玩家在地區戰獲得的報酬(金幣)。
    /// </summary>
    public int GetVersusMoney () {
        return m_Money;
    }
	#endregion
}
