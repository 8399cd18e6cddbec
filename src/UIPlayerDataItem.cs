/*
 * Shows one item's name and owned count, refreshed each time the object is enabled. propID, set in
 * the inspector, is converted to a numeric code, which finds the matching entry in the player's
 * remote item list. The first character of propID decides whether the name comes from item data or
 * dice data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerDataItem : MonoBehaviour
{
    [Header("Runtime Ref.")]
    public Packet.UserItem      propData;

    [Header("Editor Ref.")]
    public Text                 propNameTextComponent;
    public Text                 propCountTextComponent;

    [Header("Editor Param.")]
    public string               propID;

    void Awake()
    { 
    }

    void OnEnable()
    {
        AwakePropRef();
        AwakePropName();
        AwakePropCount();
    }

    private void AwakePropRef()
    {
        int _Numric_ID = IDConverter.GetNumericID(propID);
        // Find returns null when the player has no entry with that code, and AwakePropCount then
        // shows "x 0".
        propData = MonoSingleton<Player>.Instance.m_RemoteData.user_item.Find(x => x.item_code == _Numric_ID);
    }

    private void AwakePropName()
    {
        try
        {
            // Any other first character leaves the name text unchanged. Exceptions from the
            // lookup, including an empty propID, are only logged.
            switch (propID[0])
            {
                case 'I':   // 道具
                    LanguageParser.GetCurrentFont(propNameTextComponent);
                    propNameTextComponent.text = LanguageParser.GetItemInfo(propID)[0];
                    break;
                case 'D':   // 骰子
                    LanguageParser.GetCurrentFont(propNameTextComponent);
                    propNameTextComponent.text = LanguageParser.GetDiceData(propID)[0];
                    break;
            }
        }
        catch (System.Exception _Error)
        {
            Debug.Log(DebugTool.GetTimestamp() + "[UIPlayerDataItem]Error: " + _Error.ToString());
        }
    }

    private void AwakePropCount()
    {
        if (propData != null)
        {
            propCountTextComponent.text = "x " + propData.item_amount;
        }
        else
        {
            propCountTextComponent.text = "x 0";
        }
    }

    public void PurchaseProp()
    {
    }
}
