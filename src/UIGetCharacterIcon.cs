/*
 * Shows one capsule in the gacha result window, linked to the next capsule through
 * m_NextCharacterIcon. Initial stores the server result and looks up its character parameters.
 * OnEnable paints the capsule sprite and frame colour by rarity and starts the gold effect for
 * rarity 5 and above. OpenIcon plays the open animation, waits for the CheckPoint state, swaps in
 * the real icon, shows a new-character or duplicate window where needed, then opens the next
 * capsule. Capsules therefore open one after another until the last one shows the end buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Packet;

public class UIGetCharacterIcon : MonoBehaviour
{
	[Header("Runtime Ref.")]
	public GashaponRes gachaResultData;
	public CharacterParameter gachaResultParam;
	[Header("Editor Ref.")]
	public Image m_CharacterImageComponent;
	public Animator m_WindowAnimatorComponent;
	public Image m_FrameImageComponent;
	[Space(10f)]
	public UIGetCharacterIcon m_NextCharacterIcon;
	public UIGetCharacterWindow m_UIGetCharacterWindow;
	public UIGetDupeCharWindow uiGetDupeCharWindow;
	public UIGetMultipleCharacterWindow m_UIGetMultipleCharacterWindow;
	[Space(10f)]
	public Sprite[] capsuleSpriteRarityArray;
	[Header("Editor Param.")]
	public Color[] frameColorRarityArray;
	
	public void Initial(GashaponRes _gachaResultData)
	{
		gachaResultData = _gachaResultData;
		InitialParam();
	}
	
	private void InitialParam()
	{
		if(gachaResultData != null)
		{
			// The result kind is the code divided by 100000, so 312345 gives 3. Only pet results
			// get character parameters; others keep null and use rarity 0.
			long resultType = gachaResultData.gashapon_code / 100000;
			if(resultType == (long)ProtocolModule.ResultType.PetType)
			{
				gachaResultParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code);
			}
			else
			{
				gachaResultParam = null;
			}
		}
	}
	
	private void OnEnable()
	{
		SetCapsule();
		SetFrameColor();
		CheckGoldEff();
	}
	
	private void SetCapsule()
	{
		// Results without parameters use slot 0 of the rarity arrays.
		int ParamRarity = 0x0;
		if(gachaResultParam != null)
		{
			ParamRarity = gachaResultParam.m_Rarity;
		}
		
		try
		{
			m_CharacterImageComponent.sprite = capsuleSpriteRarityArray[ParamRarity];
		}
		catch(Exception ex)
		{}
	}
	
	private void SetFrameColor()
	{
		int ParamRarity = 0x0;
		if(gachaResultParam != null)
		{
			ParamRarity = gachaResultParam.m_Rarity;
		}
		
		try
		{
			m_FrameImageComponent.color = frameColorRarityArray[ParamRarity];
		}
		catch(Exception ex)
		{}
	}
	
	private void CheckGoldEff()
	{
		if(gachaResultParam != null)
		{
			// Rarity 5 and above sets the gold effect trigger; otherwise the trigger is reset so
			// no earlier pending one stays set.
			if(gachaResultParam.m_Rarity >= 5)
			{
				m_WindowAnimatorComponent.SetTrigger("Gold Eff On");
			}
			else
			{
				m_WindowAnimatorComponent.ResetTrigger("Gold Eff On");
			}
		}
		else
		{
			m_WindowAnimatorComponent.ResetTrigger("Gold Eff On");
		}
	}
	
	private IEnumerator WaitCheckPointCoroutine()
	{
		// Polls each frame until layer 0 reaches the CheckPoint state of the animation started by
		// OpenIcon.
		while(m_WindowAnimatorComponent.GetCurrentAnimatorStateInfo(0x0).IsName("CheckPoint") == false)
		{
			yield return null;
		}
		
		ChangeImg();
		
		long resultType = gachaResultData.gashapon_code / 100000;
		if(resultType == (long)ProtocolModule.ResultType.PetType)
		{
			// A cumulative_number below 1 goes to the get-character window with the pet's rarity.
			if(gachaResultData.gashapon_pet.cumulative_number < 0x1)
			{
				m_UIGetCharacterWindow.ShowWithCharacter(IDConverter.GetStringID(gachaResultData.gashapon_code),
										 MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code).m_Rarity,
										 AfterCheckAction);
			}
			else if(MonoSingleton<DataTable>.Instance.GetOZGameSetting().isFunctionEnabled(OZGameSetting.FunctionVersionControl.AdvancedSkill))
			{
				// With AdvancedSkill on, a repeat pet shows the duplicate window. It moves
				// straight on only when its count has reached the rarity's maximum, it has no
				// transform article_code and isBuffTransformItemEnabled is on; it also moves
				// straight on whenever AdvancedSkill is off.
				CharacterParameter characterParameter = MonoSingleton<DataCenter>.Instance.GetCharacterParam(gachaResultData.gashapon_pet.pet_code);
				OZGameSetting.BuffLevel buffLevelSetting = MonoSingleton<DataTable>.Instance.GetOZGameSetting().rarityBuffLevelSetting[characterParameter.m_Rarity];
				if(gachaResultData.gashapon_pet.cumulative_number < buffLevelSetting.GetMaxCount())
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
				else if(gachaResultData.gashapon_transform.article_code != 0)
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
				else if(MonoSingleton<DataTable>.Instance.GetOZGameSetting().isBuffTransformItemEnabled)
				{
					AfterCheckAction();
				}
				else
				{
					uiGetDupeCharWindow.Initial(gachaResultData, AfterCheckAction);
				}
			}
			else
			{
				AfterCheckAction();
			}
		}
		else
		{
			AfterCheckAction();
		}
	}
	
	private void ChangeImg()
	{
		string iconPath = string.Empty;
		long resultType = gachaResultData.gashapon_code / 100000;
		switch(resultType)
		{
			case (long)ProtocolModule.ResultType.PetType:{
				// The folder depends on the result kind; an unmatched kind leaves the path empty,
				// so only the string ID is loaded.
				iconPath = "UI/Character/Icon/Monster/Icon_";
				break;
			}
			case (long)ProtocolModule.ResultType.ItemType:{
				iconPath = "UI/Item/Icon_";
				break;
			}
			case (long)ProtocolModule.ResultType.DiceType:{
				iconPath = "UI/Dice/Icon_";
				break;
			}
		}
		
		try
		{
			m_CharacterImageComponent.sprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset(iconPath + IDConverter.GetStringID(gachaResultData.gashapon_code)) as GameObject).GetComponent<Image>().sprite;
		}
		catch(System.Exception ex)
		{}
	}
	
	private void AfterCheckAction()
	{
		// Continues the chain only when a next capsule exists and is active; otherwise this is the
		// last capsule and it shows the end button.
		if(m_NextCharacterIcon != null && m_NextCharacterIcon.gameObject.activeSelf)
		{
			OpenNextIcon();
		}
		else
		{
			ShowEndButton();
		}
	}
	
	private void OpenNextIcon()
	{
		m_NextCharacterIcon.OpenIcon();
	}
	
	private void ShowEndButton()
	{
		// ShowCharacterInfo checks Btn, so details open only after the last capsule is revealed.
		if(m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.GetBool("Btn") == false)
		{
			m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.SetBool("Btn", true);
		}
		
		// The again button appears only after the tutorial, and not for free pulls or for
		// characters from the shop.
		m_UIGetMultipleCharacterWindow.m_AgainBtn.SetActive(
			MonoSingleton<Player>.Instance.m_TutorialProgress == TutorialProgress.TutorialProgressComplete &&
			m_UIGetMultipleCharacterWindow.m_isFreeGacha == false &&
			m_UIGetMultipleCharacterWindow.getCharacterFromShop == false);
	}
	
	public void OpenIcon()
	{
		m_WindowAnimatorComponent.SetTrigger("InOut");
		StartCoroutine(WaitCheckPointCoroutine());
	}
	
	public void ShowCharacterInfo()
	{
		if(m_UIGetMultipleCharacterWindow != null)
		{
			// Details open only for pet results, found among the player's pets by matching
			// pet_code against the result's gashapon_code.
			if(m_UIGetMultipleCharacterWindow.m_WindowAnimatorComponent.GetBool("Btn"))
			{
				long resultType = gachaResultData.gashapon_code / 100000;
				switch(resultType)
				{
					case (long)ProtocolModule.ResultType.PetType:{
						MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(
							MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find(x => x.pet_code == gachaResultData.gashapon_code), null);
						break;
					}
				}
			}
		}
	}
}
