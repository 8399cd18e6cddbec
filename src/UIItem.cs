/*
 * Runs the item button in battle. Start loads the team item's icon, or a fixed icon in how-to-play
 * mode. Update enables the button during PlayerTurnStart when the player holds an item, and turns
 * on a hint effect after 5 s with no orb selected. Click uses the item once, sets the stage's item
 * status and requests its use. After that, Update leaves the animators alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{

	public Animator m_Animator;

	public Animator m_EffAnimator;

	public Image	m_BtnIcon;

	private int 	m_PressedHash;
	private int 	m_DisableHash;

	private float	m_WaitTime;


	private bool	m_canPress;
	private bool	m_isActived;
	private bool	m_isSelectOrb;
	private bool	m_isShowEff;


	//------------------------------
	// 初期化
	private void Start()
	{
		if ( StageManager.Instance.IsBattleStage() )
		{
			string itemIconName = string.Empty;

			if ( StageManager.Instance.IsHow2Play() )
			{
				// How-to-play mode always shows this fixed item icon.
				itemIconName = "I04001";
			}
			else
			{
				itemIconName = IDConverter.GetStringID ( Player.Instance.m_LocalData.m_CurrentTeam.item_code );
			}

			// An empty item ID falls back to the Null icon.
			if ( itemIconName == string.Empty )
			{
				itemIconName = "Null";
			}

			Object _iconDummy = ResourceManager.Instance.LoadAsset("UI/Item/Icon_" + itemIconName);

			InitImageFinAction(_iconDummy);
		}
		else
		{
			//利用しないので、テキストだけ...
			Object _iconDummy = ResourceManager.Instance.LoadAsset("UI/Item/Icon_Null");

			InitImageFinAction(_iconDummy);
		}

		m_PressedHash = Animator.StringToHash("Btn_Pressed");
		m_DisableHash = Animator.StringToHash("Btn_Disabled");

		// Seconds without an orb selection during PlayerTurnStart before the hint effect is shown.
		m_WaitTime = 5.0f;
		m_canPress = false;
		m_isActived = false;
		m_isSelectOrb = false;
		m_isShowEff = false;
	}

	/// <summary>
	/// 画像入れ替え
	/// </summary>
    private void InitImageFinAction(Object _Obj)
	{
		m_BtnIcon.sprite = ( _Obj as GameObject ).GetComponent<Image>().sprite;
	}

	private void Update()
	{
		if ( StageManager.Instance.IsBattleStage() )
		{
			//----------------
			if( StageManager.Instance.m_StageData.IsEnemyTurn() )
			{
				// Every enemy turn resets the hint, so the next player turn starts a fresh 5 s
				// wait.
				m_isSelectOrb = false;
				m_isShowEff = false;
				m_WaitTime = 5.0f;
			}

			// m_canPress is only ever turned on here, when the player holds an item during
			// PlayerTurnStart of the player's turn.
			if ( StageManager.Instance.m_StageData.GetPlayer().m_Item && StageManager.Instance.m_StageData.IsPlayerTurn() )
			{
				StagePhaseList phase = StageManager.Instance.m_StageData.GetCurrentPhase();

				if ( phase == StagePhaseList.PlayerTurnStart )
				{
					m_canPress = true;

					if( StageManager.Instance.m_StageData.GetPlayer().m_PlayerCurrentSelectOrb.Count > 0 )
					{
						m_isSelectOrb = true;
					}

					// The countdown runs only until an orb is selected or the hint is shown; once
					// an orb is picked, the hint stays off for the rest of that turn.
					if(!m_isSelectOrb && !m_isShowEff )
					{
						m_WaitTime -= Time.deltaTime;
						if(m_WaitTime <= 0.0f)
						{
							m_WaitTime = 0.0f;
							m_isShowEff = true;
						}
					}
				}

				// Pressing stops at PlayerTurnEnd, or as soon as orbs may no longer be turned.
				if (phase == StagePhaseList.PlayerTurnEnd || !StageManager.Instance.m_StageData.CanTurnOrbFlag() )
				{
					m_canPress = false;
				}
			}

			// After the item is used, the animators are left as Click set them.
			if ( !m_isActived )
			{
				// みんないなくなったら使えないように
				if( !StageManager.Instance.m_StageData.IsTeachUseItem() )
				{
					m_canPress = false;
				}

				if ( m_canPress )
				{
					m_Animator.SetBool(m_DisableHash,false);

					if(m_isShowEff)
					{
						m_EffAnimator.SetBool("InOut",true);
					}

				}
				else
				{
					m_Animator.SetBool(m_DisableHash,true);

					m_EffAnimator.SetBool("InOut",false);
				}
			}

		}

		//----------

	}


	public void Pressed()
	{
		if ( m_canPress )
		{
			m_Animator.SetBool(m_PressedHash,true);
		}
	}

	/// <summary>
	/// Pressed and Releaase only move the pressed visual and have no effect while the button is
	/// disabled.
	/// </summary>
	public void Releaase()
	{
		if ( m_canPress )
		{
			m_Animator.SetBool(m_PressedHash,false);
		}
	}

	public void Click()
	{
		// Only the first valid click takes effect; m_isActived is never cleared here.
		if ( m_canPress && !m_isActived)
		{
			m_isActived = true;

			m_Animator.SetBool(m_DisableHash,true);

			m_EffAnimator.SetBool("InOut",false);

			if ( StageManager.Instance.IsBattleStage() )
			{
				StageManager.Instance.m_StageData.SetItemStatus(true);
				StageManager.Instance.m_BattleEventProc.RequestUseItem();
				StageManager.Instance.m_StageData.GetPlayer().m_isItemUsed = true;
			}
		}
	}


}
