/*
 * Receives Unity pointer-down and pointer-up events for one lobby menu button and routes them to
 * the UIMainPage handler chosen by m_Page. Press-down only starts the press animation. Release
 * passes the press and release screen positions plus the enabled field, so UIMainPage can tell a
 * tap from a drag and decide whether to change phase.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Forwards pointer events to the UIMainPage handler for this button's page.
/// </summary>
public class UIMainPageButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public UIMainPage m_UIMainPage;
    public PageList m_Page;
    /// <summary>
    /// Passed as changePahse on release. When false, the press animation and drag check still run,
    /// but the phase never changes. The field hides the inherited Behaviour.enabled, so switching
    /// the component off does not change this value.
    /// </summary>
    public bool enabled = true;

    /// <summary>
    /// Unity serializes enum fields by value, so reordering or inserting entries changes which page
    /// existing buttons point to.
    /// </summary>
    public enum PageList
    {
        Story, Versus, Team, Mail, Rank, Community, Gacha, Shop, Option, Farm
    }

    /// <summary>
    /// Farm has no case here, so the farm button gets no press-down animation; its release is still
    /// handled.
    /// </summary>
    public void OnPointerDown(PointerEventData _EventData)
    {
        switch (m_Page)
        {
            case PageList.Story:
                m_UIMainPage.StoryButtonPressDown();
                break;
            case PageList.Versus:
                m_UIMainPage.VersusButtonPressDown();
                break;
            case PageList.Team:
                m_UIMainPage.TeamButtonPressDown();
                break;
            case PageList.Mail:
                m_UIMainPage.MailButtonPressDown();
                break;
            case PageList.Rank:
                m_UIMainPage.RankButtonPressDown();
                break;
            case PageList.Community:
                m_UIMainPage.CommunityButtonPressDown();
                break;
            case PageList.Gacha:
                m_UIMainPage.GachaButtonPressDown();
                break;
            case PageList.Shop:
                m_UIMainPage.ShopButtonPressDown();
                break;
            case PageList.Option:
                m_UIMainPage.OptionButtonPressDown();
                break;
        }
    }

    public void OnPointerUp(PointerEventData _EventData)
    {
        // pressPosition is where the pointer went down and position is where it came up, both in
        // screen pixels.
        switch (m_Page)
        {
            case PageList.Story:
                m_UIMainPage.StoryButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Versus:
                m_UIMainPage.VersusButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Team:
                m_UIMainPage.TeamButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Mail:
                m_UIMainPage.MailButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Rank:
                m_UIMainPage.RankButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Community:
                m_UIMainPage.CommunityButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Gacha:
                m_UIMainPage.GachaButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Shop:
                m_UIMainPage.ShopButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Option:
                m_UIMainPage.OptionButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
            case PageList.Farm:
                m_UIMainPage.FarmButtonPressUp(_EventData.pressPosition, _EventData.position, enabled);
                break;
        }
    }
}
