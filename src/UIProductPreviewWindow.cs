/*
 * Builds and runs a shop preview popup for one product. The packet overload of InitialWindow must
 * run before Start: it stores the product and callbacks, picks the preview panel, price button,
 * localized text and rarity stars, places a 3D model under a type-specific anchor and shows up to
 * two dice buff icons. Start then plays the open animation, and Update lets Escape close the
 * window once that animation settles. Confirm and Cancel run their callback and then HideWindow,
 * which plays the close animation and lets DestroyWindow remove the window from the shop panel's
 * list and destroy it. The integer overload builds a similar preview from a bare item code and
 * opens the window itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIProductPreviewWindow : MonoBehaviour
{
    #region Parameters
    [Header("Runtime Ref.")]
    public Packet.product productData = null;

    [Header("Runtime Param.")]
    public Action userConfirmAciton = null;
    public Action userCancelAction = null;

    [Header("Editor Ref.")]
    public RectTransform rectTransform = null;
    public Animator windowAnimator = null;

    [Space(10)]
    public GameObject itemOrbPreviewObj = null;
    public GameObject dicePreviewObj = null;

    [Space(10)]
    public Transform itemModelTransform = null;
    public Transform orbModelTransform = null;
    public Transform diceModelTransform = null;

    [Space(10)]
    public Text productNameTextComponent = null;
    public Text productInfoTextComponent = null;
    public Text productCountTextComponent = null;

    [Space(10)]
    public GameObject goldPurchaseBtnObj = null;
    public GameObject emeraldPurchaseBtnObj = null;
    public Text goldPurchaseBtnTextComponent = null;
    public Text emeraldPurchaseBtnTextComponent = null;

    [Space(10)]
    public GameObject buffIconObj = null;
    public GameObject subBuffIconObj = null;
    public Image buffIconImageComponent = null;
    public Image subBuffIconImageComponent = null;

    [Space(10)]
    public Transform monsterModelTransform = null;
    public GameObject monsterShowGameObject = null;
    public Image belongedHeroImageComponent = null;
    /// <summary>
    /// InitialRarity indexes entries 0 to 4, so this array needs at least five elements.
    /// </summary>
    public GameObject[] rarityStarArray = null;

    [Header("Editor Param.")]
    public bool debugMode = false;
    #endregion Parameters

    /// <summary>
    /// Start calls ShowWindow, which reads productData, so this must be called in the same frame
    /// the window is instantiated.
    /// </summary>
    public void InitialWindow(Packet.product _ProductData, Action _UserConfirmAction, Action _UserCancelAction = null)
    {
        productData = _ProductData;
        
        userConfirmAciton = _UserConfirmAction;
        userCancelAction = _UserCancelAction;

        //set the window state
        switch (productData.item_type)
        {
            case (int)Packet.ProductItemType.DICE:
            case (int)Packet.ProductItemType.ITEM:
            case (int)Packet.ProductItemType.ORB:
                {
                    dicePreviewObj.SetActive(productData.item_type == (int)Packet.ProductItemType.DICE);
                    itemOrbPreviewObj.SetActive((productData.item_type == (int)Packet.ProductItemType.ITEM || productData.item_type == (int)Packet.ProductItemType.ORB));
                }
                break;
        }
        
        // Only the button matching the currency is shown, but both labels get the price truncated
        // to an int, so a price of 120.9 shows "120".
        goldPurchaseBtnObj.SetActive(productData.currency == (int)Packet.ProductCurrencyType.GOLD);
        emeraldPurchaseBtnObj.SetActive(productData.currency == (int)Packet.ProductCurrencyType.JEWEL);
        goldPurchaseBtnTextComponent.text = ((int)productData.price).ToString();
        emeraldPurchaseBtnTextComponent.text = ((int)productData.price).ToString();

        //set the text
		if (productData.item_type == (int)Packet.ProductItemType.DICE)
		{
			string[] diceInfo = LanguageParser.GetDiceData(IDConverter.GetStringID(productData.item_code));
			
			LanguageParser.GetCurrentFont(productNameTextComponent);
			productNameTextComponent.text = diceInfo[0];
			
			LanguageParser.GetCurrentFont(productInfoTextComponent);
			productInfoTextComponent.text = diceInfo[1];
		}
		else if(productData.item_type == (int)Packet.ProductItemType.ITEM)
		{
			string[] itemInfo = LanguageParser.GetItemInfo(IDConverter.GetStringID(productData.item_code));
			
			LanguageParser.GetCurrentFont(productNameTextComponent);
			productNameTextComponent.text = itemInfo[0];
			
			LanguageParser.GetCurrentFont(productInfoTextComponent);
			productInfoTextComponent.text = itemInfo[1];
		}
        else if (productData.item_type == (int)Packet.ProductItemType.MONSTER)
        {
            string[] charactorInfo = LanguageParser.GetCharacterData(IDConverter.GetStringID(productData.item_code));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = charactorInfo[0];

            // The count row is shown only when limit_number is zero or more, but its text is
            // filled either way; a limit of 3 gives the "LimitedPurchaseCount" text followed by
            // "3".
            productCountTextComponent.transform.parent.gameObject.SetActive((productData.limit_number >= 0));
            LanguageParser.GetCurrentFont(productCountTextComponent);
            productCountTextComponent.text = LanguageParser.GetText("LimitedPurchaseCount") + productData.limit_number.ToString();

        }

        if(productData.item_type == (int)Packet.ProductItemType.MONSTER)
        {
            InitialRarity();
        }

        // Unknown types keep an empty folder prefix and the dice anchor, so the asset is then
        // loaded by the bare item code.
        string prefabName = string.Empty;
        string itemCode = IDConverter.GetStringID(productData.item_code);
        Transform pTargetTransform = diceModelTransform;

        switch (_ProductData.item_type)
        {
            case (int)Packet.ProductItemType.MONSTER:
                // Monster and orb models live in a folder named after their own code, so the load
                // path repeats the code twice.
                prefabName = "CharacterModel/" + itemCode + "/";
                pTargetTransform = monsterModelTransform;
                break;
            case (int)Packet.ProductItemType.DICE:
                prefabName = "Prefab/Dice/";
                pTargetTransform = diceModelTransform;
                break;
            case (int)Packet.ProductItemType.ITEM:
                prefabName = "Prefab/Item/";
                pTargetTransform = itemModelTransform;
                break;
            case (int)Packet.ProductItemType.ORB:
                prefabName = "Prefab/Orb/" + itemCode + "/";
                pTargetTransform = orbModelTransform;
                break;
        }

        // Any exception while loading or placing the model is caught and discarded, so the buff
        // icon setup below still runs.
        try
        {
            GameObject obj = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(prefabName + itemCode)) as GameObject;
            // SetParent keeps the world transform by default, which rescales the local scale under
            // a scaled anchor; the scale read here is put back so the prefab keeps its own scale.
            Vector3 localScale = obj.transform.localScale;
            obj.transform.SetParent(pTargetTransform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = localScale;

            // Item models keep the rotation they get from parenting; the other three types are
            // reset to face the anchor's orientation.
            if (_ProductData.item_type == (int)Packet.ProductItemType.MONSTER
                || _ProductData.item_type == (int)Packet.ProductItemType.ORB
                || _ProductData.item_type == (int)Packet.ProductItemType.DICE)
            {
                obj.transform.localRotation = Quaternion.identity;
            }

            obj.SetLayerRecursively(Layer.UI);
        }
        catch (Exception)
        {

        }

        //set dice buff
        if (productData.item_type == (int)Packet.ProductItemType.DICE)
        {
            // Icons that resolve to null are skipped, and only the first two remaining sprites are
            // shown: the first in the main buff slot, the second in the sub slot.
            List<SkillID> skillIDList = MonoSingleton<DataTable>.Instance.GetDiceSkill(IDConverter.GetStringID(productData.item_code));
            List<Sprite> buffSkillIconFileNameList = new List<Sprite>();
            foreach(SkillID skillID in skillIDList)
            {
                Sprite iconFileSprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);

                if (iconFileSprite != null)
                {
                    buffSkillIconFileNameList.Add(iconFileSprite);
                }
            }

            if (buffSkillIconFileNameList.Count > 0)
            {
                buffIconImageComponent.sprite = buffSkillIconFileNameList[0];
                buffIconObj.SetActive(true);

                if (buffSkillIconFileNameList.Count > 1)
                {
                    subBuffIconImageComponent.sprite = buffSkillIconFileNameList[1];
                    subBuffIconObj.SetActive(true);
                }
            }
            else
            {
                buffIconObj.SetActive(false);
            }
        }
        else
        {
            if (buffIconObj != null)
            {
                buffIconObj.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Shows one star per rarity point, capped by the five slots, so a rarity of 3 lights stars 0
    /// to 2 and a rarity of 0 or less lights none.
    /// </summary>
    private void InitialRarity()
    {
        CharacterParameter charactorParam = MonoSingleton<DataCenter>.Instance.GetCharacterParam(productData.item_code);

        int rarity = charactorParam.m_Rarity;

        for (int i = 0; i < 5; i++)
        {
            rarityStarArray[i].SetActive(i < rarity);
        }

        // A missing bind ID or the value "Common" hides the hero badge; any other ID selects a
        // badge asset.
        if (string.IsNullOrEmpty((charactorParam.m_BindHeroID))
            || charactorParam.m_BindHeroID == "Common")
        {
            belongedHeroImageComponent.gameObject.SetActive(false);
        }
        else
        {
            // Takes the two characters starting at index 3 as the badge suffix, so "ABC07X" gives
            // "07"; this call sits outside the try block, so the ID needs at least five
            // characters.
            string heroID = charactorParam.m_BindHeroID.Substring(3, 2);

            string resourceData = "UI/Badge/Badge-";
            
            try
            {
                // The badge is loaded as a prefab and only the sprite of its Image is copied; any
                // failure leaves the previous sprite in place.
                GameObject go = MonoSingleton<ResourceManager>.Instance.LoadAsset(resourceData + heroID) as GameObject;

                belongedHeroImageComponent.sprite = go.GetComponent<Image>().sprite;
            }
            catch (Exception)
            {
            }
        }
    }

    private void Start()
    {
        ShowWindow();
    }

    /// <summary>
    /// Setting InOut to true starts the open animation; monsters also start their model entrance
    /// coroutine.
    /// </summary>
    public void ShowWindow()
    {
        windowAnimator.SetBool("InOut", true);

        if (productData.item_type == (int)Packet.ProductItemType.MONSTER)
        {
            StartCoroutine(MonsterInCoroutine());
        }
    }

    /// <summary>
    /// Needs a model already parented under monsterModelTransform. It waits for the model's
    /// animator to become active, then inactive, then active again, one frame per check, before
    /// setting Monster_In.
    /// </summary>
    IEnumerator MonsterInCoroutine()
    {
        Animator modelAnimator = monsterModelTransform.GetChild(0).GetComponentInChildren<Animator>();
        while (!modelAnimator.isActiveAndEnabled)
        {
            yield return null;
        }

        while (modelAnimator.isActiveAndEnabled)
        {
            yield return null;
        }

        while (!modelAnimator.isActiveAndEnabled)
        {
            yield return null;
        }
        modelAnimator.SetBool("Monster_In", true);
    }

    /// <summary>
    /// Escape is honoured only once the base layer has played past its end and is not blending, so
    /// a press during the open animation is ignored.
    /// </summary>
    private void Update()
    {
        if (IsAnimatorStateReady())
        {
            bool isClickEscape = MonoSingleton<UIManager>.Instance.m_UILoading.IsClickEscape();
            if (isClickEscape)
            {
                HideWindow();
            }
        }
    }

    /// <summary>
    /// Callbacks are cleared before the close animation starts, so input reaching Confirm or Cancel
    /// while the window animates out cannot invoke them again.
    /// </summary>
    public void HideWindow()
    {
        userConfirmAciton = null;
        userCancelAction = null;

        windowAnimator.SetBool("InOut", false);

        StartCoroutine(DestroyWindow());
    }

    /// <summary>
    /// Polls every frame until the base layer reaches the Idle state, which is where the close
    /// animation is expected to end.
    /// </summary>
    IEnumerator DestroyWindow()
    {
        while(!windowAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }
        
        // Removal from the shop panel's list and destruction both happen only when the lobby and
        // its shop panel exist.
        if (MonoSingleton<UIManager>.Instance.m_UILobby != null && MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel != null)
        {
            if(MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.proPreviewWindowList.Contains(this))
            {
                MonoSingleton<UIManager>.Instance.m_UILobby.m_UIShopPanel.proPreviewWindowList.Remove(this);
            }

            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// The callback runs before HideWindow because HideWindow clears it.
    /// </summary>
    public void Confirm()
    {
        if(userConfirmAciton != null)
        {
            userConfirmAciton();
        }

        HideWindow();
    }

    public void Cancel()
    {
        if(userCancelAction != null)
        {
            userCancelAction();
        }

        HideWindow();
    }
    
    /// <summary>
    /// Reports the InOut flag rather than the visible state, so it turns false as soon as the close
    /// animation is requested.
    /// </summary>
    public bool IsShowWindow()
    {
        if(windowAnimator.GetBool("InOut"))
        {
            return true;
        }

        return false;
    }

    public bool IsAnimatorStateReady()
    {
        // normalizedTime above 1 means the current state has played through at least once.
        if (windowAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1.0f && !windowAnimator.IsInTransition(0))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the player's own pet record when one matches the product code, otherwise a new record
    /// holding only that code.
    /// </summary>
    public void OpenMonsterDataWindow()
    {
        Packet.UserPet petData = MonoSingleton<Player>.Instance.m_RemoteData.user_pet.Find(x => x.pet_code == productData.item_code);
        if(petData == null)
        {
            petData = new Packet.UserPet();
            petData.pet_code = productData.item_code;
        }

        // The monster display is hidden while the data panel is open; the callback shows it again
        // and replays the entrance coroutine.
        if(monsterShowGameObject != null)
        {
            monsterShowGameObject.SetActive(false);
        }

        MonoSingleton<UIManager>.Instance.m_UILobby.m_UIMonsterRoleDataPanel.OpenPage(petData, ()=>
            {
                
                if(monsterShowGameObject != null)
                {
                    monsterShowGameObject.SetActive(true);

                    if (productData.item_type == (int)Packet.ProductItemType.MONSTER)
                    {
                        StartCoroutine(MonsterInCoroutine());
                    }
                }
            });
    }
    
    #region ========================== Debug Function ==========================
    /// <summary>
    /// Integer division of the code by 100000 gives the product type, so 312345 gives type 3.
    /// Unlike the packet overload, this one hides both price buttons, fills orb text, clears old
    /// models and calls ShowWindow itself.
    /// </summary>
    public void InitialWindow(int _ItemCode)
    {
        int productType = _ItemCode / 100000;
        //set the window state
        dicePreviewObj.SetActive(productType == (int)Packet.ProductItemType.DICE);
        itemOrbPreviewObj.SetActive((productType == (int)Packet.ProductItemType.ITEM || productType == (int)Packet.ProductItemType.ORB));

        goldPurchaseBtnObj.SetActive(false);
        emeraldPurchaseBtnObj.SetActive(false);
        // Both price labels are emptied as well as hidden, so no previous price remains.
        LanguageParser.GetCurrentFont(goldPurchaseBtnTextComponent);
        goldPurchaseBtnTextComponent.text = string.Empty;
        LanguageParser.GetCurrentFont(emeraldPurchaseBtnTextComponent);
        emeraldPurchaseBtnTextComponent.text = string.Empty;

        //set the text
        if (productType == (int)Packet.ProductItemType.DICE)
        {
            string[] diceInfo = LanguageParser.GetDiceData(IDConverter.GetStringID(_ItemCode));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = diceInfo[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = diceInfo[1];
        }
        else if (productType == (int)Packet.ProductItemType.ITEM)
        {
            string[] itemInfo = LanguageParser.GetItemInfo(IDConverter.GetStringID(_ItemCode));

            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = itemInfo[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = itemInfo[1];
        }
        else if (productType == (int)Packet.ProductItemType.ORB)
        {
            string[] orbInfo = LanguageParser.GetOrbData(IDConverter.GetStringID(_ItemCode));
            
            LanguageParser.GetCurrentFont(productNameTextComponent);
            productNameTextComponent.text = orbInfo[0];

            LanguageParser.GetCurrentFont(productInfoTextComponent);
            productInfoTextComponent.text = orbInfo[1];
        }

        string prefabName = string.Empty;
        string itemCode = IDConverter.GetStringID(_ItemCode);
        Transform pTargetTransform = diceModelTransform;

        switch (productType)
        {
            case (int)Packet.ProductItemType.DICE:
                prefabName = "Prefab/Dice/";
                pTargetTransform = diceModelTransform;
                break;
            case (int)Packet.ProductItemType.ITEM:
                prefabName = "Prefab/Item/";
                pTargetTransform = itemModelTransform;
                break;
            case (int)Packet.ProductItemType.ORB:
                prefabName = "Prefab/Orb/" + itemCode + "/";
                pTargetTransform = orbModelTransform;
                break;
        }

        // Destroy is deferred to the end of the frame, so childCount does not shrink during these
        // loops and every existing model is removed before the new one is added.
        for (int i = 0; i < diceModelTransform.childCount; i++)
        {
            GameObject.Destroy(diceModelTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < itemModelTransform.childCount; i++)
        {
            GameObject.Destroy(itemModelTransform.GetChild(i).gameObject);
        }
        for (int i = 0; i < orbModelTransform.childCount; i++)
        {
            GameObject.Destroy(orbModelTransform.GetChild(i).gameObject);
        }
        
        {
            // With no try block here, a failed load throws before the buff icons are reset and
            // before ShowWindow runs.
            GameObject obj = Instantiate(MonoSingleton<ResourceManager>.Instance.LoadAsset(prefabName + itemCode)) as GameObject;
            Vector3 localScale = obj.transform.localScale;
            obj.transform.SetParent(pTargetTransform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = localScale;

            // The MONSTER test cannot match here because the type switch above has no monster
            // case, so only orb and dice models are reset to identity rotation.
            if (productType == (int)Packet.ProductItemType.MONSTER
                || productType == (int)Packet.ProductItemType.ORB
                || productType == (int)Packet.ProductItemType.DICE)
            {
                obj.transform.localRotation = Quaternion.identity;
            }

            obj.SetLayerRecursively(Layer.UI);
        }

        //set dice buff
        buffIconImageComponent.sprite = null;
        subBuffIconImageComponent.sprite = null;

        buffIconObj.SetActive(false);
        subBuffIconObj.SetActive(false);

        if (productType == (int)Packet.ProductItemType.DICE)
        {
            List<SkillID> skillIDList = MonoSingleton<DataTable>.Instance.GetDiceSkill(IDConverter.GetStringID(_ItemCode));
            List<Sprite> buffSkillIconFileNameList = new List<Sprite>();
            foreach (SkillID skillID in skillIDList)
            {
                Sprite iconFileSprite = MonoSingleton<DataTable>.Instance.GetSkillIconFileName(skillID);

                if (iconFileSprite != null)
                {
                    buffSkillIconFileNameList.Add(iconFileSprite);
                }
            }

            if (buffSkillIconFileNameList.Count > 0)
            {
                buffIconImageComponent.sprite = buffSkillIconFileNameList[0];
                buffIconObj.SetActive(true);

                if (buffSkillIconFileNameList.Count > 1)
                {
                    subBuffIconImageComponent.sprite = buffSkillIconFileNameList[1];
                    subBuffIconObj.SetActive(true);
                }
            }
            else
            {
                buffIconObj.SetActive(false);
            }
        }
        else
        {
            buffIconObj.SetActive(false);
        }

        // Sets InOut true again; for monster products it also starts the entrance coroutine, which
        // needs a model under monsterModelTransform.
        ShowWindow();
    }

    #endregion
}
