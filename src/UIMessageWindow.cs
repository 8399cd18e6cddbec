/*
 * Shows or hides a message window by setting the InOut bool on its assigned Animator.
 */
using UnityEngine;

public class UIMessageWindow : MonoBehaviour {

	[HeaderAttribute("Editor Ref")]
	public Animator m_WindowAnimator;

	void Start () {

	}

	public void ShowWindow()
	{
		m_WindowAnimator.SetBool("InOut", true);
	}

	public void HideWindow()
	{
		m_WindowAnimator.SetBool("InOut", false);
	}
}
