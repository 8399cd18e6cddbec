/*
 * Shows one gacha machine card in the lobby gacha list. The panel fills m_GachaData and calls
 * Initial before Start runs: Initial picks and attaches a preview character model and works out
 * the expiry time. Start then writes the name, cost and banner, plays the model's entrance
 * animation and, for a timed machine, refreshes a countdown every second. A pull goes through
 * StartGacha, the purchase dialog and then ConfirmGachaAction, which rechecks the lobby phase and
 * the player's balance before handing the machine and pull count to the lobby stage.
 * m_WaitConfirmGachaCount carries the pull count across that dialog.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UIGacha : MonoBehaviour
{
	public enum GachaTypeList:int
	{
		Emerald = 0,
		Gold,
		Event,
	}
	[Header("Runtime Ref.")]
	public GashaponMachine m_GachaData;
	[Header("Runtime Param.")]
	public DateTime expireTime;
	[Header("Editor Ref.")]
	public RectTransform rectTransform;
	[Space(10f)]
	public Text GachaBannerTextComponent;
	public Text GachaNameTextComponent;
	public Text GachaOneButtonCostNumTextComponent;
	public Text GachaTenButtonCostNumTextComponent;
	public Text GachaRemainTimeTextComponent;
	public Text GachaFreeGet5StarTextComponent;
	public Image gachaBannerImageComponent;
	[Space(10f)]
	public Transform m_GachaOneButtonTransform = null;
	public Transform m_GachaTenButtonTransform = null;
	public GameObject gachaInfoButton = null;
	[Space(10f)]
	public Transform characterModelTransform;
	public UINoticeWindow uINoticeWindowPrefab;
	[Header("Editor Param.")]
	public string loadBannerPath;
	public bool enableCharacterModelAttackPreview = false;
	
	/// <summary>
	/// Holds the pull count between StartGacha and the confirm callback, since ConfirmGachaAction
	/// takes no arguments. Currency 4 always sets it to 1.
	/// </summary>
	private int m_WaitConfirmGachaCount;
	
	/// <summary>
	/// Must run before Start, because Start reads the expireTime set here and its entrance
	/// coroutine expects the model attached here.
	/// </summary>
	public void Initial()
	{
		InitialCharacterModel();
		
		InitialExpireTime();
		
		InitialGachaInfoButton();
	}
	
	private void InitialCharacterModel()
	{
		// Machine 200001 gets no model, and Start skips the entrance coroutine for the same code.
		if(m_GachaData.machine_code == 200001)
			return;
		
		// Reseeds Unity's shared random generator from a new Guid's hash so each card can pick a
		// different model.
		UnityEngine.Random.seed = Guid.NewGuid().GetHashCode();
		// Integer Range excludes the upper bound, so this yields 1, 2 or 3, one for each pet code
		// below.
		int random = UnityEngine.Random.Range(0x1,0x4);
		string CharacterID = string.Empty;
		switch(random)
		{
			case 0x1:
				CharacterID = m_GachaData.pet_code_one;
				break;
			case 0x2:
				CharacterID = m_GachaData.pet_code_two;
				break;
			case 0x3:
				CharacterID = m_GachaData.pet_code_three;
				break;
		}
		try
		{
			string modelPath = "CharacterModel/" + CharacterID + "/";
			GameObject CharacterPrefab = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(modelPath + CharacterID)) as GameObject;
			// SetParent keeps world scale by changing localScale, so the prefab's own scale is
			// saved and restored after parenting.
			var localScale	= CharacterPrefab.transform.localScale;
			CharacterPrefab.transform.SetParent(characterModelTransform);
			CharacterPrefab.transform.localPosition = Vector3.zero;
			CharacterPrefab.transform.localScale = localScale;
			CharacterPrefab.transform.localRotation = Quaternion.identity;
			// The UI layer makes the model render with the UI camera.
			CharacterPrefab.SetLayerRecursively(Layer.UI);
		}
		catch(Exception ex)
		{}
	}
	
	private void InitialExpireTime()
	{
		// An expiry_date of 0 means the machine never expires, and MaxValue later keeps the
		// countdown off.
		if(m_GachaData.expiry_date == 0L)
		{
			expireTime = DateTime.MaxValue;
			expireTime = DateTime.SpecifyKind(expireTime, DateTimeKind.Utc);
		}
		else if(m_GachaData.machine_code == 400001)
		{
			// The free machine shows the player's remaining free pulls instead of a countdown. It
			// returns with expireTime at its default, which equals DateTime.MinValue, so Start
			// does not schedule RefreshRemainTime for it.
			if(MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes > 0)
			{
				LanguageParser.GetCurrentFont(GachaRemainTimeTextComponent);
				GachaRemainTimeTextComponent.text = MonoSingleton<Player>.Instance.m_FreeGachaRemainTimes.ToString();
				GachaRemainTimeTextComponent.transform.parent.gameObject.SetActive(true);
			}
			return;
		}
		else if(DateTime.TryParseExact(m_GachaData.expiry_date.ToString(), "yyyyMMddHHmm", null, System.Globalization.DateTimeStyles.None, out expireTime))
		{
			// expiry_date holds digits in yyyyMMddHHmm form. The parsed wall time is marked UTC
			// and moved back 8 hours, so a value ending in 1230 expires at 04:30 UTC that day.
			expireTime = DateTime.SpecifyKind(expireTime, DateTimeKind.Utc);
			expireTime = expireTime.AddHours(-8);
		}
		else
		{
			// A value that fails to parse gives MinValue, which also keeps the countdown from
			// starting.
			expireTime = DateTime.MinValue;
			expireTime = DateTime.SpecifyKind(expireTime, DateTimeKind.Utc);
		}
	}
	
	private void InitialGachaInfoButton()
	{
		gachaInfoButton.SetActive(true);
	}
	
	private void Start()
	{
		LanguageParser.GetCurrentFont(GachaNameTextComponent);
		GachaNameTextComponent.text = LanguageParser.GetText(m_GachaData.machine_name);
		// The free machine leaves the cost labels as the prefab has them. Other machines show one
		// pull's price and ten times it, so a pay amount of 5 gives x 5 and x 50.
		if(m_GachaData.machine_code == 400001)
		{
		}
		else
		{
			GachaOneButtonCostNumTextComponent.text = "x " + m_GachaData.machine_pay_amount;
			GachaTenButtonCostNumTextComponent.text = "x " + (m_GachaData.machine_pay_amount * 10);
		}
		
		InitialBanner();
		
		if(m_GachaData.machine_code != 200001)
		{
			// Only machines that got a model in InitialCharacterModel play the entrance animation.
			StartCoroutine(CharacterInCoroutine());
		}
		
		// Machines without expiry hide the parent of the remain-time label. InvokeRepeating finds
		// RefreshRemainTime by its name string, so renaming that method silently stops the
		// countdown.
		if(m_GachaData.expiry_date == 0L && GachaRemainTimeTextComponent != null)
		{
			GachaRemainTimeTextComponent.transform.parent.gameObject.SetActive(false);
		}
		else if(GachaRemainTimeTextComponent != null && expireTime != DateTime.MaxValue && expireTime != DateTime.MinValue)
		{
			InvokeRepeating("RefreshRemainTime", 0f, 1f);
		}
	}
	
	private void InitialBanner()
	{
		// Banner ids are zero-padded to five digits after an A, so 42 gives A00042, which names
		// both the folder under loadBannerPath and the asset in it.
		string bannerName = "A" + m_GachaData.banner_id.ToString("00000");
		try
		{
			// The sprite is copied from the Image on the loaded prefab; the loaded object itself
			// is not instantiated.
			gachaBannerImageComponent.sprite = (MonoSingleton<ResourceManager>.Instance.LoadAsset(loadBannerPath + bannerName + "/" + bannerName) as GameObject).GetComponent<Image>().sprite;
			if(m_GachaData.machine_code == 100001)
			{
				// Machines 100001 and 400001 take their banner text from the localized key made of
				// the banner name plus _Capsule.
				string titleKey = bannerName + "_Capsule";
				LanguageParser.GetCurrentFont(GachaNameTextComponent);
				GachaBannerTextComponent.text = LanguageParser.GetText(titleKey);
			}
			else if(m_GachaData.machine_code == 400001)
			{
				string titleKey = bannerName + "_Capsule";
				GachaFreeGet5StarTextComponent.gameObject.SetActive(false);
				// The five-star label shows only when the player's m_FreeGachaStatus is positive
				// and equals this machine's expiry_date.
				if(MonoSingleton<Player>.Instance.m_FreeGachaStatus > 0 && MonoSingleton<Player>.Instance.m_FreeGachaStatus == m_GachaData.expiry_date)
				{
					GachaFreeGet5StarTextComponent.gameObject.SetActive(true);
				}
				LanguageParser.GetCurrentFont(GachaNameTextComponent);
				GachaBannerTextComponent.text = LanguageParser.GetText(titleKey);
			}
		}
		catch(Exception ex)
		{}
	}
	
	private IEnumerator CharacterInCoroutine()
	{
		// Child 0 of characterModelTransform is the model attached by InitialCharacterModel.
		Animator modelAnimator = characterModelTransform.GetChild(0).GetComponentInChildren<Animator>();
		// Waits frame by frame until the animator is enabled and active in the hierarchy before
		// setting Monster_In.
		while(modelAnimator.isActiveAndEnabled == false || modelAnimator.gameObject.activeInHierarchy == false)
		{
			yield return null;
		}
		modelAnimator.SetBool("Monster_In", true);
	}
	
	private void RefreshRemainTime()
	{
		if(m_GachaData.machine_code == 400001)
		{
			return;
		}

		// Only the largest nonzero unit is shown. With 1 day 5 hours left, Days is 1 and the text
		// is the localized Remain, 1 and Day joined with no spaces; with 3 hours 20 minutes left,
		// it shows 3 hours.
		TimeSpan remainingTime = expireTime - DateTime.UtcNow;
		string str_remainingTime = string.Empty;
		if(remainingTime.Days > 0)
		{
			str_remainingTime = string.Format("{0}{1}{2}",
					       LanguageParser.GetText("Remain"),
					       remainingTime.Days.ToString(),
					       LanguageParser.GetText("Day"));
		}
		else if(remainingTime.Hours > 0)
		{
			str_remainingTime = string.Format("{0}{1}{2}",
					       LanguageParser.GetText("Remain"),
					       remainingTime.Hours.ToString(),
					       LanguageParser.GetText("Hour"));
		}
		else if(remainingTime.Minutes > 0)
		{
			str_remainingTime = string.Format("{0}{1}{2}",
					       LanguageParser.GetText("Remain"),
					       remainingTime.Minutes.ToString(),
					       LanguageParser.GetText("Minute"));
		}
		else if(remainingTime.Seconds > 0)
		{
			// Less than a minute still reads as 0 minutes.
			str_remainingTime = string.Format("{0}{1}{2}",
					       LanguageParser.GetText("Remain"),
					       "0",
					       LanguageParser.GetText("Minute"));
		}
		else
		{
			// Once the expiry has passed, the whole card is removed from the list.
			Destroy(gameObject);
		}
		LanguageParser.GetCurrentFont(GachaRemainTimeTextComponent);
		GachaRemainTimeTextComponent.text = str_remainingTime;
	}
	
	public void StartGacha(int _GachaCount)
	{
		// Per the case labels, currency 1 is gold and 2 is emerald. Both open the purchase dialog
		// with the pull count times the pay amount and ConfirmGachaAction as callback, but in
		// different argument slots, with -1 in the other currency's cost slot.
		switch(m_GachaData.machine_currency)
		{
			case 0x1:{  // Gold
				m_WaitConfirmGachaCount = _GachaCount;
				string CapsuleString = _GachaCount == 1 ? LanguageParser.GetText("Capsule_once") : LanguageParser.GetText("Capsule_ten");
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(CapsuleString,
										false,
										null,
										_GachaCount * m_GachaData.machine_pay_amount,
										-1,
										ConfirmGachaAction,
										null,
										null);
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
				break;
			}
			case 0x2:{  // Emerald
				m_WaitConfirmGachaCount = _GachaCount;
				string CapsuleString = _GachaCount == 1 ? LanguageParser.GetText("Capsule_once") : LanguageParser.GetText("Capsule_ten");
				MonoSingleton<UIManager>.Instance.m_UILoading.ShowPurchaseMsg(CapsuleString,
										false,
										null,
										-1,
										_GachaCount * m_GachaData.machine_pay_amount,
										null,
										ConfirmGachaAction,
										null);
				MonoSingleton<AudioManager>.Instance.PlayFlowSE(FlowSEList.SE_F_016);
				break;
			}
			case 0x3:{  // ダイヤの種 暫時無
				break;
			}
			case 0x4:{
				// Currency 4 has no dialog: it confirms a single pull at once, and
				// CheckPlayerResource always passes it.
				m_WaitConfirmGachaCount = 0x1;
				ConfirmGachaAction();
				break;
			}
		}
	}
	
	private void ConfirmGachaAction()
	{
		//Final Check Player Resource
		if(MonoSingleton<StageManager>.Instance.m_LobbyStage.m_CurrentPhase != LobbyStage.PhaseList.Gacha)
		{
			// If the callback arrives after the lobby has left the Gacha phase, nothing happens.
			return;
		}
		
		// The balance is checked again at confirm time, not only when the dialog opened.
		if (CheckPlayerResource(m_WaitConfirmGachaCount) == false)
		{
			switch(m_GachaData.machine_currency)
			{
				case 0x1:{  // Gold
					// A gold shortfall replaces the purchase dialog with a check dialog. One
					// button asks friends for gold when m_IsBind is set and otherwise shows the
					// NeedConnectFB message; the other opens the gold shop.
					MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
					MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughGold"),
											false,
											() => {
												if(MonoSingleton<Player>.Instance.m_LocalData.m_IsBind)
												{
													MonoSingleton<SocketNetManager>.Instance.m_FacebookAgent.OpenAskGoldWindow();
												}
												else
												{
													MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
													MonoSingleton<UIManager>.Instance.m_UILoading.ShowMsg(LanguageParser.GetText("NeedConnectFB"),
																			      false,
																			      null,
																			      null);
												}
											},
											GoToShopGold,
											null,
											null,
											false,
											LanguageParser.GetText("FromFriends"),
											LanguageParser.GetText("ToShop"));
					break;
				}
				case 0x2:{  // Emerald
					MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
					// An emerald shortfall offers the shop through GoToShop.
					MonoSingleton<UIManager>.Instance.m_UILoading.ShowCheckMsg(LanguageParser.GetText("NotenoughEmerald"),
											false,
											null,
											null,
											GoToShop,
											null,
											false,
											"Yes",
											"No");
					break;
				}
				case 0x3:{  // ダイヤの種 暫時無
					break;
				}
				case 0x4:{
					break;
				}
			}
			return;
		}
		else
		{
			// Setting m_isInGachaFlow stops the panel's escape handling from leaving the page
			// while the result show runs.
			MonoSingleton<UIManager>.Instance.m_UILobby.m_UIGachaPanel.m_isInGachaFlow = true;
			MonoSingleton<UIManager>.Instance.m_UILoading.HidePurchaseMsg();
			MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToGachaShowFromGacha(m_GachaData, m_WaitConfirmGachaCount);
		}
	}
	
	private void GoToShop()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		// Sets the shop index before the phase change; GoToShopGold uses 4 instead.
		MonoSingleton<StageManager>.Instance.m_ShopIndex = 0x1;
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGacha();
	}
	
	private void GoToShopGold()
	{
		MonoSingleton<UIManager>.Instance.m_UILoading.HideCheckMsg();
		MonoSingleton<StageManager>.Instance.m_ShopIndex = 0x4;
		MonoSingleton<StageManager>.Instance.m_LobbyStage.ChangePhaseToShopFromGacha();
	}
	
	private bool CheckPlayerResource(int _GachaCount)
	{
		switch(m_GachaData.machine_currency)
		{
			case 0x1:{  // Gold
				// The cost is the pull count times the pay amount, so 10 pulls at 300 need at
				// least 3000 gold.
				return MonoSingleton<Player>.Instance.m_RemoteAttData.account_gold >= _GachaCount * m_GachaData.machine_pay_amount;
			}
			case 0x2:{  // Emerald
				// Both emerald balances count together: 30 plus 20 covers 10 pulls at 5 each,
				// since 50 is at least 50.
				return (MonoSingleton<Player>.Instance.m_RemoteAttData.account_emerald + MonoSingleton<Player>.Instance.m_RemoteAttData.official_emerald)
						>= _GachaCount * m_GachaData.machine_pay_amount;
			}
			case 0x3:{  // ダイヤの種 暫時無
				return false;
			}
			case 0x4:{
				return true;
			}
			// Any unknown currency fails the check.
			default:{
				return false;
			}
		}
	}
	
	public void OpenGachaInfo()
	{
		// The window is parented under the lobby window root, moved 1000 units along negative z
		// and given unit scale, since SetParent keeps the prefab's world scale.
		UINoticeWindow uINoticeWindow = GameObject.Instantiate(uINoticeWindowPrefab) as UINoticeWindow;
		uINoticeWindow.Initial(MonoSingleton<DataTable>.Instance.GetOZGameSetting().gachaInfoUrl, false);
		uINoticeWindow.windowRectTransform.SetParent(MonoSingleton<UIManager>.Instance.m_UILobby.windowTransform);
		uINoticeWindow.windowRectTransform.localPosition += new Vector3(0f, 0f, -1000f);
		uINoticeWindow.windowRectTransform.localScale = Vector3.one;
	}
	
	public void CharacterAnimatorPlay()
	{
		if(enableCharacterModelAttackPreview == false)
		{
			return;
		}
		
		Animator modelAnimator = characterModelTransform.GetChild(0).GetComponentInChildren<Animator>();
		// The attack trigger fires only while layer 0 is in the AttackReady state; taps at other
		// times do nothing.
		if(modelAnimator.GetCurrentAnimatorStateInfo(0).IsName("AttackReady"))
		{
			modelAnimator.SetTrigger("Attack_S1");
		}
	}
}
