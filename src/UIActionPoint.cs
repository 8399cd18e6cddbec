/*
 * Shows one side's battle action points as a number and as a slider that eases toward a target
 * fill. Which side it follows depends on the GameObject's name, "OpenTimes_Player" or
 * "OpenTimes_Enemy". Each frame Update reads that side's m_CurrentActionPoint from StageManager. A
 * rise refills the slider, sets a new round maximum and plays a sound. A fall sets the fill to
 * current over maximum. After SetActionAddFlag, a player rise is applied only after a half-second
 * coroutine delay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UIActionPoint : MonoBehaviour {
	public Animator m_Animator;
	public Text m_Text;

	public Text m_PlayerRoundText;
	public Text m_EnemyRoundText;
	public Slider m_Slider;
	private int m_PreviousPoint;
	private int m_PlayerPoint;
	private int m_EnemyPoint;
	private int m_MaxPointInRound;
	private float m_SilderValue;
	private bool m_isDownUp = false;
	private bool m_isAddCheck = false;

	// Use this for initialization
	void Start () {
		m_PreviousPoint = 0;
		m_MaxPointInRound = 0;
		m_SilderValue = 0;
		m_PlayerPoint = 0;
		m_EnemyPoint = 0;
		m_isDownUp = false;
		m_isAddCheck = false;

		if(	MonoSingleton<StageManager>.Instance.IsBattleStage() )
		{
			// With any other object name, both point fields stay 0 and Update changes only the
			// slider and the text.
			if( this.transform.name == "OpenTimes_Player" )
			{
				m_PreviousPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentActionPoint;
				m_MaxPointInRound = m_PreviousPoint;
			}
			else if( this.transform.name == "OpenTimes_Enemy" )
			{
				m_PreviousPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_CurrentActionPoint;
				m_MaxPointInRound = m_PreviousPoint;
			}
			
			LanguageParser.GetCurrentFont( m_PlayerRoundText );
			LanguageParser.GetCurrentFont( m_EnemyRoundText );

			m_PlayerRoundText.text = LanguageParser.GetText("PlayerTurn");
			m_EnemyRoundText.text = LanguageParser.GetText("EnemyTurn");
			
			if( MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() )
			{
				// In a bonus stage the count is replaced by an infinity sign, and Update then
				// never overwrites it.
				m_Text.text = "∞";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(	MonoSingleton<StageManager>.Instance.IsBattleStage() )
		{
			// Moves the slider toward m_SilderValue at 0.5 per second and clamps on overshoot. For
			// example, going from 1.0 to 0.6 takes 0.8 seconds.
			if( m_Slider.value != m_SilderValue )
			{
				if( m_Slider.value > m_SilderValue )
				{
					m_Slider.value -= 0.5f*Time.deltaTime;
					if(m_Slider.value < m_SilderValue)m_Slider.value = m_SilderValue;
				}
				else if( m_Slider.value < m_SilderValue )
				{
					m_Slider.value += 0.5f*Time.deltaTime;
					if(m_Slider.value > m_SilderValue)m_Slider.value = m_SilderValue;
				}		
			}
			
			if( this.transform.name == "OpenTimes_Player" )
			{
				m_PlayerPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetPlayer().m_CurrentActionPoint;

				// While the add flag is set, player drops are ignored here. A rise starts the
				// delay coroutine only once, because m_isAddCheck is cleared first.
				if ( m_isDownUp )
				{
					if( m_PlayerPoint > m_PreviousPoint && m_isAddCheck )
					{
						m_isAddCheck = false;
						StartCoroutine( WaitSeconds( 0.5f) );
					}
				}
				else if( m_PlayerPoint > m_PreviousPoint )
				{
					// A rise resets the round maximum to the new value, so the bar reads as full
					// again.
					m_PreviousPoint = m_PlayerPoint;
					m_MaxPointInRound = m_PreviousPoint;
					m_SilderValue = 1.0f;

					if(MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() == false)
					{
						MonoSingleton<AudioManager>.Instance.PlayBattleSE(BattleSEList.SE_B_038);
					}
				}
				else if(m_PlayerPoint < m_PreviousPoint)
				{
					m_PreviousPoint = m_PlayerPoint;
					// For example, with a maximum of 5 and 3 points left, the target fill is 0.6.
					m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
				}
			}
			else if( this.transform.name == "OpenTimes_Enemy" )
			{
				m_EnemyPoint = MonoSingleton<StageManager>.Instance.m_StageData.GetEnemy().m_CurrentActionPoint;

				if( m_EnemyPoint > m_PreviousPoint )
				{
					m_PreviousPoint = m_EnemyPoint;
					m_MaxPointInRound = m_PreviousPoint;
					m_SilderValue = 1.0f;

					if(MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() == false)
					{
						MonoSingleton<AudioManager>.Instance.PlayBattleSE(BattleSEList.SE_B_038);
					}
				}
				else if(m_EnemyPoint < m_PreviousPoint)
				{
					m_PreviousPoint = m_EnemyPoint;
					// The enemy side has no deferred path: rises and drops apply on the frame they
					// are seen.
					m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
				}
			}

			// The label is refreshed only outside the Up and Down animator states, so the number
			// does not change mid-animation.
			AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(0); 
			if ( !info.IsName("Up") )
			{
				if ( !m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Down") )
				{
					if(MonoSingleton<StageManager>.Instance.m_StageData.IsPlayBonusStage() == false)
					{
						m_Text.text = m_PreviousPoint.ToString();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the deferred player rise against the existing round maximum, without resetting it
	/// and without the sound. It then clears the flag and runs one Update at once.
	/// </summary>
	IEnumerator WaitSeconds(float _DelayTime)
	{
		yield return new WaitForSeconds(_DelayTime);
		m_PreviousPoint = m_PlayerPoint;
		m_SilderValue = (float)m_PreviousPoint / (float)m_MaxPointInRound;
		m_isDownUp = false;
		
		Update();
	}
	
	/// <summary>
	/// Lets other code force an immediate refresh outside the frame loop.
	/// </summary>
	public void UpdateActionPoint()
	{
		Update();
	}
	
	/// <summary>
	/// Call this before the player's points rise so that the rise is shown after a delay instead of
	/// at once.
	/// </summary>
	public void SetActionAddFlag()
	{
		m_isDownUp = true;
		m_isAddCheck = true;
	}
}
