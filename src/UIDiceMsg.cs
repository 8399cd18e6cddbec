/*
 * Shows a dice throw message through a Msg bool and a "+N" gain through a Num trigger on one
 * animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDiceMsg : MonoBehaviour {
	
	public Animator m_Animator = null;
	public Text m_APText = null;
	int m_MsgHash = 0;
	int m_NumHash = 0;

	// Use this for initialization
	void Start () 
	{
		// The hashes are cached in Start. Calls made before Start would pass 0 instead.
		m_MsgHash = Animator.StringToHash ("Msg");
		m_NumHash = Animator.StringToHash ("Num");
	}

	public void ThrowShow( bool isShow )
	{
		m_Animator.SetBool (m_MsgHash, isShow);
	}

	public void NumShow( int value )
	{
		m_APText.text = "+" + value.ToString ();
		m_Animator.SetTrigger (m_NumHash);
	}
	
}
