/*
 * Holds the three texts UIRankUp fills on each rank-up bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankUpMessageBar : MonoBehaviour
{
	[Header("Editor Ref.")]
	public	Text		m_MessageText;
	public	Text 		m_OldValueText;
	public	Text 		m_NewValueText;
}
