using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds references to the tutorial overlay parts; the fields only link scene objects and
/// animators.
/// </summary>
public class UITeach : MonoBehaviour {
	// 뒷배경 가림막 
	public GameObject m_CoverObject;
	// 손가락
	public GameObject m_FingerObject;
	// 화살표
	public GameObject m_ArrowObject;
	// 대화창(플레이어)
	public GameObject m_PlayerMsgObject;
	// 대화창(적)
	public GameObject m_EnemyMsgObject;
	// 캐릭터 (움직이는박스)
	public GameObject m_KeyManInOutObject;
	// 캐릭터 (고정)
	public GameObject m_KeyManObject;
	// 뒷배경 가림막
	public GameObject m_CoverTransparentObject;
	
	//////////////////////////////////////////////////////////////
	
	// 뒷배경 가림막
	public Animator m_CoverAnimator;
	// 손가락
	public Animator m_FingerAnimator;
	// 화살표
	public Animator m_ArrowAnimator;
	// 대화창(플레이어)
	public Animator m_PlayerMsgAnimator;
	// 대화창(적)
	public Animator m_EnemyMsgAnimator;
	// 캐릭터 (움직이는박스)
	public Animator m_KeyManInOutAnimator;
	// 캐릭터 (고정)
	public Animator m_KeyManAnimator;
	// 대화창 스킵(플레이어)
	public Animator m_PlayerSkipAnimator;
	// 대화창 스킵(적)
	public Animator m_EnemySkipAnimator;
	// 대화창 스킵(키맨)
	public Animator m_KeyManSkipAnimator;

	// 대화창 텍스트(플레이어)
	public Text m_PlayerMsgText;
	// 대화창 텍스트(적)
	public Text m_EnemyMsgText;
	// 대화창 텍스트(키맨)
	public Text m_KeyManMsgText;
}
