/*
 * Serves as the battle scene's UI hub. Other code calls its methods to show round results, skill,
 * item, priority, bonus and thinking messages by setting text and firing animator triggers or
 * bools. On Awake it registers itself with UIManager and moves under that manager's object. On
 * Start it builds the bonus-pickup displays for the Bonus2 stage kind and preloads the card
 * sprites that PlayLastSkillUI needs. A countdown in Update, started by PlayBonusStageGetUI, lets
 * callers poll IsShowBonusFinish to wait for a bonus animation to finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIBattle : MonoBehaviour 
{
	public Animator m_StageUIAnimator = null;
	public Animator m_BattleUIAnimator = null;
	public Animator m_ItemAniamtorLeft = null;
	public Animator m_ItemAniamtorRight = null;
	public Animator m_ItemMsgAniamtorLeft = null;
	public Animator m_ItemMsgAniamtorRight = null;
	public Animator m_IconMessageAnimator = null;

	public Image m_LastSkillImg = null;
	public Text m_LastSkillText = null;
	public Text m_SkillMessageText = null;
	public Text m_ItemMsgTextLeft = null;
	public Text m_ItemMsgTextRight = null;
	public Text m_BonusTitleText = null;
	public Text m_BonusMessageText = null;
	public Text m_PriorityText = null;
	public Text m_PlayerPriorityText = null;
	public Text m_EnemyPriorityText = null;
	public Text m_ScoreText = null;
	public Text m_PlayerIconMessage = null;
	public Text m_EnemyIconMessage = null;
	public UIActionPoint m_UIActionPoint = null;
	public UIHowToPlay m_UIHow2Play = null;
	public UIResult m_UIResult = null;
	public UIPause m_UIPause = null;
	public Camera m_UICamera = null;
	
	public UIPlayerInfo m_UIPlayerInfo = null;
	public UIPlayerInfo m_UIEnemyInfo = null;
	public UIMonsterInfo m_UIMonsterInfo;

	/// <summary>
	/// Assigned in the inspector and exposed through a read-only property, so other code cannot
	/// replace the dice holder.
	/// </summary>
	[SerializeField]
	private UIDice m_UIDiceCache = null;
	public UIDice m_UIDice
	{
		get
		{
			return m_UIDiceCache;
		}
	}

	public UIDiceMsg m_LeftDiceMsg = null;
	public UIDiceMsg m_RightDiceMsg = null;

	private UIStateGridManager m_BattleStateIconManagerCache;
	/// <summary>
	/// Looks up the component on first access and reuses the result afterwards.
	/// </summary>
	public UIStateGridManager BattleStateIconManager
	{
		get
		{
			if( null != m_BattleStateIconManagerCache)
				return m_BattleStateIconManagerCache;
			m_BattleStateIconManagerCache = GetComponent<UIStateGridManager>();
			return m_BattleStateIconManagerCache;
		}
	}

	public GameObject m_BonusGetObj;
	public GameObject m_ShowBonusObj;
	public GameObject m_PlayerPointObject = null;
	public GameObject m_ItemBtnObject = null;
	[Space(10)]
	public GameObject m_TeachDummy = null;
	[Space(10)]
	public Sprite m_GiftMoneyBigSprite = null;
	public Sprite m_GiftDiamondSprite = null;
	public Sprite m_GiftItemBagSprite = null;
	public Sprite m_GiftItem02Sprite = null;
	public Sprite m_GiftItem04Sprite = null;
	public Sprite m_GiftItem05Sprite = null;
	public Sprite m_GiftItem09Sprite = null;
	[Space(10)]
	float m_ShowBonusTime = 0;
	/// <summary>
	/// Index i holds the display for bonus info entry i. The list is filled only in Bonus2 stages.
	/// </summary>
	List<UIBonusGet> m_BonusGetObjList = new List<UIBonusGet>();

	/// <summary>
	/// Filled by LoadLastUIResource. The enemy sprite stays null unless the enemy's first character
	/// name contains "H".
	/// </summary>
	private Sprite m_PlayerLastUISprite = null;
	private Sprite m_EnemyLastUISprite = null;

	public void CharacterButtonDect( int _ChButtonID )
	{
	}
	
	public void SpiritButtonDect()
	{
	}
	
	public void PressOrbButton( int _OrbButtonID )
	{

	}
	
	public void ReleaseOrbButton( int _OrbButtonID )
	{

	}
	
	public void CheckOrb( int _OrbCount )
	{
	}

	// 화면 퀄리티 올릴 때 함수
	public void QualityLevelUp()
	{
		QualitySettings.IncreaseLevel(true);
	}

	// 화면 퀄리티 내릴 때 함수
	public void QualityLevelDown()
	{
		QualitySettings.DecreaseLevel(true);
	}

	/// <summary>
	/// Registering in Awake makes m_UIBattle and the loading camera available before any Start
	/// runs.
	/// </summary>
	void Awake()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.m_UICamera = m_UICamera;
		gameObject.transform.SetParent(MonoSingleton<UIManager>.Instance.gameObject.transform);
		MonoSingleton<UIManager>.Instance.m_UIBattle = this;
		MonoSingleton<UIManager>.Instance.SetLoadUIBattleEvent();
	}

	void Start()
	{
		if( MonoSingleton<StageManager>.Instance.IsBattleStage() )
		{
			StageData playerStageData = MonoSingleton<StageManager>.Instance.m_StageData;
			if( playerStageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				// Creates BONUS_STAGE_COUNT minus one clones and then appends the template last.
				// For example, with a count of 5, the clones take indexes 0 to 3 and the template
				// takes index 4.
				for(int i = 0; i<GameSetting.BONUS_STAGE_COUNT-1;i++)
				{
					GameObject newBonusObj = GameObject.Instantiate(m_BonusGetObj);
					newBonusObj.transform.SetParent( m_BonusGetObj.transform.parent );
					newBonusObj.transform.localPosition = m_BonusGetObj.transform.localPosition;
					newBonusObj.transform.localScale = m_BonusGetObj.transform.localScale;
					m_BonusGetObjList.Add(newBonusObj.GetComponent<UIBonusGet>());	
				}
				m_BonusGetObjList.Add (m_BonusGetObj.GetComponent<UIBonusGet>() );
			}
		}

		LoadLastUIResource();
	}

	void Update()
	{
		// Counts the bonus timer down. It may end below zero, which IsShowBonusFinish also treats
		// as finished.
		if(m_ShowBonusTime > 0)
		{
			m_ShowBonusTime -= Time.deltaTime;
		}

	}

	/// <summary>
	/// Loads the card prefab at UI/Character/Card/CG_{id}/CG_{id}, using the model ID of the side's
	/// first owned character, and keeps only its Image sprite.
	/// </summary>
	void LoadLastUIResource()
	{
		string modelID = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID;
		GameObject loadTarget = MonoSingleton<ResourceManager>.Instance.LoadAsset (string.Format("UI/Character/Card/CG_{0}/CG_{0}", modelID)) as GameObject;
		m_PlayerLastUISprite = loadTarget.GetComponent<Image> ().sprite;
		if (MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].name.Contains ("H")) 
		{
			modelID = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;
			loadTarget = MonoSingleton<ResourceManager>.Instance.LoadAsset (string.Format("UI/Character/Card/CG_{0}/CG_{0}", modelID)) as GameObject;
			m_EnemyLastUISprite = loadTarget.GetComponent<Image> ().sprite;
		}
	}

	/// <summary>
	/// Returns true once the timer from PlayBonusStageGetUI has run out, and also before any bonus
	/// has been shown.
	/// </summary>
	public bool IsShowBonusFinish()
	{
		if(m_ShowBonusTime <= 0)
		{
			return true;
		}
		return false;
	}

	// 현재 라운드의 승리 여부를 출력하는 UI
	public void PlayResultUI( bool isPlayerWin)
	{
		if ( isPlayerWin ) 
		{
			m_StageUIAnimator.SetTrigger("Win");
		}
		else 
		{
			m_StageUIAnimator.SetTrigger("Lose");
		}
	}

	// 결과 UI -> 사라지는 트리거 함수
	public void CloseResultUI()
	{
		m_StageUIAnimator.SetTrigger("Idle");
	}

	// 일반, 특수 스킬의 사용 여부를 뿌려주는 Message
	public void PlaySkillMessage(string strText)
	{
		m_SkillMessageText.text = strText;
		m_StageUIAnimator.SetTrigger("Stage");
	}

	// 아이템의 사용 여부를 뿌려주는 Message
	public void PlayItemMessage(string strText, bool isPlayer, bool isOn)
	{
		if (isPlayer) 
		{
			LanguageParser.GetCurrentFont (m_ItemMsgTextLeft);
			m_ItemMsgTextLeft.text = strText;
			m_ItemMsgAniamtorLeft.SetBool ("InOut", isOn);
		} 
		else 
		{
			LanguageParser.GetCurrentFont (m_ItemMsgTextRight);
			m_ItemMsgTextRight.text = strText;
			m_ItemMsgAniamtorRight.SetBool ("InOut", isOn);
		}
	}

	public void PlayItemIcon(bool isPlayer, bool isOn)
	{
		if (isPlayer) 
		{
			m_ItemAniamtorLeft.SetBool ("InOut", isOn);
		} 
		else 
		{
			m_ItemAniamtorRight.SetBool ("InOut", isOn);
		}
	}

	// 마지막 기술 사용 연출 UI
	public void PlayLastSkillUI(PlayerCharacter player)
	{
		// Skips the whole effect when the first owned character index starts with "B". An empty
		// index string would throw here.
		string tempStr = player.m_OwnedCharacterIndex[0].Substring(0,1);

		if( tempStr.Equals("B" ) )
		{
			return;
		}

		// Matched by reference against the stage's two sides. Any other character leaves the
		// image's previous sprite in place.
		if (player == MonoSingleton<StageManager> .Instance.m_StageData.GetPlayer ()) 
		{
			m_LastSkillImg.sprite = m_PlayerLastUISprite;
		} 
		else if (player == MonoSingleton<StageManager> .Instance.m_StageData.GetEnemy ())
		{
			m_LastSkillImg.sprite = m_EnemyLastUISprite;
		}


		string id = player.m_OwnedCharacter[0].m_ModelID;
		// The caption's text key is "Last" followed by the model ID.
		m_LastSkillText.text = LanguageParser.GetText("Last" + id);
		m_LastSkillText.font = MonoSingleton<UIManager>.Instance.m_CurrentLangFont;
		m_BattleUIAnimator.SetTrigger ("Skill");
	}

	// Bonus 테이블을 참고하여 연출 셋팅
	public void PlayBonusStageGetUI(int id)
	{
		// The id indexes both the stage's bonus info and m_BonusGetObjList, so both must have at
		// least id plus one entries.
		BonusType getType = MonoSingleton<StageManager>.Instance.m_StageData.m_GetBonusInfo[id].type;
		UIBonusGet bonusUI = m_BonusGetObjList[id];

		if( getType == BonusType.MoneyBig)
		{
			bonusUI.m_BonusGetImage.sprite = m_GiftMoneyBigSprite;
		}
		if( getType == BonusType.Diamond)
		{
			bonusUI.m_BonusGetImage.sprite = m_GiftDiamondSprite;
		}
		if( getType == BonusType.Item)
		{
			string itemID = MonoSingleton<StageManager>.Instance.m_StageData.m_GetBonusInfo[id].content;
			
			// The item sprite depends on the two characters at positions 1 and 2 of the item ID.
			// For example, an ID whose characters there are "05" gets the item 05 sprite, and
			// unlisted codes get the bag sprite. Bonus types other than the three checked keep the
			// image's previous sprite.
			if( itemID.Substring(1,2) == "02")
			{
				bonusUI.m_BonusGetImage.sprite = m_GiftItem02Sprite;
			}
			else if( itemID.Substring(1,2) == "04")
			{
				bonusUI.m_BonusGetImage.sprite = m_GiftItem04Sprite;
			}
			else if( itemID.Substring(1,2) == "05")
			{
				bonusUI.m_BonusGetImage.sprite = m_GiftItem05Sprite;
			}
			else if( itemID.Substring(1,2) == "09")
			{
				bonusUI.m_BonusGetImage.sprite = m_GiftItem09Sprite;
			}
			else 
			{
				bonusUI.m_BonusGetImage.sprite = m_GiftItemBagSprite;
			}
		}
		
		bonusUI.gameObject.GetComponent<Animator>().SetTrigger("InOut");
		// Makes IsShowBonusFinish return false for the next 1.6 seconds of Update time.
		m_ShowBonusTime = 1.6f;
	}

	// 플레이어 아이콘 셋팅
	public void SetPlayerIcon()
	{
		if(MonoSingleton<StageManager>.Instance.IsBattleStage())
		{
			m_UIPlayerInfo.SetPlayerIcon( true );
			m_UIEnemyInfo.SetPlayerIcon( false );
		}
	}

	// 플레이어 이름 셋팅
	public void SetPlayerName()
	{
		if(MonoSingleton<StageManager>.Instance.IsBattleStage())
		{
			string userName = MonoSingleton<Player>.Instance.GetPlayerName();
			// In the how-to-play stage, the player label uses the first field of a fixed
			// character's data instead of the account name.
			if( MonoSingleton<StageManager>.Instance.IsHow2Play() == true)
			{
				string[] strSplit = LanguageParser.GetCharacterData("H00061001");
				userName = strSplit[0];
			}
			m_UIPlayerInfo.SetPlayerName( userName );

			// An empty or null name is overwritten with the localized "Guest" text just after
			// being set.
			if( userName == null || userName == string.Empty)
			{
				m_UIPlayerInfo.SetPlayerName (LanguageParser.GetText ("Guest"));
			}

			// Versus matches show the opponent name from the socket manager. Otherwise the label
			// uses the first data field of the enemy's first character.
			if( MonoSingleton<StageManager>.Instance.m_isVersus == true)
			{
				m_UIEnemyInfo.SetPlayerName( MonoSingleton<SocketNetManager>.Instance.m_EnemyName );
			}
			else 
			{
				string[] strSplit = LanguageParser.GetCharacterData(MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy ().m_OwnedCharacter[0].m_ModelID);
				m_UIEnemyInfo.SetPlayerName( strSplit[0] );
			}
		}
	}

	// 보너스 스테이지 정보 출력
	public void PlaySpecialStageMessage(string strTitle, string strText)
	{
		LanguageParser.GetCurrentFont (m_BonusTitleText);
		m_BonusTitleText.text = strTitle;
		LanguageParser.GetCurrentFont (m_BonusMessageText);
		m_BonusMessageText.text = strText;
		m_StageUIAnimator.SetTrigger("BonusStage");
	}

	// 배틀 시작 전, 라운드 진행에 대한 정보 출력
	public void PlayPriorityMessage( string strText )
	{
		LanguageParser.GetCurrentFont (m_PriorityText);
		m_PriorityText.text = strText;
		m_StageUIAnimator.SetTrigger("Priority");
	}

	// 플레이어, 몬스터 중 누가 선 공격할지에 대한 정보 출력
	public void PlayFirstPriortyMessage(bool isPlayerFirst)
	{
		// PriorityResult stays true until StopFirstPriortyMessage clears it.
		m_StageUIAnimator.SetBool ("PriorityResult", true);
		if (isPlayerFirst)
		{
			LanguageParser.GetCurrentFont (m_PlayerPriorityText);
			m_PlayerPriorityText.text = LanguageParser.GetText ("FirstActive");
			LanguageParser.GetCurrentFont (m_EnemyPriorityText);
			m_EnemyPriorityText.text = LanguageParser.GetText ("LaterActive");
		} 
		else 
		{
			LanguageParser.GetCurrentFont (m_PlayerPriorityText);
			m_PlayerPriorityText.text = LanguageParser.GetText ("LaterActive");
			LanguageParser.GetCurrentFont (m_EnemyPriorityText);
			m_EnemyPriorityText.text = LanguageParser.GetText ("FirstActive");
		}
	}

	// 선 공격 메시지 내리기
	public void StopFirstPriortyMessage()
	{
		m_StageUIAnimator.SetBool ("PriorityResult", false);
	}

	public void PlayLostMessage( bool isEnemy, string msg)
	{
		if (!isEnemy) 
		{
			m_PlayerIconMessage.text = msg;
			m_IconMessageAnimator.SetTrigger ("Player");
		}
		else 
		{
			m_EnemyIconMessage.text = msg;
			m_IconMessageAnimator.SetTrigger ("Enemy"); 
		}
	}

	// 생각을 하는 메시지 출력
	public void SetThinkingMessage(string strText, bool isEnemy, bool isOn)
	{
		if( !isEnemy)
		{
			LanguageParser.GetCurrentFont (m_PlayerIconMessage);
			m_PlayerIconMessage.text = strText;
			m_IconMessageAnimator.SetBool( "Player_Doing", isOn );
		}
		else 
		{
			LanguageParser.GetCurrentFont (m_EnemyIconMessage);
			m_EnemyIconMessage.text = strText;
			m_IconMessageAnimator.SetBool( "Enemy_Doing", isOn );
		}
	}

	// 현재 배틀 씬 UI의 출력 여부
	public void PlayBattleUIInOut(bool isIn)
	{
		// The in/out bool is on this object's own Animator, looked up on every call.
		GetComponent<Animator>().SetBool("InOut", isIn);
	}

	// 플레이어 점수 표기
	public void PlayScoreUI(int score)
	{
		m_ScoreText.text = score.ToString();
	}

	// 플레이어 점수 표기 창의 비활성화
	public void HideScoreUI()
	{
		// Disables only the text component. PlayScoreUI still updates its contents, but they are
		// not shown.
		m_ScoreText.enabled = false;
	}

	// 일시 정지 버튼 활성화
	public void ShowPauseBtn()
	{
		m_UIPause.ShowPauseBtn();
	}

	// 캐릭터 아이콘에 출력되는 정보 초기화
	public void CloseIconInfo()
	{
		m_UIPlayerInfo.CloseIconInfo();
		m_UIMonsterInfo.CloseAllIconInfo();
	}
}
