/*
 * Fills one reward entry of a bundle preview from a server product record. Initial stores the
 * record, then sets the icon and the label. The icon folder and name come from item_type, and the
 * label is a localized name followed by the amount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPresentContent : MonoBehaviour
{
    #region Editor Params
    [Header("Runtime Ref.")]
    public Packet.product productData;

    [Header("Editor Ref.")]
    public Image productIconImageComponent;
    public Text productNameTextComponent;
    #endregion

    #region Runtime Method
    public void Initial(Packet.product _productData)
    {
        productData = _productData;
        InitialProductIcon();
        InitialProductName();
    }
    //----------------------------------------------------------------------------------
    private void InitialProductIcon()
    {
        string path = string.Empty;
        // The icon name starts from the item code; types 6 and 7 swap it for fixed coin and
        // diamond icons, while types 3, 4, 5 and 13 only choose the folder.
        string itemCode = "Icon_" + IDConverter.GetStringID(productData.item_code);
        switch (productData.item_type)
        {
            case 3: path = "UI/Dice/"; break;
            case 4: path = "UI/Item/"; break;
            case 5: path = "UI/Orb/"; break;
            case 6: path = "UI/Other/"; itemCode = "Icon_Other_Coin"; break;
            case 7: path = "UI/Other/"; itemCode = "Icon_Other_Diamond"; break;
            case 13: path = "UI/Other/"; break;
            // Other types leave the path empty, so only the bare icon name is loaded.
            default: break;
        }

        // A null asset or a missing Image throws here and is swallowed, so the previous sprite
        // stays.
        try
        {
            GameObject loadAsset = MonoSingleton<ResourceManager>.Instance.LoadAsset(path + itemCode) as GameObject;
            Image image = loadAsset.GetComponent<Image>();
            productIconImageComponent.sprite = image.sprite;
        }
        catch (Exception)
        {

        }
    }
    //----------------------------------------------------------------------------------
    private void InitialProductName()
    {
        string productName = string.Empty;

        // Unmatched types leave the name empty, so the label shows only the amount, such as 'x5'.
        if (productData.item_type == (int)ProductType.Dice)
        {
            string[] diceInfo = LanguageParser.GetDiceData(IDConverter.GetStringID(productData.item_code));
            productName = diceInfo[0];
        }
        else if (productData.item_type == (int)ProductType.Item)
        {
            string[] itemInfo = LanguageParser.GetItemInfo(IDConverter.GetStringID(productData.item_code));
            productName = itemInfo[0];
        }
        else if (productData.item_type == (int)ProductType.Orb)
        {
            string orbName = LanguageParser.GetOrbName(IDConverter.GetStringID(productData.item_code));
            productName = orbName;
        }
        else if (productData.item_type == (int)ProductType.Gold)
        {
            productName = LanguageParser.GetText("Gold");
        }
        else if (productData.item_type == (int)ProductType.Crystal)
        {
            productName = LanguageParser.GetText("Emerald");
        }
        else if (productData.item_type == (int)ProductType.OtherProduct)
        {
            // Code 1300042 gives the key 'X00042': the offset is removed and the rest is padded to
            // five digits.
            productName = LanguageParser.GetOtherName("X"+(productData.item_code-1300000).ToString("00000"));
        }

        LanguageParser.GetCurrentFont(productNameTextComponent);
        // No space separates the parts: the name 'Gold' with amount 100 shows 'Goldx100'.
        productNameTextComponent.text = productName + "x" + productData.item_amount;
    }
    #endregion
}
