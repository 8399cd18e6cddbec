/*
 * A ScriptableObject holding game-wide settings. Features are on by default, and listing a
 * FunctionVersionControl value in the serialized list turns that feature off. The isXxxEnabled
 * properties each ask isFunctionEnabled about one value. Breakthrough thresholds are kept per
 * rarity in BuffLevel entries, fetched with GetBuff. Each BuffLevel holds per-level counts that
 * its methods add up into running totals.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
[System.Serializable]
public class OZGameSetting : ScriptableObject {
    public enum FunctionVersionControl
    {
        None = 0,
        AdvancedSkill = 1,
        FBVersus = 2,
        HeroCostume = 3,
        MonsterBook = 4,
    };

    [Header("突破Max後是否進入給道具流程, 不勾選則會持續累計數量 Def = true.")]
    public bool isBuffTransformItemEnabled;

    [Header("等待回應的時間 Def = 10.0f.")]
	public float timeoutSetting;

    [Header("等待尋找對手的時間, 時間到會改要求AI對手 Def = 30.0f.")]
    public float waitSearchTimeSetting;

    [Header("公告頁網址 Def = https://notice.example/ .")]
    public string noticeWindowUrl;

    [Header("轉蛋活動頁網址 Def = https://gacha.example/ .")]
    public string gachaInfoUrl;

    [SerializeField][Header("未開放功能的設定.")]
    private List<FunctionVersionControl> _functionVerControlList = new List<FunctionVersionControl>();

	[Header("突破Level的設定.")]
	public BuffLevel[] rarityBuffLevelSetting = new BuffLevel[6];

    public bool isFunctionEnabled(FunctionVersionControl fun)
    {
        // A linear scan of the list. None, or any value not listed, reads as enabled.
        return !_functionVerControlList.Contains(fun);
    }

    public bool isAdvancedSkillEnabled
    {
        get
        {
            return isFunctionEnabled(FunctionVersionControl.AdvancedSkill);
        }
    }

    public bool isFBVersusEnabled
    {
        get
        {
            return isFunctionEnabled(FunctionVersionControl.FBVersus);
        }
    }

    public bool isHeroCostumeEnabled
    {
        get
        {
            return isFunctionEnabled(FunctionVersionControl.HeroCostume);
        }
    }

	public BuffLevel GetBuff(int lvl){
			// An out-of-range index returns null instead of throwing. With the default array of 6,
			// valid values are 0 to 5, and an entry itself may still be null.
			if (lvl < 0 || rarityBuffLevelSetting.Length <= lvl) {
					return null;
			} else {
					return rarityBuffLevelSetting[lvl];
			}
	}

	// 這是突破設定
	[Serializable]
	public class BuffLevel
	{
			public int[] LevelStart = new int[4];	

			public int GetTotalRequiredCount(int _level)
			{
					int result = 0;
					// Running sum of LevelStart[0..level]; levels past the array add nothing.
					// Example with {2,3,5,10}: level 1 gives 5, level 9 gives 20, and any negative
					// level gives 0.
					for (int lv = 0; lv <= _level; lv++) {
							if (lv < LevelStart.Length) {
									result += LevelStart [lv];
							}
					}
					return result;
			}

			public int GetMaxCount()
			{
					int result = 0;
					// Sum of all entries, for example 20 for {2,3,5,10}.
					foreach (int v in LevelStart) {
							result += v;
					}
					return result;
			}

			public int GetCurrentBuffLevel(int _totalCount)
			{
					int result = 0;
					// Returns the first 1-based level whose running total reaches _totalCount.
					// With {2,3,5,10}: a count of 4 gives 2, a count of 0 gives 1, and any count
					// above 20 falls through to the array length, 4.
					for (int lv=0; lv < LevelStart.Length; lv++) {
							result += LevelStart [lv];
							if (result >= _totalCount) {
									return lv + 1;
							}
					}
					return LevelStart.Length;
			}

			/// <summary>
			/// 罷黜
			/// 與GetTotalRequiredCount();相同, 但LevelStart的第一個為非0時, 會跳出0, 而不是先加上LevelStart[0].
			/// 因為數量不為前面數量, 等於新進入的Level, 沒突破所以不會算到總數上
			/// 同樣, 為了對齊可以直接將LevelStart[0] = 0.
			/// </summary>
			/// <param name="_level">_level.</param>
			public int GetTotalRequiredCountAlt(int _level)
			{
					// Only -1 is checked by name; any other negative level also gives 0, because
					// the loop below never runs.
					if (_level == -1) {
							return 0;
					}

					int result = 0;
					for (int lv = 0; lv <= _level; lv++) {
							if (lv < LevelStart.Length) {
									result += LevelStart [lv];
							}
					}
					return result;
			}

			/// <summary>
			/// 罷黜
			/// 與GetCurrentBuffLevel();相同, 但LevelStart的第一個為非0時, 會跳出0 而不是1.
			/// 因為數量不為前面數量, 等於新進入的Level, 沒突破所以不會算到總數上
			/// 同樣, 為了對齊可以直接將LevelStart[0] = 0.
			/// </summary>
			/// <returns>The current buff level alt.</returns>
			/// <param name="_totalCount">Total count.</param>
			public int GetCurrentBuffLevelAlt(int _totalCount)
			{
					int result = -1;
					int levelTotal = 0;
					// Returns the last 0-based level whose running total is at most _totalCount,
					// or -1 below the first entry. With {2,3,5,10}: 1 gives -1, 5 gives 1, and 20
					// or more gives 3.
					for (int lv=0; lv < LevelStart.Length; lv++) {
							levelTotal += LevelStart [lv];
							if (_totalCount < levelTotal) {
									return result;
							}
							result = lv;
					}
					return result;
			}
	}
}
