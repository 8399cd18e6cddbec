/*
 * Fills and animates the rows of monster icons for the player and the enemy in battle. RefreshInfo
 * must run first, because it is the only place that caches the stage manager and both characters
 * that the other methods read. Icon i shows owned character i+1, and PlayIconAttack maps back with
 * index minus one. Bonus stages show a fixed icon with its button disabled. Clicks toggle one
 * icon's info panel and close the others in the same row.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIMonsterInfo : MonoBehaviour
{

	/// <summary>
	/// 自分の配下のモンスターアイコン
	/// </summary>
	public UIIconInfo[]		m_PlayerIcon;

	/// <summary>
	/// 敵の配下のモンスターアイコン
	/// </summary>
	public UIIconInfo[]		m_EnemyIcon;


	private StageManager		m_StageManager;
	private PlayerCharacter		m_Player;
	private PlayerCharacter		m_Enemy;


	//--------------------------------------
	/// <summary>
	/// プレイヤーの配下モンスター情報を更新する。
	/// </summary>
	public void RefreshInfo ()
	{
		m_StageManager = StageManager.Instance;

		if ( m_StageManager.IsBattleStage() )
		{
			m_Player = m_StageManager.m_StageData.GetPlayer();
			m_Enemy  = m_StageManager.m_StageData.GetEnemy();

			// Bonus2 replaces the player's icons with a fixed model and disables their buttons,
			// and leaves the stats untouched.
			if( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				for ( int i = 0; i < m_PlayerIcon.Length; i++ )
				{
					m_PlayerIcon[i].SetIconImage ( "M00001001" );

					m_PlayerIcon[i].m_MonsterIconButton.enabled = false;
				}
			}
			else
			{
				for ( int i = 0; i < m_PlayerIcon.Length; i++ )
				{
					// Owned character 0 gets no icon; icon 0 shows character 1, so
					// m_OwnedCharacter needs at least one more entry than there are icons.
					m_PlayerIcon[i].SetIconImage ( m_Player.m_OwnedCharacter[i+1].m_ModelID );
					m_PlayerIcon[i].m_AttackText.text = m_Player.m_OwnedCharacter[i+1].m_AttackPointValue.ToString();
					m_PlayerIcon[i].m_SpeedText.text = m_Player.m_OwnedCharacter[i+1].m_Speed;

					// The skill image uses the first normal skill; with no skill, the image is
					// hidden.
					if(m_Player.m_OwnedCharacter[i+1].m_NormalSkillAry.Length > 0 && m_Player.m_OwnedCharacter[i+1].m_NormalSkillAry[0])
					{
						SkillID skillId = m_Player.m_OwnedCharacter[i+1].m_NormalSkillAry[0].m_ID;
						m_PlayerIcon[i].m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillId);
					}
					else
					{
						m_PlayerIcon[i].m_SkillImage.enabled = false;
					}
				}
			}

			// The enemy row checks for any bonus stage, while the player row checks only Bonus2.
			if ( m_StageManager.m_StageData.IsPlayBonusStage () )
			{
				for ( int i = 0; i < m_EnemyIcon.Length; i++ )
				{
					m_EnemyIcon[i].SetIconImage ( "M00001001" );
					m_EnemyIcon[i].m_MonsterIconButton.enabled = false;
				}
			}
			else
			{
				for ( int i = 0; i < m_EnemyIcon.Length; i++ )
				{
					m_EnemyIcon[i].SetIconImage ( m_Enemy.m_OwnedCharacter[i+1].m_ModelID );
					m_EnemyIcon[i].m_AttackText.text = m_Enemy.m_OwnedCharacter[i+1].m_AttackPointValue.ToString();
					m_EnemyIcon[i].m_SpeedText.text = m_Enemy.m_OwnedCharacter[i+1].m_Speed;

					if(m_Enemy.m_OwnedCharacter[i+1].m_NormalSkillAry.Length > 0 && m_Enemy.m_OwnedCharacter[i+1].m_NormalSkillAry[0])
					{
						SkillID skillId = m_Enemy.m_OwnedCharacter[i+1].m_NormalSkillAry[0].m_ID;
						m_EnemyIcon[i].m_SkillImage.sprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillId);
					}
					else
					{
						m_EnemyIcon[i].m_SkillImage.enabled = false;
					}
				}
			}
		}
	}


	/// <summary>
	/// Searches the player's characters first, then the enemy's, and triggers Atk on the icon one
	/// index below the match.
	/// </summary>
	public void PlayIconAttack ( Character role )
	{
		for ( int i = 0; i < m_Player.m_OwnedCharacter.Length; i++ )
		{
			if ( role == m_Player.m_OwnedCharacter[i] )
			{
				m_PlayerIcon[i-1].m_IconAnimator.SetTrigger("Atk");
				return;
			}
		}

		for ( int i = 0; i < m_Enemy.m_OwnedCharacter.Length; i++ )
		{
			if ( role == m_Enemy.m_OwnedCharacter[i] )
			{
				m_EnemyIcon[i-1].m_IconAnimator.SetTrigger("Atk");

				return;
			}
		}

	}


	public void ClickPlayerIcon ( UIIconInfo active )
	{
		if ( m_StageManager.IsBattleStage() )
		{
			if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				return;
			}
		}

		// Closes every other open panel in the row before toggling the clicked one, so at most one
		// panel per row stays open.
		for ( int i = 0 ; i < m_PlayerIcon.Length; i++ )
		{
			if ( m_PlayerIcon[i]	!= active )
			{
				if ( m_PlayerIcon[i].m_IconAnimator.GetBool("Info_Monster") )
				{
					m_PlayerIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
				}
			}
		}

		if ( active.m_IconAnimator.GetBool("Info_Monster") )
		{
			active.m_IconAnimator.SetBool("Info_Monster", false);
		}
		else
		{
			active.m_IconAnimator.SetBool("Info_Monster", true);
		}
	}

	public void ClickEnemyIcon ( UIIconInfo active )
	{
		if ( m_StageManager.IsBattleStage() )
		{
			if ( m_StageManager.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				return;
			}
		}

		for ( int i = 0 ; i < m_EnemyIcon.Length; i++ )
		{
			if ( m_EnemyIcon[i] != active )
			{
				if ( m_EnemyIcon[i].m_IconAnimator.GetBool("Info_Monster") )
				{
					m_EnemyIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
				}
			}
		}

		if ( active.m_IconAnimator.GetBool("Info_Monster") )
		{
			active.m_IconAnimator.SetBool("Info_Monster", false);
		}
		else
		{
			active.m_IconAnimator.SetBool("Info_Monster", true);
		}
	}


	/// <summary>
	/// Besides closing the panels, this disables every icon button, and nothing here enables them
	/// again.
	/// </summary>
	public void CloseAllIconInfo()
	{
		for ( int i = 0 ; i < m_PlayerIcon.Length; i++ )
		{
			if ( m_PlayerIcon[i].m_IconAnimator.GetBool("Info_Monster") )
			{
				m_PlayerIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
			}
			m_PlayerIcon[i].m_MonsterIconButton.enabled = false;
		}


		for ( int i = 0 ; i < m_EnemyIcon.Length; i++ )
		{
			if ( m_EnemyIcon[i].m_IconAnimator.GetBool("Info_Monster") )
			{
				m_EnemyIcon[i].m_IconAnimator.SetBool("Info_Monster", false);
			}
			m_EnemyIcon[i].m_MonsterIconButton.enabled = false;
		}
	}

	public void SetBuffAnim( int idx, string anim, bool isPlayer = true )
	{
		UIIconInfo[] iconInfos = null;
		if ( isPlayer )
		{
			iconInfos = m_PlayerIcon;
		}
		else
		{
			iconInfos = m_EnemyIcon;
		}

		// idx is checked only against the upper bound; an index at or past the row length does
		// nothing.
		if ( idx >= iconInfos.Length )
		{
			return;
		}

		iconInfos[ idx ].m_BuffAnimator.SetTrigger( anim );
	}



}
