/*
 * Animates a fighter's HP bar. Once a battle stage reports the bar active, the bar fills from zero
 * to maximum over about two seconds. After that it raises OnHPChanged every frame, and the handler
 * reads current health and updates the slider, a lagging background image and the change text. The
 * parent object's name, Left or Right, decides whether the player's or the enemy's health is read.
 * m_isStartInitial and m_isInitialReady only move forward, so each handler is subscribed once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerHPBar : MonoBehaviour
{
	public	Animator 			m_HPChangeInfoAnimator;	//判斷增加或減少生命時的數值變化
	public	Text 	            m_MoveText;				//增加或減少生命值，切出小數值


	public	Text 	            m_HPInfo;				//HP數值

	public	Slider 	            m_Slider;				//血量BAR

	public	Image	            m_BGImage;
	public	Image	            m_CoverImage;
	public	Animator		    m_BGShowAnimator;

	private bool 				m_isStartInitial;		//判斷是否開始動畫播放
	private bool				m_isPhaseReady;			//戰鬥達到指定回合
	public  bool 				m_isInitialReady;		//判斷是否動畫全部播放完畢

	private int  				m_MaximumHealth;		//當前角色的最大血量
	private int  				m_CurrentHealth;
	private int  				m_PreviousHealth;
	private float 				m_Interval;
	private float 				m_InitialTime;
	private float				m_ConvertHealth;
	/// <summary>
	/// This is the gap the background image still has to close; -1 means no shrink is under way.
	/// </summary>
	private float 				m_SubInterval;
	/// <summary>
	/// Delay in seconds before the background starts shrinking after a new drop.
	/// </summary>
	private float				m_WaitSubTime;

	public event EventHandler						OnUIInitialB;	//判斷生命BAR初始值
	public event EventHandler<OnHPChangedArgs>		OnHPChanged;	//人物生命改變時觸發

	// Use this for initialization
	void Start ()
	{
		m_isInitialReady = false;
		m_isStartInitial = false;
		m_isPhaseReady = false;
		m_Slider.value = 0;
		m_CurrentHealth = 0;
		m_PreviousHealth = 0;
		m_ConvertHealth = 0;
		m_Interval = 0;
		m_InitialTime = 2;
		m_SubInterval = -1;
		m_WaitSubTime = 0;
	}

	// Update is called once per frame
	void Update ()
	{
		if(StageManager.GetInstance().IsBattleStage())
		{
			// The fill phase runs until the slider reaches 1 or the two-second budget runs out.
			// Before the phase is ready the slider stays at 0, so this branch just waits.
			if(m_Slider.value<1 && m_InitialTime>0)
			{
				if(!m_isStartInitial)
				{
					if(m_isPhaseReady)
					{
						m_isStartInitial = true; 
						OnUIInitialB += IniHPBar;
						OnUIInitialB(this, EventArgs.Empty);
					}
				}
				else
				{
					m_InitialTime -= Time.deltaTime;
					// Health rises at m_Interval per second. With a maximum of 1000 the rate is
					// 500 per second, and the bar tops out after two seconds.
					m_ConvertHealth += Time.deltaTime*m_Interval;
					m_CurrentHealth = (int)m_ConvertHealth;
					if(m_CurrentHealth>m_MaximumHealth)
						m_CurrentHealth = m_MaximumHealth;
					
					m_Slider.value = (float)m_CurrentHealth/(float)m_MaximumHealth;
					m_HPInfo.text = m_CurrentHealth.ToString();
				}
			}
			else if(!m_isInitialReady)
			{
				m_isInitialReady = true;//完成初始化，等待EventHandler進行生命更新

				OnHPChanged += UpdateHPBar;
				m_CurrentHealth = m_MaximumHealth;
				m_PreviousHealth = m_CurrentHealth;
				m_Slider.value = 1;
				m_BGImage.fillAmount = 1;
				m_CoverImage.fillAmount = 1;
				m_InitialTime = 0;
				m_HPInfo.text = m_CurrentHealth.ToString();
			}
			else
			{
                // This is raised every frame once the fill is done; the handler only plays effects
                // on frames where health differs from the last one.
                OnHPChangedArgs _Args = new OnHPChangedArgs ();
                OnHPChanged(this, _Args);
			}
		}

		// This is computed after the branches above, so the fill starts one frame after the stage
		// data activates the bar.
		if( (StageManager.GetInstance().IsBattleStage()) && (StageManager.GetInstance().m_StageData.IsHPBarActive()) )
		{
			m_isPhaseReady = true;
		}
		else
		{
			m_isPhaseReady = false;
		}
	}
    //播放開始動畫
	private void IniHPBar(object sender, EventArgs e)
	{
		if(StageManager.GetInstance().IsBattleStage())
		{
			// Under any parent other than Left or Right, the maximum stays unchanged.
			if(this.transform.parent.name == "Left")
			{
				m_MaximumHealth = StageManager.GetInstance().m_StageData.GetPlayer().m_CalcPlayerInfo.maxHealthPoint;
			}
			else if(this.transform.parent.name == "Right")
			{
				m_MaximumHealth = StageManager.GetInstance().m_StageData.GetEnemy().m_CalcPlayerInfo.maxHealthPoint;
			}
		}
		// m_InitialTime is still 2 here, so this rate fills the whole maximum in two seconds.
		m_Interval = (float)m_MaximumHealth/m_InitialTime;
	}
    //播放HP變化動畫
	private void UpdateHPBar(object sender, OnHPChangedArgs e)
	{
		if(StageManager.GetInstance().IsBattleStage())
		{
			if(this.transform.parent.name == "Left")
			{
				m_CurrentHealth = StageManager.GetInstance().m_StageData.GetPlayer().m_CurrentHealthPoint;
			}
			else if(this.transform.parent.name == "Right")
			{
				m_CurrentHealth = StageManager.GetInstance().m_StageData.GetEnemy().m_CurrentHealthPoint;
			}
		}

		m_Slider.value = (float)m_CurrentHealth/(float)m_MaximumHealth;

		float _ShowTime = 0.5f;
		// The background image trails the slider on a loss. For a drop from 1.0 to 0.6 the gap is
		// 0.4; it waits 0.3 seconds, then shrinks at 0.8 per second and meets the slider after 0.5
		// seconds.
		if(m_BGImage.fillAmount > m_Slider.value)
		{
			if(m_SubInterval<0)
			{
				m_SubInterval = (m_BGImage.fillAmount - m_Slider.value)/1f;
				m_WaitSubTime = 0.3f;
			}
			// The cover still holds last frame's value, so a mismatch means health moved again.
			// The gap is recomputed from where the background is now, without restarting the wait.
			if(m_CoverImage.fillAmount != m_Slider.value)
			{
				m_SubInterval = (m_BGImage.fillAmount - m_Slider.value)/1f;
			}

			if(m_WaitSubTime > 0)
			{
				m_WaitSubTime -= Time.deltaTime;
			}
			else
			{
				m_BGImage.fillAmount -= (m_SubInterval/_ShowTime)*Time.deltaTime;

				if(m_BGImage.fillAmount <= m_Slider.value)
				{
					m_SubInterval = -1;
					m_BGImage.fillAmount = m_Slider.value;
				}
			}
		}
		else
		{
			// On a rise or no change, the background snaps to the slider and any pending shrink is
			// cleared.
			m_SubInterval = -1;
			m_WaitSubTime = 0;
			m_BGImage.fillAmount = m_Slider.value;
		}

		m_CoverImage.fillAmount = m_Slider.value;

		bool _PlaySE = false;
		// Health is compared with the previous frame's value, so text, triggers and sound play
		// once per change rather than every frame.
		if( (m_CurrentHealth-m_PreviousHealth) > 0 ) //如果增加生命值
		{
			m_MoveText.text = (m_CurrentHealth-m_PreviousHealth).ToString();
			m_HPChangeInfoAnimator.SetTrigger("HP_Up");

			if(this.transform.parent.name == "Left")
			{
				UIManager.GetInstance().m_UIBattle.m_UIPlayerInfo.PlayIconHPUp();
			}
			else if(this.transform.parent.name == "Right")
			{
				UIManager.GetInstance().m_UIBattle.m_UIEnemyInfo.PlayIconHPUp();
			}

			AudioManager.GetInstance().PlayBattleSE(37);
			_PlaySE = true;
		}
		else if( (m_CurrentHealth-m_PreviousHealth) < 0 )//如果減少生命值
		{
			m_MoveText.text = (m_CurrentHealth-m_PreviousHealth).ToString();
			m_HPChangeInfoAnimator.SetTrigger("HP_Down");

			if(this.transform.parent.name == "Left")
			{
				UIManager.GetInstance().m_UIBattle.m_UIPlayerInfo.PlayIconHPDown();
			}
			else if(this.transform.parent.name == "Right")
			{
				UIManager.GetInstance().m_UIBattle.m_UIEnemyInfo.PlayIconHPDown();
			}

			AudioManager.GetInstance().PlayBattleSE(1);
			_PlaySE = true;
		}

		if(m_BGShowAnimator != null)
		{
			if(StageManager.GetInstance().m_StageData.GetCurrentPhase() == StagePhaseList.GameOver)
			{
				m_BGShowAnimator.SetTrigger("RedSide_Idle");
			}
			else if(_PlaySE)
			{
			}
		}

		m_PreviousHealth = m_CurrentHealth;
		m_HPInfo.text = m_CurrentHealth.ToString();
	}
}
