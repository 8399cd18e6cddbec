/*
 * Builds the rank-up window from the server data in m_RankData. SetRankUpMessage writes the old
 * and new rank, then adds message bars under the grid in this order: main-level gain, sub-level
 * gain, friend limit, harvest limit and attribute points. The texts come from a language
 * dictionary loaded in Start, so Start must run before SetRankUpMessage. The window itself is
 * driven by the animator's InOut bool and its Loop state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRankUp : MonoBehaviour
{
	[Header("Editor Ref.")]
	public	Animator 			m_WindowAnimator;
	public	Text				m_OldRankText;
	public	Text 				m_NewRankText;

	public	Transform			m_MessageGridTransform;
	public	GameObject			m_RankUpFriendPrefab;
	public	GameObject			m_RankUpCoinPrefab;
	public  GameObject			m_RankUpMessagePrefab;

	[Header("Runtime Ref.")]
	public	Packet.RankUpMessage	m_RankData;

	[Header("Editor Parm.")]
	private Dictionary<string, string>	m_RankUpTextDic;

	// Use this for initialization
	void Start ()
	{
		m_RankUpTextDic = LanguageParser.LoadLangXML("/Other/X00003.xml");
	}

	public void SetRankUpMessage()
	{
		// With no rank data, nothing is written and no bars are added.
		if(m_RankData != null)
		{
			bool	_AddFriend = false, _AddCoin = false, _AddAttrPoint = false;

			// Types 1 and 3 add friend and harvest rows, and type 2 adds all three. Types 4 and 6
			// add attribute points and harvest, and type 5 adds harvest only. Any other type adds
			// none of these three rows.
			if(m_RankData.type == 1)
			{
				_AddFriend = true;
				_AddCoin = true;
			}
			else if(m_RankData.type == 2)
			{
				_AddFriend = true;
				_AddAttrPoint = true;
				_AddCoin = true;
			}
			else if(m_RankData.type == 3)
			{
				_AddFriend = true;
				_AddCoin = true;
			}
			else if(m_RankData.type == 4)
			{
				_AddAttrPoint = true;
				_AddCoin = true;
			}
			else if(m_RankData.type == 5)
			{
				_AddCoin = true;
			}
			else if(m_RankData.type == 6)
			{
				_AddAttrPoint = true;
				_AddCoin = true;
			}
				
			//舊等級轉為字串
			m_OldRankText.text = m_RankData.origin_rank.ToString();
			//新等級轉為字串
			m_NewRankText.text = m_RankData.rank.ToString();

			//========== 變更大等級 ==========
			int		_IntOldRank = m_RankData.origin_rank - m_RankData.origin_rank/GameSetting.ADV_RANK_BASE,
					_IntNewRank = m_RankData.rank - m_RankData.rank/GameSetting.ADV_RANK_BASE,
					_AddLevel = _IntNewRank - _IntOldRank;

			// The rank splits by ADV_RANK_BASE into a sub level (rank / base) and a main level
			// (rank minus that). With a base of 10, going from 25 to 31 gives main 23 to 28, a
			// gain of 5, and sub 2 to 3, a gain of 1. Only a positive gain adds a bar, with the
			// gain appended to the text.
			if (_AddLevel > 0)
			{
				GameObject			_AttrPointMessageBarObj;
				UIRankUpMessageBar	_AttrPointBarScript;
				string				_ShowString;

				_AttrPointMessageBarObj = GameObject.Instantiate(m_RankUpMessagePrefab) as GameObject;
				_AttrPointBarScript = _AttrPointMessageBarObj.GetComponent<UIRankUpMessageBar>();

				_ShowString = m_RankUpTextDic["Message_1300007"];
				_ShowString += _AddLevel.ToString();
				_AttrPointBarScript.m_MessageText.text = _ShowString;

				// SetParent keeps the world transform, so scale and local position are reset
				// afterward to sit correctly in the grid. Each new bar becomes the last child,
				// which fixes the display order.
				_AttrPointMessageBarObj.transform.SetParent(m_MessageGridTransform);
				_AttrPointMessageBarObj.transform.localScale = Vector3.one;
				_AttrPointMessageBarObj.transform.localPosition = Vector3.zero;
			}


			//========== 變更小等級 ==========
			int		_IntOldSubRank = m_RankData.origin_rank/GameSetting.ADV_RANK_BASE,
					_IntNewSubRank = m_RankData.rank/GameSetting.ADV_RANK_BASE,
					_AddSubLevel = _IntNewSubRank - _IntOldSubRank;
			// This uses the same bar prefab as the main-level row, with the sub-level gain
			// appended.
			if (_AddSubLevel > 0)
			{
				GameObject			_AttrPointMessageBarObj;
				UIRankUpMessageBar	_AttrPointBarScript;
				string				_ShowString;

				_AttrPointMessageBarObj = GameObject.Instantiate(m_RankUpMessagePrefab) as GameObject;
				_AttrPointBarScript = _AttrPointMessageBarObj.GetComponent<UIRankUpMessageBar>();

				_ShowString = m_RankUpTextDic["Message_1300008"];
				_ShowString += _AddSubLevel.ToString();
				_AttrPointBarScript.m_MessageText.text = _ShowString;

				_AttrPointMessageBarObj.transform.SetParent(m_MessageGridTransform);
				_AttrPointMessageBarObj.transform.localScale = Vector3.one;
				_AttrPointMessageBarObj.transform.localPosition = Vector3.zero;
			}


			//好友上限
			if (_AddFriend)
			{
				GameObject			_FriendMessageBarObj;
				UIRankUpMessageBar	_FriendBarScript;

				_FriendMessageBarObj = GameObject.Instantiate(m_RankUpFriendPrefab) as GameObject;
				_FriendBarScript = _FriendMessageBarObj.GetComponent<UIRankUpMessageBar>();
				_FriendBarScript.m_MessageText.text = m_RankUpTextDic["Message_1300004"];
				_FriendBarScript.m_OldValueText.text = m_RankData.oringin_friend_present.ToString();
				_FriendBarScript.m_NewValueText.text = m_RankData.friend_present.ToString();

				_FriendMessageBarObj.transform.SetParent(m_MessageGridTransform);
				_FriendMessageBarObj.transform.localScale = Vector3.one;
				_FriendMessageBarObj.transform.localPosition = Vector3.zero;

			}



			//收成上限
			if (_AddCoin)
			{
				GameObject			_CoinMessageBarObj;
				UIRankUpMessageBar	_CoinBarScript;

				_CoinMessageBarObj = GameObject.Instantiate(m_RankUpCoinPrefab) as GameObject;
				_CoinBarScript = _CoinMessageBarObj.GetComponent<UIRankUpMessageBar>();
				_CoinBarScript.m_MessageText.text = m_RankUpTextDic["Message_1300003"];
				_CoinBarScript.m_OldValueText.text = m_RankData.origin_gold_tree_harvest_amount.ToString();
				_CoinBarScript.m_NewValueText.text = m_RankData.gold_tree_harvest_amount.ToString();

				_CoinMessageBarObj.transform.SetParent(m_MessageGridTransform);
				_CoinMessageBarObj.transform.localScale = Vector3.one;
				_CoinMessageBarObj.transform.localPosition = Vector3.zero;
			}


			//礦物專精點數
			if(_AddAttrPoint)
			{
				GameObject			_AttrPointMessageBarObj;
				UIRankUpMessageBar	_AttrPointBarScript;

				// Attribute points use the plain message prefab and show only the text, with no
				// old or new values.
				_AttrPointMessageBarObj = GameObject.Instantiate(m_RankUpMessagePrefab) as GameObject;
				_AttrPointBarScript = _AttrPointMessageBarObj.GetComponent<UIRankUpMessageBar>();
				_AttrPointBarScript.m_MessageText.text = m_RankUpTextDic["Message_1300006"];

				_AttrPointMessageBarObj.transform.SetParent(m_MessageGridTransform);
				_AttrPointMessageBarObj.transform.localScale = Vector3.one;
				_AttrPointMessageBarObj.transform.localPosition = Vector3.zero;
			}
		}
	}

	public bool IsShowRankFinish()
	{
		// This reports finished only while base layer 0 is in the Loop state, so callers can poll
		// it each frame.
		if (m_WindowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Loop"))
		{
			return true;
		}
		return false;
	}

	public void OpenWindow()
	{
		m_WindowAnimator.SetBool("InOut", true);
	}

	public void CloseWindow()
	{
		m_WindowAnimator.SetBool("InOut", false);
	}

	public bool IsCloseWindow()
	{
		// This reads the InOut parameter, not the animation, so it is true as soon as CloseWindow
		// runs, before the close animation ends.
		if (!m_WindowAnimator.GetBool("InOut"))
		{
			return true;
		}
		return false;
	}
}
