/*
 * Builds one badge button per owned team and tracks which team the player picks. The pick is
 * handed to the team edit panel when the window hides; the "InOut" animator bool controls whether
 * the window is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Packet;

public class UISelectBadgeWindow : MonoBehaviour
{
	[Header("Editor Ref")]
	public Animator m_WindowAnimator;
	public RectTransform m_BadgeGridTransform;
	public UITeamEditPanel m_UITeamEditPanel;
	public GameObject m_BadgePrefab;

	[Header("Runtime Ref")]
	public Player m_Player;
	public team m_SelectTeam;

	void Awake()
	{
		m_Player = MonoSingleton<Player>.Instance;
	}

	/// <summary>
	/// Each call creates a new badge for every owned team without removing earlier ones.
	/// </summary>
	public void Initial()
	{
		if (m_Player == null)
		{
			m_Player = MonoSingleton<Player>.Instance;
		}

		foreach (var item in m_Player.m_LocalData.m_OwnedTeam)
		{
			GameObject _Object = (GameObject)Object.Instantiate(m_BadgePrefab);
			_Object.transform.SetParent(m_BadgeGridTransform);
			_Object.transform.localPosition = Vector3.zero;
			_Object.transform.localScale = Vector3.one;
			string _Name = IDConverter.GetStringID(item.captain);
			UITeamEditBadgeButton _UITeamEditBadgeComponent = _Object.GetComponent<UITeamEditBadgeButton>();
			// Takes the two characters at index 3 of the captain's string ID as an index;
			// int.Parse throws on non-digits, and the bounds check only guards the icon lookup.
			int index = int.Parse(_Name.Substring(3, 2));
            if (index >= 0 && m_UITeamEditPanel.m_HeroIcon.Length > index)
            {
				_UITeamEditBadgeComponent.m_BadgeImage.sprite = m_UITeamEditPanel.m_HeroIcon[int.Parse(_Name.Substring(3, 2))];
			}
			_UITeamEditBadgeComponent.m_TeamData = item;
			_UITeamEditBadgeComponent.m_SelectBadgeWindow = this;
		}
	}

	/// <summary>
	/// Selecting a badge also closes the window, which in turn applies the team.
	/// </summary>
	public void SetSelectTeam(team _Team)
	{
		m_SelectTeam = _Team;
		HideWindow();
	}

	public bool IsOpenWindow()
	{
		if (m_WindowAnimator.GetBool("InOut"))
			return true;
		return false;
	}

	public void CloseWindow()
	{
		m_WindowAnimator.SetBool("InOut", false);
	}

	public void ShowWindow()
	{
		m_BadgeGridTransform.anchoredPosition = new Vector2(0, m_BadgeGridTransform.anchoredPosition.y);
		// Defaults the selection to the current team, so hiding without a pick keeps the current
		// team.
		m_SelectTeam = m_Player.m_LocalData.m_CurrentTeam;
		m_WindowAnimator.SetBool("InOut", true);
	}

	public void HideWindow()
	{
		m_WindowAnimator.SetBool("InOut", false);

		// 換隊伍的時候將對應的船員資料帶入
		m_UITeamEditPanel.SetCurrentTeam(m_SelectTeam);

		// Set right after the team is handed over, marking the edit panel as having received a
		// team change.
		m_UITeamEditPanel.m_isGoing = true;
	}
}
