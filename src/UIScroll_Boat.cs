/*
 * Snaps a horizontally scrolled boat list to 1500-unit steps whenever no drag is active. Each
 * frame it also disables the ScrollRect once the content leaves a range based on the owned team
 * count; OnBeginDrag and OnEndDrag toggle the snapping.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Packet;

public class UIScroll_Boat : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	public float m_Smooting = 200.0f;

	public ScrollRect m_ScrollRect;
	public GameObject m_Dummy;

	public float m_TargetX;
	public float m_CurrentX;

	private bool m_IsDraging;
	/// <summary>
	/// Read once in Start, so teams added or removed later do not change the scroll limit.
	/// </summary>
	private int m_TeamCount;

	void Start()
	{
		m_TeamCount = MonoSingleton<Player>.Instance.m_LocalData.m_OwnedTeam.Count;
	}

	void Update()
	{
		UpdateDummyPosition();
	}

	void UpdateDummyPosition()
	{
		{
			if (!m_IsDraging)
			{
				Vector3 _temp = m_ScrollRect.content.localPosition;
				// Rounds to the nearest multiple of 1500. Example: x = -2300 gives -1.53, which
				// rounds to -2, so the target is -3000.
				m_TargetX = Mathf.RoundToInt(m_ScrollRect.content.localPosition.x / 1500) * 1500;
				// Mathf.Lerp clamps its factor to 1, so once deltaTime * m_Smooting reaches 1 the
				// content jumps straight to the target.
				m_CurrentX = Mathf.Lerp(m_ScrollRect.content.localPosition.x, m_TargetX, Time.deltaTime * m_Smooting);
				m_ScrollRect.content.localPosition = new Vector3(m_CurrentX, _temp.y, _temp.z);

			}
		}

		{
			Vector3 _temp = m_ScrollRect.content.localPosition;
			// Scrolling stays enabled only while 250 > x > teamCount * -1500 + 1250. Example: with
			// 3 teams, x must stay above -3250.
			if (_temp.x < 250)
			{
				if (m_ScrollRect.content.localPosition.x > (m_TeamCount * -1500) + 1250)
				{
					m_ScrollRect.enabled = true;
				}
				else
				{
					// StopMovement cancels the remaining inertia before the ScrollRect is
					// disabled.
					m_ScrollRect.StopMovement();
					m_ScrollRect.enabled = false;
				}
			}
			else
			{
				m_ScrollRect.StopMovement();
				m_ScrollRect.enabled = false;
			}

		}
	}

	/**
	* @brief 拖曳開始時停止可捲動.
	*/
	public void OnBeginDrag(PointerEventData eventData)
	{
		m_IsDraging = true;
	}

	/**
	* @brief 拖曳結束啟動可捲動.
	*/
	public void OnEndDrag(PointerEventData eventData)
	{
		m_IsDraging = false;
	}
}
