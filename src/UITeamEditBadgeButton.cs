/*
 * Hands its m_TeamData to the badge selection window's SetSelectTeam when ChangeTeam is called;
 * both references are set at runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using Packet;

public class UITeamEditBadgeButton : MonoBehaviour
{
    [Header ("Editor Ref")]
    public Image m_BadgeImage;
    [Header("Runtime Ref")]
    public UISelectBadgeWindow m_SelectBadgeWindow;
    public team m_TeamData;

    public void ChangeTeam()
    {
        m_SelectBadgeWindow.SetSelectTeam(m_TeamData);
    }

}
