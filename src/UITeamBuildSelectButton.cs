/*
 * Tab-like button that switches the team panel's grid to the kind set in m_RepresentObj. A release
 * that ends a drag is ignored, so dragging across the button does not switch grids. Any other
 * release calls the matching SwitchGridTo method on the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITeamBuildSelectButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Chosen in the inspector; every value has its own case in OnPointerUp, so case order does not
    /// matter.
    /// </summary>
    public enum RepresentObjectEnum
    {
        Hero,
        Monster,
        Item,
        Dice,
        Orb,
    }

    /* ** 以下為編輯器設定參考 ************/
    [Header("Editor Ref.")]
    public UITeamPanel m_UITeamPanel;

    /* ** 以下為編輯器設定參數 ************/
    [Header("Editor Param.")]
    public RepresentObjectEnum m_RepresentObj;

    // --------------------------------
    // Pointer事件 : 按下瞬間
    public void OnPointerDown(PointerEventData _EventData)
    {
    }

    // Pointer事件 : 放開瞬間
    public void OnPointerUp(PointerEventData _EventData)
    {
        // 如果是因為拖曳而放開
        if (_EventData.dragging)
            return;

        // 依據代表的物件去設定
        switch (m_RepresentObj)
        {
            case RepresentObjectEnum.Hero:
                m_UITeamPanel.SwitchGridToHero();
                break;
            case RepresentObjectEnum.Monster:
                m_UITeamPanel.SwitchGridToMonster();
                break;
            case RepresentObjectEnum.Item:
                m_UITeamPanel.SwitchGridToItem();
                break;
            case RepresentObjectEnum.Orb:
                m_UITeamPanel.SwitchGridToOrb();
                break;
            case RepresentObjectEnum.Dice:
                m_UITeamPanel.SwitchGridToDice();
                break;
        }
    }
}
