using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the HP bar value and sends it to the animator as the "RedSide" float.
/// </summary>
public class UIBG_Show : MonoBehaviour {
	public Animator m_BGShowAnimator;
	public Slider m_HPSlider;
	public float m_HPBarValue = 0.0f;
	public GameObject m_HPBar;

	// Use this for initialization
	void Start () {
		// Starts at a full bar. The animator is taken from this object, replacing any value set in
		// the inspector.
		m_HPBarValue = 1.0f;
		m_BGShowAnimator = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	}


	void RefreshRedSide()
	{
		m_BGShowAnimator.SetFloat("RedSide", m_HPBarValue);
	}
}
