/*
 * Fills a fighter's info card on the battle HUD and shows or hides its detail panel. SetPlayerIcon
 * picks the icon source and fills attack, speed, level and skill from stage data for either the
 * player or the enemy. Pressing and releasing the icon set an open flag, and Update turns that
 * flag into the animator's Info_Hero bool after a 0.1-second hold. PlayIconHPUp and PlayIconHPDown
 * are called by the HP bar when health changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInfo : MonoBehaviour
{
	public UIIconInfo 			m_IconInfo;
	public Text  			    m_NameText;

	private StageManager		m_StageManager;

	/// <summary>
	/// These are hold timers: m_OpenTime counts while the icon is pressed and m_CloseTime counts
	/// after release. Each one is reset by the opposite press or release.
	/// </summary>
	private float m_OpenTime = 0;
	private float m_CloseTime = 0;
	private bool  m_isOpen = false;

	// Use this for initialization
	void Start ()
	{
		m_StageManager = StageManager.GetInstance();
	}
	// Update is called once per frame
	void Update ()
	{
		// A press shorter than 0.1 seconds never opens the panel. After release, the close timer
		// sets the bool false once 0.1 seconds pass.
		if(m_isOpen)
		{
			if(m_OpenTime >= 0.1f)
			{
				m_IconInfo.m_IconAnimator.SetBool("Info_Hero", true);

			}
			else
			{
				m_OpenTime += Time.deltaTime;
			}
		}
		else
		{
			if(m_CloseTime >= 0.1f)
			{
				m_IconInfo.m_IconAnimator.SetBool("Info_Hero", false);
			}
			else
			{
				m_CloseTime += Time.deltaTime;
			}
		}
	}

    //設置玩家圖標
	public void SetPlayerIcon(bool isPlayer)
    {
        if (isPlayer == true)   //玩家
        {
            // How-to-play uses the first owned character's model ID. Otherwise a bound account
            // loads a remote picture asynchronously through GetImgAction, and an unbound one uses
            // the team captain's icon.
            if (StageManager.GetInstance().IsHow2Play())
            {
                UnityEngine.Object _IconObj = ResourceManager.GetInstance().LoadAsset("UI/Character/Icon/Hero/Icon_" + StageManager.GetInstance().m_StageData.GetPlayer().m_OwnedCharacter[0].m_ModelID);
                InitImageFinAction(_IconObj);
            }
            else
            {
                if (Player.GetInstance().m_LocalData.m_IsBind)
                {
                    SocketNetManager.GetInstance().m_FacebookAgent.RequestFBUserImage(Player.GetInstance().m_LocalData.m_FacebookID, GetImgAction);

                }else
                {
                    UnityEngine.Object _IconObj = ResourceManager.GetInstance().LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(Player.GetInstance().m_LocalData.m_CurrentTeam.captain));
                    InitImageFinAction(_IconObj);
                }
            }



			// Bonus2 stages skip the stats and disable the icon button.
			if( m_StageManager.m_StageData.GetStagePlayKind() != StagePlayKind.Bonus2 )
			{				
				m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_AttackPointValue.ToString();
				m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_Speed;

			    // Without remote attribute data, the level text is left untouched.
			    if (Player.GetInstance().m_RemoteAttData != null)
			    {
                    m_IconInfo.m_LevelText.text = Player.GetInstance().m_RemoteAttData.battle_rank.ToString();
			    }

				// The skill icon uses the second entry of the last-skill array. When that entry is
				// missing or null, the image is hidden instead.
				if( m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry[1] != null )
				{
					m_IconInfo.m_SkillImage.sprite =  DataTable.GetInstance().GetSkillIconFileName( m_StageManager.m_StageData.GetPlayer().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID );
				}
				else
				{
					m_IconInfo.m_SkillImage.enabled = false;
				}
			}
			else
			{
				m_IconInfo.m_PlayerIconButton.enabled = false;
			}
		}
		else	//敵人
		{
			// Versus enemies take their picture and rank from the network manager rather than from
			// local assets.
			if(StageManager.GetInstance().m_isVersus)
			{
				m_IconInfo.m_IconImage.sprite = SocketNetManager.GetInstance().m_EnemyImage;

				m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_AttackPointValue.ToString();
				m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_Speed;
				m_IconInfo.m_LevelText.text = SocketNetManager.GetInstance().m_EnemyRank.ToString();

				if( m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1] != null )
				{
					m_IconInfo.m_SkillImage.sprite =  DataTable.GetInstance().GetSkillIconFileName( m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID );
				}
				else
				{
					m_IconInfo.m_SkillImage.enabled = false;
				}
			}
			else
			{
				string _ModelID = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_OwnedCharacter[0].m_ModelID;
				// The first letter of the model ID picks the folder: H for hero icons, M for
				// monster icons. Any other letter leaves the icon as it was.
				string _TypeString = _ModelID.Substring(0, 1);
				if(_TypeString.Equals("H"))
				{
					UnityEngine.Object _IconObj = ResourceManager.GetInstance().LoadAsset("UI/Character/Icon/Hero/Icon_" + _ModelID);
					InitImageFinAction(_IconObj);
				}
				else if(_TypeString.Equals("M"))
				{
					UnityEngine.Object _IconObj = ResourceManager.GetInstance().LoadAsset("UI/Character/Icon/Monster/Icon_" + _ModelID);
					InitImageFinAction(_IconObj);
				}

				// Bonus stages show no enemy stats and disable the icon button.
				if( !m_StageManager.m_StageData.IsPlayBonusStage() )
				{
					m_IconInfo.m_AttackText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_AttackPointValue.ToString();
					m_IconInfo.m_SpeedText.text = m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_Speed;

					if( m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry.Length > 1 && m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1] != null )
					{
						m_IconInfo.m_SkillImage.sprite =  DataTable.GetInstance().GetSkillIconFileName( m_StageManager.m_StageData.GetEnemy().m_OwnedCharacter[0].m_LastSkillAry[1].m_ID );
					}
					else
					{
						m_IconInfo.m_SkillImage.enabled = false;
					}
				}
				else
				{
					m_IconInfo.m_PlayerIconButton.enabled = false;
				}
			}
		}
	}
    //初始化圖片
	private void InitImageFinAction(UnityEngine.Object _Obj)
    {
        // The loaded asset must be a GameObject carrying an Image; its sprite is copied onto the
        // card.
        m_IconInfo.m_IconImage.sprite = ((GameObject)_Obj).GetComponent<Image>().sprite;
    }

    //獲取遠端圖片
    private void GetImgAction(Sprite _Sprite)
    {
        // A null sprite from the remote request falls back to the captain icon, the same one an
        // unbound account gets.
        if (_Sprite == null)    //取得遠端的玩家圖片訊息，如果是遊戲內玩家則設置為預設照片
        {
            UnityEngine.Object _IconObj = ResourceManager.GetInstance().LoadAsset("UI/Character/Icon/Hero/Icon_" + IDConverter.GetStringID(Player.GetInstance().m_LocalData.m_CurrentTeam.captain));
            InitImageFinAction(_IconObj);
            return;
        }
        else
        {
            m_IconInfo.m_IconImage.sprite = _Sprite;
        }
    }

    //設置玩家名稱
	public void SetPlayerName(string name)
	{
		LanguageParser.GetCurrentFont(m_NameText);
		m_NameText.text = name;
	}

	public void PressPlayerIcon()
	{
		// Bonus2 battle stages ignore icon input, matching the disabled button set in
		// SetPlayerIcon.
		if(m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
		{
			return;
		}

		m_isOpen = true;
		m_CloseTime = 0;
	}

	public void ReleasePlayerIcon()
	{
		if(m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
		{
			return;
		}

		m_isOpen = false;
		m_OpenTime = 0;
	}

	public void ClickPlayerIcon()
	{
		if(m_StageManager.IsBattleStage() && m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
		{
			return;
		}

		// This flips the panel directly, but Update may set it back on a later frame once its
		// timer passes 0.1 seconds.
		if(m_IconInfo.m_IconAnimator.GetBool("Info_Hero"))
		{
			m_IconInfo.m_IconAnimator.SetBool("Info_Hero", false);
		}
		else
		{
			m_IconInfo.m_IconAnimator.SetBool("Info_Hero", true);
		}
	}
    //關閉圖標資訊
	public void CloseIconInfo()
	{	
		if(m_IconInfo.m_IconAnimator.GetBool("Info_Hero"))
		{
			m_IconInfo.m_IconAnimator.SetBool("Info_Hero", false);
		}
		m_IconInfo.m_PlayerIconButton.enabled = false;
	}

	public void PlayIconHPDown()
	{
		m_IconInfo.m_IconAnimator.SetTrigger("HP_Down");
	}

	public void PlayIconHPUp()
	{
		m_IconInfo.m_IconAnimator.SetTrigger("HP_Up");
	}

	public void PlayIconDead()
	{
		// HP_Dead is a bool, so the death state is set once and stays set.
		if(!m_IconInfo.m_IconAnimator.GetBool("HP_Dead"))
		{
			m_IconInfo.m_IconAnimator.SetBool("HP_Dead", true);
		}
	}

	public void PlayIconAttack()
	{
		m_IconInfo.m_IconAnimator.SetTrigger("Atk");
	}
}
