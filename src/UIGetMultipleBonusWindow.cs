/*
 * Fills and opens a reward window at the end of a stage. ShowWindow collects IDs from one of two
 * sources. For the Bonus2 stage kind these are the collected bonus contents that contain "D" or
 * "I". Otherwise they are the comma-separated role IDs of the stage bonus, with their rarities and
 * which ones the player does not yet own. SetIcon then shows one icon per ID. HideWindow resets
 * the icons and clears the lists, so it should run before the next ShowWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIGetMultipleBonusWindow : MonoBehaviour 
{
	//---------------------------------------------------------------
	//Editor Refernece
	//---------------------------------------------------------------
	[Header("Editor Ref")]
	public Animator m_WindowAnimatorComponent = null;
	/// <summary>
	/// The icon array needs at least ten entries, because SetIcon always hides the first ten.
	/// </summary>
	public UIGetBonusIcon[] m_UIGetBonusIconAry = null;
	public Sprite[] m_CapsuleSpriteAry = null;
	public Sprite[] m_BonusSpriteAry = null;
	//---------------------------------------------------------------
	//Runtime 	Parameter
	//---------------------------------------------------------------
	[Header("Runtime Param")]
	public List<string> m_StageBonusIDList = new List<string>();
	/// <summary>
	/// Neither role list is cleared in ShowWindow, only in HideWindow. Showing twice without hiding
	/// appends duplicates.
	/// </summary>
	public List<string> m_LastGetCharacterIDList = new List<string>();
	public List<string> m_LastNewCharacterIDList = new List<string>();
	/// <summary>
	/// Each entry is the rarity minus one, used as an index into m_CapsuleSpriteAry.
	/// </summary>
	public int[] m_LastGetCharacterRarityAry = null;
	[HideInInspector]
	public bool m_isShowBonusFinish = false;
	
	//---------------------------------------------------------------
	//Runtime 	Function
	//---------------------------------------------------------------
	public void ShowWindow()
	{
		m_isShowBonusFinish = false;
		
		m_StageBonusIDList.Clear();
		StageData playerStageData = MonoSingleton<StageManager>.Instance.m_StageData;
		if( playerStageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
		{
			for( int i = 0 ; i < playerStageData.m_GetBonusInfo.Length ; ++i )
			{
				if( playerStageData.m_GetBonusInfo[i].isGet == true )
				{
					if( playerStageData.m_GetBonusInfo[i].content.Contains("D") || playerStageData.m_GetBonusInfo[i].content.Contains("I") )
					{
						m_StageBonusIDList.Add (playerStageData.m_GetBonusInfo[i].content);
					}
				}
			}
			SetIcon( m_StageBonusIDList.ToArray() );
		}
		else
		{
			StageBonus oStageBonus = playerStageData.GetStageBonus();
			string[] roleSplit = oStageBonus.Role.Split(',');
			
			if ( roleSplit.Length > 0 ) 
			{
				m_LastGetCharacterRarityAry = new int[roleSplit.Length];
				for( int k = 0 ; k < roleSplit.Length ; ++k)
				{
					// A role counts as new when no pet in the player's remote data has its numeric
					// ID.
					if (!MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Exists (x => x.pet_code == IDConverter.GetNumericID( roleSplit[k] )) ) 
					{
						m_LastNewCharacterIDList.Add (roleSplit[k]);
					}
					m_LastGetCharacterIDList.Add (roleSplit[k]);
					CharacterLevel level = (CharacterLevel)MonoSingleton<DataCenter>.Instance.GetCharacterParam (roleSplit [k]).m_Rarity;
					// For example, a rarity of 3 gives 2, which selects the third capsule sprite.
					m_LastGetCharacterRarityAry[k] = (int)level-1;
				}
			}
			SetIcon( m_LastGetCharacterIDList.ToArray() );
		}
	
		m_WindowAnimatorComponent.SetBool("InOut", true);
	}
	
	public void SetIcon(string[] bonusID)
	{
		for(int i = 0 ; i < 10 ; ++i )
		{
			m_UIGetBonusIconAry[i].gameObject.SetActive(false);
		}
		
		// More IDs than icon slots would index past the array.
		for (int k = 0; k < bonusID.Length; k++) 
		{
			if( MonoSingleton<StageManager>.Instance.m_StageData.GetStagePlayKind() == StagePlayKind.Bonus2 )
			{
				m_UIGetBonusIconAry[k].m_BonusID = bonusID[k];
				m_UIGetBonusIconAry[k].gameObject.SetActive(true);
				
				if( bonusID[k].Contains("D") )
				{
					m_UIGetBonusIconAry[k].m_BonusImageComponent.sprite = m_BonusSpriteAry[0];
				}
				if( bonusID[k].Contains("I") )
				{
					// An ID containing both "D" and "I" ends with the second bonus sprite, because
					// this check runs last.
					m_UIGetBonusIconAry[k].m_BonusImageComponent.sprite = m_BonusSpriteAry[1];
				}
			}
			else
			{
				m_UIGetBonusIconAry[k].m_CharacterRarity = m_LastGetCharacterRarityAry[k];
				m_UIGetBonusIconAry[k].m_BonusID = bonusID[k];
				m_UIGetBonusIconAry[k].gameObject.SetActive(true);
				
				m_UIGetBonusIconAry[k].m_BonusImageComponent.sprite = m_CapsuleSpriteAry[ m_LastGetCharacterRarityAry[k] ];
			}
		}
	}
	
	public void StartOpenIcon()
	{
		// Opens only the first icon. Any sequencing of the others happens in UIGetBonusIcon.
		m_UIGetBonusIconAry[0].OpenIcon();
	}

	public void PlayShowIconSE(int iconIndex)
	{
		// The sound plays only for icons that SetIcon activated, so calls for unused slots stay
		// silent.
		if ( m_UIGetBonusIconAry[iconIndex].gameObject.activeSelf )
		{
			MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_B_029);
		}
	}

	public void HideWindow()
	{
		foreach(var iter in m_UIGetBonusIconAry)
		{
			iter.ResetIcon();
		}

		m_WindowAnimatorComponent.SetBool("InOut", false);

		m_LastGetCharacterIDList.Clear();
		m_LastNewCharacterIDList.Clear();
		m_StageBonusIDList.Clear();
	}
}
