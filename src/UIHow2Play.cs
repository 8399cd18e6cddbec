/*
 * Closes the how-to-play panel when clicked, first clearing the show flag on battle stages.
 */
using UnityEngine;

public class UIHow2Play : MonoBehaviour
{
	public Animator m_Animator;

	public void Click()
	{
		if ( StageManager.Instance.IsBattleStage() )
		{
			StageManager.Instance.m_StageData.SetShowHow2Play(false);
		}

		m_Animator.SetBool("InOut",false);
	}
}
